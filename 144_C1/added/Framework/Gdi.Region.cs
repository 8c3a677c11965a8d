// The rectangle form of the region combination (in no part), written from its callers in
// GdiRegion.cs.
using System;
using System.Drawing;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
    public sealed partial class Region
    {
        /// <summary>Combines the region with a rectangle in the given RGN_* mode.</summary>
        private void CombineRegion(Rectangle rectangle, int mode)
        {
            IntPtr rectangleRegion = UnsafeNativeMethods.CreateRectRgn(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            if (rectangleRegion == IntPtr.Zero)
                throw new SystemErrorException();
            try
            {
                CombineRegion(rectangleRegion, mode);
            }
            finally
            {
                UnsafeNativeMethods.DeleteObject(rectangleRegion);
            }
        }
    }
}
