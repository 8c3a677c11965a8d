using System;
using C1.Util.Win;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Win.C1Ribbon;

namespace C1.Win.C1Ribbon
{
    // Ribbon-Form Fence Managing
    internal class GlowManager
    {
        private enum LastCursor
        {
            None,
            NS,
            WE,
            NWSE,
            NESW,
        }

        private enum BorderSide
        {
            Left,
            Right,
            Top,
            Bottom,
        }

        private enum ResizingArea
        {
            None,
            Left,
            TopLeft,
            Top,
            TopRight,
            Right,
            BottomLeft,
            Bottom,
            BottomRight,
        }

        // a glow window
        private class GlowWindow : Control
        {
            private bool _downOccurred;
            private Timer _timer;
            private Rectangle _actualFormBounds;
            private bool _resized;

            private GlowManager _manager;
            private BorderSide _side;

            private GlowManager.ResizingArea _resizingArea;
            private GlowManager.LastCursor _lastCursor;

            
            private Point _downPoint;
            private Rectangle _downBounds;

            private Bitmap _bitmap;

            private int _x;
            private int _y;
            private int _bmpWidth;
            private int _bmpHeight;

            // constants for resizing
            private const int B = 9;
            private const int C = 29;
            private const int TIMER_INTERVAL = 20;
            private const int SIZE_DELTA = 3;

            internal GlowWindow(GlowManager manager, GlowManager.BorderSide side)
                : base()
            {
                _timer = new Timer();
                _timer.Interval = GlowWindow.TIMER_INTERVAL;
                _timer.Tick += new EventHandler(Timer_Tick);
                _manager = manager;
                _side = side;
                Visible = false;
            }


            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (_bitmap != null)
                    {
                        _bitmap.Dispose();
                        _bitmap = null;
                    }

                    if (_timer != null)
                    {
                        _timer.Stop();
                        _timer.Tick -= new EventHandler(Timer_Tick);
                        _timer.Dispose();
                        _timer = null;
                    }

                }

                base.Dispose(disposing);
            }

            private void Timer_Tick(object sender, EventArgs e)
            {
                if (Math.Abs(_manager.FormHeight - _actualFormBounds.Height) >= SIZE_DELTA || Math.Abs(_manager.FormWidth - _actualFormBounds.Width) >= SIZE_DELTA)
                {
                    UpdateFormBounds();
                }

                _timer.Stop();
            }


            private void UpdateFormBounds()
            {
                if (_resized && _manager.IsFormHandleCreated)
                {
                    Win32.MoveWindow(_manager.FormHandle, _actualFormBounds.X, _actualFormBounds.Y, _actualFormBounds.Width, _actualFormBounds.Height, true);
                }

                _resized = false;
            }

            // recalculate own position
            internal void UpdatePosition(Rectangle r)
            {
                switch (_side)
                {
                    case BorderSide.Left:
                        _x = r.X - B;
                        _y = r.Y - B;
                        this.Bounds = new Rectangle(_x, _y, B, r.Height + B + B);
                        break;

                    case BorderSide.Right:
                        _x = r.Right;
                        _y = r.Y - B;

                        this.Bounds = new Rectangle(_x, _y, B, r.Height + B + B);
                        break;

                    case BorderSide.Top:
                        _x = r.X;
                        _y = r.Y - B;
                        this.Bounds = new Rectangle(_x, _y, r.Width, B);
                        break;

                    case BorderSide.Bottom:
                        _x = r.X;
                        _y = r.Bottom;
                        this.Bounds = new Rectangle(_x, _y, r.Width, B);
                        break;
                }
            }

            // bring to front
            internal void BringGlowToFront(bool topMost)
            {
                Win32.SetWindowPos(Handle,
                    topMost ? Win32.HWND_TOPMOST : IntPtr.Zero,
                    Left, Top, Width, Height,
                    Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | Win32.SWP_NOACTIVATE | Win32.SWP_NOOWNERZORDER);
            }

            // show no activate
            internal void ShowNoActivate()
            {
                Win32.ShowWindow(Handle, Win32.SW_SHOWNOACTIVATE);
            }

