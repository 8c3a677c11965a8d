/*
 * Groups surfaces into a collection geometry under a type chosen by the caller and exposes them
 * again as surfaces through a cast.
 */
using System.Collections.Generic;
using System.Linq;

namespace C1.FlexMap
{
    public class GeoMultiSurface : GeoGeometryCollection
    {
        protected GeoMultiSurface(GeoGeometryType type, IEnumerable<GeoSurface> points) : 
            base(type, points.Cast<GeoGeometry>())
        {
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoSurface"/>.
        /// </summary>
        public IEnumerable<GeoSurface> Surfaces => Geometries.Cast<GeoSurface>();
    }
}
