using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using C1.Chart;

namespace BELVIVAN.Chart.Interaction
{
    /// <summary>Where the content of a <see cref="C1LineMarker"/> stands beside the marker's position.</summary>
    public enum LineMarkerAlignment
    {
        Auto,
        Left,
        Right,
        Top,
        Bottom,
        LeftTop,
        LeftBottom,
        RightTop,
        RightBottom
    }

    /// <summary>How a <see cref="C1LineMarker"/> follows the mouse.</summary>
    public enum LineMarkerInteraction
    {
        /// <summary>The marker stays where its positions put it.</summary>
        None,
        /// <summary>The marker follows the mouse over the plot area.</summary>
        Move,
        /// <summary>The marker moves while it is dragged with the left button.</summary>
        Drag
    }

    /// <summary>The lines a <see cref="C1LineMarker"/> draws through its position.</summary>
    public enum LineMarkerLines
    {
        None,
        Vertical,
        Horizontal,
        Both
    }

    /// <summary>
    /// A marker over a <see cref="FlexChart"/>'s plot area (a layer of the chart's <see cref="FlexChart.Layers"/>):
    /// vertical and/or horizontal lines through a position given as fractions (0 to 1) of the plot area, with
    /// content beside it. With <see cref="Interaction"/> the mouse moves it; each move raises
    /// <see cref="PositionChanged"/> with the position in chart coordinates.
    /// </summary>
    public class C1LineMarker : ContentControl, IChartLayer
    {
        /// <summary>Identifies the <see cref="HorizontalPosition"/> dependency property.</summary>
        public static readonly DependencyProperty HorizontalPositionProperty = DependencyProperty.Register(
            "HorizontalPosition", typeof(double), typeof(C1LineMarker), new PropertyMetadata(double.NaN, OnPositionChanged));

        /// <summary>Identifies the <see cref="VerticalPosition"/> dependency property.</summary>
        public static readonly DependencyProperty VerticalPositionProperty = DependencyProperty.Register(
            "VerticalPosition", typeof(double), typeof(C1LineMarker), new PropertyMetadata(double.NaN, OnPositionChanged));

