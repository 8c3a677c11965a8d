namespace C1.WinUI.Grid
{
    /// <summary>
    /// Specifies options for automatic scaling of a <see cref="C1GridControl"/>'s content when printing.
    /// </summary>
    public enum GridScaleMode
    {
        /// <summary>
        /// Print according to the actual size of cells. 
        /// </summary>
        ActualSize,
        /// <summary>
        /// Scale the content horizontally to fit the paper width.
        /// </summary>
        PageWidth,
        /// <summary>
        /// Scale the content to fit to one printed page.
        /// </summary>
        SinglePage,
        /// <summary>
        /// Scale the content to fit your selection. If selaection is empty SinglePage.
        /// </summary>
        Selection,
    }
}
