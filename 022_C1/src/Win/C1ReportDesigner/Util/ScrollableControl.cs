/*
 * Base control that paints its own content and keeps a virtual scroll area in sync with native
 * Windows scroll bars. ScrollSize sets the bar ranges, retrying while showing a bar changes the
 * client size. ScrollPosition stores the content offset as negative numbers, so a bar at 120 is
 * held as -120. Scroll messages and the mouse wheel both end in SetScrollPosition, which shifts
 * pixels with ScrollWindow or repaints, then calls OnScroll. While RedrawInternal is false, both
 * setters only store their values until it is turned back on.
 */
using System.Drawing;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Util.Win;
using C1.Win.Localization;

namespace C1.Win.C1ReportDesigner.Util
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ScrollableControl : Control
	{
		/// <summary>
		/// Read by CreateParams; changing it through the property calls UpdateStyles so the window
		/// border is rebuilt.
		/// </summary>
		BorderStyleEnum _borderStyle;
		ScrollBars _scrollBars;

		/// <summary>
		/// Cached from ScrollBars. A false flag forces that bar's range to zero and makes
		/// SetScrollPosition clamp that axis itself.
		/// </summary>
		bool _sbHorz;
		bool _sbVert;
		ToolTip _scrollTip;
		/// <summary>
		/// Cursor last set through the public Cursor property, restored when CursorInternal is
		/// given null.
		/// </summary>
		Cursor _userCursor;

		Point _scrollPos = new Point(0,0);
		Size _scrollSize = new Size(0,0);
		/// <summary>
		/// Client size at the last completed ScrollSize update, used to skip updates when neither
		/// size changed.
		/// </summary>
		Size _clientSize;
		Size _smallChange = new Size(10,10);
		bool _track = true;
		bool _redraw = true;
		bool _useScrollWindow = true;
		/// <summary>
		/// Re-entrancy guard. Changing scroll bar ranges can resize the client area and raise
		/// OnSizeChanged, which would otherwise call ScrollSize again.
		/// </summary>
		bool _settingScrollSize;
		XpTheme _theme;

		protected ScrollableControl()
		{
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			_redraw = true;
			_userCursor = Cursors.Default;
			_useScrollWindow = true;
			BorderStyle = BorderStyleEnum.Fixed3D;
			ScrollBars = ScrollBars.Both;
			       
			_theme = new XpTheme(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (_scrollTip != null)
			{
				_scrollTip.AutomaticDelay = 0;
				_scrollTip.RemoveAll();
				_scrollTip.Dispose();
				_scrollTip = null;
			}

			if (_theme != null)
			{
				_theme.Close();
				_theme = null;
			}
			base.Dispose(disposing);
		}

        [
        C1Description(typeof(Strings), "SC.ScrollBars", "Gets or sets which scroll bars should appear on the control."),
		Browsable(true),
		C1Category(typeof(Strings), "Layout"),
		DefaultValue(ScrollBars.Both)
        ]
		public ScrollBars ScrollBars 
		{
			get {return _scrollBars;}
			set
			{
                _scrollBars = value;
				_sbHorz = _scrollBars == ScrollBars.Horizontal || _scrollBars == ScrollBars.Both;
				_sbVert = _scrollBars == ScrollBars.Vertical || _scrollBars == ScrollBars.Both;
				
				// Clearing _scrollSize first defeats the setter's "unchanged" check, so the ranges
				// are reapplied with the new bar visibility.
				Size ss = _scrollSize;
				_scrollSize = Size.Empty;
				ScrollSize = ss;                
				Invalidate();
			}
		}

		[Browsable(false)]
		internal Size ScrollSize
		{
			get {return _scrollSize;}
			set
			{
				// With redraw suspended, the value is only stored. RedrawInternal reapplies it
				// later.
				if (!_redraw) 
				{
					_scrollSize = value;
					return;
				}
					
				if (value == _scrollSize && ClientSize == _clientSize)
					return;

				if (_settingScrollSize)
					return;

				_settingScrollSize = true;

				// Both ranges are cleared before sizing so that stale bars do not shrink
				// ClientSize while it is being measured.
				SetScrollSize(1, 0, 0);
				SetScrollSize(0, 0, 0);

				Size sz = ClientSize;

				// Showing one bar can shrink the client area enough to need the other. The loop
				// resets ranges against the current client size until it stops changing, giving up
				// after five passes.
				for (int i = 0; i < 5; i++)
				{
					SetScrollSize(0, value.Width, sz.Width + 1);
					SetScrollSize(1, value.Height, sz.Height + 1);
					if (sz == ClientSize)
						break;
					sz = ClientSize;
				}

				_scrollSize = value;
				_clientSize = ClientSize;
				// Reapplies the stored position so it is brought inside the new range.
				SetScrollPosition(_scrollPos);

				_settingScrollSize = false;
			}
		}

		[Browsable(false)]
		internal Size SmallChange
		{
			get {return _smallChange;}
			set {_smallChange = value;}
		}

		[Browsable(false)]
		internal bool UseScrollWindow
		{
			get{return _useScrollWindow;}
			set{_useScrollWindow = value;}
		}

		
        [
        C1Description(typeof(Strings), "SC.ScrollPosition", "Gets or sets the current scroll position."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
		public Point ScrollPosition
		{
			get {return _scrollPos;}
			set
			{
				SetScrollPosition(value);
			}
		}

		/// <summary>
		/// Bar positions are the negation of the content offset. Each bar is set to -value and then
		/// read back, so the result follows what the bar actually holds.
		/// </summary>
		void SetScrollPosition(Point value)
		{
			if (!_redraw)
			{
				_scrollPos = value;
				return;
			}

			SetScrollPos(0, -value.X);
			SetScrollPos(1, -value.Y);

			int x = GetScrollPos(0);
			int y = GetScrollPos(1);
			
            // With no horizontal bar, the axis is clamped here to 0 through scroll width minus
            // client width. For example, scroll width 500, client 300 and value.X -400 give x =
            // min(400, 200) = 200, so the offset becomes -200.
            if (!_sbHorz)
            {
                x = Math.Min(-value.X, _scrollSize.Width - this.ClientSize.Width);
                if (x < 0) x = 0;
            }
			
            if (!_sbVert)
            {
                y = Math.Min (-value.Y,  _scrollSize.Height - this.ClientSize.Height);
                if (y < 0) y = 0;
            }
			
            Point pt = new Point(-x, -y);
			if (pt == _scrollPos) return;

			// Pixel deltas that are handed to ScrollWindow and that decide which axes report
			// OnScroll.
			int nhsc = pt.X - _scrollPos.X;
			int nvsc = pt.Y - _scrollPos.Y;

			var rectangle = (Win32.RECT)Rectangle.Empty;

			// A background image would be shifted along with the content, so such controls always
			// fall back to a full repaint.
			if (_useScrollWindow && BackgroundImage == null)
			{
				rectangle = (Win32.RECT)BuildScrollableRectangle(nhsc, nvsc);
			}

			// make sure the invalid rectangle is refreshed right away
			if (rectangle.Width > 0)
				Update();
        
			// Stored before OnScroll so that overrides see the new position.
			_scrollPos = pt;
		
			if (nhsc != 0)
				OnScroll(ScrollBars.Horizontal);

			if (nvsc != 0)
				OnScroll(ScrollBars.Vertical);

			if (rectangle.Width > 0)
				Win32.ScrollWindow(Handle, ref rectangle, nhsc, nvsc);
			else
				this.Invalidate();
		}

        [
        C1Description(typeof(Strings), "SC.ScrollTrack", "Gets or sets whether the control should scroll as the user drags the scrollbar thumb."),
		Browsable(true),
		DefaultValue(true),
		C1Category(typeof(Strings), "Behavior"),
        ]
		public bool ScrollTrack
		{
			get {return _track;}
			set {_track = value;}
		}

        [
        C1Description(typeof(Strings), "SC.ScrollTips", "Gets or sets whether the control should display tooltips as the user scrolls vertically."),
		Browsable(true),
		DefaultValue(false),
		C1Category(typeof(Strings), "Behavior"),
        ]
		public bool ScrollTips
		{
			// Reports true only when a tooltip exists and is active. Turning tips off keeps the
			// ToolTip object and just deactivates it.
			get{return (_scrollTip != null && _scrollTip.Active);}
			set
			{
				if (value == ScrollTips) return;
                
				if (_scrollTip == null & value)
				{
					try
					{
						// Created with placeholder text and a 30-second initial delay so hovering
						// does not show it. HandleScrollMessage shortens the delay only while the
						// vertical thumb is dragged. Any failure during creation is swallowed, and
						// the code then falls through to the activation step below.
						_scrollTip = new ToolTip();
						_scrollTip.ShowAlways = false;
						_scrollTip.Active = value;
						_scrollTip.SetToolTip(this, " ");
						_scrollTip.InitialDelay = 30000;
						return;
					}
					catch
					{
					}
				}

				if (_scrollTip != null)
				{
					_scrollTip.Active = value;
				}
			}
		}

        [
        C1Description(typeof(Strings), "SC.ScrollTipText", "Gets or sets the tooltip text displayed as the user scrolls vertically."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
		public string ScrollTipText
		{
			get
			{
                // Returns an empty string when no tooltip exists. Setting the text without a
                // tooltip is ignored.
                return _scrollTip == null ? "" : _scrollTip.GetToolTip(this);
			}
			set
			{
				if (value == ScrollTipText) return;

				if (_scrollTip != null)
				{
					_scrollTip.SetToolTip(this, value);
				}
			}
		}

        [
        C1Description(typeof(Strings), "SC.BorderStyle", "Gets or sets the type of border around the control."),
		Browsable(true),
		DefaultValue(BorderStyleEnum.Fixed3D),
		C1Category(typeof(Strings), "Appearance"),
        ]
		public BorderStyleEnum BorderStyle
		{
			get{return _borderStyle;}
			set
			{
                if (_borderStyle == value)
                    return;

				_borderStyle = value;
				UpdateStyles();
			}
		}

        [
        C1Description(typeof(Strings), "SC.Cursor", "Gets or sets the cursor that appears when the mouse moves over the control."),
        ]
		public override Cursor Cursor
		{
			get{return base.Cursor;}
			set
			{
				// Remembered as the user's choice even when it equals the current cursor, so
				// CursorInternal(null) can restore it.
				_userCursor = value;
				if (value != base.Cursor)
					base.Cursor = value;
			}
		}

		/// <summary>
		/// For temporary cursors set by derived code. Assigning null goes back to the cursor last
		/// set through Cursor.
		/// </summary>
		internal Cursor CursorInternal
		{
			get{return base.Cursor;}
			set
			{
				if (value == null)
					value = _userCursor;
				if (value != base.Cursor)
					base.Cursor = value;
			}
		}
		    
		internal bool RedrawInternal
		{
			get{return _redraw;}
			set
			{
				if (_redraw == value)
					return;

				_redraw = value;
				if (_redraw)
				{
					// The impossible size makes the ScrollSize setter treat the client size as
					// changed, so deferred ranges and position are pushed to the bars.
					_clientSize = new Size(-1, -1);
					ScrollSize = _scrollSize;
					ScrollPosition = _scrollPos;
					Invalidate();
				}
			}
		}

		protected internal void DrawComboButton(Graphics g, Rectangle rc, ButtonState bs)
		{
			_theme.DrawComboButton(g, rc, bs);
		}

		protected internal void DrawButton(Graphics g, Rectangle rc, ButtonState bs)
		{
			_theme.DrawButton(g, rc, bs);
		}

		protected internal void DrawHeader(Graphics g, Rectangle rc, Brush br, Border3DStyle bs, bool selected)
		{
			_theme.DrawHeader(g, rc, br, bs, selected);
		}

		/// <summary>
		/// Border3DStyle.Adjust acts as "no border" here, because the fallback path in XpTheme
		/// skips the 3D border for that value.
		/// </summary>
		protected internal void DrawHeader(Graphics g, Rectangle rc, Brush br, bool selected)
		{
			_theme.DrawHeader(g, rc, br, Border3DStyle.Adjust, selected);
		}

		protected internal void DrawHeader(Graphics g, Rectangle rc, Border3DStyle bs, bool selected)
		{
			_theme.DrawHeader(g, rc, null, bs, selected);
		}

		protected virtual void OnImeStartComposition()
		{
		}

		/// <summary>
		/// Default reaction is a full repaint. Overrides are called after the new position is
		/// stored.
		/// </summary>
		protected virtual void OnScroll(System.Windows.Forms.ScrollBars sb)
		{
			Invalidate();
		}

		/// <summary>
		/// Receives the vertical thumb position while it is dragged, so overrides can update
		/// ScrollTipText.
		/// </summary>
		protected virtual void OnScrollTip(int newValue)
		{
		}

		[Browsable(false)]
		public virtual Rectangle ScrollableRectangle
		{
			get{return ClientRectangle;}
		}

		/// <summary>
		/// Area that SetScrollPosition shifts with ScrollWindow for a given delta. A zero-width
		/// result makes it repaint the whole control instead.
		/// </summary>
		protected virtual Rectangle BuildScrollableRectangle(int dx, int dy)
		{
			return ScrollableRectangle;
		}

		/// <summary>
		/// Grows the requested size by the bar thickness on each axis whose content exceeds it. The
		/// vertical check uses the height already increased for a horizontal bar.
		/// </summary>
		protected override void SetClientSizeCore(int x, int y)
		{
			if (_scrollSize.Width > x) 
				y += SystemInformation.HorizontalScrollBarHeight;
			
			if (_scrollSize.Height > y)
				x += SystemInformation.VerticalScrollBarWidth;
			
			base.SetClientSizeCore (x, y);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Size changes caused by ScrollSize itself are ignored here, and that setter finishes
			// the recalculation.
			if (_settingScrollSize)
				return;

			ScrollSize = _scrollSize; // this recalculates the scroll positions (now doing only when size really changed).
			base.OnSizeChanged (e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Delta is divided by 120 before multiplying, so partial notches under 120 scroll
			// nothing. With a 120 delta, 3 lines per notch and Shift held, that is 30 lines, or
			// 300 pixels at the default small change of 10. Ctrl moves horizontally instead.
			int lines = e.Delta/120  * SystemInformation.MouseWheelScrollLines;

			if ((Control.ModifierKeys & Keys.Shift) != 0)
				lines *= 10;

			// get scroll position
			Point pos = this.ScrollPosition;

			if ((Control.ModifierKeys & Keys.Control) != 0)
			{
				pos.X += lines * _smallChange.Width;
			}
			else
			{
				pos.Y += lines * _smallChange.Height;
			}

			// set scroll position
			this.ScrollPosition = pos;
		}


		protected override CreateParams CreateParams
		{
			[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Style |= 0x06000000; // WS_CLIPCHILDREN | WS_CLIPSIBLINGS
				// BorderStyleEnum values not listed here add no border styles.
				switch (_borderStyle)
				{ 
					case BorderStyleEnum.FixedSingle: 
						cp.Style |= Win32.WS_BORDER;
						break;
					case BorderStyleEnum.Fixed3D: 
						cp.ExStyle |= Win32.WS_EX_CLIENTEDGE;
						break;
					case BorderStyleEnum.Light3D:
						cp.ExStyle |= (int)Win32.WS_EX_STATICEDGE;
						break;
				}
				return cp;
			}
		}

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m) 
		{
			switch (m.Msg)
			{
				case Win32.WM_H_SCROLL: 
				case Win32.WM_V_SCROLL: 
					HandleScrollMessage(m);
					break;
				case Win32.WM_IME_STARTCOMPOSITION:
					OnImeStartComposition();
					base.WndProc(ref m);
					break;
				// Cached theme handles belong to the old theme. Closing them makes XpTheme reopen
				// them on the next draw.
				case 0x031A: // WM_THEMECHANGED
					_theme.Close();
					base.WndProc(ref m);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		
		void HandleScrollMessage(Message m)
		{
			// handle scroll messages
			uint nBar = 0;
            int smallChange = 0;
			int largeChange = 0;
			
			switch (m.Msg)
			{
				case Win32.WM_H_SCROLL:
					nBar = Win32.SB_HORZ;
					smallChange = _smallChange.Width;
					largeChange = ScrollableRectangle.Width;
					break;

				case Win32.WM_V_SCROLL:
					nBar = Win32.SB_VERT;
					smallChange = _smallChange.Height;
					largeChange = ScrollableRectangle.Height;
					break;
				
				default:
					throw new Exception("Unexpected message in scroll routine");
			} 

			// get current scroll position
			int pos = GetScrollPos(nBar);
			// The low word of WParam carries the scroll request code.
			switch((long)m.WParam & 0xffff)
			{
				case Win32.SB_TOP:
					pos = 0;
					break;
				case Win32.SB_BOTTOM:
					// Asks for the largest value. The bar position is read back after it is set.
					pos = int.MaxValue;
					break;

				case Win32.SB_LINEDOWN:
					pos += smallChange;
					break;
				case Win32.SB_LINEUP:
					pos -= smallChange;
					break;

				case Win32.SB_PAGEDOWN:
					pos += largeChange;
					break;
				case Win32.SB_PAGEUP:
					pos -= largeChange;
					break;
				case Win32.SB_THUMBPOSITION:
					pos = GetTrackPos(nBar);
					break;
				case Win32.SB_THUMBTRACK:

					pos = GetTrackPos(nBar);
					if (m.Msg == Win32.WM_V_SCROLL &&
						(_scrollTip != null) && (_scrollTip.Active))
					{
						_scrollTip.InitialDelay = 30;
						_scrollTip.ReshowDelay = 30000;
						OnScrollTip(pos);
					}
					// With ScrollTrack off, a thumb drag only updates the tooltip, and the content
					// moves when SB_THUMBPOSITION arrives.
					if (!_track) return;
					break;
				
				case Win32.SB_ENDSCROLL:
					// Restores the long delay and toggles Active off and on to clear any tip still
					// shown.
					if ((_scrollTip != null) && (_scrollTip.Active))
					{
						_scrollTip.InitialDelay = 30000;
						_scrollTip.Active = false;						
						_scrollTip.Active = true;						
					}
					break;
			}
	
			// check new value
			if (pos == GetScrollPos(nBar)) return;

			// assign and repaint
			SetScrollPos(nBar, pos);

			// calculate new scroll position
			Point pt = _scrollPos;
            
            // Only axes with a visible bar take their offset from the bar. Other axes keep the
            // stored offset, which SetScrollPosition clamps.
            if (_sbHorz)
                pt.X = -GetScrollPos(0);
            if (_sbVert)
                pt.Y = -GetScrollPos(1);

			ScrollPosition = pt;
		}

		int GetScrollSize(uint nBar)
		{
			return Win32.GetScrollRange(this.Handle, nBar);
		}
		
		int GetScrollPos(uint nBar)
		{
			return  Win32.GetScrollPos(this.Handle, nBar);
		}

		int GetTrackPos(uint nBar)
		{
			return Win32.GetTrackPos(this.Handle, nBar);
		}
		
		int SetScrollPos(uint nBar, int pos)
		{			
			return Win32.SetScrollPos(this.Handle, nBar, pos);
		}

		/// <summary>
		/// Bar index 0 is horizontal and 1 is vertical. A hidden bar always gets a zero range.
		/// </summary>
		int SetScrollSize(uint nBar, int size, int pageSize)
		{
            if (!_sbHorz && nBar == 0)
                size = 0;
            if (!_sbVert && nBar == 1)
                size = 0;

            return Win32.UpdateScrollSize(this.Handle, nBar, size, pageSize, false);
		}
	}
}
