using System;
using System.ComponentModel;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the position of image inside the element. 
    /// </summary>
    [Editor("C1.Win.InputPanel.Design.ImageAlignmentEditor, C1.Win.GaldaZoPanel.5.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor))]
    public enum InputImageAlignment
    { 
        /// <summary>
        /// Top-left position.
        /// </summary>
        TopLeft,
        /// <summary>
        /// Top-center position.
        /// </summary>
        TopCenter,
        /// <summary>
        /// Top-right position.
        /// </summary>
        TopRight,
        /// <summary>
        /// Middle-left position.
        /// </summary>
        MiddleLeft,
        /// <summary>
        /// Middle-center position.
        /// </summary>
        MiddleCenter,
        /// <summary>
        /// Middle-right position.
        /// </summary>
        MiddleRight,
        /// <summary>
        /// Bottom-left position.
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Bottom-center position.
        /// </summary>
        BottomCenter,
        /// <summary>
        /// Bottom-right position.
        /// </summary>
        BottomRight
    }
}
