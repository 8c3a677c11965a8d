/*
 * A TextBoxShape that overrides only ShapeType, returning TextDeflateBottom, and AnchorType,
 * returning Default. The shorter constructors funnel into the four-coordinate container
 * constructor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.ElbeLio.Canvas
{
	internal class TextDeflateBottomShape : TextBoxShape
	{
		public TextDeflateBottomShape()
			: this(null, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// Unpacks both points into coordinates, so pt1 becomes StartPoint and pt2 becomes
		/// EndPoint, with no container.
		/// </summary>
		public TextDeflateBottomShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{
		}

		public TextDeflateBottomShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{
		}

		public TextDeflateBottomShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.TextDeflateBottom; }
		}
		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}
}
