using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Win;

namespace C1.Win.FenleVel
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThumbnailNavigator
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ThumbnailNavigator(Control host)
        {
            _host = host;
        }

        #region object model

        private Control _host;

        /// <summary>
        /// Invoked when need to refresh current visible area. Must not rely on mouse position.
        /// Visible area must be in client coordinates.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UpdateVisibleAreaEventHandler UpdateVisibleArea;
        /// <summary>
        /// Invoked when sizing operation has finished, new value of ZoomQ is passed in e. The zooming
        /// code should call Refresh after it has updated
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ZoomEventHandler Zoom;
        /// <summary>
        /// Invoked when pan operation is done, new values of OffsetX and OffsetY are passed
        /// in e. The panning code should call Refresh after it has updated. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PanEventHandler Pan;

        /// <summary>
        /// When true, the zoom change is notified immediately rather than when the Op
        /// is completed, as in the default behavior. Use this when you need live updates
        /// while sizing the viewbox.
        /// </summary>
        private bool _immediateZoom = false;

        /// <summary>
        /// The current operation in progress.
        /// Read-only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Op OpInProgress { get { return _op; } }

        /// <summary>
        /// The color for the viewbox frame ie the box that shows the visible region.
        /// Read-write.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color BoxColor { get { return _boxColor; } set { _boxColor = value; } }

        /// <summary>
        /// When true, the ZoomChanged is invoked while the user is resizing. When false,
        /// it is only invoked once the user is done.
        /// Read-write.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ImmediateZoom { get { return _immediateZoom; } set { _immediateZoom = value; } }

        /// <summary>
        /// The operations that can be performed with the mouse on the viewbox.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enum Op
        {
            None,
            Zoom,
            Pan
        }

        #endregion
        #region implementation

        private Rectangle _viewbox = Rectangle.Empty;
        private Region _region = new Region(Rectangle.Empty);
        /// <summary>
        /// The grip is a 6x6 square at the bottom-right corner of the frame.
        /// </summary>
        private const int c_resizerSide = 6; //i.e. c_resizerSide * c_resizerSide resizer box
        private Point _clientLocation = Point.Empty;
        private Point _panOrigin = Point.Empty;
        private Color _boxColor = Color.SpringGreen;
        //pan limits to be used while panning.
        private int _panMinX = int.MinValue, _panMinY = int.MinValue;
        private int _panMaxX = int.MaxValue, _panMaxY = int.MaxValue;
        //current operation
        private Op _op;


        /// <summary>
        /// Erases the currently drawn viewbox frame.
        /// </summary>
        /// <param name="g"></param>
        private void _erase(Graphics g)
        {
            if (_region.IsEmpty(g) == false)
            {
                s_drawReversibleRgn(g, _region, _boxColor);
                _region.MakeEmpty();
            }
        }

        private void _redraw(Graphics g, Rectangle newViewBox, Point location)
        {
            _erase(g);
            _update(newViewBox, location);
            _draw(g);
        }

        /// <summary>
        /// Updates _viewbox and _clientLocation
        /// </summary>
        private void _update(Rectangle newViewBox, Point location)
        {
            _viewbox = newViewBox; 
            _clientLocation = location;
        }

        /// <summary>
        /// Region is a 1-pixel-wide band on each side of the viewbox (3 pixels thick in all) plus
        /// the resizer grip. The grip overlaps the band, so the union is drawn once and the overlap
        /// is not XORed twice.
        /// </summary>
        private void _draw(Graphics g)
        {
            Rectangle rcOuter = _viewbox;
            rcOuter.Inflate(1, 1);
            Rectangle rcInner = _viewbox;
            rcInner.Inflate(-1, -1);

            _region.MakeEmpty();
            _region.Union(rcOuter);
            _region.Exclude(rcInner);
            _region.Union(_calcResizerRect(rcOuter));

            if (!_region.IsEmpty(g))
                s_drawReversibleRgn(g, _region, _boxColor);
        }

		/// <summary>
		/// Calculates new viewBox by calling 'UpdateVisibleArea'
		/// event.
		/// </summary>
		/// <returns>The new viewbox, in client coordinates.</returns>
		private Rectangle _recalcViewbox()
		{
			// Without a handler the viewbox becomes empty and no frame is drawn.
			if (UpdateVisibleArea != null)
			{
				UpdateVisibleAreaEventArgs e = new UpdateVisibleAreaEventArgs();
				UpdateVisibleArea(this, e);
				return e.VisibleArea;
			}
			return Rectangle.Empty;
		}

        private Rectangle _calcResizerRect(Rectangle viewBox)
        {
            return new Rectangle(
                viewBox.Right - c_resizerSide,
                viewBox.Bottom - c_resizerSide,
                c_resizerSide,
                c_resizerSide);
        }

        /// <summary>
        /// The hit area is 2 pixels larger than the drawn grip on each side (10x10) so it is easier
        /// to grab.
        /// </summary>
        private bool _isPointOverResizer(Point pt)
        {
            Rectangle r = _calcResizerRect(_viewbox);
            r.Inflate(2, 2);
            return r.Contains(pt);
        }

        private bool _isPointOverViewBox(Point pt)
        {
            return _viewbox.Contains(pt);
        }

        /// <summary>
        /// This function assumes rgn is in device coordinates
        /// and will not apply any transformation
        /// </summary>
        private static void s_drawReversibleRgn(Graphics g, Region rgn, Color c)
        {
            IntPtr hrgn = rgn.GetHrgn(g);

            IntPtr hdc = g.GetHdc();
            // 7 is R2_XORPEN, which makes drawing reversible: XORing the same region twice
            // restores the pixels.
            int rop2Old = Win32.SetROP2(hdc, 7 /*XOR*/);
            IntPtr hbrush = Win32.CreateSolidBrush(Win32.ColorToWin32(c));
            Win32.FillRgn(hdc, hrgn, hbrush);
			// Order matters: the brush is freed, the old mix mode restored, and the HDC released
			// before the Graphics object is used again.
			Win32.DeleteObject(hbrush);
            Win32.SetROP2(hdc, rop2Old);
            g.ReleaseHdc(hdc);
            rgn.ReleaseHrgn(hrgn);
        }

        #region additional methods

        /// <summary>
        /// Clears the viewbox and all associated data. Note: the viewbox is visual object
        /// that is rendered on last painted host control. Calling this method does not
        /// erase any visuals. Refresh immediately after calling this method to erase the viewbox.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear()
        {
            _viewbox = Rectangle.Empty;
            _region.MakeEmpty();
            _clientLocation = Point.Empty;
			_op = Op.None;
        }
        /// <summary>
        /// Refreshes the viewbox and makes it consistent with underlying host
        /// </summary>
        /// <param name="location">New location of the client.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Refresh(Point location)
        {
            using (Graphics g = _host.CreateGraphics())
            {
                _erase(g);
                _update(_recalcViewbox(), location);
                _draw(g);
            }
        }
        /// <summary>
        /// Updates relative location of the client (scroll position for instance), must be
        /// called prior to any paint and hittest operation. Will not repaint anything - do not
        /// assume that viewbox around thumbnail is updated immediately - call Refresh to force
        /// it to repaint itself
        /// </summary>
        /// <param name="newLocation">New location of the client.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateClientLocation(Point newLocation)
        {
            int dx = newLocation.X - _clientLocation.X;
            int dy = newLocation.Y - _clientLocation.Y;
            if (dx != 0 || dy != 0)
            {
                //translate current objects to follow location
                _viewbox.Offset(dx, dy);
                // The region moves with the viewbox so a later erase XORs the same pixels that
                // were drawn.
                _region.Translate(dx, dy);
                _clientLocation.Offset(dx, dy);
            }
        }

        /// <summary>
        /// Call this method in OnPaint event handler of client control to
        /// facilitate visual updates
        /// </summary>
        /// <param name="g">Graphics object used to render the viewbox</param>
        /// <param name="location">Current location of client.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClientPaint(Graphics g, Point location)
        {
            // During a drag the viewbox follows the mouse rather than the host, so it is not
            // replaced by the host's visible area until the drag ends.
            if (_op == Op.None)
                _update(_recalcViewbox(), location);
            _draw(g);
        }

        /// <summary>
        /// Call this method in OnInvalidated event handler of client control to
        /// facilitate visual updates
        /// </summary>
        /// <param name="e">The invalidation arguments; the invalidated area is excluded from the viewbox region.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClientInvalidated(InvalidateEventArgs e)
        {
            // Invalidated pixels are repainted without the frame, so they are removed from the
            // region; otherwise the next erase would XOR them back in.
            _region.Exclude(e.InvalidRect);
        }


        /// <summary>
        /// Determines which operation should begin if user would click the mouse
        /// and the point would be clientPt.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Op HitTest(Point clientPt)
        {
            // The grip is tested first because it lies inside the viewbox; otherwise a grip click
            // would start a pan.
            if (_isPointOverResizer(clientPt))
                return Op.Zoom;
            if (_isPointOverViewBox(clientPt))
                return Op.Pan;
            return Op.None;
        }

        /// <summary>
        /// Call this event in when mouse gets down inside client boundaries
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginMouseOp(int x, int y)
        {
            Point clientPt = new Point(x, y);
            _op = HitTest(clientPt);

            if (_op == Op.Pan)
                _panOrigin = clientPt;

            // Each drag starts with no pan limits.
            _resetPanLimits();
        }

        /// <summary>
        /// Call this event in when mouse moves inside client boundaries
        /// </summary>
        /// <param name="thumbnail">current boundaries of the thumbnail</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateMouseOp(
            int x,
            int y,
            Rectangle thumbnail,
            Control host)
        {
            if (_op == Op.None)
                return;

            Rectangle newViewBox = Rectangle.Empty;

            if (_op == Op.Zoom)
            {
                //limit sizing to thumbnail area; thumbnail is the limit
                //artificial limit of 12 pix because it's confusing when viewbox
                //approaches only the resizer-grip part
                x = Math.Max(x, thumbnail.Left + 12);
                x = Math.Min(x, thumbnail.Right);
                y = Math.Max(y, thumbnail.Top + 12);
                y = Math.Min(y, thumbnail.Bottom);
                
                // The top-left corner is fixed; only the size follows the mouse.
                Size newSize = new Size(x - _viewbox.X, y - _viewbox.Y);
                if (ImmediateZoom)
                {
                    if (Zoom != null)
                        Zoom(this, new ZoomEventArgs(s_calcZoom(_recalcViewbox().Size, newSize)));
                    newViewBox = _recalcViewbox();
                }
                else
                    newViewBox = new Rectangle(_viewbox.Location, newSize);
            }
            else if (_op == Op.Pan)
            {
                // Clamps the mouse to the limits found earlier in this drag, so once the view
                // reaches an edge further motion that way is ignored.
                x = Math.Max(Math.Min(x, _panMaxX), _panMinX);
                y = Math.Max(Math.Min(y, _panMaxY), _panMinY);

                int dx = x - _panOrigin.X;
                int dy = y - _panOrigin.Y;
                // The origin advances by the same delta, so each Pan event carries only the step
                // since the previous move.
                _panOrigin.Offset(dx, dy);
                if (this.Pan != null)
                    this.Pan(this, new PanEventArgs(new Point(dx, dy)));
                newViewBox = _recalcViewbox();

                //exclude direction for further panning. used to lock only one axis
                if (newViewBox.Width < _viewbox.Width)
                {
                    //we have shrunk the width past the limit; set left or right boundary
                    if (dx < 0)
                        _panMinX = x;
                    else
                        _panMaxX = x;
                }

                if (newViewBox.Height < _viewbox.Height)
                {
                    //set top or bottom boundary
                    if (dy < 0)
                        _panMinY = y;
                    else
                        _panMaxY = y;
                }
            }
            using (Graphics g = host.CreateGraphics())
                _redraw(g, newViewBox, _clientLocation);
        }

        /// <summary>
        /// Call this event in when mouse gets up or cancelled inside client boundaries
        /// </summary>
        /// <param name="cancel">If set to true, no event will be invoked.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndMouseOp(int x, int y, bool cancel, Control host)
        {
            // A cancelled drag raises no Zoom. The frame still snaps back to the host's actual
            // visible area.
            if (cancel == false)
            {
                switch (_op)
                {
                    case Op.Zoom:
                        // With ImmediateZoom, Zoom was already raised during the drag, so it is
                        // not raised again here.
                        if (Zoom != null && !ImmediateZoom)
                        {
                            Zoom(this, 
                                new ZoomEventArgs(s_calcZoom(
											_recalcViewbox().Size, _viewbox.Size)));
                        }
                        break;
                    case Op.Pan:
                        break;
                }
            }
            _resetPanLimits();
            _op = Op.None;
            //force visuals to refresh
            using (Graphics g = host.CreateGraphics())
                _redraw(g, _recalcViewbox(), _clientLocation);
        }

        private void _resetPanLimits()
        {
            _panMinX = int.MinValue;
            _panMinY = int.MinValue;
            _panMaxX = int.MaxValue;
            _panMaxY = int.MaxValue;
        }

        /// <summary>
        /// Calculates new zoom q value from original and new client sizes
        /// </summary>
        /// <param name="orig"></param>
        /// <param name="current"></param>
        /// <returns></returns>
        private static double s_calcZoom(Size orig, Size current)
        {
            double xFactor = Math.Abs((double)orig.Width / (double)current.Width);
            double yFactor = Math.Abs((double)orig.Height / (double)current.Height);
            return Math.Min(xFactor, yFactor);
        }
        #endregion
        #endregion
        #region Delegates

        [EditorBrowsable(EditorBrowsableState.Never)]
        public delegate void UpdateVisibleAreaEventHandler(object sender,
            UpdateVisibleAreaEventArgs e);
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class UpdateVisibleAreaEventArgs : EventArgs
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Rectangle VisibleArea = Rectangle.Empty;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public delegate void ZoomEventHandler(object sender,
			ZoomEventArgs e);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class ZoomEventArgs : EventArgs
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public double ZoomQ = 1.0;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ZoomEventArgs(double zoomQ)
			{
				ZoomQ = zoomQ;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public delegate void PanEventHandler(object sender,
			PanEventArgs e);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class PanEventArgs : EventArgs
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public Point Offset = Point.Empty;

			[EditorBrowsable(EditorBrowsableState.Never)]
			public PanEventArgs(Point offset)
			{
				Offset = offset;
			}
		}

        #endregion
    }
}
