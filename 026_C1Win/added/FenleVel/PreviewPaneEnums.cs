using System;

namespace C1.Win.FenleVel
{
    // The preview pane's enumerations, in no part: written from the members the pane, the preview control,
    // its toolbars and the tools integrator name.

    /// <summary>How the pane chooses its zoom factor.</summary>
    public enum ZoomModeEnum
    {
        /// <summary>The zoom factor set by the user is kept.</summary>
        Custom,
        /// <summary>Pages are shown at their actual size (zoom factor 1).</summary>
        ActualSize,
        /// <summary>The page width fills the pane's width.</summary>
        PageWidth,
        /// <summary>The width of the page's content (without margins) fills the pane's width.</summary>
        TextWidth,
        /// <summary>The whole page (or the row of pages shown) fits in the pane.</summary>
        WholePage,
    }

    /// <summary>How pages are arranged in the pane.</summary>
    public enum PageLayoutEnum
    {
        /// <summary>The layout set by Rows, Cols and Continuous.</summary>
        Normal,
        /// <summary>One page at a time.</summary>
        Single,
        /// <summary>Two facing pages (the first page on the right).</summary>
        Facing,
        /// <summary>A layout the user changed by rows or columns.</summary>
        Custom,
    }

    /// <summary>What a left mouse button press does in the pane.</summary>
    public enum MouseModeEnum
    {
        /// <summary>Nothing.</summary>
        None,
        /// <summary>Drags (pans) the view.</summary>
        Hand,
        /// <summary>Selects text.</summary>
        Select,
        /// <summary>Zooms in (a click) or to a rectangle (a drag).</summary>
        Zoom,
        /// <summary>Zooms out.</summary>
        ZoomOut,
    }

    /// <summary>The mouse operation in progress in the pane.</summary>
    internal enum MouseOpEnum
    {
        None,
        Drag,
        Pan,
        Select,
        ZoomIn,
        ZoomOut,
        MarginResize,
    }

    /// <summary>The operation the cursor shows over the pane (margins and their hiding).</summary>
    internal enum CursorOpEnum
    {
        None,
        ResizeMargins,
        ResizeMarginLeft,
        ResizeMarginRight,
        ResizeMarginTop,
        ResizeMarginBottom,
        ResizeMarginVert,
        HideShowMargins,
        HideMarginsHorz,
        HideMarginsVert,
        HideMarginsAll,
        ShowMarginsHorz,
        ShowMarginsVert,
        ShowMarginsAll,
    }

    /// <summary>Which page margins may be hidden (or are hidden) in the pane.</summary>
    [Flags]
    public enum HideMarginsFlags
    {
        /// <summary>No margins.</summary>
        None = 0,
        /// <summary>The left and right margins.</summary>
        Horizontal = 1,
        /// <summary>The top and bottom margins.</summary>
        Vertical = 2,
        /// <summary>All margins.</summary>
        All = Horizontal | Vertical,
    }

    /// <summary>Which rulers the pane shows.</summary>
    [Flags]
    public enum ShowRulersFlags
    {
        /// <summary>No rulers.</summary>
        None = 0,
        /// <summary>The horizontal ruler.</summary>
        Horizontal = 1,
        /// <summary>The vertical ruler.</summary>
        Vertical = 2,
        /// <summary>Both rulers.</summary>
        All = Horizontal | Vertical,
    }

    /// <summary>A page margin (on the rulers or the page).</summary>
    public enum MarginIndexEnum
    {
        /// <summary>No margin.</summary>
        None,
        /// <summary>The left margin.</summary>
        Left,
        /// <summary>The top margin.</summary>
        Top,
        /// <summary>The right margin.</summary>
        Right,
        /// <summary>The bottom margin.</summary>
        Bottom,
        /// <summary>A vertical (column) margin.</summary>
        Vertical,
    }

    /// <summary>The units the rulers are marked in.</summary>
    public enum RulerUnits
    {
        /// <summary>The units of the current culture's measurement system.</summary>
        Default,
        /// <summary>Centimetres.</summary>
        Metric,
        /// <summary>Inches.</summary>
        Imperial,
    }

