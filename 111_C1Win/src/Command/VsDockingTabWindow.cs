using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Command
{
#if (true)
	internal class VsDockingTabWindow : Form
	{
        #region ** fields
        private HighligntedAnchor _highlightedAnchor;
		internal const int AnchorOffset = 20;
		internal const int CenterAnchorTriangle = 8;

        CalviNixDock _dock;
		C1DockingTab _tab;
        #endregion

        #region ** propertyies
		private DockingStyle DockingStyle
		{
			get 
			{
				if (_dock != null)
					return _dock.DockingStyle;
				if (_tab != null)
					return ((IDocking)_tab).MasterDock.DockingStyle;
				return DockingStyle.VS2005;
			}
		}

		private Bitmap CenterBitmap
		{
			get 
			{
				Bitmap bmp;
				switch (DockingStyle)
				{
					case DockingStyle.VS2008 : bmp = Properties.Resources.vs2008docking_center; break;
					case DockingStyle.VS2010 : bmp = Properties.Resources.vs2010docking_center; break;
					default : bmp = Properties.Resources.vs2005docking_center; break;
				}
				return bmp;
			}
		}
		private Bitmap OnlyCenterBitmap
		{
			get 
			{
				Bitmap bmp;
				switch (DockingStyle)
				{
					case DockingStyle.VS2008: bmp = Properties.Resources.vs2008docking_onlycenter; break;
					case DockingStyle.VS2010: bmp = Properties.Resources.vs2010docking_onlycenter; break;
					default: bmp = Properties.Resources.vs2005docking_onlycenter; break;
				}
				return bmp;
			}
		}
		private Bitmap CenterHorzBitmap
		{
			get
			{
				Bitmap bmp;
				switch (DockingStyle)
				{
					case DockingStyle.VS2008: bmp = Properties.Resources.vs2005docking_center_horz; break;
					case DockingStyle.VS2010: bmp = Properties.Resources.vs2010docking_center_horz; break;
					default: bmp = Properties.Resources.vs2005docking_center_horz; break;
				}
				return bmp;
			}
		}
		private Bitmap CenterVertBitmap
		{
			get
			{
				Bitmap bmp;
				switch (DockingStyle)
				{
					case DockingStyle.VS2008: bmp = Properties.Resources.vs2005docking_center_vert; break;
					case DockingStyle.VS2010: bmp = Properties.Resources.vs2010docking_center_vert; break;
					default: bmp = Properties.Resources.vs2005docking_center_vert; break;
				}
				return bmp;
			}
		}

		private Bitmap LeftBitmap
		{
			get 
			{ 
				Bitmap bmp;
				switch (DockingStyle)
				{
					case DockingStyle.VS2008 : bmp = Properties.Resources.vs2008docking_left; break;
					case DockingStyle.VS2010 : bmp = Properties.Resources.vs2010docking_left; break;
					default : bmp = Properties.Resources.vs2005docking_left; break;
				}
				return bmp;
			}
		}
		private Bitmap LeftHotBitmap
		{
			get 
			{
				if (DockingStyle == DockingStyle.VS2008)
                {
                    return Properties.Resources.vs2008docking_left_hot;
                }
                return null;
			}
		}
		private Bitmap UpBitmap
		{
			get 
			{
				Bitmap bmp;
				switch (DockingStyle)
				{
					case DockingStyle.VS2008 : bmp = Properties.Resources.vs2008docking_up; break;
					case DockingStyle.VS2010 : bmp = Properties.Resources.vs2010docking_up; break;
					default : bmp = Properties.Resources.vs2005docking_up; break;
				}
				return bmp;
			}
		}
		private Bitmap UpHotBitmap
		{
			get 
			{
				if (DockingStyle == DockingStyle.VS2008)
                {
                    return Properties.Resources.vs2008docking_up_hot;
                }
                return null;
			}
		}
		private Bitmap RightBitmap
		{
			get 
			{
				Bitmap bmp;
				switch (DockingStyle)
				{
					case DockingStyle.VS2008 : bmp = Properties.Resources.vs2008docking_right; break;
					case DockingStyle.VS2010: bmp = Properties.Resources.vs2010docking_right; break;
					default : bmp = Properties.Resources.vs2005docking_right; break;
				}
				return bmp;
			}
		}
		private Bitmap RightHotBitmap
		{
			get 
			{
				if (DockingStyle == DockingStyle.VS2008)
                {
                    return Properties.Resources.vs2008docking_right_hot;
                }
                return null;
			}
		}
		private Bitmap DownBitmap
		{
			get 
			{
				Bitmap bmp;
				switch (DockingStyle)
				{
					case DockingStyle.VS2008 : bmp = Properties.Resources.vs2008docking_down; break;
					case DockingStyle.VS2010 : bmp = Properties.Resources.vs2010docking_down; break;
					default : bmp = Properties.Resources.vs2005docking_down; break;
				}
				return bmp;
			}
		}
		private Bitmap DownHotBitmap
		{
			get 
			{
				if (DockingStyle == DockingStyle.VS2008)
                {
                    return Properties.Resources.vs2008docking_down_hot;
                }
                return null;
			}
		}

		private Bitmap CenterHotBitmap
		{
			get 
			{
				if (DockingStyle == DockingStyle.VS2008)
                {
                    return Properties.Resources.vs2008docking_center_hot;
                }
                return null;
			}
		}

		static internal Point[] s_CenterCenterPointsBase = new Point[]
				{
					new Point(58, 23),
					new Point(64, 29),
					new Point(64, 57),
					new Point(57, 64),
					new Point(29, 64),
					new Point(23, 58),
					new Point(23, 28),
					new Point(28, 23)
				};

		private HighlightModeEnum HighlightMode
		{
			get
			{
				if (DockingStyle == DockingStyle.VS2005)
				{
					return HighlightModeEnum.Lines;
				}
				else
				{
					if (DockingStyle == DockingStyle.VS2008)
					{
						return HighlightModeEnum.Bitmap;
					}
                    return HighlightModeEnum.None;
				}
			}
		}

		private DiamondsMode DisableDiamondsMode
		{
			get 
			{
                if (DockingStyle == DockingStyle.VS2005 ||
                    DockingStyle == DockingStyle.VS2010 ||
                    DockingStyle == DockingStyle.VS2012)
                {
                    return DiamondsMode.Rectangle;
                }
                return DiamondsMode.None;
			}
		}

		private double DockingOpacity
		{
			get
			{
				if (DockingStyle == DockingStyle.VS2005)
                {
                    return 1;
                }
                if (DockingStyle == DockingStyle.VS2008)
                {
                    return 0.8;
                }
                return 0.65;
			}
		}
        #endregion

        #region ** public interface
		public HighligntedAnchor Highlight
		{
			get 
			{
				return _highlightedAnchor; 
			}
		}

		public CalviNixDock OverDock
		{
			get
			{
				return _dock;
			}
		}
        #endregion

		#region ** protected and private impl
        void SendToBackEx(Control c)
        {
            if (c == null || c.Parent == null)
            {
                return;
            }
            int i1 = c.Parent.Controls.GetChildIndex(c);
            int i2 = c.Parent.Controls.Count - 1;
            for (; i2 >= i1; --i2)
            {
                Control control = c.Parent.Controls[i2];
                bool isToolBarDock = control is CalviNixDock && ((CalviNixDock)control).IsToolBarDock;
                if (!(((control.GetType().Name.Contains("Menu") || 
                    control.GetType().Name.Contains("Ribbon") || 
                    control is StatusStrip || 
                    control.GetType().Name.Contains("StatusBar")) &&
                    (control.Dock == DockStyle.Top || control.Dock == DockStyle.Bottom)) ||
                    isToolBarDock))
                {
                    break;
                }
            }
            c.Parent.Controls.SetChildIndex(c, i2);
        }
        internal DockStyle GetHighligntedDockStyle()
        {
            var res = DockStyle.None;
            switch (Highlight)
            {
                case HighligntedAnchor.CenterCenter:
                case HighligntedAnchor.OnlyCenterCenter:
                    res = DockStyle.Fill;
                    break;
                case HighligntedAnchor.Left:
                case HighligntedAnchor.CenterLeft:
                    res = DockStyle.Left;
                    break;
                case HighligntedAnchor.Right:
                case HighligntedAnchor.CenterRight:
                    res = DockStyle.Right;
                    break;
                case HighligntedAnchor.Up:
                case HighligntedAnchor.CenterUp:
                    res = DockStyle.Top;
                    break;
                case HighligntedAnchor.Down:
                case HighligntedAnchor.CenterDown:
                    res = DockStyle.Bottom;
                    break;
            }
            return res;
        }
        public Rectangle GetOutlineRectangle(int draggerWidth, int draggerHeight)
        {
            Rectangle rect = Rectangle.Empty;
            if (Highlight == HighligntedAnchor.Left ||
                Highlight == HighligntedAnchor.Right ||
                Highlight == HighligntedAnchor.Up ||
                Highlight == HighligntedAnchor.Down)
            {
                if (_dock == null)
                {
                    rect = this.Bounds;
                }
                else
                {
                    Control parent = _dock.Parent;
                    rect = parent.ClientRectangle;
                    var leftDock = _dock.FindOrCreateDock(DockStyle.Left, true);
                    SendToBackEx(leftDock);
                    if (leftDock != null)
                    {
                        rect.X = leftDock.Left;
                    }

                    var rightDock = _dock.FindOrCreateDock(DockStyle.Right, true);
                    SendToBackEx(rightDock);
                    if (rightDock != null)
                    {
                        rect.Width = rightDock.Right - rect.X;
                    }

                    var topDock = _dock.FindOrCreateDock(DockStyle.Top, true);
                    SendToBackEx(topDock);
                    if (topDock != null)
                    {
                        rect.Y = topDock.Top;
                    }

                    var bottomDock = _dock.FindOrCreateDock(DockStyle.Bottom, true);
                    SendToBackEx(bottomDock);
                    if (bottomDock != null)
                    {
                        rect.Height = bottomDock.Bottom - rect.Y;
                    }
                    rect = parent.RectangleToScreen(rect);
                }
            }

            switch (Highlight)
            {
                case HighligntedAnchor.CenterCenter:
                case HighligntedAnchor.OnlyCenterCenter:
                    if (_tab != null)
                    {
                        rect = _tab.RectangleToScreen(_tab.ClientRectangle);
                    }
                    else
                    {
                        rect = _dock.RectangleToScreen(_dock.ClientRectangle);
                    }
                    break;
                case HighligntedAnchor.CenterLeft:
                    rect = _tab.RectangleToScreen(_tab.ClientRectangle);
                    rect.Width = rect.Width / 2;
                    break;
                case HighligntedAnchor.CenterRight:
                    rect = _tab.RectangleToScreen(_tab.ClientRectangle);
                    rect.Width = rect.Width / 2;
                    rect.X = rect.X + rect.Width;
                    break;
                case HighligntedAnchor.CenterUp:
                    rect = _tab.RectangleToScreen(_tab.ClientRectangle);
                    rect.Height = rect.Height / 2;
                    break;
                case HighligntedAnchor.CenterDown:
                    rect = _tab.RectangleToScreen(_tab.ClientRectangle);
                    rect.Height = rect.Height / 2;
                    rect.Y = rect.Y + rect.Height;
                    break;
                case HighligntedAnchor.Left:
                    rect.Width = Math.Min(rect.Width / 2, draggerWidth);
                    break;
                case HighligntedAnchor.Right:
                    int w = Math.Min(rect.Width / 2, draggerWidth);
                    rect.X = rect.Right - w;
                    rect.Width = w;
                    break;
                case HighligntedAnchor.Up:
                    if (rect.Height > 0)
                    {
                        rect.Height = Math.Min(rect.Height / 2, draggerHeight);
                    }
                    else
                    {
                        rect.Height = draggerHeight;
                    }

                    break;
                case HighligntedAnchor.Down:
                    int h = Math.Min(rect.Height / 2, draggerHeight);
                    rect.Y = rect.Bottom - h;
                    rect.Height = h;
                    break;
            }
            return rect;
        }
        #endregion

        #region ** ctor
		public VsDockingTabWindow()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			BackColor = Color.FromArgb(255, 0, 255);
			TransparencyKey = Color.FromArgb(255, 0, 255);

			FormBorderStyle = FormBorderStyle.None;
			TopMost = true;
			UpdateFormRegion();
		}
        #endregion

        #region ** anchors
        private Anchors _enabledAnchors = Anchors.All;

		public bool LeftAnchor
		{
			get
			{
				return _dock != null && _dock.AutoDockLeft;
			}
		}
		
        public bool RightAnchor
		{
			get
			{
				return _dock != null && _dock.AutoDockRight;
			}
		}
		
        public bool DownAnchor
		{
			get
			{
				return _dock != null && _dock.AutoDockBottom;
			}
		}
		
        public bool UpAnchor
		{
			get
			{
				return _dock != null && _dock.AutoDockTop;
			}
		}

		public bool CenterAnchor
		{
			get
			{
				return _tab != null && !_tab.Floating;
			}
		}

        public bool OnlyCenterAnchor
        {
            get
            {
                return ((_tab == null) && (_dock != null) && (_dock.Dock == DockStyle.Fill)) || ((_tab != null) && _tab.Floating);
            }
        }

		public Rectangle CenterAnchorFrame
		{
			get
			{
				if (_tab != null)
					return _tab.ClientRectangle;
				return _dock.Bounds;
			}
		}

		public Rectangle CenterAnchorRectangle
		{
			get
			{
				int w = CenterBitmap.Width;
				int h = CenterBitmap.Height;
				int y = CenterAnchorFrame.Top + (CenterAnchorFrame.Height - h) / 2;
				int x = CenterAnchorFrame.Left + (CenterAnchorFrame.Width - w) / 2;
				return new Rectangle(x, y, w, h);
			}
		}

		public Region CenterAnchorRegion
		{
			get
			{
				return new Region(CenterAnchorFrame);
			}
		}

		public Rectangle LeftAnchorRectangle
		{
			get
			{
				int w = LeftBitmap.Width, h = LeftBitmap.Height;
                int x = AnchorOffset, y = (ClientRectangle.Height - h) / 2;
				return new Rectangle(x, y, w, h);
			}
		}

		public Rectangle RightAnchorRectangle
		{
			get
			{
				int w = RightBitmap.Width, h = RightBitmap.Height;
                int x = ClientRectangle.Width - w - AnchorOffset, y = (ClientRectangle.Height - h) / 2;
				return new Rectangle(x, y, w, h);
			}
		}

		public Rectangle UpAnchorRectangle
		{
			get
			{
				int w = UpBitmap.Width, h = UpBitmap.Height;
                int x = (ClientRectangle.Width - w) / 2, y = AnchorOffset;
				return new Rectangle(x, y, w, h);
			}
		}

		public Rectangle DownAnchorRectangle
		{
			get
			{
				int w = DownBitmap.Width, h = DownBitmap.Height;
                int x = (ClientRectangle.Width - w) / 2, y = ClientRectangle.Height - h - AnchorOffset;
				return new Rectangle(x, y, w, h);
			}
		}

		public Rectangle UpCenterAnchorRectangle
		{
			get
			{
				int w = UpBitmap.Width, h = UpBitmap.Height;
				int x = CenterAnchorRectangle.Left + (CenterBitmap.Width - LeftBitmap.Width) / 2;
				int y = CenterAnchorRectangle.Top;
				return new Rectangle(x, y, w, h);
			}
		}

		public Rectangle DownCenterAnchorRectangle
		{
			get
			{
				int w = DownBitmap.Width, h = DownBitmap.Height;
				int x = CenterAnchorRectangle.Left + (CenterBitmap.Width - DownBitmap.Width) / 2;
				int y = CenterAnchorRectangle.Top + (CenterBitmap.Height - DownBitmap.Height);
				return new Rectangle(x, y, w, h);
			}
		}

		public Rectangle LeftCenterAnchorRectangle
		{
			get
			{
				int w = LeftBitmap.Width, h = LeftBitmap.Height;
				int x = CenterAnchorRectangle.Left;
				int y = CenterAnchorRectangle.Top + (CenterBitmap.Height - LeftBitmap.Height) / 2;
				return new Rectangle(x, y, w, h);
			}
		}

		public Rectangle RightCenterAnchorRectangle
		{
			get
			{
				int w = RightBitmap.Width, h = RightBitmap.Height;
				int x = CenterAnchorRectangle.Right - w;
				int y = CenterAnchorRectangle.Top + (CenterBitmap.Height - h) / 2;
				return new Rectangle(x, y, w, h);
			}
		}

		public Rectangle CenterCenterAnchorRectangle
		{
			get 
			{
				if (CenterHorzBitmap != null)
				{
					int w = CenterHotBitmap.Width;
					int h = CenterHotBitmap.Height;
					int x = CenterAnchorRectangle.Left + (CenterBitmap.Width - w) / 2;
					int y = CenterAnchorRectangle.Top + (CenterBitmap.Height - h) / 2;
					return new Rectangle(x, y, w, h);
				}
				else
				{
					int x = CenterAnchorRectangle.Left + 3;
					int w = (CenterAnchorRectangle.Width / 3) - 3;
					int h = CenterAnchorRectangle.Height / 3 - 3;
					int y = CenterCenterAnchorRectangle.Top + CenterAnchorRectangle.Height / 3;
					return new Rectangle(x, y, w, h);
				}
			}
		}

		public Point[] CenterCenterPoints
		{
			get
			{
				int X = CenterAnchorRectangle.Left;
				int Y = CenterAnchorRectangle.Top;
				Point offset = new Point(X, Y);
				Point[] result = new Point[s_CenterCenterPointsBase.Length];
				for (int i = 0; i < s_CenterCenterPointsBase.Length; i++)
				{
					result[i] = Point.Add(s_CenterCenterPointsBase[i], (Size)offset);
				}
				return result;
			}
		}

		public GraphicsPath CenterCenterAnchorGraphicsPath
		{
			get 
			{
				GraphicsPath path = new GraphicsPath();
				path.AddPolygon(CenterCenterPoints);
				return path;
			}
		}
        #endregion

        #region ** show/hide
        public void Show(Control c)
		{
			Opacity = DockingOpacity;
			if (c == null)
            {
                return;
            }
            Rectangle r = c.ClientRectangle;
			Point screenCoords = c.PointToScreen(r.Location);
			ShowInternal();
			SetBounds(screenCoords.X, screenCoords.Y, r.Width, r.Height);
			Refresh();
		}
		protected virtual void ShowInternal()
		{
			Show();
		}
		public void Show()
		{
			C1.Util.Win.Win32.ShowWindow(this.Handle, 4/*SW_SHOWNOACTIVATE*/);
		}

		public void ShowWindow(C1DockingTab tab)
		{
		}

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
            {
                _dock = null;
                _tab = null;
                _highlightedAnchor = HighligntedAnchor.None;
                Invalidate();
            }
        }
        #endregion

        #region ** update layout + anchors
		internal void UpdateLayout()
		{
			_dock = null;
			_tab = null;
			Hide();
		}

		internal void UpdateLayout(C1DockingTab tab)
		{
			_dock = null;
			if (tab == null)
			{
				Hide();
				_tab = null;
				return;
			}
			if (_tab != tab)
			{
				_tab = tab;
			}
			UpdateFormRegion();
			Show(tab);
		}

		internal void UpdateLayout(CalviNixDock dock)
		{
			_tab = null;
			_dock = dock;
			if (dock != null && dock.Parent is DockingTabDragger)
            {
                _dock = null;
            }
            if (_dock != null)
			{
				UpdateFormRegion();
				Show(dock.Parent);
			}
			else
			{
				Hide();
			}
		}

		internal Anchors GetEnabledAnchors()
		{
			Anchors res = Anchors.None;

			if (LeftAnchor)
			{
				res |= Anchors.Left;
			}
			if (UpAnchor)
			{
				res |= Anchors.Top;
			}
			if (RightAnchor)
			{
				res |= Anchors.Right;
			}
			if (DownAnchor)
			{
				res |= Anchors.Bottom;
			}
			if (AllowDropOnlyCenterCenter)
			{
				res |= Anchors.DiamondCenter;
			}
			else if (AllowDropOnlyCenterLeftRight && !AllowDropOnlyCenterUpDown)
			{
				res |= Anchors.DiamondCenter | Anchors.DiamondLeft | Anchors.DiamondRight;
			}
			else if (AllowDropOnlyCenterUpDown && !AllowDropOnlyCenterLeftRight)
			{
				res |= Anchors.DiamondCenter | Anchors.DiamondTop | Anchors.DiamondBottom;
			}
			else if (AllowDropCenterCenter)
			{
				res |= Anchors.DiamondAll;
			}
			
            return res;
		}
		internal void UpdateAnchors(Anchors enabledAnchors)
		{
			_enabledAnchors = enabledAnchors;
		}
		internal bool IsAnchorEnabled(Anchors anchor)
		{
			return (anchor & _enabledAnchors) > 0;
		}
		internal bool IsDiamondAnchorEnabled()
		{
			return (_enabledAnchors & Anchors.DiamondAll) > 0;
		}
