/*
 * Wraps a search text box element whose hosted WinForms TextBox reports its state changes through
 * internal events and serves a UI Automation provider for itself. The element forwards text, focus
 * and enabled changes. The nested TextBox subclass forwards bounds and selection changes and
 * answers WM_GETOBJECT requests. The UiaTextBoxSearch provider is created on the first such
 * request and stored on the element. UiaObjectCreated then tells listeners such as
 * UiaColumnPickerListView, which may have initialized before the provider existed, that it can now
 * be attached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.FlexGrid.ColumnPicker
{
    class SearchTextBox : TextBoxElement
    {
        internal delegate void BoundsChangedHandler(object sender, BoundsChangedEventArgs e);

        /// <summary>
        /// Null until the first UIA root-object request reaches the hosted TextBox.
        /// UiaColumnPickerListView resets it to null when it releases its resources.
        /// </summary>
        internal UiaTextBoxSearch UiaTextBoxSearch;

        internal event EventHandler TextChanged;

        internal event EventHandler GotFocus;

        internal event EventHandler EnabledChanged;

        /// <summary>
        /// Raised right after UiaTextBoxSearch is assigned, so handlers can read the new provider
        /// from the sender.
        /// </summary>
        internal event EventHandler UiaObjectCreated;

        internal event EventHandler SelectionChanged;

        internal event BoundsChangedHandler BoundsChanged;

        protected override System.Windows.Forms.TextBox CreateTextBoxControl()
        {
            return new TextBoxWithTabAndUia(this);
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);

            ElementFlags enabledFlag = ElementFlags.Enabled;
            // Raises EnabledChanged only when the Enabled flag actually flipped, either set before
            // and cleared now or cleared before and set now. Other state changes stay silent.
            if ((oldFlags & enabledFlag) == enabledFlag && !GetFlags(enabledFlag) ||
                (oldFlags & enabledFlag) != enabledFlag && GetFlags(enabledFlag))
            {
                EnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            TextChanged?.Invoke(this, e);
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Moves real keyboard focus to the hosted TextBox when the element gains focus. This
            // is skipped while no window handle exists yet or when the box already has focus.
            if (Control.IsHandleCreated && !Control.Focused)
            {
                Control?.Focus();
            }

            GotFocus?.Invoke(this, e);
        }

        private class TextBoxWithTabAndUia : TextBoxWithTabHandling
        {
            private SearchTextBox _parent;

            internal TextBoxWithTabAndUia(SearchTextBox parent)
            {
                _parent = parent;
            }

            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            {
                // Bounds is captured before the base call so the event carries both the previous
                // rectangle and the applied one.
                Rectangle oldBounds = Bounds;

                base.SetBoundsCore(x, y, width, height, specified);

                _parent.BoundsChanged?.Invoke(_parent, new BoundsChangedEventArgs(oldBounds, Bounds));
            }

            protected override void Select(bool directed, bool forward)
            {
                base.Select(directed, forward);

                _parent.SelectionChanged?.Invoke(_parent, EventArgs.Empty);
            }

            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                const int wm_getobject = 0x003d;
                const int uiaRootObjectId = -25;

                // LParam is truncated to its low 32 bits so the object id compares correctly with
                // -25 whether a 64-bit process receives it sign-extended or zero-extended. Other
                // messages, other object ids, disabled accessibility improvements and design mode
                // all fall through to the base handler.
                if (m.Msg == wm_getobject && unchecked((int)(long)m.LParam) == uiaRootObjectId && AccessibilityImprovements.Level1 && !DesignMode)
                {
                    // The provider is built only once per element until it is reset to null, so
                    // repeated requests return the same object and raise UiaObjectCreated only on
                    // creation.
                    if (_parent.UiaTextBoxSearch == null)
                    {
                        _parent.UiaTextBoxSearch = new UiaTextBoxSearch(_parent);
                        _parent.UiaObjectCreated?.Invoke(_parent, EventArgs.Empty);
                    }

                    m.Result = System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, _parent.UiaTextBoxSearch);
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
        }
    }

    internal class BoundsChangedEventArgs : EventArgs
    {
        internal Rectangle OldValue { get; }

        internal Rectangle NewValue { get; }

        internal BoundsChangedEventArgs(Rectangle oldValue, Rectangle newValue)
        {
            OldValue = oldValue;

            NewValue = newValue;
        }
    }
}
