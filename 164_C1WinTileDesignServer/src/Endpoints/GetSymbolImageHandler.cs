/*
 * Builds a colored symbol image for the client from an atlas embedded in the control's assembly.
 * The symbol index picks a 24-pixel cell in a 24-column grid, the cell is drawn into a new 32-bit
 * ARGB bitmap, and BlackToTransparent then gives every pixel the requested RGB with alpha taken
 * from the source's red channel, so black areas turn transparent.
 */
using System;
using System.Composition;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using C1.Win.Design.Protocol.Endpoints.Tile;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Rectangle = System.Drawing.Rectangle;

namespace C1.Win.Tile.Design.Server.Endpoints
{
    [Shared, ExportRequestHandler("Tile/GetSymbolImage")]
    internal class GetSymbolImageHandler : RequestHandler<GetSymbolImageRequest, GetSymbolImageResponse>
    {
        /// <summary>
        /// Serves as both the atlas column count and the cell edge in pixels.
        /// </summary>
        private const int SymbolColumns = 24;

        private static readonly Image _symbols24;

        static GetSymbolImageHandler()
        {
            Assembly asm = Assembly.GetAssembly(typeof(C1TileControl));
            foreach (string s in asm.GetManifestResourceNames())
            {
                // There is no break, so if several resources match, the last one wins.
                if (s.EndsWith(".Symbols24.png"))
                {
                    _symbols24 = new Bitmap(asm.GetManifestResourceStream(s));
                }
            }
        }

        public override GetSymbolImageResponse HandleRequest(GetSymbolImageRequest request)
        {
            int symbol = request.Symbol;
            Image atlas = _symbols24;
            // Symbol 50 gives column 2 and row 2, so the source cell starts at pixel (48, 48).
            int column = symbol % SymbolColumns;
            int row = symbol / SymbolColumns;
            int size = SymbolColumns;

            Bitmap image = new Bitmap(size, size, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.DrawImage(atlas, new Rectangle(0, 0, size, size), column * size, row * size, size, size, GraphicsUnit.Pixel);
            }

            BlackToTransparent(image, request.Color, size, size);
            return new GetSymbolImageResponse(image);
        }

        private static void BlackToTransparent(Bitmap bitmap, Color color, int w, int h)
        {
            int num = w * h;
            int colorpixel = color.ToArgb() & 0x00FFFFFF;
            // The copy assumes rows of w * 4 bytes with no padding, which holds for 32-bit pixels;
            // UnlockBits writes the changed pixels back.
            BitmapData bmd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int[] pixels = new int[num];
            Marshal.Copy(bmd.Scan0, pixels, 0, num);
            for (int i = 0; i < num; i++)
            {
                // Each int is 0xAARRGGBB; the red byte moves into alpha and the requested RGB
                // fills the rest, so gray 0xFF808080 with red becomes 0x80FF0000.
                UInt32 pixel = (UInt32)((pixels[i] & 0x00FF0000) << 8);
                pixels[i] = (int)pixel | colorpixel;
            }
            Marshal.Copy(pixels, 0, bmd.Scan0, num);
            bitmap.UnlockBits(bmd);
        }
    }
}
