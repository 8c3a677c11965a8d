/*
 * Extension helpers that convert between the C1 Style model and WinForms layout enums, and tear
 * down style trees. GetBackgroundImageLayout and SetBackgroundImage map ImageScaling and
 * ImageAlignment to and from ImageLayout. Tile, Zoom, Stretch and Center survive a round trip
 * through them. SetAlignment and GetAlignment do the same for ContentAlignment against separate
 * horizontal and vertical Alignment values. ToImageAlignment converts ContentAlignment to
 * ImageAlignment name for name. DisposeStyles walks an element tree depth first, disposing every
 * style and emptying every child list.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.Input.DbNavigator
{
    internal static class StyleEx
    {
        /// <summary>
        /// Children are handled before the parent's own style. The list is cleared only after the
        /// loop, because removing items during foreach would throw. Children must be an ArrayList
        /// or the casts throw InvalidCastException. The element itself stays in its parent's list;
        /// only its descendants are detached.
        /// </summary>
        internal static void DisposeStyles(this Element element)
        {
            if (element.HasChildren)
            {
                foreach (Element e in (ArrayList)element.Children)
                    e.DisposeStyles();
                ((ArrayList)element.Children).Clear();
            }

            element.Style?.Dispose();
        }

        /// <summary>
        /// The mapping loses information: the three Uniform modes other than UniformContained all
        /// collapse to Tile. Auto becomes Center only with MiddleCenter alignment, which is the
        /// pair SetBackgroundImage writes for ImageLayout.Center. A null style yields None.
        /// </summary>
        internal static ImageLayout GetBackgroundImageLayout(this Style style)
        {
            if (style == null)
                return ImageLayout.None;

            switch (style.BackImageScaling)
            {
                case ImageScaling.Auto:
                    return style.BackImageAlignment == ImageAlignment.MiddleCenter ? ImageLayout.Center : ImageLayout.None;
                case ImageScaling.Centered:
                    return ImageLayout.None;
                case ImageScaling.Stretched:
                    return ImageLayout.Stretch;
                case ImageScaling.Tiled:
                case ImageScaling.UniformCovered:
                case ImageScaling.UniformHorizontal:
                case ImageScaling.UniformVertical:
                    return ImageLayout.Tile;
                case ImageScaling.UniformContained:
                    return ImageLayout.Zoom;
                default:
                    return ImageLayout.None;
            }
        }

        /// <summary>
        /// Writes the same image, scaling and alignment to the normal style and to each non-null
        /// state style, so the background stays the same when the element turns hot, pressed or
        /// disabled. Layouts other than Center reset the alignment to its default value. None and
        /// unlisted layouts leave scaling at Auto. A null style is ignored.
        /// </summary>
        internal static void SetBackgroundImage(this Style style, Image image, ImageLayout layout)
        {
            if (style == null)
                return;

            ImageScaling scaling = ImageScaling.Auto;
            ImageAlignment align = default;
            switch (layout)
            {
                case ImageLayout.Tile:
                    scaling = ImageScaling.Tiled;
                    break;
                case ImageLayout.Center:
                    align = ImageAlignment.MiddleCenter;
                    break;
                case ImageLayout.Zoom:
                    scaling = ImageScaling.UniformContained;
                    break;
                case ImageLayout.Stretch:
                    scaling = ImageScaling.Stretched;
                    break;
            }

            // Reads scaling and align from the enclosing method, so every call writes the values
            // chosen by the switch above.
            void act(Style s, Image img, ImageScaling iS, ImageAlignment iA)
            {
                if (s == null) return;
                s.BackImage = img;
                s.BackImageScaling = scaling;
                s.BackImageAlignment = align;
            }

            act(style, image, scaling, align);
            act(style.Hot, image, scaling, align);
            act(style.Pressed, image, scaling, align);
            act(style.HotPressed, image, scaling, align);
            act(style.Disabled, image, scaling, align);
        }

        /// <summary>
        /// Splits the nine ContentAlignment values into a horizontal and a vertical Alignment: Left
        /// and Top become Near, Center stays Center, Right and Bottom become Far. Any other value
        /// leaves the style unchanged. There is no null check, so a null style throws
        /// NullReferenceException.
        /// </summary>
        internal static void SetAlignment(this Style style, ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.BottomCenter:
                    style.HorizontalAlignment = Alignment.Center;
                    style.VerticalAlignment = Alignment.Far;
                    break;
                case ContentAlignment.BottomLeft:
                    style.HorizontalAlignment = Alignment.Near;
                    style.VerticalAlignment = Alignment.Far;
                    break;
                case ContentAlignment.BottomRight:
                    style.HorizontalAlignment = Alignment.Far;
                    style.VerticalAlignment = Alignment.Far;
                    break;
                case ContentAlignment.MiddleCenter:
                    style.HorizontalAlignment = Alignment.Center;
                    style.VerticalAlignment = Alignment.Center;
                    break;
                case ContentAlignment.MiddleLeft:
                    style.HorizontalAlignment = Alignment.Near;
                    style.VerticalAlignment = Alignment.Center;
                    break;
                case ContentAlignment.MiddleRight:
                    style.HorizontalAlignment = Alignment.Far;
                    style.VerticalAlignment = Alignment.Center;
                    break;
                case ContentAlignment.TopCenter:
                    style.HorizontalAlignment = Alignment.Center;
                    style.VerticalAlignment = Alignment.Near;
                    break;
                case ContentAlignment.TopLeft:
                    style.HorizontalAlignment = Alignment.Near;
                    style.VerticalAlignment = Alignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    style.HorizontalAlignment = Alignment.Far;
                    style.VerticalAlignment = Alignment.Near;
                    break;
            }
        }

        /// <summary>
        /// Converts name for name; any value outside the nine named members falls back to TopLeft.
        /// </summary>
        internal static ImageAlignment ToImageAlignment(this ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.BottomCenter:
                    return ImageAlignment.BottomCenter;
                case ContentAlignment.BottomLeft:
                    return ImageAlignment.BottomLeft;
                case ContentAlignment.BottomRight:
                    return ImageAlignment.BottomRight;
                case ContentAlignment.MiddleCenter:
                    return ImageAlignment.MiddleCenter;
                case ContentAlignment.MiddleLeft:
                    return ImageAlignment.MiddleLeft;
                case ContentAlignment.MiddleRight:
                    return ImageAlignment.MiddleRight;
                case ContentAlignment.TopCenter:
                    return ImageAlignment.TopCenter;
                case ContentAlignment.TopLeft:
                    return ImageAlignment.TopLeft;
                case ContentAlignment.TopRight:
                    return ImageAlignment.TopRight;
            }

            return ImageAlignment.TopLeft;
        }

        /// <summary>
        /// Inverse of SetAlignment: horizontal picks the column and vertical picks the row, so Far
        /// with Center gives MiddleRight. Horizontal Spread is treated as Near. Any vertical value
        /// other than Near, Center or Far falls back to the top row, and any other horizontal value
        /// gives TopLeft.
        /// </summary>
        internal static ContentAlignment GetAlignment(this Style style)
        {
            Alignment hAlign = style.HorizontalAlignment;

            switch (hAlign)
            {
                case Alignment.Center:
                    switch (style.VerticalAlignment)
                    {
                        case Alignment.Near:
                            return ContentAlignment.TopCenter;
                        case Alignment.Far:
                            return ContentAlignment.BottomCenter;
                        default:
                            return ContentAlignment.TopCenter;
                        case Alignment.Center:
                            return ContentAlignment.MiddleCenter;
                    }
                case Alignment.Far:
                    switch (style.VerticalAlignment)
                    {
                        case Alignment.Near:
                            return ContentAlignment.TopRight;
                        case Alignment.Far:
                            return ContentAlignment.BottomRight;
                        default:
                            return ContentAlignment.TopRight;
                        case Alignment.Center:
                            return ContentAlignment.MiddleRight;
                    }
                case Alignment.Near:
                case Alignment.Spread:
                    switch (style.VerticalAlignment)
                    {
                        case Alignment.Near:
                            return ContentAlignment.TopLeft;
                        case Alignment.Far:
                            return ContentAlignment.BottomLeft;
                        default:
                            return ContentAlignment.TopLeft;
                        case Alignment.Center:
                            return ContentAlignment.MiddleLeft;
                    }
                default:
                    return ContentAlignment.TopLeft;
            }
        }
    }
}
