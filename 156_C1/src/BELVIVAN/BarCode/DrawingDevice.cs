using C1.BarCode;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BELVIVAN.BarCode
{
	/// <summary>
	/// Canvas-backed IDrawingDevice. Every drawing call does nothing when no canvas was given, but
	/// MeasureString still works. This lets an instance built without a canvas be used only for
	/// measuring text.
	/// </summary>
	internal class DrawingDevice: DrawingDeviceBase, IDrawingDevice
	{
		private Canvas _canvas;
		private C1Font _font = new C1Font();
		private Color _fillColor = System.Windows.Media.Colors.Black;
		private Color _foreColor =System.Windows.Media.Colors.Black;

		public DrawingDevice() : base(BarCodeDirection.LeftToRight, Rect.Empty)
		{

		}

		public DrawingDevice(C1Font font) : base(BarCodeDirection.LeftToRight, Rect.Empty)
		{
			_font = font;
		}

		public DrawingDevice(Canvas canvas, BarCodeDirection direction, Rect bounds): base(direction, bounds)
		{
			_canvas = canvas;
			// Applies the base class direction transform to the whole canvas, so every element
			// added later is rotated the same way.
			if (_canvas != null)
			{
				_canvas.RenderTransform = Transform;
			}
		}

		/// <summary>
		/// The font and colours are set after the chained constructor, which has already attached
		/// the transform.
		/// </summary>
		public DrawingDevice(Canvas canvas, C1Font font, Color fillColor, Color foreColor, BarCodeDirection direction, Rect bounds)
			:this(canvas, direction, bounds)
		{
			_font = font;
			_foreColor = foreColor;
			_fillColor = fillColor;
		}

		public Size MeasureString(string text)
		{
			var tb = CreateTextBlock(text, _font, _foreColor);
			// A zero available size is passed, yet ActualWidth and ActualHeight after Arrange
			// still give the text's natural size. The TextBlock is never added to a visual tree.
			tb.Measure(new Size(0.0, 0.0));
			tb.Arrange(new Rect(0.0, 0.0, 0.0, 0.0));
			return new Size(tb.ActualWidth, tb.ActualHeight);
		}

		public void FillRectangle(Rect bounds)
		{
			if (_canvas != null)
			{
				// Using the fill brush as the stroke with zero thickness keeps the edges from
				// widening the bar.
				var pathEl = new Path { Fill = new SolidColorBrush(_fillColor) };
				pathEl.Stroke = pathEl.Fill;
				pathEl.StrokeThickness = 0;
				// The geometry starts at the origin and is placed with Canvas.SetLeft and
				// Canvas.SetTop. For example, a bar of 2x50 at (10,0) becomes a 2x50 rect with
				// Left=10.
				var geometry = new RectangleGeometry { Rect = new Rect(0, 0, bounds.Width, bounds.Height) };
				// Snapping keeps thin bars from blurring across pixel boundaries, where they would
				// read as grey.
				pathEl.SnapsToDevicePixels = true;
				pathEl.Data = geometry;
				_canvas.Children.Add(pathEl);
				Canvas.SetLeft(pathEl, bounds.X);
				Canvas.SetTop(pathEl, bounds.Y);
			}
		}

		public void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
		{
			if (_canvas != null)
			{
				var rectEl = new Path { Stroke = new SolidColorBrush(stroke) };
				rectEl.StrokeThickness = strokeThickness;

				// Unlike FillRectangle, the position here is carried by the geometry itself, with
				// no Canvas.SetLeft or Canvas.SetTop.
				var geometry = new RectangleGeometry { Rect = bounds };
								
				rectEl.UseLayoutRounding = true;
				rectEl.Data = geometry;
				_canvas.Children.Add(rectEl);
			}
		}

		public void DrawString(string text, Point point)
		{
			if (_canvas != null)
			{
				var tb = CreateTextBlock(text, _font, _foreColor);
				_canvas.Children.Add(tb);
				// point is the top-left corner of the text box, not the baseline.
				Canvas.SetLeft(tb, point.X);
				Canvas.SetTop(tb, point.Y);
			}
		}

		public void FillPolygon(Point[] bounds)
		{
			if (_canvas != null)
			{
				var points = new PointCollection();
				foreach (var bound in bounds)
				{
					points.Add(bound);
				}
				Polygon polyEl = new Polygon { Fill = new SolidColorBrush(_fillColor), Points = points };
				var pathEl = new Path() { Fill = new SolidColorBrush(_fillColor) };
				var geometry = new PathGeometry();
				var figure = new PathFigure();
				var seg = new PolyLineSegment(bounds, true);
				figure.Segments.Add(seg);
				geometry.Figures.Add(figure);
				pathEl.Data = geometry;
				_canvas.Children.Add(polyEl);
			}
		}

		public void DrawEllipse(Point center, double rx, double ry, double width)
		{
			if (_canvas != null)
			{
				// Only the outline is stroked, in the fore colour with the given width. The
				// ellipse has no fill.
				var pathEl = new Path {  StrokeThickness = width, Stroke = new SolidColorBrush(_foreColor) };
				var geometry = new EllipseGeometry { Center = center, RadiusX = rx, RadiusY = ry };
				pathEl.Data = geometry;
				_canvas.Children.Add(pathEl);
			}
		}

		private TextBlock CreateTextBlock(string text, C1Font font, Color foreColor)
		{
			// Zero padding makes the size from MeasureString match the size of the text that
			// DrawString places.
			var textBlock = new TextBlock
			{
				Text = text,
				FontSize = font.FontSize,
				FontFamily = new System.Windows.Media.FontFamily(font.FamilyName),
				Foreground = new SolidColorBrush(foreColor),
				Padding = new Thickness(0.0, 0.0, 0.0, 0.0),
				FontStyle = font.FontStyle
			};
			return textBlock;
		}
		
	}
}
