/*
 * Abstract base that passes each surface's geometry type to the base.
 */
namespace C1.FlexMap
{
    public abstract class GeoSurface : GeoGeometry
    {
        protected GeoSurface(GeoGeometryType type) : base(type)
        {
        }
    }
}
