/*
 * Configures the generic duplicate-manager form for companies. The constructor builds the grid
 * columns, creates a CompanyDuplicateService, applies localized captions and then binds each
 * column to a row property. The base form gets rows from LoadAllData, which runs the service's
 * duplicate search off the UI thread, and merges through DeleteDuplicate. EntityType and GetIcon
 * supply the entity kind and icon.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Entity.Model;
using PELDEBEX.Client.Entity.Service;
using PELDEBEX.Client.Entity.Service.Impl;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Object;
using System.Drawing;
using System.Threading.Tasks;
using System.Threading;
using PELDEBEX.Client.Access.Proxy;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using System.Windows.Forms;

namespace PELDEBEX.Client.Entity
{
    public class FrmCompanyDuplicateManager : FrmCompanyDuplicateManagerBase
    {
        readonly IDuplicateService<CompanyDuplicateViewModel, CompanyItem> _duplicateService;

        private IContainer components = null;
        private GridColumn m_colName;
        private GridColumn m_colHeaderName;

        public FrmCompanyDuplicateManager()
        {
            // This must run first, because every later step reads m_colName and m_colHeaderName,
            // which are created here.
            InitializeComponent();

            _duplicateService = new CompanyDuplicateService();
            InitializeEvent();
            InitializeLayout();
        }

        private void InitializeEvent()
        {
            SuspendLayout();
            ChangeUILanguage();
            ResumeLayout();
            PerformLayout();
        }

        private void InitializeLayout()
        {
            // The grid binds columns by property name and AutoPopulateColumns is off, so a name
            // that matches no row property leaves the column empty.
            m_colName.FieldName = "CompanyName";
            m_colHeaderName.FieldName = "HeaderName";
        }

        protected override EntityType EntityType
        {
            get { return EntityType.COMPANY; }
        }

        /// <summary>
        /// Removal is done by the service's merge, which receives destItem and sourceItemList
        /// together.
        /// </summary>
        protected override async Task DeleteDuplicate(CompanyItem destItem,
                                                      IList<CompanyItem> sourceItemList,
                                                      CancellationToken cancellationToken = default(CancellationToken))
        {
            await _duplicateService.MergeDuplicateItems(destItem, sourceItemList, cancellationToken);
        }

        /// <summary>
        /// The token is not given to Task.Run, so only FindDuplicateItems can react to
        /// cancellation.
        /// </summary>
        protected override Task<IList<CompanyDuplicateViewModel>> LoadAllData(CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => _duplicateService.FindDuplicateItems(cancellationToken));
        }

        protected override Image GetIcon()
        {
            return ControlIconList.ImageList.Images[ControlIconList.Company];
        }

        protected override void OnLanguageChanged()
        {
            base.OnLanguageChanged();

            Text = LanguageService.GetString("RCMPI2411003");
            m_colName.Caption = LanguageService.GetString("RCMNT025025");
            m_colHeaderName.Caption = LanguageService.GetString("RCMNT025026");
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned here, so the null check keeps disposal from failing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Styles the inherited grid view as read-only with multi-select and puts the name and
        /// header columns after the icon column, at visible indexes 1 and 2.
        /// </summary>
        private void InitializeComponent()
        {
            RepositoryItemPictureEdit repositoryItemPictureEdit1 = new RepositoryItemPictureEdit();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmCompanyDuplicateManager));
            m_colName = new GridColumn();
            m_colHeaderName = new GridColumn();
            ((ISupportInitialize)(m_barManager)).BeginInit();
            ((ISupportInitialize)(m_grdMain)).BeginInit();
            ((ISupportInitialize)(repositoryItemPictureEdit1)).BeginInit();
            ((ISupportInitialize)(m_grvMain)).BeginInit();
            ((ISupportInitialize)(m_bdsMain)).BeginInit();
            SuspendLayout();
            // 
            // m_grdMain
            // 
            m_grdMain.Location = new Point(0, 22);
            repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            repositoryItemPictureEdit1.ZoomAccelerationFactor = 1D;
            m_grdMain.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemPictureEdit1 });
            m_grdMain.Size = new Size(625, 426);
            // 
            // m_grvMain
            // 
            m_grvMain.Appearance.Empty.BackColor = Color.FromArgb(236, 246, 255);
            m_grvMain.Appearance.Empty.Options.UseBackColor = true;
            m_grvMain.Appearance.EvenRow.BackColor = Color.FromArgb(236, 246, 255);
            m_grvMain.Appearance.EvenRow.Options.UseBackColor = true;
            m_grvMain.Appearance.FocusedRow.BackColor = Color.FromArgb(38, 109, 189);
            m_grvMain.Appearance.FocusedRow.ForeColor = Color.White;
            m_grvMain.Appearance.FocusedRow.Options.UseBackColor = true;
            m_grvMain.Appearance.FocusedRow.Options.UseFont = true;
            m_grvMain.Appearance.FocusedRow.Options.UseForeColor = true;
            m_grvMain.Appearance.HideSelectionRow.BackColor = Color.FromArgb(105, 170, 225);
            m_grvMain.Appearance.HideSelectionRow.Options.UseBackColor = true;
            m_grvMain.Appearance.HorzLine.BackColor = Color.FromArgb(104, 184, 251);
            m_grvMain.Appearance.HorzLine.Options.UseBackColor = true;
            m_grvMain.Appearance.OddRow.BackColor = Color.FromArgb(247, 251, 255);
            m_grvMain.Appearance.OddRow.Options.UseBackColor = true;
            m_grvMain.Appearance.SelectedRow.BackColor = Color.FromArgb(83, 155, 215);
            m_grvMain.Appearance.SelectedRow.Options.UseBackColor = true;
            m_grvMain.Columns.AddRange(new GridColumn[] { m_colName, m_colHeaderName });
            m_grvMain.OptionsBehavior.AutoPopulateColumns = false;
            m_grvMain.OptionsBehavior.Editable = false;
            m_grvMain.OptionsBehavior.ReadOnly = true;
            m_grvMain.OptionsLayout.StoreDataSettings = false;
            m_grvMain.OptionsNavigation.AutoFocusNewRow = true;
            m_grvMain.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_grvMain.OptionsSelection.MultiSelect = true;
            m_grvMain.OptionsView.EnableAppearanceEvenRow = true;
            m_grvMain.OptionsView.EnableAppearanceOddRow = true;
            m_grvMain.OptionsView.ShowGroupPanel = false;
            m_grvMain.OptionsView.ShowIndicator = false;
            m_grvMain.OptionsView.ShowVerticalLines = DefaultBoolean.False;
            // 
            // m_bdsMain
            // 
            m_bdsMain.DataSource = null;
            // 
            // m_colIcon
            // 
            m_colIcon.OptionsColumn.AllowSize = false;
            m_colIcon.OptionsColumn.AllowSort = DefaultBoolean.True;
            m_colIcon.OptionsColumn.FixedWidth = true;
            m_colIcon.OptionsColumn.ShowCaption = false;
            m_colIcon.OptionsFilter.AllowFilter = false;
            // 
            // m_colName
            // 
            m_colName.Caption = "Name";
            m_colName.Name = "m_colName";
            m_colName.Visible = true;
            m_colName.VisibleIndex = 1;
            // 
            // m_colHeaderName
            // 
            m_colHeaderName.AppearanceCell.Options.UseTextOptions = true;
            m_colHeaderName.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            m_colHeaderName.Caption = "Header Name";
            m_colHeaderName.Name = "m_colHeaderName";
            m_colHeaderName.Visible = true;
            m_colHeaderName.VisibleIndex = 2;
            // 
            // FrmCompanyDuplicateManager
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(625, 448);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "FrmCompanyDuplicateManager";
            Text = "FrmCompanyDuplicateManager";
            ((ISupportInitialize)(m_barManager)).EndInit();
            ((ISupportInitialize)(repositoryItemPictureEdit1)).EndInit();
            ((ISupportInitialize)(m_grdMain)).EndInit();
            ((ISupportInitialize)(m_grvMain)).EndInit();
            ((ISupportInitialize)(m_bdsMain)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
