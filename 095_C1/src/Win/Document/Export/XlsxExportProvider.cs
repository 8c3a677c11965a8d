using System;
using C1.Win.Document.Util;

namespace C1.Win.Document.Export
{
	/// <summary>
	/// Exports to XLSX format using Open XML.
	/// </summary>
	public class XlsxExportProvider : ExportProvider
	{
		/// <summary>
		/// Override must create a new instance of the export filter to do the actual work.
		/// </summary>
		/// <returns>A new instance of the export filter.</returns>
		public override ExportFilter NewExporter()
		{
			return new XlsFilter();
		}

		/// <summary>
		/// Default filename extension typically used with this provider.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "xlsx"; }
		}

		/// <summary>
		/// The format name for the export provider - e.g. "Excel Format", "PDF document"...
		/// </summary>
		public override string FormatName
		{
			get { return Strings.ExportXlsx; }
		}

		/// <summary>
		/// Class of options form that will be shown when exporting the document 
		/// in response to ExportOptions = true.
		/// The form must be inherited from ExportOptionsForm and have a parameterless
		/// constructor.
		/// </summary>
		public override Type OptionsFormClass
		{
			get { return typeof(XlsOptionsForm); }
		}

		//---------------------------------------
		public override DocumentInfoFields SupportedDocumentInfoFields
		{
			// Of the document info fields, only the author is reported as supported for XLSX
			// export.
			get { return DocumentInfoFields.Author; }
		}
	}
}
