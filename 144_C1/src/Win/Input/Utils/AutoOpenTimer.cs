/*
 * Opens a holder's drop-down automatically a short delay after the watched control receives focus.
 * The constructor asks the holder once for its focused control and subscribes to that control's
 * GotFocus and LostFocus. GotFocus starts a one-shot timer when AutoOpen is on and the holder is
 * not closing. The tick drops the holder down only if it is still undisposed and visible, its
 * form's active control is still that control, and it is not already open. _wasOpened limits this
 * to one automatic open per focus session, and Dispose unhooks both handlers and disposes the
 * timer.
 */
using C1.Win.Input.Base;
using System;
using System.Windows.Forms;

namespace C1.Win.Input.Utils
{
    internal class AutoOpenTimer : IDisposable
    {
        /// <summary>
        /// Holder whose AutoOpen, DroppedDown, IsClosing and drop-down form drive every decision
        /// here.
        /// </summary>
        private readonly IAutoOpenTimerHolder _holder;
        private readonly Timer _timer = new Timer();
        private readonly Control _control;

        /// <summary>
        /// True while the timer is pending, so repeated GotFocus events do not restart the delay.
        /// </summary>
        private bool _inTransition;
        private bool _isDisposed;
        /// <summary>
        /// Set once the timer has opened the drop-down, and cleared on LostFocus unless focus moved
        /// into a focusable drop-down form.
        /// </summary>
        private bool _wasOpened;

        public AutoOpenTimer(IAutoOpenTimerHolder holder)
        {
            _holder = holder;
            _timer.Tick += OnTick;

            _control = _holder.GetFocusedControl();

            _control.GotFocus += Control_GotFocus;
            _control.LostFocus += Control_LostFocus;
        }

        private void Transition()
        {
            if (_inTransition || _wasOpened || _isDisposed)
            {
                return;
            }
            _timer.Enabled = false;
            if (_holder != null)
            {
                // The delay is never below 100 ms: a MenuShowDelay of 400 gives 400, and a delay
                // of 0 gives 100.
                _timer.Interval = Math.Max(100, SystemInformation.MenuShowDelay);
                _timer.Enabled = true;
            }

            _inTransition = true;
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Disabling the timer first makes each Transition produce a single tick.
            _timer.Enabled = false;
            _inTransition = false;

            bool visible = !_holder.IsDisposed && _holder.Visible;
            var form = _holder.FindForm();
            if (form != null)
            {
                // If focus moved to another control during the delay, the form's active control
                // differs and nothing opens.
                visible &= form.ActiveControl == _holder.GetFocusedControl();
            }

            if (visible && _holder.AutoOpen && !_holder.DroppedDown)
            {
                _holder.DroppedDown = true;
                _wasOpened = true;
            }
        }

        private void Control_LostFocus(object sender, EventArgs e)
        {
            // When the drop-down form is focusable and holds the focus, _wasOpened is kept, so
            // returning from the drop-down does not open it again. This path requires DropDownForm
            // to be a Form.
            if (_holder.DropDownForm.Focusable)
            {
                if (!((Form)_holder.DropDownForm).ContainsFocus)
                {
                    // mouse down on the control, because it don't want focusable
                    _wasOpened = false;
                }
            }
            else
            {
                _wasOpened = false;
            }
        }

        private void Control_GotFocus(object sender, EventArgs e)
        {
            if (_holder.AutoOpen && !_holder.IsClosing && _control.Focused)
            {
                Transition();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flag makes a second Dispose call do nothing, and it also stops Transition
                // from starting the timer after disposal.
                if (!_isDisposed)
                {
                    _control.GotFocus -= Control_GotFocus;
                    _control.LostFocus -= Control_LostFocus;

                    _timer.Tick -= OnTick;
                    _timer.Dispose();
                    _isDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
