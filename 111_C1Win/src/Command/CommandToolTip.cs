using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Util.Win;

namespace C1.Win.Command
{
	//-------------------------------------------------------------------
	#region CommandToolTip

	internal class CommandToolTip : Form
	{
		//-------------------------------------------------------------------

		#region Construction ...

		private const int _maxWidth = 250;
		/// <summary>
		/// Delay before the first show. It is also the interval restored after every hide or clear,
		/// so the next tooltip waits this long again.
		/// </summary>
		private const int _initialDelay = 500;
		/// <summary>
		/// Shorter delay used when a tooltip is already visible and new text replaces it. Moving
		/// between items then swaps the tip almost at once.
		/// </summary>
		private const int _reshowDelay = 100;
		/// <summary>
		/// How long a shown tooltip stays up before the next tick hides it.
		/// </summary>
		private const int _autopopDelay = 5000;

		private static string _caption = string.Empty;
		private static StringFormat s_captionFormat;
		/// <summary>
		/// One timer shared by every instance. Each constructor adds its own TimerTick handler to
		/// it, so only the handler of the instance that is shown or hidden should act on it.
		/// </summary>
		private static C1Timer _timer = new C1Timer();
		/// <summary>
		/// The single window that SetToolTip, ClearToolTip and HideToolTip act on. Static state
		/// such as _caption and _cookie belongs to this one shared tooltip.
		/// </summary>
		private static CommandToolTip s_tooltip = new CommandToolTip();
		/// <summary>
		/// Identifies the item the current tooltip belongs to. A repeat request for the same cookie
		/// is ignored, so the delay timer is not restarted while the pointer moves over one item.
		/// </summary>
		private static object _cookie = null;
		private bool _visible;
		private static object checkThreadObj = new object();

		static CommandToolTip()
		{
			// The format is cloned because GenericDefault is shared. Changing that shared instance
			// would affect every other user of it.
			s_captionFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			s_captionFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			s_captionFormat.Trimming = StringTrimming.None;
			s_captionFormat.Alignment = StringAlignment.Near;
			s_captionFormat.LineAlignment = StringAlignment.Center;
		}

		public CommandToolTip()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			Size = Size.Empty;

			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;

			try
			{
				Win32.NONCLIENTMETRICS ncm = new Win32.NONCLIENTMETRICS();
				// cbSize must hold the marshalled size of the struct, or SystemParametersInfo
				// rejects the call.
				ncm.cbSize = (uint)Marshal.SizeOf(ncm);
				bool valid = Win32.SystemParametersInfo(Win32.SPI_GETNONCLIENTMETRICS, 0, ref ncm, 0);
				if (valid)
				{
					Font = Font.FromLogFont(ncm.lfStatusFont);
				}
				else
				{
					Font = Control.DefaultFont;
				}
			}
			catch
			{
				/// can't call GetSystemMetrics() under NTS4
				Font = Control.DefaultFont;
			}

			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			// The size is reset after the font changes, so the window stays empty until
			// MeasureTextAndSize sizes it for a caption.
			Size = Size.Empty;

			_timer.Enabled = false;
			_timer.Interval = _initialDelay;
			_timer.Tick += new EventHandler(TimerTick);
		}

		#endregion

