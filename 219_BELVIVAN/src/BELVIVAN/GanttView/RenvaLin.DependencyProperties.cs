/*
 * Defines the Gantt control's bindable settings and carries it from construction through template
 * application to disposal. The static constructor registers each dependency property with a
 * default value and a change callback. Most callbacks forward to an instance On…Changed method,
 * such as the ones that redraw through UpdateView, and a few are empty. The instance constructor
 * validates the license and builds the model: project, schedule, columns, undo and redo stacks,
 * timescale, progress line, storage and nested setters. OnApplyTemplate then looks up the named
 * template parts, and InitializeUI wires their events, finishes initialization, reschedules the
 * tasks and binds the grid. Dispose tears down part of the model and raises Disposed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using C1.Util.Licensing;
using BELVIVAN.Core;
using BELVIVAN.Ribbon;
using C1.GanttView;
using C1.CodeGeneration;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents a Gantt view.
    /// </summary>
    /// <remarks>
    /// The Gantt chart graphically displays project tasks, schedules and dependencies.
    /// </remarks>
    public partial class RenvaLin : Control, IComponent, IDisposable
    {
        static RenvaLin()
        {
            #region DependencyProperties registration and related callbacks

            resourceAssemblyName = "BELVIVAN.GanttView";

            // Every registration uses a callback taking (c, o, n): the control, the old value and
            // the new value. This one ignores both values and calls OnShowTodayChanged, which
            // redraws through UpdateView.
            ShowTodayProperty = DependencyPropertyEx.Register<RenvaLin, bool>("ShowToday", true, null, (c, o, n) =>
            {
                c.OnShowTodayChanged();
            });
            // The callback body is empty, so changing ShowToolbar runs no handler in this file.
            ShowToolbarProperty = DependencyPropertyEx.Register<RenvaLin, bool>("ShowToolbar", true, null, (c, o, n) =>
            {
            });

            // The default is default(Color), the all-zero ARGB value, which is transparent black.
            // NonworkingTimeColor, TodayLineColor, StartFinishLineColor and MarqueeColor all start
            // there.
            NonworkingTimeColorProperty = DependencyPropertyEx.Register<RenvaLin, Color>("NonworkingTimeColor", default(Color), null, (c, o, n) =>
            {
                c.OnNonworkingTimeColorChanged();
            });

            // Changes go to OnTodayLineColorChanged, which redraws only while ShowToday is true.
            TodayLineColorProperty = DependencyPropertyEx.Register<RenvaLin, Color>("TodayLineColor", default(Color), null, (c, o, n) =>
            {
                c.OnTodayLineColorChanged();
            });
            ShowNonworkingTimeProperty = DependencyPropertyEx.Register<RenvaLin, bool>("ShowNonworkingTime", true, null, (c, o, n) =>
            {
                c.OnShowNonworkingTimeChanged();
            });

            StartFinishLineColorProperty = DependencyPropertyEx.Register<RenvaLin, Color>("StartFinishLineColor", default(Color),
                null, (c, o, n) =>
                    {
                        c.OnStartFinishLineColorChanged();
                    });

            ShowStartFinishProperty = DependencyPropertyEx.Register<RenvaLin, bool>("ShowStartFinish", true, null, (c, o, n) =>
            {
                c.OnShowStartFinishChanged();
            });

            MarqueeColorProperty = DependencyPropertyEx.Register<RenvaLin, Color>("MarqueeColor", default(Color), null, (c, o, n) =>
            {
                c.OnMarqueeColorChanged();
            });
            
            // The property is typed as a Brush and defaults to null. Besides this callback,
            // InitializeUI applies it to the grid view's Foreground when
            // ShouldSerializeGridForeColor returns true.
            GridForeColorProperty = DependencyPropertyEx.Register<RenvaLin, Brush>("GridForeColor", null, null, (c, o, n) =>
            {
                c.OnGridForeColorChanged();
            });

            // HighlightBackColor, HighlightForeColor, SplitterColor and ToolbarBackColor are
            // registered with empty callbacks, so setting them runs nothing here.
            HighlightBackColorProperty = DependencyPropertyEx.Register<RenvaLin, Brush>("HighlightBackColor", null, null, (c, o, n) =>
            {
            });

            HighlightForeColorProperty = DependencyPropertyEx.Register<RenvaLin, Brush>("HighlightForeColor", null, null, (c, o, n) =>
            {
            });

            // ReadOnly defaults to false and notifies through OnReadOnlyChanged.
            ReadOnlyProperty = DependencyPropertyEx.Register<RenvaLin, bool>("ReadOnly", false, null, (c, o, n) =>
            {
                c.OnReadOnlyChanged();
            });

            SplitterColorProperty = DependencyPropertyEx.Register<RenvaLin, Brush>("SplitterColor", null, null, (c, o, n) =>
            {
            });

            ToolbarBackColorProperty = DependencyPropertyEx.Register<RenvaLin, Brush>("ToolbarBackColor", null, null, (c, o, n) =>
            {
            });
            // Both chart dates are nullable and default to null. InitializeUI copies their current
            // values to the chart view once, and later changes go through the On…Changed
            // callbacks.
            ChartStartDateProperty = DependencyPropertyEx.Register<RenvaLin, DateTime?>("ChartStartDate", null, null, (c, o, n) =>
            {
                c.OnChartStartDateChanged();
            });

            ChartFinishDateProperty = DependencyPropertyEx.Register<RenvaLin, DateTime?>("ChartFinishDate", null, null, (c, o, n) =>
            {
                c.OnChartFinishDateChanged();
            });
            // The bar text, summary and group fonts default to Segoe UI at size 12. Bar text is
            // Normal weight while summary and group are Bold. These defaults match the field
            // initializers further down.
            BarTextFontFamilyProperty = DependencyPropertyEx.Register<RenvaLin,FontFamily>("BarTextFontFamily", new FontFamily("Segoe UI"), null, (c, o, n) =>
            {
                c.OnBarTextFontFamilyChanged();
            });
            BarTextFontSizeProperty = DependencyPropertyEx.Register<RenvaLin, double>("BarTextFontSize",12, null, (c, o, n) =>
            {
                c.OnBarTextFontSizeChanged();
            });
            BarTextFontWeightProperty = DependencyPropertyEx.Register<RenvaLin, FontWeight>("BarTextFontWeight", FontWeights.Normal, null, (c, o, n) =>
            {
                c.OnBarTextFontWeightChanged();
            });
            SummaryFontFamilyProperty = DependencyPropertyEx.Register<RenvaLin, FontFamily>("SummaryFontFamily", new FontFamily("Segoe UI"), null, (c, o, n) =>
            {
                c.OnSummaryFontFamilyChanged();
            });
            SummaryFontSizeProperty = DependencyPropertyEx.Register<RenvaLin, double>("SummaryFontSize", 12, null, (c, o, n) =>
            {
                c.OnSummaryFontSizeChanged();
            });
            SummaryFontWeightProperty = DependencyPropertyEx.Register<RenvaLin, FontWeight>("SummaryFontWeight", FontWeights.Bold, null, (c, o, n) =>
            {
                c.OnSummaryFontWeightChanged();
            });
            GroupFontFamilyProperty = DependencyPropertyEx.Register<RenvaLin, FontFamily>("GroupFontFamily", new FontFamily("Segoe UI"), null, (c, o, n) =>
            {
                c.OnGroupFontFamilyChanged();
            });
            GroupFontSizeProperty = DependencyPropertyEx.Register<RenvaLin, double>("GroupFontSize", 12, null, (c, o, n) =>
            {
                c.OnGroupFontSizeChanged();
            });
            GroupFontWeightProperty = DependencyPropertyEx.Register<RenvaLin, FontWeight>("GroupFontWeight", FontWeights.Bold, null, (c, o, n) =>
            {
                c.OnGroupFontWeightChanged();
            });
            BarTextForeColorProperty = DependencyPropertyEx.Register<RenvaLin, Brush>("BarTextForeColor", null, null, (c, o, n) =>
            {
                c.OnBarTextForeColorChanged();
            });
            // GridWidth defaults to 300, the same value as the _gridWidth field.
            GridWidthProperty = DependencyPropertyEx.Register<RenvaLin, double>("GridWidth", 300, null, (c, o, n) =>
            {
                c.OnGridWidthChanged();
            });

            GroupBackColorProperty = DependencyPropertyEx.Register<RenvaLin, Brush>("GroupBackColor", null, null, (c, o, n) =>
            {
                c.OnGroupBackColorChanged();
            });
            // Theme holds a ResourceDictionary. The right-click handlers in InitializeUI read its
            // "BaseColorBrush" entry for the context menu background.
            ThemeProperty = DependencyPropertyEx.Register<RenvaLin, ResourceDictionary>("Theme", null, null, (c, o, n) =>
            {
                c.OnThemeChanged();
            }); ;
            // ViewHeaderForeground defaults to null. In that case InitializeUI falls back to the
            // control's Foreground.
            ViewHeaderForegroundProperty = DependencyPropertyEx.Register<RenvaLin, Brush>("ViewHeaderForeground", null, null, (c, o, n) =>
            {
                c.OnViewHeaderForegroundChanged();
            });

            // Overriding the default style key makes the control pick up the RenvaLin template
            // from its theme.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RenvaLin), new FrameworkPropertyMetadata(typeof(RenvaLin)));
            #endregion
            // Runs after all registrations. It overrides the Foreground metadata so that
            // foreground changes reach OnForegroundChanged.
            InitializeStatic();
        }

        #region Private fields

        private int _version = 1;
        /// <summary>
        /// -1 serves as the "no previous selection" marker.
        /// </summary>
        private int _lastSelectedIndex = -1;
        private bool _firstSelect = true;
        private bool _showLinks = true;
        /// <summary>
        /// The zoom factor starts dirty with -1.0 as its value.
        /// </summary>
        private bool _isZoomFactorDirty = true;
        private double _zoomFactor = -1.0;
        /// <summary>
        /// -1.0 means no zoom is pending. InitializeUI applies this value to ChartViewZoomFactor
        /// only when it differs from -1.0.
        /// </summary>
        private double _tempZoomFactor = -1.0;
        private Options _options = new Options();
        private double _barHeight = 11;
        /// <summary>
        /// The Loaded handler applies this index only when it is 0 or greater, so -1 means nothing
        /// is deferred.
        /// </summary>
        private int _deferredSelectedTaskIndex = -1;
        /// <summary>
        /// The initial values of these attributed fields match the defaults registered in the
        /// static constructor.
        /// </summary>
        [C1DependencyProperty] private bool _showToday = true;
        [C1DependencyProperty] private bool _showToolbar = true;

        [C1DependencyProperty] private bool _showNonworkingTime = true;

        [C1DependencyProperty] private bool _showStartFinish = true;

        [C1DependencyProperty] private FontFamily _barTextFontFamily = new FontFamily("Segoe UI");
        [C1DependencyProperty] private double _barTextFontSize = 12;
        [C1DependencyProperty] private FontWeight _barTextFontWeight = FontWeights.Normal;
        [C1DependencyProperty] private FontFamily _summaryFontFamily = new FontFamily("Segoe UI");
        [C1DependencyProperty] private double _summaryFontSize = 12;
        [C1DependencyProperty] private FontWeight _summaryFontWeight = FontWeights.Bold;
        [C1DependencyProperty] private FontFamily _groupFontFamily = new FontFamily("Segoe UI");
        [C1DependencyProperty] private double _groupFontSize = 12;
        [C1DependencyProperty] private FontWeight _groupFontWeight = FontWeights.Bold;
        [C1DependencyProperty] private double _gridWidth = 300;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RenvaLin"/> class.
        /// </summary>
        public RenvaLin()
        {
            // The license check runs before any model object is created.
            LicenseHelper.Validate(typeof(RenvaLin), this);

            InitializeModel();
        }

        #endregion
        /// <summary>
        /// When overridden in a derived class, it is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The flag is raised before the template parts are looked up. Dispose clears it again.
            IsUIInitialized = true;

            // Each part is fetched by name with an `as` cast. InitializeUI uses all five parts, so
            // the template must supply each one under these names and types.
            _elementGridView = GetTemplateChild("GridView") as GridView;
            _elementGanttChartView = GetTemplateChild("GanttChartView") as GanttChartView;
            _elementMainToolBar =GetTemplateChild("MainToolBar") as C1ToolStrip;
            _elementSplitter = GetTemplateChild("Splitter") as GridSplitter;
            _elementNotificationGrid = GetTemplateChild("NotificationGrid") as System.Windows.Controls.Grid;
            InitializeUI();
        }

        #region IComponent interface

        /// <summary>
        /// Gets a value that indicates whether the object has been disposed.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the component is disposed.
        /// </summary>
        public event EventHandler Disposed;

        #endregion

        #region Private implementation

        /// <summary>
        /// Releases the resources used by RenvaLin.
        /// </summary>
        public void Dispose()
        {
            // Order in Dispose: clear the UI flag, finalize the model, then notify any
            // subscribers.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            FinalizeModel();

            // The event is raised only when at least one handler is attached.
            if (Disposed != null)
                Disposed(this, new EventArgs());
        }

        private static void InitializeStatic()
        {
            Control.ForegroundProperty.OverrideMetadata(typeof(RenvaLin), new FrameworkPropertyMetadata(OnForegroundChanged));
        }

        private void InitializeModel()
        {
            // _initializing stays true from here until the end of InitializeUI, which covers the
            // whole time between construction and template application.
            _initializing = true;
            _project = new Project(this);
            _schedule = new Schedule(this);
            _columns = new ColumnCollection(this);

            // Any change to the column list triggers RebindGrid(false). InitializeUI makes its own
            // single call with true.
            _columns.ListChanged += (s, e) => RebindGrid(false);
            _undoCommands = new CommandStack();
            _redoCommands = new CommandStack();
            _timescale = new Timescale(this);
            // Default timescale: months on the top tier and weeks on the middle tier. The bottom
            // and middle tiers are made visible, and the bottom tier's labels are centered.
            _timescale.MiddleTier.Units = TimescaleUnits.Weeks;
            _timescale.TopTier.Units = TimescaleUnits.Months;
            _timescale.BottomTier.Align = ScaleLabelAlignment.Center;
            _timescale.BottomTier.Visible = true;
            _timescale.MiddleTier.Visible = true;
            _timescale.BottomTier.Format = "w";
            _timescale.TopTier.Format = "m";
            _timescale.MiddleTier.Format = "nnnn d";

            _progressLine = new ProgressLine(this);
            _dataStorage = new RenvaLinStorage(this);
            _nestedSetters = new NestedPropertySetterCollection(this);
        }

        /// <summary>
        /// Sets _initializing back to true. It then disposes the progress line, data storage and
        /// project, and clears and disposes both command stacks. The schedule, columns and
        /// timescale are not disposed in this method.
        /// </summary>
        private void FinalizeModel()
        {
            _initializing = true;
            _progressLine.Dispose();
            _dataStorage.Dispose();
            _project.Dispose();
            _undoCommands.ClearAndDispose();
            _redoCommands.ClearAndDispose();
        }

	    private void InitializeUI()
	    {
			// Uses ViewHeaderForeground when it is set, and Foreground otherwise.
			_actualViewHeaderForeground = ViewHeaderForeground ?? Foreground;

			// Both views are initialized before AttachGanttView links them to this control.
			_elementGanttChartView.Initialize();
			_elementGridView.Initialize();

			_elementSplitter.MouseDoubleClick += new MouseButtonEventHandler(_elementSplitter_MouseDoubleClick);
			_elementSplitter.DragCompleted += new DragCompletedEventHandler(_elementSplitter_DragCompleted);
			_elementSplitter.DragStarted += new DragStartedEventHandler(_elementSplitter_DragStarted);

			_elementGridView.AttachGanttView(this);
			_elementGanttChartView.AttachGanttView(this);

			_elementGanttChartView.ChartStartDate = ChartStartDate;
			_elementGanttChartView.ChartFinishDate = ChartFinishDate;

			_elementNotificationGrid.Visibility = System.Windows.Visibility.Collapsed;
            // Handles the preview left click during task splitting. The split notification is
            // always hidden. If the click hits nothing on the chart (HitTestChartType.None), split
            // mode ends and the toolbar state is refreshed. X is shifted by the chart's scroll
            // offset, so a pointer at X=500 with ScrollPosition.X=200 is tested at 300.
            PreviewMouseLeftButtonDown += (sender, e) =>
            {
                if (SplittingTask)
                {
                    var temp = new HitTestChartInfo(Chart,  e.GetPosition(Chart).X - Chart.ScrollPosition.X, e.GetPosition(Chart).Y);
                    HiddenSplitTaskNotification();
                    if (temp.Type == HitTestChartType.None)
                    {
                        SplittingTask = false;
                        UpdateToolStripItemState();
                    }
                }
            };
            // On a right click in the grid, the context menu background is set to the theme's
            // BaseColorBrush when the theme has one, and to SystemColors.ControlBrush otherwise.
            // The menu's view model is then adjusted to the hit location and to the control's
            // state.
            _elementGridView.MouseRightButtonDown += (sender, e) => {

                GanttHitTestInfo temp = new GanttHitTestInfo(this.Grid, e);
                _elementGridView.ContextMenu.Background = (Theme != null && Theme.Contains("BaseColorBrush")) ? Theme["BaseColorBrush"] as Brush : SystemColors.ControlBrush;
                ContextMenuViewModel viewModel = _elementGridView.ContextMenu.DataContext as ContextMenuViewModel;
                ContextMenuChanges(temp, viewModel);
                viewModel.ChangeContextMenuState(this);
            };
            // While splitting, each mouse move hit-tests the chart with the same scroll-adjusted
            // X. It registers the result with the notification and moves the notification to the
            // pointer position measured against the notification grid.
            _elementGanttChartView.MouseMove += (sender, e) => {
                if (SplittingTask)
                {
                    _splitNotificationHitTestInfo = new HitTestChartInfo(Chart, e.GetPosition(Chart).X - Chart.ScrollPosition.X, e.GetPosition(Chart).Y);
                    Point mousePosition = e.MouseDevice.GetPosition(_elementNotificationGrid);
                    _splitTaskNotification.Register(_splitNotificationHitTestInfo);
                    _splitTaskNotification.UpdataNotificationLocat(mousePosition.X, mousePosition.Y);
                }
            };
            // The chart's right-click follows the same steps as the grid's. It also keeps its
            // hit-test result in _hitTestChartInfo.
            _elementGanttChartView.MouseRightButtonDown += (sender, e) => {
                GanttHitTestInfo temp = new GanttHitTestInfo(Chart, e);
                _hitTestChartInfo = new HitTestChartInfo(Chart, e.GetPosition(Chart).X - Chart.ScrollPosition.X, e.GetPosition(Chart).Y);
                _elementGanttChartView.ContextMenu.Background = (Theme != null && Theme.Contains("BaseColorBrush")) ? Theme["BaseColorBrush"] as Brush : SystemColors.ControlBrush;
                ContextMenuViewModel viewModel = _elementGanttChartView.ContextMenu.DataContext as ContextMenuViewModel;
                ContextMenuChanges(temp, viewModel);
                viewModel.ChangeContextMenuState(this);
            };
          


            // On Loaded, the control is marked initialized. It then applies any selection index or
            // project-summary value held in the deferred fields.
            Loaded += (a, b) =>
            {
                _isInitialized = true;

                if( _deferredSelectedTaskIndex >= 0 )
                {
                    SelectedTaskIndex = _deferredSelectedTaskIndex;
                }

                if( _deferred_showProjectSummary != null )
                {
                    ShowProjectSummary = _deferred_showProjectSummary.Value;
                }
            };
            // The chart and the grid share one selection-changed handler.
            _elementGanttChartView.SelectionChanged += Grid_AfterSelChange;
            // Timeline can't be edited
            _elementGanttChartView.BeginningRowEdit += (s, e) => e.Cancel = true;

            _elementGridView.SelectionChanged += Grid_AfterSelChange;
            // Grid editing is tracked through the start-edit and cell-edit-ended handlers.
            _elementGridView.BeginningEdit += Grid_StartEdit;
			_elementGridView.CellEditEnded += Grid_LeaveEdit;

            //Fixed an issue where in-cell-edit was not ended when focus moved to the GanttView panel
            _elementGanttChartView.GotFocus += (s, e) => _elementGridView.FinishEditing(false);

            // Initialize WeekDays
            DefaultWorkingTimes.Interval_1.From = new DateTime(1, 1, 1, 9, 0, 0);
            // The default working day has two intervals, 9:00–13:00 and 14:00–18:00, which leaves
            // 13:00–14:00 out. Both are built on DateTime's earliest date, January 1 of year 1.
            DefaultWorkingTimes.Interval_1.To = new DateTime(1, 1, 1, 13, 0, 0);
            DefaultWorkingTimes.Interval_1.Empty = false;
            DefaultWorkingTimes.Interval_2.From = new DateTime(1, 1, 1, 14, 0, 0);
            DefaultWorkingTimes.Interval_2.To = new DateTime(1, 1, 1, 18, 0, 0);
            DefaultWorkingTimes.Interval_2.Empty = false;

			// Columns with an empty caption get one filled in. A TaskPropertyColumn runs
			// InitColumn, and any other column is cast to CustomFieldColumn and takes its Name as
			// the caption.
			foreach (BaseColumn column in _columns)
				if (string.IsNullOrEmpty(column.Caption))
					if (column is TaskPropertyColumn)
						(column as TaskPropertyColumn).InitColumn();
					else //custom field;
						column.Caption = (column as CustomFieldColumn).Name;

			// Zoom-change handling resumes while _initializing is still true. The pending
			// _tempZoomFactor is applied only after the flag is cleared.
			ResumeZoomFactorChanged();

			_initializing = false;

			if (_tempZoomFactor != -1.0)
				ChartViewZoomFactor = _tempZoomFactor;

			// Order matters: the culture is set up and the row height updated before tasks are
			// rescheduled. The task model is then refreshed, and only after that is rebinding
			// allowed and the grid rebound with true.
			_schedule.SetupCultureInfo();
			UpdateDefaultRowHeight();

			_project.RescheduleTasks();

			RefreshTaskModel();

			_allowRebinding = true;
			RebindGrid(true);

			// The layout handler is attached only after the grid has been bound.
			LayoutUpdated += OnGanttViewLayoutUpdated;

			// Custom foregrounds are pushed to the chart and the grid only when
			// ShouldSerializeBarTextForeColor and ShouldSerializeGridForeColor report them as set.
			if (ShouldSerializeBarTextForeColor())
				_elementGanttChartView.Foreground = BarTextForeColor;

			if (ShouldSerializeGridForeColor())
				_elementGridView.Foreground = GridForeColor;

			// A fresh ReportOptions is created on each call to InitializeUI.
			_report = new ReportOptions();
        }//end of: InitializeUI()

        #endregion

        #region dependency property callbacks & c tor.

        /// <summary>
        /// Gets or sets whether the Today line is visible.
        /// </summary>
        public bool ShowToday
        {
            get { return (bool)GetValue(ShowTodayProperty); }
            set { SetValue(ShowTodayProperty, value); }
        }

        /// <summary>
        /// Redraws whenever ShowToday changes, whether it is turned on or off.
        /// </summary>
        private void OnShowTodayChanged()
        {
            UpdateView();
        }

        /// <summary>
        /// Gets or sets whether the toolbar is visible.
        /// </summary>
        public bool ShowToolbar
        {
            get { return (bool)GetValue(ShowToolbarProperty); }
            set { SetValue(ShowToolbarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color used for non-working time in the chart area.
        /// </summary>
        public Color NonworkingTimeColor
        {
            get { return (Color)GetValue(NonworkingTimeColorProperty); }
            set { SetValue(NonworkingTimeColorProperty, value); }
        }

        /// <summary>
        /// Any new non-working color triggers a full UpdateView.
        /// </summary>
        private void OnNonworkingTimeColorChanged()
        {
            UpdateView();
        }

        /// <summary>
        /// Gets or sets the color used for displaying the Today line.
        /// </summary>
        public Color TodayLineColor
        {
            get
            {
                return (Color)GetValue(TodayLineColorProperty);
            }
            set
            {
                SetValue(TodayLineColorProperty, value);
            }
        }

        /// <summary>
        /// While the Today line is hidden, a color change does not redraw. The new color appears
        /// the next time the view updates.
        /// </summary>
        private void OnTodayLineColorChanged()
        {
            if (ShowToday)
                UpdateView();
        }

        /// <summary>
        /// Gets or sets whether the non-working time is visible.
        /// </summary>
        public bool ShowNonworkingTime
        {
            get { return (bool)GetValue(ShowNonworkingTimeProperty); }
            set { SetValue(ShowNonworkingTimeProperty, value); }
        }

        /// <summary>
        /// Toggling non-working time also redraws through UpdateView.
        /// </summary>
        private void OnShowNonworkingTimeChanged()
        {
            UpdateView();
        }

        #endregion
    }
}
