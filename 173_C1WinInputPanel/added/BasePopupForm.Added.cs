// A member BasePopupForm.cs calls that the part lacks: closing the popup chain when the focus or a
// click goes to a window of another application.
using System;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
    internal abstract partial class BasePopupForm
    {
        /// <summary>
        /// Closes every popup and returns true when <paramref name="hWnd"/> (the window with the
        /// focus, or the one clicked) is no window of this application; a window of ours is left
        /// to the caller's own checks.
        /// </summary>
        private bool ClosePopupIfOtherWindowHasFocus(IntPtr hWnd)
        {
            if (hWnd != IntPtr.Zero && Control.FromChildHandle(hWnd) != null)
                return false;
            // No focus window means another application has it on Windows; on Mono the managed
            // focus lookup also finds none while no form is active (no window manager), so the
            // popup stays.
            if (hWnd == IntPtr.Zero && C1.Util.Win.Win32.IsMono)
                return false;
            CloseAllPopups();
            return true;
        }
    }
}
