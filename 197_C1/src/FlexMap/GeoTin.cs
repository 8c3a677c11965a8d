using System.Collections.Generic;
using System.Linq;

namespace C1.FlexMap
{
    public sealed class GeoTin : GeoPolyhedralSurface
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoTin"/> class.
        /// </summary>
        /// <param name="triangles">Collection are defined by triangles.</param>
        public GeoTin(IEnumerable<GeoTriangle> triangles) : base(GeoGeometryType.Tin, triangles.Cast<GeoPolygon>())
        {
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoTriangle"/>.
        /// </summary>
        public IEnumerable<GeoTriangle> Triangles => Polygons.Cast<GeoTriangle>();
    }
}
