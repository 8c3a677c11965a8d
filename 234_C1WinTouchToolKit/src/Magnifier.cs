/*
 * Hosts a native magnification child window inside a form. The constructor hooks the form's Resize
 * and initializes the magnification runtime for the first live instance. CreateMagnifier builds
 * the child window with a zoom transform, and UpdateMaginifier picks the screen rectangle to
 * enlarge around a finger point and moves the form above a given point. SetRegion shapes the
 * window. Disposal destroys it and uninitializes the runtime once the instance count falls back to
 * zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal partial class Magnifier : IDisposable
    {
        private Form _magnifierForm;
        /// <summary>
        /// Result of MagInitialize, shared by all instances; when false, creating and updating the
        /// magnifier do nothing.
        /// </summary>
        private static bool _initializedFlag;
        /// <summary>
        /// Shared live-instance count: the runtime is initialized when it goes from 0 to 1 and
        /// released when it returns to 0.
        /// </summary>
        private static int _refCount;
        /// <summary>
        /// Cached client rectangle of the host form, refreshed on create and on resize.
        /// </summary>
        private User32.tagRECT _windowRect;
        private IntPtr _magnifierHandle = IntPtr.Zero;
        /// <summary>
        /// Zoom factor; UpdateMaginifier divides the client size by it to get the source rectangle
        /// size.
        /// </summary>
        private float _magnifierCation = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="Magnifier"/> class.
        /// </summary>
        /// <param name="magnifierForm">The form that holds the magnifier window.</param>
        public Magnifier(Form magnifierForm)
        {
            _windowRect = new User32.tagRECT();
            _magnifierForm = magnifierForm;

            if (_magnifierForm != null)
            {
                _magnifierForm.Resize += OnMagnifierFormResize;
            }

            if (_refCount == 0)
            {
                _initializedFlag = Magnification.MagInitialize();
            }

            _refCount++;
        }
    }

    /// <summary>
    /// Define and handle the methods for magnifier window.
    /// </summary>
    partial class Magnifier
    {
        #region Public Methods

        public void CreateMagnifier(bool cursorFlag, float zoomFactor)
        {
            const int WS_EX_CLIENTEDGE = 0x00000200;
            const int WS_SYSMENU = 0x00080000;

            if (!_initializedFlag || _magnifierForm == null)
            {
                return;
            }

            // Destroying first keeps at most one child window per instance.
            if (_magnifierHandle != IntPtr.Zero)
            {
                DestroyMagnifier();
            }

            _magnifierCation = zoomFactor;

            User32.GetClientRect(_magnifierForm.Handle, ref _windowRect);

            int windowStyle = User32.WS_CHILD;

            if (cursorFlag)
            {
                windowStyle = windowStyle | User32.MS_SHOWMAGNIFIEDCURSOR;
            }

            windowStyle = windowStyle | User32.WS_VISIBLE;

            windowStyle = windowStyle | WS_SYSMENU;

            // GetClientRect yields left and top of 0, so right and bottom act as width and height
            // and the child fills the host's client area.
            _magnifierHandle = User32.CreateWindow(WS_EX_CLIENTEDGE, "Magnifier", "MagnifierWindow", windowStyle, _windowRect.left, _windowRect.top, _windowRect.right, _windowRect.bottom, _magnifierForm.Handle, IntPtr.Zero, Kernel32.GetModuleHandle(null), IntPtr.Zero);

            if (_magnifierHandle != IntPtr.Zero)
            {
                var translation = new Magnification.Transformation(_magnifierCation);

                Magnification.MagSetWindowTransform(_magnifierHandle, ref translation);
            }
        }

        public void DestroyMagnifier()
        {
            if (_magnifierHandle != IntPtr.Zero)
            {
                User32.DestroyWindow(_magnifierHandle);

                _magnifierHandle = IntPtr.Zero;
            }
        }

        public void SetRegion(Region value)
        {
            if (value != null && _magnifierHandle != IntPtr.Zero)
            {
                var hrgn = GetHRGN(value);

                User32.SetWindowRgn(new HandleRef(this, _magnifierHandle), new HandleRef(this, hrgn), true);

                Gdi32.DeleteObject(hrgn);
            }
        }

        public void UpdateMaginifier(Point fingerPoint, Point magnifierLocation)
        {
            if (!_initializedFlag || _magnifierHandle == IntPtr.Zero || _magnifierForm == null)
            {
                return;
            }

            User32.tagRECT magRect = new User32.tagRECT();

            int screenCX = User32.GetSystemMetrics(0);
            int screenCY = User32.GetSystemMetrics(1);

            // With a 200x200 client area and zoom 2, the source is 100x100, which is enlarged back
            // to 200x200.
            int magWidth = (int)((_windowRect.right - _windowRect.left) / _magnifierCation);
            int magHeight = (int)((_windowRect.bottom - _windowRect.top) / _magnifierCation);

            magRect.left = fingerPoint.X - magWidth / 2;
            magRect.top = fingerPoint.Y - magHeight / 2;

            // The clamps keep the source on screen: with screenCX 1920 and finger X 1900, left
            // becomes 1850, which exceeds 1820 and is set to 1820.
            magRect.left = magRect.left < 0 ? 0 : magRect.left;
            magRect.left = magRect.left > (screenCX - magWidth) ? (screenCX - magWidth) : magRect.left;

            magRect.right = magRect.left + magWidth;

            magRect.top = magRect.top < 0 ? 0 : magRect.top;
            magRect.top = magRect.top > (screenCY - magHeight) ? (screenCY - magHeight) : magRect.top;

            magRect.bottom = magRect.top + magHeight;

            // Centers the form horizontally on magnifierLocation, with its bottom edge 20 pixels
            // above that point.
            _magnifierForm.Location = new Point(magnifierLocation.X - _magnifierForm.ClientSize.Width / 2, magnifierLocation.Y - _magnifierForm.ClientSize.Height - 20);

            Magnification.MagSetWindowSource(_magnifierHandle, magRect);

            // Raises the form to topmost without activating, moving or resizing it.
            User32.SetWindowPos(_magnifierForm.Handle, User32.HWND_TOPMOST, 0, 0, 0, 0, User32.SWP_NOACTIVATE | User32.SWP_NOSIZE | User32.SWP_NOMOVE);

            User32.InvalidateRect(_magnifierHandle, IntPtr.Zero, true);
        }

        #endregion

        #region Event Handling

        private void OnMagnifierFormResize(object sender, EventArgs e)
        {
            if (_initializedFlag && _magnifierHandle != IntPtr.Zero && _magnifierForm != null)
            {
                User32.GetClientRect(_magnifierForm.Handle, ref _windowRect);

                // Keeps the child window filling the resized client area, so later source
                // rectangles follow the new size.
                User32.SetWindowPos(_magnifierHandle, IntPtr.Zero, _windowRect.left, _windowRect.top, _windowRect.right, _windowRect.bottom, 0);
            }
        }

        #endregion

        #region Private Methods

        private IntPtr GetHRGN(Region region)
        {
            // Region.GetHrgn needs a Graphics, and a 1x1 bitmap supplies one without a window.
            Graphics g = Graphics.FromImage(new Bitmap(1, 1));

            // Retrieves the handle to this region
            IntPtr ptr = region.GetHrgn(g);

            g.Dispose();

            return ptr;
        }

        #endregion
    }

    partial class Magnifier
    {
        #region Deposing Methods

        /// <summary>
        /// Releases all resources used by this.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all resources used by this.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (_magnifierForm != null)
            {
                _magnifierForm.Resize -= OnMagnifierFormResize;
            }

            this.DestroyMagnifier();

            // Only the last disposed instance releases the runtime, and only if initialization had
            // succeeded.
            if (--_refCount == 0)
            {
                if (_initializedFlag)
                {
                    Magnification.MagUninitialize();
                }
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// object is reclaimed by garbage collection.
        /// </summary>
        ~Magnifier()
        {
            Dispose(false);
        }
        #endregion
    }
}
