using C1.Chart;
using BELVIVAN.Document;

namespace BELVIVAN.Report.Chart
{
    /// <summary>
    /// Represents the x-axis. For details, see <see cref="Axis"/>.
    /// </summary>
    public class AxisX : Axis
    {
        /// <summary>
        /// Copies made by CreateSame get the same owner; the defaults below are used instead of
        /// the base ones.
        /// </summary>
        internal AxisX(FlexChartField owner) : base(owner)
        { }

        internal override Position GetDefPosition()
        {
            return Position.Bottom;
        }
        internal override TickMark GetDefMajorTickMarks()
        {
            return TickMark.Outside;
        }

        /// <summary>Create a object with the same value.</summary>
        /// <returns>A new copy created.</returns>
        public override object CreateSame()
        {
            // Values are not copied here; Clone follows this with AssignFrom.
            return new AxisX((FlexChartField)Owner);
        }
    }
}
