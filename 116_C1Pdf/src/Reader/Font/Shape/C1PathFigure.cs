/*
 * One contour of a path: a start point followed by segments, each continuing from where the
 * previous one ended. PathHelper marks its figures closed and filled.
 */
using C1.Win.Interop;

namespace C1.Pdf.Reader.Font.Shape
{
    internal class C1PathFigure
    {
        public C1PathFigure()
        {
            this.Segments = new PathSegmentCollection();
        }

        public PathSegmentCollection Segments
        {
            get;
            set;
        }

        public bool IsClosed
        {
            get;
            set;
        }

        public bool IsFilled
        {
            get;
            set;
        }

        public Point StartPoint
        {
            get;
            set;
        }

        /// <summary>
        /// The start point and each segment are overwritten in place, so a second call maps the
        /// already transformed points again.
        /// </summary>
        internal void Transform(C1Matrix transformMatrix)
        {
            this.StartPoint = transformMatrix.Transform(this.StartPoint);
            foreach (var pathSegment in this.Segments)
            {
                pathSegment.Transform(transformMatrix);
            }
        }
    }
}
