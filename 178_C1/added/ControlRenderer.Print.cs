// Members of ControlRenderer, DeactivationPreventer and HandleTracker that their callers use and no part
// holds, written from those callers (234's CustomizeDrawToBitmap.WMPrint is the earlier edition of the print).
using System;
using System.Drawing;
using System.Windows.Forms;
using Win32 = C1.Util.Win.Win32;

namespace C1.Win.TouchToolKit
{
    internal abstract partial class ControlRenderer
    {
        private const int RGN_COPY = 5;

        /// <summary>Draws the control and its children into the bitmap (the preview and overview snapshots).</summary>
        internal static void e(Control c, Bitmap bitmap, Rectangle targetBounds) => CaptureControlToBitmap(c, bitmap, targetBounds);

        internal static void DrawControlBitmap(Control c, Bitmap bitmap, Rectangle targetBounds) => CaptureControlToBitmap(c, bitmap, targetBounds);

        /// <summary>
        /// Prints the control with WM_PRINT. A control with children prints its own client and non-client
        /// area only, then each visible child is printed at its place, back to front, clipped to the client.
        /// </summary>
        private static void PaintControlToHDC(Control c, IntPtr hdc)
        {
            int clipResult;
            IntPtr savedClip = GetClipRegion(hdc, out clipResult);
            int flags = (int)(Win32.PrintFlags.PRF_NONCLIENT | Win32.PrintFlags.PRF_CLIENT | Win32.PrintFlags.PRF_ERASEBKGND | Win32.PrintFlags.PRF_OWNED);
            if (c.Controls.Count < 1)
                flags |= (int)Win32.PrintFlags.PRF_CHILDREN;
            Win32.SendMessage(c.Handle, WM_PRINT, hdc, new IntPtr(flags));
            if ((flags & (int)Win32.PrintFlags.PRF_CHILDREN) == 0)
            {
                Win32.IntersectClipRect(hdc, 0, 0, c.ClientSize.Width, c.ClientSize.Height);
                for (int i = c.Controls.Count - 1; i >= 0; i--)
                {
                    Control child = c.Controls[i];
                    if (!child.Visible)
                        continue;
                    // The client origin's offset inside the window (its border).
                    Point clientOffset = Point.Empty;
                    if (c.Parent != null)
                    {
                        Point client = c.PointToScreen(Point.Empty);
                        Point window = c.Parent.PointToScreen(c.Location);
                        clientOffset = new Point(client.X - window.X, client.Y - window.Y);
                    }
                    Win32.POINT origin = new Win32.POINT();
                    Win32.GetWindowOrgEx(hdc, ref origin);
                    Win32.SetWindowOrgEx(hdc, origin.x - child.Left - clientOffset.X, origin.y - child.Top - clientOffset.Y, IntPtr.Zero);
                    PaintControlToHDC(child, hdc);
                    Win32.SetWindowOrgEx(hdc, origin.x, origin.y, IntPtr.Zero);
                }
            }
            if (clipResult != 0)
            {
                SetClipRegion(hdc, savedClip);
            }
            else
            {
                IntPtr region = c.Parent != null ? NativeGdi.CreateRectRgn(c.Left, c.Top, c.Parent.ClientSize.Width, c.Parent.ClientSize.Height) : IntPtr.Zero;
                SetClipRegion(hdc, region);
                if (region != IntPtr.Zero)
                    Win32.DeleteObject(region);
            }
            Win32.DeleteObject(savedClip);
        }
    }

    partial class DeactivationPreventer
    {
        /// <summary>
        /// While deactivation is prevented, the frame is drawn as active when Windows draws it inactive;
        /// the window's default handling gives the result.
        /// </summary>
        private void ProcessWMNCACTIVATE(ActivationWindow sender, ref Message m)
        {
            if (DisableActionCenterFeatureFlag && m.WParam == IntPtr.Zero)
                m.WParam = new IntPtr(1);
            sender.DefWndProc(ref m);
        }

        /// <summary>The registered message turns the prevention on (non-zero wParam) or off.</summary>
        private void ProcessPreventDeactivateMessage(ActivationWindow sender, ref Message m)
        {
            DisableActionCenterFeatureFlag = m.WParam != IntPtr.Zero;
            m.Result = new IntPtr(1);
        }
    }

    internal partial class HandleTracker
    {
        /// <summary>
        /// True once the destroyed window no longer runs through this tracker: the window subclass
        /// has been taken off (Windows Forms does so itself when the window is destroyed).
        /// </summary>
        private bool c()
        {
            return Handle == IntPtr.Zero || GetWindowProcPtr() == IntPtr.Zero;
        }
    }
}
