/*
 * Keeps the focused control visible by moving a zoom panel inside an owner control when the touch
 * keyboard appears or focus changes. While AutoShowControl is on, a WinForms timer ticks every 300
 * ms; ticks do nothing until Attach has set the owner and the zoom panel. A tick shifts the zoom
 * panel once when the keyboard shows, restores it through VisualFeedBackAlgorithm when the
 * keyboard hides or moves, and shifts again when the focused control changes. Each shift takes the
 * control's screen bounds, pushes them inside the owner's client area and above the keyboard,
 * divides the offset by the DPI scale, and raises ControlAutoShowing, which can cancel it, before
 * animating or setting the new location.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TouchToolKit.Common;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Processes show control automatically the method event.
    /// </summary>
    internal class ShowControlProcessor
    {
        /// <summary>
        /// Defines whether to display the control automatically.
        /// </summary>
        private bool _autoShowControl;

        /// <summary>
        /// The input focus control of current form.
        /// </summary>
        private Control _lastFocusControl;

        /// <summary>
        /// A flag to determine whether the on-screen keyboard is moving or not.
        /// </summary>
        private bool _showFlag;

        public ShowControlProcessor()
        {

        }
        public bool AutoShowControl
        {
            get
            {
                return _autoShowControl;
            }
            set
            {
                // Only an actual change starts or stops the timer. Turning it on before Attach
                // starts a timer whose ticks return early until the owner and zoom panel are set.
                if (_autoShowControl != value)
                {
                    if (value)
                    {
                        StartTimer();
                    }
                    else
                    {
                        EndTimer();
                    }
                    _autoShowControl = value;
                }
            }
        }

        private Control _ownerControl;

        private Control _zoomPanel;

        private Timer _timer;

        private Rectangle _keyboardShowBounds;

        private AnimationHelper _animationHelper;

        public InnerPanelLayoutMode InnerPanelLayoutMode
        { get; set; }

        public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;
        /// <summary>
        /// Raises ControlAutoShowing; handlers can set Cancel on the args, and the caller reads it
        /// back.
        /// </summary>
        protected virtual void OnZoomFactorChanged(ControlAutoShowingEventArgs e)
        {
            if (ControlAutoShowing != null)
            {
                ControlAutoShowing(this, e);
            }
        }

        #region public method

        /// <summary>
        /// Starts the timer here when AutoShowControl is already on but no timer exists, for
        /// example after Detach disposed it.
        /// </summary>
        internal void Attach(Control ownerControl, Control zoomPanel, AnimationHelper animationHelper)
        {
            _ownerControl = ownerControl;
            _zoomPanel = zoomPanel;
            _animationHelper = animationHelper;
            if (_autoShowControl && _timer == null)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// Stops polling and clears owner and zoom panel, but leaves the AutoShowControl flag as it
        /// is, so a later Attach restarts the timer.
        /// </summary>
        internal void Detach()
        {
            EndTimer();
            _ownerControl = null;
            _zoomPanel = null;
        }

        /// <summary>
        /// Turns the visible screen area into the control's client coordinates, then adds the
        /// border offset. Example: window at screen (100,100) with its client origin at (102,102)
        /// gives (-2,-2) after RectangleToClient and a border of (2,2), so the result starts at
        /// (0,0).
        /// </summary>
        internal Rectangle GetDisplayRectangle(Control control)
        {
            if (control == null || _ownerControl == null)
            {
                return Rectangle.Empty;
            }
            Rectangle sBounds = DisplayRectangleInScreen(control);
            // A control that is completely hidden by the owner or the keyboard yields Empty.
            if (sBounds.Width == 0 || sBounds.Height == 0)
            {
                return Rectangle.Empty;
            }
            sBounds = control.RectangleToClient(sBounds);

            Size bSize = GetBorderSize(control.Handle);
            sBounds.Location = new Point(sBounds.Location.X + bSize.Width, sBounds.Location.Y + bSize.Height);
            return sBounds;
        }

        internal Rectangle DisplayRectangleInScreen(Control control)
        {
            if (control == null)
            {
                return Rectangle.Empty;
            }
            // Expects an attached owner. The control's window rectangle is clipped to the owner's
            // window rectangle, then trimmed to the part beside the keyboard when the keyboard is
            // visible.
            Rectangle bounds = GetWindowBounds(control.Handle);
            Rectangle ownerBounds = GetWindowBounds(_ownerControl.Handle);
            bounds = GetControlShowAreaByOwnerControl(bounds, ownerBounds);
            if (TouchKeyboardHelper.Visible)
            {
                Rectangle touchKeyboardBounds = TouchKeyboardHelper.GetBounds();
                bounds = GetControlShowAreaByTouchKeyboard(bounds, touchKeyboardBounds);
            }
            return bounds;
        }

        #endregion

        #region private method

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Ticks that arrive before Attach or after Detach do nothing.
            if (_ownerControl == null || _zoomPanel == null)
            {
                return;
            }
            // The keyboard check runs before the focus check, so a single tick can shift for the
            // keyboard and then again for a new focus.
            TouchKeyboardProc();
            Control activeControl = GetActiveControl();
            // _lastFocusControl changes only when a different, non-null control has focus. Focus
            // moving outside the owner does not reset it, and focusing the same control again does
            // not trigger a move.
            if (activeControl != null && _lastFocusControl != activeControl)
            {
                FocusChangedProc();
                _lastFocusControl = activeControl;
            }
        }

        private void TouchKeyboardProc()
        {
            if (TouchKeyboardHelper.Visible)
            {
                // _showFlag marks that the shift for this keyboard showing is done.
                // MoveByTouchKeyboard returns false only when the keyboard bounds are empty, so an
                // empty reading is retried on the next tick.
                if (!_showFlag)
                {
                    _showFlag = MoveByTouchKeyboard();
                    if (_showFlag)
                    {
                        // Remembered so later ticks can notice the keyboard moving or resizing.
                        _keyboardShowBounds = TouchKeyboardHelper.GetBounds();
                    }
                }
                else
                {
                    // If the keyboard moves or resizes while shown, the layout is reset. The flag
                    // is cleared, so the next tick shifts again for the new keyboard bounds.
                    if (TouchKeyboardHelper.GetBounds() != _keyboardShowBounds)
                    {
                        ResetPosition();
                        _showFlag = false;
                    }
                }
            }
            else if (_showFlag)
            {
                // The keyboard has hidden after a shift, so the layout is restored once and the
                // flag cleared.
                ResetPosition();
                _showFlag = false;
            }
        }

        private void FocusChangedProc()
        {
            MoveByFocusChanged();
        }

        /// <summary>
        /// Returns true, meaning handled, in every case except empty keyboard bounds: no focused
        /// control, no overlap with the owner, a fully visible control, a cancelled event, or a
        /// completed move. Any running animation is stopped first.
        /// </summary>
        private bool MoveByTouchKeyboard()
        {
            _animationHelper.Stop();
            Control activeControl = GetActiveControl();
            if (activeControl == null)
            {
                return true;
            }
            Rectangle kBounds = TouchKeyboardHelper.GetBounds();
            if (kBounds.Width == 0 || kBounds.Height == 0)
            {
                return false;
            }
            PointF dpiScale = User32.GetDPIScale(_ownerControl);
            Rectangle oBounds = GetWindowClientBounds(_ownerControl);
            // The owner's client rectangle, in screen coordinates, is multiplied by the owner's
            // DPI scale before it is compared with the keyboard bounds.
            oBounds = GetRectangleByDPI(oBounds, dpiScale);
            if (!kBounds.IntersectsWith(oBounds))
            {
                return true;
            }
            PointF cDPIScale = User32.GetDPIScale(activeControl);
            //only for high DPI mode
            Rectangle cBounds = GetControlBounds(activeControl);
            cBounds = GetRectangleByDPI(cBounds, cDPIScale);
            // If the visible area equals the control's bounds, the control is already fully shown
            // and nothing moves.
            if (DisplayRectangleInScreen(activeControl) == cBounds)
            {
                return true;
            }
            // The control is first pushed inside the owner, then lifted above the keyboard; the
            // difference from the original bounds is the offset to apply.
            Rectangle newBounds = ChangeByOwnerControl(cBounds, oBounds);
            newBounds = ChangeByTouchKeyboard(newBounds, oBounds);
            int offSetX = newBounds.Left - cBounds.Left;
            int offSetY = newBounds.Top - cBounds.Top;

            //change to zoompanel relative dpi location
            //because there's postion invalid situation in high dpi mode, the offset must be reset by current dpi
            offSetX = (int)(offSetX / cDPIScale.X);
            offSetY = (int)(offSetY / cDPIScale.Y);

            // Offsets are measured in scaled pixels and divided by the control's DPI scale,
            // truncating toward zero. Example: a control bottom at 900 and a keyboard top at 700
            // give -200, which becomes -160 at scale 1.25, and the zoom panel moves up by 160.
            if (offSetX != 0 || offSetY != 0)
            {
                // A cancelled event still counts as handled, so _showFlag is set and no retry
                // happens for this keyboard showing.
                if (ShoingEventProc(ShowingReason.ScreenKeyboardShown))
                {
                    return true;
                }
                Point newLocation = new Point(_zoomPanel.Location.X + offSetX, _zoomPanel.Location.Y + offSetY);
                // When ScrollAnimation returns true, the location is also assigned directly.
                if (_animationHelper.ScrollAnimation(_zoomPanel as ZoomPanel, newLocation))
                {
                    _zoomPanel.Location = new Point(_zoomPanel.Location.X + offSetX, _zoomPanel.Location.Y + offSetY);
                }
            }
            return true;
        }

        /// <summary>
        /// Same steps as the keyboard path, but with no check that the keyboard overlaps the owner;
        /// the keyboard adjustment applies only while the keyboard is visible.
        /// </summary>
        private bool MoveByFocusChanged()
        {
            _animationHelper.Stop();
            Control activeControl = GetActiveControl();
            if (activeControl == null)
            {
                return true;
            }
            PointF cDPIScale = User32.GetDPIScale(activeControl);
            //only for high DPI mode
            Rectangle cBounds = GetControlBounds(activeControl);
            cBounds = GetRectangleByDPI(cBounds, cDPIScale);
            if (DisplayRectangleInScreen(activeControl) == cBounds)
            {
                return true;
            }
            PointF dpiScale = User32.GetDPIScale(_ownerControl);
            Rectangle oBounds = GetWindowClientBounds(_ownerControl);
            oBounds = GetRectangleByDPI(oBounds, dpiScale);
            Rectangle newBounds = ChangeByOwnerControl(cBounds, oBounds);
            if (TouchKeyboardHelper.Visible)
            {
                newBounds = ChangeByTouchKeyboard(newBounds, oBounds);
            }
            int offSetX = newBounds.Left - cBounds.Left;
            int offSetY = newBounds.Top - cBounds.Top;

            //change to zoompanel relative dpi location
            //because there's postion invalid situation in high dpi mode, the offset must be reset by current dpi
            offSetX = (int)(offSetX / cDPIScale.X);
            offSetY = (int)(offSetY / cDPIScale.Y);

            if (offSetX != 0 || offSetY != 0)
            {
                if (ShoingEventProc(ShowingReason.FocusChanged))
                {
                    return true;
                }
                Point newLocation = new Point(_zoomPanel.Location.X + offSetX, _zoomPanel.Location.Y + offSetY);
                if (_animationHelper.ScrollAnimation(_zoomPanel as ZoomPanel, newLocation))
                {
                    _zoomPanel.Location = new Point(_zoomPanel.Location.X + offSetX, _zoomPanel.Location.Y + offSetY);
                }
            }
            return true;
        }

        /// <summary>
        /// Scales each value separately with Math.Round's default to-even rounding. Example:
        /// (10,20,100,30) at 1.25 becomes (12,25,125,38), since 12.5 rounds to 12 and 37.5 rounds
        /// to 38.
        /// </summary>
        private Rectangle GetRectangleByDPI(Rectangle rect, PointF scale)
        {
            return new Rectangle((int)Math.Round(rect.X * scale.X), (int)Math.Round(rect.Y * scale.Y), (int)Math.Round(rect.Width * scale.X), (int)Math.Round(rect.Height * scale.Y));
        }

        private void ResetPosition()
        {
            _keyboardShowBounds = Rectangle.Empty;
            _animationHelper.Stop();
            // The target location comes from VisualFeedBackAlgorithm for the zoom panel's current
            // bounds, the owner's client size and InnerPanelLayoutMode; the panel moves only when
            // that differs from where it is.
            Point location = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _ownerControl.ClientSize, InnerPanelLayoutMode);
            if (_zoomPanel.Location != location)
            {
                if (_animationHelper.ScrollAnimation(_zoomPanel as ZoomPanel, location))
                {
                    _zoomPanel.Location = location;
                }
            }
        }

        /// <summary>
        /// Fills the args with the focused control and the reason; returns true when a handler
        /// cancelled.
        /// </summary>
        private bool ShoingEventProc(ShowingReason reason)
        {
            ControlAutoShowingEventArgs e = new ControlAutoShowingEventArgs();
            e.ShowingControl = GetActiveControl();
            e.ShowingReason = reason;
            e.Cancel = false;
            OnZoomFactorChanged(e);
            return e.Cancel;
        }

        private Rectangle GetWindowBounds(IntPtr handle)
        {
            User32.tagRECT rct;
            // GetWindowRect gives the screen rectangle including the non-client area, as edges,
            // which are turned into a width and height.
            User32.GetWindowRect(handle, out rct);
            return new Rectangle(rct.left, rct.top, rct.right - rct.left, rct.bottom - rct.top);
        }

        private Rectangle GetWindowClientBounds(Control control)
        {
            User32.POINT point;
            point.x = 0;
            point.y = 0;
            // Maps the client origin to screen coordinates; the size comes from ClientSize, so the
            // border and caption are excluded.
            User32.ClientToScreen(control.Handle, out point);
            return new Rectangle(point.x, point.y, control.ClientSize.Width, control.ClientSize.Height);
        }

        private Rectangle GetControlBounds(Control control)
        {
            // Only the part of the control's window that overlaps the zoom panel's window counts;
            // with no overlap the result is Empty.
            Rectangle zoomPanelBounds = GetWindowBounds(_zoomPanel.Handle);
            Rectangle cBounds = GetWindowBounds(control.Handle);
            Rectangle resultRect = Rectangle.Intersect(zoomPanelBounds, cBounds);
            if (resultRect.Width <= 0 || resultRect.Height <= 0)
            {
                return Rectangle.Empty;
            }
            return resultRect;
        }

        /// <summary>
        /// Moves the rectangle without resizing it. Right and bottom are fixed first, then left and
        /// top, so a control larger than the owner ends up aligned to the owner's left or top edge.
        /// Example: owner 0..800, control 700..900 is shifted by -100 to 600..800.
        /// </summary>
        private Rectangle ChangeByOwnerControl(Rectangle cBounds, Rectangle oBounds)
        {
            if (cBounds.Right > oBounds.Right)
            {
                cBounds.Offset(oBounds.Right - cBounds.Right, 0);
            }
            if (cBounds.Bottom > oBounds.Bottom)
            {
                cBounds.Offset(0, oBounds.Bottom - cBounds.Bottom);
            }
            if (cBounds.Left < oBounds.Left)
            {
                cBounds.Offset(oBounds.Left - cBounds.Left, 0);
            }
            if (cBounds.Top < oBounds.Top)
            {
                cBounds.Offset(0, oBounds.Top - cBounds.Top);
            }
            return cBounds;
        }

        private Rectangle ChangeByTouchKeyboard(Rectangle cBounds, Rectangle oBounds)
        {
            Rectangle kBounds = TouchKeyboardHelper.GetBounds();
            // Moves the control up until its bottom meets the keyboard's top, then back down if
            // its top went above the owner's top, so the top edge wins when both cannot fit.
            if (kBounds.IntersectsWith(cBounds) && cBounds.Bottom > kBounds.Top)
            {
                cBounds.Offset(0, kBounds.Top - cBounds.Bottom);
                if (cBounds.Top < oBounds.Top)
                {
                    cBounds.Offset(0, oBounds.Top - cBounds.Top);
                }
            }
            return cBounds;
        }

        private Rectangle GetControlShowAreaByOwnerControl(Rectangle cBounds, Rectangle oBounds)
        {
            Rectangle resultRect = Rectangle.Intersect(cBounds, oBounds);
            // Returns Empty rather than a rectangle with negative size.
            if (resultRect.Width <= 0 || resultRect.Height <= 0)
            {
                return Rectangle.Empty;
            }
            return resultRect;
        }

        /// <summary>
        /// Returns the part of the control not covered by the keyboard, choosing the piece by which
        /// edges of the control stick out past the keyboard. Example: control (0,500,400,300) and
        /// keyboard (0,700,1000,300): the top sticks out, so the height drops by 800-700 to 200,
        /// giving (0,500,400,200).
        /// </summary>
        private Rectangle GetControlShowAreaByTouchKeyboard(Rectangle cBounds, Rectangle kBounds)
        {
            Size showSize = cBounds.Size;
            Point showPoint = cBounds.Location;
            if (showSize.Width <= 0 || showSize.Height <= 0)
            {
                return Rectangle.Empty;
            }
            if (!kBounds.IntersectsWith(cBounds))
            {
                return cBounds;
            }
            if (kBounds.Contains(cBounds))
            {
                return Rectangle.Empty;
            }

            //四种情况：左上角；右上角；左下角；右下角；外加左上，右上，左下，右下四种情况
            if (cBounds.Left < kBounds.Left || cBounds.Top < kBounds.Top)
            {
                // When the control sticks out to the left or top, width or height is cut back to
                // end at the keyboard's left or top edge.
                if (cBounds.Left < kBounds.Left)
                {
                    showSize.Width -= (cBounds.Right - kBounds.Left);
                }
                if (cBounds.Top < kBounds.Top)
                {
                    showSize.Height -= (cBounds.Bottom - kBounds.Top);
                }
            }
            else if (cBounds.Right < kBounds.Right)
            {
                showPoint.Y = kBounds.Bottom;
                showSize.Height = (cBounds.Bottom - kBounds.Bottom);
            }
            else if (cBounds.Bottom < kBounds.Bottom)
            {
                showPoint.X = kBounds.Right;
                showSize.Width = (cBounds.Right - kBounds.Right);
            }
            else
            {
                showPoint.X = kBounds.Right;
                showPoint.Y = kBounds.Bottom;
                showSize.Width = (cBounds.Right - kBounds.Right);
                showSize.Height = (cBounds.Bottom - kBounds.Bottom);
            }
            return new Rectangle(showPoint, showSize);
        }

        /// <summary>
        /// Maps the window's top-left screen corner into client coordinates; the absolute values
        /// are the non-client offsets. A zero handle gives a zero size.
        /// </summary>
        private Size GetBorderSize(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return new Size(0, 0);
            }
            User32.POINT point;
            point = new User32.POINT();
            User32.tagRECT rect;
            rect = new User32.tagRECT();
            User32.GetWindowRect(handle, out rect);
            point.x = rect.left;
            point.y = rect.top;
            User32.ScreenToClient(handle, ref point);
            return new Size(Math.Abs(point.x), Math.Abs(point.y));
        }

        private Control GetActiveControl()
        {
            return GetPanelActiveControl(_ownerControl);
        }

        /// <summary>
        /// Reads the window that has Win32 focus and finds the WinForms control for it. Only
        /// descendants of the owner are accepted. From there it walks up through any control whose
        /// type is not public and comes from an assembly other than the entry assembly; the walk
        /// can end in null.
        /// </summary>
        private Control GetPanelActiveControl(Control parent)
        {
            IntPtr numguitheadinfo = User32.GetFocus();
            if (numguitheadinfo != IntPtr.Zero)
            {
                Control temp = Control.FromChildHandle(numguitheadinfo);
                if (IsChild(_ownerControl, temp))
                {
                    Type t = temp.GetType();
                    while (t != null && t.IsNotPublic && (!t.Assembly.Equals(Assembly.GetEntryAssembly())))
                    {
                        temp = temp.Parent;
                        t = temp == null ? null : temp.GetType();
                    }
                    return temp;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// True for a descendant at any depth; false for the parent itself and for any control not
        /// under it.
        /// </summary>
        private bool IsChild(Control parent, Control control)
        {
            if (parent == null || control == null)
            {
                return false;
            }
            while (true)
            {
                if (control.Parent == null)
                {
                    return false;
                }
                else if (control.Parent == parent)
                {
                    return true;
                }
                control = control.Parent;
            }
        }

        /// <summary>
        /// Any existing timer is disposed before a new one starts, so only one timer ever ticks.
        /// </summary>
        private void StartTimer()
        {
            if (_timer != null)
            {
                EndTimer();
            }
            _timer = new Timer();
            _timer.Interval = 300;
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Start();
        }

        private void EndTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
        }
        #endregion
    }
}
