namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies whether a border is drawn inside, outside or along an element's bounding rectangle.
    /// </summary>
    public enum BorderAlignment
    {
        /// <summary>
        /// The border is inside the content box.
        /// </summary>
        Inner,
        /// <summary>
        /// The border is centered on the content box.
        /// </summary>
        Center,
        /// <summary>
        /// The border is outside the content box.
        /// </summary>
        Outer,
    }
}
