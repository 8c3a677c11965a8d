// Written for the build: the scrolling contract the grid's panel (096's GridControlPanel) implements, in no WinUI
// part (the Blazor core holds the same interface as C1.Blazor.Core.IScollViewerLargeScrolling).
using Windows.Foundation;

namespace C1.WinUI.Core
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
        Point Offset { get; set; }
    }
}
