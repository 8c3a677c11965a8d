using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using C1.WinUI.Primitives;
using Windows.UI;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Defines constants that specify the horizontal alignment of the element.
    /// </summary>
    /// <remarks>
    /// Per design, an element's default horizontal alignment is <see cref="Stretch"/>.
    /// To specify a horizontal alignment other than the default, set the value of this property
    /// to one of the other <see cref="HorizontalAlignment"/> enumeration values.
    /// </remarks>
    internal static class HorizontalAlignmentEx
    {
        /// <summary>
        /// Maps a layout alignment to a text alignment. Stretch becomes Justify so the text spreads
        /// across the full width, and Left or any value not listed falls back to Left.
        /// </summary>
        internal static Microsoft.UI.Xaml.TextAlignment ToTextAlignment(this HorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case HorizontalAlignment.Center:
                    return Microsoft.UI.Xaml.TextAlignment.Center;
                case HorizontalAlignment.Right:
                    return Microsoft.UI.Xaml.TextAlignment.Right;
                // Stretch has no direct text counterpart, and Justify is the closest match for
                // filling the parent.
                case HorizontalAlignment.Stretch:
                    return Microsoft.UI.Xaml.TextAlignment.Justify;
                case HorizontalAlignment.Left:
                default:
                    return Microsoft.UI.Xaml.TextAlignment.Left;
            }
        }

        /// <summary>
        /// The element is horizontally center-aligned with the parent.
        /// </summary>
        public static HorizontalAlignment Center = HorizontalAlignment.Center;

        /// <summary>
        /// The element is horizontally right-aligned with the parent.
        /// </summary>
        public static HorizontalAlignment Right = HorizontalAlignment.Right;

        /// <summary>
        /// The element is horizontally left-aligned with the parent. This is also the default alignment.
        /// </summary>
        public static HorizontalAlignment Left = HorizontalAlignment.Left;

        /// <summary>
        /// The element is stretched to fill the entire parent.
        /// </summary>
        public static HorizontalAlignment Stretch = HorizontalAlignment.Stretch;
    }
}
