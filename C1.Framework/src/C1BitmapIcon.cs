// The bitmap icon made from an image itself, as the theme designer's ribbon-365 primitive (080_GardeRel) adds its
// ribbon items' icons: named, of a size, with a colour drawn transparent, over the image.
using System.Drawing;

namespace C1.Framework
{
    public partial class C1BitmapIcon
    {
        /// <summary>An icon of the given size over the image, with the colour drawn transparent.</summary>
        public C1BitmapIcon(string key, Size size, Color transparentColor, Image source)
        {
            Key = key;
            Size = size;
            TransparentColor = transparentColor;
            Source = source;
        }
    }
}
