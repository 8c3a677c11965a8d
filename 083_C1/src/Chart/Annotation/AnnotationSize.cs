/*
 * Decides whether a point hits a chart annotation, allowing a tolerance of minDist around its
 * shape. HitTest chooses the geometry by interface: ellipses and circles are centred in
 * ShapeBoundsRectangle, polygons use Points, and lines use two end points plus a packed third
 * entry. Any other annotation is tested against its bounds grown by the tolerance.
 */
using C1.Blazor;
using C1.Blazor.Chart;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace C1.Chart.Annotation
{
	internal class AnnotationSize
	{
		public IAnnotationBase Annotation;
		public _Rect ShapeBoundsRectangle;
		public _Point[] Points;

		public bool HitTest(_Point pt, int minDist)
		{
			// Normalised ellipse equation with both semi-axes widened by minDist. For example,
			// width 100, height 50 and minDist 5 give semi-axes 55 and 30, so a point 55 right of
			// the centre scores exactly 1 and hits.
			if (Annotation is IEllipse) // ellipse test
				return (Math.Pow(pt.X - ShapeBoundsRectangle.Left - ShapeBoundsRectangle.Width / 2, 2)
						/ Math.Pow((Annotation as IEllipse).Width / 2 + minDist, 2))
				+ (Math.Pow(pt.Y - ShapeBoundsRectangle.Top - ShapeBoundsRectangle.Height / 2, 2)
					/ Math.Pow((Annotation as IEllipse).Height / 2 + minDist, 2)) <= 1;

			if (Annotation is ICircle) // circle test
				return Math.Pow(pt.X - ShapeBoundsRectangle.Left - ShapeBoundsRectangle.Width / 2, 2)
					+ Math.Pow(pt.Y - ShapeBoundsRectangle.Top - ShapeBoundsRectangle.Width / 2, 2)
					<= Math.Pow((Annotation as ICircle).Radius + minDist, 2);

			if (Annotation is IPolygon) // polygon test
			{
				// With two or fewer points nothing returns here, so control falls through to the
				// final false.
				if (Points != null && Points.Length > 2)
				{
					if (IsPointInPolygon(Points, pt, minDist))
						return true;

					int len = Points.Length;
					for (int i = 0; i <= len-1; i++)
					{
						_Point start = Points[i];
						_Point end = i < len-1 ? Points[i + 1] : Points[0];
						if (LineHitTest(start, end, pt, minDist))
							return true;
					}
					return false;
				}
			}
			else if (Annotation is ILine) // line test
			{
				if(Points != null && Points.Length == 3)
				{
					// The third entry is not a vertex: its X holds the thickness and its Y a cut,
					// which widens the band only on the lower-Y side.
					var thickness = Points[2].X;
					var cut = Points[2].Y;

					// hitTest line with pointTop === pointButtom
					if(Points[0].Y == Points[1].Y)
					{
						var rect = new _Rect(ShapeBoundsRectangle.Left, ShapeBoundsRectangle.Top, ShapeBoundsRectangle.Width, ShapeBoundsRectangle.Height);
						rect.Height -= cut;
						return rect.Contains(pt.X, pt.Y);
					}
					// hitTest line with pointLeft === pointRight
					if(Points[0].X == Points[1].X)
					{
						var rect = new _Rect(ShapeBoundsRectangle.Left, ShapeBoundsRectangle.Top, ShapeBoundsRectangle.Width, ShapeBoundsRectangle.Height);
						rect.Left += cut;
						rect.Width -= cut;
						return rect.Contains(pt.X, pt.Y);
					}

					// The expression gives the y of the line through both points at pt.X; at pt.X
					// equal to Points[0].X it yields Points[0].Y. Only the vertical gap to that
					// line is bounded.
					return  ((-pt.X * (Points[0].Y - Points[1].Y) - (Points[0].X * Points[1].Y - Points[1].X * Points[0].Y)) / (Points[1].X - Points[0].X) - (minDist + thickness / 2 + cut) < pt.Y) &&
							(pt.Y < (-pt.X * (Points[0].Y - Points[1].Y) - (Points[0].X * Points[1].Y - Points[1].X * Points[0].Y)) / (Points[1].X - Points[0].X) + (minDist + thickness / 2));
				}
			}
			else
			{
				return IncreasedRectangleContains(pt, minDist);
			}
			return false;
		}

		private bool LineHitTest(_Point start, _Point end, _Point pt, int minDist)
		{
			if (start.X > end.X)
			{
				_Point tmp = end;
				end = start;
				start = tmp;
			}
			if (start.X == end.X) // a vertical side has no slope
				return start.X - minDist < pt.X && pt.X < start.X + minDist && pt.Y >= Math.Min(start.Y, end.Y) && pt.Y <= Math.Max(start.Y, end.Y);
			// The point's vertical distance to y = a·x + b must be below minDist. For example,
			// (0,0) to (10,10) with minDist 2 gives a = 1 and b = 0, and (5,6) hits because 3 < 6
			// < 7.
			double a = (start.Y - end.Y) / (start.X - end.X),
				b = start.Y - a * start.X;
			return  (a * pt.X + b - minDist < pt.Y) &&     (pt.Y < a * pt.X + b + minDist) && 				(pt.X >= start.X) && (pt.X <= end.X);
		}

		public bool IncreasedRectangleContains(_Point pt, int minDist)
		{
			return  (ShapeBoundsRectangle.Left - minDist <= pt.X) &&  (ShapeBoundsRectangle.Left + ShapeBoundsRectangle.Width + minDist >= pt.X) &&
					(ShapeBoundsRectangle.Top - minDist <= pt.Y) && (ShapeBoundsRectangle.Top + ShapeBoundsRectangle.Height + minDist >= pt.Y);
		}

		/// <summary>
		/// Even-odd ray cast: each edge that straddles testPoint.Y toggles the result when its
		/// crossing lies left of the point. For the square (0,0),(10,0),(10,10),(0,10) and the
		/// point (5,5), only the side at x = 0 toggles, so the point is inside.
		/// </summary>
		private static bool IsPointInPolygon(_Point[] points, _Point testPoint, int minDist = 0)
		{
			bool result = false;
			int polypoints = points.Length;
			int j = polypoints - 1;
			for (int i = 0; i < polypoints; i++)
			{
				if ((points[i].Y < testPoint.Y && points[j].Y >= testPoint.Y) || (points[j].Y < testPoint.Y && points[i].Y >= testPoint.Y))
				{
					if ((points[i].X + (testPoint.Y - points[i].Y) / (points[j].Y - points[i].Y) * (points[j].X - points[i].X) < testPoint.X))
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
