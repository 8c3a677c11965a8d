/*
 * Hosts a floated control in a borderless window owned by a master form. The window draws its own
 * caption and borders, can be dragged by the caption and resized from its edges, and is shown or
 * hidden every 100 ms according to where focus lies. OnLayout measures the caption, places the
 * hosted control below it and sizes the window from that control. The mouse handlers step through
 * a State field: moving passes the control to the dock through DockOrFloatChild, and resizing asks
 * the toolbar's add-in for a fitting bar size. FloatingForms maps docks and their floating forms
 * both ways, and TabPageList builds a menu listing a docking tab's visible pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using C1.Util.Win;

namespace C1.Win.Command
{
	#region FloatingFormCollection
	internal class MasterLayoutMonitor
	{
		/// <summary>
		/// Keyed by control, so each control gets at most one monitor and its Layout handler is
		/// attached once.
		/// </summary>
		static Dictionary<Control, MasterLayoutMonitor> Monitors = new Dictionary<Control,MasterLayoutMonitor>();

		internal static void EnsureLayoutMonitor(Control c)
		{
			if (!Monitors.ContainsKey(c))
				Monitors.Add(c, new MasterLayoutMonitor(c));
		}

		private MasterLayoutMonitor(Control control)
		{
			if (control == null)
				throw new ArgumentNullException();
			control.Layout +=new LayoutEventHandler(ControlLayout);			
		}

		private void ControlLayout(object sender, LayoutEventArgs e)
		{
		}
	}

	internal class FloatingForm : Form
	{
		/// <summary>
		/// None means idle and Moving is a caption drag. Each Sizing value names the border being
		/// dragged and picks the branch taken in OnMouseSize.
		/// </summary>
		internal enum State {Initializing, None, Moving, SizingLeft, SizingTop, SizingRight, SizingBottom};
		private Form _masterForm;
		internal CalviNixDock _commandDock;
		/// <summary>
		/// Hit-test rectangles in client coordinates, rebuilt at the end of each OnLayout. The
		/// mouse handlers test them in the order caption, left, top, right, bottom, so an
		/// overlapping corner resolves to the first match.
		/// </summary>
		private Rectangle	_caption = Rectangle.Empty;
		private	Rectangle	_borderLeft = Rectangle.Empty;
		private	Rectangle	_borderTop = Rectangle.Empty;
		private	Rectangle	_borderRight = Rectangle.Empty;
		private	Rectangle	_borderBottom = Rectangle.Empty;
		/// <summary>
		/// Caption strip height; OnLayout replaces this default with the measured text height plus
		/// twice _captionPadding, or a toolbar-supplied value.
		/// </summary>
		private int			_captionHeight = 8;
		private const int	_captionPadding = 2;
		private int			_borderWidth = 3;

		private State		_state;
		/// <summary>
		/// Pointer position at the left press, subtracted while moving so the grab point stays
		/// under the cursor. When a move starts through StartMouseMove without a press here, it is
		/// Empty and the form's top-left follows the pointer.
		/// </summary>
		private Point		_captureOffset = Point.Empty;
		/// <summary>
		/// Size.Empty means not yet computed. OnLayout resets it after applying it, so each layout
		/// recalculates from the child.
		/// </summary>
		private	Size		_desiredSize = Size.Empty;
		/// <summary>
		/// Reentrancy counter: while above zero, OnLayout returns at once and OnPaint draws
		/// nothing. This stops the Size changes and child layout done inside OnLayout from
		/// recursing.
		/// </summary>
		private int			_updatingLayout = 0;
		private bool		_contentVisible = true;

		private	C1Timer		_timer;

		static FloatingForm()
		{
			// One shared format hides mnemonic ampersands and keeps the caption on one
			// ellipsis-trimmed, left-aligned, vertically centred line. It is used both to measure
			// the caption in OnLayout and to draw it in OnPaint, so the two agree.
			s_captionFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			s_captionFormat.HotkeyPrefix = HotkeyPrefix.Hide;
			s_captionFormat.Trimming = StringTrimming.EllipsisCharacter;
			s_captionFormat.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			s_captionFormat.Alignment = StringAlignment.Near;
			s_captionFormat.LineAlignment = StringAlignment.Center;
		}

		public FloatingForm(Form masterForm, Point pscreen, CalviNixDock commandDock)
		{
			// The form paints its whole surface itself, with no background erase, and repaints on
			// every resize because the borders depend on Width and Height.
			SetStyle(ControlStyles.UserMouse, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);

			_commandDock = commandDock;

			// Real size comes from OnLayout once a control is hosted.
			this.Size = Size.Empty;

			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			this.BackColor = commandDock.BackColor;
			this.Location = pscreen;
			_masterForm = masterForm;
			// Being owned keeps this window above the master form.
			_masterForm.AddOwnedForm(this);
			_state = State.None;

			// Drives _timerEventHandler every 100 ms until Dispose stops it.
			_timer = new C1Timer();
			_timer.Interval = 100;
			_timer.Tick += new EventHandler(_timerEventHandler);
			_timer.Start();
		}

		protected override void Dispose(bool disposing)
		{
			// _masterForm also marks disposal: once it is null, WndProc uses default handling and
			// the timer handler returns at once.
			if (_masterForm != null)
			{
				_timer.Stop();
				_masterForm = null;
			}
			
			base.Dispose (disposing);
		}

		/// <summary>
		/// Lets a drag begun elsewhere continue here; capturing the mouse keeps OnMouseMove
		/// arriving after the pointer leaves the window.
		/// </summary>
		public void StartMouseMove()
		{
			_state = State.Moving;
			this.Capture = true;
			this.Cursor = Cursors.SizeAll;
		}
		
		/// <summary>
		/// Does nothing when already idle, so OnMouseUp can call it on every release.
		/// </summary>
		public void StopMouseOp()
		{
			if (_state != State.None)
			{
				_state = State.None;
				_captureOffset = Point.Empty;
				this.Cursor = Cursors.Default;
				this.Capture = false;
			}
		}

		public Form MasterForm
		{
			get  {return _masterForm;}
		}

		public CalviNixDock MasterDock
		{
			get {return _commandDock;}
		}

		public Rectangle FloatClientRect()
		{
			// Client area minus one border width per axis. For example, a 100×60 client gives (0,
			// 0, 97, 57) with the 3-pixel border.
			return new Rectangle(0, 0, ClientRectangle.Width - _borderWidth, ClientRectangle.Height - _borderWidth);
		}

		/// <summary>
		/// Only recorded here; the next timer tick reads it and hides the form when it is false.
		/// </summary>
		public void OnContentSetVisible(bool value)
		{
			_contentVisible = value;
		}

		/// <summary>
		/// Shows the window without activating it, so floating does not take activation from the
		/// master. A failing call is ignored and the window stays hidden.
		/// </summary>
		public void Show()
		{
			try
			{
				// SW_SHOWNOACTIVATE
				C1.Util.Win.Win32.ShowWindow(this.Handle, 4);
			}
			catch
			{
			}

			if (_state == State.Initializing)
				_state = State.None;
		}

		/// <summary>
		/// Sizes the window from its first child: it measures the child's text, sets the caption
		/// height, places the child below the caption, then resizes to the desired size. A 120×26
		/// toolbar with a 16-pixel caption and 3-pixel borders gives 126×48.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			if (_updatingLayout > 0)
				return;

			++_updatingLayout;

			// fomat caption and adjust size of floating form
			if (this.Controls.Count >= 1)
			{
				// A screen device context is enough for measuring, and it is disposed right after
				// SetCaptionHeight.
				Graphics g = Graphics.FromHwnd(IntPtr.Zero);
				SizeF s2 = g.MeasureString(this.Controls[0].Text, Font, 2048, s_captionFormat);

				SetCaptionHeight(s2, g);
				g.Dispose();

				if (_state == State.Initializing)
					Size = Size.Empty;

				// place control
				this.Controls[0].Location = new Point(_borderWidth, _borderWidth + _captionHeight);

				if (_desiredSize == Size.Empty)
					CalcDesiredSize();

				if (Size != _desiredSize)
				{
					Size = _desiredSize;
					Invalidate();
				}

				_desiredSize = Size.Empty;
			}

			// Rebuilt even with no child, from the current Bounds, so hit testing follows the
			// latest size.
			_caption = new Rectangle(_borderWidth, _borderWidth, this.Width - _borderWidth * 2, _captionHeight);
			_borderLeft = new Rectangle(0, 0, _borderWidth, this.Bounds.Height);
			_borderTop = new Rectangle(0, 0, this.Bounds.Width, _borderWidth);
			_borderRight = new Rectangle(this.Bounds.Width - _borderWidth, 0, _borderWidth, this.Bounds.Height);
			_borderBottom = new Rectangle(0, this.Bounds.Height - _borderWidth, this.Bounds.Width, _borderWidth);

			--_updatingLayout;
		}

		/// <summary>
		/// Lays the child out with the counter raised, so the layout request that causes here is
		/// ignored. It then adds two borders per axis plus the caption height; with no child the
		/// size stays Empty.
		/// </summary>
		private void CalcDesiredSize()
		{
			if (this.Controls.Count == 0)
			{
				_desiredSize = Size.Empty;
				return;
			}

			_updatingLayout++;
			this.Controls[0].PerformLayout();
			_updatingLayout--;

			_desiredSize = this.Controls[0].Size;
			_desiredSize.Width += _borderWidth * 2;
			_desiredSize.Height += _captionHeight + _borderWidth * 2;
		}

		/// <summary>
		/// True while any customizer form is owned by the master, which keeps floating bars visible
		/// during customization.
		/// </summary>
		private bool ActiveCustomizer()
		{
			if (_masterForm == null)
				return false;
			foreach (Form ch in _masterForm.OwnedForms)
				if (ch is C1CustomizerForm)
					return true;
			return false;
		}

		/// <summary>
		/// Keeps the floating window from taking activation: mouse activation returns
		/// MA_NOACTIVATE. On activation with the masked WParam bits set, the master form, or its
		/// MDI parent, is sent WM_NCACTIVATE with 1 so its title bar stays drawn as active.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (_masterForm == null)
			{
				base.WndProc (ref m);
				return;
			}
			
			switch (m.Msg)
			{
				case Win32.WM_ACTIVATE:
					if (m.HWnd == this.Handle)
					{
						m.Result = (IntPtr)Win32.MA_NOACTIVATE;
						if((((int)m.WParam) & 0x1111) != 0)
						{
							if (_masterForm.IsMdiChild && _masterForm.MdiParent != null)
								Win32.SendMessage(_masterForm.MdiParent.Handle, Win32.WM_NCACTIVATE, 1, 0);
							else
								Win32.SendMessage(_masterForm.Handle, Win32.WM_NCACTIVATE, 1, 0);
						}
						else
							base.WndProc (ref m);
					}
					else
						base.WndProc (ref m);
					break;
				case Win32.WM_MOUSEACTIVATE:
					if (m.HWnd == this.Handle)
						m.Result = (IntPtr)Win32.MA_NOACTIVATE;
					else
						base.WndProc (ref m);
					break;
				default:
					base.WndProc (ref m);
					break;
			}
		}

		/// <summary>
		/// Checks reasons to show in turn. The form shows when content is visible and focus is in
		/// the master or this form, with the master not minimized, or in a form this one owns. It
		/// also shows when the form hosting a non-MDI master has focus, a customizer is open, a tab
		/// drag for the same dock is active, or FloatHide is Never.
		/// </summary>
		private void _timerEventHandler(object sender, EventArgs e)
		{
			if (_masterForm == null)
				return;
			bool show = _contentVisible && (
				(_masterForm.ContainsFocus || ContainsFocus) && !(_masterForm.WindowState == FormWindowState.Minimized));

			if (!show && OwnedForms.Length > 0)
			{
				for(int i = 0; i < OwnedForms.Length; i++)
				{
					if(OwnedForms[i].ContainsFocus)
					{
						show = _contentVisible;
						break;
					}
				}
			}

			if (!show && _masterForm.Parent != null && 
				!(_masterForm.Parent is MdiClient) && _masterForm.Parent.FindForm() != null)
				show = _masterForm.Parent.FindForm().ContainsFocus;

			if (!show)
				show = ActiveCustomizer();

			if (!show)
			{
				DockingTabDragger dragger = Form.ActiveForm as DockingTabDragger;
				if (dragger != null && dragger.ContainsFocus && dragger.Owner == _masterForm
					&& dragger.MasterDock == _commandDock)
				{
					show = true;
				}
			}

			if (!show)
			{
				if (_commandDock != null && _commandDock.FloatHide == FloatHide.Never)
					show = true;
			}
		
			// Show or Hide is called only when the decision differs from the current visibility.
			if (Visible)
			{
				if (show == false)
					Hide();
			}
			else
			{
				if (show)
					Show();
			}
		}

		/// <summary>
		/// Raising the counter keeps OnLayout from running while the child collection changes;
		/// sizing happens at the next layout.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			++_updatingLayout;
			base.OnControlAdded(e);
			--_updatingLayout;
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			++_updatingLayout;
			base.OnControlRemoved(e);
			--_updatingLayout;
		}
		
		/// <summary>
		/// Draws only when the first child is a C1ToolBar: a dark frame, four short corner marks,
		/// then the caption. The toolbar is offered the caption first, and if it sets Done the
		/// default fill and text are skipped.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_updatingLayout > 0 || this.Controls.Count == 0)
				return;
			base.OnPaint (e);

			C1ToolBar bar = this.Controls[0] as C1ToolBar;
			if (bar == null)
				return;

			// borders
			int bw = _borderWidth - 1;
			using(Pen wideBorder = new Pen(SystemColors.ControlDarkDark, bw))
				e.Graphics.DrawRectangle(wideBorder, bw - 1, bw - 1, this.Width - bw, this.Height - bw);
			using(Pen smallBorder = new Pen(SystemColors.ControlDarkDark))
			{
				e.Graphics.DrawLine(smallBorder, _borderWidth - 2, _borderWidth - 1, _borderWidth - 1, _borderWidth - 1);
				e.Graphics.DrawLine(smallBorder, this.Width - _borderWidth, _borderWidth - 1, this.Width - _borderWidth + 1, _borderWidth - 1);
				e.Graphics.DrawLine(smallBorder, this.Width - _borderWidth, this.Height - _borderWidth, this.Width - _borderWidth + 1, this.Height - _borderWidth);
				e.Graphics.DrawLine(smallBorder, _borderWidth - 2, this.Height - _borderWidth, _borderWidth - 1, this.Height - _borderWidth);
			}

			Rectangle caption = new Rectangle(_borderWidth, _borderWidth, Width - _borderWidth * 2, _captionHeight);
			bool done = false;

			if (bar != null)
			{
				DrawFloatingCaptionEventArgs args = new DrawFloatingCaptionEventArgs(e.Graphics, caption, done);
				bar.CallDrawFloatingCaption(args);
				done = args.Done;
			}

			if (!done)
			{
				e.Graphics.FillRectangle(SystemBrushes.InactiveCaption, caption);
				// Text is inset 2 pixels on each side of the filled strip.
				caption = new Rectangle(caption.Left + 2, caption.Top, caption.Width - 4, caption.Height);
				using(SolidBrush backBrush = new SolidBrush(SystemColors.InactiveCaptionText))
					e.Graphics.DrawString(bar.Text, 
					this.Font, backBrush, caption, s_captionFormat);
			}
		}
		private static StringFormat s_captionFormat;

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			switch (_state)
			{
				case State.None:
					// While idle, only the cursor changes, to show which edge would resize.
					if (_borderLeft.Contains(e.X, e.Y))
						Cursor = Cursors.SizeWE;
					else if (_borderTop.Contains(e.X, e.Y))
						Cursor = Cursors.SizeNS;
					else if (_borderRight.Contains(e.X, e.Y))
						Cursor = Cursors.SizeWE;
					else if (_borderBottom.Contains(e.X, e.Y))
						Cursor = Cursors.SizeNS;
					else
						Cursor = Cursors.Default;
					break;

				case State.Moving:
					Point screenPos = this.PointToScreen(new Point(e.X, e.Y));
					// we have to check if floating controlc has been docked again
					if (_commandDock != null && this.Controls.Count > 0)
					{
						Control ctrl = this.Controls[0];
						// The dock may take the control back; if it no longer belongs to this
						// form, the move ends here.
						_commandDock.DockOrFloatChild(ctrl, screenPos);
						if (ctrl.Parent != this)
							return;
					}
					screenPos.Offset(-_captureOffset.X, -_captureOffset.Y);
					this.Location = screenPos;
					break;

				default:
					OnMouseSize(e);
					break;
			}
		}

		/// <summary>
		/// Builds candidate bounds from the pointer, trading width for height so that dragging an
		/// edge reflows the bar. Dragging the right edge 20 pixels out of a 126×48 form proposes
		/// 146×28. The toolbar then measures a fit for the inner area, and left or top drags keep
		/// the opposite edge fixed.
		/// </summary>
		private void OnMouseSize(MouseEventArgs e)
		{
			Point screenPos = this.PointToScreen(new Point(e.X, e.Y));
			Rectangle rectNew = this.Bounds;
			int offset = 0;

			switch (_state)
			{
				case State.SizingLeft:
					offset = this.Left - screenPos.X;
					rectNew = new Rectangle(screenPos.X, this.Top, this.Width + offset, this.Height - offset);
					break;

				case State.SizingTop:
					offset = this.Top - screenPos.Y;
					rectNew = new Rectangle(this.Left, screenPos.Y, this.Width - offset, this.Height + offset);
					break;

				case State.SizingRight:
					offset = screenPos.X - this.Right;
					rectNew.Size = new Size(this.Width + offset, this.Height - offset);
					break;

				case State.SizingBottom:
					offset = screenPos.Y - this.Bottom;
					rectNew.Size = new Size(this.Width - offset, this.Height + offset);
					break;
			}

			// Check size
			C1ToolBar bar = this.Controls[0] as C1ToolBar;

			// Ignores changes smaller than MinButtonSize on both axes, so the bar reflows in
			// button-sized steps. The second check skips applying a measured fit that is barely
			// different from the current bounds.
			if (bar != null && SizeDiff(rectNew, bar.MinButtonSize))
			{
				Rectangle u = rectNew;
				Rectangle p = this.CalcAvailRect(rectNew, bar.MinButtonSize);
				Size r = ((ToolBarAddIn)((IBarInternal)bar).BarAddIn).MeasureBar(p);

				r.Width += _borderWidth * 2;
				r.Height += _captionHeight + _borderWidth * 2;

				rectNew.Size = r;

				switch(_state)
				{
					case State.SizingLeft:
						rectNew.X = u.Right - rectNew.Width;
						break;

					case State.SizingTop:
						rectNew.Y = u.Bottom - rectNew.Height;
						break;
				}
				
				if (SizeDiff(rectNew, bar.MinButtonSize))
				{
					// change size
					this.Bounds = rectNew;
					Invalidate();
				}
			}
		}
		
		/// <summary>
		/// The capture offset is stored for every left press, even one that starts no operation.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if (e.Button == MouseButtons.Left)
			{
				if (_caption.Contains(e.X, e.Y))
				{
					StartMouseMove();
				}
				else if (_borderLeft.Contains(e.X, e.Y))
				{
					_state = State.SizingLeft;
					this.Capture = true;
					this.Cursor = Cursors.SizeWE;
				}
				else if (_borderTop.Contains(e.X, e.Y))
				{
					_state = State.SizingTop;
					this.Capture = true;
					this.Cursor = Cursors.SizeNS;
				}
				else if (_borderRight.Contains(e.X, e.Y))
				{
					_state = State.SizingRight;
					this.Capture = true;
					this.Cursor = Cursors.SizeWE;
				}
				else if (_borderBottom.Contains(e.X, e.Y))
				{
					_state = State.SizingBottom;
					this.Capture = true;
					this.Cursor = Cursors.SizeNS;
				}

				_captureOffset = new Point(e.X, e.Y);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			StopMouseOp();
			base.OnMouseUp (e);
		}

		/// <summary>
		/// True when the rectangle differs and its width or height changed by at least diff. With
		/// diff 20, going from 126 to 146 wide returns true.
		/// </summary>
		private bool SizeDiff(Rectangle newrect, int diff)
		{
			if (newrect != this.Bounds)
				return (Math.Abs(newrect.Width - this.Bounds.Width) >= diff ||
					Math.Abs(newrect.Height - this.Bounds.Height) >= diff);
			return false;
		}

		/// <summary>
		/// The toolbar can replace the measured height; whatever Height it leaves in the arguments
		/// is used.
		/// </summary>
		private void SetCaptionHeight(SizeF s, Graphics g)
		{
			_captionHeight = (int)s.Height + _captionPadding * 2;
			C1ToolBar bar = (this.Controls.Count >= 1 ? this.Controls[0] as C1ToolBar : null);

			if (bar != null)
			{
				// gives chance other component to change size of captions
				int oldH = _captionHeight;
				MeasureFloatingCaptionEventArgs args = new MeasureFloatingCaptionEventArgs(g, oldH);
				bar.CallMeasureFloatingCaption(args);
				_captionHeight = args.Height;
			}
		}

		/// <summary>
		/// Removes the borders and caption from the proposed bounds. An inner dimension at or below
		/// mins is replaced by the form's whole current dimension, and the location is moved to the
		/// origin for measuring.
		/// </summary>
		private Rectangle CalcAvailRect(Rectangle changed, int mins)
		{
			Rectangle avail = changed;
			avail.Width -= _borderWidth * 2;
			avail.Height -= _captionHeight + _borderWidth * 2;

			if (avail.Width <= mins)
				avail.Width = this.Bounds.Width;
			if (avail.Height <= mins)
				avail.Height = this.Bounds.Height;

			avail.Location = new Point(0, 0);

			return avail;
		}
	}

	/// <summary>
	/// Two tables kept in step: each dock to a stack of its floating forms, and each form back to
	/// its dock. AddFloatingForm first drops any earlier entry, so a form belongs to one dock at a
	/// time.
	/// </summary>
	internal class FloatingForms
	{
		private Hashtable _ffsByDocker = new Hashtable();
		private Hashtable _dockersByFfs = new Hashtable();

		public void AddFloatingForm(CalviNixDock docker, FloatingForm ff)
		{
			RemoveFloatingForm(ff);
			C1Stack ffs = _ffsByDocker[docker] as C1Stack;
			if (ffs == null)
			{
				ffs = new C1Stack();
				_ffsByDocker.Add(docker, ffs);
			}
			ffs.Push(ff);
			_dockersByFfs.Add(ff, docker);
		}

		public void RemoveFloatingForm(FloatingForm ff)
		{
			CalviNixDock docker = _dockersByFfs[ff] as CalviNixDock;
			if (docker != null)
			{
				(_ffsByDocker[docker] as C1Stack).Remove(ff);
				_dockersByFfs.Remove(ff);
			}
		}

		/// <summary>
		/// Forgets the dock and its forms in both tables; the forms themselves are not closed here.
		/// </summary>
		public void RemoveDocker(CalviNixDock docker)
		{
			C1Stack ffs = _ffsByDocker[docker] as C1Stack;
			if (ffs != null)
			{
				FloatingForm ff;
				for (int i = ffs.Count - 1; i >= 0; i--)
				{
					ff = (FloatingForm)ffs[i];
					_dockersByFfs.Remove(ff);
				}
				ffs.Clear();
				_ffsByDocker.Remove(docker);
			}
		}

		/// <summary>
		/// Returns the first child of each of the dock's forms, skipping empty forms; an unknown
		/// dock yields an empty stack.
		/// </summary>
		public C1Stack GetAllFloatingControls(CalviNixDock docker)
		{
			C1Stack allCtrls = new C1Stack();
			C1Stack ffs = _ffsByDocker[docker] as C1Stack;
			if (ffs == null)
				return allCtrls;
			foreach (FloatingForm ff in ffs)
				if (ff.Controls.Count > 0)
					allCtrls.Push(ff.Controls[0]);
			return allCtrls;
		}

		/// <summary>
		/// Scans registered forms across all docks, matching on master form.
		/// </summary>
		public C1Stack GetAllFloatingControls(Form masterForm)
		{
			C1Stack allCtrls = new C1Stack();
			foreach (FloatingForm ff in _dockersByFfs.Keys)
				if (ff.MasterForm == masterForm && ff.Controls.Count > 0)
					allCtrls.Push(ff.Controls[0]);
			return allCtrls;
		}
	}
	#endregion

	#region TabPageList
	internal class TabPageList : IDisposable
	{
		private C1DockingTab _owner;
		private CalviNixHolder	_tabHolder;
		private C1ContextMenu _tabMenu;

		public TabPageList(C1DockingTab owner)
		{
			_owner = owner;
			Initialize();
		}

		void System.IDisposable.Dispose()
		{
			if (_tabHolder != null)
				_tabHolder.Dispose();
			if (_tabMenu != null)
				_tabMenu.Dispose();

			_tabHolder = null;
			_tabMenu = null;
			_owner = null;
		}
		
		/// <summary>
		/// A private command holder owned by the tab control supplies the menu and the per-page
		/// commands.
		/// </summary>
		private void Initialize()
		{
			_tabHolder = new CalviNixHolder(true);
            _tabHolder.Owner = _owner;
			_tabMenu = _tabHolder.CreateCommand(typeof(C1ContextMenu)) as C1ContextMenu;
		}

		public void CloseMenu()
		{
			_tabMenu.CloseContextMenu();
		}

		/// <summary>
		/// Returns if this menu is already on top of the open-menu stack, so a repeated request
		/// does not reopen it. Otherwise it rebuilds the list and anchors the menu at r's
		/// bottom-right in right-to-left layout, bottom-left otherwise.
		/// </summary>
		public void ShowList(Rectangle r)
		{
			if (CalviNixStack.CurrentStack.Top == _tabMenu)
				return;

			RefreshTabList();
			if (_owner.UseRightToLeft)
				_tabMenu.ShowContextMenu(_owner, new Point(r.Right, r.Bottom));
			else
				_tabMenu.ShowContextMenu(_owner, new Point(r.Left, r.Bottom));
		}

		/// <summary>
		/// Removes only commands tagged with a tab page, then adds one link per TabVisible page in
		/// tab order.
		/// </summary>
		public void RefreshTabList()
		{
			_tabMenu.CommandLinks.ClearAll();
			_tabMenu.RightToLeft = _owner.RightToLeft;

			// delete all
			for (int i = _tabHolder.Commands.Count - 1; i >= 0; i--)
			{
				if (_tabHolder.Commands[i].UserData is C1DockingTabPage)
				{
					// important! if UserData isn't erased, Command recalculates
					// its Framework.GetKey every time when it is cleared.
					_tabHolder.Commands[i].UserData = null;
					_tabHolder.Commands.RemoveAt(i);
				}
			}

			for (int i = 0; i < _owner.TabCount; i++)
				if (_owner.TabPages[i].TabVisible)
					_tabMenu.CommandLinks.Add(new CalviNixLink(CreateTabCommand(_owner.TabPages[i])));
		}

		private CalviNix CreateTabCommand(C1DockingTabPage page)
		{
			CalviNix c = _tabHolder.CreateCommand();
			c.UserData = page;
			c.Text = page.CaptionText;
			// the _owner field is not set after MdiParent is changed, so we need 
			// to check if owner is valid
			c.Checked = (page.Owner != null && page.Owner.SelectedTab == page);
			c.Enabled = page.Enabled;
			c.Click += new ClickEventHandler(cmd_Click);
			return c;
		}

		/// <summary>
		/// The selection changes only if the owner first validates the active page.
		/// </summary>
		private void cmd_Click(object sender, ClickEventArgs e)
		{
			if (_owner.ValidateActivePage())
				_owner.SelectedTab = ((CalviNix)sender).UserData as C1DockingTabPage;
		}
	}
	#endregion

	#region PredefinedDock
	internal class PredefinedDock
	{
		private int _id;
		private DockStyle _ds;

		public PredefinedDock(int id, DockStyle ds)
		{
			_id = id;
			_ds = ds;
		}

		public int Id{get{return _id;}}
		public DockStyle Dock{get{return _ds;}}
		/// <summary>
		/// Fill counts as horizontal along with Top and Bottom.
		/// </summary>
		public bool Horizontal
		{
			get{return _ds == DockStyle.Top || _ds == DockStyle.Bottom || _ds == DockStyle.Fill;}
		}
	}
	#endregion

	#region TabDummyForm
	/// <summary>
	/// A borderless, manually placed form kept out of the taskbar, with no behaviour of its own.
	/// </summary>
	internal class TabDummyForm : System.Windows.Forms.Form
	{
		public TabDummyForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
		}
	}
	#endregion
}
