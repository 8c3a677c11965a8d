/*
 * Holds the dialog's editable report settings as dependency properties and wires its template
 * buttons. Each property reads and writes through GetValue and SetValue, and every change callback
 * is empty, so setting a value has no side effect until the OK handler copies the values out.
 * OnApplyTemplate takes the named parts from the applied template and calls InitializeUI.
 * InitializeUI attaches the click handlers and, when a ReportOptions object was supplied, reloads
 * the properties from it. FinalizeUI detaches those handlers again; both of its callers check
 * IsUIInitialized, which OnApplyTemplate sets just before InitializeUI.
 */
using System;
using System.Windows;
using BELVIVAN.Core;
using BELVIVAN.Pivot;
using System.ComponentModel;
using BELVIVAN.Pivot.Converters;
using BELVIVAN.Grid;
using System.Windows.Controls;
using C1.PivotEngine;
using C1.CodeGeneration;

namespace BELVIVAN.Pivot {
    public partial class PivotReportOptions  {

        /// <summary>
        /// Each margin side is its own double property, and Update later joins the four into one
        /// Thickness for the ReportOptions. The change callback is empty, so a new value is only
        /// stored.
        /// </summary>
        public static readonly DependencyProperty TopMarginProperty =
            DependencyPropertyEx.Register<PivotReportOptions, double>("TopMargin", 0, null, (c, o, n) => {
            });
        public double TopMargin
        {
            get { return (double)GetValue(TopMarginProperty); }
            set { SetValue(TopMarginProperty, value); }
        }
        [C1DependencyProperty()]
        private double _topMargin = 0;

        public static readonly DependencyProperty LeftMarginProperty =
            DependencyPropertyEx.Register<PivotReportOptions, double>("LeftMargin", 0, null, (c, o, n) => {
            });
        public double LeftMargin
        {
            get { return (double)GetValue(LeftMarginProperty); }
            set { SetValue(LeftMarginProperty, value); }
        }
        [C1DependencyProperty()]
        private double _leftMargin = 0;

        public static readonly DependencyProperty BottomMarginProperty =
            DependencyPropertyEx.Register<PivotReportOptions, double>("BottomMargin", 0, null, (c, o, n) => {
            });
        public double BottomMargin
        {
            get { return (double)GetValue(BottomMarginProperty); }
            set { SetValue(BottomMarginProperty, value); }
        }
        [C1DependencyProperty()]
        private double _bottomMargin = 0;

        public static readonly DependencyProperty RightMarginProperty =
            DependencyPropertyEx.Register<PivotReportOptions, double>("RightMargin", 0, null, (c, o, n) => {
            });
        public double RightMargin
        {
            get { return (double)GetValue(RightMarginProperty); }
            set { SetValue(RightMarginProperty, value); }
        }
        [C1DependencyProperty()]
        private double _rightMargin = 0;

        /// <summary>
        /// Padding sides follow the same pattern as the margins, and Update joins them into the
        /// ReportOptions Padding Thickness in left, top, right, bottom order.
        /// </summary>
        public static readonly DependencyProperty TopPaddingProperty =
            DependencyPropertyEx.Register<PivotReportOptions, double>("TopPadding", 0, null, (c, o, n) => {
            });
        public double TopPadding
        {
            get { return (double)GetValue(TopPaddingProperty); }
            set { SetValue(TopPaddingProperty, value); }
        }
        [C1DependencyProperty()]
        private double _topPadding = 0;

        public static readonly DependencyProperty LeftPaddingProperty =
            DependencyPropertyEx.Register<PivotReportOptions, double>("LeftPadding", 0, null, (c, o, n) => {
            });
        public double LeftPadding
        {
            get { return (double)GetValue(LeftPaddingProperty); }
            set { SetValue(LeftPaddingProperty, value); }
        }
        [C1DependencyProperty()]
        private double _leftPadding = 0;

        public static readonly DependencyProperty BottomPaddingProperty =
            DependencyPropertyEx.Register<PivotReportOptions, double>("BottomPadding", 0, null, (c, o, n) => {
            });
        public double BottomPadding
        {
            get { return (double)GetValue(BottomPaddingProperty); }
            set { SetValue(BottomPaddingProperty, value); }
        }
        [C1DependencyProperty()]
        private double _bottomPadding = 0;

