using System.Drawing;
using C1.Framework;

namespace C1.Win.TreeView
{
    #region EditorStyle

    /// <summary>
    /// Contains style information about expression editor button.
    /// </summary>
    internal class EditorStyle
    {
        /// <summary>
        /// The brush provider is created up front so a style never holds a null provider. Colors
        /// stay Color.Empty until set.
        /// </summary>
        public EditorStyle()
        {
            BBProvider = new BackgroundBrushProvider();
        }

        public BackgroundBrushProvider BBProvider { get; set; }

        /// <summary>
        /// Color of arrow inside button.
        /// </summary>
        public Color ArrowColor { get; set; }

        /// <summary>
        /// Color of button border.
        /// </summary>
        public Color BorderColor { get; set; }
    }

    #endregion EditorStyle

    #region EditorStyles

    /// <summary>
    /// Contains styles for expression editor button.
    /// </summary>
    internal class EditorStyles
    {
        /// <summary>
        /// Each state gets its own instance, so changing Hot leaves Default unaffected.
        /// </summary>
        public EditorStyles()
        {
            Default = new EditorStyle();
            Hot = new EditorStyle();
        }

        /// <summary>
        /// Default state style.
        /// </summary>
        public EditorStyle Default { get; set; }
        /// <summary>
        /// Hot state style.
        /// </summary>
        public EditorStyle Hot { get; set; }
    }

    #endregion EditorStyles
}
