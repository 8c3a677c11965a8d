namespace C1.Win.Map
{
    /// <summary>
    /// Specifies the gradient style of a fill style.
    /// </summary>
    public enum GradientStyle
    {
        /// <summary>
        /// The fill style has no gradient.
        /// </summary>
        None = 0x00000000,
        /// <summary>
        /// The fill style fades from left to right.
        /// </summary>
        Horizontal = 0x00000001,
        /// <summary>
        /// The fill style fades from center to left and right.
        /// </summary>
        HorizontalCenter = 0x00000002,
        /// <summary>
        /// The fill style fades from top to bottom.
        /// </summary>
        Vertical = 0x00000003,
        /// <summary>
        /// The fill style fades from center to top and bottom.
        /// </summary>
        VerticalCenter = 0x00000004,
        /// <summary>
        /// The fill style fades diagonally from top-left to bottom-right.
        /// </summary>
        Diagonal = 0x00000005,
        /// <summary>
        /// The fill style fades diagonally in both directions.
        /// </summary>
        DiagonalCenter = 0x00000006,
        /// <summary>
        /// The fill style fades diagonally from top-right to bottom-left.
        /// </summary>
        DiagonalBack = 0x00000007,
        /// <summary>
        /// The fill style fades diagonally in both directions.
        /// </summary>
        DiagonalBackCenter = 0x00000008,
        /// <summary>
        /// The fill style paints ellipses that emanate from the center of the control.
        /// </summary>
        Radial = 0x00000009,
        /// <summary>
        /// The fill style fades outward from the center.
        /// </summary>
        FromCenter = 0x0000000a,
    };
}
