using C1.Chart;
using BELVIVAN.Document;

namespace BELVIVAN.Report.Chart
{
    /// <summary>
    /// Represents the y-axis. For details, see <see cref="Axis"/>.
    /// </summary>
    public class AxisY : Axis
    {
        /// <summary>
        /// The defaults below put the y-axis on the left with a major grid and no axis line.
        /// </summary>
        internal AxisY(FlexChartField owner) : base(owner)
        { }

        internal override Position GetDefPosition()
        {
            return Position.Left;
        }
        internal override bool GetDefMajorGrid()
        {
            return true;
        }
        internal override bool GetDefAxisLine()
        {
            return false;
        }

        /// <summary>Create a object with the same value.</summary>
        /// <returns>A new copy created.</returns>
        public override object CreateSame()
        {
            // Values are not copied here; Clone follows this with AssignFrom.
            return new AxisY((FlexChartField)Owner);
        }
    }
}
