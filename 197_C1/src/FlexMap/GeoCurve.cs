/*
 * Abstract base that passes each curve's geometry type to the base.
 */
namespace C1.FlexMap
{
    public abstract class GeoCurve : GeoGeometry
    {
        protected GeoCurve(GeoGeometryType type) : base(type)
        {
        }
    }
}
