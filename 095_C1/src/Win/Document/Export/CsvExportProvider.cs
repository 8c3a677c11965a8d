using System;
using System.Windows.Forms;

namespace C1.Win.Document.Export
{
	/// <summary>
	/// Implements provider of Csv export - methods to create <see cref="CsvFilter"/> component.
	/// </summary>
	public class CsvExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates export filter class with export parameters.
		/// </summary>
		/// <returns>Export filter class.</returns>
		public override ExportFilter NewExporter()
		{
			// Each call returns a new filter, so settings of one export do not carry over to the
			// next.
			return new CsvFilter();
		}
		/// <summary>
		/// Name of the file extension.
		/// </summary>
		public override string DefaultExtension
		{
			get
			{
				// The extension is given without a leading dot.
				return "csv";
			}
		}

		/// <summary>
		/// Name of the format (e.g. CSV).
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.ExportCsv;
			}
		}

		/// <summary>
		/// Class of options form. Overridden by the specific implementation.
		/// </summary>
		public override Type OptionsFormClass
		{
			get
			{
				return typeof(CsvOptionsForm);
			}
		}

		/// <summary>
		/// Flags indicating which document information fields are supported (may be applicable) by this filter.
		/// </summary>
		public override DocumentInfoFields SupportedDocumentInfoFields
		{
			get
			{
				// Author is the only document information field flagged as supported. Other fields
				// are not offered for this format.
				return DocumentInfoFields.Author;
			}
		}
	}
}
