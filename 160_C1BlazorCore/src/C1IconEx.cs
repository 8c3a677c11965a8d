/*
 * Extension methods that get or set an icon's Style color and set a vector icon's Style stroke,
 * changing the icon's Style object in place.
 */
namespace C1.Blazor.Core
{
    internal static class C1IconEx
    {
        public static C1Color GetForeground(this C1Icon icon)
        {
            return icon.Style.Color;
        }

        public static void SetForeground(this C1Icon icon, C1Color brush)
        {
            icon.Style.Color = brush;
        }

        // Set stroke color for icon with elements
        public static void SetStrokeColor(this C1VectorIcon icon, C1Color brush)
        {
            icon.Style.Stroke = brush;
        }
    }
}
