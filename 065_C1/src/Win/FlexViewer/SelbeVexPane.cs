/*
 * Holds the core state of a WinForms document preview control: the attached document source, page
 * layout, search and selection, outlines, parameters, printing, appearance and thumbnails, each
 * with the default it starts from. The constructor checks the license when a differently signed
 * assembly calls it. It then creates the string sets, cursors and style, starts a timer, builds
 * the layout and sets up highlighting. Busy guards long operations: it cannot be raised while
 * already raised, and the cancel flag clears when the operation ends. Document setup waits until
 * designer initialization has ended and a window handle exists. The inherited Text and ImeMode
 * members are hidden and do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer.Localization;
using C1.Win.InputPanel;
using C1.Win.Themes.Shared;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents a control showing the preview of the associated document.
    /// </summary>
    [C1Description("SelbeVexPane", "Represents a control showing the preview of the associated document.")]
    [ToolboxBitmap(typeof(SelbeVexPane), "SelbeVexPane.png")]
    [Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
    [ToolboxItem(true)]
    public partial class SelbeVexPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, IC1ThemeControl
    {
        /// <summary>
        /// Key under which the control's Style is looked up in the host's StyleSet by the
        /// constructor.
        /// </summary>
        internal const string StyleName = "SelbeVexPane";

        internal const bool def_ShowExportOptions = true;
        internal const bool def_OpenExportedFile = false;

        private bool _initializing;
        /// <summary>
        /// _busy is the public Busy state, and _busySetting is true only while the Busy setter
        /// runs. _longOperationCanceled is raised by CancelLongOperation and cleared when Busy
        /// returns to false.
        /// </summary>
        private bool _busy, _busySetting, _longOperationCanceled;
        /// <summary>
        /// Starts as an empty string rather than null; the StatusText setter keeps it non-null.
        /// </summary>
        private string _statusText = string.Empty;
        private bool _showExportOptions = def_ShowExportOptions;
        private bool _openExportedFile = def_OpenExportedFile;
        private ParameterStrings _parameterStrings;
        private MiscStrings _miscStrings;
        private ZoomDialogStrings _zoomDialogStrings;
        private ZoomDialog _zoomDialog;
        private CustomCursors _customCursors;
        private Style _style;
        private Timer _timer;

        /// <summary>
        /// Held per instance, starting from def_PageRefreshRate, which is 10.
        /// </summary>
        private int _pageRefreshRate = def_PageRefreshRate;
        internal const int def_PageRefreshRate = 10;

        #region preview data
        private C1DocumentSource _docSource;
        private NavigationTarget _docTarget;
        private List<C1PageHolder> _pageHolders;
        /// <summary>
        /// Index of the next page to load into _pageHolders during document generation.
        /// </summary>
        private int _nextPageToLoad;
        private bool _docSourceAttached;
        private bool _generating;
        private bool _hasPages, _hasWidePages;
        private bool _hasOutlines;
        private bool _loadingPageSizeUpdated;
        private bool _asyncRendering = true;
        private bool _paginated = true;
        /// <summary>
        /// -1 means no page has been searched yet.
        /// </summary>
        private int _searchedOnPage = -1;
        private bool _paginatedSet;
        private bool _paramsPrepared;
        private bool _ssrsMode;
        #endregion

        #region UI data
        private bool _continuous = def_Continuous;
        private bool _inSetScrollOffset;
        private bool _inUpdateScrollBar;
        private bool _wideLayout = def_WideLayout;
        private bool _inSetZoomMode;
        /// <summary>
        /// Page grid dimensions, rows by columns, both starting at 1, so one page is shown at a
        /// time by default.
        /// </summary>
        private int _rows = def_PageRows;
        private int _cols = def_PageColumns;
        /// <summary>
        /// Overpan sizes start at 20 by 20 for both pages and links; spacing between pages is 12
        /// horizontally and 14 vertically.
        /// </summary>
        private Size _pageOverpan = def_PageOverpan;
        private Size _linkOverpan = def_LinkOverpan;
        private Size _pageSpacing = def_PageSpacing;
        private Padding _pageAreaPadding = def_PageAreaPadding;
        /// <summary>
        /// Size used for the placeholder shown while a page loads; width 816, height 360 by
        /// default.
        /// </summary>
        private Size _loadingPageSize = def_LoadingPageSize;
        #endregion

        #region search and selection data
        internal const bool def_LimitSearchToCurrentPage = false;

        /// <summary>
        /// Three separate highlight attributes: all find matches, the one active match, and the
        /// user's text selection.
        /// </summary>
        private C1HighlightAttrs _findMatchHighlight;
        private C1HighlightAttrs _activeFindMatchHighlight;
        private C1HighlightAttrs _selectionHighlight;
        /// <summary>
        /// The _scheduled fields keep the text and options of a search so it can run later with the
        /// same settings.
        /// </summary>
        private string _scheduledSearchText;
        private C1FindTextParams _lastSearchParams;
        private C1TextSearchManager _textSearchManager;
        private C1DocumentRange _selectedRange;
        private bool _limitSearchToCurrentPage;
        /// <summary>
        /// State of the last mouse press in the page area, used together with the select and link
        /// cursor flags below.
        /// </summary>
        private PressedPointInfo _pressedPpi;
        private bool _selectMouseMode;
        private bool _selectionStarted;
        private bool _linkCursorMode;
        private bool _statusTextShown;
        private bool _searchStarted;
        private bool _thenSearchPrev;
        private bool _scheduledMatchWholeWord;
        private bool _scheduledMatchCase;
        private bool _scheduledSearchUp;
        #endregion

        #region layout data
        /// <summary>
        /// Smallest width, in pixels, allowed for the page preview area.
        /// </summary>
        internal const int c_MinPreviewWidth = 260;

        /// <summary>
        /// Column indexes of the layout grid, read left to right: parameter panel, its splitter,
        /// outline panel, outline scroll bar, outline splitter, left ruler, page viewer and page
        /// scroll bar. The right side mirrors the left in reverse, with outline splitter, outline
        /// panel and outline scroll bar, then parameter splitter and parameter panel. Each side
        /// panel therefore has a column on both sides, and its alignment decides which one it uses.
        /// </summary>
        private const int c_LParamPanelColumn = 0;
        private const int c_LParamSplitterColumn = 1;
        private const int c_LOutlinePanelColumn = 2;
        private const int c_LOutlineVScrollColumn = 3;
        private const int c_LOutlineSplitterColumn = 4;
        private const int c_LeftRulerColumn = 5;
        private const int c_PageViewerColumn = 6;
        private const int c_PageVScrollColumn = 7;
        private const int c_ROutlineSplitterColumn = 8;
        private const int c_ROutlinePanelColumn = 9;
        private const int c_ROutlineVScrollColumn = 10;
        private const int c_RParamSplitterColumn = 11;
        private const int c_RParamPanelColumn = 12;

        /// <summary>
        /// Row indexes of the layout grid: top ruler, then page viewer, then horizontal page scroll
        /// bar.
        /// </summary>
        private const int c_TopRulerRow = 0;
        private const int c_PageViewerRow = 1;
        private const int c_PageHScrollRow = 2;

        internal const FlexViewerRotateView def_RotateView = FlexViewerRotateView.NoRotation;
        internal const FlexViewerContentAlignment def_NonPaginatedContentAlignment = FlexViewerContentAlignment.Near;
        internal const bool def_Continuous = true;
        internal const bool def_WideLayout = true;
        internal const bool def_FacingPages = false;
        internal const FlexViewerZoomMode def_ZoomMode = FlexViewerZoomMode.ActualSize;
        internal const float def_ZoomFactor = 1f;
        /// <summary>
        /// Zoom factor range is 0.05 to 10, with 1 as the starting factor for ActualSize mode.
        /// </summary>
        internal const float def_MinZoomFactor = 0.05f;
        internal const float def_MaxZoomFactor = 10f;
        internal const int def_PageRows = 1;
        internal const int def_PageColumns = 1;
        private static readonly Size def_PageOverpan = new Size(20, 20);
        private static readonly Size def_LinkOverpan = new Size(20, 20);
        private static readonly Size def_PageSpacing = new Size(12, 14);
        private static readonly Padding def_PageAreaPadding = new Padding(14);
        private static readonly Size def_LoadingPageSize = new Size(816, 360);
        private static readonly Padding def_Padding = new Padding(0);
        internal const ScrollBars def_ScrollBars = ScrollBars.Both;
        internal const int def_OuterSpacing = 0;
        internal const int def_SplitterWidth = 6;

        private DxScrollViewer _pageViewer;
        private PageGridPanel _pagePanel;
        private DxVScrollBar _vScrollBar;
        private DxHScrollBar _hScrollBar;
        private FlexViewerRotateView _rotateView;
        private FlexViewerContentAlignment _nonPaginatedContentAlignment;
        private bool _facingPages;
        private FlexViewerZoomMode _zoomMode;
        private int _viewMinPage;
        private int _viewMaxPage;
        private int _viewPageCount;
        private int _outerSpacing;
        private int _pageCount;
        private int _pageIndex;
        private NavigationTarget _activeTarget;
        private ScrollBars _scrollBars = def_ScrollBars;
        private Padding _padding = def_Padding;
        private int _splitterWidth = def_SplitterWidth;
        /// <summary>
        /// Navigation history lists start empty rather than null, so they can be used before any
        /// document is attached.
        /// </summary>
        private List<NavigationTarget> _backwardHistory = new List<NavigationTarget>();
        private List<NavigationTarget> _forwardHistory = new List<NavigationTarget>();
        #endregion

        #region outline data
        /// <summary>
        /// Outline panel widths: 150 is the minimum and 190 the starting width, with indents of 10
        /// for level 0 and 40 for level 1, plus 20 per deeper level.
        /// </summary>
        internal const int c_MinOutlinePanelWidth = 150;
        internal const int def_OutlinePanelWidth = 190;
        internal const int def_OutlineRightPadding = 6;
        internal const int def_OutlineVerticalPadding = 10;
        internal const int def_OutlineIndent_0 = 10;
        internal const int def_OutlineIndent_1 = 40;
        internal const int def_OutlineIndentStep = 20;
        internal const int def_OutlineLineGap = 10;
        internal const FlexViewerPanelAlignment def_OutlinePanelAlignment = FlexViewerPanelAlignment.Far;
        internal const bool def_CanShowOutlines = true;
        internal const bool def_ShowOutlines = false;

        private DxVScrollBar _otScrollBar;
        private DxScrollViewer _outlineViewer;
        private OutlineStackPanel _outlinePanel;
        private VSplitterElement _otSplitter;
        /// <summary>
        /// _lastOutlineOffset is meaningful only while _lastOutlineOffsetSet is true, because 0 is
        /// itself a valid offset.
        /// </summary>
        private float _lastOutlineOffset;
        private bool _lastOutlineOffsetSet;
        private bool _showOutlines;
        private bool _outlinePanelVisible;
        private bool _inSetOtScrollOffset;
        private bool _inUpdateOtScrollBar;
        private DxElement _storedFocus;
        private C1DXGraphics _graphics;
        private bool _focused;
        private int _outlinePanelWidth = def_OutlinePanelWidth;
        private int _outlineRightPadding = def_OutlineRightPadding;
        private int _outlineVerticalPadding = def_OutlineVerticalPadding;
        private int _outlineIndent_0 = def_OutlineIndent_0;
        private int _outlineIndent_1 = def_OutlineIndent_1;
        private int _outlineIndentStep = def_OutlineIndentStep;
        private int _outlineLineGap = def_OutlineLineGap;
        private FlexViewerPanelAlignment _outlinePanelAlignment = def_OutlinePanelAlignment;
        private bool _canShowOutlines = def_CanShowOutlines;
        #endregion

        #region parameters data
        /// <summary>
        /// Parameter panel widths: 120 is the minimum and 190 the starting width. By default it
        /// sits at the near side, while the outline panel sits at the far side.
        /// </summary>
        internal const int c_MinParamsWidth = 120;
        internal const int def_ParamPanelWidth = 190;
        internal const FlexViewerPanelAlignment def_ParamPanelAlignment = FlexViewerPanelAlignment.Near;
        internal const bool def_CanShowParameters = true;
        internal const bool def_ShowParameters = false;

        private GaldaZoPanel _paramPanel;
        private VSplitterElement _paramSplitter;
        private DxElement _paramHostElement;
        private List<BaseParamSection> _paramSections;
        private InputGroupHeader _header;
        private InputButton _applyButton;
        /// <summary>
        /// Last width used to lay out the parameter sections.
        /// </summary>
        private int _lastSectionWidth;
        private FlexViewerPanelAlignment _paramPanelAlignment;
        private bool _paramPanelVisible;
        private bool _showParameters;
        private int _paramPanelWidth = def_ParamPanelWidth;
        private bool _canShowParameters = def_CanShowParameters;
        #endregion

        #region printing data
        private PrinterSettings _printerSettings;
        private C1.Util.DX.Storage.ComStreamProxy _streamProxy;
        private C1.Util.DX.Storage.ComStream _jobPrintTicketStream;
        private C1.Util.DX.DXGI.PrintDocumentPackageTarget _documentTarget;
        private C1.Util.DX.Direct2D.PrintControl _printControl;
        private FlexViewerXpsType _outputXpsType;
        /// <summary>
        /// Fixed GUIDs kept as static readonly fields beside _outputXpsType.
        /// </summary>
        private static readonly Guid _xpsGuid = new Guid("9cae40a8-ded1-41c9-a9fd-d735ef33aeda");
        private static readonly Guid _oxpsGuid = new Guid("0056bb72-8c9c-4612-bd0f-93012a87099d");
        /// <summary>
        /// Page size stored alongside the printing objects above.
        /// </summary>
        private float _pageWidth;
        private float _pageHeight;
        private bool _printing;
        private string _printJobName = string.Empty;
        #endregion

        #region appearance data
        /// <summary>
        /// Default fonts are static, so every instance shares the same Font objects until its own
        /// font field is set; those instance font fields start as null.
        /// </summary>
        private static readonly Color def_PageAreaBackColor = Color.FromKnownColor(KnownColor.AppWorkspace);
        private static readonly Color def_PageFillColor = Color.White;
        private static readonly Color def_LoadingPageForeColor = Color.Black;
        private static readonly Font def_LoadingPageFont = new Font("Segoe UI", 14f);
        private static readonly Color def_FindMatchHighlightColor = Color.FromArgb(244, 167, 33);
        private static readonly Color def_ActiveFindMatchHighlightColor = Color.Red;
        /// <summary>
        /// An alpha of 128 makes the selection color about half transparent, so the text underneath
        /// stays visible.
        /// </summary>
        private static readonly Color def_SelectionHighlightColor = Color.FromArgb(128, 51, 153, 255);
        private static readonly Color def_TouchGripBackColor = Color.White;
        private static readonly Color def_TouchGripBorderColor = Color.FromArgb(210, 71, 38);
        private static readonly Color def_ThumbAreaBackColor = Color.FromKnownColor(KnownColor.AppWorkspace);
        /// <summary>
        /// Hot and selected thumbnail backgrounds use alpha 100 and 200, so the hot state is
        /// lighter than the selected state.
        /// </summary>
        private static readonly Color def_ThumbBackColorHot = Color.FromArgb(100, Color.White);
        private static readonly Color def_ThumbBackColorSelected = Color.FromArgb(200, Color.MistyRose);
        private static readonly Color def_ThumbBackColorPressed = Color.Tomato;
        private static readonly Color def_ThumbPageNumBackColor = Color.FromArgb(0, 95, 135);
        private static readonly Color def_ThumbPageNumForeColor = Color.White;
        private static readonly Font def_ThumbPageNumFont = new Font("Segoe UI", 14f, FontStyle.Bold);
        private static readonly Color def_ThumbPageAreaBackColor = Color.White;
        private static readonly Color def_OutlineAreaBackColor = Color.White;
        /// <summary>
        /// An alpha of 154 keeps outline lines partly transparent.
        /// </summary>
        private static readonly Color def_OutlineLineColor = Color.FromArgb(154, 202, 202, 202);
        private static readonly Font def_OutlineFont = new Font("Segoe UI", 10f);
        private static readonly Color def_OutlineBackColorNormal = Color.White;
        private static readonly Color def_OutlineBackColorHot = Color.FromArgb(222, 222, 222);
        private static readonly Color def_OutlineBackColorHotSelected = Color.FromArgb(221, 115, 90);
        private static readonly Color def_OutlineBackColorSelected = Color.FromArgb(210, 71, 38);
        private static readonly Color def_OutlineForeColorNormal = Color.Black;
        private static readonly Color def_OutlineForeColorHot = Color.Black;
        private static readonly Color def_OutlineForeColorHotSelected = Color.White;
        private static readonly Color def_OutlineForeColorSelected = Color.White;
        private static readonly Color def_OutlineButtonForeColorNormal = Color.FromArgb(64, 64, 64);
        private static readonly Color def_OutlineButtonBackColorNormal = Color.White;
        private static readonly Color def_OutlineButtonBorderColorNormal = Color.White;
        private static readonly Color def_OutlineButtonForeColorHot = Color.FromArgb(64, 64, 64);
        private static readonly Color def_OutlineButtonBackColorHot = Color.LightBlue;
        private static readonly Color def_OutlineButtonBorderColorHot = Color.White;
        private static readonly Color def_OutlineButtonForeColorPressed = Color.FromArgb(64, 64, 64);
        private static readonly Color def_OutlineButtonBackColorPressed = Color.SkyBlue;
        private static readonly Color def_OutlineButtonBorderColorPressed = Color.White;
        private static readonly Color def_ParamHeaderBackColor = Color.FromArgb(220, 235, 240);
        /// <summary>
        /// Color.Empty means no explicit header text color is set.
        /// </summary>
        private static readonly Color def_ParamHeaderForeColor = Color.Empty;
        private static readonly Color def_ParamErrorForeColor = Color.OrangeRed;
        private static readonly Color def_SplitterColor = Color.LightBlue;

        private Font _loadingPageFont;
        private Font _thumbPageNumFont;
        private Font _outlineFont;

        /// <summary>
        /// Backslash-separated key prefixes. Each builds on sRoot, and sCollapseButton extends
        /// sOutline. The last three are state suffixes for appending to a prefix.
        /// </summary>
        private const string sRoot = "SelbeVex\\";
        private const string sCommon = "SelbeVex\\Common\\";
        private const string sPreview = "SelbeVex\\Preview\\";
        private const string sOutline = "SelbeVex\\Outlines\\";
        private const string sCollapseButton = "SelbeVex\\Outlines\\CollapseButton\\";
        private const string sParam = "SelbeVex\\Parameters\\";
        private const string sThumb = "SelbeVex\\Thumbnails\\";
        private const string sDefault = "Default\\";
        private const string sHot = "Hot\\";
        private const string sHotPressed = "HotPressed\\";

        private Color _pageAreaBackColor = def_PageAreaBackColor;
        private Color _pageFillColor = def_PageFillColor;
        private Color _loadingPageForeColor = def_LoadingPageForeColor;
        private Color _findMatchHighlightColor = def_FindMatchHighlightColor;
        private Color _activeFindMatchHighlightColor = def_ActiveFindMatchHighlightColor;
        private Color _selectionHighlightColor = def_SelectionHighlightColor;
        private Color _touchGripBackColor = def_TouchGripBackColor;
        private Color _touchGripBorderColor = def_TouchGripBorderColor;
        private Color _thumbAreaBackColor = def_ThumbAreaBackColor;
        private Color _thumbBackColorHot = def_ThumbBackColorHot;
        private Color _thumbBackColorSelected = def_ThumbBackColorSelected;
        private Color _thumbBackColorPressed = def_ThumbBackColorPressed;
        private Color _thumbPageNumBackColor = def_ThumbPageNumBackColor;
        private Color _thumbPageNumForeColor = def_ThumbPageNumForeColor;
        private Color _thumbPageAreaBackColor = def_ThumbPageAreaBackColor;
        private Color _outlineAreaBackColor = def_OutlineAreaBackColor;
        private Color _outlineLineColor = def_OutlineLineColor;
        private Color _outlineBackColorNormal = def_OutlineBackColorNormal;
        private Color _outlineBackColorHot = def_OutlineBackColorHot;
        private Color _outlineBackColorHotSelected = def_OutlineBackColorHotSelected;
        private Color _outlineBackColorSelected = def_OutlineBackColorSelected;
        private Color _outlineForeColorNormal = def_OutlineForeColorNormal;
        private Color _outlineForeColorHot = def_OutlineForeColorHot;
        private Color _outlineForeColorHotSelected = def_OutlineForeColorHotSelected;
        private Color _outlineForeColorSelected = def_OutlineForeColorSelected;
        private Color _outlineButtonForeColorNormal = def_OutlineButtonForeColorNormal;
        private Color _outlineButtonBackColorNormal = def_OutlineButtonBackColorNormal;
        private Color _outlineButtonBorderColorNormal = def_OutlineButtonBorderColorNormal;
        private Color _outlineButtonForeColorHot = def_OutlineButtonForeColorHot;
        private Color _outlineButtonBackColorHot = def_OutlineButtonBackColorHot;
        private Color _outlineButtonBorderColorHot = def_OutlineButtonBorderColorHot;
        private Color _outlineButtonForeColorPressed = def_OutlineButtonForeColorPressed;
        private Color _outlineButtonBackColorPressed = def_OutlineButtonBackColorPressed;
        private Color _outlineButtonBorderColorPressed = def_OutlineButtonBorderColorPressed;
        private Color _paramHeaderBackColor = def_ParamHeaderBackColor;
        private Color _paramHeaderForeColor = def_ParamHeaderForeColor;
        private Color _paramErrorForeColor = def_ParamErrorForeColor;
        private Color _splitterColor = def_SplitterColor;
        #endregion

        #region thumbnails data
        private static readonly Size def_ThumbPagePreviewSize = new Size(120, 150);
        private static readonly Size def_ThumbPageNumSize = new Size(50, 40);
        /// <summary>
        /// Thumbnail area padding is 14 on the left and top and 4 on the right and bottom.
        /// </summary>
        private static readonly Padding def_ThumbAreaPadding = new Padding(14, 14, 4, 4);
        private static readonly Padding def_ThumbPadding = new Padding(10);
        internal const int def_ThumbPageNumSpacing = 10;
        internal const FlexViewerThumbScrollDirection def_ThumbScrollDirection = FlexViewerThumbScrollDirection.Vertical;
        internal const bool def_CanShowThumbnails = true;
        internal const bool def_ShowThumbnails = false;

        private DxScrollViewer _thumbViewer;
        private ThumbFlowPanel _thumbPanel;
        private FlexViewerThumbScrollDirection _thumbScrollDirection;
        private bool _thumbViewActive;
        private bool _showThumbnails;
        private float _lastThumbOffset;
        private NavigationTarget _storedTarget;
        /// <summary>
        /// Static lock object, shared by all instances rather than one per control.
        /// </summary>
        private static readonly object _extraSync = new object();
        /// <summary>
        /// Marked volatile so a write on one thread is seen by readers on other threads without
        /// taking a lock.
        /// </summary>
        private volatile bool _invalidateThumbPanel;
        private C1DXGraphics _thumbExtraGraphics;
        /// <summary>
        /// Queue of thumbnails waiting to be drawn, with a set of indices that can be checked
        /// without scanning the queue.
        /// </summary>
        private Queue<ThumbElement> _thumbsToDraw;
        private HashSet<int> _thumbIndices;
        private Size _thumbPageNumSize = def_ThumbPageNumSize;
        private Size _thumbPagePreviewSize = def_ThumbPagePreviewSize;
        private Padding _thumbAreaPadding = def_ThumbAreaPadding;
        private Padding _thumbPadding = def_ThumbPadding;
        private int _thumbPageNumSpacing = def_ThumbPageNumSpacing;
        private bool _canShowThumbnails = def_CanShowThumbnails;
        /// <summary>
        /// -1 means no thumbnail is targeted.
        /// </summary>
        private int _targetThumbIndex = -1;
        #endregion

        /// <summary>
        /// Naming each type with typeof makes the runtime load that type's assembly the first time
        /// this class is used. The GetType call does nothing else, and its result is discarded.
        /// </summary>
        static SelbeVexPane()
        {
            typeof(C1.Win.BarCode.C1BarCode).GetType();
            typeof(C1.Win.Chart.FlexChart).GetType();
            typeof(C1.Win.Ssrs.ReportSession).GetType();
            typeof(C1.Zip.C1ZipFile).GetType();
        }

        /// <summary>
        /// The order matters: the strings, cursors and style must exist before CreateLayout builds
        /// the elements, and highlighting is set up last, once the layout exists.
        /// </summary>
        public SelbeVexPane()
        {
            // The license check runs only when the calling assembly's public key differs from this
            // assembly's.
            if (!Util.SameSignature(Assembly.GetCallingAssembly().GetName().GetPublicKey(), Assembly.GetExecutingAssembly().GetName().GetPublicKey()))
            {
                C1.Util.Licensing.ProviderInfo.Validate(typeof(SelbeVexPane), this);
            }

            _printerSettings = new PrinterSettings();
            _parameterStrings = new ParameterStrings();
            _zoomDialogStrings = new ZoomDialogStrings();
            _miscStrings = new MiscStrings();
            _customCursors = new CustomCursors();
            // The style is fetched from the host's StyleSet by StyleName; the lambda supplies a
            // new Style as its factory.
            _style = (Style)((IDxHostControl)this).StyleSet.GetStyle(StyleName, () => new Style());

            // The timer starts right away with a 300 ms interval. It is disposed in Dispose.
            _timer = new Timer();
            _timer.Interval = 300;
            _timer.Start();

            CreateLayout();

            InitHighlightingManager();
        }

        /// <summary>
        /// On explicit disposal the timer is stopped and the document source detached before the
        /// base control tears down. A finalizer call, where disposing is false, skips both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
                DetachDocumentSource();
            }

            base.Dispose(disposing);
        }

        internal bool Initializing
        {
            get { return _initializing; }
        }

        /// <summary>
        /// While initializing, document setup is postponed; EndInit performs it.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            _initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _initializing = false;

            // Document setup needs both a document source and a window handle. If the handle does
            // not exist yet, EndInit does nothing here, and setup is left for later.
            if (_docSource != null && IsHandleCreated)
            {
                InitDocumentSource();
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #region busy
        /// <summary>
        /// Setting true while already busy, or while the setter is still running (for example from
        /// a PropertyChanged handler), throws FlexViewerException. Setting false never throws, even
        /// when already false.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Busy
        {
            get { return _busy; }
            set
            {
                if (value)
                {
                    if (_busy || _busySetting)
                    {
                        throw new FlexViewerException(Strings.Misc.PaneIsBusy);
                    }
                }
                // _busySetting stays true until the finally block, even if a PropertyChanged
                // handler throws. Any nested attempt to set Busy to true during notification is
                // rejected.
                _busySetting = true;
                try
                {
                    _busy = value;
                    // On a disposed control the value is still stored, but the cursor reset and
                    // notification are skipped.
                    if (!IsDisposed)
                    {
                        if (!value)
                        {
                            // Ending an operation clears the cancel request so the next operation
                            // starts uncanceled, and restores the default cursor.
                            _longOperationCanceled = false;
                            Cursor = Cursors.Default;
                        }

                        OnPropertyChanged("Busy");
                    }
                }
                finally
                {
                    _busySetting = false;
                }
            }
        }

        /// <summary>
        /// Also true while the Busy setter is running, so callers such as ShowZoomDialog treat a
        /// pending change as busy.
        /// </summary>
        internal bool BusyInternal
        {
            get { return _busy || _busySetting; }
        }

        internal bool LongOperationCanceled
        {
            get { return _longOperationCanceled; }
        }

        /// <summary>
        /// A cancel request is recorded only while Busy is true and is otherwise ignored. The long
        /// operation is expected to poll LongOperationCanceled.
        /// </summary>
        internal void CancelLongOperation()
        {
            if (Busy)
            {
                _longOperationCanceled = true;
                OnPropertyChanged("LongOperationCanceled");
            }
        }
        #endregion busy

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StatusText
        {
            get { return _statusText; }
            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                if (value == null)
                {
                    value = string.Empty;
                }

                // Notification is raised only on an actual change. Setting null when the text is
                // already empty raises nothing.
                if (_statusText != value)
                {
                    _statusText = value;
                    OnPropertyChanged("StatusText");
                }
            }
        }

        #region strings
        /// <summary>
        /// Gets the miscellaneous UI strings.
        /// </summary>
        [C1Description("SelbeVexPane.MiscStrings", "Gets the miscellaneous UI strings.")]
        [C1Category("Strings")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MiscStrings MiscStrings
        {
            get { return _miscStrings; }
        }

        /// <summary>
        /// The WinForms designer finds ShouldSerialize methods by name to decide whether to write
        /// the nested strings object into designer code.
        /// </summary>
        protected internal bool ShouldSerializeMiscStrings()
        {
            return Util.ShouldSerializeObject(_miscStrings);
        }

        /// <summary>
        /// Gets the UI strings displayed on the Parameters panel.
        /// </summary>
        [C1Description("SelbeVexPane.ParameterStrings", "Gets the UI strings displayed on the Parameters panel.")]
        [C1Category("Strings")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ParameterStrings ParameterStrings
        {
            get { return _parameterStrings; }
        }

        protected internal bool ShouldSerializeParameterStrings()
        {
            return Util.ShouldSerializeObject(_parameterStrings);
        }

        /// <summary>
        /// Gets the UI strings for the Zoom dialog.
        /// </summary>
        [C1Description("SelbeVexPane.ZoomDialogStrings", "Gets the UI strings for the Zoom dialog.")]
        [C1Category("Strings")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ZoomDialogStrings ZoomDialogStrings
        {
            get { return _zoomDialogStrings; }
        }

        protected internal bool ShouldSerializeZoomDialogStrings()
        {
            return Util.ShouldSerializeObject(_zoomDialogStrings);
        }
        #endregion strings

        /// <summary>
        /// Does nothing while busy, when there are no pages, or while the thumbnail view is active.
        /// </summary>
        public void ShowZoomDialog()
        {
            if (!BusyInternal && HasPages && !ThumbViewActive)
            {
                using (var dlg = new ZoomDialog())
                {
                    dlg.SetViewerPane(this, _zoomDialogStrings);

                    // _zoomDialog refers to the dialog only while it is shown modally, and is
                    // cleared once ShowDialog returns.
                    _zoomDialog = dlg;

                    dlg.ShowDialog();

                    _zoomDialog = null;
                }
            }
        }

        /// <summary>
        /// The custom cursors used by SelbeVexPane.
        /// </summary>
        [C1Description("SelbeVexPane.CustomCursors", "The custom cursors used by SelbeVexPane.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CustomCursors CustomCursors
        {
            get { return _customCursors; }
        }

        protected internal bool ShouldSerializeCustomCursors()
        {
            return Util.ShouldSerializeObject(_customCursors);
        }

        internal Style GetStyle()
        {
            return _style;
        }

        /// <summary>
        /// Hidden from the designer and from serialization. Assignments are ignored, so the value
        /// always comes from the base control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImeMode ImeMode
        {
            get { return base.ImeMode; }
            set { }
        }

        /// <summary>
        /// The setter discards the value, so Text keeps whatever the base control holds.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
            }
        }

        /// <summary>
        /// Empty add and remove accessors mean handlers are never attached, so these events never
        /// reach subscribers.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ImeModeChanged
        {
            add { }
            remove { }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler TextChanged
        {
            add { }
            remove { }
        }
    }
}
