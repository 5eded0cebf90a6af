using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Entity
{
    partial class FrmMerge
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMerge));
            this.m_OKButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_lbTitle = new DevExpress.XtraEditors.LabelControl();
            this.m_lbText = new DevExpress.XtraEditors.LabelControl();
            this.m_pnlList = new System.Windows.Forms.Panel();
            this.m_txtItem1Detail3 = new DevExpress.XtraEditors.TextEdit();
            this.m_lbItem3Detail2 = new DevExpress.XtraEditors.LabelControl();
            this.m_lbItem3Detail1 = new DevExpress.XtraEditors.LabelControl();
            this.m_lbItem3Detail3 = new DevExpress.XtraEditors.LabelControl();
            this.m_lbItem3Name = new DevExpress.XtraEditors.LabelControl();
            this.m_rbItem3 = new System.Windows.Forms.RadioButton();
            this.m_lbItem2Detail2 = new DevExpress.XtraEditors.LabelControl();
            this.m_lbItem2Detail1 = new DevExpress.XtraEditors.LabelControl();
            this.m_lbItem2Detail3 = new DevExpress.XtraEditors.LabelControl();
            this.m_lbItem2Name = new DevExpress.XtraEditors.LabelControl();
            this.m_rbItem2 = new System.Windows.Forms.RadioButton();
            this.m_lbItem1Detail2 = new DevExpress.XtraEditors.LabelControl();
            this.m_lbItem1Detail1 = new DevExpress.XtraEditors.LabelControl();
            this.m_lbItem1Name = new DevExpress.XtraEditors.LabelControl();
            this.m_rbItem1 = new System.Windows.Forms.RadioButton();
            this.m_pictureBox = new System.Windows.Forms.PictureBox();
            this.m_pnlList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtItem1Detail3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_OKButton
            // 
            this.m_OKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_OKButton.Location = new System.Drawing.Point(216, 474);
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.Size = new System.Drawing.Size(75, 23);
            this.m_OKButton.TabIndex = 3;
            this.m_OKButton.Text = "OK";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_cancelButton.Location = new System.Drawing.Point(300, 474);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 4;
            this.m_cancelButton.Text = "Cancel";
            // 
            // m_lbTitle
            // 
            this.m_lbTitle.Appearance.Font = new System.Drawing.Font(MultiLanguageConst.C_TEXT_FONT_SEGOEUI, 8.25F, System.Drawing.FontStyle.Bold);
            this.m_lbTitle.Appearance.Options.UseFont = true;
            this.m_lbTitle.Location = new System.Drawing.Point(95, 24);
            this.m_lbTitle.Name = "m_lbTitle";
            this.m_lbTitle.Size = new System.Drawing.Size(98, 13);
            this.m_lbTitle.TabIndex = 0;
            this.m_lbTitle.Text = "Merge";
            // 
            // m_lbText
            // 
            this.m_lbText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_lbText.Location = new System.Drawing.Point(95, 46);
            this.m_lbText.Name = "m_lbText";
            this.m_lbText.Size = new System.Drawing.Size(261, 26);
            this.m_lbText.TabIndex = 1;
            this.m_lbText.Text = "Select the document to keep.";
            // 
            // m_pnlList
            // 
            this.m_pnlList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_pnlList.AutoScroll = true;
            this.m_pnlList.BackColor = System.Drawing.Color.White;
            this.m_pnlList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pnlList.Controls.Add(this.m_txtItem1Detail3);
            this.m_pnlList.Controls.Add(this.m_lbItem3Detail2);
            this.m_pnlList.Controls.Add(this.m_lbItem3Detail1);
            this.m_pnlList.Controls.Add(this.m_lbItem3Detail3);
            this.m_pnlList.Controls.Add(this.m_lbItem3Name);
            this.m_pnlList.Controls.Add(this.m_rbItem3);
            this.m_pnlList.Controls.Add(this.m_lbItem2Detail2);
            this.m_pnlList.Controls.Add(this.m_lbItem2Detail1);
            this.m_pnlList.Controls.Add(this.m_lbItem2Detail3);
            this.m_pnlList.Controls.Add(this.m_lbItem2Name);
            this.m_pnlList.Controls.Add(this.m_rbItem2);
            this.m_pnlList.Controls.Add(this.m_lbItem1Detail2);
            this.m_pnlList.Controls.Add(this.m_lbItem1Detail1);
            this.m_pnlList.Controls.Add(this.m_lbItem1Name);
            this.m_pnlList.Controls.Add(this.m_rbItem1);
            this.m_pnlList.Location = new System.Drawing.Point(24, 92);
            this.m_pnlList.Name = "m_pnlList";
            this.m_pnlList.Size = new System.Drawing.Size(351, 365);
            this.m_pnlList.TabIndex = 2;
            // 
            // m_txtItem1Detail3
            // 
            this.m_txtItem1Detail3.EditValue = "Document details";
            this.m_txtItem1Detail3.Location = new System.Drawing.Point(48, 74);
            this.m_txtItem1Detail3.Name = "m_txtItem1Detail3";
            this.m_txtItem1Detail3.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.m_txtItem1Detail3.Properties.Appearance.Options.UseBackColor = true;
            this.m_txtItem1Detail3.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_txtItem1Detail3.Properties.ReadOnly = true;
            this.m_txtItem1Detail3.Size = new System.Drawing.Size(261, 18);
            this.m_txtItem1Detail3.TabIndex = 15;
            // 
            // m_lbItem3Detail2
            // 
            this.m_lbItem3Detail2.Location = new System.Drawing.Point(48, 252);
            this.m_lbItem3Detail2.Name = "m_lbItem3Detail2";
            this.m_lbItem3Detail2.Size = new System.Drawing.Size(98, 13);
            this.m_lbItem3Detail2.TabIndex = 14;
            this.m_lbItem3Detail2.Text = "Document author";
            // 
            // m_lbItem3Detail1
            // 
            this.m_lbItem3Detail1.Location = new System.Drawing.Point(48, 233);
            this.m_lbItem3Detail1.Name = "m_lbItem3Detail1";
            this.m_lbItem3Detail1.Size = new System.Drawing.Size(131, 13);
            this.m_lbItem3Detail1.TabIndex = 13;
            this.m_lbItem3Detail1.Text = "Document email";
            // 
            // m_lbItem3Detail3
            // 
            this.m_lbItem3Detail3.Location = new System.Drawing.Point(48, 271);
            this.m_lbItem3Detail3.Name = "m_lbItem3Detail3";
            this.m_lbItem3Detail3.Size = new System.Drawing.Size(214, 13);
            this.m_lbItem3Detail3.TabIndex = 12;
            this.m_lbItem3Detail3.Text = "Document details";
            // 
            // m_lbItem3Name
            // 
            this.m_lbItem3Name.Appearance.Font = new System.Drawing.Font(MultiLanguageConst.C_TEXT_FONT_SEGOEUI, 8.25F, System.Drawing.FontStyle.Bold);
            this.m_lbItem3Name.Appearance.Options.UseFont = true;
            this.m_lbItem3Name.Location = new System.Drawing.Point(48, 214);
            this.m_lbItem3Name.Name = "m_lbItem3Name";
            this.m_lbItem3Name.Size = new System.Drawing.Size(47, 13);
            this.m_lbItem3Name.TabIndex = 11;
            this.m_lbItem3Name.Text = "Document name";
            // 
            // m_rbItem3
            // 
            this.m_rbItem3.AutoSize = true;
            this.m_rbItem3.Location = new System.Drawing.Point(18, 214);
            this.m_rbItem3.Name = "m_rbItem3";
            this.m_rbItem3.Size = new System.Drawing.Size(14, 13);
            this.m_rbItem3.TabIndex = 10;
            this.m_rbItem3.TabStop = true;
            this.m_rbItem3.UseVisualStyleBackColor = true;
            // 
            // m_lbItem2Detail2
            // 
            this.m_lbItem2Detail2.Location = new System.Drawing.Point(48, 156);
            this.m_lbItem2Detail2.Name = "m_lbItem2Detail2";
            this.m_lbItem2Detail2.Size = new System.Drawing.Size(98, 13);
            this.m_lbItem2Detail2.TabIndex = 9;
            this.m_lbItem2Detail2.Text = "Document author";
            // 
            // m_lbItem2Detail1
            // 
            this.m_lbItem2Detail1.Location = new System.Drawing.Point(48, 137);
            this.m_lbItem2Detail1.Name = "m_lbItem2Detail1";
            this.m_lbItem2Detail1.Size = new System.Drawing.Size(131, 13);
            this.m_lbItem2Detail1.TabIndex = 8;
            this.m_lbItem2Detail1.Text = "Document email";
            // 
            // m_lbItem2Detail3
            // 
            this.m_lbItem2Detail3.Location = new System.Drawing.Point(48, 175);
            this.m_lbItem2Detail3.Name = "m_lbItem2Detail3";
            this.m_lbItem2Detail3.Size = new System.Drawing.Size(214, 13);
            this.m_lbItem2Detail3.TabIndex = 7;
            this.m_lbItem2Detail3.Text = "Document details";
            // 
            // m_lbItem2Name
            // 
            this.m_lbItem2Name.Appearance.Font = new System.Drawing.Font(MultiLanguageConst.C_TEXT_FONT_SEGOEUI, 8.25F, System.Drawing.FontStyle.Bold);
            this.m_lbItem2Name.Appearance.Options.UseFont = true;
            this.m_lbItem2Name.Location = new System.Drawing.Point(48, 118);
            this.m_lbItem2Name.Name = "m_lbItem2Name";
            this.m_lbItem2Name.Size = new System.Drawing.Size(47, 13);
            this.m_lbItem2Name.TabIndex = 6;
            this.m_lbItem2Name.Text = "Document name";
            // 
            // m_rbItem2
            // 
            this.m_rbItem2.AutoSize = true;
            this.m_rbItem2.Location = new System.Drawing.Point(18, 118);
            this.m_rbItem2.Name = "m_rbItem2";
            this.m_rbItem2.Size = new System.Drawing.Size(14, 13);
            this.m_rbItem2.TabIndex = 5;
            this.m_rbItem2.TabStop = true;
            this.m_rbItem2.UseVisualStyleBackColor = true;
            // 
            // m_lbItem1Detail2
            // 
            this.m_lbItem1Detail2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.m_lbItem1Detail2.Location = new System.Drawing.Point(48, 55);
            this.m_lbItem1Detail2.Name = "m_lbItem1Detail2";
            this.m_lbItem1Detail2.Size = new System.Drawing.Size(261, 13);
            this.m_lbItem1Detail2.TabIndex = 4;
            this.m_lbItem1Detail2.Text = "Document author";
            // 
            // m_lbItem1Detail1
            // 
            this.m_lbItem1Detail1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_lbItem1Detail1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.m_lbItem1Detail1.Location = new System.Drawing.Point(48, 36);
            this.m_lbItem1Detail1.Name = "m_lbItem1Detail1";
            this.m_lbItem1Detail1.Size = new System.Drawing.Size(261, 13);
            this.m_lbItem1Detail1.TabIndex = 3;
            this.m_lbItem1Detail1.Text = "Document email";
            // 
            // m_lbItem1Name
            // 
            this.m_lbItem1Name.Appearance.Font = new System.Drawing.Font(MultiLanguageConst.C_TEXT_FONT_SEGOEUI, 8.25F, System.Drawing.FontStyle.Bold);
            this.m_lbItem1Name.Appearance.Options.UseFont = true;
            this.m_lbItem1Name.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.m_lbItem1Name.Location = new System.Drawing.Point(48, 17);
            this.m_lbItem1Name.Name = "m_lbItem1Name";
            this.m_lbItem1Name.Size = new System.Drawing.Size(261, 13);
            this.m_lbItem1Name.TabIndex = 1;
            this.m_lbItem1Name.Text = "Document name";
            // 
            // m_rbItem1
            // 
            this.m_rbItem1.AutoSize = true;
            this.m_rbItem1.Location = new System.Drawing.Point(18, 17);
            this.m_rbItem1.Name = "m_rbItem1";
            this.m_rbItem1.Size = new System.Drawing.Size(14, 13);
            this.m_rbItem1.TabIndex = 0;
            this.m_rbItem1.TabStop = true;
            this.m_rbItem1.UseVisualStyleBackColor = true;
            // 
            // m_pictureBox
            // 
            this.m_pictureBox.Image = Properties.Resources.all_view;
            this.m_pictureBox.Location = new System.Drawing.Point(24, 24);
            this.m_pictureBox.Name = "m_pictureBox";
            this.m_pictureBox.Size = new System.Drawing.Size(48, 48);
            this.m_pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_pictureBox.TabIndex = 8;
            this.m_pictureBox.TabStop = false;
            // 
            // FrmMerge
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(402, 516);
            this.Controls.Add(this.m_pictureBox);
            this.Controls.Add(this.m_pnlList);
            this.Controls.Add(this.m_lbText);
            this.Controls.Add(this.m_lbTitle);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_OKButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMerge";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Merge";
            this.m_pnlList.ResumeLayout(false);
            this.m_pnlList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtItem1Detail3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton m_OKButton;
        private DevExpress.XtraEditors.SimpleButton m_cancelButton;
        private DevExpress.XtraEditors.LabelControl m_lbTitle;
        private DevExpress.XtraEditors.LabelControl m_lbText;
        private System.Windows.Forms.Panel m_pnlList;
        private System.Windows.Forms.PictureBox m_pictureBox;
        private System.Windows.Forms.RadioButton m_rbItem1;
        private DevExpress.XtraEditors.LabelControl m_lbItem1Detail1;
        private DevExpress.XtraEditors.LabelControl m_lbItem1Name;
        private DevExpress.XtraEditors.LabelControl m_lbItem1Detail2;
        private DevExpress.XtraEditors.LabelControl m_lbItem3Detail2;
        private DevExpress.XtraEditors.LabelControl m_lbItem3Detail1;
        private DevExpress.XtraEditors.LabelControl m_lbItem3Detail3;
        private DevExpress.XtraEditors.LabelControl m_lbItem3Name;
        private System.Windows.Forms.RadioButton m_rbItem3;
        private DevExpress.XtraEditors.LabelControl m_lbItem2Detail2;
        private DevExpress.XtraEditors.LabelControl m_lbItem2Detail1;
        private DevExpress.XtraEditors.LabelControl m_lbItem2Detail3;
        private DevExpress.XtraEditors.LabelControl m_lbItem2Name;
        private System.Windows.Forms.RadioButton m_rbItem2;
        private DevExpress.XtraEditors.TextEdit m_txtItem1Detail3;
    }
}
