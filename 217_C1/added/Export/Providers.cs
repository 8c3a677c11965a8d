// The export providers and exporters the library's own provider registry (src/FenleVel/Export/ExportProviders.cs) and
// provider files name and no built file holds, written from those callers. 217's own RtfExporter.cs (on
// 095's ElbeLio RTF model) builds, the XPS writer (WPF) is not run, and no part
// holds the image, HTML, C1dx/C1mdx providers or the HTML exporter. Pages are written by the page writers of
// added/Export (RTF, XLS, HTML): the XLS and HTML exporters route their output there, and so does the own RTF exporter
// where page metafiles record nothing (its drawing canvas needs the full GDI layer; PDF.cs's own PDF exporter).
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

namespace C1.FenleVel.Export
{
	/// <summary>The base of the providers whose exporters write the document itself (RTF, XLS, HTML).</summary>
	public abstract class ComplexExportProvider : ExportProvider
	{
		/// <summary>A print document can be exported.</summary>
		public override bool CanExportObject(object obj)
		{
			return Utils.IsC1PrintDocument(obj);
		}

		/// <summary>A print document's type can be exported.</summary>
		public override bool CanExportType(Type documentType)
		{
			return Utils.IsC1PrintDocumentType(documentType);
		}

		/// <summary>The pages are written from the generated document.</summary>
		protected internal override bool ShouldEnsureGeneratedDocument
		{
			get { return true; }
		}
	}

	/// <summary>
	/// Exports a print document to an Excel 97 workbook through the XLS page writer (XLSX is not written here). On 217's
	/// ComplexExporter: its options form's pagination, positioning and Open XML choices reach it.
	/// </summary>
	public partial class XlsExporter : ComplexExporter
	{
		/// <summary>The workbook's sizes are in twips (its rows' heights; the written page writer places by them).</summary>
		internal override UnitTypeEnum UnitType
		{
			get { return UnitTypeEnum.Twip; }
		}

		public override ExportProvider ExportProvider
		{
			get { return OpenXmlDocument ? (ExportProvider)ExportProviders.XlsxExportProvider : ExportProviders.XlsExportProvider; }
		}

		protected override void InternalExport()
		{
			if (OpenXmlDocument)
				throw new NotSupportedException("Excel (XLSX) workbooks are not written in this build.");
			PageWriterExport.Write(this, "xls", OutputStream, OutputFileName);
		}

		/// <summary>Not reached: the pages are written from the layout, not from their metafiles.</summary>
		protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
		{
			throw new NotSupportedException("XLS pages are written from the document's layout.");
		}
	}

	/// <summary>
	/// Exports a print document's pages to one HTML file through the HTML page writer. On 217's ComplexExporter: its
	/// options form's pagination, positioning and Open XML choices reach it (the page writer writes every page as a box).
	/// </summary>
	public class HtmlExporter : ComplexExporter
	{
		/// <summary>The HTML page writer places the pages' content in points.</summary>
		internal override UnitTypeEnum UnitType
		{
			get { return UnitTypeEnum.Point; }
		}

		/// <summary>Where the links between the pages are placed.</summary>
		public enum LinksLocationsEnum
		{
			/// <summary>No links.</summary>
			None,
			/// <summary>At the top of each page.</summary>
			TopPage,
			/// <summary>In a frame above the pages.</summary>
			TopFrame,
			/// <summary>In a frame left of the pages.</summary>
			LeftFrame,
			/// <summary>In a frame right of the pages.</summary>
			RightFrame,
			/// <summary>In a frame below the pages.</summary>
			BottomFrame,
		}

		public override ExportProvider ExportProvider
		{
			get { return ExportProviders.HtmlExportProvider; }
		}

		protected override void InternalExport()
		{
			PageWriterExport.Write(this, "htm", OutputStream, OutputFileName);
		}

		/// <summary>Not reached: the pages are written from the layout, not from their metafiles.</summary>
		protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
		{
			throw new NotSupportedException("HTML pages are written from the document's layout.");
		}
	}

