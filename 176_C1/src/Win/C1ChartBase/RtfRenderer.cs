/*
 * Renders RTF through a hidden RichTextBox, created on first use, by sending EM_FORMATRANGE to its
 * window. The same call either measures the height the text needs at a given pixel width or draws
 * the text into a rectangle of a Graphics. One FormatRange field is reused by every call: the
 * constructor sets its character range once, and each call overwrites its rectangles and device
 * contexts. Pixel values are converted to twips (1440 per inch) with the device DPI. CleanUp frees
 * the control's cached formatting, and Dispose releases the control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Win.C1ChartBase
{
    internal class RtfRenderer : IDisposable
    {
        private RichTextBox _rtb;

        private struct CharRange
        {
            public int CpMin;
            public int CpMax;
        }

        /// <summary>
        /// Mirrors the Win32 FORMATRANGE layout and is passed by reference to SendMessage, so field
        /// order and types must match the native structure.
        /// </summary>
        private struct FormatRange
        {
            public IntPtr Hdc;
            public IntPtr HdcTarget;
            public Rect Rect;
            public Rect RectPage;
            public CharRange CharRange;
        }

        private struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// WM_USER (1024) + 57, the rich edit message that formats a text range for a device.
        /// </summary>
        internal const int EM_FORMATRANGE = 1081;

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref FormatRange lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        private FormatRange _fr;

        public RtfRenderer()
        {
            _fr.CharRange.CpMin = 0;
            // A range from 0 to -1 selects the whole text.
            _fr.CharRange.CpMax = -1;
        }

        public void Dispose()
        {
            if (_rtb != null)
            {
                _rtb.Dispose();
                _rtb = null;
            }
        }

        /// <summary>
        /// The control and its window handle are created lazily, on the first access through this
        /// property.
        /// </summary>
        private RichTextBox RichTextBox
        {
            get
            {
                if (_rtb == null)
                {
                    _rtb = new RichTextBox();
                }
                return _rtb;
            }
        }

        public Color BackColor
        {
            get
            {
                return RichTextBox.BackColor;
            }
            set
            {
                if (value != Color.Transparent)
                {
                    // Transparent is ignored, and a partly transparent color is made opaque; for
                    // example, Color.FromArgb(128, Color.Red) becomes Color.FromArgb(255, 255, 0,
                    // 0).
                    if (value.A != 255)
                        RichTextBox.BackColor = Color.FromArgb(255, value);
                    else if (RichTextBox.BackColor != value)
                        RichTextBox.BackColor = value;
                }
            }
        }

        public string Rtf
        {
            get
            {
                return RichTextBox.Rtf;
            }
            set
            {
                // Comparing first skips reparsing when the same RTF is assigned again.
                if (RichTextBox.Rtf != value)
                {
                    RichTextBox.Rtf = value;
                }
            }
        }

        public int GetHeight(Graphics g, int width)
        {
            Graphics g2 = null;
            int height = 0;
            try
            {
                g2 = this.RichTextBox.CreateGraphics();

                _fr.Rect.Left = 0;
                // The width is converted to twips: 200 px at 96 DPI gives 1440 * 200 / 96 = 3000.
                _fr.Rect.Right = (int)(1440 * width / g2.DpiX);
                _fr.Rect.Top = 0;
                // 14400 twips (ten inches) is the height limit given for measuring.
                _fr.Rect.Bottom = 14400;
                _fr.RectPage = _fr.Rect;

                // The control's own device context serves as both the render and the target
                // device, so line breaks match the control's metrics.
                IntPtr hdc = g2.GetHdc();
                _fr.Hdc = hdc;
                _fr.HdcTarget = hdc;

                // wParam 0 formats without drawing, and the updated Rect.Bottom is copied back
                // through the ref parameter.
                SendMessage(RichTextBox.Handle, EM_FORMATRANGE, 0, ref _fr);
                g2.ReleaseHdc(hdc);
                // Twips are converted back to pixels: a Bottom of 720 at 96 DPI gives 48.
                height = (int)((_fr.Rect.Bottom) * g2.DpiY / 1440.0f);
            }
            finally
            {
                if (g2 != null)
                    g2.Dispose();
            }
            return height;
        }

        public void Draw(Graphics g, int x, int y, int width, int height)
        {
            // For x = 10 and width = 200 at 96 DPI, Left is 150 and Right is 3150 twips.
            _fr.Rect.Left = (int)(1440 * x / g.DpiX);
            _fr.Rect.Right = (int)(1440 * (x + width) / g.DpiX);
            _fr.Rect.Top = (int)(1440 * y / g.DpiY);
            _fr.Rect.Bottom = (int)(1440 * (y + height) / g.DpiY);
            _fr.RectPage = _fr.Rect;

            IntPtr hdc = g.GetHdc();
            _fr.Hdc = hdc;
            _fr.HdcTarget = hdc;
            // wParam 1 makes the control actually draw the range.
            SendMessage(RichTextBox.Handle, EM_FORMATRANGE, 1, ref _fr);
            // The HDC must be released before the Graphics is used again for GDI+ drawing.
            g.ReleaseHdc(hdc);
        }

        public void CleanUp()
        {
            // A null lParam tells the control to free the formatting information cached by earlier
            // EM_FORMATRANGE calls.
            SendMessage(RichTextBox.Handle, EM_FORMATRANGE, 0, IntPtr.Zero);
        }
    }
}
