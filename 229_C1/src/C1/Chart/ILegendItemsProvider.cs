/*
 * Contract for supplying legend entries by index: count, label and swatch style.
 */
namespace C1.Chart
{
    internal partial interface ILegendItemsProvider
    {
        int GetLegendItemLength();
        string GetLegendItemName(int index);
        _Style GetLegendItemStyle(int index);
    }
}
