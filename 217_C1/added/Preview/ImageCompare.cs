using System.Drawing;
using System.Windows.Forms;

namespace C1.FenleVel
{
    // Image comparison the preview control's designer state (026's C1PrintPreviewControl.ObjectState.cs) tells
    // changed toolbar images by (issue 22), written from its callers.
    public static partial class GraphicsUtils
    {
        /// <summary>
        /// Whether two images are alike: the same size and, when <paramref name="comparePixels"/>, the same colour at
        /// every pixel (else the same size is enough).
        /// </summary>
        public static bool IsImagesContentEqual(Image image1, Image image2, bool comparePixels)
        {
            if (ReferenceEquals(image1, image2))
                return true;
            if (image1 == null || image2 == null || image1.Size != image2.Size)
                return false;
            if (!comparePixels)
                return true;
            using (Bitmap b1 = new Bitmap(image1))
            using (Bitmap b2 = new Bitmap(image2))
            {
                for (int y = 0; y < b1.Height; y++)
                    for (int x = 0; x < b1.Width; x++)
                        if (b1.GetPixel(x, y).ToArgb() != b2.GetPixel(x, y).ToArgb())
                            return false;
            }
            return true;
        }

        /// <summary>Whether an image shows the same picture as a tool strip item's image.</summary>
        public static bool IsImageEqualToolStripItemImage(Image image, ToolStripItem item)
        {
            return item != null && IsImagesContentEqual(image, item.Image, true);
        }
    }
}
