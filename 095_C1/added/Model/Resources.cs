// The string resources that Strings.cs and DevStrings.cs (075, compiled here) read. The .resx files behind them are not in
// the tree, so each string is a plain lookup: in the ResourceManager an application sets, else the key.
using System.Globalization;
using System.Resources;

namespace C1.Win.Document.Resources
{
    internal static class C1_Document_Strings
    {
        /// <summary>The resources to look strings up in; null (none) until an application sets it.</summary>
        public static ResourceManager ResourceManager { get; set; }

        /// <summary>The culture to look strings up for; null means the current UI culture.</summary>
        public static CultureInfo Culture { get; set; }

        private static string GetString(string key)
        {
            string s = ResourceManager == null ? null : ResourceManager.GetString(key, Culture);
            return s ?? key;
        }

        public static string BarCodeAreaTooSmall { get { return GetString("BarCodeAreaTooSmall"); } }
        public static string BarCodeBarHeightOutOfRange { get { return GetString("BarCodeBarHeightOutOfRange"); } }
        public static string BarCodeErrorInvalidData { get { return GetString("BarCodeErrorInvalidData"); } }
        public static string BarCodeNarrowBarWidthOutOfRange { get { return GetString("BarCodeNarrowBarWidthOutOfRange"); } }
        public static string BarCodeNarrowWideRatioOutOfRange { get { return GetString("BarCodeNarrowWideRatioOutOfRange"); } }
        public static string BarCodeSupplementSpacingOutOfRange { get { return GetString("BarCodeSupplementSpacingOutOfRange"); } }
        public static string DefaultPrintJobName { get { return GetString("DefaultPrintJobName"); } }
        public static string Error { get { return GetString("Error"); } }
        public static string ExportBmp { get { return GetString("ExportBmp"); } }
        public static string ExportCsv { get { return GetString("ExportCsv"); } }
        public static string ExportDocx { get { return GetString("ExportDocx"); } }
        public static string ExportEmf { get { return GetString("ExportEmf"); } }
        public static string ExportGif { get { return GetString("ExportGif"); } }
        public static string ExportHtml { get { return GetString("ExportHtml"); } }
        public static string ExportJpeg { get { return GetString("ExportJpeg"); } }
        public static string ExportPdf { get { return GetString("ExportPdf"); } }
        public static string ExportPng { get { return GetString("ExportPng"); } }
        public static string ExportRtf { get { return GetString("ExportRtf"); } }
        public static string ExportTiff { get { return GetString("ExportTiff"); } }
        public static string ExportXls { get { return GetString("ExportXls"); } }
        public static string ExportXlsx { get { return GetString("ExportXlsx"); } }
        public static string Null { get { return GetString("Null"); } }
        public static string PageRangeAllPages { get { return GetString("PageRangeAllPages"); } }
        public static string PageRangeInvalidRange { get { return GetString("PageRangeInvalidRange"); } }
        public static string PageRangeOutOfRange { get { return GetString("PageRangeOutOfRange"); } }
        public static string PageRangeSyntaxError { get { return GetString("PageRangeSyntaxError"); } }
        public static string ParameterCanNotBeEmpty { get { return GetString("ParameterCanNotBeEmpty"); } }
        public static string ParameterCanNotBeNull { get { return GetString("ParameterCanNotBeNull"); } }
        public static string ParameterInvalidValue { get { return GetString("ParameterInvalidValue"); } }
        public static string PdfOptionsErrorOwnerPwdMismatch { get { return GetString("PdfOptionsErrorOwnerPwdMismatch"); } }
        public static string PdfOptionsErrorUserPwdMismatch { get { return GetString("PdfOptionsErrorUserPwdMismatch"); } }
        public static string PdfOptionsRestrictionsWarning { get { return GetString("PdfOptionsRestrictionsWarning"); } }
        public static string SSRSExportBmp { get { return GetString("SSRSExportBmp"); } }
        public static string SSRSExportCsv { get { return GetString("SSRSExportCsv"); } }
        public static string SSRSExportDocx { get { return GetString("SSRSExportDocx"); } }
        public static string SSRSExportEmf { get { return GetString("SSRSExportEmf"); } }
        public static string SSRSExportExcel { get { return GetString("SSRSExportExcel"); } }
        public static string SSRSExportGif { get { return GetString("SSRSExportGif"); } }
        public static string SSRSExportJpeg { get { return GetString("SSRSExportJpeg"); } }
        public static string SSRSExportMhtml { get { return GetString("SSRSExportMhtml"); } }
        public static string SSRSExportPdf { get { return GetString("SSRSExportPdf"); } }
        public static string SSRSExportPng { get { return GetString("SSRSExportPng"); } }
        public static string SSRSExportTiff { get { return GetString("SSRSExportTiff"); } }
        public static string SSRSExportWord { get { return GetString("SSRSExportWord"); } }
        public static string SSRSExportXlsx { get { return GetString("SSRSExportXlsx"); } }
        public static string SSRSInvalidParameters { get { return GetString("SSRSInvalidParameters"); } }
        public static string SaveAsFmt { get { return GetString("SaveAsFmt"); } }
        public static string Warning { get { return GetString("Warning"); } }
    }

