/*
 * Watches mouse messages for the whole application and, once the pointer has rested on one area of
 * the main form's current preview control for 400 ms, marks that area with a topmost,
 * semi-transparent popup frame and tooltip. Mouse moves ask the preview for the area under the
 * pointer and restart the hover timer only when that area changes. The timer tick pushes the
 * waiting area to both the preview's HotArea and the popup. A left click inside the shown
 * highlight goes to DoPreviewAreaClick and is swallowed if that returns true. Losing focus,
 * deactivating the form or leaving the preview clears the highlight and the hot area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using GardeRel.Controls.PreviewControls;
using GardeRel.Library;

namespace GardeRel.Classes
{
	public class PreviewMessageFilter : IMessageFilter
	{
		private MainForm _owner;
		private HighlightControl _highlightControl;
		private Timer _hoverTimer;
		/// <summary>
		/// Area under the pointer that is waiting for the hover timer; it is compared by Bounds and
		/// Tooltip to tell whether the pointer moved to a different area.
		/// </summary>
		private PreviewArea _candidatePa = PreviewArea.Empty;
		
		public PreviewMessageFilter(MainForm owner)
		{
			_hoverTimer = new Timer();
			_hoverTimer.Enabled = false;
			// Hover delay: the highlight appears 400 ms after the pointer enters a new area.
			_hoverTimer.Interval = 400;
			_hoverTimer.Tick += _hoverTimer_Tick;

			_owner = owner;
			// The popup is topmost, so it has to be cleared when the main form loses activation or
			// it would stay over other applications.
			_owner.Deactivate += OnMainFormDeactivate;
			
			_highlightControl = new HighlightControl();
			// Registering here means the filter sees messages for every window of this thread's
			// message loop, not just the preview.
			Application.AddMessageFilter(this);
		}

		private void OnMainFormDeactivate(object sender, EventArgs e)
		{
			_highlightControl.Area = PreviewArea.Empty;
			if (CurPreviewControl != null)
				CurPreviewControl.HotArea = PreviewArea.Empty;
		}

		#region Private stuff
		/// <summary>
		/// Find the form|control object that created the control with specified handle, returns null if not found by this designer
		/// </summary>
		private Control FindChildControl(Control control, IntPtr childHandle)
		{
			// Depth-first search: each child is tested before its own descendants, and the first
			// match in Controls order wins. Children without a created handle are not matched, but
			// their descendants are still searched.
			if (!control.HasChildren)
				return null;

			for (int i = 0; i < control.Controls.Count ; i++)
			{
				Control ctl = control.Controls[i];
				if (ctl.IsHandleCreated && ctl.Handle == childHandle)
					return control.Controls[i];

				Control ctl2 = FindChildControl(ctl, childHandle);
				if (ctl2 != null)
					return ctl2;
			}
			
			return null;
		}

		/// <summary>
		/// Returns true only when the main form holds focus, its ActivePreview flag is set and it
		/// has a current preview control. Otherwise it stops the timer and resets the highlight,
		/// the hot area and the candidate, so nothing stays highlighted.
		/// </summary>
		private bool CheckPreviewControlActive()
		{
			if (_owner != null 
				&& _owner.ContainsFocus 
				&& _owner.ActivePreview 
				&& _owner.CurPreviewControl != null)
			{
				return true;
			}

			_hoverTimer.Stop();
			_highlightControl.Area = PreviewArea.Empty;
			if (_owner != null && _owner.CurPreviewControl != null)
				_owner.CurPreviewControl.HotArea = PreviewArea.Empty;
			_candidatePa = PreviewArea.Empty;

			return false;
		}

		private bool DoMouseMove(ref System.Windows.Forms.Message m)
		{
			if (!CheckPreviewControlActive())
				return false;

			// WM_MOUSEMOVE packs client coordinates into LParam, x in the low 16 bits and y in the
			// high 16 bits; for example 0x00C80064 gives x = 100, y = 200. They are relative to
			// m.HWnd, which may be any child window, which is why the handle is passed along.
			var x = (int)m.LParam & 0xFFFF;
			var y = ((int)m.LParam >> 16) & 0xFFFF;
			var candidatePa = _owner.CurPreviewControl.GetPreviewArea(m.HWnd, x, y);
			
			// Only a change of area resets the timer; moving within the same area leaves it
			// running, so the highlight appears 400 ms after entering, not after the pointer
			// stops.
			if (_candidatePa.Bounds != candidatePa.Bounds
				|| _candidatePa.Tooltip != candidatePa.Tooltip)
			{
				_hoverTimer.Stop();
				_highlightControl.Area = PreviewArea.Empty;
				_owner.CurPreviewControl.HotArea = PreviewArea.Empty;
				_candidatePa = candidatePa;

				// Empty bounds mean there is no area under the pointer, so the timer stays off and
				// nothing gets highlighted.
				if (!_candidatePa.Bounds.IsEmpty)
					_hoverTimer.Start();
			}

			// Mouse moves are never swallowed; they still reach the controls.
			return false;
		}

		private void _hoverTimer_Tick(object sender, EventArgs e)
		{
			// One-shot timer: stopped on its first tick, so each candidate is applied once.
			_hoverTimer.Stop();

			_owner.CurPreviewControl.HotArea = _candidatePa;
			_highlightControl.Area = _candidatePa;
		}
		
		private bool DoMouseDown(ref System.Windows.Forms.Message m)
		{
			if (((int)m.WParam & 0x0008) == 0) // MK_LBUTTON
				return false;

			// This reads HighlightControl's own Visible, which is true only when the current area
			// has non-empty bounds, not the window's visibility.
			if (_highlightControl == null || !_highlightControl.Visible)
				return false;

			var pt = new Win32.POINT();
			pt.x = (int)m.LParam & 0xFFFF;
			pt.y = ((int)m.LParam >> 16) & 0xFFFF;
			// The highlight bounds are screen coordinates (the popup is placed with them), so the
			// click point is turned into screen coordinates before the hit test.
			Win32.ClientToScreen(m.HWnd, ref pt);
			if (!_highlightControl.Bounds.Contains(pt.x, pt.y))
				return false;
			// Returning true drops the click so the control underneath does not also handle it.
			if (CurPreviewControl != null && CurPreviewControl.DoPreviewAreaClick(_highlightControl.Area, pt.x, pt.y))
				return true;
			return false;
		}

		private bool DoMouseLeave(ref System.Windows.Forms.Message m)
		{
			if (!CheckPreviewControlActive())
				return false;

			// WM_MOUSELEAVE can come from a child window while the pointer is still over the
			// preview, so the real cursor position is tested and state is cleared only when the
			// pointer is outside the preview's client area.
			var pt = _owner.CurPreviewControl.PointToClient(Cursor.Position);
			if (!_owner.CurPreviewControl.ClientRectangle.Contains(pt))
			{
				_hoverTimer.Stop();
				_highlightControl.Area = PreviewArea.Empty;
				if (_owner != null && _owner.CurPreviewControl != null)
					_owner.CurPreviewControl.HotArea = PreviewArea.Empty;
				_candidatePa = PreviewArea.Empty;
			}
			return false;
		}

		#endregion Private stuff

		#region Public stuff

		#region IMessageFilter interface

		// Returns true to filter out the message and prevent it from being dispatched. 
		// Returns false to allow the message to continue to the next filter or control. 
		public bool PreFilterMessage(ref Message m)
		{
			// Only mouse move, left button down and mouse leave are handled; every other message
			// passes through untouched.
			switch (m.Msg)
			{
				case Win32.WM_MOUSEMOVE:
					return DoMouseMove(ref m);
				case Win32.WM_LBUTTONDOWN:
					return DoMouseDown(ref m);
				case Win32.WM_MOUSELEAVE:
					return DoMouseLeave(ref m);

				default:
					return false;
			}
		}

		#endregion

		/// <summary>
		/// Hides only the popup; the preview's HotArea, the hover timer and the candidate area are
		/// left as they are.
		/// </summary>
		public void HideHighlight()
		{
			_highlightControl.Area = PreviewArea.Empty;
		}

		#endregion Public stuff

		private ThemePreviewBase CurPreviewControl
		{
			get
			{
				return _owner != null ? _owner.CurPreviewControl : null;
			}
		}

		/// <summary>
		/// Borderless topmost tool popup, layered at 85 % opacity. Its window region is cut down to
		/// a thin frame ring plus the tooltip box, so the highlighted area itself stays visible.
		/// Hit tests report HTTRANSPARENT, so the mouse goes to the windows beneath.
		/// </summary>
		private class HighlightControl : Control
		{
			const int c_InnerBorderThickness = 1;
			const int c_OuterBorderThickness = 1;
			static readonly Color c_InnerBorderColor = Color.OrangeRed;
			static readonly Color c_OuterBorderColor = Color.Maroon;
			
			const int c_TooltipBorderThickness = 1;
			static readonly Color c_TooltipBackColor = Color.Maroon;
			static readonly Color c_TooltipForeColor = Color.White;
			static readonly Color c_TooltipBorderColor = Color.DarkRed;
			
			static readonly Font c_TooltipFont = new Font("Tahoma", 8f);
			const double c_Alpha = 0.85;
			const TextFormatFlags c_textFormatFlags = 
				TextFormatFlags.NoPrefix | 
				TextFormatFlags.VerticalCenter | 
				TextFormatFlags.WordBreak;
				
			Rectangle _frameRect;
			Rectangle _tooltipRect;

			private PreviewArea _area = PreviewArea.Empty;

			public HighlightControl()
			{
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.Selectable, false);
				SetStyle(ControlStyles.ResizeRedraw, true);
				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				SetStyle(ControlStyles.Opaque, true);
				// Visible is redeclared below, so the base property is used here to start hidden.
				base.Visible = false;
			}

			protected override CreateParams CreateParams
			{
				get
				{
					CreateParams cp = base.CreateParams;
					// The popup styles are applied only outside the designer.
					if (!DesignMode)
					{
						cp.Style = (int)Win32.WindowStyles.WS_POPUP;
						cp.ExStyle = (int)(Win32.WindowStylesEx.WS_EX_TOPMOST |
							Win32.WindowStylesEx.WS_EX_TOOLWINDOW);
					}
					return cp;
				}
			}

			protected override void OnHandleCreated(EventArgs e)
			{
				base.OnHandleCreated(e);

				// layered window style
				int exStyle = C1.Util.Win.Win32.GetWindowLong(this.Handle, C1.Util.Win.Win32.GWL_EXSTYLE);
				C1.Util.Win.Win32.SetWindowLong(this.Handle, C1.Util.Win.Win32.GWL_EXSTYLE, exStyle | 0x00080000);
				// Alpha 255 × 0.85 = 216.75, which the byte cast truncates to 216.
				C1.Util.Win.Win32.SetLayeredWindowAttributes(this.Handle, 0, (byte)(255 * c_Alpha), C1.Util.Win.Win32.LWA_ALPHA);
			}

			protected override void WndProc(ref Message m)
			{
				// Answering HTTRANSPARENT keeps the popup from taking mouse input, so the preview
				// under it keeps getting moves and clicks.
				if (m.Msg == C1.Util.Win.Win32.WM_NCHITTEST)
				{
					// transparency
					m.Result = (IntPtr)C1.Util.Win.Win32.HTTRANSPARENT;
				}
				else
				{
					base.WndProc(ref m);
				}
			}

			/// <summary>
			/// The four strips are drawn inside r, borderSize pixels thick, so the border never
			/// extends past r.
			/// </summary>
			private void DrawBorder(Graphics g, Rectangle r, Color c, int borderSize)
			{
				using (SolidBrush br = new SolidBrush(c))
				{
					g.FillRectangle(br, r.X, r.Y, r.Width, borderSize);
					g.FillRectangle(br, r.Right - borderSize, r.Y, borderSize, r.Height);
					g.FillRectangle(br, r.X, r.Bottom - borderSize, r.Width, borderSize);
					g.FillRectangle(br, r.X, r.Y, borderSize, r.Height);
				}
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				// paint background
				e.Graphics.FillRectangle(Brushes.Transparent, this.ClientRectangle);

				// draw tooltip box
				if (_tooltipRect != Rectangle.Empty)
				{
					Rectangle r = _tooltipRect;
					DrawBorder(e.Graphics, r, c_TooltipBorderColor, c_OuterBorderThickness);
					r.Inflate(-c_TooltipBorderThickness, -c_TooltipBorderThickness);
					using (SolidBrush br = new SolidBrush(c_TooltipBackColor))
						e.Graphics.FillRectangle(br, r);

					// The second inset leaves a one-pixel gap between the tooltip border and its
					// text.
					r.Inflate(-c_TooltipBorderThickness, -c_TooltipBorderThickness);
					TextRenderer.DrawText(e.Graphics, _area.Tooltip, c_TooltipFont, r, c_TooltipForeColor, c_textFormatFlags);
				}
			
				// draw frame box
				if (_frameRect != Rectangle.Empty)
				{
					DrawBorder(e.Graphics, _frameRect, c_OuterBorderColor, c_OuterBorderThickness);

					Rectangle r = _frameRect;
					r.Inflate(-c_OuterBorderThickness, -c_OuterBorderThickness);
					DrawBorder(e.Graphics, r, c_InnerBorderColor, c_InnerBorderThickness);
				}
			}

			public bool Visible
			{
				get
				{
					return (_area != null && _area.Bounds != Rectangle.Empty);
				}
			}

			public Rectangle Bounds
			{
				get
				{
					if (_area != null)
						return _area.Bounds;
					return Rectangle.Empty;
				}
			}

			public PreviewArea Area
			{
				get 
				{
					return _area;
				}
				set
				{
					// The window is rebuilt only when bounds or tooltip change; it is hidden first
					// (SW_HIDE) so the old frame disappears even when the new area is empty.
					if (_area.Bounds != value.Bounds || _area.Tooltip != value.Tooltip)
					{
						Win32.ShowWindow(this.Handle, 0);

						if (value.Bounds.IsEmpty)
						{
							_frameRect = Rectangle.Empty;
							_tooltipRect = Rectangle.Empty;
						}
						else
						{
							var r = value.Bounds;
							// The frame sits one pixel outside the area. Example: Bounds (100, 50,
							// 40, 20) gives r = (99, 49, 42, 22) on screen and _frameRect = (0, 0,
							// 42, 22) in window coordinates.
							r.Inflate(c_OuterBorderThickness, c_OuterBorderThickness);
							_frameRect = new Rectangle(0, 0, r.Width, r.Height);
							if (string.IsNullOrEmpty(value.Tooltip))
							{
								_tooltipRect = Rectangle.Empty;
							}
							else
							{
								_tooltipRect = new Rectangle();
								// With that example X = 100 − 99 = 1, aligning the tooltip with
								// the area's left edge. Y = 22 − 1 = 21, so the tooltip's top
								// overlaps the frame's bottom line.
								_tooltipRect.X = value.Bounds.X - r.X;
								_tooltipRect.Y = _frameRect.Bottom - c_OuterBorderThickness;
								// The text is measured with word wrapping at the area's width, so
								// long tooltips grow downward rather than sideways.
								var textSize = TextRenderer.MeasureText(value.Tooltip, 
									c_TooltipFont, 
									new Size(value.Bounds.Width, 0), c_textFormatFlags);
								// Adds room for borders and padding: width = text + 4 + 2 and
								// height = text + 2 + 6 pixels.
								_tooltipRect.Width = textSize.Width + c_TooltipBorderThickness * 4 + c_OuterBorderThickness * 2;
								_tooltipRect.Height = textSize.Height + c_OuterBorderThickness * 2 + c_TooltipBorderThickness * 6;
							}

							// The region is the frame minus its interior inset by two pixels,
							// leaving a two-pixel ring; in the example the excluded interior is
							// (2, 2, 38, 18). The tooltip box is added to it, and the window
							// paints only inside this region.
							var reg = new Region(_frameRect);
							reg.Exclude(new Rectangle(
								_frameRect.X + c_OuterBorderThickness + c_InnerBorderThickness, 
								_frameRect.Y + c_OuterBorderThickness + c_InnerBorderThickness, 
								_frameRect.Width - (c_OuterBorderThickness + c_InnerBorderThickness) * 2, 
								_frameRect.Height - (c_OuterBorderThickness + c_InnerBorderThickness) * 2));
							if (!_tooltipRect.IsEmpty)
								reg.Union(_tooltipRect);
							
							Region = reg;

							// Width reaches the farther of the frame's and the tooltip's right
							// edges; height is the frame plus the tooltip, whose height is 0 when
							// there is no tooltip.
							Win32.SetWindowPos(this.Handle, (IntPtr)Win32.HWND_TOPMOST,
								r.X, r.Y, Math.Max(_frameRect.Right, _tooltipRect.Right), r.Height + _tooltipRect.Height,
								0x0210); // SWP_NOACTIVATE | SWP_NOOWNERZORDER

							// Shows the popup with SW_SHOWNOACTIVATE, so the main form keeps
							// focus.
							Win32.ShowWindow(this.Handle, 4);
						}
					}

					// The new area is stored even when unchanged, so Visible and Bounds always
					// reflect the latest value.
					_area = value;
				}
			}

		}
	}
}
