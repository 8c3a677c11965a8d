/*
 * Axis for the X direction that defaults to the bottom position with major tick marks outside;
 * CreateSame returns a new AxisX with no owner.
 */
namespace C1.Win.FlexReport.FlexChart
{
    public class AxisX : Axis
    {
        internal AxisX(FlexChartField owner)
            : base (owner)
        {
        }

        internal override Chart.Position GetDefPosition()
        {
            return Chart.Position.Bottom;
        }

        internal override Chart.TickMark GetDefMajorTickMarks()
        {
            return Chart.TickMark.Outside;
        }

        public override object CreateSame()
        {
            return new AxisX(null);
        }
    }
}
