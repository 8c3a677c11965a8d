/*
 * Exports a report-server document to many file formats. Each exporter names a server format
 * through GetFormat and builds a device-info fragment through GetDevInfo. Each provider pairs an
 * exporter with a file extension and a localized format name. PaginatedExporter adds page size,
 * margins and columns to that fragment and can probe how many pages the server renders.
 * ImageExporter requests one page at a time, SvgExporter turns the document's own pages into HTML,
 * and SsrsPdfOptionsForm adds a server-side switch to the PDF options dialog that disables
 * client-side settings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Text;
using System.Threading;
using GrapeCity.Documents.Pdf;
using System.ComponentModel;
using C1.Win.Document.Export.Ssrs.Forms;
using C1.Win.Localization;
using static C1.Win.Document.Export.Ssrs.SsrsUtil;

namespace C1.Win.Document.Export.Ssrs
{
    /// <summary>
    /// Base for exporters whose output is split into pages; it holds the column and page-layout
    /// settings sent to the server and knows the page count when it can be trusted.
    /// </summary>
    public abstract class PaginatedExporter : Exporter
    {
        /// <summary>
        /// Recomputes MaxPageNumber whenever the source changes, so a count from an earlier
        /// document is never reused.
        /// </summary>
        internal override void OnDocumentSourceChanged()
        {
            base.OnDocumentSourceChanged();

            // Null means the page count is unknown and has to be found by probing the server in
            // GetTotalPageCount.
            MaxPageNumber = null;

            // The source's count is used only when the source is paginated, not dirty and has at
            // least one page.
            if (DocumentSource != null && DocumentSource.Paginated && !DocumentSource.Dirty && DocumentSource.PageCount > 0)
            {
                // Also needed: the exporter has no page settings of its own, or its layout equals
                // the source's. Otherwise the server would paginate differently and the source's
                // count would not match.
                if (PageSettings == null || (DocumentSource.PageSettings != null && PageSettings.IsLayoutEqual(DocumentSource.PageSettings)))
                {
                    MaxPageNumber = DocumentSource.PageCount;
                }
            }
        }

        /// <summary>
        /// Null leaves Columns out of the device info, so the server keeps its own setting.
        /// </summary>
        int? _columns;
        public int? Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                _columns = value;
            }
        }

        /// <summary>
        /// Null leaves ColumnSpacing out of the device info.
        /// </summary>
        Unit? _columnSpacing;
        public Unit? ColumnSpacing
        {
            get
            {
                return _columnSpacing;
            }
            set
            {
                _columnSpacing = value;
            }
        }

        /// <summary>
        /// Finds the last page the server renders by a binary search on the logarithm of the page
        /// number, since each probe renders a whole page. A probe that returns content is stored in
        /// pages so the caller can reuse it. Example with 20 pages: probes run 3162, 56 and 7
        /// (hit), then 20 (hit), 33, 25, 22 and 21. The last four miss, so max ends at 20. With no
        /// pages every probe misses, max reaches 0 and 0 is returned.
        /// </summary>
        internal int GetTotalPageCount(string devInfoFmt, IExecutionContext context, Dictionary<int, byte[]> pages)
        {
            int min = 1;
            // Upper bound of the search; at most this many pages are ever reported.
            int max = 10000000;
            double dmi = 0;
            // The search runs over ln(min) to ln(max), so each mid is the geometric mean of the
            // bounds and small documents are reached in few probes.
            double dma = Math.Log(max);

            int mid;

            while (min <= max)
            {
                // The 0.1 keeps exp(ln(n)) from truncating to n - 1 when rounding lands just below
                // n. For example, once min and max are both 21, mid must be 21 and not 20.
                mid = (int)(Math.Exp((dmi + dma) / 2) + 0.1);
                string devInfo = string.Format(devInfoFmt, GetDevInfo(), mid, mid);
                var content = DocumentSource.ReportSession.GetContent("IMAGE", devInfo, context.CancellationToken);

                // Empty content means the page is past the end, so the upper bound drops below
                // mid.
                if (content == null || content.Length == 0)
                {
                    // When max reaches 0, Math.Log gives negative infinity, but min is then above
                    // max and the loop ends.
                    max = mid - 1;
                    dma = Math.Log(max);
                }
                else
                {
                    // mid rises above every earlier hit and stays below every miss, so each page
                    // number is added at most once.
                    pages.Add(mid, content);
                    min = mid + 1;
                    dmi = Math.Log(min);
                }
            }
            // After the loop, max is the highest page that returned content.
            return max;
        }

        /// <summary>
        /// Builds the shared device-info fragment in a fixed order: columns first, then page size
        /// and margins.
        /// </summary>
        protected override string GetDevInfo()
        {
            var sb = new StringBuilder();

            if(_columns.HasValue)
            {
                AddValue(sb, "Columns", _columns.Value.ToString());
            }

            if (_columnSpacing.HasValue)
            {
                AddValue(sb, "ColumnSpacing", (string)_columnSpacing.Value);
            }

            // The exporter's own page settings win; the source's settings are the fallback.
            var ps = PageSettings;
            if (ps == null)
            {
                ps = DocumentSource.PageSettings;
            }

            // With no page settings on either side, no size or margin values are sent.
            if(ps != null)
            { 
                AddValue(sb, "PageWidth", ps.Width);
                AddValue(sb, "PageHeight", ps.Height);
                AddValue(sb, "MarginLeft", ps.LeftMargin);
                AddValue(sb, "MarginTop", ps.TopMargin);
                AddValue(sb, "MarginRight", ps.RightMargin);
                AddValue(sb, "MarginBottom", ps.BottomMargin);
            }

            return sb.ToString();
        }

        protected PaginatedExporter()
        {

        }
    }

    /// <summary>
    /// Renders pages one at a time as images; a subclass chooses the picture format through
    /// GetOutputFormat.
    /// </summary>
    public abstract class ImageExporter : PaginatedExporter
    {
        private int _dpiX = 96;
        private int _dpiY = 96;

        protected abstract string GetOutputFormat();
        /// <summary>
        /// Device-info template: {0} takes the GetDevInfo fragment and {1} is written into both
        /// StartPage and EndPage, so each request renders exactly one page.
        /// </summary>
        const string c_DevInfo = "<DeviceInfo>{0}<StartPage>{1}</StartPage><EndPage>{1}</EndPage><Toolbar>False</Toolbar><ErrorResponsiveAsXml>true</ErrorResponsiveAsXml><AllowNewSessions>false</AllowNewSessions><PageCountMode>Actual</PageCountMode><PersistStreams>True</PersistStreams></DeviceInfo>";

        string GetDevInfo(int pageNumber)
        {
            var sb = new StringBuilder(GetDevInfo());
            AddValue(sb, "StartPage", pageNumber.ToString());
            AddValue(sb, "EndPage", pageNumber.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Gets the page count, walks the requested range, and fetches each page unless the count
        /// probe already cached it. A single page goes to the main stream; from the second page on,
        /// every page goes to its own file named page{n}.
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            var pageCount = 0;
            var pages = new Dictionary<int, byte[]>();
            // A trusted count from OnDocumentSourceChanged skips the probe; otherwise the probe
            // also fills pages.
            if (MaxPageNumber.HasValue)
            {
                pageCount = MaxPageNumber.Value;
            }
            else
            {
                pageCount = GetTotalPageCount(c_DevInfo, context, pages);
            }

            byte[] mainContent = null;
            int firstPge = 0;
            var cpgs = 1;
            var pageEnumerator = Range.GetEnumerator(1, pageCount);
            while (pageEnumerator.MoveNext())
            {
                var pge = pageEnumerator.Current;
                // Pages rendered during the probe are reused rather than requested again.
                if (!pages.TryGetValue(pge, out var content))
                {
                    var devInfo = string.Format(c_DevInfo, GetDevInfo(), pge, pge);
                    content = DocumentSource.ReportSession.GetContent("IMAGE", devInfo, context.CancellationToken);
                }


                // An empty page ends the export, so pages after the first gap are not written.
                if (content == null || content.Length == 0)
                {
                    break;
                }

                // The first page is held back, because a one-page export goes to the main stream
                // and not to a named file.
                if (firstPge == 0)
                {
                    mainContent = content;
                    firstPge = pge;
                }
                else
                {
                    // When a second page arrives, the held first page is written to its own file
                    // first, and multi-file output is switched on.
                    if (mainContent != null)
                    {
                        m_MultiFile = true;
                        var fileName = string.Format("page{0}.{1}", firstPge, ExportProvider.DefaultExtension);
                        using (var stream = GetStream(fileName))
                        {
                            stream.Write(mainContent, 0, mainContent.Length);
                        }
                        mainContent = null;
                    }

                    var fileName1 = string.Format("page{0}.{1}", pge, ExportProvider.DefaultExtension);
                    using (var stream1 = GetStream(fileName1))
                    {
                        stream1.Write(content, 0, content.Length);
                    }
                }
                // Progress is the pages handled so far over pageCount. For example, the 3rd page
                // of 10 reports 0.3; this call also throws if the operation was cancelled.
                context.LongOperationThrowIfCancelled((double)cpgs / pageCount);

                cpgs++;
            }

            // Still non-null only when just one page was exported.
            if (mainContent != null)
            {
                var mainStream = GetMainStream();
                mainStream.Write(mainContent, 0, mainContent.Length);
            }
        }

        protected override string GetFormat()
        {
            return "IMAGE";
        }

        /// <summary>
        /// Adds DPI, which defaults to 96 on both axes, and the subclass's picture format to the
        /// paginated fragment.
        /// </summary>
        protected override string GetDevInfo()
        {
            var sb = new StringBuilder(base.GetDevInfo());
            AddValue(sb, "DpiX", _dpiX.ToString());
            AddValue(sb, "DpiY", _dpiY.ToString());
            AddValue(sb, "OutputFormat", GetOutputFormat());
            return sb.ToString();
        }

        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return rangeType == OutputRangeType.All || rangeType == OutputRangeType.PageRange || rangeType == OutputRangeType.PageList;
        }
    }

    public class CsvExportProvider : ExportProvider
    { 
        public override ExportFilter NewExporter()
        {
            return new CsvExporter();
        }

        public override string DefaultExtension
        {
            get { return "csv"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportCsv; }
        }
    }
    /// <summary>
    /// Requests CSV from the server. By default it uses Excel mode, comma fields, double-quote
    /// qualifiers and CRLF records.
    /// </summary>
    public class CsvExporter : Exporter
    {
        private bool _excelMode = true;
        private string _fieldDelimiter = ",";
        private string _fileExtension = ".CSV";
        private string _qualifier = "\"";
        private string _recordDelimiter = "\r\n";

        protected override string GetFormat()
        {
            return "CSV";
        }

        /// <summary>
        /// Field delimiter, qualifier, record delimiter and SuppressLineBreaks go through
        /// AddValuePreserve; the other values go through AddValue.
        /// </summary>
        protected override string GetDevInfo()
        {
            var sb = new StringBuilder();
            AddValue(sb, "Encoding", _encoding.ToString());
            AddValue(sb, "ExcelMode", ExcelMode.ToString());

            AddValuePreserve(sb, "FieldDelimiter", _fieldDelimiter);
            AddValue(sb, "FileExtension", _fileExtension);
            AddValue(sb, "NoHeader", _noHeader.ToString());
            AddValuePreserve(sb, "Qualifier", _qualifier);
            AddValuePreserve(sb, "RecordDelimiter", _recordDelimiter);
            AddValuePreserve(sb, "SuppressLineBreaks",  _suppressLineBreaks.ToString());
            // An unset UseFormattedValues follows ExcelMode. With the defaults (null and true) the
            // server gets True.
            if (_useFormattedValues.HasValue)
            {
                AddValue(sb, "UseFormattedValues", _useFormattedValues.Value.ToString());
            }
            else
            {
                AddValue(sb, "UseFormattedValues", (ExcelMode).ToString());
            }

            return sb.ToString();
        }

        public override ExportProvider ExportProvider
        {
            get { return C1SSRSDocumentSource.CsvExportProvider; }
        }

        #region Params

        private CsvExporterEncoding _encoding;
        public CsvExporterEncoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }

        public bool ExcelMode
        {
            get { return _excelMode; }
            set { _excelMode = value; }
        }

        public string FieldDelimiter
        {
            get { return _fieldDelimiter; }
            set { _fieldDelimiter = value; }
        }

        public string FileExtension
        {
            get { return _fileExtension; }
            set { _fileExtension = value; }
        }

        private bool _noHeader;
        public bool NoHeader
        {
            get { return _noHeader; }
            set { _noHeader = value; }
        }

        public string Qualifier
        {
            get { return _qualifier; }
            set { _qualifier = value; }
        }

        public string RecordDelimiter
        {
            get { return _recordDelimiter; }
            set { _recordDelimiter = value; }
        }

        private bool _suppressLineBreaks;

        public bool SuppressLineBreaks
        {
            get { return _suppressLineBreaks; }
            set { _suppressLineBreaks = value; }
        }

        private bool? _useFormattedValues;
        public bool? UseFormattedValues
        {
            get { return _useFormattedValues; }
            set { _useFormattedValues = value; }
        }
        #endregion
    }

    public class TiffExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new TiffExporter();
        }
        
        public override string DefaultExtension
        {
            get { return "tiff"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportTiff; }
        }
    }
    /// <summary>
    /// Unlike the picture exporters, this one does not use ImageExporter's per-page loop and sends
    /// no DPI values. It only adds OutputFormat TIFF to the paginated fragment.
    /// </summary>
    public class TiffExporter : PaginatedExporter
    { 
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return rangeType == OutputRangeType.All || rangeType == OutputRangeType.PageRange || rangeType == OutputRangeType.PageList;
        }

        protected override string GetFormat()
        {
            return "IMAGE";
        }

        protected override string GetDevInfo()
        {
            var sb = new StringBuilder(base.GetDevInfo());
            AddValue(sb, "OutputFormat", "TIFF");
            return sb.ToString();
        }

        public override ExportProvider ExportProvider
        {
            get { return C1SSRSDocumentSource.TiffExportProvider; }
        }
    }

    public class BmpExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new BmpExporter();
        }

        public override string DefaultExtension
        {
            get { return "bmp"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportBmp; }
        }
    }
    public class BmpExporter : ImageExporter
    {
        protected override string GetOutputFormat()
        {
            return "BMP";
        }

        public override ExportProvider ExportProvider
        {
            get { return C1SSRSDocumentSource.BmpExportProvider; }
        }
    }

    public class EmfExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new EmfExporter();
        }

        public override string DefaultExtension
        {
            get { return "emf"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportEmf; }
        }
    }

    public class EmfExporter : ImageExporter
    {
        protected override string GetOutputFormat()
        {
            return "EMF";
        }

        public override ExportProvider ExportProvider
        {
            get { return C1SSRSDocumentSource.EmfExportProvider; }
        }
    }

    public class GifExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new GifExporter();
        }

        public override string DefaultExtension
        {
            get { return "gif"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportGif; }
        }
    }
    public class GifExporter : ImageExporter
    {
        protected override string GetOutputFormat()
        {
            return "GIF";
        }

        public override ExportProvider ExportProvider
        {
            get { return C1SSRSDocumentSource.GifExportProvider; }
        }
    }

    public class JpegExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new JpegExporter();
        }

        public override string DefaultExtension
        {
            get { return "jpeg"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportJpeg; }
        }
    }
    public class JpegExporter : ImageExporter
    {
        protected override string GetOutputFormat()
        {
            return "JPEG";
        }

        public override ExportProvider ExportProvider
        {
            get { return C1SSRSDocumentSource.JpegExportProvider; }
        }
    }

    public class PngExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new PngExporter();
        }

        public override string DefaultExtension
        {
            get { return "png"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportPng; }
        }
    }
    public class PngExporter : ImageExporter
    {
        protected override string GetOutputFormat()
        {
            return "PNG";
        }

        public override ExportProvider ExportProvider
        {
            get { return C1SSRSDocumentSource.PngExportProvider; }
        }
    }

    public class MhtmlExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new MhtmlExporter();
        }

        public override string DefaultExtension
        {
            get { return "mhtml"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportMhtml; }
        }
    }
    /// <summary>
    /// Requests MHTML as a single whole-document export.
    /// </summary>
    public class MhtmlExporter : Exporter
    {
        protected override string GetFormat()
        {
            return "MHTML";
        }

        /// <summary>
        /// Only the OutlookCompat flag is sent, and it defaults to true.
        /// </summary>
        protected override string GetDevInfo()
        {
            var sb = new StringBuilder();
            AddValue(sb, "OutlookCompat", _outlookCompat.ToString());
            return sb.ToString();
        }
        public override ExportProvider ExportProvider
        {
            get { return C1SSRSDocumentSource.MhtmlExportProvider; }
        }

        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return rangeType == OutputRangeType.All;
        }

        private bool _outlookCompat = true;
        public bool OutlookCompat
        {
            get { return _outlookCompat; }
            set { _outlookCompat = value; }
        }
    }

    /// <summary>
    /// Creates an exporter with OpenXmlDocument off, giving the older EXCEL format and the xls
    /// extension.
    /// </summary>
    public class ExcelExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new ExcelExporter() { OpenXmlDocument = false };
        }

        public override string DefaultExtension
        {
            get { return "xls"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportExcel; }
        }
    }
    /// <summary>
    /// Creates an exporter with OpenXmlDocument on, giving EXCELOPENXML and the xlsx extension.
    /// </summary>
    public class XlsxExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new ExcelExporter() { OpenXmlDocument = true };
        }

        public override string DefaultExtension
        {
            get { return "xlsx"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportXlsx; }
        }
    }
    /// <summary>
    /// One exporter serves both spreadsheet formats. OpenXmlDocument selects both the server format
    /// and the provider, and with it the extension.
    /// </summary>
    public class ExcelExporter : Exporter
    {
        private bool _openXmlDocument = true;
        private bool _omitDocumentMap;
        private bool _omitFormulas;
        private bool _simplePageHeaders;

        protected override string GetFormat()
        {
            return OpenXmlDocument ? "EXCELOPENXML" : "EXCEL";
        }

        protected override string GetDevInfo()
        {
            var sb = new StringBuilder();
            AddValue(sb, "OmitDocumentMap", _omitDocumentMap.ToString());
            AddValue(sb, "OmitFormulas", _omitFormulas.ToString());
            AddValue(sb, "SimplePageHeaders", _simplePageHeaders.ToString());
            return sb.ToString();
        }

        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return rangeType == OutputRangeType.All;
        }

        public override ExportProvider ExportProvider
        {
            // Setting OpenXmlDocument after creation also changes which provider, and thus which
            // extension, the exporter reports.
            get { return OpenXmlDocument ? C1SSRSDocumentSource.XlsxExportProvider : C1SSRSDocumentSource.ExcelExportProvider; }
        }

        public bool OpenXmlDocument
        {
            get { return _openXmlDocument; }
            set { _openXmlDocument = value; }
        }

        public bool OmitDocumentMap
        {
            get { return _omitDocumentMap; }
            set { _omitDocumentMap = value; }
        }

        public bool OmitFormulas
        {
            get { return _omitFormulas; }
            set { _omitFormulas = value; }
        }

        public bool SimplePageHeaders
        {
            get { return _simplePageHeaders; }
            set { _simplePageHeaders = value; }
        }
    }

    /// <summary>
    /// Creates a WordExporter with OpenXmlDocument off, giving WORD and the doc extension.
    /// </summary>
    public class WordExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new WordExporter() { OpenXmlDocument = false };
        }

        public override string DefaultExtension
        {
            get { return "doc"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportWord; }
        }
    }

    /// <summary>
    /// Creates a WordExporter with OpenXmlDocument on, giving WORDOPENXML and the docx extension.
    /// </summary>
    public class DocxExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new WordExporter() { OpenXmlDocument = true };
        }

        public override string DefaultExtension
        {
            get { return "docx"; }
        }

        public override string FormatName
        {
            get { return Strings.SSRSExportDocx; }
        }
    }

    /// <summary>
    /// One exporter serves both document formats. OpenXmlDocument picks the server format and the
    /// provider, just as in ExcelExporter.
    /// </summary>
    public class WordExporter : Exporter
    {
        private WordTableAutoFitMode _autoFit = WordTableAutoFitMode.Default;
        private bool _openXmlDocument = true;
        private bool _expandToggles;
        private bool _fixedPageWidth;
        private bool _omitHyperlinks;
        private bool _omitDrillthroughs;

        protected override string GetFormat()
        {
            return OpenXmlDocument ? "WORDOPENXML" : "WORD";
        }

        /// <summary>
        /// Every flag is always sent, so the server's own defaults never apply.
        /// </summary>
        protected override string GetDevInfo()
        {
            var sb = new StringBuilder();
            AddValue(sb, "AutoFit", _autoFit.ToString());
            AddValue(sb, "ExpandToggles", _expandToggles.ToString());
            AddValue(sb, "FixedPageWidth", _fixedPageWidth.ToString());
            AddValue(sb, "OmitHyperlinks", _omitHyperlinks.ToString());
            AddValue(sb, "OmitDrillthroughs", _omitDrillthroughs.ToString());
            return sb.ToString();
        }

        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return rangeType == OutputRangeType.All;
        }

        public override ExportProvider ExportProvider
        {
            get { return OpenXmlDocument ? C1SSRSDocumentSource.DocxExportProvider : C1SSRSDocumentSource.WordExportProvider; }
        }

        public bool OpenXmlDocument
        {
            get { return _openXmlDocument; }
            set { _openXmlDocument = value; }
        }

        public WordTableAutoFitMode AutoFit
        {
            get { return _autoFit; }
            set { _autoFit = value; }
        }

        public bool ExpandToggles
        {
            get { return _expandToggles; }
            set { _expandToggles = value; }
        }

        public bool FixedPageWidth
        {
            get { return _fixedPageWidth; }
            set { _fixedPageWidth = value; }
        }

        public bool OmitHyperlinks
        {
            get { return _omitHyperlinks; }
            set { _omitHyperlinks = value; }
        }

        public bool OmitDrillthroughs
        {
            get { return _omitDrillthroughs; }
            set { _omitDrillthroughs = value; }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SvgExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new SvgExporter();
        }

        public override string DefaultExtension
        {
            get { return "html"; }
        }

        public override string FormatName
        {
            get { return "Web page (HTML)"; }
        }
    }

    /// <summary>
    /// Writes HTML from the pages the source already holds, not from a server render request. This
    /// is why it accepts every kind of output range.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SvgExporter : HtmlFilterBase
    {
        internal override bool IsPaginated()
        {
            return DocumentSource != null && DocumentSource.Paginated;
        }

        internal override int GetPageCount()
        {
            return DocumentSource.PageCount;
        }

       /// <summary>
       /// Document is set only for the length of the export and cleared in the outer finally. Init
       /// and Deinit are paired in the inner try, so a failed or cancelled page still cleans up.
       /// </summary>
       internal override void InternalExport(IExecutionContext context)
        {
            this.Document = DocumentSource.Document;
            try
            {
                Init();
                try
                {
                    // The range count is the progress denominator; for example, pages 2 to 5 give
                    // 4, and each exported page adds a quarter.
                    var rangeCount = Range.GetPageCount(1, GetPageCount());
                    var cntp = 1;
                    var pageEnumerator = Range.GetEnumerator(1, GetPageCount());
                    while (pageEnumerator.MoveNext())
                    {
                        // The range enumerator yields 1-based page numbers, but GetPage takes a
                        // 0-based index.
                        var page = DocumentSource.GetPage(pageEnumerator.Current - 1);

                        ExportPage(page);

                        context.LongOperationThrowIfCancelled((double)cntp / rangeCount);
                        cntp++;
                    }

                    ExportFinished();
                }
                finally
                {
                    Deinit();
                }
            }
            finally
            {
                this.Document = null;
            }
        }

        public override ExportProvider ExportProvider
        {
            get { return C1SSRSDocumentSource.SvgExportProvider; }
        }

        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return true;
        }
    }

    namespace Forms
    {
        [EndUserLocalizeOptions]
        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        [SmartAssembly.Attributes.DoNotObfuscateType]
        public partial class SsrsPdfOptionsForm : PdfOptionsFormBase
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public SsrsPdfOptionsForm()
            {
                InitializeComponent();
                StringsManager.LocalizeControl(typeof(Strings), this, typeof(SsrsPdfOptionsForm));
            }

            /// <summary>
            /// Client-side export accepts every range; server-side export accepts only All and
            /// PageRange.
            /// </summary>
            protected override bool CanExportRange(OutputRangeType rangeType)
            {
                return !ServerSide || rangeType == OutputRangeType.All || rangeType == OutputRangeType.PageRange;
            }

            /// <summary>
            /// Document info can't be set for server-side generation, so the button's availability
            /// follows the checkbox.
            /// </summary>
            protected override bool CanSetDocumentInfo()
            {
                if (ServerSide)
                {
                    return false;
                }

                return base.CanSetDocumentInfo();
            }

            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public virtual bool ServerSide
            {
                get
                {
                    return m_chkServerSide.Checked;
                }
                set
                {
                    m_chkServerSide.Checked = value;
                }
            }
        }

        partial class SsrsPdfOptionsForm
        {
            /// <summary>
            /// Required designer variable.
            /// </summary>
            private System.ComponentModel.IContainer components = null;

            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                // Only disposes designer components on an explicit Dispose, not during
                // finalization.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            #region Windows Form Designer generated code

            /// <summary>
            /// Required method for Designer support - do not modify
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
            m_chkServerSide = new System.Windows.Forms.CheckBox();
            m_SecurityGroupBox.SuspendLayout();
            m_RestrictionsGroupBox.SuspendLayout();
            m_GeneralGroupBox.SuspendLayout();
            m_EncryptionGroupBox.SuspendLayout();
            this.SuspendLayout();
            //
            // m_SecurityGroupBox
            //
            this.m_SecurityGroupBox.Location = new System.Drawing.Point(12, 129);
            //
            // m_RestrictionsGroupBox
            //
            this.m_RestrictionsGroupBox.Location = new System.Drawing.Point(12, 262);
            //
            // m_btnViewerPreferences
            //
            this.m_btnViewerPreferences.Location = new System.Drawing.Point(211, 366);
            //
            // m_GeneralGroupBox
            //
            this.m_GeneralGroupBox.Location = new System.Drawing.Point(12, 49);
            //
            // m_chkOutlines
            //
            this.m_chkOutlines.Visible = false;
            //
            // m_btnOk
            //
            this.m_btnOk.Location = new System.Drawing.Point(362, 366);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new System.Drawing.Point(443, 366);
            //
            // m_btnDocumentInfo
            //
            this.m_btnDocumentInfo.Location = new System.Drawing.Point(7, 366);
            //
            // m_chkPreview
            //
            this.m_chkPreview.Location = new System.Drawing.Point(12, 342);
            //
            // m_btnOutputRange
            //
            this.m_btnOutputRange.Location = new System.Drawing.Point(109, 366);
            //
            // m_chkServerSide
            //
            this.m_chkServerSide.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_chkServerSide.Location = new System.Drawing.Point(12, 12);
            this.m_chkServerSide.Name = "m_chkServerSide";
            this.m_chkServerSide.Size = new System.Drawing.Size(232, 24);
            this.m_chkServerSide.TabIndex = 9;
            this.m_chkServerSide.Text = "Server-side PDF generation";
            this.m_chkServerSide.CheckedChanged += new System.EventHandler(this.m_chkServerSide_CheckedChanged);
            //
            // PdfOptionsForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 399);
            this.Controls.Add(this.m_chkServerSide);
            this.Name = "PdfOptionsForm";
            this.Controls.SetChildIndex(this.m_btnOk, 0);
            this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
            this.Controls.SetChildIndex(this.m_RestrictionsGroupBox, 0);
            this.Controls.SetChildIndex(this.m_btnCancel, 0);
            this.Controls.SetChildIndex(this.m_chkPreview, 0);
            this.Controls.SetChildIndex(this.m_SecurityGroupBox, 0);
            this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
            this.Controls.SetChildIndex(this.m_btnViewerPreferences, 0);
            this.Controls.SetChildIndex(this.m_GeneralGroupBox, 0);
            this.Controls.SetChildIndex(this.m_chkServerSide, 0);
            m_SecurityGroupBox.ResumeLayout(false);
            m_SecurityGroupBox.PerformLayout();
            m_RestrictionsGroupBox.ResumeLayout(false);
            m_GeneralGroupBox.ResumeLayout(false);
            m_EncryptionGroupBox.ResumeLayout(false);
            m_EncryptionGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            }

            #endregion

            /// <summary>
            /// Backs ServerSide; checking it runs m_chkServerSide_CheckedChanged.
            /// </summary>
            protected System.Windows.Forms.CheckBox m_chkServerSide;

            /// <summary>
            /// Checking server-side disables every client-only setting: PDF/A, font embedding,
            /// outlines, passwords, encryption choices, permissions, document info and the two
            /// security group boxes. Unchecking enables them all again.
            /// </summary>
            private void m_chkServerSide_CheckedChanged(object sender, EventArgs e)
            {
                m_chkPdfACompatible.Enabled = !m_chkServerSide.Checked;
                m_chkEmbedFonts.Enabled = !m_chkServerSide.Checked;
                m_chkOutlines.Enabled = !m_chkServerSide.Checked;

                m_lblUserPwd.Enabled = !m_chkServerSide.Checked;
                m_lblUserPwd2.Enabled = !m_chkServerSide.Checked;
                m_txtSecurityUserPassword.Enabled = !m_chkServerSide.Checked;
                m_txtSecurityConfirmUserPassword.Enabled = !m_chkServerSide.Checked;
                m_lblOwnerPwd.Enabled = !m_chkServerSide.Checked;
                m_lblOwnerPwd2.Enabled = !m_chkServerSide.Checked;
                m_txtSecurityOwnerPassword.Enabled = !m_chkServerSide.Checked;
                m_txtSecurityConfirmOwnerPassword.Enabled = !m_chkServerSide.Checked;
                m_rbtEncryptionAES_128.Enabled = !m_chkServerSide.Checked;
                m_rbtEncryptionRC4_128.Enabled = !m_chkServerSide.Checked;
                m_rbtEncryptionRC4_40.Enabled = !m_chkServerSide.Checked;

                m_chkSecurityAllowCopyContent.Enabled = !m_chkServerSide.Checked;
                m_chkSecurityAllowEditAnnotations.Enabled = !m_chkServerSide.Checked;
                m_chkSecurityAllowEditContent.Enabled = !m_chkServerSide.Checked;
                m_chkSecurityAllowPrint.Enabled = !m_chkServerSide.Checked;

                m_btnDocumentInfo.Enabled = !m_chkServerSide.Checked;

                m_SecurityGroupBox.Enabled = !m_chkServerSide.Checked;
                m_RestrictionsGroupBox.Enabled = !m_chkServerSide.Checked;
            }
        }
    }
}
