// InputDropDown: the base of the components that open a drop-down (combo box, menu, split button,
// date picker), which no part holds; written from XInputDropDown's calls.
using System;

namespace C1.Win.InputPanel
{
    /// <summary>A component with a drop-down part.</summary>
    public abstract class InputDropDown : InputComponent
    {
        internal InputDropDown()
        {
        }

        /// <summary>Fires when the drop-down opens.</summary>
        public event EventHandler DropDown;

        /// <summary>Fires when the drop-down closes.</summary>
        public event EventHandler DropDownClosed;

        protected virtual void OnDropDown(EventArgs e)
        {
            if (DropDown != null)
                DropDown(this, e);
        }

        protected virtual void OnDropDownClosed(EventArgs e)
        {
            if (DropDownClosed != null)
                DropDownClosed(this, e);
        }

        internal void RaiseDropDown()
        {
            if (!IsDisposed)
                OnDropDown(EventArgs.Empty);
        }

        internal void RaiseDropDownClosed()
        {
            if (!IsDisposed)
                OnDropDownClosed(EventArgs.Empty);
        }
    }
}
