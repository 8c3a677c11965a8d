using BELVIVAN.Viewer;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Specifies the position of the search toolbar.
    /// </summary>
    public enum FlexViewerSearchToolbarPosition 
    {
        /// <summary>
        /// The toolbar is displayed above Preview content area.
        /// </summary>
        AbovePreview,
        /// <summary>
        /// The toolbar is displayed below Preview content area.
        /// </summary>
        BelowPreview
    }
}