#endregion

		#region ** internals for anchors
		private bool AllowDropCenterCenter
		{
			get
			{
				return _tab != null && _tab.CanMoveTabs;
			}
		}
		private bool AllowDropOnlyCenterUpDown
		{
			get
			{
				return _tab != null &&
					_tab.CanMoveTabs &&
					(_tab.Parent.Controls.Count == 1 || 
					_tab.Parent.Dock == DockStyle.Right ||
					_tab.Parent.Dock == DockStyle.Left);
			}
		}
		private bool AllowDropOnlyCenterLeftRight
		{
			get
			{
				return _tab != null &&
					_tab.CanMoveTabs &&
					(_tab.Parent.Controls.Count == 1 || 
					_tab.Parent.Dock == DockStyle.Top ||
					_tab.Parent.Dock == DockStyle.Bottom);
			}
		}
		private bool AllowDropOnlyCenterCenter
        {
            get
            {
                return _tab == null && _dock != null && _dock.Dock == DockStyle.Fill && VisibleControlsCount(_dock) == 0 || _tab != null && _tab.Floating;
            }
		}
		int VisibleControlsCount(Control control)
		{
			int i = 0;
			foreach (Control c in (control.Controls))
			{
				if (c.Visible)
				{
					i++;
				}
			}
			return i;
		}
		#endregion

		#region ** highlight logic
		internal HighligntedAnchor GetHighlightedAnchor(Point p)
		{
			HighligntedAnchor res;
			if (((_enabledAnchors & Anchors.DiamondAll) == Anchors.DiamondCenter) && CenterCenterAnchorGraphicsPath.IsVisible(p))
			{
				res = HighligntedAnchor.OnlyCenterCenter;
			}
			else if (IsAnchorEnabled(Anchors.DiamondTop) && UpCenterAnchorRectangle.Contains(p))
			{
				res = HighligntedAnchor.CenterUp;
			}
			else if (IsAnchorEnabled(Anchors.DiamondBottom) && DownCenterAnchorRectangle.Contains(p))
			{
				res = HighligntedAnchor.CenterDown;
			}
			else if (IsAnchorEnabled(Anchors.DiamondLeft) && LeftCenterAnchorRectangle.Contains(p))
			{
				res = HighligntedAnchor.CenterLeft;
			}
			else if (IsAnchorEnabled(Anchors.DiamondRight) && RightCenterAnchorRectangle.Contains(p))
			{
				res = HighligntedAnchor.CenterRight;
			}
			else if (IsAnchorEnabled(Anchors.DiamondCenter) && CenterCenterAnchorGraphicsPath.IsVisible(p))
			{
				res = HighligntedAnchor.CenterCenter;
			}
			else if (IsAnchorEnabled(Anchors.Left) && LeftAnchorRectangle.Contains(p))
			{
				res = HighligntedAnchor.Left;
			}
			else if (IsAnchorEnabled(Anchors.Right) && RightAnchorRectangle.Contains(p))
			{
				res = HighligntedAnchor.Right;
			}
			else if (IsAnchorEnabled(Anchors.Bottom) && DownAnchorRectangle.Contains(p))
			{
				res = HighligntedAnchor.Down;
			}
			else if (IsAnchorEnabled(Anchors.Top) && UpAnchorRectangle.Contains(p))
			{
				res = HighligntedAnchor.Up;
			}
			else
			{
				res = HighligntedAnchor.None;
			}
			if (_tab != null && _tab.Parent is DockingTabDragger)
			{
				if (res == HighligntedAnchor.CenterDown || res == HighligntedAnchor.CenterUp
					|| res == HighligntedAnchor.CenterLeft || res == HighligntedAnchor.CenterRight)
				{
					res = HighligntedAnchor.CenterCenter;
				}
			}
			return res;

		}
		internal void OnDraggerMove(MouseEventArgs e)
		{
			HighligntedAnchor highlightedAnchor = _highlightedAnchor;
			Point p = new Point(e.X, e.Y);
			_highlightedAnchor = GetHighlightedAnchor(p);
			if (_highlightedAnchor != highlightedAnchor)
			{
				Region r = new Region();
				AddDirtyRectangle(r, highlightedAnchor);
				AddDirtyRectangle(r, _highlightedAnchor);
				Invalidate(r);
			}
		}

		private void UpdateFormRegion()
		{
            if (DockingStyle == DockingStyle.VS2005)
            {
                Region = new Region();
                return;
            }

            Region formRegion = new Region();
			formRegion.MakeEmpty();
			if (IsDiamondAnchorEnabled())
            {
                if (OnlyCenterAnchor || CenterAnchor)
				{
					GraphicsPath centerRegionPath = CalculateControlGraphicsPath(CenterBitmap, TransparencyKey);
					Matrix transform = new Matrix();
					transform.Translate(CenterAnchorRectangle.Left, CenterAnchorRectangle.Top);
					centerRegionPath.Transform(transform);
					formRegion.Union(centerRegionPath);
				}
			}
			if (IsAnchorEnabled(Anchors.Left))
            {
                if (LeftAnchor)
				{
					GraphicsPath leftRegionPath = CalculateControlGraphicsPath(LeftBitmap, TransparencyKey);
					Matrix transform = new Matrix();
					transform.Translate(LeftAnchorRectangle.Left, LeftAnchorRectangle.Top);
					leftRegionPath.Transform(transform);
					formRegion.Union(leftRegionPath);
				}
			}
			if (IsAnchorEnabled(Anchors.Top))
            {
                if (UpAnchor)
				{
					GraphicsPath upRegionPath = CalculateControlGraphicsPath(UpBitmap, TransparencyKey);
					Matrix transform = new Matrix();
					transform.Translate(UpAnchorRectangle.Left, UpAnchorRectangle.Top);
					upRegionPath.Transform(transform);
					formRegion.Union(upRegionPath);
				}
			}
			if (IsAnchorEnabled(Anchors.Right))
			{
				if (RightAnchor)
				{
					GraphicsPath rightRegionPath = CalculateControlGraphicsPath(RightBitmap, TransparencyKey);
					Matrix transform = new Matrix();
					transform.Translate(RightAnchorRectangle.Left, RightAnchorRectangle.Top);
					rightRegionPath.Transform(transform);
					formRegion.Union(rightRegionPath);
				}
			}
			if (IsAnchorEnabled(Anchors.Bottom))
            {
                if (DownAnchor)
				{
					GraphicsPath downRegionPath = CalculateControlGraphicsPath(DownBitmap, TransparencyKey);
					Matrix transform = new Matrix();
					transform.Translate(DownAnchorRectangle.Left, DownAnchorRectangle.Top);
					downRegionPath.Transform(transform);
					formRegion.Union(downRegionPath);
				}
			}
			Region = formRegion;
        }

		private void AddDirtyRectangle(Region region, HighligntedAnchor highligntedAnchor)
		{
			switch (highligntedAnchor)
			{
				case HighligntedAnchor.Left:
					region.Union(LeftAnchorRectangle);
					break;
				case HighligntedAnchor.Right:
					region.Union(RightAnchorRectangle);
					break;
				case HighligntedAnchor.Up:
					region.Union(UpAnchorRectangle);
					break;
				case HighligntedAnchor.Down:
					region.Union(DownAnchorRectangle);
					break;
			}
		}
		#endregion

        #region ** prepare bitmaps
		internal Bitmap PrepareCenterBitmap(Anchors enabledAnchors)
		{
			if (DisableDiamondsMode == DiamondsMode.None)
			{
				return CenterBitmap;
			}
			else
			{
				if (DisableDiamondsMode == DiamondsMode.Rectangle || (enabledAnchors & Anchors.DiamondAll) != Anchors.DiamondAll)
				{
					if (DiamondsHelper.Dictionary.ContainsKey(DockingStyle))
					{
						DiamondInfo info = DiamondsHelper.Dictionary[DockingStyle];
						Bitmap bitmap = (Bitmap)CenterBitmap.Clone();
						Graphics g = Graphics.FromImage(bitmap);
						g.CompositingMode = CompositingMode.SourceCopy;
						if (!IsAnchorEnabled(Anchors.DiamondCenter))
						{
							using (SolidBrush br = new SolidBrush(info.Color))
							{
								g.FillRectangle(br, new Rectangle(info.Horz1, info.Vert1, info.Horz2 - info.Horz1, info.Vert2 - info.Vert1));
							}
						}

						if (!IsAnchorEnabled(Anchors.DiamondTop))
						{
							using (SolidBrush br = new SolidBrush(info.Color))
							{
								g.FillRectangle(br, new Rectangle(info.Horz1, info.Padding, info.Horz2 - info.Horz1, info.Vert1 - info.Padding));
							}
						}

						if (!IsAnchorEnabled(Anchors.DiamondLeft))
						{
							using (SolidBrush br = new SolidBrush(info.Color))
							{
								g.FillRectangle(br, new Rectangle(info.Padding, info.Vert1, info.Horz1 - info.Padding, info.Vert2 - info.Vert1));
							}
						}

						if (!IsAnchorEnabled(Anchors.DiamondRight))
						{
							using (SolidBrush br = new SolidBrush(info.Color))
							{
								g.FillRectangle(br, new Rectangle(info.Horz2, info.Vert1, bitmap.Width - info.Horz2 - info.Padding, info.Vert2 - info.Vert1));
							}
						}

						if (!IsAnchorEnabled(Anchors.DiamondBottom))
						{
							using (SolidBrush br = new SolidBrush(info.Color))
							{
								g.FillRectangle(br, new Rectangle(info.Horz1, info.Vert2, info.Horz2 - info.Horz1, bitmap.Height - info.Vert2 - info.Padding));
							}
						}
						g.Dispose();
						return bitmap;
					}
				}
			}
			return CenterBitmap;
		}
        private void DrawImage(Graphics g, Bitmap image, Point p)
        {
            if (image.VerticalResolution != g.DpiY || image.HorizontalResolution != g.DpiX)
            {
                image.SetResolution(g.DpiX, g.DpiY);
            }
            g.DrawImage(image, p);
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.Default;

			if (IsAnchorEnabled(Anchors.Left))
			{
				if (LeftAnchor)
				{
					if (e.ClipRectangle.IntersectsWith(LeftAnchorRectangle))
					{
						DrawImage(g, LeftBitmap, LeftAnchorRectangle.Location);
						if (_highlightedAnchor == HighligntedAnchor.Left)
						{
							if (HighlightMode == HighlightModeEnum.Bitmap)
							{
								DrawImage(g, LeftHotBitmap, LeftAnchorRectangle.Location);
							}
							else if (HighlightMode == HighlightModeEnum.Lines)
							{
								GraphicsPath  path = new GraphicsPath();
								path.AddRectangle(new Rectangle(LeftAnchorRectangle.Location, new Size(LeftAnchorRectangle.Width - 1, LeftAnchorRectangle.Height - 1)));
								g.DrawPath(new Pen(Color.Blue), path);
							}
						}
					}
				}
			}
			if (IsAnchorEnabled(Anchors.Right))
			{
				if (RightAnchor)
				{
					if (e.ClipRectangle.IntersectsWith(RightAnchorRectangle))
					{
						DrawImage(g, RightBitmap, RightAnchorRectangle.Location);
						if (_highlightedAnchor == HighligntedAnchor.Right)
						{
							if (HighlightMode == HighlightModeEnum.Bitmap)
							{
								DrawImage(g, RightHotBitmap, RightAnchorRectangle.Location);
							}
							else if (HighlightMode == HighlightModeEnum.Lines)
							{
								GraphicsPath  path = new GraphicsPath();
								path.AddRectangle(new Rectangle(RightAnchorRectangle.Location, new Size(RightAnchorRectangle.Width - 1, LeftAnchorRectangle.Height - 1)));
								g.DrawPath(new Pen(Color.Blue), path);
							}
						}
					}
				}
			}
			if (IsAnchorEnabled(Anchors.Top))
			{
				if (UpAnchor)
				{
					if (e.ClipRectangle.IntersectsWith(UpAnchorRectangle))
					{
						DrawImage(g, UpBitmap, UpAnchorRectangle.Location);
						if (_highlightedAnchor == HighligntedAnchor.Up)
						{
							if (HighlightMode == HighlightModeEnum.Bitmap)
							{
								DrawImage(g, UpHotBitmap, UpAnchorRectangle.Location);
							}
							else if (HighlightMode == HighlightModeEnum.Lines)
							{
								GraphicsPath  path = new GraphicsPath();
								path.AddRectangle(new Rectangle(UpAnchorRectangle.Location, new Size(UpAnchorRectangle.Width - 1, UpAnchorRectangle.Height - 1)));
								g.DrawPath(new Pen(Color.Blue), path);
							}
						}
					}
				}
			}
			if (IsAnchorEnabled(Anchors.Bottom))
			{
				if (DownAnchor)
				{
					if (e.ClipRectangle.IntersectsWith(DownAnchorRectangle))
					{
						DrawImage(g, DownBitmap, DownAnchorRectangle.Location);
						if (_highlightedAnchor == HighligntedAnchor.Down)
						{
							if (HighlightMode == HighlightModeEnum.Bitmap)
							{
								DrawImage(g, DownHotBitmap, DownAnchorRectangle.Location);
							}
							else if (HighlightMode == HighlightModeEnum.Lines)
							{
								GraphicsPath  path = new GraphicsPath();
								path.AddRectangle(new Rectangle(DownAnchorRectangle.Location, new Size(DownAnchorRectangle.Width - 1, DownAnchorRectangle.Height - 1)));
								g.DrawPath(new Pen(Color.Blue), path);
							}
						}
					}
				}
			}
			if (IsDiamondAnchorEnabled())
			{
				Bitmap centerBitmap = PrepareCenterBitmap(_enabledAnchors);
				if (IsAnchorEnabled(Anchors.DiamondCenter))
				{
                    if (OnlyCenterAnchor)
					{
						if (e.ClipRectangle.IntersectsWith(CenterAnchorRectangle))
						{
							DrawImage(g, centerBitmap, CenterAnchorRectangle.Location);
						}
					}
				}

				if (IsDiamondAnchorEnabled())
				{
					if (CenterAnchor)
					{
						if (e.ClipRectangle.IntersectsWith(CenterAnchorRectangle))
						{
							Bitmap bmp = CenterBitmap;
							if (AllowDropOnlyCenterLeftRight && !AllowDropOnlyCenterUpDown)
								bmp = CenterHorzBitmap;
							else if (!AllowDropOnlyCenterLeftRight && AllowDropOnlyCenterUpDown)
								bmp = CenterVertBitmap;
							if (centerBitmap == CenterBitmap)
								centerBitmap = bmp;
							DrawImage(g, centerBitmap, CenterAnchorRectangle.Location);
						}
					}
				}

                if (CenterAnchor || OnlyCenterAnchor)
				{
					if (e.ClipRectangle.IntersectsWith(CenterAnchorRectangle))
					{
						if (_highlightedAnchor == HighligntedAnchor.CenterDown)
						{
							if (HighlightMode == HighlightModeEnum.Bitmap)
							{
								DrawImage(g, DownHotBitmap, DownCenterAnchorRectangle.Location);
							}
							else if (HighlightMode == HighlightModeEnum.Lines)
							{
								GraphicsPath path = new GraphicsPath();
								Rectangle r = DownCenterAnchorRectangle;
								path.AddLines(new Point[]{
															 new Point(r.Left  , r.Top + CenterAnchorTriangle),
															 new Point(r.Left   , r.Bottom),
															 new Point(r.Right, r.Bottom),
															 new Point(r.Right, r.Top  + CenterAnchorTriangle)});
								g.DrawPath(new Pen(Color.Blue), path);
							}
						}
						if (_highlightedAnchor == HighligntedAnchor.CenterUp)
						{
							if (HighlightMode == HighlightModeEnum.Bitmap)
							{
								DrawImage(g, UpHotBitmap, UpCenterAnchorRectangle.Location);
							}
							else if (HighlightMode == HighlightModeEnum.Lines)
							{
								GraphicsPath path = new GraphicsPath();
								Rectangle r = UpCenterAnchorRectangle;
								path.AddLines(new Point[]{
															 new Point(r.Left  , r.Bottom - CenterAnchorTriangle),
															 new Point(r.Left   , r.Top),
															 new Point(r.Right, r.Top),
															 new Point(r.Right, r.Bottom - CenterAnchorTriangle )});
								g.DrawPath(new Pen(Color.Blue), path);
							}
						}
						if (_highlightedAnchor == HighligntedAnchor.CenterLeft)
						{
							if (HighlightMode == HighlightModeEnum.Bitmap)
							{
								DrawImage(g, LeftHotBitmap, LeftCenterAnchorRectangle.Location);
							}
							else if (HighlightMode == HighlightModeEnum.Lines)
							{
								GraphicsPath path = new GraphicsPath();
								Rectangle r = LeftCenterAnchorRectangle;
								path.AddLines(new Point[]{
															 new Point(r.Right - CenterAnchorTriangle, r.Top),
															 new Point(r.Left   , r.Top),
															 new Point(r.Left, r.Bottom),
															 new Point(r.Right - CenterAnchorTriangle, r.Bottom )});
								g.DrawPath(new Pen(Color.Blue), path);
							}
						}
						if (_highlightedAnchor == HighligntedAnchor.CenterRight)
						{
							if (HighlightMode == HighlightModeEnum.Bitmap)
							{
								DrawImage(g, RightHotBitmap, RightCenterAnchorRectangle.Location);
							}
							else if (HighlightMode == HighlightModeEnum.Lines)
							{
								GraphicsPath path = new GraphicsPath();
								Rectangle r = RightCenterAnchorRectangle;
								path.AddLines(new Point[]{
															 new Point(r.Left + CenterAnchorTriangle, r.Top),
															 new Point(r.Right , r.Top),
															 new Point(r.Right, r.Bottom),
															 new Point(r.Left + CenterAnchorTriangle, r.Bottom )});
								g.DrawPath(new Pen(Color.Blue), path);
							}
						}
						Pen pen = new Pen(Color.Blue);
						Point[] p1 = CenterCenterPoints;
						if (_highlightedAnchor == HighligntedAnchor.CenterCenter || _highlightedAnchor == HighligntedAnchor.OnlyCenterCenter)
						{
							if (HighlightMode == HighlightModeEnum.Bitmap)
							{
								DrawImage(g, CenterHotBitmap, CenterCenterAnchorRectangle.Location);
							}
							else if (HighlightMode == HighlightModeEnum.Lines)
							{
								g.DrawLine(pen, p1[0], p1[1]);
								g.DrawLine(pen, p1[2], p1[3]);
								g.DrawLine(pen, p1[4], p1[5]);
								g.DrawLine(pen, p1[6], p1[7]);
							}
						}
						if (centerBitmap != CenterBitmap)
						{
							centerBitmap.Dispose();
						}
					}
				}
			}
		}

		private GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap, Color TransparencyKey)
		{
			GraphicsPath res = new GraphicsPath();

			Color transparentColor = TransparencyKey;
			int b = 0;

			for (int h = 0; h < bitmap.Height; h++)
			{
				b = 0;
				for (int w = 0; w < bitmap.Width; w++)
				{
					if (bitmap.GetPixel(w, h) != transparentColor)
					{
						b = w;
						int reqw = w;

						for (reqw = b; reqw < bitmap.Width; reqw++)
						{
							if (bitmap.GetPixel(reqw, h) == transparentColor)
							{
								break;
							}
						}
						res.AddRectangle(new Rectangle(b, h, reqw - b, 1));
						w = reqw;
					}
				}
			}
			return res;
		}

        #region ** helpers
		enum HighlightModeEnum
		{
			None,
			Lines,
			Bitmap
		}

		private enum DiamondsMode
		{
			None,
			Rectangle
		}
		#endregion
	}
  #endif
}
