/*
 * Shows groups of duplicate entity items in a read-only, multi-select grid and lets the user act
 * on the selected groups. Subclasses supply the data, the icon and the actual deletion through the
 * virtual LoadAllData, GetIcon and DeleteDuplicate. On load, the rows are fetched behind a
 * cancellable loading dialog and bound through m_bdsMain. The three toolbar buttons then work on
 * that same bound list. Rows are removed from the list as they are handled, and the form closes
 * itself once the list is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity.Model;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Entity;

/// <summary>
/// Each TDuplicateViewModel row is one duplicate group, and its EntityItems holds the TEntityItem
/// entries that match each other.
/// </summary>
public class FrmDuplicateManager<TDuplicateViewModel, TEntityItem> : XtraForm
    where TDuplicateViewModel : DuplicateViewModel<TEntityItem> where TEntityItem : class, IEntityItem
{
    /// <summary>
    /// Shared by the load and the delete run. Each of them replaces it with a fresh source and
    /// hands that source to its progress dialog, so the dialog's cancel reaches the running
    /// operation.
    /// </summary>
    private CancellationTokenSource _loadCts = new();
    private IContainer components;
    private Bar bar2;
    private BarDockControl barDockControlTop;
    private BarDockControl barDockControlBottom;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlRight;
    private BarButtonItem tb1Detect;
    private BarButtonItem tb1Merge;
    protected BarManager m_barManager;
    private BarButtonItem tb1View;

    protected GridControl m_grdMain;
    protected GridView m_grvMain;
    protected BindingSource m_bdsMain;
    #region Columns
    protected GridColumn m_colIcon;
    #endregion
    private RepositoryItemPictureEdit repositoryItemPictureEdit2;

    /// <summary>
    /// The order matters. InitializeComponent must create the controls before InitSetting touches
    /// them, and the data is fetched later in the Load handler rather than here.
    /// </summary>
    public FrmDuplicateManager()
    {
        InitializeComponent();
        InitSetting();
        InitLoadData();
        InitRegisterEvent();
    }

    /// <summary>
    /// All three buttons start disabled. OnMainViewSelectionChanged enables them only once a row is
    /// selected. StoreDataSettings false keeps data settings such as sorting and filtering out of
    /// saved grid layouts.
    /// </summary>
    private void InitSetting()
    {
        SuspendLayout();
        m_grvMain.OptionsLayout.StoreDataSettings = false;

        m_barManager.Images = ControlIconList.ImageList;
        tb1Detect.ImageIndex = ControlIconList.AllView;
        tb1Detect.Enabled = false;

        tb1Merge.ImageIndex = ControlIconList.AllView;
        tb1Merge.Enabled = false;

        tb1View.ImageIndex = ControlIconList.FindEntity;
        tb1View.Enabled = false;


        // The column header shows the same image that GetIcon gives every row. The base GetIcon
        // returns null, so both stay empty unless it is overridden.
        m_colIcon.Image = GetIcon();
        m_colIcon.ImageAlignment = StringAlignment.Center;

        ResumeLayout();
        PerformLayout();
    }

    private void InitLoadData()
    {
        // Binding to the type gives the grid a schema before any rows exist. Bind later swaps in
        // the real list.
        m_bdsMain.DataSource = typeof(TDuplicateViewModel);
        m_grdMain.DataSource = m_bdsMain;
    }

    private void InitRegisterEvent()
    {
        LanguageService.LanguageChanged += LanguageService_LanguageChanged;
        m_grvMain.CustomUnboundColumnData += OnGrvMainCustomUnboundColumnData;
        m_grvMain.SelectionChanged += OnMainViewSelectionChanged;
        tb1Detect.ItemClick += OnTb1DetectClick;
        // The merge button runs the batch deletion handler, and the detect button opens FrmMerge
        // for each selected row.
        tb1Merge.ItemClick += OnTb1DeleteClick;
        tb1View.ItemClick += OnTb1ViewClick;
    }

    protected virtual void Bind(IList<TDuplicateViewModel> duplicateItemViewModelList)
    {
        m_bdsMain.DataSource = duplicateItemViewModelList;
    }


    /// <summary>
    /// m_colIcon is an unbound Object column, so the grid asks for its value here. Every row gets
    /// the same GetIcon image, and set requests are ignored.
    /// </summary>
    private void OnGrvMainCustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
        if (e.Column == m_colIcon)
        {
            if (e.IsGetData)
            {
                e.Value = GetIcon();
            }
        }
    }


    /// <summary>
    /// The buttons are enabled all together or disabled all together, depending only on whether at
    /// least one row is selected.
    /// </summary>
    private void OnMainViewSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (m_grvMain.GetSelectedRows().Length == 0)
        {
            tb1Detect.Enabled = false;
            tb1Merge.Enabled = false;


            tb1View.Enabled = false;
            return;
        }
        tb1Detect.Enabled = true;
        tb1Merge.Enabled = true;
        tb1View.Enabled = true;
    }


    /// <summary>
    /// Skipped in the designer so no loading dialog or data call runs there. Any failure is shown
    /// to the user and then treated like a cancel, so the form closes instead of showing a partial
    /// grid.
    /// </summary>
    private async void FrmDuplicateManager_Load(object sender, EventArgs e)
    {
        if (DesignMode) return;

        IList<TDuplicateViewModel> data = [];
        _loadCts = new CancellationTokenSource();
        bool isCanceled = false;
        using (FrmLoading frmLoading = new(_loadCts, true))
        {
            frmLoading.StartPosition = FormStartPosition.CenterParent;
            frmLoading.SetCaption(LanguageService.GetString(nameof(FrmDuplicateManagerRS.CaptionLoading)));
            frmLoading.SetDescription(LanguageService.GetString(nameof(FrmDuplicateManagerRS.DescriptionLoading)));
            frmLoading.Show(this);
            try
            {
                data = await LoadAllData(_loadCts.Token);
            }
            catch (OperationCanceledException)
            {
                isCanceled = true;
            }
            catch (Exception ex)
            {
                PELDEBEXMessageBox.Show(this, ex.Message, LanguageService.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                isCanceled = true;
            }
        }

        if (isCanceled)
        {
            Close();
            return;
        }

        Invoke(() => Bind(data));
        // An empty result means there is nothing to manage, so the user is told and the form
        // closes.
        if (data.Count == 0)
        {
            PELDEBEXMessageBox.Show(this, LanguageService.GetString(nameof(FrmDuplicateManagerRS.InfoNoDuplicate)), LanguageService.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            Close();
            return;
        }
        // Selecting the first row raises SelectionChanged, which enables the toolbar buttons.
        m_grvMain.FocusedRowHandle = 0;
        m_grvMain.SelectRow(0);
    }

    private void OnTb1ViewClick(object sender, ItemClickEventArgs e)
    {
        int[] rowHandleList = m_grvMain.GetSelectedRows();
        if (rowHandleList.Length == 0) return;

        // Flattens the entity items of every selected group into one list. For example, two rows
        // with 2 and 3 items give 5 items.
        List<TDuplicateViewModel> duplicateItemViewModelList = rowHandleList.Select(GetRow!).ToList();
        IList<IEntityItem> itemList = [];
        foreach (TDuplicateViewModel duplicateItemViewModel in duplicateItemViewModelList)
        {
            foreach (IEntityItem item in duplicateItemViewModel.EntityItems.Select(m => m as IEntityItem))
            {
                itemList.Add(item);
            }
        }

        if (itemList.Count == 0) return;

        // The first item's EntityType decides which panel opens and is used for the whole list.
        // Types other than Person and Account do nothing.
        if (itemList[0].EntityType == EntityType.Person)
        {
            Actions.PerformAction(ActionList.DisplayPanel, Target.Shell, Global.Global.FrmMain, new ShowNavBarItemArgs(NavBarItemType.Person));
            SelectItemsArgs selectItemsArgs = new(EntityType.Person, itemList);
            ModuleInfoCollection.InstanceOf()[Library.ModuleName.Entity].PrimaryModule.PerformAction(ActionList.BusinessPanelSelectItems, this, selectItemsArgs);
        }
        else if (itemList[0].EntityType == EntityType.Account)
        {
            Actions.PerformAction(ActionList.DisplayPanel, Target.Shell, Global.Global.FrmMain, new ShowNavBarItemArgs(NavBarItemType.Account));
            SelectItemsArgs selectItemsArgs = new(EntityType.Account, itemList);
            ModuleInfoCollection.InstanceOf()[Library.ModuleName.Entity].PrimaryModule.PerformAction(ActionList.BusinessPanelSelectItems, this, selectItemsArgs);
        }
    }

    /// <summary>
    /// Works through every row in the bound list, not just the selected ones. It iterates a copy
    /// because rows are removed from the list inside the loop.
    /// </summary>
    private async void OnTb1DeleteClick(object sender, ItemClickEventArgs e)
    {
        if (PELDEBEXMessageBox.Show(this, LanguageService.GetString(nameof(FrmDuplicateManagerRS.ConfirmDelete)), LanguageService.ProductName, MessageBoxButtons.OKCancel) != DialogResult.OK) return;

        object? dataSource = m_bdsMain.DataSource;
        if (dataSource is not IList<TDuplicateViewModel> list) return;

        _loadCts = new CancellationTokenSource();
        CancellationToken token = _loadCts.Token;
        using FrmProgress dlg = new(_loadCts, true);
        dlg.StartPosition = FormStartPosition.CenterParent;

        dlg.Show(this);
        int total = list.Count;
        int done = 0;
        try
        {
            foreach (TDuplicateViewModel model in list.ToList())
            {
                // The progress report is sent before done is incremented. With 3 rows, the first
                // report shows 0 of 3 with text for item 1 of 3.
                dlg.Report(new AsyncRequestProgress(AsyncRequestStatus.Status, done, total, LanguageService.GetString(nameof(FrmDuplicateManagerRS.InfoDeleteAProgressing), done + 1, total)));
                done++;
                token.ThrowIfCancellationRequested();
                // A group with fewer than two items has nothing to delete, so it is dropped from
                // the grid without any server call.
                if (model.EntityItems == null || model.EntityItems.Count < 2)
                {
                    list.Remove(model);
                    continue;
                }
                // The kept item is the first one not owned by the logged-in user, or else the
                // first item. For example, with A owned by the user, then B and C owned by others,
                // B is kept and A and C are passed as sources. Sources are chosen by Id, so any
                // entry sharing the kept item's Id is kept as well.
                TEntityItem? destItem = model.EntityItems.FirstOrDefault(m => m.OwnerId != Global.Global.LoginUserId) ?? model.EntityItems[0];
                List<TEntityItem> sourceItemList = model.EntityItems.Where(m => m.Id != destItem.Id).ToList();
                bool isAuthorized = true;
                // The first system item or the first source without delete rights stops the check
                // with a single warning. The group is then skipped and stays in the grid.
                foreach (TEntityItem sourceItem in sourceItemList)
                {
                    if (sourceItem.IfSystem)
                    {
                        _ = PELDEBEXMessageBox.Show(this, LanguageService.GetString(nameof(FrmDuplicateManagerRS.ErrorSystemItemCannotBeDeleted)), LanguageService.GetString(nameof(FrmDuplicateManagerRS.CaptionDeletionNotAllowed)), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        isAuthorized = false;
                        break;
                    }
                    if (!PermissionDB.IsAuthorized(sourceItem, AccessRight.Delete))
                    {
                        _ = PELDEBEXMessageBox.Show(this, LanguageService.GetString(nameof(FrmDuplicateManagerRS.ErrorNotAuthorizedToDeleteItem)), LanguageService.GetString(nameof(FrmDuplicateManagerRS.CaptionPermissionDenied)), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        isAuthorized = false;
                        break;
                    }
                }

                if (!isAuthorized) continue;

                // The base DeleteDuplicate throws NotSupportedException. That exception reaches
                // the general catch, which shows its message and ends the loop.
                await DeleteDuplicate(destItem, sourceItemList, token);
                // A row is removed only after its deletion completes. After a cancel or an error,
                // rows already handled are gone and the rest remain.
                list.Remove(model);
            }
        }
        catch (OperationCanceledException)
        {

        }
        catch (Exception ex)
        {
            PELDEBEXMessageBox.Show(this, ex.Message, LanguageService.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        // The form closes only when every row has been handled or dropped.
        if (list.Count == 0) Close();
    }

    private void OnTb1DetectClick(object sender, ItemClickEventArgs e)
    {
        int[] rowHandleList = m_grvMain.GetSelectedRows();
        if (rowHandleList.Length == 0) return;

        // Each selected row opens its own modal dialog, one after another. Cancelling one dialog
        // moves on to the next row, and OK removes that row from the bound list.
        foreach (TDuplicateViewModel model in rowHandleList.Select(GetRow!).ToList())
        {
            IList<IEntityItem> itemList = model.EntityItems.Select(m => m as IEntityItem).ToList();
            using FrmMerge frm = new();
            frm.LoadMergeList(itemList);
            if (frm.ShowDialog() != DialogResult.OK) continue;

            IList<TDuplicateViewModel> dataSource = (IList<TDuplicateViewModel>)m_bdsMain.DataSource;
            dataSource.Remove(model);
            if (dataSource.Count == 0)
            {
                Close();
            }
        }
    }

    /// <summary>
    /// Returns null when the handle does not point to a TDuplicateViewModel row.
    /// </summary>
    protected TDuplicateViewModel? GetRow(int rowHandle)
    {
        return m_grvMain.GetRow(rowHandle) as TDuplicateViewModel;
    }

    protected virtual Task DeleteDuplicate(TEntityItem destItem, IList<TEntityItem> sourceItemList, CancellationToken cancellationToken = default)
    {
        throw new NotSupportedException();
    }

    protected virtual Image? GetIcon()
    {
        return null;
    }

    protected virtual EntityType EntityType => EntityType.Person;

    protected virtual Task<IList<TDuplicateViewModel>> LoadAllData(CancellationToken cancellationToken = default)
    {
        return Task.FromResult<IList<TDuplicateViewModel>>([]);
    }

    /// <summary>
    /// The event may be raised off the UI thread. BeginInvoke moves the caption update onto the
    /// form's thread without blocking the caller.
    /// </summary>
    private void LanguageService_LanguageChanged(object sender, string e)
    {
        if (InvokeRequired)
        {
            BeginInvoke(ChangeUILanguage);
            return;
        }
        ChangeUILanguage();
    }

    protected void ChangeUILanguage()
    {
        OnLanguageChanged();
    }

    /// <summary>
    /// Overrides can add their own captions but should keep these: the form title and the three
    /// button captions.
    /// </summary>
    protected virtual void OnLanguageChanged()
    {
        Text = LanguageService.GetString(nameof(FrmDuplicateManagerRS.Title));
        tb1Detect.Caption = LanguageService.GetString(nameof(FrmDuplicateManagerRS.ButtonDetect));
        tb1Merge.Caption = LanguageService.GetString(nameof(FrmDuplicateManagerRS.ButtonMerge));
        tb1View.Caption = LanguageService.GetString(nameof(FrmDuplicateManagerRS.ButtonView));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Unsubscribing means the language service no longer calls into this form after it is
            // disposed.
            LanguageService.LanguageChanged -= LanguageService_LanguageChanged;
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    #region InitializeComponent

    /// <summary>
    /// Designer layout with a single fixed-width (26) unbound icon column on a read-only,
    /// multi-select grid. MaxItemId 3 matches the three bar items with ids 0 to 2.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            this.m_barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.tb1Detect = new DevExpress.XtraBars.BarButtonItem();
            this.tb1Merge = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.m_grdMain = new DevExpress.XtraGrid.GridControl();
            this.m_grvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_colIcon = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPictureEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.m_bdsMain = new System.Windows.Forms.BindingSource(this.components);
            this.tb1View = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize) (this.m_barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_grdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_grvMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.repositoryItemPictureEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_bdsMain)).BeginInit();
            this.SuspendLayout();
            this.m_barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2});
            this.m_barManager.DockControls.Add(this.barDockControlTop);
            this.m_barManager.DockControls.Add(this.barDockControlBottom);
            this.m_barManager.DockControls.Add(this.barDockControlLeft);
            this.m_barManager.DockControls.Add(this.barDockControlRight);
            this.m_barManager.Form = this;
            this.m_barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.tb1Detect,
            this.tb1Merge,
            this.tb1View});
            this.m_barManager.MainMenu = this.bar2;
            this.m_barManager.MaxItemId = 3;
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.tb1Detect, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.tb1Merge, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.tb1View, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            this.tb1Detect.Caption = "tb1Detect";
            this.tb1Detect.Id = 0;
            this.tb1Detect.Name = "tb1Detect";
            this.tb1Merge.Caption = "tb1Merge";
            this.tb1Merge.Id = 1;
            this.tb1Merge.Name = "tb1Merge";
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.m_barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(625, 22);
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 448);
            this.barDockControlBottom.Manager = this.m_barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(625, 0);
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 22);
            this.barDockControlLeft.Manager = this.m_barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 426);
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(625, 22);
            this.barDockControlRight.Manager = this.m_barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 426);
            this.m_grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_grdMain.Location = new System.Drawing.Point(0, 22);
            this.m_grdMain.MainView = this.m_grvMain;
            this.m_grdMain.MenuManager = this.m_barManager;
            this.m_grdMain.Name = "m_grdMain";
            this.m_grdMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPictureEdit2});
            this.m_grdMain.Size = new System.Drawing.Size(625, 426);
            this.m_grdMain.TabIndex = 4;
            this.m_grdMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_grvMain});
            this.m_grvMain.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (236)))), ((int) (((byte) (246)))), ((int) (((byte) (255)))));
            this.m_grvMain.Appearance.Empty.Options.UseBackColor = true;
            this.m_grvMain.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (236)))), ((int) (((byte) (246)))), ((int) (((byte) (255)))));
            this.m_grvMain.Appearance.EvenRow.Options.UseBackColor = true;
            this.m_grvMain.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (38)))), ((int) (((byte) (109)))), ((int) (((byte) (189)))));
            this.m_grvMain.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
            this.m_grvMain.Appearance.FocusedRow.Options.UseBackColor = true;
            this.m_grvMain.Appearance.FocusedRow.Options.UseFont = true;
            this.m_grvMain.Appearance.FocusedRow.Options.UseForeColor = true;
            this.m_grvMain.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (105)))), ((int) (((byte) (170)))), ((int) (((byte) (225)))));
            this.m_grvMain.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.m_grvMain.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (104)))), ((int) (((byte) (184)))), ((int) (((byte) (251)))));
            this.m_grvMain.Appearance.HorzLine.Options.UseBackColor = true;
            this.m_grvMain.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (247)))), ((int) (((byte) (251)))), ((int) (((byte) (255)))));
            this.m_grvMain.Appearance.OddRow.Options.UseBackColor = true;
            this.m_grvMain.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (83)))), ((int) (((byte) (155)))), ((int) (((byte) (215)))));
            this.m_grvMain.Appearance.SelectedRow.Options.UseBackColor = true;
            this.m_grvMain.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_colIcon});
            this.m_grvMain.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.m_grvMain.GridControl = this.m_grdMain;
            this.m_grvMain.Name = "m_grvMain";
            this.m_grvMain.OptionsBehavior.Editable = false;
            this.m_grvMain.OptionsBehavior.ReadOnly = true;
            this.m_grvMain.OptionsNavigation.AutoFocusNewRow = true;
            this.m_grvMain.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_grvMain.OptionsSelection.MultiSelect = true;
            this.m_grvMain.OptionsView.EnableAppearanceEvenRow = true;
            this.m_grvMain.OptionsView.EnableAppearanceOddRow = true;
            this.m_grvMain.OptionsView.ShowGroupPanel = false;
            this.m_grvMain.OptionsView.ShowIndicator = false;
            this.m_grvMain.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.m_colIcon.ColumnEdit = this.repositoryItemPictureEdit2;
            this.m_colIcon.FieldName = "M_colIcon";
            this.m_colIcon.Name = "m_colIcon";
            this.m_colIcon.OptionsColumn.AllowSize = false;
            this.m_colIcon.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.m_colIcon.OptionsColumn.FixedWidth = true;
            this.m_colIcon.OptionsColumn.ShowCaption = false;
            this.m_colIcon.OptionsFilter.AllowFilter = false;
            this.m_colIcon.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            this.m_colIcon.Visible = true;
            this.m_colIcon.VisibleIndex = 0;
            this.m_colIcon.Width = 26;
            this.repositoryItemPictureEdit2.Name = "repositoryItemPictureEdit2";
            this.repositoryItemPictureEdit2.ZoomAccelerationFactor = 1D;
            this.tb1View.Caption = "tb1View";
            this.tb1View.Id = 2;
            this.tb1View.Name = "tb1View";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(625, 448);
            this.Controls.Add(this.m_grdMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDuplicateManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FrmDuplicateManager";
            this.Load += new System.EventHandler(this.FrmDuplicateManager_Load);
            ((System.ComponentModel.ISupportInitialize) (this.m_barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_grdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_grvMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.repositoryItemPictureEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_bdsMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
    }

    #endregion
}
