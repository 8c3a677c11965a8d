namespace C1.Blazor.Core
{
    /// <summary>
    /// Describes how inline contents of a block are horizontally aligned if the contents do not completely fill the line box.
    /// </summary>
    public enum C1StyleTextAlign
    {
        /// <summary>
        /// Left.
        /// </summary>
        Left,

        /// <summary>
        /// Right.
        /// </summary>
        Right,

        /// <summary>
        /// Center.
        /// </summary>
        Center,

        /// <summary>
        /// Justify.
        /// </summary>
        Justify
    }
}
