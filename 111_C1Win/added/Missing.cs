// Types the command library's files use and no file holds: enums (members as the code names them),
// the internal interfaces its bars, docking tabs and styles implement (members as the implementers write them).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Docking.Style;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
    [Flags]
    public enum ButtonLookFlags { Default = 0, Text = 1, Image = 2, TextAndImage = 3, Control = 4 }
    public enum ButtonLayoutEnum { Default, TextOnRight, TextOnLeft, TextAbove, TextBelow, IconOnlyInMenus }
    [Flags]
    public enum Anchors
    {
        None = 0, Left = 1, Top = 2, Right = 4, Bottom = 8,
        DiamondLeft = 16, DiamondTop = 32, DiamondRight = 64, DiamondBottom = 128, DiamondCenter = 256,
        DiamondAll = DiamondLeft | DiamondTop | DiamondRight | DiamondBottom | DiamondCenter,
        All = Left | Top | Right | Bottom | DiamondAll
    }
    public enum TooltipPosition { None, Left, Top, Right, Bottom }
    public enum DockingStyle { Default, Built_in, VS2005, VS2008, VS2010, VS2012, Classic = Default }
    internal enum BandOrder { Toolbar, TabsLocked, TabsUnlocked, TabsHidden }
    public enum TabSizeModeEnum { Default, Normal, Fit, FillToEnd, User }
    public enum ResizingMode { Default, Proportional }
    public enum ItemStateEnum { Normal, Hot, Pressed, Open, Selected, Dragged }
    internal enum HighligntedAnchor { None, Left, Up, Right, Down, CenterLeft, CenterUp, CenterRight, CenterDown, CenterCenter, OnlyCenterCenter }
    public enum ToolBarStyleEnum { Default, DropDownMenu }
    public enum OutlineModeEnum { Transparent, Reversible }
    public enum LargeMenuDisplayEnum { Wrap, Scroll }
    public enum HotFrameEnum { None, Control, Full }
    [Flags]
    public enum CustomizeOptionsFlags
    {
        AllowNone = 0, AllowDelete = 1, AllowAddItem = 2, AllowRemoveItem = 4, AllowToggleCustomizeButton = 8, HideCustomizeOption = 16, AllowDragControl = 32, AllowDragClone = 64,
        AllowAll = AllowDelete | AllowAddItem | AllowRemoveItem | AllowToggleCustomizeButton,
        Delete = AllowDelete, CustomizeButton = AllowToggleCustomizeButton, AllowHideShow = AllowToggleCustomizeButton,
        AllowCustomization = AllowAddItem | AllowRemoveItem
    }
    public enum CloseBoxPositionEnum { Default, ActivePage, AllPages, Tab }
    public enum ClickSourceEnum { None, Menu, Shortcut, External }
    public enum C1AnimationEnum { System, On, Off }
    public enum BorderStyleEnum { None, Flat, Groove, Ridge, Inset, Outset }
    public enum ServiceFlagEnum { None, ServiceCommand, CheckMenu }
    public enum ContainerEnum { Any, ToolbarsOnly, DockingTabsOnly }
    public enum FloatHide { Default, Never }
    internal enum CanResize { Incapable, CannotResize, CanResize, CanResizeWholeSide }
    public enum CloseTabBehavior { Close, Hide }
    internal enum ArrowRectEnum { None, OnlyArrow, DropDown, MenuItemExpander }
    internal enum FlagsSpecial { None, IsNone, IsAll }
    internal enum FlagsItem { NoItem, SubItems, EachFlagAsProperty, ExpandableList, DropDownList, Hide }

    internal interface IFlagsUpdateValidator
    {
        bool NeedsUpdate(object oldValue, object newValue);
    }

    internal interface IFlagsUpdateValidatorHost
    {
        IFlagsUpdateValidator GetValidator(string propertyName);
    }

    internal interface IBarInternal : ICalviNixBar, C1.Win.SuperTooltip.ISupportSuperTooltip
    {
        CalviNixLinks CommandLinks { get; }
        bool HideFirstDelimiter { get; }
        RightToLeft RightToLeft { get; }
        bool ShowToolTips { get; }
        C1VisibleLinks VisibleLinks { get; }
        C1VisibleLinks MoreLinks { get; }
        void ClearExtension();
        CalviNixHolder CommandHolder { get; }
        ISite Site { get; }
        void Refresh();
        void Invalidate();
        void Invalidate(Rectangle r);
        void PopUp(IBarInternal parent, CalviNixLink cl);
        void PopDown(bool restoreActive);
        Form MasterForm { get; set; }
        Control MasterParent { get; }
        void SetHolderAndMasterForm(CalviNixHolder h, Form f);
        Form MenuForm { get; }
        IContainerControl ActivationMaster { get; }
        bool FilterAccessKeys { get; }
        bool ContainsScreenPoint(Point p);
        bool ContainsScreenPoint(Point p, out Control ctrl);
        BarAddIn BarAddIn { get; }
        IBarInternal ParentBar { get; }
        CalviNixLink ParentLink { get; }
        IBarInternal TopBar { get; }
        void QueryCommandsStatus();
        bool DesignMode { get; }
        bool CustomizeMode { get; set; }
        bool AllowDragDrop { get; }
        void OnMeasureLink(object sender, MeasureLinkEventArgs e);
        void OnDrawLink(object sender, DrawLinkEventArgs e);
        void OnDrawBar(object sender, DrawBarEventArgs e);
        void OnLayoutLink(object sender, LayoutLinkEventArgs e);
        void OnCurrentLinkChanged(CommandLinkEventArgs e);
        bool HideNonRecentLinks { get; set; }
    }

    internal interface ICalviNixBar : IC1StyledControl
    {
        bool BarLikeMenu { get; }
        bool Horizontal { get; }
        bool BarIsParked { get; }
        int DefaultItemSize { get; }
        StringFormat TextFormat { get; }
        StringFormat ShortcutFormat { get; }
        int PaddingH { get; }
        int PaddingV { get; }
        CommandBarRenderer Renderer { get; }
    }

    internal interface ILayoutable
    {
        List<Control> Band1Controls { get; }
        bool MovingToProperDock { get; set; }
        bool AutoSize { get; set; }
        int BandWidth { get; set; }
        Rectangle ClientRectangle { get; }
        Size ClientSize { get; set; }
        Control.ControlCollection Controls { get; }
        bool DesignMode { get; }
        DockStyle Dock { get; set; }
        DockingStyle DockingStyle { get; }
        bool Initializing { get; }
        bool IsDockingTabDock { get; }
        Control MovedControl { get; set; }
        Point MovedControlLocation { get; set; }
        bool Resizing { get; }
        Size Size { get; set; }
        Form FindForm();
        void UpdateZOrder();
    }

    internal interface IDocking
    {
        bool Docking { get; }
        CalviNixDock MasterDock { get; }
    }

    internal interface IC1StyledControl
    {
        Control Control { get; }
        Font Font { get; }
        Color ForeColor { get; }
        Color BackColor { get; }
        Color ForeHiColor { get; }
        Color BackHiColor { get; }
        VisualStyleDescriptor StyleDescriptor { get; }
        void StyleDescriptorChanged();
        void RecreateStyleDescriptor();
    }

    internal interface IScalableControl
    {
        float ScaleFactor { get; set; }
    }

    internal interface IControlsChanged
    {
        void ControlsChanged();
    }

    internal interface IBandItem
    {
        void LocationChanging();
        void LocationChanged();
        void SetLocation(Point location);
    }

    internal interface ICommandThemeProxy
    {
        bool HasValue(string path);
        bool IsTreeEmpty(string path);
        Font GetFont(string path);
        Font GetMergedFont(string path, Font defaultFont);
        Font GetFont(string path, Font defaultValue);
        Color GetColor(string path);
        Color GetColor(string path, Color defaultValue);
        int GetInt(string path);
        int GetInt(string path, int defaultValue);
        T GetEnum<T>(string path, T defaultValue);
        ThemeBrushBase CreateThemeBrush(string path);
        bool GetBool(string path, bool defaultValue);
        Padding GetThickness(string path, Padding defaultValue);
        Image GetImage(string path);
    }
}

