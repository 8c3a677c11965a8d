/*
 * Shows a scaled snapshot of a zoomable content control, with a red frame marking the part
 * currently visible in the listener control, and lets the user pan by pressing or dragging inside
 * the snapshot. Attach wires the window to the attached form, the content, an optional alternative
 * source and the zoom host. Bounds changes on the content or the source move the frame through
 * UpdateView, while Application.Idle re-renders the snapshot about once a second. The window
 * follows the attached form, or its MDI parent, and keeps the offset that DetectWindowMargins
 * recorded from the nearer edges. OnPaint computes _imageRectangle and _promptRectangle, and the
 * mouse handlers then reuse them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
  internal class OverviewForm : Form
  {
    private Rectangle _imageRectangle = new Rectangle();
    private Rectangle _promptRectangle = new Rectangle();
    private Bitmap _innerBitmap = null;
    /// <summary>
    /// Content offset exposed through ViewOffset; its negation, scaled, positions the frame.
    /// </summary>
    private Point _panRelativeLocation = new Point();
    /// <summary>
    /// Listener pixels per frame pixel; computed at mouse down and reused while dragging.
    /// </summary>
    private float _innerZoomScale;
    /// <summary>
    /// Full content size, used to convert content pixels into snapshot pixels.
    /// </summary>
    private Size _maxImageSize = new Size();
    private ZoomContent _zoomContent = null;
    private AlternativeContentView _source = null;
    private bool _mouseDown = false;
    private TouchZoomHost _zoomHost = null;
    private Form _attachedForm = null;
    /// <summary>
    /// Tick count of the last snapshot refresh.
    /// </summary>
    private int _lastTickCount;
    private bool _isTracking;
    private System.Windows.Forms.Control _attachedListener = null;
    private Form _followingWindow = null;
    /// <summary>
    /// Signed distances from the following window's edges to this window's edges, recorded whenever
    /// either window moves or resizes. FormLocation anchors to the side with the smaller absolute
    /// value.
    /// </summary>
    private int _leftMarginDeltaOfTopwindow = 0;
    private int _rightMarginDeltaOfTopwindow = 0;
    private int _topMarginDeltaOfTopwindow = 0;
    private int _bottomMarginDeltaOfTopwindow = 0;
    /// <summary>
    /// This window's size at the time the margins were recorded, used when anchoring to the right
    /// or bottom.
    /// </summary>
    private int _deltaWidthOfAttachedForm = 0;
    private int _deltaHeightOfAttachedForm = 0;
    /// <summary>
    /// (-1,-1) means no pending press point; see OnMouseMove.
    /// </summary>
    private Point _oldMouseMoveLocation = new Point(-1, -1);

    public OverviewForm()
    {
      this.DoubleBuffered = true;
      this.ShowIcon = false;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
    }

    public Point ViewOffset
    {
      get
      {
        return _panRelativeLocation;
      }
      set
      {
        _panRelativeLocation = value;
      }
    }

    public Size ViewSize
    {
      get
      {
        return _maxImageSize;
      }
      set
      {
        _maxImageSize = value;
      }
    }

    public AlternativeContentView Source
    {
      get
      {
        return _source;
      }
      set
      {
        if (_source != null)
        {
          _source.RemoveBoundsChanged(new EventHandler<BoundsChangedEventArgs>(Source_BoundsChanged));
          _source = null;
        }
        if (value != null)
        {
          _source = value;
          _source.AddBoundsChanged(new EventHandler<BoundsChangedEventArgs>(Source_BoundsChanged));
        }
      }
    }

    public bool IsTracking
    {
      get
      {
        return _isTracking;
      }
      set
      {
        _isTracking = value;
      }
    }

    public Rectangle ImageRectangle
    {
      get
      {
        return _imageRectangle;
      }
    }

    public Rectangle PromptRectangle
    {
      get
      {
        return _promptRectangle;
      }
    }

    protected override void OnMouseCaptureChanged(EventArgs e)
    {
      // Losing capture ends a drag even when no MouseUp arrives.
      _mouseDown = false;
      base.OnMouseCaptureChanged(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (IsInRectangleX(e.Location, _imageRectangle) && IsInRectangleY(e.Location, _imageRectangle))
      {
        if (_attachedListener != null && _zoomContent != null && _zoomHost != null)
        {
          // The frame is the listener's client area scaled down, so this ratio converts frame
          // movement back into listener pixels.
          _innerZoomScale = (float)_attachedListener.ClientRectangle.Width / _promptRectangle.Width;

          int relativeX = CalculateRelativeLocation(e.X, _promptRectangle.Width, _imageRectangle.X, _innerZoomScale);
          int relativeY = CalculateRelativeLocation(e.Y, _promptRectangle.Height, _imageRectangle.Y, _innerZoomScale);

          // Remembering the press point lets OnMouseMove skip a move event at the same position
          // right after the press.
          _oldMouseMoveLocation = e.Location;

          _zoomHost.MoveTo(new Point(relativeX, relativeY), true);
        }
        _mouseDown = true;
      }

      base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (_mouseDown && _attachedForm != null && _zoomContent != null && _zoomHost != null && _oldMouseMoveLocation != e.Location)
      {
        int relativeX = _panRelativeLocation.X;
        int relativeY = _panRelativeLocation.Y;

        // An axis whose pointer lies outside the snapshot keeps its current offset, so dragging
        // past one edge still pans the other axis.
        if (IsInRectangleX(e.Location, _imageRectangle))
        {
          relativeX = CalculateRelativeLocation(e.X, _promptRectangle.Width, _imageRectangle.X, _innerZoomScale);
        }
        if (IsInRectangleY(e.Location, _imageRectangle))
        {
          relativeY = CalculateRelativeLocation(e.Y, _promptRectangle.Height, _imageRectangle.Y, _innerZoomScale);
        }

        _zoomHost.MoveTo(new Point(relativeX, relativeY), false);
        // Once one move has been processed, every further move passes this check, whatever its
        // location.
        _oldMouseMoveLocation = new Point(-1, -1);// Invalidate old mouse location to ensuring that can set again
      }
      base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      _mouseDown = false;
      base.OnMouseUp(e);
    }

    /// <summary>
    /// Both edges are inclusive, unlike Rectangle.Contains, so the right and bottom pixel rows
    /// count as inside.
    /// </summary>
    private bool IsInRectangleY(Point P1, Rectangle r)
    {
      if (P1.Y >= r.Y && P1.Y <= r.Y + r.Height)
      {
        return true;
      }
      return false;
    }

    private bool IsInRectangleX(Point P1, Rectangle r)
    {
      if (P1.X >= r.X && P1.X <= r.X + r.Width)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Centres the frame on the pointer and converts the result into a negated content offset.
    /// Location 120, prompt length 40, image location 10 and scale 5 give -(120-20-10)*5 = -450.
    /// promptLength / 2 is integer division.
    /// </summary>
    private int CalculateRelativeLocation(int location, int promptLength, int imageLocation, float zoomScale)
    {
      return (int)(-(location - promptLength / 2 - imageLocation) * zoomScale);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Handlers are removed with new delegate instances; this still matches because delegate
        // equality compares target and method.
        Application.Idle -= new EventHandler(Application_Idle);

        if (_attachedForm != null)
        {
          if (_attachedForm.IsMdiChild)
          {
            _attachedForm.Deactivate -= new EventHandler(AttachedForm_Deactivate);
          }
          _attachedForm = null;
        }
        if (_followingWindow != null)
        {
          _followingWindow.LocationChanged -= new EventHandler(_followingWindow_LocationChanged);
          _followingWindow.SizeChanged -= new EventHandler(_followingWindow_SizeChanged);
          _followingWindow = null;
        }

        if (_zoomContent != null)
        {
          ((Control)_zoomContent).LocationChanged -= new EventHandler(ZoomContent_LocationChanged);
          ((Control)_zoomContent).SizeChanged -= new EventHandler(ZoomContent_SizeChanged);
          _zoomContent = null;
        }

        if (_source != null)
        {
          _source.RemoveBoundsChanged(new EventHandler<BoundsChangedEventArgs>(Source_BoundsChanged));
          _source = null;
        }

        if (_zoomHost != null)
        {
          _zoomHost = null;
        }

        if (_innerBitmap != null)
        {
          _innerBitmap.Dispose();
          _innerBitmap = null;
        }

        if (_attachedListener != null)
        {
          _attachedListener.SizeChanged -= new EventHandler(_attachedListener_SizeChanged);
          _attachedListener = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// _attachedListener is subscribed without a check, so it must be non-null whenever the form,
    /// content and host are. If any of those three is null, the fields are stored but nothing is
    /// subscribed or drawn.
    /// </summary>
    public void Attach(Form attachedForm, ZoomContent zoomContent, AlternativeContentView source, TouchZoomHost zoomHost, Control attachedListener)
    {
      _attachedForm = attachedForm;

      _zoomContent = zoomContent;

      _zoomHost = zoomHost;

      _source = source;

      _attachedListener = attachedListener;

      if (_attachedForm != null && _zoomContent != null && _zoomHost != null)
      {
        Application.Idle += new EventHandler(Application_Idle);

        _attachedListener.SizeChanged += new EventHandler(_attachedListener_SizeChanged);

        // An MDI child moves with its parent, so the parent is followed instead, and the overview
        // closes when the child loses activation.
        if (_attachedForm.IsMdiChild)
        {
          _followingWindow = _attachedForm.MdiParent;
          _attachedForm.Deactivate += new EventHandler(AttachedForm_Deactivate);
        }
        else
        {
          _followingWindow = _attachedForm;
        }

        // Margins are taken before the following window's handlers are attached, so the first move
        // keeps this window's current offset.
        DetectWindowMargins(_followingWindow);

        _followingWindow.LocationChanged += new EventHandler(_followingWindow_LocationChanged);
        _followingWindow.SizeChanged += new EventHandler(_followingWindow_SizeChanged);
        ((Control)_zoomContent).LocationChanged += new EventHandler(ZoomContent_LocationChanged);
        ((Control)_zoomContent).SizeChanged += new EventHandler(ZoomContent_SizeChanged);
        _lastTickCount = Environment.TickCount;

        if (_source != null)
        {
          _source.AddBoundsChanged(new EventHandler<BoundsChangedEventArgs>(Source_BoundsChanged));
        }

        // The initial frame comes from the content's own bounds; a source, if present, overrides
        // it on its next bounds change.
        _maxImageSize = ((Control)zoomContent).Size;
        _panRelativeLocation = ((Control)_zoomContent).Location;
        UpdateImage();
      }
    }

    private void ZoomContent_SizeChanged(object sender, EventArgs e)
    {
      UpdateView(((Control)_zoomContent).Size, ((Control)_zoomContent).Location);
    }

    private void ZoomContent_LocationChanged(object sender, EventArgs e)
    {
      UpdateView(((Control)_zoomContent).Size, ((Control)_zoomContent).Location);
    }

    private void Source_BoundsChanged(object sender, BoundsChangedEventArgs e)
    {
      UpdateView(_source.Bounds.Size, _source.Bounds.Location);
    }

    public void UpdateView(Size promptSize, Point location)
    {
      if (_attachedForm != null && _zoomContent != null && _zoomHost != null)
      {
        ViewSize = promptSize;
        ViewOffset = location;
        Invalidate();
      }
    }

    private void _attachedListener_SizeChanged(object sender, EventArgs e)
    {
      // In MiddleCenter (where resizing the form zooms) the content itself changes, so a new snapshot is needed; otherwise only the
      // frame moves.
      if (_zoomHost.LayoutMode == InnerPanelLayoutMode.MiddleCenter)
      {
        UpdateImage();
      }
      else
      {
        UpdateView(((Control)_zoomContent).Size, ((Control)_zoomContent).Location);
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      if (_innerBitmap != null && _attachedForm != null && _zoomContent != null && _zoomHost != null)
      {
        PaintImage(e.Graphics);
        PaintRectangle(e.Graphics);
      }
    }

    private void PaintImage(Graphics g)
    {
      // Zero-size content is skipped, which also keeps the ratio from dividing by zero.
      if (((Control)_zoomContent).Width > 0 && ((Control)_zoomContent).Height > 0)
      {
        var ratio1 = (float)((Control)_zoomContent).Width / (float)((Control)_zoomContent).Height;
        var ratio2 = (float)ClientRectangle.Width / (float)ClientRectangle.Height;

        // Letterboxing example: 800x400 content in a 200x200 client compares ratio 2 against 1, so
        // the image is 200 wide, 200/800*400 = 100 tall, and placed at Y = 50.
        if (ratio1 > ratio2)
        {
          _imageRectangle.Width = ClientRectangle.Width;
          _imageRectangle.Height = (int)((float)ClientRectangle.Width / (float)((Control)_zoomContent).Width * ((Control)_zoomContent).Height);
          _imageRectangle.X = 0;
          _imageRectangle.Y = (ClientSize.Height - _imageRectangle.Height) / 2;
        }
        else
        {
          _imageRectangle.Height = ClientRectangle.Height;
          _imageRectangle.Width = (int)((float)ClientRectangle.Height / (float)((Control)_zoomContent).Height * ((Control)_zoomContent).Width);
          _imageRectangle.Y = 0;
          _imageRectangle.X = (ClientSize.Width - _imageRectangle.Width) / 2;
        }

        g.DrawImage(_innerBitmap, _imageRectangle);
      }
    }

    private void PaintRectangle(Graphics g)
    {
      // adj1 and adj2 are snapshot pixels per content pixel. Image width 200, ViewSize width 800,
      // listener width 400 and offset X -200 give adj1 0.25, a frame width of 100, and X of 50
      // plus the image X.
      if (ViewSize.Width != 0 && ViewSize.Height != 0)
      {
        float adj1 = (float)_imageRectangle.Width / (float)ViewSize.Width;
        float adj2 = (float)_imageRectangle.Height / (float)ViewSize.Height;
        _promptRectangle.Width = (int)(adj1 * _attachedListener.ClientRectangle.Width);
        _promptRectangle.Height = (int)(adj2 * _attachedListener.ClientRectangle.Height);
        _promptRectangle.X = (int)(-_panRelativeLocation.X * adj1) + _imageRectangle.X;
        _promptRectangle.Y = (int)(-_panRelativeLocation.Y * adj2) + _imageRectangle.Y;

        // DrawRectangle outlines width+1 pixels. A frame that ends exactly on, or one pixel past,
        // the image's right or bottom edge is therefore shrunk to end one pixel inside; larger
        // overshoots are left as they are.
        int adjustedWidth = _promptRectangle.Width + _promptRectangle.X - _imageRectangle.Width - _imageRectangle.X;
        if (adjustedWidth <= 1 && adjustedWidth >= 0)
        {
          _promptRectangle.Width = _promptRectangle.Width - adjustedWidth - 1;
        }
        adjustedWidth = _promptRectangle.Height + _promptRectangle.Y - _imageRectangle.Height - _imageRectangle.Y;
        if (adjustedWidth <= 1 && adjustedWidth >= 0)
        {
          _promptRectangle.Height = _promptRectangle.Height - adjustedWidth - 1;
        }
        g.DrawRectangle(Pens.Red, _promptRectangle);
      }
    }

    private void Application_Idle(Object source, EventArgs e)
    {
      // The snapshot refreshes when more than 1000 ms separate the ticks in either direction, so a
      // negative difference also triggers a refresh.
      if (Environment.TickCount - _lastTickCount > 1000 || Environment.TickCount - _lastTickCount < -1000)
      {
        if (_attachedForm != null && _zoomContent != null && _zoomHost != null)
        {
          UpdateImage();
          Invalidate();
          _lastTickCount = Environment.TickCount;
        }
      }
    }

    private void UpdateImage()
    {
      if (((Control)_zoomContent).Height > 0 && ((Control)_zoomContent).Width > 0)
      {
        Bitmap b = null;
        try
        {
          // Renders at the full content size with layout suspended, then scales the result down.
          b = new Bitmap(((Control)_zoomContent).Width, ((Control)_zoomContent).Height);

          using (new LayoutSuspender(_zoomContent))
          {
            ControlRenderer.DrawControlBitmap((Control)_zoomContent, b, ((Control)_zoomContent).ClientRectangle);
          }
        }
        catch (ArgumentException)
        {
          // Bitmap creation or rendering failed with ArgumentException; the previous snapshot is
          // kept.
          if (b != null)
          {
            b.Dispose();
          }
          return;
        }
        if (b != null)
        {
          if (_innerBitmap != null)
          {
            _innerBitmap.Dispose();
            _innerBitmap = null;
          }

          // Before the first paint _imageRectangle is still empty, so the client size serves as
          // the target size.
          if (_imageRectangle.Width > 0 && _imageRectangle.Height > 0)
          {
            _innerBitmap = new Bitmap(b, _imageRectangle.Size);
          }
          else if (ClientSize.Width > 0 && ClientSize.Height > 0)
          {
            _innerBitmap = new Bitmap(b, ClientSize);
          }
          b.Dispose();
        }
      }
      else
      {
        // Zero-size content drops the snapshot, so OnPaint draws nothing.
        if (_innerBitmap != null)
        {
          _innerBitmap.Dispose();
          _innerBitmap = null;
        }
      }
    }

    private void _followingWindow_LocationChanged(Object source, EventArgs e)
    {
      Form form = source as Form;

      if (_isTracking && _attachedForm != null && _zoomContent != null && _zoomHost != null)
      {
        FormLocation(form);
      }
    }

    private void _followingWindow_SizeChanged(Object source, EventArgs e)
    {
      Form form = source as Form;

      if (_isTracking && _attachedForm != null && _zoomContent != null && _zoomHost != null)
      {
        FormLocation(form);
      }
    }

    private void FormLocation(Form form)
    {
      int x = 0;
      int y = 0;

      // Anchors to whichever side is nearer. Example: following window at X 100 with width 800,
      // and this window at X 850 with width 100, give a left delta of -750 and a right delta of
      // -50, so x = 100+800+50-100 = 850. After the window shrinks to width 600, x becomes 650.
      if (Math.Abs(_leftMarginDeltaOfTopwindow) > Math.Abs(_rightMarginDeltaOfTopwindow))
      {
        x = form.Location.X + form.Width - _rightMarginDeltaOfTopwindow - _deltaWidthOfAttachedForm;
      }
      else
      {
        x = form.Location.X - _leftMarginDeltaOfTopwindow;
      }

      if (Math.Abs(_topMarginDeltaOfTopwindow) > Math.Abs(_bottomMarginDeltaOfTopwindow))
      {
        y = form.Location.Y + form.Height - _bottomMarginDeltaOfTopwindow - _deltaHeightOfAttachedForm;
      }
      else
      {
        y = form.Location.Y - _topMarginDeltaOfTopwindow;
      }

      Point point = AdjustLocation(form, new Point(x, y));

      // Setting Location re-enters OnLocationChanged, so a clamped position becomes the newly
      // recorded margin.
      Location = point;
    }

    /// <summary>
    /// True only for a borderless form that covers the whole rectangle.
    /// </summary>
    private bool IsFullInScreen(Form form, Rectangle rectangle)
    {
      if (form.FormBorderStyle == FormBorderStyle.None)
      {
        if (form.Width + form.Location.X >= rectangle.Width + rectangle.Location.X)
        {
          if (form.Height + form.Location.Y >= rectangle.Height + rectangle.Location.Y)
          {
            if (form.Location.X <= rectangle.Location.X)
            {
              if (form.Location.Y <= rectangle.Location.Y)
              {
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    private Point AdjustLocation(Form form, Point point)
    {
      Rectangle wa = System.Windows.Forms.Screen.FromControl(_attachedForm).WorkingArea;
      Rectangle r = System.Windows.Forms.Screen.FromControl(form).Bounds;
      // Clamping applies only when the following window is at least as large as the working area,
      // as when maximized. A borderless window covering its whole screen clamps to the screen
      // bounds instead of the working area.
      if (form.Height >= wa.Height && form.Width >= wa.Width)
      {
        if (IsFullInScreen(form, r))
        {
          wa = r;
        }
        point = AdjustLocation(wa, point);
      }
      return point;
    }

    private Point AdjustLocation(Rectangle r, Point point)
    {
      int x = point.X;
      int y = point.Y;

      // Left and top are clamped first, then right and bottom, so a window larger than r ends up
      // aligned to r's right or bottom edge.
      if (x < r.X)
      {
        x = r.X;
      }

      if (y < r.Y)
      {
        y = r.Y;
      }

      if (x + Width > r.X + r.Width)
      {
        x -= (x + Width) - (r.X + r.Width);
      }

      if (y + Height > r.Y + r.Height)
      {
        y -= (y + Height) - (r.Y + r.Height);
      }

      return new Point(x, y);
    }

    protected override void OnLocationChanged(EventArgs e)
    {
      base.OnLocationChanged(e);

      // Recording margins on every move and resize keeps any position the user drags this window
      // to.
      DetectWindowMargins(_followingWindow);
    }

    private void DetectWindowMargins(Form key)
    {
      // Skipped while either window is minimized, so minimized coordinates are never recorded as
      // margins.
      if (key != null && key.WindowState != FormWindowState.Minimized && WindowState != FormWindowState.Minimized)
      {
        _leftMarginDeltaOfTopwindow = key.Location.X - Location.X;
        _bottomMarginDeltaOfTopwindow = key.Location.Y + ((Control)key).Height - (Location.Y + Height);
        _topMarginDeltaOfTopwindow = key.Location.Y - Location.Y;
        _rightMarginDeltaOfTopwindow = key.Location.X + ((Control)key).Width - (Location.X + Width);
        _deltaWidthOfAttachedForm = Width;
        _deltaHeightOfAttachedForm = Height;
      }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      Invalidate();
      DetectWindowMargins(_followingWindow);
    }

    protected override void WndProc(ref Message m)
    {
      // Message 33 is answered with result 3 and never reaches the base handler.
      if (m.Msg == 33)
      {
        m.Result = new System.IntPtr(3);
        return;
      }
      base.WndProc(ref m);
    }
    private void AttachedForm_Deactivate(object sender, EventArgs e)
    {
      // Reached only for MDI children, the only case in which this handler is attached.
      Close();
    }
  }
}
