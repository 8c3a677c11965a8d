// What the Direct2D back end (C1DXGraphics) calls besides the Direct2D wrapper, in no part: the resolution a
// metafile image was recorded at, the system's resolution scale, and the RTF text recorded as an enhanced
// metafile (drawn by the back end into the RTF fragment's bounds); written from their callers in
// Util/C1DXGraphics.cs.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Rect = C1.Win.Interop.Rect;

namespace C1.Win.Document
{
    public partial class C1Image
    {
        /// <summary>The horizontal resolution the metafile was recorded at (96 for an image that is no metafile).</summary>
        public float MetafileDpiX
        {
            get { return GetMetafileDpi(true); }
        }

        /// <summary>The vertical resolution the metafile was recorded at (96 for an image that is no metafile).</summary>
        public float MetafileDpiY
        {
            get { return GetMetafileDpi(false); }
        }

        private float GetMetafileDpi(bool horizontal)
        {
            if (Format != C1ImageFormat.Emf)
                return 96;
            using (var stream = GetData())
            {
                if (stream == null)
                    return 96;
                using (var metafile = new Metafile(stream))
                {
                    var header = metafile.GetMetafileHeader();
                    return horizontal ? header.DpiX : header.DpiY;
                }
            }
        }
    }

    public static partial class Utils
    {
        /// <summary>The system's resolution scale: the screen's logical resolution over 96 dots per inch.</summary>
        internal static void GetSystemResolutionScaleFactors(out float scaleX, out float scaleY)
        {
            float dpiX, dpiY;
            GetScreenLogicalDpi(out dpiX, out dpiY);
            scaleX = dpiX / 96f;
            scaleY = dpiY / 96f;
        }
    }
}

namespace C1.Win.Document.Util
{
    internal partial class C1RichText
    {
        /// <summary>
        /// Records the characters from firstCharIndex (length of them, all if negative) of the RTF, laid out in
        /// a rectangle of the bounds' size (device-independent pixels), as an enhanced metafile referenced to the
        /// measurement graphics; returns its bytes.
        /// </summary>
        public static byte[] GetRtfMetafileBytes(Graphics measurementGraphics, string rtf, int firstCharIndex, int length, Rect bounds, bool detectUrls)
        {
            float dpiX = measurementGraphics.DpiX, dpiY = measurementGraphics.DpiY;
            var frame = new RectangleF(0, 0, (float)(bounds.Width / 96.0 * dpiX), (float)(bounds.Height / 96.0 * dpiY));
            // An empty rectangle records an empty metafile of one pixel.
            frame.Width = Math.Max(1, frame.Width);
            frame.Height = Math.Max(1, frame.Height);
            using (var stream = new MemoryStream())
            {
                IntPtr hdc = measurementGraphics.GetHdc();
                try
                {
                    using (var metafile = new Metafile(stream, hdc, frame, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual))
                    using (var g = Graphics.FromImage(metafile))
                    using (var rt = new C1RichText())
                    {
                        rt.DetectUrls = detectUrls;
                        CheckRtf(ref rtf);
                        rt.SetRtf(rtf);
                        rt.Transparent = true;
                        g.PageUnit = GraphicsUnit.Pixel;
                        // The layout rectangle in twips (1440 a inch) of the bounds' size.
                        var twips = new Rect(0, 0, bounds.Width * 15, bounds.Height * 15);
                        rt.DrawOrMeasure(g, measurementGraphics, twips, firstCharIndex, length, false);
                    }
                }
                finally
                {
                    measurementGraphics.ReleaseHdc(hdc);
                }
                return stream.ToArray();
            }
        }

        /// <summary>The RTF text recorded as by <see cref="GetRtfMetafileBytes"/>, as a metafile.</summary>
        public static Metafile GetRtfMetafile(Graphics measurementGraphics, string rtf, int firstCharIndex, int length, Rect bounds, bool detectUrls)
        {
            byte[] bytes = GetRtfMetafileBytes(measurementGraphics, rtf, firstCharIndex, length, bounds, detectUrls);
            return new Metafile(new MemoryStream(bytes));
        }
    }
}
