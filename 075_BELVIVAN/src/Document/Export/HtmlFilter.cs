namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Use the <see cref="HtmlFilter"/> class to export 
    /// a <see cref="C1Document"/> to HTML format.
    /// </summary>
    public class HtmlFilter : HtmlFilterBase
    {
        internal override int GetPageCount()
        {
            // This is the count before Range is applied.
            return Pages.Count;
        }

        #region export properties

        /// <summary>
        /// Html export position.
        /// </summary>
        public enum NavigatorPositions
        {
            /// <summary>
            /// Left side.
            /// </summary>
            Left,
            /// <summary>
            /// Right side.
            /// </summary>
            Right,
        }

        /// <summary>
        /// To control whether html layout shall be paginated.
        /// </summary>
        public bool Paged;

        /// <summary>
        /// When the source supports both layouts, or there is no source, the Paged field decides.
        /// Otherwise the source's own capability decides and Paged is ignored.
        /// </summary>
        internal override bool IsPaginated()
        {
            if (this.DocumentSource == null ||
                (this.DocumentSource.Features.SupportsPaginated && this.DocumentSource.Features.SupportsNonPaginated))
                return this.Paged;
            return DocumentSource.Features.SupportsPaginated;
        }

        #endregion

        /// <summary>
        /// Gets the <see cref="HtmlExportProvider"/> to access this filter class.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return ExportProvider.HtmlExportProvider;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this exporter can export a range of pages of the source document.
        /// </summary>
        /// <value>See table.</value>
        /// <remarks>		
        /// For example, this family of methods could be used to implement UI behavior 
        /// for enabling/disabling a "Selected pages only" radio button, that a user could select 
        /// in file export page setup dialog box.
        /// <para>Different filters capabilities are summarized in this table:</para>
        /// <para>
        ///   <table>
        ///     <tr>
        ///       <td border="1" bgcolor="#ebe9ed"><strong>Filter</strong></td>
        ///       <td border="1" bgcolor="#ebe9ed"><strong>Value</strong></td>
        ///     </tr>
        ///     <tr>
        ///       <td border="1"><strong>Image: Bmp, Gif, Jpeg, Mns, Png, Tiff</strong></td>
        ///       <td border="1">true</td>
        ///     </tr>
        ///     <tr>
        ///       <td border="1"><strong>Hml: SinglePage</strong></td>
        ///       <td border="1">false</td>
        ///     </tr>
        ///     <tr>
        ///       <td border="1"><strong>Hml: MultiPage</strong></td>
        ///       <td border="1">true</td>
        ///     </tr>
        ///     <tr>
        ///       <td border="1"><strong>Pdf</strong></td>
        ///       <td border="1">false</td>
        ///     </tr>
        ///     <tr>
        ///       <td border="1"><strong>Rtf</strong></td>
        ///       <td border="1">false</td>
        ///     </tr>
        ///     <tr>
        ///       <td border="1"><strong>Mht</strong></td>
        ///       <td border="1">true</td>
        ///     </tr>
        ///     <tr>
        ///       <td border="1"><strong>Xls</strong></td>
        ///       <td border="1">false</td>
        ///     </tr>
        ///     <tr>
        ///       <td border="1"><strong>Txt</strong></td>
        ///       <td border="1">false</td>
        ///     </tr>
        ///     <tr>
        ///       <td border="1"><strong>Csv</strong></td>
        ///       <td border="1">false</td>
        ///     </tr>
        ///   </table>
        /// </para>
        /// </remarks>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // When the export is paginated every range type is accepted; otherwise only All is.
            return IsPaginated() || base.CanExportRange(rangeType);
        }
    }
}
