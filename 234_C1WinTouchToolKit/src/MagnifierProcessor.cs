/*
 * Implements a touch magnifier for an owner control. A single-finger press starts a timer set to
 * PopupDelay. If the finger stays near the press point until the timer ticks, a non-activating
 * form is shown above the finger with magnified content. While it is shown, finger moves update
 * the magnifier and drive the real cursor, or synthetic clicks, into the control under the finger.
 * On release, configured close input is replayed and a private window message is posted, which
 * later raises OnClosed. For a short time after closing, MineProcessWndProc swallows stray real
 * mouse messages. The phases are tracked by _showingFlag (timer pending) and _showedFlag
 * (visible), plus a static finger id.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
  internal class MagnifierProcessor : IWndProcHooker, IDisposable, IPointerEvents, ITouchEvents
  {
    private Control _owner;
    private Control _targetControl;
    /// <summary>
    /// Raw handle of the window the finger first touched. Set it only through TargetControlHandle
    /// so that _targetControl stays in step.
    /// </summary>
    private IntPtr _tempHandle = IntPtr.Zero;
    private ControlNativeWindow _tempNativeWindow;
    private C1Magnify _gcMagnifierObj;
    private System.Windows.Forms.Timer _timer;
    private Point _downPosition = Point.Empty;
    private Point _updatePosition = Point.Empty;
    private Point _fingerPosition = Point.Empty;
    private bool _showingFlag = false;
    private bool _showedFlag = false;
    private Form _magifierForm;
    private Magnifier _magnifier;
    private Cursor _oldCursor;
    private bool? _translateXLocked = null;
    private bool? _translateYLocked = null;
    /// <summary>
    /// Static, so one tracked finger id is shared by every processor instance. Null means no finger
    /// is being followed.
    /// </summary>
    private static uint? _fingerId;
    /// <summary>
    /// Set only when a shown magnifier is closed with messageFlag true, as on release or cancel;
    /// nothing here resets it.
    /// </summary>
    internal bool IsClosedMessage;
    /// <summary>
    /// Tick count of the last magnifier refresh. It is null while hidden and drives the 200 ms
    /// refresh while the finger rests.
    /// </summary>
    private int? _timeTick;
    private bool _needHandleMouseEvent;
    /// <summary>
    /// Tick count at the moment the magnifier was hidden. Once more than 100 ms have passed,
    /// MineProcessWndProc drops its post-close filtering.
    /// </summary>
    private int? _magnifierColosedTime;
    private bool _needHandMouseMove;
    private bool _buttonDownHandled;
    private bool _needIgnoreMouseDown;
    private Point _lastMovePoint = Point.Empty;
    /// <summary>
    /// Private message id posted to the target window by PostCloseMagniferMessage and handled in
    /// PreProcessWndProc.
    /// </summary>
    private const int WM_CloseMagnifer = 0xDC4;

    public MagnifierProcessor(Control control, System.ComponentModel.Component magnifierObj)
    {
      _owner = control;
      _gcMagnifierObj = magnifierObj as C1Magnify;
      _magifierForm = new MagnifierForm();
      // Placement is manual because ShowMagnifier sets Location from the press point each time.
      _magifierForm.StartPosition = FormStartPosition.Manual;
      _magnifier = new Magnifier(_magifierForm);
      TouchEventsProcessor.AttachEventsProcessor(control, this);
    }

    ~MagnifierProcessor()
    {
      this.Dispose(false);
    }

    /// <summary>
    /// The subclassed target window is released before the managed cleanup. The finalizer path,
    /// Dispose(false), does nothing.
    /// </summary>
    public void Dispose()
    {
      DetachChildNativeWindow();
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Cleanup detaches from the touch processor and closes any magnifier without flagging a close
    /// message. It also clears the shared finger id so other instances do not follow a stale
    /// finger.
    /// </summary>
    protected void Dispose(bool disposing)
    {
      if (!disposing)
        return;

      TouchEventsProcessor.DettachEventsProcessor(_owner, this);
      CloseMagnifier(false);
      _fingerId = null;
      if (_magnifier != null)
      {
        _magnifier.Dispose();
        _magnifier = null;
      }
      if (_magifierForm != null)
      {
        _magifierForm.Dispose();
        _magifierForm = null;
      }
    }

    /// <summary>
    /// Control.FromChildHandle can return null for a window with no WinForms control, so
    /// _targetControl may be null even while a handle is set.
    /// </summary>
    private IntPtr TargetControlHandle
    {
      get { return _tempHandle; }
      set
      {
        _tempHandle = value;
        if (value != IntPtr.Zero)
        {
          _targetControl = Control.FromChildHandle(value);
        }
        else
        {
          _targetControl = null;
        }
      }
    }

    #region IWndProcHooker
    /// <summary>
    /// Returning true swallows the message. The post-close filter runs first. While the magnifier
    /// is visible, real mouse moves are swallowed unless MessageWhenMove is Move. The posted close
    /// message raises the closed notification through the message queue instead of inline from
    /// CloseMagnifier.
    /// </summary>
    public bool PreProcessWndProc(ref Message m)
    {
      if (MineProcessWndProc(ref m))
      {
        return true;
      }
      switch (m.Msg)
      {
        case User32.WM_MOUSEMOVE:
          if (_showedFlag && _gcMagnifierObj.MessageWhenMove != MessageWhenMove.Move)
          {
            return true;
          }
          break;
        case WM_CloseMagnifer:
          this.ClosedMessage();
          break;
      }
      return false;
    }

    public void PostProcessWndProc(Message m, bool handled)
    {
      
    }
    #endregion

    #region IPointerEvents

    /// <summary>
    /// Cancellation and capture loss are treated as a release, so the magnifier never stays open
    /// after the pointer is gone.
    /// </summary>
    public void OnPointerCanceled(PointerEventArgs e)
    {
      this.OnPointerReleased(e);
    }

    public void OnPointerCaptureLost(PointerEventArgs e)
    {
      this.OnPointerReleased(e);
    }

    public void OnPointerEntered(PointerEventArgs e)
    {
      
    }

    public void OnPointerExited(PointerEventArgs e)
    {
      
    }

    /// <summary>
    /// Rail locks are decided once per press, on the first move far enough from the press point; a
    /// rail that is disabled is always unlocked. Both locks are set together, so either both are
    /// still undecided or both are known.
    /// </summary>
    public void OnPointerMoved(PointerEventArgs e)
    {
      if ((_owner == null) || _owner.IsDisposed)
      {
        return;
      }
      Point position = _owner.PointToScreen(e.Position);
      if ((_translateXLocked == null) || (_translateYLocked == null))
      {
        if (!TouchHelper.AreClose(position, this._downPosition))
        {
          bool xLock, yLock;
          ManipulationHelper.GetTranslateLocked(Math.Abs(position.X - _downPosition.X), Math.Abs(position.Y - this._downPosition.Y), out xLock, out yLock);
          if (_gcMagnifierObj.IsHorizontalRailEnabled)
          {
            _translateXLocked = xLock;
          }
          else
          {
            _translateXLocked = false;
          }

          if (_gcMagnifierObj.IsVerticalRailEnabled)
          {
            _translateYLocked = yLock;
          }
          else
          {
            _translateYLocked = false;
          }
        }
      }
      
      // Only the finger that started the magnifier is followed. Before the locks are decided both
      // coordinates stay at the press point; afterwards, a locked X keeps Y fixed and a locked Y
      // keeps X fixed. _fingerPosition keeps the unpinned point for the lens centre.
      if (_fingerId == e.ID && _owner != null && !_owner.IsDisposed)
      {
        Point point = _owner.PointToScreen(e.Position);
        _fingerPosition = point;
        if ((_translateXLocked == null) || _translateXLocked.Value)
        {
          point.Y = _downPosition.Y;
        }
        if ((_translateXLocked == null) || _translateYLocked.Value)
        {
          point.X = _downPosition.X;
        }
        // While the timer is pending, drifting away from the press point cancels the pending show
        // and forgets the finger and target.
        if (_showingFlag)//press
        {
          if (!TouchHelper.AreClose(_downPosition, point))
          {
            this.EndTimer();
            _showingFlag = false;
            _fingerId = null;
            TargetControlHandle = IntPtr.Zero;
          }
        }
        else if (_showedFlag)//show
        {
          if (point != _updatePosition)
          {
            _updatePosition = point;
            this._magnifier.UpdateMaginifier(_fingerPosition, _updatePosition);
            this.MoveMessage();
          }
          else
          {
            // A resting finger still refreshes the lens every 200 ms so that changes under it stay
            // visible.
            if (_timeTick != null && Math.Abs(_timeTick.Value - Environment.TickCount) > 200)
            {
              this._magnifier.UpdateMaginifier(_fingerPosition, _updatePosition);
              _timeTick = Environment.TickCount;
            }
          }
          // While the magnifier is visible the move is marked as handled for default window
          // processing.
          e.HandledForDefWproc = true;
        }
      }
    }


    /// <summary>
    /// Only touch presses count. A press that arrives as WM_POINTERUP, or one on a ScrollBar, is
    /// ignored.
    /// </summary>
    public void OnPointerPressed(PointerEventArgs e)
    {
      if (e.DeviceType != PointerDeviceType.Touch)
      {
        return;
      }

      if (e.M.Msg == User32.WM_POINTERUP || Control.FromChildHandle(e.Info.hwndTarget) is ScrollBar)
      {
        return;
      }
      //reset locked when new show.
      _translateXLocked = null;
      _translateYLocked = null;
      // A stored finger that is no longer in contact, for example after a missed release, is
      // forgotten so a new press can start.
      if (_fingerId != null && !this.CheckFinger(_fingerId.Value))
      {
        _fingerId = null;
        this.TargetControlHandle = IntPtr.Zero;
      }
      // A second finger cancels the magnifier. If the timer was still pending, the target and its
      // window hook are dropped as well. After a visible close they are kept for the post-close
      // filter.
      if (e.PointerCount > 1)
      {
        if (_fingerId != null)//is showing
        {
          bool shown = _showedFlag;
          this.CloseMagnifier(false);
          _fingerId = null;
          if (!shown)
          {
            this.TargetControlHandle = IntPtr.Zero;
            this.DetachChildNativeWindow();
          }
        }
      }
      else if (_fingerId == null)
      {
        _fingerId = e.ID;
        TargetControlHandle = e.Info.hwndTarget;
        _showingFlag = true;
        this.StartTimer();
        _downPosition = _owner.PointToScreen(e.Position);
        _updatePosition = _downPosition;
        _fingerPosition = _downPosition;
      }
    }

    /// <summary>
    /// Passing true lets CloseMagnifier set IsClosedMessage when a visible magnifier is closed by
    /// lifting the finger.
    /// </summary>
    public void OnPointerReleased(PointerEventArgs e)
    {
      if (_fingerId != null)
      {
        this.CloseMagnifier(true);
        _fingerId = null;
      }
    }

    #endregion

    #region ITouchEvents

    public void OnHolding(HoldingEventArgs e)
    {
      
    }

    public bool EnablePressAndHold
    {
      get { return false; }
    }

    #endregion

    #region ISupportPenFlicks 成员

    bool IPointerEvents.EnablePenFlicks
    {
      get { return true; }
    }

    #endregion

    /// <summary>
    /// Cursor movement or synthetic clicks are sent first, then OnMove is raised with the finger
    /// point in the target's client coordinates.
    /// </summary>
    internal void MoveMessage()
    {
      this.PostMoveMessage(_fingerPosition);
      _gcMagnifierObj.OnMove(CreateMagnifierEventArgs(_fingerPosition, false));
    }

    /// <summary>
    /// The target's Disposed handler is removed before the close input is replayed and OnClosed is
    /// raised.
    /// </summary>
    internal void ClosedMessage()
    {
      if (_targetControl != null && !_targetControl.IsDisposed)
      {
        _targetControl.Disposed -= new EventHandler(this.control_Disposed);
      }
      this.PostCloseMessage(_fingerPosition);
      _gcMagnifierObj.OnClosed(CreateMagnifierEventArgs(_fingerPosition, false));
    }

    #region PopOver

    /// <summary>
    /// The timer fires once because EndTimer disposes it. If showing fails, the finger stays
    /// tracked but nothing is visible. On success, the processor watches the target for disposal
    /// and hooks the target's window when it differs from the owner, so that window's messages can
    /// be filtered too.
    /// </summary>
    private void timer_Tick(object sender, EventArgs e)
    {
      EndTimer();
      _showingFlag = false;
      if (!ShowMagnifier())
      {
        _showingFlag = false;
        return;
      }
      _showedFlag = true;
      if (_targetControl != null)
      {
        _targetControl.Disposed += new EventHandler(this.control_Disposed);
      }
      if (_owner.Handle != TargetControlHandle)
      {
        _tempNativeWindow = new ControlNativeWindow(TargetControlHandle, this);
      }
    }

    /// <summary>
    /// If the target is disposed while the magnifier is visible, the magnifier closes without a
    /// close message. The window wrapper is dropped without detaching.
    /// </summary>
    private void control_Disposed(object sender, EventArgs e)
    {
      if (_showedFlag)
      {
        this.CloseMagnifier(false);
        _fingerId = null;
        _tempNativeWindow = null;
      }
    }


    /// <summary>
    /// Any running timer is torn down first, so only one Tick handler exists. PopupDelay is taken
    /// in milliseconds, as Windows Forms timers use.
    /// </summary>
    private void StartTimer()
    {
      if (_timer != null)
      {
        this.EndTimer();
      }
      _timer = new System.Windows.Forms.Timer(); 
      _timer.Interval = _gcMagnifierObj.PopupDelay;
      _timer.Tick += new EventHandler(this.timer_Tick);
      _timer.Start();
    }

    private void EndTimer()
    {
      if (_timer != null)
      {
        _timer.Tick -= new EventHandler(this.timer_Tick);
        _timer.Stop();
        _timer.Dispose();
        _timer = null;
      }
    }


    #endregion

    /// <summary>
    /// The screen point is converted to client coordinates of the control behind the target handle.
    /// If the handle maps to no control, the owner is used instead.
    /// </summary>
    private MagnifierEventArgs CreateMagnifierEventArgs(Point position, bool isShowing)
    {
      Control currentControl = Control.FromChildHandle(this.TargetControlHandle);
      currentControl = (currentControl != null) ? currentControl : _owner;
      Point point = currentControl.PointToClient(position);
      if (isShowing)
      {
        return new MagnifierShowingEventArgs(point, currentControl);
      }
      return new MagnifierEventArgs(point, currentControl);
    }

    /// <summary>
    /// Showing is skipped if the lens or form is gone, if a Showing handler sets Cancel, or if no
    /// finger is tracked after the event. The hand cursor replaces only the default cursor, and the
    /// old one is kept for restoring. The form is centred over the press point with its bottom 20
    /// px above it. For example, a 200×150 client area at press point (500,400) is placed at
    /// (400,230). The form is shown without activation, so focus stays where it was.
    /// </summary>
    private bool ShowMagnifier()
    {
      if (_magnifier == null || _magifierForm == null)
      {
        return false;
      }
      MagnifierShowingEventArgs e = this.CreateMagnifierEventArgs(this._downPosition, true) as MagnifierShowingEventArgs;
      _gcMagnifierObj.OnMagnifierShowing(e);
      if (e.Cancel)
      {
        return false;
      }
      if (_fingerId == null)
      {
        return false;
      }
      if (_gcMagnifierObj.ShowCursor)
      {
        if (_owner.Cursor == Cursors.Default)
        {
          _oldCursor = _owner.Cursor;
          _owner.Cursor = Cursors.Hand;
        }
        Cursor.Current = _owner.Cursor;
      }
      _magnifier.CreateMagnifier(_gcMagnifierObj.ShowCursor, _gcMagnifierObj.ZoomFactor);
      if (_gcMagnifierObj.BorderBackgroundMode == BorderBackground.Light)
      {
        _magifierForm.BackgroundImage = Properties.Resources.Magnifier_light;
      }
      else if (_gcMagnifierObj.BorderBackgroundMode == BorderBackground.Dark)
      {
        _magifierForm.BackgroundImage = Properties.Resources.Magnifier_dark;
      }
      else if (_gcMagnifierObj.BorderBackgroundMode == BorderBackground.Custom)
      {
        _magifierForm.BackgroundImage = _gcMagnifierObj.BorderBackground;
      }
      _magifierForm.BackgroundImageLayout = ImageLayout.Stretch;
      _magifierForm.Size = _gcMagnifierObj.Size;
      _magifierForm.Location = new Point(_downPosition.X - _magifierForm.ClientSize.Width / 2, _downPosition.Y - _magifierForm.ClientSize.Height - 20);
      if (_gcMagnifierObj.Shape == MagnifierShape.Circle)
      {
        this.SetCircleRegion();
      }
      else if (_gcMagnifierObj.Shape == MagnifierShape.Rectangle)
      {
        this.SetRectangleRegion();
      }
      else if (_gcMagnifierObj.Shape == MagnifierShape.RoundedRectangle)
      {
        this.SetRoundedRectangleRegion();
      }
      this.PostDownMessage(_downPosition);
      this._magnifier.UpdateMaginifier(this._fingerPosition, _updatePosition);
      User32.ShowWindow(_magifierForm.Handle, (int) ShowWindowCommand.SW_SHOWNOACTIVATE);
      _timeTick = Environment.TickCount;

      return true;
    }

    /// <summary>
    /// The form is clipped to the full-size ellipse, and the lens gets a second ellipse inset by
    /// BorderWidth on each side. For example, size 200×200 with border 10 gives an inner box of
    /// (10,10,180,180). If the border consumes the size, the inner box is clamped to at least 1 px.
    /// </summary>
    private void SetCircleRegion()
    {
      using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
      {
        using (System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath())
        {
          int borderWidth = _gcMagnifierObj.BorderWidth;
          Rectangle rect = new Rectangle(0, 0, _gcMagnifierObj.Size.Width, _gcMagnifierObj.Size.Height);
          graphicsPath2.AddEllipse(rect);
          rect.Inflate(-1 * _gcMagnifierObj.BorderWidth, -1 * _gcMagnifierObj.BorderWidth);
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
          graphicsPath2.CloseFigure();
          this._magnifier.SetRegion(new Region(graphicsPath));
          this._magifierForm.Region = new Region(graphicsPath2);
        }
      }
    }

    /// <summary>
    /// This is the rectangular counterpart of SetCircleRegion: the outer rectangle clips the form,
    /// and the inset rectangle, clamped to at least 1 px, becomes the lens region.
    /// </summary>
    private void SetRectangleRegion()
    {
      using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
      {
        using (System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath())
        {
          var rect = new Rectangle(0, 0, _gcMagnifierObj.Size.Width, _gcMagnifierObj.Size.Height);
          graphicsPath2.AddRectangle(rect);
          rect.Inflate(-1 * _gcMagnifierObj.BorderWidth, -1 * _gcMagnifierObj.BorderWidth);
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
          graphicsPath2.CloseFigure();
          this._magnifier.SetRegion(new Region(graphicsPath));
          this._magifierForm.Region = new Region(graphicsPath2);
        }
      }
    }

    /// <summary>
    /// The outer outline uses quarter arcs in half-size boxes, so corner radii are a quarter of the
    /// width and height. For example, 200×100 gives radii of 50×25. The lens is inset by
    /// BorderWidth. When the border exceeds half a corner box it becomes an inset ellipse instead.
    /// When nothing is left, the lens path stays empty.
    /// </summary>
    private void SetRoundedRectangleRegion()
    {
      using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
      {
        using (System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath())
        {
          int num = this._gcMagnifierObj.Size.Width / 2;
          int num2 = this._gcMagnifierObj.Size.Height / 2;
          int borderWidth = this._gcMagnifierObj.BorderWidth;
          if (num < 1)
          {
            num = 1;
          }
          if (num2 < 1)
          {
            num2 = 1;
          }
          if (num / 2 >= borderWidth && num2 / 2 >= borderWidth)
          {
            graphicsPath.AddArc(new Rectangle(borderWidth, borderWidth, num - borderWidth, num2 - borderWidth), 180f, 90f);
            graphicsPath.AddArc(new Rectangle(num, borderWidth, num - borderWidth, num2 - borderWidth), 270f, 90f);
            graphicsPath.AddArc(new Rectangle(num, num2, num - borderWidth, num2 - borderWidth), 0f, 90f);
            graphicsPath.AddArc(new Rectangle(borderWidth, num2, num - borderWidth, num2 - borderWidth), 90f, 90f);
          }
          else if (num - borderWidth > 0 && num2 - borderWidth > 0)
          {
            graphicsPath.AddEllipse(new Rectangle(borderWidth, borderWidth, (num - borderWidth) * 2, (num2 - borderWidth) * 2));
          }
          graphicsPath2.AddArc(new Rectangle(0, 0, num, num2), 180f, 90f);
          graphicsPath2.AddArc(new Rectangle(num, 0, num, num2), 270f, 90f);
          graphicsPath2.AddArc(new Rectangle(num, num2, num, num2), 0f, 90f);
          graphicsPath2.AddArc(new Rectangle(0, num2, num, num2), 90f, 90f);
          graphicsPath.CloseFigure();
          graphicsPath2.CloseFigure();
          this._magnifier.SetRegion(new Region(graphicsPath));
          this._magifierForm.Region = new Region(graphicsPath2);
        }
      }
    }

    /// <summary>
    /// A pending show only stops the timer. A visible magnifier is hidden, the lens is destroyed,
    /// and the cursor is restored. The post-close filter is armed and timed, and the private close
    /// message is posted. _fingerId is left for callers to clear.
    /// </summary>
    private void CloseMagnifier(bool messageFlag)
    {
      if (_showingFlag)
      {
        this.EndTimer();
        _showingFlag = false;
      }
      else if (_showedFlag)
      {
        _timeTick = null;
        _magifierForm.Hide();
        _magnifier.DestroyMagnifier();
        _showedFlag = false;
        if (_oldCursor != null)
        {
          _owner.Cursor = _oldCursor;
          _oldCursor = null;
        }
        _needHandleMouseEvent = true;
        _magnifierColosedTime = Environment.TickCount;
        this.PostCloseMagniferMessage();
        if (messageFlag)
        {
          IsClosedMessage = true;
        }
      }
    }

    #region Post message

    /// <summary>
    /// The real cursor always follows the finger. In LeftDown mode a click is also sent, but only
    /// after moving more than the double-click size from the last click point and only inside the
    /// target's client area. For example, with a 4×4 size, moving from (100,100) to (105,100)
    /// qualifies. The click point is recorded so the filter lets its button-down through.
    /// </summary>
    private void PostMoveMessage(Point pointToScreen)
    {
      this.SetCursorPosition(pointToScreen);
      if (_gcMagnifierObj.MessageWhenMove == MessageWhenMove.LeftDown)
      {
        if (Math.Abs(pointToScreen.X - _lastMovePoint.X) > SystemInformation.DoubleClickSize.Width ||
            Math.Abs(pointToScreen.Y - _lastMovePoint.Y) > SystemInformation.DoubleClickSize.Height)
        {
          if (HitTest(TargetControlHandle, pointToScreen))
          {
            User32.SetMouseLBtnDown();
            User32.SetMouseLBtnUp();
            _lastMovePoint = pointToScreen;
            _needIgnoreMouseDown = true;
          }
        }
      }
    }

    /// <summary>
    /// A handle that maps to no control counts as a hit. Otherwise the point must lie within the
    /// control's client rectangle.
    /// </summary>
    private static bool HitTest(IntPtr handle, Point pointToScreen)
    {
      var control = Control.FromChildHandle(handle);
      if (control == null)
      {
        return true;
      }
      var pt = control.PointToClient(pointToScreen);
      return pt.X >= 0 && pt.Y >= 0 && pt.X < control.ClientSize.Width && pt.Y < control.ClientSize.Height;
    }

    /// <summary>
    /// Logical screen coordinates are scaled by the owner's DPI factor and truncated before the
    /// cursor is placed. For example, at a scale of 1.5, (100,200) becomes (150,300).
    /// </summary>
    private void SetCursorPosition(Point pointToScreen)
    {
      PointF scale = User32.GetDPIScale(_owner);
      pointToScreen.X = (int)(pointToScreen.X * scale.X);
      pointToScreen.Y = (int)(pointToScreen.Y * scale.Y);
      User32.SetCursorPos(pointToScreen.X, pointToScreen.Y);
    }

    /// <summary>
    /// In Move mode the left button held since PostDownMessage is released first. LeftClick then
    /// clicks at the finger point. RightClick presses at the original press point and releases at a
    /// point that GetRightDownPosition may adjust. Otherwise only the cursor moves.
    /// </summary>
    private void PostCloseMessage(Point pointToScreen)
    {
      this._needHandMouseMove = true;
      if (this._gcMagnifierObj.MessageWhenMove == MessageWhenMove.Move)
      {
        this.SetCursorPosition(pointToScreen);
        User32.SetMouseLBtnUp();
      }
      if (this._gcMagnifierObj.MessageWhenClose == MessageWhenClose.LeftClick)
      {
        this.SetCursorPosition(pointToScreen);
        User32.SetMouseLBtnDown();
        this.SetCursorPosition(pointToScreen);
        User32.SetMouseLBtnUp();
      }
      else if (this._gcMagnifierObj.MessageWhenClose == MessageWhenClose.RightClick)
      {
        this.SetCursorPosition(_downPosition);
        User32.SetMouseRBtnDown();
        pointToScreen = GetRightDownPosition(pointToScreen);
        this.SetCursorPosition(pointToScreen);
        User32.SetMouseRBtnUp();
      }
      else
      {
        this.SetCursorPosition(pointToScreen);
      }
    }

    /// <summary>
    /// For targets from assemblies whose names start with either checked prefix, the right-button
    /// release is moved to the press point's X and to 5 px above the target's bottom edge. For
    /// example, a height of 30 gives client Y 25.
    /// </summary>
    private Point GetRightDownPosition(Point pointToScreen)
    {
        int outerBorderWidth = 5;
        if (_targetControl != null)
        {
            var asmName = _targetControl.GetType().Assembly.GetName().Name;
            if (asmName.StartsWith("GrapeCity.Win.Editors") ||
                asmName.StartsWith("GrapeCity.Win.PlusPak"))
            {
                pointToScreen = _downPosition;
                var clientPoint = _targetControl.PointToClient(pointToScreen);
                clientPoint.Y = _targetControl.Height - outerBorderWidth;
                pointToScreen = _targetControl.PointToScreen(clientPoint);
            }
        }
        return pointToScreen;
    }

    /// <summary>
    /// WM_*BUTTON* messages carry client coordinates, so _lastMovePoint is converted against the
    /// target handle before it is compared.
    /// </summary>
    private Point GetClientPoint(Point screenPoint)
    {
      User32.POINT pt = new User32.POINT();
      pt.x = screenPoint.X;
      pt.y = screenPoint.Y;
      User32.ScreenToClient(TargetControlHandle, ref pt);
      return new Point(pt.x, pt.y);
    }
    #endregion

    /// <summary>
    /// A pointer counts as still valid when it is not touch, or is touch and still in contact, and
    /// its type is not PT_NONE.
    /// </summary>
    private bool CheckFinger(uint id)
    {
      User32.POINTER_INFO pi;
      User32.GetPointerInfo(id, out pi);
      var result = ((pi.pointerType != User32.POINTER_INPUT_TYPE.PT_TOUCH) || ((pi.pointerFlags & User32.PointerFlags.POINTER_FLAG_INCONTACT) != User32.PointerFlags.None));
      return result && (pi.pointerType != User32.POINTER_INPUT_TYPE.PT_NONE);
    }

    private void DetachChildNativeWindow()
    {
      if (this._tempNativeWindow != null)
      {
        this._tempNativeWindow.DetachHandle();
        this._tempNativeWindow = null;
      }
    }

    /// <summary>
    /// More than 100 ms after closing, all post-close flags clear and the window hook is released.
    /// Until then the filter works in order: the first real button-down is swallowed unless it
    /// lands on the last synthetic click point, the matching up is swallowed and the hook released,
    /// then one move is swallowed. Moves are also swallowed while a down is still awaited.
    /// </summary>
    private bool MineProcessWndProc(ref Message m)
    {
      if (_magnifierColosedTime != null && Math.Abs(Environment.TickCount - _magnifierColosedTime.Value) > 100)
      {
        if (_needHandleMouseEvent || _buttonDownHandled || _needHandMouseMove)
        {
          _needHandleMouseEvent = false;
          _buttonDownHandled = false;
          _needHandMouseMove = false;
          DetachChildNativeWindow();
        }
        _magnifierColosedTime = null;
      }
      switch (m.Msg)
      {
        case User32.WM_LBUTTONDOWN:
        case User32.WM_RBUTTONDOWN:
          if (_needHandleMouseEvent)
          {
            // The low and high words of LParam hold the client X and Y of the button message.
            int x = User32.LoWord(m.LParam.ToInt32Unsafe());
            int y = User32.HiWord(m.LParam.ToInt32Unsafe());
            if (_needIgnoreMouseDown && this.GetClientPoint(_lastMovePoint) == new Point(x, y))
            {
              _needIgnoreMouseDown = false;//skip user press message.
            }
            else
            {
              _needHandleMouseEvent = false;
              _buttonDownHandled = true;
              return true;
            }
          } 
          break;
        case User32.WM_LBUTTONUP:
        case User32.WM_RBUTTONUP:
          if (_buttonDownHandled)
          {
            _buttonDownHandled = false;
            _needHandMouseMove = true;
            DetachChildNativeWindow();
            return true;
          }
          break;
        case User32.WM_MOUSEMOVE:
          if (_needHandMouseMove)
          {
            _needHandMouseMove = false;
            return true;
          }
          else if (_buttonDownHandled || _needHandleMouseEvent)
          {
            return true;
          }
          break;
      }
      return false;
    }

    /// <summary>
    /// The left button goes down at the press point. In None and LeftDown modes it is released at
    /// once as a click. In Move mode it stays down until PostCloseMessage releases it, so moves act
    /// as drags.
    /// </summary>
    private void PostDownMessage(Point position)
    {
      _needHandMouseMove = true;
      _needIgnoreMouseDown = false;
      this.SetCursorPosition(position);
      User32.SetMouseLBtnDown();
      if (_gcMagnifierObj.MessageWhenMove == MessageWhenMove.None || _gcMagnifierObj.MessageWhenMove == MessageWhenMove.LeftDown)
      {
        User32.SetMouseLBtnUp();
      }
    }

    private void PostCloseMagniferMessage()
    {
      // The close message is posted, not sent, so OnClosed is raised later from the target's
      // message processing.
      User32.PostMessage(TargetControlHandle, WM_CloseMagnifer, IntPtr.Zero, IntPtr.Zero);
    }

  }
}
