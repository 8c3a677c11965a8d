using System.ComponentModel;
using C1.Win.Map;

namespace C1.FlexMap
{
    /// <summary>
    /// Lod and Visible are settable. IMapDevice.ResetLayer, SetLayerVisible and
    /// SetLayerTransformation each take a layer of this type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]// hide it from intellisense and browser
    public interface IMapLayer
    {
        /// <summary>
        /// Gets parent <see cref="C1.Win.Map.C1FlexMap"/> that contains the map layer.
        /// </summary>
        C1FlexMap ParentMap { get; }

        /// <summary>
        /// Gets or sets the <see cref="C1.Win.Map.LOD"/> of the map layer.
        /// </summary>
        LOD Lod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the map layer is visible.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Determines the element of this map layer at the coordinates specified in a valid <see cref="C1.Win.Interop.Point"/>.
        /// </summary>
        /// <param name="device">A <see cref="IMapDevice"/> to perform hit test on.</param>
        /// <param name="point">The <see cref="C1.Win.Interop.Point"/> to test.</param>
        /// <returns>A valid <see cref="HitTestInfo"/> containing the test result.</returns>
        HitTestInfo HitTest(IMapDevice device, C1.Win.Interop.Point point);

        /// <summary>
        /// An untyped slot for caller data, with no meaning given by this interface.
        /// </summary>
        object Tag { get; set; }
    }
}
