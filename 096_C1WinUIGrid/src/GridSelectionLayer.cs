/*
 * Draws selection feedback over a grid control: a border (the marquee) around the current
 * selection, or around the cursor range when selection is off, plus two round drag handles
 * (adorners) at its ends. InitializeUI must run first, because it stores the grid that every other
 * member reads and builds the three children. InvalidateLayer starts an arrange pass, and
 * ArrangeOverride then runs Layout. Layout turns the merged range's row and column offsets into
 * layer coordinates, places the adorners, and hands a target rectangle to MoveMarqueLocation.
 * OnRendering then moves the marquee toward that target frame by frame, and the two share two
 * nullable rectangles.
 */
using C1.WinUI.Core;
using System;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Automation;
namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents an <see cref="UIElement"/> that marks cells as selected in a <see cref="C1GridControl"/>.
    /// </summary>
    public class GridSelectionLayer : Canvas
    {

        /// <summary>
        /// Gets the <see cref="C1GridControl"/> that contains the selection layer.
        /// </summary>
        public C1GridControl Grid { get; private set; }
        
        /// <summary>
        /// Adorners start hidden, and changing them through ShowAdorners starts a re-layout only
        /// when the value really changes.
        /// </summary>
        private bool _showAdorners = false;
        /// <summary>
        /// This is the layer's own switch; ActualShowMarquee also requires the grid's ShowMarquee.
        /// </summary>
        private bool _showMarquee = true;
        /// <summary>
        /// The rectangle the marquee was last arranged at; it stays null until the first Layout,
        /// then keeps the last position so later moves animate from it.
        /// </summary>
        private Rect? _currentMarqueeLocation;
        /// <summary>
        /// The target of the running animation; it is non-null exactly while OnRendering is
        /// subscribed to C1RenderThread.Rendering.
        /// </summary>
        private Rect? _desiredMarqueeLocation;
        internal FrameworkElement TopAdorner { get; set; }
        internal FrameworkElement BottomAdorner { get; set; }
        internal C1Border Marquee { get; private set; }

        internal bool ShowAdorners
        {
            get
            {
                return _showAdorners;
            }

            set
            {
                // Skipping equal values avoids a needless arrange pass.
                if (_showAdorners != value)
                {
                    _showAdorners = value;
                    InvalidateLayer();
                }
            }
        }
        
        private bool ActualShowMarquee
        {
            get
            {
                return _showMarquee
                    && Grid.ShowMarquee;
            }
        }
        
        /// <summary>
        /// Unlike the ShowAdorners setter, this re-layouts even if the value is unchanged.
        /// </summary>
        internal void ShowMarquee(bool showMarquee)
        {
            _showMarquee = showMarquee;
            InvalidateLayer();
        }

        internal void InitializeUI(C1GridControl grid)
        {
            this.Grid = grid;
            // Each handle is a 40x40 transparent Grid with a 16-pixel ellipse centred in it, so
            // the whole square takes pointer input while only the dot is seen.
            int adornerSize = 40;
            int adornerPointSize = 16;
            int borderThickness = 2;
            TopAdorner = new Microsoft.UI.Xaml.Controls.Grid()
            {
                Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent),
                Width = adornerSize,
                Height = adornerSize,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top
            };

            BottomAdorner = new Microsoft.UI.Xaml.Controls.Grid()
            {
                Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent),
                Width = adornerSize,
                Height = adornerSize,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top
            };
            ((Microsoft.UI.Xaml.Controls.Grid)TopAdorner).Children.Add(new Microsoft.UI.Xaml.Shapes.Ellipse
            {
                Width = adornerPointSize,
                Height = adornerPointSize,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                StrokeThickness = borderThickness
            });

            ((Microsoft.UI.Xaml.Controls.Grid)BottomAdorner).Children.Add(new Microsoft.UI.Xaml.Shapes.Ellipse
            {
                Width = adornerPointSize,
                Height = adornerPointSize,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                StrokeThickness = borderThickness
            });

            // The marquee is made non-interactive so pointer input over the selection is not taken
            // by the border.
            Marquee = new C1Border() { BorderAlignment = BorderAlignment.Inner };
            Marquee.SetUserInteractionEnabled(false);
            Marquee.BorderThickness = ThicknessEx.Create(borderThickness);
            this.SetClipToBounds(false);

            this.AddChild(Marquee);
            this.AddChild(TopAdorner);
            this.AddChild(BottomAdorner);
            // Colours are applied once here, and all parts stay hidden until a Layout pass shows
            // them.
            UpdateSelectionAdornersColors();
            HideMarquee();
            HideAdorners();
        }

        /// <summary>
        /// Relies on the ellipse built in InitializeUI being child 0 of each adorner; call again
        /// when the grid's adorner brushes change.
        /// </summary>
        internal void UpdateSelectionAdornersColors()
        {
            var topAdonerPoint = (TopAdorner as Microsoft.UI.Xaml.Controls.Grid)?.Children[0] as Microsoft.UI.Xaml.Shapes.Ellipse;
            var bottomAdornerPoint = (BottomAdorner as Microsoft.UI.Xaml.Controls.Grid)?.Children[0] as Microsoft.UI.Xaml.Shapes.Ellipse;
            topAdonerPoint.Stroke = Grid.SelectionAdornerBorderBrush;
            topAdonerPoint.Fill = Grid.SelectionAdornerBrush;
            bottomAdornerPoint.Stroke = Grid.SelectionAdornerBorderBrush;
            bottomAdornerPoint.Fill = Grid.SelectionAdornerBrush;
            Marquee.BorderBrush = Grid.SelectionAdornerBorderBrush;
        }

        internal void InvalidateLayer()
        {
            // If neither the adorners nor the marquee are wanted, both are hidden at once and no
            // arrange pass is asked for.
            if (ShowAdorners || ActualShowMarquee)
                InvalidateArrange();
            else
            {
                HideMarquee();
                HideAdorners();
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Layout runs before the base arrange, so it can set the children's positions before
            // the canvas arranges them.
            Layout(finalSize);
            return base.ArrangeOverride(finalSize);
        }

        private GridSelectionMode SelectionMode
        {
            get
            {
                return Grid.SelectionMode;
            }
        }

        private GridControlAdapter Adapter
        {
            get
            {
                return Grid.Adapter;
            }
        }

        private GridControlRange Selection
        {
            get
            {
                return Grid.Selection;
            }
        }

        private GridControlRange CursorRange
        {
            get
            {
                return Grid.CursorRange;
            }
        }

        private FrameworkElement ActiveEditor
        {
            get
            {
                return Grid.ActiveEditor;
            }
        }

        private double GridLinesWidth
        {
            get
            {
                return Grid.GridLinesWidth;
            }
        }

        private double ZoomScale
        {
            get
            {
                return Grid.ZoomScale;  
            }
        }

        // does layout for the content of the adorner layer: adorners and marquee
        private void Layout(Size finalSize)
        {
            // With GridSelectionMode.None the cursor range is used instead, so the current cell
            // still gets a marquee.
            var range = SelectionMode == GridSelectionMode.None ? CursorRange : Selection;
            if (range == null)
            {
                // no selection.
                HideAdorners();
                HideMarquee();
                return;
            }
            // Expanding to the merged range makes the marquee cover a whole merged cell, not just
            // part of it.
            var mergedRange = Grid.Adapter.GetMergedRange(range);
            var rowOffset = Adapter.GetRowOffset(mergedRange.Row);
            // The offset of the row just after the range is its bottom edge; for Row 2 and
            // RowsCount 3 that is the offset of row 5.
            var rowEndOffset = Adapter.GetRowOffset(mergedRange.Row + mergedRange.RowsCount);
            var colOffset = Adapter.GetColumnOffset(mergedRange.Column);
            var colEndOffset = Adapter.GetColumnOffset(mergedRange.Column + mergedRange.ColumnsCount);
            var topLeft = ConvertToAdornerLayerPoint(new Point(colOffset, rowOffset));
            var bottomRight = ConvertToAdornerLayerPoint(new Point(colEndOffset, rowEndOffset));

            // Handles appear only for the three range modes and only while no cell editor is open.
            if (ShowAdorners && ActiveEditor == null)
            {
                if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange || SelectionMode == GridSelectionMode.ColumnRange)
                {
                    DisplayAdorners();
                    switch (SelectionMode)
                    {
                        case GridSelectionMode.CellRange:
                            SetPositionWithBorderDetection(TopAdorner, topLeft.X, topLeft.Y);
                            SetPositionWithBorderDetection(BottomAdorner, bottomRight.X, bottomRight.Y);
                            break;
                        case GridSelectionMode.RowRange:
                            // For row ranges the handles sit midway across the columns, between
                            // the first navigable column and the content's right edge clipped to
                            // the layer width; with offsets 50 and 900 and width 600 that gives 50
                            // + (600 - 50) / 2 = 325.
                            var fixedRowsRight = Adapter.GetColumnOffset(Adapter.NavigableRange.Column) * ZoomScale;
                            var fixedRowsEnd = Adapter.GetColumnOffset(Adapter.ColumnsCount) * ZoomScale;
                            var newX1 = fixedRowsRight + (Math.Min(finalSize.Width, fixedRowsEnd) - fixedRowsRight) / 2;
                            SetPositionWithBorderDetection(TopAdorner, newX1, topLeft.Y);
                            SetPositionWithBorderDetection(BottomAdorner, newX1, bottomRight.Y);
                            break;
                        case GridSelectionMode.ColumnRange:
                            // The same centring is done vertically for column ranges, using the
                            // first navigable row and the layer height.
                            var fixedColumnTop = Adapter.GetRowOffset(Adapter.NavigableRange.Row) * ZoomScale;
                            var fixedColumnBottom = Adapter.GetRowOffset(Adapter.RowsCount) * ZoomScale;
                            var newY1 = fixedColumnTop + (Math.Min(finalSize.Height, fixedColumnBottom) - fixedColumnTop) / 2;
                            SetPositionWithBorderDetection(TopAdorner, topLeft.X, newY1);
                            SetPositionWithBorderDetection(BottomAdorner, bottomRight.X, newY1);
                            break;
                    }
                }
                else
                {
                    HideAdorners();
                }
            }
            else
            {
                HideAdorners();
            }
            if (!ActualShowMarquee || range == null)
            {
                HideMarquee();
                return;
            }
            double width = bottomRight.X - topLeft.X;
            double height = bottomRight.Y - topLeft.Y;
            double left = topLeft.X;
            double top = topLeft.Y;

            // A size of zero or less happens when ConvertToAdornerLayerPoint clamps both corners
            // to the same edge, for example when the range is scrolled out of view.
            if (width <= 0 || height <= 0)
            {
                HideMarquee();
                return;
            }

            // HideMarquee only sets alpha to 0, so showing the marquee again has to set alpha back
            // to 1.
            Marquee.SetAlpha(1);

            MoveMarqueLocation(new Rect(left, top, width, height));
        }

        /// <summary>
        /// On the first call both rectangles become the target, so the marquee appears in place
        /// without sliding; the render hook is added only when no animation is running.
        /// </summary>
        private void MoveMarqueLocation(Rect location)
        {
            if (_currentMarqueeLocation == null)
                _currentMarqueeLocation = location;

            if (_desiredMarqueeLocation == null)
            {
                C1RenderThread.Rendering += OnRendering;
            }
            _desiredMarqueeLocation = location;
        }

        /// <summary>
        /// Each frame moves every edge half of the remaining distance: Left going from 0 to 100
        /// becomes 50, 75, 87.5 and so on. Once the step is approximately equal to the target it
        /// snaps there, unsubscribes and clears the target, so the next MoveMarqueLocation
        /// subscribes again.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            const double animatedTransitionSpeedCoefficient = 0.5;

            var intermediateLocation = new Rect(
                Interpolate(_currentMarqueeLocation.Value.Left, _desiredMarqueeLocation.Value.Left, animatedTransitionSpeedCoefficient),
                Interpolate(_currentMarqueeLocation.Value.Top, _desiredMarqueeLocation.Value.Top, animatedTransitionSpeedCoefficient),
                Interpolate(_currentMarqueeLocation.Value.Width, _desiredMarqueeLocation.Value.Width, animatedTransitionSpeedCoefficient),
                Interpolate(_currentMarqueeLocation.Value.Height, _desiredMarqueeLocation.Value.Height, animatedTransitionSpeedCoefficient));

            if (ApproximateEquals(intermediateLocation, _desiredMarqueeLocation.Value))
            {
                intermediateLocation = _desiredMarqueeLocation.Value;
                C1RenderThread.Rendering -= OnRendering;
                _desiredMarqueeLocation = null;
            }
            
            // The marquee is arranged straight into the canvas instead of through Canvas.Left and
            // Canvas.Top.
            Marquee.ArrangeInCanvas(intermediateLocation);
            _currentMarqueeLocation = intermediateLocation;
        }

        private bool ApproximateEquals(Rect rect1, Rect rect2)
        {
            return DoubleEx.ApproximateEquals(rect1.Left, rect2.Left) &&
                   DoubleEx.ApproximateEquals(rect1.Top, rect2.Top) &&
                   DoubleEx.ApproximateEquals(rect1.Width, rect2.Width) &&
                   DoubleEx.ApproximateEquals(rect1.Height, rect2.Height);
        }

        /// <summary>
        /// Linear interpolation: coef 0 returns x, coef 1 returns y, and 0.5 returns the midpoint.
        /// </summary>
        public double Interpolate(double x, double y, double coef)
        {
            return x + (y - x) * coef;
        }

        private void HideMarquee()
        {
            Marquee.SetAlpha(0);
        }

        /// <summary>
        /// Hidden handles also lose interaction, so invisible handles cannot catch drags.
        /// </summary>
        private void HideAdorners()
        {
            TopAdorner.SetAlpha(0);
            TopAdorner.SetUserInteractionEnabled(false);
            BottomAdorner.SetAlpha(0);
            BottomAdorner.SetUserInteractionEnabled(false);
        }

        private void DisplayAdorners()
        {
            TopAdorner.SetAlpha(1);
            TopAdorner.SetUserInteractionEnabled(true);
            BottomAdorner.SetAlpha(1);
            BottomAdorner.SetUserInteractionEnabled(true);
        }
		
		/// <summary>
		/// Centres the element on the point and clamps it inside the layer. With a layer width of
		/// 500 and a 40-pixel handle, left 490 gives min(460, 470) = 460, and left 10 gives max(0,
		/// -10) = 0. The vertical clamp uses TopAdorner's height for both handles, which have the
		/// same size.
		/// </summary>
		private void SetPositionWithBorderDetection(FrameworkElement element, double left, double top)
        {
            SetPosition(
                element,
                Math.Max(0, Math.Min(this.GetActualWidth() - element.GetActualWidth(), left - element.GetActualWidth() / 2)),
                Math.Max(0, Math.Min(this.GetActualHeight() - TopAdorner.GetActualHeight(), top - TopAdorner.GetActualHeight() / 2)));
        }

        private void SetSize(FrameworkElement element, double width, double height)
        {
            element.Width = width;
            element.Height = height;
        }

        private void SetPosition(FrameworkElement element, double left, double top)
        {
            Canvas.SetTop(element, top);
            Canvas.SetLeft(element, left);
        }

        /// <summary>
        /// Points inside the top-left panel's extent are only zoomed. Points beyond it are zoomed,
        /// shifted by the scroll offset, and clamped between that panel's edge and the viewport.
        /// With a panel width of 100, zoom 1, horizontal offset 300 and X = 350, the result is
        /// max(100, min(viewport, 50)) = 100, so content scrolled under the panel sticks to its
        /// edge.
        /// </summary>
        internal Point ConvertToAdornerLayerPoint(Point point)
        {
            double zoomScale = ZoomScale;
            var from = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);

            var x1 = point.X > from.Width ? Math.Max(from.Width * zoomScale, Math.Min(Grid.ViewportWidth, point.X * zoomScale - Grid.HorizontalOffset)) : point.X * zoomScale;
            var y1 = point.Y > from.Height ? Math.Max(from.Height * zoomScale, Math.Min(Grid.ViewportHeight, point.Y * zoomScale - Grid.VerticalOffset)) : point.Y * zoomScale;
            return new Point(x1, y1);
        }

        /// <summary>
        /// Uses the same conversion as Layout but does not expand merged cells, so the rectangle
        /// follows the given range exactly.
        /// </summary>
        internal Rect GetRangePositionRect(GridControlRange range)
        {
            var rowOffset = Adapter.GetRowOffset(range.Row);
            var rowEndOffset = Adapter.GetRowOffset(range.Row + range.RowsCount);
            var colOffset = Adapter.GetColumnOffset(range.Column);
            var colEndOffset = Adapter.GetColumnOffset(range.Column + range.ColumnsCount);
            var topLeft = ConvertToAdornerLayerPoint(new Point(colOffset, rowOffset));
            var bottomRight = ConvertToAdornerLayerPoint(new Point(colEndOffset, rowEndOffset));
            return new Rect(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
        }

        /// <summary>
        /// Reverses the conversion above. The test is against the zoomed panel extent because the
        /// input is already in layer coordinates, and since nothing is clamped, points that were
        /// clamped on the way in do not map back to where they came from.
        /// </summary>
        internal Point ConvertFromAdornerLayerPoint(Point point)
        {
            double zoomScale = ZoomScale;
            var from = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);

            var x1 = point.X > from.Width * zoomScale ? (point.X + Grid.HorizontalOffset) / zoomScale : point.X / zoomScale;
            var y1 = point.Y > from.Height * zoomScale ? (point.Y + Grid.VerticalOffset) / zoomScale : point.Y / zoomScale;
            return new Point(x1, y1);
        }
    }
}
