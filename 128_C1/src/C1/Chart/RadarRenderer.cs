/*
 * Lays out a radar or polar chart as a circle and maps data values to points on it. Layout must
 * run before Convert and ConvertAngle, because it sets the centre, radius and polar flag they
 * read. Y values become distance from the centre, and x values become angles, either as degrees
 * (polar) or spread evenly over the categories.
 */
namespace C1.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class RadarRenderer : ChartRenderer
    {
        private _Point _center;
        private double _radius;
        private bool _isPolar;

        #region ctor

        public RadarRenderer(IChart chart)
            : base(chart)
        {
        }

        #endregion
        #region public

        public _Point Center
        {
            get { return _center; }
        }

        public double Radius
        {
            get { return _radius; }
        }

        public bool IsPolar
        {
            get { return _isPolar; }
        }

        #endregion

        #region ChartRenderer overrides

        internal override void Layout(IRenderEngine engine, _Rect rect, _Size size)
        {
            var xitems = this._chart.GetXItems();
            // The chart is treated as polar when the first x item is a double; otherwise x values
            // are category positions.
            this._isPolar = xitems != null && xitems.Count > 0 && (xitems[0] is double);
            if (this._chart.Legend.Position != Position.None)
            {
                rect = this.MeasureLegend(engine, this._chart.Legend, rect);
            }

            this._center = new _Point(rect.Left + 0.5 * rect.Width, rect.Top + 0.5 * rect.Height);
            // The radius starts at half the smaller side and is reduced by the larger axis
            // annotation height plus 8 pixels, but only when the radius is larger than that
            // amount.
            this._radius = 0.5 * Math.Min(rect.Width, rect.Height);
            double height = this._chart.AxisY.GetHeight(engine, this._radius);
            double width = this._chart.AxisX.GetHeight(engine, this._radius);
            double h = Math.Max(this._chart.AxisX.AnnoSize.Height, this._chart.AxisY.AnnoSize.Height) + 8;
            if (this._radius > h)
            {
                this._radius -= h;
            }
            this._chart.AxisY.Layout(
                new _Rect(this._center.X - height, this._center.Y - this._radius, this._radius, height), 
                new _Rect(this._center.X, this._center.Y - this._radius, this._radius, this._radius));

        }

        internal override void RenderAxes(IRenderEngine engine, IList<IAxis> axes)
        {
            _chart.AxisX.RenderPolar(engine, (IRadarChart)this._chart);
            _chart.AxisY.RenderPolar(engine, (IRadarChart)this._chart);
        }

        public override _Point Convert(_Point pt, IAxis ax, IAxis ay)
        {
            var radarChart = RadarChart;
            // Distance grows linearly from the centre at the y minimum to the rim at the maximum,
            // e.g. y 25 on 0..100 with radius 200 gives 50.
            double r = Radius * (pt.Y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
            double angle = ConvertAngle(pt.X);
            return new _Point(Center.X + r * Math.Cos(angle), Center.Y + r * Math.Sin(angle));
        }

        public double ConvertAngle(double value)
        {
            var radarChart = this.RadarChart;
            var axis = radarChart.AxisX;
            // Category values are divided over max-min+1 steps so the last category does not land
            // on the first: on 0..4, value 1 gives 2π/5 (72 degrees).
            var angle = this.IsPolar ? value * Math.PI / 180 : 
                2 * Math.PI * (value - axis.GetMin()) / (axis.GetMax() - axis.GetMin() + 1);
            if (radarChart.Reversed)
            {
                angle = -angle;
            }
            // Shifts the angle so value 0 sits at -π/2, directly above the centre when y grows
            // downward, then rotates by StartAngle degrees.
            angle -= Math.PI / 2 - radarChart.StartAngle * Math.PI / 180;
            return angle;
        }

        #endregion
        #region overrides

        protected override C1.Chart.Plotters.IPlotter GetPlotter(ISeries series = null)
        {
            // A series' own chart type wins; otherwise the chart's ChartType picks the plotter.
            return this.GetPlotter((series == null ? null : series.ChartType) ?? RadarChart.ChartType);
        }

        #endregion
        #region properties

        /// <summary>
        /// Null when the chart is not an IRadarChart.
        /// </summary>
        protected IRadarChart RadarChart { get { return this._chart as IRadarChart; } }

        #endregion

    }
}
