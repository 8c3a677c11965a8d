// The PDF export provider and exporter (split from Part217.Providers.cs, V4): the pages are written by the PDF page
// writer of added/Export (on 116's C1PdfDocument). 217's own PDF.cs (on page metafiles, through 116's
// PdfMetafileConverter) replaces this file under -p:OwnPdfExporter=true; on Mono libgdiplus records page metafiles
// empty, so its output there would be blank pages, and this page writer stays the provider's exporter.
using System;
using System.Drawing.Imaging;

namespace C1.FenleVel.Export
{
	/// <summary>Exports to PDF.</summary>
	public class PdfExportProvider : PagesExportProvider
	{
		/// <summary>Only a print document's pages are written to PDF here (no page metafiles).</summary>
		public override bool CanExportObject(object obj)
		{
			return Utils.IsC1PrintDocument(obj);
		}

		public override Exporter NewExporter()
		{
			return new PdfExporter();
		}

		public override int PreferredOrdinal
		{
			get { return 10; }
		}

		public override string FormatName
		{
			get { return Localization.Strings.Export.PdfFormatName; }
		}

		public override string DefaultExtension
		{
			get { return "pdf"; }
		}

		/// <summary>The PDF options form (PdfOptionsForm.cs, on PDF.cs's security and viewer preferences) is out, so no
		/// options are shown.</summary>
		public override bool CanShowOptions
		{
			get { return false; }
		}

		public override bool CanExportToStream
		{
			get { return true; }
		}

		public override DocumentInfoFields SupportedDocumentInfoFields
		{
			get { return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject | DocumentInfoFields.Creator | DocumentInfoFields.Keywords | DocumentInfoFields.Producer; }
		}
	}

	/// <summary>Exports a print document's pages to PDF through the PDF page writer.</summary>
	public class PdfExporter : PagesExporter
	{
		public override ExportProvider ExportProvider
		{
			get { return ExportProviders.PdfExportProvider; }
		}

		protected override void InternalExport()
		{
			PageWriterExport.Write(this, "pdf", OutputStream, OutputFileName);
		}

		/// <summary>Not reached: the pages are written from the layout, not from their metafiles.</summary>
		protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
		{
			throw new NotSupportedException("PDF pages are written from the document's layout.");
		}
	}
}
