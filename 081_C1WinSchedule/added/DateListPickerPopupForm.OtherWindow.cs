// The rest of the date list picker's popup form (src/UI/DateListPickerPopupForm.cs is partial): the check its
// message filter calls; no part holds it. Written from that caller.
using System;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Schedule.UI
{
    partial class DateListPickerPopupForm
    {
        /// <summary>
        /// Closes the popups when <paramref name="hWnd"/> belongs to a window of another application (none of
        /// this application's open forms); tells whether it did.
        /// </summary>
        private bool ClosePopupIfOtherWindowHasFocus(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
                return false;
            IntPtr root = Win32.GetAncestor(hWnd, 2u /* GA_ROOT */);
            foreach (Form form in Application.OpenForms)
            {
                if (form.IsHandleCreated && (form.Handle == root || form.Handle == hWnd))
                    return false;
            }
            CloseAllPopups();
            return true;
        }
    }
}
