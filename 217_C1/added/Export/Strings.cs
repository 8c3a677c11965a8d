// The texts the library's own export files show, in no part: they name them as C1.FenleVel.Localization.Strings
// (the options forms localize themselves through it) and, in the engine's namespace, as the engine's Strings (204's
// Strings.cs, read as partial), whose groups here derive from these so that one text stands in one place.
namespace C1.FenleVel.Localization
{
	/// <summary>The texts of the export providers, exporters and their forms.</summary>
	public partial class Strings
	{
		/// <summary>The caption of error messages.</summary>
		public const string Error = @"Error";
		/// <summary>A type given as a form class ({0}) does not derive from the class required ({1}).</summary>
		public const string InvalidClass = @"The class {0} is not derived from {1}.";

		/// <summary>Texts of the export formats.</summary>
		public class Export
		{
			public const string PdfFormatName = @"Adobe PDF";
			public const string RtfFormatName = @"RTF";
			public const string DocxFormatName = @"Microsoft Word (DOCX)";
			public const string XlsFormatName = @"Microsoft Excel 97";
			public const string XlsxFormatName = @"Microsoft Excel (XLSX)";
			public const string EmfFormatName = @"Enhanced Metafile (EMF)";
			public const string HtmlFormatName = @"HTML";
			public const string XpsFormatName = @"XPS";
			public const string TiffFormatName = @"TIFF image";
			public const string PngFormatName = @"PNG image";
			public const string JpegFormatName = @"JPEG image";
			public const string GifFormatName = @"GIF image";
			public const string BmpFormatName = @"BMP image";
			public const string C1dFormatName = @"C1 document (C1D)";
			public const string C1dbFormatName = @"C1 binary document (C1DB)";
			public const string C1dxFormatName = @"C1 open XML document (C1DX)";
			public const string C1mdxFormatName = @"C1 multi-document (C1MDX)";
			/// <summary>The options form's caption ({0}: the format's name).</summary>
			public const string SaveAsFmt = @"Save as {0}";
			public const string ErrorUnknownDocType = @"The document is of a type that cannot be exported.";
			public const string ErrorUnsupportedImageFormat = @"The image format is not supported.";
		}

		/// <summary>Texts of the image exporter.</summary>
		public class ImageExporter
		{
			/// <summary>Its error messages.</summary>
			public class Errors
			{
				public const string OnlyOnePageCanBeExportedInStream = @"Only one page can be exported to a stream as an image.";
				public const string UnknownImageFormat = @"The image format is unknown.";
			}
		}

		/// <summary>Texts of the output range form.</summary>
		public class OutputRangeForm
		{
			public const string InvalidPagesRange = @"The page range is not valid.";
			public const string InvalidPagesList = @"The list of pages is not valid.";
		}
	}
}

namespace C1.FenleVel
{
	public sealed partial class Strings
	{
		/// <summary>The caption of error messages.</summary>
		public const string Error = Localization.Strings.Error;
		/// <summary>A type given as a form class does not derive from the class required.</summary>
		public const string InvalidClass = Localization.Strings.InvalidClass;

		/// <summary>Texts of the export formats.</summary>
		public class Export : Localization.Strings.Export
		{
		}

		/// <summary>Texts of the image exporter.</summary>
		public class ImageExporter : Localization.Strings.ImageExporter
		{
		}

		/// <summary>Texts of the output range form.</summary>
		public class OutputRangeForm : Localization.Strings.OutputRangeForm
		{
		}
	}
}
