using System.Linq;

namespace C1.Chart.Annotation
{
    /// <summary>
    /// Represents class of size of annotation.
    /// </summary>
    internal class AnnotationSize
    {

        /// <summary>
        /// Annotation.
        /// </summary>
        public IAnnotationBase Annotation;
        /// <summary>
        /// The shape bounds rectangle.
        /// </summary>
        public _Rect ShapeBoundsRectangle;
        /// <summary>
        /// Points of annotation.
        /// </summary>
        public _Point[] Points;

        /// <summary>
        /// Returns whether the annotation contains point, otherwise false.
        /// </summary>
        /// <param name="pt">Mouse location.</param>
        /// <param name="minDist">hit test distance buffer.</param>
        public bool HitTest(_Point pt, int minDist)
        {
            // Type checks run in this order, so an annotation implementing more than one of these
            // interfaces is tested only by the first match; anything unmatched falls to the
            // enlarged-rectangle test.
            if (this.Annotation is IEllipse)
            {

                // Ellipse equation centred on the bounds rectangle, with both semi-axes grown by
                // minDist: a 100x40 ellipse with minDist 5 accepts points up to 55 across and 25
                // down from the centre.
                return System.Math.Pow((pt.X - this.ShapeBoundsRectangle.Left) - (this.ShapeBoundsRectangle.Width / 2), 2) / System.Math.Pow(((IEllipse)this.Annotation).Width / 2 + minDist, 2) +
                        System.Math.Pow((pt.Y - this.ShapeBoundsRectangle.Top) - (this.ShapeBoundsRectangle.Height / 2), 2) / System.Math.Pow(((IEllipse)this.Annotation).Height / 2 + minDist, 2) <= 1;
            }

            else if (this.Annotation is ICircle)
            {

                // Both centre offsets use Width, so the bounds are taken as square; the radius is
                // grown by minDist and squared distances are compared, so no square root is
                // needed.
                return System.Math.Pow(pt.X - this.ShapeBoundsRectangle.Left - (this.ShapeBoundsRectangle.Width / 2), 2) + System.Math.Pow(pt.Y - this.ShapeBoundsRectangle.Top - (this.ShapeBoundsRectangle.Width / 2), 2) <= System.Math.Pow(((ICircle)this.Annotation).Radius + minDist, 2);
            }

            else if (this.Annotation is IPolygon)
            {
                // if annotation is polygon
                if (Points != null && Points.Count() > 2)                                            // one side has to exist
                {
                    // Interior hit first; only if that fails are the edges tested with the
                    // tolerance.
                    if (IsPointInPolygon(Points, pt, minDist) == true)                         // is point in polygon
                        return true;
                    else                                 // does left mouse button down on the polygon side   
                    {
                        for (int i = 0, max = Points.Count(); i <= max - 1; i++)
                        {
                            _Point start = Points[i];
                            // The last vertex connects back to the first so the closing edge is
                            // tested too.
                            _Point end = (i < max - 1) ? Points[i + 1] : Points[0];

                            if (LineHitTest(start, end, pt, minDist) == true)
                                return true;
                        }
                        return false;
                    }
                }
            }
            else if (this.Annotation is ILine)
            {
                // line
                if (Points != null && Points.Count() == 3)
                {
                    // The third point carries sizes rather than a position: X is used as the line
                    // width and Y as the height offset.
                    double annotationWidth = Points[2].X;
                    double annotationHeight = Points[2].Y;
                    // Equal Y values mean a horizontal line, which must not reach the slope
                    // formula below.
                    if (Points[0].Y == Points[1].Y)
                    {
                        // Horizontal line
                        _Rect newRec = new _Rect(ShapeBoundsRectangle.Left, ShapeBoundsRectangle.Top, ShapeBoundsRectangle.Width, ShapeBoundsRectangle.Height);
                        newRec.Height -= annotationHeight;
                        return newRec.Contains(pt.X, pt.Y);
                    }
                    else
                    {
                        // Equal X values would make the slope's divisor zero, so vertical lines
                        // get their own rectangle test.
                        if (Points[0].X == Points[1].X)
                        {
                            // Vertical line
                            _Rect newRec = new _Rect(ShapeBoundsRectangle.Left, ShapeBoundsRectangle.Top, ShapeBoundsRectangle.Width, ShapeBoundsRectangle.Height);
                            newRec.Left += annotationHeight;
                            newRec.Width -= annotationHeight;
                            return newRec.Contains(pt.X, pt.Y);
                        }
                        else
                        {

                            // Diagonal line
                            return ((-pt.X * (Points[0].Y - Points[1].Y) - (Points[0].X * Points[1].Y - Points[1].X * Points[0].Y)) / (Points[1].X - Points[0].X) - (minDist + annotationWidth / 2 + annotationHeight)) < pt.Y &&
                                  ((-pt.X * (Points[0].Y - Points[1].Y) - (Points[0].X * Points[1].Y - Points[1].X * Points[0].Y)) / (Points[1].X - Points[0].X) + (minDist + annotationWidth / 2)) > pt.Y;

                        }
                    }
                }
            }
            else
            {
                return this.IncreasedRectangleContains(pt, minDist);
            }
            // Reached by a polygon with fewer than three points or a line without exactly three
            // points, which never count as hit.
            return false;
        }