            protected override CreateParams CreateParams
            {
                [System.Security.Permissions.SecurityPermission(SecurityAction.LinkDemand)]
                get
                {
                    CreateParams cp = base.CreateParams;
                    cp.Style = unchecked((int)Win32.WS_POPUP);

                    int wsExMask = Win32.WS_EX_NOACTIVATE | Win32.WS_EX_LAYERED;
                    if (_manager.TopMost)
                        wsExMask |= Win32.WS_EX_TOPMOST;
                    cp.ExStyle = wsExMask;
                    cp.ClassStyle = 0;
                    return cp;
                }
            }

            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);
                _manager.OnGlowHandleCreated(this);
            }

            [System.Security.Permissions.SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                switch (m.Msg)
                {

                    case Win32.WM_SHOWWINDOW:
                        if (m.WParam.ToInt32() != 0)
                        { // window is being shown
                            if (!_manager.Visible)
                            {
                                m.Result = IntPtr.Zero;
                                return;
                            }
                        }
                        break;

                    case Win32.WM_NCHITTEST:
                        m.Result = new IntPtr(_manager.HasSizableBorder ? Win32.HTCLIENT : Win32.HTTRANSPARENT);
                        return;
                }

                base.WndProc(ref m);

                switch (m.Msg)
                {

                    case Win32.WM_MOUSEACTIVATE:
                        // prevent menu from closing when user clicks on sizing border (glow window)
                        m.Result = new IntPtr(Win32.MA_NOACTIVATE);
                        break;
                }
            }

            // mouse stuff
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);

                if (e.Button == MouseButtons.Left)
                {
                    _manager.ActivateForm();
                    _manager.HideKeyTips();
                    UpdateCursor(e);
                    _downPoint = PointToScreen(e.Location);
                    _downBounds = _manager.FormBounds;
                    _downOccurred = true;
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                if (e.Button == MouseButtons.Left)
                {
                    _downOccurred = false;
                    UpdateFormBounds();
                }
            }


            private void UpdateCursor(MouseEventArgs e)
            {
                _resizingArea = ResizingArea.None;  // could update cursor here -> avoided by using _lastCursor: save some flicker

                int posLimit;   
                Point pt;
                switch (_side)
                {
                    case BorderSide.Left:
                        posLimit = Math.Min(Height / 2, C);
                        pt = e.Location;
                        if (pt.Y < posLimit)
                        {
                            _resizingArea = ResizingArea.TopLeft;
                        }
                        else if (pt.Y >= Height - posLimit)
                        {
                            _resizingArea = ResizingArea.BottomLeft;

                        }
                        else {
                            _resizingArea = ResizingArea.Left;
                        }
                        break;
                    case BorderSide.Right:
                        posLimit = Math.Min(Height / 2, C);
                        pt = e.Location;
                        if (pt.Y < posLimit)
                        {
                            _resizingArea = ResizingArea.TopRight;
                        }
                        else if (pt.Y >= Height - posLimit)
                        {
                            _resizingArea = ResizingArea.BottomRight;

                        }
                        else {
                            _resizingArea = ResizingArea.Right;
                        }
                        break;
                    case BorderSide.Top:
                        posLimit = Math.Min(Width / 2, 20);
                        pt = e.Location;
                        if (pt.X < posLimit)
                        {
                            _resizingArea = ResizingArea.TopLeft;
                        }
                        else if (pt.X >= Width - posLimit)
                        {
                            _resizingArea = ResizingArea.TopRight;

                        }
                        else {
                            _resizingArea = ResizingArea.Top;
                        }
                        break;
                    case BorderSide.Bottom:
                        posLimit = Math.Min(Width / 2, 20);
                        pt = e.Location;
                        if (pt.X < posLimit)
                        {
                            _resizingArea = ResizingArea.BottomLeft;
                        }
                        else if (pt.X >= Width - posLimit)
                        {
                            _resizingArea = ResizingArea.BottomRight;

                        }
                        else {
                            _resizingArea = ResizingArea.Bottom;
                        }
                        break;
                }

                // set cursor according to resizing area
                switch (_resizingArea)
                {
                    case ResizingArea.Top:
                    case ResizingArea.Bottom:
                        if (_lastCursor != LastCursor.NS)
                        {
                            _lastCursor = LastCursor.NS;
                            this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                        }
                        break;
                    case ResizingArea.Left:
                    case ResizingArea.Right:
                        if (_lastCursor != LastCursor.WE)
                        {
                            _lastCursor = LastCursor.WE;
                            this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                        }
                        break;
                    case ResizingArea.TopLeft:
                    case ResizingArea.BottomRight:
                        if (_lastCursor != LastCursor.NWSE)
                        {
                            _lastCursor = LastCursor.NWSE;
                            this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                        }
                        break;
                    case ResizingArea.TopRight:
                    case ResizingArea.BottomLeft:
                        if (_lastCursor != LastCursor.NESW)
                        {
                            _lastCursor = LastCursor.NESW;
                            this.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                        }
                        break;
                    default:
                        if (_lastCursor != LastCursor.None)
                        {
                            _lastCursor = LastCursor.None;
                            this.Cursor = null;
                        }
                        break;
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);

                if (e.Button == MouseButtons.None)
                {    // not pressed
                    UpdateCursor(e);
                    _downOccurred = false;
                    return;
                }

                if (_downOccurred && e.Button == MouseButtons.Left && _manager.ActiveForm)
                {
                    Rectangle r = _downBounds;
                    Point newPos = PointToScreen(e.Location);
                    int dx = newPos.X - _downPoint.X;
                    int dy = newPos.Y - _downPoint.Y;
                    // constrained by form max size
                    var S = _manager.FormMaxWidth;
                    switch (_resizingArea)
                    {
                        case ResizingArea.Left:
                        case ResizingArea.TopLeft:
                        case ResizingArea.BottomLeft:
                            if (S > 0 && r.Width - dx > S)
                            {
                                dx = r.Width - S;
                            }
                            S = _manager.FormMinWidth;
                            if (r.Width - dx < S)
                            {
                                dx = r.Width - S;
                            }
                            r.Width -= dx;
                            r.X += dx;
                            break;
                        case ResizingArea.TopRight:
                        case ResizingArea.Right:
                        case ResizingArea.BottomRight:
                            if (S > 0 && r.Width + dx > S)
                            {
                                dx = S - r.Width;
                            }
                            S = _manager.FormMinWidth;
                            if (r.Width + dx < S)
                            {
                                dx = S - r.Width;
                            }
                            r.Width += dx;
                            break;
                    }

                    S = _manager.FormMaxHeight;
                    switch (_resizingArea)
                    {
                        case ResizingArea.Top:
                        case ResizingArea.TopLeft:
                        case ResizingArea.TopRight:
                            if (S > 0 && r.Height - dy > S)
                            {
                                dy = r.Height - S;
                            }
                            S = _manager.FormMinHeight;
                            if (r.Height - dy < S)
                            {
                                dy = r.Height - S;
                            }
                            r.Height -= dy;
                            r.Y += dy;
                            break;
                        case ResizingArea.Bottom:
                        case ResizingArea.BottomLeft:
                        case ResizingArea.BottomRight:
                            if (S > 0 && r.Height + dy > S)
                            {
                                dy = S - r.Height;
                            }
                            S = _manager.FormMinHeight;
                            if (r.Height + dy < S)
                            {
                                dy = S - r.Height;
                            }
                            r.Height += dy;
                            break;
                    }

                    if (!_timer.Enabled)
                    {
                        _timer.Start();
                    }
                    _resized = true;
                    _actualFormBounds = r; //constraint size from _manager
                }
            }

            // gets the alphablend for the ribbon
            // sets up the update for the RibbonForm
            internal void UpdateLayeredWindow(bool forcedDrawBmp)
            {
                Bitmap bmp = PrepareBitmap(forcedDrawBmp);

                IntPtr hdcDst = Win32.GetDC(IntPtr.Zero);
                IntPtr hdcSrc = Win32.CreateCompatibleDC(hdcDst);
                IntPtr hOldBmp = IntPtr.Zero;
                IntPtr hBmp = IntPtr.Zero;

                try
                {
                    hBmp = bmp.GetHbitmap(Color.FromArgb(0)); // must be fully transparent to create ARGB HBITMAP
                    hOldBmp = Win32.SelectObject(hdcSrc, hBmp);
                    Win32.SIZE newSize = new Win32.SIZE(_bmpWidth, _bmpHeight);
                    Win32.POINT ptZero = new Win32.POINT(0, 0);
                    Win32.POINT position = new Win32.POINT(this._x, this._y);
                    Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
                    blend.BlendOp = 0;      // Win32.AC_SRC_OVER;
                    blend.BlendFlags = 0;   // must be zero
                    blend.SourceConstantAlpha = 255; // one alpha value for all pixels, 255=opaque, , 0 use bitmap alpha
                    blend.AlphaFormat = 1;  // Win32.AC_SRC_ALPHA; // bitmap is 32bppPARGB
                    bool result = Win32.UpdateLayeredWindow(this.Handle, hdcDst, ref position, ref newSize, hdcSrc, ref ptZero, 0, ref blend, Win32.ULW_ALPHA);

#if DEBUG
                    if (!result)
                        Debug.WriteLine(Win32.GetLastErrorStringTrim());
#endif
                }
                finally
                {
                    Win32.ReleaseDC(IntPtr.Zero, hdcDst);
                    if (hBmp != IntPtr.Zero)
                    {
                        Win32.SelectObject(hdcSrc, hOldBmp);
                        Win32.DeleteObject(hBmp);
                    }
                    Win32.DeleteDC(hdcSrc);
                }
            }

            // creates and initializes a bitmap for the ribbon area
            // checkes if the drawing must be redrawn.
            private Bitmap PrepareBitmap(bool forcedDrawBmp)
            {
                int width = B;
                int height = B;

                if (_side == BorderSide.Top || _side == BorderSide.Bottom)
                {
                    width = _manager.FormWidth;
                }
                else {
                    height = _manager.FormHeight + B + B;
                }

                if (_bitmap == null || _bmpWidth != width || _bmpHeight != height)
                { // resize 
                    if (_bitmap != null)
                    {
                        _bitmap.Dispose();
                        _bitmap = null;
                    }
                    _bitmap = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                    _bmpWidth = width;
                    _bmpHeight = height;
                }
                else if (!forcedDrawBmp)
                {
                    return _bitmap;
                }

                Color clrMax = _manager.GlowColor;
                using (Graphics g = Graphics.FromImage(_bitmap))
                {
                    g.Clear(Color.Transparent);
                    Pen pen = new Pen(clrMax);

                    switch (_side)
                    {
                        case BorderSide.Left:
                            height -= B;
                            g.DrawLine(pen, B - 1, B - 1, B - 1, height);
                            break;

                        case BorderSide.Right:
                            height -= B;
                            g.DrawLine(pen, 0, B - 1, 0, height);
                            break;

                        case BorderSide.Top:
                            width -= 1;
                            g.DrawLine(pen, 0, B - 1, width, B - 1);
                            break;

                        case BorderSide.Bottom:
                            width -= 1;
                            g.DrawLine(pen, 0, 0, width, 0);
                            break;
                    }

                    // draw the 'glow'
                    if (_manager.ActiveForm)
                    {
                        Color clr65 = Color.FromArgb(65, clrMax);   // maximum alpha of the glow
                        Color clr46 = Color.FromArgb(46, clrMax);
                        Color clr30 = Color.FromArgb(30, clrMax);
                        Color clr19 = Color.FromArgb(19, clrMax);
                        Color clr11 = Color.FromArgb(11, clrMax);
                        Color clr8 = Color.FromArgb(8, clrMax);
                        Color clr5 = Color.FromArgb(5, clrMax);
                        Color clr2 = Color.FromArgb(2, clrMax);

                        pen.Color = clr65;

                        switch (_side)
                        {
                            case BorderSide.Left:
                                g.DrawLine(pen, B - 2, B - 1, B - 1, B - 2);
                                g.DrawLine(pen, B - 2, height, B - 1, height + 1);
                                g.DrawLine(pen, B - 2, B, B - 2, height - 1);

                                pen.Color = clr46;
                                g.DrawLine(pen, B - 3, B - 1, B - 1, B - 3);
                                g.DrawLine(pen, B - 3, height, B - 1, height + 2);
                                g.DrawLine(pen, B - 3, B, B - 3, height - 1);

                                pen.Color = clr30;
                                g.DrawLine(pen, B - 4, B - 1, B - 1, B - 4);
                                g.DrawLine(pen, B - 4, height, B - 1, height + 3);
                                g.DrawLine(pen, B - 4, B, B - 4, height - 1);

                                pen.Color = clr19;
                                g.DrawLine(pen, B - 5, B - 1, B - 1, B - 5);
                                g.DrawLine(pen, B - 5, height, B - 1, height + 4);
                                g.DrawLine(pen, B - 5, B, B - 5, height - 1);

                                pen.Color = clr11;
                                g.DrawLine(pen, B - 6, B - 1, B - 1, B - 6);
                                g.DrawLine(pen, B - 6, height, B - 1, height + 5);
                                g.DrawLine(pen, B - 6, B, B - 6, height - 1);

                                pen.Color = clr8;
                                g.DrawLine(pen, B - 7, B - 1, B - 1, B - 7);
                                g.DrawLine(pen, B - 7, height, B - 1, height + 6);
                                g.DrawLine(pen, B - 7, B, B - 7, height - 1);

                                pen.Color = clr5;
                                g.DrawLine(pen, B - 8, B - 1, B - 1, B - 8);
                                g.DrawLine(pen, B - 8, height, B - 1, height + 7);
                                g.DrawLine(pen, B - 8, B, B - 8, height - 1);

                                pen.Color = clr2;
                                g.DrawLine(pen, B - 9, B - 1, B - 1, B - 9);
                                g.DrawLine(pen, B - 9, height, B - 1, height + 8);
                                g.DrawLine(pen, B - 9, B, B - 9, height - 1);
                                break;

                            case BorderSide.Right:
                                g.DrawLine(pen, 0, B - 2, 1, B - 1);
                                g.DrawLine(pen, 0, height + 1, 1, height);
                                g.DrawLine(pen, 1, B, 1, height - 1);

                                pen.Color = clr46;
                                g.DrawLine(pen, 0, B - 3, 2, B - 1);
                                g.DrawLine(pen, 0, height + 2, 2, height);
                                g.DrawLine(pen, 2, B, 2, height - 1);

                                pen.Color = clr30;
                                g.DrawLine(pen, 0, B - 4, 3, B - 1);
                                g.DrawLine(pen, 0, height + 3, 3, height);
                                g.DrawLine(pen, 3, B, 3, height - 1);

                                pen.Color = clr19;
                                g.DrawLine(pen, 0, B - 5, 4, B - 1);
                                g.DrawLine(pen, 0, height + 4, 4, height);
                                g.DrawLine(pen, 4, B, 4, height - 1);

                                pen.Color = clr11;
                                g.DrawLine(pen, 0, B - 6, 5, B - 1);
                                g.DrawLine(pen, 0, height + 5, 5, height);
                                g.DrawLine(pen, 5, B, 5, height - 1);

                                pen.Color = clr8;
                                g.DrawLine(pen, 0, B - 7, 6, B - 1);
                                g.DrawLine(pen, 0, height + 6, 6, height);
                                g.DrawLine(pen, 6, B, 6, height - 1);

                                pen.Color = clr5;
                                g.DrawLine(pen, 0, B - 8, 7, B - 1);
                                g.DrawLine(pen, 0, height + 7, 7, height);
                                g.DrawLine(pen, 7, B, 7, height - 1);

                                pen.Color = clr2;
                                g.DrawLine(pen, 0, B - 9, 8, B - 1);
                                g.DrawLine(pen, 0, height + 8, 8, height);
                                g.DrawLine(pen, 8, B, 8, height - 1);
                                break;

                            case BorderSide.Top:
                                g.DrawLine(pen, 0, B - 2, width, B - 2);
                                pen.Color = clr46;
                                g.DrawLine(pen, 0, B - 3, width, B - 3);
                                pen.Color = clr30;
                                g.DrawLine(pen, 0, B - 4, width, B - 4);
                                pen.Color = clr19;
                                g.DrawLine(pen, 0, B - 5, width, B - 5);
                                pen.Color = clr11;
                                g.DrawLine(pen, 0, B - 6, width, B - 6);
                                pen.Color = clr8;
                                g.DrawLine(pen, 0, B - 7, width, B - 7);
                                pen.Color = clr5;
                                g.DrawLine(pen, 0, B - 8, width, B - 8);
                                pen.Color = clr2;
                                g.DrawLine(pen, 0, B - 9, width, B - 9);
                                break;

                            case BorderSide.Bottom:
                                g.DrawLine(pen, 0, 1, width, 1);
                                pen.Color = clr46;
                                g.DrawLine(pen, 0, 2, width, 2);
                                pen.Color = clr30;
                                g.DrawLine(pen, 0, 3, width, 3);
                                pen.Color = clr19;
                                g.DrawLine(pen, 0, 4, width, 4);
                                pen.Color = clr11;
                                g.DrawLine(pen, 0, 5, width, 5);
                                pen.Color = clr8;
                                g.DrawLine(pen, 0, 6, width, 6);
                                pen.Color = clr5;
                                g.DrawLine(pen, 0, 7, width, 7);
                                pen.Color = clr2;
                                g.DrawLine(pen, 0, 8, width, 8);
                                break;
                        }
                    }
                    pen.Dispose();
                }

                return _bitmap;
            }
        }

        // fields
        private C1RibbonForm _ribbonForm;

        private GlowManager.GlowWindow _g1, _g2, _g3, _g4;
        private bool _activeForm;
        private bool _pending;
        private bool _visible;
        private Color _glowColor = Color.Empty;
        

        /// CTor
        internal GlowManager(C1RibbonForm ribbonForm)
        {
            _ribbonForm = ribbonForm;
            // Mono: its Control constructor asks a control's CreateParams (GlowWindow's reads _manager) before the
            // derived constructor runs, and its window system has no layered windows; the form has no glow windows there.
            if (!Available) return;
            _g1 = new GlowWindow(this, BorderSide.Left);
            _g2 = new GlowWindow(this, BorderSide.Right);
            _g3 = new GlowWindow(this, BorderSide.Top);
            _g4 = new GlowWindow(this, BorderSide.Bottom);
        }


        /// Actual ReFormingWindow disposed.
        internal void Dispose()
        {
            _pending = false;
            _visible = false;
            _ribbonForm = null;

            if (_g1 != null)
            {
                _g1.Dispose();
                _g1 = null;
            }

            if (_g2 != null)
            {
                _g2.Dispose();
                _g2 = null;
            }

            if (_g3 != null)
            {
                _g3.Dispose();
                _g3 = null;
            }

            if (_g4 != null)
            {
                _g4.Dispose();
                _g4 = null;
            }
        }

        // Layered glow windows (WS_EX_LAYERED, UpdateLayeredWindow) exist on Windows only, not on Mono's window system.
        internal static bool Available
        {
            get { return !Win32.IsMono; }
        }

        internal bool Visible
        {
            get { return _visible; }
        }

        /// Actual new mode started.
        internal bool PendingShow
        {
            get
            {
                return _pending;
            }
            set
            {
                _pending = value;
            }
        }

        //________________________________________________________________________________________
        //
        // MAIN METHODS OF GLOWING 
        //________________________________________________________________________________________


        /// Show the glow area.
        internal void Show(bool activeForm)
        {
            this._pending = false;
            this._visible = true;

            this.UpdatePosition();
            this.UpdateWindows(activeForm);

            _g1.ShowNoActivate();
            _g2.ShowNoActivate();
            _g3.ShowNoActivate();
            _g4.ShowNoActivate();
        }

        /// Hide the glow area.
        internal void Hide()
        {
            this._pending = false;
            if (this._visible)
            {
                _g1.Visible = false;
                _g2.Visible = false;
                _g3.Visible = false;
                _g4.Visible = false;
                this._visible = false;
            }
        }

        /// ToolWindow got a new position (e.g. somebody draged it with the mouse)
        internal void UpdatePosition()
        {
            Rectangle r = _ribbonForm.Bounds;

            _g1.UpdatePosition(r);
            _g2.UpdatePosition(r);
            _g3.UpdatePosition(r);
            _g4.UpdatePosition(r);
        }

        /// FormBounds und GlowBounds haben sich verändert. Der Bitmap muss erneut gezeichnet werden
        internal void UpdateWindows(bool activeForm)
        {
            bool glowColorChanged = false;
            Color color = _ribbonForm.GetGlowColor(activeForm);

            if ((activeForm != _activeForm) || (color != _glowColor))
            {
                _glowColor = color;
                _activeForm = activeForm;
                glowColorChanged = true;
            }

            _g1.UpdateLayeredWindow(glowColorChanged);

            _g2.UpdateLayeredWindow(glowColorChanged);

            _g3.UpdateLayeredWindow(glowColorChanged);

            _g4.UpdateLayeredWindow(glowColorChanged);

        }

        /// Bringt die Windows nach vorne.
        internal void BringToFront()
        {
            bool topMost = _ribbonForm.TopMost;
            _g1.BringGlowToFront(topMost);
            _g2.BringGlowToFront(topMost);
            _g3.BringGlowToFront(topMost);
            _g4.BringGlowToFront(topMost);
        }

        /// Activates the Form if it is not activated.
        internal void ActivateForm()
        {
            if (!ActiveForm)
            {
                _ribbonForm.Activate();
            }
        }

        // helper

        private Color GlowColor
        {
            get
            {
                return _glowColor;
            }
        }

        private bool ActiveForm
        {
            get
            {
                return _activeForm;
            }
        }

        private IntPtr FormHandle
        {
            get
            {
                return _ribbonForm.Handle;
            }
        }

        private bool IsFormHandleCreated
        {
            get
            {
                return _ribbonForm.IsHandleCreated;
            }
        }

        private int FormWidth
        {
            get
            {
                return _ribbonForm.Width;
            }
        }

        private int FormHeight
        {
            get
            {
                return _ribbonForm.Height;
            }
        }

        private System.Drawing.Rectangle FormBounds
        {
            get
            {
                return _ribbonForm.Bounds;
            }
            set
            {
                _ribbonForm.Bounds = value;
            }
        }

        private bool HasSizableBorder
        {
            get
            {
                return _ribbonForm.HasSizableBorder;
            }
        }

        private int FormMinWidth
        {
            get
            {
                //Hack from https://social.msdn.microsoft.com/Forums/en-US/6b783cf4-fab9-4c73-a278-cfb42fff0c36/formminimumsize-set-too-large
                //with Windows OS. The minimum size of this form has changed, and the old size is mostly too big. 
                Size preferredSize = _ribbonForm.PreferredSize;
                int tempMinWidth = Math.Max(_ribbonForm.MinimumSize.Width, SystemInformation.MinimumWindowSize.Width);
                if (_ribbonForm.AutoSize && preferredSize.Width > tempMinWidth)
                    return preferredSize.Width;
                return tempMinWidth;
            }
        }

        private int FormMinHeight
        {
            get
            {
                //Hack from https://social.msdn.microsoft.com/Forums/en-US/6b783cf4-fab9-4c73-a278-cfb42fff0c36/formminimumsize-set-too-large
                //with Windows OS. The minimum size of this form has changed, and the old size is mostly too big. 
                Size preferredSize = _ribbonForm.PreferredSize;
                int tempMinHeight = Math.Max(_ribbonForm.MinimumSize.Height, SystemInformation.MinimumWindowSize.Height);
                if (_ribbonForm.AutoSize && preferredSize.Height > tempMinHeight)
                    return preferredSize.Height;
                return tempMinHeight;
            }
        }

        private int FormMaxWidth
        {
            get
            {
                return _ribbonForm.MaximumSize.Width;
            }
        }

        private int FormMaxHeight
        {
            get
            {
                return _ribbonForm.MaximumSize.Height;
            }
        }

        private bool TopMost
        {
            get
            {
                return _ribbonForm.TopMost;
            }
        }

        private void OnGlowHandleCreated(GlowWindow gw)
        {
            Win32.SetWindowLongPtr(gw.Handle, Win32.GWL_HWNDPARENT, _ribbonForm.Handle);
            _activeForm = _ribbonForm.CaptionActive;
            _glowColor = _ribbonForm.GetGlowColor(_activeForm);
            if (_visible)
            {
                gw.UpdateLayeredWindow(true);
            }
        }

        private void HideKeyTips()
        {
            _ribbonForm.HideKeyTips();
        }
    }
}
