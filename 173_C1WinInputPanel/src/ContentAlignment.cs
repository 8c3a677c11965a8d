using System.ComponentModel;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the alignment of the checkbox or radio button with respect to its content.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ContentAlignment
    { 
        /// <summary>
        /// Not set. The checkbox or radio button keeps the layout defined in the global styles.
        /// </summary>
        NotSet = 0x00,
        /// <summary>
        /// The radio button or the checkbox keeps the default layout.
        /// </summary>
        Near = 0x01,
        /// <summary>
        /// The checkbox and the text are placed "back to back" on the horizontal layout.
        /// </summary>
        Far = 0x02,
        /// <summary>
        /// The checkbox and the text are placed "back to back" on the vertical layout.
        /// </summary>
        Center = 0x03,
        /// <summary>
        /// The checkbox or the radio button and the text take as much space as possible, so that the checkbox or radio button are placed on the opposite side of the layout.
        /// </summary>
        Spread = 0x04
    }
}
