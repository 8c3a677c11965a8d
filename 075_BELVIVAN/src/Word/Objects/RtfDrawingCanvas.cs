/*
 * Holds a drawing canvas that groups vector shapes for an RTF document and converts primitives
 * such as lines, polygons, curves, arcs, pies, rectangles, ellipses, text boxes and images into
 * RtfShape entries. Most Get* builders first scan the shape list for an existing shape of the same
 * kind and bounds and return it, so drawing the same primitive twice does not duplicate it.
 * AddShape places a PictureFrame group shape at index 0 before the first real shape, and Write
 * refreshes that entry's bounds and numbers every shape before serializing. Read parses the
 * shpgrp/shpinst control words back into position, flow and relation settings, and the private
 * Parameters property carries the group bounds and flags to and from the shape property
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Text;
using System.Xml;
using System.IO;
using BELVIVAN.Word.Canvas;

namespace BELVIVAN.Word.Objects
{
    /// <summary>
    /// Canvas field whose shape list always begins with the group frame once AddShape has run;
    /// shapes loaded through Read are added directly to the list, so that path creates no group
    /// frame of its own.
    /// </summary>
    internal class RtfDrawingCanvas : RtfField, IDocumentContent, IContent
    {
        /// <summary>
        /// Process-wide counter shared by every canvas; each constructor bumps it by one and takes
        /// the new value as its Id, so the first canvas gets 0x400 + 1 = 1025.
        /// </summary>
        internal static int ShapeIdentifier = 0x400;

        /// <summary>
        /// Set true by Init and cleared when Read meets the noproof control word.
        /// </summary>
        private bool _proof;
        /// <summary>
        /// Ordered shape list; index 0 is treated by Write as the group frame whose bounds track
        /// the Group* properties.
        /// </summary>
        private RtfShapeCollection _shapes;
        /// <summary>
        /// Client rectangle edges in the canvas's own coordinate units; Width and Height are
        /// derived from them rather than stored.
        /// </summary>
        private float _left, _top, _right, _bottom;
        /// <summary>
        /// Raw render-area edges; the Group* getters widen them so the group area never ends up
        /// smaller than the client rectangle.
        /// </summary>
        private float _groupLeft, _groupTop, _groupRight, _groupBottom;
        private bool _flipHorizontal, _flipVertical, _lockAspectRatio = true;
        private float _posHorizontal, _posVertical;
        private RtfCanvasRelationEnum _posRelHoriz = RtfCanvasRelationEnum.Para, _posRelVert = RtfCanvasRelationEnum.Para;
        /// <summary>
        /// Layout flags default to pseudo-inline, laid out in a cell and locked in position and
        /// rotation, with overlap and behind-text off until Read or Parameters changes them.
        /// </summary>
        private bool _allowOverlap, _behindDocument, _pseudoInline = true, _layoutInCell = true, _lockPosition = true, _lockRotation = true;
        private ZIndexType _zIndex = ZIndexType.Top;
        private RtfCanvasFlowEnum _canvasFlow = RtfCanvasFlowEnum.Default;

        /// <summary>
        /// A null owner throws ArgumentNullException; otherwise the shape collection is created
        /// before Init assigns the identifier.
        /// </summary>
        public RtfDrawingCanvas(RtfObject owner) : base(owner)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            // The collection is given this canvas as its owner, so shapes added to it belong to
            // the canvas.
            _shapes = new RtfShapeCollection(this);
            Init();
        }

        private void Init()
        {
            _proof = true;
            // Increments the shared counter and stores the result as Id in one step, so two
            // canvases created in a row get consecutive ids such as 1025 and 1026.
            Id = ShapeIdentifier = ShapeIdentifier + 1;
        }

        /// <summary>
        /// Gets the drawing canvas identifier.
        /// </summary>
        public int Id { get; internal set; }

        /// <summary>
        /// Gets or sets the drawing canvas name.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets or sets the client rectangle of drawing canvas.
        /// </summary>
        public Rect Rectangle
        {
            // Builds the Rect from the client edges; width and height come out negative if Right
            // or Bottom were set below Left or Top.
            get
            {
                float l = Left, t = Top, r = Right, b = Bottom;
                float w = r - l;
                float h = b - t;
                return new Rect(l, t, w, h);
            }
            // Sets the client edges and the raw group edges to the same values, so afterwards the
            // render area matches the client rectangle until something widens it.
            set
            {
                Left = (float)value.Left;
                Top = (float)value.Top;
                Right = (float)value.Right;
                Bottom = (float)value.Bottom;

                GroupLeft = (float)value.Left;
                GroupTop = (float)value.Top;
                GroupRight = (float)value.Right;
                GroupBottom = (float)value.Bottom;
            }
        }

        /// <summary>
        /// Gets the shape collection.
        /// </summary>
        public RtfShapeCollection Shapes { get { return _shapes; } }

        /// <summary>
        /// Adds a specified drawing shape.
        /// </summary>
        /// <param name="drawingShape">The drawing shape to add.</param>
        /// <returns>A drawing shape object.</returns>
        public RtfShape AddShape(DrawingShape drawingShape)
        {
            // Wraps the caller's drawing shape in an RtfShape and routes it through the internal
            // AddShape, which inserts the group frame first when the list is empty.
            RtfShape shape = new RtfShape(this, drawingShape);
            return AddShape(shape);
        }

        /// <summary>
        /// Gets and sets the left edge of the client rectangle of the drawing canvas.
        /// </summary>
        public float Left { get { return _left; } set { _left = value; } }

        /// <summary>
        /// Gets and sets the top edge of the client rectangle of the drawing canvas.
        /// </summary>
        public float Top { get { return _top; } set { _top = value; } }

        /// <summary>
        /// Gets and sets the right edge of the client rectangle of the drawing canvas.
        /// </summary>
        public float Right { get { return _right; } set { _right = value; } }

        /// <summary>
        /// Gets and sets the bottom edge of the client rectangle of the drawing canvas.
        /// </summary>
        public float Bottom { get { return _bottom; } set { _bottom = value; } }

        /// <summary>
        /// Gets the width of the client rectangle of the drawing canvas.
        /// </summary>
        public float Width { get { return _right - _left; } }

        /// <summary>
        ///  Gets the height of the client rectangle of the drawing canvas.
        /// </summary>
        public float Height { get { return _bottom - _top; } }

        /// <summary>
        /// Gets and sets the left edge of the render area on the drawing canvas.
        /// </summary>
        public float GroupLeft
        {
            // Returns the smaller of the stored group left and the client Left. For example, a
            // stored group left of 30 with Left 10 yields 10; the right and bottom getters use Max
            // the same way.
            get { return Math.Min(_groupLeft, Left); }
            set { _groupLeft = value; }
        }

        /// <summary>
        /// Gets and sets the top edge of the render area on the drawing canvas.
        /// </summary>
        public float GroupTop { get { return Math.Min(_groupTop, Top); } set { _groupTop = value; } }


        /// <summary>
        /// Gets and sets the right edge of the render area on the drawing canvas.
        /// </summary>
        public float GroupRight { get { return Math.Max(_groupRight, Right); } set { _groupRight = value; } }

        /// <summary>
        /// Gets and sets the bottom edge of the render area on the drawing canvas.
        /// </summary>
        public float GroupBottom { get { return Math.Max(_groupBottom, Bottom); } set { _groupBottom = value; } }

        /// <summary>
        /// Gets or sets a value that indicates whether this drawing object is flipped horizontally.
        /// </summary>
        public bool IsFlipHorizontal { get { return _flipHorizontal; } set { _flipHorizontal = value; } }

        /// <summary>
        /// Gets or sets a value that indicates whether this drawing object is flipped vertically.
        /// </summary>
        public bool IsFlipVertical { get { return _flipVertical; } set { _flipVertical = value; } }

        /// <summary>
        /// Defaults to true and is carried out through Parameters as fLockAspectRatio.
        /// </summary>
        internal bool IsLockAspectRatio { get { return _lockAspectRatio; } set { _lockAspectRatio = value; } }

        /// <summary>
        /// Gets or sets the horizontal position of the drawing object.
        /// </summary>
        public float HorizontalPosition { get { return _posHorizontal; } set { _posHorizontal = value; } }

        /// <summary>
        /// Gets or sets the horizontal reference point from which the drawing object is positioned.
        /// </summary>
        public RtfCanvasRelationEnum HorizontalPositionRelation { get { return _posRelHoriz; } set { _posRelHoriz = value; } }

        /// <summary>
        /// Gets or sets the vertical position of the drawing object.
        /// </summary>
        public float VerticalPosition { get { return _posVertical; } set { _posVertical = value; } }

        /// <summary>
        /// Gets or sets the vertical reference point from which the drawing object is positioned.
        /// </summary>
        public RtfCanvasRelationEnum VerticalPositionRelation { get { return _posRelVert; } set { _posRelVert = value; } }

        /// <summary>
        /// Defaults to false and is exchanged only through the fAllowOverlap entry of Parameters.
        /// </summary>
        internal bool IsAllowOverlap { get { return _allowOverlap; } set { _allowOverlap = value; } }

        /// <summary>
        /// Gets or sets a value that indicates whether this drawing object is displayed behind document text.
        /// </summary>
        public bool IsBehindDocument { get { return _behindDocument; } set { _behindDocument = value; } }

        /// <summary>
        /// Defaults to true; written as fPseudoInline and restored from the same key.
        /// </summary>
        internal bool IsPseudoInline { get { return _pseudoInline; } set { _pseudoInline = value; } }

        /// <summary>
        /// Defaults to true; carried through Parameters under fLayoutInCell.
        /// </summary>
        internal bool IsLayoutInCell { get { return _layoutInCell; } set { _layoutInCell = value; } }

        /// <summary>
        /// Defaults to true; carried through Parameters under fLockPosition.
        /// </summary>
        internal bool IsLockPosition { get { return _lockPosition; } set { _lockPosition = value; } }

        /// <summary>
        /// Defaults to true; carried through Parameters under fLockRotation.
        /// </summary>
        internal bool IsLockRotation { get { return _lockRotation; } set { _lockRotation = value; } }

        /// <summary>
        /// Starts at ZIndexType.Top; neither Read, Write nor Parameters touches it.
        /// </summary>
        internal ZIndexType ZIndex { get { return _zIndex; } set { _zIndex = value; } }

        /// <summary>
        /// InText is not written as its own shpwr value; Write emits Default plus shpwrk 1 for it,
        /// and Read maps shpwrk 1 back to InText.
        /// </summary>
        internal RtfCanvasFlowEnum CanvasFlow { get { return _canvasFlow; } set { _canvasFlow = value; } }

        /// <summary>
        /// Creates a bare shape of the requested type and adds it through the shared AddShape path,
        /// so the group frame rule and line rule both apply.
        /// </summary>
        internal RtfShape AddShape(ShapeType type)
        {
            RtfShape shape = new RtfShape(this, type);
            return AddShape(shape);
        }

        /// <summary>
        /// Inserts the group frame on the first add, turns off the outline for text boxes and
        /// picture frames, appends the shape and returns the same instance.
        /// </summary>
        internal RtfShape AddShape(RtfShape shape)
        {
            // Only an empty list gets a group frame, so the frame stays at index 0 and Write can
            // update it by position.
            if (_shapes.Count == 0)
            {
                // The group frame takes the widened Group* bounds at the moment of the first add;
                // Write later refreshes these edges in case the canvas grew.
                RtfShape group = new RtfShape(this, ShapeType.PictureFrame);
                group.Left = GroupLeft;
                group.Top = GroupTop;
                group.Right = GroupRight;
                group.Bottom = GroupBottom;
                group.IsLockText = true;
                group.IsShadow = true;
                group.Is3D = true;
                group.IsConsistOfLines = true;
                group.IsFill = true;
                group.IsNoFillHitTest = true;
                group.IsLine = false;
                group.IsPreferRelativeResize = false;
                _shapes.Add(group);
            }
            // Text boxes and picture frames never keep an outline; the flag is cleared before the
            // shape joins the list.
            if (shape.ShapeType == ShapeType.TextBox || shape.ShapeType == ShapeType.PictureFrame)
            {
                shape.IsLine = false;
            }
            _shapes.Add(shape);
            return shape;
        }

        /// <summary>
        /// Convenience overload that passes no template shape, so the bounds come only from the
        /// points.
        /// </summary>
        internal RtfShape GetPolyShape(Point[] pts)
        {
            return GetPolyShape(null, pts);
        }
        /// <summary>
        /// Turns a point array with one type byte per point into a segment code list; types must be
        /// at least as long as points because it is indexed with the same i.
        /// </summary>
        internal RtfShape GetPolyShape(Point[] points, byte[] types, bool close)
        {
            // Gets or reuses the untyped shape sized to the points before the segment codes are
            // built for it.
            RtfShape shape = GetPolyShape(null, points);
            var segments = new List<int>();
            for (int i = 0; i < points.Length; i++)
            {
                var type = types[i];
                switch (type)
                {
                    // These two type bytes add no segment entry and do not end the walk.
                    case 0x07:
                    case 0x20:
                        continue;
                    // Type 0x00 opens the path with the 0x4000 code.
                    case 0x00:
                        segments.Add(0x4000);
                        break;
                    // When the first point is already type 0x01 the opening 0x4000 code is emitted
                    // first, so every segment list starts the same way.
                    case 0x01:
                        if (i == 0)
                        {
                            segments.Add(0x4000);
                        }
                        segments.Add(0xac00);
                        segments.Add(0x0001);
                        break;
                    // Type 0x03 emits a single 0xad00/0x2001 pair and skips the next two points,
                    // so three points share one entry.
                    case 0x03:
                        if (i == 0)
                        {
                            segments.Add(0x4000);
                        }
                        segments.Add(0xad00);
                        segments.Add(0x2001);
                        i += 2;
                        break;
                    // The 0x8x bytes emit the same pairs as their low-bit forms but never add a
                    // leading 0x4000 code.
                    case 0x80:
                        segments.Add(0xac00);
                        segments.Add(0x0001);
                        break;
                    // 0x81 and 0x83 also set close, so the figure is closed even when the caller
                    // passed false.
                    case 0x81:
                        close = true;
                        segments.Add(0xac00);
                        segments.Add(0x0001);
                        break;
                    case 0x83:
                        close = true;
                        segments.Add(0xad00);
                        segments.Add(0x2001);
                        break;
                    default:
                        break;
                }
            }
            // Example: types {0x00, 0x01, 0x01, 0x81} give 0x4000, three 0xac00/0x0001 pairs, then
            // 0xac00, 0x6001 because 0x81 set close, and finally 0x8000, for ten entries.
            if (close)
            {
                segments.Add(0xac00);
                segments.Add(0x6001);
            }
            segments.Add(0x8000);
            SetPoly(shape, points, segments.ToArray());
            return shape;
        }


        /// <summary>
        /// Computes the bounding box of the points, optionally starting from the template's
        /// rectangle, then either merges into an untyped shape with identical bounds or adds a new
        /// one sized to the box.
        /// </summary>
        internal RtfShape GetPolyShape(RtfShape shape, Point[] pts)
        {
            // A value of -1 means the edge is not yet set, so the first point always sets left and
            // top, and right and bottom grow from -1.
            float l = -1f, t = -1f, r = -1f, b = -1f;
            if (shape != null)
            {
                // A template with a non-empty rectangle seeds the box, so the result covers both
                // the template area and the points.
                if (!shape.Rectangle.IsEmpty)
                {
                    l = shape.Left;
                    t = shape.Top;
                    r = shape.Right;
                    b = shape.Bottom;
                }
            }
            // Example: points (10,20), (30,5) and (15,40) with no template give left 10, top 5,
            // right 30, bottom 40.
            for (int i = 0; i < pts.Length; i++)
            {
                if (pts[i].X < l || l == -1)
                    l = (float)pts[i].X;
                if (pts[i].X > r)
                    r = (float)pts[i].X;
                if (pts[i].Y < t || t == -1)
                    t = (float)pts[i].Y;
                if (pts[i].Y > b)
                    b = (float)pts[i].Y;
            }
            // Only shapes of type None are candidates, so rectangles, lines or text boxes with the
            // same bounds are never reused here.
            for (int i = 0; i < _shapes.Count; i++)
            {
                if (_shapes[i].ShapeType == ShapeType.None && _shapes[i].IsRectangleEqual(l, t, r, b))
                {
                    // Merging keeps the wider line width and copies only non-transparent colors, a
                    // set fill image and a non-empty hyperlink from the template, so empty
                    // template values never erase what the existing shape has.
                    if (shape != null)
                    {
                        _shapes[i].LineWidth = Math.Max(_shapes[i].LineWidth, shape.LineWidth);
                        if ((shape.LineColor.A > 0))
                            _shapes[i].LineColor = shape.LineColor;
                        if ((shape.FillColor.A > 0))
                            _shapes[i].FillColor = shape.FillColor;
                        if (shape.FillImage != null)
                            _shapes[i].FillImage = shape.FillImage;
                        if (shape.Hyperlink.Length > 0)
                            _shapes[i].Hyperlink = shape.Hyperlink;
                    }
                    return _shapes[i];
                }
            }
            // A new untyped shape is created when there is no template; a template is added as-is,
            // and either way it passes through AddShape and its group frame rule.
            if (shape == null)
                shape = AddShape(ShapeType.None);
            else
                AddShape(shape);
            // Stores the box, with GeoRight and GeoBottom as its width and height; for the example
            // above these are 20 and 35.
            shape.Left = l;
            shape.Top = t;
            shape.Right = r;
            shape.Bottom = b;
            shape.GeoBottom = b - t;
            shape.GeoRight = r - l;
            shape.ShapePath = 4;
            return shape;
        }

        /// <param name="shape">The RtfShape holding the path. If null is passed in a new one is created with geometry.</param>
        /// <param name="polyPath">Collection of points.</param>
        /// <param name="closed">Form a shape which will be closed upon rendering if this is true.</param>
        internal void AddPolyShape(RtfShape shape, RtfPolyPath[] polyPath, bool closed)
        {
            // An empty path returns at once and adds no shape.
            if (polyPath.Length == 0)
                return;
            Point[] pts = new Point[polyPath.Length];
            var polySegments = new List<int>();
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = new Point(polyPath[i].X, polyPath[i].Y);
            }
            // The reassigned shape may be an existing one with the same bounds, and the vertices
            // set below then replace that shape's points.
            shape = GetPolyShape(shape, pts);
            // The first point always opens the path, so the loop begins at the second point and
            // stops before the last one.
            polySegments.Add(0x4000);
            for (int i = 1; i < pts.Length - 1; i++)
            {
                // A curve point emits one 0xad00/0x2001 pair and skips the next two points; a
                // straight point emits 0xac00/0x0001.
                if (polyPath[i].Curve)
                {
                    polySegments.Add(0xad00);
                    polySegments.Add(0x2001);
                    i += 2;
                }
                else
                {
                    polySegments.Add(0xac00);
                    polySegments.Add(0x0001);
                }
            }
            // Example: four straight points, not closed, give 0x4000, two 0xac00/0x0001 pairs,
            // then 0xac00 and 0x8000; when closed, 0x6001 sits between those last two.
            polySegments.Add(0xac00);
            if (closed)
                polySegments.Add(0x6001);
            polySegments.Add(0x8000);
            SetPoly(shape, pts, polySegments.ToArray());
        }
        /// <summary>
        /// Gets or reuses an untyped shape sized to the points and gives it the vertices and
        /// segment codes, so the shape is also placed in the canvas list.
        /// </summary>
        private RtfShape GetPoly(Point[] pts, int[] segments)
        {
            RtfShape shape = GetPolyShape(pts);
            SetPoly(shape, pts, segments);
            return shape;
        }

        /// <summary>
        /// Stores each point relative to the shape's top-left corner, scaled by 20 and rounded,
        /// which is the inverse of the divide-by-20 used when reading. Example: point (12.5, 7) on
        /// a shape at left 10, top 5 becomes (50, 40).
        /// </summary>
        private void SetPoly(RtfShape shape, Point[] pts, int[] segments)
        {
            int[,] verticies = new int[pts.Length, 2];
            for (int i = 0; i < pts.Length; i++)
            {
                verticies[i, 0] = (int)Math.Round((pts[i].X - shape.Left) * 20);
                verticies[i, 1] = (int)Math.Round((pts[i].Y - shape.Top) * 20);
            }
            shape.Verticies = verticies;
            shape.SegmentInfo = segments;
        }

        /// <summary>
        /// Builds a uniform path in which every segment is either straight or curved.
        /// </summary>
        private RtfShape GetPoly(Point[] pts, bool closed, bool curve)
        {
            // A straight path has one segment per point after the first, and a curved path has one
            // per three points after the first. For example, four straight points give n = 3 and
            // seven curve points give n = 2.
            int n = Math.Abs(curve ? (pts.Length - 1) / 3 : pts.Length - 1);
            var segments = new List<int>();
            segments.Add(0x4000);
            for (int i = 0; i < n; i++)
            {
                segments.Add(curve ? 0xad00 : 0xac00);
                segments.Add(curve ? 0x2001 : 0x0001);
            }
            // Adds the closing 0xac00, then 0x6001 only for a closed figure, then the terminating
            // 0x8000.
            segments.Add(0xac00);
            if (closed)
                segments.Add(0x6001);
            segments.Add(0x8000);
            return GetPoly(pts, segments.ToArray());
        }

        /// <summary>
        /// Creates a polyline from a specified point array,but does not add it to the canvas.
        /// </summary>
        /// <param name="pts">The point array to convert polyline.</param>
        /// <returns>A polyline shape.</returns>
        public RtfShape GetPolyline(Point[] pts)
        {
            // Routes through GetPoly, which places the shape in the canvas list or reuses an
            // untyped shape with the same bounds.
            return GetPoly(pts, false, false);
        }

        /// <summary>
        /// Creates a closed polygon from a specified point array,but does not add it to the canvas.
        /// </summary>
        /// <param name="pts">The point array to convert closed polygon.</param>
        /// <returns>A closed polygon shape.</returns>
        public RtfShape GetPolygon(Point[] pts)
        {
            // Same path as GetPolyline but with the close code added, so the last point is joined
            // back to the first.
            return GetPoly(pts, true, false);
        }

        internal RtfShape GetCurve(Point[] pts)
        {
            // The curve counts as closed only when its first and last points are exactly equal;
            // pts must not be empty.
            bool isclosed = pts[0].X == pts[pts.Length - 1].X && pts[0].Y == pts[pts.Length - 1].Y;
            return GetPoly(pts, isclosed, true);
        }

        /// <summary>
        /// Approximates an elliptical wedge inscribed in rc by sampling the arc every pi/30 radians
        /// between two centre points, then builds an explicit segment list for GetPoly.
        /// </summary>
        internal RtfShape GetPie(Rect rc, float startAngle, float sweepAngle, bool clockwise)
        {
            double centerX = (rc.Left + rc.Right) / 2;
            double centerY = (rc.Top + rc.Bottom) / 2;
            double xr = rc.Width / 2;
            double yr = rc.Height / 2;
            // Angles arrive in degrees and are converted to radians.
            startAngle = (float)(startAngle / 180 * Math.PI);
            sweepAngle = (float)(sweepAngle / 180 * Math.PI);
            float end = startAngle + sweepAngle;
            // A negative sweep is turned into an ascending range by swapping the ends, so the
            // sampling loop always counts up.
            if (end < startAngle)
            {
                var temp = startAngle;
                startAngle = end;
                end = temp;
            }
            // Counter-clockwise drawing negates the sine term, which mirrors the sampled points
            // vertically about the centre.
            float y = clockwise ? 1f : -1f;
            var pts = new List<Point>();
            // The path starts at the centre and its first straight segment runs out to the arc.
            pts.Add(new Point(centerX, centerY));
            var segments = new List<int>();
            segments.Add(0x4000);
            segments.Add(0xac00);
            segments.Add(0x0001);
            int j = 0;
            bool wend = false;
            float angle = startAngle;
            // The first angle past the end is clamped to the end and stops the loop, so the last
            // sample always lands exactly on the end angle.
            while (!wend)
            {
                if (angle > end)
                {
                    angle = end;
                    wend = true;
                }
                pts.Add(new Point(centerX + (float)(xr * Math.Cos(angle)), centerY + (float)(yr * Math.Sin(angle) * y)));
                // Only every third sampled point adds a curve pair, because each such entry covers
                // three points.
                if (j % 3 == 0)
                {
                    segments.Add(0xad00);
                    segments.Add(0x2001);
                }
                j++;
                angle += (float)(Math.PI / 30);
            }
            // The last emitted pair is replaced by a straight pair. Example: a 10-degree sweep
            // from 0 samples three arc points, emits one curve pair at the first sample, and that
            // pair becomes 0xac00/0x0001, so the segments end 0x4000, two straight pairs, 0xac00,
            // 0x6001, 0x8000 over five points.
            segments[segments.Count - 2] = 0xac00;
            segments[segments.Count - 1] = 0x0001;
            // Returning to the centre lets the close code draw the second radius of the wedge.
            pts.Add(new Point(centerX, centerY));
            segments.Add(0xac00);//new Fig
            segments.Add(0x6001);//Closed
            segments.Add(0x8000);//End
            var points = pts.ToArray();
            var segs = segments.ToArray();
            return GetPoly(points, segs);
        }
        /// <summary>
        /// Builds or reuses an Arc shape whose rectangle spans only the arc's two end points, with
        /// the flip flags recording the direction between them.
        /// </summary>
        internal RtfShape GetArc(Rect rc, float startAngle, float sweepAngle, bool clockwise)
        {
            double centerX = (rc.Left + rc.Right) / 2;
            double centerY = (rc.Top + rc.Bottom) / 2;
            double xr = rc.Width / 2;
            double yr = rc.Height / 2;
            startAngle = (float)(startAngle / 180 * Math.PI);
            sweepAngle = (float)(sweepAngle / 180 * Math.PI);
            float end = startAngle + sweepAngle;
            if (end < startAngle)
            {
                var temp = startAngle;
                startAngle = end;
                end = temp;
            }
            float y = clockwise ? 1f : -1f;
            // These are the arc's start and end points on the ellipse, using the same radian
            // conversion and direction sign as GetPie.
            Point fPt = new Point(centerX + (float)(xr * Math.Cos(startAngle)), centerY + (float)(yr * Math.Sin(startAngle) * y));
            Point nPt = new Point(centerX + (float)(xr * Math.Cos(end)), centerY + (float)(yr * Math.Sin(end) * y));
            double x1 = Math.Min(fPt.X, nPt.X);
            double y1 = Math.Min(fPt.Y, nPt.Y);
            double x2 = Math.Max(fPt.X, nPt.X);
            double y2 = Math.Max(fPt.Y, nPt.Y);
            // flipH comes from the vertical order of the end points and flipV from the horizontal
            // order.
            bool flipH = (nPt.Y < fPt.Y);
            bool flipV = (nPt.X < fPt.X);
            // An existing Arc with the same box and both flip flags is returned unchanged.
            for (int i = 0; i < _shapes.Count; i++)
            {
                var s = _shapes[i];
                if (s.ShapeType == ShapeType.Arc)
                {
                    if (s.IsRectangleEqual(x1, y1, x2, y2) && (s.IsFlipHorizontal == flipH) && (s.IsFlipVertical == flipV))
                    {
                        return s;
                    }
                }
            }
            var shape = AddShape(ShapeType.Arc);
            shape.Rectangle = new Rect(x1, y1, x2 - x1, y2 - y1);
            shape.IsFlipHorizontal = flipH;
            shape.IsFlipVertical = flipV;
            return shape;
        }
        /// <summary>
        /// Stores a line as a box plus flip flags. For example, (50,10) to (20,40) gives the rect
        /// (20,10,30,30) with flipH true and flipV false.
        /// </summary>
        internal RtfShape GetLine(float x1, float y1, float x2, float y2)
        {
            Rect rect = new Rect(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            bool flipH = x1 > x2;
            bool flipV = y1 > y2;
            for (int i = 0; i < _shapes.Count; i++)
            {
                var s = _shapes[i];
                if (s.ShapeType == ShapeType.Line)
                {
                    // A line drawn again with the same box and direction is reused, while the same
                    // box drawn the other way becomes a separate shape.
                    if (s.IsRectangleEqual(rect) && (s.IsFlipHorizontal == flipH) && (s.IsFlipVertical == flipV))
                        return s;
                }
            }
            var shape = AddShape(ShapeType.Line);
            shape.IsFlipHorizontal = flipH;
            shape.IsFlipVertical = flipV;
            shape.Rectangle = rect;
            return shape;
        }
        /// <summary>
        /// Returns an existing Rectangle with the same bounds, or adds a new one sized to rc.
        /// </summary>
        internal RtfShape GetRectangle(Rect rc)
        {
            for (int i = 0; i < _shapes.Count; i++)
            {
                var s = _shapes[i];
                if (s.ShapeType == ShapeType.Rectangle)
                {
                    if (s.IsRectangleEqual(rc))
                        return s;
                }
            }
            var shape = AddShape(ShapeType.Rectangle);
            shape.Rectangle = rc;
            return shape;
        }
        /// <summary>
        /// Matching ignores adjust, so a reused round rectangle keeps the AdjustValue it was
        /// created with.
        /// </summary>
        internal RtfShape GetRoundRectangle(Rect rc, double adjust)
        {
            for (int i = 0; i < _shapes.Count; i++)
            {
                var s = _shapes[i];
                if (s.ShapeType == ShapeType.RoundRectangle)
                {
                    if (s.IsRectangleEqual(rc))
                        return s;
                }
            }
            var shape = AddShape(ShapeType.RoundRectangle);
            shape.Rectangle = rc;
            shape.AdjustValue = (float)adjust;
            return shape;
        }
        /// <summary>
        /// Same reuse-or-add rule as GetRectangle, applied to shapes of type Ellipse.
        /// </summary>
        internal RtfShape GetEllipse(Rect rc)
        {
            for (int i = 0; i < _shapes.Count; i++)
            {
                var s = _shapes[i];
                if (s.ShapeType == ShapeType.Ellipse)
                {
                    if (s.IsRectangleEqual(rc))
                        return s;
                }
            }
            var shape = AddShape(ShapeType.Ellipse);
            shape.Rectangle = rc;
            return shape;
        }
        /// <summary>
        /// Reuses a text box with identical bounds; overlapping asks that its previous content be
        /// discarded before it is returned.
        /// </summary>
        internal RtfShape GetText(Rect rc, bool overlapping = false)
        {

            for (int i = 0; i < _shapes.Count; i++)
            {
                var s = _shapes[i];
                if (s.ShapeType == ShapeType.TextBox)
                {
                    if (s.IsRectangleEqual(rc))
                    {
                        // The cast assumes a TextBox shape's DrawingShape is a TextBoxShape and
                        // throws if it is not.
                        if (overlapping)
                        {
                            ((TextBoxShape)s.DrawingShape).Content.Clear();
                        }
                        return s;
                    }
                }
            }
            var shape = AddShape(ShapeType.TextBox);
            shape.Rectangle = rc;
            return shape;
        }
        /// <summary>
        /// Only picture frames that already hold a picture can be reused, so frames without one
        /// never match.
        /// </summary>
        internal RtfShape GetImage(Rect rc)
        {
            for (int i = 0; i < _shapes.Count; i++)
            {
                var s = _shapes[i];
                if (s.ShapeType == ShapeType.PictureFrame && s.Picture != null)
                {
                    if (s.IsRectangleEqual(rc))
                        return s;
                }
            }
            var shape = AddShape(ShapeType.PictureFrame);
            shape.Rectangle = rc;
            return shape;
        }

#region Reader/Writer

        /// <summary>
        /// Maps a relation to the horizontal (shpbx*) or vertical (shpby*) control word; an
        /// unmapped value yields an empty string.
        /// </summary>
        private string GetRelationName(RtfCanvasRelationEnum relation, bool vertical)
        {
            switch (relation)
            {
                case RtfCanvasRelationEnum.Margin:
                    return vertical ? "shpbymargin" : "shpbxmargin";
                case RtfCanvasRelationEnum.Page:
                    return vertical ? "shpbypage" : "shpbxpage";
                case RtfCanvasRelationEnum.Para:
                    return vertical ? "shpbypara" : "shpbxpara";
                case RtfCanvasRelationEnum.Column:
                    return vertical ? "shpbycolumn" : "shpbxcolumn";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Inverse of GetRelationName: it returns false for any other word, leaving relation at
        /// Para and vertical at false.
        /// </summary>
        private bool ReadRelation(string name, out RtfCanvasRelationEnum relation, out bool vertical)
        {
            relation = RtfCanvasRelationEnum.Para;
            vertical = false;
            switch (name)
            {
                case "shpbymargin":
                    relation = RtfCanvasRelationEnum.Margin;
                    vertical = true;
                    return true;
                case "shpbxmargin":
                    relation = RtfCanvasRelationEnum.Margin;
                    return true;
                case "shpbypage":
                    relation = RtfCanvasRelationEnum.Page;
                    vertical = true;
                    return true;
                case "shpbxpage":
                    relation = RtfCanvasRelationEnum.Page;
                    return true;
                case "shpbypara":
                    relation = RtfCanvasRelationEnum.Para;
                    vertical = true;
                    return true;
                case "shpbxpara":
                    relation = RtfCanvasRelationEnum.Para;
                    return true;
                case "shpbycolumn":
                    relation = RtfCanvasRelationEnum.Column;
                    vertical = true;
                    return true;
                case "shpbxcolumn":
                    relation = RtfCanvasRelationEnum.Column;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Consumes elements until the group that contains this canvas closes, collecting position,
        /// flow and relation settings and nested shapes along the way.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            // The depth at entry marks where this canvas's group began, so a closed group found
            // below it ends the read.
            int depth = reader.Depth;
            // The sp property blocks gather into this collection, which is applied only once the
            // closing group is reached.
            RtfParamCollection pc = new RtfParamCollection(this);
            while (reader.Read(false, false))
            {
                var type = reader.ElementType;
                switch (type)
                {
                    case RtfElementType.TextAttribute:
                        break;
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "shpinst":
                                break;
                            case "noproof":
                                _proof = false;
                                break;
                            case "sp":
                                pc.Read(reader);
                                break;
                            case "shp":
                                // Each shp group is read into a fresh shape, and shapes that read
                                // back empty are dropped.
                                var shape = new RtfShape(this);
                                shape.Read(reader);
                                if (!shape.IsEmpty)
                                    this.Shapes.Add(shape);
                                break;
                            default:
                                {
                                    RtfCanvasRelationEnum relation;
                                    bool vertical;
                                    // Words that are not a relation are handed to
                                    // RtfInnerDocument.RtfFormat instead of being ignored.
                                    if (!ReadRelation(reader.Name, out relation, out vertical))
                                    {
                                        RtfInnerDocument.RtfFormat(reader);
                                        break;
                                    }
                                    if (vertical)
                                        this.VerticalPositionRelation = relation;
                                    else
                                        this.HorizontalPositionRelation = relation;
                                }
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        var p = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            case "shpfhdr":
                                break;
                            case "shplid":
                                Id = p.Number;
                                break;
                            case "shpleft":
                                // Coordinates are stored in the file scaled by 20, so 200 reads
                                // back as 10.
                                this.Left = (float)p.Number / 20f;
                                break;
                            case "shptop":
                                this.Top = (float)p.Number / 20f;
                                break;
                            case "shpright":
                                this.Right = (float)p.Number / 20f;
                                break;
                            case "shpbottom":
                                this.Bottom = (float)p.Number / 20f;
                                break;
                            case "shpwr":
                                // The number is cast straight to the enum without any range check.
                                CanvasFlow = (RtfCanvasFlowEnum)p.Number;
                                break;
                            // Only the value 1 changes the flow; any other value leaves the shpwr
                            // result as it was.
                            case "shpwrk":
                                if (p.Number == 1)
                                    CanvasFlow = RtfCanvasFlowEnum.InText;
                                break;
                            case "shpfblwtxt":
                                IsBehindDocument = p.Number == 1;
                                break;
                            default:
                                    RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                        var g = (RtfGroupElement)reader.Element;
                        // Closing the outer group applies the collected properties through the
                        // Parameters setter and returns; if the reader runs out before that, the
                        // properties are never applied.
                        if (depth > reader.Depth && g.Closed)
                        {
                            Parameters = pc;
                            return;
                        }
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.SpecificGroup:
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Emits a shpgrp group holding a shpinst block with position, relations, flow and id, then
        /// the property collection, and finally every shape in the list.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName(@"shpgrp");
            writer.WriteStartSpecificGroup();
            writer.WriteName(@"shpinst");
            writer.WriteNumber("shpleft", Left);
            writer.WriteNumber("shptop", Top);
            writer.WriteNumber("shpright", Right);
            writer.WriteNumber("shpbottom", Bottom);
            writer.WriteNumber("shpfhdr", 0);
            writer.WriteName(GetRelationName(HorizontalPositionRelation, false));
            writer.WriteName("shpbxignore");
            writer.WriteName(GetRelationName(VerticalPositionRelation, true));
            writer.WriteName("shpbyignore");
            // InText has no shpwr value of its own here; it goes out as Default with shpwrk 1 so
            // that Read can restore it.
            writer.WriteNumber("shpwr", CanvasFlow == RtfCanvasFlowEnum.InText ? (int)RtfCanvasFlowEnum.Default : (int)CanvasFlow);
            writer.WriteNumber("shpwrk", CanvasFlow == RtfCanvasFlowEnum.InText ? 1 : 0);
            writer.WriteNumber("shpfblwtxt", IsBehindDocument ? 1 : 0);
            writer.WriteName("shplockanchor");
            writer.WriteNumber("shplid", Id);

            // The getter builds a new collection from the current properties on each use.
            Parameters.Write(writer);

            //Update group.
            _shapes[0].Left = GroupLeft;
            // Index 0 must be the group frame created by AddShape, and its edges are refreshed to
            // the current widened group bounds.
            _shapes[0].Top = GroupTop;
            _shapes[0].Right = GroupRight;
            _shapes[0].Bottom = GroupBottom;

            // Shapes are numbered upward from the canvas id. Example: Id 1025 with three shapes
            // gives them 1026, 1027 and 1028.
            int sid = Id;
            for (int i = 0; i < _shapes.Count; i++)
            {
                _shapes[i].Id = ++sid;
            }

            _shapes.Write(writer);

            writer.WriteEndGroup();
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }
        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }
        internal override void Write(TextWriter writer)
        {
        }

        #endregion
        /// <summary>
        /// Gets a value indicating whether the object is empty.
        /// </summary>
        public override bool IsEmpty
        {
            // A canvas counts as empty when it has no shapes, including the group frame.
            get
            {
                return this._shapes == null || this._shapes.Count == 0;
            }
        }
        /// <summary>
        /// Returns the string representation of the object.
        /// </summary>
        public override string ToString()
        {
            // Produces the name, the shape count and, for merged fields, a SHAPE MERGEFORMAT
            // suffix, for example "Canvas1,N=3".
            StringBuilder sb = new StringBuilder();
            sb.Append(Name);
            sb.AppendFormat(",N={0}", this.Shapes.Count);
            if (Merged)
                sb.Append(" SHAPE \\\\* MERGEFORMAT");
            return sb.ToString();
        }
        /// <summary>
        /// Clears the base field state first and then drops every shape, including the group frame,
        /// so the next AddShape creates a new one.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            this._shapes.Clear();
        }
        /// <summary>
        /// Forwards the pre-write pass to every shape in list order; each element is cast to
        /// RtfShape.
        /// </summary>
        internal override void BeforeWrite(ElbeLioDocument document)
        {
            foreach (RtfObject o in this._shapes)
            {
                ((RtfShape)o).BeforeWrite(document);
            }
        }

        /// <summary>
        /// Getter exports the group bounds and layout flags as named shape properties, with dgmt
        /// always 0. Setter ignores a null or empty collection and applies only the keys present,
        /// dividing group and position values by 20.
        /// </summary>
        private RtfParamCollection Parameters
        {
            get
            {
                return new RtfParamCollection(this)
                {
                    { "groupLeft", GroupLeft },
                    { "groupTop", GroupTop },
                    { "groupRight", GroupRight },
                    { "groupBottom", GroupBottom },
                    { "fFlipH", IsFlipHorizontal },
                    { "fFlipV", IsFlipVertical },
                    { "fLockRotation", IsLockRotation },
                    { "fLockAspectRatio", IsLockAspectRatio },
                    { "fLockPosition", IsLockPosition },
                    { "posh", HorizontalPosition },
                    { "posrelh", HorizontalPositionRelation },
                    { "posv", VerticalPosition },
                    { "posrelv", VerticalPositionRelation },
                    { "fLayoutInCell", IsLayoutInCell },
                    { "fAllowOverlap", IsAllowOverlap },
                    { "fBehindDocument", IsBehindDocument },
                    { "dgmt", (int)0},
                    { "fPseudoInline", IsPseudoInline },
                };
            }
            set
            {
                if (value == null || value.IsEmpty)
                    return;
                if (value.Contains("groupLeft"))
                    GroupLeft = Convert.ToInt32(value["groupLeft"]) / 20f;
                if (value.Contains("groupTop"))
                    GroupTop = Convert.ToInt32(value["groupTop"]) / 20f;
                if (value.Contains("groupRight"))
                    GroupRight = Convert.ToInt32(value["groupRight"]) / 20f;
                if (value.Contains("groupBottom"))
                    GroupBottom = Convert.ToInt32(value["groupBottom"]) / 20f;
                if (value.Contains("fFlipH"))
                    IsFlipHorizontal = (bool)value["fFlipH"];
                if (value.Contains("fFlipV"))
                    IsFlipVertical = (bool)value["fFlipV"];
                if (value.Contains("fLockRotation"))
                    IsLockRotation = (bool)value["fLockRotation"];
                if (value.Contains("fLockAspectRatio"))
                    IsLockAspectRatio = (bool)value["fLockAspectRatio"];
                if (value.Contains("fLockPosition"))
                    IsLockPosition = (bool)value["fLockPosition"];
                if (value.Contains("posh"))
                    HorizontalPosition = Convert.ToInt32(value["posh"]) / 20f;
                if (value.Contains("posrelh"))
                    HorizontalPositionRelation = (RtfCanvasRelationEnum)value["posrelh"];
                if (value.Contains("posv"))
                    VerticalPosition = Convert.ToInt32(value["posv"]) / 20f;
                if (value.Contains("posrelv"))
                    VerticalPositionRelation = (RtfCanvasRelationEnum)value["posrelv"];
                if (value.Contains("fLayoutInCell"))
                    IsLayoutInCell = (bool)value["fLayoutInCell"];
                if (value.Contains("fAllowOverlap"))
                    IsAllowOverlap = (bool)value["fAllowOverlap"];
                if (value.Contains("fBehindDocument"))
                    IsBehindDocument = (bool)value["fBehindDocument"];
                if (value.Contains("fPseudoInline"))
                    IsPseudoInline = (bool)value["fPseudoInline"];
                if (value.Contains("fLayoutInCell"))
                    IsLayoutInCell = (bool)value["fLayoutInCell"];
            }
        }
    }
}