namespace C1.Win.Command.Docking.Drawing
{
    internal interface IFontOwner
    {
        Font Font { get; }
    }

    internal interface ITabScrollButtons
    {
        bool PrevEnabled { get; }
        bool NextEnabled { get; }
    }

    internal interface IDockingTab
    {
        bool Enabled { get; }
        bool HasBackgroundImage { get; }
        bool RightToLeft { get; }
        ITabScrollButtons ScrollButtons { get; }
        IDockingTabStyle Style { get; }
        IDockingTabPage HotPage { get; }
        bool ElementPressed { get; }
        TabAlignment Alignment { get; }
        BorderStyle BorderStyle { get; }
        TabTextDirectionEnum TextDirection { get; }
    }

    internal interface IDockingTabPage
    {
        bool Enabled { get; }
        bool Selected { get; }
        bool HotTab { get; }
        bool PressedTab { get; }
        Rectangle PinRect { get; }
        Rectangle CaptionRect { get; }
        Rectangle CaptionTextRect { get; }
        Rectangle TabRect { get; }
        string CaptionText { get; }
    }

    internal interface IDockingTabRenderer
    {
        IDockingTabPageRenderer PageRenderer { get; }
        int GetEndIndent(C1DockingTab owner);
        int GetStartIndent(C1DockingTab owner);
        Point GetTabMargin(int tabHeight);
        Rectangle InflateBorder(C1DockingTab owner, Rectangle r);
        void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame);
        void DrawCloseButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected = true);
        void DrawListButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle listRect, bool hotList);
        void DrawScrollButtons(C1DockingTab owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext, bool rtl);
        void DrawUnpinnedPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx, bool vert);
        void DrawTabPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage);
        void DrawTabSlide(C1DockingTab owner, Graphics g, Rectangle r, DockStyle dock);
        void DrawFocusRectangle(Graphics g, Rectangle r);
        void DrawTabAreaBorder(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area);
        void DrawTabArea(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area);
    }

    internal interface IDockingTabPageRenderer
    {
        bool DrawPageBackground(C1DockingTabPage page, Graphics g, Rectangle r);
        void DrawTabCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active);
        void DrawPinButton(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool pinPressed, bool pinOver, bool pinOn, bool active);
        void DrawCloseButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool closePressed, bool closeOver, bool active);
        void DrawListButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool listPressed, bool listOver, bool active);
    }
}

namespace C1.Win.Command.Docking.Style
{
    public enum CaptionState { Active, Inactive, Disabled }

    public interface IBoxStyle
    {
        Color ForeColor { get; }
        Color BorderColor { get; }
        Brush GetBackgroundBrush(Rectangle rect);
    }

    public interface IButtonStyles
    {
        IBoxStyle this[State state] { get; }
    }

    public interface ICaptionStyle : IBoxStyle
    {
        Font Font { get; }
        Image TrailImage { get; }
        IButtonStyles Button { get; }
    }

    public interface IBorderColors
    {
        Color this[CaptionState state] { get; }
    }
}

namespace C1.Win.SuperTooltip
{
    internal interface ISupportSuperTooltip
    {
        C1SuperTooltipBase SuperTooltip { get; }
    }
}

namespace C1.Util.Win
{
    /// <summary>Part states of the visual-styles TOOLBAR class.</summary>
    internal enum TOOLBAR { TS_NORMAL = 1, TS_HOT = 2, TS_PRESSED = 3, TS_DISABLED = 4, TS_CHECKED = 5, TS_HOTCHECKED = 6 }
}