        public static readonly DependencyProperty RightPaddingProperty =
            DependencyPropertyEx.Register<PivotReportOptions, double>("RightPadding", 0, null, (c, o, n) => {
            });
        public double RightPadding
        {
            get { return (double)GetValue(RightPaddingProperty); }
            set { SetValue(RightPaddingProperty, value); }
        }
        [C1DependencyProperty()]
        private double _rightPadding = 0;

        /// <summary>
        /// IncludeGrid and IncludeChart default to true and IncludeRaw to false. These defaults are
        /// seen only on a control built without a ReportOptions, because Initialize overwrites
        /// every one of these properties from the supplied options.
        /// </summary>
        public static readonly DependencyProperty IncludeGridProperty =
            DependencyPropertyEx.Register<PivotReportOptions, bool>("IncludeGrid", true, null, (c, o, n) => {
            });
        public bool IncludeGrid
        {
            get { return (bool)GetValue(IncludeGridProperty); }
            set { SetValue(IncludeGridProperty, value); }
        }
        [C1DependencyProperty()]
        private bool _includeGrid = true;

        public static readonly DependencyProperty IncludeChartProperty =
            DependencyPropertyEx.Register<PivotReportOptions, bool>("IncludeChart", true, null, (c, o, n) => {
            });
        public bool IncludeChart
        {
            get { return (bool)GetValue(IncludeChartProperty); }
            set { SetValue(IncludeChartProperty, value); }
        }
        [C1DependencyProperty()]
        private bool _includeChart = true;

        /// <summary>
        /// IncludeRaw maps to ReportOptions.IncludeRawData in both Initialize and Update, so the
        /// name differs between the two types.
        /// </summary>
        public static readonly DependencyProperty IncludeRawProperty =
            DependencyPropertyEx.Register<PivotReportOptions, bool>("IncludeRaw", false, null, (c, o, n) => {
            });
        public bool IncludeRaw
        {
            get { return (bool)GetValue(IncludeRawProperty); }
            set { SetValue(IncludeRawProperty, value); }
        }
        [C1DependencyProperty()]
        private bool _includeRaw = false;

        /// <summary>
        /// All three scale properties use GridScaleMode; the chart defaults to Medium, while grid
        /// and raw data default to Small. RawScale maps to ReportOptions.RawDataScale.
        /// </summary>
        public static readonly DependencyProperty GridScaleProperty =
            DependencyPropertyEx.Register<PivotReportOptions, GridScaleMode>("GridScale", GridScaleMode.Small, null, (c, o, n) => {
            });
        public GridScaleMode GridScale
        {
            get { return (GridScaleMode)GetValue(GridScaleProperty); }
            set { SetValue(GridScaleProperty, value); }
        }
        [C1DependencyProperty()]
        private GridScaleMode _gridScale = GridScaleMode.Small;

        public static readonly DependencyProperty ChartScaleProperty =
            DependencyPropertyEx.Register<PivotReportOptions, GridScaleMode>("ChartScale", GridScaleMode.Medium, null, (c, o, n) => {
            });
        public GridScaleMode ChartScale
        {
            get { return (GridScaleMode)GetValue(ChartScaleProperty); }
            set { SetValue(ChartScaleProperty, value); }
        }
        [C1DependencyProperty()]
        private GridScaleMode _chartScale = GridScaleMode.Medium;

        public static readonly DependencyProperty RawScaleProperty =
            DependencyPropertyEx.Register<PivotReportOptions, GridScaleMode>("RawScale", GridScaleMode.Small, null, (c, o, n) => {
            });
        public GridScaleMode RawScale
        {
            get { return (GridScaleMode)GetValue(RawScaleProperty); }
            set { SetValue(RawScaleProperty, value); }
        }
        [C1DependencyProperty()]
        private GridScaleMode _rawScale = GridScaleMode.Small;

        /// <summary>
        /// Header and footer texts default to null, and Initialize and Update copy them across
        /// unchanged, so an empty slot goes both ways as null.
        /// </summary>
        public static readonly DependencyProperty HeaderLeftProperty =
            DependencyPropertyEx.Register<PivotReportOptions, string>("HeaderLeft", null, null, (c, o, n) => {
            });
        public string HeaderLeft
        {
            get { return (string)GetValue(HeaderLeftProperty); }
            set { SetValue(HeaderLeftProperty, value); }
        }
        [C1DependencyProperty()]
        private string _headerLeft;

