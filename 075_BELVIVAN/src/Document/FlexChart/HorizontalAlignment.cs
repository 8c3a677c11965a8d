/*
 * Horizontal alignment for charts, where Right is 1 and Center is 2, so the values do not run
 * left, center, right.
 */
namespace BELVIVAN.Document.FlexChart
{
    public enum HorizontalAlignment
    {
        Left,
        Right,
        Center,
    }
}
