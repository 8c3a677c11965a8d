using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using C1.Chart;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// Represents a tool that displays a floating text field with related data when a user hovers the mouse over a point on the chart.
    /// </summary>
    [ToolboxItem(false)]
    public class LineMarker : Component
    {
        internal FlexChart _parentChart;
        internal ChartOverlay _chartOverlay;
        private LineMarkerAlignment _alignment = LineMarkerAlignment.Auto;
        private LineMarkerLines _lines = LineMarkerLines.Both;
        private LineMarkerInteraction _interaction = LineMarkerInteraction.Move;
        private Color _lineColor;
        private Form _topForm;
        private string _content = "{seriesName}\n{value}";
        private Font _font;
        private bool _dragContent = true;
        private bool _visible = true;
        private bool _dragLines = false;
        internal Point _selectedPoint = new Point(1, 1);
        internal _Point _chartPoint = new _Point(double.NaN, double.NaN);

        /// <summary>
        /// Gets or sets the interaction mode of the LineMarker.
        /// </summary>
        [DefaultValue(LineMarkerInteraction.Move), C1Description("Interaction.LineMarker.Interaction", "Gets or sets the interaction mode of the LineMarker.")]
        public LineMarkerInteraction Interaction
        {
            get
            {
                return _interaction;
            }
            set
            {
                if (_interaction != value)
                {
                    _interaction = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the LineMarker lines.
        /// </summary>
        [DefaultValue(LineMarkerLines.Both), C1Description("Interaction.LineMarker.Lines", "Gets or sets the visibility of the LineMarker lines.")]
        public LineMarkerLines Lines
        {
            get
            {
                return _lines;
            }
            set
            {
                if (_lines != value)
                {
                    _lines = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the LineMarker content.
        /// </summary>
        [DefaultValue(LineMarkerAlignment.Auto), C1Description("Interaction.LineMarker.Alignment", "Gets or sets the alignment of the LineMarker content.")]
        public LineMarkerAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the content function that allows you to customize the text content of the LineMarker.
        /// </summary>
        [C1Description("Interaction.LineMarker.Content", "Gets or sets the content function that allows you to customize the text content of the LineMarker.")]
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                if (_content != value)
                {
                    _content = value;
                    _chartOverlay.Invalidate();
                }
            }

        }

        /// <summary>
        /// Gets or sets color of lines.
        /// </summary>
        [C1Description("Interaction.LineMarker.LineColor", "Gets or sets color of lines.")]
        public Color LineColor
        {
            get
            {
                return _lineColor;
            }
            set
            {
                if (_lineColor != value)
                {
                    _lineColor = value;
                    // The overlay brush is updated directly because lines are painted with it, not
                    // with this field.
                    _chartOverlay._linesBrush.Color = value;
                    _chartOverlay.Invalidate();
                }
            }

        }


        /// <summary>
        /// Gets the current x-value as chart data coordinates.
        /// </summary>
        [C1Description("Interaction.LineMarker.X", "Gets the current x-value as chart data coordinates.")]
        public int X
        {
            get
            {
                return _selectedPoint.X;
            }
        }

        /// <summary>
        /// Gets the current y-value as chart data coordinates.
        /// </summary>
        [C1Description("Interaction.LineMarker.Y", "Gets the current y-value as chart data coordinates.")]
        public int Y
        {
            get
            {
                return _selectedPoint.Y;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content of the marker is draggable when the interaction mode is "Drag."
        /// </summary>
        [C1Description("Interaction.LineMarker.DragContent", "Gets or sets a value indicating whether the content of the marker is draggable when the interaction mode is \"Drag.\"")]
        public bool DragContent
        {
            get
            {
                return _dragContent;
            }
            set
            {
                if (value != _dragContent)
                {
                    _dragContent = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the lines are linked when the horizontal or vertical line is dragged when the interaction mode is "Drag."
        /// </summary>
        [C1Description("Interaction.LineMarker.DragLines", "Gets or sets a value indicating whether the lines are linked when the horizontal or vertical line is dragged when the interaction mode is \"Drag.\"")]
        public bool DragLines
        {
            get
            {
                return _dragLines;
            }
            set
            {
                if (value != _dragLines)
                {
                    _dragLines = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum distance from the horizontal or vertical line that the marker can be dragged.
        /// </summary>
        [C1Description("Interaction.LineMarker.DragThreshold", "Gets or sets the maximum distance from the horizontal or vertical line that the marker can be dragged.")]
        [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public int DragThreshold { get; set; }

        /// <summary>
        /// Gets or sets the visibility of the LineMarker.
        /// </summary>
        [C1Description("Interaction.LineMarker.Visible", "Gets or sets the visibility of the LineMarker.")]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (value != _visible)
                {
                    // When hiding, the top form is brought to the front so that it regains the
                    // foreground over the owned overlay window.
                    if (value == false)
                        if (_topForm != null) _topForm.BringToFront();

                    _visible = value;

                    _chartOverlay.Visible = value;

                    if (value == true)
                    {
                        _chartOverlay.ShowContent();
                    }
                    else
                    {
                        _chartOverlay.HideContent();
                    }
                }
            }
        }

        internal int FixedVerticalPosition
        {
            get
            {
                // Example: with PlotRect.Y = 20, Height = 200 and VerticalPosition = 0.25 this
                // gives 20 + 50 = 70 pixels. Values outside 0 to 1 place the line outside the plot
                // area.
                return Convert.ToInt32(_parentChart.PlotRect.Y + _parentChart.PlotRect.Height * VerticalPosition);
            }
        }

        internal int FixedHorizontalPosition
        {
            get
            {
                return Convert.ToInt32(_parentChart.PlotRect.X + _parentChart.PlotRect.Width * HorizontalPosition);
            }
        }

        /// <summary>
        /// Gets or sets font of content.
        /// </summary>
        [C1Description("Interaction.LineMarker.Font", "Gets or sets font of content.")]
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                if (_font != value)
                {
                    _font = value;
                    _chartOverlay.Font = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets background color of content.
        /// </summary>
        [C1Description("Interaction.LineMarker.BackColor", "Gets or sets background color of content.")]
        public Color BackColor
        {
            get
            {
                return _chartOverlay._contentForm.BackColor;
            }
            set
            {
                // Content colours live on the content form, so this property has no field of its
                // own.
                if (_chartOverlay._contentForm.BackColor != value)
                {
                    _chartOverlay._contentForm.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets font color of content.
        /// </summary>
        [C1Description("Interaction.LineMarker.ForeColor", "Gets or sets font color of content.")]
        public Color ForeColor
        {
            get
            {
                return _chartOverlay._contentForm.ForeColor;
            }
            set
            {
                if (_chartOverlay._contentForm.ForeColor != value)
                {
                    _chartOverlay._contentForm.ForeColor = value;
                }
            }
        }

        #region interaction

        private int _lineWidth = 3;

        /// <summary>
        /// Gets or sets width of lines
        /// </summary>
        [C1Description("Interaction.LineMarker.LineWidth", "Gets or sets width of lines")]
        public int LineWidth
        {
            get
            {
                return _lineWidth;
            }
            set
            {
                if (_lineWidth != value)
                {
                    _lineWidth = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        private double _verticalPosition = double.NaN;

        /// <summary>
        /// Gets or sets distance from bottom in range (0-1).
        /// </summary>
        public double VerticalPosition
        {
            get
            {
                return _verticalPosition;
            }
            // Setting a fixed position immediately moves the marker there; NaN releases the fixed
            // position and leaves the current point unchanged.
            set
            {
                _verticalPosition = value;
                var pt = GetActualPosition(new Point(X, Y));
                Move(pt, false, false);
            }
        }

        private double _horizontalPosition = double.NaN;

        /// <summary>
        /// Gets or sets distance from left in range (0-1).
        /// </summary>
        public double HorizontalPosition
        {
            get
            {
                return _horizontalPosition;
            }
            set
            {
                _horizontalPosition = value;
                var pt = GetActualPosition(new Point(X, Y));
                Move(pt, false, false);
            }
        }
        /// <summary>
        /// Delegate for adding a PositionChanged event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);

        /// <summary>
        /// Fires when marker position was changed, allows to update content.
        /// </summary>
        [C1Description("Interaction.LineMarker.PositionChanged", "Fires when marker position was changed, allows to update content.")]
        public event PositionChangedEventHandler PositionChanged;

        /// <summary>
        /// Raises the PositionChanged event.
        /// </summary>
        /// <param name="e"> The event argument.</param>
        public virtual void OnPositionChanged(PositionChangedEventArgs e)
        {
            PositionChangedEventHandler handler = PositionChanged;
            // The delegate is copied to a local first so a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Custom drawing.
        /// </summary>
        [C1Description("Interaction.LineMarker.Paint", "Custom drawing.")]
        public event PaintEventHandler Paint;

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e"> Paint event argument.</param>
        public virtual void OnPaint(PaintEventArgs e)
        {
            PaintEventHandler handler = Paint;
            if (handler != null) handler(this, e);
        }

        internal bool PaintHandlerExists
        {
            get
            {
                return Paint != null;
            }
        }
        #endregion
        private List<ScrollableControl> _scrollableHandlers = new List<ScrollableControl>();
        private List<Control> _chartParents = new List<Control>();

        /// <summary>
        /// Creates and initializes a new instance of the LineMarker class.
        /// </summary>
        /// <param name="chart"> The associated chart.</param>
        public LineMarker(FlexChart chart)
        {
            // The chart is required because every position, conversion and event hookup goes
            // through it.
            if (chart == null) throw new ArgumentNullException(Strings.ChartNull);
            _parentChart = chart;

            // set selected point
            var pr = chart.PlotRect;

            // The selected point starts at the plot area's top-left corner only when that corner
            // is strictly inside the chart; otherwise it stays at (1, 1).
            if (pr.X > 0 && pr.Y > 0)
            {
                _selectedPoint = new Point((int)pr.X, (int)pr.Y);
            }

            _lineColor = chart.ForeColor;

            // The overlay must exist before Font is set below, since the Font setter forwards the
            // value to it.
            _chartOverlay = new ChartOverlay(this);

            _topForm = GetTopForm(_parentChart);

            SetUpEventHandlers();

            // default font
            Font = new Font(FontFamily.GenericSansSerif, 10);

            // set position and bounds
            this.SetPositionAndSize(chart);

            // show
            this._chartOverlay.Show(this._topForm);
        }

        private void SetUpEventHandlers()
        {
            _parentChart.Rendered += ChartRenderedEvent;
            _parentChart.Disposed += _parentChart_Disposed;
            AddEventHandlersToParents();
        }

        /// <summary>
        /// Every ancestor is watched because moving, scrolling, laying out or repainting any of
        /// them can shift the chart on screen, and the overlay must follow.
        /// </summary>
        private void AddEventHandlersToParents()
        {
            if (_topForm != null)
            {
                _topForm.Move += ChangeParent_Size_Scroll_Move_Event;
                _topForm.SizeChanged += ChangeParent_Size_Scroll_Move_Event;
            }

            Control parent = _parentChart.Parent;

            // adding event handlers to all parents
            while (parent != null)
            {
                // Only scrollable ancestors are kept in a separate list so that Scroll and
                // MouseWheel can be unhooked later from the same controls they were hooked to.
                if (parent is ScrollableControl)
                {
                    ScrollableControl scrollableParent = (ScrollableControl)parent;
                    scrollableParent.Scroll += ChangeParent_Size_Scroll_Move_Event;
                    scrollableParent.MouseWheel += ChangeParent_Size_Scroll_Move_Event;
                    _scrollableHandlers.Add(scrollableParent);
                }

                parent.Paint += ChangeParent_Size_Scroll_Move_Event;
                parent.Layout += ChangeParent_Size_Scroll_Move_Event;

                parent.ParentChanged += ParentChanged;
                _chartParents.Add(parent);

                parent = parent.Parent;
            }
        }

        private void RemoveEventHandlersFromParents()
        {
            if (_topForm != null)
            {
                _topForm.Move -= ChangeParent_Size_Scroll_Move_Event;
                _topForm.SizeChanged -= ChangeParent_Size_Scroll_Move_Event;
            }
            foreach (ScrollableControl parent in _scrollableHandlers)
            {
                parent.Scroll -= ChangeParent_Size_Scroll_Move_Event;
                parent.MouseWheel -= ChangeParent_Size_Scroll_Move_Event;
            }

            foreach (Control parent in _chartParents)
            {
                parent.ParentChanged -= ParentChanged;
                parent.Paint -= ChangeParent_Size_Scroll_Move_Event;
                parent.Layout -= ChangeParent_Size_Scroll_Move_Event;
            }

            _chartParents.Clear();
            _scrollableHandlers.Clear();
        }

        private void ParentChanged(object sender, EventArgs e)
        {
            // Handlers are removed and re-added on every parent change because the chain of
            // ancestors may now be different; stale handlers would keep firing for controls the
            // chart no longer sits in.
            this.RemoveEventHandlersFromParents();

            // get new form
            var newForm = GetTopForm(this._parentChart);
            this.AddEventHandlersToParents();

            // The overlay is owned by the top form, so when the chart moves to another form the
            // old overlay is torn down and a new one is created and shown with the new owner.
            if (newForm != null && newForm != this._topForm && this._chartOverlay != null)
            {
                // reinitialize overlay
                this.Remove();
                this._topForm = newForm;

                this._chartOverlay = new ChartOverlay(this);
                this.SetUpEventHandlers();

                // set position and bounds
                this.SetPositionAndSize(sender);

                // show
                this._chartOverlay.Show(this._topForm);
            }
        }

        private void _parentChart_Disposed(object sender, EventArgs e)
        {
            Remove();
        }

        /// <summary>
        /// Finds form of control.
        /// </summary>
        /// <param name="parent"> The parent contol.</param>
        /// <returns> Top form.</returns>
        private Form GetTopForm(Control parent)
        {
            if (parent == null)
            {
                return null;
            }
            else if (parent is Form)
            {
                return (Form)parent;
            }
            else
            {
                return GetTopForm(parent.Parent);
            }
        }

        private void ChartRenderedEvent(object sender, EventArgs e)
        {
            SetPositionAndSize(sender);
            _chartOverlay.Invalidate();

            // The data-space point is captured once, on the first render, from the initial pixel
            // position; the axes are only usable for conversion after the chart has rendered.
            if (double.IsNaN(_chartPoint.X) || double.IsNaN(_chartPoint.Y))
            {
                _chartPoint = PointToData(_selectedPoint.X, _selectedPoint.Y);
            }
        }

        internal _Point PointToData(double x, double y)
        {
            return new _Point(_parentChart.AxisX.ConvertBack(x), _parentChart.AxisY.ConvertBack(y));
        }

        internal _Point DataToPoint(double x, double y)
        {
            return new _Point(_parentChart.AxisX.Convert(x), _parentChart.AxisY.Convert(y));
        }

        private void ChangeParent_Size_Scroll_Move_Event(object sender, EventArgs e)
        {
            SetPositionAndSize(sender);
            _chartOverlay.Invalidate();
        }

        private void SetPositionAndSize(object sender)
        {
            // set sizes and position
            Rectangle parentRect = GetVisibleRect(_parentChart);
            // GetVisibleRect returns the clip box in the chart's client coordinates, so it is
            // mapped to screen coordinates here because the overlay is a separate top-level window
            // positioned in screen space.
            parentRect = _parentChart.RectangleToScreen(parentRect);

            // The data-space point is the source of truth once known, so after a zoom, scroll or
            // resize the pixel position is recomputed from it and the lines stay on the same data
            // value.
            if (!double.IsNaN(_chartPoint.X) && !double.IsNaN(_chartPoint.Y))
            {
                _Point newSelectedPoint = DataToPoint(_chartPoint.X, _chartPoint.Y);
                // Axis conversion can yield NaN, for example before the axes have a range; in that
                // case the previous pixel position is kept instead of being overwritten.
                if (!double.IsNaN(newSelectedPoint.X) && !double.IsNaN(newSelectedPoint.Y))
                {
                    _selectedPoint.X = (int)newSelectedPoint.X;
                    _selectedPoint.Y = (int)newSelectedPoint.Y;
                }
            }

            // Bounds must be set before ChartPointToClientPoint is called, because that conversion
            // depends on where the overlay currently sits.
            _chartOverlay.Bounds = parentRect;
            Point selectedPointOnScreen = _chartOverlay.ChartPointToClientPoint(_selectedPoint);

            // hiding if parent chart is not visible
            if (parentRect.Width == 0 || parentRect.Height == 0 || !_chartOverlay.ClientRectangle.Contains(selectedPointOnScreen))
            {
                this._chartOverlay.CancelDragging();
                this._chartOverlay.HideContent();
            }
            else
            {
                this._chartOverlay.ShowContent();
            }
        }

        /// <summary>
        /// Gets the region of the specified window's device context that is visible.
        /// </summary>
        public static Rectangle GetVisibleRect(Control control)
        {
            // Reading Handle forces creation of the window handle if it does not exist yet.
            var graphics = Graphics.FromHwnd(control.Handle);
            IntPtr hDC = graphics.GetHdc();
            WIN32Rect r = new WIN32Rect();
            // GetClipBox reports only the part of the window's device context that is not clipped,
            // so a chart partly covered or scrolled out of its parent yields a smaller rectangle
            // than its client area.
            GetClipBox(hDC, ref r);
            Rectangle rect = new Rectangle(r.left, r.top, r.right - r.left, r.bottom - r.top);
            // The HDC must be released before the Graphics is disposed; a Graphics with an
            // outstanding HDC cannot be used for other drawing.
            graphics.ReleaseHdc(hDC);
            graphics.Dispose();
            graphics = null;
            return rect;
        }

        /// <summary>
        /// Contains the coordinates of the upper left and lower right corners of a rectangle.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 16)]
        public struct WIN32Rect
        {
            /// <summary>
            /// Specifies the x-coordinate of the upper left corner of the rectangle.
            /// </summary>
            [FieldOffset(0)]
            public int left;

            /// <summary>
            /// Specifies the y-coordinate of the upper left corner of the rectangle.
            /// </summary>
            [FieldOffset(4)]
            public int top;

            /// <summary>
            /// Specifies the x-coordinate of the lower right corner of the rectangle.
            /// </summary>
            [FieldOffset(8)]
            public int right;

            /// <summary>
            /// Specifies the y-coordinate of the lower right corner of the rectangle.
            /// </summary>
            [FieldOffset(12)]
            public int bottom;
        }

        [DllImport("gdi32")]
        private static extern int GetClipBox(IntPtr hDC, ref WIN32Rect r);

        /// <summary>
        /// Disposes LineMarker control.
        /// </summary>
        public virtual void Remove()
        {
            // Rendered is unhooked here but Disposed is not, so the handler is still attached if
            // the chart is later disposed.
            _parentChart.Rendered -= ChartRenderedEvent;
            this.RemoveEventHandlersFromParents();

            _chartOverlay.Hide();
            _chartOverlay.Dispose();
            this.Dispose();
        }

        /// <summary>
        /// A NaN position means that axis follows the pointer; any other value pins the line to a
        /// fraction of the plot area.
        /// </summary>
        internal Point GetActualPosition(Point pt)
        {
            pt.Y = double.IsNaN(VerticalPosition) ? pt.Y : this.FixedVerticalPosition;
            pt.X = double.IsNaN(HorizontalPosition) ? pt.X : this.FixedHorizontalPosition;

            return pt;
        }

        /// <summary>
        /// The horizontal and vertical flags keep the other coordinate fixed, so dragging one line
        /// does not move the other.
        /// </summary>
        internal void Move(Point pt, bool isHorizontalMove = false, bool isVerticalMove = false)
        {
            // Points the chart cannot hit-test are ignored entirely.
            var hti = _parentChart.HitTest(pt);
            if (hti == null) return;

            if (isHorizontalMove)
            {
                pt = new Point(_selectedPoint.X, pt.Y);
            }
            else if (isVerticalMove)
            {
                pt = new Point(pt.X, _selectedPoint.Y);
            }

            // The marker moves only within the plot area, and the data point is updated together
            // with the pixel point so later re-layouts can restore it.
            if (hti.ChartElement == ChartElement.PlotArea && _selectedPoint != pt)
            {
                this._selectedPoint = pt;
                _chartPoint = PointToData(pt.X, pt.Y);
                _chartOverlay.Invalidate();
            }
        }
    }
}
