/*
 * Extension helpers that read and set a C1CheckBox's nullable checked state and three-state mode,
 * and attach a plain EventHandler to its change callback.
 */
using System;

namespace C1.Blazor.Core
{
    internal static class CheckBoxEx
    {
        public static bool? GetIsChecked(this C1CheckBox checkBox)
        {
            return checkBox.IsChecked;
        }

        public static void SetIsChecked(this C1CheckBox checkBox, bool? isChecked)
        {
            checkBox.IsChecked = isChecked;
        }

        public static void SetIsThreeState(this C1CheckBox checkBox, bool isThreeState)
        {
            checkBox.IsThreeState = isThreeState;
        }

        public static void AddCheckedListener(this C1CheckBox checkBox, EventHandler handler)
        {
            // Assigns rather than adds the callback, so only the most recent handler is invoked.
            // The bool? value is ignored, and the handler gets the checkbox and new EventArgs.
            checkBox.IsCheckedChanged = Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool?>(
                checkBox,
                () => handler(checkBox, new EventArgs()));
        }

        public static void RemoveCheckedListener(this C1CheckBox checkBox, EventHandler handler)
        {
        }

        public static void SetForeground(this C1CheckBox checkBox, C1Color brush)
        {

        }
    }
}
