/*
 * Builds the pieces that draw one dependency link between Gantt bars, as WPF elements added to a
 * Grid. Each piece stores the Predecessor it belongs to, an anchor point and a colour, and its
 * Draw adds one element. Every element is aligned left and top, so its Margin or line coordinates
 * act as an offset from the grid's top-left corner. Turns become 1×1 rectangles, straight segments
 * become Line shapes, and arrowheads become text glyphs. Each element carries the predecessor's
 * tooltip, so hovering any part of a link shows the same text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.GanttView;
using VerticalAlignment = System.Windows.VerticalAlignment;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Base for the link pieces; Draw must add its element to the given container, and the
	/// constructor leaves Color unset for subclasses to assign.
	/// </summary>
	abstract class LinkItem
	{
		private double _x, _y;
		private Color _c;
		private Predecessor _predecessor;

		abstract internal void Draw(Point scrollPos, System.Windows.Controls.Grid container);

		internal LinkItem(Predecessor predecessor, double x, double y)
		{
			_x = x;
			_y = y;
			_predecessor = predecessor;
		}

		public Predecessor Predecessor
		{
			get { return _predecessor; }
		}

		internal double X
		{
			get { return _x; }
			set { _x = value; }
		}

		internal double Y
		{
			get { return _y; }
			set { _y = value; }
		}

		internal Color Color
		{
			get { return _c; }
			set { _c = value; }
		}
	}

	class LinkTurn : LinkItem
	{
		internal LinkTurn(Predecessor predecessor, Color c, double x, double y)
			:
			base(predecessor, x, y)
		{
			// The colour is passed through Util.PrepareLinkColor before it is stored, so Draw uses
			// the prepared value and not the raw argument.
			Color = Util.PrepareLinkColor(c);
		}

		/// <summary>
		/// Draws itself into the given container.
		/// </summary>
		internal override void Draw(Point scrollPos, System.Windows.Controls.Grid container)
		{
			// A single pixel is placed one unit left of X, at the corner where two segments meet.
			Rectangle r1 = new Rectangle
			{
				Margin = new Thickness(X - 1, Y, 0, 0),
				Fill = new SolidColorBrush(Color),
				Width = 1,
				Height = 1,
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Top,
				ToolTip = Predecessor.GetToolTip(),
			};
			container.Children.Add(r1);
		}
	}

	class LinkLine : LinkItem
	{
		private double _x2, _y2;

		internal LinkLine(Predecessor predecessor, Color c, double x, double y, double x2, double y2)
			:
			base(predecessor, x, y)
		{
			Color = Util.PrepareLinkColor(c);
			_x2 = x2;
			_y2 = y2;
		}
		internal double X2
		{
			get { return _x2; }
			set { _x2 = value; }
		}
		internal double Y2
		{
			get { return _y2; }
			set { _y2 = value; }
		}
		internal override void Draw(Point scrollPos, System.Windows.Controls.Grid container)
		{
			// With no margin and top-left alignment, X/Y and X2/Y2 are read as grid coordinates,
			// so the segment runs from (X, Y) to (X2, Y2).
			Line l = new Line
			{
				X1 = X,
				Y1 = Y,
				X2 = X2,
				Y2 = Y2,
				Stroke = new SolidColorBrush(Color),
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Top,
				ToolTip = Predecessor.GetToolTip(),
			};
			container.Children.Add(l);
		}
	}

	class LinkArrow : LinkItem
	{
		private LinkArrowDirection _direction;

		internal LinkArrow(Predecessor predecessor, Color c, double x, double y, LinkArrowDirection direction)
			:
			base(predecessor, x, y)
		{
			_direction = direction;
			this.Color = c;
		}
		internal LinkArrowDirection Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}
		internal override void Draw(Point scrollPos, System.Windows.Controls.Grid container)
		{
			TextBlock tb = new TextBlock();
			tb.Foreground = new SolidColorBrush(Color);
			tb.FontFamily = new FontFamily("Segoe UI Symbol");
			tb.HorizontalAlignment = HorizontalAlignment.Left;
			tb.VerticalAlignment = VerticalAlignment.Top;
			// The glyph is shifted by metrics from Util.GetSymbolFormattedText so that its point,
			// not its text box corner, lands on (X, Y).
			double newX = X;
			double newY = Y;
			switch (_direction)
			{
				case LinkArrowDirection.Down:
					tb.Text = "⏷";
					var desc = Util.GetSymbolFormattedText(tb.Text, tb.FontFamily, tb.FontSize, tb.FontWeight);
					// Centres the glyph horizontally: for a glyph 10 wide, X moves 5 to the left.
					newX -= desc.Width / 2;
					newY -= desc.Baseline;
					break;
				case LinkArrowDirection.Up:
					tb.Text = "⏶";
					desc = Util.GetSymbolFormattedText(tb.Text, tb.FontFamily, tb.FontSize, tb.FontWeight);
					newX -= desc.Width / 2;
					newY -= desc.Baseline - desc.Extent;
					break;
				case LinkArrowDirection.Right:
					tb.Text = "⏵";
					desc = Util.GetSymbolFormattedText(tb.Text, tb.FontFamily, tb.FontSize, tb.FontWeight);
					newX -= desc.Width - desc.OverhangLeading;
					// Puts the glyph's right edge at X and its vertical middle near Y: with
					// Baseline 16 and Extent 8, Y moves up by 16 − 4 + 1 = 13.
					newY -= desc.Baseline - desc.Extent / 2 + 1;
					break;
				case LinkArrowDirection.Left:
					tb.Text = "⏴";
					desc = Util.GetSymbolFormattedText(tb.Text, tb.FontFamily, tb.FontSize, tb.FontWeight);
					newX -= desc.OverhangLeading + 1;
					newY -= desc.Baseline - desc.Extent / 2 + 1;
					break;
			}
			tb.Margin = new Thickness(newX, newY, 0, 0);
			tb.ToolTip = Predecessor.GetToolTip();
			container.Children.Add(tb);
		}
	}

	/// <summary>
	/// Adds no behaviour to LinkLine; only its type tells a turn segment apart from a plain
	/// segment.
	/// </summary>
	class LinkLineTurn : LinkLine
	{
		internal LinkLineTurn(Predecessor predecessor, Color c, double x, double y, double x2, double y2)
			:
			base(predecessor, c, x, y, x2, y2)
		{
		}
	}
}
