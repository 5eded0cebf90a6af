/*
 * Dialog that asks whether to add to a new project, named in a text box, or to an existing one
 * picked from a combo box, and hands the choice back through ProjectName and ProjectId. The
 * constructor builds the controls, wires the handlers and then fills the combo from the server's
 * project list, filtered by permission and authorship. On OK, a typed name is looked up in the
 * same filtered list, so a matching project can be reused after a yes/no prompt. Language changes
 * re-apply the captions on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;

using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Client.Global ;

using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Entity;
using EntityType = PELDEBEX.ServerCluster.Object.EntityType;

namespace PELDEBEX.Library.FormLibrary
{
    /// <summary>
    /// Summary description for FrmAddToProject.
    /// </summary>
    public class FrmAddToProject : DevExpress.XtraEditors.XtraForm
    {
        #region Field

        /// <summary>
        /// Taken from ServerProvider.Server once; both InitialForm and GetPrjId query projects
        /// through it.
        /// </summary>
        private readonly IClientImpl iServer;
        /// <summary>
        /// Together with projectId, this is the result the caller reads after DialogResult.OK;
        /// projectId stays Guid.Empty when a typed name matches no listed project.
        /// </summary>
        private string projectName;
        private Guid projectId;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private TextEdit txt_ProjectName;
        private ImageComboBoxEdit cbo_Project;
        private CheckEdit ckb_ExitProject;
        private CheckEdit ckb_NewProject;

        #endregion


        /// <summary>
        /// InitializeComponent must run before RegisterEvents and InitialForm, since both touch the
        /// controls it creates.
        /// </summary>
        public FrmAddToProject(string prefilledName )
        {
            iServer = ServerProvider.Server;
			this.projectName = string.Empty;
			this.projectId = System.Guid.Empty;
			components = null;

			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();


			// Stored after InitializeComponent so that InitialForm copies it into txt_ProjectName.
			this.projectName = prefilledName;
			this.projectId = System.Guid.Empty ;
			// Handlers are attached before InitialForm, so the radio change it may cause already
			// runs ckb_NewProject_CheckedChanged.
			RegisterEvents();
			InitialForm();

        }


        #region Property

        public string ProjectName
        {
            get { return projectName; }
        }

        public Guid ProjectId
        {
            get { return projectId; }
        }

        #endregion

        #region Global

        private void InitialForm()
        {
            // Without Edit right on the project type, the new-project option is disabled and the
            // existing option is checked. Through the shared RadioGroupIndex this unchecks
            // ckb_NewProject, and its handler then enables the combo.
            if (!PELDEBEX.Client.Access.Cache.Shared.PermissionDB.IsAuthorized(new OwnerEntity(EntityType.Project, PELDEBEX.Client.Global.Global.LoginUserId), AccessRight.Edit))
            {
                this.ckb_NewProject.Enabled = false;
                this.txt_ProjectName.Enabled = false;
                this.ckb_ExitProject.Checked = true;
            }

			this.txt_ProjectName.Text = projectName;

			this.cbo_Project.Properties.SmallImages = ShellIconList.InstanceOf().ImageList;
			// Built with value -1 and image -1. It is not a ProjectShort, so choosing it makes
			// btnOK_Click show a warning instead of returning a project.
			DevExpress.XtraEditors.Controls.ImageComboBoxItem newItem = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(LanguageService.GetString(SYSTEM.CREATE_NEW_PROJECT, EntityName.Project.ToLower()), -1, -1);
			this.cbo_Project.Properties.Items.Add(newItem);

            IList<ProjectShort> projectList = iServer.ProjectDB.LoadAllProjectsByUserId(PELDEBEX.Client.Global.Global.LoginUserId);
            if (projectList != null)
            {
                foreach (ProjectShort project in projectList)
                {
                    // Keeps only projects the user may save into and either edit freely or
                    // authored; GetPrjId repeats this filter, so the two must change together.
                    if (PELDEBEX.Client.Access.Cache.Shared.PermissionDB.IsAuthorized(project, AccessRight.SaveObject) &&
                        (project.AllowEditAll || project.AuthorUser == PELDEBEX.Client.Global.Global.LoginUserId))
                    {
                        // The item value is the ProjectShort itself, which lets btnOK_Click read
                        // Name and Id straight from the selection.
                        newItem = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(project.Name, project, ShellIconList.ProjectDefaultCategory);
                        this.cbo_Project.Properties.Items.Add(newItem);
                    }
                }
            }

            this.cbo_Project.SelectedIndex = 0;
			this.UpdateUIText();
		}

		private void RegisterEvents()
		{
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.ckb_NewProject.CheckedChanged +=new System.EventHandler(this.ckb_NewProject_CheckedChanged);
			// LanguageService is static, so this subscription is removed again in Dispose.
			LanguageService.LanguageChanged +=new LanguageChangedDlg(OnLanguageChanged);
		}

		private void ckb_NewProject_CheckedChanged(object sender, System.EventArgs e)
		{
			// The two radio options are mutually exclusive, so exactly one of the text box and the
			// combo is enabled.
			this.txt_ProjectName.Enabled = this.ckb_NewProject.Checked;
			this.cbo_Project.Enabled = !this.ckb_NewProject.Checked;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it; the designer also gives btnCancel
			// this result.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (this.ckb_NewProject.Checked)
			{
			    // Names made only of whitespace are rejected, and the dialog stays open because
			    // DialogResult is left unset.
			    if (this.txt_ProjectName.Text.Trim() == "")
			    {
			        PELDEBEXMessageBox.Show(this, LanguageService.GetString(INFORMATION.EMPTY_ENTITY_NAME,
			                                                           PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(
			                                                               EntityType.Project, true, false)),
			                           LanguageService.GetString(INFORMATION.PROMPT_INFORMATION),
			                           MessageBoxButtons.OK,
			                           MessageBoxIcon.Exclamation);
			    }
			    else
			    {
			        // The server is queried again, and the match is exact and case-sensitive. For
			        // example, typing " alpha " trims to "alpha", which does not equal "Alpha", so
			        // it counts as a new project.
			        Guid tPrjId = GetPrjId(this.txt_ProjectName.Text.Trim());
			        if (tPrjId != Guid.Empty)
			        {
			            DialogResult dr = PELDEBEXMessageBox.Show(LanguageService.GetString(QUESTION.OBJECT_EXISTS_IN_DATABASE,
			                                                                           EntityName.Project,
			                                                                           txt_ProjectName.Text),
			                                                 LanguageService.GetString(QUESTION.PROMPT_QUESTION),
			                                                 MessageBoxButtons.YesNo,
			                                                 MessageBoxIcon.Question);
			            // Answering No returns without a result, so the user can edit the name.
			            if (dr == DialogResult.No) return;
			            this.projectName = this.txt_ProjectName.Text.Trim();
			            this.projectId = tPrjId;
			            this.DialogResult = DialogResult.OK;
			        }
			        else
			        {
			            this.projectName = this.txt_ProjectName.Text.Trim();
			            // A new name is returned with Guid.Empty as its id.
			            this.projectId = System.Guid.Empty;
			            this.DialogResult = System.Windows.Forms.DialogResult.OK;
			        }
			    }
			}
			else
			{
				// The type test filters out the -1 "create new" entry, and the index check covers
				// the case where nothing is selected.
				if (this.cbo_Project.SelectedIndex >= 0 && this.cbo_Project.Properties.Items[this.cbo_Project.SelectedIndex].Value is PELDEBEX.ServerCluster.Entity.ProjectShort)
				{
					this.projectName = (this.cbo_Project.Properties.Items[this.cbo_Project.SelectedIndex].Value as PELDEBEX.ServerCluster.Entity.ProjectShort).Name;
					this.projectId = (this.cbo_Project.Properties.Items[this.cbo_Project.SelectedIndex].Value as PELDEBEX.ServerCluster.Entity.ProjectShort).Id;
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
				}
				else
				{
                    PELDEBEXMessageBox.Show(LanguageService.GetString(INFORMATION.PART_SELECT_OBJECT, EntityName.Project.ToLower()), LanguageService.GetString(INFORMATION.PROMPT_INFORMATION),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				}
			}
        }
        
        /// <summary>
        /// Returns the Id of the first project in server order that passes the combo's filter and
        /// whose Name equals pPrjName. If the list is null or nothing matches, it returns
        /// Guid.Empty. With duplicate names, the earlier project wins.
        /// </summary>
        private Guid GetPrjId(string pPrjName)
        {
            IList<ProjectShort> projectList = iServer.ProjectDB.LoadAllProjectsByUserId(PELDEBEX.Client.Global.Global.LoginUserId);
            if (projectList != null)
            {
                foreach (ProjectShort project in projectList)
                {
                    if (PELDEBEX.Client.Access.Cache.Shared.PermissionDB.IsAuthorized(project, AccessRight.SaveObject) &&
                        (project.AllowEditAll || project.AuthorUser == PELDEBEX.Client.Global.Global.LoginUserId) && project.Name.Equals(pPrjName))
                        return project.Id;
                }
            }
            return Guid.Empty;
        }

        #region Language Support


        private void OnLanguageChanged(object sender, string language)
        {
            // The event can be raised off the UI thread; BeginInvoke posts the update without
            // blocking the raiser.
            if( this.InvokeRequired)
            {
                this.BeginInvoke (new UpdateTextDelegate(UpdateUIText));
            }
            else
            {
                UpdateUIText();
            }
        }

        private void UpdateUIText()
        {
            // When the language service is disabled, the designer captions stay as they are.
            if (!LanguageService.Enabled) return;

            this.Text = LanguageService.GetString( PELDEBEX.Client.Language.TEXT.ADD_TO_PROJECT ,EntityName.Project );
            this.ckb_NewProject.Text = LanguageService.GetString(PELDEBEX.Client.Language.TEXT.ADD_TO_NEW_PROJECT_MESS,
                                                                 EntityName.Project.ToLower());
            this.ckb_ExitProject.Text = LanguageService.GetString(PELDEBEX.Client.Language.TEXT.ADD_TO_EXIST_PROJECT_MESS,
                                                                  EntityName.Project.ToLower());
            this.btnOK.Text = LanguageService.GetString(PELDEBEX.Client.Language.TEXT.BUTTON_OK);
			this.btnCancel.Text = LanguageService.GetString( PELDEBEX.Client.Language.TEXT.BUTTON_CANCEL );
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Removing a newly built delegate works because delegate equality compares the
                // target and the method, not the instance.
                LanguageService.LanguageChanged -= new LanguageChangedDlg(OnLanguageChanged);
                if( components != null )
                {
					components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Matches UpdateUIText's signature so that OnLanguageChanged can marshal it through
        /// BeginInvoke.
        /// </summary>
        private delegate void UpdateTextDelegate();

        #endregion

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAddToProject));
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.txt_ProjectName = new DevExpress.XtraEditors.TextEdit();
			this.cbo_Project = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.ckb_ExitProject = new DevExpress.XtraEditors.CheckEdit();
			this.ckb_NewProject = new DevExpress.XtraEditors.CheckEdit();
			
			this.txt_ProjectName.Properties.BeginInit();
			this.cbo_Project.Properties.BeginInit();
			this.ckb_ExitProject.Properties.BeginInit();
			this.ckb_NewProject.Properties.BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(52, 148);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(133, 147);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			// 
			// txt_ProjectName
			// 
			this.txt_ProjectName.Location = new System.Drawing.Point(23, 37);
			this.txt_ProjectName.Name = "txt_ProjectName";
			this.txt_ProjectName.Size = new System.Drawing.Size(221, 20);
			this.txt_ProjectName.TabIndex = 1;
			// 
			// cbo_Project
			// 
			this.cbo_Project.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbo_Project.EditValue = "-1";
			this.cbo_Project.Enabled = false;
			this.cbo_Project.Location = new System.Drawing.Point(23, 107);
			this.cbo_Project.Name = "cbo_Project";
			this.cbo_Project.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbo_Project.Properties.Sorted = true;
			this.cbo_Project.Size = new System.Drawing.Size(221, 20);
			this.cbo_Project.TabIndex = 3;
			// 
			// ckb_ExitProject
			// 
			this.ckb_ExitProject.Location = new System.Drawing.Point(12, 82);
			this.ckb_ExitProject.Name = "ckb_ExitProject";
			this.ckb_ExitProject.Properties.Caption = "&Prompt to add to an existing project";
			this.ckb_ExitProject.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.ckb_ExitProject.Properties.RadioGroupIndex = 0;
			this.ckb_ExitProject.Size = new System.Drawing.Size(223, 19);
			this.ckb_ExitProject.TabIndex = 2;
			this.ckb_ExitProject.TabStop = false;
			// 
			// ckb_NewProject
			// 
			this.ckb_NewProject.EditValue = true;
			this.ckb_NewProject.Location = new System.Drawing.Point(12, 12);
			this.ckb_NewProject.Name = "ckb_NewProject";
			this.ckb_NewProject.Properties.Caption = "&Prompt to add to a new project";
			this.ckb_NewProject.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.ckb_NewProject.Properties.RadioGroupIndex = 0;
			this.ckb_NewProject.Size = new System.Drawing.Size(223, 19);
			this.ckb_NewProject.TabIndex = 6;
			
			// 
			// FrmAddToProject
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(268, 185);
			this.Controls.Add(this.ckb_ExitProject);
			this.Controls.Add(this.ckb_NewProject);
			this.Controls.Add(this.cbo_Project);
			this.Controls.Add(this.txt_ProjectName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmAddToProject";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add To Project";
			this.txt_ProjectName.Properties.EndInit();
			this.cbo_Project.Properties.EndInit();
			this.ckb_ExitProject.Properties.EndInit();
			this.ckb_NewProject.Properties.EndInit();
			this.ResumeLayout(false);

        }
        #endregion
    }
}
