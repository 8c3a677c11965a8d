/*
 * Collects the localized message and label texts used across the document code into one static
 * class of read-only properties. Properties outside the Dev strings region read a member of
 * C1_Document_Strings each time they are accessed. The Dev strings region instead forwards each
 * name to the property of the same name in DevStrings, so callers such as PageLayout use Strings
 * alone for both resource sets. Nothing is cached or formatted here; each text's content comes
 * entirely from its resource class.
 */
using BELVIVAN.Document.Resources;

namespace BELVIVAN.Document
{
	/// <summary>
	/// Provides localized strings.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateTypeAttribute]
	static internal class Strings
	{
		#region Common
		/// <summary>
		/// "Error".
		/// </summary>
		public static string Error
		{
			// Each getter in this class is a single expression with no backing field, so no
			// initialization order matters.
			get { return C1_Document_Strings.Error; }
		}
		/// <summary>
		/// "Warning".
		/// </summary>
		public static string Warning
		{
			get { return C1_Document_Strings.Warning; }
		}

		/// <summary>
		/// DefaultPrintJobName and Null sit in the Common region but read the same resource class
		/// as every other non-Dev property.
		/// </summary>
		public static string DefaultPrintJobName
		{
			get { return C1_Document_Strings.DefaultPrintJobName; }
		}

		public static string Null
		{
			get { return C1_Document_Strings.Null; }
		}

		#endregion

		#region BarCodes
		/// <summary>
		/// These bar code texts read C1_Document_Strings, while InvalidBarCodeNone lives in
		/// DevStrings and is reached through the Dev strings region below.
		/// </summary>
		public static string BarCodeSupplementSpacingOutOfRange
		{
			get { return C1_Document_Strings.BarCodeSupplementSpacingOutOfRange; }
		}

		public static string BarCodeAreaTooSmall
		{
			get { return C1_Document_Strings.BarCodeAreaTooSmall; }
		}

		public static string BarCodeBarHeightOutOfRange
		{
			get { return C1_Document_Strings.BarCodeBarHeightOutOfRange; }
		}

		public static string BarCodeNarrowBarWidthOutOfRange
		{
			get { return C1_Document_Strings.BarCodeNarrowBarWidthOutOfRange; }
		}

		public static string BarCodeNarrowWideRatioOutOfRange
		{
			get { return C1_Document_Strings.BarCodeNarrowWideRatioOutOfRange; }
		}

		public static string BarCodeErrorInvalidData
		{
			get { return C1_Document_Strings.BarCodeErrorInvalidData; }
		}

		#endregion

		#region PageRanges

		/// <summary>
		/// The page range texts form their own region but are plain forwards like the rest; any
		/// wording or placeholders come from the resource entries.
		/// </summary>
		public static string PageRangeInvalidRange
		{
			get { return C1_Document_Strings.PageRangeInvalidRange; }
		}

		public static string PageRangeSyntaxError
		{
			get { return C1_Document_Strings.PageRangeSyntaxError; }
		}

		public static string PageRangeOutOfRange
		{
			get { return C1_Document_Strings.PageRangeOutOfRange; }
		}

		public static string PageRangeAllPages
		{
			get { return C1_Document_Strings.PageRangeAllPages; }
		}

		#endregion

		#region Filter

		/// <summary>
		/// The owner and user password mismatch texts are separate resource entries, so the two
		/// messages can be worded independently.
		/// </summary>
		public static string PdfOptionsErrorOwnerPwdMismatch
		{
			get { return C1_Document_Strings.PdfOptionsErrorOwnerPwdMismatch; }
		}

		public static string PdfOptionsErrorUserPwdMismatch
		{
			get { return C1_Document_Strings.PdfOptionsErrorUserPwdMismatch; }
		}

		public static string PdfOptionsRestrictionsWarning
		{
			get { return C1_Document_Strings.PdfOptionsRestrictionsWarning; }
		}
		#endregion

		#region SSRS
		/// <summary>
		/// SSRSInvalidParameters sits with the SSRS export labels but reads a resource entry of its
		/// own like each of them.
		/// </summary>
		public static string SSRSInvalidParameters
		{
			get { return C1_Document_Strings.SSRSInvalidParameters; }
		}

		/// <summary>
		/// The SSRS export labels are different properties and resource entries from the Exporters
		/// ones below, so the same format can be labelled differently in the two places.
		/// </summary>
		public static string SSRSExportCsv
		{
			get { return C1_Document_Strings.SSRSExportCsv; }
		}

		public static string SSRSExportPdf
		{
			get { return C1_Document_Strings.SSRSExportPdf; }
		}

		public static string SSRSExportExcel
		{
			get { return C1_Document_Strings.SSRSExportExcel; }
		}

		public static string SSRSExportXlsx
		{
			get { return C1_Document_Strings.SSRSExportXlsx; }
		}

		public static string SSRSExportWord
		{
			get { return C1_Document_Strings.SSRSExportWord; }
		}
		public static string SSRSExportDocx
		{
			get { return C1_Document_Strings.SSRSExportDocx; }
		}

		public static string SSRSExportBmp
		{
			get { return C1_Document_Strings.SSRSExportBmp; }
		}

		public static string SSRSExportEmf
		{
			get { return C1_Document_Strings.SSRSExportEmf; }
		}

		public static string SSRSExportGif
		{
			get { return C1_Document_Strings.SSRSExportGif; }
		}

		public static string SSRSExportJpeg
		{
			get { return C1_Document_Strings.SSRSExportJpeg; }
		}

		public static string SSRSExportPng
		{
			get { return C1_Document_Strings.SSRSExportPng; }
		}

