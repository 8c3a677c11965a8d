using System.Linq;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies the size of the gradient.
    /// </summary>
    public enum C1StyleRadialGradientSize
    {
        /// <summary>
        /// The ending shape meets the box corner farthest from its center.
        /// </summary>
        FarthestCorner,

        /// <summary>
        /// The ending shape meets the box side closest to its center.
        /// </summary>
        ClosestSide,

        /// <summary>
        /// The ending shape meets the box corner closest to its center.
        /// </summary>
        ClosestCorner,

        /// <summary>
        /// The ending shape meets the box side farthest from its center.
        /// </summary>
        FarthestSide
    }
}
