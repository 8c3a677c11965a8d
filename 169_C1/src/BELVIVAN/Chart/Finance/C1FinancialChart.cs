using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;
using C1.Chart;
using C1.Chart.Finance;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Extends the <see cref="BELVIVAN.Chart.FlexChart"/> class to represent the financial chart.
    /// </summary>
    /// <remarks>
    /// <para>The C1FinancialChart control extends from FlexChart class, and it supports 
    /// all the financial chart types (For example, candle, equiVolume, kagi, renko...), 
    /// indicators (For example, bollinger bands, MACD, normal distribution...), and technical indicators (
    /// For example, Fibonacci, line break, range breakout, Tirone level...).</para>
    /// <para>C1FinancialChart also provides several APIs for exporting (like ExportImage method)
    /// , saving and printing chart.</para>
    /// <para>The sample below shows how to create a basic finance chart in XAML:</para>
    /// <code>
    /// &lt;c1:C1FinancialChart Name="fc" 
    ///          ChartType="Line" BindingX="Date" 
    ///          FastLineThreshold="30" AutoScrollBarMode="Zoom"/&gt;
    /// </code>
    /// <para>And add the below code for Loaded event of Window to bind data source to the chart.</para>
    /// <code>
    /// fc.ItemsSource = GetData();
    /// </code>
    /// <para>You can bind X property of primary <see cref="BELVIVAN.Chart.Series"/> objects
    /// in <see cref="BELVIVAN.Chart.FlexChart.Series"/> collection to values
    /// in a items source directly using <see cref="BELVIVAN.Chart.FlexChart.BindingX"/> property, and
    /// Y property of primary <see cref="BELVIVAN.Chart.Series"/> objects 
    /// using <see cref="BELVIVAN.Chart.Series.Binding"/> property.
    /// You can also customize the chart by setting the <see cref="BELVIVAN.Chart.Series.BindingXCompare"/>,
    /// <see cref="BELVIVAN.Chart.Series.BindingX"/>, <see cref="BELVIVAN.Chart.Series.ItemsSource"/> properties.
    /// For example:
    /// <code>
    /// fc.Series.Clear();
    /// Series ser = new Series();
    /// ser.Name = "Period";
    /// ser.Binding = "Price";
    /// ser.BindingX = "Date";
    /// fc.Series.Add(ser);
    /// </code>
    /// Note that only price series binded to <see cref="FinancialSeries.Binding"/>
    /// and indicator series supplied from <see cref="FinancialSeries.BindingX"/> by
    /// using <see cref="BELVIVAN.Chart.Series.ItemsSource"/>.
    /// </para>
    /// </remarks>
    [ContentProperty("Series")]
    public class C1FinancialChart : FlexChart, IFinancialChart, C1.Chart.IStyleConverter
    {

        /// <summary>
        /// Overriding the default style key makes the theme look up a style keyed to
        /// C1FinancialChart rather than the base chart's style.
        /// </summary>
        static C1FinancialChart()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1FinancialChart), new FrameworkPropertyMetadata(typeof(C1FinancialChart)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FinancialChart"/> class.
        /// </summary>
        public C1FinancialChart()
        {
            // Every new chart starts with plain FinancialChartOptions. Assign
            // PointAndFigureOptions to expose the point-and-figure option keys.
            this.Options = new FinancialChartOptions();
        }

        internal override void License()
        {
            // The license check is made against this type, not the base chart type.
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1FinancialChart), this);
        }

        #region ** properties

        /// <summary>
        /// Gets or sets the <see cref="C1.Chart.Finance.FinancialChartType"/> for the C1FinancialChart.
        /// </summary>
        public FinancialChartType ChartType
        {
            // The value is a FinancialChartType and defaults to Line.
            get
            {
                return (FinancialChartType)GetValue(ChartTypeProperty);
            }
            set
            {
                SetValue(ChartTypeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(FinancialChartType), typeof(C1FinancialChart),
                new PropertyMetadata(FinancialChartType.Line, PropertyChanged));

        /// <summary>
        /// Gets or sets additional configuration options for the financial chart.
        /// Applicable to various financial chart types.
        /// </summary>
        public FinancialChartOptions Options
        {
            get { return (FinancialChartOptions)this.GetValue(OptionsProperty); }
            set { this.SetValue(OptionsProperty, value); }
        }

        #endregion

        /// <summary>
        /// Every series in the collection is given this chart as its owner, not only the ones just
        /// added.
        /// </summary>
        private void _series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (Series s in this.Series)
            {
                ((ISeries)s).Chart = this;
            }
        }

        internal override ChartRenderer CreateChartRenderer()
        {
            // Returns the finance-specific renderer instead of the base chart's renderer.
            return new FinChartRenderer(this);
        }

        internal override LegendRenderer CreateLegendRenderer(ILegend legend)
        {
            // Returns the finance-specific legend renderer.
            return new FinChartLegendRenderer(this, legend);
        }

        object IChart.GetOption(string name)
        {
            // With Options set to null, every option lookup returns null.
            if (Options == null) return null;
            // GetOption is virtual, so a PointAndFigureOptions instance also answers its prefixed
            // keys here.
            return Options.GetOption(name);
        }

        C1.Chart._Style C1.Chart.IStyleConverter.Convert(C1.Chart.IStyleProvider provider, C1.Chart._Style style, string name)
        {
            // In point-and-figure mode the major and minor grid strokes are cleared on the given
            // style object itself. All other styles and chart types pass through unchanged.
            if (ChartType == FinancialChartType.PointAndFigure)
            {
                if (name == "MajorGrid" || name == "MinorGrid")
                {
                    style.Stroke = null;
                }
            }
            return style;
        }
    }
}
