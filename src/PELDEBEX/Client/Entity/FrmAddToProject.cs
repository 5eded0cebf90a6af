/*
 * Dialog that picks the project an entity should go into, either by typing a name or by choosing
 * from a list of projects the current user may edit. The constructor builds the controls, stores
 * the prefilled name, fills the list according to the user's rights and then wires the events. On
 * OK the caller reads ProjectName and ProjectId. A Guid.Empty id means the typed name matched none
 * of the editable projects. The list and the name lookup filter projects the same way. A
 * subscription to the static language event lives until Dispose.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Util;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Library.MetaClientLib;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Property;
using PELDEBEX.ServerCluster.Organization;
using PELDEBEX.ServerCluster.Category;

namespace PELDEBEX.Client.Entity
{
    /// <summary>
    /// A Form that supports associating an entity to a Project.
    /// </summary>
    public class FrmAddToProject : XtraForm
    {
        /// <summary>
        /// Server access taken from ServerProvider.Server in the constructor and used for both
        /// project loads.
        /// </summary>
        readonly IClientImpl impl;
        /// <summary>
        /// ProjectName
        /// </summary>
        public string ProjectName { get; private set; }
        /// <summary>
        /// ProjectId
        /// </summary>
        public Guid ProjectId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PELDEBEX.Client.Entity.FrmAddToProject" /> class.
        /// </summary>
        /// <param name="prefilledName">The prefilled name.</param>
        public FrmAddToProject(string prefilledName)
        {
            // This is assigned before LoadPermissionData runs, because that method loads the
            // project list through it.
            impl = ServerProvider.Server;
            InitializeComponent();
            ProjectName = prefilledName;
            ProjectId = Guid.Empty;
            // This must run after InitializeComponent, since it changes the enabled state of the
            // designer-created controls, adds combo items and overwrites txtProjectName.Text with
            // the prefilled name.
            LoadPermissionData();
            InitEvents();
        }
        #region private methods

        /// <summary>
        /// Loads the project list.
        /// </summary>
        private void LoadPermissionData()
        {
            // Without the Create right on the Project type, the typed-name option is switched off
            // and the list becomes the only way to choose a project.
            if (!Access.Cache.Shared.PermissionDB.IsAuthorized(new OwnerEntity(EntityType.Project, Global.Global.LoginUserId), AccessRight.Create))
            {
                rbtExist.Enabled = false;
                txtProjectName.Enabled = false;
                rbtAlwaysAdd.Checked = true;
                cbxProjectName.Enabled = true;
            }

            txtProjectName.Text = ProjectName;

            cbxProjectName.Properties.SmallImages = ShellIconList.InstanceOf().ImageList;
            // Index 0 is a placeholder whose value is the int -1, not a ProjectShort, so
            // btnOK_Click only accepts indexes above 0.
            ImageComboBoxItem item = new ImageComboBoxItem(LanguageService.GetString(LanguageKey.ProjectList_NewProject, EntityName.Project.ToLower()), -1, -1);
            cbxProjectName.Properties.Items.Add(item);
            IList<ProjectShort> projectList = impl.ProjectDB.LoadAllProjectsByUserId(Global.Global.LoginUserId);
            if (projectList != null)
            {
                // Projects are sorted by name for display. A project is listed only if the user
                // has the Update right and the project either allows editing by all or is owned by
                // the user.
                foreach (ProjectShort p in projectList.OrderBy(p => p.Name))
                {
                    if (Access.Cache.Shared.PermissionDB.IsAuthorized(p, AccessRight.Update))
                    {
                        if (p.AllowEditAll || p.OwnerId == Global.Global.LoginUserId)
                        {
                            item = new ImageComboBoxItem(p.Name, p, ShellIconList.ProjectDefaultCategory);
                            cbxProjectName.Properties.Items.Add(item);
                        }
                    }
                }
            }
            // Selecting the placeholder means OK with nothing picked shows the "please select"
            // message instead of closing.
            cbxProjectName.SelectedIndex = 0;
            ReloadLanguage();
        }


        /// <summary>
        /// Initializes the events.
        /// </summary>
        private void InitEvents()
        {
            btnCancel.Click += btnCancel_Click;
            btnOK.Click += btnOK_Click;
            rbtExist.CheckedChanged += rbtExist_CheckedChanged;
            LanguageService.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Both check edits share RadioGroupIndex 0, so this one event toggles the two inputs for
        /// either choice: checked enables the text box, unchecked enables the list.
        /// </summary>
        void rbtExist_CheckedChanged(object sender, EventArgs e)
        {
            txtProjectName.Enabled = rbtExist.Checked;
            cbxProjectName.Enabled = !rbtExist.Checked;
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Typed-name path. In every branch that closes the dialog, ProjectName is the trimmed
            // text.
            if (rbtExist.Checked)
            {
                // A name of only spaces counts as empty. The message is shown and DialogResult
                // stays unset, so the dialog remains open.
                if (txtProjectName.Text.Trim() == "")
                {
                    PELDEBEXMessageBox.Show(this, LanguageService.GetString(LanguageKey.ProjectList_Please_Enter_New, Library.ClientLibrary.Entity.GetEntityName(EntityType.Project, true, false)),
                        LanguageService.GetString(LanguageKey.Caption_Error), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    var existingProject = GetExistingProject(txtProjectName.Text.Trim());
                    if (existingProject != Guid.Empty)
                    {
                        // The prompt shows the untrimmed text, while the lookup and ProjectName
                        // use the trimmed text.
                        if (PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageKey.ProjectList_Sure_Add_To_Existing_Project, EntityName.Project, txtProjectName.Text), LanguageService.GetString(LanguageKey.Caption_Project), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return; //用户不同意添加到已有Project,则直接退出
                        }

                        ProjectName = txtProjectName.Text.Trim();
                        ProjectId = existingProject;
                        DialogResult = DialogResult.OK;
                        return;
                    }
                    else
                    {
                        // No editable project has this name, so the empty id tells the caller the
                        // name is for a new project.
                        ProjectName = txtProjectName.Text.Trim();
                        ProjectId = Guid.Empty;
                         DialogResult = DialogResult.OK;
                        return;
                    }
                }
            }
            else
            {
                // The cast to ProjectShort is only valid for real project items. The placeholder
                // at index 0 holds an int.
                if (cbxProjectName.SelectedIndex > 0)
                {
                    ProjectName = ((ProjectShort)((ImageComboBoxItem)cbxProjectName.Properties.Items[cbxProjectName.SelectedIndex]).Value).Name;
                     ProjectId = ((ProjectShort)((ImageComboBoxItem)cbxProjectName.Properties.Items[cbxProjectName.SelectedIndex]).Value).Id;
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageKey.ProjectList_Please_Select, EntityName.Project.ToLower()),
                        LanguageService.GetString(LanguageKey.Caption_Error), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Returns the id of the first editable project whose name equals the given one, or
        /// Guid.Empty. The list is loaded from the server again on each call. String.Equals
        /// compares ordinally and is case-sensitive, so "Alpha" does not match "alpha", and the
        /// typed name then falls through to the new-project result.
        /// </summary>
        private Guid GetExistingProject(string name)
        {
            IList<ProjectShort> projectList = impl.ProjectDB.LoadAllProjectsByUserId(Global.Global.LoginUserId);
            if (projectList != null)
            {
                foreach (var p in projectList)
                {
                    // This is the same filter used to fill the combo box, so a name resolves only
                    // to a project the user could also have picked from the list.
                    if (Access.Cache.Shared.PermissionDB.IsAuthorized(p, AccessRight.Update) && (p.AllowEditAll || p.OwnerId == Global.Global.LoginUserId))
                    {
                        if (p.Name.Equals(name)) return p.Id;
                    }
                }
            }
            return Guid.Empty;
        }


        /// <summary>
        /// Handles the LanguageChanged event of the OnLanguageChanged control.
        /// Will use UI thread to reload the texts.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="language">The language.</param>
        private void OnLanguageChanged(object sender, string language)
        {
            // LanguageChanged may be raised on another thread. BeginInvoke queues the text update
            // on the UI thread without blocking the caller.
            if (InvokeRequired)
                BeginInvoke(new Action(ReloadLanguage));
            else ReloadLanguage();
        }
        /// <summary>
        /// Reloads the language
        /// </summary>
        private void ReloadLanguage()
        {
            // This is also called once at the end of LoadPermissionData, so the captions are
            // localised before the form is first shown.
            Text = LanguageService.GetString(LanguageKey.AddToProject_AddToProject, EntityName.Project);
            rbtAlwaysAdd.Text = LanguageService.GetString(LanguageKey.Demand_Add_To, EntityName.Project.ToLower());
            rbtExist.Text = LanguageService.GetString(LanguageKey.AddToProject_AddExisting, EntityName.Project.ToLower());
            btnOK.Text = LanguageService.GetString(LanguageKey.OK);
            btnCancel.Text = LanguageService.GetString(LanguageKey.Cancel);
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is removed here because LanguageService is static. Without this, the
                // static event keeps a reference to the form and calls ReloadLanguage on it after
                // disposal.
                LanguageService.LanguageChanged -= OnLanguageChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        /// <summary>
        /// The text box and the combo box below are never enabled together, except when the Create
        /// right is missing; then both check edits and the text box are disabled.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txtProjectName;
        private DevExpress.XtraEditors.ImageComboBoxEdit cbxProjectName;
        /// <summary>
        /// Checked by default in the designer, so without the Create right the typed-name path
        /// starts active.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit rbtExist;
        /// <summary>
        /// Its checked state is never read directly. The OK handler treats "not rbtExist.Checked"
        /// as the list path.
        /// </summary>
        private CheckEdit rbtAlwaysAdd;
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAddToProject));
            btnOK = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            txtProjectName = new DevExpress.XtraEditors.TextEdit();
            cbxProjectName = new DevExpress.XtraEditors.ImageComboBoxEdit();
            rbtAlwaysAdd = new DevExpress.XtraEditors.CheckEdit();
            rbtExist = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)txtProjectName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbxProjectName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rbtAlwaysAdd.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rbtExist.Properties).BeginInit();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(52, 148);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 4;
            btnOK.Text = "&OK";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(133, 147);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            // 
            // txtProjectName
            // 
            txtProjectName.Location = new System.Drawing.Point(23, 37);
            txtProjectName.Name = "txtProjectName";
            txtProjectName.Size = new System.Drawing.Size(221, 20);
            txtProjectName.TabIndex = 1;
            // 
            // cbxProjectName
            // 
            cbxProjectName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            cbxProjectName.EditValue = "";
            cbxProjectName.Enabled = false;
            cbxProjectName.Location = new System.Drawing.Point(23, 107);
            cbxProjectName.Name = "cbxProjectName";
            cbxProjectName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbxProjectName.Size = new System.Drawing.Size(221, 20);
            cbxProjectName.TabIndex = 3;
            // 
            // rbtAlwaysAdd
            // 
            rbtAlwaysAdd.Location = new System.Drawing.Point(12, 82);
            rbtAlwaysAdd.Name = "rbtAlwaysAdd";
            rbtAlwaysAdd.Properties.Caption = "Always add to the project";
            rbtAlwaysAdd.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbtAlwaysAdd.Properties.RadioGroupIndex = 0;
            rbtAlwaysAdd.Size = new System.Drawing.Size(223, 20);
            rbtAlwaysAdd.TabIndex = 2;
            rbtAlwaysAdd.TabStop = false;
            // 
            // rbtExist
            // 
            rbtExist.EditValue = true;
            rbtExist.Location = new System.Drawing.Point(12, 12);
            rbtExist.Name = "rbtExist";
            rbtExist.Properties.Caption = "Add to existing project";
            rbtExist.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbtExist.Properties.RadioGroupIndex = 0;
            rbtExist.Size = new System.Drawing.Size(223, 20);
            rbtExist.TabIndex = 6;
            // 
            // FrmAddToProject
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(268, 185);
            Controls.Add(rbtAlwaysAdd);
            Controls.Add(rbtExist);
            Controls.Add(cbxProjectName);
            Controls.Add(txtProjectName);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            IconOptions.Icon = (System.Drawing.Icon)resources.GetObject("$this.IconOptions.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmAddToProject";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Add to Project";
            ((System.ComponentModel.ISupportInitialize)txtProjectName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbxProjectName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rbtAlwaysAdd.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rbtExist.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion

    }
}