        /// <summary>Identifies the <see cref="Lines"/> dependency property.</summary>
        public static readonly DependencyProperty LinesProperty = DependencyProperty.Register(
            "Lines", typeof(LineMarkerLines), typeof(C1LineMarker), new FrameworkPropertyMetadata(LineMarkerLines.None, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>Identifies the <see cref="Interaction"/> dependency property.</summary>
        public static readonly DependencyProperty InteractionProperty = DependencyProperty.Register(
            "Interaction", typeof(LineMarkerInteraction), typeof(C1LineMarker), new PropertyMetadata(LineMarkerInteraction.None));

        /// <summary>Identifies the <see cref="Alignment"/> dependency property.</summary>
        public static readonly DependencyProperty AlignmentProperty = DependencyProperty.Register(
            "Alignment", typeof(LineMarkerAlignment), typeof(C1LineMarker), new FrameworkPropertyMetadata(LineMarkerAlignment.Auto, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>Identifies the <see cref="Stroke"/> dependency property.</summary>
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            "Stroke", typeof(Brush), typeof(C1LineMarker), new FrameworkPropertyMetadata(Brushes.Gray, FrameworkPropertyMetadataOptions.AffectsRender));

        private FlexChart _chart;
        private bool _dragging;

        /// <summary>Gets or sets the horizontal position as a fraction of the plot area's width; NaN hides the vertical line.</summary>
        public double HorizontalPosition
        {
            get { return (double)GetValue(HorizontalPositionProperty); }
            set { SetValue(HorizontalPositionProperty, value); }
        }

        /// <summary>Gets or sets the vertical position as a fraction of the plot area's height; NaN hides the horizontal line.</summary>
        public double VerticalPosition
        {
            get { return (double)GetValue(VerticalPositionProperty); }
            set { SetValue(VerticalPositionProperty, value); }
        }

        /// <summary>Gets or sets which lines are drawn through the position.</summary>
        public LineMarkerLines Lines
        {
            get { return (LineMarkerLines)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        /// <summary>Gets or sets how the mouse moves the marker.</summary>
        public LineMarkerInteraction Interaction
        {
            get { return (LineMarkerInteraction)GetValue(InteractionProperty); }
            set { SetValue(InteractionProperty, value); }
        }

        /// <summary>Gets or sets where the content stands beside the position.</summary>
        public LineMarkerAlignment Alignment
        {
            get { return (LineMarkerAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        /// <summary>Gets or sets the brush of the lines.</summary>
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        /// <summary>Occurs when the position changed; the arguments give it in chart coordinates.</summary>
        public event EventHandler<PositionChangedArgs> PositionChanged;

        IChart IChartLayer.Chart
        {
            get { return _chart; }
            set
            {
                if (_chart != null)
                {
                    _chart.MouseMove -= OnChartMouseMove;
                    _chart.MouseLeftButtonDown -= OnChartMouseDown;
                    _chart.MouseLeftButtonUp -= OnChartMouseUp;
                    _chart.Rendered -= OnChartRendered;
                }
                _chart = value as FlexChart;
                if (_chart != null)
                {
                    _chart.MouseMove += OnChartMouseMove;
                    _chart.MouseLeftButtonDown += OnChartMouseDown;
                    _chart.MouseLeftButtonUp += OnChartMouseUp;
                    _chart.Rendered += OnChartRendered;
                }
            }
        }

        /// <summary>The position in chart coordinates, from the fractions and the plot area; null while either is unknown.</summary>
        internal Point? GetChartPosition()
        {
            if (_chart == null)
                return null;
            var rc = _chart.PlotRect;
            if (rc.IsEmpty || rc.Width <= 0 || rc.Height <= 0)
                return null;
            double h = HorizontalPosition, v = VerticalPosition;
            return new Point(rc.X + (double.IsNaN(h) ? 0 : h) * rc.Width, rc.Y + (double.IsNaN(v) ? 0 : v) * rc.Height);
        }

        /// <summary>Draws the lines across the plot area (the marker covers the chart).</summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            var pt = GetChartPosition();
            if (pt == null || Lines == LineMarkerLines.None)
                return;
            var rc = _chart.PlotRect;
            var pen = new Pen(Stroke, 1);
            if ((Lines == LineMarkerLines.Vertical || Lines == LineMarkerLines.Both) && !double.IsNaN(HorizontalPosition))
                dc.DrawLine(pen, new Point(pt.Value.X, rc.Top), new Point(pt.Value.X, rc.Bottom));
            if ((Lines == LineMarkerLines.Horizontal || Lines == LineMarkerLines.Both) && !double.IsNaN(VerticalPosition))
                dc.DrawLine(pen, new Point(rc.Left, pt.Value.Y), new Point(rc.Right, pt.Value.Y));
        }

        /// <summary>Puts the content beside the position, on the side <see cref="Alignment"/> gives (Auto: right and below).</summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var size = base.ArrangeOverride(arrangeBounds);
            var pt = GetChartPosition();
            if (pt != null && VisualChildrenCount > 0)
            {
                var child = GetVisualChild(0) as UIElement;
                if (child != null)
                {
                    var d = child.DesiredSize;
                    double x = pt.Value.X, y = pt.Value.Y;
                    switch (Alignment)
                    {
                        case LineMarkerAlignment.Left: x -= d.Width; y -= d.Height / 2; break;
                        case LineMarkerAlignment.Right: y -= d.Height / 2; break;
                        case LineMarkerAlignment.Top: x -= d.Width / 2; y -= d.Height; break;
                        case LineMarkerAlignment.Bottom: x -= d.Width / 2; break;
                        case LineMarkerAlignment.LeftTop: x -= d.Width; y -= d.Height; break;
                        case LineMarkerAlignment.LeftBottom: x -= d.Width; break;
                        case LineMarkerAlignment.RightTop: y -= d.Height; break;
                    }
                    child.Arrange(new Rect(new Point(x, y), d));
                }
            }
            return size;
        }

        private void MoveTo(Point pt)
        {
            var rc = _chart.PlotRect;
            if (rc.Width <= 0 || rc.Height <= 0 || !rc.Contains(pt))
                return;
            HorizontalPosition = (pt.X - rc.X) / rc.Width;
            VerticalPosition = (pt.Y - rc.Y) / rc.Height;
        }

        private void OnChartMouseMove(object sender, MouseEventArgs e)
        {
            if (Interaction == LineMarkerInteraction.Move || (Interaction == LineMarkerInteraction.Drag && _dragging))
                MoveTo(e.GetPosition(_chart));
        }

        private void OnChartMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Interaction == LineMarkerInteraction.Drag)
            {
                _dragging = true;
                MoveTo(e.GetPosition(_chart));
            }
        }

        private void OnChartMouseUp(object sender, MouseButtonEventArgs e)
        {
            _dragging = false;
        }

        private void OnChartRendered(object sender, RenderEventArgs e)
        {
            // The marker covers the chart, so its coordinates are the chart's.
            Canvas.SetLeft(this, 0);
            Canvas.SetTop(this, 0);
            Width = _chart.ActualWidth;
            Height = _chart.ActualHeight;
            InvalidateVisual();
            InvalidateArrange();
        }

        private static void OnPositionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var marker = (C1LineMarker)obj;
            marker.InvalidateVisual();
            marker.InvalidateArrange();
            var pt = marker.GetChartPosition();
            var handler = marker.PositionChanged;
            if (pt != null && handler != null)
                handler(marker, new PositionChangedArgs(pt.Value));
        }
    }
}
