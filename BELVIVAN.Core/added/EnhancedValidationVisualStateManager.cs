// Written from its caller (231's colour picker, on a keyboard-focus change); no part holds it. Puts a control in
// the validation state that matches its WPF validation errors and focus.
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Core
{
    internal static class EnhancedValidationVisualStateManager
    {
        /// <summary>
        /// Goes to "Valid" when the control has no validation error, else to "InvalidFocused" or "InvalidUnfocused"
        /// as the keyboard focus is within it or not.
        /// </summary>
        public static void UpdateVisualStates(Control control, bool useTransitions = true)
        {
            string state = !Validation.GetHasError(control) ? "Valid"
                : control.IsKeyboardFocusWithin ? "InvalidFocused" : "InvalidUnfocused";
            VisualStateManager.GoToState(control, state, useTransitions);
        }
    }
}
