using BELVIVAN.Input;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BELVIVAN.Chart.Interaction
{
    /// <summary>
    /// Extends the <see cref="C1RangeSlider"/> used as a scrollbar for axes.
    /// </summary>
    /// <remarks>
    /// The <see cref="C1AxisScrollbar"/> simplifies implementation of scrolling for large FlexChart data.
    /// You can drag the scrollbar's thumbs to individual points or ranges. The control is implemented as a 
    /// modification of the <see cref="C1RangeSlider"/> control. The user can load a thumb image as
    /// part of the C1RangeSlider. This control synchronizes with the axis it is linked to. </remarks>
    [TemplatePart(Name = DecreaseButtonElementName, Type = typeof(RepeatButton))]
    [TemplatePart(Name = IncreaseButtonElementName, Type = typeof(RepeatButton))]
    public class C1AxisScrollbar : C1RangeSlider
    {
        #region fields

        private Axis _parentAxis;
        private const double OffSet = 0.05;

        internal RepeatButton _elementDecreaseButton;
        internal const string DecreaseButtonElementName = "DecreaseButton";
        internal RepeatButton _elementIncreaseButton;
        internal const string IncreaseButtonElementName = "IncreaseButton";

        /// <summary>
        /// Identifies the <see cref="ScrollButtonsVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollButtonsVisibleProperty = DependencyProperty.Register(
            "ScrollButtonsVisible", typeof(bool), typeof(C1AxisScrollbar), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="SelectedAreaBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedAreaBrushProperty = DependencyProperty.Register(
            "SelectedAreaBrush", typeof(Brush), typeof(C1AxisScrollbar), new PropertyMetadata((PropertyChangedCallback)null));

        #endregion fields

        #region ctor

        static C1AxisScrollbar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1AxisScrollbar), new FrameworkPropertyMetadata(typeof(C1AxisScrollbar)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1AxisScrollbar"/> class.
        /// </summary>
        public C1AxisScrollbar()
        {
            Loaded += OnAxisScrollbarLoaded;
            Unloaded += OnAxisScrollbarUnloaded;

            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1AxisScrollbar), this);
        }

        #endregion ctor

        #region object model

        private FlexChart ParentChart
        {
            get { return ParentAxis == null ? null : ParentAxis.Chart as FlexChart; }
        }

        internal Axis ParentAxis
        {
            get { return _parentAxis; }
            set
            {
                if (_parentAxis != value)
                {
                    // The scrollbar unregisters from the old chart before switching axes, so it is
                    // never listed in two charts.
                    if (ParentChart != null)
                    {
                        ParentChart.SizeChanged -= OnParentChartSizeChanged;
                        ParentChart.RemoveScrollbar(this);
                    }
                    _parentAxis = value;
                    if (IsLoaded && ParentChart != null)
                    {
                        ParentChart.SizeChanged -= OnParentChartSizeChanged;
                        ParentChart.SizeChanged += OnParentChartSizeChanged;
                    }
                    InitializeAxisScrollbar();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the scroll buttons are visible.
        /// </summary>
        [Category("Appearance"), TypeConverter(typeof(System.ComponentModel.BooleanConverter)), RefreshProperties(RefreshProperties.All)]
        public bool ScrollButtonsVisible
        {
            get { return (bool)GetValue(ScrollButtonsVisibleProperty); }
            set { SetValue(ScrollButtonsVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that fills the selected area inside the scrollbar.
        /// </summary>
        [Category("Appearance"), Description("Gets or sets the brush that fills the selected area inside the scrollbar.")]
        public Brush SelectedAreaBrush
        {
            get { return (Brush)GetValue(SelectedAreaBrushProperty); }
            set { SetValue(SelectedAreaBrushProperty, value); }
        }

        #endregion

        #region private methods

        private void InitializeAxisScrollbar()
        {
            if (ParentChart == null)
            {
                return;
            }
            ParentChart.AddScrollbar(this);

            // Range and size are set up only once the chart is loaded; otherwise the Loaded
            // handler repeats this setup later.
            if (ParentAxis != null && ParentChart.IsLoaded)  // ParentChart loading time is earlier than axisScrollBar
            {
                //1 set orientation
                Orientation = ParentAxis.AxisType == C1.Chart.AxisType.X ? Orientation.Horizontal : Orientation.Vertical;

                //2 set max and min values
                UpperValue = Maximum = GetMaximumValue();
                // Upper is assigned before Lower so the initial selection covers the full range.
                LowerValue = Minimum = GetMinimumValue();
                ValueChange = UpperValue - LowerValue;

                //3 set desired scrollbar size
                SetAxisScrollbarSize();
            }

            //4 add event handler and do move
            ValueChanged -= OnAxisScrollbarValueChanged;
            ValueChanged += OnAxisScrollbarValueChanged;
        }

        internal void SetAxisScrollbarSize()
        {
            var pos = ParentAxis.Position;
            var axisRenderer = ParentAxis._axrend;

            if (Orientation == Orientation.Vertical)  // scrollbar is vertical, need calculate Width, alignment is bind on axis position
            {
                // An Auto position is treated as Left for vertical axes and as Bottom for
                // horizontal axes.
                if (pos == C1.Chart.Position.Auto)
                {
                    pos = C1.Chart.Position.Left;
                }

                var x = 0.0;
                if (pos == C1.Chart.Position.Left)
                {
                    // The scrollbar is placed inside the axis rectangle, past the axis title;
                    // TitleSize.Height is used as the title's thickness on either side.
                    x = axisRenderer.AxisRect.Left + axisRenderer.TitleSize.Height;
                    Canvas.SetLeft(this, x);
                }
                else if (pos == C1.Chart.Position.Right)
                {
                    x = axisRenderer.AxisRect.Right - axisRenderer.TitleSize.Height - DesiredSize.Width;
                    Canvas.SetLeft(this, x);
                }

                Arrange(new Rect(x, axisRenderer.AxisRect.Top, DesiredSize.Width, axisRenderer.AxisRect.Height));
                Height = ParentAxis._axrend.AxisRect.Height;
            }
            else // scrollbar is horizantal, need calculate height
            {
                if (pos == C1.Chart.Position.Auto)
                {
                    pos = C1.Chart.Position.Bottom;
                }

                // A zero chart height means layout has not run yet, so the PlotRect sizes would be
                // meaningless.
                if (ParentChart.ActualHeight == 0)  // if ParentChart not Loaded , return.
                {
                    return;
                }

                Width = ParentChart.PlotRect.Width;
                Canvas.SetLeft(this, ParentChart.PlotRect.X);

                if (pos == C1.Chart.Position.Bottom)
                {
                    var y = axisRenderer.AxisRect.Bottom - axisRenderer.TitleSize.Height - DesiredSize.Height;
                    Canvas.SetTop(this, y);
                    Arrange(new Rect(ParentChart.PlotRect.X, y, Width, DesiredSize.Height));
                }
                else if (pos == C1.Chart.Position.Top)
                {
                    var y = axisRenderer.AxisRect.Top + axisRenderer.TitleSize.Height;
                    Canvas.SetTop(this, y);
                    Arrange(new Rect(ParentChart.PlotRect.X, y, Width, DesiredSize.Height));
                }
            }
        }

        private double GetMinimumValue()
        {
            // Retrive Mimimum of ParentAxis from PlotRect if not specified
            var min = AutoCalculate(MinimumProperty) ? ParentAxis.GetMin() : Minimum;
            // An invalid axis minimum such as NaN leaves the current Minimum unchanged.
            if (!min.IsValid())
            {
                return Minimum;
            }
            return min;
        }

        private double GetMaximumValue()
        {
            // Retrive Maximum of ParentAxis from PlotRect if not specified
            var max = AutoCalculate(MaximumProperty) ? ParentAxis.GetMax() : Maximum;
            if (!max.IsValid())
            {
                return Maximum;
            }
            return max;
        }

        private bool AutoCalculate(DependencyProperty property)
        {
            // A bound is automatic when it has no local value or is locally set to NaN; otherwise
            // the user's value is kept.
            return (ReadLocalValue(property) == DependencyProperty.UnsetValue ||
                    double.IsNaN((double)ReadLocalValue(property)));
        }

        #endregion private methods

        #region event handling

        /// <summary>When overridden in a derived class, is invoked whenever application code or internal processes
        /// (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. 
        /// In simplest terms, this means the method is called just before a UI element
        /// displays in an application. For more information, see Remarks.</summary>
        public override void OnApplyTemplate()
        {
            _elementDecreaseButton = GetTemplateChild(DecreaseButtonElementName) as RepeatButton;
            // Assumes the template supplies both buttons; a template without them makes these
            // lines throw.
            _elementDecreaseButton.Click += OnElementDecreaseButtonClick;
            _elementIncreaseButton = GetTemplateChild(IncreaseButtonElementName) as RepeatButton;
            _elementIncreaseButton.Click += OnElementIncreaseButtonClick;
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Occurs immediately after the range slider <see cref="C1RangeSlider.UpperValue"/> and <see cref="C1RangeSlider.LowerValue"/> properties change.
        /// </summary>
        protected override void OnValueChanged(System.EventArgs e)
        {
            // ValueChange is kept equal to the current window width before listeners run.
            ValueChange = UpperValue - LowerValue;
            base.OnValueChanged(e);
        }

        private void OnAxisScrollbarValueChanged(object sender, System.EventArgs e)
        {
            if (ParentAxis.Reversed)
            {
                // When the axis is reversed, the slider range is mirrored inside Minimum..Maximum;
                // for example, with Minimum 0, Maximum 100, Lower 20 and Upper 30, the axis shows
                // 70..80.
                ParentAxis.Max = Maximum - LowerValue + Minimum;
                ParentAxis.Min = Maximum - UpperValue + Minimum;
            }
            else
            {
                // Max is set before Min on both paths.
                ParentAxis.Max = UpperValue;
                ParentAxis.Min = LowerValue;
            }
        }

        private void OnAxisScrollbarLoaded(object sender, RoutedEventArgs e)
        {
            if (ParentChart != null)
            {
                // The scrollbar re-lays itself out whenever the chart resizes; Unloaded detaches
                // this handler to match.
                ParentChart.SizeChanged += OnParentChartSizeChanged;
            }
            InitializeAxisScrollbar();
        }

        private void OnAxisScrollbarUnloaded(object sender, RoutedEventArgs e)
        {
            if (ParentChart != null)
            {
                ParentChart.SizeChanged -= OnParentChartSizeChanged;
            }
        }

        private void OnParentChartSizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetAxisScrollbarSize();
        }

        private void OnElementDecreaseButtonClick(object sender, RoutedEventArgs e)
        {
            var fromValue = LowerValue;
            // Each button press shifts the window by 5% of the full range while keeping its width;
            // for a range of 0..200, that is a step of 10.
            LowerValue -= OffSet * (Maximum - Minimum);
            // The upper thumb moves by the distance the lower one actually moved, so if the slider
            // clamps the lower value at Minimum, the width is still preserved.
            UpperValue -= (fromValue - LowerValue);
        }

        private void OnElementIncreaseButtonClick(object sender, RoutedEventArgs e)
        {
            var fromValue = UpperValue;
            UpperValue += OffSet * (Maximum - Minimum);
            // Moves the lower thumb by the upper thumb's real movement, so the window width stays
            // the same after any clamping at Maximum.
            LowerValue += (UpperValue - fromValue);
        }
        #endregion event handling
    }
}
