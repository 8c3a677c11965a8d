using System.Collections.Generic;

namespace C1.FlexMap
{
    public sealed class GeoTriangle : GeoPolygon
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoTriangle"/> class.
        /// </summary>
        /// <param name="rings">Ring must contain 4 points, 1st = last.</param>
        public GeoTriangle(IEnumerable<GeoLinearRing> rings) : base(GeoGeometryType.Triangle, rings)
        {
        }
    }
}