    /// <summary>The image set of the preview's toolbars and menus.</summary>
    public enum ImageSetEnum
    {
        /// <summary>Flat images.</summary>
        Flat,
    }

    /// <summary>How the preview offers text search.</summary>
    public enum TextSearchUIStyle
    {
        /// <summary>In the search panel.</summary>
        Panel,
        /// <summary>In the search toolbar.</summary>
        ToolBar,
    }

    /// <summary>How the preview may use the printers of the system.</summary>
    public enum PrinterAccessEnum
    {
        /// <summary>No printer is used.</summary>
        None,
        /// <summary>Printers are used as usual.</summary>
        Default,
        /// <summary>Only the default printer's settings are read.</summary>
        Restricted,
    }

    /// <summary>The direction of a pan, as compass points.</summary>
    [Flags]
    internal enum WorldDirectionFlags
    {
        None = 0,
        North = 1,
        East = 2,
        South = 4,
        West = 8,
        NorthEast = North | East,
        SouthEast = South | East,
        SouthWest = South | West,
        NorthWest = North | West,
    }

    /// <summary>
    /// The changes of the pane's view that go into its view history. Zoom covers the zoom changes and DocumentAction
    /// the document changes, which are kept as visited documents rather than view-history items.
    /// </summary>
    [Flags]
    public enum HistorySavedActionsEnum
    {
        /// <summary>Nothing is saved.</summary>
        None = 0,
        /// <summary>Scrolling.</summary>
        Scroll = 0x1,
        /// <summary>A change of the start page.</summary>
        StartPageChange = 0x2,
        /// <summary>A change of the zoom factor.</summary>
        ZoomFactor = 0x4,
        /// <summary>A change of the zoom mode.</summary>
        ZoomMode = 0x8,
        /// <summary>Any zoom change.</summary>
        Zoom = ZoomFactor | ZoomMode,
        /// <summary>A change of the number of page rows.</summary>
        Rows = 0x10,
        /// <summary>A change of the number of page columns.</summary>
        Cols = 0x20,
        /// <summary>Switching continuous view.</summary>
        Continuous = 0x40,
        /// <summary>A change of the page layout.</summary>
        PageLayout = 0x80,
        /// <summary>Hiding or showing margins.</summary>
        HideMarginsState = 0x100,
        /// <summary>Showing or hiding rulers.</summary>
        ShowRulers = 0x200,
        /// <summary>Showing or hiding the printable area.</summary>
        ShowPrintableArea = 0x400,
        /// <summary>Switching the printing layout.</summary>
        PrintingLayout = 0x800,
        /// <summary>A change of the printer.</summary>
        PrinterSettings = 0x1000,
        /// <summary>A jump along a hyperlink.</summary>
        HyperlinkJump = 0x2000,
        /// <summary>A text search.</summary>
        TextSearch = 0x4000,
        /// <summary>Opening a document.</summary>
        DocumentOpen = 0x10000,
        /// <summary>Changing the document's margins.</summary>
        DocumentChangeMargins = 0x20000,
        /// <summary>Changing the document's page settings.</summary>
        DocumentChangePageSettings = 0x40000,
        /// <summary>Reflowing the document.</summary>
        DocumentReflow = 0x80000,
        /// <summary>Any document change.</summary>
        DocumentAction = DocumentOpen | DocumentChangeMargins | DocumentChangePageSettings | DocumentReflow,
    }

