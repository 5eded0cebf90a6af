// Stand-in for DevExpress XtraGrid (not the vendor's code): built on Windows Forms (a DataGridView in virtual mode), only the members this module calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        internal readonly DataGridView Grid = new DataGridView();
        object _dataSource;
        IBindingList _notifyingList;
        BaseView _mainView;

        public GridControl()
        {
            Grid.Dock = DockStyle.Fill;
            Grid.VirtualMode = true;
            // The grid is read-only whatever OptionsBehavior.Editable or ReadOnly say, while
            // DevExpress lets cells be edited unless told otherwise.
            Grid.ReadOnly = true;
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;
            Grid.AllowUserToResizeRows = false;
            Grid.RowHeadersVisible = false;
            Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Grid.MultiSelect = false;
            Grid.BackgroundColor = SystemColors.Window;
            Grid.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(Grid);
        }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                if (_notifyingList != null) _notifyingList.ListChanged -= OnListChanged;
                _dataSource = value;
                _notifyingList = List as IBindingList;
                if (_notifyingList != null) _notifyingList.ListChanged += OnListChanged;
                (_mainView as GridView)?.RebuildColumns();
            }
        }

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                if (value != null && value.GridControl != this) value.GridControl = this;
            }
        }

        public object MenuManager { get; set; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public void BeginInit() { }
        public void EndInit() { }

        internal IList List => _dataSource as IList ?? (_dataSource as IListSource)?.GetList();

        void OnListChanged(object sender, ListChangedEventArgs e) => (_mainView as GridView)?.OnListChanged(e);
    }

    public class OptionsLayoutGrid
    {
        public bool StoreDataSettings { get; set; } = true;
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        GridControl _gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get => _gridControl;
            set
            {
                if (_gridControl == value) return;
                _gridControl = value;
                OnGridControlChanged();
                if (value != null && value.MainView != this) value.MainView = this;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
        internal virtual void OnGridControlChanged() { }
    }

    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView view in views) Add(view);
        }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Row = row;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public bool IsGetData { get; }
        public object Value { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class GridView : BaseView
    {
        const int InvalidRowHandle = int.MinValue;
        readonly Dictionary<GridColumn, PropertyDescriptor> _fields = new Dictionary<GridColumn, PropertyDescriptor>();
        DataGridView _grid;
        bool _resyncPending;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsSelection.Changed += (s, e) => ApplyOptions();
        }

        public GridColumnCollection Columns { get; }
        /// <summary>
        /// Appearance, FocusRectStyle, OptionsView and EnableAppearanceFocusedCell are only stored;
        /// rows use the DataGridView defaults, so even and odd row colours, the group panel, the
        /// indicator and vertical-line settings have no effect here, unlike DevExpress.
        /// </summary>
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event SelectionChangedEventHandler SelectionChanged;

        public int FocusedRowHandle
        {
            get => _grid?.CurrentCell?.RowIndex ?? InvalidRowHandle;
            set
            {
                if (_grid == null) return;
                if (IsValidRow(value) && _grid.ColumnCount > 0) _grid.CurrentCell = _grid.Rows[value].Cells[0];
                else if (_grid.CurrentCell != null) _grid.CurrentCell = null;
            }
        }

        public int[] GetSelectedRows()
        {
            if (_grid == null) return new int[0];
            int count = List?.Count ?? 0;
            return _grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).Where(i => i >= 0 && i < count).OrderBy(i => i).ToArray();
        }

        public void SelectRow(int rowHandle)
        {
            if (IsValidRow(rowHandle)) _grid.Rows[rowHandle].Selected = true;
        }

        public object GetRow(int rowHandle)
        {
            IList list = List;
            return list != null && rowHandle >= 0 && rowHandle < list.Count ? list[rowHandle] : null;
        }

        IList List => GridControl?.List;

        bool IsValidRow(int rowHandle) => _grid != null && rowHandle >= 0 && rowHandle < _grid.RowCount;

        internal override void OnGridControlChanged()
        {
            if (_grid != null)
            {
                _grid.CellValueNeeded -= OnCellValueNeeded;
                _grid.SelectionChanged -= OnGridSelectionChanged;
            }
            _grid = GridControl?.Grid;
            if (_grid == null) return;
            _grid.CellValueNeeded += OnCellValueNeeded;
            _grid.SelectionChanged += OnGridSelectionChanged;
            ApplyOptions();
            RebuildColumns();
        }

        void ApplyOptions()
        {
            if (_grid != null) _grid.MultiSelect = OptionsSelection.MultiSelect;
        }

        internal void RebuildColumns()
        {
            if (_grid == null) return;
            _fields.Clear();
            object dataSource = GridControl.DataSource;
            PropertyDescriptorCollection properties = dataSource == null ? null : ListBindingHelper.GetListItemProperties(dataSource);
            _grid.Columns.Clear();
            foreach (GridColumn column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                PropertyDescriptor field = column.UnboundType == UnboundColumnType.Bound && !string.IsNullOrEmpty(column.FieldName)
                    ? properties?.Find(column.FieldName, false) ?? properties?.Find(column.FieldName, true) : null;
                if (field != null) _fields[column] = field;
                // Only a picture editor or an Image-typed field gets an image column; any other
                // ColumnEdit is ignored and its values show as text, while DevExpress draws cells
                // with the column's editor.
                bool isImage = column.ColumnEdit is RepositoryItemPictureEdit || (field != null && typeof(Image).IsAssignableFrom(field.PropertyType));
                DataGridViewColumn gridColumn = isImage ? new DataGridViewImageColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                if (isImage) gridColumn.DefaultCellStyle.NullValue = null;
                gridColumn.Tag = column;
                // Columns never sort here and OptionsColumn.AllowSort and OptionsFilter are not
                // read, whereas DevExpress sorts and filters columns by default.
                gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                gridColumn.HeaderText = HeaderText(column);
                gridColumn.Width = column.Width > 0 ? column.Width : 75;
                if (!column.OptionsColumn.FixedWidth)
                {
                    gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    gridColumn.FillWeight = gridColumn.Width;
                }
                _grid.Columns.Add(gridColumn);
            }
            SyncRows();
        }

        internal void UpdateHeaders()
        {
            if (_grid == null) return;
            foreach (DataGridViewColumn gridColumn in _grid.Columns) gridColumn.HeaderText = HeaderText((GridColumn)gridColumn.Tag);
        }

        static string HeaderText(GridColumn column) =>
            !column.OptionsColumn.ShowCaption ? "" : string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption;

        internal void OnListChanged(ListChangedEventArgs e)
        {
            if (_grid == null) return;
            int count = List?.Count ?? 0;
            if (e.ListChangedType == ListChangedType.ItemDeleted && e.NewIndex >= 0 && e.NewIndex < _grid.RowCount && _grid.RowCount == count + 1)
                _grid.Rows.RemoveAt(e.NewIndex);
            else if (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                RebuildColumns();
            else
                SyncRows();
        }

        void SyncRows()
        {
            _resyncPending = false;
            if (_grid == null) return;
            int count = _grid.ColumnCount == 0 ? 0 : List?.Count ?? 0;
            if (_grid.RowCount != count) _grid.RowCount = count;
            _grid.Invalidate();
        }

        void ScheduleResync()
        {
            if (_resyncPending || !_grid.IsHandleCreated) return;
            _resyncPending = true;
            _grid.BeginInvoke(new Action(SyncRows));
        }

        void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            IList list = List;
            if (list == null || list.Count != _grid.RowCount) ScheduleResync();
            if (list == null || e.RowIndex < 0 || e.RowIndex >= list.Count || e.ColumnIndex < 0) return;
            GridColumn column = (GridColumn)_grid.Columns[e.ColumnIndex].Tag;
            object row = list[e.RowIndex];
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                CustomColumnDataEventArgs args = new CustomColumnDataEventArgs(column, e.RowIndex, row, true);
                CustomUnboundColumnData?.Invoke(this, args);
                e.Value = args.Value;
            }
            else if (_fields.TryGetValue(column, out PropertyDescriptor field))
            {
                e.Value = field.GetValue(row);
            }
        }

        /// <summary>
        /// Every selection change is reported as Refresh with an invalid row, so handlers must read
        /// GetSelectedRows; DevExpress also reports Add or Remove with the row handle.
        /// </summary>
        void OnGridSelectionChanged(object sender, EventArgs e) =>
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, InvalidRowHandle));
    }

    public class GridViewAppearances
    {
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        /// <summary>
        /// AutoPopulateColumns is only stored: a view with no columns shows nothing here, while
        /// DevExpress builds columns from the data source fields.
        /// </summary>
        public bool AutoPopulateColumns { get; set; } = true;
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
    }

    public class GridOptionsSelection
    {
        bool _multiSelect;
        internal event EventHandler Changed;
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool MultiSelect { get => _multiSelect; set { _multiSelect = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    public class GridOptionsView
    {
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public DefaultBoolean ShowVerticalLines { get; set; } = DefaultBoolean.Default;
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        string _caption, _fieldName;
        bool _visible;
        int _visibleIndex = -1;
        UnboundColumnType _unboundType;
        RepositoryItem _columnEdit;

        public GridColumn() { OptionsColumn.Changed += (s, e) => View?.UpdateHeaders(); }

        internal GridView View { get; set; }

        public string Name { get; set; }
        public string Caption { get => _caption; set { _caption = value; View?.UpdateHeaders(); } }
        public string FieldName { get => _fieldName; set { _fieldName = value; View?.RebuildColumns(); } }
        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                if (!value) _visibleIndex = -1;
                else if (_visibleIndex < 0) _visibleIndex = View == null ? 0 : View.Columns.Where(c => c != this && c._visible).Select(c => c._visibleIndex + 1).DefaultIfEmpty(0).Max();
                View?.RebuildColumns();
            }
        }
        public int VisibleIndex { get => _visibleIndex; set { _visibleIndex = value; _visible = value >= 0; View?.RebuildColumns(); } }
        public int Width { get; set; } = 75;
        public UnboundColumnType UnboundType { get => _unboundType; set { _unboundType = value; View?.RebuildColumns(); } }
        public RepositoryItem ColumnEdit { get => _columnEdit; set { _columnEdit = value; View?.RebuildColumns(); } }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        /// <summary>
        /// AppearanceCell, Image and ImageAlignment are only stored; cells keep default colours and
        /// headers show no image, unlike DevExpress.
        /// </summary>
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public Image Image { get; set; }
        public StringAlignment ImageAlignment { get; set; }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView _view;
        internal GridColumnCollection(GridView view) { _view = view; }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns) Add(column);
        }

        protected override void InsertItem(int index, GridColumn item) { base.InsertItem(index, item); item.View = _view; _view.RebuildColumns(); }
        protected override void SetItem(int index, GridColumn item) { this[index].View = null; base.SetItem(index, item); item.View = _view; _view.RebuildColumns(); }
        protected override void RemoveItem(int index) { this[index].View = null; base.RemoveItem(index); _view.RebuildColumns(); }
        protected override void ClearItems() { foreach (GridColumn column in this) column.View = null; base.ClearItems(); _view.RebuildColumns(); }
    }

    public class OptionsColumn
    {
        bool _showCaption = true;
        internal event EventHandler Changed;
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get => _showCaption; set { _showCaption = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
    }
}
