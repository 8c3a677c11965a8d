/*
 * Shows a thumbnail of a zoom panel with a red frame marking the part that is visible inside its
 * container. Pressing or dragging on the thumbnail scrolls the zoom panel through
 * PinchZoomProcessor.SetScrollLocation. The thumbnail is rebuilt on Application.Idle at most about
 * once a second, and also on some container resizes. The window can follow its owner form, or the
 * owner's MDI parent, keeping its distance to the nearer edges. It does not take activation when
 * clicked. AttachToControl must run first; without it every handler and paint step is skipped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using System.Reflection;
using System.Diagnostics;

namespace C1.Win.TouchToolKit
{
    internal class PanWindow : Form 
	{
        #region Fields

        /// <summary>
        /// Part of the client area where the thumbnail is drawn, letterboxed to the zoom panel's
        /// aspect ratio. It is recomputed by DrawImage on every paint.
        /// </summary>
        private Rectangle _imageRectangle;
        /// <summary>
        /// Red frame in client coordinates that shows which part of the zoomed content the
        /// container currently shows. It is derived from _imageRectangle in DrawPromptRectangle.
        /// </summary>
        private Rectangle _promptRectangle;
        /// <summary>
        /// Scaled copy of the zoom panel owned by this window. It is disposed whenever it is
        /// replaced and in Dispose.
        /// </summary>
        private Bitmap _thumbnail;
        private Form _ownerControl = null;
        /// <summary>
        /// Environment.TickCount at the last idle refresh, used to throttle thumbnail captures.
        /// </summary>
        private int _lastTickCount;
        /// <summary>
        /// Holds (-1, -1) when no press point is pending. A press stores its point so that a move
        /// event at the same point does not scroll a second time.
        /// </summary>
        private Point _mouseDownLocation = new System.Drawing.Point(-1, -1);

        private Point _scrollLocation = new Point();
        /// <summary>
        /// Container width divided by frame width, captured on press and reused for the whole drag.
        /// </summary>
        private float _zoomFactor;
        private Size _zoomedSize = new Size();
        private ZoomPanel _zoomPanel = null;
        private PreviewPanel _previewPanel = null;

        private bool _isPressed;
        private PinchZoomProcessor _pinchZoomProcessor = null;
        private bool _isMoveWithOwnerForm;
        /// <summary>
        /// The form whose moves and resizes are followed: the MDI parent when the owner is an MDI
        /// child, otherwise the owner itself.
        /// </summary>
        private Control _container;
        private Form _realForm;

        /// <summary>
        /// Signed offsets from GetDistance between each edge of _realForm and the same edge of this
        /// window, plus this window's size at that time.
        /// </summary>
        private int _leftDistance;
        private int _rightDistance;
        private int _topDistance;
        private int _bottomDistance;
        private int _width;
        private int _height;

        #endregion

        #region Ctor

        public PanWindow()
        {
            this.DoubleBuffered = true;
            this.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
        }

        #endregion

        #region Properties

        public Point ScrollLocation
        {
            get { return _scrollLocation; }
            set { _scrollLocation = value; }
        }
        
        public Size ZoomedSize
        {
            get { return _zoomedSize; }
            set { _zoomedSize = value; }
        }

        public PreviewPanel PreviewPanel
        {
            get
            {
                return _previewPanel;
            }
            // The old panel's handler is removed before the new one is added, so replacing or
            // clearing the panel leaves no subscription behind.
            set
            {
                if (_previewPanel != null)
                {
                    _previewPanel.ImageBoundsLocationChanged -= PreviewPanel_ImageBoundsLocationChanged;
                    _previewPanel = null;
                }

                if (value != null)
                {
                    _previewPanel = value;
                    _previewPanel.ImageBoundsLocationChanged += PreviewPanel_ImageBoundsLocationChanged;
                }
            }
        }

        public bool IsMoveWithOwnerForm
        {
            get { return _isMoveWithOwnerForm; }
            set { _isMoveWithOwnerForm = value; }
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        public Rectangle ImageRectangle        
        {
            get { return _imageRectangle; }
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        public Rectangle PromptRectangle
        {
            get { return _promptRectangle; }
        }
        
        #endregion

        #region Protected and Override Methods

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            // Losing mouse capture ends the drag, so later move events no longer scroll.
            _isPressed = false;
            base.OnMouseCaptureChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only presses inside the thumbnail, edges included, start a drag. The frame is then
            // centered on the press point. For example, a container 800 wide and a frame 100 wide
            // give a factor of 8.
            if (IsXinRange(e.Location, _imageRectangle) && IsYinRange(e.Location, _imageRectangle))
            {
                if (_container != null && _zoomPanel != null && _pinchZoomProcessor != null)
                {
                    _zoomFactor = (float)_container.ClientRectangle.Width / (float)_promptRectangle.Width;
                    int x = GetScrollLocation(e.Location.X, _promptRectangle.Width, _imageRectangle.X, _zoomFactor);
                    int y = GetScrollLocation(e.Location.Y, _promptRectangle.Height, _imageRectangle.Y, _zoomFactor);
                    _mouseDownLocation = e.Location;
                    _pinchZoomProcessor.SetScrollLocation(new Point(x, y), true);
                }
                _isPressed = true;
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The move event that equals the press point is skipped. After the first real move the
            // point is reset to (-1, -1), so every later move is processed.
            if (_isPressed && _ownerControl != null && _zoomPanel != null && _pinchZoomProcessor != null && _mouseDownLocation != e.Location)
            {
                int x = _scrollLocation.X;
                int y = _scrollLocation.Y;

                // Each axis is updated only while the pointer is within the thumbnail's range on
                // that axis. Otherwise that axis keeps its current scroll value, so dragging past
                // one edge freezes only that axis.
                if (IsXinRange(e.Location, _imageRectangle))
                {
                    x = GetScrollLocation(e.Location.X, _promptRectangle.Width, _imageRectangle.X, _zoomFactor);
                }

                if (IsYinRange(e.Location, _imageRectangle))
                {
                    y = GetScrollLocation(e.Location.Y, _promptRectangle.Height, _imageRectangle.Y, _zoomFactor);
                }
                _pinchZoomProcessor.SetScrollLocation(new Point(x, y), false);
                _mouseDownLocation = new Point(-1, -1);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _isPressed = false;
            base.OnMouseUp(e);
        }

        private bool IsYinRange(Point p, Rectangle r)
        {
            // Both ends are inclusive, so a point at r.Y + r.Height still counts as inside.
            if (p.Y >= r.Y && p.Y <= r.Y + r.Height)
            {
                return true;
            }
            return false;
        }

        private bool IsXinRange(Point p, Rectangle r)
        {
            if (p.X >= r.X && p.X <= r.X + r.Width)
            {
                return true;
            }
            return false;
        }

        private int GetScrollLocation(int center, int lengh, int start, float zoomFactor)
        {
            // Returns the scroll offset that centers the frame on the pointer. Example: center
            // 150, length 100 and start 20 give 150 - 50 - 20 = 80 thumbnail pixels, times a
            // factor of 8 is 640, negated to -640. The content origin therefore moves 640 pixels
            // left. The halving is integer division.
            return (int)(-(center - lengh / 2 - start) * zoomFactor);
        }

        protected override void Dispose(bool disposing)
        {
            // Every handler added in AttachToControl is removed, including the one on the static
            // Application.Idle event, which would otherwise keep this window referenced. Only the
            // thumbnail is disposed, because the other objects are only referenced here.
            if (disposing)
            {
                Application.Idle -= Application_Idle;
                if (_ownerControl != null)
                {
                    if (_ownerControl.IsMdiChild)
                    {
                        _ownerControl.Deactivate -= OwnerControl_Deactivate;
                    }
                    _ownerControl = null;
                }

                if (_realForm != null)
                {
                    _realForm.LocationChanged -= OwnerControl_LocationChanged;
                    _realForm.SizeChanged -= OwnerControl_SizeChanged;
                    _realForm = null;
                }

                if (_zoomPanel != null)
                {
                    _zoomPanel.LocationChanged -= ZoomPanel_LocationChanged;
                    _zoomPanel.SizeChanged -= ZoomPanel_SizeChanged;
                    _zoomPanel = null;
                }

                if (_previewPanel != null)
                {
                    _previewPanel.ImageBoundsLocationChanged -= PreviewPanel_ImageBoundsLocationChanged;
                    _previewPanel = null;
                }
  
                if (_pinchZoomProcessor != null)
                {
                    _pinchZoomProcessor = null;
                }

                if (_thumbnail != null)
                {
                    _thumbnail.Dispose();
                    _thumbnail = null;
                }

                if( _container != null)
                {
                    _container.SizeChanged -= _container_SizeChanged;
                    _container = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Attach the owner form.
        /// </summary>
        /// <param name="ownerForm">Owner Form</param>
        /// <param name="zoomPanel">The ZoomPanel be shown.</param>
        /// <param name="container">The Container for ZoomPanel.</param>
        public void AttachToControl(Form ownerForm, ZoomPanel zoomPanel, PreviewPanel previewPanel, PinchZoomProcessor pinchZoomProcessor, Control container)
        {
            _ownerControl = ownerForm;
            _zoomPanel = zoomPanel;
            _pinchZoomProcessor = pinchZoomProcessor;
            _previewPanel = previewPanel;
            _container = container;

            // Handlers are wired only when the owner, the zoom panel and the processor are all
            // set. In that case the container must not be null, since its SizeChanged is
            // subscribed without a check.
            if (_ownerControl != null && _zoomPanel != null && _pinchZoomProcessor != null)
            {   
                Application.Idle += Application_Idle;
                _container.SizeChanged += _container_SizeChanged;

                if (_ownerControl.IsMdiChild)
                {
                    _realForm = _ownerControl.MdiParent;
                    _ownerControl.Deactivate += OwnerControl_Deactivate;
                }
                else
                {
                    _realForm = _ownerControl;
                }
                // The current offsets to the followed form are recorded before its events are
                // hooked, so the first move keeps the present gap.
                GetDistance(_realForm);
                _realForm.LocationChanged += OwnerControl_LocationChanged;
                _realForm.SizeChanged += OwnerControl_SizeChanged;

                _zoomPanel.LocationChanged += ZoomPanel_LocationChanged;
                _zoomPanel.SizeChanged += ZoomPanel_SizeChanged;
                _lastTickCount = Environment.TickCount;
                if (_previewPanel != null)
                {
                    _previewPanel.ImageBoundsLocationChanged += PreviewPanel_ImageBoundsLocationChanged;
                }
                // The initial size and scroll position come from the zoom panel, so the first
                // paint frames the visible area correctly.
                _zoomedSize = zoomPanel.Size;
                _scrollLocation = _zoomPanel.Location;

                // The first thumbnail is built immediately rather than waiting about a second for
                // the idle refresh.
                FreshThumbnail();
            }
        }

        private void ZoomPanel_SizeChanged(object sender, EventArgs e)
        {
            UpdatePanWindow(_zoomPanel.Size, _zoomPanel.Location);
        }

        private void ZoomPanel_LocationChanged(object sender, EventArgs e)
        {
            UpdatePanWindow(_zoomPanel.Size, _zoomPanel.Location);
        }

        private void PreviewPanel_ImageBoundsLocationChanged(object sender, ScrollLocationChangedEventArgs e)
        {
            // Preview panel changes use the preview's image bounds instead of the zoom panel's own
            // size and location.
            UpdatePanWindow(_previewPanel.ImageBounds.Size, _previewPanel.ImageBounds.Location);
        }

        public void UpdatePanWindow(Size zoomedSize, Point scrollLocation)
        {
            if (_ownerControl != null && _zoomPanel != null && _pinchZoomProcessor != null)
            {
                // Only the stored size and location change here. The frame itself is recomputed in
                // OnPaint from these values after Invalidate.
                ZoomedSize = zoomedSize;
                ScrollLocation = scrollLocation;
                this.Invalidate();
            }
        }

        private void _container_SizeChanged(object sender, EventArgs e)
        {
            // In Scroll layout a container resize only moves or resizes the frame. In other layout
            // modes the thumbnail is rebuilt from the zoom panel.
            if (_pinchZoomProcessor.InnerPanelLayoutMode == InnerPanelLayoutMode.Scroll)
            {
                UpdatePanWindow(_zoomPanel.Size, _zoomPanel.Location);
            }
            else
            {
                FreshThumbnail();
            }
        }
                
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_thumbnail != null && _ownerControl != null && _zoomPanel != null && _pinchZoomProcessor != null)
            {
                // DrawImage must run first, because the frame is computed from the _imageRectangle
                // that DrawImage sets.
                DrawImage(e.Graphics);
                DrawPromptRectangle(e.Graphics);
            }
        }

        private void DrawImage(Graphics g)
        {
            if (_zoomPanel.Width > 0 && _zoomPanel.Height > 0)
            {
                // Letterboxing example: a panel of 1000x500 (ratio 2.0) in a client area of
                // 200x200 (ratio 1.0) gives a width of 200, a height of 200/1000*500 = 100 and a Y
                // of (200-100)/2 = 50. A zero client height gives an infinite float ratio, which
                // selects the else branch.
                float aspRatio = (float)_zoomPanel.Width / (float)_zoomPanel.Height;
                float windowAspRatio = (float)this.ClientRectangle.Width / (float)this.ClientRectangle.Height;
                if (aspRatio > windowAspRatio)
                {
                    _imageRectangle.Width = this.ClientRectangle.Width;
                    _imageRectangle.Height = (int)((float)this.ClientRectangle.Width / (float)_zoomPanel.Width * (float)_zoomPanel.Height);
                    _imageRectangle.X = 0;
                    _imageRectangle.Y = (this.ClientSize.Height - _imageRectangle.Height) / 2;
                }
                else
                {
                    _imageRectangle.Height = this.ClientRectangle.Height;
                    _imageRectangle.Width = (int)((float)this.ClientRectangle.Height / (float)_zoomPanel.Height * (float)_zoomPanel.Width);
                    _imageRectangle.Y = 0;
                    _imageRectangle.X = (this.ClientSize.Width - _imageRectangle.Width) / 2;
                }

                g.DrawImage(_thumbnail, _imageRectangle);
            }
        }

        private void DrawPromptRectangle(Graphics g)
        {
            if (ZoomedSize.Width != 0 && ZoomedSize.Height != 0)
            {
                // Example: a thumbnail 200 wide for zoomed content 1600 wide gives a ratio of
                // 0.125. A container 800 wide then gives a frame 100 wide, and a scroll X of -640
                // places it 80 pixels right of the thumbnail's left edge.
                float ratioX = (float)_imageRectangle.Width / (float)ZoomedSize.Width;
                float ratioY = (float)_imageRectangle.Height / (float)ZoomedSize.Height;
                _promptRectangle.Width = (int)(ratioX * _container.ClientRectangle.Width);
                _promptRectangle.Height = (int)(ratioY * _container.ClientRectangle.Height);
                _promptRectangle.X = (int)(-_scrollLocation.X * ratioX) + _imageRectangle.X;
                _promptRectangle.Y = (int)(-_scrollLocation.Y * ratioY) + _imageRectangle.Y;

                // DrawRectangle outlines Width+1 pixels, so a frame whose right or bottom edge
                // passes the thumbnail's edge by 0 or 1 pixel is shrunk to end on the thumbnail's
                // last pixel. Example: X 120, width 100, image X 20 and width 200 give dif 0, so
                // the width becomes 99.
                int dif = _promptRectangle.Width + _promptRectangle.X - _imageRectangle.Width - _imageRectangle.X;
                if (dif <= 1 && dif >= 0)
                {
                    _promptRectangle.Width = _promptRectangle.Width - dif - 1;
                }
                dif = _promptRectangle.Height + _promptRectangle.Y - _imageRectangle.Height - _imageRectangle.Y;
                if (dif <= 1 && dif >= 0)
                {
                    _promptRectangle.Height = _promptRectangle.Height - dif - 1;
                }

                g.DrawRectangle(Pens.Red, this._promptRectangle);
            }
        }
        
        private void Application_Idle(object sender, EventArgs e)
        {
            // Idle fires often, so a capture runs only when the tick count differs from the last
            // refresh by more than 1000 ms in either direction. This means a count that seems to
            // go backwards also refreshes. The timestamp is reset only when a refresh actually
            // ran.
            if (Environment.TickCount - _lastTickCount > 1000 || Environment.TickCount - _lastTickCount < -1000)
            {
                if (_ownerControl != null && _zoomPanel != null && _pinchZoomProcessor != null)
                { 
                    FreshThumbnail();
                    this.Invalidate();
                    _lastTickCount = Environment.TickCount;
                }
            }
        }

        private void FreshThumbnail()
        {
            // A zero-sized panel releases the thumbnail, so OnPaint draws nothing.
            if (_zoomPanel.Height > 0 && _zoomPanel.Width > 0)
            {
                Bitmap bitmap = null;
                try
                {
                    bitmap = new Bitmap(_zoomPanel.Width,_zoomPanel.Height);
                    // The whole panel is captured at full size inside a CustomizeDrawToBitmap
                    // scope, then scaled down to the thumbnail rectangle.
                    using (new CustomizeDrawToBitmap(_zoomPanel))
                    {
                        DrawToBitmapHelper.DrawToBitmap(_zoomPanel, bitmap, _zoomPanel.ClientRectangle);
                    }
                }
                catch (ArgumentException e)
                {
                    // On an ArgumentException the temporary bitmap is released and the message
                    // goes to debug output. The previous thumbnail is kept.
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                    }
                    Debug.WriteLine(e.Message + e.StackTrace, "C1ImageZoomPanXError");
                    return;
                }
                if (bitmap != null)
                {
                    if (_thumbnail != null)
                    {
                        _thumbnail.Dispose();
                        _thumbnail = null;
                    }
                    if (_imageRectangle.Width > 0 && _imageRectangle.Height > 0)
                    {
                        _thumbnail = new Bitmap(bitmap, _imageRectangle.Size);
                    }
                    else if (this.ClientSize.Width > 0 && this.ClientSize.Height > 0)
                    {
                        _thumbnail = new Bitmap(bitmap, this.ClientSize);
                    }
                    bitmap.Dispose();
                }
            }
            else
            {
                if (_thumbnail != null)
                {
                    _thumbnail.Dispose();
                    _thumbnail = null;
                }
            }
        }

        private void OwnerControl_LocationChanged(object sender, EventArgs e)
        {
            Form owner = sender as Form;
            if (_isMoveWithOwnerForm && _ownerControl != null && _zoomPanel != null && _pinchZoomProcessor != null)
            {
                AcculatePanWindowLocation(owner);
            }
        }

        private void OwnerControl_SizeChanged(object sender, EventArgs e)
        {
            Form owner = sender as Form;
            if (_isMoveWithOwnerForm && _ownerControl != null && _zoomPanel != null && _pinchZoomProcessor != null)
            {
                AcculatePanWindowLocation(owner);
            }
        }

        private void AcculatePanWindowLocation(Form owner)
        {
            int x = 0;
            int y = 0;

            // Each axis is anchored to the nearer edge of the followed form. Example: owner X 100
            // and width 1000 with this window at X 900 and width 200 give a left distance of -800
            // and a right distance of 0. The window is therefore placed at 100 + 1000 - 0 - 200 =
            // 900, and it keeps that right gap when the owner is resized.
            if (Math.Abs(_leftDistance) > Math.Abs(_rightDistance))
            {
                x = owner.Location.X + owner.Width - _rightDistance - _width;
            }
            else
            {
                x = owner.Location.X - _leftDistance;
            }
            if (Math.Abs(_topDistance) > Math.Abs(_bottomDistance))
            {
                y = owner.Location.Y + owner.Height - _bottomDistance - _height;
            }
            else
            {
                y = owner.Location.Y - _topDistance;
            }
            this.Location = KeepFormInOneScreen(owner, new Point(x, y));
        }

        //judge whether a form is full scree or not except maximized.
        private bool IsFullScreen(Form form, Rectangle screenArea)
        {
            // Only a borderless form that covers the whole given area counts.
            if (form.FormBorderStyle == FormBorderStyle.None)
            {
                if (form.Width + form.Location.X >= screenArea.Width + screenArea.Location.X
                    && form.Height + form.Location.Y >= screenArea.Height + screenArea.Location.Y
                    && form.Location.X <= screenArea.Location.X && form.Location.Y <= screenArea.Location.Y)
                {
                    return true;
                }
            }
            return false;
        }

        private Point KeepFormInOneScreen(Form owner, Point oldLocation)
        {
            // Clamping happens only when the owner is at least as large as the working area. It
            // then clamps to the working area of the owner control's screen, or to the full screen
            // bounds when the owner is borderless and covers them. Otherwise the location is
            // returned unchanged.
            Rectangle screenArea = Screen.FromControl(_ownerControl).WorkingArea;
            Rectangle sceenBound = Screen.FromControl(owner).Bounds;

            //if temp points in the Screen which receive by press event, otherwise the form will jump to other screen.
            if (owner.Height >= screenArea.Height && owner.Width >= screenArea.Width)
            {
                if (IsFullScreen(owner, sceenBound))
                {
                    screenArea = sceenBound;
                }
                oldLocation = KeepControlInARectangle(screenArea, oldLocation);
            }
            return oldLocation;
        } 

        private Point KeepControlInARectangle(Rectangle rect, Point oldLocation)
        {
            int cx = oldLocation.X;
            int cy = oldLocation.Y;

            // The left and top edges are pushed in first, then the right and bottom edges. For a
            // window wider than rect, the right-edge correction wins, so the window starts left of
            // rect.
            if (cx < rect.X)
            {
                cx = rect.X;
            }
            if (cy < rect.Y)
            {
                cy = rect.Y;
            }
            if (cx + this.Width > rect.X + rect.Width)
            {
                cx -= cx + this.Width - (rect.X + rect.Width);
            }
            if (cy + this.Height > rect.Y + rect.Height)
            {
                cy -= cy + this.Height - (rect.Y + rect.Height);
            }
            return new Point(cx, cy);
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Moving this window by hand records new offsets, so following the owner later keeps
            // the new gap.
            GetDistance(_realForm);
        }

        //get distance between the Form and Form's owner
        private void GetDistance(Form owner)
        {
            // Minimized windows are skipped, so their positions never replace the recorded
            // offsets.
            if (owner != null 
                && owner.WindowState != FormWindowState.Minimized 
                && this.WindowState != FormWindowState.Minimized)
            {
                _leftDistance = owner.Location.X - this.Location.X;
                _bottomDistance = owner.Location.Y + owner.Height - this.Location.Y - this.Height;
                _topDistance = owner.Location.Y - this.Location.Y;
                _rightDistance = owner.Location.X + owner.Width - this.Location.X - this.Width;
                _width = this.Width;
                _height = this.Height;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The thumbnail rectangle depends on the client size, and the recorded offsets depend
            // on this window's width and height.
            this.Invalidate();
            GetDistance(_realForm);
        }
        
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)User32.Msgs.WM_MOUSEACTIVATE)
            {
                // Answering MA_NOACTIVATE lets the window take clicks without becoming active, so
                // the owner form keeps activation.
                m.Result = (IntPtr)User32.MouseActivateFlags.MA_NOACTIVATE;
                return;
            }

            base.WndProc(ref m);

        }

        private void OwnerControl_Deactivate(object sender, EventArgs e)
        {
            // For an MDI child owner, the window closes as soon as that child is deactivated.
            this.Close();
        }

        #endregion
    }
}
