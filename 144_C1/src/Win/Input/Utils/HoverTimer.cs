/*
 * Opens a split-button item's drop-down once the pointer has rested on the item for the system
 * menu show delay, with a minimum of 100 ms. Transition(item) restarts the timer only when the
 * item changes, so repeated calls for the same item do not extend the delay, and Transition(null)
 * cancels the pending open. On the tick, the pending item is taken and cleared. It is clicked only
 * if its content element is visible and enabled, its host control is undisposed and visible, and
 * its drop-down is non-empty and not already open.
 */
using C1.Framework;
using System;
using System.Windows.Forms;

namespace C1.Win.Input.Utils
{
    internal class HoverTimer : IDisposable
    {
        private readonly Timer _timer = new Timer();

        private ISplitButtonItem _currentItem;
        private bool _inTransition;

        public HoverTimer()
        {
            _timer.Tick += OnTick;
        }
        public void Transition(ISplitButtonItem item)
        {
            if (item == null)
            {
                EndTransition();
            }
            else
            {
                // The same item keeps its running timer, so hover-move events do not postpone the
                // open.
                if (_currentItem != item)
                {
                    StartCore(item);
                }
                _inTransition = true;
            }
        }
        private void StartCore(ISplitButtonItem item)
        {
            // Any pending item is dropped before the new one is armed.
            CancelCore();
            if (item != null)
            {
                _currentItem = item;
                _timer.Interval = Math.Max(100, SystemInformation.MenuShowDelay);
                _timer.Enabled = true;
            }
        }
        private void CancelCore()
        {
            _timer.Enabled = false;
            _currentItem = null;
        }
        private ISplitButtonItem EndTransition()
        {
            // The item is captured before CancelCore clears the field, so the caller still gets
            // it.
            var item = _currentItem;
            CancelCore();
            if (_inTransition)
            {
                _inTransition = false;
            }
            return item;
        }

        private void OnTick(object sender, EventArgs e)
        {

            // EndTransition also disables the timer, so each armed item produces at most one tick.
            var item = EndTransition();
            var element = item.ContentElement;

            if (element != null)
            {
                if (element.IsVisible && element.Enabled)
                {
                    var hostControl = item.HostControl;
                    if (hostControl != null)
                    {
                        if (!hostControl.IsDisposed && hostControl.Visible)
                        {
                            if (!item.DropDownIsEmpty && !item.DroppedDown)
                            {
                                item.PerformClick();
                            }
                        }
                    }
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is unhooked before the timer is disposed, so no tick reaches this
                // object afterwards.
                _timer.Tick -= OnTick;
                _timer.Dispose();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
