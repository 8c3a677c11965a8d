using System.Windows;
using BELVIVAN.Word.Objects;

namespace BELVIVAN.Word.Canvas
{
	/// <summary>
	/// Inverted triangle text shape defined by two corners. Its margins start at 0 because it uses
	/// the bare container constructor.
	/// </summary>
	internal class TextTriangleInvertedShape : TextBoxShape
	{
		#region Ctors

		/// <summary>
		/// Creates an instance of the <see cref="TextTriangleInvertedShape"/> class.
		/// </summary>
		public TextTriangleInvertedShape()
			: this(null, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="TextTriangleInvertedShape"/> class.
		/// </summary>
		/// <param name="pt1">x, y-coordinates of the first corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		/// <param name="pt2">x, y-coordinates of the second corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		public TextTriangleInvertedShape(Point pt1, Point pt2)
			: this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="TextTriangleInvertedShape"/> class.
		/// </summary>
		/// <param name="x1">x-coordinate of the first corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		/// <param name="y1">y-coordinate of the first corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		/// <param name="x2">x-coordinate of the second corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		/// <param name="y2">y-coordinate of the second corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		public TextTriangleInvertedShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{
		}
		/// <summary>
		/// Creates an instance of the <see cref="TextTriangleInvertedShape"/> class.
		/// </summary>
		/// <param name="container">Containing <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">x-coordinate of the first corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		/// <param name="y1">y-coordinate of the first corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		/// <param name="x2">x-coordinate of the second corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		/// <param name="y2">y-coordinate of the second corner of the <see cref="TextTriangleInvertedShape"/> object.</param>
		public TextTriangleInvertedShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			// The corners are stored as given, with no measuring and no ordering.
			this.StartPoint = new Point(x1, y1);
			this.EndPoint = new Point(x2, y2);
		}
		#endregion Ctors

		#region Internal
		internal override ShapeType ShapeType
		{
			get { return ShapeType.TextTriangleInverted; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
		#endregion Internal
	}
}
