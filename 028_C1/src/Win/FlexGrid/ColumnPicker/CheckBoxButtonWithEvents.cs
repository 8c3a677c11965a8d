/*
 * Wraps a check-box button element so other code can subscribe to its focus and enabled-state
 * changes as ordinary events. Gaining focus raises FocusChanged and then GotFocus, losing focus
 * raises only FocusChanged, and EnabledChanged is raised from the state-change hook after the base
 * handler has run.
 */
namespace C1.Win.FlexGrid.ColumnPicker
{
    using C1.Framework;
    using System;

    internal class CheckBoxButtonWithEvents : CheckBoxButtonElement
    {
        internal event EventHandler FocusChanged;
        /// <summary>
        /// Hides the base member with new; it is raised only from OnGotFocus below, after
        /// FocusChanged.
        /// </summary>
        internal new event EventHandler GotFocus;
        internal event EventHandler EnabledChanged;

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            FocusChanged?.Invoke(this, EventArgs.Empty);
            GotFocus?.Invoke(this, EventArgs.Empty);
        }

        public override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            FocusChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            var disabledFlag = ElementFlags.Disabled;
            // Fires only when the Disabled flag actually flips, set or cleared, not on
            // other state changes.
            if (((oldFlags & disabledFlag) == disabledFlag && !GetFlags(disabledFlag)) ||
                 ((oldFlags & disabledFlag) != disabledFlag && GetFlags(disabledFlag)))
            {
                EnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
