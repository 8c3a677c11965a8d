/*
 * Turns a GcBitmap into a Direct2D bitmap for a device context, or into a C1ImageHelper by
 * encoding it as PNG in memory.
 */
using C1.Util.DX.Direct2D;

namespace GrapeCity.Documents.Imaging
{
    internal static class GcBitmapExt
    {
        internal static PixelFormat OpaquePixelFormat = new PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNORM, AlphaMode.Ignore);
        internal static PixelFormat PremultipliedPixelFormat = new PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNORM, AlphaMode.Premultiplied);

        public static Bitmap ToD2DBitmap(this GcBitmap image, DeviceContext context)
        {
            BitmapProperties bp;
            bool bPremul = true;
            if (image.Opaque)
                bp = new BitmapProperties(OpaquePixelFormat, (float)image.DpiX, (float)image.DpiY);
            else
            {
                // Direct2D receives premultiplied data, so a straight-alpha image is converted in
                // place and bPremul records that it must be restored afterwards.
                if (!image.Premultiplied)
                {
                    image.ConvertToPremultipliedAlpha();
                    bPremul = false;
                }
                bp = new BitmapProperties(PremultipliedPixelFormat, (float)image.DpiX, (float)image.DpiY);
            }
            // The row stride assumes four bytes per pixel, so an image 100 pixels wide gives 400
            // bytes per row.
            Bitmap bmp = context.CreateBitmap(new C1.Util.DX.Size2L(image.PixelWidth, image.PixelHeight), image.RawData, image.PixelWidth * 4, bp);
            if (!bPremul)
            {
                image.ConvertFromPremultipliedAlpha();
            }
            return bmp;
        }

        public static BELVIVAN.Document.C1ImageHelper ToImage(this GcBitmap bmp, DeviceContext context)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bmp.SaveAsPng(ms, null);
            // Rewinds the stream after writing so FromStream reads the PNG from its first byte.
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            return BELVIVAN.Document.C1ImageHelper.FromStream(ms);
        }

    }
}
