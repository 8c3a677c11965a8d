using System.ComponentModel;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Defines the thumbnail scroll direction.
    /// </summary>
    [DefaultValue(Vertical)]
    public enum FlexViewerThumbScrollDirection
    {
        /// <summary>
        /// Vertical thumbnail scrolling direction.
        /// </summary>
        Vertical,

        /// <summary>
        /// Horizontal thumbnail scrolling direction.
        /// </summary>
        Horizontal
    }
}
