// The entry points of DropDownCloser (its strategies stand in 178's src/C1/Util/Licensing/TouchToolKit.cs),
// written from TouchZoomHost's and ControlAnimator's calls: before content moves under a zoom or pan, the
// focused control's drop-down is closed and its touch grippers hidden; afterwards the grippers come back.
using System;
using System.Windows.Forms;
using Win32 = C1.Util.Win.Win32;

namespace C1.Win.TouchToolKit
{
    internal partial class DropDownCloser
    {
        private const int DTM_GETMONTHCAL = 0x1008;

        private static Control FocusedControl()
        {
            IntPtr focus = Win32.GetFocus();
            return focus == IntPtr.Zero ? null : Control.FromChildHandle(focus);
        }

        /// <summary>Closes the focused control's drop-down and hides its grippers (a manipulation starts).</summary>
        internal static void b()
        {
            Control control = FocusedControl();
            if (control != null)
            {
                CloseDropDowns(control);
                HideGrippers(control);
            }
        }

        /// <summary>Shows the grippers b() hid (the content has settled).</summary>
        internal static void a()
        {
            Control control = FocusedControl();
            if (control != null)
                RestoreGrippers(control);
        }

        /// <summary>Closes the focused control's drop-down (an animation moved the content).</summary>
        internal static void CloseAll()
        {
            Control control = FocusedControl();
            if (control != null)
                CloseDropDowns(control);
        }

        /// <summary>
        /// Windows Forms' own controls are closed here (combo box, date picker) and are not walked by
        /// the third-party strategies.
        /// </summary>
        private static bool IsExcluded(Control control)
        {
            ComboBox comboBox = control as ComboBox;
            if (comboBox != null && comboBox.DroppedDown)
            {
                comboBox.DroppedDown = false;
                return true;
            }
            DateTimePicker picker = control as DateTimePicker;
            if (picker != null && !Win32.IsMono)
            {
                IntPtr calendar = Win32.SendMessage(picker.Handle, DTM_GETMONTHCAL, IntPtr.Zero, IntPtr.Zero);
                if (calendar != IntPtr.Zero)
                {
                    IntPtr dropDown = Win32.GetParent(calendar);
                    if (dropDown != IntPtr.Zero)
                        return Win32.CloseWindow(dropDown);
                }
            }
            return IsFrameworkType(control.GetType());
        }
    }
}
