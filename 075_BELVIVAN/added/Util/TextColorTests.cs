// The colour tests the text layout (C1DXTextLayout, read from 095 with this edition's colour) makes of a run's fore
// and back colours, for WPF's colour (095's are GDI+'s, in its added/Util/GdiSupport.cs and added/Model/Drawing.cs).
// The build step reads the layout's IsVisible/IsTransparent as IsVisibleColor/IsTransparentColor, apart from
// BELVIVAN.Core's ColorEx of those names, which the model's files import beside this namespace.
using Color = System.Windows.Media.Color;

namespace BELVIVAN.Document.Util
{
    internal static class TextColorTests
    {
        /// <summary>Whether the colour draws something (its alpha is not zero).</summary>
        public static bool IsVisibleColor(this Color color)
        {
            return color.A != 0;
        }

        /// <summary>Whether the colour hides what lies under it.</summary>
        public static bool IsOpaque(this Color color)
        {
            return color.A == 255;
        }

        /// <summary>Whether the colour shows nothing.</summary>
        public static bool IsTransparentColor(this Color color)
        {
            return color.A == 0;
        }
    }
}
