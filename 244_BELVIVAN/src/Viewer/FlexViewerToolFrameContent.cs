using System.ComponentModel;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Defines the choice for the tools frame
    /// </summary>
    [DefaultValue(None)]
    public enum FlexViewerToolFrameContent
    {
        /// <summary>
        /// Nothing is displayed
        /// </summary>
        None,
        
        /// <summary>
        /// Parameters.
        /// </summary>
        Parameters,

        /// <summary>
        /// Outlines.
        /// </summary>
        Outlines,

        /// <summary>
        /// PageSettings.
        /// </summary>
        PageSettings
    }
}
