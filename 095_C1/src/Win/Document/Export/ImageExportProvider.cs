namespace C1.Win.Document.Export
{
    /// <summary>
    /// Represents an implementaion of <see cref="ExportProvider"/>
    /// for <see cref="ImageFilter"> image filter</see>.
    /// </summary>
    public abstract class ImageExportProvider : ExportProvider
    {
        /// <summary>
        /// ExportProvider's internal constructor still limits deriving to this assembly.
        /// </summary>
        protected ImageExportProvider()
        { }
    }

    /// <summary>
    /// An abstract image filter. The result of a filter export operation
    /// can be saved in different format.
    /// </summary>
    public abstract class ImageFilter : ExportFilter
    {
        #region Some hack around old implementation details

        internal override bool IsPaginated()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Image filters accept every range type.
        /// </summary>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return true;
        }
    }
}
