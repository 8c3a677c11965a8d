namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies how lines are broken and how the content is wrapped.
    /// </summary>
    public enum C1StyleWhiteSpace
    {
        /// <summary>
        /// Sequences of whitespace are collapsed and lines are broken as necessary.
        /// </summary>
        Normal,

        /// <summary>
        /// Content is not wrapped and can overflow.
        /// </summary>
        NoWrap,

        /// <summary>
        /// The contents line breaks are preserved.
        /// </summary>
        Pre,

        /// <summary>
        /// Contents line breaks are recognized and sequences of whitespaces are consolidated into one.
        /// Text wraps across lines to fit the container. (Similar to normal.)
        /// </summary>
        PreLine,

        /// <summary>
        /// Contents line breaks are preserved and text wraps across lines.
        /// Whitespaces at the end of the lines are not removed.
        /// </summary>
        PreWrap,
    }
}
