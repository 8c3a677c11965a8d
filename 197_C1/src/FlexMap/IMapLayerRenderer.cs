using System;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides a method to render a map layer.
    /// </summary>
    internal interface IMapLayerRenderer : IDisposable
    {
        /// <summary>
        /// Renders the specified layer on the specified device.
        /// </summary>
        /// <param name="device">A <see cref="IMapDevice"/> to render the layer on.</param>
        void Render(IMapDevice device);

        /// <summary>
        /// Indicates that the specified layer should be repainted completely when rendered next
        /// (i.e. we can not just shift/extend already rendered tiles).
        /// </summary>
        void SetFullRepaint();
    }
}
