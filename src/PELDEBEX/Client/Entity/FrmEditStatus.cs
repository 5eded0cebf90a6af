/*
 * Dialog for choosing a project's status from the status-type properties defined for that project.
 * The combo box is filled with a leading "no status" entry whose value is Guid.Empty, then one
 * entry per Status property, each keyed by its Id and drawn with a mapped icon. The project's
 * current Status is then preselected. OK is enabled once the selection changes, and it writes the
 * chosen Guid back to the project before closing with DialogResult.OK. Handler wiring and language
 * subscription happen in the base constructor, and the subscription is removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using PELDEBEX.Client.Language;
using PELDEBEX.Client.Icon;

namespace PELDEBEX.Client.Entity
{
    public partial class FrmEditStatus : XtraForm
    {
        /// <summary>
        /// Gives both the property definitions used to build the list and the Project whose Status
        /// is read and written.
        /// </summary>
        private readonly ServerCluster.Client.ProjectLong _projectLong;

        protected FrmEditStatus()
        {
            InitializeComponent();
            Init();
            Bind();
        }

        public FrmEditStatus(ServerCluster.Client.ProjectLong projectLong)
            : this()
        {
            _projectLong = projectLong;
            if (_projectLong != null)
            {
                InitProperty(_projectLong.Properties);
                DataBind();
                // OK is disabled again after the list and initial selection are set, so only a
                // later selection change enables it.
                this.BtnOK.Enabled = false;                
            }
        }

        private void Init()
        {
            // With a null argument no list is built, and OK stays disabled from here.
            this.BtnOK.Enabled = false;
            LanguageInit();
        }

        private void Bind()
        {
            this.imageStatus.SelectedIndexChanged += new EventHandler(this.imageStatus_SelectedIndexChanged);
            this.BtnOK.Click += new EventHandler(this.btnOK_Click);
            //注册语言变更消息
            LanguageService.LanguageChanged += new LanguageChangedDlg(LanguageService_LanguageChanged);
        }      

        private void btnOK_Click(object sender, EventArgs e)
        {
            Save2Data();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void imageStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BtnOK.Enabled = true;
        }     

        #region 绑定到数据对象

        private void InitProperty(IDictionary<Guid, ServerCluster.Entity.ProjectProperty> properties)
        {
            imageStatus.Properties.Items.Clear();
            imageStatus.Properties.SmallImages = ControlIconList.ImageList;
            // The first item's value is Guid.Empty with no image, the same value Save2Data stores
            // when nothing is selected.
            ImageComboBoxItem item = new ImageComboBoxItem(LanguageService.GetString("$ProjectManager.Control.ProjectPropertyListView.ProjectPropertyListViewControl.Text.NoStatus"), Guid.Empty, -1);
            imageStatus.Properties.Items.Add(item);
            // Items appear in the dictionary's enumeration order, and properties of any other type
            // are skipped.
            foreach (ServerCluster.Entity.ProjectProperty property in properties.Values)
            {
                if (property.PropertyType == ServerCluster.Entity.ProjectPropertyType.Status)
                {
                    // -1 means no image. Non-negative property icon indexes are translated into
                    // positions within the shared ControlIconList image list.
                    int iconIndex = -1;
                    if (property.IconIndex >= 0)
                    {
                        iconIndex = ControlIconList.GetStatusIconIndex(property.IconIndex);
                    }
                    item = new ImageComboBoxItem(property.Name, property.Id, iconIndex);
                    imageStatus.Properties.Items.Add(item);
                }
            }
            // -1 is not a Guid, so it matches no item's value until DataBind sets the project's
            // status.
            imageStatus.EditValue = -1;
        }

        private void DataBind()
        {
            imageStatus.EditValue = _projectLong.Project.Status;
        }

        private void Save2Data()
        {
            // An empty selection is stored as Guid.Empty, so it is saved the same way as choosing
            // the "no status" entry.
            _projectLong.Project.Status = imageStatus.EditValue == null ? Guid.Empty : (Guid)imageStatus.EditValue;
        }
        #endregion 绑定到数据对象

        private void LanguageService_LanguageChanged(object sender, string language)
        {
            // Language events may arrive off the UI thread, so the relabelling is marshalled onto
            // the form's thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(LanguageInit));
            }
            else
            {
                LanguageInit();
            }
        }
        private void LanguageInit()
        {
            this.Text = LanguageService.GetString("$ProjectManager.Entity.FrmEditStatus.Project.ChangeStateTitle");
            this.labStatus.Text = LanguageService.GetString("$ProjectManager.Entity.FrmEditStatus.Exceptional.Label.Status");
            this.BtnOK.Text = LanguageService.GetString("$Framework.Interface.Entity.ButtonText.OK");
            this.btnCancel.Text = LanguageService.GetString("$Framework.Interface.Entity.ButtonText.Cancel");
        }
    }
}
