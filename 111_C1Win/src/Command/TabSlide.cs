/*
 * Shows a docking tab page in a panel that slides out from the dock edge and hides it again when
 * the mouse leaves. Prepare positions and sizes the panel while it stays hidden. SlideShowAnimate
 * or SlideShow then displays it and starts a 500 ms timer. Each tick checks the cursor and focus,
 * and SlideClose asks the owner to hide the slide, while resizing is driven by the hit-test edge
 * recorded in WndProc. BeginMinimize and EndMinimize nest a counter so the panel shrinks to zero
 * size only when the outermost call ends.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Util.Win;
namespace C1.Win.Command
{
	/// <summary>
	/// Reports itself as docking, and its master dock is the owner's parent when that parent is a
	/// CalviNixDock.
	/// </summary>
	internal class TabSlide : Panel, IDocking
	{
		bool IDocking.Docking 
		{
			get
			{
				return true;
			}
		}
		CalviNixDock IDocking.MasterDock
		{
			get
			{
				return this.MasterDock;
			}
		}

		/// <summary>
		/// Win32 flags for SetWindowPos and AnimateWindow; each direction flag is combined with
		/// AW_SLIDE and either AW_ACTIVATE or AW_HIDE.
		/// </summary>
		private const uint SWP_HIDEWINDOW = 0x0080;
		private const uint AW_HOR_POSITIVE = 0x00000001;
		private const uint AW_HOR_NEGATIVE = 0x00000002;
		private const uint AW_VER_POSITIVE = 0x00000004;
		private const uint AW_VER_NEGATIVE = 0x00000008;
		private const uint AW_HIDE = 0x00010000;
		private const uint AW_ACTIVATE = 0x00020000;
		private const uint AW_SLIDE = 0x00040000;
		private const int AnimateWindowTime = 200;
		private const int WM_NCHITTEST = 0x0084;

		/// <summary>
		/// Nesting depth of BeginMinimize calls; Minimize resizes only at depth zero.
		/// </summary>
		private int _minimize = 0;
		private C1DockingTab _owner;
		private System.Windows.Forms.Timer _mousetimer = null;
		
		/// <summary>
		/// Logical shown state, kept apart from Visible; Prepare leaves it false, so SlideClose
		/// does not ask the owner to hide a slide that was only positioned.
		/// </summary>
		private bool _isVisible = false;
		private AnchorStyles _direction = AnchorStyles.None;
		/// <summary>
		/// Maps each label hidden for an animation to its former Visible value, which RestoreLabels
		/// puts back.
		/// </summary>
		private System.Collections.Hashtable _labels = new System.Collections.Hashtable();
		/// <summary>
		/// Previous parent, kept so its SizeChanged handler can be detached when the parent
		/// changes.
		/// </summary>
		private Control _oldParent = null;

		public TabSlide(C1DockingTab owner)
		{
			this.SetStyle(ControlStyles.Selectable, false);
			this.TabStop = false;
			_owner = owner;
			this.Size = new Size(0, 0);
			_mousetimer = new Timer();
			_mousetimer.Interval = 500;
			_mousetimer.Tick += new EventHandler(_mousetimer_Tick);
			_owner.VisibleChanged +=new EventHandler(_owner_VisibleChanged);
		}
		// if owner will be hided the slide should be hided before.
		private void _owner_VisibleChanged(object sender, EventArgs e)
		{
			if (!_owner.Visible)
			{
				this.SlideClose(true);
			}
		}
		public CalviNixDock MasterDock
		{
			get
			{
				return _owner.Parent as CalviNixDock;
			}
		}
		internal C1DockingTabPage GetPage()
		{
			// The hosted page is the first child; the result is null when there are no children or
			// the first one is not a page.
			return (this.Controls.Count > 0) ? this.Controls[0] as C1DockingTabPage : null; 
		}
		public void Prepare(Point l, Size s)
		{
			// l = the screen position to popup the slide
			// s = size of the slide
			this.Visible = true;
			_isVisible = true;
			// Must use SetWindowPos as the Width/Height has no effect when the control is hidden
			Win32.SetWindowPos(this.Handle, IntPtr.Zero, l.X, l.Y, s.Width, s.Height, SWP_HIDEWINDOW);
			_isVisible = false;
		}
		public override Rectangle DisplayRectangle
		{
			get
			{
				// Trims a 2 px border and the splitter strip on the side away from the dock; e.g.
				// a 200x300 base with SplitterWidth 4 docked Left gives X 0, Y 2, width 194,
				// height 298, and docked Right X becomes 6.
				Rectangle r = base.DisplayRectangle;
				int sw = _owner.SplitterWidth;
				int bw = 2;
				r.Width -= bw;
				r.Height -= bw;

				// Mono lays the slide out when it is sized in the tab's constructor, before the tab
				// is in a dock; it then has no dock side.
				switch(this.MasterDock == null ? DockStyle.None : this.MasterDock.Dock)
				{
					case DockStyle.Left:
						r.Y += bw;
						r.Width -= sw;
						break;
					case DockStyle.Right:
						r.Y += bw;
						r.X += sw + bw;
						r.Width -= sw;
						break;
					case DockStyle.Top:
					case DockStyle.Fill:
						r.X += bw;
						r.Height -= sw;
						break;
					case DockStyle.Bottom:
						r.X += bw;
						r.Y += sw + bw;
						r.Height -= sw;
						break;
				}
				return r;

			}
		}

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
        }

		public void SlideShowAnimate()
		{
			// Slides away from the docked edge, e.g. a Left dock slides toward positive x.
			uint flag = AW_SLIDE | AW_ACTIVATE;
			switch(this.MasterDock.Dock)
			{
				case DockStyle.Left:
					flag |= AW_HOR_POSITIVE;
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					flag |= AW_VER_POSITIVE;
					break;
				case DockStyle.Right:
					flag |= AW_HOR_NEGATIVE;
					break;
				case DockStyle.Bottom:
					flag |= AW_VER_NEGATIVE;
					break;
			}
			
			// Labels are hidden during AnimateWindow and shown again afterwards; clearing first
			// drops entries from an earlier animation.
			this._labels.Clear();			
			this.SaveLabels(this);			
			Win32.AnimateWindow(this.Handle, AnimateWindowTime, flag);
			this.RestoreLabels();
			
			_isVisible = true;
			
			// Syncs WinForms visibility with the animated window, repaints the children and starts
			// watching the mouse.
			this.Visible = true;
			this.Invalidate(true);
			this._mousetimer.Start();
			
		}
		public void SlideHideAnimate()
		{
			// MasterDock is needed for the direction switch, so with no parent or dock nothing is
			// animated or hidden.
			if(this.Disposing || this.Parent == null || this.MasterDock == null)
				return;
			this._mousetimer.Stop();
			uint flag = AW_SLIDE | AW_HIDE;
			switch(this.MasterDock.Dock)
			{
                case DockStyle.Left:
                    flag |= AW_HOR_NEGATIVE;
                    break;
                case DockStyle.Top:
                case DockStyle.Fill:
                    flag |= AW_VER_NEGATIVE;
                    break;
                case DockStyle.Right:
                    flag |= AW_HOR_POSITIVE;
                    break;
                case DockStyle.Bottom:
                    flag |= AW_VER_POSITIVE;
                    break;
			}
			this._labels.Clear();			
			this.SaveLabels(this);
			// Under Aero the animation runs for half the time (100 ms) and the parent is repainted
			// afterwards.
			if (XPTheme.Available && XPTheme.IsAero())
			{
				Win32.AnimateWindow(this.Handle, AnimateWindowTime / 2, flag);				
				this.Parent.Refresh();
			}
			else 
			{
				Win32.AnimateWindow(this.Handle, AnimateWindowTime, flag);
			}
			this.RestoreLabels();
			
			_isVisible = false;
			this.Visible = false;
		}
		public void SlideShow()
		{
			this.Visible = true;
			_isVisible = true;
			_mousetimer.Start();
		}
		public void SlideHide()
		{
			this.Visible = false;
			_isVisible = false;
		}
		/// <summary>
		/// reset slide size on the items are removed
		/// </summary>
		public void Minimize()
		{
			if(_minimize == 0) // In case of Undo Unpin, the slide may flick in right-top corner --> resize slide size to 0.
				this.Size = Size.Empty;
		}
		/// <summary>
		/// Example: two Begin calls and one End leave depth 1, so no resize happens; the second End
		/// reaches 0 and empties the size, and any extra End is clamped back to 0.
		/// </summary>
		public void BeginMinimize()
		{
			_minimize++;
		}
		public void EndMinimize()
		{
			_minimize--;
			// minimize if all of items are removed
			if(_minimize == 0)
			{
				this.Minimize();
			}
			else if (_minimize < 0)
			{
				_minimize = 0;
			}
		}
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Ctrl+Tab moves forward and Ctrl+Shift+Tab backward through the owner's pages;
			// returning true consumes the key.
			bool forward = (keyData == (Keys.Control | Keys.Tab));
			bool backward = (keyData == (Keys.Control | Keys.Shift | Keys.Tab));

			if (forward || backward)
			{
				_owner.OnCtrlTabKey(forward);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);

		}
		private void _mousetimer_Tick(object sender, EventArgs e)
		{
			// While the slide holds focus the timer stops; OnLeave or OnMouseLeave restarts it.
			if (this.Disposing || this.ContainsFocus || this.IsDisposed)
			{
				_mousetimer.Stop();
				return;
			}
			// A left-button drag during a splitter resize must not close the slide.
			if (C1DockingTab.Resizing && Control.MouseButtons == MouseButtons.Left) return;
			Point curPos = Control.MousePosition;
			if (IsRibbonFocused())
			{
				return;
			}
			// Closes, unforced, only when the cursor is outside both the slide and the owner's
			// active slide button, each tested in its own client coordinates.
			if (!this.ClientRectangle.Contains(this.PointToClient(curPos)) &&
				!_owner.ActiveSlideButton.Contains(_owner.PointToClient(curPos)))
			{
				this.SlideClose(false);
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Rectangle r = this.ClientRectangle;
			if (r.IsEmpty) return;
			_owner.Renderer.DrawTabSlide(_owner, e.Graphics, r, this.MasterDock.Dock);
		}
		protected override void WndProc(ref Message m)
		{
			// this code to support resizing the slide
			if (_owner == null || _owner.Parent == null) return;
			if (m.Msg == WM_NCHITTEST)
			{
				// The base result is kept; this branch only records which resize edge the cursor
				// is on. Example: docked Left, width 200, SplitterWidth 4, x from 196 to 200 gives
				// Right.
				base.WndProc (ref m);
				Point p = this.PointToClient(new Point((int)m.LParam & 0xffff, (int)m.LParam >> 16));
				Rectangle r = this.ClientRectangle;
				int thick = _owner.SplitterWidth;
				_direction = AnchorStyles.None;
				switch(this.MasterDock.Dock)
				{

					case DockStyle.Top:
					case DockStyle.Fill:
						if (p.Y >= r.Bottom - thick && p.Y <= r.Bottom)
						{
							_direction = AnchorStyles.Bottom;
							return ;
						}
						break;
					case DockStyle.Bottom:
						if (p.Y >= r.Top && p.Y <= r.Top + thick)
						{
							_direction = AnchorStyles.Top;
							return ;
						}
						break;
					case DockStyle.Left:
						if (p.X >= r.Right - thick && p.X <= r.Right)
						{
							_direction = AnchorStyles.Right;
							return ;
						}
						break;
					case DockStyle.Right:
						if (p.X >= r.Left && p.X <= r.Left + thick)
						{
							_direction = AnchorStyles.Left;
							return ;
						}
						break;

				}
				return;
			}
			
			base.WndProc (ref m);
		}

		/// <summary>
		/// Lays out the hosted page again and repaints it after each size change.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			if(this.Controls.Count > 0)
			{
				this.PerformLayout();
				this.Controls[0].Invalidate();
			}
		}
		/// <summary>
		/// Handlers are detached before the base dispose runs. Nulling _owner makes later
		/// SlideClose calls return at once.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(this._mousetimer != null)
				this._mousetimer.Tick -= new EventHandler(this._mousetimer_Tick);
			if(this.Parent != null)
				this.Parent.SizeChanged -= new EventHandler(ParentFormResize);
			base.Dispose (disposing);
			if(this._mousetimer != null)
				this._mousetimer.Stop();
			if( disposing )
			{
				if(this._mousetimer != null)
				{
					this._mousetimer.Dispose();
					this._mousetimer = null;
				}
				if(this._owner != null)
				{
					this._owner.VisibleChanged -= new EventHandler(this._owner_VisibleChanged);
					this._owner = null;
				}

			}
		}

		/// <summary>
		/// Losing focus re-arms the timer so the slide can close once the mouse is outside.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			_mousetimer.Start();
			base.OnLeave (e);
		}


		/// <summary>
		/// Moves the SizeChanged subscription to the new parent; any parent resize force-closes the
		/// slide.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			if (this._oldParent != null)
				this._oldParent.SizeChanged -= new EventHandler(ParentFormResize);
			if (this.Parent != null)
				this.Parent.SizeChanged +=new EventHandler(ParentFormResize);			
			this._oldParent = this.Parent;
		}
		/// <summary>
		/// An unforced close goes ahead only if the owner validates the active page, and the owner
		/// is told to hide only when the slide is logically shown.
		/// </summary>
		internal void SlideClose(bool force)
		{		
			if (this.Disposing || this._owner == null) return;
			
			if ((!force) && !_owner.ValidateActivePage()) return;

			if (this._mousetimer != null)
				this._mousetimer.Stop();
			if(!this.Disposing && this._isVisible)
				this._owner.SlideHide(true, force);
		
		}
		private void ParentFormResize(object sender, EventArgs e)
		{
			this.SlideClose(true);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// _direction comes from the last WM_NCHITTEST; setting the static Resizing flag makes
			// the timer leave the slide open during the drag.
			if (_direction != AnchorStyles.None) StartResizing();
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			// Horizontal edges show HSplit and vertical edges show VSplit; elsewhere the control's
			// own cursor is used.
			switch(_direction)
			{
				case AnchorStyles.Top:
				case AnchorStyles.Bottom:
					Cursor.Current = Cursors.HSplit;
					break;
				case AnchorStyles.Left:
				case AnchorStyles.Right:
					Cursor.Current = Cursors.VSplit;
					break;
				default:
					Cursor.Current = this.Cursor;
					break;
			}
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			if (this.ContainsFocus)
				this._mousetimer.Start();
			Cursor.Current = Cursors.Default;
			base.OnMouseLeave (e);
		}
		private void StartResizing()
		{
			C1DockingTab.Resizing = true;
			C1DockingTab.TabSplitter.ShowSplitter(this, _owner.SplitterWidth, _direction, true);
		}
		private void SaveLabels(Control container)
		{
			
			// Skips pages whose tab is not visible. Visible labels anywhere below are hidden and
			// recorded; children of a label are not searched.
			if (container is C1DockingTabPage && !((C1DockingTabPage)container).TabVisible)
				return;
			for (int i = 0; i < container.Controls.Count; i++)
			{
				Control c = container.Controls[i];
				if (c is Label && c.Visible)
				{
					this._labels.Add(c, c.Visible);
					c.Visible = false;
				}
				else if(c.Controls.Count > 0)
					this.SaveLabels(c);
			}
		}
		private void RestoreLabels()
		{
			foreach (System.Collections.DictionaryEntry e in _labels)
			{
				Control c = e.Key as Control;
				c.Visible = (bool)e.Value;
			}
		}
		private bool IsRibbonFocused()
		{
			// Walks up to the nearest IContainerControl ancestor and checks only its direct
			// children.
			Control f = this;
			do
			{
				f = f.Parent;
			}
			while (f != null && !(f is IContainerControl));
			if (f == null)
				return false;
			Control containerControl = f;
			bool containsRibbon = false;
			bool containsFocus = false;
			foreach (Control child in containerControl.Controls)
			{
				// Types are matched by name, so any child whose type name contains "C1Ribbon"
				// counts.
				if (child.GetType().Name.Contains("C1Ribbon"))
				{
					if (child.ContainsFocus)
						return true;
					containsRibbon = true;
				}
				else if (child.ContainsFocus)
				{
					containsFocus = true;
				}
			}
			// Also true when a ribbon is present and no other child holds focus, e.g. when focus
			// is outside that container.
			if (containsRibbon && !containsFocus)
				return true;

			return false;
		}
	}
}
