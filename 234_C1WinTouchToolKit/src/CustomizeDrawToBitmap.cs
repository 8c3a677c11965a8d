/*
 * Changes how certain controls answer WM_PRINT, so they render when a parent is drawn into a
 * bitmap. CustomizeDrawToBitmap walks a control tree and attaches a helper to each RichTextBox,
 * each WebBrowser and each control derived from a named spreadsheet type; disposing it releases
 * every helper. Each helper subclasses its control's window as a NativeWindow, intercepts
 * WM_PRINT, and calls RenderTo with a Graphics on the supplied device context. The message then
 * reaches the control only when RenderTo returns true. The static DrawToBitmap sends WM_PRINT
 * itself, recursing into children with shifted window origins and restoring the clip region
 * afterward.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace C1.Win.TouchToolKit
{
    //The helpers replace the regular way to draw. 
    //   The helpers intercept and process the WM_PRINT message to make the control render itself 
    // by calling our own version of Control.DrawToBitmap instead of calling the DefWndProc. 
    class CustomizeDrawToBitmap : IDisposable
    {
        /// <summary>
        /// Holds one helper for each matching control in the tree; each helper keeps its control's
        /// window subclassed until Dispose.
        /// </summary>
        private List<DrawToBitmapHelper> _helperList = new List<DrawToBitmapHelper>();
        public CustomizeDrawToBitmap(Control control)
        {
            CreateHelper(control);
        }

        void CreateHelper(Control control)
        {
            // The first matching type decides the helper, and the recursion below still visits the
            // children of a matched control.
            if (control is RichTextBox)
            {
                _helperList.Add(new RichTextBoxDrawToBitmapHelper() { Owner = control });
            }
            else if (control is WebBrowser)
            {
                _helperList.Add(new WebBrowserDrawToBitmapHelper() { Owner = control });
            }
            else if (control != null && IsControl(control.GetType(), "FarPoint.Win.Spread.FpSpread"))
            {
                // The match is made by full type name along the base-type chain, so the code needs
                // no compile-time reference to that type.
                _helperList.Add(new SpreadDrawToBitmapHelper { Owner = control });
            }

            // Every child is visited, at any depth.
            for (int i = 0; i < control.Controls.Count; i++)
            {
                CreateHelper(control.Controls[i]);
            }
        }

        public bool IsControl(Type type, string fullName)
        {
            if (type.FullName == fullName)
            {
                return true;
            }
            else
            {
                // The search walks up base types until it finds the name or runs out of types. For
                // example, a class two levels below the named type matches on the third
                // comparison.
                return type.BaseType != null && IsControl(type.BaseType, fullName);
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < _helperList.Count; i++)
            {
                _helperList[i].Dispose();
            }
        }
    }

    /// <summary>
    /// 自定义WM_PRINT绘制
    /// </summary>
    internal abstract class DrawToBitmapHelper : NativeWindow, IDisposable
    {
        protected Control _owner;

        /// <summary>
        /// 被处理的控件
        /// </summary>
        virtual public Control Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
                // Reading Handle creates the window if needed, and AssignHandle then routes its
                // messages through the WndProc below.
                this.AssignHandle(_owner.Handle);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)Msgs.WM_PRINT)
            {
                // WParam of WM_PRINT carries the target device context, and RenderTo draws the
                // client rectangle into it.
                Graphics g = Graphics.FromHdc(m.WParam);
                bool render = RenderTo(g, _owner.ClientRectangle);
                g.Dispose();
                // A false result ends handling here, so only the helper's drawing is kept. A true
                // result also passes the message to the control's own handler.
                if (!render) return;
            }
            base.WndProc(ref m);
        }

        public virtual void Dispose()
        {
            // Releasing the handle stops the subclassing and returns the window to its normal
            // message flow.
            this.ReleaseHandle();
        }

        internal abstract bool RenderTo(Graphics g, Rectangle bounds);

        #region DrawToBitmap
        internal static void DrawToBitmap(Control control, Bitmap image, Rectangle targetBounds)
        {
            if (image == null)
            {
                throw new System.ArgumentNullException("bitmap");
            }

            // Bounds with a zero or negative size, or a negative origin, are rejected.
            if (targetBounds.Width <= 0 || targetBounds.Height <= 0 || targetBounds.X < 0 || targetBounds.Y < 0)
            {
                throw new System.ArgumentException("targetBounds");
            }

            using (Graphics g = Graphics.FromImage(image))
            {
                // The bitmap's HDC is held only while WM_PRINT is processed and is released before
                // the Graphics is disposed.
                IntPtr dc = g.GetHdc();
                WMPrint(control, dc);
                g.ReleaseHdcInternal(dc);
            }
        }

        // The WMPrint method handles the preparation, communication, and cleanup required to draw the client area and non-client area of a Control and the client area of its child controls.
        private static void WMPrint(Control control, IntPtr hdc)
        {
            int retValue;
            // The DC's current clip region is saved so it can be restored after the children
            // narrow the clip.
            IntPtr saveRegion = GetClippingRegion(hdc, out retValue);
            // The flags request the non-client area, the client area, background erase and owned
            // windows. PRF_CHILDREN is added only when the control has no child controls, so
            // existing children are printed by the loop below instead.
            long flags = (long)(PrintFlags.PRF_NONCLIENT | PrintFlags.PRF_CLIENT | PrintFlags.PRF_ERASEBKGND | PrintFlags.PRF_OWNED);
            if (control.Controls.Count < 1)
            {
                flags = flags | (long)PrintFlags.PRF_CHILDREN;
            }

            User32.SendMessage(control.Handle, (int)Msgs.WM_PRINT, hdc, (IntPtr)flags);

            // This branch runs when the control has children. The clip is first narrowed to the
            // control's client size.
            if ((flags & (long)PrintFlags.PRF_CHILDREN) == 0x00000000)
            {
                Gdi32.IntersectClipRect(hdc, 0, 0, control.ClientSize.Width, control.ClientSize.Height);
                // Controls index 0 is the frontmost child, so walking backward paints from back to
                // front and leaves the frontmost child on top.
                for (int i = control.Controls.Count - 1; i >= 0; i--)
                {
                    Control child = control.Controls[i];
                    if (child.Visible)
                    {
                        User32.POINT childPt = new User32.POINT();
                        Point controlParent = new Point();
                        // controlParent is the offset between the control's client origin and its
                        // outer location, which is its non-client thickness. For example, a
                        // 2-pixel border gives (2, 2).
                        if (control.Parent != null)
                        {
                            Point local = control.PointToScreen(new Point());
                            Point parent = control.Parent.PointToScreen(control.Location);
                            controlParent = new Point(local.X - parent.X, local.Y - parent.Y);
                        }
                        Gdi32.GetWindowOrgEx(hdc, ref childPt);
                        // The origin moves so the child's (0, 0) lands at its place inside this
                        // control. For example, an origin of (0, 0), a child at (10, 20) and a
                        // 2-pixel border give an origin of (-12, -22).
                        Gdi32.SetWindowOrgEx(hdc, childPt.x - child.Location.X - controlParent.X, childPt.y - child.Location.Y - controlParent.Y, IntPtr.Zero);
                        WMPrint(child, hdc);
                        // The saved origin is restored after each child, so the offsets never
                        // accumulate across siblings.
                        Gdi32.SetWindowOrgEx(hdc, childPt.x, childPt.y, IntPtr.Zero);
                    }
                }
            }
            // GetClipRgn returns 1 when the DC had a clip region, which is restored here, and 0
            // when it had none.
            if (retValue != 0)
            {
                SetClipingRegion(hdc, saveRegion);
            }
            else
            {
                IntPtr Rgn = IntPtr.Zero;
                if (control.Parent != null)
                {
                    // With no saved region, the clip becomes a rectangle from the control's
                    // location to the parent's client extent. Without a parent, a null region is
                    // selected, which removes clipping.
                    Rgn = Gdi32.CreateRectRgn(control.Location.X, control.Location.Y, control.Parent.ClientSize.Width, control.Parent.ClientSize.Height);
                }
                SetClipingRegion(hdc, Rgn);
                if (Rgn != IntPtr.Zero)
                {
                    // ExtSelectClipRgn copies the region into the DC, so the handle can be deleted
                    // right away.
                    Gdi32.DeleteObject(Rgn);
                }
            }
            // The region created for saving is freed in both branches.
            Gdi32.DeleteObject(saveRegion);
        }

        private static IntPtr GetClippingRegion(IntPtr hdc, out int retValue)
        {
            // We need to preserve the existing clip region so that we can restore it later. 
            IntPtr region = Gdi32.CreateRectRgn(0, 0, 0, 0);
            // A result of -1 signals an error and aborts with a generic exception.
            retValue = Gdi32.GetClipRgn(hdc, region);
            if (retValue == -1)
            {
                throw new Exception();
            }
            return region;
        }

        private static void SetClipingRegion(IntPtr hdc, IntPtr region)
        {
            // RGN_COPY replaces the DC's clip with the given region.
            Gdi32.ExtSelectClipRgn(hdc, region, (int)RegionMode.RGN_COPY);
        }
        #endregion //DrawToBitmap
    }

    /// <summary>
    /// RichTextBox失效解决方案
    /// </summary>
    internal class RichTextBoxDrawToBitmapHelper : DrawToBitmapHelper
    {
        #region Fields
        /// <summary>
        /// A Graphics on the control, used only as the reference DC when metafiles are created.
        /// </summary>
        private Graphics _graphicsHelperForMetafile;
        #endregion

        #region Properties
        /// <summary>
        /// Overrides to prepare for zooming.
        /// </summary>
        public override Control Owner
        {
            get
            {
                return base.Owner;
            }
            set
            {
                // Prepare a Graphics object for metafile. Don't ever try to use it for drawing.
                this._graphicsHelperForMetafile = value.CreateGraphics();
                base.Owner = value;
            }
        }

        /// <summary>
        /// Gets the rich text box.
        /// </summary>
        public RichTextBox RichTextBox
        {
            get
            {
                return _owner as RichTextBox;
            }
        }
        #endregion

        #region Custom RenderTo
        internal override bool RenderTo(Graphics graphics, Rectangle bounds)
        {
            float realZoomFactor = RichTextBox.ZoomFactor;

            // The whole client rectangle is filled with the control's background before any text
            // is drawn.
            graphics.FillRectangle(new SolidBrush(this._owner.BackColor), bounds);

            // If emf image is smaller-than 1-pixel size, nothing will be drawn.
            if (bounds.Width <= 0 && bounds.Height <= 0) return true;

            if (RichTextBox.Multiline)
            {
                // Multiline boxes get a 1-pixel left inset and lose 4 pixels of width. They lose 8
                // more pixels when a selection margin is shown. For example, a 200-wide box with a
                // margin renders from x = 9 with width 188.
                bounds.X += 1;
                bounds.Width -= 4;

                if (RichTextBox.ShowSelectionMargin)
                {
                    bounds.X += 8;
                    bounds.Width -= 8;
                }
            }
            // Text is laid out at 100% size and scaled when it is drawn. For example, width 188 at
            // ZoomFactor 2 gives a 94-pixel metafile.
            float cleanWidth = bounds.Width / realZoomFactor;
            float cleanHeight = bounds.Height / realZoomFactor;

            // If emf image is smaller-than 1-pixel size, nothing will be drawn.
            if (cleanWidth < 1 || cleanHeight < 1) return true;

            using (Metafile mf = new Metafile(_graphicsHelperForMetafile.GetHdc(),
                                          new RectangleF(0, 0, cleanWidth, cleanHeight),
                                          MetafileFrameUnit.Pixel, EmfType.EmfPlusDual))
            {
                // The reference HDC is needed only while the metafile is created, so it is
                // released immediately.
                this._graphicsHelperForMetafile.ReleaseHdc();

                //Don't use Metafile directly. Draw via a buffer which can filter pixels by ourself.
                RenderToImageBuffer(graphics, bounds, cleanWidth, cleanHeight, mf);
            }
            return true;
        }

        // Avoid artifacts by utilizing the buffer.            
        // Producing the metafile can be slow for long RTF contents, so the metafile is painted directly to the buffer instead of being stored. See http://support.microsoft.com/kb/916122/en-us
        private void RenderToImageBuffer(Graphics graphics, Rectangle zoomBounds, float unzoomWidth, float unzoomHeight, Image buffer)
        {
            // Draw zoom-factor-100% content to the buffer.
            using (Graphics g = Graphics.FromImage(buffer))
            {
                // The metafile is both the drawing target and the image drawn afterward. Recording
                // ends when this Graphics is disposed, before DrawImage scales the result to the
                // zoomed bounds.
                this.InternalRender(g, new RectangleF(0, 0, unzoomWidth, unzoomHeight));
            }
            // Draw the buffer onto the screen.
            graphics.DrawImage(buffer, zoomBounds, 0, 0, unzoomWidth, unzoomHeight, GraphicsUnit.Pixel);
        }

        void InternalRender(Graphics graphics, Rectangle bounds)
        {
            // This overload only converts to RectangleF for the twip conversion below.
            InternalRender(graphics, new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
        }

        void InternalRender(Graphics graphics, RectangleF bounds)
        {
            Rectangle renderRectangle = Rectangle.Empty;// The bounds rect to render onto
            // Pixels convert to twips at 1440 per inch over 96 pixels per inch, which is 15 twips
            // per pixel. For example, a 94-pixel width becomes 1410.
            renderRectangle.X = (int)(bounds.X * 1440 / 96);
            renderRectangle.Y = (int)(bounds.Y * 1440 / 96);
            renderRectangle.Width = (int)(bounds.Width * 1440 / 96);
            renderRectangle.Height = (int)(bounds.Height * 1440 / 96);

            // Text wraps at the render width by default. A nonzero RightMargin on a multiline box
            // wraps there instead, after subtracting 1 with a minimum of 7. For example,
            // RightMargin 100 gives 99 × 15 = 1485 twips.
            int rightMargin = renderRectangle.Width;
            if (RichTextBox.RightMargin != 0 && RichTextBox.Multiline)
            {
                rightMargin = Math.Max(RichTextBox.RightMargin - 1, 7) * 1440 / 96;
            }

            IntPtr hdc = graphics.GetHdc();
            try
            {
                TouchHelperRichedit32.FORMATRANGE formatRange = new TouchHelperRichedit32.FORMATRANGE();
                formatRange.hdc = hdc;
                formatRange.hdcTarget = hdc;

                Point scrollPosition = new Point();
                TouchHelperRichedit32.SendMessage(new HandleRef(_owner, _owner.Handle), TouchHelperRichedit32.EM_GETSCROLLPOS, IntPtr.Zero, ref scrollPosition);

                // Tell RichTextBox, @ zoom 100%, how much the control content is scrolled.
                // This has a double-factor. First we divide realZoomFactor to unzoom scroll value to 100% status.
                // then we transform to twips.
                scrollPosition = Point.Round(new PointF(scrollPosition.X / RichTextBox.ZoomFactor, scrollPosition.Y / RichTextBox.ZoomFactor));
                // The layout rectangle shifts up and left by the unzoomed scroll offset in twips,
                // so the visible part lands at the origin. For example, a vertical scroll of 40 at
                // zoom 2 becomes 20 pixels, which is 300 twips.
                formatRange.rc = new TouchHelperRichedit32.RECT(renderRectangle.X - scrollPosition.X * 1440 / 96, renderRectangle.Y - scrollPosition.Y * 1440 / 96, renderRectangle.X + rightMargin, 0x7fff);
                // The page rectangle is the full render area in twips.
                formatRange.rcPage = new TouchHelperRichedit32.RECT(renderRectangle);
                formatRange.chrg.cpMin = 0;
                // A range from 0 to -1 covers the whole text.
                formatRange.chrg.cpMax = -1;

                // wParam 1 makes the control render the range. The following call with a null
                // FORMATRANGE frees the control's cached formatting data.
                TouchHelperRichedit32.SendMessage(new HandleRef(_owner, _owner.Handle), TouchHelperRichedit32.EM_FORMATRANGE, new IntPtr(1), ref formatRange);
                TouchHelperRichedit32.SendMessage(new HandleRef(_owner, _owner.Handle), TouchHelperRichedit32.EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);
            }
            finally
            {
                // The HDC is released in finally, so the Graphics stays usable even if a message
                // call throws.
                graphics.ReleaseHdc(hdc);
            }
        }
        #endregion

        #region Dispose
        public override void Dispose()
        {
            // The reference Graphics is disposed before the base releases the window handle.
            if (this._graphicsHelperForMetafile != null)
            {
                _graphicsHelperForMetafile.Dispose();
            }
            base.Dispose();
        }
        #endregion
    }

    /// <summary>
    /// WebBrowser失效解决方案
    /// </summary>
    internal class WebBrowserDrawToBitmapHelper : DrawToBitmapHelper
    {
        /// <summary>
        /// Gets the web browser.
        /// </summary>
        public WebBrowser WebBrowser
        {
            get
            {
                return _owner as WebBrowser;
            }
        }

        /// <summary>
        /// A placeholder is drawn instead of the page content: a dark frame with both diagonals and
        /// the document title centered. The method returns false, so the browser's own WM_PRINT
        /// handling is skipped.
        /// </summary>
        internal override bool RenderTo(Graphics g, Rectangle bounds)
        {
            // Width and height shrink by one because DrawRectangle covers one pixel beyond its
            // size, so the frame's right and bottom edges stay inside the area.
            bounds.Width -= 1;
            bounds.Height -= 1;

            g.DrawRectangle(SystemPens.ControlDark, bounds);
            g.DrawLine(SystemPens.ControlDark, bounds.Location, new Point(bounds.Width, bounds.Height));
            g.DrawLine(SystemPens.ControlDark, new Point(bounds.Width, 0), new Point(0, bounds.Height));
            g.DrawString(WebBrowser.DocumentTitle, Owner.Font, SystemBrushes.ControlDark, bounds, new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            });

            return false;
        }
    }

    internal class SpreadDrawToBitmapHelper : DrawToBitmapHelper
    {
        public const int WM_PRINTCLIENT = 0x0318;
        protected override void WndProc(ref Message m)
        {
            // A WM_PRINTCLIENT with a real DC and a nonzero size is redirected. The control paints
            // into an offscreen bitmap of its full size, and the bitmap is then copied to the
            // caller's DC at (0, 0).
            if (m.Msg == WM_PRINTCLIENT && m.WParam != IntPtr.Zero
                && Owner.Width > 0 && Owner.Height > 0)
            {
                IntPtr parentDC = m.WParam;
                int width = Owner.Width;
                int height = Owner.Height;
                using (Bitmap bmp = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        IntPtr bmpDC = g.GetHdc();

                        m.WParam = bmpDC;
                        base.WndProc(ref m);
                        Gdi32.BitBlt(parentDC, 0, 0, width, height, bmpDC, 0, 0, 0xCC0020);//SRCCOPY
                        // WParam is put back so the message carries its original DC once this
                        // handler returns.
                        m.WParam = parentDC;

                        g.ReleaseHdcInternal(bmpDC);
                    }
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        internal override bool RenderTo(Graphics g, Rectangle bounds)
        {
            // Returning true without drawing leaves WM_PRINT entirely to the control.
            return true;
        }
    }
}
