/*
 * Defines the line, cubic Bezier and quadratic Bezier segment types. Each one stores only its
 * control and end points, since the segment's start is the previous segment's end or the figure's
 * start point. Transform replaces each stored point with the matrix-mapped point.
 */
using C1.Win.Interop;

namespace C1.Pdf.Reader.Font.Shape
{
    internal class C1LineSegment : C1PathSegment
    {
        public Point Point
        {
            get;
            set;
        }

        public override void Transform(C1Matrix transformMatrix)
        {
            this.Point = transformMatrix.Transform(this.Point);
        }
    }

    /// <summary>
    /// Cubic Bezier segment with two control points and an end point.
    /// </summary>
    internal class C1BezierSegment : C1PathSegment
    {
        public Point Point1
        {
            get;
            set;
        }

        public Point Point2
        {
            get;
            set;
        }

        public Point Point3
        {
            get;
            set;
        }

        public override void Transform(C1Matrix transformMatrix)
        {
            this.Point1 = transformMatrix.Transform(this.Point1);
            this.Point2 = transformMatrix.Transform(this.Point2);
            this.Point3 = transformMatrix.Transform(this.Point3);
        }
    }

    /// <summary>
    /// Quadratic Bezier segment where PathHelper sets Point1 to the control point and Point2 to the
    /// end point.
    /// </summary>
    internal class C1QuadraticBezierSegment : C1PathSegment
    {
        public Point Point1
        {
            get;
            set;
        }

        public Point Point2
        {
            get;
            set;
        }

        public override void Transform(C1Matrix transformMatrix)
        {
            this.Point1 = transformMatrix.Transform(this.Point1);
            this.Point2 = transformMatrix.Transform(this.Point2);
        }
    }
}
