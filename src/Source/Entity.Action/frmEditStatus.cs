/*
 * A dialog for choosing a project's status from the project's status-type properties, which writes
 * the choice back into the project object when OK is pressed. The public constructor fills the
 * combo with a "none" entry plus one entry per status property, then selects the current status
 * and keeps OK disabled until the selection changes. OK copies the selected Guid into the project
 * and closes with DialogResult.OK. Cancel leaves the project unchanged. A language-change
 * subscription re-labels the form on the UI thread and is removed on dispose.
 */
namespace PELDEBEX.Client.Entity
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using PELDEBEX.Client.Icon;
    using PELDEBEX.Client.Language;
    using PELDEBEX.Library.ClientLibrary;
    using PELDEBEX.ServerCluster.Client;
    using PELDEBEX.ServerCluster.Common;
    using PELDEBEX.ServerCluster.Entity;
    using EntityType = PELDEBEX.ServerCluster.Object.EntityType;

    public class frmEditStatus : XtraForm
    {
        private delegate void ChangeUILanguageDlg();

        private System.ComponentModel.IContainer components = null;
        private LabelControl m_lblStatus;
        private ImageComboBoxEdit m_cboProjectStatus;
        private SimpleButton m_cmdCancel;
        private SimpleButton m_cmdOK;
        /// <summary>
        /// The project being edited. When null, the combo is left empty and the title stays
        /// generic.
        /// </summary>
        private ProjectLong m_projectLong = null;

        protected frmEditStatus()
        {
            this.InitializeComponent();
            this.InitControls();
            this.InitEvents();
        }

        /// <summary>
        /// The chained constructor runs first, so the controls exist and the handlers are attached
        /// before the list is filled.
        /// </summary>
        public frmEditStatus(ProjectLong projectLong) : this()
        {
            this.m_projectLong = projectLong;
            if (this.m_projectLong != null)
            {
                this.InitStatusList(this.m_projectLong.Properties);
                this.SetStatus();
                // Disabled again after SetStatus, in case setting the selection raised
                // SelectedIndexChanged and enabled it.
                this.m_cmdOK.Enabled = false;
                base.Text = String.Format(LanguageService.GetString("Form.Entity.ProjectAction.frmEditStatus.Text"), Entity.GetCurrentEntityName(EntityType.Projects, true, true), m_projectLong.Project.Name);
            }
            this.ChangeUILanguage();
        }

        private void InitControls()
        {
            this.m_cmdOK.Enabled = false;
        }

        private void InitEvents()
        {
            this.m_cboProjectStatus.SelectedIndexChanged += new EventHandler(this.m_cboProjectStatus_SelectedIndexChanged);
            this.m_cmdOK.Click += new EventHandler(this.m_cmdOK_Click);
            LanguageService.LanguageChanged += new LanguageChangedDlg(this.LanguageService_OnLanguageChanged);
        }

        private void m_cmdOK_Click(object sender, EventArgs e)
        {
            // The project object is only changed on this path; Cancel never calls GetStatus.
            this.GetStatus();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void m_cboProjectStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change enables OK, including a change back to the original status.
            this.m_cmdOK.Enabled = true;
        }

        private void InitStatusList(IDictionary<Guid, ProjectProperty> projectProperties)
        {
            this.m_cboProjectStatus.Properties.Items.Clear();
            this.m_cboProjectStatus.Properties.SmallImages = ControlIconList.ImageList;

            int imageCount = ControlIconList.ProjectCategoryIconCount;
            // The "none" entry carries an int value of -1 and image -1 (no icon), so it never
            // matches a Guid status.
            ImageComboBoxItem item = new ImageComboBoxItem(LanguageService.GetString("Entity.ProjectDetail.NoneCategoryName"), -1, -1);
            this.m_cboProjectStatus.Properties.Items.Add(item);

            int iconIndex;

            foreach (ProjectProperty projectProperty in projectProperties.Values)
            {
                // Only Status-type properties are listed, in the dictionary's enumeration order.
                if (projectProperty.PropertyType == ProjectPropertyType.Status)
                {
					iconIndex = -1;

					// A negative icon index means no icon. Other indexes are mapped into the
					// shared ControlIconList image list.
					if (projectProperty.IconIndex >= 0)
                    {
                        iconIndex = ControlIconList.GetStatusIconIndex(projectProperty.IconIndex);
                    }

                    item = new ImageComboBoxItem(projectProperty.Name, projectProperty.Id, iconIndex);
                    this.m_cboProjectStatus.Properties.Items.Add(item);
                }
            }

            // Preselects the "none" entry. SetStatus overrides this when a project is present.
            this.m_cboProjectStatus.EditValue = -1;
        }

        private void SetStatus()
        {
            this.m_cboProjectStatus.EditValue = this.m_projectLong.Project.Status;
        }

        private void GetStatus()
        {
            // The "none" entry's value is an int, not a Guid, so choosing it stores Guid.Empty.
            m_projectLong.Project.Status = (m_cboProjectStatus.EditValue is Guid) ? (Guid)this.m_cboProjectStatus.EditValue : Guid.Empty;
        }

        private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
        {
            // The event may be raised off the UI thread. BeginInvoke queues the relabel without
            // blocking the caller.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ChangeUILanguageDlg(ChangeUILanguage));
            }
            else
            {
                ChangeUILanguage();
            }
        }

        private void ChangeUILanguage()
        {
            // While the service is disabled, the designer's default English texts remain.
            if (!LanguageService.Enabled)
            {
                return;
            }

            // The generic title is used when there is no project. Otherwise it is replaced by the
            // formatted title that includes the entity and project names.
            this.Text = LanguageService.GetString("Form.Entity.ProjectAction.frmEditStatus.Text");

            if (this.m_projectLong != null)
            {
                this.Text = String.Format(LanguageService.GetString("Form.Entity.ProjectAction.frmEditStatus.Text"), Entity.GetCurrentEntityName(EntityType.Projects, true, true), m_projectLong.Project.Name);
            }
            this.m_lblStatus.Text = LanguageService.GetString("Form.Entity.ProjectAction.frmEditStatus.m_lblStatus");
            this.m_cmdCancel.Text = LanguageService.GetString("Common.Button.Cancel");
            this.m_cmdOK.Text = LanguageService.GetString("Common.Button.Ok");
        }

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the handler added in InitEvents, so later language changes no longer
                // reach a disposed form.
                LanguageService.LanguageChanged -= new LanguageChangedDlg(this.LanguageService_OnLanguageChanged);
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_lblStatus = new DevExpress.XtraEditors.LabelControl();
            this.m_cboProjectStatus = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.m_cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdOK = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_cboProjectStatus.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblStatus
            // 
            this.m_lblStatus.Location = new System.Drawing.Point(12, 28);
            this.m_lblStatus.Name = "m_lblStatus";
            this.m_lblStatus.Size = new System.Drawing.Size(35, 13);
            this.m_lblStatus.TabIndex = 44;
            this.m_lblStatus.Text = "Status:";
            // 
            // m_cboProjectStatus
            // 
            this.m_cboProjectStatus.Location = new System.Drawing.Point(95, 25);
            this.m_cboProjectStatus.Name = "m_cboProjectStatus";
            this.m_cboProjectStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_cboProjectStatus.Size = new System.Drawing.Size(206, 20);
            this.m_cboProjectStatus.TabIndex = 48;
            // 
            // m_cmdCancel
            // 
            this.m_cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cmdCancel.Location = new System.Drawing.Point(226, 86);
            this.m_cmdCancel.Name = "m_cmdCancel";
            this.m_cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.m_cmdCancel.TabIndex = 50;
            this.m_cmdCancel.Text = "&Cancel";
            // 
            // m_cmdOK
            // 
            this.m_cmdOK.Location = new System.Drawing.Point(145, 87);
            this.m_cmdOK.Name = "m_cmdOK";
            this.m_cmdOK.Size = new System.Drawing.Size(75, 23);
            this.m_cmdOK.TabIndex = 49;
            this.m_cmdOK.Text = "&OK";
            // 
            // frmEditStatus
            // 
            this.AcceptButton = this.m_cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cmdCancel;
            this.ClientSize = new System.Drawing.Size(318, 124);
            this.Controls.Add(this.m_cmdCancel);
            this.Controls.Add(this.m_cmdOK);
            this.Controls.Add(this.m_cboProjectStatus);
            this.Controls.Add(this.m_lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditStatus";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Status";
            ((System.ComponentModel.ISupportInitialize)(this.m_cboProjectStatus.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
