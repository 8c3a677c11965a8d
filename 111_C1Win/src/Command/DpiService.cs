/*
 * Converts pixel values between the 96-DPI layout baseline and a control's actual scale, for int,
 * Point, Size, Rectangle and Padding. Each public ScaleTo method first leaves zero or empty values
 * and null controls unchanged, then prefers the ScaleFactor of an IScalableControl when it is
 * positive, and otherwise falls back to the control's device DPI. UpdateDeviceDpi fills a single
 * static DPI cache shared by every caller, which GetDeviceDPI reads only for a null control or
 * under Mono. SetScaleFactor accumulates scaling steps into an IScalableControl's ScaleFactor,
 * which the ScaleTo methods then consume.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
namespace C1.Win.Command
{
    internal static class DpiService
    {
        /// <summary>
        /// Baseline DPI that "default" sizes are expressed in; a device at this DPI needs no
        /// conversion.
        /// </summary>
        private static readonly int c_defaultDpi = 96;

        /// <summary>
        /// Serializes refreshes of the shared cached DPI.
        /// </summary>
        internal static readonly object DpiLock = new object();

        /// <summary>
        /// Shared cached DPI for all controls; zero until the first successful UpdateDeviceDpi.
        /// </summary>
        private static int s_currentDpi;
        internal static void UpdateDeviceDpi(Control control)
        {
            if (control == null)
                return;

            lock (DpiLock)
            {
                int dpiX = 0, dpiY = 0; 

                try
                {
                    // Reading Handle creates the window handle if needed; the nearest-monitor flag
                    // still yields a monitor when the window is off-screen.
                    IntPtr hmon = Win32.MonitorFromWindow(control.Handle, Win32.MONITOR_DEFAULTTONEAREST);
                    Win32.GetDpiForMonitor(hmon, Win32.MONITOR_DPI_TYPE.MDT_EFFECTIVE_DPI, out dpiX, out dpiY);
                }
                catch (Exception ex)
                {
                    // If the per-monitor calls throw, the DPI is read from a display information
                    // context for the screen holding the control.
                    Screen screen = Screen.FromControl(control);
                    IntPtr hDC = Win32.CreateIC("DISPLAY", screen.DeviceName, IntPtr.Zero, IntPtr.Zero);
                    dpiX = Win32.GetDeviceCaps(hDC, Win32.LOGPIXELSX);
                    dpiY = Win32.GetDeviceCaps(hDC, Win32.LOGPIXELSY);
                    // Releases the information context created above, after both axes have been
                    // read.
                    Win32.DeleteDC(hDC);
                }
                finally
                {
                    // Runs even after a failure, caching the mean of both axes; for example 144
                    // and 144 give 144.
                    s_currentDpi = (dpiX + dpiY) / 2;
                }
            }
        }

        internal static int GetDeviceDPI(this Control control)
        {
            // A non-null control always returns its own DeviceDpi; the cached value is used only
            // for a null control.
            // Mono's Windows Forms has no Control.DeviceDpi: there the screen DPI is used.
            if(control!=null && !Win32.IsMono)
                return ControlDeviceDpi(control);
            // Refreshes the cache lazily, so it is filled on first use rather than at startup.
            if (s_currentDpi == 0)
                UpdateDeviceDpi(control);
            return s_currentDpi;
        }

        // Kept apart so that Mono never compiles the call to the member it lacks.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static int ControlDeviceDpi(Control control)
        {
            return control.DeviceDpi;
        }

        internal static void SetScaleFactor(this IScalableControl control, SizeF factor)
        {
            if (control == null)
                return;
            // A factor of exactly 1 on both axes is no change, so the stored factor is left alone.
            if (factor.Width == 1 && factor.Height == 1) 
                return;

            // A negative stored factor is treated as unscaled before multiplying, so the product
            // does not flip sign.
            if (control.ScaleFactor < 0)
                control.ScaleFactor = 1;

            // The compound assignment stores the product in the control and also in val; the lines
            // below then clamp and snap it before storing it again.
            float val = control.ScaleFactor *= (factor.Width + factor.Height) / 2f;
            // The accumulated factor never drops below 1, so shrinking steps cannot scale below
            // baseline.
            if (val < 1)
                val = 1;
            float val1 = val * 4;
            // Snaps to the nearest quarter step only when float drift is tiny: 1.2500001 becomes
            // 1.25, while 1.3 (nearest quarter 1.25) stays 1.3.
            float val2 = ((float)(Math.Round(val1))) * 0.25f;
            if (Math.Abs(val2 - val) < 0.00001f)
                val = val2;
            control.ScaleFactor = val;
        }
        internal static int ScaleToDefaultDpi(this Control control, int value)
        {
            // Zero is unchanged at any scale, so it skips the DPI lookup.
            if (value != 0 && control != null )
            {
                // A positive ScaleFactor wins over device DPI; zero or negative falls through to
                // the DPI path.
                if (control is IScalableControl view && view.ScaleFactor > 0 )
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, 1, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                // Maps device pixels back to the 96 baseline: 30 at 144 DPI gives 30 * 96 / 144 =
                // 20.
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, c_defaultDpi, dpi);
            }
            return value;
        }

        internal static int ScaleToDeviceDpi(this Control control, int value)
        {
            if (value != 0 && control!=null)
            {
                if (control is IScalableControl view && view.ScaleFactor>0)
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, dpi, c_defaultDpi);
            }
            return value;
        }

        internal static Point ScaleToDefaultDpi(this Control control, Point value)
        {
            // Point.IsEmpty is true only for (0,0), so a point with one zero coordinate is still
            // scaled.
            if (!value.IsEmpty && control != null)
            {
                if (control is IScalableControl view && view.ScaleFactor > 0)
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, 1, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, c_defaultDpi, dpi);
            }
            return value;
        }

        internal static Point ScaleToDeviceDpi(this Control control, Point value)
        {
            if (!value.IsEmpty && control != null)
            {
                if (control is IScalableControl view && view.ScaleFactor > 0)
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, dpi, c_defaultDpi);
            }
            return value;
        }

        internal static Size ScaleToDefaultDpi(this Control control, Size value)
        {
            // Size.IsEmpty is true only when both width and height are zero.
            if (!value.IsEmpty && control != null)
            {
                if (control is IScalableControl view && view.ScaleFactor > 0)
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, 1, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, c_defaultDpi, dpi);
            }
            return value;
        }
        internal static Size ScaleToDeviceDpi(this Control control, Size value)
        {
            if (!value.IsEmpty && control != null)
            {
                if (control is IScalableControl view && view.ScaleFactor > 0)
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, dpi, c_defaultDpi);
            }
            return value;
        }
        internal static Rectangle ScaleToDefaultDpi(this Control control, Rectangle value)
        {
            // Rectangle.IsEmpty requires location and size all zero; a zero-size rectangle at a
            // nonzero location is still scaled.
            if (!value.IsEmpty && control != null)
            {
                if (control is IScalableControl view && view.ScaleFactor > 0)
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, 1, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, c_defaultDpi, dpi);
            }
            return value;
        }

        internal static Rectangle ScaleToDeviceDpi(this Control control, Rectangle value)
        {
            if (!value.IsEmpty && control != null)
            {
                if (control is IScalableControl view && view.ScaleFactor > 0)
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, dpi, c_defaultDpi);
            }
            return value;
        }

        internal static Padding ScaleToDefaultDpi(this Control control, Padding value)
        {
            // Padding.All is zero only when all four sides are zero, and -1 when the sides differ,
            // so mixed paddings are still scaled side by side.
            if (value.All != 0 && control != null)
            {
                if (control is IScalableControl view && view.ScaleFactor > 0)
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, 1, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, c_defaultDpi, dpi);
            }
            return value;
        }

        internal static Padding ScaleToDeviceDpi(this Control control, Padding value)
        {
            if (value.All != 0 && control != null)
            {
                if (control is IScalableControl view && view.ScaleFactor > 0)
                {
                    if (view.ScaleFactor != 1)
                        return Scale(value, view.ScaleFactor);
                    return value;
                }

                var dpi = GetDeviceDPI(control);
                if (dpi != c_defaultDpi)
                    return ScaleToDpi(value, dpi, c_defaultDpi);
            }
            return value;
        }
        /// <summary>
        /// Divides the target factor by the source factor, which is how the "to default" paths
        /// invert a ScaleFactor with a target of 1.
        /// </summary>
        private static int Scale(int value, float factor, float srcFactor)
        {
            return Scale(value, factor / srcFactor);
        }
        private static int Scale(int value, float factor)
        {
            // The cast truncates toward zero rather than rounding: 3 * 0.75 = 2.25 gives 2.
            return (int)(value * factor);
        }
        private static Point Scale(Point value, float factor, float srcFactor)
        {
            return Scale(value, factor / srcFactor);
        }

        private static Point Scale(Point value, float factor)
        {
            return new Point(Scale(value.X, factor), Scale(value.Y, factor));
        }
        private static Size Scale(Size value, float factor, float srcFactor)
        {
            return Scale(value, factor / srcFactor);
        }
        private static Size Scale(Size value, float factor)
        {
            return new Size(Scale(value.Width, factor), Scale(value.Height, factor));
        }

        private static Rectangle Scale(Rectangle value, float factor, float srcFactor)
        {
            return Scale(value, factor / srcFactor);
        }
        private static Rectangle Scale(Rectangle value, float factor)
        {
            // Location and size are scaled separately, so the right edge is scaled X plus scaled
            // width, which can differ by one pixel from scaling the edge itself.
            return new Rectangle(Scale(value.Location, factor), Scale(value.Size, factor));
        }

        private static Padding Scale(Padding value, float factor, float srcFactor)
        {
            return Scale(value, factor / srcFactor);
        }
        private static Padding Scale(Padding value, float factor)
        {
            return new Padding(Scale(value.Left, factor), Scale(value.Top, factor), Scale(value.Right, factor), Scale(value.Bottom, factor));
        }
        /// <summary>
        /// Computed in double with dpi as the target and sourceDpi as the source, then truncated
        /// like the factor path.
        /// </summary>
        private static int ScaleToDpi(int value, int dpi, int sourceDpi)
        {
            return (int)(value * (dpi / (double)sourceDpi));
        }

        private static Point ScaleToDpi(Point value, int dpi, int sourceDpi)
        {
            return new Point(
                ScaleToDpi(value.X, dpi, sourceDpi),
                ScaleToDpi(value.Y, dpi, sourceDpi));
        }

        private static Size ScaleToDpi(Size value, int dpi, int sourceDpi)
        {
            return new Size(
                ScaleToDpi(value.Width, dpi, sourceDpi),
                ScaleToDpi(value.Height, dpi, sourceDpi));
        }

        private static Rectangle ScaleToDpi(Rectangle value, int dpi, int sourceDpi)
        {
            return new Rectangle(
                ScaleToDpi(value.Location, dpi, sourceDpi),
                ScaleToDpi(value.Size, dpi, sourceDpi));
        }

        private static Padding ScaleToDpi(Padding value, int dpi, int sourceDpi)
        {
            return new Padding(
                ScaleToDpi(value.Left, dpi, sourceDpi),
                ScaleToDpi(value.Top, dpi, sourceDpi),
                ScaleToDpi(value.Right, dpi, sourceDpi),
                ScaleToDpi(value.Bottom, dpi, sourceDpi));
        }
    }
}
