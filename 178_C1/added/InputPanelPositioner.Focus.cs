// InputPanelPositioner's lookup of the control being edited, written from its caller (234's
// ShowControlProcessor.GetPanelActiveControl is the earlier edition).
using System;
using System.Reflection;
using System.Windows.Forms;
using Win32 = C1.Util.Win.Win32;

namespace C1.Win.TouchToolKit
{
    internal partial class InputPanelPositioner
    {
        /// <summary>
        /// The focused control inside the container; a non-public part of another assembly (an editor's
        /// inner text box) gives its nearest public parent. Null when the focus is elsewhere.
        /// </summary>
        private Control FindActiveControl(Control container)
        {
            IntPtr focus = Win32.GetFocus();
            if (focus == IntPtr.Zero)
                return null;
            Control control = Control.FromChildHandle(focus);
            if (!IsChildOf(container, control))
                return null;
            Type type = control.GetType();
            while (type != null && type.IsNotPublic && !type.Assembly.Equals(Assembly.GetEntryAssembly()))
            {
                control = control.Parent;
                type = control == null ? null : control.GetType();
            }
            return control;
        }
    }
}
