/*
 * A templated options control lets the user choose whether grid, chart and raw data are included
 * and how each is scaled, and exposes those choices as dependency properties. OnApplyTemplate
 * looks up the named template parts, and InitializeUI wires their Click events. Initialize then
 * checks the radio buttons that match the current scale values. Clicks flow the other way: each
 * group's handler reads its buttons and writes the matching scale property. FinalizeUI detaches
 * the handlers before a template is reapplied and from Dispose, and IsUIInitialized records
 * whether they are attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using BELVIVAN.Core;
using BELVIVAN.Grid;

namespace BELVIVAN.Pivot
{
    // A template must supply all eight RadioButton parts named here. GetTemplateChild results are
    // cast with as, which gives null for a missing or mistyped part, and the wiring, click and
    // sync code dereferences the radio fields without null checks.
    [C1Control]
    [C1TemplatePart(Name = "Root", Type = typeof(Grid))]
    [C1TemplatePart(Name = "IncludeGrid", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "GridActual", Type = typeof(RadioButton))]
    [C1TemplatePart(Name = "GridSingle", Type = typeof(RadioButton))]
    [C1TemplatePart(Name = "GridWidth", Type = typeof(RadioButton))]
    [C1TemplatePart(Name = "IncludeChart", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "ChartSingle", Type = typeof(RadioButton))]
    [C1TemplatePart(Name = "ChartWidth", Type = typeof(RadioButton))]
    [C1TemplatePart(Name = "IncludeRaw", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "RawActual", Type = typeof(RadioButton))]
    [C1TemplatePart(Name = "RawSingle", Type = typeof(RadioButton))]
    [C1TemplatePart(Name = "RawWidth", Type = typeof(RadioButton))]
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "IncludeGrid", Type = typeof(CheckBox))]
    [TemplatePart(Name = "GridActual", Type = typeof(RadioButton))]
    [TemplatePart(Name = "GridSingle", Type = typeof(RadioButton))]
    [TemplatePart(Name = "GridWidth", Type = typeof(RadioButton))]
    [TemplatePart(Name = "IncludeChart", Type = typeof(CheckBox))]
    [TemplatePart(Name = "ChartSingle", Type = typeof(RadioButton))]
    [TemplatePart(Name = "ChartWidth", Type = typeof(RadioButton))]
    [TemplatePart(Name = "IncludeRaw", Type = typeof(CheckBox))]
    [TemplatePart(Name = "RawActual", Type = typeof(RadioButton))]
    [TemplatePart(Name = "RawSingle", Type = typeof(RadioButton))]
    [TemplatePart(Name = "RawWidth", Type = typeof(RadioButton))]
    public class PivotContentOptions : Control, System.ComponentModel.IComponent, IDisposable
    {
        #region Fields, Property Definitions Etc

        // Its initial value, false, equals the default registered for IncludeRawProperty, just as
        // each field marked this way starts at its matching property's registered default.
        [C1DependencyProperty]
        private bool _includeRaw;

        /// <summary>
        /// Part: Root
        /// </summary>
        private Grid _elementRoot;
        /// <summary>
        /// Part: IncludeGrid
        /// </summary>
        private CheckBox _elementIncludeGrid;
        /// <summary>
        /// Part: GridActual
        /// </summary>
        private RadioButton _elementGridActual;
        /// <summary>
        /// Part: GridSingle
        /// </summary>
        private RadioButton _elementGridSingle;
        /// <summary>
        /// Part: GridWidth
        /// </summary>
        private RadioButton _elementGridWidth;
        /// <summary>
        /// Part: IncludeChart
        /// </summary>
        private CheckBox _elementIncludeChart;
        /// <summary>
        /// Part: ChartSingle
        /// </summary>
        private RadioButton _elementChartSingle;
        /// <summary>
        /// Part: ChartWidth
        /// </summary>
        private RadioButton _elementChartWidth;
        /// <summary>
        /// Part: IncludeRaw
        /// </summary>
        private CheckBox _elementIncludeRaw;
        /// <summary>
        /// Part: RawActual
        /// </summary>
        private RadioButton _elementRawActual;
        /// <summary>
        /// Part: RawSingle
        /// </summary>
        private RadioButton _elementRawSingle;
        /// <summary>
        /// Part: RawWidth
        /// </summary>
        private RadioButton _elementRawWidth;

        /// <summary>
        /// Identifies the <see cref="IncludeGrid"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IncludeGridProperty = DependencyPropertyEx.Register<PivotContentOptions, bool>("IncludeGrid", true, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="IncludeChart"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IncludeChartProperty = DependencyPropertyEx.Register<PivotContentOptions, bool>("IncludeChart", true, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="IncludeRaw"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IncludeRawProperty = DependencyPropertyEx.Register<PivotContentOptions, bool>("IncludeRaw", false, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="GridScale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GridScaleProperty = DependencyPropertyEx.Register<PivotContentOptions, GridScaleMode>("GridScale", GridScaleMode.MaintainWidth, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="ChartScale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartScaleProperty = DependencyPropertyEx.Register<PivotContentOptions, GridScaleMode>("ChartScale", GridScaleMode.ShowOne, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="RawScale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RawScaleProperty = DependencyPropertyEx.Register<PivotContentOptions, GridScaleMode>("RawScale", GridScaleMode.MaintainWidth, null, (c, o, n) => { });

        // Starts at true, the same default registered for IncludeGrid; the IncludeChart field
        // below does likewise.
        [C1DependencyProperty]
        private bool _includeGrid = true;

        [C1DependencyProperty]
        private bool _includeChart = true;

        // Scale defaults match the registrations: MaintainWidth for grid and raw, ShowOne for
        // chart.
        [C1DependencyProperty]
        private GridScaleMode _gridScale = GridScaleMode.MaintainWidth;

        [C1DependencyProperty]
        private GridScaleMode _chartScale = GridScaleMode.ShowOne;

        [C1DependencyProperty]
        private GridScaleMode _rawScale = GridScaleMode.MaintainWidth;

        #endregion

        #region Ctors, Dtors

        // Overriding DefaultStyleKey makes WPF look up the default style, and so the template
        // holding the named parts, by this type rather than by Control.
        static PivotContentOptions()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PivotContentOptions), new FrameworkPropertyMetadata(typeof(PivotContentOptions)));
        }

        // Takes a theme for this control's context, then runs license validation for the type on
        // every new instance.
        public PivotContentOptions()
        {

            this.Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(PivotContentOptions), this);
        }

        #endregion

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is
        /// called just before a UI element displays in an application. For more information,
        /// see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // A template can be applied more than once. Detaching the Click handlers from the old
            // parts first keeps those parts from still writing the scale properties after the
            // fields are repointed to the new parts.
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
            }

            base.OnApplyTemplate();

            // Set before the parts are fetched; it tells a later OnApplyTemplate or Dispose that
            // FinalizeUI has handlers to detach.
            this.IsUIInitialized = true;

            this._elementRoot = base.GetTemplateChild("Root") as Grid;
            this._elementIncludeGrid = base.GetTemplateChild("IncludeGrid") as CheckBox;
            this._elementGridActual = base.GetTemplateChild("GridActual") as RadioButton;
            this._elementGridSingle = base.GetTemplateChild("GridSingle") as RadioButton;
            this._elementGridWidth = base.GetTemplateChild("GridWidth") as RadioButton;
            this._elementIncludeChart = base.GetTemplateChild("IncludeChart") as CheckBox;
            this._elementChartSingle = base.GetTemplateChild("ChartSingle") as RadioButton;
            this._elementChartWidth = base.GetTemplateChild("ChartWidth") as RadioButton;
            this._elementIncludeRaw = base.GetTemplateChild("IncludeRaw") as CheckBox;
            this._elementRawActual = base.GetTemplateChild("RawActual") as RadioButton;
            this._elementRawSingle = base.GetTemplateChild("RawSingle") as RadioButton;
            this._elementRawWidth = base.GetTemplateChild("RawWidth") as RadioButton;
            
            // Must run after all the parts are fetched, because it attaches handlers to the radio
            // fields just assigned and sets their checks.
            this.InitializeUI();
        }

        #region IComponent

        public bool IsDisposed { get; private set; }
        public System.ComponentModel.ISite Site { get; set; }

        // Raised on every Dispose call, including repeated ones, with an empty EventArgs.
        public event EventHandler Disposed;

        public void Dispose()
        {
            // Detaches only while the handlers are attached, and clears the flag so that a second
            // Dispose, or a later OnApplyTemplate, does not detach them again.
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }

            if (this.Disposed != null)
                this.Disposed(this, new EventArgs());
        }

        #endregion

        // Each group's buttons share one handler. That handler reads the whole group rather than
        // the sender, so the result does not depend on which button raised the click.
        private void InitializeUI()
        {
            this._elementChartSingle.Click += new RoutedEventHandler(this._elementChart_Click);
            this._elementChartWidth.Click += new RoutedEventHandler(this._elementChart_Click);
            this._elementGridActual.Click += new RoutedEventHandler(this._elementGrid_Click);
            this._elementGridSingle.Click += new RoutedEventHandler(this._elementGrid_Click);
            this._elementGridWidth.Click += new RoutedEventHandler(this._elementGrid_Click);
            this._elementRawActual.Click += new RoutedEventHandler(this._elementRaw_Click);
            this._elementRawSingle.Click += new RoutedEventHandler(this._elementRaw_Click);
            this._elementRawWidth.Click += new RoutedEventHandler(this._elementRaw_Click);
            // Syncing the checks here does not loop back through the handlers, because setting
            // IsChecked from code raises Checked, not Click.
            this.Initialize();
        }

        // Must detach exactly the handlers InitializeUI attached, from the same part instances; a
        // delegate built from the same method and target matches the one that was added.
        private void FinalizeUI()
        {
            this._elementChartSingle.Click -= new RoutedEventHandler(this._elementChart_Click);
            this._elementChartWidth.Click -= new RoutedEventHandler(this._elementChart_Click);
            this._elementGridActual.Click -= new RoutedEventHandler(this._elementGrid_Click);
            this._elementGridSingle.Click -= new RoutedEventHandler(this._elementGrid_Click);
            this._elementGridWidth.Click -= new RoutedEventHandler(this._elementGrid_Click);
            this._elementRawActual.Click -= new RoutedEventHandler(this._elementRaw_Click);
            this._elementRawSingle.Click -= new RoutedEventHandler(this._elementRaw_Click);
            this._elementRawWidth.Click -= new RoutedEventHandler(this._elementRaw_Click);
        }

        // Tests each raw button in turn and assigns a value for each checked one, so the last
        // checked button in test order decides. For example, a click on RawSingle leaves RawActual
        // and RawWidth unchecked and sets RawScale to ShowOne. IsChecked.Value throws if a button
        // is in the indeterminate null state.
        private void _elementRaw_Click(object sender, RoutedEventArgs e)
        {
            if (this._elementRawActual.IsChecked.Value)
            {
                this.RawScale = GridScaleMode.ShowAll;
            }

            if (this._elementRawSingle.IsChecked.Value)
            {
                this.RawScale = GridScaleMode.ShowOne;
            }

            if (this._elementRawWidth.IsChecked.Value)
            {
                this.RawScale = GridScaleMode.MaintainWidth;
            }
        }

        // Works the same way as the raw handler. GridScale changes only when one of these buttons
        // is checked; otherwise it keeps its value.
        private void _elementGrid_Click(object sender, RoutedEventArgs e)
        {
            if (this._elementGridActual.IsChecked.Value)
            {
                this.GridScale = GridScaleMode.ShowAll;
            }

            if (this._elementGridSingle.IsChecked.Value)
            {
                this.GridScale = GridScaleMode.ShowOne;
            }

            if (this._elementGridWidth.IsChecked.Value)
            {
                this.GridScale = GridScaleMode.MaintainWidth;
            }
        }

        // The chart group has only two buttons, so this handler can set ChartScale to ShowOne or
        // MaintainWidth but never to ShowAll.
        private void _elementChart_Click(object sender, RoutedEventArgs e)
        {
            if (this._elementChartSingle.IsChecked.Value)
            {
                this.ChartScale = GridScaleMode.ShowOne;
            }

            if (this._elementChartWidth.IsChecked.Value)
            {
                this.ChartScale = GridScaleMode.MaintainWidth;
            }
        }

        // Pushes the current scale values into the radio buttons. It sets at most one button per
        // group to true and never sets any button to false.
        private void Initialize()
        {
            switch (this.RawScale)
            {
                case GridScaleMode.ShowAll:
                    this._elementRawActual.IsChecked = true;
                    break;
                case GridScaleMode.MaintainWidth:
                    this._elementRawWidth.IsChecked = true;
                    break;
                case GridScaleMode.ShowOne:
                    this._elementRawSingle.IsChecked = true;
                    break;
            }

            switch (this.GridScale)
            {
                case GridScaleMode.ShowAll:
                    this._elementGridActual.IsChecked = true;
                    break;
                case GridScaleMode.MaintainWidth:
                    this._elementGridWidth.IsChecked = true;
                    break;
                case GridScaleMode.ShowOne:
                    this._elementGridSingle.IsChecked = true;
                    break;
            }

            // Because no chart button matches ShowAll, a ChartScale of ShowAll checks no chart
            // button here.
            switch (this.ChartScale)
            {
                case GridScaleMode.MaintainWidth:
                    this._elementChartWidth.IsChecked = true;
                    break;
                case GridScaleMode.ShowOne:
                    this._elementChartSingle.IsChecked = true;
                    break;
            }
        }

        // True while the Click handlers are attached to the current parts; OnApplyTemplate sets it
        // and Dispose clears it.
        private bool IsUIInitialized { get; set; }

        // Assigned in the constructor from the control's context.
        internal ThemeEx Theme { get; set; }

        #region Dependency Properties\Events

        // These wrappers only forward to GetValue and SetValue. Bindings, styles and XAML set the
        // dependency properties directly, so any logic added to a setter would be skipped.
        public bool IncludeGrid
        {
            get
            {
                return (bool)this.GetValue(PivotContentOptions.IncludeGridProperty);
            }
            set
            {
                this.SetValue(PivotContentOptions.IncludeGridProperty, value);
            }
        }

        public bool IncludeChart
        {
            get
            {
                return (bool)this.GetValue(PivotContentOptions.IncludeChartProperty);
            }
            set
            {
                this.SetValue(PivotContentOptions.IncludeChartProperty, value);
            }
        }

        public bool IncludeRaw
        {
            get
            {
                return (bool)this.GetValue(PivotContentOptions.IncludeRawProperty);
            }
            set
            {
                this.SetValue(PivotContentOptions.IncludeRawProperty, value);
            }
        }

        // The registered change callbacks do nothing. Changing GridScale, ChartScale or RawScale
        // from code after the template is applied therefore does not move the radio checks;
        // Initialize is the only place that syncs the buttons from these properties.
        public GridScaleMode GridScale
        {
            get
            {
                return (GridScaleMode)this.GetValue(PivotContentOptions.GridScaleProperty);
            }
            set
            {
                this.SetValue(PivotContentOptions.GridScaleProperty, value);
            }
        }

        public GridScaleMode ChartScale
        {
            get
            {
                return (GridScaleMode)this.GetValue(PivotContentOptions.ChartScaleProperty);
            }
            set
            {
                this.SetValue(PivotContentOptions.ChartScaleProperty, value);
            }
        }

        public GridScaleMode RawScale
        {
            get
            {
                return (GridScaleMode)this.GetValue(PivotContentOptions.RawScaleProperty);
            }
            set
            {
                this.SetValue(PivotContentOptions.RawScaleProperty, value);
            }
        }

        #endregion
    }
}
