using System.Globalization;
using System.Linq;
using C1.CodeGeneration;

namespace C1.Blazor.Core
{
    [C1Control]
    public partial class C1PolygonIcon : C1VectorIcon
    {
        /// <summary>
        /// The path's data built from the points of the polygon.
        /// </summary>
        protected override string ActualData
        {
            get
            {
                // A null point list gives no path, so the base class skips measurement.
                if (Points == null)
                {
                    return null;
                }
                // Example: points (0,0) and (4,2) give "M0,0 4,2z". Coordinates are joined with a
                // space, use the invariant culture and end with z, which closes the shape, when IsClosed is set.
                return "M" + string.Join(" ", Points.Select(p => p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture))) + (IsClosed ? "z" : "");
            }
        }
    }
}
