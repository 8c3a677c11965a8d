// The magnifier window of MagnifierRenderer and the popup steps of MagnifierController that their callers
// use and no part holds, written from those callers (234's Magnifier and MagnifierProcessor are the earlier
// edition). They run on Windows 7 and later only: C1Magnify creates no magnifier elsewhere
// (TouchSupport.IsSupportMagnifier).
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Win32 = C1.Util.Win.Win32;

namespace C1.Win.TouchToolKit
{
    internal partial class MagnifierRenderer
    {
        private const int WS_EX_CLIENTEDGE = 0x00000200;
        private const int WS_SYSMENU = 0x00080000;

        /// <summary>
        /// Creates the magnifier window over the host form's client (again if it exists), with the
        /// magnified cursor when asked, at the zoom factor.
        /// </summary>
        public void SetBorder(bool showCursor, float zoomFactor)
        {
            if (!_isMagnifierAPIExists || _hostForm == null)
                return;
            if (_hwndMag != IntPtr.Zero)
                ReleaseMagnifier();
            _mag = zoomFactor;
            ReadClientRect();
            int style = Win32.WS_CHILD | Win32.WS_VISIBLE | WS_SYSMENU;
            if (showCursor)
                style |= Win32.MS_SHOWMAGNIFIEDCURSOR;
            _hwndMag = Win32.CreateWindow(WS_EX_CLIENTEDGE, "Magnifier", "MagnifierWindow", style, _rect.Left, _rect.Top, _rect.Right, _rect.Bottom, _hostForm.Handle, IntPtr.Zero, Kernel32.GetModuleHandle(null), IntPtr.Zero);
            if (_hwndMag != IntPtr.Zero)
            {
                MagnificationNative.MagTransform transform = new MagnificationNative.MagTransform(_mag);
                MagnificationNative.MagSetWindowTransform(_hwndMag, ref transform);
            }
        }

        /// <summary>Clips the magnifier window to the region (the lens shape).</summary>
        public void SetRenderRegion(Region region)
        {
            if (region == null || _hwndMag == IntPtr.Zero)
                return;
            IntPtr hrgn = ConvertRegionToHandle(region);
            Win32.SetWindowRgn(new HandleRef(this, _hwndMag), new HandleRef(this, hrgn), true);
            Win32.DeleteObject(hrgn);
        }

        /// <summary>Magnifies around the screen point and puts the lens above the touch point.</summary>
        public void SetZoomCenterPoint(Point screenPoint, Point touchPoint)
        {
            ShowAt(screenPoint, touchPoint);
        }

        /// <summary>Destroys the magnifier window; SetBorder makes a new one.</summary>
        public void Close()
        {
            ReleaseMagnifier();
        }

        private void ReleaseMagnifier()
        {
            if (_hwndMag != IntPtr.Zero)
            {
                Win32.DestroyWindow(_hwndMag);
                _hwndMag = IntPtr.Zero;
            }
        }

        /// <summary>The magnifier window keeps filling the host's client area.</summary>
        private void OnHostedFormResize(object sender, EventArgs e)
        {
            if (_isMagnifierAPIExists && _hwndMag != IntPtr.Zero && _hostForm != null)
            {
                ReadClientRect();
                NativeMethods.SetWindowPos(_hwndMag, IntPtr.Zero, _rect.Left, _rect.Top, _rect.Right, _rect.Bottom, 0);
            }
        }

        // GetClientRect gives left and top 0, so right and bottom are the client size.
        private void ReadClientRect()
        {
            Win32.tagRECT client = new Win32.tagRECT();
            Win32.GetClientRect(_hostForm.Handle, ref client);
            _rect.Left = client.left;
            _rect.Top = client.top;
            _rect.Right = client.right;
            _rect.Bottom = client.bottom;
        }
    }

    internal partial class MagnifierController
    {
        /// <summary>
        /// The window the touch went down on (zero when none): the magnifier's events and the click it
        /// gives on closing go to it.
        /// </summary>
        private void ChangeSendWMPointerDownMessage(IntPtr hwnd)
        {
            _childHandle = hwnd;
        }

        /// <summary>The hold lasted the popup delay: the magnifier is shown, unless a handler cancels it.</summary>
        private void PopupTimerTicked(object sender, EventArgs e)
        {
            StopPopupTimer();
            if (!_isHolding)
                return;
            _isHolding = false;
            if (MagnifierShowing())
            {
                _isShowing = true;
            }
            else
            {
                _pointerId = null;
                ChangeSendWMPointerDownMessage(IntPtr.Zero);
            }
        }
    }
}
