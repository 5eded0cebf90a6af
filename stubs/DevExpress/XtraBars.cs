// Stand-in for DevExpress XtraBars (not the vendor's code): built on Windows Forms (each bar is a ToolStrip), only the members this module calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    [Flags]
    public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8, KeyTip = 16 }

    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class BarManager : Component, ISupportInitialize
    {
        Control _form;
        object _images;
        bool _initializing;

        public BarManager()
        {
            Bars = new Bars(this);
            DockControls = new BarDockControls(this);
        }

        public BarManager(IContainer container) : this() { container?.Add(this); }

        public Bars Bars { get; }
        public BarDockControls DockControls { get; }
        public BarItems Items { get; } = new BarItems();
        public Bar MainMenu { get; set; }
        public int MaxItemId { get; set; }
        public Control Form { get => _form; set { _form = value; UpdateDocking(); } }

        public object Images
        {
            get => _images;
            // Only an ImageList reaches the strips in this stub; DevExpress also accepts its own
            // image collections, which here leave the bars without images.
            set { _images = value; foreach (Bar bar in Bars) bar.Strip.ImageList = value as ImageList; }
        }

        public void BeginInit() => _initializing = true;
        public void EndInit() { _initializing = false; UpdateDocking(); }

        internal void UpdateDocking()
        {
            if (_initializing) return;
            foreach (Bar bar in Bars)
            {
                // None and Standalone bars dock at the top here, while DevExpress floats a None
                // bar and places a Standalone one in its own dock control.
                DockStyle dock = bar.DockStyle switch
                {
                    BarDockStyle.Left => DockStyle.Left,
                    BarDockStyle.Right => DockStyle.Right,
                    BarDockStyle.Bottom => DockStyle.Bottom,
                    _ => DockStyle.Top,
                };
                BarDockControl host = DockControls.FirstOrDefault(d => d.Dock == dock);
                Control target = (Control)host ?? _form;
                if (target == null) continue;
                ToolStrip strip = bar.Strip;
                strip.ImageList = _images as ImageList;
                if (strip.Parent != target) target.Controls.Add(strip);
                strip.Dock = host != null ? DockStyle.Fill : dock;
                if (host == null) continue;
                if (dock == DockStyle.Top || dock == DockStyle.Bottom) host.Height = strip.PreferredSize.Height;
                else host.Width = strip.PreferredSize.Width;
            }
        }
    }

    public class Bars : Collection<Bar>
    {
        readonly BarManager _manager;
        internal Bars(BarManager manager) { _manager = manager; }

        public void AddRange(Bar[] bars)
        {
            foreach (Bar bar in bars) Add(bar);
        }

        protected override void InsertItem(int index, Bar item)
        {
            base.InsertItem(index, item);
            item.Manager = _manager;
            _manager.UpdateDocking();
        }
    }

    public class BarDockControls : Collection<BarDockControl>
    {
        readonly BarManager _manager;
        internal BarDockControls(BarManager manager) { _manager = manager; }

        protected override void InsertItem(int index, BarDockControl item)
        {
            base.InsertItem(index, item);
            _manager.UpdateDocking();
        }
    }

    public class BarItems : Collection<BarItem>
    {
        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items) Add(item);
        }
    }

    public class BarDockControl : Control
    {
        BarManager _manager;
        public BarManager Manager { get => _manager; set { _manager = value; value?.UpdateDocking(); } }
    }

    public class Bar
    {
        internal readonly ToolStrip Strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        BarDockStyle _dockStyle = BarDockStyle.Top;

        public Bar() { LinksPersistInfo = new LinksInfo(this); }

        internal BarManager Manager { get; set; }

        public string BarName { get; set; }
        /// <summary>
        /// DockCol and DockRow are only stored; bars are not ordered by them here, unlike
        /// DevExpress, which places bars by row and column.
        /// </summary>
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get => _dockStyle; set { _dockStyle = value; Manager?.UpdateDocking(); } }
        public LinksInfo LinksPersistInfo { get; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public string Text { get => Strip.Text; set => Strip.Text = value; }
    }

    public class BarOptions
    {
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class LinksInfo : Collection<LinkPersistInfo>
    {
        readonly Bar _bar;
        internal LinksInfo(Bar bar) { _bar = bar; }

        public void AddRange(LinkPersistInfo[] links)
        {
            foreach (LinkPersistInfo link in links) Add(link);
        }

        protected override void InsertItem(int index, LinkPersistInfo item)
        {
            base.InsertItem(index, item);
            _bar.Strip.Items.Insert(Math.Min(index, _bar.Strip.Items.Count), item.Item.CreateLink());
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle)
        {
            UserDefine = userDefine;
            Item = item;
            PaintStyle = paintStyle;
        }

        public BarLinkUserDefines UserDefine { get; }
        public BarItem Item { get; }
        public BarItemPaintStyle PaintStyle { get; }
    }

    public class BarItem
    {
        readonly List<ToolStripItem> _links = new List<ToolStripItem>();
        string _caption;
        bool _enabled = true;
        int _imageIndex = -1;

        public int Id { get; set; }
        public string Name { get; set; }
        public string Caption { get => _caption; set { _caption = value; foreach (ToolStripItem link in _links) link.Text = value; } }
        public bool Enabled { get => _enabled; set { _enabled = value; foreach (ToolStripItem link in _links) link.Enabled = value; } }
        public int ImageIndex { get => _imageIndex; set { _imageIndex = value; foreach (ToolStripItem link in _links) link.ImageIndex = value; } }
        public event ItemClickEventHandler ItemClick;

        public void PerformClick()
        {
            if (Enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        internal ToolStripItem CreateLink()
        {
            // Every link becomes an image-and-text button whatever its paint style, so
            // BarItemPaintStyle and BarLinkUserDefines change nothing here, unlike DevExpress.
            ToolStripButton button = new ToolStripButton(_caption) { Enabled = _enabled, DisplayStyle = ToolStripItemDisplayStyle.ImageAndText, ImageIndex = _imageIndex };
            button.Click += (s, e) => PerformClick();
            _links.Add(button);
            return button;
        }
    }

    public class BarButtonItem : BarItem
    {
    }
}
