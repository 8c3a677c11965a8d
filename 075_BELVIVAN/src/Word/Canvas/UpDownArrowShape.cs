/*
 * A filled canvas shape of type UpDownArrow with default anchoring; each constructor chains to the
 * container overload, which stores both corners as StartPoint and EndPoint.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
	internal class UpDownArrowShape : FilledShape
	{
		public UpDownArrowShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Casts truncate toward zero, so (3.7, -2.5) becomes (3, -2).
		/// </summary>
		public UpDownArrowShape(Point pt1, Point pt2)
			: this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
		{ }

		public UpDownArrowShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		public UpDownArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType => ShapeType.UpDownArrow;

		internal override AnchorType AnchorType => AnchorType.Default;
	}
}
