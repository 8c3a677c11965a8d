/*
 * Shows a template-defined text bar for status messages and hides it after a period without
 * updates. UpdateText records the time of each call. Non-empty text makes the bar visible and
 * starts a 200 ms DispatcherTimer, whose tick hides the bar once the time since the last update
 * passes a limit. The limit is shorter after the text is set to blank, so clearing the status
 * hides the bar soon while a real message stays up longer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace BELVIVAN.Viewer
{
    [TemplatePart(Name = "statusText", Type = typeof(TextBlock))]
    public class NotificationBar : Control
    {
        /// <summary>
        /// Ticks are 100 ns units: 8,000,000 is 0.8 seconds after blank text, and 60,000,000 below
        /// is 6 seconds after a message.
        /// </summary>
        private const long EmptyHideDelta = 8000000;  
        private const long StatusHideDelta = 60000000;

        static NotificationBar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NotificationBar), new FrameworkPropertyMetadata(typeof(NotificationBar)));
        }

        private TextBlock _statusText;
        private string _lastShownText = string.Empty;
        private const string StatusTextElementName = "statusText";

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _statusText = (TextBlock)GetTemplateChild(StatusTextElementName);
            // The bar starts hidden and appears only through UpdateText.
            Visibility = Visibility.Hidden;
        }

        internal void UpdateText(string statusText)
        {
            _lastSetTick = DateTimeOffset.UtcNow.Ticks;
            // A template without the statusText part leaves the field null; visibility is still
            // managed.
            if (_statusText != null) _statusText.Text = statusText;
            if (String.IsNullOrWhiteSpace(statusText) == true)
            {
                // Blank text neither hides the bar at once nor shows a hidden one; it only
                // switches the tick to the short delay.
                _emptyStatus = true;
            }
            else
            {
                _emptyStatus = false;
                if (_statusVisible == false)
                {
                    if (_notificationTimer == null)
                    {
                        // The timer is created on the first message and reused. It runs on the
                        // dispatcher thread, so the tick can set Visibility directly.
                        _notificationTimer = new DispatcherTimer();
                        _notificationTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                        _notificationTimer.Tick += new EventHandler(StatusTimer_Tick);
                    }
                    Visibility = Visibility.Visible;
                    _notificationTimer.Start();
                    _statusVisible = true;
                }
            }
        }

        private long _lastSetTick = 0L;
        private DispatcherTimer _notificationTimer;
        private bool _emptyStatus = false;
        private bool _statusVisible = false;
        private void StatusTimer_Tick(object sender, EventArgs e)
        {
            if (_statusVisible == true)
            {
                // With a tick every 200 ms, a message set at time zero is hidden on the first tick
                // after 6 s; each later UpdateText restarts the count.
                if ((DateTimeOffset.UtcNow.Ticks - _lastSetTick) > (_emptyStatus==true? EmptyHideDelta : StatusHideDelta))
                {
                    HideStatus();
                }
            }
        }

        private void HideStatus()
        {
            if (_statusVisible == true)
            {
                // Stopping the timer means no ticks run while hidden; the next non-empty
                // UpdateText starts it again.
                _notificationTimer.Stop();
                Visibility = Visibility.Hidden;
                _statusVisible = false;
            }
        }
    }
}