        public static readonly DependencyProperty HeaderCenterProperty =
            DependencyPropertyEx.Register<PivotReportOptions, string>("HeaderCenter", null, null, (c, o, n) => {
            });
        public string HeaderCenter
        {
            get { return (string)GetValue(HeaderCenterProperty); }
            set { SetValue(HeaderCenterProperty, value); }
        }
        [C1DependencyProperty()]
        private string _headerCenter;

        public static readonly DependencyProperty HeaderRightProperty =
            DependencyPropertyEx.Register<PivotReportOptions, string>("HeaderRight", null, null, (c, o, n) => {
            });
        public string HeaderRight
        {
            get { return (string)GetValue(HeaderRightProperty); }
            set { SetValue(HeaderRightProperty, value); }
        }
        [C1DependencyProperty()]
        private string _headerRight;

        public static readonly DependencyProperty FooterLeftProperty =
            DependencyPropertyEx.Register<PivotReportOptions, string>("FooterLeft", null, null, (c, o, n) => {
            });
        public string FooterLeft
        {
            get { return (string)GetValue(FooterLeftProperty); }
            set { SetValue(FooterLeftProperty, value); }
        }
        [C1DependencyProperty()]
        private string _footerLeft;

        public static readonly DependencyProperty FooterCenterProperty =
            DependencyPropertyEx.Register<PivotReportOptions, string>("FooterCenter", null, null, (c, o, n) => {
            });
        public string FooterCenter
        {
            get { return (string)GetValue(FooterCenterProperty); }
            set { SetValue(FooterCenterProperty, value); }
        }
        [C1DependencyProperty()]
        private string _footerCenter;

        public static readonly DependencyProperty FooterRightProperty =
            DependencyPropertyEx.Register<PivotReportOptions, string>("FooterRight", null, null, (c, o, n) => {
            });
        public string FooterRight
        {
            get { return (string)GetValue(FooterRightProperty); }
            set { SetValue(FooterRightProperty, value); }
        }
        [C1DependencyProperty()]
        private string _footerRight;

        /// <summary>
        /// Both separator flags default to true and are copied to and from ReportOptions like the
        /// other settings.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderSeparatorProperty =
            DependencyPropertyEx.Register<PivotReportOptions, bool>("ShowHeaderSeparator", true, null, (c, o, n) => {
            });
        public bool ShowHeaderSeparator
        {
            get { return (bool)GetValue(ShowHeaderSeparatorProperty); }
            set { SetValue(ShowHeaderSeparatorProperty, value); }
        }
        [C1DependencyProperty()]
        private bool _showHeaderSeparator = true;

        public static readonly DependencyProperty ShowFooterSeparatorProperty =
            DependencyPropertyEx.Register<PivotReportOptions, bool>("ShowFooterSeparator", true, null, (c, o, n) => {
            });
        public bool ShowFooterSeparator
        {
            get { return (bool)GetValue(ShowFooterSeparatorProperty); }
            set { SetValue(ShowFooterSeparatorProperty, value); }
        }
        [C1DependencyProperty()]
        private bool _showFooterSeparator = true;


