/*
 * Defines the callout shape kinds for the canvas. Each one is a FilledShape subclass, and the
 * classes differ only in the ShapeType value they report. In every class, three convenience
 * constructors pass their arguments to one constructor that takes an IShapeContainer. That
 * constructor hands the container to the base class and then stores two points as StartPoint and
 * EndPoint. AnchorType is Default in every class here, so ShapeType is the only member that tells
 * one callout from another. A new callout kind would be a copy of one class with a new ShapeType
 * member returned.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    // accent callout shape 1
    internal class AccentCallout1Shape : FilledShape
    {
        /// <summary>
        /// Builds a shape with no container, with StartPoint at (0,0) and EndPoint at (-1,-1). The
        /// end therefore sits one unit left of and above the start until a caller sets real points.
        /// </summary>
        public AccentCallout1Shape() 
            : this(null,0,0,-1,-1)
        { }

        /// <summary>
        /// Each double coordinate is cast to int, which truncates toward zero, so (10.7, -3.9)
        /// becomes (10, -3). Fractional positions are lost before the points are rebuilt.
        /// </summary>
        public AccentCallout1Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        /// <summary>
        /// Same as the container overload with a null container, so the shape is created without
        /// being attached to any IShapeContainer.
        /// </summary>
        public AccentCallout1Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        /// <summary>
        /// Every other constructor ends here. The base constructor receives the container and runs
        /// first, and only after it returns are StartPoint and EndPoint assigned.
        /// </summary>
        public AccentCallout1Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            // The points are stored exactly as passed, with no swap or normalization, so EndPoint
            // may lie above or to the left of StartPoint.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Identifies this class as AccentCallout1 to any code that switches on ShapeType. The rest
        /// of the class body is the same as in the other callout classes.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.AccentCallout1;

        /// <summary>
        /// Default, as for every shape in this file.
        /// </summary>
        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // accent callout shape 2
    internal class AccentCallout2Shape : FilledShape
    {
        /// <summary>
        /// Lets a shape be created before its position is known. It still goes through the
        /// container constructor with null, so both points are assigned.
        /// </summary>
        public AccentCallout2Shape() 
            : this(null,0,0,-1,-1)
        { }

        /// <summary>
        /// Coordinates from the WPF Point are truncated to int and then widened back to double when
        /// StartPoint and EndPoint are rebuilt, so only whole units survive.
        /// </summary>
        public AccentCallout2Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public AccentCallout2Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public AccentCallout2Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports AccentCallout2. If this line were left unchanged in a copied class, two classes
        /// would report the same kind.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.AccentCallout2;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // accent callout shape 3
    internal class AccentCallout3Shape : FilledShape
    {
        /// <summary>
        /// No constructor validates its arguments, so the (0,0) to (-1,-1) defaults and any pair a
        /// caller supplies are accepted as they are.
        /// </summary>
        public AccentCallout3Shape() 
            : this(null,0,0,-1,-1)
        { }

        public AccentCallout3Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public AccentCallout3Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        /// <summary>
        /// A null container is accepted here and passed straight to the base constructor, and the
        /// three shorter overloads rely on that.
        /// </summary>
        public AccentCallout3Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports AccentCallout3.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.AccentCallout3;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // border callout shape 1
    internal class BorderCallout1Shape : FilledShape
    {
        public BorderCallout1Shape() 
            : this(null,0,0,-1,-1)
        { }

        /// <summary>
        /// pt1 becomes StartPoint and pt2 becomes EndPoint. The argument order is kept rather than
        /// sorted into top-left and bottom-right.
        /// </summary>
        public BorderCallout1Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public BorderCallout1Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        /// <summary>
        /// Assigns both points after base(container) returns, so they are set before any caller
        /// code sees the new object.
        /// </summary>
        public BorderCallout1Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports BorderCallout1.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.BorderCallout1;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // border callout shape 2
    internal class BorderCallout2Shape : FilledShape
    {
        /// <summary>
        /// With these defaults, x2 - x1 and y2 - y1 are both -1, so any width computed as end minus
        /// start comes out negative.
        /// </summary>
        public BorderCallout2Shape() 
            : this(null,0,0,-1,-1)
        { }

        public BorderCallout2Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        /// <summary>
        /// Integer coordinates convert to double without loss, unlike the Point overload, which
        /// truncates.
        /// </summary>
        public BorderCallout2Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public BorderCallout2Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports BorderCallout2.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.BorderCallout2;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // border callout shape 3
    internal class BorderCallout3Shape : FilledShape
    {
        public BorderCallout3Shape() 
            : this(null,0,0,-1,-1)
        { }

        /// <summary>
        /// Truncation example: pt1 (4.2, 8.9) and pt2 (120.5, 60.0) give StartPoint (4, 8) and
        /// EndPoint (120, 60).
        /// </summary>
        public BorderCallout3Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public BorderCallout3Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        /// <summary>
        /// The container goes only to the base class; this class declares no fields of its own.
        /// </summary>
        public BorderCallout3Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports BorderCallout3.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.BorderCallout3;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // accent border callout shape 1
    internal class AccentBorderCallout1Shape : FilledShape
    {
        public AccentBorderCallout1Shape() 
            : this(null,0,0,-1,-1)
        { }

        /// <summary>
        /// Negative doubles also truncate toward zero, so -0.8 becomes 0, not -1.
        /// </summary>
        public AccentBorderCallout1Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public AccentBorderCallout1Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public AccentBorderCallout1Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports AccentBorderCallout1.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.AccentBorderCallout1;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // accent border callout shape 2
    internal class AccentBorderCallout2Shape : FilledShape
    {
        public AccentBorderCallout2Shape() 
            : this(null,0,0,-1,-1)
        { }

        public AccentBorderCallout2Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        /// <summary>
        /// Goes through the container overload with null, so a shape built this way starts with a
        /// null container.
        /// </summary>
        public AccentBorderCallout2Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public AccentBorderCallout2Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports AccentBorderCallout2.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.AccentBorderCallout2;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // accent border callout shape 3
    internal class AccentBorderCallout3Shape : FilledShape
    {
        public AccentBorderCallout3Shape() 
            : this(null,0,0,-1,-1)
        { }

        /// <summary>
        /// Coordinates are not range-checked before the cast. In an unchecked context, C# gives an
        /// unspecified int for NaN or out-of-range doubles instead of throwing.
        /// </summary>
        public AccentBorderCallout3Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public AccentBorderCallout3Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public AccentBorderCallout3Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports AccentBorderCallout3.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.AccentBorderCallout3;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // wedge rectangular callout
    internal class WedgeRectCalloutShape : FilledShape
    {
        /// <summary>
        /// Creates the wedge callout with a null container and points (0,0) and (-1,-1).
        /// </summary>
        public WedgeRectCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public WedgeRectCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public WedgeRectCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public WedgeRectCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports WedgeRectCallout. The three wedge classes differ from each other only in this
        /// value.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.WedgeRectCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // wedge rounded rectangle callout shape
    internal class WedgeRRectCalloutShape : FilledShape
    {
        public WedgeRRectCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        /// <summary>
        /// Truncates both points to whole units before delegating.
        /// </summary>
        public WedgeRRectCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public WedgeRRectCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public WedgeRRectCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports WedgeRRectCallout.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.WedgeRRectCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // wedge ellipse callout shape
    internal class WedgeEllipseCalloutShape : FilledShape
    {
        public WedgeEllipseCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public WedgeEllipseCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public WedgeEllipseCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        /// <summary>
        /// Stores the two points given by the caller. This class does nothing else with them.
        /// </summary>
        public WedgeEllipseCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports WedgeEllipseCallout.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.WedgeEllipseCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // left arrow callout shape
    internal class LeftArrowCalloutShape : FilledShape
    {
        public LeftArrowCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public LeftArrowCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public LeftArrowCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public LeftArrowCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports LeftArrowCallout. The arrow's direction is carried only by this value, since the
        /// constructors match those of the other arrow callouts.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.LeftArrowCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // right arrow callout shape
    internal class RightArrowCalloutShape : FilledShape
    {
        public RightArrowCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public RightArrowCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public RightArrowCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public RightArrowCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports RightArrowCallout.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.RightArrowCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // up arrow callout shape
    internal class UpArrowCalloutShape : FilledShape
    {
        public UpArrowCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public UpArrowCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public UpArrowCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public UpArrowCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports UpArrowCallout.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.UpArrowCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // down arrow callout shape
    internal class DownArrowCalloutShape : FilledShape
    {
        public DownArrowCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public DownArrowCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public DownArrowCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public DownArrowCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports DownArrowCallout.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.DownArrowCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // left right arrow callout shape
    internal class LeftRightArrowCalloutShape : FilledShape
    {
        public LeftRightArrowCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public LeftRightArrowCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public LeftRightArrowCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public LeftRightArrowCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports LeftRightArrowCallout.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.LeftRightArrowCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // up down arrow callout shape
    internal class UpDownArrowCalloutShape : FilledShape
    {
        public UpDownArrowCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public UpDownArrowCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public UpDownArrowCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public UpDownArrowCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports UpDownArrowCallout.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.UpDownArrowCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // quad arrow callout shape
    internal class QuadArrowCalloutShape : FilledShape
    {
        public QuadArrowCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public QuadArrowCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public QuadArrowCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public QuadArrowCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports QuadArrowCallout.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.QuadArrowCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // cloud callout shape
    internal class CloudCalloutShape : FilledShape
    {
        public CloudCalloutShape() 
            : this(null,0,0,-1,-1)
        { }

        public CloudCalloutShape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public CloudCalloutShape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public CloudCalloutShape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports CloudCallout.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.CloudCallout;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // callout shape with 90 degree angle
    internal class Callout90Shape : FilledShape
    {
        public Callout90Shape() 
            : this(null,0,0,-1,-1)
        { }

        public Callout90Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public Callout90Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public Callout90Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports Callout90.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.Callout90;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // accent callout shape with 90 degree angle
    internal class AccentCallout90Shape : FilledShape
    {
        public AccentCallout90Shape() 
            : this(null,0,0,-1,-1)
        { }

        public AccentCallout90Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public AccentCallout90Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public AccentCallout90Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports AccentCallout90.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.AccentCallout90;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // bordered callout with 90 deg angle
    internal class BorderCallout90Shape : FilledShape
    {
        public BorderCallout90Shape() 
            : this(null,0,0,-1,-1)
        { }

        public BorderCallout90Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public BorderCallout90Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public BorderCallout90Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports BorderCallout90.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.BorderCallout90;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

    // accent bordered callout with 90 deg
    internal class AccentBorderCallout90Shape : FilledShape
    {
        public AccentBorderCallout90Shape() 
            : this(null,0,0,-1,-1)
        { }

        public AccentBorderCallout90Shape(Point pt1, Point pt2) 
            : this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y)
        { }

        public AccentBorderCallout90Shape(int x1, int y1, int x2, int y2) 
            : this(null,x1,y1,x2,y2)
        { }

        public AccentBorderCallout90Shape(IShapeContainer container, int x1, int y1, int x2, int y2) 
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Reports AccentBorderCallout90, the last kind in this file.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.AccentBorderCallout90;

        internal override AnchorType AnchorType => AnchorType.Default;
    }

}
