/*
 * Sets up a WPF pane that shows document pages. The static constructor registers the pane's
 * dependency properties along with their defaults and change callbacks, and the instance
 * constructor builds one pane and hooks up its parts. Each default size, colour and brush is
 * assigned before any registration that passes it as a default. Most change callbacks either pass
 * the property name to OnPropertyChanged or copy the new value into a private field that the rest
 * of the class reads. The busy state is held in `_busy` and guarded against re-entry; the Busy
 * property, the wait cursor and the busy-dependent commands follow it. Dispose releases the timer,
 * the document source and the print queue.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using BELVIVAN.DxToolkit;
using BELVIVAN.Document;
using System.ComponentModel;
using System.Windows.Media;
using System.IO.Packaging;
using System.Printing;
using System.Collections.Generic;
using DisplayAction = BELVIVAN.Document.DisplayAction;
using ImportException = BELVIVAN.ImportServices.ImportException;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// A control for displaying document pages.
    /// </summary>
    public partial class FlexViewerPane : DxHost, INotifyPropertyChanged, IC1HighlightingManager
    {
        /// <summary>
        /// Runs once per type, before the first pane exists. PropertyMetadata keeps the default
        /// value it receives at registration. Each `def_` size, colour or brush must therefore be
        /// assigned above the Register call that uses it. Moving a registration above its
        /// assignment would register a zero Size or Thickness, a transparent default Color or a
        /// null brush as the default.
        /// </summary>
        static FlexViewerPane()
        {
            // The callback only fires when the value actually changes. It then raises
            // PropertyChanged("Busy") so that INotifyPropertyChanged listeners see the same change
            // as binding clients.
            BusyProperty = DependencyProperty.Register("Busy", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnBusyChanged));
            StatusTextProperty = DependencyProperty.Register("StatusText", typeof(string), typeof(FlexViewerPane), new PropertyMetadata(string.Empty, OnStatusTextChanged));
            OpenActionEnabledProperty = DependencyProperty.Register("OpenActionEnabled", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(true, OnOpenActionEnabledChanged));
            CloseActionEnabledProperty = DependencyProperty.Register("CloseActionEnabled", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(true, OnCloseActionEnabledChanged));
            // This is registered without a change callback, so no PropertyChanged is raised from
            // this class when it changes. Readers call the getter each time.
            OpenExportedFileProperty = DependencyProperty.Register("OpenExportedFile", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(true));
            PageRefreshRateProperty = DependencyProperty.Register("PageRefreshRate", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(def_PageRefreshRate, OnPageRefreshRateChanged));
            UseAsyncRenderingProperty = DependencyProperty.Register("UseAsyncRendering", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(true, OnUseAsyncRenderingChanged));

            DocumentSourceProperty = DependencyProperty.Register("DocumentSource", typeof(C1DocumentSource), typeof(FlexViewerPane), new PropertyMetadata(null, OnDocumentSourceChanged));
            // This is a nullable bool with a null default, meaning no value yet. The private
            // `_paginated` field starts as true.
            PaginatedProperty = DependencyProperty.Register("Paginated", typeof(bool?), typeof(FlexViewerPane), new PropertyMetadata(null, OnPaginatedChanged));
            HasParametersProperty = DependencyProperty.Register("HasParameters", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnHasParametersChanged));
            HasPagesProperty = DependencyProperty.Register("HasPages", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnHasPagesChanged));
            HasWidePagesProperty = DependencyProperty.Register("HasWidePages", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnHasWidePagesChanged));
            SsrsModeProperty = DependencyProperty.Register("SsrsMode", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnSsrsModeChanged));
            GeneratingProperty = DependencyProperty.Register("Generating", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnGeneratingChanged));
            HasSelectionProperty = DependencyProperty.Register("HasSelection", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnHasSelectionChanged));
            SelectMouseModeProperty = DependencyProperty.Register("SelectMouseMode", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnSelectMouseModeChanged));
            LimitSearchToCurrentPageProperty = DependencyProperty.Register("LimitSearchToCurrentPage", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnLimitSearchToCurrentPage));

            // These default sizes must be set here because the Register calls for LinkOverpan,
            // PageOverpan, PageSpacing, PageAreaPadding and LoadingPageSize below pass them as
            // defaults.
            def_PageOverpan = new Size(20, 20);
            def_LinkOverpan = new Size(20, 20);
            // The vertical page spacing and all four sides of the page area padding take their
            // size from def_ThumbPageNumFontSize.
            def_PageSpacing = new Size(12, def_ThumbPageNumFontSize);
            def_PageAreaPadding = new Thickness(def_ThumbPageNumFontSize);
            def_LoadingPageSize = new Size(816, 360);
            def_Padding = new Thickness(0);

            RotateViewProperty = DependencyProperty.Register("RotateView", typeof(FlexViewerRotateView), typeof(FlexViewerPane), new PropertyMetadata(FlexViewerRotateView.NoRotation, OnRotateViewChanged));
            NonPaginatedContentAlignmentProperty = DependencyProperty.Register("NonPaginatedContentAlignment", typeof(FlexViewerContentAlignment), typeof(FlexViewerPane), new PropertyMetadata(FlexViewerContentAlignment.Near, OnNonPaginatedContentAlignmentChanged));
            ScrollBarsProperty = DependencyProperty.Register("ScrollBars", typeof(FlexViewerScrollBars), typeof(FlexViewerPane), new PropertyMetadata(FlexViewerScrollBars.Both, OnScrollBarsChanged));
            PaddingProperty = DependencyProperty.Register("Padding", typeof(Thickness), typeof(FlexViewerPane), new PropertyMetadata(def_Padding, OnPaddingChanged));
            ContinuousProperty = DependencyProperty.Register("Continuous", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(true, OnContinuousChanged));
            WideLayoutProperty = DependencyProperty.Register("WideLayout", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(true, OnWideLayoutChanged));
            FacingPagesProperty = DependencyProperty.Register("FacingPages", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnFacingPagesChanged));
            PageRowsProperty = DependencyProperty.Register("PageRows", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(1, OnPageRowsChanged));
            PageColumnsProperty = DependencyProperty.Register("PageColumns", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(1, OnPageColumnsChanged));
            // The pane starts in ActualSize zoom mode with ZoomFactor 1. MaxZoomFactor defaults to
            // 10 and MinZoomFactor to def_MinZoomFactor.
            ZoomModeProperty = DependencyProperty.Register("ZoomMode", typeof(FlexViewerZoomMode), typeof(FlexViewerPane), new PropertyMetadata(FlexViewerZoomMode.ActualSize, OnZoomModeChanged));
            ZoomFactorProperty = DependencyProperty.Register("ZoomFactor", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(1d, OnZoomFactorChanged));
            MinZoomFactorProperty = DependencyProperty.Register("MinZoomFactor", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(def_MinZoomFactor, OnMinZoomFactorChanged));
            MaxZoomFactorProperty = DependencyProperty.Register("MaxZoomFactor", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(10d, OnMaxZoomFactorChanged));
            LinkOverpanProperty = DependencyProperty.Register("LinkOverpan", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_LinkOverpan, OnLinkOverpanChanged));
            PageOverpanProperty = DependencyProperty.Register("PageOverpan", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_PageOverpan, OnPageOverpanChanged));
            PageSpacingProperty = DependencyProperty.Register("PageSpacing", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_PageSpacing, OnPageSpacingChanged));
            PageAreaPaddingProperty = DependencyProperty.Register("PageAreaPadding", typeof(Thickness), typeof(FlexViewerPane), new PropertyMetadata(def_PageAreaPadding, OnPageAreaPaddingChanged));
            LoadingPageSizeProperty = DependencyProperty.Register("LoadingPageSize", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_LoadingPageSize, OnLoadingPageSizeChanged));

            // The page-set and page counters and numbers all start at 0 until a document supplies
            // values.
            PageSetCountProperty = DependencyProperty.Register("PageSetCount", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(0, OnPageSetCountChanged));
            PageSetNumberProperty = DependencyProperty.Register("PageSetNumber", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(0, OnPageSetNumberChanged));
            PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(0, OnPageCountChanged));
            PageNumberProperty = DependencyProperty.Register("PageNumber", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(0, OnPageNumberChanged));

            // History tracking is off by default. The Has*History flags start false, which matches
            // the empty `_backwardHistory` and `_forwardHistory` lists.
            PageHistoryTrackingProperty = DependencyProperty.Register("PageHistoryTracking", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnPageHistoryTrackingChanged));
            HasBackwardHistoryProperty = DependencyProperty.Register("HasBackwardHistory", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnHasBackwardHistoryChanged));
            HasForwardHistoryProperty = DependencyProperty.Register("HasForwardHistory", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnHasForwardHistoryChanged));

            // These colours are used twice: they build the default brushes below, and they seed
            // the per-instance colour fields further down. A Color is a struct, so each pane holds
            // its own copy.
            def_PageAreaBackColor = Colors.LightGray;
            def_PageFillColor = Colors.White;
            def_LoadingPageForeColor = Colors.Black;
            def_FindMatchHighlightColor = Color.FromRgb(244, 167, 33);
            def_ActiveFindMatchHighlightColor = Colors.Red;
            // An alpha of 128 out of 255 makes the selection highlight about half transparent, so
            // the selected content stays visible beneath it.
            def_SelectionHighlightColor = Color.FromArgb(128, 51, 153, 255);
            def_TouchGripBackColor = Colors.White;
            def_TouchGripBorderColor = Color.FromRgb(210, 71, 38);
            def_ThumbAreaBackColor = Colors.LightGray;
            // The hot thumbnail colour has alpha 100, a light white overlay. The selected colour
            // uses alpha 200, which is mostly opaque.
            def_ThumbBackColorHot = Color.FromArgb(100, 255, 255, 255);
            def_ThumbBackColorSelected = Color.FromArgb(200, 255, 228, 225);
            def_ThumbBackColorPressed = Colors.Tomato;
            def_ThumbPageBackColor = Colors.White;
            def_ThumbPageNumBackColor = Color.FromRgb(0, 95, 135);
            def_ThumbPageNumForeColor = Colors.White;

            // Each default brush is built once and becomes the metadata default. Every pane that
            // does not set the property shares that same brush instance.
            def_PageAreaBackground = new SolidColorBrush(def_PageAreaBackColor);
            def_PageBackground = new SolidColorBrush(def_PageFillColor);
            def_LoadingPageForeground = new SolidColorBrush(def_LoadingPageForeColor);
            def_FindMatchHighlightBrush = new SolidColorBrush(def_FindMatchHighlightColor);
            def_ActiveFindMatchHighlightBrush = new SolidColorBrush(def_ActiveFindMatchHighlightColor);
            def_SelectionHighlightBrush = new SolidColorBrush(def_SelectionHighlightColor);
            def_TouchGripBackground = new SolidColorBrush(def_TouchGripBackColor);
            def_TouchGripBorderBrush = new SolidColorBrush(def_TouchGripBorderColor);
            def_ThumbAreaBackground = new SolidColorBrush(def_ThumbAreaBackColor);
            def_ThumbHotBackground = new SolidColorBrush(def_ThumbBackColorHot);
            def_ThumbSelectedBackground = new SolidColorBrush(def_ThumbBackColorSelected);
            def_ThumbPressedBackground = new SolidColorBrush(def_ThumbBackColorPressed);
            def_ThumbPageBackground = new SolidColorBrush(def_ThumbPageBackColor);
            def_ThumbPageNumBackground = new SolidColorBrush(def_ThumbPageNumBackColor);
            def_ThumbPageNumForeground = new SolidColorBrush(def_ThumbPageNumForeColor);

            // The brush properties are typed SolidColorBrush rather than Brush, so only
            // solid-colour brushes can be assigned to them.
            PageAreaBackgroundProperty = DependencyProperty.Register("PageAreaBackground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_PageAreaBackground, OnPageAreaBackgroundChanged));
            PageBackgroundProperty = DependencyProperty.Register("PageBackground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_PageBackground, OnPageBackgroundChanged));
            LoadingPageForegroundProperty = DependencyProperty.Register("LoadingPageForeground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_LoadingPageForeground, OnLoadingPageForegroundChanged));
            FindMatchHighlightBrushProperty = DependencyProperty.Register("FindMatchHighlightBrush", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_FindMatchHighlightBrush, OnFindMatchHighlightBrushChanged));
            ActiveFindMatchHighlightBrushProperty = DependencyProperty.Register("ActiveFindMatchHighlightBrush", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_ActiveFindMatchHighlightBrush, OnActiveFindMatchHighlightBrushChanged));
            SelectionHighlightBrushProperty = DependencyProperty.Register("SelectionHighlightBrush", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_SelectionHighlightBrush, OnSelectionHighlightBrushChanged));
            TouchGripBackgroundProperty = DependencyProperty.Register("TouchGripBackground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_TouchGripBackground, OnTouchGripBackgroundChanged));
            TouchGripBorderBrushProperty = DependencyProperty.Register("TouchGripBorderBrush", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_TouchGripBorderBrush, OnTouchGripBorderBrushChanged));
            ThumbAreaBackgroundProperty = DependencyProperty.Register("ThumbAreaBackground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbAreaBackground, OnThumbAreaBackgroundChanged));
            ThumbHotBackgroundProperty = DependencyProperty.Register("ThumbHotBackground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbHotBackground, OnThumbHotBackgroundChanged));
            ThumbSelectedBackgroundProperty = DependencyProperty.Register("ThumbSelectedBackground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbSelectedBackground, OnThumbSelectedBackgroundChanged));
            ThumbPressedBackgroundProperty = DependencyProperty.Register("ThumbPressedBackground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPressedBackground, OnThumbPressedBackgroundChanged));
            ThumbPageBackgroundProperty = DependencyProperty.Register("ThumbPageBackground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPageBackground, OnThumbPageBackgroundChanged));
            ThumbPageNumBackgroundProperty = DependencyProperty.Register("ThumbPageNumBackground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPageNumBackground, OnThumbPageNumBackgroundChanged));
            ThumbPageNumForegroundProperty = DependencyProperty.Register("ThumbPageNumForeground", typeof(SolidColorBrush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPageNumForeground, OnThumbPageNumForegroundChanged));

            // These thumbnail defaults must exist before the thumbnail Register calls below use
            // them.
            def_ThumbPagePreviewSize = new Size(120, 150);
            def_ThumbPageNumSize = new Size(50, 40);
            // The Thickness arguments are left, top, right and bottom. Left and top follow
            // def_ThumbPageNumFontSize, while right and bottom are fixed at 4.
            def_ThumbAreaPadding = new Thickness(def_ThumbPageNumFontSize, def_ThumbPageNumFontSize, 4, 4);
            def_ThumbPadding = new Thickness(10);
            // This field is assigned in the static constructor, so it is a single lock object
            // shared by all panes.
            _extraSync = new object();

            AllowThumbViewProperty = DependencyProperty.Register("AllowThumbView", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(true, OnAllowThumbViewChanged));
            ThumbViewModeProperty = DependencyProperty.Register("ThumbViewMode", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, OnThumbViewModeChanged));
            // ThumbViewActive has no change callback, unlike ThumbViewMode. Changing it does not
            // raise PropertyChanged from this class.
            ThumbViewActiveProperty = DependencyProperty.Register("ThumbViewActive", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false));
            ThumbScrollDirectionProperty = DependencyProperty.Register("ThumbScrollDirection", typeof(FlexViewerThumbScrollDirection), typeof(FlexViewerPane), new PropertyMetadata(FlexViewerThumbScrollDirection.Vertical, OnThumbScrollDirectionChanged));
            ThumbPagePreviewSizeProperty = DependencyProperty.Register("ThumbPagePreviewSize", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPagePreviewSize, OnThumbPagePreviewSizeChanged));
            ThumbAreaPaddingProperty = DependencyProperty.Register("ThumbAreaPadding", typeof(Thickness), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbAreaPadding, OnThumbAreaPaddingChanged));
            ThumbPaddingProperty = DependencyProperty.Register("ThumbPadding", typeof(Thickness), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPadding, OnThumbPaddingChanged));
            ThumbPageNumSizeProperty = DependencyProperty.Register("ThumbPageNumSize", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPageNumSize, OnThumbPageNumSizeChanged));
            // The dependency property default comes from def_ThumbPageNumFontSize. The private
            // `_thumbPageNumFontSize` field starts at 14 on its own.
            ThumbPageNumFontSizeProperty = DependencyProperty.Register("ThumbPageNumFontSize", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPageNumFontSize, OnThumbPageNumFontSizeChanged));
            ThumbPageNumSpacingProperty = DependencyProperty.Register("ThumbPageNumSpacing", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(10d, OnThumbPageNumSpacingChanged));

            // Overriding the style key makes WPF look up this control's theme style by the
            // FlexViewerPane type rather than by the base type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlexViewerPane), new FrameworkPropertyMetadata(typeof(FlexViewerPane)));

            // The resulting Type objects are thrown away. The only effect of these lines is that
            // each referenced type, and with it its assembly, is resolved when this static
            // constructor runs.
            typeof(BELVIVAN.BarCode.C1BarCode).GetType();
            typeof(BELVIVAN.Chart.FlexChart).GetType();
            typeof(BELVIVAN.Ssrs.ReportSession).GetType();
            typeof(BELVIVAN.Word.ElbeLioDocument).GetType();
            typeof(C1.Zip.C1ZipFile).GetType();
        }
        /// <summary>
        /// Instance setup runs in this order: the licence check, the timer, the layout, the
        /// highlighting manager, the commands, and finally the LayoutUpdated handler.
        /// </summary>
        public FlexViewerPane()
        {
            // The licence check runs first, before any timer, layout or command is created for
            // this pane.
            C1.Util.Licensing.LicenseHelper.Validate(typeof(FlexViewerPane), this);

            // The timer ticks every 300 milliseconds. It starts immediately and keeps running
            // until Dispose stops it.
            _timer = new System.Windows.Threading.DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            _timer.Start();

            CreateLayout();

            InitHighlightingManager();
            InitCommands();

            // The handler is attached last, after layout, highlighting and commands are set up.
            LayoutUpdated += SelbeVexPane_LayoutUpdated;
        }

        /// <summary>
        /// Own resources are released only when disposing is true. The base Dispose is called in
        /// both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is stopped first so it does not keep firing on a pane that is being
                // torn down.
                _timer.Stop();
                DetachDocumentSource();
                DisposePrintQueue();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets a value indicating whether the pane is busy.
        /// </summary>
        public bool Busy
        {
            // The setter is internal, so outside code can read and bind to Busy but cannot set it.
            // Code in this assembly normally changes it through BusyInternal.
            get { return (bool)GetValue(BusyProperty); }
            internal set { SetValue(BusyProperty, value); }
        }

        private static void OnBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).OnPropertyChanged("Busy");
        }

        /// <summary>
        /// This is the authoritative busy flag. Setting it to true while `_busy` or `_settingBusy`
        /// is already true throws FlexViewerException. Setting it to false never throws, even when
        /// it is already false. For example, starting one operation sets true and succeeds;
        /// starting a second before the first ends sets true again and throws; ending the operation
        /// sets false and clears the cancel flag.
        /// </summary>
        internal bool BusyInternal
        {
            get { return _busy; }
            set
            {
                if (value)
                {
                    if (_busy || _settingBusy)
                        throw new FlexViewerException(BELVIVAN.Viewer.Resources.Resources.PaneIsBusy);
                }
                // `_settingBusy` stays true until the finally block, including while the setter
                // runs Busy and UpdateBusyCommands. Any nested attempt during that time to set
                // true is rejected by the check above.
                _settingBusy = true;
                try
                {
                    // The field is updated even after disposal. The check below only skips the UI
                    // side effects.
                    _busy = value;
                    if (!IsDisposed)
                    {
                        if (value)
                        {
                            UseWaitCursor = true;
                        }
                        else
                        {
                            // The cancel flag is cleared when an operation ends, so the next
                            // operation does not start already marked as cancelled.
                            _longOperationCanceled = false;
                            UseWaitCursor = false;
                        }
                        // Setting Busy raises PropertyChanged through OnBusyChanged.
                        // UpdateBusyCommands then runs after the visible state has already
                        // changed.
                        Busy = value;
                        UpdateBusyCommands();
                    }
                }
                finally
                {
                    // The flag is cleared in finally so that an exception from Busy or
                    // UpdateBusyCommands cannot leave it stuck at true. A stuck flag would make
                    // every later attempt to set true throw.
                    _settingBusy = false;
                }
            }
        }

        /// <summary>
        /// This is true both while busy and while a busy change is still being applied.
        /// </summary>
        internal bool BusyOrSettingBusy
        {
            get { return _busy || _settingBusy; }
        }

        internal bool LongOperationCanceled
        {
            get { return _longOperationCanceled; }
        }

        /// <summary>
        /// This does nothing unless an operation is running. Once set, `_longOperationCanceled`
        /// stays true until BusyInternal is set to false. Long operations must check
        /// LongOperationCanceled themselves; this method does not stop them.
        /// </summary>
        internal void CancelLongOperation()
        {
            if (BusyInternal)
            {
                _longOperationCanceled = true;
                OnPropertyChanged("LongOperationCanceled");
            }
        }

        /// <summary>
        /// Gets or sets the status text.
        /// </summary>
        public string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set { SetValue(StatusTextProperty, value); }
        }

        /// <summary>
        /// This only forwards the change to OnPropertyChanged as "StatusText".
        /// </summary>
        private static void OnStatusTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).OnPropertyChanged("StatusText");
        }

        /// <summary>
        /// Gets or sets a value indicating whether the open action is enabled.
        /// </summary>
        public bool OpenActionEnabled
        {
            get { return (bool)GetValue(OpenActionEnabledProperty); }
            set { SetValue(OpenActionEnabledProperty, value); }
        }

        /// <summary>
        /// The new value is copied into the private field, which in turn refreshes the open
        /// command's can-execute state.
        /// </summary>
        private static void OnOpenActionEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).OpenActionEnabledInternal = (bool)e.NewValue;
        }

        /// <summary>
        /// The setter writes the field and then calls `_openCommand`. Setting this property
        /// directly leaves OpenActionEnabled unchanged, and it relies on `_openCommand` already
        /// existing.
        /// </summary>
        internal bool OpenActionEnabledInternal
        {
            get { return _openActionEnabled; }
            set
            {
                _openActionEnabled = value;
                _openCommand.OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the close action is enabled.
        /// </summary>
        public bool CloseActionEnabled
        {
            get { return (bool)GetValue(CloseActionEnabledProperty); }
            set { SetValue(CloseActionEnabledProperty, value); }
        }

        /// <summary>
        /// The new value is copied into the private field, which in turn refreshes the close
        /// command's can-execute state.
        /// </summary>
        private static void OnCloseActionEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).CloseActionEnabledInternal = (bool)e.NewValue;
        }

        /// <summary>
        /// This mirrors OpenActionEnabledInternal but for `_closeCommand`. Setting it directly also
        /// leaves the CloseActionEnabled dependency property as it was.
        /// </summary>
        internal bool CloseActionEnabledInternal
        {
            get { return _closeActionEnabled; }
            set
            {
                _closeActionEnabled = value;
                _closeCommand.OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an exported file is opened after export.
        /// </summary>
        public bool OpenExportedFile
        {
            get { return (bool)GetValue(OpenExportedFileProperty); }
            set { SetValue(OpenExportedFileProperty, value); }
        }

        /// <summary>
        /// These per-pane fields hold working copies of settings. Most start equal to the matching
        /// registered defaults. `_paginated` starts true while Paginated starts null, and
        /// `_pageRefreshRate` starts at 10 while PageRefreshRate defaults to def_PageRefreshRate.
        /// </summary>
        bool _openActionEnabled = true, _closeActionEnabled = true;
        int _pageRefreshRate = 10;
        bool _asyncRendering = true;
        bool _paginated = true;
        /// <summary>
        /// `_searchedOnPage` starts at -1, which is not a valid page number, so no page counts as
        /// searched yet.
        /// </summary>
        int _searchedOnPage = -1;
        bool _continuous = true, _wideLayout = true;
        int _rows = 1, _cols = 1;
        Size _pageOverpan = def_PageOverpan;
        Size _linkOverpan = def_LinkOverpan;
        Size _pageSpacing = def_PageSpacing;
        Thickness _pageAreaPadding = def_PageAreaPadding;
        Size _loadingPageSize = def_LoadingPageSize;
        FlexViewerScrollBars _scrollBars = FlexViewerScrollBars.Both;
        Thickness _padding = def_Padding;

        /// <summary>
        /// Each pane gets its own pair of history lists, and both start empty.
        /// </summary>
        List<NavigationTarget> _backwardHistory = new List<NavigationTarget>();
        List<NavigationTarget> _forwardHistory = new List<NavigationTarget>();
        string _printJobName = string.Empty;
        /// <summary>
        /// These instance initializers run after the static constructor. As a result, each `def_`
        /// colour, size and thickness already holds its assigned value here.
        /// </summary>
        Color _pageAreaBackColor = def_PageAreaBackColor, _pageFillColor = def_PageFillColor, _loadingPageForeColor = def_LoadingPageForeColor;
        Color _findMatchHighlightColor = def_FindMatchHighlightColor, _activeFindMatchHighlightColor = def_ActiveFindMatchHighlightColor;
        Color _selectionHighlightColor = def_SelectionHighlightColor;
        Color _touchGripBackColor = def_TouchGripBackColor, _touchGripBorderColor = def_TouchGripBorderColor;
        Color _thumbAreaBackColor = def_ThumbAreaBackColor, _thumbBackColorHot = def_ThumbBackColorHot, _thumbBackColorSelected = def_ThumbBackColorSelected, _thumbBackColorPressed = def_ThumbBackColorPressed;
        Color _thumbPageBackColor = def_ThumbPageBackColor, _thumbPageNumBackColor = def_ThumbPageNumBackColor, _thumbPageNumForeColor = def_ThumbPageNumForeColor;

        Size _thumbPageNumSize = def_ThumbPageNumSize, _thumbPagePreviewSize = def_ThumbPagePreviewSize;
        Thickness _thumbAreaPadding = def_ThumbAreaPadding, _thumbPadding = def_ThumbPadding;
        /// <summary>
        /// The font size starts at 14 here regardless of def_ThumbPageNumFontSize. The page number
        /// spacing of 10 matches the registered ThumbPageNumSpacing default.
        /// </summary>
        double _thumbPageNumFontSize = 14d, _thumbPageNumSpacing = 10d;

        bool _allowThumbView = true;
        /// <summary>
        /// `_targetThumbIndex` starts at -1, which is not a valid index, so no thumbnail is
        /// targeted yet.
        /// </summary>
        int _targetThumbIndex = -1;
    }
}
