using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using SD = System.Drawing;
using C1.Util.DX;
using C1.Util.DX.WIC;

// Members of C1Bitmap that its callers use and no part holds: the palette copy to and from the
// native palette and the pixel copy into a System.Drawing.Bitmap.
namespace C1.Win.Bitmap
{
    public partial class C1Bitmap
    {
        /// <summary>
        /// Copies the pixels of srcRect row by row into gdiBitmap, which has srcRect's size and the
        /// GDI equivalent gdiFormat of this image's format. Callers have checked size, position and
        /// the byte alignment of srcRect.X.
        /// </summary>
        private unsafe void ExportFragmentCore(SD.Bitmap gdiBitmap, ImageRect srcRect, SD.Imaging.PixelFormat gdiFormat)
        {
            BitmapData data = gdiBitmap.LockBits(new SD.Rectangle(0, 0, srcRect.Width, srcRect.Height), ImageLockMode.WriteOnly, gdiFormat);
            try
            {
                using (BitmapLock l = _bm.Lock(new IntPtr(&srcRect), BitmapLockFlags.Read))
                {
                    IntPtr src = l.GetDataPointer();
                    int srcStride = l.GetStride();
                    int rowBytes = (srcRect.Width * _formatBpp[(int)_pixelFormat] + 7) / 8;
                    for (int y = 0; y < srcRect.Height; y++)
                    {
                        DXUtil.CopyMemory(data.Scan0 + y * data.Stride, src + y * srcStride, rowBytes);
                    }
                }
            }
            finally
            {
                gdiBitmap.UnlockBits(data);
            }
        }

        public partial class Palette
        {
            internal unsafe Palette(C1.Util.DX.WIC.Palette wicPalette)
            {
                _paletteType = (PaletteType)wicPalette.GetTypeInfo();
                _hasAlpha = wicPalette.HasAlpha();
                int count = wicPalette.GetColorCount();
                uint[] colors = new uint[count];
                if (count > 0)
                {
                    fixed (uint* colorBuffer = colors)
                    {
                        // The returned count can be smaller than requested.
                        count = wicPalette.GetColors(count, new IntPtr(colorBuffer));
                    }
                }
                _colors = new List<PaletteColor>(count);
                for (int i = 0; i < count; i++)
                {
                    _colors.Add(new PaletteColor(colors[i]));
                }
            }

            /// <summary>
            /// Predefined types are rebuilt from the type and HasAlpha; Colors is used only when
            /// PaletteType is Custom.
            /// </summary>
            internal unsafe void UpdateWicPalette(C1.Util.DX.WIC.Palette wicPalette)
            {
                if (_paletteType != PaletteType.Custom)
                {
                    wicPalette.Initialize(_paletteType, _hasAlpha);
                    return;
                }
                PaletteColor[] colors = _colors.ToArray();
                fixed (PaletteColor* colorBuffer = colors)
                {
                    wicPalette.Initialize(new IntPtr(colorBuffer), colors.Length);
                }
            }
        }
    }
}
