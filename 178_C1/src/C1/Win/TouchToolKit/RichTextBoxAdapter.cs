/*
 * Prints a RichTextBox at its current zoom by having the control format its own text into a
 * metafile. Paint works out the unzoomed size of the client area and creates a metafile referenced
 * to the control's screen Graphics. It renders the visible text into it with EM_FORMATRANGE, then
 * draws it stretched back to the zoomed bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace C1.Win.TouchToolKit
{
    internal class RichTextBoxAdapter : ControlRenderer
    {
        /// <summary>
        /// One pixel is 1440 / 96 = 15 twips, the factor used in every conversion below.
        /// </summary>
        private const int TwipsPerInch = 1440;
        private const int PixelsPerInch = 96;
        private const int EM_GETSCROLLPOS = 0x04DD;
        private const int EM_FORMATRANGE = 0x0439;

        private Graphics mGraph;

        #region initializing

        /// <summary>
        /// Initializes a new instance of the RichTextBoxAdapter.
        /// </summary>
        public RichTextBoxAdapter()
        {
        }
        #region properties

        /// <summary>
        /// Gets or sets the target control.
        /// </summary>
        public override Control TargetControl
        {
            get
            {
                return base.TargetControl;
            }
            set
            {
                // This Graphics lives as long as the adapter and is the reference device for each
                // metafile; Dispose frees it.
                this.mGraph = value.CreateGraphics();
                base.TargetControl = value;
            }
        }

        /// <summary>
        /// Gets the rich text box.
        /// </summary>
        public RichTextBox RichTextBoxTarget
        {
            get
            {
                return control as RichTextBox;
            }
        }
        #endregion

        #endregion

        #region bitmap

        internal override bool Paint(Graphics g, Rectangle bounds)
        {
            float zoomFactor = RichTextBoxTarget.ZoomFactor;

            g.FillRectangle(new SolidBrush(control.BackColor), bounds);

            // Only a rectangle empty in both directions returns here. One empty in a single
            // direction is caught after the zoom division.
            if (bounds.Width <= 0 && bounds.Height <= 0)
            {
                return true;
            }

            // If using multiline, the default paint always draw two seperated lines
            // while in deed, it is not
            if (RichTextBoxTarget.Multiline)
            {
                // Multiline text is inset 1 pixel on the left and made 4 narrower, with 8 more of
                // each when the selection margin shows.
                bounds.X += 1;
                bounds.Width -= 4;
                if (RichTextBoxTarget.ShowSelectionMargin)
                {
                    bounds.X += 8;
                    bounds.Width -= 8;
                }
            }

            // Content is measured unzoomed; e.g. 300 × 150 at zoom 1.5 becomes 200 × 100, and
            // drawing it back into 300 × 150 applies the zoom.
            float width = bounds.Width / zoomFactor;
            float height = bounds.Height / zoomFactor;

            if (width < 1 || height < 1)
            {
                return true;
            }

            using (Metafile metafile = new Metafile(mGraph.GetHdc(), new RectangleF(0, 0, width, height), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual))
            {
                // The device context is released at once, since the Graphics cannot be used while
                // its context is out.
                mGraph.ReleaseHdc();

                DrawMetafile(g, bounds, width, height, metafile);
            }
            return true;
        }

        #region DoPaint

        private void DrawMetafile(Graphics g, Rectangle bounds, float width, float height, Image metafile)
        {
            using (Graphics gTemp = Graphics.FromImage(metafile))
            {
                RenderContent(gTemp, new RectangleF(0, 0, width, height));
            }

            g.DrawImage(metafile, bounds, 0, 0, width, height, GraphicsUnit.Pixel);
        }

        private void RenderContent(Graphics g, Rectangle bounds)
        {
            RenderContent(g, new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
        }

        private void RenderContent(Graphics g, RectangleF bounds)
        {
            Rectangle windowBounds = Rectangle.Empty;
            // Pixels become twips by multiplying by 15, e.g. 200 pixels give 3000 twips.
            windowBounds.X = (int)(bounds.X * TwipsPerInch / PixelsPerInch);
            windowBounds.Y = (int)(bounds.Y * TwipsPerInch / PixelsPerInch);
            windowBounds.Width = (int)(bounds.Width * TwipsPerInch / PixelsPerInch);
            windowBounds.Height = (int)(bounds.Height * TwipsPerInch / PixelsPerInch);

            int width = windowBounds.Width;
            if (RichTextBoxTarget.RightMargin != 0 && RichTextBoxTarget.Multiline)
            {
                // A set RightMargin on a multiline box fixes the wrap width instead, never below 7
                // pixels; e.g. 400 gives 399 × 15 = 5985 twips.
                width = Math.Max(RichTextBoxTarget.RightMargin - 1, 7) * TwipsPerInch / PixelsPerInch;
            }

            IntPtr hDC = g.GetHdc();

            try
            {
                User32Native.NativeWindowInfo ps = default(User32Native.NativeWindowInfo);
                ps.Handle = hDC;

                ps.ParentHandle = hDC;

                // Get the scroll pos since we cannot render a control that is scrolled
                Point scrollPoint = new Point();
                User32Native.SendMessage(new HandleRef(control, control.Handle), EM_GETSCROLLPOS, IntPtr.Zero, ref scrollPoint);
                float zoomFactor = RichTextBoxTarget.ZoomFactor;
                // The scroll offset is scaled to the same unzoomed pixels as the bounds. For
                // example, 90 at zoom 1.5 becomes 60, and 900 twips are then subtracted so the
                // visible part starts at the top.
                scrollPoint = Point.Round(new PointF(scrollPoint.X / zoomFactor, scrollPoint.Y / zoomFactor));

                // Twips/96 PIX/inch
                ps.ClientRect = new User32Native.NativeRect(windowBounds.X - scrollPoint.X * TwipsPerInch / PixelsPerInch, windowBounds.Y - scrollPoint.Y * TwipsPerInch / PixelsPerInch, windowBounds.X + width, short.MaxValue);

                ps.WindowRect = new User32Native.NativeRect(windowBounds);
                ps.Origin.X = 0;
                ps.Origin.Y = -1;

                // wParam 1 makes the control draw into the device context. The second call, with a
                // null structure, frees the formatting data the control cached.
                User32Native.SendMessage(new HandleRef(control, control.Handle), EM_FORMATRANGE, new IntPtr(1), ref ps);
                User32Native.SendMessage(new HandleRef(control, control.Handle), EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);
            }
            finally
            {
                // The device context is released even when a message throws.
                g.ReleaseHdc(hDC);
            }
        }

        #endregion


        #endregion

        #region IDisposable Members

        public override void Dispose()
        {
            if (mGraph != null)
                mGraph.Dispose();
            base.Dispose();
        }

        #endregion
    }
}
