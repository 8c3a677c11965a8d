/*
 * Supplies a shadow's shape, both as a Region and as rectangles.
 */
namespace C1.Util.Design.Floaties
{
    using System.Drawing;

    internal interface IShadowOwner
    {
        Region GetDisposableRegion();
        Rectangle[] GetRectangles();
    }
}
