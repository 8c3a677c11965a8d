namespace C1.Blazor.Core
{
    /// <summary>
    ///  This interface has a similar definition as WPF IScrollInfo.
    /// </summary>
    public interface IScollViewerLargeScrolling
    {
        /// <summary>
        /// Gets the horizontal size of the extent.
        /// </summary>
        double ExtentWidth { get; }

        /// <summary>
        /// Gets the vertical size of the extent.
        /// </summary>
        double ExtentHeight { get; }

        /// <summary>
        /// Gets or sets the scroll offset.
        /// </summary>
        /// <value>
        /// The distance scrolled horizontally and vertically.
        /// </value>
        C1Point Offset { get; set; }
    }
}
