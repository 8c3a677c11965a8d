using System.Collections.Generic;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// Provides methods to persist vector items.
    /// </summary>
    /// <remarks>Interface to work with loading VectorItems</remarks>
    public interface IMapVirtualSource
    {
        /// <summary>
        /// Queries VectorItem IEnumerable.
        /// </summary>
        /// <param name="minZoom">Minimum Zoom</param>
        /// <param name="maxZoom">Maximum Zoom</param>
        /// <param name="lowerLeft">Lower left coordinates</param>
        /// <param name="upperRight">Upper right coordinates</param>
        IEnumerable<VectorItem> Request(double minZoom, double maxZoom, C1.Win.Interop.Point lowerLeft, C1.Win.Interop.Point upperRight);
    }
}
