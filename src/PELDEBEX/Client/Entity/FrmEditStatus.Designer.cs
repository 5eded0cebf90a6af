using DevExpress.XtraEditors;

namespace PELDEBEX.Client.Entity
{
    public partial class FrmEditStatus : XtraForm
    {
        private SimpleButton btnCancel;
        private System.ComponentModel.Container components = null;
        private LabelControl labStatus;
        private SimpleButton BtnOK;
        private ImageComboBoxEdit imageStatus;

        private void InitializeComponent()
        {
            labStatus = new LabelControl();
            imageStatus = new ImageComboBoxEdit();
            btnCancel = new SimpleButton();
            BtnOK = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)imageStatus.Properties).BeginInit();
            SuspendLayout();
            // 
            // labStatus
            // 
            labStatus.Location = new System.Drawing.Point(12, 28);
            labStatus.Name = "labStatus";
            labStatus.Size = new System.Drawing.Size(35, 13);
            labStatus.TabIndex = 44;
            labStatus.Text = "状 态：";
            // 
            // imageStatus
            // 
            imageStatus.Location = new System.Drawing.Point(95, 25);
            imageStatus.Name = "imageStatus";
            imageStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Down) });
            imageStatus.Size = new System.Drawing.Size(206, 20);
            imageStatus.TabIndex = 48;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(226, 86);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 50;
            btnCancel.Text = "&取消";
            // 
            // BtnOK
            // 
            BtnOK.Location = new System.Drawing.Point(145, 87);
            BtnOK.Name = "BtnOK";
            BtnOK.Size = new System.Drawing.Size(75, 23);
            BtnOK.TabIndex = 49;
            BtnOK.Text = "确定";
            // 
            // FrmEditStatus
            // 
            AcceptButton = BtnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(318, 124);
            Controls.Add(btnCancel);
            Controls.Add(BtnOK);
            Controls.Add(imageStatus);
            Controls.Add(labStatus);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmEditStatus";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "改变项目状态";
            ((System.ComponentModel.ISupportInitialize)imageStatus.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void Dispose(System.Boolean others)
        {
            if (others)
            {
                PELDEBEX.Client.Language.LanguageService.LanguageChanged -= new PELDEBEX.Client.Language.LanguageChangedDlg(this.LanguageService_LanguageChanged);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(others);
        }
    }
}
