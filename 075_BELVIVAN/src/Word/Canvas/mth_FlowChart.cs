/*
 * Defines one small shape class for each curved connector and flowchart symbol, each deriving from
 * FilledShape and differing from the others only in the ShapeType value it reports. Each class
 * routes its three convenience constructors into one constructor taking a container and four
 * integer coordinates. That constructor passes the container to the FilledShape base and then sets
 * StartPoint and EndPoint, so base setup always comes before the points. Every class in the file
 * reports AnchorType.Default.
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
    /// <summary>
    /// Reports ShapeType.CurvedConnector3 and keeps no state of its own beyond the inherited
    /// StartPoint and EndPoint written by its constructor.
    /// </summary>
    class CurvedConnector3Shape : FilledShape
    {
        #region Constructor
        /// <summary>
        /// With no arguments there is no container and the shape spans from (0,0) to (-1,-1), one
        /// unit less than the start on each axis; nothing here reorders or clamps that pair.
        /// </summary>
        public CurvedConnector3Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Each double coordinate is cast to int, which truncates toward zero: pt1 (12.9, -3.7)
        /// becomes (12, -3). A double outside the int range gives an unspecified value in an
        /// unchecked context. The container is always null on this path.
        /// </summary>
        public CurvedConnector3Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        /// <summary>
        /// Chains to the container form with a null container. Coordinates are stored as given, so
        /// (50, 40, 10, 20) keeps an end point whose x and y are both smaller than the start's.
        /// </summary>
        public CurvedConnector3Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Every other constructor of this class ends here: the base receives the container,
        /// possibly null, and only then are StartPoint and EndPoint assigned, in that order.
        /// </summary>
        public CurvedConnector3Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        /// <summary>
        /// This value is the only member that changes from one class in this file to the next.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.CurvedConnector3;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Built the same way as the other curved connectors, but reports ShapeType.CurvedConnector4.
    /// </summary>
    class CurvedConnector4Shape : FilledShape
    {
        #region Constructor
        /// <summary>
        /// Gives a null container, start (0,0) and end (-1,-1) through the four-coordinate chain.
        /// </summary>
        public CurvedConnector4Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Truncation example: (0.99, 7.5) and (-0.5, 3.2) give start (0,7) and end (0,3), so small
        /// fractions on either side of zero both collapse to 0.
        /// </summary>
        public CurvedConnector4Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public CurvedConnector4Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// No check stops equal points: (5,5,5,5) stores the same start and end, a span of zero
        /// width and height.
        /// </summary>
        public CurvedConnector4Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Fixed per class; a new symbol class copies this file's pattern and changes only this
        /// member and the class name.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.CurvedConnector4;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Third curved connector variant; it reports ShapeType.CurvedConnector5.
    /// </summary>
    class CurvedConnector5Shape : FilledShape
    {
        #region Constructor
        public CurvedConnector5Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// pt1 (100.2, 40.8) and pt2 (160.6, 90.1) become (100,40) and (160,90), so the stored
        /// width is 60, not the 60.4 of the input.
        /// </summary>
        public CurvedConnector5Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public CurvedConnector5Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// The container is handed up before the points are written, so the base constructor runs
        /// while StartPoint and EndPoint still hold whatever the base gives them.
        /// </summary>
        public CurvedConnector5Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.CurvedConnector5;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartConnector; despite the name, it is built exactly like the filled
    /// symbols below it.
    /// </summary>
    class FlowChartConnectorShape : FilledShape
    {
        #region Constructor
        /// <summary>
        /// The chained defaults yield a null container and the fixed pair (0,0) to (-1,-1).
        /// </summary>
        public FlowChartConnectorShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Fractions are dropped, not rounded: 3.99 becomes 3 and -3.99 becomes -3.
        /// </summary>
        public FlowChartConnectorShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartConnectorShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Assigns StartPoint from (x1, y1) and EndPoint from (x2, y2) without swapping, so a drag
        /// that ends to the left keeps its direction.
        /// </summary>
        public FlowChartConnectorShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartConnector;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartOffpageConnector.
    /// </summary>
    class FlowChartOffpageConnectorShape : FilledShape
    {
        #region Constructor
        public FlowChartOffpageConnectorShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// No overload takes both a container and Points, so a shape built from Points starts with
        /// a null container.
        /// </summary>
        public FlowChartOffpageConnectorShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartOffpageConnectorShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// x1 = 30, y1 = 20, x2 = 130, y2 = 80 stores a start of (30,20) and an end of (130,80), a
        /// span 100 wide and 60 tall.
        /// </summary>
        public FlowChartOffpageConnectorShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartOffpageConnector;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartProcess.
    /// </summary>
    class FlowChartProcessShape : FilledShape
    {
        #region Constructor
        /// <summary>
        /// Same defaults as the other classes: no container, start (0,0), end (-1,-1).
        /// </summary>
        public FlowChartProcessShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartProcessShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartProcessShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Base construction with the container comes first; the two point assignments follow in
        /// start-then-end order.
        /// </summary>
        public FlowChartProcessShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartProcess;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartDecision.
    /// </summary>
    class FlowChartDecisionShape : FilledShape
    {
        #region Constructor
        public FlowChartDecisionShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Point (7.5, 7.5) and Point (7.4, 7.6) both truncate to (7,7), so two distinct inputs can
        /// yield equal start and end points.
        /// </summary>
        public FlowChartDecisionShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartDecisionShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Negative coordinates pass through unchanged: (-20, -10, 40, 30) stores a start left of
        /// and above the origin.
        /// </summary>
        public FlowChartDecisionShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartDecision;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartInputOutput.
    /// </summary>
    class FlowChartInputOutputShape : FilledShape
    {
        #region Constructor
        public FlowChartInputOutputShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartInputOutputShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        /// <summary>
        /// Chains with a null container, so the shape has no owner until something outside these
        /// constructors supplies one.
        /// </summary>
        public FlowChartInputOutputShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Each Point is built from two ints, so the stored X and Y are whole numbers even though
        /// Point holds doubles.
        /// </summary>
        public FlowChartInputOutputShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartInputOutput;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartPredefinedProcess.
    /// </summary>
    class FlowChartPredefinedProcessShape : FilledShape
    {
        #region Constructor
        public FlowChartPredefinedProcessShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Example: (10.2, 20.8) and (90.9, 60.1) give start (10,20) and end (90,60).
        /// </summary>
        public FlowChartPredefinedProcessShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartPredefinedProcessShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Sets the container through the base first, then writes both points, as in every class in
        /// this file.
        /// </summary>
        public FlowChartPredefinedProcessShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartPredefinedProcess;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartInternalStorage.
    /// </summary>
    class FlowChartInternalStorageShape : FilledShape
    {
        #region Constructor
        public FlowChartInternalStorageShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Truncation applies to each coordinate on its own, so a point at (0.5, 100.5) becomes (0,
        /// 100).
        /// </summary>
        public FlowChartInternalStorageShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartInternalStorageShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// The stored points keep the argument order: x2 less than x1 gives an end to the left of
        /// the start.
        /// </summary>
        public FlowChartInternalStorageShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartInternalStorage;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartDocument.
    /// </summary>
    class FlowChartDocumentShape : FilledShape
    {
        #region Constructor
        public FlowChartDocumentShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Passes null as the container and truncated coordinates to the four-integer chain.
        /// </summary>
        public FlowChartDocumentShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartDocumentShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Example: (0, 0, 200, 100) stores start (0,0) and end (200,100), a 200 by 100 span.
        /// </summary>
        public FlowChartDocumentShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartDocument;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartMultidocument.
    /// </summary>
    class FlowChartMultidocumentShape : FilledShape
    {
        #region Constructor
        public FlowChartMultidocumentShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartMultidocumentShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        /// <summary>
        /// Same as the container constructor with null; no coordinate range is checked, so
        /// int.MaxValue is stored as given.
        /// </summary>
        public FlowChartMultidocumentShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// The container goes to FilledShape before the points are assigned; the arguments
        /// themselves are not changed.
        /// </summary>
        public FlowChartMultidocumentShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartMultidocument;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartTerminator.
    /// </summary>
    class FlowChartTerminatorShape : FilledShape
    {
        #region Constructor
        public FlowChartTerminatorShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// pt1 (-1.9, -1.9) truncates to (-1,-1), one unit closer to zero than floor would give.
        /// </summary>
        public FlowChartTerminatorShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartTerminatorShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Writes start then end from the four integers after base construction.
        /// </summary>
        public FlowChartTerminatorShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartTerminator;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartPreparation.
    /// </summary>
    class FlowChartPreparationShape : FilledShape
    {
        #region Constructor
        /// <summary>
        /// No container; start (0,0) and end (-1,-1) come from the chained call.
        /// </summary>
        public FlowChartPreparationShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartPreparationShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartPreparationShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// (15, 15, 15, 60) stores a zero-width span 45 units tall; the constructor does not reject
        /// it.
        /// </summary>
        public FlowChartPreparationShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartPreparation;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartManualInput.
    /// </summary>
    class FlowChartManualInputShape : FilledShape
    {
        #region Constructor
        public FlowChartManualInputShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Doubles like 42.0 convert exactly; only fractional parts are lost, so (42.0, 8.75)
        /// becomes (42, 8).
        /// </summary>
        public FlowChartManualInputShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartManualInputShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// The container is stored by the base before StartPoint and EndPoint are set from the
        /// arguments.
        /// </summary>
        public FlowChartManualInputShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartManualInput;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartManualOperation.
    /// </summary>
    class FlowChartManualOperationShape : FilledShape
    {
        #region Constructor
        public FlowChartManualOperationShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Both points go through the same int cast, so the stored width and height are differences
        /// of truncated values, not truncated differences.
        /// </summary>
        public FlowChartManualOperationShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartManualOperationShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// (60, 10, 20, 50) keeps start (60,10) and end (20,50) without swapping.
        /// </summary>
        public FlowChartManualOperationShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartManualOperation;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartPunchedCard.
    /// </summary>
    class FlowChartPunchedCardShape : FilledShape
    {
        #region Constructor
        public FlowChartPunchedCardShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Example: (5.6, 5.6) and (25.6, 15.6) become (5,5) and (25,15), a 20 by 10 span.
        /// </summary>
        public FlowChartPunchedCardShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartPunchedCardShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Hands the container to FilledShape, then sets the two corners from the integers in
        /// argument order.
        /// </summary>
        public FlowChartPunchedCardShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartPunchedCard;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartPunchedTape.
    /// </summary>
    class FlowChartPunchedTapeShape : FilledShape
    {
        #region Constructor
        public FlowChartPunchedTapeShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartPunchedTapeShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        /// <summary>
        /// Uses a null container; the four integers reach the final constructor unchanged.
        /// </summary>
        public FlowChartPunchedTapeShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        public FlowChartPunchedTapeShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartPunchedTape;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartSummingJunction.
    /// </summary>
    class FlowChartSummingJunctionShape : FilledShape
    {
        #region Constructor
        public FlowChartSummingJunctionShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// pt2 (-0.9, 0.9) truncates to (0,0), the same as the default start point.
        /// </summary>
        public FlowChartSummingJunctionShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartSummingJunctionShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Base construction runs first; equal or reversed corners are stored as given.
        /// </summary>
        public FlowChartSummingJunctionShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartSummingJunction;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartOr.
    /// </summary>
    class FlowChartOrShape : FilledShape
    {
        #region Constructor
        public FlowChartOrShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartOrShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        /// <summary>
        /// Chains with null; (0, 0, -1, -1) here matches what the parameterless constructor
        /// produces.
        /// </summary>
        public FlowChartOrShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        public FlowChartOrShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartOr;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartCollate.
    /// </summary>
    class FlowChartCollateShape : FilledShape
    {
        #region Constructor
        public FlowChartCollateShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Example: (33.3, 66.6) and (99.9, 133.3) become (33,66) and (99,133).
        /// </summary>
        public FlowChartCollateShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartCollateShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        public FlowChartCollateShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartCollate;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartSort.
    /// </summary>
    class FlowChartSortShape : FilledShape
    {
        #region Constructor
        public FlowChartSortShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartSortShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartSortShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// (100, 100, 100, 100) stores one point twice, a span of zero size; nothing here raises an
        /// error.
        /// </summary>
        public FlowChartSortShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartSort;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartExtract.
    /// </summary>
    class FlowChartExtractShape : FilledShape
    {
        #region Constructor
        public FlowChartExtractShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Fractions are discarded toward zero, so x = 99.999 stores as 99, not 100.
        /// </summary>
        public FlowChartExtractShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartExtractShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        public FlowChartExtractShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartExtract;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartMerge.
    /// </summary>
    class FlowChartMergeShape : FilledShape
    {
        #region Constructor
        public FlowChartMergeShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartMergeShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartMergeShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// The container can be null here; the base receives it before the points are assigned.
        /// </summary>
        public FlowChartMergeShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartMerge;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartOfflineStorage.
    /// </summary>
    class FlowChartOfflineStorageShape : FilledShape
    {
        #region Constructor
        public FlowChartOfflineStorageShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Example: (1.5, -2.5) and (11.5, 7.5) give start (1,-2) and end (11,7), a span 10 wide
        /// and 9 tall.
        /// </summary>
        public FlowChartOfflineStorageShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartOfflineStorageShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        public FlowChartOfflineStorageShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartOfflineStorage;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartOnlineStorage.
    /// </summary>
    class FlowChartOnlineStorageShape : FilledShape
    {
        #region Constructor
        public FlowChartOnlineStorageShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartOnlineStorageShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartOnlineStorageShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Stores start (x1, y1) and end (x2, y2) after the base has taken the container.
        /// </summary>
        public FlowChartOnlineStorageShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartOnlineStorage;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartMagneticTape.
    /// </summary>
    class FlowChartMagneticTapeShape : FilledShape
    {
        #region Constructor
        public FlowChartMagneticTapeShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartMagneticTapeShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        /// <summary>
        /// Equivalent to passing null as the container to the five-argument constructor.
        /// </summary>
        public FlowChartMagneticTapeShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        public FlowChartMagneticTapeShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartMagneticTape;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartMagneticDisk.
    /// </summary>
    class FlowChartMagneticDiskShape : FilledShape
    {
        #region Constructor
        public FlowChartMagneticDiskShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// (10.9, 10.9) and (10.1, 10.1) both become (10,10), so the stored span has zero size.
        /// </summary>
        public FlowChartMagneticDiskShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartMagneticDiskShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        public FlowChartMagneticDiskShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        internal override ShapeType ShapeType => ShapeType.FlowChartMagneticDisk;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }

    /// <summary>
    /// Reports ShapeType.FlowChartMagneticDrum, the last symbol class in this file.
    /// </summary>
    class FlowChartMagneticDrumShape : FilledShape
    {
        #region Constructor
        public FlowChartMagneticDrumShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FlowChartMagneticDrumShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }


        public FlowChartMagneticDrumShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Like every class here, it runs the FilledShape base with the container and then writes
        /// the start and end points from the integers.
        /// </summary>
        public FlowChartMagneticDrumShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Keeps this class apart from the others; its AnchorType below is the same Default value
        /// they all report.
        /// </summary>
        internal override ShapeType ShapeType => ShapeType.FlowChartMagneticDrum;


        internal override AnchorType AnchorType => AnchorType.Default;
        #endregion
    }
}
