// Image decoding for the page parser (no file holds it): samples of an image XObject to pixels of the renderer's image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace C1.Pdf.Reader
{
    /// <summary>
    /// An image the renderer creates (PdfPageParserBase.CreateImage) and the decoder fills.
    /// </summary>
    internal interface IPdfImage : IDisposable
    {
        void SetPixel(int x, int y, Color color);
        void Inverse();
        void SetMask(IPdfImage mask);
    }

    internal static class PdfImageDecoder
    {
        /// <summary>
        /// Decodes Gray, RGB, CMYK, ICCBased and Indexed images of 1..8 bits per component; false for others.
        /// </summary>
        public static bool GetImage(IPdfImage image, Dictionary<string, object> colorSpaces, PdfObject pdfObject)
        {
            int width = pdfObject.TryGetInt("/Width") ?? pdfObject.TryGetInt("/W") ?? 0;
            int height = pdfObject.TryGetInt("/Height") ?? pdfObject.TryGetInt("/H") ?? 0;
            bool mask = object.Equals(pdfObject.GetValue("/ImageMask") ?? pdfObject.GetValue("/IM"), "true");
            int bpc = mask ? 1 : pdfObject.TryGetInt("/BitsPerComponent") ?? pdfObject.TryGetInt("/BPC") ?? 8;
            object cs = PdfObject.Dereference(pdfObject.GetValue("/ColorSpace") ?? pdfObject.GetValue("/CS"));
            if (cs is string && colorSpaces != null && colorSpaces.ContainsKey((string)cs))
                cs = PdfObject.Dereference(colorSpaces[(string)cs]);

            byte[] palette = null;
            int components = mask ? 1 : GetComponents(cs);
            var list = cs as List<object>;
            if (list != null && list.Count >= 4 && (list[0] as string == "/Indexed" || list[0] as string == "/I"))
            {
                int baseComponents = GetComponents(PdfObject.Dereference(list[1]));
                var lookup = PdfObject.Dereference(list[3]);
                palette = lookup is byte[] ? (byte[])lookup : list[3] is PdfObject ? ((PdfObject)list[3]).GetStreamData() : null;
                if (palette == null || baseComponents == 0)
                    return false;
                return Decode(image, pdfObject.GetStreamData(), width, height, bpc, 1, v => PaletteColor(palette, baseComponents, v[0]));
            }
            if (components == 0 || bpc > 8)
                return false;
            double max = (1 << bpc) - 1;
            return Decode(image, pdfObject.GetStreamData(), width, height, bpc, components, v => ToColor(v, components, max));
        }

        /// <summary>
        /// Decodes one-component samples (a soft mask) as gray; inverse turns 0 into white.
        /// </summary>
        public static bool GetImageDeviceGray(IPdfImage image, PdfObject pdfObject, int width, int height, Stream stream, bool scale, bool inverse)
        {
            int bpc = pdfObject.TryGetInt("/BitsPerComponent") ?? 8;
            var data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);
            double max = (1 << bpc) - 1;
            return Decode(image, data, width, height, bpc, 1, v =>
            {
                int g = scale ? (int)Math.Round(v[0] * 255 / max) : v[0];
                if (inverse)
                    g = 255 - g;
                return Color.FromArgb(255, g, g, g);
            });
        }

        static int GetComponents(object cs)
        {
            var list = cs as List<object>;
            string name = list != null && list.Count > 0 ? list[0] as string : cs as string;
            switch (name)
            {
                case "/DeviceGray": case "/G": case "/CalGray": return 1;
                case "/DeviceRGB": case "/RGB": case "/CalRGB": case "/Lab": return 3;
                case "/DeviceCMYK": case "/CMYK": return 4;
                case "/ICCBased":
                    var po = list.Count > 1 ? list[1] as PdfObject : null;
                    return po == null ? 0 : po.TryGetInt("/N") ?? 0;
            }
            return 0;
        }

        static Color ToColor(int[] v, int components, double max)
        {
            Func<int, int> s = i => (int)Math.Round(v[i] * 255 / max);
            switch (components)
            {
                case 1: return Color.FromArgb(s(0), s(0), s(0));
                case 3: return Color.FromArgb(s(0), s(1), s(2));
                default:
                    int r, g, b;
                    ColorSpaceBase.ToRgb((float)(v[0] / max), (float)(v[1] / max), (float)(v[2] / max), (float)(v[3] / max), out r, out g, out b);
                    return Color.FromArgb(r, g, b);
            }
        }

        static Color PaletteColor(byte[] palette, int baseComponents, int index)
        {
            int i = index * baseComponents;
            if (i + baseComponents > palette.Length)
                return Color.Black;
            if (baseComponents == 1)
                return Color.FromArgb(palette[i], palette[i], palette[i]);
            if (baseComponents == 3)
                return Color.FromArgb(palette[i], palette[i + 1], palette[i + 2]);
            return ToColor(new int[] { palette[i], palette[i + 1], palette[i + 2], palette[i + 3] }, 4, 255);
        }

        /// <summary>
        /// Rows start on byte boundaries. False when the data is shorter than the image.
        /// </summary>
        static bool Decode(IPdfImage image, byte[] data, int width, int height, int bpc, int components, Func<int[], Color> toColor)
        {
            int rowBytes = (width * components * bpc + 7) / 8;
            if (width <= 0 || height <= 0 || data == null || data.Length < rowBytes * height)
                return false;
            var v = new int[components];
            for (int y = 0; y < height; y++)
            {
                long bit = (long)y * rowBytes * 8;
                for (int x = 0; x < width; x++)
                {
                    for (int c = 0; c < components; c++, bit += bpc)
                        v[c] = (data[bit >> 3] >> (int)(8 - bpc - (bit & 7))) & ((1 << bpc) - 1);
                    image.SetPixel(x, y, toColor(v));
                }
            }
            return true;
        }
    }
}