		public static string SSRSExportTiff
		{
			get { return C1_Document_Strings.SSRSExportTiff; }
		}

		public static string SSRSExportMhtml
		{
			get { return C1_Document_Strings.SSRSExportMhtml; }
		}
		#endregion

		#region Exporters

		/// <summary>
		/// Exporter labels, one per output format, each reading its own C1_Document_Strings entry.
		/// </summary>
		public static string ExportGif
		{
			get { return C1_Document_Strings.ExportGif; }
		}

		public static string ExportJpeg
		{
			get { return C1_Document_Strings.ExportJpeg; }
		}

		public static string ExportPng
		{
			get { return C1_Document_Strings.ExportPng; }
		}

		public static string ExportBmp
		{
			get { return C1_Document_Strings.ExportBmp; }
		}

		public static string ExportTiff
		{
			get { return C1_Document_Strings.ExportTiff; }
		}

		public static string ExportEmf
		{
			get { return C1_Document_Strings.ExportEmf; }
		}

		public static string ExportPdf
		{
			get { return C1_Document_Strings.ExportPdf; }
		}

		public static string ExportHtml
		{
			get { return C1_Document_Strings.ExportHtml; }
		}

		public static string ExportRtf
		{
			get { return C1_Document_Strings.ExportRtf; }
		}

		public static string ExportDocx
		{
			get { return C1_Document_Strings.ExportDocx; }
		}

		public static string ExportXls
		{
			get { return C1_Document_Strings.ExportXls; }
		}

		public static string ExportXlsx
		{
			get { return C1_Document_Strings.ExportXlsx; }
		}

		public static string ExportCsv
		{
			get { return C1_Document_Strings.ExportCsv; }
		}

		/// <summary>
		/// SaveAsFmt is returned as stored; any formatting with it happens at the call site, not
		/// here.
		/// </summary>
		public static string SaveAsFmt
		{
			get { return C1_Document_Strings.SaveAsFmt; }
		}

		#endregion

		/// <summary>
		/// The parameter texts sit outside any region but read C1_Document_Strings like the regions
		/// above.
		/// </summary>
		public static string ParameterCanNotBeNull
		{
			get { return C1_Document_Strings.ParameterCanNotBeNull; }
		}

		public static string ParameterCanNotBeEmpty
		{
			get { return C1_Document_Strings.ParameterCanNotBeEmpty; }
		}

		public static string ParameterInvalidValue
		{
			get { return C1_Document_Strings.ParameterInvalidValue; }
		}

		#region Dev strings

		/// <summary>
		/// From here on, each property forwards to DevStrings, which in turn reads its own resource
		/// class on every access, so neither class holds a copy of the text.
		/// </summary>
		public static string HtmlFilterFileNameIsEmpty => DevStrings.HtmlFilterFileNameIsEmpty;
		public static string DocumentSourceBusy => DevStrings.DocumentSourceBusy;
		public static string InvalidString => DevStrings.InvalidString;
		/// <summary>
		/// PageLayout.CheckRenderObject passes this text to the ArgumentException it throws when a
		/// render object already has an owner.
		/// </summary>
		public static string ObjectAlreadyAddedToDocument => DevStrings.ObjectAlreadyAddedToDocument;
		public static string NameAlreadyExists => DevStrings.NameAlreadyExists;
		public static string NameCantBeNullOrEmpty => DevStrings.NameCantBeNullOrEmpty;
		public static string ItemAlreadyHasOwner => DevStrings.ItemAlreadyHasOwner;
		public static string AliasAlreadyUsed => DevStrings.AliasAlreadyUsed;
		public static string IdAlreadyUsed => DevStrings.IdAlreadyUsed;
		public static string TypeAlreadyAliased => DevStrings.TypeAlreadyAliased;
		public static string InvalidBarCodeNone => DevStrings.InvalidBarCodeNone;
		public static string CanNotResolveType => DevStrings.CanNotResolveType;
		public static string TypeNameNotSpecified => DevStrings.TypeNameNotSpecified;
		public static string CannotSerializeObject => DevStrings.CannotSerializeObject;
		public static string NoParameterlessConstructor => DevStrings.NoParameterlessConstructor;
		public static string ReferenceAlreadyResolved => DevStrings.ReferenceAlreadyResolved;
		public static string IC1SerializableNotSupported => DevStrings.IC1SerializableNotSupported;
		public static string ExpectedEnumerationType => DevStrings.ExpectedEnumerationType;
		public static string IListNotSupported => DevStrings.IListNotSupported;
		public static string ReadObjectError => DevStrings.ReadObjectError;
		public static string UnknownType => DevStrings.UnknownType;
		public static string PaginatedNotSupported => DevStrings.PaginatedNotSupported;
		public static string NonPaginatedNotSupported => DevStrings.NonPaginatedNotSupported;
		public static string CanNoCreatePrintJob => DevStrings.CanNoCreatePrintJob;
		public static string PrintError => DevStrings.PrintError;
		public static string DocumentLocationNotSpecified => DevStrings.DocumentLocationNotSpecified;
		public static string ChildRecNotFound => DevStrings.ChildRecNotFound;
		public static string InvalidPaperSize => DevStrings.InvalidPaperSize;
		/// <summary>
		/// Each of the twenty-nine DevStrings properties has one forwarding line here under the
		/// same name, so a new DevStrings entry needs a matching line here to be reachable through
		/// Strings.
		/// </summary>
		public static string XlsFilterInvalidToleranceValue => DevStrings.XlsFilterInvalidToleranceValue;

		#endregion
	}
}
