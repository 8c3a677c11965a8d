namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies how the current element is aligned vertically.
    /// </summary>
    public enum C1StyleVerticalAlign
    {
        /// <summary>
        /// BaseLine.
        /// </summary>
        BaseLine,

        /// <summary>
        /// Top.
        /// </summary>
        Top,

        /// <summary>
        /// Bottom.
        /// </summary>
        Bottom,

        /// <summary>
        /// Middle.
        /// </summary>
        Middle,

        /// <summary>
        /// TextTop.
        /// </summary>
        TextTop,

        /// <summary>
        /// TextBottom.
        /// </summary>
        TextBottom,

        /// <summary>
        /// Sub.
        /// </summary>
        Sub,

        /// <summary>
        /// Super.
        /// </summary>
        Super,

        /// <summary>
        /// Custom.
        /// </summary>
        Length
    }
}