	/// <summary>The base of the exporters that save the print document itself in one of its stored forms.</summary>
	public abstract class C1dExporterBase : Exporter
	{
		/// <summary>The stored form the document is saved in.</summary>
		public abstract C1DocumentFormatEnum C1DocumentFormat { get; }

		protected override void InternalExport()
		{
			if (_printDocument == null)
				throw new InvalidOperationException(Localization.Strings.Export.ErrorUnknownDocType);
			if (OutputStream != null)
				_printDocument.Save(OutputStream, C1DocumentFormat);
			else
			{
				OutputFiles.Add(OutputFileName);
				_printDocument.Save(OutputFileName, C1DocumentFormat);
			}
		}

		/// <summary>Not reached: the document is saved whole.</summary>
		protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
		{
			throw new NotSupportedException("A stored document is saved whole, not page by page.");
		}
	}

	/// <summary>
	/// The packaged XML form of a print document (C1dx): the engine has no serializer of it (only C1d and C1db), so no
	/// object is offered to it.
	/// </summary>
	public class C1dxExportProvider : C1dExportProvider
	{
		public override bool CanExportObject(object obj)
		{
			return false;
		}

		public override bool CanExportType(Type documentType)
		{
			return false;
		}

		public override Exporter NewExporter()
		{
			throw new NotSupportedException("The packaged document form (C1dx) is not written in this build.");
		}

		public override int PreferredOrdinal
		{
			get { return 302; }
		}

		public override string FormatName
		{
			get { return Localization.Strings.Export.C1dxFormatName; }
		}

		public override string DefaultExtension
		{
			get { return "c1dx"; }
		}
	}

	/// <summary>
	/// The stored form of a multi-document (C1mdx): this build saves no multi-document (its documents are kept in memory
	/// only), so no object is offered to it.
	/// </summary>
	public class C1mdxExportProvider : ExportProvider
	{
		public override bool CanExportObject(object obj)
		{
			return false;
		}

		public override bool CanExportType(Type documentType)
		{
			return false;
		}

		public override Exporter NewExporter()
		{
			throw new NotSupportedException("Multi-documents are not saved in this build.");
		}

		public override int PreferredOrdinal
		{
			get { return 303; }
		}

		public override string FormatName
		{
			get { return Localization.Strings.Export.C1mdxFormatName; }
		}

		public override string DefaultExtension
		{
			get { return "c1mdx"; }
		}

		public override Type DefaultOptionsFormClass
		{
			get { return typeof(C1mdxOptionsForm); }
		}

		protected internal override bool ShouldEnsureGeneratedDocument
		{
			get { return false; }
		}
	}

	/// <summary>
	/// XPS: its writer (Xps/XpsDoc.cs) is on WPF's System.Windows.Xps, which Mono lacks, and no XPS exporter over it is held, so no object is offered to it.
	/// </summary>
	public class XpsExportProvider : PagesExportProvider
	{
		public override bool CanExportObject(object obj)
		{
			return false;
		}

		public override bool CanExportType(Type documentType)
		{
			return false;
		}

		public override Exporter NewExporter()
		{
			throw new NotSupportedException("XPS is not written in this build.");
		}

		public override int PreferredOrdinal
		{
			get { return 110; }
		}

		public override string FormatName
		{
			get { return Localization.Strings.Export.XpsFormatName; }
		}

		public override string DefaultExtension
		{
			get { return "xps"; }
		}
	}

	/// <summary>The base of the image providers: the pages drawn as images of one format (ImageExporter).</summary>
	public abstract class ImageExportProvider : PagesExportProvider
	{
		private readonly ImageFormat _imageFormat;
		private readonly string _extension;
		private readonly int _ordinal;

		internal ImageExportProvider(ImageFormat imageFormat, string extension, int ordinal)
		{
			_imageFormat = imageFormat;
			_extension = extension;
			_ordinal = ordinal;
		}

		public override Exporter NewExporter()
		{
			ImageExporter exporter = new ImageExporter();
			exporter.ImageFormat = _imageFormat;
			return exporter;
		}

		public override int PreferredOrdinal
		{
			get { return _ordinal; }
		}

		public override string DefaultExtension
		{
			get { return _extension; }
		}

