/*
 * Defines three callout shapes as FilledShape subclasses that differ only in the ShapeType they
 * report: Callout1, Callout2 or Callout3. Each class forwards its parameterless, Point and
 * four-int constructors to the container constructor. That constructor stores the owner through
 * the base classes and then sets StartPoint and EndPoint. AnchorType is Default for all three.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    /// <summary>
    /// Adds no state. The callout is kept only as the inherited corner points, fill and content,
    /// plus its ShapeType tag.
    /// </summary>
    internal class Callout1Shape : FilledShape
    {
        /// <summary>
        /// The default corners (0,0) and (-1,-1) give a 1 by 1 box whose Left and Top are -1.
        /// </summary>
        public Callout1Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Callout1Shape"/> class.
        /// </summary>
        /// <param name="pt1">The start <see cref="Point"/>.</param>
        /// <param name="pt2">The end <see cref="Point"/>.</param>
        public Callout1Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public Callout1Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// base(container) sets the owner before the points are assigned, so an RtfShape owner that
        /// has a canvas is widened by these two assignments.
        /// </summary>
        public Callout1Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.Callout1;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    internal class Callout2Shape : FilledShape
    {
        /// <summary>
        /// A null container is passed, so neither point setter touches any canvas.
        /// </summary>
        public Callout2Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Callout2Shape"/> class.
        /// </summary>
        /// <param name="pt1">The start <see cref="Point"/>.</param>
        /// <param name="pt2">The end <see cref="Point"/>.</param>
        public Callout2Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Coordinates are stored as given, with start and end in either order. Left, Top, Width
        /// and Height are derived from both points.
        /// </summary>
        public Callout2Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public Callout2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.Callout2;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Same construction as Callout1Shape; only the Callout3 tag differs.
    /// </summary>
    internal class Callout3Shape : FilledShape
    {
        public Callout3Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Callout3Shape"/> class.
        /// </summary>
        /// <param name="pt1">The start <see cref="Point"/>.</param>
        /// <param name="pt2">The end <see cref="Point"/>.</param>
        public Callout3Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public Callout3Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public Callout3Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Start is assigned first, so with a canvas owner Left and Top are lowered before
            // Right and Bottom are raised.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.Callout3;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }
}
