// Stands in for the bars of DevComponents DotNetBar: Bar, RibbonBar, ItemPanel, RibbonControl,
// RibbonPanel, DockSite with its DocumentDockContainer, PanelDockContainer, DotNetBarManager,
// BarUtilities and Office2007RibbonForm. Bars are WinForms controls holding a ToolStrip that shows
// their items; dock sites stack their bars; the ribbon is a tab row over its panels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevComponents.DotNetBar
{
    /// <summary>A control that holds items.</summary>
    internal interface IItemControl
    {
        IEnumerable<BaseItem> RootItems { get; }
    }

    internal static class ItemWalker
    {
        /// <summary>Every item on the controls under root, sub items included.</summary>
        public static IEnumerable<BaseItem> All(Control root)
        {
            IItemControl holder = root as IItemControl;
            if (holder != null)
                foreach (BaseItem item in holder.RootItems)
                    foreach (BaseItem sub in WithSubItems(item))
                        yield return sub;
            foreach (Control child in root.Controls)
                foreach (BaseItem item in All(child))
                    yield return item;
        }

        private static IEnumerable<BaseItem> WithSubItems(BaseItem item)
        {
            yield return item;
            foreach (BaseItem sub in item.SubItems.ToList())
                foreach (BaseItem subsub in WithSubItems(sub))
                    yield return subsub;
        }

        public static ToolStrip NewStrip(DockStyle dock)
        {
            return new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = dock, BackColor = Color.Transparent, CanOverflow = false };
        }
    }

    /// <summary>A tool bar, status bar or dock window; dock windows show their DockContainerItem's control.</summary>
    public class Bar : Control, ISupportInitialize, IItemControl
    {
        private readonly ToolStrip _strip;
        private readonly ToolStripButton _close;
        private bool _shown = true;
        private eLayoutType _layoutType;

        public Bar()
        {
            _strip = ItemWalker.NewStrip(DockStyle.Fill);
            _close = new ToolStripButton("\u00d7") { Alignment = ToolStripItemAlignment.Right, Available = false };
            _close.MouseEnter += (s, e) => _close.ToolTipText = LocalizationKeys.Localize(LocalizationKeys.BarCloseButtonTooltip, "Close");
            _close.Click += (s, e) => CloseBar();
            _strip.Items.Add(_close);
            Controls.Add(_strip);
            Items = new SubItemsCollection(null, this, _strip.Items);
            Size = new Size(200, 25);
        }

        public Bar(string text) : this()
        {
            Text = text;
        }

        public SubItemsCollection Items { get; private set; }

        IEnumerable<BaseItem> IItemControl.RootItems
        {
            get { return Items; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != _strip)
            {
                e.Control.Dock = DockStyle.Fill;
                _strip.SendToBack();
            }
        }

        /// <summary>Whether the bar itself is set to show (even before its form shows).</summary>
        public new bool Visible
        {
            get { return _shown; }
            set { base.Visible = value; }
        }

        protected override void SetVisibleCore(bool value)
        {
            _shown = value;
            base.SetVisibleCore(value);
            DockSite site = Parent as DockSite;
            if (site != null)
                site.UpdateSize();
        }

        /// <summary>The close button: the manager's BarClosing may cancel, else the bar hides.</summary>
        private void CloseBar()
        {
            BarClosingEventArgs e = new BarClosingEventArgs();
            DockSite site = Parent as DockSite;
            if (site != null && site.Manager != null)
                site.Manager.OnBarClosing(this, e);
            if (!e.Cancel)
                Visible = false;
        }

        public eLayoutType LayoutType
        {
            get { return _layoutType; }
            set
            {
                _layoutType = value;
                _strip.Dock = value == eLayoutType.DockContainer ? DockStyle.Top : DockStyle.Fill;
            }
        }

        public bool CanHide
        {
            get { return _close.Available; }
            set { _close.Available = value; }
        }

        public DockContainerItem SelectedDockContainerItem
        {
            get { return Items.OfType<DockContainerItem>().FirstOrDefault(i => i.Visible); }
            set
            {
                foreach (DockContainerItem item in Items.OfType<DockContainerItem>())
                    if (item.Control != null && item.Visible)
                        item.Control.Visible = item == value;
            }
        }

        /// <summary>Index of the selected page when the bar has several, else -1.</summary>
        public int SelectedDockTab
        {
            get { return Items.Count > 1 ? Items.IndexOf(SelectedDockContainerItem) : -1; }
            set
            {
                if (value >= 0 && value < Items.Count)
                    SelectedDockContainerItem = Items[value] as DockContainerItem;
            }
        }

        public void RecalcLayout()
        {
            DockSite site = Parent as DockSite;
            if (site != null)
                site.UpdateSize();
            PerformLayout();
        }

        /// <summary>
        /// Setting AutoHide changes nothing in this stub, unlike DotNetBar, where an auto-hide bar
        /// collapses to a tab on its dock edge and slides out when that tab is pointed at.
        /// </summary>
        public bool AutoHide { get; set; }
        public bool AutoHideVisible { get; set; }
        public bool AutoSyncBarCaption { get; set; }
        public bool AntiAlias { get; set; }
        public int DockOffset { get; set; }
        public eGrabHandleStyle GrabHandleStyle { get; set; }
        public int ItemSpacing { get; set; }
        public bool SaveLayoutChanges { get; set; }
        public bool Stretch { get; set; }
        public eDotNetBarStyle Style { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A group of ribbon items with its title under them.</summary>
    public class RibbonBar : Control, IItemControl
    {
        private readonly ToolStrip _strip;
        private readonly Label _title;
        private readonly Button _launcher;
        private eOrientation _orientation;

        public RibbonBar()
        {
            _strip = ItemWalker.NewStrip(DockStyle.Fill);
            _title = new Label { Dock = DockStyle.Bottom, Height = 16, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.GrayText };
            _launcher = new Button { Dock = DockStyle.Right, Width = 16, Text = "\u2198", FlatStyle = FlatStyle.Flat, Visible = false };
            _launcher.FlatAppearance.BorderSize = 0;
            _launcher.MouseDown += (s, e) => { if (_dialogLauncherMouseDown != null) _dialogLauncherMouseDown(this, e); };
            _title.Controls.Add(_launcher);
            Controls.Add(_strip);
            Controls.Add(_title);
            Items = new SubItemsCollection(null, this, _strip.Items);
            BackgroundStyle = new ElementStyle();
            BackgroundMouseOverStyle = new ElementStyle();
            TitleStyle = new ElementStyle();
            TitleStyleMouseOver = new ElementStyle();
            AutoSize = true;
            Size = new Size(100, 90);
        }

        public SubItemsCollection Items { get; private set; }

        IEnumerable<BaseItem> IItemControl.RootItems
        {
            get { return Items; }
        }

        private MouseEventHandler _dialogLauncherMouseDown;

        /// <summary>The small button in the title; it shows once a handler is wired.</summary>
        public event MouseEventHandler DialogLauncherMouseDown
        {
            add { _dialogLauncherMouseDown += value; _launcher.Visible = true; }
            remove { _dialogLauncherMouseDown -= value; _launcher.Visible = _dialogLauncherMouseDown != null; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _title.Text = Text;
        }

        /// <summary>Wide enough for all its items and its title.</summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int items = _strip.GetPreferredSize(Size.Empty).Width;
            int title = TextRenderer.MeasureText(Text ?? "", _title.Font).Width + (_launcher.Visible ? 20 : 4);
            return new Size(Math.Max(items, title) + 6, Height);
        }

        public eOrientation LayoutOrientation
        {
            get { return _orientation; }
            set
            {
                _orientation = value;
                _strip.LayoutStyle = value == eOrientation.Vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow
                    : ToolStripLayoutStyle.HorizontalStackWithOverflow;
            }
        }

        public void RecalcLayout()
        {
            _strip.PerformLayout();
            if (Parent != null)
                Parent.PerformLayout();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public ElementStyle BackgroundMouseOverStyle { get; private set; }
        public ElementStyle TitleStyle { get; private set; }
        public ElementStyle TitleStyleMouseOver { get; private set; }
        public bool AutoOverflowEnabled { get; set; }
        public bool ContainerControlProcessDialogKey { get; set; }
        public string LicenseKey { get; set; }
        public Image OverflowButtonImage { get; set; }
        public string OverflowButtonText { get; set; }
        public int ResizeOrderIndex { get; set; }
        public eDotNetBarStyle Style { get; set; }
    }

    /// <summary>A panel listing its items (a column by default).</summary>
    public class ItemPanel : Control, IItemControl
    {
        private readonly ToolStrip _strip;
        private eOrientation _orientation;

        public ItemPanel()
        {
            _strip = ItemWalker.NewStrip(DockStyle.Fill);
            Controls.Add(_strip);
            Items = new SubItemsCollection(null, this, _strip.Items);
            BackgroundStyle = new ElementStyle();
            LayoutOrientation = eOrientation.Vertical;
            Size = new Size(200, 100);
        }

        public SubItemsCollection Items { get; private set; }

        IEnumerable<BaseItem> IItemControl.RootItems
        {
            get { return Items; }
        }

        public eOrientation LayoutOrientation
        {
            get { return _orientation; }
            set
            {
                _orientation = value;
                _strip.LayoutStyle = value == eOrientation.Vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow
                    : ToolStripLayoutStyle.HorizontalStackWithOverflow;
            }
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public bool ContainerControlProcessDialogKey { get; set; }
        public string LicenseKey { get; set; }
    }

    /// <summary>Texts the ribbon shows for its own commands.</summary>
    public class RibbonSystemText
    {
        public string MaximizeRibbonText { get; set; }
        public string MinimizeRibbonText { get; set; }
        public string QatAddItemText { get; set; }
        public string QatCustomizeMenuLabel { get; set; }
        public string QatCustomizeText { get; set; }
        public string QatDialogAddButton { get; set; }
        public string QatDialogCancelButton { get; set; }
        public string QatDialogCaption { get; set; }
        public string QatDialogCategoriesLabel { get; set; }
        public string QatDialogOkButton { get; set; }
        public string QatDialogPlacementCheckbox { get; set; }
        public string QatDialogRemoveButton { get; set; }
        public string QatPlaceAboveRibbonText { get; set; }
        public string QatPlaceBelowRibbonText { get; set; }
        public string QatRemoveItemText { get; set; }
    }

    public class RibbonTabGroupsCollection : List<RibbonTabItemGroup>
    {
    }

    /// <summary>The ribbon: a row of tabs (and buttons) over the panels the tabs show.</summary>
    public class RibbonControl : Control, IItemControl
    {
        private readonly ToolStrip _tabs;

        public RibbonControl()
        {
            _tabs = ItemWalker.NewStrip(DockStyle.Top);
            Controls.Add(_tabs);
            Items = new SubItemsCollection(null, this, _tabs.Items);
            QuickToolbarItems = new SubItemsCollection(null, this, _tabs.Items);
            TabGroups = new RibbonTabGroupsCollection();
            SystemText = new RibbonSystemText();
            BackgroundStyle = new ElementStyle();
            Dock = DockStyle.Top;
            Height = 150;
        }

        public SubItemsCollection Items { get; private set; }
        /// <summary>
        /// Quick access items go into the same strip as the tabs in this stub, unlike DotNetBar,
        /// which shows the quick access toolbar apart from the tab row, in or under the form
        /// caption.
        /// </summary>
        public SubItemsCollection QuickToolbarItems { get; private set; }
        public RibbonTabGroupsCollection TabGroups { get; private set; }
        public RibbonSystemText SystemText { get; private set; }

        IEnumerable<BaseItem> IItemControl.RootItems
        {
            get { return Items.Concat(QuickToolbarItems); }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != _tabs)
            {
                e.Control.Dock = DockStyle.Fill;
                _tabs.SendToBack();
            }
        }

        public event QatCustomizeDialogEventHandler BeforeQatCustomizeDialog;

        /// <summary>Runs BeforeQatCustomizeDialog (the ribbon has no dialog of its own to show after it).</summary>
        internal void OnBeforeQatCustomizeDialog()
        {
            if (BeforeQatCustomizeDialog != null)
                BeforeQatCustomizeDialog(this, new QatCustomizeDialogEventArgs());
        }

        public string QatLayout { get; set; }
        public bool QatLayoutChanged { get; set; }
        public ElementStyle BackgroundStyle { get; private set; }
        public bool CaptionVisible { get; set; }
        public Font KeyTipsFont { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public int TabGroupHeight { get; set; }
        public bool TabGroupsVisible { get; set; }
    }

    /// <summary>The panel of a ribbon tab; its ribbon bars line up from the left, and it scrolls to those past its edge.</summary>
    public class RibbonPanel : Panel
    {
        public RibbonPanel()
        {
            AutoScroll = true;
            Style = new ElementStyle();
            StyleMouseDown = new ElementStyle();
            StyleMouseOver = new ElementStyle();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is RibbonBar && e.Control.Dock == DockStyle.None)
                e.Control.Dock = DockStyle.Left;
        }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ElementStyle Style { get; private set; }
        public ElementStyle StyleMouseDown { get; private set; }
        public ElementStyle StyleMouseOver { get; private set; }
    }

    public abstract class DocumentBaseContainer
    {
    }

    /// <summary>A bar in a dock site, with its size.</summary>
    public class DocumentBarContainer : DocumentBaseContainer
    {
        public DocumentBarContainer(Bar bar, int width, int height)
        {
            Bar = bar;
            Width = width;
            Height = height;
        }

        public Bar Bar { get; private set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>The bars of a dock site, stacked down (Vertical) or across (Horizontal).</summary>
    public class DocumentDockContainer : DocumentBaseContainer
    {
        public DocumentDockContainer()
        {
            Documents = new List<DocumentBaseContainer>();
        }

        public DocumentDockContainer(DocumentBaseContainer[] documents, eOrientation orientation)
        {
            Documents = new List<DocumentBaseContainer>(documents);
            Orientation = orientation;
        }

        public List<DocumentBaseContainer> Documents { get; private set; }
        public eOrientation Orientation { get; set; }
    }

    /// <summary>An edge of the form where dock bars sit; it sizes itself to its shown bars.</summary>
    public class DockSite : Control
    {
        private DocumentDockContainer _document;

        internal DotNetBarManager Manager { get; set; }

        public DocumentDockContainer DocumentDockContainer
        {
            get { return _document; }
            set { _document = value; UpdateSize(); }
        }

        public Color BackColor2 { get; set; }

        private List<DocumentBarContainer> ShownBars()
        {
            List<DocumentBarContainer> list = new List<DocumentBarContainer>();
            if (_document != null)
                foreach (DocumentBarContainer c in _document.Documents.OfType<DocumentBarContainer>())
                    if (c.Bar != null && c.Bar.Visible && c.Bar.Parent == this)
                        list.Add(c);
            return list;
        }

        private bool Stacked
        {
            get { return _document == null || _document.Orientation == eOrientation.Vertical; }
        }

        internal void UpdateSize()
        {
            List<DocumentBarContainer> bars = ShownBars();
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                Width = bars.Count == 0 ? 0 : Stacked ? bars.Max(b => b.Width) : bars.Sum(b => b.Width);
            else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
                Height = bars.Count == 0 ? 0 : Stacked ? bars.Sum(b => b.Height) : bars.Max(b => b.Height);
            PerformLayout();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            UpdateSize();
        }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            UpdateSize();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            List<DocumentBarContainer> bars = ShownBars();
            int total = Stacked ? bars.Sum(b => b.Height) : bars.Sum(b => b.Width);
            int length = Stacked ? ClientSize.Height : ClientSize.Width;
            int pos = 0;
            for (int i = 0; i < bars.Count; i++)
            {
                int size = i == bars.Count - 1 ? length - pos : (int)((long)length * (Stacked ? bars[i].Height : bars[i].Width) / Math.Max(total, 1));
                if (Stacked)
                    bars[i].Bar.SetBounds(0, pos, ClientSize.Width, size);
                else
                    bars[i].Bar.SetBounds(pos, 0, size, ClientSize.Height);
                pos += size;
            }
        }
    }

    /// <summary>The panel a DockContainerItem shows in its bar.</summary>
    public class PanelDockContainer : Panel
    {
        public PanelDockContainer()
        {
            Style = new ItemStyle();
        }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get; private set; }
    }

    /// <summary>Keeps the form's dock sites; closes, saves and loads its bars.</summary>
    public class DotNetBarManager : Component
    {
        public delegate void PopupOpenEventHandler(object sender, PopupOpenEventArgs e);
        public delegate void BarClosingEventHandler(object sender, BarClosingEventArgs e);
        public delegate void LocalizeStringEventHandler(object sender, LocalizeEventArgs e);

        private Form _parentForm;
        private DockSite _left, _right, _top, _bottom;

        public DotNetBarManager()
        {
            AutoDispatchShortcuts = new ShortcutsCollection();
        }

        public DotNetBarManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public event BarClosingEventHandler BarClosing;

        internal void OnBarClosing(Bar bar, BarClosingEventArgs e)
        {
            if (BarClosing != null)
                BarClosing(bar, e);
        }

        private DockSite Register(DockSite site)
        {
            if (site != null)
                site.Manager = this;
            return site;
        }

        public DockSite LeftDockSite { get { return _left; } set { _left = Register(value); } }
        public DockSite RightDockSite { get { return _right; } set { _right = Register(value); } }
        public DockSite TopDockSite { get { return _top; } set { _top = Register(value); } }
        public DockSite BottomDockSite { get { return _bottom; } set { _bottom = Register(value); } }
        public DockSite ToolbarLeftDockSite { get; set; }
        public DockSite ToolbarRightDockSite { get; set; }
        public DockSite ToolbarTopDockSite { get; set; }
        public DockSite ToolbarBottomDockSite { get; set; }

        public Form ParentForm
        {
            get { return _parentForm; }
            set
            {
                _parentForm = value;
                Office2007RibbonForm form = value as Office2007RibbonForm;
                if (form != null)
                    form.Manager = this;
            }
        }

        /// <summary>Keys left to the focused text control rather than to item shortcuts.</summary>
        public ShortcutsCollection AutoDispatchShortcuts { get; private set; }
        public string LicenseKey { get; set; }
        public bool ShowResetButton { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public bool UseGlobalColorScheme { get; set; }

        /// <summary>The bars in the manager's dock sites.</summary>
        public Bar[] Bars
        {
            get
            {
                return new[] { _left, _right, _top, _bottom, ToolbarLeftDockSite, ToolbarRightDockSite, ToolbarTopDockSite, ToolbarBottomDockSite }
                    .Where(s => s != null).SelectMany(s => s.Controls.OfType<Bar>()).ToArray();
            }
        }

        /// <summary>Items of the given type named name (or with that global name) on the parent form.</summary>
        public ArrayList GetItems(string name, Type itemType, bool useGlobalName, bool fullSearch)
        {
            ArrayList found = new ArrayList();
            if (_parentForm != null)
                foreach (BaseItem item in ItemWalker.All(_parentForm))
                    if ((item.Name == name || (useGlobalName && item.GlobalName == name)) && (itemType == null || itemType.IsInstanceOfType(item)))
                        found.Add(item);
            return found;
        }

        /// <summary>Writes which bars and dock pages show.</summary>
        public void SaveLayout(string fileName)
        {
            // This stub writes only which bars and pages show. DotNetBar's own layout file also
            // keeps where each bar is docked and its size, so the two kinds of file cannot stand
            // in for each other.
            new XElement("dotnetbarlayout", Bars.Select(b => new XElement("bar",
                new XAttribute("name", b.Name), new XAttribute("visible", b.Visible),
                b.Items.Select(i => new XElement("item", new XAttribute("name", i.Name), new XAttribute("visible", i.Visible))))))
                .Save(fileName);
        }

        /// <summary>Shows and hides bars and dock pages as a saved layout says.</summary>
        public void LoadLayout(string fileName)
        {
            XElement root = XElement.Load(fileName);
            foreach (XElement element in root.Elements("bar"))
            {
                Bar bar = Bars.FirstOrDefault(b => b.Name == (string)element.Attribute("name"));
                if (bar == null)
                    continue;
                foreach (XElement itemElement in element.Elements("item"))
                {
                    BaseItem item = bar.Items[(string)itemElement.Attribute("name")];
                    if (item != null)
                        item.Visible = (bool)itemElement.Attribute("visible");
                }
                bar.Visible = (bool)element.Attribute("visible");
            }
        }
    }

    /// <summary>Helpers for bars.</summary>
    public static class BarUtilities
    {
        /// <summary>Shows or hides a dock page; its bar hides with its last page and shows with the first.</summary>
        public static void SetDockContainerVisible(DockContainerItem item, bool visible)
        {
            item.Visible = visible;
            Bar bar = item.ContainerControl as Bar;
            if (bar == null)
                return;
            if (visible)
            {
                bar.Visible = true;
                bar.SelectedDockContainerItem = item;
            }
            else if (!bar.Items.Any(i => i.Visible))
                bar.Visible = false;
        }
    }

    /// <summary>The ribbon form; it runs item shortcuts.</summary>
    public class Office2007RibbonForm : Form
    {
        internal DotNetBarManager Manager { get; set; }

        public bool FlattenMDIBorder { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            eShortcut key = (eShortcut)keyData;
            bool editing = ActiveControl is TextBoxBase || ActiveControl is ComboBox;
            if (keyData != Keys.None && !(editing && Manager != null && Manager.AutoDispatchShortcuts.Contains(key)))
            {
                BaseItem item = ItemWalker.All(this).FirstOrDefault(i => i.Enabled && i.Shortcuts.Contains(key));
                if (item != null)
                {
                    item.RaiseClick();
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