        private bool LineHitTest(_Point start, _Point end, _Point pt, int minDist)
        {
            // Swapping makes start the left end, so the X-range check below can assume start.X <=
            // end.X.
            if (start.X > end.X)                                          // order the line points by X axis
            {
                _Point newPt = end;
                end = start;
                start = newPt;
            }

            if (start.X == end.X)                                         // vertical side has no slope
                return (start.X - minDist < pt.X && pt.X < start.X + minDist) && (pt.Y >= System.Math.Min(start.Y, end.Y) && pt.Y <= System.Math.Max(start.Y, end.Y));

            // Slope from the two ends; for example (0,0) and (10,5) give k = 0.5 and b = 0.
            double k = (start.Y - end.Y) / (start.X - end.X);                   // equation of a line : y = kx + b          
            double b = start.Y - (k * start.X);

            // does left mouse button down on the line side 
            return (k * pt.X + b - minDist < pt.Y && pt.Y < k * pt.X + b + minDist) && (pt.X >= start.X && pt.X <= end.X);
        }



        /// <summary>
        /// Returns a value that indicates whether the specified point is contained within the shape bounds rectangle enlarged by the hit test distance buffer.
        /// </summary>
        /// <param name="pt">Mouse location.</param>
        /// <param name="minDist">hit test distance buffer.</param>
        public bool IncreasedRectangleContains(_Point pt, int minDist)
        {
            // Each side moves outward by minDist, so a 10x10 rectangle at the origin with minDist
            // 3 accepts X and Y from -3 to 13.
            return ((this.ShapeBoundsRectangle.Left - minDist <= pt.X) &&
                (pt.X <= this.ShapeBoundsRectangle.Left + this.ShapeBoundsRectangle.Width + minDist) &&
                (this.ShapeBoundsRectangle.Top - minDist <= pt.Y) &&
                (pt.Y <= this.ShapeBoundsRectangle.Top + this.ShapeBoundsRectangle.Height + minDist));
        }



        /// <summary>
        /// Even-odd ray casting: each edge crossing the horizontal line through the point to its
        /// left flips the result, so an odd count means inside. minDist is not used here.
        /// </summary>
        private static bool IsPointInPolygon(_Point[] points, _Point testPoint, int minDist = 0)
        {
            bool result = false;
            // j starts at the last vertex so the first edge examined is the closing edge.
            int j = points.Length - 1;
            for (int i = 0, max = points.Length; i < max; i++)
            {
                // One end strictly below and the other at or above counts a vertex shared by two
                // edges only once, and leaves out horizontal edges, so the division below never
                // has a zero divisor.
                if ((points[i].Y < testPoint.Y && points[j].Y >= testPoint.Y) || (points[j].Y < testPoint.Y && points[i].Y >= testPoint.Y))
                {
                    // X where the edge crosses the point's height, found by linear interpolation.
                    if (points[i].X + (testPoint.Y - points[i].Y) / (points[j].Y - points[i].Y) * (points[j].X - points[i].X) < testPoint.X)
                    {
                        result = !result;
                    }
                }
                j = i;
            }
            return result;
        }


    }
}
