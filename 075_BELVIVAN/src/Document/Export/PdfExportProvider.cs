namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Use the <see cref="PdfExportProvider"/> class to create a <see cref="PdfFilter"/> object 
	/// used for exporting to PDF format.
	/// </summary>
	public class PdfExportProvider : ExportProvider
	{
		/// <summary>
		/// Create a new PDF exporter.
		/// </summary>
		/// <returns>A <see cref="PdfFilter"/>.</returns>
		public override ExportFilter NewExporter()
		{
			// Each call returns a new filter instance.
			return new PdfFilter();
		}

		/// <summary>
		/// Gets the default file extension for files created with the PDF exporter.
		/// </summary>
		/// <value>
		/// The string "pdf".
		/// </value>
		public override string DefaultExtension
		{
			get
			{
				// The extension is given without a leading dot.
				return "pdf";
			}
		}

		/// <summary>
		/// Gets the PDF format name.
		/// </summary>
		/// <value>
		/// The string value "PDF".
		/// </value>
		public override string FormatName
		{
			// The name comes from localized resources.
			get { return Strings.ExportPdf; }
		}

		/// <summary>
		/// Gets a value indicating the supported document info fields.
		/// </summary>
		/// <value>
		/// <b>Title</b>, <b>Author</b>, <b>Subject</b>, <b>Creator</b>, and <b>Keywords</b> properties.
		/// </value>
		public override DocumentInfoFields SupportedDocumentInfoFields
		{
			get
			{
				// The flags are combined with a bitwise OR, so each of these fields can be tested
				// on its own.
				return (
					DocumentInfoFields.Title |
					DocumentInfoFields.Author |
					DocumentInfoFields.Subject |
					DocumentInfoFields.Creator |
					DocumentInfoFields.Keywords);
			}
		}
	}
}
