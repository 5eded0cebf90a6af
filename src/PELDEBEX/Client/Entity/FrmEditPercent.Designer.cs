using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace PELDEBEX.Client.Entity
{
    public partial class FrmEditPercent : XtraForm
    {
        private SimpleButton BtnCancel;
        private System.ComponentModel.Container components = null;
        private SimpleButton BtnOK;
        private LabelControl labNamg;
        private SpinEdit SpinPercent;

        private void InitializeComponent()
        {
            BtnCancel = new SimpleButton();
            BtnOK = new SimpleButton();
            labNamg = new LabelControl();
            SpinPercent = new SpinEdit();
            ((System.ComponentModel.ISupportInitialize)SpinPercent.Properties).BeginInit();
            SuspendLayout();
            // 
            // BtnCancel
            // 
            BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            BtnCancel.Location = new System.Drawing.Point(205, 91);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new System.Drawing.Size(75, 23);
            BtnCancel.TabIndex = 53;
            BtnCancel.Text = "取消";
            // 
            // BtnOK
            // 
            BtnOK.Location = new System.Drawing.Point(124, 92);
            BtnOK.Name = "BtnOK";
            BtnOK.Size = new System.Drawing.Size(75, 23);
            BtnOK.TabIndex = 52;
            BtnOK.Text = "确定";
            // 
            // labNamg
            // 
            labNamg.Location = new System.Drawing.Point(12, 30);
            labNamg.Name = "labNamg";
            labNamg.Size = new System.Drawing.Size(63, 13);
            labNamg.TabIndex = 51;
            labNamg.Text = "完成百分比：";
            // 
            // SpinPercent
            // 
            SpinPercent.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            SpinPercent.Location = new System.Drawing.Point(165, 27);
            SpinPercent.Name = "SpinPercent";
            SpinPercent.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Glyph, "建议值", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "", null, null, false) });
            SpinPercent.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            SpinPercent.Size = new System.Drawing.Size(115, 20);
            SpinPercent.TabIndex = 54;
            // 
            // FrmEditPercent
            // 
            AcceptButton = BtnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = BtnCancel;
            ClientSize = new System.Drawing.Size(295, 124);
            Controls.Add(SpinPercent);
            Controls.Add(BtnCancel);
            Controls.Add(BtnOK);
            Controls.Add(labNamg);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmEditPercent";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "设置项目完成百分比";
            ((System.ComponentModel.ISupportInitialize)SpinPercent.Properties).EndInit();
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
