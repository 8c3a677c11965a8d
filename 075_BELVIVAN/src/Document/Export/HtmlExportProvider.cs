namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Use the <see cref="HtmlExportProvider"/> class to create a <see cref="HtmlFilter"/> object 
    /// used for exporting to HTML format.
    /// </summary>
    /// <remarks>
    /// This class is used inside the <see cref="ExportProvider"/> class to provide access 
    /// to the html exporter.
    /// </remarks>
    public class HtmlExportProvider : ExportProvider
    {
        /// <summary>
        /// Create a new HTML exporter.
        /// </summary>
        /// <returns>A <see cref="HtmlFilter"/>.</returns>
        public override ExportFilter NewExporter()
        {
            // Each call returns a fresh filter, so option fields set on one export never carry
            // over to the next.
            return new HtmlFilter();
        }

        /// <summary>
        /// Gets the default file extension for files created with the HTML exporter.
        /// </summary>
        /// <value>
        /// The string "html".
        /// </value>
        public override string DefaultExtension
        {
            get
            {
                // The extension is given without a leading dot.
                return "html";
            }
        }

        /// <summary>
        /// Gets the HTML format name for the <see cref="HtmlFilter"/>.
        /// </summary>
        /// <value>
        /// The string value "HTML".
        /// </value>
        public override string FormatName
        {
            // The name comes from localized resources, so it may differ from the "HTML" shown in
            // the docs.
            get { return Strings.ExportHtml; }
        }
    }
}
