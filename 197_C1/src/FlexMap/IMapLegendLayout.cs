namespace C1.FlexMap
{
    /// <summary>
    /// Provides methods to measure and layout legend items inside the map legend.
    /// </summary>
    interface IMapLegendLayout
    {
        /// <summary>
        /// Returns size of all legend items.
        /// </summary>
        /// <param name="context">A <see cref="IMapDevice"/> to execute measurement.</param>
        /// <param name="constraints">The size of the constraint.</param>
        /// <param name="isFit">Indicates that all items was measured</param>
        /// <returns>A <see cref="C1.Win.Interop.Size"/> representing the required size of the legend item.</returns>
        C1.Win.Interop.Size Measure(IMapDevice context, C1.Win.Interop.Size constraints, out bool isFit);

        /// <summary>
        /// Arranges legend items inside specified bounds.
        /// </summary>
        /// <param name="context">A <see cref="IMapDevice"/> context.</param>
        /// <param name="bounds">The coordinates of the items.</param>
        /// <param name="isFit">Indicates that all items was arranged inside bounds.</param>
        void Arrange(IMapDevice context, C1.Win.Interop.Rect bounds, out bool isFit);
    }
}
