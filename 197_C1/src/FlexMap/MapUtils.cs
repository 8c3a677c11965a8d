/*
 * Collects map geometry helpers. It converts GeoGeometry shapes into point arrays ready for
 * ClippingEngine, projects points to the screen while dropping near-duplicates, computes bounds,
 * and tests rectangle intersection. It builds viewport outlines that follow curved meridians and
 * parallels, and decides whether a layer should be shown at a given zoom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal static class MapUtils
  {

    /// <summary>
    /// Minimum screen distance, on either axis, between consecutive points kept by ConvertPoints.
    /// </summary>
    private const double OptRad = 1.5;

    /// <summary>
    /// Clamps the point into the rectangle on each axis. An empty rectangle leaves the point
    /// unchanged.
    /// </summary>
    public static Point EnsureCenter(Point pt, Rect rect)
    {
      if (rect.IsEmpty)
      {
        return pt;
      }
      if (pt.X < rect.X)
      {
        pt.X = rect.X;
      }
      if (pt.X > rect.Right)
      {
        pt.X = rect.Right;
      }
      if (pt.Y < rect.Y)
      {
        pt.Y = rect.Y;
      }

      if (pt.Y > rect.Bottom)
      {
        pt.Y = rect.Bottom;
      }
      return pt;
    }

    public static bool IsEmpty(Rect rect)
    {
      // True only when both width and height are at most zero. A zero-width rectangle with a
      // positive height is not empty here.
      return rect.Width <= 0 && rect.Height <= 0;
    }

    public static bool IsIntersect(Rect r1, Rect r2)
    {
      // Edges are inclusive, so rectangles that only touch count as intersecting.
      return r1.X <= r2.X + r2.Width &&
        r1.X + r1.Width >= r2.X &&
        r1.Y <= r2.Y + r2.Height &&
        r1.Y + r1.Height >= r2.Y;
    }

    public static Point[] ConvertPoints(Point[] pts, C1FlexMap map)
    {
      List<Point> points = new List<Point>();
      if (pts != null)
      {
        bool flag = true;
        Point point = new Point();
        foreach (Point lonLat in pts)
        {
          if (flag)
          {
            // The first point is always kept. Each later point is kept only if it differs from the
            // last kept point by at least OptRad in X or Y. Example: after (10,10), the point
            // (11,10.5) is dropped and (11.6,10) is kept. The final input point can therefore be
            // dropped. A null array yields an empty array.
            point = map.GeographicToScreen(lonLat);
            points.Add(point);
            flag = false;
          }
          else
          {
            Point pt = map.GeographicToScreen(lonLat);
            if (Math.Abs(pt.X - point.X) >= OptRad || Math.Abs(pt.Y - point.Y) >= OptRad)
            {
              points.Add(pt);
              point = pt;
            }
          }
        }
      }
      return points.ToArray();
    }

    public static Rect GetBounds(Point pt1, Point pt2)
    {
      return new Rect(Math.Min(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y), Math.Abs(pt1.X - pt2.X), Math.Abs(pt1.Y - pt2.Y));
    }

    /// <summary>
    /// A null or empty sequence gives Rect.Empty. Otherwise the result is the smallest rectangle
    /// holding every point.
    /// </summary>
    public static Rect GetBounds(IEnumerable<Point> pts)
    {
      if (pts != null)
      {
        double left, top;
        left = top = double.MaxValue;
        double right, bottom;
        right = bottom = double.MinValue;
        bool isEmpty = true;
        foreach (Point pt in pts)
        {
          isEmpty = false;
          if (pt.X < left)
          {
            left = pt.X;
          }
          if (pt.X > right)
          {
            right = pt.X;
          }
          if (pt.Y < top)
          {
            top = pt.Y;
          }
          if (pt.Y > bottom)
          {
            bottom = pt.Y;
          }
        }

        if (!isEmpty)
        {
          return new Rect(left, top, right - left, bottom - top);
        }
      }
      return Rect.Empty;
    }


    /// <summary>
    /// Walks the rectangle perimeter: bottom edge to the right, right edge upward, top edge to the
    /// left, left edge downward. When the projection curves parallels or meridians, it adds points
    /// at whole-number steps strictly between the corners. Example: Left -2.5 and Right 1.5 add X =
    /// -2, -1 and 0 along the bottom, because the loop stops before floor(1.5) = 1.
    /// </summary>
    public static IEnumerable<Point> GetViewportBoundingPoints(IMapProjection projection, Rect rect)
    {
      List<Point> points = new List<Point>();

      points.Add(new Point(rect.Left, rect.Bottom));
      if (projection.IsParallelCurved())
      {
        for (double i = Math.Ceiling(rect.Left); i < Math.Floor(rect.Right); i++)
        {
          points.Add(new Point(i, rect.Bottom));
        }
      }

      points.Add(new Point(rect.Right, rect.Bottom));
      if (projection.IsMeridianCurved())
      {
        for (double i = Math.Floor(rect.Bottom); i > Math.Ceiling(rect.Top); i--)
        {
          points.Add(new Point(rect.Right, i));
        }
      }

      points.Add(new Point(rect.Right, rect.Top));
      if (projection.IsParallelCurved())
      {
        for (double i = Math.Floor(rect.Right); i > Math.Ceiling(rect.Left); i--)
        {
          points.Add(new Point(i, rect.Top));
        }
      }

      points.Add(new Point(rect.Left, rect.Top));
      if (projection.IsMeridianCurved())
      {

        for (double i = Math.Ceiling(rect.Top); i < Math.Floor(rect.Bottom); i++)
        {
          points.Add(new Point(rect.Left, i));
        }
      }
      return points;
    }

    public static bool IsInViewportBounding(C1FlexMap map, Rect rect, Point point)
    {
      // With curved lines, the projected rectangle is not a rectangle, so the outline points are
      // projected and the test uses a polygon hit test. Otherwise, projecting the rectangle is
      // enough.
      if (map.CoordinateSystem.IsMeridianCurved() || map.CoordinateSystem.IsParallelCurved())
      {
        Point[] pts = GetViewportBoundingPoints(map.CoordinateSystem, rect).Select(map.GeographicToScreen).ToArray();
        PathTracker pt = PathTracker.CreatePath();
        pt.AddPolygon(pts);
        return pt.IsVisible(point);
      }
      else
      {
        Rect rect1 = map.GeographicToScreen(rect);
        return rect1.Contains(point);
      }

    }

    /// <summary>
    /// A point or multipoint yields its coordinates. Any other geometry yields an empty array.
    /// </summary>
    public static Point[] GetPlacemarkPoints(GeoGeometry geometry)
    {
      IEnumerable<GeoPoint> geoPoints = GetGeoPoints(geometry);
      if (geoPoints == null)
      {
        return null;
      }
      return geoPoints.Select(p => new Point(p.X, p.Y)).ToArray();
    }

    private static IEnumerable<GeoPoint> GetGeoPoints(GeoGeometry geometry)
    {
      GeoPoint geoPoint = geometry as GeoPoint;
      if (geoPoint != null)
      {
        return new GeoPoint[] { geoPoint };
      }
      GeoMultiPoint geoMultiPoint = geometry as GeoMultiPoint;
      if (geoMultiPoint != null)
      {
        return geoMultiPoint.Points;
      }
      return Enumerable.Empty<GeoPoint>();
    }

    /// <summary>
    /// Each line string becomes its own array, matching the input of ClippingEngine.ClipLines.
    /// Other geometry types give an empty list.
    /// </summary>
    public static IList<Point[]> GetPolylinePoints(GeoGeometry geometry)
    {
      return GetGeoLineStrings(geometry).Select(line =>
        line.Points.Select(p => new Point(p.X, p.Y)).ToArray()).ToList();
    }

    private static IEnumerable<GeoLineString> GetGeoLineStrings(GeoGeometry geometry)
    {
      GeoLineString geoLineString = geometry as GeoLineString;
      if (geoLineString != null)
      {
        return new GeoLineString[] { geoLineString };
      }
      GeoMultiLineString multiString = geometry as GeoMultiLineString;
      if (multiString != null)
      {
        return multiString.Lines;
      }
      return Enumerable.Empty<GeoLineString>();
    }

    /// <summary>
    /// Ring order is preserved, so the first ring of each polygon stays first.
    /// ClippingEngine.ClipPolygons treats that ring as the exterior.
    /// </summary>
    public static IList<IList<Point[]>> GetPolygonPoints(GeoGeometry geometry)
    {
      IEnumerable<GeoPolygon> polygons = GetGeoPolygons(geometry);
      if (polygons == null)
      {
        return null;
      }
      return polygons.Select(polygon => (IList<Point[]>)
        polygon.Rings.Select(ring =>
          ring.Points.Select(p => new Point(p.X, p.Y)).ToArray()).ToList()).ToList();
    }

    private static IEnumerable<GeoPolygon> GetGeoPolygons(GeoGeometry geometry)
    {
      GeoPolygon geoPolygon = geometry as GeoPolygon;
      if (geoPolygon != null)
      {
        return new GeoPolygon[] { geoPolygon };
      }
      GeoMultiPolygon multiPolygon = geometry as GeoMultiPolygon;
      if (multiPolygon != null)
      {
        return multiPolygon.Polygons;
      }
      return Enumerable.Empty<GeoPolygon>();
    }

    /// <summary>
    /// A layer is shown only if it is visible and, for a non-default LOD, the zoom lies within
    /// MinZoom to MaxZoom inclusive.
    /// </summary>
    public static bool IsLayerVisible(IMapLayer layer, double zoom)
    {
      if (!layer.Visible)
      {
        return false;
      }
      LOD lod = layer.Lod;
      if (!lod.IsDefault)
      {
        if (zoom < lod.MinZoom || zoom > lod.MaxZoom)
        {
          return false;
        }
      }
      // Tile layers also need a parent map with the default zoom size and a geographic coordinate
      // system using a Mercator projection. Otherwise they are hidden.
      TileLayer tileLayer = layer as TileLayer;
      if (tileLayer != null)
      {
        C1FlexMap map = tileLayer.ParentMap;
        if (map == null || map.ZoomSize != C1FlexMap.DefZoomSize || !(map.CoordinateSystem is GeographicCoordinateSystem))
        {
          return false;
        }
        if (!(((GeographicCoordinateSystem)map.CoordinateSystem).Projection is MercatorProjection))
        {
          return false;
        }
      }
      return true;
    }

  }
}
