/*
 * Axis for the Y direction whose default overrides place it on the left, show major grid lines and
 * hide the axis line; CreateSame returns a new AxisY with no owner.
 */
namespace C1.Win.FlexReport.FlexChart
{
    public class AxisY : Axis
    {
        internal AxisY(FlexChartField owner)
            : base (owner)
        {
        }
        internal override Chart.Position GetDefPosition()
        {
            return Chart.Position.Left;
        }
        internal override bool GetDefMajorGrid()
        {
            return true;
        }
        internal override bool GetDefAxisLine()
        {
            return false;
        }

        public override object CreateSame()
        {
            return new AxisY(null);
        }
    }
}
