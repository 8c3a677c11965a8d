using System;
using C1.Chart;
using C1.Chart.Finance;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents an IchimokuCloud series.
    /// </summary>
    public class IchimokuCloud : IndicatorBase, C1.Chart.Finance.IIchimokuCloud, C1.Chart.Finance.IOverlayIndicator, C1.Chart.Finance.IFinancialSeries, C1.Chart.ISeries, C1.Chart.IStyleProvider
    {
        #region Ctors
        #endregion

        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="ConversionPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConversionPeriodProperty =
            DependencyProperty.Register("ConversionPeriod", typeof(int), typeof(IchimokuCloud),
                new PropertyMetadata(9, OnConversionPeriodChanged));

        /// <summary>
        /// Identifies the <see cref="BasePeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BasePeriodProperty =
            DependencyProperty.Register("BasePeriod", typeof(int), typeof(IchimokuCloud),
                new PropertyMetadata(26, OnBasePeriodChanged));

        /// <summary>
        /// Identifies the <see cref="LeadingPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeadingPeriodProperty =
            DependencyProperty.Register("LeadingPeriod", typeof(int), typeof(IchimokuCloud),
                new PropertyMetadata(52, OnLeadingPeriodChanged));

        /// <summary>
        /// Identifies the <see cref="LaggingPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LaggingPeriodProperty =
            DependencyProperty.Register("LaggingPeriod", typeof(int), typeof(IchimokuCloud),
                new PropertyMetadata(26, LaggingPeriodChanged));

        /// <summary>
        /// Identifies the <see cref="ConversionLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConversionLineStyleProperty =
            DependencyProperty.Register("ConversionLineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="BaseLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BaseLineStyleProperty =
            DependencyProperty.Register("BaseLineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="LeadingSpanALineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeadingSpanALineStyleProperty =
            DependencyProperty.Register("LeadingSpanALineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="LeadingSpanBLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeadingSpanBLineStyleProperty =
            DependencyProperty.Register("LeadingSpanBLineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="LaggingLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LaggingLineStyleProperty =
            DependencyProperty.Register("LaggingLineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="BearishCloudColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BearishCloudColorProperty =
            DependencyProperty.Register("BearishCloudColor", typeof(Brush), typeof(IchimokuCloud),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="BullishCloudColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BullishCloudColorProperty =
            DependencyProperty.Register("BullishCloudColor", typeof(Brush), typeof(IchimokuCloud),
                new PropertyMetadata(null));

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the period of time used to calculate the conversion line.
        /// </summary>
        /// <remarks>
        /// Default value is 9.
        /// </remarks>
        public int ConversionPeriod
        {
            get { return (int)GetValue(ConversionPeriodProperty); }
            // Values of zero or less are ignored silently, and the property keeps its previous
            // value.
            set { if (value > 0) SetValue(ConversionPeriodProperty, value); }
        }

        /// <summary>
        /// Gets or sets the period of time used to calculate the base line.
        /// </summary>
        /// <remarks>
        /// Default value is 26.
        /// </remarks>
        public int BasePeriod
        {
            get { return (int)GetValue(BasePeriodProperty); }
            // Values of zero or less are dropped, as with ConversionPeriod.
            set { if (value > 0) SetValue(BasePeriodProperty, value); }
        }

        /// <summary>
        /// Gets or sets the period of time used to calculate the leading span.
        /// </summary>
        /// <remarks>
        /// Default value is 52.
        /// </remarks>
        public int LeadingPeriod
        {
            get { return (int)GetValue(LeadingPeriodProperty); }
            // Values of zero or less are dropped, as with the other periods.
            set { if (value > 0) SetValue(LeadingPeriodProperty, value); }
        }

        /// <summary>
        /// Gets or sets the period of time used to calculate the lagging line.
        /// </summary>
        /// <remarks>
        /// Default value is 26.
        /// </remarks>
        public int LaggingPeriod
        {
            get { return (int)GetValue(LaggingPeriodProperty); }
            // Unlike the other periods, this setter applies no positivity check, and neither does
            // LaggingPeriodChanged.
            set { SetValue(LaggingPeriodProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style which is used to draw the conversion line.
        /// </summary>
        public ChartStyle ConversionLineStyle
        {
            get { return (ChartStyle)GetValue(ConversionLineStyleProperty); }
            set { SetValue(ConversionLineStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the style which is used to draw the base line.
        /// </summary>
        public ChartStyle BaseLineStyle
        {
            get { return (ChartStyle)GetValue(BaseLineStyleProperty); }
            set { SetValue(BaseLineStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the style which is used to draw the leading span A line.
        /// </summary>
        public ChartStyle LeadingSpanALineStyle
        {
            get { return (ChartStyle)GetValue(LeadingSpanALineStyleProperty); }
            set { SetValue(LeadingSpanALineStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the style which is used to draw the leading span B line.
        /// </summary>
        public ChartStyle LeadingSpanBLineStyle
        {
            get { return (ChartStyle)GetValue(LeadingSpanBLineStyleProperty); }
            set { SetValue(LeadingSpanBLineStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the style which is used to draw the lagging line.
        /// </summary>
        public ChartStyle LaggingLineStyle
        {
            get { return (ChartStyle)GetValue(LaggingLineStyleProperty); }
            set { SetValue(LaggingLineStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the color to fill bearish cloud.
        /// </summary>
        public Brush BearishCloudColor
        {
            get { return (Brush)GetValue(BearishCloudColorProperty); }
            set { SetValue(BearishCloudColorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the color to fill bullish cloud.
        /// </summary>
        public Brush BullishCloudColor
        {
            get { return (Brush)GetValue(BullishCloudColorProperty); }
            set { SetValue(BullishCloudColorProperty, value); }
        }
        #endregion

        #region Event handlers
        static private void OnConversionPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int newValue = (int)e.NewValue;
            // Repeats the setter's guard because binding, styles or SetValue can bypass the CLR
            // setter. A nonpositive value set that way is still stored on the property but never
            // reaches the calculator, so the two can differ.
            if (newValue > 0)
            {
                ((d as IndicatorBase)._calc as IchimoluCloudCalculator).ConversionPeriod = newValue;
            }
        }
        static private void OnBasePeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int newValue = (int)e.NewValue;
            if (newValue > 0)
            {
                ((d as IndicatorBase)._calc as IchimoluCloudCalculator).BasePeriod = newValue;
            }
        }

        static private void OnLeadingPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int newValue = (int)e.NewValue;
            if (newValue > 0)
            {
                ((d as IndicatorBase)._calc as IchimoluCloudCalculator).LeadingPeriod = newValue;
            }
        }

        /// <summary>
        /// Forwards any value, including zero or a negative one.
        /// </summary>
        static private void LaggingPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as IndicatorBase)._calc as IchimoluCloudCalculator).LaggingPeriod = (int)e.NewValue;
        }
        #endregion

        #region Overrides
        internal override C1.Chart.Finance.BaseIndicatorCalculator CreateCalculator()
        {
            return new IchimoluCloudCalculator();
        }

        #endregion

        #region Prediction
        /// <summary>
        /// Gets an array of values on the base line plot of Ichimoku Cloud.
        /// </summary>
        public double[] BaseLine
        {
            get
            {
                var calc = _calc as IchimoluCloudCalculator;
                return (calc != null ? calc.BaseLine : null);
            }
        }
        /// <summary>
        /// Gets an array of values on the conversion line plot of Ichimoku Cloud.
        /// </summary>
        public double[] ConversionLine
        {
            get
            {
                var calc = _calc as IchimoluCloudCalculator;
                return (calc != null ? calc.ConversionLine : null);
            }
        }
        /// <summary>
        /// Gets an array of values of the lagging line plot of Ichimoku Cloud. 
        /// </summary>
        public double[] LaggingSpan
        {
            get
            {
                var calc = _calc as IchimoluCloudCalculator;
                return (calc != null ? calc.LaggingSpan : null);
            }
        }
        /// <summary>
        /// Gets an array of values on the leading span a plot of Ichimoku Cloud.
        /// </summary>
        public double[] LeadingSpanA
        {
            get
            {
                var calc = _calc as IchimoluCloudCalculator;
                return (calc != null ? calc.LeadingSpanA : null);
            }
        }
        /// <summary>
        /// Gets an array of values on the leading span b plot of Ichimoku Cloud.
        /// </summary>
        public double[] LeadingSpanB
        {
            get
            {
                var calc = _calc as IchimoluCloudCalculator;
                return (calc != null ? calc.LeadingSpanB : null);
            }
        }

        /// <summary>
        /// Gets an array of X values (timestamps) of the plot.
        /// </summary>
        public double[] XValues
        {
            get
            {
                var calc = _calc as IchimoluCloudCalculator;
                return (calc != null ? calc.XValues : null);
            }
        }

        /// <summary>
        /// Gets an original length of plot.
        /// </summary>
        public int OriginalLength
        {
            get
            {
                return (_calc as IchimoluCloudCalculator).OriginalLength;
            }
        }

        /// <summary>
        /// The names tested here are the keys the rendering side asks for. A name that matches none
        /// falls back to the series' own style, and that includes null.
        /// </summary>
        protected override _Style GetStyle(string name = null)
        {
            if (name == "ConversionLineStyle")
            {
                // With no style assigned this returns null rather than the base style, so the
                // caller has to handle null.
                return ConversionLineStyle?.ToStyle();
            }
            if (name == "BaseLineStyle")
            {
                return BaseLineStyle?.ToStyle();
            }
            if (name == "LeadingSpanALineStyle")
            {
                return LeadingSpanALineStyle?.ToStyle();
            }
            if (name == "LeadingSpanBLineStyle")
            {
                return LeadingSpanBLineStyle?.ToStyle();
            }
            if (name == "LaggingLineStyle")
            {
                return LaggingLineStyle?.ToStyle();
            }
            // The cloud entries carry only a fill; the brush may be null.
            if (name == "BearishCloudColor")
            {
                return new _Style
                {
                    Fill = BearishCloudColor
                };
            }
            if (name == "BullishCloudColor")
            {
                return new _Style
                {
                    Fill = BullishCloudColor
                };
            }
            return base.GetStyle(name);
        }

        ///<summary>Returns the number of legend items.</summary>
        ///<returns><strong>int</strong>in Visual Basic, which represents the number of legend items.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int GetLegendItemLength()
        {
            // Must equal the number of cases handled in GetLegendItemName and GetLegendItemStyle.
            // Indexes 0 to 4 are the lines and 5 to 6 are the clouds.
            return 5 + 2; // 5 lines + 2 colors for clouds
        }

        ///<summary>Returns the name of the specified legend item.</summary>
        ///<param name="index">The index of the legend item in question.</param>
        ///<returns><strong>string</strong>in Visual Basic, which represents the string to be displayed.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new string GetLegendItemName(int index)
        {
            // The separating space is added only when a series name exists. With SeriesName "X",
            // item 1 reads "X Base Line"; with no name it reads just "Base Line".
            var postfix = SeriesName == null || SeriesName == string.Empty ? string.Empty : " ";
            switch (index)
            {
                case 0:
                    return SeriesName + postfix + "Conversion Line";
                case 1:
                    return SeriesName + postfix + "Base Line";
                case 2:
                    return SeriesName + postfix + "Leading Span A Line";
                case 3:
                    return SeriesName + postfix + "Leading Span B Line";
                case 4:
                    return SeriesName + postfix + "Lagging Line";
                case 5:
                    return SeriesName + postfix + "Bearish Cloud";
                case 6:
                    return SeriesName + postfix + "Bullish Cloud";
            }
            // Indexes outside 0 to 6 give an empty name.
            return string.Empty;
        }

        ///<summary>Gets the style of the legend symbol.</summary>
        ///<param name="index">The index of the legend item in question.</param>
        ///<returns><strong>_Style</strong>in Visual Basic, which represents the style to apply when rendering the legend symbol.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new _Style GetLegendItemStyle(int index)
        {
            switch (index)
            {
                case 0:
                    // The legend swatch fills with the line's stroke. Without an assigned style it
                    // uses the default series style.
                    return ConversionLineStyle != null ? new _Style { Fill = ConversionLineStyle.Stroke } : GetStyle();
                case 1:
                    return BaseLineStyle != null ? new _Style { Fill = BaseLineStyle.Stroke } : GetStyle();
                case 2:
                    return LeadingSpanALineStyle != null ? new _Style { Fill = LeadingSpanALineStyle.Stroke } : GetStyle();
                case 3:
                    return LeadingSpanBLineStyle != null ? new _Style { Fill = LeadingSpanBLineStyle.Stroke } : GetStyle();
                case 4:
                    return LaggingLineStyle != null ? new _Style { Fill = LaggingLineStyle.Stroke } : GetStyle();
                case 5:
                    // Uses the cloud style only when a brush is set. Otherwise the default series
                    // style is used, the same as for the lines.
                    return (BearishCloudColor != null) ? GetStyle("BearishCloudColor") : GetStyle();
                case 6:
                    return (BullishCloudColor != null) ? GetStyle("BullishCloudColor") : GetStyle();
            }
            // Indexes outside 0 to 6 return null, unlike GetLegendItemName, which returns an empty
            // string.
            return null;
        }

        #endregion

        #region Overrides
        FinancialChartType? C1.Chart.Finance.IFinancialSeries.ChartType
        {
            // Reports Area rather than Line, which differs from the band series. The clouds are
            // filled between the leading spans.
            get { return FinancialChartType.Area; }
        }
        #endregion
    }
}
