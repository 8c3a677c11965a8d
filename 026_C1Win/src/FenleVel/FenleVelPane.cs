/*
 * Implements the preview pane control for a FenleVel document. It is a Panel that owns its scroll
 * bars, rulers, tooltip and context menu, plus a large set of fields for view, zoom, mouse-mode,
 * printing and history state. Construction runs license validation when the caller's public key
 * differs from this assembly's, then Init, which runs InitializeComponent, _init and a layout pass
 * with the _inPageLayout counter raised. ISupportInitialize raises the layout and history counters
 * during designer initialization; EndInit lowers them, records an attached document and hands the
 * pane to the tools integrator. Static factories create C1MultiDocument and C1PrintDocument
 * instances, optionally choosing a document subclass from the root element of an XML stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.IO;
using C1.FenleVel;
using C1.Win.C1Themes;
using Util = C1.Win.FenleVel.Util;

namespace C1.Win.FenleVel
{
    /// <summary>
	/// Represents the barebones control showing the preview of the associated
	///  document. To add functionality, other FenleVel components can be connected
	///  to this control.
	/// </summary>
	[ C1Description("FenleVelPane", "Represents the barebones control showing the preview of the associated document. To add functionality, other FenleVel components can be connected to this control.") ]
    [ System.Drawing.ToolboxBitmap(typeof(FenleVel.FenleVelPane), "FenleVelPane.png") ]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods")]
    [LicenseProvider(typeof(C1.Util.Licensing.CustomLicenseProvider))]
    [Designer(typeof(C1.Win.FenleVel.Design.FenleVelPaneDesigner))]
    public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, C1.FenleVel.ICollectionOwner, C1.Win.FenleVel.Design.IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        /// <summary>
        /// Starts as DocumentHandlerEmpty.Empty rather than null, so Dispose calls
        /// _docHandler.Dispose() without a null check.
        /// </summary>
        private DocumentHandlerBase _docHandler = DocumentHandlerEmpty.Empty;

        int _unnamedDocumentNo = 1;

        /// <summary>
        /// Created by the field initializers; _init parents the scroll bars to the pane and docks
        /// the rulers top and left.
        /// </summary>
        HScrollBar _hscrollbar = new HScrollBar();
        VScrollBar _vscrollbar = new VScrollBar();
        HRuler _horzRuler = new HRuler();
        VRuler _vertRuler = new VRuler();

        /// <summary>
        /// Page descriptors arranged as a two-dimensional grid; starts as an empty 0×0 array rather
        /// than null.
        /// </summary>
        PageDesc[,] _pageDescs = new PageDesc[0, 0];
        Point _pagesOffset = Point.Empty;

        PointF _scrollPosition = PointF.Empty;
        Size _maxSize = Size.Empty;

        IContainer components;

        HistoryOptions _historyOptions;

        /// <summary>
        /// Maps each context-menu command id to its item. _initContextMenu fills it once;
        /// UpdateContextMenuImages and the Opening handler read it and expect it to be filled
        /// already.
        /// </summary>
        Dictionary<CtxtMenuItemIds, ToolStripItem> _contextMenuItems;

        /// <summary>
        /// Gets or sets ContextMenuStrip associated with the preview pane.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            // In design mode, the strip created by _initContextMenu is reported as null, while any
            // other strip assigned to the control is returned as is. At run time the base value is
            // always returned.
            get
            {
                return (!IsDesignMode || (object)base.ContextMenuStrip != (object)_contextMenuStrip) ? base.ContextMenuStrip : null;
            }                           
            set 
            {
                base.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Creates every context-menu item once, tagging each with its ContextMenuTags value and
        /// keying it by CtxtMenuItemIds; the Opening handler later decides which of them appear.
        /// Each image fetched here goes into _imagesToDispose so that Dispose releases it.
        /// </summary>
        void _initContextMenu()
        {
            // The flat set is the initial one; UpdateContextMenuImages can swap in images from
            // another set later.
            ImageSetEnum imageSet = ImageSetEnum.Flat;
            _contextMenuItems = new Dictionary<CtxtMenuItemIds, ToolStripItem>();
            ToolStripItem menuItem;

            // The tool items' handlers only switch MouseMode; when the menu opens, the item
            // matching the active mode is shown checked.
            Image img = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.SelectTextTool);
            _imagesToDispose.Add(img);
            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.SelectTool, 
                img, delegate(object o, EventArgs ea) { MouseMode = MouseModeEnum.Select; }) { Tag = ContextMenuTags.SelectTool };
            _contextMenuItems.Add(CtxtMenuItemIds.SelectTool, menuItem);

            _imagesToDispose.Add(img = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.HandTool));
            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.HandTool,
                img, delegate(object o, EventArgs ea) { MouseMode = MouseModeEnum.Hand; }) { Tag = ContextMenuTags.HandTool };
            _contextMenuItems.Add(CtxtMenuItemIds.HandTool, menuItem);

            _imagesToDispose.Add(img = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.ZoomInTool));
            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.ZoomTool,
                img, delegate(object o, EventArgs ea) { MouseMode = MouseModeEnum.Zoom; }) { Tag = ContextMenuTags.ZoomTool };
            _contextMenuItems.Add(CtxtMenuItemIds.ZoomTool, menuItem);

            // Copy, Select All, Deselect All, Zoom In and Zoom Out get no image, so
            // UpdateContextMenuImages does not touch them.
            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.Copy, 
                null, delegate(object o, EventArgs ea) { CopySelectionToClipboard(); }) { Tag = ContextMenuTags.Copy };
            _contextMenuItems.Add(CtxtMenuItemIds.Copy, menuItem);

            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.SelectAll, 
                null, delegate(object o, EventArgs ea) { SelectAll(); }) { Tag = ContextMenuTags.SelectAll };
            _contextMenuItems.Add(CtxtMenuItemIds.SelectAll, menuItem);

            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.DeselectAll, 
                null, delegate(object o, EventArgs ea) { SelectionClear(); }) { Tag = ContextMenuTags.DeselectAll };
            _contextMenuItems.Add(CtxtMenuItemIds.DeselectAll, menuItem);

            _imagesToDispose.Add(img = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.Print));
            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.Print,
                img, delegate(object o, EventArgs ea) { Print(); }) { Tag = ContextMenuTags.Print };
            _contextMenuItems.Add(CtxtMenuItemIds.Print, menuItem);

            _imagesToDispose.Add(img = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.Find));
            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.Find,
                img, delegate(object o, EventArgs ea) { doFind(); }) { Tag = ContextMenuTags.Find };
            _contextMenuItems.Add(CtxtMenuItemIds.Find, menuItem);

            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.ZoomIn,
                null, delegate(object o, EventArgs ea) { doZoom(true); }) { Tag = ContextMenuTags.ZoomIn };
            _contextMenuItems.Add(CtxtMenuItemIds.ZoomIn, menuItem);

            menuItem = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.ZoomOut,
                null, delegate(object o, EventArgs ea) { doZoom(false); }) { Tag = ContextMenuTags.ZoomOut };
            _contextMenuItems.Add(CtxtMenuItemIds.ZoomOut, menuItem);

            // The strip starts with no items; _contextMenuStrip_Opening fills it each time it
            // opens. Assigning it through the ContextMenuStrip property makes the control show it
            // on right-click.
            _contextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip = _contextMenuStrip;
            _contextMenuStrip.Opening += new CancelEventHandler(_contextMenuStrip_Opening);
        }

        /// <summary>
        /// Replaces the images of the five items that carry one with images from the given set. The
        /// previous images stay in _imagesToDispose alongside the new ones, and all of them are
        /// released in Dispose.
        /// </summary>
        internal void UpdateContextMenuImages(ImageSetEnum imageSet)
        {
            ToolStripItem menuItem;

            menuItem = _contextMenuItems[CtxtMenuItemIds.SelectTool];
            _imagesToDispose.Add(menuItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.SelectTextTool));

            menuItem = _contextMenuItems[CtxtMenuItemIds.HandTool];
            _imagesToDispose.Add(menuItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.HandTool));

            menuItem = _contextMenuItems[CtxtMenuItemIds.ZoomTool];
            _imagesToDispose.Add(menuItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.ZoomInTool));

            menuItem = _contextMenuItems[CtxtMenuItemIds.Print];
            _imagesToDispose.Add(menuItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.Print));

            menuItem = _contextMenuItems[CtxtMenuItemIds.Find];
            _imagesToDispose.Add(menuItem.Image = FenleVelAction.GetImage(imageSet, FenleVelActionEnum.Find));
        }

        /// <summary>
        /// Opens the text search UI chosen by the tools integrator. With the ToolBar style it shows
        /// the search toolbar; otherwise it makes the search panel visible and focuses its text
        /// box. Nothing happens when no integrator is attached, or when the panel style is chosen
        /// but no panel exists.
        /// </summary>
        void doFind()
        {
            FenleVelToolsIntegrator toolsIntegrator = ToolsIntegrator;
            if (toolsIntegrator == null)
                return;

            if (toolsIntegrator.TextSearchUIStyle == TextSearchUIStyle.ToolBar)
            {
                toolsIntegrator.ShowSearchToolbar();
            }
            else
            {
                FenleVelTextSearchPanel searchPanel = toolsIntegrator.PreviewTextSearchPanel;
                if (searchPanel != null)
                {
                    searchPanel.DesiredVisible = true;
                    searchPanel.SearchTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Zooms around the spot where the context menu was opened. The strip's screen position is
        /// converted to client coordinates and passed to _zoomToRect as a zero-size rectangle, with
        /// zoomIn choosing the direction.
        /// </summary>
        void doZoom(bool zoomIn)
        {
            Point ctxtMenuLocation = new Point(_contextMenuStrip.Left, _contextMenuStrip.Top);
            Rectangle rect = new Rectangle(this.PointToClient(ctxtMenuLocation), Size.Empty);
            _zoomToRect(rect, zoomIn);
        }

        /// <summary>
        /// Rebuilds the visible menu from the cached items each time it opens. The entries then
        /// reflect the current mouse mode, selection, document, zoom limits and the actions the
        /// tools integrator allows.
        /// </summary>
        private void _contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Clearing first lets the same cached items be added again below without duplicates.
            _contextMenuStrip.Items.Clear();

            // While a mouse operation is in progress the handler stops here, leaving the strip
            // with no items.
            if (_mouseOpInProgress != MouseOpEnum.None)
                return;

            // Resets every cached item to enabled and unchecked so state from the previous opening
            // does not carry over. The switch below then checks the item matching MouseMode when
            // it is Hand, Select or Zoom.
            foreach (ToolStripItem menuItem in _contextMenuItems.Values)
            {
                menuItem.Enabled = true;
                if (menuItem is ToolStripMenuItem)
                    ((ToolStripMenuItem)menuItem).Checked = false;
            }
            switch (MouseMode)
            {
            case MouseModeEnum.Hand:
                ((ToolStripMenuItem)_contextMenuItems[CtxtMenuItemIds.HandTool]).Checked = true;
                break;
            case MouseModeEnum.Select:
                ((ToolStripMenuItem)_contextMenuItems[CtxtMenuItemIds.SelectTool]).Checked = true;
                break;
            case MouseModeEnum.Zoom:
                ((ToolStripMenuItem)_contextMenuItems[CtxtMenuItemIds.ZoomTool]).Checked = true;
                break;
            }
            // Copy and Deselect All need a selection, Select All and Print need a document, and
            // Find needs the integrator's search panel. Each zoom command is enabled only while
            // ZoomFactor is strictly inside its limit, so a ZoomFactor equal to MaxZoomFactor
            // disables Zoom In.
            _contextMenuItems[CtxtMenuItemIds.Copy].Enabled = HasSelection;
            _contextMenuItems[CtxtMenuItemIds.SelectAll].Enabled = Document != null;
            _contextMenuItems[CtxtMenuItemIds.DeselectAll].Enabled = HasSelection;
            _contextMenuItems[CtxtMenuItemIds.Find].Enabled = ToolsIntegrator != null && ToolsIntegrator.PreviewTextSearchPanel != null;
            _contextMenuItems[CtxtMenuItemIds.Print].Enabled = Document != null;
            _contextMenuItems[CtxtMenuItemIds.ZoomIn].Enabled = ZoomFactor < MaxZoomFactor;
            _contextMenuItems[CtxtMenuItemIds.ZoomOut].Enabled = ZoomFactor > MinZoomFactor;

            // Without a tools integrator every action is allowed; otherwise only the flags in
            // AvailablePreviewActions are shown.
            FenleVelActionFlags actions = ToolsIntegrator == null ? FenleVelActionFlags.All : ToolsIntegrator.AvailablePreviewActions;

            switch (_ctxtMenuContext)
            {
            // Builds up to four groups: tools, selection commands, zoom steps, then Find and
            // Print. The first separator is added only if a tool item was added, and the selection
            // group always ends with one. The zoom separator is added only if count, taken before
            // that group, grew. For example, if only Print is allowed, the menu ends up holding
            // just the Print item.
            case CtxtMenuContext.Default:
                if ((actions & FenleVelActionFlags.HandTool) != 0)
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.HandTool]);
                if ((actions & FenleVelActionFlags.SelectTextTool) != 0)
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.SelectTool]);
                if ((actions & FenleVelActionFlags.ZoomInTool) != 0)
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomTool]);
                if (_contextMenuStrip.Items.Count > 0)
                    _contextMenuStrip.Items.Add(new ToolStripSeparator());

                if ((actions & FenleVelActionFlags.SelectTextTool) != 0)
                {
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Copy]);
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.SelectAll]);
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.DeselectAll]);
                    _contextMenuStrip.Items.Add(new ToolStripSeparator());
                }

                int count = _contextMenuStrip.Items.Count;
                if ((actions & FenleVelActionFlags.ZoomIn) != 0)
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomIn]);
                if ((actions & FenleVelActionFlags.ZoomOut) != 0)
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomOut]);
                if (_contextMenuStrip.Items.Count > count)
                    _contextMenuStrip.Items.Add(new ToolStripSeparator());

                if ((actions & FenleVelActionFlags.Find) != 0)
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Find]);

                if ((actions & FenleVelActionFlags.Print) != 0)
                    _contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Print]);
                break;
            // The ruler and margin contexts add no items, so the menu is cancelled for them below.
            case CtxtMenuContext.RulerHorz:
                break;
            case CtxtMenuContext.RulerVert:
                break;
            case CtxtMenuContext.MarginHorz:
                break;
            case CtxtMenuContext.MarginVert:
                break;
            case CtxtMenuContext.MarginAll:
                break;
            default:
                break;
            }

            // Cancelling when nothing was added keeps an empty menu from opening.
            e.Cancel = _contextMenuStrip.Items.Count == 0;
        }

        /// <summary>
        /// Each def_ constant is the initial value of its matching field.
        /// </summary>
        internal const bool def_continuous = true;
        bool _continuous = def_continuous;

        internal const bool def_restrictScrollToPage = false;
        bool _restrictScrollToPage = def_restrictScrollToPage;

        internal const PageLayoutEnum def_pageLayout = PageLayoutEnum.Normal;
        PageLayoutEnum _pageLayout = def_pageLayout;

        internal const ZoomModeEnum def_zoomMode = ZoomModeEnum.WholePage;
        ZoomModeEnum _zoomMode = def_zoomMode;

        /// <summary>
        /// Zoom defaults: a factor of 1.0, with limits of 0.05 and 10.0 held in fields of their
        /// own.
        /// </summary>
        private const double def_zoomFactor = 1.0;
        internal const double def_minZoomFactor = 0.05;
        internal const double def_maxZoomFactor = 10.0;

        double _zoomFactor = def_zoomFactor;
        double _minZoomFactor = def_minZoomFactor;
        double _maxZoomFactor = def_maxZoomFactor;

        internal const bool def_trackMousePosition = false;

        private bool _trackMousePosition;
        
        /// <summary>
        /// The page grid starts as one row by one column.
        /// </summary>
        internal const int def_rows = 1;
        internal const int def_cols = 1;
        private const int def_startPageIdx = 0;

        int _rows = def_rows;
        int _cols = def_cols;
        int _startPageIdx;

        internal const MouseModeEnum def_mouseMode = MouseModeEnum.Hand;
        MouseModeEnum _mouseMode = def_mouseMode;

        internal const HideMarginsFlags def_hideMargins = HideMarginsFlags.All;
        HideMarginsFlags _hideMargins = def_hideMargins;

        internal const HideMarginsFlags def_hideMarginsState = HideMarginsFlags.None;

        internal const ShowRulersFlags def_showRulers = ShowRulersFlags.All;
        ShowRulersFlags _showRulers = def_showRulers;
        RulerUnits _rulerUnits;

        internal const bool def_showPrintableArea = true;

        bool _showPrintableArea = def_showPrintableArea;
        Color _pagesFillColor = def_pagesFillColor;
        Size _pagesPadding = def_pagesPadding;
        Size _pagesPaddingSmall = def_pagesPaddingSmall;
        Size _sidesPadding   = def_sidesPadding;

        internal const bool def_showPageOutline = true;
        bool _showPageOutline = def_showPageOutline;

        internal const bool def_printingLayout = false;
        bool _printingLayout = def_printingLayout;
        bool _showPrintProgressDialog;

        bool _handleKeyboard = true;

        string _statusText = String.Empty;

        CompatibilityOptions _compatibilityOptions = new CompatibilityOptions();

        bool _doEvents = true;

        #region defaults
        internal const bool def_showPrintProgressDialog = false;
        internal const bool def_handleKeyboard = true;
        #endregion

        /// <summary>
        /// Mouse-operation state. _mouseOpInProgress other than None makes the context menu open
        /// with no items.
        /// </summary>
        Point _mouseOpStartPos = Point.Empty;
        Point _mouseOpCurrPos = Point.Empty;
        MouseOpEnum _mouseOpInProgress = MouseOpEnum.None;
        CursorOpEnum _possibleCursorOp = CursorOpEnum.None;
        bool _inCursorGet;
        PreviewToolTip _toolTip;
        Cursor _lastCursor = Cursors.Default;
        /// <summary>
        /// Configured in _init with a 100 ms interval, initially disabled, and ticking into
        /// _mouseTimer_Tick.
        /// </summary>
        Timer _mouseTimer = new Timer();
        int _scrollingToPageIdx;
        Point _lastTrackPos = Point.Empty;

        int         _scrollingToolTipWidth;
        bool        _mouseOpAltMode;
        bool        _mouseTimerBlock;
        WorldDirectionFlags  _panWorldDir;
        HideMarginsFlags  _hideMarginsState;
        Rectangle   _panMarkerRect = Rectangle.Empty;
        PreviewSelection _selection;
        Pen         _previewOutlinePen;
        Pen         _previewShadowPen;
        Pen         _pageOutlinePen;

        HistoryItemAddingEventHandler _historyItemAdding;

        HistorySavedActionsEnum _lastRejectedUserAction;
        HistorySavedActionsEnum _lastRejectedDocumentAction;
        string _lastRejectedHistoryItemCaption;

        C1.FenleVel.C1PrintOptions _printOptions = new C1.FenleVel.C1PrintOptions();

        Size _toolsArea = Size.Empty;
        Font _rulersFont;
        /// <summary>
        /// Semi-transparent black brush with an alpha of 44 out of 255.
        /// </summary>
        Brush _printerMarginsBrush = new SolidBrush(Color.FromArgb(44, Color.Black));
        Color _backColor = SystemColors.ControlDark;
        const int c_MinMouseOffset = 1;

        MarginResizer _marginResizer;
        PrinterSettings _printerSettings;
        bool _pagesFitPaper;

        /// <summary>
        /// The pane's own copy of the generic default format; _init centres it horizontally and
        /// vertically for ruler text.
        /// </summary>
        StringFormat _rulersFmt = (StringFormat.GenericDefault.Clone() as StringFormat);
        const int c_scrollx = 4; const int c_scrolly = 10;
        const double c_minZoomForRulers = 0.05;
        const int c_rulerMouseSensitivity = 6;
        const int c_mouseMarkerRadius = 12;
        SizeF _printerPageSize = SizeF.Empty;
        RectangleF _printableArea = RectangleF.Empty;
        Hashtable _printableAreas = new Hashtable();

        int[] _maxPreviewWidths;
        bool _allPagesSameSize;

        FenleVelFileActions _previewFileActions;
        FenleVelCursors _cursors = new FenleVelCursors();
        CtxtMenuContext _ctxtMenuContext;

        ExportOptions _exportOptions = new ExportOptions();

        C1HyperlinkInfo _hyperlinkInfoUnderMouse;
        C1HyperlinkInfo _hyperlinkInfoDown;
        Point _hyperlinkMouseDownPos;

        HyperlinkEventHandler _hyperlinkMouseLeave;
        HyperlinkEventHandler _hyperlinkMouseEnter;
        HyperlinkJumpEventHandler _hyperlinkJump;
        HyperlinkMouseEventHandler _hyperlinkMouseDown;
        HyperlinkMouseEventHandler _hyperlinkMouseUp;
        HyperlinkMouseEventHandler _hyperlinkMouseMove;
        HyperlinkEventHandler _userHyperlinkJump;

        VisitedDocument _currentVisitedDocument;
        /// <summary>
        /// Raised in BeginInit and lowered in EndInit.
        /// </summary>
        int _historyLockCount;

        bool _inOnSizeChanged;

        VisitedDocumentAddingEventHandler _visitedDocumentAdding;
        SaveVisitedDocumentEventHandler _saveVisitedDocument;
        LoadVisitedDocumentEventHandler _loadVisitedDocument;

        ViewHistoryItemCollection _viewHistory;
        VisitedDocumentCollection _visitedDocuments;

        ViewHistoryItem _currentHistoryEntry;

        /// <summary>
        /// A counter rather than a flag, because Init and BeginInit each raise it and lower it
        /// afterwards, so nested or overlapping raises balance out.
        /// </summary>
        int _inPageLayout;
        /// <summary>
        /// Images owned by the pane: every image fetched by _initContextMenu and
        /// UpdateContextMenuImages, all disposed in Dispose.
        /// </summary>
        List<Image> _imagesToDispose = new List<Image>();

        FenleVelTextSearchPanel _textSearchPanel;
        FenleVelToolsIntegrator _toolsIntegrator;

        object _nextDocument;

        Timer _timer;
        Util.RubberPainter _rubberPainter;
        ContextMenuStrip _contextMenuStrip;
        /// <summary>
        /// Set in _init: true only when the OS major version is below 6.
        /// </summary>
        bool _useReversibleDraw;
        bool _detachingDocument;
        bool _internalPagesChange;
        bool _inHyperlinkMouseUp;
        int _visibleRowIdx;
        int _visibleRowCount;

        bool _busy;
        internal bool _busySetting;

        KeyMapStack _keyMaps;
        PreviewPages _pages;
        float[] _zoomSteps;

        FormsUserActionEventHandler _formsUserAction;
        DocumentActionEventHandler _documentAction;

        #region other methods
        /// <summary>
        /// Initializes a new instance of the <see cref="FenleVelPane"/> class.
        /// </summary>
        public FenleVelPane()
        {
            // License validation runs only when the calling assembly's public key differs from
            // this assembly's; code signed with the same key constructs the pane without it.
            if (!SameSignature(Assembly.GetCallingAssembly().GetName().GetPublicKey(),
                Assembly.GetExecutingAssembly().GetName().GetPublicKey()))
            {
                C1.Util.Licensing.ProviderInfo.Validate(typeof(FenleVelPane), this);
            }
            Init();
        }

        /// <summary>
        /// Only for internal use.
        /// </summary>
        /// <param name="info"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public FenleVelPane(String info)
        {
            // Same rule as the parameterless constructor, but the calling assembly and the info
            // string are also passed to Validate.
            if (!SameSignature(Assembly.GetCallingAssembly().GetName().GetPublicKey(),
                Assembly.GetExecutingAssembly().GetName().GetPublicKey()))
            {
                C1.Util.Licensing.ProviderInfo.Validate(typeof(FenleVelPane), this, Assembly.GetCallingAssembly(), info);
            }
            Init();
        }

        /// <summary>
        /// Compares two public keys. Different lengths return false; otherwise the bytes are
        /// compared in blocks of eight, and the first mismatch returns false.
        /// </summary>
        private static bool SameSignature(Byte[] arr, Byte[] src)
        {
            if (arr.Length != src.Length)
            {
                return false;
            }
            for (int i = 0; i < arr.Length; i += 8)
            {
                if (arr[i + 0] != src[i + 0]
                    || arr[i + 1] != src[i + 1]
                    || arr[i + 2] != src[i + 2]
                    || arr[i + 3] != src[i + 3]
                    || arr[i + 4] != src[i + 4]
                    || arr[i + 5] != src[i + 5]
                    || arr[i + 6] != src[i + 6]
                    || arr[i + 7] != src[i + 7])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the whole construction with _inPageLayout raised. _updatePreviewLayout is called
        /// while the counter is still raised, and it drops back only at the end.
        /// </summary>
        private void Init()
        {
            _inPageLayout++;
            InitializeComponent();
            _init();
            _updatePreviewLayout();
            _inPageLayout--;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"></see> and its child controls and optionally releases the managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only when disposing is true, releases the document handler, the designer components,
            // the ruler font, whichever of the three pens exist, and every collected image.
            if (disposing)
            {
                _docHandler.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }

                // _init always creates _rulersFont, so no null check is made here.
                _rulersFont.Dispose();

                if (_previewOutlinePen != null)
                    _previewOutlinePen.Dispose();
                if (_previewShadowPen != null)
                    _previewShadowPen.Dispose();
                if (_pageOutlinePen != null)
                    _pageOutlinePen.Dispose();

                foreach (Image img in _imagesToDispose)
                {
                    img.Dispose();
                }
                _imagesToDispose.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both factories pass the module info obtained for the pane to the document constructor.
        /// </summary>
        internal static C1MultiDocument NewC1MultiDocument()
        {
            return new C1MultiDocument(C1.Util.Licensing.ProviderInfo.GetModuleInfoForPane(C1.FenleVelInfo.ModuleInfo));
        }

        internal static C1PrintDocument NewC1PrintDocument()
        {
            return new C1PrintDocument(C1.Util.Licensing.ProviderInfo.GetModuleInfoForPane(C1.FenleVelInfo.ModuleInfo));
        }

        /// <summary>
        /// Opens the file and lets the stream overload choose the document type. If opening or
        /// anything else throws, a plain new C1PrintDocument is returned instead. The using block
        /// closes the file after the document object is created.
        /// </summary>
        internal static C1PrintDocument NewC1PrintDocument(string fileName)
        {
            try
            {
                using (FileStream stream = new FileStream(fileName, FileMode.Open))
                {
                    return NewC1PrintDocument(stream);
                }
            }
            catch
            {
            }
            return NewC1PrintDocument();
        }

        /// <summary>
        /// Chooses the document class from the root element of an XML stream. The element name is
        /// decoded into a type name, and an instance of that type is returned when it qualifies.
        /// Every other outcome, including any exception, returns a plain C1PrintDocument. The
        /// stream is only inspected; nothing from it is loaded into the returned document.
        /// </summary>
        internal static C1PrintDocument NewC1PrintDocument(Stream stream)
        {
            try
            {
                // The position is saved so the finally block can seek back, leaving the stream
                // where the caller had it.
                long originalPos = stream.Position;
                System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
                string typeFullName = null;
                try
                {
                    // With no resolver, the reader fetches no external DTDs or entities while
                    // moving to the root element.
                    reader.XmlResolver = null;
                    reader.WhitespaceHandling = System.Xml.WhitespaceHandling.Significant;
                    reader.MoveToContent();
                    // MoveToContent skips the declaration, comments and whitespace; if the node it
                    // stops on is not an element, no type name can be read.
                    if (reader.NodeType != System.Xml.XmlNodeType.Element)
                    {
                        return NewC1PrintDocument();
                    }
                    typeFullName = Utils.DecodeTypeName(reader.Name);
                }
                catch
                {
                    return NewC1PrintDocument();
                }
                finally
                {
                    reader = null;
                    stream.Seek(originalPos, System.IO.SeekOrigin.Begin);
                }

                // Rejects unknown names and types that are not C1PrintDocument subclasses. It also
                // rejects the base class itself and SampleC1PrintDocument, which the plain factory
                // covers.
                Type t = Utils.FindType(typeFullName);
                if (t == null ||
                    t == typeof(C1PrintDocument) ||
                    t == typeof(Design.SampleC1PrintDocument) ||
                    !typeof(C1PrintDocument).IsAssignableFrom(t))
                {
                    return NewC1PrintDocument();
                }

                // An empty type array matches only a public parameterless constructor; without
                // one, the plain document is used.
                ConstructorInfo ci = t.GetConstructor(new Type[] {});
                if (ci == null)
                {
                    return NewC1PrintDocument();
                }

                return (C1PrintDocument)ci.Invoke(null);
            }
            catch
            {
            }
            return NewC1PrintDocument();
        }
        #endregion

#region ISupportInitialize implementation

        internal bool Initializing
        {
            get { return _initializing; }
        }

        bool _initializing;
        /// <summary>
        /// Designer initialization raises both counters and sets _initializing; EndInit lowers them
        /// again, so the two calls must be paired.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            _initializing = true;
            _inPageLayout++;
            _historyLockCount++;
        }

        /// <summary>
        /// Finishes designer initialization: refreshes the tooltip texts, lays out the preview
        /// while _inPageLayout is still raised, then lowers both counters. The document is recorded
        /// as opened only after _historyLockCount has come down, and the tools integrator then
        /// attaches and updates its state.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            _initializing = false;
            _toolTip.RefetchTexts();
            _updatePreviewLayout();
            _inPageLayout--;
            _historyLockCount--;
            if (Document != null)
            {
                AddVisitedDocument(HistorySavedActionsEnum.DocumentOpen);
            }
            FenleVelToolsIntegrator tools = ToolsIntegrator;
            if (tools != null)
            {
                tools.AttachTools(this);
                tools.StateUpdate();
                // The integrator's progress bar is left visible only in design mode.
                if (tools.PreviewProgressBar != null)
                    tools.PreviewProgressBar.Visible = this.DesignMode;
            }
        }
#endregion

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public FenleVelToolsIntegrator ToolsIntegrator { get { return _toolsIntegrator; } }

        /// <summary>
        /// Builds the pane's helpers in a fixed order: history options and pages, the history
        /// collections and selection, control styles, tooltip, scroll bars and rulers, fonts and
        /// pens, the mouse timer and zoom steps, print options and printer settings, file actions,
        /// cursor and key handlers. The context menu comes last.
        /// </summary>
        void _init()
        {
            _historyOptions = new HistoryOptions(this);
            _historyOptions.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_historyOptions_PropertyChanged);

            _initPages();

            _viewHistory = new ViewHistoryItemCollection(this);
            _visitedDocuments = new VisitedDocumentCollection(this);

            _selection = new PreviewSelection(this);

            // initialize buffered drawing
            SetStyle(ControlStyles.Selectable, true);
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together route all
            // painting, background included, through the paint handler into an off-screen buffer.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // scrolling does require this...
            AutoScroll = false;

            // tooltip
            _toolTip = new PreviewToolTip(this);
            _toolTip.GetToolTips += new PreviewToolTip.GetToolTipsEventHandler(_toolTip_GetToolTips);

            // create/init scroll bars
            _hscrollbar.Parent = this;
            _vscrollbar.Parent = this;

            // configure scroll bars
            _hscrollbar.TabStop =
                _vscrollbar.TabStop = false;
            _hscrollbar.Cursor =
                _vscrollbar.Cursor = Cursors.Default;

            // add event handler for scrolling
            _hscrollbar.Scroll += new ScrollEventHandler(_hscrollbar_Scroll);
            _vscrollbar.Scroll += new ScrollEventHandler(_vscrollbar_Scroll);

            // create controls for tools area
            _horzRuler.Size = _toolsArea;
            _horzRuler.Dock = DockStyle.Top;
            Controls.Add(_horzRuler);

            _vertRuler.Size = _toolsArea;
            _vertRuler.Dock = DockStyle.Left;
            Controls.Add(_vertRuler);

            // create formatting objects
            _rulersFmt.Alignment = StringAlignment.Center;
            _rulersFmt.LineAlignment = StringAlignment.Center;
            // SystemFonts.MenuFont returns a new Font, so it is disposed once its family name has
            // been copied into the 7-point ruler font.
            using (Font menuFont = SystemFonts.MenuFont)
            {
                _rulersFont = new Font(menuFont.FontFamily.Name, 7, FontStyle.Regular);
            }

            _refreshPens();

            // resize the tools area
            _resetToolsAreaSize();

            // This has issues on Vista: white gaps are filling the panel
            // when switching to other control at run-time.
            _useReversibleDraw = System.Environment.OSVersion.Version.Major < 6;
            // support panning using mouse
            _mouseTimer.Interval = 100;
            _mouseTimer.Enabled = false;
            _mouseTimer.Tick += new EventHandler(_mouseTimer_Tick);

            ResetZoomSteps();

            _printOptions.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_printOptions_PropertyChanged);
            // initialize printer settings
            _setPrinterSettings(null);

            // File actions are created with the Document and ExportOptions current at this point.
            _previewFileActions = new FenleVelFileActions(Document, ExportOptions);
            _previewFileActions.LongOperation += new LongOperationEventHandler(_longOperationHandler);

            _setCursor();
            _initKeyHandlers();
            // Last step: building the context menu also assigns the ContextMenuStrip property.
            _initContextMenu();
        }
    }
}
