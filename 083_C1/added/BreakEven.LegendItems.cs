// The break-even series as a legend items provider (229's interface, whose GetChartType the series implements):
// its legend items are the helper's, the same ones it gives through ISeries (as in 018).
using C1.Chart;

namespace C1.Blazor.Chart
{
    public partial class BreakEven
    {
        int ILegendItemsProvider.GetLegendItemLength()
        {
            return _helper.GetLegendItemLength();
        }

        string ILegendItemsProvider.GetLegendItemName(int index)
        {
            return _helper.GetLegendItemName(index);
        }

        _Style ILegendItemsProvider.GetLegendItemStyle(int index)
        {
            return _helper.GetLegendItemStyle(index);
        }
    }
}
