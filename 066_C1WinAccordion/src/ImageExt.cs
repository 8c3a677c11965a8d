/*
 * Wraps an Image as a C1BitmapIcon whose size equals the image size, with an optional lookup key.
 */
using System.Drawing;
using C1.Framework;


namespace C1.Win.Accordion
{
    internal static class ImageExt
    {
        internal static C1BitmapIcon ToC1Icon(this Image image, string key = "")
        {
            return new C1BitmapIcon
            {
                Size = image.Size,
                Key = key,
                Source = image
            };
        }
    }
}
