/*
 * Converts a GcBitmap into a Direct2D bitmap or into a 32-bit ARGB System.Drawing image. For
 * Direct2D it picks the pixel format from the image's Opaque and Premultiplied flags. If the image
 * is not opaque and not yet premultiplied, it premultiplies the image in place and converts it
 * back after CreateBitmap.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DXGI;
using GrapeCity.Documents.Common;
using System.Drawing;
using System.Drawing.Imaging;

namespace GrapeCity.Documents.Imaging
{
  internal static class GcBitmapExt
  {
    /// <summary>
    /// Both formats use four-byte BGRA pixels; this one tells Direct2D to ignore alpha.
    /// </summary>
    internal static C1.Util.DX.Direct2D.PixelFormat OpaquePixelFormat= new C1.Util.DX.Direct2D.PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Ignore);
    internal static C1.Util.DX.Direct2D.PixelFormat PremultipliedPixelFormat = new C1.Util.DX.Direct2D.PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied);

    public static C1.Util.DX.Direct2D.Bitmap ToD2DBitmap(this GcBitmap image, DeviceContext context)
    {
      var revert = false;
      BitmapProperties bmpProps;
      if (image.Opaque)
      {
        bmpProps = new BitmapProperties(OpaquePixelFormat, image.DpiX, image.DpiY);
      }
      else
      {
        if (!image.Premultiplied)
        {
          // This changes the caller's image, so revert records that it must be converted back
          // after the bitmap is created.
          image.ConvertToPremultipliedAlpha();
          revert = true;
        }
        bmpProps = new BitmapProperties( PremultipliedPixelFormat, image.DpiX, image.DpiY);
      }
      // The stride is PixelWidth * 4, so 100 pixels give 400 bytes per row.
      var bmp = context.CreateBitmap(new Size2L(image.PixelWidth, image.PixelHeight), image.RawData, image.PixelWidth * 4, bmpProps);
      if (revert)
        image.ConvertFromPremultipliedAlpha();
      return bmp;
    }

    public static unsafe System.Drawing.Image ToImage(this GcBitmap bmp)
    {
      var drawingImg = new System.Drawing.Bitmap(bmp.PixelWidth, bmp.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      var bmpData = drawingImg.LockBits(new System.Drawing.Rectangle(0, 0, drawingImg.Width, drawingImg.Height),
        ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      // The copy assumes both buffers hold tightly packed four-byte pixels; for example, a 10x10
      // image is 400 bytes.
      ulong len = (ulong)(bmp.PixelWidth * bmp.PixelHeight * 4);
      BufferEx.MemoryCopy((void*)bmp.RawData, (void*)bmpData.Scan0, len, len);
      drawingImg.UnlockBits(bmpData);
      return drawingImg;
    }
  }
}
