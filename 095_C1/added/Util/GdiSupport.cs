// What the GDI+ graphics back end (C1GdiGraphics) calls besides the graphics: the encoded data of an image as a
// stream, the screen's logical resolution, colour tests, and the RTF drawing of a rich text fragment; none of
// them is in a part, so they are written from their callers here.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Rect = C1.Win.Interop.Rect;

namespace C1.Win.Document
{
    public partial class C1Image
    {
        /// <summary>A stream over the encoded image (PNG for a bitmap given without data).</summary>
        public MemoryStream GetData()
        {
            var data = Data;
            return data == null ? null : new MemoryStream(data, false);
        }
    }

    public static partial class Utils
    {
        /// <summary>The logical resolution of the screen, in dots per inch (96 where no screen is known).</summary>
        internal static void GetScreenLogicalDpi(out float dpiX, out float dpiY)
        {
            try
            {
                using (var bitmap = new Bitmap(1, 1))
                using (var g = Graphics.FromImage(bitmap))
                {
                    dpiX = g.DpiX;
                    dpiY = g.DpiY;
                }
            }
            catch (Exception)
            {
                dpiX = 96;
                dpiY = 96;
            }
            if (dpiX <= 0)
                dpiX = 96;
            if (dpiY <= 0)
                dpiY = 96;
        }
    }

    internal static partial class ColorOpacityExtensions
    {
        /// <summary>Whether the colour hides what lies under it.</summary>
        public static bool IsOpaque(this Color color)
        {
            return color.A == 255;
        }

        /// <summary>Whether the colour shows nothing.</summary>
        public static bool IsTransparent(this Color color)
        {
            return color.A == 0;
        }
    }
}

namespace C1.Win.Document.Util
{
    /// <summary>
    /// Draws RTF text into a rectangle given in twips. The RTF is read by a RichTextBox; its text is drawn
    /// paragraph by paragraph with the font and colour of each paragraph's start, wrapped to the rectangle.
    /// </summary>
    internal partial class C1RichText : IDisposable
    {
        private readonly RichTextBox _richTextBox = new RichTextBox();

        public bool DetectUrls
        {
            get { return _richTextBox.DetectUrls; }
            set { _richTextBox.DetectUrls = value; }
        }

        /// <summary>Whether the background is left as it is (otherwise the rectangle is filled white).</summary>
        public bool Transparent { get; set; }

        /// <summary>Wraps plain text (text that does not start as RTF) into an RTF document.</summary>
        public static void CheckRtf(ref string rtf)
        {
            if (rtf == null)
                rtf = string.Empty;
            if (!rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
            {
                var escaped = rtf.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}").Replace("\r\n", "\n").Replace("\n", "\\par ");
                rtf = "{\\rtf1\\ansi " + escaped + "}";
            }
        }

        public void SetRtf(string rtf)
        {
            _richTextBox.Rtf = rtf;
        }

        /// <summary>What DrawOrMeasure fitted into its rectangle.</summary>
        public struct MeasureInfo
        {
            public MeasureInfo(int fittedCharsCount, bool allCharsFitted, Rect boundsRectTw)
            {
                FittedCharsCount = fittedCharsCount;
                AllCharsFitted = allCharsFitted;
                BoundsRectTw = boundsRectTw;
            }

            /// <summary>The number of characters that fitted, from the first one asked for.</summary>
            public int FittedCharsCount;

            /// <summary>Whether every character asked for fitted.</summary>
            public bool AllCharsFitted;

            /// <summary>The rectangle the fitted characters take, in twips (its height is the height of their lines).</summary>
            public Rect BoundsRectTw;
        }

        /// <summary>
        /// Draws (or, with measureOnly, only measures) the characters from firstCharIndex, length of them (all if
        /// negative), in bounds given in twips; returns what fitted: the characters and the rectangle they take (MeasureInfo).
        /// </summary>
        public MeasureInfo DrawOrMeasure(Graphics graphics, Graphics measurementGraphics, Rect bounds, int firstCharIndex, int length, bool measureOnly)
        {
            string text = _richTextBox.Text ?? string.Empty;
            if (firstCharIndex < 0)
                firstCharIndex = 0;
            if (firstCharIndex > text.Length)
                firstCharIndex = text.Length;
            int end = length < 0 ? text.Length : Math.Min(text.Length, firstCharIndex + length);
            float x = (float)(bounds.X / 1440.0 * graphics.DpiX);
            float y = (float)(bounds.Y / 1440.0 * graphics.DpiY);
            float width = (float)(bounds.Width / 1440.0 * graphics.DpiX);
            float top = y;
            float bottom = y + (float)(bounds.Height / 1440.0 * graphics.DpiY);
            if (!Transparent && !measureOnly)
                graphics.FillRectangle(Brushes.White, x, y, width, bottom - y);
            int pos = firstCharIndex;
            using (var format = new StringFormat(StringFormat.GenericTypographic))
            {
                while (pos < end && y < bottom)
                {
                    int lineEnd = text.IndexOf('\n', pos);
                    if (lineEnd < 0 || lineEnd > end)
                        lineEnd = end;
                    string paragraph = text.Substring(pos, lineEnd - pos);
                    _richTextBox.Select(pos, 0);
                    Font font = _richTextBox.SelectionFont ?? _richTextBox.Font;
                    Color color = _richTextBox.SelectionColor;
                    var size = measurementGraphics.MeasureString(paragraph.Length == 0 ? " " : paragraph, font, (int)Math.Max(1, width), format);
                    if (y + size.Height > bottom && pos > firstCharIndex)
                        break;
                    if (!measureOnly)
                    {
                        using (var brush = new SolidBrush(color.IsEmpty ? Color.Black : color))
                            graphics.DrawString(paragraph, font, brush, new RectangleF(x, y, width, size.Height), format);
                    }
                    y += size.Height;
                    pos = lineEnd < end ? lineEnd + 1 : lineEnd;
                }
            }
            return new MeasureInfo(pos - firstCharIndex, pos >= end, new Rect(bounds.X, bounds.Y, bounds.Width, (y - top) / graphics.DpiY * 1440.0));
        }

        public void Dispose()
        {
            _richTextBox.Dispose();
        }
    }
}
