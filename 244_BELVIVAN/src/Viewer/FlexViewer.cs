using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Input;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// The FlexViewer control displays <see cref="C1Document"/>-based documents in the Document
    /// Layout Exchange format (DLX).
    /// </summary>
    [TemplatePart(Name = "layoutRoot", Type = typeof(Grid))]
    [TemplatePart(Name = "mainToolbar", Type = typeof(MainToolbar))]
    [TemplatePart(Name = "toolFrame", Type = typeof(Frame))]
    [TemplatePart(Name = "splitter", Type = typeof(GridSplitter))]
    [TemplatePart(Name = "toolColumn", Type = typeof(ColumnDefinition))]
    [TemplatePart(Name = "splitterColumn", Type = typeof(ColumnDefinition))]
    [TemplatePart(Name = "searchToolbar", Type = typeof(SearchToolbar))]
    [TemplatePart(Name = "fvp", Type = typeof(FlexViewerPane))]
    [TemplatePart(Name = "statusBar", Type = typeof(NotificationBar))]
    [TemplatePart(Name = "contextMenu", Type = typeof(ContextMenu))]
    [TemplatePart(Name = "copyMenuItem", Type = typeof(MenuItem))]
    [TemplatePart(Name = "selectToolMenuItem", Type = typeof(MenuItem))]
    [TemplatePart(Name = "selectAllMenuItem", Type = typeof(MenuItem))]
    [TemplatePart(Name = "deselectMenuItem", Type = typeof(MenuItem))]

    public class FlexViewer : Control
    {
        #region static

        /// <summary>
        /// Identifies the <see cref="DocumentListVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DocumentListVisibleProperty = 
            DependencyProperty.Register("DocumentListVisible", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnDocumentListVisibleChanged));

        private const double def_DocumentListWidth = 164;

        /// <summary>
        /// Identifies the <see cref="DocumentListWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DocumentListWidthProperty =
            DependencyProperty.Register("DocumentListWidth", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(def_DocumentListWidth, OnDocumentListWidthChanged));

        /// <summary>
        /// Identifies the <see cref="OpenButtonVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenButtonVisibleProperty = 
            DependencyProperty.Register("OpenButtonVisible", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnOpenButtonVisibleChanged));

        /// <summary>
        /// Identifies the <see cref="OpenButtonToolTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenButtonToolTipProperty =
            DependencyProperty.Register("OpenButtonToolTip", typeof(string), typeof(FlexViewer),
            new PropertyMetadata(null, OnOpenButtonToolTipChanged));

        /// <summary>
        /// Identifies the <see cref="CloseButtonVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseButtonVisibleProperty = 
            DependencyProperty.Register("CloseButtonVisible", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnCloseButtonVisibleChanged));

        /// <summary>
        /// Identifies the <see cref="CloseButtonToolTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseButtonToolTipProperty =
            DependencyProperty.Register("CloseButtonToolTip", typeof(string), typeof(FlexViewer),
            new PropertyMetadata(null, OnCloseButtonToolTipChanged));

        /// <summary>
        /// Identifies the <see cref="BackwardForwardVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackwardForwardVisibleProperty =
            DependencyProperty.Register("BackwardForwardVisible", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnBackwardForwardVisibleChanged));

        // Default width of Tools section of the pane.
        const double def_ToolFrameWidth = 192;

        // Default minimum allowed width of TOC section of the pane.
        const double def_MinToolFrameWidth = 100;

        // Default minimum allowed width of the preview of the pane.
        const double def_MinViewerPaneWidth = 340;

        // Default width of splitter.
        const double def_SplitterWidth = 6;

        /// <summary>
        /// Identifies the <see cref="MinToolFrameWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinToolFrameWidthProperty =
            DependencyProperty.Register("MinToolFrameWidth", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(def_MinToolFrameWidth, OnMinToolFrameWidthChanged));

        /// <summary>
        /// Identifies the <see cref="MinViewerPaneWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinViewerPaneWidthProperty =
            DependencyProperty.Register("MinViewerPaneWidth", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(def_MinViewerPaneWidth, OnMinViewerPaneWidthChanged));

        /// <summary>
        /// Identifies the <see cref="SplitterWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SplitterWidthProperty =
            DependencyProperty.Register("SplitterWidth", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(def_SplitterWidth, OnSplitterWidthChanged));

        /// <summary>
        /// Identifies the <see cref="ToolFrameWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolFrameWidthProperty =
            DependencyProperty.Register("ToolFrameWidth", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(def_ToolFrameWidth, OnToolFrameWidthChanged));

        /// <summary>
        /// Identifies the <see cref="OpenExportedFile"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenExportedFileProperty =
            DependencyProperty.Register("OpenExportedFile", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(true, OnOpenExportedFileChanged));

        /// <summary>
        /// Identifies the <see cref="SelectMouseMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectMouseModeProperty = 
            DependencyProperty.Register("SelectMouseMode", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnSelectMouseModeChanged));

        /// <summary>
        /// Identifies the <see cref="OpenActionEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenActionEnabledProperty =
            DependencyProperty.Register("OpenActionEnabled", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(true, OnOpenActionEnabledChanged));

        /// <summary>
        /// Identifies the <see cref="CloseActionEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseActionEnabledProperty =
            DependencyProperty.Register("CloseActionEnabled", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(true, OnCloseActionEnabledChanged));

        /// <summary>
        /// Identifies the <see cref="PageRefreshRate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageRefreshRateProperty =
            DependencyProperty.Register("PageRefreshRate", typeof(int), typeof(FlexViewer),
            new PropertyMetadata(10, OnPageRefreshRateChanged));

        /// <summary>
        /// Identifies the <see cref="UseAsyncRendering"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UseAsyncRenderingProperty =
            DependencyProperty.Register("UseAsyncRendering", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(true, OnUseAsyncRenderingChanged));

        /// <summary>
        /// Identifies the <see cref="DocumentSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DocumentSourceProperty =
            DependencyProperty.Register("DocumentSource", typeof(C1DocumentSource), typeof(FlexViewer),
            new PropertyMetadata(null, OnDocumentSourceChanged));

        /// <summary>
        /// Identifies the <see cref="Paginated"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PaginatedProperty =
            DependencyProperty.Register("Paginated", typeof(bool?), typeof(FlexViewer),
            new PropertyMetadata(null, OnPaginatedChanged));

        /// <summary>
        /// Identifies the <see cref="RotateView"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RotateViewProperty =
            DependencyProperty.Register("RotateView", typeof(FlexViewerRotateView), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerRotateView.NoRotation, OnRotateViewChanged));

        /// <summary>
        /// Identifies the <see cref="NonPaginatedContentAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NonPaginatedContentAlignmentProperty =
            DependencyProperty.Register("NonPaginatedContentAlignment", typeof(FlexViewerContentAlignment), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerContentAlignment.Near, OnNonPaginatedContentAlignmentChanged));

        /// <summary>
        /// Identifies the <see cref="ScrollBars"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarsProperty =
            DependencyProperty.Register("ScrollBars", typeof(FlexViewerScrollBars), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerScrollBars.Both, OnScrollBarsChanged));

        /// <summary>
        /// Identifies the <see cref="Continuous"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContinuousProperty =
            DependencyProperty.Register("Continuous", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(true, OnContinuousChanged));

        /// <summary>
        /// Identifies the <see cref="WideLayout"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WideLayoutProperty =
            DependencyProperty.Register("WideLayout", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(true, OnWideLayoutChanged));

        /// <summary>
        /// Identifies the <see cref="FacingPages"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FacingPagesProperty =
            DependencyProperty.Register("FacingPages", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnFacingPagesChanged));

        /// <summary>
        /// Identifies the <see cref="PageRows"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageRowsProperty =
            DependencyProperty.Register("PageRows", typeof(int), typeof(FlexViewer),
            new PropertyMetadata(1, OnPageRowsChanged));

        /// <summary>
        /// Identifies the <see cref="PageColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageColumnsProperty =
            DependencyProperty.Register("PageColumns", typeof(int), typeof(FlexViewer),
            new PropertyMetadata(1, OnPageColumnsChanged));

        /// <summary>
        /// Identifies the <see cref="ZoomMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyProperty.Register("ZoomMode", typeof(FlexViewerZoomMode), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerZoomMode.ActualSize, OnZoomModeChanged));

        /// <summary>
        /// Identifies the <see cref="ZoomFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomFactorProperty =
            DependencyProperty.Register("ZoomFactor", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(1.0, OnZoomFactorChanged));

        /// <summary>
        /// Identifies the <see cref="MinZoomFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinZoomFactorProperty =
            DependencyProperty.Register("MinZoomFactor", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(0.05, OnMinZoomFactorChanged));

        /// <summary>
        /// Identifies the <see cref="MaxZoomFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxZoomFactorProperty =
            DependencyProperty.Register("MaxZoomFactor", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(10.0, OnMaxZoomFactorChanged));

        /// <summary>
        /// Identifies the <see cref="LinkOverpan"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LinkOverpanProperty =
            DependencyProperty.Register("LinkOverpan", typeof(Size), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_LinkOverpan, OnLinkOverpanChanged));

        /// <summary>
        /// Identifies the <see cref="PageOverpan"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageOverpanProperty =
            DependencyProperty.Register("PageOverpan", typeof(Size), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_PageOverpan, OnPageOverpanChanged));

        /// <summary>
        /// Identifies the <see cref="PageSpacing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageSpacingProperty =
            DependencyProperty.Register("PageSpacing", typeof(Size), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_PageSpacing, OnPageSpacingChanged));

        /// <summary>
        /// Identifies the <see cref="PageAreaPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageAreaPaddingProperty =
            DependencyProperty.Register("PageAreaPadding", typeof(Thickness), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_PageAreaPadding, OnPageAreaPaddingChanged));

        /// <summary>
        /// Identifies the <see cref="LoadingPageSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LoadingPageSizeProperty =
            DependencyProperty.Register("LoadingPageSize", typeof(Size), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_LoadingPageSize, OnLoadingPageSizeChanged));

        /// <summary>
        /// Identifies the <see cref="PageAreaBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageAreaBackgroundProperty =
            DependencyProperty.Register("PageAreaBackground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_PageAreaBackground, OnPageAreaBackgroundChanged));

        /// <summary>
        /// Identifies the <see cref="PageBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageBackgroundProperty =
            DependencyProperty.Register("PageBackground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_PageBackground, OnPageBackgroundChanged));

        /// <summary>
        /// Identifies the <see cref="LoadingPageForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LoadingPageForegroundProperty =
            DependencyProperty.Register("LoadingPageForeground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_LoadingPageForeground, OnLoadingPageForegroundChanged));

        /// <summary>
        /// Identifies the <see cref="FindMatchHighlightBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FindMatchHighlightBrushProperty =
            DependencyProperty.Register("FindMatchHighlightBrush", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_FindMatchHighlightBrush, OnFindMatchHighlightBrushChanged));

        /// <summary>
        /// Identifies the <see cref="ActiveFindMatchHighlightBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ActiveFindMatchHighlightBrushProperty =
            DependencyProperty.Register("ActiveFindMatchHighlightBrush", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ActiveFindMatchHighlightBrush, OnActiveFindMatchHighlightBrushChanged));

        /// <summary>
        /// Identifies the <see cref="SelectionHighlightBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionHighlightBrushProperty =
            DependencyProperty.Register("SelectionHighlightBrush", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_SelectionHighlightBrush, OnSelectionHighlightBrushChanged));

        /// <summary>
        /// Identifies the <see cref="TouchGripBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TouchGripBackgroundProperty =
            DependencyProperty.Register("TouchGripBackground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_TouchGripBackground, OnTouchGripBackgroundChanged));

        /// <summary>
        /// Identifies the <see cref="TouchGripBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TouchGripBorderBrushProperty =
            DependencyProperty.Register("TouchGripBorderBrush", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_TouchGripBorderBrush, OnTouchGripBorderBrushChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbAreaBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbAreaBackgroundProperty =
            DependencyProperty.Register("ThumbAreaBackground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbAreaBackground, OnThumbAreaBackgroundChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbHotBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbHotBackgroundProperty =
            DependencyProperty.Register("ThumbHotBackground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbHotBackground, OnThumbHotBackgroundChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbSelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbSelectedBackgroundProperty =
            DependencyProperty.Register("ThumbSelectedBackground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbSelectedBackground, OnThumbSelectedBackgroundChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbPressedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbPressedBackgroundProperty =
            DependencyProperty.Register("ThumbPressedBackground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbPressedBackground, OnThumbPressedBackgroundChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbPageBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbPageBackgroundProperty =
            DependencyProperty.Register("ThumbPageBackground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbPageBackground, OnThumbPageBackgroundChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbPageNumBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbPageNumBackgroundProperty =
            DependencyProperty.Register("ThumbPageNumBackground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbPageNumBackground, OnThumbPageNumBackgroundChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbPageNumForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbPageNumForegroundProperty =
            DependencyProperty.Register("ThumbPageNumForeground", typeof(SolidColorBrush), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbPageNumForeground, OnThumbPageNumForegroundChanged));

        /// <summary>
        /// Identifies the <see cref="AllowThumbView"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowThumbViewProperty =
            DependencyProperty.Register("AllowThumbView", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(true, OnAllowThumbViewChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbViewModeProperty =
            DependencyProperty.Register("ThumbViewMode", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnThumbViewModeChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbScrollDirection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbScrollDirectionProperty =
            DependencyProperty.Register("ThumbScrollDirection", typeof(FlexViewerThumbScrollDirection), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerThumbScrollDirection.Vertical, OnThumbScrollDirectionChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbPagePreviewSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbPagePreviewSizeProperty =
            DependencyProperty.Register("ThumbPagePreviewSize", typeof(Size), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbPagePreviewSize, OnThumbPagePreviewSizeChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbAreaPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbAreaPaddingProperty =
            DependencyProperty.Register("ThumbAreaPadding", typeof(Thickness), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbAreaPadding, OnThumbAreaPaddingChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbPaddingProperty =
            DependencyProperty.Register("ThumbPadding", typeof(Thickness), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbPadding, OnThumbPaddingChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbPageNumSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbPageNumSizeProperty =
            DependencyProperty.Register("ThumbPageNumSize", typeof(Size), typeof(FlexViewer),
            new PropertyMetadata(FlexViewerPane.def_ThumbPageNumSize, OnThumbPageNumSizeChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbPageNumFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbPageNumFontSizeProperty =
            DependencyProperty.Register("ThumbPageNumFontSize", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(14.0, OnThumbPageNumFontSizeChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbPageNumSpacing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbPageNumSpacingProperty =
            DependencyProperty.Register("ThumbPageNumSpacing", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(10.0, OnThumbPageNumSpacingChanged));

        /// <summary>
        /// Identifies the <see cref="UseIncrementalSearch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UseIncrementalSearchProperty =
            DependencyProperty.Register("UseIncrementalSearch", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(def_UseIncrementalSearch));

        /// <summary>
        /// Identifies the <see cref="SearchToolbarPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SearchToolbarPositionProperty =
            DependencyProperty.Register("SearchToolbarPosition", typeof(FlexViewerSearchToolbarPosition), typeof(FlexViewer),
            new PropertyMetadata(def_SearchToolbarPosition, OnSearchToolbarPositionChanged));

        /// <summary>
        /// Identifies the <see cref="MatchCase"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MatchCaseProperty =
            DependencyProperty.Register("MatchCase", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnMatchCaseChanged));

        /// <summary>
        /// Identifies the <see cref="MatchWholeWords"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MatchWholeWordsProperty =
            DependencyProperty.Register("MatchWholeWords", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnMatchWholeWordsChanged));

        /// <summary>
        /// Identifies the <see cref="CurrentPageVisibleOnSearchToolbar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentPageVisibleOnSearchToolbarProperty =
            DependencyProperty.Register("CurrentPageVisibleOnSearchToolbar", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="LimitSearchToCurrentPage"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LimitSearchToCurrentPageProperty =
            DependencyProperty.Register("LimitSearchToCurrentPage", typeof(bool), typeof(FlexViewer),
            new PropertyMetadata(false, OnLimitSearchToCurrentPageChanged));

        const double def_InputFieldWidth = 160;
        const double def_MultiValueFieldHeight = 104;

        /// <summary>
        /// Identifies the <see cref="InputFieldWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InputFieldWidthProperty =
            DependencyProperty.Register("InputFieldWidth", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(def_InputFieldWidth, OnInputFieldWidthChanged));

        /// <summary>
        /// Identifies the <see cref="MultiValueFieldHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MultiValueFieldHeightProperty =
            DependencyProperty.Register("MultiValueFieldHeight", typeof(double), typeof(FlexViewer),
            new PropertyMetadata(def_MultiValueFieldHeight, OnMultiValueFieldHeightChanged));

        /// <summary>
        /// Identifies the <see cref="ToolFrameContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolFrameContentProperty =
            DependencyProperty.Register("ToolFrameContent", typeof(FlexViewerToolFrameContent), typeof(FlexViewer),
            new PropertyMetadata(def_ToolFrameContent, OnToolFrameContentChanged));

        static FlexViewer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlexViewer), new FrameworkPropertyMetadata(typeof(FlexViewer)));
            // FlowDirection has no change callback we can override here, so a descriptor is kept
            // once per type and used by each instance to watch for changes.
            _flowDirectionPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(FlowDirectionProperty, typeof(FlexViewer));
        }
        #endregion

        #region ** fields

        // Control template parts

        private Grid _layoutRoot;
        private const string LayoutRootElementName = "layoutRoot";

        private MainToolbar _mainToolbar;        
        private const string MainToolbarElementName = "mainToolbar";

        private Frame _toolFrame;
        private const string ToolFrameElementName = "toolFrame";
        
        private GridSplitter _splitter;
        private const string SplitterElementName = "splitter";
        
        private ColumnDefinition _toolColumn;
        private const string ToolColumnElementName = "toolColumn";
        
        private ColumnDefinition _splitterColumn;
        private const string SplitterColumnElementName = "splitterColumn";
        
        private SearchToolbar _searchToolbar;
        private const string SearchToolbarElementName = "searchToolbar";

        private FlexViewerPane _fvp;
        private const string FlexViewerPaneElementName = "fvp";

        private NotificationBar _statusBar;
        private const string StatusBarElementName = "statusBar";

        private ContextMenu _contextMenu;
        private const string ContextMenuElementName = "contextMenu";

        private MenuItem _copyMenuItem;
        private const string CopyMenuItemElementName = "copyMenuItem";

        private MenuItem _selectToolMenuItem;
        private const string SelectToolMenuItemElementName = "selectToolMenuItem";

        private MenuItem _selectAllMenuItem;
        private const string SelectAllMenuItemElementName = "selectAllMenuItem";

        private MenuItem _deselectMenuItem;
        private const string DeselectMenuItemElementName = "deselectMenuItem";

        /// <summary>
        /// Shared by all instances; each constructor registers its own handler on it.
        /// </summary>
        private static DependencyPropertyDescriptor _flowDirectionPropertyDescriptor;

        /// <summary>
        /// The last Viewbox scale applied, kept so the next resize can turn the current RenderSize
        /// back into unscaled units. Both start at 1.0, meaning no scaling.
        /// </summary>
        private double _prevScaleX = 1.0;
        private double _prevScaleY = 1.0;

        private C1ComboBox _documentListCombo;
        private Viewbox _vb;

        /// <summary>
        /// Set only when every required template part was found. Init does nothing until this is
        /// true.
        /// </summary>
        private bool _templateApplied;
        /// <summary>
        /// True between a successful Init and the next Unloaded. Property getters read the pane
        /// only while this is true. Before that, they fall back to the stored dependency property
        /// values.
        /// </summary>
        private bool _initialized;
        private double _minToolFrameWidth = def_MinToolFrameWidth;
        private double _minViewerPaneWidth = def_MinViewerPaneWidth;
        private double _splitterWidth = def_SplitterWidth;
        /// <summary>
        /// Cached layout values used by UpdateToolFrameVisibility. They hold the clamped values, so
        /// they can differ from the dependency property values.
        /// </summary>
        private double _toolFrameWidth = def_ToolFrameWidth;

        private bool _toolFrameVisible;
        /// <summary>
        /// Raised while this class is changing the tool column or frame itself.
        /// ToolFrame_SizeChanged and UpdateToolFrameWidth check it so those changes do not come
        /// back as user edits of ToolFrameWidth.
        /// </summary>
        private bool _innerLayoutChange;
        /// <summary>
        /// True when some tool frame content has been chosen and can be shown. ToolFrameVisible can
        /// still be false if there is no room for it.
        /// </summary>
        private bool _toolFrameActive;

        private const bool def_UseIncrementalSearch = true;
        private const FlexViewerSearchToolbarPosition def_SearchToolbarPosition = FlexViewerSearchToolbarPosition.AbovePreview;
        private const FlexViewerToolFrameContent def_ToolFrameContent = FlexViewerToolFrameContent.None;

        private FlexViewerToolFrameContent _toolFrameContent;
        private OutlinesView _outlinesView;
        private PageSettingsView _pageSettingsView;
        private ParametersView _parametersView;
        private bool _searchToolbarVisible;
        /// <summary>
        /// Set while the pane is generating. While set, the tool frame is not deactivated just
        /// because its content cannot be shown yet.
        /// </summary>
        private bool _keepToolFrameActive;
        #endregion

        #region ** object model
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexViewer"/> class.
        /// </summary>
        public FlexViewer()
        {
            // Licensing is checked before any other setup, so an instance that fails validation
            // never wires its handlers.
            C1.Util.Licensing.LicenseHelper.Validate(typeof(FlexViewer), this);
            // Created here, not taken from the template, so DocumentListCombo is never null, even
            // before a template is applied.
            _documentListCombo = new C1ComboBox();

            // Init is attempted from both Loaded and LayoutUpdated. The template may not be
            // applied yet when Loaded fires. LayoutUpdated keeps retrying, and the _initialized
            // guard turns later calls into no-ops.
            Loaded += SelbeVex_Loaded;
            Unloaded += SelbeVex_Unloaded;
            LayoutUpdated += SelbeVex_LayoutUpdated;

            // The handler is added per instance on the shared type descriptor.
            _flowDirectionPropertyDescriptor.AddValueChanged(this, OnFlowDirectionChanged);
        }

        /// <summary>
        /// Gets a reference to the internal document viewer control.
        /// </summary>
        public FlexViewerPane Pane
        {
            get
            {
                // Null until OnApplyTemplate finds the "fvp" part.
                return _fvp;
            }
        }

        /// <summary>
        /// Attempts to focus an input element on the preview pane of the control.
        /// </summary>
        public void FocusPane()
        {
            // Safe to call before the template is applied. It does nothing then.
            if (_fvp != null)
            {
                _fvp.FocusFirstElement(false);
            }
        }

        /// <summary>
        /// Builds the visual tree for the <see cref="FlexViewer"/> control when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Each GetTemplateChild call appends a message here for a missing or wrongly typed
            // part. An empty string afterwards means the template is usable.
            string errors = string.Empty;
            base.OnApplyTemplate();

            _layoutRoot = GetTemplateChild<Grid>(LayoutRootElementName, true, ref errors);
            _mainToolbar = GetTemplateChild<MainToolbar>(MainToolbarElementName, true, ref errors);
            _toolFrame = GetTemplateChild<Frame>(ToolFrameElementName, true, ref errors);
            _splitter = GetTemplateChild<GridSplitter>(SplitterElementName, true, ref errors);
            _toolColumn = GetTemplateChild<ColumnDefinition>(ToolColumnElementName, true, ref errors);
            _splitterColumn = GetTemplateChild<ColumnDefinition>(SplitterColumnElementName, true, ref errors);
            _searchToolbar = GetTemplateChild<SearchToolbar>(SearchToolbarElementName, true, ref errors);
            _fvp = GetTemplateChild<FlexViewerPane>(FlexViewerPaneElementName, true, ref errors);
            _statusBar = GetTemplateChild<NotificationBar>(StatusBarElementName, true, ref errors);

            // The context menu and its items are optional. A template without them still applies,
            // and every use below is null-checked.
            _contextMenu = GetTemplateChild<ContextMenu>(ContextMenuElementName, false, ref errors);

            _copyMenuItem = GetTemplateChild<MenuItem>(CopyMenuItemElementName, false, ref errors);
            _selectToolMenuItem = GetTemplateChild<MenuItem>(SelectToolMenuItemElementName, false, ref errors);
            _selectAllMenuItem = GetTemplateChild<MenuItem>(SelectAllMenuItemElementName, false, ref errors);
            _deselectMenuItem = GetTemplateChild<MenuItem>(DeselectMenuItemElementName, false, ref errors);

            // Three outcomes. With no errors, the template is accepted. With errors at run time
            // and a real template, an exception is thrown. In design mode or with no template, the
            // method returns quietly and _templateApplied stays false, so Init never runs.
            if (errors.Length == 0)
            {
                _templateApplied = true;
            }
            else if (Template != null && !DesignerProperties.GetIsInDesignMode(this))
            {
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                  "Template cannot be applied to SelbeVex.\nDetails: {0}", errors));
            }
            else
            {
                return;
            }

            // The tool frame and splitter start hidden. They appear only when ToolFrameVisible
            // becomes true.
            _toolFrame.Visibility = Visibility.Collapsed;
            _splitter.Visibility = Visibility.Collapsed;

            _mainToolbar.SetViewer(this);
            _searchToolbar.SetViewer(this);

            // The command properties of this control forward the pane's command objects. They stay
            // null until this point.
            AttachCommands(_fvp);

            if (_copyMenuItem != null)
            {
                _copyMenuItem.Command = CopyTextCommand;
            }
            if (_selectToolMenuItem != null)
            {
                // Two-way binding keeps the menu check mark and the pane's select-mouse mode in
                // step, whichever side changes.
                _selectToolMenuItem.SetBinding(MenuItem.IsCheckedProperty,
                  new Binding() { Source = _fvp, Path = new PropertyPath(FlexViewerPane.SelectMouseModeProperty),
                  Mode = BindingMode.TwoWay });
            }
            if (_selectAllMenuItem != null)
            {
                _selectAllMenuItem.Command = SelectAllCommand;
            }
            if (_deselectMenuItem != null)
            {
                _deselectMenuItem.Command = DeselectAllCommand;
            }
            if (_contextMenu != null)
            {
                // The pane raises this event for both mouse and keyboard requests. Only mouse
                // requests open the menu here, at the pointer's absolute screen position.
                _fvp.ContextMenuPopup +=
                  delegate (object s, ContextMenuPopupEventArgs e) {
                    // Focus goes to the pane first, so the menu commands target it.
                    _fvp.Focus();
                    if (!e.FromKeyboard)
                    {
                        var menu = _contextMenu;
                        menu.Placement = PlacementMode.Absolute;
                        menu.HorizontalOffset = e.X;
                        menu.VerticalOffset = e.Y;
                        menu.IsOpen = true;
                    }
                };
                // Resets placement to Center after each close. A later open that does not set
                // offsets then does not reuse the last pointer position.
                _contextMenu.Closed +=
                  delegate (object s, RoutedEventArgs e) {
                    var menu = _contextMenu;
                    menu.HorizontalOffset = 0;
                    menu.VerticalOffset = 0;
                    menu.Placement = PlacementMode.Center;
                    // Focus is returned to the pane, so keyboard navigation continues there after
                    // the menu closes.
                    _fvp.FocusFirstElement(false);
                  };
            }
        }

        /// <summary>
        /// Wraps the base lookup so a missing or wrong part is recorded in errors instead of
        /// failing at once. Returns null in that case.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private void SelbeVex_Loaded(object sender, RoutedEventArgs e)
        {
            _flowDirectionPropertyDescriptor.RemoveValueChanged(this, OnFlowDirectionChanged);
            _flowDirectionPropertyDescriptor.AddValueChanged(this, OnFlowDirectionChanged);
            OnFlowDirectionChanged(this, EventArgs.Empty);
            CheckViewboxHost();
            if (!_initialized)
            {
                Init();
            }
        }

        private void SelbeVex_LayoutUpdated(object sender, EventArgs e)
        {
            if (!_initialized)
            {
                Init();
            }
        }

        /// <summary>
        /// Runs only once a template has been applied, and never in the designer. It wires layout
        /// first, then the pane, then search tools. _initialized is set last, so the getters keep
        /// using dependency property values until the pane has received them all.
        /// </summary>
        private void Init() {
            if (_templateApplied && !DesignerProperties.GetIsInDesignMode(this)) {
                InitLayout();
                InitPreviewHost();
                InitTools();
                _initialized = true;
            }
        }

        /// <summary>
        /// Unhooks everything Init hooked and clears _initialized, so a control loaded again
        /// re-runs Init. That pushes the dependency property values to the pane once more.
        /// </summary>
        private void SelbeVex_Unloaded(object sender, RoutedEventArgs e)
        {
            _flowDirectionPropertyDescriptor.RemoveValueChanged(this, OnFlowDirectionChanged);
            if (_initialized)
            {
                _initialized = false;
                // The Viewbox link is dropped here as well, because the control may be reparented
                // while unloaded. OnVisualParentChanged or the next Loaded will look for a Viewbox again.
                if (_vb != null)
                {
                    _vb.SizeChanged -= ViewboxSizeChanged;
                    _vb = null;
                }
                // Teardown runs in reverse of the Init order.
                DoneTools();
                DonePreviewHost();
                DoneLayout();
            }
        }

        /// <summary>
        /// Called when the parent of this element changes in the visual object tree.
        /// </summary>
        /// <param name="oldParent">Former parent of element.</param>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            // Each reparent looks for the nearest Viewbox ancestor, so the control can undo that
            // Viewbox's scaling.
            CheckViewboxHost();
        }

        /// <summary>
        /// Walks the logical Parent chain to the nearest Viewbox. If the Viewbox has not changed,
        /// nothing happens. Otherwise the old inverse scaling is removed and sizes are restored,
        /// then the new Viewbox is hooked.
        /// </summary>
        private void CheckViewboxHost()
        {
            Viewbox vbh = null;
            for (FrameworkElement parent = Parent as FrameworkElement; parent != null; parent = parent.Parent as FrameworkElement)
            {
                vbh = parent as Viewbox;
                if (vbh != null)
                {
                    break;
                }
            }

            if (_vb != null)
            {
                if (_vb == vbh)
                {
                    return;
                }

                // remove LayoutTransform from Pane:
                Size size = RenderSize; // original size
                // Clears the inverse scale that was applied for the old Viewbox.
                LayoutTransform = Transform.Identity;
                // A zero RenderSize means the control has not been laid out yet. There is then
                // nothing to restore, and dividing it would give 0.
                if (size.Width > 0 && size.Height > 0)
                {
                    // restore original sizes
                    double oldScaleX = _prevScaleX;
                    double oldScaleY = _prevScaleY;
                    _prevScaleX = _prevScaleY = 1.0;
                    // Converts the scaled size back. For example, with RenderSize 200 and a
                    // previous scale of 0.5, Width becomes 200 / 0.5 = 400.
                    Width = size.Width / oldScaleX;
                    Height = size.Height / oldScaleY;
                }

                _vb.SizeChanged -= ViewboxSizeChanged;
                _vb = null;
            }

            if (vbh != null)
            {
                _vb = vbh;
                vbh.SizeChanged += ViewboxSizeChanged;

                // A Viewbox gives its child unlimited space, so an unsized control gets a fixed
                // 400 x 400 to measure against.
                if (double.IsNaN(Width) || double.IsNaN(Height))
                {
                    Width = 400;
                    Height = 400;
                }
            }
        }

        /// <summary>
        /// Cancels the Viewbox scale by applying its inverse as LayoutTransform. Width and Height
        /// are then rescaled, so the control fills the same area at a readable size. The Viewbox's
        /// first visual child is expected to be a ContainerVisual carrying a ScaleTransform.
        /// Without one, nothing changes.
        /// </summary>
        private void ViewboxSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var vb = (Viewbox)sender;
            var st = ((ContainerVisual)VisualTreeHelper.GetChild(vb, 0)).Transform as ScaleTransform;
            if (st != null)
            {
                LayoutTransform = (Transform)st.Inverse;

                Size size = RenderSize;
                // Skipped before the first layout, because a zero RenderSize would set Width and
                // Height to 0.
                if (size.Width > 0 && size.Height > 0)
                {
                    // restore original sizes
                    double oldScaleX = _prevScaleX;
                    double oldScaleY = _prevScaleY;
                    _prevScaleX = st.ScaleX;
                    _prevScaleY = st.ScaleY;
                    // The size is rescaled from the old scale to the new one. For example, with
                    // RenderSize 400, an old scale of 1 and a new scale of 0.5, Width becomes 400
                    // * 0.5 / 1 = 200.
                    Width = size.Width * st.ScaleX / oldScaleX;
                    Height = size.Height * st.ScaleY / oldScaleY;
                }
            }
        }

        /// <summary>
        /// The side views are shown through the tool Frame. FlowDirection is therefore pushed to
        /// each view that has been created. Views created later start with their own default.
        /// </summary>
        private void OnFlowDirectionChanged(object sender, EventArgs e)
        {
            FlowDirection fd = FlowDirection;
            if (_outlinesView != null)
            {
                _outlinesView.FlowDirection = fd;
            }
            if (_pageSettingsView != null)
            {
                _pageSettingsView.FlowDirection = fd;
            }
            if (_parametersView != null) {
                _parametersView.FlowDirection = fd;
            }
        }

        #endregion

        #region ** MainToolbar support

        // Document List

        /// <summary>
        /// Gets the <see cref="C1ComboBox"/> control for showing
        /// the <see cref="FlexViewer.DocumentListVisible">Document List</see>.
        /// </summary>
        public C1ComboBox DocumentListCombo
        {
            get
            {
                return _documentListCombo;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document list should be shown on the toolbar.
        /// </summary>
        public bool DocumentListVisible
        {
            get { return (bool)GetValue(DocumentListVisibleProperty); }
            set { SetValue(DocumentListVisibleProperty, value); }
        }

        private static void OnDocumentListVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (FlexViewer)d;
            // The toolbar exists only after the template is applied. A change made before that is
            // picked up when the toolbar is bound.
            var mt = fv._mainToolbar;
            if (mt != null)
            {
                mt.UpdateCustomItemVisibility();
            }
        }

        /// <summary>
        /// Gets or sets the width the document list area.
        /// </summary>
        public double DocumentListWidth
        {
            get { return (double)GetValue(DocumentListWidthProperty); }
            set { SetValue(DocumentListWidthProperty, value); }
        }

        private static void OnDocumentListWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (FlexViewer)d;
            var mt = fv._mainToolbar;
            if (mt != null)
            {
                mt.UpdateDocumentListWidth();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document list button should be shown on the toolbar.
        /// </summary>
        public bool OpenButtonVisible
        {
            get { return (bool)GetValue(OpenButtonVisibleProperty); }
            set { SetValue(OpenButtonVisibleProperty, value); }
        }

        private static void OnOpenButtonVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (FlexViewer)d;
            var mt = fv._mainToolbar;
            if (mt != null)
            {
                mt.UpdateCustomItemVisibility();
            }
        }

        /// <summary>
        /// Gets or sets a tooltip for the open document button.
        /// </summary>
        public string OpenButtonToolTip
        {
            get { return (string)GetValue(OpenButtonToolTipProperty); }
            set { SetValue(OpenButtonToolTipProperty, value); }
        }

        private static void OnOpenButtonToolTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (FlexViewer)d;
            var mt = fv._mainToolbar;
            if (mt != null)
            {
                mt.UpdateOpenButtonToolTip();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the close document button should be shown on the toolbar.
        /// </summary>
        public bool CloseButtonVisible
        {
            get { return (bool)GetValue(CloseButtonVisibleProperty); }
            set { SetValue(CloseButtonVisibleProperty, value); }
        }

        private static void OnCloseButtonVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (FlexViewer)d;
            var mt = fv._mainToolbar;
            if (mt != null)
            {
                mt.UpdateCustomItemVisibility();
            }
        }

        /// <summary>
        /// Gets or sets a tooltip for the close document button.
        /// </summary>
        public string CloseButtonToolTip
        {
            get { return (string)GetValue(CloseButtonToolTipProperty); }
            set { SetValue(CloseButtonToolTipProperty, value); }
        }

        private static void OnCloseButtonToolTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (FlexViewer)d;
            var mt = fv._mainToolbar;
            if (mt != null)
            {
                mt.UpdateCloseButtonToolTip();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether buttons for navigation Backward/Forward should be shown on the toolbar.
        /// </summary>
        public bool BackwardForwardVisible
        {
            get { return (bool)GetValue(BackwardForwardVisibleProperty); }
            set { SetValue(BackwardForwardVisibleProperty, value); }
        }

        private static void OnBackwardForwardVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (FlexViewer)d;
            var mt = fv._mainToolbar;
            if (mt != null)
            {
                mt.UpdateBackwardForwardVisibility();
            }
        }

        #endregion

        #region ** FlexViewerToolbarPane support

        /// <summary>
        /// Both handlers recompute the tool column. The layout root handler reacts to overall
        /// resizes. The tool frame handler reacts to the user dragging the splitter.
        /// </summary>
        private void InitLayout()
        {
            _layoutRoot.SizeChanged += LayoutRoot_SizeChanged;
            _toolFrame.SizeChanged += ToolFrame_SizeChanged;
        }

        private void DoneLayout()
        {
            _layoutRoot.SizeChanged -= LayoutRoot_SizeChanged;
            _toolFrame.SizeChanged -= ToolFrame_SizeChanged;
        }


        // MinToolFrameWidth property.

        /// <summary>
        /// Gets or sets the minimum allowed width of the tool area of the document viewer.
        /// </summary>
        public double MinToolFrameWidth
        {
            get { return (double)GetValue(MinToolFrameWidthProperty); }
            set { SetValue(MinToolFrameWidthProperty, value); }
        }

        private static void OnMinToolFrameWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).UpdateMinToolFrameWidth((double)e.NewValue);
        }

        /// <summary>
        /// Negative values are treated as 0, and the new limit takes effect on the next layout pass
        /// of the tool frame.
        /// </summary>
        private void UpdateMinToolFrameWidth(double value)
        {
            if (value < 0)
            {
                value = 0;
            }
            _minToolFrameWidth = value;
            UpdateToolFrameVisibility();
        }

        // MinViewerPaneWidth property.

        /// <summary>
        /// Gets or sets the minimum allowed width of the preview area of the document viewer.
        /// </summary>
        public double MinViewerPaneWidth
        {
            get { return (double)GetValue(MinViewerPaneWidthProperty); }
            set { SetValue(MinViewerPaneWidthProperty, value); }
        }

        private static void OnMinViewerPaneWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).UpdateMinViewerPaneWidth((double)e.NewValue);
        }

        /// <summary>
        /// Negative values are treated as 0. A larger minimum for the preview leaves less room for
        /// the tool frame and can hide it.
        /// </summary>
        private void UpdateMinViewerPaneWidth(double value)
        {
            if (value < 0)
            {
                value = 0;
            }
            _minViewerPaneWidth = value;
            UpdateToolFrameVisibility();
        }

        // SplitterWidth property.

        /// <summary>
        /// Gets or sets the splitter width.
        /// </summary>
        public double SplitterWidth
        {
            get { return (double)GetValue(SplitterWidthProperty); }
            set { SetValue(SplitterWidthProperty, value); }
        }

        private static void OnSplitterWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).UpdateSplitterWidth((double)e.NewValue);
        }

        /// <summary>
        /// The splitter is never narrower than 2 pixels, so it can still be grabbed.
        /// </summary>
        private void UpdateSplitterWidth(double value)
        {
            if (value < 2)
            {
                value = 2;
            }
            _splitterWidth = value;
            UpdateToolFrameVisibility();
        }

        // ToolFrameWidth property.

        /// <summary>
        /// Gets or sets the width of Tools section within the document viewer.
        /// </summary>
        public double ToolFrameWidth
        {
            get { return (double)GetValue(ToolFrameWidthProperty); }
            set { SetValue(ToolFrameWidthProperty, value); }
        }

        private static void OnToolFrameWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).UpdateToolFrameWidth((double)e.NewValue);
        }

        /// <summary>
        /// Ignored while this class is setting the width itself. That change came from layout, and
        /// storing it again would only repeat the feedback loop. Negative values are treated as 0.
        /// </summary>
        private void UpdateToolFrameWidth(double value)
        {
            if (!_innerLayoutChange)
            {
                if (value < 0)
                {
                    value = 0;
                }
                _toolFrameWidth = value;
                UpdateToolFrameVisibility();
            }
        }

        // ToolFrameVisible 

        /// <summary>
        /// Gets a value indicating whether the tool frame is currently shown.
        /// </summary>
        public bool ToolFrameVisible
        {
            get
            {
                return _toolFrameVisible;
            }
            // The visible state is changed by layout code only. _innerLayoutChange is held so the
            // column changes made here do not write back into ToolFrameWidth.
            internal set
            {
                if (_toolFrameVisible != value)
                {
                    _toolFrameVisible = value;
                    _innerLayoutChange = true;
                    if (value)
                    {
                        _splitter.Visibility = Visibility.Visible;
                        _toolFrame.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _toolFrame.Visibility = Visibility.Collapsed;
                        // The column is zeroed, not just hidden. Otherwise its MinWidth would
                        // still reserve space in the grid.
                        _toolColumn.MinWidth = 0;
                        _toolColumn.Width = new GridLength(0, GridUnitType.Pixel);
                        _splitter.Visibility = Visibility.Collapsed;
                    }
                    _innerLayoutChange = false;
                }
            }
        }

        // ToolFrameActive 

        internal bool ToolFrameActive
        {
            get
            {
                return _toolFrameActive;
            }
            // Activating lays out and shows the frame if there is room. Deactivating hides it and
            // navigates to null. RemoveBackEntry stops the Frame from keeping the last view in its
            // back history. The toolbar is told in both cases, and also when the value did not
            // change.
            set
            {
                if (_toolFrameActive != value)
                {
                    _toolFrameActive = value;
                    if (value)
                    {
                        UpdateToolFrameVisibility();
                    }
                    else
                    {
                        ToolFrameVisible = false;
                        _toolFrame.Navigate((Uri)null);
                        _toolFrame.NavigationService.RemoveBackEntry();
                    }
                }
                if ((object)_mainToolbar != null) {
                    _mainToolbar.OnUpdateToolFrameContent();
                }
            }
        }

        private void LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateToolFrameVisibility();
        }

        /// <summary>
        /// A width change that comes from the user dragging the splitter is saved in
        /// ToolFrameWidth. It then survives later layout passes.
        /// </summary>
        private void ToolFrame_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!_innerLayoutChange)
            {
                ToolFrameWidth = _toolFrame.ActualWidth;
            }
        }

        /// <summary>
        /// Fits the tool frame between its minimum width and the space left after the splitter and
        /// the minimum preview width. The frame is hidden when even its minimum does not fit. For
        /// example, with the defaults (splitter 6, preview 340, tool minimum 100), a root 800 wide
        /// allows up to 454, so the default width of 192 is kept. A root 400 wide allows only 54,
        /// which is under 100, so the frame is hidden.
        /// </summary>
        private void UpdateToolFrameVisibility()
        {
            if (_toolFrameActive)
            {
                double maxTFWidth = _layoutRoot.ActualWidth - _splitterWidth - _minViewerPaneWidth;
                if (maxTFWidth < _minToolFrameWidth)
                {
                    ToolFrameVisible = false;
                }
                else
                {
                    _innerLayoutChange = true;

                    // Min and Max are also set on the column, so dragging the splitter cannot push
                    // past them.
                    _toolColumn.MinWidth = _minToolFrameWidth;
                    _toolColumn.MaxWidth = maxTFWidth;
                    // The stored width is clamped in place. The clamped value is what the next
                    // recompute starts from.
                    if (_toolFrameWidth < _minToolFrameWidth)
                    {
                        _toolFrameWidth = _minToolFrameWidth;
                    }
                    if (_toolFrameWidth > maxTFWidth)
                    {
                        _toolFrameWidth = maxTFWidth;
                    }
                    _toolColumn.Width = new GridLength(_toolFrameWidth, GridUnitType.Pixel);
                    _splitter.Width = _splitterWidth;

                    _innerLayoutChange = false;

                    ToolFrameVisible = true;
                }
            }
        }

        #endregion

        #region ** FlexViewerPane support

        /// <summary>
        /// Hooks the pane and copies every setting to it. Min and max zoom are set before
        /// ZoomFactor, so the factor is applied against the final limits. Paginated and then
        /// DocumentSource are set last, so the document is opened with every other setting already
        /// in place.
        /// </summary>
        internal void InitPreviewHost()
        {
            var fvp = _fvp;
            fvp.PropertyChanged += ViewerPane_PropertyChanged;
            fvp.OpenAction += ViewerPane_OpenAction;
            fvp.CloseAction += ViewerPane_CloseAction;

            fvp.OpenExportedFile = OpenExportedFile;
            fvp.SelectMouseMode = SelectMouseMode;
            fvp.OpenActionEnabled = OpenActionEnabled;
            fvp.CloseActionEnabled = CloseActionEnabled;
            fvp.LimitSearchToCurrentPage = LimitSearchToCurrentPage;
            fvp.RotateView = RotateView;
            fvp.NonPaginatedContentAlignment = NonPaginatedContentAlignment;
            fvp.ScrollBars = ScrollBars;
            fvp.Continuous = Continuous;
            fvp.WideLayout = WideLayout;
            fvp.FacingPages = FacingPages;
            fvp.PageRows = PageRows;
            fvp.PageColumns = PageColumns;
            fvp.ZoomMode = ZoomMode;
            fvp.MinZoomFactor = MinZoomFactor;
            fvp.MaxZoomFactor = MaxZoomFactor;
            fvp.ZoomFactor = ZoomFactor;
            fvp.LinkOverpan = LinkOverpan;
            fvp.PageOverpan = PageOverpan;
            fvp.PageSpacing = PageSpacing;
            fvp.PageAreaPadding = PageAreaPadding;
            fvp.LoadingPageSize = LoadingPageSize;
            fvp.PageAreaBackground = PageAreaBackground;
            fvp.PageBackground = PageBackground;
            fvp.LoadingPageForeground = LoadingPageForeground;
            fvp.FindMatchHighlightBrush = FindMatchHighlightBrush;
            fvp.ActiveFindMatchHighlightBrush = ActiveFindMatchHighlightBrush;
            fvp.SelectionHighlightBrush = SelectionHighlightBrush;
            fvp.TouchGripBackground = TouchGripBackground;
            fvp.TouchGripBorderBrush = TouchGripBorderBrush;
            fvp.ThumbAreaBackground = ThumbAreaBackground;
            fvp.ThumbHotBackground = ThumbHotBackground;
            fvp.ThumbSelectedBackground = ThumbSelectedBackground;
            fvp.ThumbPressedBackground = ThumbPressedBackground;
            fvp.ThumbPageBackground = ThumbPageBackground;
            fvp.ThumbPageNumBackground = ThumbPageNumBackground;
            fvp.ThumbPageNumForeground = ThumbPageNumForeground;
            fvp.AllowThumbView = AllowThumbView;
            fvp.ThumbViewMode = ThumbViewMode;
            fvp.ThumbScrollDirection = ThumbScrollDirection;
            fvp.ThumbPagePreviewSize = ThumbPagePreviewSize;
            fvp.ThumbAreaPadding = ThumbAreaPadding;
            fvp.ThumbPadding = ThumbPadding;
            fvp.ThumbPageNumSize = ThumbPageNumSize;
            fvp.ThumbPageNumFontSize = ThumbPageNumFontSize;
            fvp.ThumbPageNumSpacing = ThumbPageNumSpacing;
            fvp.PageRefreshRate = PageRefreshRate;
            fvp.UseAsyncRendering = UseAsyncRendering;

            fvp.Paginated = Paginated;

            fvp.DocumentSource = DocumentSource;
        }

        internal void DonePreviewHost()
        {
            _fvp.PropertyChanged -= ViewerPane_PropertyChanged;
            _fvp.OpenAction -= ViewerPane_OpenAction;
            _fvp.CloseAction -= ViewerPane_CloseAction;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can view exported documents within the viewer.
        /// </summary>
        public bool OpenExportedFile
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.OpenExportedFile;
                }
                else
                {
                    return (bool)GetValue(OpenExportedFileProperty);
                }
            }
            set
            {
                // The same pattern is used by the pane-backed properties below. When the value
                // differs from the stored one, SetValue runs the change callback. When it is
                // equal, the callback would not fire, yet the pane may have drifted through its
                // own UI. The value is then pushed to the pane directly.
                if (value != (bool)GetValue(OpenExportedFileProperty))
                {
                    SetValue(OpenExportedFileProperty, value);
                }
                else
                {
                    SetOpenExportedFile(value);
                }
            }
        }

        private static void OnOpenExportedFileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetOpenExportedFile((bool)e.NewValue);
        }

        /// <summary>
        /// Before Init the value only sits in the dependency property. InitPreviewHost copies it to
        /// the pane later. The other Set... helpers below follow the same rule.
        /// </summary>
        private void SetOpenExportedFile(bool value)
        {
            if (_initialized)
            {
                _fvp.OpenExportedFile = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the mouse acts as selection tool in the viewer.
        /// </summary>
        public bool SelectMouseMode
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.SelectMouseMode;
                }
                else
                {
                    return (bool)GetValue(SelectMouseModeProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(SelectMouseModeProperty))
                {
                    SetValue(SelectMouseModeProperty, value);
                }
                else
                {
                    SetSelectMouseMode(value);
                }
            }
        }

        private static void OnSelectMouseModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetSelectMouseMode((bool)e.NewValue);
        }

        private void SetSelectMouseMode(bool value)
        {
            if (_initialized)
            {
                _fvp.SelectMouseMode = value;
            }
        }
        /// <summary>
        /// Occurs when user clicks Open action in default UI.
        /// </summary>
        public event EventHandler<EventArgs> OpenAction;

        /// <summary>
        /// Gets or sets a value indicating whether the user can open (load) a document within the viewer.
        /// </summary>
        public bool OpenActionEnabled
        {
            get
            {
                if (_initialized)
                {
                    // Reads the pane's internal value rather than its public one. It may therefore
                    // differ from what was last set.
                    return _fvp.OpenActionEnabledInternal;
                }
                else
                {
                    return (bool)GetValue(OpenActionEnabledProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(OpenActionEnabledProperty))
                {
                    SetValue(OpenActionEnabledProperty, value);
                }
                else
                {
                    SetOpenActionEnabled(value);
                }
            }
        }

        private static void OnOpenActionEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetOpenActionEnabled((bool)e.NewValue);
        }

        private void SetOpenActionEnabled(bool value)
        {
            if (_initialized)
            {
                _fvp.OpenActionEnabled = value;
            }
        }
        /// <summary>
        /// Occurs when user clicks Close action in default UI.
        /// </summary>
        public event EventHandler<EventArgs> CloseAction;

        /// <summary>
        /// Gets or sets a value indicating whether the user can close an opened document.
        /// </summary>
        public bool CloseActionEnabled
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.CloseActionEnabledInternal;
                }
                else
                {
                    return (bool)GetValue(CloseActionEnabledProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(CloseActionEnabledProperty))
                {
                    SetValue(CloseActionEnabledProperty, value);
                }
                else
                {
                    SetCloseActionEnabled(value);
                }
            }
        }

        private static void OnCloseActionEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetCloseActionEnabled((bool)e.NewValue);
        }

        private void SetCloseActionEnabled(bool value)
        {
            if (_initialized)
            {
                _fvp.CloseActionEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the document preview refresh rate (the number of
        /// pages to be generated before the viewer updates the preview).
        /// </summary>
        public int PageRefreshRate
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.PageRefreshRate;
                }
                else
                {
                    return (int)GetValue(PageRefreshRateProperty);
                }
            }
            set
            {
                if (value != (int)GetValue(PageRefreshRateProperty))
                {
                    SetValue(PageRefreshRateProperty, value);
                }
                else
                {
                    SetPageRefreshRate(value);
                }
            }
        }

        private static void OnPageRefreshRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetPageRefreshRate((int)e.NewValue);
        }

        private void SetPageRefreshRate(int value)
        {
            if (_initialized)
            {
                _fvp.PageRefreshRate = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the preview for the paginated document should
        /// be generated in a separate thread asynchronously.
        /// </summary>
        public bool UseAsyncRendering
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.UseAsyncRendering;
                }
                else
                {
                    return (bool)GetValue(UseAsyncRenderingProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(UseAsyncRenderingProperty))
                {
                    SetValue(UseAsyncRenderingProperty, value);
                }
                else
                {
                    SetUseAsyncRendering(value);
                }
            }
        }

        private static void OnUseAsyncRenderingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetUseAsyncRendering((bool)e.NewValue);
        }

        private void SetUseAsyncRendering(bool value)
        {
            if (_initialized)
            {
                _fvp.UseAsyncRendering = value;
            }
        }

        /// <summary>
        /// Gets or sets a document source for the contents to be displayed by the viewer.
        /// </summary>
        public C1DocumentSource DocumentSource
        {
            get { if (_initialized) return _fvp.DocumentSource; else return (C1DocumentSource)GetValue(DocumentSourceProperty); }
            // A reference comparison. Setting the same source object again skips SetValue and goes
            // straight to the pane.
            set { if ((object)value != GetValue(DocumentSourceProperty)) SetValue(DocumentSourceProperty, value); else SetDocumentSource(value); }
        }

        private static void OnDocumentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetDocumentSource((C1DocumentSource)e.NewValue);
        }

        private void SetDocumentSource(C1DocumentSource docSource)
        {
            if (_initialized)
            {
                _fvp.DocumentSource = docSource;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the document shown in the viewer is paginated; or sets the value that
        /// determines whether the document should be treated by the viewer as paginated even if the document source has
        /// no information about pagination.
        /// </summary>
        /// <remarks>
        /// <para>
        /// When getting the value, this property returns <b>null</b> if there is no loaded document, otherwise returns
        /// <b>true</b> if the document is paginated or <b>false</b> if it is not paginated.
        /// </para>
        /// <para>
        /// When this property is set to <b>true</b> or <b>false</b>, the viewer behaves as if the document is paginated or
        /// non-paginated regardless of the document source settings. Setting the value to <b>null</b> makes the viewer use
        /// the information about document pagination obtained from the document source.
        /// </para>
        /// </remarks>
        public bool? Paginated
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.Paginated;
                }
                else
                {
                    return (bool?)GetValue(PaginatedProperty);
                }
            }
            set
            {
                // With bool?, null compares equal only to null. Going from null to false counts as
                // a change.
                if (value != (bool?)GetValue(PaginatedProperty))
                {
                    SetValue(PaginatedProperty, value);
                }
                else
                {
                    SetPaginated(value);
                }
            }
        }

        private static void OnPaginatedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetPaginated((bool?)e.NewValue);
        }

        private void SetPaginated(bool? value)
        {
            if (_initialized)
            {
                _fvp.Paginated = value;
            }
        }

        /// <summary>
        /// Gets or sets the display rotation.
        /// </summary>
        public FlexViewerRotateView RotateView
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.RotateView;
                }
                else
                {
                    return (FlexViewerRotateView)GetValue(RotateViewProperty);
                }
            }
            set
            {
                if (value != (FlexViewerRotateView)GetValue(RotateViewProperty))
                {
                    SetValue(RotateViewProperty, value);
                }
                else
                {
                    SetRotateView(value);
                }
            }
        }

        private static void OnRotateViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetRotateView((FlexViewerRotateView)e.NewValue);
        }

        private void SetRotateView(FlexViewerRotateView value)
        {
            if (_initialized)
            {
                _fvp.RotateView = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of contents displayed from non-paginated documents.
        /// </summary>
        public FlexViewerContentAlignment NonPaginatedContentAlignment
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.NonPaginatedContentAlignment;
                }
                else
                {
                    return (FlexViewerContentAlignment)GetValue(NonPaginatedContentAlignmentProperty);
                }
            }
            set
            {
                if (value != (FlexViewerContentAlignment)GetValue(NonPaginatedContentAlignmentProperty))
                {
                    SetValue(NonPaginatedContentAlignmentProperty, value);
                }
                else
                {
                    SetNonPaginatedContentAlignment(value);
                }
            }
        }

        private static void OnNonPaginatedContentAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetNonPaginatedContentAlignment((FlexViewerContentAlignment)e.NewValue);
        }

        private void SetNonPaginatedContentAlignment(FlexViewerContentAlignment value)
        {
            if (_initialized)
            {
                _fvp.NonPaginatedContentAlignment = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show scroll bars in the preview pane.
        /// </summary>
        public FlexViewerScrollBars ScrollBars
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ScrollBars;
                }
                else
                {
                    return (FlexViewerScrollBars)GetValue(ScrollBarsProperty);
                }
            }
            set
            {
                if (value != (FlexViewerScrollBars)GetValue(ScrollBarsProperty))
                {
                    SetValue(ScrollBarsProperty, value);
                }
                else
                {
                    SetScrollBars(value);
                }
            }
        }

        private static void OnScrollBarsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetScrollBars((FlexViewerScrollBars)e.NewValue);
        }

        private void SetScrollBars(FlexViewerScrollBars value)
        {
            if (_initialized)
            {
                _fvp.ScrollBars = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the pages of paginated document should be shown in continuous manner.
        /// </summary>
        public bool Continuous
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.Continuous;
                }
                else
                {
                    return (bool)GetValue(ContinuousProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(ContinuousProperty))
                {
                    SetValue(ContinuousProperty, value);
                }
                else
                {
                    SetContinuous(value);
                }
            }
        }

        private static void OnContinuousChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetContinuous((bool)e.NewValue);
        }

        private void SetContinuous(bool value)
        {
            if (_initialized)
            {
                _fvp.Continuous = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the viewer can fit each page horizontally
        /// if all pages being displayed are narrower than the viewer width.
        /// </summary>
        public bool WideLayout
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.WideLayout;
                }
                else
                {
                    return (bool)GetValue(WideLayoutProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(WideLayoutProperty))
                {
                    SetValue(WideLayoutProperty, value);
                }
                else
                {
                    SetWideLayout(value);
                }
            }
        }

        private static void OnWideLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetWideLayout((bool)e.NewValue);
        }

        private void SetWideLayout(bool value)
        {
            if (_initialized)
            {
                _fvp.WideLayout = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether more than one page is shown as minumum in the viewer.
        /// </summary>
        public bool FacingPages
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.FacingPages;
                }
                else
                {
                    return (bool)GetValue(FacingPagesProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(FacingPagesProperty))
                {
                    SetValue(FacingPagesProperty, value);
                }
                else
                {
                    SetFacingPages(value);
                }
            }
        }

        private static void OnFacingPagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetFacingPages((bool)e.NewValue);
        }

        private void SetFacingPages(bool value)
        {
            if (_initialized)
            {
                _fvp.FacingPages = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of rows shown together in the viewer.
        /// </summary>
        public int PageRows
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.PageRows;
                }
                else
                {
                    return (int)GetValue(PageRowsProperty);
                }
            }
            set
            {
                if (value != (int)GetValue(PageRowsProperty))
                {
                    SetValue(PageRowsProperty, value);
                }
                else
                {
                    SetPageRows(value);
                }
            }
        }

        private static void OnPageRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetPageRows((int)e.NewValue);
        }

        private void SetPageRows(int value)
        {
            if (_initialized)
            {
                _fvp.PageRows = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of columns shown together in the viewer.
        /// </summary>
        public int PageColumns
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.PageColumns;
                }
                else
                {
                    return (int)GetValue(PageColumnsProperty);
                }
            }
            set
            {
                if (value != (int)GetValue(PageColumnsProperty))
                {
                    SetValue(PageColumnsProperty, value);
                }
                else
                {
                    SetPageColumns(value);
                }
            }
        }

        private static void OnPageColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetPageColumns((int)e.NewValue);
        }

        private void SetPageColumns(int value)
        {
            if (_initialized)
            {
                _fvp.PageColumns = value;
            }
        }

        /// <summary>
        /// Gets or sets the zoom mode.
        /// </summary>
        public FlexViewerZoomMode ZoomMode
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ZoomMode;
                }
                else
                {
                    return (FlexViewerZoomMode)GetValue(ZoomModeProperty);
                }
            }
            set
            {
                if (value != (FlexViewerZoomMode)GetValue(ZoomModeProperty))
                {
                    SetValue(ZoomModeProperty, value);
                }
                else
                {
                    SetZoomMode(value);
                }
            }
        }

        private static void OnZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetZoomMode((FlexViewerZoomMode)e.NewValue);
        }

        private void SetZoomMode(FlexViewerZoomMode value)
        {
            if (_initialized)
            {
                _fvp.ZoomMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor for the viewer (the size of document pages relative to the original size).
        /// </summary>
        public double ZoomFactor
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ZoomFactor;
                }
                else
                {
                    return (double)GetValue(ZoomFactorProperty);
                }
            }
            set
            {
                if (value != (double)GetValue(ZoomFactorProperty))
                {
                    SetValue(ZoomFactorProperty, value);
                }
                else
                {
                    SetZoomFactor(value);
                }
            }
        }

        private static void OnZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetZoomFactor((double)e.NewValue);
        }

        private void SetZoomFactor(double value)
        {
            // Zero or negative throws. This applies before initialization as well, because the
            // callback runs whenever the dependency property changes.
            if (value <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (_initialized)
            {
                _fvp.ZoomFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum zoom factor (0 to 1) available for the viewer.
        /// </summary>
        public double MinZoomFactor
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.MinZoomFactor;
                }
                else
                {
                    return (double)GetValue(MinZoomFactorProperty);
                }
            }
            set
            {
                if (value != (double)GetValue(MinZoomFactorProperty))
                {
                    SetValue(MinZoomFactorProperty, value);
                }
                else
                {
                    SetMinZoomFactor(value);
                }
            }
        }

        private static void OnMinZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetMinZoomFactor((double)e.NewValue);
        }

        private void SetMinZoomFactor(double value)
        {
            // MinZoomFactor must be above 0. The upper bound of 1 given in its description is not
            // checked here.
            if (value <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (_initialized)
            {
                _fvp.MinZoomFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum zoom factor available for the viewer.
        /// </summary>
        public double MaxZoomFactor
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.MaxZoomFactor;
                }
                else
                {
                    return (double)GetValue(MaxZoomFactorProperty);
                }
            }
            set
            {
                if (value != (double)GetValue(MaxZoomFactorProperty))
                {
                    SetValue(MaxZoomFactorProperty, value);
                }
                else
                {
                    SetMaxZoomFactor(value);
                }
            }
        }

        private static void OnMaxZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetMaxZoomFactor((double)e.NewValue);
        }

        private void SetMaxZoomFactor(double value)
        {
            // MaxZoomFactor must be above 0. Nothing here checks it against MinZoomFactor.
            if (value <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (_initialized)
            {
                _fvp.MaxZoomFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets the pixel size used by the viewer to make links in the document easier to follow with the mouse.
        /// </summary>
        public Size LinkOverpan
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.LinkOverpan;
                }
                else
                {
                    return (Size)GetValue(LinkOverpanProperty);
                }
            }
            set
            {
                if (value != (Size)GetValue(LinkOverpanProperty))
                {
                    SetValue(LinkOverpanProperty, value);
                }
                else
                {
                    SetLinkOverpan(value);
                }
            }
        }

        private static void OnLinkOverpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetLinkOverpan((Size)e.NewValue);
        }

        private void SetLinkOverpan(Size value)
        {
            if (_initialized)
            {
                _fvp.LinkOverpan = value;
            }
        }

        /// <summary>
        /// Gets or sets the pixel size used by the viewer to make pages easier to navigate with the mouse.
        /// </summary>
        /// <remarks>
        /// When the offset of mouse cursor from the nearest edge of currently active page until the mouse cursor
        /// stays on the neighbouring page becomes greater than <see cref="PageOverpan"/> (in both vertical and
        /// horizontal directions), the neighbouring page becomes the new active page.
        /// <para>
        /// <see cref="PageOverpan"/> property was introduced for viewer controls to provide the similar user
        /// experience as in Adobe Reader. In Adobe viewers the scrolling speed increases when you move the mouse cursor
        /// slightly beyond the document edge. This effect makes it easier to switch pages in continuous view, because
        /// you don't have to aim at the exact pixel while holding the mouse button.
        /// </para><para>
        /// The default <see cref="PageOverpan"/> value is <b>(0,60)</b>. If you set 
        /// <see cref="PageOverpan"/> to the size less that <b>(0, 0)</b>, it will not affect the
        /// behavior of the viewer.
        /// </para>
        /// </remarks>
        public Size PageOverpan
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.PageOverpan;
                }
                else
                {
                    return (Size)GetValue(PageOverpanProperty);
                }
            }
            set
            {
                if (value != (Size)GetValue(PageOverpanProperty))
                {
                    SetValue(PageOverpanProperty, value);
                }
                else
                {
                    SetPageOverpan(value);
                }
            }
        }

        private static void OnPageOverpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetPageOverpan((Size)e.NewValue);
        }

        private void SetPageOverpan(Size value)
        {
            if (_initialized)
            {
                _fvp.PageOverpan = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical and horizontal distance between neighbouring pages displayed by the viewer.
        /// </summary>
        public Size PageSpacing
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.PageSpacing;
                }
                else
                {
                    return (Size)GetValue(PageSpacingProperty);
                }
            }
            set
            {
                if (value != (Size)GetValue(PageSpacingProperty))
                {
                    SetValue(PageSpacingProperty, value);
                }
                else
                {
                    SetPageSpacing(value);
                }
            }
        }

        private static void OnPageSpacingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetPageSpacing((Size)e.NewValue);
        }

        private void SetPageSpacing(Size value)
        {
            if (_initialized)
            {
                _fvp.PageSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the margin around the preview area in the viewer.
        /// </summary>
        public Thickness PageAreaPadding
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.PageAreaPadding;
                }
                else
                {
                    return (Thickness)GetValue(PageAreaPaddingProperty);
                }
            }
            set
            {
                if (value != (Thickness)GetValue(PageAreaPaddingProperty))
                {
                    SetValue(PageAreaPaddingProperty, value);
                }
                else
                {
                    SetPageAreaPadding(value);
                }
            }
        }

        private static void OnPageAreaPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetPageAreaPadding((Thickness)e.NewValue);
        }

        private void SetPageAreaPadding(Thickness pageAreaPadding)
        {
            if (_initialized)
            {
                _fvp.PageAreaPadding = pageAreaPadding;
            }
        }

        /// <summary>
        /// Gets or sets the size of pages displayed by the viewer while actual pages are rendering asynchronously.
        /// </summary>
        public Size LoadingPageSize
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.LoadingPageSize;
                }
                else
                {
                    return (Size)GetValue(LoadingPageSizeProperty);
                }
            }
            set
            {
                if (value != (Size)GetValue(LoadingPageSizeProperty))
                {
                    SetValue(LoadingPageSizeProperty, value);
                }
                else
                {
                    SetLoadingPageSize(value);
                }
            }
        }

        private static void OnLoadingPageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetLoadingPageSize((Size)e.NewValue);
        }

        private void SetLoadingPageSize(Size value)
        {
            if (_initialized)
            {
                _fvp.LoadingPageSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush to paint preview background behind all pages shown in the viewer
        /// and between pages when spacing between them is greater than zero.
        /// </summary>
        /// <remarks>
        /// This property specifies general background brush used for showing document contents. In the viewers
        /// built with <see cref="FlexViewer"/> this brush is seen for example behind all pages in a document and
        /// in a non-paginated document. To set the background color of individual pages use 
        /// <see cref="PageBackground"/> property instead.
        /// </remarks>
        public SolidColorBrush PageAreaBackground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.PageAreaBackground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(PageAreaBackgroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(PageAreaBackgroundProperty))
                {
                    SetValue(PageAreaBackgroundProperty, value);
                }
                else
                {
                    SetPageAreaBackground(value);
                }
            }
        }

        private static void OnPageAreaBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetPageAreaBackground((SolidColorBrush)e.NewValue);
        }

        private void SetPageAreaBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.PageAreaBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush to show page background in the viewer.
        /// </summary>
        public SolidColorBrush PageBackground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.PageBackground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(PageBackgroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(PageBackgroundProperty))
                {
                    SetValue(PageBackgroundProperty, value);
                }
                else
                {
                    SetPageBackground(value);
                }
            }
        }

        private static void OnPageBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetPageBackground((SolidColorBrush)e.NewValue);
        }

        private void SetPageBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.PageBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush to paint preview surface of pages shown in the viewer while full document is being generated asynchronously.
        /// </summary>
        public SolidColorBrush LoadingPageForeground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.LoadingPageForeground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(LoadingPageForegroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(LoadingPageForegroundProperty))
                {
                    SetValue(LoadingPageForegroundProperty, value);
                }
                else
                {
                    SetLoadingPageForeground(value);
                }
            }
        }

        private static void OnLoadingPageForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetLoadingPageForeground((SolidColorBrush)e.NewValue);
        }

        private void SetLoadingPageForeground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.LoadingPageForeground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for highlighting (non-active) search results in the viewer.
        /// </summary>
        public SolidColorBrush FindMatchHighlightBrush
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.FindMatchHighlightBrush;
                }
                else
                {
                    return (SolidColorBrush)GetValue(FindMatchHighlightBrushProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(FindMatchHighlightBrushProperty))
                {
                    SetValue(FindMatchHighlightBrushProperty, value);
                }
                else
                {
                    SetFindMatchHighlightBrush(value);
                }
            }
        }

        private static void OnFindMatchHighlightBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetFindMatchHighlightBrush((SolidColorBrush)e.NewValue);
        }

        private void SetFindMatchHighlightBrush(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.FindMatchHighlightBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for highlighting an active search results in the viewer. 
        /// </summary>
        public SolidColorBrush ActiveFindMatchHighlightBrush
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ActiveFindMatchHighlightBrush;
                }
                else
                {
                    return (SolidColorBrush)GetValue(ActiveFindMatchHighlightBrushProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(ActiveFindMatchHighlightBrushProperty))
                {
                    SetValue(ActiveFindMatchHighlightBrushProperty, value);
                }
                else
                {
                    SetActiveFindMatchHighlightBrush(value);
                }
            }
        }

        private static void OnActiveFindMatchHighlightBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetActiveFindMatchHighlightBrush((SolidColorBrush)e.NewValue);
        }

        private void SetActiveFindMatchHighlightBrush(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.ActiveFindMatchHighlightBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for painting the text selection background in the viewer.
        /// </summary>
        public SolidColorBrush SelectionHighlightBrush
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.SelectionHighlightBrush;
                }
                else
                {
                    return (SolidColorBrush)GetValue(SelectionHighlightBrushProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(SelectionHighlightBrushProperty))
                {
                    SetValue(SelectionHighlightBrushProperty, value);
                }
                else
                {
                    SetSelectionHighlightBrush(value);
                }
            }
        }

        private static void OnSelectionHighlightBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetSelectionHighlightBrush((SolidColorBrush)e.NewValue);
        }

        private void SetSelectionHighlightBrush(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.SelectionHighlightBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the background brush for the touch grip drawn by the viewer in the touch mode. 
        /// </summary>
        public SolidColorBrush TouchGripBackground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.TouchGripBackground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(TouchGripBackgroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(TouchGripBackgroundProperty))
                {
                    SetValue(TouchGripBackgroundProperty, value);
                }
                else
                {
                    SetTouchGripBackground(value);
                }
            }
        }

        private static void OnTouchGripBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetTouchGripBackground((SolidColorBrush)e.NewValue);
        }

        private void SetTouchGripBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.TouchGripBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the border brush for the touch grip drawn by the viewer in the touch mode. 
        /// </summary>
        public SolidColorBrush TouchGripBorderBrush
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.TouchGripBorderBrush;
                }
                else
                {
                    return (SolidColorBrush)GetValue(TouchGripBorderBrushProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(TouchGripBorderBrushProperty))
                {
                    SetValue(TouchGripBorderBrushProperty, value);
                }
                else
                {
                    SetTouchGripBorderBrush(value);
                }
            }
        }

        private static void OnTouchGripBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetTouchGripBorderBrush((SolidColorBrush)e.NewValue);
        }

        private void SetTouchGripBorderBrush(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.TouchGripBorderBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the thumb view background brush for the viewer. 
        /// </summary>
        public SolidColorBrush ThumbAreaBackground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbAreaBackground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(ThumbAreaBackgroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(ThumbAreaBackgroundProperty))
                {
                    SetValue(ThumbAreaBackgroundProperty, value);
                }
                else
                {
                    SetThumbAreaBackground(value);
                }
            }
        }

        private static void OnThumbAreaBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbAreaBackground((SolidColorBrush)e.NewValue);
        }

        private void SetThumbAreaBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.ThumbAreaBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the background brush for thumbnails highlighted in the viewer.
        /// </summary>
        public SolidColorBrush ThumbHotBackground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbHotBackground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(ThumbHotBackgroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(ThumbHotBackgroundProperty))
                {
                    SetValue(ThumbHotBackgroundProperty, value);
                }
                else
                {
                    SetThumbHotBackground(value);
                }
            }
        }

        private static void OnThumbHotBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbHotBackground((SolidColorBrush)e.NewValue);
        }

        private void SetThumbHotBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.ThumbHotBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the background brush for the highlighted thumbnail in the viewer.
        /// </summary>
        public SolidColorBrush ThumbSelectedBackground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbSelectedBackground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(ThumbSelectedBackgroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(ThumbSelectedBackgroundProperty))
                {
                    SetValue(ThumbSelectedBackgroundProperty, value);
                }
                else
                {
                    SetThumbSelectedBackground(value);
                }
            }
        }

        private static void OnThumbSelectedBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbSelectedBackground((SolidColorBrush)e.NewValue);
        }

        private void SetThumbSelectedBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.ThumbSelectedBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for the thumbnails while the user clicks or drags them to move to another page in the document.
        /// </summary>
        public SolidColorBrush ThumbPressedBackground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbPressedBackground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(ThumbPressedBackgroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(ThumbPressedBackgroundProperty))
                {
                    SetValue(ThumbPressedBackgroundProperty, value);
                }
                else
                {
                    SetThumbPressedBackground(value);
                }
            }
        }

        private static void OnThumbPressedBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbPressedBackground((SolidColorBrush)e.NewValue);
        }

        private void SetThumbPressedBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.ThumbPressedBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush to show thumbnail background in the viewer. 
        /// </summary>
        public SolidColorBrush ThumbPageBackground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbPageBackground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(ThumbPageBackgroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(ThumbPageBackgroundProperty))
                {
                    SetValue(ThumbPageBackgroundProperty, value);
                }
                else
                {
                    SetThumbPageBackground(value);
                }
            }
        }

        private static void OnThumbPageBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbPageBackground((SolidColorBrush)e.NewValue);
        }

        private void SetThumbPageBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.ThumbPageBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush of the thumbnail page number background for the viewer. 
        /// </summary>
        public SolidColorBrush ThumbPageNumBackground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbPageNumBackground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(ThumbPageNumBackgroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(ThumbPageNumBackgroundProperty))
                {
                    SetValue(ThumbPageNumBackgroundProperty, value);
                }
                else
                {
                    SetThumbPageNumBackground(value);
                }
            }
        }

        private static void OnThumbPageNumBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbPageNumBackground((SolidColorBrush)e.NewValue);
        }

        private void SetThumbPageNumBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.ThumbPageNumBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush of the thumbnail page number foreground for the viewer. 
        /// </summary>
        public SolidColorBrush ThumbPageNumForeground
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbPageNumForeground;
                }
                else
                {
                    return (SolidColorBrush)GetValue(ThumbPageNumForegroundProperty);
                }
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(ThumbPageNumForegroundProperty))
                {
                    SetValue(ThumbPageNumForegroundProperty, value);
                }
                else
                {
                    SetThumbPageNumForeground(value);
                }
            }
        }

        private static void OnThumbPageNumForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbPageNumForeground((SolidColorBrush)e.NewValue);
        }

        private void SetThumbPageNumForeground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.ThumbPageNumForeground = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can switch the viewer to the thumb view mode.
        /// </summary>
        public bool AllowThumbView
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.AllowThumbView;
                }
                else
                {
                    return (bool)GetValue(AllowThumbViewProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(AllowThumbViewProperty))
                {
                    SetValue(AllowThumbViewProperty, value);
                }
                else
                {
                    SetAllowThumbView(value);
                }
            }
        }

        private static void OnAllowThumbViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetAllowThumbView((bool)e.NewValue);
        }

        private void SetAllowThumbView(bool value)
        {
            if (_initialized)
            {
                _fvp.AllowThumbView = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the viewer displays a thumb view of document pages.
        /// </summary>
        public bool ThumbViewMode
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbViewMode;
                }
                else
                {
                    return (bool)GetValue(ThumbViewModeProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(ThumbViewModeProperty))
                {
                    SetValue(ThumbViewModeProperty, value);
                }
                else
                {
                    SetThumbViewMode(value);
                }
            }
        }

        private static void OnThumbViewModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbViewMode((bool)e.NewValue);
        }

        private void SetThumbViewMode(bool value)
        {
            if (_initialized)
            {
                _fvp.ThumbViewMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the scrolling direction of the thumb view.
        /// </summary>
        public FlexViewerThumbScrollDirection ThumbScrollDirection
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbScrollDirection;
                }
                else
                {
                    return (FlexViewerThumbScrollDirection)GetValue(ThumbScrollDirectionProperty);
                }
            }
            set
            {
                if (value != (FlexViewerThumbScrollDirection)GetValue(ThumbScrollDirectionProperty))
                {
                    SetValue(ThumbScrollDirectionProperty, value);
                }
                else
                {
                    SetThumbScrollDirection(value);
                }
            }
        }

        private static void OnThumbScrollDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbScrollDirection((FlexViewerThumbScrollDirection)e.NewValue);
        }

        private void SetThumbScrollDirection(FlexViewerThumbScrollDirection value)
        {
            if (_initialized)
            {
                _fvp.ThumbScrollDirection = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of page's thumbnail in the viewer.
        /// </summary>
        public Size ThumbPagePreviewSize
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbPagePreviewSize;
                }
                else
                {
                    return (Size)GetValue(ThumbPagePreviewSizeProperty);
                }
            }
            set
            {
                if (value != (Size)GetValue(ThumbPagePreviewSizeProperty))
                {
                    SetValue(ThumbPagePreviewSizeProperty, value);
                }
                else
                {
                    SetThumbPagePreviewSize(value);
                }
            }
        }

        private static void OnThumbPagePreviewSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbPagePreviewSize((Size)e.NewValue);
        }

        private void SetThumbPagePreviewSize(Size value)
        {
            if (_initialized)
            {
                _fvp.ThumbPagePreviewSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the margin around the thumbs of document in the viewer.
        /// </summary>
        public Thickness ThumbAreaPadding
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbAreaPadding;
                }
                else
                {
                    return (Thickness)GetValue(ThumbAreaPaddingProperty);
                }
            }
            set
            {
                if (value != (Thickness)GetValue(ThumbAreaPaddingProperty))
                {
                    SetValue(ThumbAreaPaddingProperty, value);
                }
                else
                {
                    SetThumbAreaPadding(value);
                }
            }
        }

        private static void OnThumbAreaPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbAreaPadding((Thickness)e.NewValue);
        }

        private void SetThumbAreaPadding(Thickness value)
        {
            if (_initialized)
            {
                _fvp.ThumbAreaPadding = value;
            }
        }

        /// <summary>
        /// Gets or sets the thickness of thumb around each thumb.
        /// </summary>
        public Thickness ThumbPadding
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbPadding;
                }
                else
                {
                    return (Thickness)GetValue(ThumbPaddingProperty);
                }
            }
            set
            {
                if (value != (Thickness)GetValue(ThumbPaddingProperty))
                {
                    SetValue(ThumbPaddingProperty, value);
                }
                else
                {
                    SetThumbPadding(value);
                }
            }
        }

        private static void OnThumbPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbPadding((Thickness)e.NewValue);
        }

        private void SetThumbPadding(Thickness value)
        {
            if (_initialized)
            {
                _fvp.ThumbPadding = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the of thumbnail page number in the viewer.
        /// </summary>
        public Size ThumbPageNumSize
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbPageNumSize;
                }
                else
                {
                    return (Size)GetValue(ThumbPageNumSizeProperty);
                }
            }
            set
            {
                if (value != (Size)GetValue(ThumbPageNumSizeProperty))
                {
                    SetValue(ThumbPageNumSizeProperty, value);
                }
                else
                {
                    SetThumbPageNumSize(value);
                }
            }
        }

        private static void OnThumbPageNumSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbPageNumSize((Size)e.NewValue);
        }

        private void SetThumbPageNumSize(Size value)
        {
            if (_initialized)
            {
                _fvp.ThumbPageNumSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the thumbnail page number font size for the viewer.
        /// </summary>
        public double ThumbPageNumFontSize
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbPageNumFontSize;
                }
                else
                {
                    return (double)GetValue(ThumbPageNumFontSizeProperty);
                }
            }
            set
            {
                if (value != (double)GetValue(ThumbPageNumFontSizeProperty))
                {
                    SetValue(ThumbPageNumFontSizeProperty, value);
                }
                else
                {
                    SetThumbPageNumFontSize(value);
                }
            }
        }

        private static void OnThumbPageNumFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbPageNumFontSize((double)e.NewValue);
        }

        private void SetThumbPageNumFontSize(double value)
        {
            if (_initialized)
            {
                _fvp.ThumbPageNumFontSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the thumbnail page number distance from thumbnail preview for the viewer.
        /// </summary>
        public double ThumbPageNumSpacing
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.ThumbPageNumSpacing;
                }
                else
                {
                    return (double)GetValue(ThumbPageNumSpacingProperty);
                }
            }
            set
            {
                if (value != (double)GetValue(ThumbPageNumSpacingProperty))
                {
                    SetValue(ThumbPageNumSpacingProperty, value);
                }
                else
                {
                    SetThumbPageNumSpacing(value);
                }
            }
        }

        private static void OnThumbPageNumSpacingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetThumbPageNumSpacing((double)e.NewValue);
        }

        private void SetThumbPageNumSpacing(double value)
        {
            if (_initialized)
            {
                _fvp.ThumbPageNumSpacing = value;
            }
        }

        /// <summary>
        /// Keeps the toolbar, search bar, status bar and tool frame in step with the pane's state.
        /// Property names not listed are ignored.
        /// </summary>
        private void ViewerPane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DocumentSource":
                    {
                        // A new document may not support the current tool content, so the tool
                        // frame is rechecked without forcing a reload.
                        UpdateToolFrameActive(false);
                    }
                    break;
                case "StatusText":
                    _statusBar.UpdateText(_fvp.StatusText);
                    break;
                case "HasPages":
                    UpdateSearchToolbar();
                    _mainToolbar.UpdateSearchButtonEnabled();
                    _mainToolbar.UpdatePageSettingsButtonEnabled();
                    _mainToolbar.UpdateOutlinesButtonEnabled();
                    UpdateToolFrameActive(false);
                    break;
                case "ThumbViewActive":
                    UpdateSearchToolbar();
                    _mainToolbar.UpdateSearchButtonEnabled();
                    break;
                case "HasParameters":
                    _mainToolbar.UpdateParametersButtonEnabled();
                    // When the parameters panel is already chosen, it is only rechecked. Otherwise
                    // a document whose parameters are not yet validated opens that panel by
                    // itself.
                    if (_toolFrameContent == FlexViewerToolFrameContent.Parameters)
                    {
                        UpdateToolFrameActive(false);
                    }
                    else if (!_fvp.ParametersValidated && _fvp.HasParameters)
                    {
                        ToolFrameContent = FlexViewerToolFrameContent.Parameters;
                    }
                    break;
                case "Paginated":
                    UpdateSearchToolbar();
                    _mainToolbar.UpdateSearchButtonEnabled();
                    _mainToolbar.UpdatePageSettingsButtonEnabled();
                    UpdateToolFrameActive(false);
                    break;
                // Only an outlines view that already exists is refreshed here. A new view reads
                // the document when it is created.
                case "PageCount":
                    if (_outlinesView != null)
                    {
                        _outlinesView.Update(_fvp.DocumentSourceInternal);
                    }
                    break;
                // While the pane is generating, the tool frame is kept active even if its content
                // is not yet available. When generation ends, the content is checked again.
                case "Generating":
                    if (_fvp.Generating) {
                      _keepToolFrameActive = true;
                    } else if (_keepToolFrameActive) {
                      _keepToolFrameActive = false;
                      UpdateToolFrameActive(false);
                    }
                    break;
                case "FacingPages":
                case "PageColumns":
                    _mainToolbar.OnUpdatePageLayoutMode();
                    break;
                case "HasWidePages":
                    _mainToolbar.OnUpdateHasWidePages();
                    break;
            }
        }

        /// <summary>
        /// Re-raised with this control as sender. The pane's event args are passed through
        /// unchanged.
        /// </summary>
        private void ViewerPane_OpenAction(object sender, EventArgs e)
        {
            var handler = OpenAction;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        private void ViewerPane_CloseAction(object sender, EventArgs e)
        {
            var handler = CloseAction;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region ** FlexViewerCommands

        ICommand _openCommand;
        ICommand _closeCommand;
        ICommand _printCommand;
        ICommand _exportCommand;
        ICommand _refreshCommand;
        ICommand _stopOperationCommand;
        ICommand _selectAllCommand;
        ICommand _deselectAllCommand;
        ICommand _copyTextCommand;
        ICommand _firstPageCommand;
        ICommand _previousPageCommand;
        ICommand _nextPageCommand;
        ICommand _lastPageCommand;
        ICommand _navigateBackwardCommand;
        ICommand _navigateForwardCommand;
        ICommand _actualSizeCommand;
        ICommand _pageWidthCommand;
        ICommand _wholePageCommand;
        ICommand _zoomInCommand;
        ICommand _zoomOutCommand;
        ICommand _rotateClockwiseCommand;
        ICommand _rotateCounterClockwiseCommand;
        ICommand _onePageViewCommand;
        ICommand _facingPagesCommand;
        ICommand _twoPagesViewCommand;
        ICommand _fourPagesViewCommand;

        /// <summary>
        /// Gets a command that invokes the OpenAction (typically opens a dialog that allows 
        /// the user to select a document to load in the viewer).
        /// </summary>
        /// <remarks>
        /// The command invokes the <see cref="OpenAction"/> event.
        /// </remarks>
        public ICommand OpenCommand { get { return _openCommand; } }

        /// <summary>
        /// Gets a command that invokes the CloseAction (typically causes the displayed document to be closed.)
        /// </summary>
        /// <remarks>
        /// The command invokes the <see cref="CloseAction"/> event.
        /// </remarks>
        public ICommand CloseCommand { get { return _closeCommand; } }

        /// <summary>
        /// Gets a command that sends the displayed document to printer.
        /// </summary>
        public ICommand PrintCommand { get { return _printCommand; } }

        /// <summary>
        /// Gets a command that shows Export dialog.
        /// </summary>
        public ICommand ExportCommand { get { return _exportCommand; } }

        /// <summary>
        /// Gets a command that re-loads the document in the viewer, then switches the viewer to the first page.
        /// </summary>
        public ICommand RefreshCommand { get { return _refreshCommand; } }

        /// <summary>
        /// Gets a command that stops a currently active operation in the viewer.
        /// </summary>
        public ICommand StopOperationCommand { get { return _stopOperationCommand; } }

        /// <summary>
        /// Gets a command that selects all contents on the current page in the viewer.
        /// </summary>
        public ICommand SelectAllCommand { get { return _selectAllCommand; } }

        /// <summary>
        /// Gets a command that deselects all text selected in the viewer.
        /// </summary>
        public ICommand DeselectAllCommand { get { return _deselectAllCommand; } }

        /// <summary>
        /// Gets a command that copies the current text selection to the clipboard.
        /// </summary>
        public ICommand CopyTextCommand { get { return _copyTextCommand; } }

        /// <summary>
        /// Gets a command that switches the viewer to the first pahe of the document.
        /// </summary>
        public ICommand FirstPageCommand { get { return _firstPageCommand; } }

        /// <summary>
        /// Gets a command that switches the viewer to the previous page of the document.
        /// </summary>
        public ICommand PreviousPageCommand { get { return _previousPageCommand; } }

        /// <summary>
        /// Gets a command that switches the viewer to the next page of the document.
        /// </summary>
        public ICommand NextPageCommand { get { return _nextPageCommand; } }

        /// <summary>
        /// Gets a command that switches the viewer to the last pahe of the document.
        /// </summary>
        public ICommand LastPageCommand { get { return _lastPageCommand; } }

        /// <summary>
        /// Gets a command that restores the previous viewer state from the navigation history for the viewer.
        /// </summary>
        public ICommand NavigateBackwardCommand { get { return _navigateBackwardCommand; } }

        /// <summary>
        /// Gets a command that restores the next viewer state from the navigation history for the viewer.
        /// </summary>
        public ICommand NavigateForwardCommand { get { return _navigateForwardCommand; } }

        /// <summary>
        /// Gets a command that sets the zoom factor in the viewer to the recommended factor computed for contents 
        /// in order to show the contents in the actual size irrespective of the monitor settings.
        /// </summary>
        /// <remarks>
        /// The <see cref="ActualSizeCommand"/> command sets the <see cref="ZoomMode"/> property to 
        /// <see cref="FlexViewerZoomMode.ActualSize"/> and the zoom factor to a recommended factor computed
        /// for the monitor that the FlexViewer control is displayed on.
        /// </remarks>
        public ICommand ActualSizeCommand { get { return _actualSizeCommand; } }

        /// <summary>
        /// Gets a command that uses <see cref="ZoomMode"/> to fit the width of a page in the viewer's preview pane.
        /// </summary>
        public ICommand PageWidthCommand { get { return _pageWidthCommand; } }

        /// <summary>
        /// Gets a command that fits a whole page in the viewer's preview pane.
        /// </summary>
        public ICommand WholePageCommand { get { return _wholePageCommand; } }

        /// <summary>
        /// Gets a command that enlarges all contents in the viewer by the ZoomInFactor value..
        /// </summary>
        public ICommand ZoomInCommand { get { return _zoomInCommand; } }

        /// <summary>
        /// Gets a command that reduces all contents in the viewer by the ZoomInFactor value..
        /// </summary>
        public ICommand ZoomOutCommand { get { return _zoomOutCommand; } }

        /// <summary>
        /// Gets a command that rotates pages by the 90-degree angle in the clockwise direction.
        /// </summary>
        public ICommand RotateClockwiseCommand { get { return _rotateClockwiseCommand; } }

        /// <summary>
        /// Gets a command that rotates pages by the -90-degree angle in the clockwise direction.
        /// </summary>
        public ICommand RotateCounterClockwiseCommand { get { return _rotateCounterClockwiseCommand; } }

        /// <summary>
        /// Gets a command that displays one page at a time.
        /// </summary>
        public ICommand OnePageViewCommand { get { return _onePageViewCommand; } }

        /// <summary>
        /// Gets a command that displays as many pages as possible in a row within
        /// the preview pane of the viewer keeping the odd pages on the right side to support scanning
        /// odd/even page pairs visually.
        /// </summary>
        public ICommand FacingPagesCommand { get { return _facingPagesCommand; } }

        /// <summary>
        /// Gets a command that divides the preview pane of the viewer into two rows to display two pages in a row.
        /// </summary>
        public ICommand TwoPagesViewCommand { get { return _twoPagesViewCommand; } }

        /// <summary>
        /// Gets a command that divides the preview pane of the viewer
        /// into four rows to display four pages in a row.
        /// </summary>
        public ICommand FourPagesViewCommand { get { return _fourPagesViewCommand; } }

        /// <summary>
        /// Stores the pane's command objects, so the commands of this control are the pane's own
        /// instances. They are null before OnApplyTemplate.
        /// </summary>
        private void AttachCommands(FlexViewerPane fvp)
        {
            _openCommand = fvp.OpenCommand;
            _closeCommand = fvp.CloseCommand;
            _printCommand = fvp.PrintCommand;
            _exportCommand = fvp.ExportCommand;
            _refreshCommand = fvp.RefreshCommand;
            _stopOperationCommand = fvp.StopOperationCommand;
            _selectAllCommand = fvp.SelectAllCommand;
            _deselectAllCommand = fvp.DeselectAllCommand;
            _copyTextCommand = fvp.CopyTextCommand;
            _firstPageCommand = fvp.FirstPageCommand;
            _previousPageCommand = fvp.PreviousPageCommand;
            _nextPageCommand = fvp.NextPageCommand;
            _lastPageCommand = fvp.LastPageCommand;
            _navigateBackwardCommand = fvp.NavigateBackwardCommand;
            _navigateForwardCommand = fvp.NavigateForwardCommand;
            _actualSizeCommand = fvp.ActualSizeCommand;
            _pageWidthCommand = fvp.PageWidthCommand;
            _wholePageCommand = fvp.WholePageCommand;
            _zoomInCommand = fvp.ZoomInCommand;
            _zoomOutCommand = fvp.ZoomOutCommand;
            _rotateClockwiseCommand = fvp.RotateClockwiseCommand;
            _rotateCounterClockwiseCommand = fvp.RotateCounterClockwiseCommand;
            _onePageViewCommand = fvp.OnePageViewCommand;
            _facingPagesCommand = fvp.FacingPagesCommand;
            _twoPagesViewCommand = fvp.TwoPagesViewCommand;
            _fourPagesViewCommand = fvp.FourPagesViewCommand;
        }

        #endregion

        #region ** tools support

        private void InitTools()
        {
            // The search bar row is applied here, because the position may have been set before
            // the template existed.
            UpdateSearchToolbarPosition();
            _fvp.SearchAction += ViewerPane_Search;
        }

        private void DoneTools()
        {
            _fvp.SearchAction -= ViewerPane_Search;
        }

        /// <summary>
        /// Gets or sets the value indicating whether the search is done as user types search text.
        /// </summary>
        public bool UseIncrementalSearch
        {
            get { return (bool)GetValue(UseIncrementalSearchProperty); }
            set { SetValue(UseIncrementalSearchProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the search toolbar.
        /// </summary>
        public FlexViewerSearchToolbarPosition SearchToolbarPosition
        {
            get { return (FlexViewerSearchToolbarPosition)GetValue(SearchToolbarPositionProperty); }
            set { SetValue(SearchToolbarPositionProperty, value); }
        }

        private static void OnSearchToolbarPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).UpdateSearchToolbarPosition();
        }

        /// <summary>
        /// The two values of SearchToolbarPosition map to grid rows 1 and 4 of the template's
        /// layout.
        /// </summary>
        private void UpdateSearchToolbarPosition()
        {
            if (_searchToolbar != null)
            {
                if (SearchToolbarPosition == FlexViewerSearchToolbarPosition.AbovePreview)
                {
                    _searchToolbar.SetValue(Grid.RowProperty, 1);
                }
                else
                {
                    _searchToolbar.SetValue(Grid.RowProperty, 4);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the search is limited to text that matches
        /// given combination of letter cases.
        /// </summary>
        public bool MatchCase
        {
            get { return (bool)GetValue(MatchCaseProperty); }
            set { SetValue(MatchCaseProperty, value); }
        }

        private static void OnMatchCaseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).UpdateSearchTarget();
        }

        /// <summary>
        /// Gets or sets the value indicating whether the search is limited to the whole words only
        /// (not combinations of subwords).
        /// </summary>
        public bool MatchWholeWords
        {
            get { return (bool)GetValue(MatchWholeWordsProperty); }
            set { SetValue(MatchWholeWordsProperty, value); }
        }

        private static void OnMatchWholeWordsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).UpdateSearchTarget();
        }

        /// <summary>
        /// Gets or sets the value indicating whether the page number input field is visible in the search toolbar.
        /// </summary>
        public bool CurrentPageVisibleOnSearchToolbar
        {
            get { return (bool)GetValue(CurrentPageVisibleOnSearchToolbarProperty); }
            set { SetValue(CurrentPageVisibleOnSearchToolbarProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search is limited to the current page or whether the search
        /// is done for all document pages.
        /// </summary>
        public bool LimitSearchToCurrentPage
        {
            get
            {
                if (_initialized)
                {
                    return _fvp.LimitSearchToCurrentPage;
                }
                else
                {
                    return (bool)GetValue(LimitSearchToCurrentPageProperty);
                }
            }
            set
            {
                if (value != (bool)GetValue(LimitSearchToCurrentPageProperty))
                {
                    SetValue(LimitSearchToCurrentPageProperty, value);
                }
                else
                {
                    // Unlike the other pane-backed properties, setting an equal value here does
                    // not refresh the search target.
                    if (_initialized)
                    {
                        _fvp.LimitSearchToCurrentPage = value;
                    }
                }
            }
        }

        private static void OnLimitSearchToCurrentPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).SetLimitSearchToCurrentPage((bool)e.NewValue);
        }

        /// <summary>
        /// After the pane changes its search scope, an open search bar re-targets its search and
        /// takes the focus back.
        /// </summary>
        private void SetLimitSearchToCurrentPage(bool value)
        {
            if (_initialized)
            {
                _fvp.LimitSearchToCurrentPage = value;
                UpdateSearchTarget();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the search toolbar can be shown on the preview based on the current state
        /// of the viewer.
        /// </summary>
        public bool CanShowSearchToolbar
        {
            // The search bar needs a pane with pages that is not in thumbnail view. A paginated
            // document must also report support for text search.
            get
            {
                var fvp = _fvp;
                return fvp != null &&
                  fvp.HasPagesInternal &&
                  !fvp.ThumbViewActiveInternal &&
                  (!fvp.PaginatedInternal || fvp.DocumentSourceInternal.Features.SupportsTextSearchInPaginatedMode);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the search toolbar either is currently visible.
        /// </summary>
        public bool SearchToolbarVisible
        {
            get { return _searchToolbarVisible; }
        }

        /// <summary>
        /// Opens the search toobar if it is currently hidden and puts the focus to the search text input.
        /// </summary>
        public bool ShowSearchToolbar()
        {
            // Calling this again while the bar is open only moves the focus to the text box. It
            // returns false only when the bar is hidden and cannot be shown.
            if (_searchToolbarVisible)
            {
                _searchToolbar.FocusText();
            }
            else
            {
                if (!CanShowSearchToolbar)
                {
                    return false;
                }
                _searchToolbarVisible = true;
                // The flag is set before the toolbar is notified, so the toolbar reads the new
                // state.
                _mainToolbar.OnUpdateSearchToolbarVisible();
                _searchToolbar.Show();
            }
            return true;
        }

        /// <summary>
        /// Closes the search toolbar if it is open.
        /// </summary>
        public bool HideSearchToolbar()
        {
            // Returns false when the bar was already hidden, so callers can tell whether anything
            // was closed.
            if (_searchToolbarVisible)
            {
                _searchToolbarVisible = false;
                _searchToolbar.Hide();
                _mainToolbar.OnUpdateSearchToolbarVisible();
                FocusPane();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles search requests coming from the pane. The event is marked handled only when this
        /// control acted on it.
        /// </summary>
        private void ViewerPane_Search(object sender, SearchActionEventArgs e)
        {
            switch (e.Action)
            {
                case FlexViewerSearchAction.ActivateSearch:
                    ShowSearchToolbar();
                    e.Handled = true;
                    break;
                case FlexViewerSearchAction.CancelSearch:
                    // Escape-style cancel is left unhandled when there is no search bar to close,
                    // so the pane can deal with it.
                    if (HideSearchToolbar())
                    {
                        e.Handled = true;
                    }
                    break;
                case FlexViewerSearchAction.SearchNext:
                    // Handled is set first. It is cleared only if the bar could not be shown, so a
                    // request that does nothing still reaches other handlers.
                    e.Handled = true;
                    if (_searchToolbarVisible)
                    {
                        _searchToolbar.SearchNext(false);
                    }
                    else
                    {
                        if (!ShowSearchToolbar())
                        {
                            e.Handled = false;
                        }
                    }
                    break;
                case FlexViewerSearchAction.SearchPrevious:
                    e.Handled = true;
                    if (_searchToolbarVisible)
                    {
                        _searchToolbar.SearchPrevious(false);
                    }
                    else
                    {
                        if (!ShowSearchToolbar())
                        {
                            e.Handled = false;
                        }
                    }
                    break;
                case FlexViewerSearchAction.SearchStarted:
                    _searchToolbar.ShowSearchingLabel();
                    break;
                case FlexViewerSearchAction.SearchCompleted:
                    _searchToolbar.HideSearchingLabel();
                    break;
            }
        }

        /// <summary>
        /// Called when the pane's state changes. It closes a bar that can no longer be shown, but
        /// never opens one.
        /// </summary>
        private void UpdateSearchToolbar()
        {
            if (_searchToolbarVisible && !CanShowSearchToolbar)
            {
                HideSearchToolbar();
            }
        }

        private void UpdateSearchTarget()
        {
            if (_searchToolbarVisible)
            {
                _searchToolbar.UpdateSearchTarget();
                _searchToolbar.FocusText();
            }
        }

        /// <summary>
        /// Gets or sets the width of the page numbers input area and other drop-down list boxes
        /// shown in the <see cref="FlexViewer"/> user interface.
        /// </summary>
        public double InputFieldWidth
        {
            get { return (double)GetValue(InputFieldWidthProperty); }
            set { SetValue(InputFieldWidthProperty, value); }
        }

        private static void OnInputFieldWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).UpdateInputFieldWidth((double)e.NewValue);
        }

        /// <summary>
        /// Only side views that already exist are updated. New views take the width when they are
        /// created.
        /// </summary>
        private void UpdateInputFieldWidth(double value)
        {
            if (_pageSettingsView != null)
            {
                _pageSettingsView.UpdateInputFieldWidth(value);
            }
            if (_parametersView != null) {
                _parametersView.UpdateInputFieldWidth(value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the multi-value fields in the <see cref="FlexViewer"/> user interface.
        /// </summary>
        public double MultiValueFieldHeight
        {
            get { return (double)GetValue(MultiValueFieldHeightProperty); }
            set { SetValue(MultiValueFieldHeightProperty, value); }
        }

        private static void OnMultiValueFieldHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).UpdateMultiValueFieldHeight();
        }

        private void UpdateMultiValueFieldHeight()
        {
            if (_parametersView != null) {
                _parametersView.UpdateMultiValueFieldHeight();
            }
        }

        /// <summary>
        /// Gets or sets the content shown in the tool frame on the <see cref="FlexViewer"/> user interface.
        /// </summary>
        /// <remarks>
        /// To hide the tools frame set this property to <see cref="FlexViewerToolFrameContent.None"/>.
        /// </remarks>
        public FlexViewerToolFrameContent ToolFrameContent
        {
            get { return (FlexViewerToolFrameContent)GetValue(ToolFrameContentProperty); }
            set { SetValue(ToolFrameContentProperty, value); }
        }

        /// <summary>
        /// The public property routes through the internal one. Code that sets
        /// ToolFrameContentInternal directly bypasses the stored dependency property value.
        /// </summary>
        private static void OnToolFrameContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewer)d).ToolFrameContentInternal = (FlexViewerToolFrameContent)e.NewValue;
        }

        internal FlexViewerToolFrameContent ToolFrameContentInternal
        {
            get
            {
                return _toolFrameContent;
            }
            set
            {
                // Setting the same content again does nothing. None deactivates the frame. Any
                // other value tries to show that view, forcing it even if the frame is already
                // active.
                if (_toolFrameContent != value)
                {
                    _toolFrameContent = value;
                    if (value != FlexViewerToolFrameContent.None)
                    {
                        UpdateToolFrameActive(true);
                    }
                    else
                    {
                        ToolFrameActive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the tool frame content and gives the focus back to the preview pane.
        /// </summary>
        internal void HideToolFrame()
        {
            ToolFrameContent = FlexViewerToolFrameContent.None;
            FocusPane();
        }

        /// <summary>
        /// Shows the view chosen in _toolFrameContent. When forced is false, a frame that is
        /// already active is left as it is. When the content cannot be shown, the frame is
        /// deactivated, except while generation is in progress. Views are created lazily, once
        /// each, and keep the Foreground bound to this control.
        /// </summary>
        private void UpdateToolFrameActive(bool forced)
        {
            switch (_toolFrameContent)
            {
                case FlexViewerToolFrameContent.Outlines:
                    if (!CanShowOutlines)
                    {
                        if (!_keepToolFrameActive) {
                          ToolFrameActive = false;
                        }
                        return;
                    }
                    if (!forced && ToolFrameActive)
                    {
                        return;
                    }
                    if (_outlinesView == null)
                    {
                        _outlinesView = new OutlinesView();
                        _outlinesView.Viewer = this;
                        _outlinesView.SetBinding(FlexViewer.ForegroundProperty, 
                          new Binding() { Source = this, Path = new PropertyPath(FlexViewer.ForegroundProperty), Mode = BindingMode.OneWay });
                        // The outlines view reads the document only when it is created. Later
                        // refreshes come from the PageCount change. Page settings and parameters
                        // are re-read each time they are shown.
                        _outlinesView.Update(_fvp.DocumentSourceInternal);
                    }
                    _toolFrame.Navigate(_outlinesView);
                    break;
                case FlexViewerToolFrameContent.PageSettings:
                    if (!CanShowPageSettings)
                    {
                        if (!_keepToolFrameActive) {
                          ToolFrameActive = false;
                        }
                        return;
                    }
                    if (!forced && ToolFrameActive)
                    {
                        return;
                    }
                    if (_pageSettingsView == null)
                    {
                        _pageSettingsView = new PageSettingsView();
                        _pageSettingsView.Viewer = this;
                        _pageSettingsView.SetBinding(FlexViewer.ForegroundProperty,
                          new Binding() { Source = this, Path = new PropertyPath(FlexViewer.ForegroundProperty), Mode = BindingMode.OneWay });
                    }
                    _pageSettingsView.Update(_fvp.DocumentSourceInternal);
                    _toolFrame.Navigate(_pageSettingsView);
                    break;
                case FlexViewerToolFrameContent.Parameters:
                    if (!CanShowParameters)
                    {
                        if (!_keepToolFrameActive) {
                          ToolFrameActive = false;
                        }
                        return;
                    }
                    if (!forced && ToolFrameActive)
                    {
                        return;
                    }
                    if (_parametersView == null)
                    {
                        _parametersView = new ParametersView();
                        _parametersView.Viewer = this;
                        _parametersView.SetBinding(FlexViewer.ForegroundProperty,
                          new Binding() { Source = this, Path = new PropertyPath(FlexViewer.ForegroundProperty), Mode = BindingMode.OneWay });
                    }
                    _parametersView.Update(_fvp.DocumentSourceInternal);
                    _toolFrame.Navigate(_parametersView);
                    break;
                default:
                    return;
            }

            // Frame navigation keeps history by default. Removing the back entry keeps only the
            // current view in the Frame's history.
            _toolFrame.NavigationService.RemoveBackEntry();
            ToolFrameActive = true;
          }

        /// <summary>
        /// Gets a value indicating whether the <see cref="FlexViewer.ToolFrameContent">outlines</see> can be
        /// shown based on the current state of the viewer.
        /// </summary>
        public bool CanShowOutlines
        {
            get
            {
                var fvp = _fvp;
                // The pane must have pages, and its document must have at least one outline entry.
                return fvp != null &&
                  fvp.HasPagesInternal &&
                  fvp.DocumentSourceInternal.Document.Outlines.Count > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="FlexViewer.ToolFrameContent">page settings</see> can be
        /// shown based on the current state of the viewer.
        /// </summary>
        public bool CanShowPageSettings
        {
            get
            {
                var fvp = _fvp;
                // Page settings are offered only for paginated documents whose source reports
                // support for them.
                return fvp != null &&
                  fvp.HasPagesInternal &&
                  fvp.PaginatedInternal &&
                  fvp.DocumentSourceInternal.Features.SupportsPageSettings;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="FlexViewer.ToolFrameContent">parameters</see> can be
        /// shown based on the current state of the viewer.
        /// </summary>
        public bool CanShowParameters
        {
            get
            {
                var fvp = _fvp;
                return fvp != null &&
                  fvp.HasParameters;
            }
        }

        #endregion
    }
}