        /// <summary>
        /// Overriding the default style key makes WPF look up the theme style registered for
        /// PivotReportOptions, which supplies the template whose named parts OnApplyTemplate reads.
        /// Without it the control would fall back to the base Control style and have none of these
        /// parts.
        /// </summary>
        static PivotReportOptions(){
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PivotReportOptions), new FrameworkPropertyMetadata(typeof(PivotReportOptions)));
        }
        /// <summary>
        /// This parameterless constructor also runs first for the ReportOptions overload; if
        /// created this way, _reportOptions stays null, and OnApplyTemplate skips Initialize.
        /// </summary>
        public PivotReportOptions(){
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(PivotReportOptions), this);
            }

        /// <summary>
        /// Template parts are fetched with as, so a part that is missing or of another type is left
        /// null. InitializeUI and FinalizeUI dereference both buttons, so a template must provide
        /// BtnOk and BtnCancel.
        /// </summary>
        private Grid _elementRoot;
        private Button _elementBtnOk;
        private Button _elementBtnCancel;
        private PivotMarginOptions _elementMarginOptions;

        /// <summary>
        /// Builds the visual tree for the <see cref="PivotReportOptions"/> when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate(){
            // When a template is applied again, the handlers on the previous buttons are removed
            // first, while the fields still point at the old parts. Reading the new parts before
            // this step would leave the old handlers attached.
            if(IsUIInitialized){
                FinalizeUI();
            }
            base.OnApplyTemplate();
            // The flag is set before the parts are read, so a later OnApplyTemplate or Dispose
            // calls FinalizeUI for this template.
            IsUIInitialized = true;
            _elementRoot = GetTemplateChild("Root") as Grid;
            _elementBtnOk = GetTemplateChild("BtnOk") as Button;
            _elementBtnCancel = GetTemplateChild("BtnCancel") as Button;
            _elementMarginOptions = GetTemplateChild("MarginOptions") as PivotMarginOptions;
            // InitializeUI calls Initialize again, so every re-templating reloads the properties
            // from the ReportOptions and discards edits not yet written back by OK. For example,
            // if TopMargin is changed from 10 to 20 and the template is then replaced, TopMargin
            // reads 10 again.
            InitializeUI();
        }

        #region IDisposable
        /// <summary>
        /// Gets whether this <see cref="PivotReportOptions"/> has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Gets or sets a <see cref="System.ComponentModel.ISite"/> that associated with the <see cref="PivotReportOptions"/> object on container.
        /// </summary>
        public ISite Site { get; set; }
        /// <summary>
        /// Occurs when the <see cref="PivotReportOptions"/> object is disposed by call to Dispose method.
        /// </summary>
        public event EventHandler Disposed;
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose(){
            // FinalizeUI runs only if handlers were attached, and the flag is cleared so a second
            // Dispose does not detach them again. IsDisposed and the Disposed event are not
            // guarded, so each call raises the event.
            if(IsUIInitialized){
                FinalizeUI();
                IsUIInitialized = false;
            }
            IsDisposed = true;
            if (Disposed != null){
                Disposed(this, new EventArgs());
            }
        }

        #endregion
        #region template-parts
        /// <summary>
        /// Requires OnApplyTemplate to have set both button fields. Each call adds one handler per
        /// button and FinalizeUI removes one, so the two must stay paired through IsUIInitialized;
        /// otherwise a single click runs its handler twice.
        /// </summary>
        private void InitializeUI(){
            _elementBtnCancel.Click += _elementBtnCancel_Click;
            _elementBtnOk.Click += _elementBtnOk_Click;
            // Properties are loaded after the handlers are attached, so the buttons are live
            // before the values are filled in; nothing happens between these steps that could
            // trigger a click. A control made with the parameterless constructor has no options
            // to load.
            if (_reportOptions != null){
                Initialize();
            }
        }
        /// <summary>
        /// Runs only while IsUIInitialized is true, so the button fields still refer to the parts
        /// whose handlers InitializeUI attached.
        /// </summary>
        private void FinalizeUI(){
            _elementBtnCancel.Click -= _elementBtnCancel_Click;
            _elementBtnOk.Click -= _elementBtnOk_Click;
        }
        #endregion
        #region ThemeEx
        internal ThemeEx Theme { get; set; }
        #endregion
        #region EditLayout
        /// <summary>
        /// True from OnApplyTemplate until Dispose, and the only thing that keeps InitializeUI and
        /// FinalizeUI paired, because neither method checks its buttons for null.
        /// </summary>
        private bool IsUIInitialized{ get; set; }
        #endregion
    }
    [C1.CodeGeneration.C1ControlAttribute]
[C1.CodeGeneration.C1TemplatePartAttribute(Name = "Root", Type = typeof(Grid))]
[C1.CodeGeneration.C1TemplatePartAttribute(Name = "BtnOk", Type = typeof(Button))]
[C1.CodeGeneration.C1TemplatePartAttribute(Name = "BtnCancel", Type = typeof(Button))]
[C1.CodeGeneration.C1TemplatePartAttribute(Name = "MarginOptions", Type = typeof(PivotMarginOptions))]
partial class PivotReportOptions{}
}
