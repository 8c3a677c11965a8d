/*
 * Registers the xlsx export format: it creates an XlsFilter to do the writing, reports xlsx as the
 * default extension with a localized format name, and declares Author as the only supported
 * document info field.
 */
namespace BELVIVAN.Document.Export
{
    public class XlsxExportProvider : ExportProvider
    {
        #region ** ExportProvider members
        public override ExportFilter NewExporter()
        {
            return new XlsFilter();
        }

        public override string DefaultExtension
        {
            get { return "xlsx"; }
        }

        public override string FormatName
        {
            get { return Strings.ExportXlsx; }
        }

        /// <summary>
        /// Gets the list of understanding document information fields.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields { get => DocumentInfoFields.Author; }
        #endregion
    }
}
