// The default projection of GeographicCoordinateSystem, which no part holds: spherical (web) Mercator
// onto the unit square, longitude -180..180 to x 0..1 and latitude +-85.05 (north up) to y 0..1.
using System;
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MercatorProjection : IMapProjection
    {
        private const double MaxLat = 85.05112878;

        public Point Project(Point longLat)
        {
            double lat = Math.Max(-MaxLat, Math.Min(MaxLat, longLat.Y)) * Math.PI / 180;
            double y = 0.5 - Math.Log(Math.Tan(Math.PI / 4 + lat / 2)) / (2 * Math.PI);
            return new Point((longLat.X + 180) / 360, y);
        }

        public Point Unproject(Point point)
        {
            double lat = 90 - 360 * Math.Atan(Math.Exp((point.Y - 0.5) * 2 * Math.PI)) / Math.PI;
            return new Point(point.X * 360 - 180, lat);
        }

        public bool IsParallelCurved() { return false; }

        public bool IsMeridianCurved() { return false; }
    }
}