    /// <summary>
    /// The preview actions as flags (one bit per <see cref="FenleVelActionEnum"/> value, see
    /// FenleVelAction.ActionFlags), with the groups of the preview's toolbars.
    /// </summary>
    [Flags]
    public enum FenleVelActionFlags : long
    {
        /// <summary>No action.</summary>
        None = 0,
        FileOpen = 1L << ((int)FenleVelActionEnum.FileOpen - 1),
        FileSave = 1L << ((int)FenleVelActionEnum.FileSave - 1),
        PageSetup = 1L << ((int)FenleVelActionEnum.PageSetup - 1),
        Print = 1L << ((int)FenleVelActionEnum.Print - 1),
        Reflow = 1L << ((int)FenleVelActionEnum.Reflow - 1),
        Stop = 1L << ((int)FenleVelActionEnum.Stop - 1),
        Exit = 1L << ((int)FenleVelActionEnum.Exit - 1),
        PageSingle = 1L << ((int)FenleVelActionEnum.PageSingle - 1),
        PageContinuous = 1L << ((int)FenleVelActionEnum.PageContinuous - 1),
        PageFacing = 1L << ((int)FenleVelActionEnum.PageFacing - 1),
        PageFacingContinuous = 1L << ((int)FenleVelActionEnum.PageFacingContinuous - 1),
        GoFirst = 1L << ((int)FenleVelActionEnum.GoFirst - 1),
        GoPrev = 1L << ((int)FenleVelActionEnum.GoPrev - 1),
        GoNext = 1L << ((int)FenleVelActionEnum.GoNext - 1),
        GoLast = 1L << ((int)FenleVelActionEnum.GoLast - 1),
        GoPageLabel = 1L << ((int)FenleVelActionEnum.GoPageLabel - 1),
        GoPageNumber = 1L << ((int)FenleVelActionEnum.GoPageNumber - 1),
        GoPageCount = 1L << ((int)FenleVelActionEnum.GoPageCount - 1),
        HistoryPrev = 1L << ((int)FenleVelActionEnum.HistoryPrev - 1),
        HistoryNext = 1L << ((int)FenleVelActionEnum.HistoryNext - 1),
        HandTool = 1L << ((int)FenleVelActionEnum.HandTool - 1),
        ZoomInTool = 1L << ((int)FenleVelActionEnum.ZoomInTool - 1),
        ZoomOutTool = 1L << ((int)FenleVelActionEnum.ZoomOutTool - 1),
        SelectTextTool = 1L << ((int)FenleVelActionEnum.SelectTextTool - 1),
        ZoomOut = 1L << ((int)FenleVelActionEnum.ZoomOut - 1),
        ZoomIn = 1L << ((int)FenleVelActionEnum.ZoomIn - 1),
        ZoomFactor = 1L << ((int)FenleVelActionEnum.ZoomFactor - 1),
        Find = 1L << ((int)FenleVelActionEnum.Find - 1),
        SearchLabel = 1L << ((int)FenleVelActionEnum.SearchLabel - 1),
        SearchText = 1L << ((int)FenleVelActionEnum.SearchText - 1),
        SearchNext = 1L << ((int)FenleVelActionEnum.SearchNext - 1),
        SearchPrevious = 1L << ((int)FenleVelActionEnum.SearchPrevious - 1),
        MatchCase = 1L << ((int)FenleVelActionEnum.MatchCase - 1),
        MatchWholeWord = 1L << ((int)FenleVelActionEnum.MatchWholeWord - 1),
        CloseSearch = 1L << ((int)FenleVelActionEnum.CloseSearch - 1),

        /// <summary>The file toolbar.</summary>
        File = FileOpen | FileSave | PageSetup | Print | Reflow | Stop | Exit,
        /// <summary>The page view toolbar.</summary>
        PageView = PageSingle | PageContinuous | PageFacing | PageFacingContinuous,
        /// <summary>The page number box with its labels.</summary>
        GoPage = GoPageLabel | GoPageNumber | GoPageCount,
        /// <summary>The navigation toolbar.</summary>
        Navigation = GoFirst | GoPrev | GoNext | GoLast | GoPage | HistoryPrev | HistoryNext,
        /// <summary>The zoom toolbar.</summary>
        Zoom = ZoomInTool | ZoomOutTool | ZoomOut | ZoomIn | ZoomFactor,
        /// <summary>The text toolbar.</summary>
        Text = HandTool | SelectTextTool | Find,
        /// <summary>The search toolbar.</summary>
        Search = SearchLabel | SearchText | SearchNext | SearchPrevious | MatchCase | MatchWholeWord | CloseSearch,
        /// <summary>All actions.</summary>
        All = File | PageView | Navigation | Zoom | Text | Search,
    }
}
