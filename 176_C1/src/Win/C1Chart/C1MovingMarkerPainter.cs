/*
 * Draws temporary marker lines over a WinForms control and erases them again without repainting
 * the control. The constructor takes a snapshot of the control into a bitmap. Callers queue
 * polylines with AddMarkerLines, then call DrawMarkerLines once to show them and again to erase
 * them. The first DrawMarkerLines call copies the snapshot region under the lines' bounding box,
 * draws the lines into that copy with a GDI raster operation, and paints it to the screen. The
 * next call copies the same region of the untouched snapshot back.
 */
using System;
using System.Security;
using System.Drawing;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace C1.Win.C1Chart
{
    internal class C1MovingMarkerPainter : IDisposable
    {
        private Control _ctrl;
        private Graphics _graphics;
        /// <summary>
        /// Snapshot of the control as it looked at construction. It is never drawn on, so it can be
        /// used to restore the screen.
        /// </summary>
        private Bitmap _bitmap;
        /// <summary>
        /// Screen area currently covered by drawn lines. When it is empty, no lines are showing and
        /// new lines may be queued.
        /// </summary>
        private Rectangle _rect = Rectangle.Empty;
        /// <summary>
        /// Polylines waiting to be drawn, in control coordinates. Each array is one connected
        /// polyline.
        /// </summary>
        private List<Point[]> _lineCollections;

        /// <summary>
        /// Rounds each coordinate to the nearest integer, so (2.6, 3.4) becomes (3, 3).
        /// </summary>
        private static Point[] pointsFromPointFs(PointF[] fpnts)
        {
            Point[] points = new Point[fpnts.Length];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Point.Round(fpnts[i]);
            }
            return points;
        }

        public C1MovingMarkerPainter(Control ctrl)
        {
            _ctrl = ctrl;
            _graphics = _ctrl.CreateGraphics();
            _graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;            
            // The bitmap matches the control's size, so snapshot pixels line up with screen pixels
            // one to one.
            _bitmap = new Bitmap(ctrl.Width, ctrl.Height, _graphics);
            _ctrl.DrawToBitmap(_bitmap, ctrl.DisplayRectangle);
        }

        ~C1MovingMarkerPainter()
        {
            // Dispose nulls each field before releasing it, so calling it from here after an
            // explicit Dispose does nothing twice.
            Dispose();
        }

        public bool IsVisible
        {
            get
            {
                // True between a DrawMarkerLines call that showed lines and the following call
                // that erased them.
                return !_rect.IsEmpty;
            }
        }

        public void Dispose()
        {
            if (_graphics != null)
            {
                Graphics g = _graphics;
                _graphics = null;
                g.Dispose();
            }

            if (_bitmap != null)
            {
                Bitmap b = _bitmap;
                _bitmap = null;
                b.Dispose();
            }

            ClearMarkerLines();
        }

        public void ClearMarkerLines()
        {
            if (_lineCollections != null)
            {
                List<Point[]> l = _lineCollections;
                _lineCollections = null;
                l.Clear();
            }
        }

        public void AddMarkerLines(Point[] pnts)
        {
            // Lines added while others are showing are ignored, so the queue only holds lines not
            // yet drawn.
            if (_rect.IsEmpty)
            {
                if (_lineCollections == null)
                {
                    _lineCollections = new List<Point[]>();
                }
                _lineCollections.Add(pnts);
            }
        }

        public void AddMarkerLines(PointF[] fpnts)
        {
            if (_rect.IsEmpty)
            {
                AddMarkerLines(pointsFromPointFs(fpnts));
            }
        }

        public void DrawMarkerLines()
        {
            if (_rect.IsEmpty)
            {
                if (_lineCollections == null || _lineCollections.Count == 0)
                    return;

                int left, right, top, bottom;
                left = int.MaxValue;
                right = int.MinValue;
                top = int.MaxValue;
                bottom = int.MinValue;

                foreach (Point[] pnts in _lineCollections)
                {
                    for (int i = 0; i < pnts.Length; i++)
                    {
                        if (pnts[i].X < left)
                            left = pnts[i].X;
                        if (pnts[i].X > right)
                            right = pnts[i].X;
                        if (pnts[i].Y < top)
                            top = pnts[i].Y;
                        if (pnts[i].Y > bottom)
                            bottom = pnts[i].Y;
                    }
                }

                // All extremes are still at their start values only when every queued array was
                // empty.
                if (left == int.MaxValue && right == int.MinValue &&
                    top == int.MaxValue && bottom == int.MinValue)
                {
                    return;
                }

                // If every point is the same pixel there is nothing to draw, and the queue and
                // _rect stay unchanged.
                if (left == right && top == bottom)
                {
                    // nothing to draw;
                    return;
                }

                // Pads the bounding box by one pixel on each side. For example, points (10,20) and
                // (30,25) give the rectangle (9,19) with size 22x7.
                _rect = new Rectangle(left - 1, top - 1, right - left + 2, bottom - top + 2);
                using (Bitmap LineBitmap = new Bitmap(_rect.Width, _rect.Height, _graphics))
                {
                    using (Graphics g = Graphics.FromImage(LineBitmap))
                    {
                        // Fills the line bitmap with the clean snapshot pixels under _rect, so the
                        // raster operation combines the lines with the real background.
                        g.DrawImage(_bitmap,
                            new Rectangle(Point.Empty, _rect.Size),
                            _rect,
                            GraphicsUnit.Pixel);

                        // Shifts points by -_rect's corner so they land in the line bitmap's
                        // coordinates. In the example above, (10,20) maps to (1,1).
                        DrawXorLineCollection(g, LineBitmap, _lineCollections, new Point(-_rect.X, -_rect.Y));
                    }

                    _graphics.DrawImage(LineBitmap,
                        _rect,
                        new Rectangle(Point.Empty, _rect.Size),
                        GraphicsUnit.Pixel);
                }

                // The queue is emptied once the lines are on screen. _rect now marks them as
                // visible until the next call erases them.
                ClearMarkerLines();
            }
            else
            {
                // draw back to windows                
                _graphics.DrawImage(_bitmap, _rect, _rect, GraphicsUnit.Pixel);
                _rect = Rectangle.Empty;
            }
        }

        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int SetROP2(IntPtr hdc, int fnDrawMode);

        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr lpPoint);

        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool LineTo(IntPtr hdc, int x, int y);

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(
            [In] IntPtr hdc,
            [In] IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr target);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int SetGraphicsMode(IntPtr hdc, int iMode);

        /// <summary>
        /// Draw lines with XOR method.
        /// </summary>
        public static void DrawXorLineCollection(Graphics graphics, Bitmap bmp, List<Point[]> lineCollections, Point offset)
        {
            // The screen DC is used only to create a compatible memory DC, so it is released right
            // away.
            IntPtr hdc = graphics.GetHdc();
            IntPtr c_hdc = CreateCompatibleDC(hdc);
            graphics.ReleaseHdc(hdc);

            // Lines are drawn on a GDI copy of the bitmap that is selected into the memory DC.
            IntPtr hBitmap = bmp.GetHbitmap();
            IntPtr hOldBitmap = SelectObject(c_hdc, hBitmap);

            int savedMode = SetROP2(c_hdc, 10); // not XOR

            // Mode 2 is the advanced graphics mode. The previous ROP2 mode is kept so it can be
            // restored after drawing.
            SetGraphicsMode(c_hdc, 2); // enable world transform, i.e. angle, shear

            // the drawing starts here            
            foreach (Point[] pnts in lineCollections)
            {
                Point p = pnts[0];
                p.Offset(offset);
                MoveToEx(c_hdc, p.X, p.Y, IntPtr.Zero);

                for (int i = 1; i < pnts.Length; i++)
                {
                    p = pnts[i];
                    p.Offset(offset);
                    LineTo(c_hdc, p.X, p.Y);
                }
            }
            
            // end of drawing

            SetROP2(c_hdc, savedMode);

            // Builds a managed bitmap from the GDI bitmap after drawing. Clearing to transparent
            // first makes the result replace the target bitmap's contents instead of blending over
            // them.
            Bitmap bmpResult = Image.FromHbitmap(hBitmap);

            graphics.Clear(Color.Transparent);
            graphics.DrawImage(bmpResult, 0, 0);

            // Deselects the GDI bitmap before deleting it and the memory DC.
            SelectObject(c_hdc, hOldBitmap);
            DeleteObject(hBitmap);
            DeleteDC(c_hdc);
        }

    }
}
