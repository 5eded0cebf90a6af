// Stand-in for DevExpress XtraEditors (not the vendor's code): built on Windows Forms, only the members this module calls.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public class XtraForm : Form
    {
        public XtraForm() { IconOptions = new FormIconOptions(this); }
        public FormIconOptions IconOptions { get; }
    }

    public class FormIconOptions
    {
        readonly Form _form;
        internal FormIconOptions(Form form) { _form = form; }
        public Icon Icon { get => _form.Icon; set => _form.Icon = value; }
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
        LabelAutoSizeMode _autoSizeMode = LabelAutoSizeMode.Default;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) => ApplyAppearance(this, Appearance);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// ToolTip is only stored in this stub; DevExpress shows it when the pointer rests on the
        /// label.
        /// </summary>
        public string ToolTip { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => _autoSizeMode;
            // Vertical turns AutoSize off, so the label keeps its set height rather than growing
            // to fit wrapped text as DevExpress does.
            set { _autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws the text clipped to the bounds, as the vendor's label does (a plain Label on Mono draws nothing when a line does not fit).
            Rectangle bounds = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, Math.Max(ClientSize.Height, Font.Height * 2));
            TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak | (UseMnemonic ? 0 : TextFormatFlags.NoPrefix);
            TextRenderer.DrawText(e.Graphics, Text, Font, bounds, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }

        internal static void ApplyAppearance(Control control, AppearanceObject appearance)
        {
            if (appearance.Font != null) control.Font = appearance.Font;
            if (!appearance.ForeColor.IsEmpty) control.ForeColor = appearance.ForeColor;
            if (!appearance.BackColor.IsEmpty) control.BackColor = appearance.BackColor;
        }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties.Changed += (s, e) => ApplyProperties(); }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
        /// <summary>
        /// EditValue is the text itself, so a number set here reads back as a string and null as an
        /// empty string, unlike DevExpress, which keeps the object that was set.
        /// </summary>
        public object EditValue { get => Text; set => Text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? ""; }
        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        void ApplyProperties()
        {
            ReadOnly = Properties.ReadOnly;
            // Every border style but NoBorder shows as Fixed3D here, whereas DevExpress draws
            // Flat, Simple and the other styles differently.
            BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.Fixed3D;
            LabelControl.ApplyAppearance(this, Properties.Appearance);
        }
    }

    public class SpinEdit : NumericUpDown
    {
        const decimal Unbounded = 1000000000000000m;
        decimal _lastValue;

        public SpinEdit()
        {
            Properties.Changed += (s, e) => ApplyRange();
            ApplyRange();
        }

        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => TryCurrentValue(out decimal value) ? value : Value;
            set => Value = Constrain(value == null || value is DBNull ? 0m : Convert.ToDecimal(value, CultureInfo.CurrentCulture));
        }

        decimal Constrain(decimal value) => Math.Max(Minimum, Math.Min(Maximum, value));

        bool TryCurrentValue(out decimal value)
        {
            if (!UserEdit) { value = base.Value; return true; }
            if (!decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value)) return false;
            value = Constrain(value);
            return true;
        }

        void ApplyRange()
        {
            decimal max = Properties.MaxValue;
            // A MaxValue of 0 leaves the value unlimited, as in DevExpress when both limits are 0;
            // NumericUpDown needs finite bounds, so the range becomes ±10^15.
            if (max == 0m) { Minimum = -Unbounded; Maximum = Unbounded; }
            else { Minimum = Math.Min(0m, max); Maximum = max; }
        }

        void RaiseIfChanged()
        {
            if (!TryCurrentValue(out decimal current) || current == _lastValue) return;
            _lastValue = current;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            RaiseIfChanged();
        }

        protected override void OnTextBoxTextChanged(object source, EventArgs e)
        {
            base.OnTextBoxTextChanged(source, e);
            if (UserEdit) RaiseIfChanged();
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties.Changed += (s, e) => { if (Properties.Caption != null) Text = Properties.Caption; }; }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
        public object EditValue { get => Checked; set => Checked = Equals(value, true); }

        protected override void OnClick(EventArgs e)
        {
            AutoCheck = !(Properties.RadioGroupIndex >= 0 && Checked);
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            int group = Properties.RadioGroupIndex;
            if (Checked && group >= 0 && Parent != null)
            {
                foreach (Control control in Parent.Controls)
                {
                    if (control is CheckEdit other && other != this && other.Properties.RadioGroupIndex == group) other.Checked = false;
                }
            }
            base.OnCheckedChanged(e);
        }
    }

    public class ImageComboBoxEdit : ComboBox
    {
        object _editValue;
        bool _syncing;

        public ImageComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            Properties.Changed += (s, e) => SyncItems();
        }

        public RepositoryItemImageComboBox Properties { get; } = new RepositoryItemImageComboBox();
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => _editValue;
            set
            {
                bool changed = !Equals(_editValue, value);
                _editValue = value;
                Synced(() => SelectedIndex = IndexOfValue(value));
                if (changed) EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        int IndexOfValue(object value)
        {
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                if (Equals(Properties.Items[i].Value, value)) return i;
            }
            return -1;
        }

        void Synced(Action action)
        {
            _syncing = true;
            try { action(); } finally { _syncing = false; }
        }

        void SyncItems()
        {
            Synced(() =>
            {
                BeginUpdate();
                Items.Clear();
                foreach (ImageComboBoxItem item in Properties.Items) Items.Add(item);
                EndUpdate();
                if (Properties.SmallImages is ImageList images) ItemHeight = Math.Max(images.ImageSize.Height + 2, Font.Height + 2);
                SelectedIndex = IndexOfValue(_editValue);
            });
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            bool changed = false;
            if (!_syncing)
            {
                object value = SelectedIndex >= 0 && SelectedIndex < Properties.Items.Count ? Properties.Items[SelectedIndex].Value : null;
                changed = !Equals(value, _editValue);
                _editValue = value;
            }
            base.OnSelectedIndexChanged(e);
            if (changed) EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count && Items[e.Index] is ImageComboBoxItem item)
            {
                int x = e.Bounds.X + 2;
                if (Properties.SmallImages is ImageList images)
                {
                    if (item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count)
                        images.Draw(e.Graphics, x, e.Bounds.Y + (e.Bounds.Height - images.ImageSize.Height) / 2, item.ImageIndex);
                    x += images.ImageSize.Width + 3;
                }
                Rectangle textBounds = new Rectangle(x, e.Bounds.Y, Math.Max(0, e.Bounds.Right - x), e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, item.Description, e.Font, textBounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Delete, OK, Plus, Minus, Redo, Undo, Combo, SpinUp, SpinDown, SpinRight, SpinLeft, DropDown, Search, Clear, Separator }

    public enum CheckStyles { Standard, Radio }

    public enum BorderStyles { Default, NoBorder, Flat, HotFlat, UltraFlat, Simple, Office2003, Style3D }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, object superTip, bool enableImageTransparency)
            : this(kind)
        {
            // Only kind and caption are kept; width, visibility, image, shortcut, tooltip and the
            // other arguments are ignored here, and no editor draws these buttons, unlike
            // DevExpress.
            Caption = caption;
        }

        public ButtonPredefines Kind { get; }
        public string Caption { get; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons) Add(button);
        }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public string Description { get; }
        public object Value { get; }
        public int ImageIndex { get; }
        public override string ToString() => Description;
    }

    public class ImageComboBoxItemCollection : Collection<ImageComboBoxItem>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, ImageComboBoxItem item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void SetItem(int index, ImageComboBoxItem item) { base.SetItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : System.ComponentModel.ISupportInitialize
    {
        internal event EventHandler Changed;
        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (RepositoryItem item in items) Add(item);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        BorderStyles _borderStyle;
        bool _readOnly;

        public RepositoryItemTextEdit() { Appearance.Changed += (s, e) => OnChanged(); }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get => _borderStyle; set { _borderStyle = value; OnChanged(); } }
        public bool ReadOnly { get => _readOnly; set { _readOnly = value; OnChanged(); } }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        decimal _maxValue;
        public decimal MaxValue { get => _maxValue; set { _maxValue = value; OnChanged(); } }
    }

    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        object _smallImages;

        public RepositoryItemImageComboBox() { Items.Changed += (s, e) => OnChanged(); }

        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public object SmallImages { get => _smallImages; set { _smallImages = value; OnChanged(); } }
        /// <summary>
        /// Sorted is only stored; items show in the order they were added, while DevExpress sorts
        /// them when it is true.
        /// </summary>
        public bool Sorted { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string _caption;
        public string Caption { get => _caption; set { _caption = value; OnChanged(); } }
        public CheckStyles CheckStyle { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public double ZoomAccelerationFactor { get; set; }
    }
}