		public override bool CanExportToStream
		{
			get { return true; }
		}

		public override Type DefaultOptionsFormClass
		{
			get { return typeof(ImagesOptionsForm); }
		}
	}

	/// <summary>Exports the pages as TIFF images.</summary>
	public class TiffExportProvider : ImageExportProvider
	{
		public TiffExportProvider() : base(ImageFormat.Tiff, "tiff", 50) { }

		public override string FormatName
		{
			get { return Localization.Strings.Export.TiffFormatName; }
		}
	}

	/// <summary>Exports the pages as PNG images.</summary>
	public class PngExportProvider : ImageExportProvider
	{
		public PngExportProvider() : base(ImageFormat.Png, "png", 51) { }

		public override string FormatName
		{
			get { return Localization.Strings.Export.PngFormatName; }
		}
	}

	/// <summary>Exports the pages as JPEG images.</summary>
	public class JpegExportProvider : ImageExportProvider
	{
		public JpegExportProvider() : base(ImageFormat.Jpeg, "jpg", 52) { }

		public override string FormatName
		{
			get { return Localization.Strings.Export.JpegFormatName; }
		}
	}

	/// <summary>Exports the pages as GIF images.</summary>
	public class GifExportProvider : ImageExportProvider
	{
		public GifExportProvider() : base(ImageFormat.Gif, "gif", 53) { }

		public override string FormatName
		{
			get { return Localization.Strings.Export.GifFormatName; }
		}
	}

	/// <summary>Exports the pages as BMP images.</summary>
	public class BmpExportProvider : ImageExportProvider
	{
		public BmpExportProvider() : base(ImageFormat.Bmp, "bmp", 54) { }

		public override string FormatName
		{
			get { return Localization.Strings.Export.BmpFormatName; }
		}
	}

	/// <summary>Writes an exporter's document, in its range, with one of the page writers of added/Export.</summary>
	internal static class PageWriterExport
	{
		internal static void Write(Exporter exporter, string format, Stream outputStream, string outputFileName)
		{
			C1PrintDocument doc = Utils.AsC1PrintDocument(exporter.Document);
			if (doc == null)
				throw new InvalidOperationException(Localization.Strings.Export.ErrorUnknownDocType);
			OutputRange range = exporter.Range ?? OutputRange.All;
			range.MaxPageNumber = doc.Pages.Count;
			List<int> pageNumbers = new List<int>(range);
			range.MaxPageNumber = int.MaxValue;
			if (outputStream != null)
				doc.ExportPages(outputStream, format, pageNumbers, exporter.DocumentInfo);
			else
			{
				exporter.OutputFiles.Add(outputFileName);
				using (FileStream stream = File.Create(outputFileName))
					doc.ExportPages(stream, format, pageNumbers, exporter.DocumentInfo);
			}
		}
	}
}

namespace C1.FenleVel
{
	public partial class C1PrintDocument
	{
		/// <summary>
		/// Exports the pages numbered <paramref name="pageNumbers"/> (from 1, in that order) to <paramref name="stream"/> in
		/// the format <paramref name="format"/> names ("rtf", "xls" or "htm"; PDF is written by the own PdfExporter), with <paramref name="documentInfo"/> (or the
		/// document's own when null).
		/// </summary>
		internal void ExportPages(Stream stream, string format, IEnumerable<int> pageNumbers, DocumentInfo documentInfo)
		{
			C1.FenleVel.Export.PageExportWriter writer;
			switch (format)
			{
				case "rtf": writer = new C1.FenleVel.Export.RtfPageWriter(); break;
				case "xls": writer = new C1.FenleVel.Export.XlsPageWriter(); break;
				case "htm": writer = new C1.FenleVel.Export.HtmlPageWriter(); break;
				default: throw new ArgumentException(string.Format("The document cannot be exported to \"{0}\".", format), "format");
			}
			writer.DocumentInfo = documentInfo ?? DocumentInfo;
			foreach (int pageNo in pageNumbers)
				if (pageNo >= 1 && pageNo <= Pages.Count)
					Pages[pageNo - 1].Export(writer);
			writer.Save(stream);
		}
	}
}
