/*
 * Shows delayed tooltips over areas of an owner control, each area identified by a cookie object.
 * Handlers of GetToolTips fill a shared hashtable that maps cookies to texts whenever texts are
 * refetched. The owner calls Update as the mouse moves: Update restarts a private timer when the
 * cursor or the cookie changes. On each tick the text is shown only if the cursor has not moved
 * since. Toggling Active creates or disposes the timer, and FindSize measures a text by cancelling
 * its popup.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Represents the tooltip shown over document areas in the preview.
    /// </summary>
    [ToolboxItem(false)]
    public class PreviewToolTip : ToolTip
    {
        #region Private data

        private Control _owner;
        /// <summary>
        /// Maps cookie objects to tooltip strings. It is filled only by GetToolTips handlers during
        /// RefetchTexts, and the tick looks it up by the timer's Tag.
        /// </summary>
        private Hashtable _toolTips = new Hashtable();

        private event GetToolTipsEventHandler _getToolTips;

        /// <summary>
        /// Screen position of the cursor at the last Update; the tick shows a tip only if the
        /// cursor is still exactly here.
        /// </summary>
        private Point _toolTipPosition = Point.Empty;
        private Timer _toolTipTimer;
        /// <summary>
        /// Set by the Popup handler during FindSize; Size.Empty means no size has been captured
        /// yet.
        /// </summary>
        private Size _foundSize = Size.Empty;

        #endregion

        internal event GetToolTipsEventHandler GetToolTips
        {
            add
            {
                _getToolTips += value;
                // Refetching after each subscribe or unsubscribe keeps the table in step with the
                // current set of handlers.
                RefetchTexts();
            }
            remove
            {
                _getToolTips -= value;
                RefetchTexts();
            }
        }

        internal PreviewToolTip(Control owner)
        {
            _owner = owner;

            _init();
        }

        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool Active
        {
            get { return ShowToolTips; }
            set { ShowToolTips = value; }
        }

        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowToolTips
        {
            get { return base.Active; }
            set
            {
                base.Active = value;

                // Creates or tears down the timer, so that it exists exactly while tooltips are
                // shown.
                _init();
            }
        }

        internal void Update(object cookie)
        {
            if (!ShowToolTips)
                return;

            Point newToolTipPosition = Cursor.Position;

            bool start = false;

            if (_toolTipPosition != newToolTipPosition)
            {
                _toolTipTimer.Stop();

                _toolTipPosition = newToolTipPosition;

                start = true;
            }

            // A different cookie means the cursor entered another area, so the visible tip is
            // hidden and the delay restarts. Tag is null before the first Update, which counts as
            // a change.
            if (_toolTipTimer.Tag == null || !_toolTipTimer.Tag.Equals(cookie))
            {
                Hide(_owner);

                // Timer.Interval must be positive, so an InitialDelay of 0 becomes 1 ms.
                _toolTipTimer.Interval = Math.Max(1, this.InitialDelay);
                _toolTipTimer.Tag = cookie;

                start = true;
            }

            if (start)
                _toolTipTimer.Start();
        }

        internal void RefetchTexts()
        {
            _toolTips.Clear();

            if (_getToolTips != null)
                _getToolTips(this, new GetToolTipsEventArgs(_toolTips));
        }

        internal Size FindSize(string text)
        {
            _foundSize = Size.Empty;

            this.Popup += new PopupEventHandler(PreviewToolTip_Popup);

            // The size is captured only if Popup is raised before Show returns; otherwise
            // Size.Empty is returned.
            this.Show(text, _owner);

            return _foundSize;
        }

        private void PreviewToolTip_Popup(object sender, PopupEventArgs e)
        {
            // Only the first popup after a reset is captured. The handler then unsubscribes itself
            // and cancels, so the measured tip is not displayed.
            if (_foundSize == Size.Empty)
            {
                _foundSize = e.ToolTipSize;

                this.Popup -= new PopupEventHandler(PreviewToolTip_Popup);

                e.Cancel = true;
            }
        }

        private void _init()
        {
            // Returns when the timer's existence already matches the active state, so repeated
            // calls do nothing.
            if (ShowToolTips == (_toolTipTimer != null))
                return;

            if (ShowToolTips)
            {
                this.RemoveAll();

                this.RefetchTexts();

                _toolTipTimer = new Timer();
                _toolTipTimer.Tick += new EventHandler(_toolTipTimer_Tick);
            }
            else
            {
                this.Hide(_owner);
                this.RemoveAll();
                _toolTips.Clear();
                _toolTipTimer.Tick -= new EventHandler(_toolTipTimer_Tick);
                _toolTipTimer.Dispose();
                _toolTipTimer = null;
            }
        }

        private void _toolTipTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _toolTipTimer.Stop();

                Point newToolTipPosition = Cursor.Position;

                if (newToolTipPosition == _toolTipPosition)
                {
                    string toolTip = _toolTips[_toolTipTimer.Tag] as string;

                    if (toolTip != null && toolTip.Length > 0)
                    {
                        // The tip is placed half a cursor size to the right of and below the
                        // cursor point, so the cursor does not cover it; for example, a 32x32
                        // cursor shifts it by 16,16.
                        Point p = _owner.PointToClient(newToolTipPosition);

                        Size s = _owner.Cursor.Size;

                        p.Offset(s.Width / 2, s.Height / 2);

                        this.Show(toolTip, _owner, p, this.AutoPopDelay);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Passes the shared table to handlers, which add entries keyed by cookie; it is the same
        /// instance the tooltip reads from.
        /// </summary>
        internal class GetToolTipsEventArgs : EventArgs
        {
            private Hashtable _toolTips;

            public GetToolTipsEventArgs(Hashtable toolTips)
            {
                _toolTips = toolTips;
            }

            public Hashtable ToolTips
            {
                get { return _toolTips; }
            }
        }

        internal delegate void GetToolTipsEventHandler(Object sender, GetToolTipsEventArgs e);
    }
}
