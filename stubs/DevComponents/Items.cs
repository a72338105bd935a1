// Stands in for the items of DevComponents DotNetBar (BaseItem, ButtonItem, ItemContainer, LabelItem,
// CheckBoxItem, ComboBoxItem, TextBoxItem, SliderItem, ProgressBarItem, ColorPickerDropDown,
// ControlContainerItem, MdiWindowListItem, Office2007StartButton, RibbonTabItem, SuperTabItem,
// DockContainerItem) and DevComponents.Editors.ComboItem. Each item keeps its own state and shows
// through a WinForms ToolStripItem that the bar, ribbon or popup holding it displays.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Items of a bar, container or popup; each added item's ToolStripItem goes into Target.</summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly BaseItem _owner;
        internal readonly Control OwnerControl;
        internal readonly ToolStripItemCollection Target;

        internal SubItemsCollection(BaseItem owner, Control ownerControl, ToolStripItemCollection target)
        {
            _owner = owner;
            OwnerControl = ownerControl;
            Target = target;
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
                Add(item);
        }

        public BaseItem this[string name]
        {
            get { return this.FirstOrDefault(i => i.Name == name); }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
            item.Owner = this;
            if (Target != null)
                Target.Insert(Math.Min(index, Target.Count), item.Strip);
        }

        protected override void RemoveItem(int index)
        {
            Detach(this[index]);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, BaseItem item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            foreach (BaseItem item in this)
                Detach(item);
            base.ClearItems();
        }

        private void Detach(BaseItem item)
        {
            item.Parent = null;
            item.Owner = null;
            if (Target != null)
                Target.Remove(item.Strip);
        }
    }

    /// <summary>The keys that run an item's Click.</summary>
    public class ShortcutsCollection : List<eShortcut>
    {
    }

    /// <summary>Base of every DotNetBar item.</summary>
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class BaseItem : Component
    {
        private string _name = "", _text = "", _tooltip = "";
        private bool _visible = true, _enabled = true;
        private Image _image;

        public BaseItem()
        {
            Strip = CreateStrip();
            Strip.Tag = this;
            Strip.Click += (s, e) => OnClick(e);
            Strip.MouseDown += (s, e) => { if (MouseDown != null) MouseDown(this, e); };
            Strip.MouseEnter += (s, e) => { if (MouseEnter != null) MouseEnter(this, e); };
            Strip.MouseLeave += (s, e) => { if (MouseLeave != null) MouseLeave(this, e); };
            SubItems = new SubItemsCollection(this, null, SubItemsTarget);
            Shortcuts = new ShortcutsCollection();
            GlobalItem = true;
        }

        public BaseItem(string name) : this()
        {
            Name = name;
        }

        public BaseItem(string name, string text) : this(name)
        {
            Text = text;
        }

        /// <summary>The WinForms item that shows this item.</summary>
        internal ToolStripItem Strip { get; private set; }

        internal SubItemsCollection Owner { get; set; }

        protected virtual ToolStripItem CreateStrip()
        {
            return new ToolStripLabel();
        }

        protected virtual ToolStripItemCollection SubItemsTarget
        {
            get { return null; }
        }

        /// <summary>A strip item holding control on a panel that fits it, so the bar's height doesn't stretch the control.</summary>
        internal static ToolStripControlHost HostOf(Control control)
        {
            Panel holder = new Panel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, BackColor = Color.Transparent };
            holder.Controls.Add(control);
            return new ToolStripControlHost(holder);
        }

        public event EventHandler Click;
        public event MouseEventHandler MouseDown;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;
        public event EventHandler TextChanged;

        protected virtual void OnClick(EventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }

        /// <summary>Runs the item's click as if the user clicked it.</summary>
        public void RaiseClick()
        {
            if (Enabled)
                OnClick(EventArgs.Empty);
        }

        public SubItemsCollection SubItems { get; private set; }
        public BaseItem Parent { get; internal set; }

        /// <summary>The control the item (or its top parent) sits on.</summary>
        public Control ContainerControl
        {
            get
            {
                BaseItem top = this;
                while (top.Parent != null)
                    top = top.Parent;
                return top.Owner != null ? top.Owner.OwnerControl : null;
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value ?? ""; Strip.Name = _name; }
        }

        public virtual string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                Strip.Text = Markup.PlainText(_text);
                OnTextChanged(EventArgs.Empty);
            }
        }

        protected void OnTextChanged(EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }

        public virtual bool Visible
        {
            get { return _visible; }
            set { _visible = value; Strip.Available = value; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; Strip.Enabled = value; }
        }

        public string Tooltip
        {
            get { return _tooltip; }
            set { _tooltip = value ?? ""; Strip.ToolTipText = _tooltip; }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Strip.Image = value; }
        }

        public Color ForeColor
        {
            get { return Strip.ForeColor; }
            set { Strip.ForeColor = value; }
        }

        public Color BackColor
        {
            get { return Strip.BackColor; }
            set { Strip.BackColor = value; }
        }

        public eItemAlignment ItemAlignment
        {
            get { return Strip.Alignment == ToolStripItemAlignment.Right ? eItemAlignment.Far : eItemAlignment.Near; }
            set { Strip.Alignment = value == eItemAlignment.Far ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left; }
        }

        public object Tag { get; set; }
        /// <summary>
        /// Shortcut keys are only stored in this stub and never run Click, unlike DotNetBar, where
        /// a listed shortcut invokes the item.
        /// </summary>
        public ShortcutsCollection Shortcuts { get; private set; }
        /// <summary>
        /// BeginGroup is only stored in this stub and draws no separator, unlike DotNetBar, which
        /// draws a group separator before the item when it is set.
        /// </summary>
        public bool BeginGroup { get; set; }
        public bool Stretch { get; set; }
        public bool GlobalItem { get; set; }
        public string GlobalName { get; set; }
        public bool CanCustomize { get; set; }
        public string KeyTips { get; set; }
        public object CommandParameter { get; set; }
        public eMenuVisibility MenuVisibility { get; set; }
        public bool RecentlyUsed { get; set; }
        public bool NeedRecalcSize { get; set; }

        public virtual void Refresh()
        {
            Strip.Invalidate();
        }
    }

    /// <summary>A ToolStripMenuItem that also marks its checked state when it sits on a bar.</summary>
    internal class ButtonStrip : ToolStripMenuItem
    {
        public ButtonStrip()
        {
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Checked && !IsOnDropDown)
                ControlPaint.DrawBorder(e.Graphics, new Rectangle(Point.Empty, Size), SystemColors.Highlight, ButtonBorderStyle.Solid);
        }
    }

    /// <summary>A button; its SubItems open as a popup.</summary>
    public class ButtonItem : BaseItem
    {
        private eImagePosition _imagePosition;

        public ButtonItem()
        {
            Menu.CheckedChanged += (s, e) => { if (CheckedChanged != null) CheckedChanged(this, e); };
            Menu.DropDownOpening += (s, e) => { if (PopupOpen != null) PopupOpen(this, new PopupOpenEventArgs()); };
            Menu.DropDownOpened += (s, e) => { if (ExpandChange != null) ExpandChange(this, e); };
            Menu.DropDownClosed += (s, e) => { if (ExpandChange != null) ExpandChange(this, e); };
        }

        public ButtonItem(string name) : this()
        {
            Name = name;
        }

        public ButtonItem(string name, string text) : this(name)
        {
            Text = text;
        }

        internal ToolStripMenuItem Menu
        {
            get { return (ToolStripMenuItem)Strip; }
        }

        protected override ToolStripItem CreateStrip()
        {
            return new ButtonStrip();
        }

        protected override ToolStripItemCollection SubItemsTarget
        {
            get { return Menu.DropDownItems; }
        }

        public event EventHandler CheckedChanged;
        public event DotNetBarManager.PopupOpenEventHandler PopupOpen;
        public event EventHandler ExpandChange;

        protected override void OnClick(EventArgs e)
        {
            // An option group button checks itself like a radio button; else AutoCheckOnClick toggles.
            if (!string.IsNullOrEmpty(OptionGroup))
                Checked = true;
            else if (AutoCheckOnClick)
                Checked = !Checked;
            base.OnClick(e);
        }

        public bool Checked
        {
            get { return Menu.Checked; }
            set
            {
                Menu.Checked = value;
                // Checking one button of an option group unchecks the others beside it.
                if (value && !string.IsNullOrEmpty(OptionGroup) && Owner != null)
                    foreach (ButtonItem other in Owner.OfType<ButtonItem>())
                        if (other != this && other.OptionGroup == OptionGroup)
                            other.Checked = false;
            }
        }

        /// <summary>Whether the popup of sub items is open.</summary>
        public virtual bool Expanded
        {
            get { return Menu.DropDownItems.Count > 0 && Menu.DropDown.Visible; }
            set
            {
                if (value && Menu.DropDownItems.Count > 0 && Menu.GetCurrentParent() != null)
                    Menu.ShowDropDown();
                else if (!value)
                    Menu.HideDropDown();
            }
        }

        public eImagePosition ImagePosition
        {
            get { return _imagePosition; }
            set
            {
                _imagePosition = value;
                Strip.TextImageRelation = value == eImagePosition.Top ? TextImageRelation.ImageAboveText
                    : value == eImagePosition.Bottom ? TextImageRelation.TextAboveImage
                    : value == eImagePosition.Right ? TextImageRelation.TextBeforeImage : TextImageRelation.ImageBeforeText;
            }
        }

        public bool AutoCheckOnClick { get; set; }
        public string OptionGroup { get; set; }
        public bool AutoExpandOnClick { get; set; }
        /// <summary>
        /// ButtonStyle is ignored in this stub, which always shows image and text; in DotNetBar it
        /// picks whether the text, the image or both show.
        /// </summary>
        public eButtonStyle ButtonStyle { get; set; }
        public eButtonColor ColorTable { get; set; }
        public int ImagePaddingHorizontal { get; set; }
        public int ImagePaddingVertical { get; set; }
        public Size ImageFixedSize { get; set; }
        public eHotTrackingStyle HotTrackingStyle { get; set; }
        public Point PopupLocation { get; set; }
        public int SubItemsExpandWidth { get; set; }
    }

    /// <summary>A check box item; a click toggles Checked.</summary>
    public class CheckBoxItem : BaseItem
    {
        public CheckBoxItem()
        {
            Box.CheckOnClick = true;
            Box.CheckedChanged += (s, e) => { if (CheckedChanged != null) CheckedChanged(this, e); };
        }

        private ToolStripMenuItem Box
        {
            get { return (ToolStripMenuItem)Strip; }
        }

        protected override ToolStripItem CreateStrip()
        {
            return new ButtonStrip();
        }

        protected override ToolStripItemCollection SubItemsTarget
        {
            get { return Box.DropDownItems; }
        }

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return Box.Checked; }
            set { Box.Checked = value; }
        }
    }

    /// <summary>A text label.</summary>
    public class LabelItem : BaseItem
    {
        public LabelItem()
        {
        }

        public LabelItem(string name, string text) : base(name, text)
        {
        }

        public int Width
        {
            get { return Strip.Width; }
            set { Strip.AutoSize = false; Strip.Width = value; }
        }

        /// <summary>
        /// The border and padding settings here are only stored; this stub draws no border and adds
        /// no padding, unlike DotNetBar's LabelItem, which draws them.
        /// </summary>
        public eBorderSide BorderSide { get; set; }
        public eBorderType BorderType { get; set; }
        public Color SingleLineColor { get; set; }
        public StringAlignment TextAlignment { get; set; }
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingTop { get; set; }
        public int PaddingBottom { get; set; }
    }

    /// <summary>Lays its sub items out in a row or a column (a tool strip inside the bar).</summary>
    public class ItemContainer : BaseItem
    {
        private ToolStrip _inner;
        private eOrientation _orientation;

        public ItemContainer()
        {
            BackgroundStyle = new ElementStyle();
        }

        protected override ToolStripItem CreateStrip()
        {
            _inner = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None, AutoSize = true,
                BackColor = Color.Transparent, LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow,
                CanOverflow = false, Padding = Padding.Empty };
            _inner.ItemAdded += (s, e) => Fit();
            _inner.ItemRemoved += (s, e) => Fit();
            _inner.Layout += (s, e) => Fit();
            return new ToolStripControlHost(_inner) { AutoSize = true, Margin = Padding.Empty };
        }

        /// <summary>Sizes the inner strip to its items, so the bar around it makes room for all of them.</summary>
        private void Fit()
        {
            Size size = _inner.GetPreferredSize(Size.Empty);
            size = new Size(Math.Max(size.Width, _inner.MinimumSize.Width), Math.Max(size.Height, _inner.MinimumSize.Height));
            if (_inner.Size != size)
            {
                _inner.Size = size;
                Strip.Size = size;
            }
        }

        protected override ToolStripItemCollection SubItemsTarget
        {
            get { return _inner.Items; }
        }

        public eOrientation LayoutOrientation
        {
            get { return _orientation; }
            set
            {
                _orientation = value;
                _inner.LayoutStyle = value == eOrientation.Vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow
                    : ToolStripLayoutStyle.HorizontalStackWithOverflow;
            }
        }

        public Rectangle DisplayRectangle
        {
            get { return Strip.Bounds; }
        }

        public Size MinimumSize
        {
            get { return _inner.MinimumSize; }
            set { _inner.MinimumSize = value; Fit(); }
        }

        public override void Refresh()
        {
            _inner.PerformLayout();
            _inner.Invalidate();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public eHorizontalItemsAlignment HorizontalItemAlignment { get; set; }
        /// <summary>
        /// ItemSpacing is only stored in this stub and doesn't change the gap between sub items,
        /// unlike DotNetBar, which lays the items out with it.
        /// </summary>
        public int ItemSpacing { get; set; }
    }

    /// <summary>A container whose last item takes the space left (here a plain row).</summary>
    public class ItemDockContainer : ItemContainer
    {
        public bool LastChildFill { get; set; }
    }

    /// <summary>Hosts any control among the items.</summary>
    public class ControlContainerItem : BaseItem
    {
        private Control _control;

        public ControlContainerItem()
        {
        }

        public ControlContainerItem(string name) : base(name)
        {
        }

        protected override ToolStripItem CreateStrip()
        {
            return new ToolStripControlHost(new Panel { Size = new Size(1, 1), BackColor = Color.Transparent });
        }

        private Control Holder
        {
            get { return ((ToolStripControlHost)Strip).Control; }
        }

        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control != null)
                    Holder.Controls.Remove(_control);
                _control = value;
                if (value != null)
                {
                    Holder.Size = value.Size;
                    value.Location = Point.Empty;
                    Holder.Controls.Add(value);
                }
            }
        }

        public bool AllowItemResize { get; set; }
    }

    /// <summary>A combo box item; ComboBoxEx is the combo box itself.</summary>
    public class ComboBoxItem : BaseItem
    {
        private Controls.ComboBoxEx _combo;

        public ComboBoxItem()
        {
            ComboBoxEx.SelectedIndexChanged += (s, e) => { if (SelectedIndexChanged != null) SelectedIndexChanged(this, e); };
            ComboBoxEx.TextChanged += (s, e) => OnTextChanged(e);
        }

        protected override ToolStripItem CreateStrip()
        {
            _combo = new Controls.ComboBoxEx();
            return HostOf(_combo);
        }

        public Controls.ComboBoxEx ComboBoxEx
        {
            get { return _combo; }
        }

        public event EventHandler SelectedIndexChanged;

        public ComboBox.ObjectCollection Items
        {
            get { return ComboBoxEx.Items; }
        }

        public override string Text
        {
            get { return ComboBoxEx.Text; }
            set { ComboBoxEx.Text = value; }
        }

        public int SelectedIndex
        {
            get { return ComboBoxEx.SelectedIndex; }
            set { ComboBoxEx.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return ComboBoxEx.SelectedItem; }
            set { ComboBoxEx.SelectedItem = value; }
        }

        public int ComboWidth
        {
            get { return ComboBoxEx.Width; }
            set { ComboBoxEx.Width = value; }
        }

        public int DropDownHeight
        {
            get { return ComboBoxEx.DropDownHeight; }
            set { ComboBoxEx.DropDownHeight = value; }
        }

        public int DropDownWidth
        {
            get { return ComboBoxEx.DropDownWidth; }
            set { ComboBoxEx.DropDownWidth = value; }
        }

        public ComboBoxStyle DropDownStyle
        {
            get { return ComboBoxEx.DropDownStyle; }
            set { ComboBoxEx.DropDownStyle = value; }
        }

        public int ItemHeight
        {
            get { return ComboBoxEx.ItemHeight; }
            set { ComboBoxEx.ItemHeight = value; }
        }
    }

    /// <summary>A text box item.</summary>
    public class TextBoxItem : BaseItem
    {
        public TextBoxItem()
        {
            TextBox.KeyPress += (s, e) => { if (KeyPress != null) KeyPress(this, e); };
            TextBox.LostFocus += (s, e) => { if (LostFocus != null) LostFocus(this, e); };
            TextBox.TextChanged += (s, e) => OnTextChanged(e);
        }

        protected override ToolStripItem CreateStrip()
        {
            return new ToolStripTextBox();
        }

        public TextBox TextBox
        {
            get { return ((ToolStripTextBox)Strip).TextBox; }
        }

        public event KeyPressEventHandler KeyPress;
        public event EventHandler LostFocus;

        public override string Text
        {
            get { return TextBox.Text; }
            set { TextBox.Text = value; }
        }

        public int TextBoxWidth
        {
            get { return Strip.Width; }
            set { Strip.AutoSize = false; Strip.Width = value; }
        }

        public Color WatermarkColor { get; set; }
    }

    /// <summary>A slider (track bar) item.</summary>
    public class SliderItem : BaseItem
    {
        private TrackBar _track;

        public SliderItem()
        {
            Track.ValueChanged += (s, e) => { if (ValueChanged != null) ValueChanged(this, e); };
        }

        protected override ToolStripItem CreateStrip()
        {
            _track = new TrackBar { AutoSize = false, Height = 24, Width = 120, TickStyle = TickStyle.None };
            return HostOf(_track);
        }

        private TrackBar Track
        {
            get { return _track; }
        }

        public event EventHandler ValueChanged;

        public int Value
        {
            get { return Track.Value; }
            set { Track.Value = value; }
        }

        public int Maximum
        {
            get { return Track.Maximum; }
            set { Track.Maximum = value; }
        }

        public int Minimum
        {
            get { return Track.Minimum; }
            set { Track.Minimum = value; }
        }

        public bool LabelVisible { get; set; }
    }

    /// <summary>A progress bar item.</summary>
    public class ProgressBarItem : BaseItem
    {
        public ProgressBarItem()
        {
            BackStyle = new ElementStyle();
        }

        protected override ToolStripItem CreateStrip()
        {
            return new ToolStripProgressBar();
        }

        private ToolStripProgressBar Bar
        {
            get { return (ToolStripProgressBar)Strip; }
        }

        public int Value
        {
            get { return Bar.Value; }
            set { Bar.Value = value; }
        }

        public int Maximum
        {
            get { return Bar.Maximum; }
            set { Bar.Maximum = value; }
        }

        public int Minimum
        {
            get { return Bar.Minimum; }
            set { Bar.Minimum = value; }
        }

        public int Width
        {
            get { return Bar.Width; }
            set { Bar.AutoSize = false; Bar.Width = value; }
        }

        public int Height
        {
            get { return Bar.Height; }
            set { Bar.AutoSize = false; Bar.Height = value; }
        }

        public ElementStyle BackStyle { get; private set; }
        public Color ChunkColor { get; set; }
        public Color ChunkColor2 { get; set; }
        public float ChunkGradientAngle { get; set; }
        public eProgressBarItemColor ColorTable { get; set; }
    }

    /// <summary>A button that picks a colour (through the colour dialog).</summary>
    public class ColorPickerDropDown : ButtonItem
    {
        private Color _selectedColor = Color.Empty;

        public event EventHandler SelectedColorChanged;

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                _selectedColor = value;
                if (SelectedColorChanged != null)
                    SelectedColorChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (SubItems.Count == 0)
                Expanded = true;
        }

        public override bool Expanded
        {
            get { return base.Expanded; }
            set
            {
                if (!value || SubItems.Count > 0)
                {
                    base.Expanded = value;
                    return;
                }
                // With no sub items this stub opens the standard colour dialog at once, unlike
                // DotNetBar, which first shows its own colour palette popup.
                using (ColorDialog dialog = new ColorDialog { Color = _selectedColor })
                    if (dialog.ShowDialog() == DialogResult.OK)
                        SelectedColor = dialog.Color;
            }
        }
    }

    /// <summary>Lists the MDI child windows of the form when opened; picking one activates it.</summary>
    public class MdiWindowListItem : ButtonItem
    {
        public MdiWindowListItem()
        {
            Menu.DropDownItems.Add(new ToolStripSeparator());
            Menu.DropDownOpening += (s, e) => FillWindowList();
        }

        private void FillWindowList()
        {
            Menu.DropDownItems.Clear();
            Control host = Menu.Owner;
            while (host is ToolStripDropDown && ((ToolStripDropDown)host).OwnerItem != null)
                host = ((ToolStripDropDown)host).OwnerItem.Owner;
            Form form = host != null ? host.FindForm() : null;
            if (form == null || form.MdiChildren.Length == 0)
            {
                Menu.DropDownItems.Add(new ToolStripMenuItem("(none)") { Enabled = false });
                return;
            }
            foreach (Form child in form.MdiChildren)
            {
                Form target = child;
                Menu.DropDownItems.Add(new ToolStripMenuItem(child.Text, ShowWindowIcons && child.Icon != null ? child.Icon.ToBitmap() : null,
                    (s, e) => target.Activate()) { Checked = child == form.ActiveMdiChild });
            }
        }

        public bool ShowWindowIcons { get; set; }
    }

    /// <summary>The quick access toolbar's customise menu; its entry raises the ribbon's BeforeQatCustomizeDialog.</summary>
    public class QatCustomizeItem : BaseItem
    {
        protected override ToolStripItem CreateStrip()
        {
            ToolStripDropDownButton button = new ToolStripDropDownButton("\u25be");
            ToolStripItem customize = button.DropDownItems.Add("Customize...", null, (s, e) =>
            {
                RibbonControl ribbon = ContainerControl as RibbonControl;
                if (ribbon != null)
                    ribbon.OnBeforeQatCustomizeDialog();
            });
            button.DropDownOpening += (s, e) =>
            {
                RibbonControl ribbon = ContainerControl as RibbonControl;
                if (ribbon != null && !string.IsNullOrEmpty(ribbon.SystemText.QatCustomizeText))
                    customize.Text = ribbon.SystemText.QatCustomizeText;
            };
            return button;
        }
    }

    /// <summary>The application button of the ribbon; it opens and closes the backstage.</summary>
    public class Office2007StartButton : ButtonItem
    {
        private SuperTabControl _backstage;

        /// <summary>The backstage stands in for the start menu, so the sub items don't pop up.</summary>
        protected override ToolStripItemCollection SubItemsTarget
        {
            get { return null; }
        }

        public SuperTabControl BackstageTab
        {
            get { return _backstage; }
            set
            {
                _backstage = value;
                if (value != null)
                    value.Visible = false;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (_backstage != null)
                Expanded = !Expanded;
        }

        public override bool Expanded
        {
            get { return _backstage != null ? _backstage.Visible : base.Expanded; }
            set
            {
                if (_backstage == null)
                {
                    base.Expanded = value;
                    return;
                }
                if (value)
                {
                    // The backstage covers the form's client area under the ribbon's tab row.
                    _backstage.Dock = DockStyle.Fill;
                    _backstage.BringToFront();
                }
                _backstage.Visible = value;
            }
        }

        public bool ShowSubItems { get; set; }
    }

    /// <summary>A ribbon tab; checking it shows its panel and hides the other tabs' panels.</summary>
    public class RibbonTabItem : BaseItem
    {
        private RibbonPanel _panel;

        protected override ToolStripItem CreateStrip()
        {
            return new ToolStripButton();
        }

        protected override void OnClick(EventArgs e)
        {
            Checked = true;
            base.OnClick(e);
        }

        public bool Checked
        {
            get { return ((ToolStripButton)Strip).Checked; }
            set
            {
                ((ToolStripButton)Strip).Checked = value;
                if (_panel != null)
                {
                    _panel.Visible = value;
                    if (value)
                        _panel.BringToFront();
                }
                if (value && Owner != null)
                    foreach (RibbonTabItem other in Owner.OfType<RibbonTabItem>())
                        if (other != this && other.Checked)
                            other.Checked = false;
            }
        }

        public RibbonPanel Panel
        {
            get { return _panel; }
            set
            {
                _panel = value;
                if (value != null)
                    value.Visible = Checked;
            }
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                if (!value && Checked && Owner != null)
                {
                    RibbonTabItem first = Owner.OfType<RibbonTabItem>().FirstOrDefault(t => t.Visible);
                    if (first != null)
                        first.Checked = true;
                }
            }
        }

        public RibbonTabItemGroup Group { get; set; }
    }

    /// <summary>A group of contextual ribbon tabs.</summary>
    public class RibbonTabItemGroup : Component
    {
        public RibbonTabItemGroup()
        {
            Style = new ElementStyle();
        }

        public string Name { get; set; }
        public string GroupTitle { get; set; }
        public eRibbonTabGroupColor Color { get; set; }
        public ElementStyle Style { get; private set; }
    }

    /// <summary>A tab of a SuperTabControl; selecting it shows its attached panel.</summary>
    public class SuperTabItem : BaseItem
    {
        protected override ToolStripItem CreateStrip()
        {
            return new ToolStripButton { TextAlign = ContentAlignment.MiddleLeft };
        }

        protected override void OnClick(EventArgs e)
        {
            SuperTabControl tabs = ContainerControl as SuperTabControl;
            if (tabs != null)
                tabs.SelectedTab = this;
            base.OnClick(e);
        }

        public Control AttachedControl { get; set; }
    }

    /// <summary>A page of a dock bar; Control is what it shows.</summary>
    public class DockContainerItem : BaseItem
    {
        private Control _control;

        public DockContainerItem()
        {
        }

        public DockContainerItem(string name, string text) : base(name, text)
        {
        }

        protected override ToolStripItem CreateStrip()
        {
            return new ToolStripLabel { Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        }

        public Control Control
        {
            get { return _control; }
            set
            {
                _control = value;
                if (value != null)
                    value.Visible = Visible;
            }
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                if (_control != null)
                    _control.Visible = value;
            }
        }
    }
}

namespace DevComponents.Editors
{
    /// <summary>An entry of a DotNetBar combo box; the combo shows its Text.</summary>
    public class ComboItem
    {
        public ComboItem()
        {
        }

        public ComboItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }

        public override string ToString()
        {
            return Text ?? "";
        }
    }
}
