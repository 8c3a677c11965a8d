/*
 * Drives a touch magnifier for one target control, plus a picture box that swaps its image by zoom
 * factor. MagnifierController gets pointer callbacks and filtered window messages. A single touch
 * records its start point and starts a popup timer. Moving off the axis-locked start point ends
 * the hold, while later updates move the zoom center and call NotifyMove. Ending the pointer hides
 * the form, sets suppression flags stamped with the tick count, and posts WM_MAGNIFIER, whose
 * arrival in FilterMessage runs NotifyClosed. C1MultiScaleImage reselects its image from ImageItem
 * entries each time ZoomFactor is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
    internal partial class MagnifierController : IWindowMessageHandler, IDisposable, IPenFlickSupport, ITouchEventTarget
    {
        #region ** Fields

        /// <summary>
        /// The control whose client coordinates are converted to screen coordinates for every
        /// pointer position kept below.
        /// </summary>
        private Control _targetControl;
        private Control _parentContol;
        /// <summary>
        /// Cleared by TryStopAnimation after BeginWaitForHandle is called on it, and also when the
        /// parent is disposed while showing.
        /// </summary>
        private HandleTracker _director;
        private C1Magnify _magnify;
        /// <summary>
        /// Rebuilt for each hold by StartPopupTimer and disposed by StopPopupTimer, so at most one
        /// exists at a time.
        /// </summary>
        private Timer _popupTimer;
        /// <summary>
        /// Screen point where the tracked touch began. It anchors axis locking, the form's
        /// placement and the right-click start point.
        /// </summary>
        private Point _initPointerPosition;
        /// <summary>
        /// Latest raw screen position of the tracked pointer, never pinned to an axis. It is what
        /// NotifyMove and NotifyClosed report.
        /// </summary>
        private Point _holdPointerPosition;
        /// <summary>
        /// Last axis-constrained position. A change in it is what triggers a zoom-center update
        /// while showing.
        /// </summary>
        private Point _movePointerPosition; 
        /// <summary>
        /// True from touch-down until the hold is cancelled or the pointer ends, while the popup
        /// timer runs.
        /// </summary>
        private bool _isHolding;
        /// <summary>
        /// While true, pointer updates steer the magnifier and ResetHolding hides it.
        /// </summary>
        private bool _isShowing;
        private Form _magnifyForm;
        private MagnifierRenderer _renderer;
        private Cursor _previousCursor;
        /// <summary>
        /// Both flags stay null until the pointer first moves away from the start point. They are
        /// then decided once per touch and reset in OnPointerBegun.
        /// </summary>
        private bool? _isHorizontalSuppress;
        private bool? _isVerticalSuppress;        
        /// <summary>
        /// Static, so one tracked pointer id is shared by every controller instance. A touch
        /// already tracked for one target blocks tracking on another until it is cleared.
        /// </summary>
        private static uint? _pointerId = null;
        /// <summary>
        /// Set only by ResetHolding(true), when an ending pointer closed a visible magnifier.
        /// </summary>
        internal bool releaseRequested;
        /// <summary>
        /// Tick count of the last zoom-center refresh while showing. Null when hidden, which stops
        /// the 200 ms idle refresh in OnPointerUpdated.
        /// </summary>
        private int? _enableWindowTickCount = null;
        /// <summary>
        /// The suppression flags below are consumed by HandleBeforeMsg to swallow the mouse
        /// messages that follow closing. _suppressTickCount makes them expire after 100 ms.
        /// </summary>
        private bool _suppressButtonDown;
        private int? _suppressTickCount;
        private bool _suppressMouseMove;
        private bool _suppressButtonUp;
        /// <summary>
        /// Lets one suppressed button-down through when it matches the click synthesized at
        /// _previousLButtonTipPoint.
        /// </summary>
        private bool _sendDoubleClick;
        /// <summary>
        /// Screen point of the last left click synthesized in LeftDown move mode. It starts at
        /// (0,0), so the first move far enough from the origin clicks.
        /// </summary>
        private Point _previousLButtonTipPoint = Point.Empty;

        /// <summary>
        /// Standard Win32 mouse message identifiers, compared against Message.Msg.
        /// </summary>
        private const int WM_MOUSEMOVE = 0x200;
        private const int WM_LBUTTONDOWN = 0x201;
        private const int WM_LBUTTONUP = 0x202;
        private const int WM_RBUTTONDOWN = 0x204;
        private const int WM_RBUTTONUP = 0x205;
        private const int WM_NCPOINTERDOWN = 0x242;
        /// <summary>
        /// Private message posted by SendCloseMessage and recognized in FilterMessage to run
        /// NotifyClosed.
        /// </summary>
        private const int WM_MAGNIFIER = 0xDC4;
        /// <summary>
        /// ShowWindow command that shows the window without activating it, so focus stays on the
        /// application window under the magnifier.
        /// </summary>
        private const int SW_SHOWNOACTIVATE = 4;

        #endregion

        /// <summary>
        /// Gets the IntPtr of the child pointer window.
        /// </summary>
        private IntPtr ChildHandle
        {
            get { return _childHandle; }
        }
        private IntPtr _childHandle = IntPtr.Zero;

        #region ** Constructor

        /// <summary>
        /// The form and renderer are created once and reused for every popup. Manual start position
        /// lets MagnifierShowing place the form by its Location. Attaching to the router last means
        /// callbacks only arrive once the fields are ready.
        /// </summary>
        public MagnifierController(Control magnifyTarget, System.ComponentModel.Component owner)
        {
            _targetControl = magnifyTarget;
            _magnify = owner as C1Magnify;
            _magnifyForm = new MagnifierForm();
            _magnifyForm.StartPosition = FormStartPosition.Manual;
            _renderer = new MagnifierRenderer(_magnifyForm);
            TouchInputRouter.Attach(magnifyTarget, this);
        }

        #endregion

        #region ** finalize
        /// <summary>
        /// Stops any animation before teardown so _director is released first.
        /// </summary>
        public void Dispose()
        {
            TryStopAnimation();
            ReleaseResources();
        }

        /// <summary>
        /// Detaching first stops further pointer callbacks from reaching a half-released
        /// controller. ResetHolding(false) hides a visible magnifier without marking a release
        /// request. The static pointer id is cleared so other instances can track again.
        /// </summary>
        protected void ReleaseResources()
        {
            TouchInputRouter.Detach(_targetControl, this);

            ResetHolding(false);
            _pointerId = null;

            if (_renderer != null)
            {
                _renderer.Dispose();
                _renderer = null;
            }

            if (_magnifyForm != null)
            {
                _magnifyForm.Dispose();
                _magnifyForm = null;
                
            }
        }

        #endregion

        #region ** Implement IWndProcHook

        // Returns true if the message has been handled and should not be passed on any more.
        public bool FilterMessage(ref Message m)
        {
            // Suppression runs before anything else, so a swallowed message never reaches the
            // cases below.
            if (HandleBeforeMsg(ref m))
            {
                return true;
            }

            switch (m.Msg)
            {
                // While the magnifier is visible, mouse moves are swallowed unless MessageWhenMove
                // is Move, in which case the synthesized drag must reach the control.
                case WM_MOUSEMOVE:
                    if (_isShowing)
                        if (_magnify.MessageWhenMove != MessageWhenMove.Move)
                            return true;
                    break;
                // This message was posted when the magnifier closed, so the close notification
                // runs later from the message loop rather than inside the pointer callback.
                case WM_MAGNIFIER:
                    NotifyClosed();
                    break;
                default:
                    break;
            }
            return false;
        }

        public void OnMessageFiltered(Message m, bool callWindowProc)
        {
        }

        #endregion

        #region ** Implement IPointerEventListener

        /// <summary>
        /// A press or release both end tracking through the same path.
        /// </summary>
        public void OnPointerPressed(PointerEventArgs e)
        {
            OnPointerEnded(e);
        }

        public void OnPointerReleased(PointerEventArgs e)
        {
            OnPointerEnded(e);
        }

        public void OnPointerEntered(PointerEventArgs e)
        {
        }

        public void OnPointerLeft(PointerEventArgs e)
        {
        }

        /// <summary>
        /// Decides the movement axis, pins the position to it, then either cancels a pending hold
        /// or steers a visible magnifier.
        /// </summary>
        public void OnPointerUpdated(PointerEventArgs args)
        {
            if (_targetControl == null || _targetControl.IsDisposed)
                return;

            Point initialScreenPoint = _targetControl.PointToScreen(args.Position);
            // The axis is decided on the first update whose screen point differs from the start.
            // With a rail disabled, its suppress flag is false, so that coordinate moves freely.
            if (!_isHorizontalSuppress.HasValue || !_isVerticalSuppress.HasValue)
            {
                if (!PointHelper.AreEqual(initialScreenPoint, _initPointerPosition))
                {
                    bool isVertical;
                    bool isHorizontal;
                    AngleClassifier.ClassifyAngle(Math.Abs(initialScreenPoint.X - _initPointerPosition.X),
                                        Math.Abs(initialScreenPoint.Y - _initPointerPosition.Y),
                                        out isVertical,
                                        out isHorizontal);
                    // With the horizontal rail enabled, a move classified as vertical sets
                    // _isHorizontalSuppress, which below pins Y to the start row.
                    if (_magnify.IsHorizontalRailEnabled)
                    {
                        _isHorizontalSuppress = isVertical;
                    }
                    else
                    {
                        _isHorizontalSuppress = false;
                    }
                    if (_magnify.IsVerticalRailEnabled)
                    {
                        _isVerticalSuppress = isHorizontal;
                    }
                    else
                    {
                        _isVerticalSuppress = false;
                    }
                }
            }
            uint pointerId = args.ID;
            // Only the pointer that started the hold is followed; other ids are ignored.
            if (_pointerId == pointerId && _targetControl != null && !_targetControl.IsDisposed)
            {
                Point screenPoint = _targetControl.PointToScreen(args.Position);

                // The raw point is kept before pinning, so reported and cursor positions follow
                // the finger while the constrained copy drives change detection.
                _holdPointerPosition = screenPoint;

                // Both flags are assigned together, so while the axis is undecided X and Y are
                // both pinned and the constrained point equals the start.
                if (!_isHorizontalSuppress.HasValue || _isHorizontalSuppress.Value)
                    screenPoint.Y = _initPointerPosition.Y;

                if (!_isHorizontalSuppress.HasValue || _isVerticalSuppress.Value)
                    screenPoint.X = _initPointerPosition.X;

                // During the hold, any movement of the constrained point cancels the popup. The
                // pointer is released so a later touch can start a new hold.
                if (_isHolding)
                {
                    if (!PointHelper.AreEqual(_initPointerPosition, screenPoint))
                    {
                        StopPopupTimer();
                        _isHolding = false;
                        _pointerId = null;
                        ChangeSendWMPointerDownMessage(IntPtr.Zero);
                        return;
                    }
                }
                else if (_isShowing)
                {
                    // Only a change in the constrained point moves the zoom center and raises a
                    // move.
                    if (screenPoint != _movePointerPosition)
                    {
                        _movePointerPosition = screenPoint;
                        _renderer.SetZoomCenterPoint(_holdPointerPosition, _movePointerPosition);
                        NotifyMove();
                    }
                    else if (_enableWindowTickCount != null
                        && Math.Abs(_enableWindowTickCount.Value - Environment.TickCount) > 200)
                    {
                        _renderer.SetZoomCenterPoint(_holdPointerPosition, _movePointerPosition);
                        _enableWindowTickCount = Environment.TickCount;
                    }
                    // Marks the update as handled while the magnifier is visible.
                    args.HandledForDefWproc = true;
                }
            }
        }

        /// <summary>
        /// Only touch input starts a hold. Touches on the non-client area or on a ScrollBar are
        /// ignored, so scrolling never pops the magnifier.
        /// </summary>
        public void OnPointerBegun(PointerEventArgs e)
        {
            if (e.DeviceType != PointerDeviceType.Touch)
            {
                return;
            }

            if (e.RawMessage.Msg == WM_NCPOINTERDOWN
                || Control.FromChildHandle(e.Info.hwndTarget) is ScrollBar)
                return;

            // A new touch always re-decides the axis.
            _isHorizontalSuppress = null;
            _isVerticalSuppress = null;

            // A stored id that IsValidPointId rejects is treated as stale and dropped, so it
            // cannot block new holds.
            if (_pointerId.HasValue && !IsValidPointId(_pointerId.Value))
            {
                _pointerId = null;
                ChangeSendWMPointerDownMessage(IntPtr.Zero);
            }

            // A second finger cancels the current hold or magnifier and stops animation. With
            // nothing tracked, a multi-finger begin does nothing.
            if (e.PointerCount > 1)
            {
                if (_pointerId.HasValue)
                {
                    ResetHolding(false);
                    _pointerId = null;
                    ChangeSendWMPointerDownMessage(IntPtr.Zero);
                    TryStopAnimation();
                    return;
                }
            }
            else if (!_pointerId.HasValue)
            {
                // The first single touch becomes the tracked pointer. Its three positions start
                // equal, so the first update compares against this point.
                _pointerId = e.ID;
                // e.Info.hwndTarget is IntPtr.Zero when under RDP
                ChangeSendWMPointerDownMessage(e.Info.hwndTarget);
                _isHolding = true;
                StartPopupTimer();
                // The positions are set after the timer starts. A WinForms timer only ticks on the
                // message loop, so no tick can run before they are assigned.
                _initPointerPosition = _targetControl.PointToScreen(e.Position);
                _movePointerPosition = _initPointerPosition;
                _holdPointerPosition = _initPointerPosition;
            }
        }

        /// <summary>
        /// Passes true so that closing a visible magnifier here sets releaseRequested.
        /// </summary>
        public void OnPointerEnded(PointerEventArgs e)
        {
            if (_pointerId.HasValue)
            {
                ResetHolding(true);
                _pointerId = null;
            }
        }

        public void OnHolding(HoldingEventArgs e)
        {
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool EnablePressAndHold
        {
            get { return false; }
        }

        bool IPenFlickSupport.EnablePenFlicks
        {
            get { return true; }
        }

        /// <summary>
        /// Uses the raw hold position rather than the axis-pinned one for both the cursor move and
        /// the Move event.
        /// </summary>
        internal void NotifyMove()
        {
            ProcessToMove(_holdPointerPosition);
            _magnify.OnMove(CreateMagnifierEventArgs(_holdPointerPosition, false));
        }

        /// <summary>
        /// Raises Closed only after the close-time mouse actions have run at the last raw position.
        /// </summary>
        internal void NotifyClosed()
        {
            if (_parentContol != null && !_parentContol.IsDisposed)
            {
                _parentContol.Disposed -= parent_Disposed;
            }

            ExecuteMessageWhenClose(_holdPointerPosition);
            _magnify.OnClosed(CreateMagnifierEventArgs(_holdPointerPosition, false));
        }

        /// <summary>
        /// Resets only a visible magnifier. The static pointer id is cleared so other instances are
        /// not blocked.
        /// </summary>
        private void parent_Disposed(object sender, EventArgs e)
        {
            if (_isShowing)
            {
                ResetHolding(false);
                _pointerId = null;
                _director = null;
            }
        }
        #endregion

        #region ** private methods
        /// <summary>
        /// Any running timer is discarded first, so restarting a hold never leaves two timers
        /// ticking. The interval is the owner's PopupDelay in milliseconds.
        /// </summary>
        private void StartPopupTimer()
        {
            if (_popupTimer != null)
                StopPopupTimer();

            _popupTimer = new Timer();
            _popupTimer.Interval = _magnify.PopupDelay;
            _popupTimer.Tick += new EventHandler(PopupTimerTicked);
            _popupTimer.Start();
        }

        /// <summary>
        /// The handler is removed before disposal, so a disposed timer can no longer call
        /// PopupTimerTicked.
        /// </summary>
        private void StopPopupTimer()
        {
            if (_popupTimer != null)
            {
                _popupTimer.Tick -= new EventHandler(PopupTimerTicked);
                _popupTimer.Stop();
                _popupTimer.Dispose();
                _popupTimer = null;
            }
        }

        /// <summary>
        /// Converts a screen point to client coordinates of the control owning ChildHandle, falling
        /// back to the target control. Example: screen (500,400) with the control at screen
        /// (300,300) gives (200,100). With true it builds the cancelable showing args.
        /// </summary>
        private MagnifierEventArgs CreateMagnifierEventArgs(Point location, bool isMagnifierShowing)
        {
            Control childWindow = Control.FromChildHandle(ChildHandle);
            childWindow = childWindow != null ? childWindow : _targetControl;
            Point mousePosition = childWindow.PointToClient(location);
            return isMagnifierShowing ?
                new MagnifierShowingEventArgs(mousePosition, childWindow) :
                new MagnifierEventArgs(mousePosition, childWindow);
        }

        /// <summary>
        /// Returns false, leaving the form hidden, when resources are gone, a handler cancels, or
        /// the pointer is no longer tracked. Otherwise it styles, sizes, shapes and places the
        /// form, sends a mouse-down and shows it.
        /// </summary>
        private bool MagnifierShowing()
        {
            if (_renderer == null || _magnifyForm == null)
            {
                return false;
            }

            MagnifierShowingEventArgs magnifierShowingArgs = CreateMagnifierEventArgs(_initPointerPosition, true) as MagnifierShowingEventArgs;
            _magnify.OnMagnifierShowing(magnifierShowingArgs);
            if (magnifierShowingArgs.Cancel)
            {
                return false;
            }

            // Checked after the handler runs, because the static id can be cleared while the
            // handler is executing.
            if (!_pointerId.HasValue)
            {
                return false;
            }

            // The hand cursor replaces only the default cursor. The previous one is stored so
            // ResetHolding can restore it.
            if (_magnify.ShowCursor)
            {
                if (_targetControl.Cursor == Cursors.Default)
                {
                    _previousCursor = _targetControl.Cursor;
                    _targetControl.Cursor = Cursors.Hand;
                }
                Cursor.Current = _targetControl.Cursor;
            }
            _renderer.SetBorder(_magnify.ShowCursor, _magnify.ZoomFactor);
            if (_magnify.BorderBackgroundMode == BorderBackground.Light)
            {
                _magnifyForm.BackgroundImage = Properties.Resources.Magnifier_light;
            }
            else if (_magnify.BorderBackgroundMode == BorderBackground.Dark)
            {
                _magnifyForm.BackgroundImage = Properties.Resources.Magnifier_dark;
            }
            else if (_magnify.BorderBackgroundMode == BorderBackground.Custom)
            {
                _magnifyForm.BackgroundImage = _magnify.BorderBackground;
            }
            _magnifyForm.BackgroundImageLayout = ImageLayout.Stretch;

            // setup display point or size.
            _magnifyForm.Size = _magnify.Size;

            // Centers the form horizontally over the touch and leaves a 20 px gap above it.
            // Example: touch (500,400) with a 200x150 client area places the form at (400,230).
            _magnifyForm.Location = new Point(_initPointerPosition.X - _magnifyForm.ClientSize.Width / 2, _initPointerPosition.Y - _magnifyForm.ClientSize.Height - 20);

            // Each shape sets both the form region and the inner render region. Any other value
            // leaves both unchanged.
            if (_magnify.Shape == MagnifierShape.Circle)
            {
                DrawEllipse();
            }
            else if (_magnify.Shape == MagnifierShape.Rectangle)
            {
                DrawRectangle();
            }
            else if (_magnify.Shape == MagnifierShape.RoundedRectangle)
            {
                DrawRoundedRectangle();
            }
            // The mouse-down is sent and the zoom center set before the window is shown.
            TriggerMouseDownMessage(_initPointerPosition);
            _renderer.SetZoomCenterPoint(_holdPointerPosition, _movePointerPosition);

            NativeMethods.ShowWindow(_magnifyForm.Handle, SW_SHOWNOACTIVATE);

            // Starts the 200 ms idle refresh clock used in OnPointerUpdated.
            _enableWindowTickCount = Environment.TickCount;

            return true;
        }

        /// <summary>
        /// Outer ellipse clips the form; the inner one, inset by BorderWidth on every side, clips
        /// the rendered content. Example: 200x200 with border 10 gives inner (10,10,180,180). A
        /// border too wide is clamped to a 1 px inner size.
        /// </summary>
        private void DrawEllipse()
        {
            using (GraphicsPath graphicsPath = new GraphicsPath())
            {
                using (GraphicsPath graphicsPath1 = new GraphicsPath())
                {
                    int borderWidth = _magnify.BorderWidth;
                    Rectangle rect = new Rectangle(0, 0, _magnify.Size.Width, _magnify.Size.Height);
                    graphicsPath1.AddEllipse(rect);
                    rect.Inflate(-1 * _magnify.BorderWidth, -1 * _magnify.BorderWidth);
                    if (rect.Width <= 0)
                    {
                        rect.Width = 1;
                    }
                    if (rect.Height <= 0)
                    {
                        rect.Height = 1;
                    }
                    graphicsPath.AddArc(rect, 0, 360);
                    graphicsPath.CloseFigure();
                    graphicsPath1.CloseFigure();
                    _renderer.SetRenderRegion(new Region(graphicsPath));
                    _magnifyForm.Region = new Region(graphicsPath1);
                }
            }
        }

        /// <summary>
        /// Same as DrawEllipse with rectangles: the form takes the full rectangle and rendering
        /// takes the inset one, clamped to at least 1x1.
        /// </summary>
        private void DrawRectangle()
        {
            using (GraphicsPath graphicsPath = new GraphicsPath())
            {
                using (GraphicsPath graphicsPath1 = new GraphicsPath())
                {
                    Rectangle rect = new Rectangle(0, 0, _magnify.Size.Width, _magnify.Size.Height);
                    graphicsPath1.AddRectangle(rect);
                    rect.Inflate(-1 * _magnify.BorderWidth, -1 * _magnify.BorderWidth);
                    if (rect.Width <= 0)
                    {
                        rect.Width = 1;
                    }
                    if (rect.Height <= 0)
                    {
                        rect.Height = 1;
                    }
                    graphicsPath.AddRectangle(rect);
                    graphicsPath.CloseFigure();
                    graphicsPath1.CloseFigure();
                    _renderer.SetRenderRegion(new Region(graphicsPath));
                    _magnifyForm.Region = new Region(graphicsPath1);
                }
            }
        }

        /// <summary>
        /// Builds the outline from four quarter arcs, each in a box half the control's width and
        /// height. Example: 200x100 with border 10 gives round sizes 100x50, and the inner top-left
        /// arc box is (10,10,90,40).
        /// </summary>
        private void DrawRoundedRectangle()
        {
            using (GraphicsPath graphicsPath = new GraphicsPath())
            {
                using (GraphicsPath graphicsPath1 = new GraphicsPath())
                {
                    int roundWidth = _magnify.Size.Width / 2;
                    int roundHeight = _magnify.Size.Height / 2;
                    int borderWidth = _magnify.BorderWidth;
                    if (roundWidth < 1)
                        roundWidth = 1;
                    if (roundHeight < 1)
                        roundHeight = 1;

                    // Inner arcs are used only when the border fits within a quarter of each side.
                    // Otherwise an ellipse is used if it still has positive size. Example: 60x60
                    // with border 20 gives the ellipse (20,20,20,20). With neither, the render
                    // region is empty.
                    if (roundWidth / 2 >= borderWidth && roundHeight / 2 >= borderWidth)
                    {
                        graphicsPath.AddArc(new Rectangle(borderWidth, borderWidth, roundWidth - borderWidth, roundHeight - borderWidth), 180, 90);
                        graphicsPath.AddArc(new Rectangle(roundWidth, borderWidth, roundWidth - borderWidth, roundHeight - borderWidth), 270, 90);
                        graphicsPath.AddArc(new Rectangle(roundWidth, roundHeight, roundWidth - borderWidth, roundHeight - borderWidth), 0, 90);
                        graphicsPath.AddArc(new Rectangle(borderWidth, roundHeight, roundWidth - borderWidth, roundHeight - borderWidth), 90, 90);
                    }
                    else if (roundWidth - borderWidth > 0 && roundHeight - borderWidth > 0)
                    {
                        graphicsPath.AddEllipse(new Rectangle(borderWidth, borderWidth, (roundWidth - borderWidth) * 2, (roundHeight - borderWidth) * 2));
                    }

                    graphicsPath1.AddArc(new Rectangle(0, 0, roundWidth, roundHeight), 180, 90);
                    graphicsPath1.AddArc(new Rectangle(roundWidth, 0, roundWidth, roundHeight), 270, 90);
                    graphicsPath1.AddArc(new Rectangle(roundWidth, roundHeight, roundWidth, roundHeight), 0, 90);
                    graphicsPath1.AddArc(new Rectangle(0, roundHeight, roundWidth, roundHeight), 90, 90);

                    graphicsPath.CloseFigure();
                    graphicsPath1.CloseFigure();
                    _renderer.SetRenderRegion(new Region(graphicsPath));
                    _magnifyForm.Region = new Region(graphicsPath1);
                }
            }
        }

        /// <summary>
        /// Reset magnifier to normal status after closing the magnifier.
        /// </summary>
        /// <param name="isClosedMagnify">whether the release was requested by the ending pointer.</param>
        private void ResetHolding(bool isClosedMagnify)
        {
            // if the pointer is held but the magnifier is not opened yet.
            if (_isHolding)
            {
                // Nothing is visible yet, so stopping the timer is enough.
                StopPopupTimer();
                _isHolding = false;
                return;
            }

            // if the magnifier is showed 
            if (_isShowing)
            {
                // Clearing the stamp first stops idle refreshes before the form is hidden.
                _enableWindowTickCount = null;
                _magnifyForm.Hide();
                _renderer.Close();

                _isShowing = false;
                if (_previousCursor != null)
                {
                    _targetControl.Cursor = _previousCursor;
                    _previousCursor = null;
                }

                // The next button-down is swallowed. The tick stamp lets HandleBeforeMsg drop all
                // suppression after 100 ms.
                _suppressButtonDown = true;
                _suppressTickCount = Environment.TickCount;
                // Must delay until Notify() finished.
                SendCloseMessage();

                // Set only for a magnifier that was actually showing, not for a cancelled hold.
                if (isClosedMagnify)
                    releaseRequested = true;
            }
        }

        /// <summary>
        /// Moves the cursor to the point. In LeftDown mode it also clicks, but only when the point
        /// has moved beyond the double-click size from the last click and lies inside the child's
        /// client area. Example: with a 4x4 size, (100,100) to (103,102) does not click, while
        /// (105,100) does.
        /// </summary>
        private void ProcessToMove(Point point)
        {
            MoveCursorPos(point);
            if (_magnify.MessageWhenMove == MessageWhenMove.LeftDown)
            {
                if (System.Math.Abs(point.X - _previousLButtonTipPoint.X) > SystemInformation.DoubleClickSize.Width
                    || System.Math.Abs(point.Y - _previousLButtonTipPoint.Y) > SystemInformation.DoubleClickSize.Height)
                {
                    if (IsValidPointClient(ChildHandle, point))
                    {
                        NativeMethods.MouseLeftDown();
                        NativeMethods.MouseLeftUp();
                        _previousLButtonTipPoint = point;
                        // Allows HandleBeforeMsg to pass the down message produced by this click.
                        _sendDoubleClick = true;
                    }
                }
            }
        }

        /// <summary>
        /// A handle with no WinForms control counts as valid. Otherwise the point must fall inside
        /// the half-open client rectangle, so x equal to the width is outside.
        /// </summary>
        private static bool IsValidPointClient(IntPtr childWindow, Point pt)
        {
            Control hostControl = Control.FromChildHandle(childWindow);
            if (hostControl == null)
            {
                return true;
            }
            Point ptClient = hostControl.PointToClient(pt);
            return ptClient.X >= 0 && ptClient.Y >= 0 && ptClient.X < hostControl.ClientSize.Width && ptClient.Y < hostControl.ClientSize.Height; 
        }

        /// <summary>
        /// Scales logical screen coordinates by the target's scaling, truncating toward zero.
        /// Example: scale 1.5 turns (101,200) into (151,300).
        /// </summary>
        private void MoveCursorPos(Point point)
        {
            PointF pointScale = NativeMethods.GetScaling(_targetControl);
            point.X = (int)(point.X * pointScale.X);
            point.Y = (int)(point.Y * pointScale.Y);
            NativeMethods.SetCursorPos(point.X, point.Y);
        }

        /// <summary>
        /// Runs the configured close-time mouse actions at the last raw position. The move after
        /// them is swallowed.
        /// </summary>
        private void ExecuteMessageWhenClose(Point point)
        {
            _suppressMouseMove = true;
            // In Move mode TriggerMouseDownMessage pressed without releasing, so this release ends
            // that synthesized drag.
            if (_magnify.MessageWhenMove == MessageWhenMove.Move)
            {
                MoveCursorPos(point);
                NativeMethods.MouseLeftUp();
            }

            if (_magnify.MessageWhenClose == MessageWhenClose.LeftClick)
            {
                MoveCursorPos(point);
                NativeMethods.MouseLeftDown();

                MoveCursorPos(point);
                NativeMethods.MouseLeftUp();
            }
            else if (_magnify.MessageWhenClose == MessageWhenClose.RightClick)
            {
                // The right button goes down at the start point and is released at the final
                // point, possibly moved for a parent combo box.
                MoveCursorPos(_initPointerPosition);
                NativeMethods.MouseRightDown();

                point = ResetPointForCombobox(point);

                MoveCursorPos(point);
                NativeMethods.MouseRightUp();
            }
            else
            {
                MoveCursorPos(point);
            }
        }

        /// <summary>
        /// For a parent control from assemblies with specific name prefixes, it returns the start X
        /// at 5 px above the parent's bottom edge. Example: parent height 25 gives client Y 20.
        /// With no parent, the point is returned unchanged.
        /// </summary>
        private Point ResetPointForCombobox(Point point)
        {
            int offsetY = 5;
            if (_parentContol != null)
            {
                string name = _parentContol.GetType().Assembly.GetName().Name;
                if (name.StartsWith("GrapeCity.Win.Editors") || name.StartsWith("GrapeCity.Win.PlusPak"))
                {
                    point = _initPointerPosition;
                    Point location = _parentContol.PointToClient(point);
                    location.Y = _parentContol.Height - offsetY;
                    point = _parentContol.PointToScreen(location);
                }
            }
            return point;
        }

        /// <summary>
        /// Converts a screen point to ChildHandle's client coordinates, which the button messages
        /// carry in lParam.
        /// </summary>
        private Point DoublePointInPTIntoTargetControl(Point pt)
        {
            NativeMethods.NativePoint pointClient = default(NativeMethods.NativePoint);
            pointClient.x = pt.X;
            pointClient.y = pt.Y;
            NativeMethods.ScreenToClient(ChildHandle, ref pointClient);
            return new Point(pointClient.x, pointClient.y);
        }

        /// <summary>
        /// Accepts a pointer whose type is nonzero and that is either not a pen or is the primary
        /// pen pointer.
        /// </summary>
        private bool IsValidPointId(uint pointerId)
        {
            NativeMethods.PointerInfo pi;
            NativeMethods.GetPointerInfo(pointerId, out pi);

            bool result = (pi.pointerType != NativeMethods.PointerInputType.Pen
                            || (pi.pointerFlags & NativeMethods.PointerFlags.Primary) != 0)
                            && (uint)pi.pointerType != 0;
            return result;
        }

        /// <summary>
        /// Does nothing unless _director is set, and clears it after the call, so repeated calls
        /// are harmless.
        /// </summary>
        private void TryStopAnimation()
        {
            if (_director != null)
            {
                _director.BeginWaitForHandle();
                _director = null;
            }
        }
        #endregion

        #region WindowsHook
        // Swallows the mouse messages that are produced by closing the magnifier.
        private bool HandleBeforeMsg(ref Message m)
        {
            // After more than 100 ms, any leftover suppression flags are dropped so real input is
            // never blocked indefinitely.
            if (_suppressTickCount != null
                && Math.Abs(Environment.TickCount - _suppressTickCount.Value) > 100)
            {
                if (_suppressButtonDown || _suppressButtonUp || _suppressMouseMove)
                {
                    _suppressButtonDown = false;
                    _suppressButtonUp = false;
                    _suppressMouseMove = false;
                    TryStopAnimation();
                }
                _suppressTickCount = null;
            }

            switch (m.Msg)
            {
                // A suppressed down passes once if it lands exactly on the point of the click
                // synthesized in LeftDown mode. Otherwise it is swallowed, and swallowing moves on
                // to the matching up.
                case WM_LBUTTONDOWN:
                case WM_RBUTTONDOWN:
                    if (_suppressButtonDown)
                    {
                        // lParam packs the client X and Y in its low and high words.
                        int x = NativeMethods.GetXLParam(IntPtrConverter.ToInt32Safe(m.LParam));
                        int y = NativeMethods.GetYLParam(IntPtrConverter.ToInt32Safe(m.LParam));

                        if (_sendDoubleClick && DoublePointInPTIntoTargetControl(_previousLButtonTipPoint) == new Point(x, y))
                        {
                            _sendDoubleClick = false;
                        }
                        else
                        {
                            _suppressButtonDown = false;
                            _suppressButtonUp = true;
                            return true;
                        }
                    }
                    break;
                // Swallowing the up ends the button pair; one more move is then swallowed and the
                // animation stops.
                case WM_LBUTTONUP:
                case WM_RBUTTONUP:
                    if (_suppressButtonUp)
                    {
                        _suppressButtonUp = false;
                        _suppressMouseMove = true;
                        TryStopAnimation();
                        return true;
                    }
                    break;
                // Moves are swallowed once when flagged, and also at any point between a swallowed
                // down and its up.
                case WM_MOUSEMOVE:
                    if (_suppressMouseMove)
                    {
                        _suppressMouseMove = false;
                        return true;
                    }
                    if (_suppressButtonUp || _suppressButtonDown)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Presses the left button at the point. It is released at once only in None and LeftDown
        /// modes; in Move mode the button stays down so moves act as a drag.
        /// </summary>
        private void TriggerMouseDownMessage(Point point)
        {
            _suppressMouseMove = true;
            _sendDoubleClick = false;
            MoveCursorPos(point);
            NativeMethods.MouseLeftDown();
            if (_magnify.MessageWhenMove == MessageWhenMove.None || _magnify.MessageWhenMove == MessageWhenMove.LeftDown)
            {
                NativeMethods.MouseLeftUp();
            }
        }

        /// <summary>
        /// Posting queues the message, so NotifyClosed runs after the current callback has
        /// finished.
        /// </summary>
        private void SendCloseMessage()
        {
            NativeMethods.PostMessage(ChildHandle, WM_MAGNIFIER, IntPtr.Zero, IntPtr.Zero);
        }
    }

    /// <summary>
    /// A PictureBox whose Image is chosen from Images by ZoomFactor, with its own directly set
    /// image kept as the fallback.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultProperty("Images")]
    [ToolboxBitmap(typeof(C1MultiScaleImage), "MultiScaleImage.png"), 
    C1Description("C1MultiScaleImage", "Enables users to open a multi-resolution image, which can display different images for different zoom factor of the control.")]
       [System.ComponentModel.Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
    public class C1MultiScaleImage : PictureBox
    {
        #region ** fields

        private float _zoomFactor;
        /// <summary>
        /// The image assigned directly to the control, remembered so it can be restored when no
        /// item qualifies.
        /// </summary>
        private Image _defaultImage;
        private List<ImageItem> _imageItems = new List<ImageItem>();
        #endregion

        #region ** Constructor

        /// <summary>
        /// Create a new instance of the C1MultiScaleImage class.
        /// </summary>
        public C1MultiScaleImage()
            : base()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1MultiScaleImage), this);
            // Goes through the setter, so the image is selected immediately outside design mode.
            ZoomFactor = 1.0f;
        }
        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets a value indicates how much of the control under point (default is 1.0).
        /// </summary>
        [C1Category("Behavior"), 
        C1Description("C1MultiScaleImage.ZoomFactor", "Specifies the zoom factor of the control."),
        DefaultValue(1f)]
        public float ZoomFactor
        {
            get
            {
                return _zoomFactor;
            }
            set
            {
                // Values below 1 throw; exactly 1 is accepted and shows the default image, since
                // every item factor exceeds 1.
                if (value < 1)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange(
                                                    "ZoomFactor",
                                                    value,
                                                    ZoomLimits.ZoomFactorBelowMinimum,
                                                    1.0f);
                }
                _zoomFactor = value;
                // Skipped in design mode so the designer's Image is never replaced.
                if (!this.DesignMode)
                {
                    SetImage();
                }
            }
        }

        /// <summary>
        /// Gets a group of ImageItems that display specific image in specific zoom factor.
        /// </summary>
        [
          System.ComponentModel.MergableProperty(false),
          C1Description("C1MultiScaleImage.Images", "Gets a group of ImageItems that display specific image in specific zoom factor."),
          DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
          C1Category("Appearance")
        ]
        public List<ImageItem> Images
        {
            get
            {
                // Recreated if it was ever null, so callers always get a list.
                if (_imageItems == null)
                {
                    _imageItems = new List<ImageItem>();
                }
                return (this._imageItems);
            }
        }
        #endregion

        #region ** methods

        /// <summary>
        /// Displays a message box that presents product information.
        /// </summary>
        public void AboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Any current image not taken from the list counts as user-set and becomes the default.
        /// Only setting ZoomFactor calls this, so editing Images alone does not refresh the
        /// picture.
        /// </summary>
        private void SetImage()
        {
            if (!ContainImage())
            {
                _defaultImage = this.Image;
            }

            if (Images.Count > 0)
            {
                // display the image of the item with the greatest zoom factor that does not exceed the current zoom factor, else display the default image.
                float zoomFactor = 1.0f;
                // Starting at 1.0 lets any qualifying item win over the default. Example: items
                // 2.0 (A) and 4.0 (B) give A at 3, B at 5 and the default at 1.5. On equal factors
                // the later item wins because of the >= test.
                Image image = _defaultImage;
                for (int i = 0; i < Images.Count; i++)
                {
                    if (Images[i].Image != null)
                    {
                        if (Images[i].ZoomFactor <= ZoomFactor && Images[i].ZoomFactor >= zoomFactor)
                        {
                            zoomFactor = Images[i].ZoomFactor;
                            image = Images[i].Image;
                        }
                    }
                }
                this.Image = image;
            }
            else
            {
                this.Image = _defaultImage;
            }
        }

        /// <summary>
        /// Uses reference equality between Image objects.
        /// </summary>
        private bool ContainImage()
        {
            for (int i = 0; i < Images.Count; i++)
            {
                if (this.Image == Images[i].Image)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Represents an image to be displayed in a GcMultiScaleImage and how much the GcMultiScaleImage.ZoomFactor is to display the image.
    /// </summary>
    [C1Description("ImageItem", "Represents an image to be displayed in a GcMultiScaleImage and how much the GcMultiScaleImage.ZoomFactor is to display the image.")]
    public class ImageItem
    {
        #region ** fields
        private Image _image;
        private float _zoomfactor;
        #endregion
        #region ** Constructor
        public ImageItem()
        {
            // Goes through the setter, so the default passes the greater-than-1 check.
            ZoomFactor = 2.0f;
        }

        public ImageItem(Image image, float zoomFactor)
        {
            // The factor is set first, so an invalid value throws before any image is stored.
            ZoomFactor = zoomFactor;
            Image = image;
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets or sets the image which will be displayed in a GcMultiScaleImage when GcMultiScaleImage.ZoomFactor is equal to ImageItem.ZoomFactor.
        /// </summary>
        [
          DefaultValue(null),
          C1Description("ImageItem.Image", "The image which will be displayed in a GcMultiScaleImage when GcMultiScaleImage.ZoomFactor is equal to ImageItem.ZoomFactor.")
        ]
        public Image Image
        {
            get
            {
                return _image;
            }

            set
            {
                _image = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicates how much the GcMultiScaleImage.ZoomFactor is to display ImageItem.Image.
        /// </summary>
        [
          C1Description("ImageItem.ZoomFactor", "A value indicates how much the GcMultiScaleImage.ZoomFactor is to display ImageItem.Image."),
          DefaultValue(2.0f)
        ]
        public float ZoomFactor
        {
            get
            {
                return _zoomfactor;
            }
            set
            {
                // The factor must be strictly greater than 1; a value of 1 throws.
                if (value <= 1)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomFactor", value, ZoomLimits.MinSnapDistance, 1.0f);
                }
                else
                {
                    _zoomfactor = value;
                }
            }
        }
        #endregion
    }
}
