/*
 * Clips map geometry in screen coordinates against a rectangle. Points are filtered by
 * containment. Each polyline is broken into two-point segments, and each segment is clipped on its
 * own with an outcode (Cohen–Sutherland) test. Polygons are clipped ring by ring with four passes
 * of Sutherland–Hodgman, one per rectangle edge. The first ring of each polygon is treated as the
 * exterior and decides whether the polygon is kept at all.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal class ClippingEngine
  {
    public static Point[] ClipPoints(IEnumerable<Point> pts, Rect clip)
    {
      return pts.Where(clip.Contains).ToArray();
    }

    /// <summary>
    /// The result is flat: a polyline of n points can produce up to n-1 separate two-point arrays.
    /// Connected runs are not rejoined.
    /// </summary>
    public static IList<Point[]> ClipLines(IList<Point[]> lines, Rect clip)
    {
      List<Point[]> result = new List<Point[]>();
      foreach (Point[] segments in lines)
      {
        result.AddRange(ClipLine(segments, clip));
      }
      return result;
    }

    private static IList<Point[]> ClipLine(Point[] pts, Rect r)
    {
      List<Point[]> result = new List<Point[]>();
      int pointCount = pts.Length;

      // An empty or one-point input produces no segments. Segments that fall wholly outside give
      // null and are skipped.
      for (int i = 1; i < pointCount; i++)
      {
        Point[] segment = ClipSegmentCS(r, new[] { pts[i - 1], pts[i] });
        if (segment != null)
        {
          result.Add(segment);
        }
      }
      return result;
    }

    public static IList<IList<Point[]>> ClipPolygons(IList<IList<Point[]>> polygons, Rect clip)
    {
      List<IList<Point[]>> result = new List<IList<Point[]>>();
      foreach (IList<Point[]> rings in polygons)
      {
        if (rings.Count != 0)
        {
          Point[] extRing = ClipPolygon(rings[0], clip);
          // If the exterior ring clips to fewer than 3 points, the polygon and all its holes are
          // dropped. Holes with fewer than 3 points are dropped on their own.
          if (extRing != null && extRing.Length >= 3)
          {
            List<Point[]> clippedPolygon = new List<Point[]>() { extRing };
            result.Add(clippedPolygon);

            for (int j = 1; j < rings.Count; j++)
            {
              Point[] intRing = ClipPolygon(rings[j], clip);
              if (intRing != null && intRing.Length >= 3)
              {
                clippedPolygon.Add(intRing);
              }
            }
          }
        }
      }
      return result;
    }

    private static Point[] ClipPolygon(Point[] pts, Rect clip)
    {
      if (pts.Length < 2)
      {
        return null;
      }

      // Passes run in order: top edge left to right, then right edge downward, then bottom edge
      // right to left, then left edge upward. Inside depends on each edge's direction, so changing
      // an edge's endpoint order flips which side is kept.
      return ClipPolygonByLine(
        ClipPolygonByLine(
        ClipPolygonByLine(
        ClipPolygonByLine(
        pts, new Point(clip.Left, clip.Top), new Point(clip.Right, clip.Top)),
        new Point(clip.Right, clip.Top), new Point(clip.Right, clip.Bottom)),
        new Point(clip.Right, clip.Bottom), new Point(clip.Left, clip.Bottom)),
        new Point(clip.Left, clip.Bottom), new Point(clip.Left, clip.Top));
    }

    private static Point[] ClipPolygonByLine(Point[] pts, Point cp1, Point cp2)
    {
      List<Point> outPoints = new List<Point>();

      int count = pts.Length;
      if (count > 0)
      {
        // Starting from the last point makes the first step handle the closing edge, so the ring
        // is treated as closed without repeating its first point.
        Point p1 = pts[count - 1];
        for (int i = 0; i < count; i++)
        {
          Point p2 = pts[i];
          if (Inside(p2, cp1, cp2))
          {
            if (Inside(p1, cp1, cp2))
            {
              outPoints.Add(p2);
            }
            else
            {
              outPoints.Add(Intersect(p1, p2, cp1, cp2));
              outPoints.Add(p2);
            }
          }
          else if (Inside(p1, cp1, cp2))
          {
            outPoints.Add(Intersect(p1, p2, cp1, cp2));
          }

          p1 = p2;
        }
      }
      return outPoints.ToArray();
    }

    /// <summary>
    /// Outcode bits are 1 for left, 2 for right, 4 for below Bottom (Y greater than Bottom) and 8
    /// for above Top. For example, a point left of the rectangle and above Top gives 1 + 8 = 9, and
    /// a point inside gives 0.
    /// </summary>
    private static int CScode(Rect rect, Point pt)
    {
      int code = 0;
      if (pt.X < rect.Left) code++;
      else if (pt.X > rect.Right) code += 2;

      if (pt.Y > rect.Bottom) code += 4;
      else if (pt.Y < rect.Top) code += 8;

      return code;
    }

    private static Point[] ClipSegmentCS(Rect rect, Point[] pts)
    {
      double sx = 0.0;
      double sy = 0.0;
      bool lineVisible = false;

      Point p1 = pts[0];
      Point p2 = pts[1];

      int ac1 = CScode(rect, p1);
      int ac2 = CScode(rect, p2);

      double dx = p2.X - p1.X;
      double dy = p2.Y - p1.Y;

      // sy is the change in Y per unit X and sx the change in X per unit Y. They are used to slide
      // an endpoint along the line onto a boundary. A zero-length segment is kept only if its
      // point lies inside.
      if (dx != 0.0) sy = dy / dx;
      else
        if (dy == 0.0)
      {
        if (ac1 == 0 && ac2 == 0)
        {
          return new[] { p1, p2 };
        }
        return null;
      }
      if (dy != 0.0) sx = dx / dy;

      int loop = 4;
      do
      {
        // Sharing any outside bit means both ends lie beyond the same edge, so the segment is
        // rejected.
        if ((ac1 & ac2) > 0) break;
        if (ac1 == 0 && ac2 == 0)
        {
          lineVisible = true;
          break;
        }
        // The swap guarantees p1 is outside before it is moved. The slopes stay valid because they
        // do not depend on point order.
        if (ac1 == 0)
        {
          // swap points
          int tempAc = ac2;
          ac2 = ac1;
          ac1 = tempAc;

          double tempPoint;
          tempPoint = p1.X;
          p1.X = p2.X;
          p2.X = tempPoint;
          tempPoint = p1.Y;
          p1.Y = p2.Y;
          p2.Y = tempPoint;
        }

        // chop off first point
        if ((ac1 & 1) > 0)
        {
          p1.Y += (rect.Left - p1.X) * sy;
          p1.X = rect.Left;
        }
        else
          if ((ac1 & 2) > 0)
        {
          p1.Y += (rect.Right - p1.X) * sy;
          p1.X = rect.Right;
        }
        else
          if ((ac1 & 4) > 0)
        {
          p1.X += (rect.Bottom - p1.Y) * sx;
          p1.Y = rect.Bottom;
        }
        else
          if ((ac1 & 8) > 0)
        {
          p1.X += (rect.Top - p1.Y) * sx;
          p1.Y = rect.Top;
        }

        // The loop body runs at most five times (loop goes 4 down to 0). If the segment is still
        // neither accepted nor rejected by then, null is returned.
        ac1 = CScode(rect, p1);
      } while (--loop >= 0);

      if (lineVisible)
      {
        return new[] { p1, p2 };
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Returns true when p is on the kept side of the directed clip edge; points on the edge count
    /// as inside. Only one of the four tests matches a given axis-aligned edge.
    /// </summary>
    private static bool Inside(Point p, Point cp0, Point cp1)
    {
      if (cp1.X > cp0.X && p.Y >= cp0.Y) return true;
      if (cp1.X < cp0.X && p.Y <= cp0.Y) return true;
      if (cp1.Y > cp0.Y && p.X <= cp1.X) return true;
      if (cp1.Y < cp0.Y && p.X >= cp1.X) return true;
      return false;
    }

    private static Point Intersect(Point p0, Point p1, Point cp0, Point cp1)
    {
      Point pt = new Point();
      // Callers pass one point inside and one outside, so the two Y values (or X values) differ.
      // For example, (0,0) to (10,10) against the horizontal line Y = 5 gives X = 0 + 5·10/10 = 5.
      if (cp0.Y == cp1.Y)
      {
        pt.Y = cp0.Y;
        pt.X = p0.X + (cp0.Y - p0.Y) * (p1.X - p0.X) / (p1.Y - p0.Y);
      }
      else
      {
        pt.X = cp0.X;
        pt.Y = p0.Y + (cp0.X - p0.X) * (p1.Y - p0.Y) / (p1.X - p0.X);
      }
      return pt;
    }
  }
}
