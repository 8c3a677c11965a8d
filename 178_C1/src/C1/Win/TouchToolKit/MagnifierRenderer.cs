using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal partial class MagnifierRenderer : IDisposable
    {
        private const int SM_CXSCREEN = 0;
        private const int SM_CYSCREEN = 1;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOACTIVATE = 0x0010;

        /// <summary>
        /// This stays zero until the magnifier window exists. Until then ShowAt does nothing.
        /// </summary>
        private IntPtr _hwndMag = IntPtr.Zero;
        private float _mag = 2f;

        public MagnifierRenderer(System.Windows.Forms.Form hostForm)
        {
            _rect = new NativeMethods.NativeRect();
            _hostForm = hostForm;

            if (_hostForm != null)
            {
                _hostForm.Resize += OnHostedFormResize;
            }

            // MagInitialize runs only for the first instance, and its result is shared through a
            // static field. Release decrements the count and uninitializes when the last instance
            // goes.
            if (_magRefCount == 0)
            {
                _isMagnifierAPIExists = MagnificationNative.MagInitialize();
            }
            _magRefCount++;
        }

        /// <summary>
        /// The finalizer covers instances that were never disposed, so the reference count still
        /// drops.
        /// </summary>
        ~MagnifierRenderer()
        {
            Release(false);
        }

        private System.Windows.Forms.Form _hostForm;
        private NativeMethods.NativeRect _rect;
        private static bool _isMagnifierAPIExists;
        private static int _magRefCount;

        /// <summary>
        /// Set the source content for the magnifier window.
        /// </summary>
        /// <param name="ptScreen">The source point in the screen.</param>
        /// <param name="ptTouch">The touch point in the screen.</param>
        public void ShowAt(Point ptScreen, Point ptTouch)
        {
            // Nothing happens without the magnification API, a magnifier window and a host form.
            if (!_isMagnifierAPIExists || _hwndMag == IntPtr.Zero || _hostForm == null)
            {
                return;
            }

            // The source rectangle is _rect shrunk by _mag, centred on ptScreen and kept inside
            // the screen. The form is then centred on ptTouch with its bottom edge 20 px above it.
            NativeMethods.NativeRect rcSource;
            rcSource = new NativeMethods.NativeRect();

            int screenWidth = NativeMethods.GetSystemMetrics(SM_CXSCREEN);
            int screenHeight = NativeMethods.GetSystemMetrics(SM_CYSCREEN);

            //Calc captrue width and height, for scaling of the host window
            int captureWidth = (int)((_rect.Right - _rect.Left) / _mag);
            // For example, a 200x200 rect at zoom 2 captures a 100x100 source area.
            int captureHeigth = (int)((_rect.Bottom - _rect.Top) / _mag);
                        
            //Set the source rectangle for the magnifier control.
            rcSource.Left = ptScreen.X - captureWidth / 2;
            rcSource.Top = ptScreen.Y - captureHeigth / 2;
            // On a 1920-wide screen with a capture of 100 and X = 1900, Left goes from 1850 to
            // 1820. Right is then 1920, so the source never leaves the screen.
            rcSource.Left = rcSource.Left < 0 ? 0 : rcSource.Left;
            rcSource.Left = rcSource.Left > screenWidth - captureWidth ? screenWidth - captureWidth : rcSource.Left;
            rcSource.Right = rcSource.Left + captureWidth;

            rcSource.Top = rcSource.Top < 0 ? 0 : rcSource.Top;
            rcSource.Top = rcSource.Top > screenHeight - captureHeigth ? screenHeight - captureHeigth : rcSource.Top;
            rcSource.Bottom = rcSource.Top + captureHeigth;

            //Translate the magnifier form to touch point.
            _hostForm.Location = new Point(ptTouch.X - _hostForm.ClientSize.Width / 2, ptTouch.Y - _hostForm.ClientSize.Height - 20);
 
            //Set the magnifier window source.
            MagnificationNative.MagSetWindowSource(_hwndMag, rcSource);
            //Set magnifier to the top level window, so do not disturb mouse input 
            NativeMethods.SetWindowPos(_hostForm.Handle, NativeMethods.HWND_TOPMOST
                , 0, 0, 0, 0
                , SWP_NOACTIVATE | SWP_NOMOVE | SWP_NOSIZE);

            // Repaints the magnifier window so it shows the new source straight away.
            NativeMethods.InvalidateRect(_hwndMag, IntPtr.Zero, true);
        }
        #region ** IDisposable
        /// <summary>
        /// Releases all resources used by this object.
        /// </summary>
        public void Dispose()
        {
            Release(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases any unmanaged resources and disposes of managed resources if required.
        /// </summary>
        /// <param name="disposing">Specifies whether this object is being disposed.</param>
        protected void Release(bool disposing)
        {
            if (_hostForm != null)
            {
                _hostForm.Resize -= OnHostedFormResize;
            }
            // dispose unmanaged resources
            ReleaseMagnifier();

            // The count drops on every release, whether from Dispose or the finalizer.
            if (--_magRefCount == 0 && _isMagnifierAPIExists)
            {
                MagnificationNative.MagUninitialize();
            }
        }
        #endregion

        /// <summary>
        /// Converts a Region of window to handle.
        /// </summary>
        /// <param name="region">a Region of window.</param>
        /// <returns>result handle.</returns>
        private IntPtr ConvertRegionToHandle(Region region)
        {
            // GetHrgn needs a Graphics, and the 1x1 bitmap exists only to provide one. The caller
            // owns the returned region handle.
            Bitmap objBitmap = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(objBitmap);
            IntPtr result = region.GetHrgn(g);
            g.Dispose();
            return result;
        }
    }
}
