/*
 * Draws a line marker's crosshair over a chart from a borderless, see-through top-level form, and
 * moves the marker in response to the mouse. The overlay listens to the chart's mouse events as
 * well as its own and sends both into shared handlers. Those handlers convert chart coordinates to
 * overlay client coordinates, clamp them to the plot area, and then either move the marker (Move
 * mode) or drag a grabbed line (Drag mode). A second, semi-opaque owned form, ContentForm, shows
 * text formatted from a hit test at the marker's selected point and places itself beside the line
 * intersection. Each repaint of the overlay redraws the lines and then refreshes or hides that
 * content form.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Chart.Interaction
{
    internal class ChartOverlay : System.Windows.Forms.Form
    {
        #region ctor
        /// <summary>
        /// Starts fully transparent, so nothing shows until ShowContent raises Opacity to 1. The
        /// three chart mouse handlers added here are removed in ChartOverlay_Disposed, which also
        /// disposes _linesBrush. Salmon is both the back color and the TransparencyKey, so every
        /// unpainted pixel is see-through and only the filled line rectangles show. The two line
        /// rectangles set here are only starting values; every paint recomputes their position and
        /// size.
        /// </summary>
        public ChartOverlay(LineMarker marker)
        {
            Opacity = 0;
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;
            _lineMarker = marker;
            _lineMarker._parentChart.MouseMove += new MouseEventHandler(MouseMoveOverlay);
            _lineMarker._parentChart.MouseDown += new MouseEventHandler(MouseDownOverlay);
            _lineMarker._parentChart.MouseUp += new MouseEventHandler(MouseUpOverlay);
            _horizontalRect = new Rectangle(0, 0, Width, _lineMarker.LineWidth);
            _verticalRect = new Rectangle(0, 0, _lineMarker.LineWidth, Height);
            _linesBrush = new SolidBrush(_lineMarker.LineColor);
            this.BackColor = Color.Salmon;
            this.TransparencyKey = Color.Salmon;
            this.DoubleBuffered = true;
            this.Disposed += ChartOverlay_Disposed;
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = false;
            // Each overlay creates its own content box. In Move mode its mouse moves are
            // forwarded, so the marker keeps tracking while the cursor is over the text box.
            _contentForm = new ContentForm(marker);
            _contentForm.MouseMove += _contentForm_MouseMove;
        }
        #endregion ctor

        #region NonPublic Fields
        /// <summary>
        /// Opacity at which the content box is shown; ShowContent compares against it so the
        /// property is only written when it changes.
        /// </summary>
        private const double CONTENT_FORM_OPACITY = 0.7;
        /// <summary>
        /// Gap in pixels between the lines and the content box, also used as the text margin inside
        /// the box.
        /// </summary>
        private const int CONTENT_FORM_DISTANSE_TO_LINES = 10;
        private Rectangle _horizontalRect;
        private Rectangle _verticalRect;
        /// <summary>
        /// Record which line or lines a left press in Drag mode grabbed. MouseMoveOverlay moves the
        /// marker only along those, and mouse up or CancelDragging clears them.
        /// </summary>
        private bool _verticalClicked;
        private bool _horizontalClicked;
        private LineMarker _lineMarker;
        internal SolidBrush _linesBrush;
        internal ContentForm _contentForm;

        #endregion NonPublic Fields

        #region Public
        /// <summary>
        /// Setting the overlay font also sets the content box font and repaints the box, so its
        /// text is remeasured and the box resized.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                _contentForm.Font = value;
                _contentForm.Invalidate();
            }

        }

        /// <summary>
        /// Shows and hides the content box together with the overlay, and does nothing when the
        /// value is unchanged. Because this hides Form.Visible rather than overriding it, code that
        /// sets Visible through a Form reference leaves the content box alone.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (value != base.Visible)
                {
                    _contentForm.Visible = value;
                    base.Visible = value;
                }
            }
        }
        #endregion Public

        #region NonPublic Methods
        /// <summary>
        /// Borderless top-level window that shows the formatted value for the marker's selected
        /// point, sizes itself to that text and positions itself while painting. It never takes
        /// activation, and in Drag mode with DragContent set, dragging it moves the marker.
        /// </summary>
        internal class ContentForm : Form
        {
            #region ctor
            public ContentForm(LineMarker marker)
            {
                // Opacity starts at 0 and the window is parked far off-screen so it cannot appear
                // at a default position before the first paint sets its real location; the last
                // line of the constructor then applies the shown opacity.
                Opacity = 0;
                StartPosition = FormStartPosition.Manual;
                Location = new Point(-2000, -2000);
                Visible = false;
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                TopLevel = true;
                _lineMarker = marker;
                this.BackColor = Color.White;
                DoubleBuffered = true;
                Opacity = ChartOverlay.CONTENT_FORM_OPACITY;
            }
            #endregion ctor

            #region NonPublic Fields
            private LineMarker _lineMarker;
            /// <summary>
            /// True between a qualifying mouse down and the next mouse up on this box.
            /// ApplyAllignment also reads it to keep the box on the right and above where a side
            /// would otherwise be chosen, so it does not flip under the cursor while dragging.
            /// </summary>
            private bool _clicked;
            /// <summary>
            /// Press location in this form's client coordinates; later moves are measured relative
            /// to it.
            /// </summary>
            private Point _clickedPoint;

            #endregion NonPublic Fields

            #region NonPublic Methods

            /// <summary>
            /// Starts a content drag only when the marker allows dragging its content and is in
            /// Drag mode.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (_lineMarker.DragContent && _lineMarker.Interaction == LineMarkerInteraction.Drag)
                {
                    _clicked = true;
                    _clickedPoint = e.Location;
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (_clicked && _lineMarker.Interaction == LineMarkerInteraction.Drag && _lineMarker.DragContent)
                {
                    // The target is the marker's current position plus the cursor's offset from
                    // the press point. For example, marker at (200,150), press at (12,8) and
                    // cursor now at (20,5) give (208,147).
                    int toX = _lineMarker.X + e.X - _clickedPoint.X;
                    int toY = _lineMarker.Y + e.Y - _clickedPoint.Y;

                    // A move that would leave the plot rectangle is ignored, so the marker stays
                    // where it was rather than being clamped.
                    if (!_lineMarker._parentChart.PlotRect.Contains(toX, toY))
                    {
                        return;
                    }
                    else
                    {
                        // After the move, the data point is recomputed from the marker's new X and
                        // Y, the overlay is repainted so the lines and this box follow, and
                        // listeners get the new position.
                        _lineMarker.Move(new Point(toX, toY), false, false);
                        _lineMarker._chartPoint = _lineMarker.PointToData(_lineMarker.X, _lineMarker.Y);
                        _lineMarker._chartOverlay.Invalidate();
                        _lineMarker.OnPositionChanged(new PositionChangedEventArgs(_lineMarker.X, _lineMarker.Y));
                    }
                }
            }

            /// <summary>
            /// A release of any button ends a content drag.
            /// </summary>
            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                _clicked = false;
            }

            /// <summary>
            /// Any exception while hit-testing or formatting is caught and its message is painted
            /// in red in place of the value, so a bad Content format shows in the box instead of
            /// leaving the paint handler.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                try
                {
                    base.OnPaint(e);
                    DrawContent(e.Graphics);
                }
                catch (Exception exc)
                {
                    DrawContentForm(e.Graphics, exc.Message, Color.Red);
                }
            }

            /// <summary>
            /// Hit-tests the chart at the selected point along Y when the chart is rotated and
            /// along X otherwise. A null result draws no text and leaves the box at its previous
            /// size and location.
            /// </summary>
            private void DrawContent(Graphics graphics)
            {
                C1.Chart.HitTestInfo htInfo;
                if (((C1.Chart.IChart)_lineMarker._parentChart).IsRotated())
                    htInfo = _lineMarker._parentChart.HitTest(_lineMarker._selectedPoint, C1.Chart.MeasureOption.Y, -1);
                else
                    htInfo = _lineMarker._parentChart.HitTest(_lineMarker._selectedPoint, C1.Chart.MeasureOption.X, -1);

                if (htInfo == null)
                    return;
                string contentText = htInfo.Format(_lineMarker.Content);
                DrawContentForm(graphics, contentText, this.ForeColor);
                
            }

            /// <summary>
            /// Sizes the form to the measured text plus 20 pixels each way and draws the text at
            /// (10,10), giving a 10-pixel margin on every side; for example, text measuring 80x15
            /// gives a 100x35 box. ApplyAllignment then positions the rectangle in overlay client
            /// coordinates, and the result is converted to screen coordinates because this is a
            /// top-level window.
            /// </summary>
            private void DrawContentForm(Graphics graphics, string text, Color color)
            {
                Size szText = TextRenderer.MeasureText(graphics,
                text, this.Font);
                Rectangle contentRect = new Rectangle(0, 0, szText.Width + 20, szText.Height + 20);
                 
               Width = contentRect.Width;
               Height = contentRect.Height;

                ApplyAllignment(ref contentRect);


                Location = _lineMarker._chartOverlay.PointToScreen(contentRect.Location);

                TextRenderer.DrawText(graphics, text,
                this.Font, new Point(CONTENT_FORM_DISTANSE_TO_LINES, CONTENT_FORM_DISTANSE_TO_LINES), color);
               

                
            }

            /// <summary>
            /// Places contentRect relative to the selected point in overlay client coordinates,
            /// keeping a gap of half the line width plus 10 pixels from the lines. With LineWidth 2
            /// the gap is 11. In Auto mode with overlay width 500, point X 450 and box width 100,
            /// the 50 pixels of room on the right are not more than 111, so X becomes 450 - 100 -
            /// 11 = 339 and the box goes on the left.
            /// </summary>
            private void ApplyAllignment(ref Rectangle contentRect)
            {
                int lineSegmentSize = _lineMarker.LineWidth / 2;
             

                var pointAtScreen = _lineMarker._chartOverlay.ChartPointToClientPoint(_lineMarker._selectedPoint);


                switch (_lineMarker.Alignment)
                {
                    // Auto goes right when the box fits inside the overlay width and left
                    // otherwise, and goes above when there is room above the point and below
                    // otherwise; during a content drag it always goes right and above.
                    case LineMarkerAlignment.Auto:
                        if (_clicked || (_lineMarker._chartOverlay.Width - pointAtScreen.X) >
                            contentRect.Width + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES)
                        {
                            contentRect.X = pointAtScreen.X + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        else
                        {
                            contentRect.X = pointAtScreen.X - contentRect.Width - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        if (_clicked || (pointAtScreen.Y) > (contentRect.Height + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES))
                        {
                            contentRect.Y = pointAtScreen.Y - contentRect.Height - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        else
                        {
                            contentRect.Y = pointAtScreen.Y + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        break;
                    // Bottom and Top choose left or right the same way as Auto, but always use the
                    // one vertical side their name gives.
                    case LineMarkerAlignment.Bottom:
                        if (_clicked || (_lineMarker._chartOverlay.Width - pointAtScreen.X) >
                          contentRect.Width + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES)
                        {
                            contentRect.X = pointAtScreen.X + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        else
                        {
                            contentRect.X = pointAtScreen.X - contentRect.Width - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        contentRect.Y = pointAtScreen.Y + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                    case LineMarkerAlignment.Top:
                        if (_clicked || (_lineMarker._chartOverlay.Width - pointAtScreen.X) >
                       contentRect.Width + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES)
                        {
                            contentRect.X = pointAtScreen.X + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        else
                        {
                            contentRect.X = pointAtScreen.X - contentRect.Width - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        contentRect.Y = pointAtScreen.Y - contentRect.Height - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                    // Right always places the box to the right of the vertical line; its
                    // above-or-below test reads the marker's Y.
                    case LineMarkerAlignment.Right:
                        contentRect.X = pointAtScreen.X + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES;
                        if (_clicked || _lineMarker.Y > (contentRect.Height + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES))
                        {
                            contentRect.Y = pointAtScreen.Y - contentRect.Height - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        else
                        {
                            contentRect.Y = pointAtScreen.Y + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        break;
                    // Left always places the box to the left of the vertical line and puts it
                    // above when the point's Y exceeds the box height minus half the line width
                    // plus 10, otherwise below.
                    case LineMarkerAlignment.Left:
                        contentRect.X = pointAtScreen.X - contentRect.Width - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        if (_clicked || pointAtScreen.Y > (contentRect.Height - lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES))
                        {
                            contentRect.Y = pointAtScreen.Y - contentRect.Height - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        else
                        {
                            contentRect.Y = pointAtScreen.Y + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES;
                        }
                        break;
                    // The corner alignments fix both sides. Any alignment not handled in this
                    // switch leaves the box at the overlay's top-left corner, because contentRect
                    // starts at (0,0).
                    case LineMarkerAlignment.LeftTop:
                        contentRect.X = pointAtScreen.X - contentRect.Width - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        contentRect.Y = pointAtScreen.Y - contentRect.Height - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                    case LineMarkerAlignment.LeftBottom:
                        contentRect.X = pointAtScreen.X - contentRect.Width - lineSegmentSize - CONTENT_FORM_DISTANSE_TO_LINES;
                        contentRect.Y = pointAtScreen.Y + lineSegmentSize + CONTENT_FORM_DISTANSE_TO_LINES;
                        break;

                }


             }
            #endregion NonPublic Methods
            /// <summary>
            /// Answering WM_MOUSEACTIVATE with MA_NOACTIVATE lets the box take clicks for dragging
            /// without becoming active, and ShowWithoutActivation keeps Show from activating it, so
            /// focus stays with the window the user was using.
            /// </summary>
            const int WM_MOUSEACTIVATE = 0x0021, MA_NOACTIVATE = 0x0003;
            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_MOUSEACTIVATE)
                {
                    m.Result = (IntPtr)MA_NOACTIVATE;
                }
                else
                    base.WndProc(ref m);
            }
        }
        #endregion NonPublic Methods

        /// <summary>
        /// Answering hit tests with HTTRANSPARENT makes the overlay transparent to the mouse, so
        /// input goes to the window beneath. This is why the constructor subscribes to the chart's
        /// own mouse events and routes them to the same handlers.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x84:  // WM_NCHITTEST
                    m.Result = (IntPtr)(-1);  // HTTRANSPARENT
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        /// <summary>
        /// On first show, moves the marker to its actual position, nudging it one pixel inside the
        /// plot area when it lies left of or above the plot; positions right of or below the plot
        /// are passed through unchanged.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            var pointAtScreen = _lineMarker.GetActualPosition(new Point(_lineMarker.X, _lineMarker.Y));
            var plotRect = _lineMarker._parentChart.PlotRect;
            if (pointAtScreen.X < plotRect.Left)
            { 
                pointAtScreen.X = (int)plotRect.X + 1;
            }
            if (pointAtScreen.Y < plotRect.Y)
            {
                pointAtScreen.Y = (int)plotRect.Y + 1;
            }
            _lineMarker.Move(pointAtScreen);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawControl(e);
        }

        /// <summary>
        /// Draws the lines first. If the marker has a paint handler, the content box is hidden and
        /// the handler draws on this overlay's graphics. Otherwise the box is repainted and shown
        /// owned by this overlay, which keeps it in front of the overlay.
        /// </summary>
        private void DrawControl(PaintEventArgs e)
        {
            DrawHorizontalRect(e.Graphics);
            DrawVerticalRect(e.Graphics);
            if (_lineMarker.PaintHandlerExists)
            {
                if (_contentForm.Visible)
                    _contentForm.Hide();
            
                _lineMarker.OnPaint(e);
            }
            else
            {
                _contentForm.Invalidate();
                if (!_contentForm.Visible)
                    _contentForm.Show(this);
            }
        }

        /// <summary>
        /// Spans the plot width from the plot's left edge, converted to overlay coordinates, and is
        /// centered on the selected point's Y. With LineWidth 3 the offset is 3/2 = 1, so the line
        /// covers Y-1 to Y+1. The result is kept in the field because MouseMoveOverlay uses it for
        /// the hover test.
        /// </summary>
        private void DrawHorizontalRect(Graphics graphics)
        {
            if (_lineMarker.Lines == LineMarkerLines.Horizontal || _lineMarker.Lines == LineMarkerLines.Both)
            {

                _horizontalRect.X = ChartPointToClientPoint(new Point((int)_lineMarker._parentChart.PlotRect.Left,
                 (int)_lineMarker._parentChart.PlotRect.Top)).X;
                _horizontalRect.Width = (int)_lineMarker._parentChart.PlotRect.Width;
                _horizontalRect.Height = _lineMarker.LineWidth;
                _horizontalRect.Y = ChartPointToClientPoint(_lineMarker._selectedPoint).Y - _lineMarker.LineWidth / 2;

                graphics.FillRectangle(_linesBrush, _horizontalRect);
            }
        }

        /// <summary>
        /// Same as the horizontal line with the axes swapped: spans the plot height from the plot's
        /// top and is centered on the selected point's X.
        /// </summary>
        private void DrawVerticalRect(Graphics graphics)
        {
            if (_lineMarker.Lines == LineMarkerLines.Vertical || _lineMarker.Lines == LineMarkerLines.Both)
            {
                _verticalRect.Y = ChartPointToClientPoint(new Point((int)_lineMarker._parentChart.PlotRect.Left,
                 (int)_lineMarker._parentChart.PlotRect.Top)).Y;
                _verticalRect.Height = (int)_lineMarker._parentChart.PlotRect.Height;
                _verticalRect.Width = _lineMarker.LineWidth;
                _verticalRect.X = ChartPointToClientPoint(_lineMarker._selectedPoint).X - _lineMarker.LineWidth / 2;
                graphics.FillRectangle(_linesBrush, _verticalRect);
            }
        }
        /// <summary>
        /// Mouse input on the overlay itself is already in overlay client coordinates, so it is
        /// forwarded with this as the sender and is not converted; when the overlay is disabled,
        /// even the base handler is skipped.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled)
            {
                base.OnMouseDown(e);
                MouseDownOverlay(this, e);
            }


        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Enabled)
            {
                base.OnMouseMove(e);
                MouseMoveOverlay(this, e);
            }
        }
        /// <summary>
        /// Handles mouse moves from both the chart and the overlay; the sender decides whether the
        /// location must first be converted from chart to overlay coordinates. Nothing happens when
        /// the plot rectangle is empty.
        /// </summary>
        private void MouseMoveOverlay(object sender, MouseEventArgs e)
        {
            if (Enabled)
            {
                var plotRect = _lineMarker._parentChart.PlotRect;
                if (plotRect.IsEmpty) return;
                Point location = e.Location;
                var chartRect = _lineMarker._parentChart.GetChartRect();
                if (sender == _lineMarker._parentChart)
                {
                    location = ChartPointToClientPoint(new Point(e.Location.X, e.Location.Y));
                }
                // Clamps X to the plot's left and right edges, rounding inward; the Y limits are
                // the plot's top and bottom, each shifted up by the chart rectangle's top.
                if (location.X < plotRect.Left)
                {
                    location.X = (int)Math.Ceiling(plotRect.Left);
                }
                if (location.X > plotRect.Right)
                {
                    location.X = (int)Math.Floor(plotRect.Right);
                }
                if (location.Y < plotRect.Top-chartRect.Top)
                {
                    location.Y = (int)Math.Ceiling(plotRect.Top-chartRect.Top);
                }
                if (location.Y > plotRect.Bottom- chartRect.Top)
                {
                    location.Y = (int)Math.Floor(plotRect.Bottom- chartRect.Top);
                }
                // Move mode: the marker follows the clamped cursor, and the event reports overlay
                // client coordinates, not chart coordinates.
                if (_lineMarker.Interaction == LineMarkerInteraction.Move)
                { 
                    var rect = _lineMarker._parentChart.RectangleToScreen(_lineMarker._parentChart.ClientRectangle);
                    var pt = ClientPointToChartPoint(location);
                    _lineMarker.Move(pt);
                    _lineMarker._chartPoint = _lineMarker.PointToData(_lineMarker.X, _lineMarker.Y);
                    _lineMarker.OnPositionChanged(new PositionChangedEventArgs(location.X, location.Y));
                }
                else if (_lineMarker.Interaction == LineMarkerInteraction.Drag)
                {
                    // Hover test: copies of the last painted line rectangles are widened by
                    // DragThreshold on each side of their thickness, so a 3-pixel line with
                    // threshold 5 becomes a 13-pixel band. The cursor becomes a cross inside the
                    // band of a visible line.
                    Rectangle horizontalCln = _horizontalRect;
                    horizontalCln.Y -= _lineMarker.DragThreshold;
                    horizontalCln.Height += _lineMarker.DragThreshold * 2;
                    Rectangle verticalCln = _verticalRect;
                    verticalCln.X -= _lineMarker.DragThreshold;
                    verticalCln.Width += _lineMarker.DragThreshold * 2;

                    if ((horizontalCln.Contains(location) && (_lineMarker.Lines == LineMarkerLines.Both
                   || _lineMarker.Lines == LineMarkerLines.Horizontal)) ||
                   (verticalCln.Contains(location) && (_lineMarker.Lines == LineMarkerLines.Both
                   || _lineMarker.Lines == LineMarkerLines.Vertical)))
                    {
                        Cursor.Current = Cursors.Cross;
                    }

                    // Positions outside the overlay are dropped. Otherwise the marker moves only
                    // along the grabbed lines: a grabbed horizontal line passes (true, false) to
                    // Move, a grabbed vertical line passes (false, true), and both calls run when
                    // both lines are grabbed.
                    if (!ClientRectangle.Contains(location))
                    {
                        return;
                    }
                    else
                    {
                        Point chartPoint = ClientPointToChartPoint(location);
                        if (_horizontalClicked)
                        {
                            _lineMarker.Move(chartPoint, true, false);
                        }
                        if (_verticalClicked)
                        {
                            _lineMarker.Move(chartPoint, false, true);
                        }

                        if (_horizontalClicked || _verticalClicked)
                        {
                            _lineMarker._chartPoint = _lineMarker.PointToData(_lineMarker.X, _lineMarker.Y);
                            _lineMarker.OnPositionChanged(new PositionChangedEventArgs(location.X, location.Y));
                            Invalidate();
                        }
                    }
                }
            }

        }

       /// <summary>
       /// Converts a chart client point to overlay client coordinates through screen space; Left
       /// and Top of this top-level form are its screen position. For example, with the chart
       /// origin at screen (100,200) and the overlay at (100,230), chart point (50,60) maps to
       /// (50,30).
       /// </summary>
       internal Point ChartPointToClientPoint(Point pt)
        {
            return new Point(_lineMarker._parentChart.PointToScreen(pt).X - Left,
                _lineMarker._parentChart.PointToScreen(pt).Y - Top);
        }
        /// <summary>
        /// Inverse of ChartPointToClientPoint: in the same setup, overlay point (50,30) gives 100 -
        /// 100 + 50 = 50 and 230 - 200 + 30 = 60.
        /// </summary>
        internal Point ClientPointToChartPoint(Point pt)
        {
            return new Point(Left - _lineMarker._parentChart.PointToScreen(new Point(0, 0)).X + pt.X,
                Top - _lineMarker._parentChart.PointToScreen(new Point(0, 0)).Y + pt.Y);
        }

        /// <summary>
        /// Only a left press in Drag mode can grab a line. Each hit band runs the full overlay
        /// length along its line and is LineWidth plus twice DragThreshold thick, centered on the
        /// selected point; for example, Y 100, LineWidth 3 and threshold 5 give a band starting at
        /// 94 with height 13. A flag is recomputed only for a line that is shown, and with
        /// DragLines, grabbing either line grabs both.
        /// </summary>
        private void MouseDownOverlay(object sender, MouseEventArgs e)
        {
            if (Enabled)
            {
                var location = e.Location;
                if (sender == _lineMarker._parentChart)
                {
                    location = ChartPointToClientPoint(new Point(e.Location.X, e.Location.Y));
                }
                if (e.Button == MouseButtons.Left && _lineMarker.Interaction == LineMarkerInteraction.Drag)
                {
                    Rectangle horizontalRect = new Rectangle(0, ChartPointToClientPoint(_lineMarker._selectedPoint).Y - _lineMarker.LineWidth / 2
                        - _lineMarker.DragThreshold, Width, _lineMarker.LineWidth + _lineMarker.DragThreshold * 2);
                    Rectangle verticalRect = new Rectangle(ChartPointToClientPoint(_lineMarker._selectedPoint).X - _lineMarker.LineWidth / 2
                        - _lineMarker.DragThreshold, 0, _lineMarker.LineWidth + _lineMarker.DragThreshold * 2, Height);

                    if (_lineMarker.Lines == LineMarkerLines.Horizontal || _lineMarker.Lines == LineMarkerLines.Both)
                    {
                        _horizontalClicked = horizontalRect.Contains(location);
                    }
                    if (_lineMarker.Lines == LineMarkerLines.Vertical || _lineMarker.Lines == LineMarkerLines.Both)
                    {
                        _verticalClicked = verticalRect.Contains(location);
                    }
                    if (_lineMarker.DragLines)
                    {
                        if (_horizontalClicked || _verticalClicked)
                        {
                            _horizontalClicked = _verticalClicked = true;
                        }
                    }
                }



            }

        }
        /// <summary>
        /// A release on the chart or the overlay ends any line drag.
        /// </summary>
        private void MouseUpOverlay(object sender, MouseEventArgs e)
        {
            CancelDragging();
        }
        /// <summary>
        /// Clears both grab flags; when the overlay is disabled the flags are left unchanged.
        /// </summary>
        public void CancelDragging()
        {
            if (Enabled)
            {
                _horizontalClicked = _verticalClicked = false;
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled)
            {
                base.OnMouseUp(e);
                MouseUpOverlay(this, e);
            }


        }
        /// <summary>
        /// Disposes the brush and detaches every handler the constructor attached, so the chart and
        /// the content box stop calling into this disposed form. Removing a newly created delegate
        /// works because delegates are equal when their target and method match.
        /// </summary>
        void ChartOverlay_Disposed(object sender, EventArgs e)
        {
            _linesBrush.Dispose();
            _lineMarker._parentChart.MouseMove -= new MouseEventHandler(MouseMoveOverlay);
            _lineMarker._parentChart.MouseDown -= new MouseEventHandler(MouseDownOverlay);
            _lineMarker._parentChart.MouseUp -= new MouseEventHandler(MouseUpOverlay);
            _contentForm.MouseMove -= _contentForm_MouseMove;
        }
        /// <summary>
        /// In Move mode, a move over the content box is converted from the box's client coordinates
        /// through screen space to chart client coordinates and replayed as a chart move, so the
        /// marker keeps tracking under the box.
        /// </summary>
        void _contentForm_MouseMove(object sender, MouseEventArgs e)
        {
            if(Enabled)
            {
                if(_lineMarker.Interaction == LineMarkerInteraction.Move)
                {
                    var pt = _lineMarker._parentChart.PointToClient(_contentForm.PointToScreen(e.Location));
                    MouseEventArgs newArgs = new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
                    MouseMoveOverlay(_lineMarker._parentChart, newArgs);


                }
            }
        }

        /// <summary>
        /// Hides the box by setting its opacity to zero rather than changing its visibility; the
        /// check avoids writing an unchanged value.
        /// </summary>
        internal void HideContent()
        {
            if (_contentForm.Opacity != 0)
            { 
                _contentForm.Opacity = 0;
            }
        }

        /// <summary>
        /// Makes the overlay fully opaque, while its Salmon background stays keyed out, and
        /// restores the box to its shown opacity.
        /// </summary>
        internal void ShowContent()
        {
            Opacity = 1;
            if (_contentForm.Opacity != CONTENT_FORM_OPACITY)
            {
                _contentForm.Opacity = CONTENT_FORM_OPACITY;
            }
        }
    }
}
