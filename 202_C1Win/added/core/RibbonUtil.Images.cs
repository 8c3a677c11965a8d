// The form's frame images are drawn through RibbonUtil in some files; the drawing itself is Util's (Util.cs).
using System.Drawing;

namespace C1.Win.C1Ribbon
{
    internal static partial class RibbonUtil
    {
        internal static void TileStretchImage(Graphics g, Image image, int x, int y, int width, int height)
            => Util.TileStretchImage(g, image, x, y, width, height);

        internal static void TileStretchImageH(Graphics g, Image image, int x, int y, int width, int height)
            => Util.TileStretchImageH(g, image, x, y, width, height);

        internal static void TileStretchImageV(Graphics g, Image image, int x, int y, int width, int height)
            => Util.TileStretchImageV(g, image, x, y, width, height);
    }
}
