using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using C1.Chart;

namespace C1.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IColorAxis : IAxis, IStyleProvider, ICustomRendering
    {
        IColorScale GetScale();
        object CreateGradientBrush(int clr1, int clr2, _Point pt1, _Point pt2, _Rect r);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IColorScale
    {
        int Convert(double value);
        IColorAxis Axis { get; }
    }
}

namespace BELVIVAN.Chart.Extended
{
    /// <summary>
    /// Represents an axis that displays color distributions
    /// according to predefined color mapping.
    /// </summary>
    public class ColorAxis : Axis, IColorAxis
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColorAxis"/> class.
        /// </summary>
        public ColorAxis()
        {
            // The gradient strip is drawn in the tick area, so real tick marks and the axis line
            // are turned off.
            MajorTickMarks = TickMark.None;
            AxisLine = false;
            // Also the thickness of the gradient strip drawn by the renderer.
            TickLength = 12;

            _rend = new ColorAxisRenderer(this);
        }

        /// <summary>
        /// Gets the axis type (it is always based on the bound values, unless the Heatmap data binding is used).
        /// </summary>
        public override AxisType AxisType
        {
            get
            {
                // Left or right placement makes a vertical axis; top or bottom makes a horizontal
                // one.
                if (Position == Position.Left || Position == Position.Right)
                {
                    return AxisType.Y;
                }

                return AxisType.X;
            }
        }

        /// <summary>
        /// Reserves extra space for the axis ticks (because there are no actual tick marks to render).
        /// </summary>
        protected override double GetHeight(IRenderEngine engine, double maxWidth)
        {
            // Adds TickLength back when tick marks are off, so the gradient strip still has room.
            return base.GetHeight(engine, maxWidth) + (MajorTickMarks == TickMark.None ? TickLength : 0);
        }

        /// <summary>
        /// Set by the gradient scale whenever its axis is requested; null until then, and the strip
        /// is then skipped.
        /// </summary>
        internal GradientColorScale Scale { get; set; }

        private ColorAxisRenderer _rend;

        bool ICustomRendering.OnRendering(IRenderEngine engine)
        {
            return _rend.OnRendering(engine);
        }

        void ICustomRendering.OnRendered(IRenderEngine engine)
        {
        }

        object IColorAxis.CreateGradientBrush(int clr1, int clr2, _Point pt1, _Point pt2, _Rect r)
        {
            // In optimized mode the brush uses absolute pixel coordinates inside r; otherwise pt1
            // and pt2 stay relative (0..1) to the filled shape. For r at (10,20) size 100x8, pt
            // (1,0) becomes (110,20).
            if (((FlexChart)Chart).RenderMode == RenderMode.Optimized)
            {
                var p1 = new Point(r.Left + r.Width * pt1.X, r.Top + r.Height * pt1.Y);
                var p2 = new Point(r.Left + r.Width * pt2.X, r.Top + r.Height * pt2.Y);
                return new LinearGradientBrush(clr1.FromArgb(), clr2.FromArgb(), p1, p2)
                {
                    MappingMode = BrushMappingMode.Absolute,
                };
            }

            return new LinearGradientBrush(clr1.FromArgb(), clr2.FromArgb(), pt1.ToPoint(), pt2.ToPoint());
        }

        IColorScale IColorAxis.GetScale()
        {
            return Scale;
        }
    }
}
