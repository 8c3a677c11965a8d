using System.Drawing;
using C1.Framework;

namespace C1.Win.RulesManager
{
    internal static class ImageExt
    {
        ///<summary>
        /// Converts <b>Image</b> to <see cref="C1BitmapIcon"/>.
        ///</summary>
        ///<param name="source">The icon source.</param>
        ///<param name="m">Indicates whether this image should be shown as monochrome or not.</param>
        ///<param name="s">The image <see cref="Stretch"/> setting.</param>
        ///<returns>A <see cref="C1BitmapIcon"/>.</returns>
        internal static C1Icon ToC1Icon(this System.Drawing.Image source, ShowAsMonochrome m = ShowAsMonochrome.Auto,
            Stretch s = Stretch.Fill)
        {
            // The icon keeps a reference to the source image and takes its size from it.
            return new C1BitmapIcon { Size = source.Size, Source = source, ShowAsMonochrome = m, Stretch = s };
        }

        ///<summary>
        /// Converts <b>string</b> to <see cref="C1PathIcon"/>.
        ///</summary>
        ///<param name="source">The icon source.</param>
        ///<param name="size">The icon desired size.</param>
        ///<returns>A <see cref="C1PathIcon"/>.</returns>
        ///<remarks>Important! C1PathIcon can only be used within Framework controls like C1Ribbon, GaldaZo, C1DockingTab.</remarks>
        internal static C1Icon ToC1Icon(this string source, int size)
        {
            return source.ToC1Icon(new System.Drawing.Size(size, size));
        }

        internal static C1Icon ToC1Icon(this string source, Size size)
        {
            // The view box matches the size, so the path coordinates are read in pixel units.
            return new C1PathIcon { Size = size, Data = source, ViewBox = new Rectangle(0, 0, size.Width, size.Height) };
        }
    }
}
