// Stands in for the controls of DevComponents DotNetBar: LabelX and PanelEx (text markup with
// links), ButtonX, CheckBoxX, ComboBoxEx, SuperTabControl (the backstage), TabStrip (tabs of the
// MDI child windows), Balloon (an alert window), SuperTooltip and StyleManager; all built on the
// WinForms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Reads DotNetBar text markup (&lt;br/&gt;, &lt;a href&gt;, &lt;font&gt;, &lt;div&gt;, ...) into plain text and links.</summary>
    internal static class Markup
    {
        private static readonly Regex TagRegex = new Regex(@"<(/?)([A-Za-z][A-Za-z0-9]*)([^<>]*)>");
        private static readonly Regex HrefRegex = new Regex("href\\s*=\\s*\"([^\"]*)\"", RegexOptions.IgnoreCase);

        public static string PlainText(string text)
        {
            return Parse(text, null);
        }

        /// <summary>Plain text of the markup; each &lt;a&gt; adds its range and href to links.</summary>
        public static string Parse(string text, List<KeyValuePair<LinkArea, string>> links)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('<') < 0)
                return text ?? "";
            StringBuilder plain = new StringBuilder();
            int pos = 0, linkStart = -1;
            string href = null;
            foreach (Match m in TagRegex.Matches(text))
            {
                plain.Append(WebUtility.HtmlDecode(text.Substring(pos, m.Index - pos)));
                pos = m.Index + m.Length;
                string name = m.Groups[2].Value.ToLowerInvariant();
                bool closing = m.Groups[1].Value == "/";
                if (name == "br" || (closing && (name == "div" || name == "p" || Regex.IsMatch(name, "^h[1-6]$"))))
                    plain.Append('\n');
                else if (name == "a" && !closing)
                {
                    Match h = HrefRegex.Match(m.Groups[3].Value);
                    href = h.Success ? h.Groups[1].Value : "";
                    linkStart = plain.Length;
                }
                else if (name == "a" && linkStart >= 0)
                {
                    if (links != null && plain.Length > linkStart)
                        links.Add(new KeyValuePair<LinkArea, string>(new LinkArea(linkStart, plain.Length - linkStart), href));
                    linkStart = -1;
                }
            }
            plain.Append(WebUtility.HtmlDecode(text.Substring(pos)));
            return plain.ToString();
        }
    }

    /// <summary>A label showing markup text (painted and measured as its plain text); its links raise MarkupLinkClick.</summary>
    public class LabelX : LinkLabel
    {
        private StringAlignment _lineAlignment = StringAlignment.Center;

        public LabelX()
        {
            BackgroundStyle = new ElementStyle();
            LinkBehavior = LinkBehavior.HoverUnderline;
        }

        public event MarkupLinkClickEventHandler MarkupLinkClick;

        public override string Text
        {
            set
            {
                List<KeyValuePair<LinkArea, string>> links = new List<KeyValuePair<LinkArea, string>>();
                base.Text = Markup.Parse(value, links);
                Links.Clear();
                foreach (KeyValuePair<LinkArea, string> link in links)
                    Links.Add(link.Key.Start, link.Key.Length, link.Value);
            }
        }

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            if (MarkupLinkClick != null)
                MarkupLinkClick(this, new MarkupLinkClickEventArgs(e.Link.Name, e.Link.LinkData as string));
        }

        /// <summary>Wrapped text keeps the label's size instead of growing it.</summary>
        public bool WordWrap
        {
            get { return !AutoSize; }
            set { AutoSize = !value; }
        }

        public StringAlignment TextLineAlignment
        {
            get { return _lineAlignment; }
            set
            {
                _lineAlignment = value;
                TextAlign = value == StringAlignment.Near ? ContentAlignment.TopLeft
                    : value == StringAlignment.Far ? ContentAlignment.BottomLeft : ContentAlignment.MiddleLeft;
            }
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public object CommandParameter { get; set; }
    }

    /// <summary>A panel that also shows markup text (behind its child controls).</summary>
    public class PanelEx : Panel
    {
        private readonly LabelX _label;

        public PanelEx()
        {
            Style = new ItemStyle();
            StyleMouseDown = new ItemStyle();
            StyleMouseOver = new ItemStyle();
            _label = new LabelX { Dock = DockStyle.Fill, AutoSize = false, Visible = false, BackColor = Color.Transparent,
                TextLineAlignment = StringAlignment.Near };
            _label.MarkupLinkClick += (s, e) => { if (MarkupLinkClick != null) MarkupLinkClick(this, e); };
            Controls.Add(_label);
        }

        public event MarkupLinkClickEventHandler MarkupLinkClick;

        [Browsable(true)]
        public override string Text
        {
            get { return _label.Text; }
            set
            {
                _label.Text = value;
                _label.Visible = !string.IsNullOrEmpty(value);
                _label.SendToBack();
            }
        }

        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get; private set; }
        public ItemStyle StyleMouseDown { get; private set; }
        public ItemStyle StyleMouseOver { get; private set; }
    }

    /// <summary>A button; its SubItems open as a menu when it is clicked.</summary>
    public class ButtonX : Button, IItemControl
    {
        private readonly ContextMenuStrip _menu = new ContextMenuStrip();
        private eImagePosition _imagePosition;

        public ButtonX()
        {
            SubItems = new SubItemsCollection(null, this, _menu.Items);
        }

        public SubItemsCollection SubItems { get; private set; }

        IEnumerable<BaseItem> IItemControl.RootItems
        {
            get { return SubItems; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (SubItems.Count > 0 && AutoExpandOnClick)
                _menu.Show(this, PopupSide == ePopupSide.Right ? new Point(Width, 0) : new Point(0, Height));
        }

        public eImagePosition ImagePosition
        {
            get { return _imagePosition; }
            set
            {
                _imagePosition = value;
                TextImageRelation = value == eImagePosition.Top ? TextImageRelation.ImageAboveText
                    : value == eImagePosition.Right ? TextImageRelation.TextBeforeImage : TextImageRelation.ImageBeforeText;
            }
        }

        public bool AutoExpandOnClick { get; set; }
        public eButtonColor ColorTable { get; set; }
        public ePopupSide PopupSide { get; set; }
        public eDotNetBarStyle Style { get; set; }
    }

    /// <summary>Padding of the tabs of a SuperTabControl.</summary>
    public class ElementPadding
    {
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }

    /// <summary>The close and menu boxes of a SuperTabControl.</summary>
    public class SuperTabControlBox : BaseItem
    {
        public SuperTabControlBox()
        {
            CloseBox = new BaseItem();
            MenuBox = new BaseItem();
        }

        public BaseItem CloseBox { get; private set; }
        public BaseItem MenuBox { get; private set; }
    }

    /// <summary>Tabs (and buttons) in a column or row; the selected tab's panel fills the rest.</summary>
    public class SuperTabControl : Control, ISupportInitialize, IItemControl
    {
        private readonly ToolStrip _tabs;
        private SuperTabItem _selected;
        private int _selectedIndex = -1;
        private eTabStripAlignment _alignment = eTabStripAlignment.Top;

        public SuperTabControl()
        {
            _tabs = ItemWalker.NewStrip(DockStyle.Top);
            Controls.Add(_tabs);
            Tabs = new SubItemsCollection(null, this, _tabs.Items);
            ControlBox = new SuperTabControlBox();
            ItemPadding = new ElementPadding();
        }

        public SubItemsCollection Tabs { get; private set; }

        IEnumerable<BaseItem> IItemControl.RootItems
        {
            get { return Tabs; }
        }

        public event EventHandler<SuperTabStripBeforeTabDisplayEventArgs> BeforeTabDisplay;
        public event EventHandler SelectedTabChanged;

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != _tabs)
            {
                e.Control.Dock = DockStyle.Fill;
                e.Control.Visible = _selected != null && _selected.AttachedControl == e.Control;
                _tabs.SendToBack();
            }
        }

        public SuperTabItem SelectedTab
        {
            get { return _selected; }
            set
            {
                if (value != null && Visible)
                    OnBeforeTabDisplay(value);
                _selected = value;
                foreach (SuperTabItem tab in Tabs.OfType<SuperTabItem>())
                {
                    ((ToolStripButton)tab.Strip).Checked = tab == value;
                    if (tab.AttachedControl != null)
                        tab.AttachedControl.Visible = tab == value;
                }
                if (SelectedTabChanged != null)
                    SelectedTabChanged(this, EventArgs.Empty);
            }
        }

        public int SelectedTabIndex
        {
            get { return _selected != null ? Tabs.IndexOf(_selected) : _selectedIndex; }
            set
            {
                _selectedIndex = value;
                if (value >= 0 && value < Tabs.Count && Tabs[value] is SuperTabItem)
                    SelectedTab = (SuperTabItem)Tabs[value];
            }
        }

        private void OnBeforeTabDisplay(SuperTabItem tab)
        {
            if (BeforeTabDisplay != null)
                BeforeTabDisplay(this, new SuperTabStripBeforeTabDisplayEventArgs(tab));
        }

        /// <summary>On showing, the selected tab (the first by default) gets its BeforeTabDisplay.</summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible && _selected == null)
                SelectedTabIndex = Math.Max(_selectedIndex, 0);
            else if (Visible)
                OnBeforeTabDisplay(_selected);
            base.OnVisibleChanged(e);
        }

        public eTabStripAlignment TabAlignment
        {
            get { return _alignment; }
            set
            {
                _alignment = value;
                bool side = value == eTabStripAlignment.Left || value == eTabStripAlignment.Right;
                _tabs.Dock = value == eTabStripAlignment.Left ? DockStyle.Left : value == eTabStripAlignment.Right ? DockStyle.Right
                    : value == eTabStripAlignment.Bottom ? DockStyle.Bottom : DockStyle.Top;
                _tabs.LayoutStyle = side ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
            }
        }

        public SuperTabControlBox ControlBox { get; private set; }
        public ElementPadding ItemPadding { get; private set; }
        public bool ReorderTabsEnabled { get; set; }
        public int TabHorizontalSpacing { get; set; }
        public int TabVerticalSpacing { get; set; }
        public eSuperTabStyle TabStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (_selected == null && _selectedIndex >= 0)
                SelectedTabIndex = _selectedIndex;
        }
    }

    /// <summary>The panel of a SuperTabItem.</summary>
    public class SuperTabControlPanel : Panel
    {
        public SuperTabItem TabItem { get; set; }
        public eStyleBackgroundImage BackgroundImagePosition { get; set; }
    }

    /// <summary>A tab of a TabStrip.</summary>
    public class TabItem
    {
        public string Text { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public Control AttachedControl { get; set; }
    }

    /// <summary>Tabs for the MDI child windows of MdiForm: a tab per window, the active one selected.</summary>
    public class TabStrip : Control
    {
        public delegate void SelectedTabChangedEventHandler(object sender, TabStripTabChangedEventArgs e);

        private readonly ToolStrip _strip;
        private readonly ToolStripButton _close;
        private Form _mdiForm;
        private TabItem _selected;

        public TabStrip()
        {
            _strip = ItemWalker.NewStrip(DockStyle.Fill);
            _close = new ToolStripButton("\u00d7") { Alignment = ToolStripItemAlignment.Right, ToolTipText = "Close" };
            _close.Click += (s, e) => { if (_mdiForm != null && _mdiForm.ActiveMdiChild != null) _mdiForm.ActiveMdiChild.Close(); };
            _strip.Items.Add(_close);
            Controls.Add(_strip);
            Tabs = new List<TabItem>();
            Height = 26;
        }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public List<TabItem> Tabs { get; private set; }

        public Form MdiForm
        {
            get { return _mdiForm; }
            set
            {
                if (_mdiForm != null)
                    _mdiForm.MdiChildActivate -= MdiChildActivate;
                _mdiForm = value;
                if (value != null)
                    value.MdiChildActivate += MdiChildActivate;
                RefreshTabs();
            }
        }

        private void MdiChildActivate(object sender, EventArgs e)
        {
            RefreshTabs();
        }

        private void ChildTextChanged(object sender, EventArgs e)
        {
            RefreshTabs();
        }

        private void ChildClosed(object sender, FormClosedEventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(RefreshTabs));
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            _strip.ContextMenuStrip = ContextMenuStrip;
        }

        /// <summary>Builds a tab per open MDI child window and selects the active one.</summary>
        private void RefreshTabs()
        {
            foreach (ToolStripItem old in _strip.Items.OfType<ToolStripButton>().Where(b => b != _close).ToList())
                _strip.Items.Remove(old);
            Tabs.Clear();
            TabItem active = null;
            if (_mdiForm != null && _mdiForm.IsMdiContainer)
            {
                foreach (Form child in _mdiForm.MdiChildren.Where(c => !c.IsDisposed))
                {
                    child.TextChanged -= ChildTextChanged;
                    child.TextChanged += ChildTextChanged;
                    TabItem tab = new TabItem { Text = child.Text, Name = child.Name, AttachedControl = child };
                    Tabs.Add(tab);
                    Form target = child;
                    ToolStripButton button = new ToolStripButton(child.Text) { Checked = child == _mdiForm.ActiveMdiChild, Tag = tab };
                    if (button.Checked)
                    {
                        active = tab;
                        if (SelectedTabFont != null)
                            button.Font = SelectedTabFont;
                    }
                    button.MouseDown += (s, e) => target.Activate();
                    child.FormClosed -= ChildClosed;
                    child.FormClosed += ChildClosed;
                    _strip.Items.Insert(_strip.Items.Count - 1, button);
                }
            }
            _close.Available = CloseButtonVisible && Tabs.Count > 0;
            if (active == null ? _selected != null : (_selected == null || active.AttachedControl != _selected.AttachedControl))
            {
                TabItem old = _selected;
                _selected = active;
                if (SelectedTabChanged != null)
                    SelectedTabChanged(this, new TabStripTabChangedEventArgs(old, active));
            }
            else
                _selected = active;
        }

        public TabItem SelectedTab
        {
            get { return _selected; }
            set
            {
                Form form = value != null ? value.AttachedControl as Form : null;
                if (form != null)
                    form.Activate();
            }
        }

        public bool CloseButtonVisible { get; set; }
        public bool AutoSelectAttachedControl { get; set; }
        public bool CanReorderTabs { get; set; }
        public bool MdiTabbedDocuments { get; set; }
        public Font SelectedTabFont { get; set; }
        /// <summary>
        /// No window icon is drawn on the tabs in this stub, whatever ShowMdiChildIcon holds,
        /// unlike DotNetBar, which shows each MDI child's icon on its tab when this is set.
        /// </summary>
        public bool ShowMdiChildIcon { get; set; }
        public eTabStripStyle Style { get; set; }
        public eTabStripAlignment TabAlignment { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }
    }

    /// <summary>A borderless alert window with a close box; it closes itself after AutoCloseTimeOut seconds while AutoClose holds.</summary>
    public class Balloon : Form
    {
        private readonly Label _closeBox;
        private readonly Timer _closeTimer = new Timer();

        public Balloon()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            _closeBox = new Label { Text = "\u00d7", AutoSize = true, Cursor = Cursors.Hand, BackColor = Color.Transparent, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            _closeBox.Click += (s, e) => { if (CloseButtonClick != null) CloseButtonClick(this, e); };
            Controls.Add(_closeBox);
            _closeTimer.Tick += (s, e) =>
            {
                _closeTimer.Stop();
                if (AutoClose)
                    Close();
                else
                    _closeTimer.Start();
            };
        }

        public event EventHandler CloseButtonClick;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            _closeBox.Location = new Point(ClientSize.Width - _closeBox.Width - 4, 2);
            _closeBox.BringToFront();
        }

        private bool _noActivate;

        protected override bool ShowWithoutActivation
        {
            get { return _noActivate; }
        }

        /// <summary>Shows the balloon, taking focus when focus is true.</summary>
        public void Show(bool focus)
        {
            _noActivate = !focus;
            Show();
            if (AutoCloseTimeOut > 0)
            {
                _closeTimer.Interval = AutoCloseTimeOut * 1000;
                _closeTimer.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _closeTimer.Dispose();
            base.Dispose(disposing);
        }

        public bool AutoClose { get; set; }
        /// <summary>Seconds before an AutoClose balloon closes.</summary>
        public int AutoCloseTimeOut { get; set; }
        /// <summary>
        /// AlertAnimation and AlertAnimationDuration take no effect in this stub, and the balloon
        /// simply appears. DotNetBar's Balloon animates its showing by them.
        /// </summary>
        public eAlertAnimation AlertAnimation { get; set; }
        public int AlertAnimationDuration { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public eBallonStyle Style { get; set; }
    }

    /// <summary>What a super tooltip shows.</summary>
    public class SuperTooltipInfo
    {
        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color)
        {
            HeaderText = headerText;
            FooterText = footerText;
            BodyText = bodyText;
            BodyImage = bodyImage;
            FooterImage = footerImage;
            Color = color;
        }

        public string HeaderText { get; set; }
        public string FooterText { get; set; }
        public string BodyText { get; set; }
        public Image BodyImage { get; set; }
        public Image FooterImage { get; set; }
        public eTooltipColor Color { get; set; }
    }

    /// <summary>Rich tooltips; an item's tooltip text becomes the info's header and body text.</summary>
    public class SuperTooltip : Component
    {
        public SuperTooltip()
        {
        }

        public SuperTooltip(IContainer container) : this()
        {
            container.Add(this);
        }

        public void SetSuperTooltip(object target, SuperTooltipInfo info)
        {
            // This stub drops the images and the colour and sets text only on a BaseItem, so a
            // control target gets nothing. DotNetBar shows the tooltip on controls too and draws
            // its header, body, footer and images apart.
            string text = info == null ? "" : string.Join("\n", new[] { info.HeaderText, info.BodyText, info.FooterText }.Where(t => !string.IsNullOrEmpty(t)));
            BaseItem item = target as BaseItem;
            if (item != null && text.Length > 0)
                item.Tooltip = text;
        }

        public Font DefaultFont { get; set; }
        public string LicenseKey { get; set; }
        public Size MinimumTooltipSize { get; set; }
    }

    /// <summary>Holds the application's DotNetBar style (colours only; WinForms draws the controls).</summary>
    public class StyleManager : Component
    {
        public StyleManager()
        {
        }

        public StyleManager(IContainer container) : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// Setting ManagerStyle restyles no control in this stub, unlike DotNetBar, where changing
        /// it repaints the application's DotNetBar controls in the new style.
        /// </summary>
        public eStyle ManagerStyle { get; set; }
        public Metro.ColorTables.MetroColorGeneratorParameters MetroColorParameters { get; set; }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>The combo box of DotNetBar.</summary>
    public class ComboBoxEx : ComboBox
    {
        public eDotNetBarStyle Style { get; set; }
    }

    /// <summary>The check box of DotNetBar.</summary>
    public class CheckBoxX : CheckBox
    {
        public CheckBoxX()
        {
            BackgroundStyle = new ElementStyle();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public eDotNetBarStyle Style { get; set; }
    }
}

namespace DevComponents.AdvTree
{
    /// <summary>The tree control of DotNetBar.</summary>
    public class AdvTree : TreeView
    {
    }
}
