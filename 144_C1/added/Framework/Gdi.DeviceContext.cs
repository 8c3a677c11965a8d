// The device context the GDI wrappers draw on (in no part), written from its callers (Graphics,
// Brush, Pen, HatchBrush, Font): each member is the GDI call its name says, on the context handle.
// A dummy context is a memory context compatible with the screen; a GDI+ context is the handle
// a System.Drawing.Graphics lends until it is disposed.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi.DeviceContexts
{
    /// <summary>A GDI device context.</summary>
    public abstract class DeviceContext : IDisposable
    {
        private bool _disposed;

        /// <summary>Gets the handle of the device context.</summary>
        public abstract IntPtr Handle { get; }

        ~DeviceContext()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            if (!_disposed)
            {
                _disposed = true;
                Dispose(true);
            }
        }

        /// <summary>Releases the handle.</summary>
        protected abstract void Dispose(bool disposing);

        #region Objects and state

        /// <summary>Selects a GDI object into the context and returns the one it replaces.</summary>
        public IntPtr SelectObject(IntPtr handle)
        {
            return UnsafeNativeMethods.SelectObject(Handle, handle);
        }

        /// <summary>Saves the state of the context (objects, modes, clip, transform).</summary>
        public DeviceContextState Save()
        {
            int state = UnsafeNativeMethods.SaveDC(Handle);
            if (state == 0)
                throw new SystemErrorException();
            return new DeviceContextState(state);
        }

        /// <summary>Returns the context to a state <see cref="Save"/> took.</summary>
        public void Restore(DeviceContextState state)
        {
            UnsafeNativeMethods.RestoreDC(Handle, state.State);
        }

        public float PixelsPerInchX => UnsafeNativeMethods.GetDeviceCaps(Handle, (int)DeviceCaps.LOGPIXELSX);

        public float PixelsPerInchY => UnsafeNativeMethods.GetDeviceCaps(Handle, (int)DeviceCaps.LOGPIXELSY);

        #endregion

        #region Modes and colours

        public BackgroundMode BackgroundMode
        {
            get { return (BackgroundMode)UnsafeNativeMethods.GetBkMode(Handle); }
            set { UnsafeNativeMethods.SetBkMode(Handle, (int)value); }
        }

        /// <summary>Sets the background mode and returns the previous one.</summary>
        public BackgroundMode SetBackgroundMode(BackgroundMode mode)
        {
            return (BackgroundMode)UnsafeNativeMethods.SetBkMode(Handle, (int)mode);
        }

        public Color BackgroundColor
        {
            get { return ColorTranslator.FromWin32(UnsafeNativeMethods.GetBkColor(Handle)); }
            set { UnsafeNativeMethods.SetBkColor(Handle, ColorTranslator.ToWin32(value)); }
        }

        /// <summary>Sets the background colour and returns the previous one.</summary>
        public Color SetBackgroundColor(Color color)
        {
            return ColorTranslator.FromWin32(UnsafeNativeMethods.SetBkColor(Handle, ColorTranslator.ToWin32(color)));
        }

        /// <summary>The text colour.</summary>
        public Color ForegroundColor
        {
            get { return ColorTranslator.FromWin32(UnsafeNativeMethods.GetTextColor(Handle)); }
            set { UnsafeNativeMethods.SetTextColor(Handle, ColorTranslator.ToWin32(value)); }
        }

        /// <summary>Sets the text colour and returns the previous one.</summary>
        public Color SetForegroundColor(Color color)
        {
            return ColorTranslator.FromWin32(UnsafeNativeMethods.SetTextColor(Handle, ColorTranslator.ToWin32(color)));
        }

        /// <summary>Sets the arc direction and returns the previous one.</summary>
        public CircumDirection SetCircumDirection(CircumDirection direction)
        {
            return (CircumDirection)UnsafeNativeMethods.SetArcDirection(Handle, (int)direction);
        }

        #endregion

        #region Coordinates

        public MappingMode MappingMode
        {
            get { return (MappingMode)UnsafeNativeMethods.GetMapMode(Handle); }
            set { UnsafeNativeMethods.SetMapMode(Handle, (int)value); }
        }

        public GraphicsMode GraphicsMode
        {
            get { return (GraphicsMode)UnsafeNativeMethods.GetGraphicsMode(Handle); }
            set { UnsafeNativeMethods.SetGraphicsMode(Handle, (int)value); }
        }

        public Point WindowOrigin
        {
            get
            {
                UnsafeNativeMethods.GetWindowOrgEx(Handle, out NativeMethods.POINT p);
                return new Point(p.X, p.Y);
            }
            set { UnsafeNativeMethods.SetWindowOrgEx(Handle, value.X, value.Y, IntPtr.Zero); }
        }

        public Point ViewportOrigin
        {
            get
            {
                UnsafeNativeMethods.GetViewportOrgEx(Handle, out NativeMethods.POINT p);
                return new Point(p.X, p.Y);
            }
            set { UnsafeNativeMethods.SetViewportOrgEx(Handle, value.X, value.Y, IntPtr.Zero); }
        }

        public Size WindowExtent
        {
            get
            {
                UnsafeNativeMethods.GetWindowExtEx(Handle, out NativeMethods.SIZE s);
                return new Size(s.cx, s.cy);
            }
            set { UnsafeNativeMethods.SetWindowExtEx(Handle, value.Width, value.Height, IntPtr.Zero); }
        }

        public Size ViewportExtent
        {
            get
            {
                UnsafeNativeMethods.GetViewportExtEx(Handle, out NativeMethods.SIZE s);
                return new Size(s.cx, s.cy);
            }
            set { UnsafeNativeMethods.SetViewportExtEx(Handle, value.Width, value.Height, IntPtr.Zero); }
        }

        /// <summary>The world transform as m11, m12, m21, m22, dx, dy (advanced graphics mode).</summary>
        public float[] WorldTransform
        {
            get
            {
                var x = new NativeMethods.XFORM();
                UnsafeNativeMethods.GetWorldTransform(Handle, ref x);
                return new[] { x.eM11, x.eM12, x.eM21, x.eM22, x.eDx, x.eDy };
            }
            set
            {
                var x = new NativeMethods.XFORM { eM11 = value[0], eM12 = value[1], eM21 = value[2], eM22 = value[3], eDx = value[4], eDy = value[5] };
                UnsafeNativeMethods.SetWorldTransform(Handle, ref x);
            }
        }

        #endregion

        #region Clipping

        /// <summary>A copy of the clip region; without one, a region over the whole device.</summary>
        public IntPtr ClippingRegion
        {
            get
            {
                IntPtr region = UnsafeNativeMethods.CreateRectRgn(0, 0, 0, 0);
                if (UnsafeNativeMethods.GetClipRgn(Handle, region) != 1)
                {
                    UnsafeNativeMethods.DeleteObject(region);
                    region = UnsafeNativeMethods.CreateRectRgn(-0x4000000, -0x4000000, 0x4000000, 0x4000000);
                }
                return region;
            }
        }

        public Rectangle GetClippingBox()
        {
            var r = new NativeMethods.RECT();
            UnsafeNativeMethods.GetClipBox(Handle, ref r);
            return Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom);
        }

        /// <summary>Combines the clip region with a region handle (the handle stays the caller's).</summary>
        public void SetClippingRegion(IntPtr region, CombineMode mode)
        {
            if (mode == CombineMode.Complement)
            {
                // The part of the given region outside the current clip becomes the clip.
                IntPtr current = ClippingRegion;
                try
                {
                    UnsafeNativeMethods.CombineRgn(current, region, current, 4);
                    UnsafeNativeMethods.ExtSelectClipRgn(Handle, current, 5);
                }
                finally
                {
                    UnsafeNativeMethods.DeleteObject(current);
                }
                return;
            }
            UnsafeNativeMethods.ExtSelectClipRgn(Handle, region, ToRegionMode(mode));
        }

        /// <summary>Combines the clip region with a rectangle.</summary>
        public void Clip(Rectangle rectangle, CombineMode mode)
        {
            IntPtr region = UnsafeNativeMethods.CreateRectRgn(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            try
            {
                SetClippingRegion(region, mode);
            }
            finally
            {
                UnsafeNativeMethods.DeleteObject(region);
            }
        }

        public void TranslateClippingRegion(int dx, int dy)
        {
            UnsafeNativeMethods.OffsetClipRgn(Handle, dx, dy);
        }

        private static int ToRegionMode(CombineMode mode)
        {
            switch (mode)
            {
                case CombineMode.Intersect: return 1;
                case CombineMode.Union: return 2;
                case CombineMode.Xor: return 3;
                case CombineMode.Exclude: return 4;
                default: return 5;
            }
        }

        #endregion

        #region Drawing

        public void DrawLine(Point start, Point end)
        {
            UnsafeNativeMethods.MoveToEx(Handle, start.X, start.Y, IntPtr.Zero);
            UnsafeNativeMethods.LineTo(Handle, end.X, end.Y);
        }

        public void DrawPolyLine(Point[] points)
        {
            var p = ToNative(points);
            UnsafeNativeMethods.Polyline(Handle, p, p.Length);
        }

        public void DrawPolyBezier(Point[] points)
        {
            var p = ToNative(points);
            UnsafeNativeMethods.PolyBezier(Handle, p, p.Length);
        }

        /// <summary>Draws an arc of a circle; angles are in degrees, counter-clockwise from the x axis.</summary>
        public void DrawArc(Point center, uint radius, float startAngle, float sweepAngle)
        {
            // AngleArc draws a line from the current position to the arc's start, so the position
            // is moved there first.
            double a = startAngle * Math.PI / 180;
            UnsafeNativeMethods.MoveToEx(Handle, center.X + (int)(radius * Math.Cos(a)), center.Y - (int)(radius * Math.Sin(a)), IntPtr.Zero);
            UnsafeNativeMethods.AngleArc(Handle, center.X, center.Y, radius, startAngle, sweepAngle);
        }

        /// <summary>Draws a rectangle with the selected pen and fills it with the selected brush.</summary>
        public void PaintRectangle(Rectangle r)
        {
            UnsafeNativeMethods.Rectangle(Handle, r.Left, r.Top, r.Right, r.Bottom);
        }

        public void PaintEllipse(Rectangle r)
        {
            UnsafeNativeMethods.Ellipse(Handle, r.Left, r.Top, r.Right, r.Bottom);
        }

        public void PaintPolygon(Point[] points)
        {
            var p = ToNative(points);
            UnsafeNativeMethods.Polygon(Handle, p, p.Length);
        }

        /// <summary>Draws a pie of the ellipse in r between the radials through start and end.</summary>
        public void PaintPie(Rectangle r, Point start, Point end)
        {
            UnsafeNativeMethods.Pie(Handle, r.Left, r.Top, r.Right, r.Bottom, start.X, start.Y, end.X, end.Y);
        }

        public void FillRectangle(IntPtr brush, Rectangle rectangle)
        {
            var r = new NativeMethods.RECT(rectangle);
            UnsafeNativeMethods.FillRect(Handle, ref r, brush);
        }

        public void FillRegion(IntPtr brush, IntPtr region)
        {
            UnsafeNativeMethods.FillRgn(Handle, region, brush);
        }

        /// <summary>Draws text in the selected font and the text colour.</summary>
        public void DrawText(string text, Rectangle bounds, TextFormat format)
        {
            var r = new NativeMethods.RECT(bounds);
            UnsafeNativeMethods.DrawText(Handle, text, -1, ref r, (int)format);
        }

        /// <summary>Measures text in the selected font within the layout size.</summary>
        public Size MeasureText(string text, Size layoutArea, TextFormat format)
        {
            var r = new NativeMethods.RECT(new Rectangle(Point.Empty, layoutArea));
            UnsafeNativeMethods.DrawText(Handle, text, -1, ref r, (int)(format | TextFormat.CalculateRectangle));
            return new Size(r.Width, r.Height);
        }

        /// <summary>Copies the pixels at a source point to a destination rectangle of the same size.</summary>
        public void Copy(DeviceContext source, Rectangle destination, Point sourcePoint, RasterOperationCode code)
        {
            UnsafeNativeMethods.BitBlt(Handle, destination.X, destination.Y, destination.Width, destination.Height, source.Handle, sourcePoint.X, sourcePoint.Y, (int)code);
        }

        /// <summary>Copies the pixels of a source rectangle to a destination rectangle, stretched to fit.</summary>
        public void Copy(DeviceContext source, Rectangle destination, Rectangle sourceRectangle, RasterOperationCode code)
        {
            UnsafeNativeMethods.StretchBlt(Handle, destination.X, destination.Y, destination.Width, destination.Height, source.Handle, sourceRectangle.X, sourceRectangle.Y, sourceRectangle.Width, sourceRectangle.Height, (int)code);
        }

        private static NativeMethods.POINT[] ToNative(Point[] points)
        {
            var result = new NativeMethods.POINT[points.Length];
            for (int i = 0; i < points.Length; i++)
                result[i] = new NativeMethods.POINT(points[i].X, points[i].Y);
            return result;
        }

        #endregion
    }

    /// <summary>A memory device context compatible with the screen, made on first use.</summary>
    public sealed class DummyDeviceContext : DeviceContext
    {
        private IntPtr _handle;

        public override IntPtr Handle
        {
            get
            {
                if (_handle == IntPtr.Zero)
                {
                    _handle = UnsafeNativeMethods.CreateCompatibleDC(IntPtr.Zero);
                    if (_handle == IntPtr.Zero)
                        throw new SystemErrorException();
                }
                return _handle;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_handle != IntPtr.Zero)
            {
                UnsafeNativeMethods.DeleteDC(_handle);
                _handle = IntPtr.Zero;
            }
        }
    }

    /// <summary>The device context of a <see cref="System.Drawing.Graphics"/>, held until disposed.</summary>
    public sealed class GdiplusGraphicDeviceContext : DeviceContext
    {
        private readonly System.Drawing.Graphics _graphics;
        private IntPtr _handle;

        public GdiplusGraphicDeviceContext(System.Drawing.Graphics graphics)
        {
            _graphics = graphics;
            _handle = graphics.GetHdc();
        }

        public override IntPtr Handle => _handle;

        protected override void Dispose(bool disposing)
        {
            // The graphics object is managed: it is only told back its handle when disposing.
            if (disposing && _handle != IntPtr.Zero)
            {
                _graphics.ReleaseHdc(_handle);
                _handle = IntPtr.Zero;
            }
        }
    }
}
