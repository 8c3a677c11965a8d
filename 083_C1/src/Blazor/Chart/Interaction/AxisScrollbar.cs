/*
 * Places a two-value slider along a chart axis and turns its lower and upper fractions into the
 * axis Min and Max. Render works out a strip along the axis rectangle and emits it through the
 * base class. Update maps the fractions onto the Min–Max range and applies them inside one batched
 * chart update. Min and Max start as NaN, and Update does nothing until both are set.
 */
using System;
using C1.Chart;

namespace C1.Blazor.Chart.Interaction
{
    /// <summary>
    /// Provides a scroll bar to situated to the x or y axis.
    /// </summary>
    public class AxisScrollbar : SliderBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisScrollbar"/> class.
        /// </summary>
        public AxisScrollbar()
        {
            // NaN marks the range and slider values as unset, and RenderSlider leaves NaN values
            // out of the emitted element.
            Min = Max = Double.NaN;
            UpperValue = LowerValue = Double.NaN;
        }

        internal Axis Axis { get; set; }

        /// <summary>
        /// Gets or sets the minimum value of overall range to be scrolled.
        /// </summary>
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum value of overall range to be scrolled.
        /// </summary>
        public double Max { get; set; }
        
        /// <summary>
        /// Strip thickness comes from the FlexChart setting: Height for an X axis, Width for a Y
        /// axis, and 22 when there is no axis or the chart is not a FlexChart.
        /// </summary>
        internal double GetHeight()
        {
            if (Axis != null && Axis.Chart is FlexChart)
            {
                if (Axis.AxisType == AxisType.X)
                    return ((FlexChart)Axis.Chart).AxisScrollBarSize.Height;
                else
                    return ((FlexChart)Axis.Chart).AxisScrollBarSize.Width;
            }
            else
                return 22;
        }

        internal void Render(IRenderEngine e, _Rect r)
        {
            // A Y axis gets a vertical slider and every other axis type gets a horizontal one.
            RenderSlider(e, GetRect(), Axis.AxisType == AxisType.Y);
        }

        private _Rect GetRect()
        {
            _Rect rect = _Rect.Empty;
            Position pos = Position.None;
            if (Axis != null)
            {
                rect = Axis._axrend.AxisRect;
                pos = Axis.Position;
            }
            // The strip overhangs each end of the axis by half its thickness. For example, an axis
            // with Left 50, Width 300 and thickness 22 gives a strip with Left 39 and Width 322.
            var height45 = 0.5 * GetHeight();
            var height = GetHeight();

            // Auto resolves to the default side: bottom for X and left for Y.
            if (pos == Position.Auto)
                pos = Axis.AxisType == AxisType.X ? Position.Bottom : Position.Left;

            switch (pos)
            {
                case Position.Bottom:
                    rect = new _Rect(rect.Left - height45, rect.Bottom - height, rect.Width + 2 * height45, height);
                    break;
                case Position.Top:
                    rect = new _Rect(rect.Left - height45, rect.Top, rect.Width + 2 * height45, height);
                    break;
                case Position.Left:
                    rect = new _Rect(rect.Left, rect.Top - height45, height, rect.Height + 2 * height45);
                    break;
                case Position.Right:
                    rect = new _Rect(rect.Right - height, rect.Top - height45, height, rect.Height + 2 * height45);
                    break;
            }

            // The rectangle is rounded to whole units before it is written out as pixel
            // attributes.
            rect.Round(0);
            return rect;
        }

        internal void Update(double lowerValue, double upperValue)
        {
            if (Double.IsNaN(Min) || Double.IsNaN(Max))
                return;
            LowerValue = lowerValue;
            UpperValue = upperValue;

            // BeginUpdate and EndUpdate bracket both axis assignments, so Min and Max change as
            // one update.
            FlexChart fc = (FlexChart)Axis.Chart;
            fc.BeginUpdate();

            if (Axis.AxisType == AxisType.Y)
            {
                // On a Y axis the fractions are inverted. With Min 0, Max 100, lower 0.2 and upper
                // 0.6, the axis shows 40..80; on an X axis the same values give 20..60.
                Axis.Min = Max - UpperValue * (Max - Min);
                Axis.Max = Max - LowerValue * (Max - Min);
            }
            else
            {
                Axis.Min = Min + LowerValue * (Max - Min);
                Axis.Max = Min + UpperValue * (Max - Min);
            }

            fc.EndUpdate();
        }

    }
}
