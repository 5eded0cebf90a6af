/*
 * Dialog that lets the user set a project's completion percentage with a spin editor capped at
 * 100. The protected constructor builds the controls, applies localized texts and then wires the
 * handlers. The public constructor chains to it and loads the project's current value. OK stays
 * disabled until the value changes, then copies the value back onto the same Project instance and
 * closes with DialogResult.OK. The language-change subscription made here is removed again in
 * Dispose.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Entity
{
    public partial class FrmEditPercent : XtraForm
    {
        private readonly Project _project;

        protected FrmEditPercent()
        {
            InitializeComponent();
            Init();
            Bind();
        }

        public FrmEditPercent(Project project)
            : this()
        {
            _project = project;
            if (_project != null)
            {
                this.SpinPercent.EditValue = _project.PercentComplete;
            }
            // This runs after the value is loaded, so OK starts disabled and only a later edit
            // enables it.
            BtnOK.Enabled = false;
        }

        private void Init()
        {
            LanguageInit();
        }

        private void Bind()
        {
            this.SpinPercent.EditValueChanged += new EventHandler(this.SpinPercent_EditValueChanged);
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

        private void Save2Data()
        {
            // Goes through double because the editor holds a decimal. For example, 37.5m becomes
            // 37.5f.
            _project.PercentComplete = (float)Convert.ToDouble(this.SpinPercent.EditValue);
        }

        private void SpinPercent_EditValueChanged(object sender, EventArgs e)
        {
            this.BtnOK.Enabled = true;
        }

        private void LanguageService_LanguageChanged(object sender, string language)
        {
            // Language events may arrive on a non-UI thread, so the relabelling is marshalled to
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
            this.Text = LanguageService.GetString("$Client.EntityDuplicateManager.Entity.FrmEditPercent.Exceptional.Caption.ModifyProjectCompletePercien");
            // The localized template gets the configured completion field name substituted into
            // it.
            this.labNamg.Text = string.Format(LanguageService.GetString("$ProjectManager.Entity.FrmEditPercent.Exceptional.Label.Complete"), ProjectFieldsConfig.InstanceOf().CompleteField);
            this.BtnOK.Text = LanguageService.GetString("$Framework.Interface.Entity.ButtonText.OK");
            this.BtnCancel.Text = LanguageService.GetString("$Framework.Interface.Entity.ButtonText.Cancel");
        }

    }
}
