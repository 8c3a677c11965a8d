/*
 * Defines ten arrow shapes as thin FilledShape subclasses that differ only in the ShapeType value
 * each reports. Every class has the same constructor chain: the parameterless, Point and four-int
 * constructors all forward to the container constructor. That constructor runs the FilledShape and
 * DrawingShape setup, then assigns StartPoint and EndPoint, whose setters may widen the canvas of
 * an owning RtfShape. AnchorType is Default in each class, so within this file only ShapeType
 * tells the arrows apart.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    /// <summary>
    /// Adds no fields. A bent arrow is held as the two corner points inherited from DrawingShape
    /// plus the BentArrow tag returned below.
    /// </summary>
    internal class BentArrowShape : FilledShape
    {
        /// <summary>
        /// The default corners (0,0) and (-1,-1) give Left = -1, Top = -1, Width = 1 and Height =
        /// 1. With no container, no canvas is touched.
        /// </summary>
        public BentArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// The int casts truncate toward zero, so a Point of (10.7, -3.2) is stored as (10, -3).
        /// </summary>
        public BentArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public BentArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// Order matters here. base(container) stores the owner first, so the StartPoint and
        /// EndPoint setters below can see an RtfShape owner and grow its canvas. With a null or
        /// other container, the points are only stored.
        /// </summary>
        public BentArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        /// <summary>
        /// This value is the only thing that separates this class from the other arrows in the
        /// file.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.BentArrow;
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
    /// Same layout as BentArrowShape; only the StripedRightArrow tag differs.
    /// </summary>
    internal class StripedRightArrowShape : FilledShape
    {
        public StripedRightArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public StripedRightArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public StripedRightArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// Worked example: with an RtfShape owner whose canvas is set, x1 = 200 and y1 = 400 lower
        /// the canvas Left to at most 10 and Top to at most 20, because the setters divide by 20.
        /// </summary>
        public StripedRightArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.StripedRightArrow;
            }
        }
        /// <summary>
        /// Reports Default, as every shape in this file does, so this property never separates the
        /// classes.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Same construction as the other arrows; only the NotchedRightArrow tag differs.
    /// </summary>
    internal class NotchedRightArrowShape : FilledShape
    {
        public NotchedRightArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public NotchedRightArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Corners may be given in either order. For example, (50, 80, 10, 20) stores start (50,80)
        /// and end (10,20) and still yields Left 10, Top 20, Width 40 and Height 60.
        /// </summary>
        public NotchedRightArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public NotchedRightArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.NotchedRightArrow;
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
    /// Identical to the other arrows apart from the CircularArrow tag.
    /// </summary>
    internal class CircularArrowShape : FilledShape
    {
        public CircularArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public CircularArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public CircularArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// Start is set before end. With an RtfShape owner, the start setter may lower the canvas
        /// Left and Top, and the end setter may raise its Right and Bottom.
        /// </summary>
        public CircularArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CircularArrow;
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
    /// Differs from CircularArrowShape only in the NotchedCircularArrow tag.
    /// </summary>
    internal class NotchedCircularArrowShape : FilledShape
    {
        public NotchedCircularArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Passes a null container, so the shape has no owner until one is assigned, for instance
        /// when ShapeCollection adds it.
        /// </summary>
        public NotchedCircularArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public NotchedCircularArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public NotchedCircularArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.NotchedCircularArrow;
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
    /// Same construction as the other arrows, tagged UturnArrow.
    /// </summary>
    internal class UturnArrowShape : FilledShape
    {
        /// <summary>
        /// Uses the same default corners as the other arrows: a 1 by 1 box with Left and Top at -1.
        /// </summary>
        public UturnArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public UturnArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public UturnArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public UturnArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.UturnArrow;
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
    /// Tagged CurvedRightArrow; otherwise the same as every other arrow here.
    /// </summary>
    internal class CurvedRightArrowShape : FilledShape
    {
        public CurvedRightArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public CurvedRightArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public CurvedRightArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// The container also reaches FilledShape, which gives the inner content that container as
        /// owner when it is an RtfObject.
        /// </summary>
        public CurvedRightArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CurvedRightArrow;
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
    /// Identical to CurvedRightArrowShape except for the CurvedLeftArrow tag.
    /// </summary>
    internal class CurvedLeftArrowShape : FilledShape
    {
        public CurvedLeftArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public CurvedLeftArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public CurvedLeftArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public CurvedLeftArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CurvedLeftArrow;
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
    /// Tagged CurvedUpArrow; no other differences.
    /// </summary>
    internal class CurvedUpArrowShape : FilledShape
    {
        public CurvedUpArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public CurvedUpArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// This overload is also ownerless, and the integers reach the Point fields unchanged.
        /// </summary>
        public CurvedUpArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public CurvedUpArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CurvedUpArrow;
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
    /// Tagged CurvedDownArrow; no other differences.
    /// </summary>
    internal class CurvedDownArrowShape : FilledShape
    {
        public CurvedDownArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public CurvedDownArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public CurvedDownArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// Id is not set here, so it stays -1. A distinct Id must be assigned before a second such
        /// shape goes into the same ShapeCollection.
        /// </summary>
        public CurvedDownArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CurvedDownArrow;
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
    /// Tagged LeftRightUpArrow; the last of the ten arrow classes.
    /// </summary>
    internal class LeftRightUpArrowShape : FilledShape
    {
        public LeftRightUpArrowShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public LeftRightUpArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public LeftRightUpArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// DrawingShape's defaults (opaque black line, zero line width) are applied before the
        /// points are stored.
        /// </summary>
        public LeftRightUpArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.LeftRightUpArrow;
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
