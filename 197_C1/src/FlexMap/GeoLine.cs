/*
 * Sealed line string that keeps the LineString type and base behavior.
 */
using System.Collections.Generic;

namespace C1.FlexMap
{
    public sealed class GeoLine : GeoLineString
    {
        public GeoLine(IEnumerable<GeoPoint> points) : base(points)
        {
        }
    }
}
