using System.Windows;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Settings of particular chart types of a <see cref="FlexChart"/> (its <see cref="FlexChart.Options"/>):
    /// column clusters, null handling, bubble sizes and funnels. A change redraws the chart.
    /// </summary>
    public class ChartOptions : DependencyObject
    {
        /// <summary>Identifies the <see cref="ClusterSize"/> dependency property.</summary>
        public static readonly DependencyProperty ClusterSizeProperty = DependencyProperty.Register(
            "ClusterSize", typeof(ElementSize), typeof(ChartOptions), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>Identifies the <see cref="InterpolateNulls"/> dependency property.</summary>
        public static readonly DependencyProperty InterpolateNullsProperty = DependencyProperty.Register(
            "InterpolateNulls", typeof(bool), typeof(ChartOptions), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>Identifies the <see cref="BubbleMinSize"/> dependency property.</summary>
        public static readonly DependencyProperty BubbleMinSizeProperty = DependencyProperty.Register(
            "BubbleMinSize", typeof(double), typeof(ChartOptions), new PropertyMetadata(5.0, OnPropertyChanged));

        /// <summary>Identifies the <see cref="BubbleMaxSize"/> dependency property.</summary>
        public static readonly DependencyProperty BubbleMaxSizeProperty = DependencyProperty.Register(
            "BubbleMaxSize", typeof(double), typeof(ChartOptions), new PropertyMetadata(30.0, OnPropertyChanged));

        /// <summary>Identifies the <see cref="FunnelNeckWidth"/> dependency property.</summary>
        public static readonly DependencyProperty FunnelNeckWidthProperty = DependencyProperty.Register(
            "FunnelNeckWidth", typeof(double), typeof(ChartOptions), new PropertyMetadata(0.2, OnPropertyChanged));

        /// <summary>Identifies the <see cref="FunnelNeckHeight"/> dependency property.</summary>
        public static readonly DependencyProperty FunnelNeckHeightProperty = DependencyProperty.Register(
            "FunnelNeckHeight", typeof(double), typeof(ChartOptions), new PropertyMetadata(0.0, OnPropertyChanged));

        /// <summary>Identifies the <see cref="FunnelType"/> dependency property.</summary>
        public static readonly DependencyProperty FunnelTypeProperty = DependencyProperty.Register(
            "FunnelType", typeof(FunnelChartType), typeof(ChartOptions), new PropertyMetadata(FunnelChartType.Default, OnPropertyChanged));

        /// <summary>Initializes new options: clusters fill 70 percent of their space.</summary>
        public ChartOptions()
        {
            ClusterSize = new ElementSize { SizeType = ElementSizeType.Percentage, Value = 70 };
        }

        /// <summary>The chart the options belong to; set by the chart.</summary>
        internal FlexChart Chart { get; set; }

        /// <summary>Gets or sets the size of a cluster of columns or bars.</summary>
        public ElementSize ClusterSize
        {
            get { return (ElementSize)GetValue(ClusterSizeProperty); }
            set { SetValue(ClusterSizeProperty, value); }
        }

        /// <summary>Gets or sets whether lines and areas join across null values.</summary>
        public bool InterpolateNulls
        {
            get { return (bool)GetValue(InterpolateNullsProperty); }
            set { SetValue(InterpolateNullsProperty, value); }
        }

        /// <summary>Gets or sets the size of the smallest bubble, in pixels.</summary>
        public double BubbleMinSize
        {
            get { return (double)GetValue(BubbleMinSizeProperty); }
            set { SetValue(BubbleMinSizeProperty, value); }
        }

        /// <summary>Gets or sets the size of the largest bubble, in pixels.</summary>
        public double BubbleMaxSize
        {
            get { return (double)GetValue(BubbleMaxSizeProperty); }
            set { SetValue(BubbleMaxSizeProperty, value); }
        }

        /// <summary>Gets or sets the width of the funnel's neck, as a part of the funnel's width.</summary>
        public double FunnelNeckWidth
        {
            get { return (double)GetValue(FunnelNeckWidthProperty); }
            set { SetValue(FunnelNeckWidthProperty, value); }
        }

        /// <summary>Gets or sets the height of the funnel's neck, as a part of the funnel's height.</summary>
        public double FunnelNeckHeight
        {
            get { return (double)GetValue(FunnelNeckHeightProperty); }
            set { SetValue(FunnelNeckHeightProperty, value); }
        }

        /// <summary>Gets or sets the shape of the funnel.</summary>
        public FunnelChartType FunnelType
        {
            get { return (FunnelChartType)GetValue(FunnelTypeProperty); }
            set { SetValue(FunnelTypeProperty, value); }
        }

        /// <summary>Redraws the chart after an option changed.</summary>
        protected static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var chart = ((ChartOptions)obj).Chart;
            if (chart != null)
                chart.Invalidate();
        }
    }
}