		#region public

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_timer.Tick -= new EventHandler(TimerTick);
			}
			base.Dispose(disposing);
		}

		public static void ShowTooltipWindow(C1.Win.SuperTooltip.ISupportSuperTooltip owner, Object cookie, String text)
		{
			// Compares references only. A null cookie matches while nothing is shown, so a call
			// with a null cookie does nothing then.
			if (Cookie == cookie)
			{
				// toolTip already being displayed for this cookie
				return;
			}
			if (owner?.SuperTooltip != null)
			{
				// the owner object has a SuperTooltip, use that instead of the local one in this class
				Control ownerControl = GetOwnerControl(owner);
				if (ownerControl != null)
				{
					// need to have a control as containter, will display the tooltip relative to it
					var pt = GetCursorPositionWithOffset();
					owner.SuperTooltip.Show(text, ownerControl, ownerControl.PointToClient(pt));
					Cookie = cookie;
					return;
				}
			}
			// Null, empty and the single "-" text show nothing and hide any current tip instead.
			if ((text != null) && (text.Length > 0) && (text != "-"))
			{
				SetToolTip(text);
				Cookie = cookie;
			}
			else
			{
				// Passing null means the local window is cleared, never a SuperTooltip.
				HideTooltipWindow(null);
			}
		}

		public static void HideTooltipWindow(C1.Win.SuperTooltip.ISupportSuperTooltip owner)
		{
			if (owner?.SuperTooltip != null)
			{
				owner.SuperTooltip.Hide();
			}
			else
			{
				ClearToolTip();
			}
			// The cookie is cleared on every hide, so the same item can request its tooltip again
			// afterwards.
			Cookie = null;
		}

		public static Object Cookie
		{
			get { return _cookie; }
			set { _cookie = value; }
		}



		#endregion

		#region internals

		static void SetToolTip(String text)
		{
			// The timer is stopped first, so a pending tick cannot fire with the old interval
			// while the caption is being replaced.
			_timer.Enabled = false;

			if ((s_tooltip != null) && s_tooltip._visible)
			{
				ClearToolTip();
				// The visible tip is hidden now, and the new caption appears after the short
				// reshow delay instead of the full initial delay.
				_timer.Interval = _reshowDelay;
			}
			else
			{
				_timer.Interval = _initialDelay;
			}

			_caption = text;
			CheckThread();
			_timer.Enabled = true;
		}

		static void ClearToolTip()
		{
			_timer.Enabled = false;
			_timer.Interval = _initialDelay;

			if ((s_tooltip != null) && s_tooltip._visible)
			{
				s_tooltip.HideToolTip();
			}
		}

		static void CheckThread()
		{
		}

		#endregion

		#region Display Internals

		private delegate void VoidDelegate();

		private void ShowToolTip()
		{
			// redirect the call to the thread the CommandToolTip instance was created on
			if (InvokeRequired)
			{
				Invoke(new VoidDelegate(ShowToolTip), null);
				return;
			}

			MeasureTextAndSize(_caption);

			// Position
			CalcLocation();

			// HWND_TOPMOST with SWP_NOACTIVATE puts the tip above other windows without taking
			// focus from the window under the pointer.
			Win32.SetWindowPos(Handle, new IntPtr((int)Win32.SWP_HWND.HWND_TOPMOST), Left, Top, Width, Height,
				Win32.SWP_FLAGS.SWP_NOACTIVATE | Win32.SWP_FLAGS.SWP_SHOWWINDOW);
			Invalidate(ClientRectangle);
			_visible = true;
		}

		private void HideToolTip()
		{
			// redirect the call to the thread the CommandToolTip instance was created on
			if (InvokeRequired)
			{
				Invoke(new VoidDelegate(HideToolTip), null);
				return;
			}
			Win32.SetWindowPos(s_tooltip.Handle, IntPtr.Zero, Left, Top, Width, Height,
				Win32.SWP_FLAGS.SWP_NOSIZE | Win32.SWP_FLAGS.SWP_NOMOVE | Win32.SWP_FLAGS.SWP_NOZORDER | Win32.SWP_FLAGS.SWP_NOACTIVATE | Win32.SWP_FLAGS.SWP_HIDEWINDOW);
			s_tooltip._visible = false;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ClassName = Win32.WC_TOOLTIP;
				// Tooltip class style that shows the tip even when its owner window is inactive.
				cp.Style = 0x01; // TTS_ALWAYSTIP
				// CS_SAVEBITS lets the system restore the pixels under the tip when it hides,
				// instead of repainting the windows below.
				cp.ClassStyle |= Win32.CS_SAVEBITS;
				cp.ExStyle = 0;
				return cp;
			}
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x0084) // WM_NCHITTEST
			{
				// Makes the window transparent to mouse hit-testing, so the pointer over the tip
				// still reaches the window underneath.
				m.Result = new IntPtr(-1); // HTTRANSPARENT
				return;
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// This routines measures the width and hight of the display text this helps
		/// to position the window.
		/// </summary>
		/// <param name="text">string text</param>
		private void MeasureTextAndSize(String text)
		{
			Graphics g = CreateGraphics();

			// Compute the position of the Tool tip based on the rectangle of the
			// control we are displaying the tool tip for. Also compute width.
			SizeF measuredTextSize =
				 g.MeasureString(_caption, this.Font, _maxWidth, s_captionFormat);
			g.Dispose();

			// Adds 4 pixels to each dimension for border and margin. For example, text measured at
			// 120.4 by 15.6 gives a 124 by 20 window.
			Size reqSize = new Size((int)Math.Round(measuredTextSize.Width) + 4, // border+margin
											(int)Math.Round(measuredTextSize.Height) + 4); // border+margin

			if (reqSize != Size)
			{
				Size = reqSize;
			}
		}
		/// <summary>
		/// This one paints the tool tip, first the frame and then the client area.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = e.ClipRectangle;
			// DrawRectangle includes the right and bottom edges, so one pixel is taken off to keep
			// the frame inside the clip area.
			r.Width -= 1;
			r.Height -= 1;
			e.Graphics.DrawRectangle(Pens.Black, r);

			// Shifts the text 2 pixels right, away from the left border.
			r.Offset(2, 0);
			using (SolidBrush b = new SolidBrush(this.ForeColor))
			{
				e.Graphics.DrawString(_caption, this.Font, b, r, s_captionFormat);
			}
		}

		private void TimerTick(object sender, EventArgs e)
		{
			// One-shot use: each tick stops the timer and re-arms it only when there is a next
			// step.
			_timer.Enabled = false;

			if (!_visible)
			{
				// show
				ShowToolTip();
				// After showing, the next tick hides the tip again after the auto-pop delay.
				_timer.Interval = _autopopDelay;
				_timer.Enabled = true;
			}
			else
			{
				// hide
				HideToolTip();
				// After hiding, the timer stays stopped. The interval is reset so the next
				// SetToolTip starts from the initial delay.
				_timer.Interval = _initialDelay;
			}
		}

		private void CalcLocation()
		{
			Point pt = GetCursorPositionWithOffset();
			Rectangle rs = Screen.GetWorkingArea(pt);
			Rectangle rt = new Rectangle(pt, Size);

			// Clamp order: bottom, then right, then left, then top. The left clamp runs after the
			// right one, so a tip wider than the work area is pinned to the left edge.
			if (rt.Top + Height > rs.Bottom)
				rt.Location = new Point(rt.Left, rs.Bottom - Height);
			if (rt.Left + Width > rs.Right)
				rt.Location = new Point(rs.Right - Width, rt.Top);
			if (rt.Left < rs.Left)
				rt.Location = new Point(rs.Left, rt.Top);
			if (rt.Bottom < rs.Top)
				rt.Location = new Point(rt.Left, rs.Top);

			Location = rt.Location;
		}

		private static Point GetCursorPositionWithOffset()
		{
			var cursorLocation = Cursor.Position;
			if (Cursor.Current != null)
				cursorLocation.Y += Cursor.Current.Size.Height * 2/3;  // don't want to overlap the cursor

			return cursorLocation;
		}

		private static Control GetOwnerControl(C1.Win.SuperTooltip.ISupportSuperTooltip owner)
		{
			if (owner is Control c)
			{
				return c;   // if owner is a control it is the container to use
			}
			else if (owner is IBarInternal bar)
			{
				// we need a Control that owns the bar, look through the owner chain for a control
				while (bar.ParentBar != null)
				{
					bar = bar.ParentBar;
					if (bar is Control ctl)
						return ctl;
				}
			}
			return null;     //  owner not a control and none of the owners are controls
		}

		#endregion
	}
	#endregion



}
