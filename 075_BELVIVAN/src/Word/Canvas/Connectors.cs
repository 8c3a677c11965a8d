/*
 * Defines connector shape kinds for the canvas, built the same way as the callouts. Each class is
 * a FilledShape whose constructors all route through one that takes an IShapeContainer and four
 * integer coordinates. That constructor stores StartPoint and EndPoint in argument order.
 * ShapeType is the only member that differs between classes, and AnchorType is Default throughout.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // straight connector shape
    internal class StraightConnector1Shape : FilledShape
    {
        /// <summary>
        /// Creates a connector with no container, running from (0,0) to (-1,-1).
        /// </summary>
        public StraightConnector1Shape() 
            : this(null,0,0,-1,-1)
        { }

        /// <summary>
        /// Truncates each coordinate toward zero. For example, pt1 (2.5, 3.5) and pt2 (9.9, 0.1)
        /// give (2, 3) and (9, 0).
        /// </summary>
        public StraightConnector1Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public StraightConnector1Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        /// <summary>
        /// The base constructor takes the container first, and then the start and end are assigned
        /// in that order.
        /// </summary>
        public StraightConnector1Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports StraightConnector1.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.StraightConnector1;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // bent connector shape 2
    internal class BentConnector2Shape : FilledShape
    {
        public BentConnector2Shape() 
            : this(null,0,0,-1,-1)
        { }

        public BentConnector2Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public BentConnector2Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public BentConnector2Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports BentConnector2. The bent classes are built identically, so only this value tells
        /// them apart.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.BentConnector2;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // bent connector shape 3
    internal class BentConnector3Shape : FilledShape
    {
        public BentConnector3Shape() 
            : this(null,0,0,-1,-1)
        { }

        public BentConnector3Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public BentConnector3Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public BentConnector3Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports BentConnector3.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.BentConnector3;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // bent connector shape 4
    internal class BentConnector4Shape : FilledShape
    {
        public BentConnector4Shape() 
            : this(null,0,0,-1,-1)
        { }

        public BentConnector4Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public BentConnector4Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public BentConnector4Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports BentConnector4.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.BentConnector4;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // bent connector shape 5
    internal class BentConnector5Shape : FilledShape
    {
        public BentConnector5Shape() 
            : this(null,0,0,-1,-1)
        { }

        public BentConnector5Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public BentConnector5Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public BentConnector5Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            // The points are not reordered, so a connector drawn right to left keeps its start on
            // the right.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports BentConnector5.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.BentConnector5;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // curved connector shape 2
    internal class CurvedConnector2Shape : FilledShape
    {
        public CurvedConnector2Shape() 
            : this(null,0,0,-1,-1)
        { }

        public CurvedConnector2Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public CurvedConnector2Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        /// <summary>
        /// Accepts a null container, as the shorter overloads pass.
        /// </summary>
        public CurvedConnector2Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports CurvedConnector2.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.CurvedConnector2;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

}
