// The legend items provider of 229 (C1/Chart/ILegendItemsProvider.cs, compiled here) with the member the
// break-even series implements in this edition: the chart type each of its legend items is drawn as.
namespace C1.Chart
{
    internal partial interface ILegendItemsProvider
    {
        ChartType GetChartType(int index);
    }
}
