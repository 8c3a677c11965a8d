/*
 * Subclasses a target control's window so that WM_PRINT requests are drawn by a derived renderer.
 * Setting TargetControl attaches to the control's handle. WndProc then wraps the message's device
 * context in a Graphics and asks the abstract Paint to draw the client area. Default printing
 * continues only if Paint returns true. Dispose detaches from the handle, and static helpers
 * capture a control into a bitmap and read or replace a device context's clip region.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal abstract partial class ControlRenderer : NativeWindow, IDisposable
    {
        private const int WM_PRINT = 0x0317;

        /// <summary>
        /// The target control.
        /// </summary>
        protected Control control;

        /// <summary>
        /// Do paint.
        /// </summary>
        /// <param name="g">The Graphics.</param>
        /// <param name="bounds">Bounds to paint.</param>
        /// <returns>True if need default paint; otherwise false.</returns>
        internal abstract bool Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds);

        #region initialization

        /// <summary>
        /// Initializes a new instance of the ControlRenderer.
        /// </summary>
        public ControlRenderer()
        {
        }
        #region properties

        /// <summary>
        /// Gets or sets the target control.
        /// </summary>
        public virtual Control TargetControl
        {
            get
            {
                return control;
            }
            set
            {
                control = value;
                // Reading Handle creates the control's window if it has none, so attaching happens
                // at once. A null value throws here.
                this.AssignHandle(control.Handle);
            }
        }
        #endregion

        #endregion

        #region bitmap

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_PRINT:
                    // WParam carries the device context to print into. The Graphics is disposed
                    // right after Paint so it is not held past this message.
                    Graphics g = Graphics.FromHdc(m.WParam);
                    bool bDefaultPaint = Paint(g, control.ClientRectangle);
                    g.Dispose();
                    // A false result swallows the message, so the control's own printing never
                    // draws over the renderer's output.
                    if (!bDefaultPaint)
                    {
                        return;
                    }
                    break;
                default:
                    break;
            }

            base.WndProc(ref m);
        }

        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
            this.ReleaseHandle();
        }

        #endregion

        #region DoPaint Helper

        internal static void CaptureControlToBitmap(Control c, Bitmap bitmap, Rectangle targetBounds)
        {
            #region argument check

            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }
            if (targetBounds.Width <= 0 || targetBounds.Height <= 0 || targetBounds.X < 0 || targetBounds.Y < 0)
            {
                throw new ArgumentException("targetBounds");
            }

            #endregion

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The bitmap's device context is held only while PaintControlToHDC draws into it,
                // and it is released before the Graphics is disposed.
                IntPtr hDC = (IntPtr)g.GetHdc();
                PaintControlToHDC(c, hDC);
                g.ReleaseHdcInternal(hDC);
            }
        }

#region DoPaint

        private static IntPtr GetClipRegion(IntPtr hdc, out int nRet)
        {
            IntPtr clipRegion = NativeGdi.CreateRectRgn(0, 0, 0, 0);
            // GetClipRgn copies the current clip into this empty region and returns -1 on failure,
            // which throws. On success the caller owns the region, and nRet is 0 when the context
            // has no clip and 1 when it has one.
            nRet = NativeGdi.GetClipRgn(hdc, clipRegion);
            if (nRet == -1)
                throw new Exception();
            return clipRegion;
        }

        private static void SetClipRegion(IntPtr hdc, IntPtr region)
        {
            NativeGdi.ExtSelectClipRgn(hdc, region, 5/*RGN_COPY*/);
        }

        #endregion


        #endregion
    }
}
