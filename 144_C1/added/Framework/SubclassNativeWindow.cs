// The rest of the window subclass (in no part): releasing the window and passing messages to the
// window procedure it replaced, written from its callers (the class's own message callback and
// the IME layer's window wrapper).
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Framework.Platform;

namespace C1.Framework.Forms
{
    public partial class SubclassNativeWindow
    {
        /// <summary>Gives the window its former window procedure back and forgets it.</summary>
        /// <param name="restoreWindowProc">False when the window is being destroyed (its procedure no longer matters).</param>
        private void ReleaseHandle(bool restoreWindowProc)
        {
            if (_handle == IntPtr.Zero)
                return;
            if (restoreWindowProc)
                UnSubclass();
            _handle = IntPtr.Zero;
            _defWindowProc = IntPtr.Zero;
            _windowProcPtr = IntPtr.Zero;
            _windowProc = null;
            if (_suppressedGC)
            {
                GC.ReRegisterForFinalize(this);
                _suppressedGC = false;
            }
            OnHandleChange();
        }

        /// <summary>Passes the message to the window procedure the subclass replaced.</summary>
        public void DefWndProc(ref Message m)
        {
            m.Result = _defWindowProc == IntPtr.Zero
                ? IntPtr.Zero
                : UnsafeNativeMethods.CallWindowProc(_defWindowProc, m.HWnd, m.Msg, m.WParam, m.LParam);
        }
    }
}
