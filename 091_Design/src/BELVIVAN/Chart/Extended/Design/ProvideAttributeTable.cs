/*
 * Overrides the base class's attribute-table hook to pass four chart member names, as string
 * literals, to NoBrowsable.
 */
namespace BELVIVAN.Chart.Extended.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
	{
        protected override void AttributeTableHook()
        {
            NoBrowsable("TrendLine");
            NoBrowsable("MovingAverage");
            NoBrowsable("YFunctionSeries");
            NoBrowsable("ParametricFunctionSeries");
        }
    }
}
