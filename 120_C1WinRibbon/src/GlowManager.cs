/*
 * Draws four borderless, non-activating layered windows that hug the left, right, top and bottom
 * edges of a ribbon form, and lets the user resize the form by dragging them. GlowManager holds
 * the form and the four GlowWindow instances. Show, Hide, UpdatePosition, UpdateWindows and
 * BringToFront each pass the call to all four windows, and every window reads the form's bounds,
 * glow color, active state and size limits back through the manager's private properties. The
 * manager caches the color and active state so that a forced bitmap redraw is requested only when
 * one of them changes. A drag starts in OnMouseDown, computes clamped target bounds in
 * OnMouseMove, and applies them with MoveWindow from a short timer tick or at mouse up.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Util.Win;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
	/// <summary>	
	/// Manages the glow windows shown around the borders of a ribbon form.
	/// </summary>
	internal partial class GlowManager
	{
		#region Fields

		private C1RibbonForm _ribbonForm;		// the form managed by this manager
		private GlowWindow _g1;					// left glow window
		private GlowWindow _g2;					// right glow window
		private GlowWindow _g3;					// top glow window
		private GlowWindow _g4;					// bottom glow window
		private Color _glowColor = Color.Empty;	// glow color
		/// <summary>
		/// Besides UpdateWindows, OnGlowHandleCreated also writes this value. It is read by
		/// ActivateForm, by the drag code in OnMouseMove and by the bitmap drawing.
		/// </summary>
		private bool _activeForm;	// value representing whether a form is active or not, this value is updated when updating bitmaps for glow windows
		/// <summary>
		/// Written by outside callers through PendingShow; Show and Hide both clear it.
		/// </summary>
		private bool _pending;		// value representing whether show is pending or not while application is deactivated
		private bool _visible;		// value representing whether glow windows are visible or not while application is activated		
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GlowManager"/> class.
		/// </summary>
		/// <param name="ribbonForm">The form to manage.</param>
		internal GlowManager(C1RibbonForm ribbonForm)
		{
			this._ribbonForm = ribbonForm;
			// Each window keeps a back reference to this manager. Its handle is created later, and
			// each handle creation calls back into OnGlowHandleCreated.
			this._g1 = new GlowWindow(this, BorderSide.Left);
			this._g2 = new GlowWindow(this, BorderSide.Right);
			this._g3 = new GlowWindow(this, BorderSide.Top);
			this._g4 = new GlowWindow(this, BorderSide.Bottom);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Releases the memory associated with this instance.
		/// </summary>
		internal void Dispose()
		{
			// The flags are cleared before the windows are disposed, so Visible already reports
			// false to each window while it is torn down.
			this._pending = false;
			this._visible = false;

			// After this point every member that reads the form would dereference null, so Dispose
			// must be the last call made on the manager.
			this._ribbonForm = null;

			// The null checks let a second Dispose call skip the windows that were already
			// released.
			if (_g1 != null)
			{
				_g1.Dispose();
				_g1=null;
			}
			if (_g2 != null)
			{
				_g2.Dispose();
				_g2=null;
			}
			if (_g3 != null)
			{
				_g3.Dispose();
				_g3=null;
			}
			if (_g4 != null)
			{
				_g4.Dispose();
				_g4=null;
			}
		}

		internal bool Visible { get { return _visible; } }
		internal bool PendingShow { get { return _pending; } set { _pending = value; } }

		internal void Show(bool activeForm)
		{
			this._pending = false;
			// _visible must be true before ShowNoActivate runs, because the windows' WndProc
			// swallows any show request while the manager reports Visible as false. Position is
			// set before the bitmaps so each bitmap is sized to the new bounds.
			this._visible = true;
			
			this.UpdatePosition();
			this.UpdateWindows(activeForm);

			this._g1.ShowNoActivate();
			this._g2.ShowNoActivate();
			this._g3.ShowNoActivate();
			this._g4.ShowNoActivate();
		}

		internal void Hide()
		{
			// Pending is cleared even when nothing is shown; the windows are touched only if they
			// are visible.
			this._pending = false;

			if (this._visible)
			{
				this._g1.Visible = false;
				this._g2.Visible = false;
				this._g3.Visible = false;
				this._g4.Visible = false;

				this._visible = false;
			}
		}

		internal void UpdatePosition()
		{
			// The bounds are read once and then passed to each window, so all four are laid out
			// around the same rectangle.
			Rectangle r = FormBounds;
			_g1.UpdatePosition(r);
			_g2.UpdatePosition(r);
			_g3.UpdatePosition(r);
			_g4.UpdatePosition(r);
		}
		
		internal void UpdateWindows(bool activeForm)
		{
			bool forcedDrawBmp = false;

			// The color is fetched on every call and compared with the cached value, so a theme
			// change alone is enough to force a redraw. For example, if the form goes from active
			// to inactive with the same color, forcedDrawBmp becomes true and every window
			// redraws.
			Color glowColor = _ribbonForm.GetGlowColor(activeForm);

			if (activeForm != this._activeForm || glowColor != _glowColor)
			{
				_glowColor = glowColor;
				_activeForm = activeForm;

				forcedDrawBmp = true;
			}
			
			_g1.UpdateLayeredWindow(forcedDrawBmp);
			_g2.UpdateLayeredWindow(forcedDrawBmp);
			_g3.UpdateLayeredWindow(forcedDrawBmp);
			_g4.UpdateLayeredWindow(forcedDrawBmp);
		}

		internal void BringToFront()
		{
			// A topmost form gets its glows placed in the topmost band. Otherwise they are raised
			// to the top of the normal z-order.
			bool topMost = this.TopMost;

			this._g1.BringGlowToFront(topMost);
			this._g2.BringGlowToFront(topMost);
			this._g3.BringGlowToFront(topMost);
			this._g4.BringGlowToFront(topMost);
		}

		internal void ActivateForm()
		{
			// This checks the cached active state from the last bitmap update, not the form's live
			// state.
			if (!this.ActiveForm) { _ribbonForm.Activate(); }
		}

		#endregion
		
		#region Properties

		private Color GlowColor { get { return _glowColor; } }
		private bool ActiveForm { get { return _activeForm; } }
		private IntPtr FormHandle { get { return _ribbonForm.Handle; } }
		private bool IsFormHandleCreated { get { return _ribbonForm.IsHandleCreated; } }

		private int FormWidth { get { return _ribbonForm.Width; } }
		private int FormHeight { get { return _ribbonForm.Height; } }
		private Rectangle FormBounds { get { return _ribbonForm.Bounds; } set { _ribbonForm.Bounds = value; } }
		private bool HasSizableBorder { get { return _ribbonForm.HasSizableBorder; } }
		
		private int FormMinWidth 
		{
			get 
			{
				// Example: MinimumSize.Width 200 and a system minimum of 120 give 200. With
				// AutoSize on and a preferred width of 350, the result is 350.
				Size preferredSize = _ribbonForm.PreferredSize;
				int minWidth = Math.Max(_ribbonForm.MinimumSize.Width, SystemInformation.MinimumWindowSize.Width);

				return (_ribbonForm.AutoSize && preferredSize.Width > minWidth) ? preferredSize.Width : minWidth;
			}
		}
		
		private int FormMinHeight 
		{
			get
			{
				Size preferredSize = _ribbonForm.PreferredSize;
				int minHeight = Math.Max(_ribbonForm.MinimumSize.Height, SystemInformation.MinimumWindowSize.Height);

				return (_ribbonForm.AutoSize && preferredSize.Height > minHeight) ? preferredSize.Height : minHeight;
			}
		}
		
		/// <summary>
		/// A value of zero means no limit; OnMouseMove applies the maximum only when it is greater
		/// than zero.
		/// </summary>
		private int FormMaxWidth { get { return _ribbonForm.MaximumSize.Width; } }
		private int FormMaxHeight { get { return _ribbonForm.MaximumSize.Height; } }
		
		private bool TopMost { get { return _ribbonForm.TopMost; } }

		#endregion

		#region Event handlers

		/// <summary>
		/// Called after the glow window is created.
		/// </summary>
		private void OnGlowHandleCreated(GlowWindow gw)
		{
			// Setting GWLP_HWNDPARENT on a popup makes the form the glow window's owner in the
			// Win32 window hierarchy.
			Win32.SetWindowLongPtr(gw.Handle, Win32.GWLP_HWNDPARENT, _ribbonForm.Handle);

			// The cached state is refreshed from the form's caption whenever a glow handle is
			// created. A new handle has no drawn content, so it is force-redrawn if the glows
			// should already be showing.
			this._activeForm = _ribbonForm.CaptionActive;
			this._glowColor = _ribbonForm.GetGlowColor(this._activeForm);
			
			if (_visible)
			{
				gw.UpdateLayeredWindow(/*forcedDrawBmp*/ true);
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Called from a glow window's OnMouseDown.
		/// </summary>
		private void HideKeyTips()
		{
			this._ribbonForm.HideKeyTips();
		}

		#endregion

		#region GlowWindow
		/// <summary>
		/// The glow window shown along one border of the form.
		/// </summary>
		private partial class GlowWindow : Control
		{
			#region Constants

			/// <summary>
			/// The size of invisible border.
			/// </summary>
			private const int B = 9;
			/// <summary>
			/// The width/height of maximum resizing area from the border's corner.
			/// </summary>
			private const int C = 29;
			/// <summary>
			/// The interval of timer.
			/// </summary>
			private const int TIMER_INTERVAL = 20;
			/// <summary>
			/// The window size delta.
			/// </summary>
			private const int SIZE_DELTA = 3;

			#endregion

			#region Type definitions

			/// <summary>
			/// Which edges of the form a drag moves. The corner values fall into both the
			/// horizontal and the vertical switch of OnMouseMove.
			/// </summary>
			private enum ResizingArea
			{
				None,
				Left, TopLeft, Top, TopRight, Right, BottomLeft, Bottom, BottomRight,
			}

			/// <summary>
			/// The cursor kind last assigned, so that Cursor is set only when the kind changes.
			/// </summary>
			private enum LastCursor
			{
				None,
				NS, WE, NWSE, NESW
			}

			#endregion

			#region Constructor
			internal GlowWindow(GlowManager manager, BorderSide side)
			{
				// The timer starts stopped and is used as a one-shot: OnMouseMove starts it, and
				// Timer_Tick stops it after one tick.
				this._timer = new Timer();
				this._timer.Interval = TIMER_INTERVAL;
				this._timer.Tick += new System.EventHandler(Timer_Tick);

				this._manager = manager;
				this._side = side;
			
				base.Visible = false;	// invisible, visibility will be changed depends on manager's value
			}
			#endregion

			#region Public Methods

			/// <summary>
			/// Releases the cached bitmap and the timer, and detaches the tick handler so the timer
			/// can no longer call back into this window.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (_bitmap != null)
					{
						_bitmap.Dispose();
						_bitmap = null;
					}

					if (this._timer != null)
					{
						this._timer.Stop();
						this._timer.Tick -= new EventHandler(Timer_Tick);
						this._timer.Dispose();
						this._timer = null;
					}
				}
				base.Dispose(disposing);
			}

			private void Timer_Tick(object sender, EventArgs e)
			{
				// The pending bounds are applied only when the form's current size differs from
				// the target by at least SIZE_DELTA in either dimension. For example, with a
				// target height of 504 and a form height of 500, the form moves; with 502 it does
				// not, and _resized stays set until mouse up.
				if (Math.Abs(_manager.FormHeight - _actualFormBounds.Height) >= GlowWindow.SIZE_DELTA
					|| Math.Abs(_manager.FormWidth - _actualFormBounds.Width) >= GlowWindow.SIZE_DELTA)
				{
					UpdateFormBounds();
				}

				this._timer.Stop();
			}

			private void UpdateFormBounds()
			{
				// MC-9200: the member of Layout event may not be up-to-date if the form is resized by side glows
				if (_resized && this._manager.IsFormHandleCreated)
				{
					Win32.MoveWindow(this._manager.FormHandle, _actualFormBounds.X, _actualFormBounds.Y, _actualFormBounds.Width, _actualFormBounds.Height, true);
				}
				
				_resized = false;
			}
			
			internal void UpdatePosition(Rectangle r)
			{
				// Example with form bounds (100, 50, 800, 600): the left window is at (91, 41) and
				// is 9x618; the right window is at (900, 41) and is 9x618; the top window is at
				// (100, 41) and is 800x9; the bottom window is at (100, 650) and is 800x9. The
				// side windows extend B beyond both ends so they cover the corners.
				switch (_side)
				{
					case BorderSide.Left:
						_x = r.X - GlowWindow.B;
						_y = r.Y - GlowWindow.B;
						Bounds = new Rectangle(_x, _y, GlowWindow.B, r.Height + GlowWindow.B + GlowWindow.B);
						break;
					case BorderSide.Right:
						_x = r.X + r.Width;
						_y = r.Y - GlowWindow.B;
						Bounds = new Rectangle(_x, _y, GlowWindow.B, r.Height + GlowWindow.B + GlowWindow.B);
						break;
					case BorderSide.Top:
						_x = r.X;
						_y = r.Y - GlowWindow.B;
						Bounds = new Rectangle(_x, _y, r.Width, GlowWindow.B);
						break;
					case BorderSide.Bottom:
						_x = r.X;
						_y = r.Y + r.Height;
						Bounds = new Rectangle(_x, _y, r.Width, GlowWindow.B);
						break;
				}
			}
			
			internal void BringGlowToFront(bool topMost)
			{
				// -1 places the window in the topmost band and 0 at the top of the normal order.
				// The flags keep its position and size, avoid activating it, and leave the owner's
				// z-order unchanged.
				Win32.SetWindowPos(Handle, (IntPtr)(topMost ? -1/*HWND_TOPMOST*/ : 0/*HWND_TOP*/), Left, Top, Width, Height, 
					Win32.SWP_NOMOVE | Win32.SWP_NOSIZE | Win32.SWP_NOACTIVATE | 0x0200/*SWP_NOOWNERZORDER*/);
			}
			
			internal void ShowNoActivate()
			{
				// Shows the window without taking focus from the form.
				Win32.ShowWindow(Handle, Win32.SW_SHOWNOACTIVATE);
			}

			#endregion

			#region Properties

			protected override CreateParams CreateParams
			{
				get
				{
					CreateParams cp = base.CreateParams;
					// A plain popup has no caption or border. The layered style allows per-pixel
					// alpha, and the topmost style matches the form's TopMost at the moment the
					// handle is created.
					cp.Style = unchecked((int)0x80000000);	// WS_POPUP
		
					int exStyle = 0x8000000 | 0x80000;	// WS_EX_NOACTIVATE | WS_EX_LAYERED;
					if (_manager.TopMost) { exStyle |= 8; }	// WS_EX_TOPMOST
					
					cp.ExStyle = exStyle;
					// Clearing the class styles drops any styles the base control would have
					// added.
					cp.ClassStyle = 0;

					return cp;
				}
			}
			#endregion

			#region Event handlers

			protected override void OnHandleCreated(EventArgs e)
			{
				base.OnHandleCreated(e);
				_manager.OnGlowHandleCreated(this);
			}

            protected override void WndProc(ref Message m)
			{
 				switch (m.Msg)
				{
					case 0x0018:	// WM_SHOWWINDOW
						// A nonzero WParam is a show request. It is swallowed while the manager is
						// hidden, so the glows appear only through Show.
						if (m.WParam.ToInt32() != 0 && !_manager.Visible)
						{
							m.Result = new IntPtr(0);
							return;
						}
						break;
					case Win32.WM_NCHITTEST:
						// HTCLIENT lets the mouse handlers below receive the resize drag.
						// HTTRANSPARENT makes clicks fall through to the window beneath when the
						// form cannot be resized.
						m.Result = new IntPtr(_manager.HasSizableBorder ? 1/*HTCLIENT*/ : -1/*HTTRANSPARENT*/);
						return;
				}

				base.WndProc(ref m);

				// Set after base processing so that it overrides the base result. A click on a
				// glow never activates the glow itself; OnMouseDown activates the form instead.
				if (m.Msg == Win32.WM_MOUSEACTIVATE)
				{
					m.Result = new IntPtr(3);/*MA_NOACTIVATE*/
				}
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				if (e.Button == MouseButtons.Left)
				{
					this._manager.ActivateForm();
					// required to make TimeEdit usable when a form has ribbon
					// SBTECHPKPST-686: Press key tip & Esc will deactive such key tip.
					this._manager.HideKeyTips();

					// The resize area is fixed from the press point. The screen point and form
					// bounds recorded here are the base from which every later move is measured.
					UpdateCursor(e);

					_downPoint = PointToScreen(e.Location);
					_downBounds = _manager.FormBounds;
					_downOccurred = true;

					// WM_ENTERSIZEMOVE makes the form behave as it does during a system resize.
					// _enterSent records that a matching exit message is still owed.
					Win32.SendMessage(this._manager.FormHandle, Win32.WM_ENTERSIZEMOVE, IntPtr.Zero, IntPtr.Zero);
					_enterSent = true;
				}
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				if (e.Button == MouseButtons.Left)
				{
					_downOccurred = false;
					// Pending bounds are applied before WM_EXITSIZEMOVE, so the form has its final
					// size when it receives the exit message.
					UpdateFormBounds();

					_enterSent = false;
					Win32.SendMessage(this._manager.FormHandle, Win32.WM_EXITSIZEMOVE, IntPtr.Zero, IntPtr.Zero);
				}
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);

				// With no button down, this is a hover that updates the cursor. It also ends any
				// drag whose mouse up never arrived, sending the owed exit message once.
				if (e.Button == MouseButtons.None)
				{
					UpdateCursor(e);

					_downOccurred = false;
					if (_enterSent)
					{
						_enterSent = false;
						Win32.SendMessage(this._manager.FormHandle, Win32.WM_EXITSIZEMOVE, IntPtr.Zero, IntPtr.Zero);
					}
				}
				else if (_downOccurred && e.Button == MouseButtons.Left && _manager.ActiveForm)
				{
					// Deltas are measured from the press point and applied to the bounds at press
					// time, so each move recomputes the bounds instead of adding to them.
					Rectangle formBounds = this._downBounds;

					Point currPoint = PointToScreen(e.Location);
					int deltaX = currPoint.X - this._downPoint.X;
					int deltaY = currPoint.Y - this._downPoint.Y;

					int limitation;

					switch (_resizingArea)
					{
						case ResizingArea.Left:
						case ResizingArea.TopLeft:
						case ResizingArea.BottomLeft:
							// applies the limitation
							limitation = _manager.FormMaxWidth;
							// Example: width 800, X 100, dragged left by 50 (deltaX -50) gives
							// width 850 and X 50. With a maximum of 820, deltaX becomes -20,
							// giving width 820 and X 80. The minimum is checked last, so it wins
							// if the two limits conflict.
							if (limitation > 0 && (formBounds.Width - deltaX) > limitation)
							{ deltaX = formBounds.Width - limitation; }

							limitation = _manager.FormMinWidth;
							if ((formBounds.Width - deltaX) < limitation)
							{ deltaX = formBounds.Width - limitation; }

							formBounds.Width -= deltaX;
							formBounds.X += deltaX;
							break;
						case ResizingArea.TopRight:
						case ResizingArea.Right:
						case ResizingArea.BottomRight:
							// applies the limitation
							limitation = _manager.FormMaxWidth;
							// Example: width 800 with a minimum of 600, dragged left by 300
							// (deltaX -300), would give 500, so deltaX becomes -200 and the width
							// becomes 600.
							if (limitation > 0 && (formBounds.Width + deltaX) > limitation)
							{ deltaX = limitation - formBounds.Width; }

							limitation = _manager.FormMinWidth;
							if ((formBounds.Width + deltaX) < limitation)
							{ deltaX = limitation - formBounds.Width; }

							formBounds.Width += deltaX;
							break;
					}

					// The vertical switch runs after the horizontal one, so a corner area adjusts
					// both axes of the same rectangle.
					switch (_resizingArea)
					{
						case ResizingArea.Top:
						case ResizingArea.TopLeft:
						case ResizingArea.TopRight:
							// applies the limitation
							limitation = _manager.FormMaxHeight;
							if (limitation > 0 && (formBounds.Height - deltaY) > limitation)
							{ deltaY = formBounds.Height - limitation; }

							limitation = _manager.FormMinHeight;
							if ((formBounds.Height - deltaY) < limitation)
							{ deltaY = formBounds.Height - limitation; }

							formBounds.Height -= deltaY;
							formBounds.Y += deltaY;
							break;
						case ResizingArea.Bottom:
						case ResizingArea.BottomLeft:
						case ResizingArea.BottomRight:
							// applies the limitation
							limitation = _manager.FormMaxHeight;
							if (limitation > 0 && (formBounds.Height + deltaY) > limitation)
							{ deltaY = limitation - formBounds.Height; }

							limitation = _manager.FormMinHeight;
							if ((formBounds.Height + deltaY) < limitation)
							{ deltaY = limitation - formBounds.Height; }

							formBounds.Height += deltaY;
							break;
					}

					// The timer is started only if it is not already running. Because each tick
					// stops it, the form is moved at most once per TIMER_INTERVAL while the mouse
					// keeps moving.
					if (!_timer.Enabled)
					{
						_timer.Start();
					}

					// The Windows Forms timer ticks on the UI thread, so the tick cannot run
					// between setting this flag and storing the target bounds below.
					_resized = true;
					
					// SBTECHPST-591: The property may not be corrected because it is calculates aspect ratio based on existing bounds of the form
					_actualFormBounds = formBounds;					
				}
			}
			
			#endregion

			#region Private methods

			private void UpdateCursor(MouseEventArgs e)
			{
				// Example: a left window 618 px tall gives a corner zone of min(309, 29) = 29, so
				// e.Y below 29 is TopLeft, e.Y of 589 or more is BottomLeft, and anything else is
				// Left. A 40 px window shrinks the zone to 20.
				_resizingArea = ResizingArea.None;
				switch (_side)
				{
					case BorderSide.Left:
						int y = Math.Min(Height/2, C);
						if (e.Y < y) { _resizingArea = ResizingArea.TopLeft; }
						else if (e.Y >= (Height - y)) { _resizingArea = ResizingArea.BottomLeft; }
						else { _resizingArea = ResizingArea.Left; }
						break;
					case BorderSide.Right:
						y = Math.Min(Height/2, C);
						if (e.Y < y) { _resizingArea = ResizingArea.TopRight; }
						else if (e.Y >= (Height - y)) { _resizingArea = ResizingArea.BottomRight; }
						else { _resizingArea = ResizingArea.Right; }
						break;
					case BorderSide.Top:
						// The top and bottom windows use a fixed 20 px corner zone instead of C.
						// For example, with a width of 800, the first 20 px are TopLeft or
						// BottomLeft, and x of 780 or more is the right corner.
						int x = Math.Min(Width/2, 20);
						if (e.X < x) { _resizingArea = ResizingArea.TopLeft; }
						else if (e.X >= (Width - x)) { _resizingArea = ResizingArea.TopRight; }
						else { _resizingArea = ResizingArea.Top; }
						break;
					case BorderSide.Bottom:
						x = Math.Min(Width/2, 20);
						if (e.X < x) { _resizingArea = ResizingArea.BottomLeft; }
						else if (e.X >= (Width - x)) { _resizingArea = ResizingArea.BottomRight; }
						else { _resizingArea = ResizingArea.Bottom; }
						break;
				}

				// Cursor is assigned only when its kind differs from the last one, so hover moves
				// within a single zone do not reset it.
				switch (_resizingArea)
				{
					case ResizingArea.Top: case ResizingArea.Bottom:
						if (_lastCursor != LastCursor.NS)
						{
							_lastCursor = LastCursor.NS;
							Cursor = Cursors.SizeNS;
						}
						break;
					case ResizingArea.Left:	case ResizingArea.Right:
						if (_lastCursor != LastCursor.WE)
						{
							_lastCursor = LastCursor.WE;
							Cursor = Cursors.SizeWE;
						}
						break;
					case ResizingArea.TopLeft: case ResizingArea.BottomRight:
						if (_lastCursor != LastCursor.NWSE)
						{
							_lastCursor = LastCursor.NWSE;
							Cursor = Cursors.SizeNWSE;
						}
						break;
					case ResizingArea.TopRight: case ResizingArea.BottomLeft:
						if (_lastCursor != LastCursor.NESW)
						{
							_lastCursor = LastCursor.NESW;
							Cursor = Cursors.SizeNESW;
						}
						break;
					default:	// i.e. this._resizingArea == ResizingArea.None
						if (_lastCursor != LastCursor.None)
						{
							_lastCursor = LastCursor.None;
							Cursor = null;
						}
						break;
				}
			}
		
			private Bitmap PrepareBitmap(bool forcedDrawBmp)
			{
				// The bitmap size matches the window bounds from UpdatePosition: FormWidth x 9 for
				// top and bottom, and 9 x (FormHeight + 18) for the sides.
				int bmpWidth = B;
				int bmpHeight = B;

				if (_side == BorderSide.Top || _side == BorderSide.Bottom)
				{
					bmpWidth = _manager.FormWidth;
				}
				else
				{
					bmpHeight = _manager.FormHeight + B + B;
				}

				// A new bitmap is always drawn. A same-size bitmap is reused untouched unless a
				// redraw is forced.
				if (_bitmap == null || _bmpWidth != bmpWidth || _bmpHeight != bmpHeight)
				{
					if (_bitmap != null) { _bitmap.Dispose(); _bitmap = null; }

					// A premultiplied-alpha pixel format is used for the glow bitmap.
					_bitmap = new Bitmap(bmpWidth, bmpHeight, PixelFormat.Format32bppPArgb);
					_bmpWidth = bmpWidth;
					_bmpHeight = bmpHeight;
				}
				else
				{
					if (!forcedDrawBmp) { return this._bitmap; }
				}

				Color color = _manager.GlowColor;

				using (Graphics g = Graphics.FromImage(_bitmap))
				{
					// The bitmap is cleared to transparent, then a full-color one-pixel line is
					// drawn on the edge nearest the form: column 8 on the left, column 0 on the
					// right, row 8 on the top and row 0 on the bottom.
					g.Clear(Color.Transparent);

					Pen pen = new Pen(color);

					switch (_side)
					{
						case BorderSide.Left:
							// Example: FormHeight 600 gives a 618-px bitmap, in which the form
							// spans rows 9 to 608. The line runs from row 8 to row 609, one pixel
							// past each end of the form.
							bmpHeight -= GlowWindow.B;

							g.DrawLine(pen, 8, 8, 8, bmpHeight);
							break;
						case BorderSide.Right:
							bmpHeight -= GlowWindow.B;

							g.DrawLine(pen, 0, 8, 0, bmpHeight);
							break;
						case BorderSide.Top:
							// Width minus one is the last pixel column, so the line ends at the
							// bitmap's right edge.
							bmpWidth--;
							
							g.DrawLine(pen, 0, 8, bmpWidth, 8);
							break;
						case BorderSide.Bottom:
							bmpWidth--;
			
							g.DrawLine(pen, 0, 0, bmpWidth, 0);
							break;
					}

					// Only an active form gets the fading bands; an inactive form shows just the
					// single line. Alpha falls from 65 next to the form to 2 at the outer edge,
					// one step per pixel.
					if (_manager.ActiveForm)
					{
						// active form
						Color a65 = Color.FromArgb(65, color);
						Color a46 = Color.FromArgb(46, color);
						Color a30 = Color.FromArgb(30, color);
						Color a19 = Color.FromArgb(19, color);
						Color a11 = Color.FromArgb(11, color);
						Color a8 = Color.FromArgb(8, color);
						Color a5 = Color.FromArgb(5, color);
						Color a2 = Color.FromArgb(2, color);

						pen.Color = a65;
						
						switch (_side)
						{
							case BorderSide.Left:
								// For each column of the left window there are three strokes: a
								// diagonal that bends the band around the top corner, a mirrored
								// diagonal at the bottom, and a vertical run between them.
								g.DrawLine(pen, 7, 8, 8, 7);
								g.DrawLine(pen, 7, bmpHeight, 8, bmpHeight + 1);
								g.DrawLine(pen, 7, 9, 7, bmpHeight - 1);

								pen.Color = a46;
								g.DrawLine(pen, 6, 8, 8, 6);
								g.DrawLine(pen, 6, bmpHeight, 8, bmpHeight + 2);
								g.DrawLine(pen, 6, 9, 6, bmpHeight - 1);

								pen.Color = a30;
								g.DrawLine(pen, 5, 8, 8, 5);
								g.DrawLine(pen, 5, bmpHeight, 8, bmpHeight + 3);
								g.DrawLine(pen, 5, 9, 5, bmpHeight - 1);

								pen.Color = a19;
								g.DrawLine(pen, 4, 8, 8, 4);
								g.DrawLine(pen, 4, bmpHeight, 8, bmpHeight + 4);
								g.DrawLine(pen, 4, 9, 4, bmpHeight - 1);

								pen.Color = a11;
								g.DrawLine(pen, 3, 8, 8, 3);
								g.DrawLine(pen, 3, bmpHeight, 8, bmpHeight + 5);
								g.DrawLine(pen, 3, 9, 3, bmpHeight - 1);

								pen.Color = a8;
								g.DrawLine(pen, 2, 8, 8, 2);
								g.DrawLine(pen, 2, bmpHeight, 8, bmpHeight + 6);
								g.DrawLine(pen, 2, 9, 2, bmpHeight - 1);

								pen.Color = a5;
								g.DrawLine(pen, 1, 8, 8, 1);
								g.DrawLine(pen, 1, bmpHeight, 8, bmpHeight + 7);
								g.DrawLine(pen, 1, 9, 1, bmpHeight - 1);

								pen.Color = a2;
								g.DrawLine(pen, 0, 8, 8, 0);
								g.DrawLine(pen, 0, bmpHeight, 8, bmpHeight + 8);
								g.DrawLine(pen, 0, 9, 0, bmpHeight - 1);
								break;
							case BorderSide.Right:
								// Mirror of the left side: the bands run outward through columns 1
								// to 8, and the diagonals slope the other way.
								g.DrawLine(pen, 0, 7, 1, 8);
								g.DrawLine(pen, 0, bmpHeight + 1, 1, bmpHeight);
								g.DrawLine(pen, 1, 9, 1, bmpHeight - 1);

								pen.Color = a46;
								g.DrawLine(pen, 0, 6, 2, 8);
								g.DrawLine(pen, 0, bmpHeight + 2, 2, bmpHeight);
								g.DrawLine(pen, 2, 9, 2, bmpHeight - 1);

								pen.Color = a30;
								g.DrawLine(pen, 0, 5, 3, 8);
								g.DrawLine(pen, 0, bmpHeight + 3, 3, bmpHeight);
								g.DrawLine(pen, 3, 9, 3, bmpHeight - 1);

								pen.Color = a19;
								g.DrawLine(pen, 0, 4, 4, 8);
								g.DrawLine(pen, 0, bmpHeight + 4, 4, bmpHeight);
								g.DrawLine(pen, 4, 9, 4, bmpHeight - 1);

								pen.Color = a11;
								g.DrawLine(pen, 0, 3, 5, 8);
								g.DrawLine(pen, 0, bmpHeight + 5, 5, bmpHeight);
								g.DrawLine(pen, 5, 9, 5, bmpHeight - 1);

								pen.Color = a8;
								g.DrawLine(pen, 0, 2, 6, 8);
								g.DrawLine(pen, 0, bmpHeight + 6, 6, bmpHeight);
								g.DrawLine(pen, 6, 9, 6, bmpHeight - 1);

								pen.Color = a5;
								g.DrawLine(pen, 0, 1, 7, 8);
								g.DrawLine(pen, 0, bmpHeight + 7, 7, bmpHeight);
								g.DrawLine(pen, 7, 9, 7, bmpHeight - 1);

								pen.Color = a2;
								g.DrawLine(pen, 0, 0, 8, 8);
								g.DrawLine(pen, 0, bmpHeight + 8, 8, bmpHeight);
								g.DrawLine(pen, 8, 9, 8, bmpHeight - 1);
								break;
							case BorderSide.Top:
								// Top and bottom bands span the full width with no corner strokes,
								// because the side windows cover the corners.
								g.DrawLine(pen, 0, 7, bmpWidth, 7);

								pen.Color = a46;
								g.DrawLine(pen, 0, 6, bmpWidth, 6);

								pen.Color = a30;
								g.DrawLine(pen, 0, 5, bmpWidth, 5);

								pen.Color = a19;
								g.DrawLine(pen, 0, 4, bmpWidth, 4);

								pen.Color = a11;
								g.DrawLine(pen, 0, 3, bmpWidth, 3);

								pen.Color = a8;
								g.DrawLine(pen, 0, 2, bmpWidth, 2);

								pen.Color = a5;
								g.DrawLine(pen, 0, 1, bmpWidth, 1);

								pen.Color = a2;
								g.DrawLine(pen, 0, 0, bmpWidth, 0);
								break;
							case BorderSide.Bottom:
								g.DrawLine(pen, 0, 1, bmpWidth, 1);

								pen.Color = a46;
								g.DrawLine(pen, 0, 2, bmpWidth, 2);

								pen.Color = a30;
								g.DrawLine(pen, 0, 3, bmpWidth, 3);

								pen.Color = a19;
								g.DrawLine(pen, 0, 4, bmpWidth, 4);

								pen.Color = a11;
								g.DrawLine(pen, 0, 5, bmpWidth, 5);

								pen.Color = a8;
								g.DrawLine(pen, 0, 6, bmpWidth, 6);

								pen.Color = a5;
								g.DrawLine(pen, 0, 7, bmpWidth, 7);

								pen.Color = a2;
								g.DrawLine(pen, 0, 8, bmpWidth, 8);
								break;
						}
					}

					pen.Dispose();
				}

				return this._bitmap;
			}

			#endregion

			#region Private fields

			private GlowManager _manager;							// value representing the manager
			private BorderSide _side;								// the border side this window is attached to
			private ResizingArea _resizingArea;						// value representing the area of which user can cick to resize a form
			private LastCursor _lastCursor;							// value representing the last cursor changed
			private Point _downPoint;								// value representing where a cursor is at mouse down
			private Rectangle _downBounds;							// value representing the bounds of a form at mouse down
		
			private Bitmap _bitmap;									// the source bitmap
			/// <summary>
			/// Screen position last computed by UpdatePosition.
			/// </summary>
			private int _x;
			private int _y;
			/// <summary>
			/// Size of the cached bitmap, compared in PrepareBitmap to detect that the form was
			/// resized.
			/// </summary>
			private int _bmpWidth;
			private int _bmpHeight;
		
			private bool _downOccurred;								// value representing whether mouse down is occurred or not
			private bool _enterSent;								// value representing whether WM_ENTERSIZEMOVE was sent to the form
			private Timer _timer;									// the timer

			private Rectangle _actualFormBounds;					// the bounds the form is being resized to
			private bool _resized;									// value representing whether the form bounds are pending an update
			#endregion
		}
		#endregion

		#region Type definitions

		/// <summary>
		/// Selects each window's geometry in UpdatePosition, its corner zones in UpdateCursor and
		/// its drawing in PrepareBitmap.
		/// </summary>
		private enum BorderSide
		{
			Left, Right, Top, Bottom
		}

		#endregion
	}
}
