namespace C1.Pdf.Reader.Font.Shape
{
    /// <summary>
    /// Specifies the rule to determine whether a given point is inside a path or not
    /// </summary>
    internal enum C1FillRule
    {
        /// <summary>
        /// Specified the even-odd rule
        /// </summary>
        EvenOdd,
        /// <summary>
        /// Specifies the nonzero winding number rule
        /// </summary>
        Nonzero,
    }
}