    internal static class C1_Document_DevStrings
    {
        /// <summary>The resources to look strings up in; null (none) until an application sets it.</summary>
        public static ResourceManager ResourceManager { get; set; }

        /// <summary>The culture to look strings up for; null means the current UI culture.</summary>
        public static CultureInfo Culture { get; set; }

        private static string GetString(string key)
        {
            string s = ResourceManager == null ? null : ResourceManager.GetString(key, Culture);
            return s ?? key;
        }

        public static string AliasAlreadyUsed { get { return GetString("AliasAlreadyUsed"); } }
        public static string CanNoCreatePrintJob { get { return GetString("CanNoCreatePrintJob"); } }
        public static string CanNotResolveType { get { return GetString("CanNotResolveType"); } }
        public static string CannotSerializeObject { get { return GetString("CannotSerializeObject"); } }
        public static string ChildRecNotFound { get { return GetString("ChildRecNotFound"); } }
        public static string DocumentLocationNotSpecified { get { return GetString("DocumentLocationNotSpecified"); } }
        public static string DocumentSourceBusy { get { return GetString("DocumentSourceBusy"); } }
        public static string ExpectedEnumerationType { get { return GetString("ExpectedEnumerationType"); } }
        public static string IC1SerializableNotSupported { get { return GetString("IC1SerializableNotSupported"); } }
        public static string IListNotSupported { get { return GetString("IListNotSupported"); } }
        public static string IdAlreadyUsed { get { return GetString("IdAlreadyUsed"); } }
        public static string InvalidBarCodeNone { get { return GetString("InvalidBarCodeNone"); } }
        public static string InvalidPaperSize { get { return GetString("InvalidPaperSize"); } }
        public static string InvalidString { get { return GetString("InvalidString"); } }
        public static string ItemAlreadyHasOwner { get { return GetString("ItemAlreadyHasOwner"); } }
        public static string NameAlreadyExists { get { return GetString("NameAlreadyExists"); } }
        public static string NameCantBeNullOrEmpty { get { return GetString("NameCantBeNullOrEmpty"); } }
        public static string NoParameterlessConstructor { get { return GetString("NoParameterlessConstructor"); } }
        public static string NonPaginatedNotSupported { get { return GetString("NonPaginatedNotSupported"); } }
        public static string ObjectAlreadyAddedToDocument { get { return GetString("ObjectAlreadyAddedToDocument"); } }
        public static string PaginatedNotSupported { get { return GetString("PaginatedNotSupported"); } }
        public static string PrintError { get { return GetString("PrintError"); } }
        public static string ReadObjectError { get { return GetString("ReadObjectError"); } }
        public static string ReferenceAlreadyResolved { get { return GetString("ReferenceAlreadyResolved"); } }
        public static string TypeAlreadyAliased { get { return GetString("TypeAlreadyAliased"); } }
        public static string TypeNameNotSpecified { get { return GetString("TypeNameNotSpecified"); } }
        public static string UnknownType { get { return GetString("UnknownType"); } }
        public static string XlsFilterInvalidToleranceValue { get { return GetString("XlsFilterInvalidToleranceValue"); } }
    }
}
