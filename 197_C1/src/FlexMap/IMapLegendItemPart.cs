namespace C1.FlexMap
{
    /// <summary>
    /// Provides methods to measure and render legend items.
    /// </summary>
    internal interface IMapLegendItemPart
    {
        /// <summary>
        /// Returns size of the legend item.
        /// </summary>
        /// <param name="context">A <see cref="IMapDevice"/> to execute measurement.</param>
        /// <param name="constraints">The size of the constraint.</param>
        /// <returns>A <see cref="C1.Win.Interop.Size"/> representing the required size of the legend item.</returns>
        C1.Win.Interop.Size Measure(IMapDevice context, C1.Win.Interop.Size constraints);

        /// <summary>
        /// Renders the legend item.
        /// </summary>
        /// <param name="context">A <see cref="IMapDevice"/> context.</param>
        /// <param name="bounds">The coordinates of the item.</param>
        void Render(IMapDevice context, C1.Win.Interop.Rect bounds);

    }
}
