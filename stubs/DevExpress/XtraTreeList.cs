// Stand-in for DevExpress XtraTreeList (not the vendor's code): built on Windows Forms (a ListView holding a flat list of nodes), only the members this module calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// Imitates the DevExpress tree list with a Windows Forms ListView in details view: nodes are
    /// flat rows whose values are matched to visible columns by each column's position in Columns,
    /// and any change to a column or to the column list rebuilds the headers and refreshes every
    /// row.
    /// </summary>
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public class TreeList : Control, ISupportInitialize
    {
        internal readonly ListView List = new ListView();
        object _selectImageList;
        bool _removing;

        public TreeList()
        {
            List.Dock = DockStyle.Fill;
            List.View = View.Details;
            List.FullRowSelect = true;
            List.HideSelection = false;
            List.MultiSelect = false;
            List.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            List.SelectedIndexChanged += (s, e) => { if (!_removing) SelectionChanged?.Invoke(this, EventArgs.Empty); };
            List.Resize += (s, e) => FitSingleColumn();
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this);
            Selection = new TreeListMultiSelection(this);
            OptionsSelection.Changed += (s, e) => List.MultiSelect = OptionsSelection.MultiSelect;
            Controls.Add(List);
        }

        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListMultiSelection Selection { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public event EventHandler SelectionChanged;

        public object SelectImageList
        {
            get => _selectImageList;
            set { _selectImageList = value; List.SmallImageList = value as ImageList; }
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            // DevExpress nests nodes under a parent, but this stub throws for any non-null parent.
            if (parentNode != null) throw new NotSupportedException("This TreeList stand-in holds a flat list: child nodes are not supported.");
            TreeListNode node = new TreeListNode(this, nodeData as object[] ?? new[] { nodeData });
            Nodes.Append(node);
            List.Items.Add(node.Item);
            return node;
        }

        /// <summary>
        /// Both are empty, unlike DevExpress, which defers its initialization work until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        internal List<TreeListColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();

        internal void RemoveNode(TreeListNode node)
        {
            bool wasSelected = node.Item.Selected;
            _removing = true;
            try { List.Items.Remove(node.Item); } finally { _removing = false; }
            if (wasSelected) SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void RebuildColumns()
        {
            List.BeginUpdate();
            List.Columns.Clear();
            foreach (TreeListColumn column in VisibleColumns) List.Columns.Add(new ColumnHeader { Text = column.Caption, Width = column.Width, Tag = column });
            foreach (TreeListNode node in Nodes) node.Refresh();
            FitSingleColumn();
            List.EndUpdate();
        }

        internal void UpdateHeaders()
        {
            foreach (ColumnHeader header in List.Columns) header.Text = ((TreeListColumn)header.Tag).Caption;
        }

        void FitSingleColumn()
        {
            if (List.Columns.Count == 1 && List.ClientSize.Width > 0) List.Columns[0].Width = List.ClientSize.Width - 4;
        }
    }

    public class TreeListMultiSelection
    {
        readonly TreeList _treeList;
        internal TreeListMultiSelection(TreeList treeList) { _treeList = treeList; }

        List<TreeListNode> Current => _treeList.Nodes.Where(n => n.Item.Selected).ToList();
        public int Count => Current.Count;
        public TreeListNode this[int index] => Current[index];
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupButton { get; } = new AppearanceObject();
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject TreeLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
    }

    /// <summary>
    /// These are only stored: the ListView never edits cells in place, while DevExpress opens
    /// editors when Editable is true.
    /// </summary>
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool MoveOnEdit { get; set; } = true;
    }

    public class TreeListOptionsNavigation
    {
        public bool MoveOnEdit { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        bool _multiSelect;
        internal event EventHandler Changed;
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool MultiSelect { get => _multiSelect; set { _multiSelect = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    /// <summary>
    /// These are only stored and nothing here reads them, while DevExpress draws buttons, grid
    /// lines, the indicator and root lines according to them.
    /// </summary>
    public class TreeListOptionsView
    {
        public bool ShowButtons { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        string _caption;
        bool _visible;
        int _visibleIndex = -1, _width = 50;

        internal TreeList TreeList { get; set; }

        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get => _caption; set { _caption = value; TreeList?.UpdateHeaders(); } }
        public bool Visible { get => _visible; set { _visible = value; TreeList?.RebuildColumns(); } }
        public int VisibleIndex { get => _visibleIndex; set { _visibleIndex = value; _visible = value >= 0; TreeList?.RebuildColumns(); } }
        public int Width { get => _width; set { _width = value; TreeList?.RebuildColumns(); } }
        /// <summary>
        /// Stored but not enforced, unlike DevExpress, which keeps a column no narrower than this.
        /// </summary>
        public int MinWidth { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        readonly TreeList _treeList;
        internal TreeListColumnCollection(TreeList treeList) { _treeList = treeList; }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns) Add(column);
        }

        protected override void InsertItem(int index, TreeListColumn item) { base.InsertItem(index, item); item.TreeList = _treeList; _treeList.RebuildColumns(); }
        protected override void SetItem(int index, TreeListColumn item) { this[index].TreeList = null; base.SetItem(index, item); item.TreeList = _treeList; _treeList.RebuildColumns(); }
        protected override void RemoveItem(int index) { this[index].TreeList = null; base.RemoveItem(index); _treeList.RebuildColumns(); }
        protected override void ClearItems() { foreach (TreeListColumn column in this) column.TreeList = null; base.ClearItems(); _treeList.RebuildColumns(); }
    }

    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        readonly TreeList _treeList;
        readonly object[] _values;

        internal TreeListNode(TreeList treeList, object[] values)
        {
            _treeList = treeList;
            _values = values;
            Item = new ListViewItem { Tag = this };
            Refresh();
        }

        internal ListViewItem Item { get; }

        public object Tag { get; set; }
        public int ImageIndex { get => Item.ImageIndex; set => Item.ImageIndex = value; }
        /// <summary>
        /// Stored but never shown: DevExpress draws this image for the focused node, while here
        /// only ImageIndex reaches the ListView.
        /// </summary>
        public int SelectImageIndex { get; set; } = -1;

        internal void Refresh()
        {
            List<TreeListColumn> columns = _treeList.VisibleColumns;
            Item.SubItems.Clear();
            Item.Text = columns.Count == 0 ? Text(0) : Text(_treeList.Columns.IndexOf(columns[0]));
            for (int i = 1; i < columns.Count; i++) Item.SubItems.Add(Text(_treeList.Columns.IndexOf(columns[i])));
        }

        string Text(int index) => index >= 0 && index < _values.Length ? Convert.ToString(_values[index]) : "";
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly TreeList _treeList;
        readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        internal TreeListNodes(TreeList treeList) { _treeList = treeList; }

        internal void Append(TreeListNode node) => _nodes.Add(node);

        public void Remove(TreeListNode node)
        {
            if (!_nodes.Remove(node)) return;
            _treeList.RemoveNode(node);
        }

        public IEnumerator<TreeListNode> GetEnumerator() => _nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
