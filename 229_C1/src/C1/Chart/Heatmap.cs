using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using C1.Chart;

namespace C1.Chart
{
    /// <summary>
    /// Hidden from editor completion; the chart engine reads a heatmap through this interface.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IHeatmap : ISeries, IStyleProvider, IAxesProvider
    {
        IColorScale ColorScale { get; }
        double StartX { get; }
        double StartY { get; }
        double StepX { get; }
        double StepY { get; }
    }
}

namespace BELVIVAN.Chart.Extended
{
    /// <summary>
    /// The Heatmap series type represents values using colors directly over the chart plot area.
    /// A grid of cells is created and each of them is filled with a color that represents the 
    /// value at that position in the matrix.
    /// </summary>
    public class Heatmap : Series, IHeatmap
    {
        /// <summary>
        /// Identifies the <see cref="StartX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartXProperty = DependencyProperty.Register(
            nameof(StartX), typeof(double), typeof(Heatmap),
            new PropertyMetadata(-0.5));

        /// <summary>
        /// Identifies the <see cref="StartY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartYProperty = DependencyProperty.Register(
            nameof(StartY), typeof(double), typeof(Heatmap),
            new PropertyMetadata(-0.5));

        /// <summary>
        /// Identifies the <see cref="StepX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StepXProperty = DependencyProperty.Register(
            nameof(StepX), typeof(double), typeof(Heatmap), 
            new PropertyMetadata(1.0));

        /// <summary>
        /// Identifies the <see cref="StepY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StepYProperty = DependencyProperty.Register(
            nameof(StepY), typeof(double), typeof(Heatmap),
            new PropertyMetadata(1.0));

        /// <summary>
        /// Identifies the <see cref="ColorScale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorScaleProperty = DependencyProperty.Register(
            nameof(ColorScale), typeof(IColorScale), typeof(Heatmap),
            new PropertyMetadata(null));

        /// <summary>
        /// The X coordinate of the heatmap's starting point.
        /// </summary>
        public double StartX
        {
            get { return (double)GetValue(StartXProperty); }
            set { SetValue(StartXProperty, value); }
        }

        /// <summary>
        /// The Y coordinate of the heatmap's starting point.
        /// </summary>
        public double StartY
        {
            get { return (double)GetValue(StartYProperty); }
            set { SetValue(StartYProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance between columns of data.
        /// </summary>
        /// <value>
        /// The distance between columns (in axis units). By default, it's set to <b>1</b>.
        /// </value>
        public double StepX
        {
            get { return (double)GetValue(StepXProperty); }
            set { SetValue(StepXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance between rows of data.
        /// </summary>
        /// <value>
        /// The distance between rows (in axis units). By default, it's set to <b>1</b>.
        /// </value>
        public double StepY
        {
            get { return (double)GetValue(StepYProperty); }
            set { SetValue(StepYProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="IColorScale"/> used to convert values into colors.
        /// </summary>
        public IColorScale ColorScale
        {
            get { return (IColorScale)GetValue(ColorScaleProperty); }
            set { SetValue(ColorScaleProperty, value); }
        }

        private HeatmapHelper _helper;

        /// <summary>
        /// Initializes a new instance of the <see cref="Heatmap"/> class.
        /// </summary>
        public Heatmap()
        {
            _helper = new HeatmapHelper(this);
        }

        /// <summary>
        /// Exposes the color scale's axis, if any, so the chart lays it out with the other axes.
        /// </summary>
        List<IAxis> IAxesProvider.GetAxes()
        {
            return _helper.GetAxes();
        }

        /// <summary>
        /// Handles a <see cref="Series.Rendering"/> event.
        /// </summary>
        protected override bool OnRendering(IRenderEngine engine)
        {
            // Draws every cell directly; returning false is the value this override hands back to
            // the series rendering.
            _helper.RenderData(engine);
            return false;
        }

        /// <summary>
        /// Gets the values of the series.
        /// </summary>
        /// <remarks>
        /// This function is called by the chart engine to obtain the series values.
        /// Classes that inherit from the Series class must override it.
        /// </remarks>
        public override double[] GetValues(int dim)
        {
            // Dimension 0 and 1 give the X and Y extent of the grid; any other dimension or
            // missing data gives null.
            return _helper.GetValues(dim);
        }


        /// <summary>
        /// Legend entries come from the color scale, not from the series itself; no scale means no
        /// entries.
        /// </summary>
        int ISeries.GetLegendItemLength()
        {
            return _helper.GetLegendItemLength();
        }

        string ISeries.GetLegendItemName(int index)
        {
            return _helper.GetLegendItemName(index);
        }

        _Style ISeries.GetLegendItemStyle(int index)
        {
            return _helper.GetLegendItemStyle(index);
        }

        /// <summary>
        /// Returns the <see cref="ChartType"/> that applies for the series type.
        /// When overridden in a derived class, the function should return nullable <see cref="ChartType"/>,
        /// otherwise null is returned.
        /// </summary>
        /// <returns>
        /// A <see cref="ChartType"/> that applies for the series.
        /// </returns>
        protected override ChartType? GetChartType()
        {
            // Reported as an area chart type for the engine's per-type handling; the cells are
            // still drawn by the helper.
            return ChartType.Area;
        }

        /// <summary>
        /// Returns item model at specified index.
        /// </summary>
        /// <param name="i">Item index</param>
        /// <returns>The specified item (same as <see cref="M:C1.Chart.Series.GetValues(System.Int32)"/>)</returns>
        protected override object GetItem(int i)
        {
            // Index i maps to the cell at row i % rows, column i / rows, matching the hit-test
            // index used in rendering.
            return _helper.GetItem(i);
        }
    }
}
