/*
 * Shows a borderless, non-activating top-level window that holds a menu bar's items next to the
 * command link that opened it, with an optional "tab" joining it to that link and a drop shadow.
 * The constructor measures the tab rectangle in screen coordinates. CalcPopupSize then sizes the
 * drop area, picks a direction that fits the screen working area, and fills the inner/outer
 * rectangles, tab direction and outline path that _setRegion and OnPaint read later. Mouse input
 * goes to the bar add-in, and losing activation closes the whole menu stack unless the mouse is
 * over one of its bars.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;
using System.Reflection;
using C1.Win.Design;

namespace C1.Win.Command
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class MenuPopup : Form
	{
		#region Constructor and related info
		/// <summary>
		/// Added to the measured drop size, used as the shadow offset, and added to the form size
		/// when the shadow is painted inside the form.
		/// </summary>
		internal const int ShadowWidth = 4;	// specify shadow's width in pixels
		internal const int ShadowOffset = 3;
		/// <summary>
		/// Set in OnClosing; once true, CreateHandle will not rebuild the window and
		/// CreateAccessibilityInstance returns null, so late requests during teardown do nothing.
		/// </summary>
		private bool _closing;
		/// <summary>
		/// Copied from the active holder only when that holder is not sited, and read only by Show.
		/// </summary>
		private bool _animate;
		private int _animateEffect;
		/// <summary>
		/// Becomes true after Show; OnPaint draws shadows only then, so paints before the window is
		/// shown skip the shadow.
		/// </summary>
		private bool _isVisible;

		/// <summary>
		/// True when the parent bar is horizontal or there is no parent bar, so the menu drops
		/// below or above the link; false opens it sideways.
		/// </summary>
		private bool _tabVert;

		protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			if (_closing) return null;
			return new CommandMenuAccessibleObject(this, this._barAddIn.Bar);
		}

		protected BarAddIn _barAddIn;
		protected CalviNixLink _parentCommandLink;

		private Rectangle _tabBounds = Rectangle.Empty;
		/// <summary>
		/// Reset to true whenever CalcPopupSize changes the bounds or RefreshTabPosition runs;
		/// cleared after a layered shadow window is created, so one is made per size.
		/// </summary>
		protected bool _drawShadow = true;
		private bool _withTab = true;
		protected virtual bool DrawShadow
		{
			get
			{
				return _drawShadow;
			}
		}

		// Member vars associated with parent form of the popUps
		protected Form _masterForm;

		/// <summary>
		/// _barAddIn and _parentCommandLink are assigned before TabBounds and CalcPopupSize run,
		/// because both read them; the 6x6 client size only holds until CalcPopupSize sets the real
		/// Bounds.
		/// </summary>
		public MenuPopup(BarAddIn barAddIn, CalviNixLink cl, Point screenPt)
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			CalviNixHolder ha = CalviNixHolder.FindActiveHolder();
			if (ha != null && ha.Site == null)
			{
				_animate = ha.Animate;
				_animateEffect = ha.AnimateEffect;
			}

			this.BackgroundImage = barAddIn.Bar.StyleDescriptor.BackImage;
			this.BackgroundImageLayout = (ImageLayout)barAddIn.Bar.StyleDescriptor.BackImageLayout;
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			_barAddIn = barAddIn;
			_parentCommandLink = cl;
			if ((CalviNixStack.CurrentStack.RootBar != null))
			{
				this._masterForm = this._barAddIn.Bar.MasterForm;
				this.Owner = _masterForm;
				this.Font = _barAddIn.Bar.Font;
			}

			this.ClientSize = new Size(3 * 2, 3 * 2);
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;
			_tabBounds = TabBounds(screenPt);
			CalcPopupSize();
		}

		static MenuPopup()
		{
			// Mono reports layered windows on X11 but has no UpdateLayeredWindow: the shadow is painted inside the form.
			s_layeredWindowsAvailable = !Win32.IsMono && System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.LayeredWindows);
		}

		public bool IsClosing
		{
			get { return _closing; }
		}

		/// <summary>
		/// Animated path: SetWindowPos shows the window without activating it, then AnimateWindow
		/// plays the holder's effect over 50 ms. Otherwise the window is made topmost, except in
		/// design mode, and shown with SW_SHOWNOACTIVATE so focus stays in the owner form. Both
		/// paths end in OnInternalShow.
		/// </summary>
		public void Show()
		{
			if (_animate)
			{
				Win32.SetWindowPos(this.Handle, IntPtr.Zero, this.Location.X, this.Location.Y, this.Size.Width, this.Size.Height, Win32.SWP_NOACTIVATE | Win32.SWP_SHOWWINDOW);

				uint flags = (uint)(_animateEffect | Win32.AW_ACTIVATE);
				Win32.AnimateWindow(Handle, 50, flags);
				Visible = true;
				// VSTS:355313; 当Animate 为Slide and Fade 时 菜单在在下面显示的方式不显示Shadow
				// CalviNixMenu内导致菜单的方向改变；但实际上菜单内并未把Invalidate完成；
				// 需要强制刷新
				Invalidate(true);
			}

			else
			{
				if (!C1.Win.Design.DesignUtil.IsInDesignMode())
					Win32.SetWindowPos(Handle, Win32.HWND_TOPMOST, Left, Top, Width, Height, Win32.SWP_NOACTIVATE);
				Win32.ShowWindow(this.Handle, Win32.SW_SHOWNOACTIVATE);
			}
			OnInternalShow();
		}

		/// <summary>
		/// Virtual hook run after the window is shown; the base marks the popup visible so OnPaint
		/// starts drawing shadows.
		/// </summary>
		protected virtual void OnInternalShow()
		{
			this._isVisible = true;
		}

		/// <summary>
		/// On NT with major version above 4 the window gets WS_EX_NOACTIVATE plus topmost; older NT
		/// and non-NT systems get topmost only. Any exception keeps the base parameters.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				const int WS_EX_TOPMOST = 0x00000008;
				CreateParams cp = base.CreateParams;
				try
				{
					OperatingSystem os = Environment.OSVersion;
					if (os.Platform == PlatformID.Win32NT)
					{
						if (os.Version.Major > 4)
						{
							cp.ExStyle |= Win32.WS_EX_NOACTIVATE | WS_EX_TOPMOST;
						}
						else
							cp.ExStyle |= WS_EX_TOPMOST;
					}
					else
					{
						// Window 95/98/ME
						cp.ExStyle |= WS_EX_TOPMOST;
					}
				}
				catch
				{
					//OK, we just don't know the platform so we stick with default params
				}
				return cp;
			}
		}

		/// <summary>
		/// The region is applied as soon as the handle exists, because CalcPopupSize sets it only
		/// when a handle is already there.
		/// </summary>
		protected override void CreateHandle()
		{
			if (_closing == true) return;
			base.CreateHandle();
			this._setRegion();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			this._closing = true;
			base.OnClosing (e);
		}

		/// <summary>
		/// Detaches the command controls from the bar, raises the menu's Closed event, and repaints
		/// the parent link's area on a main menu or toolbar so the link stops being drawn as open.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			_barAddIn.Bar.VisibleLinks.CommandControlsClearParent(true/*true can avoid destructor*/);
			if (_parentCommandLink != null)
			{
				CalviNixMenu cm = _parentCommandLink.Command as CalviNixMenu;
				if (cm != null)
					cm.FireClosedEvent();
			}

			if (_parentCommandLink != null)
			{
				if ((_parentCommandLink.Bar is C1MainMenu) != false || (_parentCommandLink.Bar is C1ToolBar) != false)
					_parentCommandLink.Bar.Invalidate(_parentCommandLink.Bounds);
			}
			base.OnClosed (e);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		#endregion

		#region focus handling

		/// <summary>
		/// WM_MOUSEACTIVATE is answered with MA_NOACTIVATE, so clicks do not take activation from
		/// the owner. On WM_ACTIVATE, when the wParam test is nonzero, the master form (or its MDI
		/// parent if it is an MDI child) gets WM_NCACTIVATE so its caption stays drawn active.
		/// Otherwise an MDI child's parent is sent WM_ACTIVATE and the message is not passed on.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			const int WM_MOUSEACTIVATE = 0x21;
			const int MA_NOACTIVATE    = 0x0003;
			const int WM_ACTIVATE      = 0x0006;
			const int WM_NCACTIVATE    = 0x0086;
			switch(m.Msg)
			{
				case WM_ACTIVATE:
					if (_masterForm != null)
					{
						if ( ((int)m.WParam & 0x1111) != 0)
						{
							if ((_masterForm.IsMdiChild != false) &&
								(_masterForm.MdiParent != null))
							{
								Win32.SendMessage(_masterForm.MdiParent.Handle, WM_NCACTIVATE, 1, 0);
							}
							else
							{
								Win32.SendMessage(_masterForm.Handle, WM_NCACTIVATE, 1, 0);
							}
						}
						else if ((_masterForm.IsMdiChild != false) &&
							(_masterForm.MdiParent != null))
						{
							Win32.SendMessage(_masterForm.MdiParent.Handle, WM_ACTIVATE, 1, 0);
							return;
						}
					}
					base.WndProc (ref m);
					return;
				case WM_MOUSEACTIVATE:
					m.Result = (IntPtr) MA_NOACTIVATE;
					return;
				default:
					base.WndProc(ref m);
					break;
			}
		}
		#endregion

		#region Painting code

		private bool _useLayeredWindows
		{
			get
			{
				// Layered shadows also need a style color depth of at least 16 bits per pixel;
				// otherwise the shadow is a dark region inside the form.
				return s_layeredWindowsAvailable && (_barAddIn.Bar.StyleDescriptor.BitsPerPixel >= 16);
			}
		}

		private static bool s_layeredWindowsAvailable = true;

		private static Brush s_darkBrush = SystemBrushes.ControlDarkDark;

		/// <summary>
		/// The bar's OnDrawBar handler may paint the background and set Done; only if it does not
		/// does the renderer fill the outline path. Then the parent link is redrawn over the tab,
		/// followed by the border, the items and the shadow.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			bool done = false;
			DrawBarEventArgs ee = new DrawBarEventArgs(e.Graphics, Rectangle.Empty, _outlinePath, done);
			_barAddIn.Bar.OnDrawBar(_barAddIn.Bar, ee);
			done = ee.Done;
			if (!done)
			{
				_barAddIn.Bar.Renderer.FillMenuBarRegion((CalviNixMenu)_barAddIn.Bar, e.Graphics, this._outlinePath);
			}
			base.OnPaint(e);
			// find out the state of parent commandlink:
			if (_tabInner.Size != Size.Empty)
			{
				// draw the _parentCommandLink:
				Point pt = new Point(_parentCommandLink.Bounds.Location.X, _parentCommandLink.Bounds.Location.Y);
				// pt is the link in the parent bar's client coordinates and pt2 is the same screen
				// point in this popup's coordinates; e.g. link (10,0) drawn at popup (0,0)
				// translates by (-10,0), so DrawItem with parent coordinates lands on the tab. The
				// translation is undone afterwards.
				Point pt2 = PointToClient(_barAddIn.Bar.ParentBar.Control.PointToScreen(pt));
				e.Graphics.TranslateTransform(pt2.X - pt.X, pt2.Y - pt.Y);
				_parentCommandLink.SetState(ItemStateEnum.Open);
				_barAddIn.Bar.ParentBar.BarAddIn.DrawItem(_parentCommandLink, e.Graphics);
				e.Graphics.TranslateTransform(pt.X - pt2.X, pt.Y - pt2.Y);
			}

			// draw the popup
			_barAddIn.Bar.Renderer.DrawMenuBarBorder((CalviNixMenu)_barAddIn.Bar, e.Graphics, _dropInner, _outlinePath);
			_barAddIn.OnPaint(e);

			if (_barAddIn.Bar.Renderer.HasMenuShadow() && _isVisible)
			{
				DrawShadows(e.Graphics);
			}
		}

		#endregion

		#region Auto-close routines
		// Close popup if we get kicked out of focus
		protected override void OnDeactivate(System.EventArgs e)
		{
			// Skipped while the stack is changing its active state or is empty. If the mouse is
			// over any bar in the stack, the click went to another menu level and everything stays
			// open; otherwise every popup closes.
			base.OnDeactivate (e);			// stack at all levels

			if (!CalviNixStack.CurrentStack.ChangingActiveState && !CalviNixStack.CurrentStack.IsEmpty)
			{
				Point screenPt = Control.MousePosition;
				foreach (IBarInternal b in CalviNixStack.CurrentStack)
				{
					if (b.ContainsScreenPoint(screenPt))
					{
						return;
					}
				}

				BarAddIn.PopDownAll(true);
			}
		}
		#endregion

		#region C1MainMenu passthroughs
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			// Marks the key unhandled and does not call the base handler.
			e.Handled = false;
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			_barAddIn.OnMouseEnter(e);
			base.OnMouseEnter (e);
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			_barAddIn.OnMouseMove(e);
			base.OnMouseMove (e);
		}

		protected override void OnMouseHover(System.EventArgs e)
		{
			_barAddIn.OnMouseHover (e);
			base.OnMouseHover (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Mouse down and up reach the add-in only outside design mode.
			if (DesignMode == false)
			{
				_barAddIn.OnMouseDown (e);
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			_barAddIn.OnMouseWheel(e);
			base.OnMouseWheel (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (DesignMode == false)
			{
				_barAddIn.OnMouseUp(e);
				base.OnMouseUp(e);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			_barAddIn.OnMouseLeave (e);
			base.OnMouseLeave (e);
		}
		#endregion


		#region Rectangle and point management functions
		/// <summary>
		/// Removes the delimiter width from the link bounds along the bar's direction, then
		/// converts to screen coordinates by parent type. Main menu: height minus 1. Toolbar: a
		/// vertical drop loses 1 px of height, a sideways one loses 1 px of width and gains 1 px of
		/// height. Popup menu parent: inflated 2 px horizontally. No parent: empty size at the link
		/// location or at screenPt.
		/// </summary>
		private Rectangle TabBounds(Point screenPt)
		{
			Rectangle tabBounds = Rectangle.Empty;
			if (_barAddIn.Bar.ParentBar != null)
				_tabVert = _barAddIn.Bar.ParentBar.BarAddIn.Horizontal;
			else
				_tabVert = true;

			Rectangle linkBounds = _parentCommandLink != null ? _parentCommandLink.Bounds : Rectangle.Empty;
			if (_parentCommandLink != null && _parentCommandLink.Delimiter)
			{
				int delimiterWidth = _barAddIn.Bar.Renderer.GetDelimiterWidth(_barAddIn.Bar);
				if (_tabVert)
				{
					linkBounds.X += delimiterWidth;
					linkBounds.Width -= delimiterWidth;
				}
				else
				{
					linkBounds.Y += delimiterWidth;
					linkBounds.Height -= delimiterWidth;
				}
			}

			if (_barAddIn.Bar.ParentBar is C1MainMenu)
			{
				tabBounds.Size = new Size(linkBounds.Width, linkBounds.Height - 1);
				tabBounds.Location = ((Control)_barAddIn.Bar.ParentBar).PointToScreen(linkBounds.Location);
			}
			else if (_barAddIn.Bar.ParentBar is C1ToolBar)
			{
				tabBounds.Size = new Size(linkBounds.Width - (_tabVert ? 0 : 1), linkBounds.Height - (_tabVert ? 1 : -1));
				tabBounds.Location = ((Control)_barAddIn.Bar.ParentBar).PointToScreen(linkBounds.Location);
			}
			else if (_barAddIn.Bar.ParentBar != null && _barAddIn.Bar.ParentBar.MenuForm != null)
			{
				tabBounds = _barAddIn.Bar.ParentBar.MenuForm.RectangleToScreen(linkBounds);
				tabBounds.Inflate(2, 0);
			}
			else
			{
				tabBounds.Size = Size.Empty;
				tabBounds.Location = _parentCommandLink != null ? linkBounds.Location : screenPt;
			}
			return tabBounds;
		}

		/// <summary>
		/// Intersects the caster with itself moved by ShadowWidth-1 (3 px), moves the result 3 px
		/// and removes the caster. For a 100x50 rectangle at the origin this leaves an L-shaped
		/// band: x 100-103 for y 6-53, and y 50-53 for x 6-100.
		/// </summary>
		private static Region MakeShadowRegion(Region caster)
		{
			Region shadow = caster.Clone();
			Region moving = shadow.Clone();
			moving.Translate(ShadowWidth - 1, ShadowWidth - 1);
			shadow.Intersect(moving);
			moving.Dispose();
			shadow.Translate(ShadowWidth - 1, ShadowWidth - 1);
			shadow.Exclude(caster);
			return shadow;
		}

		/// <summary>
		/// Measures the items with a screen Graphics, then reserves ShadowWidth in both directions
		/// when the height is nonzero.
		/// </summary>
		internal void CalcPopupSize()
		{
			Rectangle dropBounds = Rectangle.Empty;
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				dropBounds.Size = ((MenuCommandAddIn)this._barAddIn).CalcRequiredSize(g, _tabVert, _tabBounds);
			}

			if (dropBounds.Height > 0)
			{
				dropBounds.Width += ShadowWidth;
				dropBounds.Height += ShadowWidth;
			}

			Point portion = Point.Empty;
			Rectangle workingArea = Screen.GetWorkingArea(_tabBounds.Location);

			// work out which direction to fill
			bool hasMenuTabbing = _barAddIn.Bar.Renderer.HasMenuTab();
			if (_tabVert)
			{
				// With a tab renderer the drop overlaps the tab by 1 px (-1); without one it
				// leaves a 1 px gap (+1).
				int dy = hasMenuTabbing ? -1 : +1;
				if ((_barAddIn.Bar.ParentBar is C1MainMenu) ||
					(_barAddIn.Bar.ParentBar is C1ToolBar))
				{
					// Main menu and toolbar parents go down unless the bottom overflows, and then
					// go up unless the top overflows too. Other parents go down only if the drop
					// fits, and otherwise go up.
					bool goingDown = true;
					if (_tabBounds.Bottom + dropBounds.Height > workingArea.Bottom)
						goingDown = false;
					if ((!goingDown) && (_tabBounds.Top - dropBounds.Height < workingArea.Top))
						goingDown = true;

					if (goingDown)
					{
						portion.Y = _tabBounds.Height + dy;
					}
					else
					{
						portion.Y = -dropBounds.Height - dy;
					}
				}
				else
				{
					if (_tabBounds.Bottom + dropBounds.Height <= workingArea.Bottom)
						portion.Y = _tabBounds.Height + dy;
					else
						portion.Y = -dropBounds.Height - dy;
				}

				if (this._barAddIn.Bar.RightToLeft == RightToLeft.No)
				{
					// Shifts left only as far as needed to keep the right edge plus shadow inside
					// the working area, and never shifts right. Right 1000, tab left 900, width
					// 150 gives 1000-900-150-4 = -54.
					portion.X = Math.Min(0, workingArea.Right - _tabBounds.Left - dropBounds.Width - ShadowWidth);
				}
				else
				{
					// Right-to-left: the right edges of drop and tab line up, unless the drop
					// would cross the working area's left edge; in that case it is pinned to that
					// edge.
					if (_tabBounds.Left - dropBounds.Width + _tabBounds.Width <
						workingArea.Left)
						portion.X = (workingArea.Left - _tabBounds.Left);
					else
						portion.X = (-dropBounds.Width + _tabBounds.Width);
				}
			}
			else
			{
				if (this._barAddIn.Bar.RightToLeft == RightToLeft.No)
				{
					// Sideways: opens to the right of the tab, overlapping it by 1 px, when that
					// fits; otherwise it opens to the left.
					if (_tabBounds.Right + dropBounds.Width <= workingArea.Right)
						portion.X = _tabBounds.Width - 1;
					else
						portion.X = -dropBounds.Width + 1;
				}
				else
				{
					if (workingArea.Left + dropBounds.Width < _tabBounds.Left)
						portion.X = (-dropBounds.Width + 1);
					else
						portion.X = (_tabBounds.Width - 1);

				}

				// Pulls the drop up just enough for its bottom plus shadow to fit, and never
				// pushes it down.
				portion.Y = Math.Min(0, workingArea.Bottom - _tabBounds.Top - dropBounds.Height - ShadowWidth);

				// A submenu of a popup menu, drawn without a tab and opening to the right, moves
				// left by ShadowWidth.
				if (hasMenuTabbing == false &&
					(_barAddIn.Bar.ParentBar is CalviNixMenu) &&
					_tabBounds.Right + dropBounds.Width <= workingArea.Right)
					portion.X -= ShadowWidth;
			}

			// begin building the actual rectangle: top-left corner is _tabBounds
			dropBounds.Location = _tabBounds.Location;
			// then add translation based on direction:
			dropBounds.X += portion.X;
			dropBounds.Y += portion.Y;

			// build bounds

			// this is the bounding box created by extruding the _tabBounds into the dropBounds, and adding a 4 pixel buffer for the gradient shadow
			Rectangle controlRect = Rectangle.Empty;
			// The form covers the union of tab and drop. When the drop lies above or left of the
			// tab, portion is negative and the tab sits at -portion; e.g. portion.Y = -103 puts
			// the tab at Y 103 and the drop at Y 0.
			if (ShowTab && this._withTab)
			{
				controlRect.X = Math.Min(_tabBounds.X, dropBounds.X);
				controlRect.Y = Math.Min(_tabBounds.Y, dropBounds.Y);
				controlRect.Width = Math.Max(_tabBounds.Right, dropBounds.Right) - controlRect.X;
				controlRect.Height = Math.Max(_tabBounds.Bottom, dropBounds.Bottom) - controlRect.Y;

				// this is the bounds indicating the location of the _tabBounds inside the control
				_tabInner = Rectangle.Empty;
				_tabInner.Size = _tabBounds.Size;
				_tabInner.X = Math.Max(0, -portion.X);
				_tabInner.Y = Math.Max(0, -portion.Y);

				// this is the bounds indicating the location of the dropBounds minus the shadow space, and located relative to the inside of the control
				_dropInner = new Rectangle(_tabInner.Location, dropBounds.Size);
				_dropInner.X += portion.X;
				_dropInner.Y += portion.Y;

				// When the tab lies less than 2 px from a working area that starts at 0, the drop
				// and form widen by the difference.
				if ((_tabBounds.X < 2) && (workingArea.X == 0))
				{
					_dropInner.X += 2 - _tabBounds.X;
					controlRect.Width += 2 - _tabBounds.X;
				}

				// now work out which direction we need to draw the _tabBounds
				if (this._tabVert)
				{
					_tabDir = portion.Y >= 0 ? TabDirEnum.TabOnTop : TabDirEnum.TabOnBottom;
				}
				else
				{
					_tabDir = portion.X >= 0 ? TabDirEnum.TabOnLeft : TabDirEnum.TabOnRight;
				}
			}
			else
			{
				controlRect = dropBounds;
				_tabInner = Rectangle.Empty;
				_dropInner = new Rectangle(Point.Empty, dropBounds.Size);
				_tabDir = TabDirEnum.None;
			}

			// "outer" rectangle experience will be identical to "inner" rectangle if there's no shadow:
			_tabOuter = this._tabInner;
			_dropOuter = this._dropInner;

			// A non-layered shadow is drawn inside the form, so the form grows by ShadowWidth.
			if (_useLayeredWindows == false && DrawShadow)
			{
				controlRect.Width += ShadowWidth;
				controlRect.Height += ShadowWidth;
			}

			// Any change of bounds asks for the shadow to be drawn again.
			if (Bounds.Equals(controlRect) == false)
				_drawShadow = true;

			// The outline path and region come from the new rectangles before Bounds is assigned.
			MakeOutlinePath();
			if (IsHandleCreated)
				_setRegion();
			Bounds = controlRect;
		}

		public Point ItemsOffset
		{
			// Items start 2 px inside the drop area.
			get { return new Point(_dropInner.X + 2, _dropInner.Y + 2); }
		}

		protected enum TabDirEnum
		{
			None = 0,
			TabOnTop,
			TabOnBottom,
			TabOnLeft,
			TabOnRight,
		}

		protected TabDirEnum _tabDir;
		#endregion

		#region string drawing and other extended rectangle functions

		protected virtual bool ShowTab
		{
			get
			{
				// A tab is shown only when the renderer draws menu tabs and the popup hangs from a
				// main menu or toolbar.
				return ((ICalviNixBar)_barAddIn.Bar).Renderer.HasMenuTab() != false &&
					((_barAddIn.Bar.ParentBar is C1MainMenu) ||
					(_barAddIn.Bar.ParentBar is C1ToolBar));
			}
		}

		protected const int _width = ShadowWidth;

		protected Rectangle _tabOuter, _tabInner, _dropOuter, _dropInner;

		protected GraphicsPath _outlinePath;

		/// <summary>
		/// The window region is drop plus tab, and also the shadow band when the shadow is painted
		/// inside the form. _shadowRegion is stored here for DrawNonLayeredShadows, so that method
		/// depends on this having run.
		/// </summary>
		private void _setRegion()
		{
			Region shape = new Region(_dropOuter);
			shape.Union(_tabOuter);
			if ((_useLayeredWindows == false) && DrawShadow)
			{
				_shadowRegion = MakeShadowRegion(shape);
				shape.Union(_shadowRegion);
			}

			this.Region = shape;
		}

		public bool WithTab
		{
			get
			{
				return _withTab;
			}
			set
			{
				_withTab = value;
			}
		}

		/// <summary>
		/// Removes the tab from an open popup: clears the tab rectangle and direction, then
		/// rebuilds the path and region. The drop rectangle is unchanged.
		/// </summary>
		internal void RefreshTabPosition()
		{
			this._drawShadow = true;
			this.OnSizeChanged(EventArgs.Empty);
			_withTab = false;
			_tabInner = Rectangle.Empty;
			_tabDir = TabDirEnum.None;
			_tabOuter = this._tabInner;
			MakeOutlinePath();
			_setRegion();
			this.Invalidate();
		}

		private Region _shadowRegion;

		private void DrawShadows(Graphics g)
		{
			// A layered shadow window is created only once per size, because _drawShadow is
			// cleared after it is made.
			if (DrawShadow)
			{
				if (_useLayeredWindows)
				{
					MenuShadowLayered.DrawShadow(this);
					_drawShadow = false;
				}
				else
				{
					DrawNonLayeredShadows(g);
				}
			}
		}

		/// <summary>
		/// Builds a closed polygon in client coordinates, using Right-1 and Bottom-1 so edges fall
		/// on the last pixel. With no tab it has the 4 drop corners; each tab direction gives 8
		/// points tracing tab and drop together. The default case returns an empty path.
		/// </summary>
		private void MakeOutlinePath()
		{
			_outlinePath = new GraphicsPath();
			Point[] points = null;

			switch (_tabDir)
			{
				default:
					return;
				case TabDirEnum.None:
					{
						points = new Point[4];
						points[0] = _dropInner.Location;
						points[1] = points[0];
						points[1].X += _dropInner.Width - 1;
						points[2] = points[1];
						points[2].Y += _dropInner.Height - 1;
						points[3] = points[2];
						points[3].X = points[0].X;
						break;
					}
				case TabDirEnum.TabOnTop:
					{
						points = new Point[8];
						points[0] = _tabInner.Location;
						points[1] = new Point(_tabInner.Right - 1, _tabInner.Y);
						points[2] = new Point(_tabInner.Right - 1, _dropInner.Y);
						points[3] = new Point(_dropInner.Right - 1, _dropInner.Y);
						points[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
						points[5] = new Point(_dropInner.X, _dropInner.Bottom - 1);
						points[6] = _dropInner.Location;
						points[7] = new Point(_tabInner.X, _tabInner.Bottom - 1);
						break;
					}
				case TabDirEnum.TabOnBottom:
					{
						points = new Point[8];
						points[0] = new Point(_tabInner.X, _dropInner.Bottom - 1);
						points[1] = new Point(_dropInner.X, _dropInner.Bottom - 1);
						points[2] = _dropInner.Location;
						points[3] = new Point(_dropInner.Right - 1, _dropInner.Y);
						points[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
						points[5] = new Point(_tabInner.Right - 1, _dropInner.Bottom - 1);
						points[6] = new Point(_tabInner.Right - 1, _tabInner.Bottom - 1);
						points[7] = new Point(_tabInner.X, _tabInner.Bottom - 1);
						break;
					}
				case TabDirEnum.TabOnLeft:
					{
						points = new Point[8];
						points[0] = _tabInner.Location;
						points[1] = new Point(_dropInner.X, _tabInner.Y);
						points[2] = _dropInner.Location;
						points[3] = new Point(_dropInner.Right - 1, _dropInner.Y);
						points[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
						points[5] = new Point(_dropInner.X, _dropInner.Bottom - 1);
						points[6] = new Point(_dropInner.X, _tabInner.Bottom - 1);
						points[7] = new Point(_tabInner.X, _tabInner.Bottom - 1);
						break;
					}
				case TabDirEnum.TabOnRight:
					{
						points = new Point[8];
						points[0] = new Point(_dropInner.Right - 1, _tabInner.Y);
						points[1] = new Point(_tabInner.Right - 1, _tabInner.Y);
						points[2] = new Point(_tabInner.Right - 1, _tabInner.Bottom - 1);
						points[3] = new Point(_dropInner.Right - 1, _tabInner.Bottom - 1);
						points[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
						points[5] = new Point(_dropInner.X, _dropInner.Bottom - 1);
						points[6] = _dropInner.Location;
						points[7] = new Point(_dropInner.Right - 1, _dropInner.Y);
						break;
					}
			}

			this._outlinePath.AddLines(points);
			this._outlinePath.CloseFigure();
		}

		private void DrawNonLayeredShadows(Graphics g)
		{
			g.FillRegion(s_darkBrush, _shadowRegion);
		}

		#endregion
	}

	/// <summary>
	/// Separate layered popup window owned by a menu form. It holds a per-pixel-alpha shadow and
	/// lets mouse hits through. Each DrawShadow call makes a new one, and it removes itself when
	/// its owner closes or resizes.
	/// </summary>
	internal class MenuShadowLayered : NativeWindow
	{
		private Form _owner;

		public static void DrawShadow(Form owner)
		{
			new MenuShadowLayered(owner);
		}

		private Rectangle _bounds = Rectangle.Empty;

		private MenuShadowLayered(Form owner)
		{
			const int WS_EX_TOPMOST = 0x00000008;
			_owner = owner;
			_owner.Closed += new EventHandler(OnOwnerClosed);
			_owner.SizeChanged += new EventHandler(OnOwnerClosed);
			// Covers the owner's bounds grown by ShadowWidth on the right and bottom.
			_bounds = new Rectangle(_owner.Left, _owner.Top, _owner.Width + MenuPopup.ShadowWidth, _owner.Height + MenuPopup.ShadowWidth);
			CreateParams cp = new CreateParams();
			cp.Parent = _owner.Handle;
			cp.X = _bounds.X;
			cp.Y = _bounds.Y;
			cp.Width = _bounds.Width;
			cp.Height = _bounds.Height;
			cp.Style = Win32.WS_POPUP;
			cp.ExStyle = WS_EX_TOPMOST | Win32.WS_EX_LAYERED | Win32.WS_EX_TOOLWINDOW | Win32.WS_EX_NOACTIVATE;
			base.CreateHandle(cp);
			Win32.ShowWindow(Handle, Win32.SW_SHOWNOACTIVATE);
			Redraw();
		}

		/// <summary>
		/// Handles both Closed and SizeChanged, so any resize discards the shadow. MenuPopup then
		/// sets _drawShadow again when its bounds change.
		/// </summary>
		private void OnOwnerClosed(object sender, EventArgs e)
		{
			_owner.Closed -= new EventHandler(OnOwnerClosed);
			_owner.SizeChanged -= new EventHandler(OnOwnerClosed);
			_owner = null;
			Win32.ShowWindow(Handle, Win32.SW_HIDE);
			DestroyHandle();
		}

		/// <summary>
		/// Same band as MenuPopup.MakeShadowRegion, but shifted by layer. The owner's region is
		/// owner-relative, which matches the bitmap whose origin is the owner's top-left.
		/// </summary>
		private Region MakeRegion(int layer)
		{
			Region shadow = _owner.Region.Clone();
			Region moving = shadow.Clone();
			moving.Translate(MenuPopup.ShadowWidth - 1, MenuPopup.ShadowWidth - 1);
			shadow.Intersect(moving);
			moving.Dispose();
			shadow.Translate(layer, layer);
			shadow.Exclude(_owner.Region);
			return shadow;
		}

		private void Redraw()
		{
			Bitmap image = new Bitmap(_bounds.Width, _bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(image);

			SolidBrush alpha = new SolidBrush(Color.FromArgb(25, 0, 0, 16));

			// Layers from 4 down to 1 each add alpha 25. Pixels next to the form are covered by
			// every layer and pixels farther out by fewer, so the shadow fades outward.
			for (int i = MenuPopup.ShadowWidth; i > 0; i--)
			{
				Region shadow = MakeRegion(i);
				g.FillRegion(alpha, shadow);
				shadow.Dispose();
			}

			alpha.Dispose();

			// The bitmap is selected into a memory DC compatible with the screen and pushed with
			// UpdateLayeredWindow using its own alpha. The GDI objects are then restored and
			// released.
			IntPtr desktopDC = Win32.GetDC(IntPtr.Zero);
			IntPtr memory = Win32.CreateCompatibleDC(desktopDC);
			IntPtr handle = image.GetHbitmap(Color.FromArgb(0));
			IntPtr oldHandle = Win32.SelectObject(memory, handle);
			Win32.SIZE size;
			size.cx = _bounds.Width;
			size.cy = _bounds.Height;
			Win32.POINT location;
			location.x = _bounds.Left;
			location.y = _bounds.Top;
			Win32.POINT origin;
			origin.x = 0;
			origin.y = 0;
			Win32.BLENDFUNCTION blendFunction = new Win32.BLENDFUNCTION();
			blendFunction.BlendOp = (byte)Win32.AC_SRC_OVER;
			blendFunction.BlendFlags = 0;
			blendFunction.SourceConstantAlpha = 255;
			blendFunction.AlphaFormat = (byte)Win32.AC_SRC_ALPHA;
			Win32.UpdateLayeredWindow(Handle, desktopDC, ref location, ref size, memory, ref origin, 0, ref blendFunction, Win32.ULW_ALPHA);
			Win32.SelectObject(memory, oldHandle);
			Win32.ReleaseDC(IntPtr.Zero, desktopDC);
			Win32.DeleteObject(handle);
			Win32.DeleteDC(memory);
			image.Dispose();
			g.Dispose();
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case Win32.WM_NCHITTEST:
					// HTTRANSPARENT sends mouse input to whatever window lies under the shadow.
					m.Result = (IntPtr)Win32.HTTRANSPARENT;
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}
	}
}
