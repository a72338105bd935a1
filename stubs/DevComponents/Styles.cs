// Stands in for the styles, enums, event arguments and localization hook of DevComponents DotNetBar.
// Style settings (colour schemes, corner types, borders) have no WinForms meaning here and are kept
// as plain values.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eAlertAnimation { None, BottomToTop, TopToBottom, LeftToRight, RightToLeft }
    public enum eBallonStyle { Balloon, Alert }
    [Flags] public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8, All = 15 }
    public enum eBorderType { None, SingleLine, DoubleLine, Etched, Raised, Sunken, Bump, DashLine, FreeTransparent }
    public enum eButtonColor { Flat, Office2007WithBackground, BlueWithBackground, OrangeWithBackground }
    public enum eButtonStyle { Default, TextOnlyAlways, ImageAndText }
    public enum eColorSchemePart { None, BarBackground, BarBackground2, BarDockedBorder, ItemBorder, ItemText, PanelBorder, PanelText }
    public enum eCornerType { Inherit, Square, Rounded, Diagonal }
    public enum eDotNetBarStyle { OfficeXP, Office2003, VS2005, Office2007, Office2010, Windows7, Metro, StyleManagerControlled }
    public enum eGrabHandleStyle { None, Single, Double, Caption, ResizeHandle }
    public enum eHorizontalItemsAlignment { Left, Center, Right }
    public enum eHotTrackingStyle { Default, None, Image }
    public enum eImagePosition { Left, Right, Top, Bottom }
    public enum eItemAlignment { Near, Center, Far }
    public enum eLayoutType { Toolbar, TaskList, DockContainer }
    public enum eMenuVisibility { VisibleAlways, VisibleIfRecentlyUsed }
    public enum eOffice2010ColorScheme { Blue, Silver, Black }
    public enum eOrientation { Horizontal, Vertical }
    public enum ePopupSide { Default, Left, Right, Top, Bottom }
    public enum eProgressBarItemColor { Normal, Paused, Error }
    public enum eRibbonTabGroupColor { Default, Magenta, Green, Orange, Blue }
    public enum eStyle { Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Office2010Silver, Office2010Black, Metro }
    public enum eStyleBackgroundImage { Stretch, Center, Tile, BorderArt }
    public enum eStyleBorderType { None, Solid, Dash, Dot, DashDot, Double, Etched }
    public enum eStyleTextAlignment { Near, Center, Far }
    public enum eSuperTabStyle { Office2007, Office2010BackstageBlue, Metro }
    public enum eTabLayoutType { Normal, FixedWithNavigationBox, MultiLine }
    public enum eTabStripAlignment { Top, Bottom, Left, Right }
    public enum eTabStripStyle { Flat, Office2003, Office2007Document, Metro }
    public enum eTooltipColor { Default, Office2003, Blue, Gray }

    /// <summary>A shortcut key; the value is the WinForms Keys value it stands for.</summary>
    public enum eShortcut
    {
        None = 0,
        F1 = Keys.F1, F2 = Keys.F2, F3 = Keys.F3, F4 = Keys.F4, F5 = Keys.F5, F6 = Keys.F6,
        F7 = Keys.F7, F8 = Keys.F8, F9 = Keys.F9, F10 = Keys.F10, F11 = Keys.F11, F12 = Keys.F12,
        Del = Keys.Delete, Ins = Keys.Insert,
        CtrlA = Keys.Control | Keys.A, CtrlC = Keys.Control | Keys.C, CtrlD = Keys.Control | Keys.D,
        CtrlL = Keys.Control | Keys.L, CtrlO = Keys.Control | Keys.O, CtrlP = Keys.Control | Keys.P,
        CtrlR = Keys.Control | Keys.R, CtrlS = Keys.Control | Keys.S, CtrlT = Keys.Control | Keys.T,
        CtrlV = Keys.Control | Keys.V, CtrlX = Keys.Control | Keys.X, CtrlY = Keys.Control | Keys.Y,
        CtrlZ = Keys.Control | Keys.Z,
        CtrlF1 = Keys.Control | Keys.F1, CtrlF2 = Keys.Control | Keys.F2, CtrlF3 = Keys.Control | Keys.F3,
        CtrlF4 = Keys.Control | Keys.F4, CtrlF5 = Keys.Control | Keys.F5, CtrlF6 = Keys.Control | Keys.F6,
    }

    /// <summary>A colour given directly or as a part of the colour scheme.</summary>
    public class ColorEx
    {
        public Color Color { get; set; }
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    /// <summary>Style of panels (PanelEx, PanelDockContainer).</summary>
    public class ItemStyle
    {
        public ItemStyle()
        {
            BackColor1 = new ColorEx();
            BackColor2 = new ColorEx();
            BorderColor = new ColorEx();
            ForeColor = new ColorEx();
        }

        public StringAlignment Alignment { get; set; }
        public ColorEx BackColor1 { get; private set; }
        public ColorEx BackColor2 { get; private set; }
        public ColorEx BorderColor { get; private set; }
        public ColorEx ForeColor { get; private set; }
        public eBorderType Border { get; set; }
        public DashStyle BorderDashStyle { get; set; }
        public eBorderSide BorderSide { get; set; }
        public int BorderWidth { get; set; }
        public int GradientAngle { get; set; }
    }

    /// <summary>Style of bars, containers and labels.</summary>
    public class ElementStyle
    {
        public string Class { get; set; }
        public eCornerType CornerType { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public int BackColorGradientAngle { get; set; }
        public Color BorderColor { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public Color BorderBottomColor { get; set; }
        public Color BorderLeftColor { get; set; }
        public Color BorderRightColor { get; set; }
        public Color BorderTopColor { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public int BorderTopWidth { get; set; }
        public int PaddingBottom { get; set; }
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingTop { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
        public Color TextColor { get; set; }
        public Color TextShadowColor { get; set; }
        public Point TextShadowOffset { get; set; }
    }

    public class PopupOpenEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class BarClosingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class QatCustomizeDialogEventArgs : CancelEventArgs
    {
    }

    public delegate void QatCustomizeDialogEventHandler(object sender, QatCustomizeDialogEventArgs e);

    public class MarkupLinkClickEventArgs : EventArgs
    {
        public MarkupLinkClickEventArgs(string name, string href)
        {
            Name = name;
            HRef = href;
        }

        public string Name { get; private set; }
        public string HRef { get; private set; }
    }

    public delegate void MarkupLinkClickEventHandler(object sender, MarkupLinkClickEventArgs e);

    public class SuperTabStripBeforeTabDisplayEventArgs : EventArgs
    {
        public SuperTabStripBeforeTabDisplayEventArgs(BaseItem tab)
        {
            Tab = tab;
        }

        public BaseItem Tab { get; private set; }
    }

    public class TabStripTabChangedEventArgs : EventArgs
    {
        public TabStripTabChangedEventArgs(TabItem oldTab, TabItem newTab)
        {
            OldTab = oldTab;
            NewTab = newTab;
        }

        public TabItem OldTab { get; private set; }
        public TabItem NewTab { get; private set; }
    }

    public class LocalizeEventArgs : EventArgs
    {
        public string Key { get; set; }
        public string LocalizedValue { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>Keys of the texts DotNetBar shows itself; LocalizeString may replace them.</summary>
    public static class LocalizationKeys
    {
        public const string BarAutoHideButtonTooltip = "barautohidebuttontooltip";
        public const string BarCloseButtonTooltip = "barclosebuttontooltip";

        public static event DotNetBarManager.LocalizeStringEventHandler LocalizeString;

        /// <summary>The text for key: a handler's value when it handles the request, else the default.</summary>
        internal static string Localize(string key, string defaultText)
        {
            LocalizeEventArgs e = new LocalizeEventArgs { Key = key, LocalizedValue = defaultText };
            if (LocalizeString != null)
                LocalizeString(null, e);
            return e.Handled && e.LocalizedValue != null ? e.LocalizedValue : defaultText;
        }
    }

    /// <summary>The Office 2010 colour schemes; WinForms draws with the system colours, so a change of scheme alters nothing.</summary>
    public static class RibbonPredefinedColorSchemes
    {
        /// <summary>
        /// DotNetBar swaps in the renderer's Office 2010 colour table for the scheme and repaints;
        /// here control and scheme are ignored.
        /// </summary>
        public static void ChangeOffice2010ColorTable(Control control, eOffice2010ColorScheme scheme)
        {
        }
    }
}

namespace DevComponents.DotNetBar.Rendering
{
    /// <summary>Colour tables of the Office 2007 renderer (colours only).</summary>
    public class Office2007ColorTable
    {
    }
}

namespace DevComponents.DotNetBar.Metro.ColorTables
{
    /// <summary>The two colours a Metro colour table is made from.</summary>
    public class MetroColorGeneratorParameters
    {
        public MetroColorGeneratorParameters(Color canvasColor, Color baseColor)
        {
            CanvasColor = canvasColor;
            BaseColor = baseColor;
        }

        public Color CanvasColor { get; private set; }
        public Color BaseColor { get; private set; }
    }
}
