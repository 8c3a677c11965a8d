// XlsFilter (in no part), written from its callers: XlsxExportProvider creates it, XlsOptionsForm edits its options
// (OpenXml, PictureLayer, Tolerance) and ExportFilter gives the contract (InternalExport, IsPaginated, ExportProvider,
// the options copy). It lays the text of the pages out on one worksheet, like its tabular sibling CsvFilter: each
// text fragment becomes a cell, rows and columns come from the fragments' positions (positions closer than the
// tolerance share a row or column) and the pages are stacked one under another. The workbook is written as .xlsx
// through ClosedXML.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using C1.Win.Interop;
using ClosedXML.Excel;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Represents a filter that exports a document to an Excel workbook (.xlsx).
    /// </summary>
    public class XlsFilter : StructureFilter
    {
        /// <summary>The largest tolerance, in pixels (the options form's limit).</summary>
        internal const int MaxTolerance = 10;

        /// <summary>Excel's largest row height, in points.</summary>
        private const double MaxRowHeight = 409;

        /// <summary>The width of one character of Excel's default font, in points (7 pixels at 96 DPI).</summary>
        private const double CharWidth = 5.25;

        private bool _openXml = true;
        private bool _pictureLayer;
        private int _tolerance = 10;
        private List<XlsField> _fields;
        private List<XlsPicture> _pictures;
        private Dictionary<RenderObject, int> _already;

        #region overrides

        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            XlsOptionsForm opts = (XlsOptionsForm)f;
            PictureLayer = opts.PictureLayer;
            Tolerance = opts.Tolerance;
        }

        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            XlsOptionsForm opts = (XlsOptionsForm)f;
            opts.OpenXmlDocument = OpenXml;
            opts.PictureLayer = PictureLayer;
            opts.Tolerance = Tolerance;
        }

        internal override bool IsPaginated()
        {
            return false;
        }

        internal override void InternalExport(IExecutionContext context)
        {
            // ClosedXML writes Open XML workbooks only; the binary XLS format is not written.
            if (!OpenXml)
                throw new NotSupportedException("Only Open XML workbooks (.xlsx) are written.");
            CoreExport();
            Save(GetMainStream());
        }

        public override ExportProvider ExportProvider
        {
            get { return C1.Win.Document.Export.ExportProvider.XlsxExportProvider; }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets a value indicating whether the workbook is an Open XML document (.xlsx).
        /// </summary>
        public bool OpenXml
        {
            get { return _openXml; }
            set { _openXml = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the images of the document are placed over the cells as pictures.
        /// </summary>
        public bool PictureLayer
        {
            get { return _pictureLayer; }
            set { _pictureLayer = value; }
        }

        /// <summary>
        /// Gets or sets the distance in pixels (0 to 10) within which the positions of two fields count as one row or
        /// column.
        /// </summary>
        public int Tolerance
        {
            get { return _tolerance; }
            set
            {
                if (value < 0 || value > MaxTolerance)
                    throw new ArgumentException(Strings.XlsFilterInvalidToleranceValue, "Tolerance");
                _tolerance = value;
            }
        }

        #endregion

        #region collecting

        /// <summary>Collects the text fields (and, with PictureLayer, the images) of the pages in the range.</summary>
        internal void CoreExport()
        {
            _fields = new List<XlsField>();
            _pictures = new List<XlsPicture>();
            _already = new Dictionary<RenderObject, int>();

            OutputRange rng = Range;
            double pageTop = 0;
            for (int i = 0; i < Pages.Count; i++)
            {
                int k = rng != null && rng.Inverted ? Pages.Count - i - 1 : i;
                C1Page page = Pages[k];
                if (rng != null && !rng.Contains(page.PageNo))
                    continue;
                foreach (RenderFragment rf in page.Fragments)
                    FragmentExport(rf, 0, pageTop, page.PageIndex);
                // The next page starts under this one.
                pageTop += ToPoints(page.FullHeight);
            }
        }

        /// <summary>Fragment bounds are relative to the parent fragment; left and top are its offset in points.</summary>
        private void FragmentExport(RenderFragment rf, double left, double top, int pageIndex)
        {
            Rect b = rf.Bounds;
            double x = left + ToPoints(b.Left);
            double y = top + ToPoints(b.Top);
            double w = ToPoints(b.Width);
            double h = ToPoints(b.Height);

            RenderObject ro = rf.RenderObject;
            if (ro != null && !_already.ContainsKey(ro))
            {
                if (ro is RenderValue)
                {
                    RenderValue rv = (RenderValue)ro;
                    AddField(rv.Value ?? rv.Text, rv.Format, ro, x, y, w, h);
                    _already.Add(ro, pageIndex);
                }
                else if (ro is RenderParagraph)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (RenderParagraphObject po in ((RenderParagraph)ro).Content)
                        sb.Append(po.TextContent);
                    AddField(sb.ToString(), null, ro, x, y, w, h);
                    _already.Add(ro, pageIndex);
                }
                else if (ro is RenderImage && _pictureLayer && ((RenderImage)ro).Image != null)
                {
                    _pictures.Add(new XlsPicture(((RenderImage)ro).Image.GetData().ToArray(), x, y, w, h));
                    _already.Add(ro, pageIndex);
                }
            }

            if (rf.ChildFragments != null)
            {
                foreach (RenderFragment child in rf.ChildFragments)
                    FragmentExport(child, x, y, pageIndex);
            }
        }

        private void AddField(object value, string format, RenderObject ro, double x, double y, double w, double h)
        {
            string s = value as string;
            if (value == null || (s != null && s.Trim().Length == 0))
                return;
            _fields.Add(new XlsField(value, format, ro.Style, ro.Hyperlink, x, y, w, h));
        }

        private double ToPoints(double value)
        {
            return Unit.Convert(value, Document.MeasurementUnits, UnitTypeEnum.Point);
        }

        #endregion

        #region layout

        /// <summary>The tolerance in points.</summary>
        private double ToleranceInPoints
        {
            get { return _tolerance * 72.0 / 96.0; }
        }

        /// <summary>
        /// Sorts the positions and merges those within the tolerance of the previous edge into it; returns the edges.
        /// </summary>
        internal static List<double> GetEdges(IEnumerable<double> positions, double tolerance)
        {
            List<double> edges = new List<double>();
            foreach (double p in positions.OrderBy(p => p))
            {
                if (edges.Count == 0 || p - edges[edges.Count - 1] > tolerance)
                    edges.Add(p);
            }
            return edges;
        }

        /// <summary>
        /// The index of the edge a position was merged into: the last edge at or before it (a position is never
        /// before its own edge, and the next edge lies beyond it).
        /// </summary>
        internal static int FindEdge(List<double> edges, double position)
        {
            int index = 0;
            for (int i = 0; i < edges.Count; i++)
            {
                if (edges[i] <= position)
                    index = i;
                else
                    break;
            }
            return index;
        }

        #endregion

        #region writing

        /// <summary>
        /// Writes the collected fields to a workbook of one sheet and saves it to the stream.
        /// </summary>
        /// <param name="stream">A <see cref="System.IO.Stream"/> that will receive the workbook.</param>
        public void Save(Stream stream)
        {
            if (_fields == null)
                throw new InvalidOperationException("Nothing is exported yet.");

            double tol = ToleranceInPoints;
            List<double> cols = GetEdges(_fields.Select(f => f.Left), tol);
            List<double> rows = GetEdges(_fields.Select(f => f.Top), tol);

            using (XLWorkbook wb = new XLWorkbook())
            {
                DocumentInfo di = DocumentInfo != null ? DocumentInfo : Document.DocumentInfo;
                if (di != null && !string.IsNullOrEmpty(di.Author))
                    wb.Properties.Author = di.Author;

                IXLWorksheet ws = wb.Worksheets.Add("Sheet1");
                foreach (XlsField f in _fields)
                {
                    int row = FindEdge(rows, f.Top);
                    int col = FindEdge(cols, f.Left);
                    IXLCell cell = ws.Cell(row + 1, col + 1);
                    if (cell.IsEmpty())
                    {
                        SetValue(cell, f.Value, f.Format);
                        SetStyle(cell, f.Style);
                        string url = GetLinkUrl(f.Hyperlink);
                        if (url != null)
                            cell.SetHyperlink(new XLHyperlink(url));
                    }
                    else
                    {
                        // A second field in the same cell is appended to its text.
                        cell.Value = cell.GetFormattedString() + " " + ToText(f.Value, f.Format);
                    }
                }

                // Each column is as wide as the distance to the next edge; the last one as its widest field.
                for (int i = 0; i < cols.Count; i++)
                {
                    double width = i + 1 < cols.Count
                        ? cols[i + 1] - cols[i]
                        : _fields.Where(f => FindEdge(cols, f.Left) == i).Select(f => f.Width).DefaultIfEmpty(0).Max();
                    if (width > 0)
                        ws.Column(i + 1).Width = Math.Min(255, width / CharWidth);
                }
                for (int i = 0; i < rows.Count; i++)
                {
                    double height = i + 1 < rows.Count
                        ? rows[i + 1] - rows[i]
                        : _fields.Where(f => FindEdge(rows, f.Top) == i).Select(f => f.Height).DefaultIfEmpty(0).Max();
                    if (height > 0)
                        ws.Row(i + 1).Height = Math.Min(MaxRowHeight, height);
                }

                foreach (XlsPicture p in _pictures)
                {
                    var pic = ws.AddPicture(new MemoryStream(p.Data));
                    pic.MoveTo(PointsToPixels(p.Left), PointsToPixels(p.Top));
                    if (p.Width > 0 && p.Height > 0)
                        pic.WithSize(PointsToPixels(p.Width), PointsToPixels(p.Height));
                }

                wb.SaveAs(stream);
            }
        }

        private static int PointsToPixels(double points)
        {
            return (int)Math.Round(points * 96.0 / 72.0);
        }

        /// <summary>Numbers, dates and booleans keep their type (with the field's format); other values are text.</summary>
        private static void SetValue(IXLCell cell, object value, string format)
        {
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint ||
                value is long || value is ulong || value is float || value is double || value is decimal)
            {
                cell.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                string xf = NumberFormatToExcel(format);
                if (xf != null)
                    cell.Style.NumberFormat.Format = xf;
            }
            else if (value is DateTime)
            {
                cell.Value = (DateTime)value;
                cell.Style.DateFormat.Format = DateFormatToExcel(format);
            }
            else if (value is bool)
            {
                cell.Value = (bool)value;
            }
            else
            {
                cell.Value = ToText(value, format);
            }
        }

        private static string ToText(object value, string format)
        {
            if (value == null)
                return string.Empty;
            if (value is Exception)
                return ((Exception)value).Message;
            IFormattable f = value as IFormattable;
            if (f != null && !string.IsNullOrEmpty(format))
                return f.ToString(format, CultureInfo.CurrentCulture);
            return value.ToString();
        }

        /// <summary>
        /// The Excel number format of a .NET numeric format: the standard ones (N, F, P, E, C with their precision)
        /// are translated, custom ones (0, #, comma and point) are the same in both; null for none.
        /// </summary>
        internal static string NumberFormatToExcel(string format)
        {
            if (string.IsNullOrEmpty(format))
                return null;
            char kind = char.ToUpperInvariant(format[0]);
            int digits = -1;
            bool standard = char.IsLetter(format[0]) &&
                (format.Length == 1 || int.TryParse(format.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out digits));
            if (!standard)
                return format;
            if (digits < 0)
                digits = kind == 'E' ? 6 : 2;
            string decimals = digits > 0 ? "." + new string('0', digits) : string.Empty;
            switch (kind)
            {
                case 'N': return "#,##0" + decimals;
                case 'F': return "0" + decimals;
                case 'P': return "0" + decimals + "%";
                case 'E': return "0" + decimals + "E+00";
                case 'C': return "\"" + CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol + "\"#,##0" + decimals;
                default: return null; // G, D, R, X...: Excel's general format
            }
        }

        /// <summary>
        /// The Excel date format of a .NET date format: standard ones ("d", "g", "G", "t", ...) are spelled out,
        /// custom ones are translated letter by letter (months and minutes are both "m" in Excel, tt is AM/PM).
        /// </summary>
        internal static string DateFormatToExcel(string format)
        {
            if (string.IsNullOrEmpty(format))
                return "yyyy-mm-dd";
            if (format.Length == 1)
            {
                switch (format[0])
                {
                    case 'd': return "yyyy-mm-dd";
                    case 'D': return "dddd, mmmm d, yyyy";
                    case 't': return "hh:mm";
                    case 'T': return "hh:mm:ss";
                    case 'g': return "yyyy-mm-dd hh:mm";
                    default: return "yyyy-mm-dd hh:mm:ss";
                }
            }
            return format.Replace("tt", "AM/PM").Replace('M', 'm').Replace('H', 'h');
        }

        private static void SetStyle(IXLCell cell, Style style)
        {
            if (style == null)
                return;
            IXLFont font = cell.Style.Font;
            if (!string.IsNullOrEmpty(style.FontName))
                font.FontName = style.FontName;
            if (style.FontSize > 0)
                font.FontSize = style.FontSize;
            font.Bold = style.FontWeight == C1FontWeight.Bold || style.FontWeight == C1FontWeight.DemiBold || style.FontWeight == C1FontWeight.ExtraBold;
            font.Italic = (style.FontStyle & C1FontStyle.Italic) == C1FontStyle.Italic;
            if (style.TextDecoration == C1TextDecoration.Underline)
                font.Underline = XLFontUnderlineValues.Single;
            else if (style.TextDecoration == C1TextDecoration.Strikeout)
                font.Strikethrough = true;
            if (!IsColorTransparent(style.ForeColor))
                font.FontColor = XLColor.FromColor(Color.FromArgb(255, style.ForeColor));
            if (!IsColorTransparent(style.BackColor))
                cell.Style.Fill.BackgroundColor = XLColor.FromColor(Color.FromArgb(255, style.BackColor));
            switch (style.TextAlignHorz)
            {
                case AlignHorzEnum.Center:
                    cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    break;
                case AlignHorzEnum.Far:
                    cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                    break;
                case AlignHorzEnum.Justify:
                case AlignHorzEnum.JustifyChars:
                    cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Justify;
                    break;
            }
        }

        /// <summary>The address of a link to a file or web page; null for other links (or none).</summary>
        private static string GetLinkUrl(C1Hyperlink link)
        {
            C1LinkTargetFile file = link == null ? null : link.LinkTarget as C1LinkTargetFile;
            if (file == null || string.IsNullOrEmpty(file.FileName))
                return null;
            return file.FileName;
        }

        #endregion

        #region fields

        /// <summary>A value of the document at its place on the sheet, in points.</summary>
        private class XlsField
        {
            internal XlsField(object value, string format, Style style, C1Hyperlink hyperlink, double left, double top, double width, double height)
            {
                Value = value;
                Format = format;
                Style = style;
                Hyperlink = hyperlink;
                Left = left;
                Top = top;
                Width = width;
                Height = height;
            }

            internal object Value { get; }
            internal string Format { get; }
            internal Style Style { get; }
            internal C1Hyperlink Hyperlink { get; }
            internal double Left { get; }
            internal double Top { get; }
            internal double Width { get; }
            internal double Height { get; }
        }

        /// <summary>An image of the document at its place over the sheet, in points.</summary>
        private class XlsPicture
        {
            internal XlsPicture(byte[] data, double left, double top, double width, double height)
            {
                Data = data;
                Left = left;
                Top = top;
                Width = width;
                Height = height;
            }

            internal byte[] Data { get; }
            internal double Left { get; }
            internal double Top { get; }
            internal double Width { get; }
            internal double Height { get; }
        }

        #endregion
    }
}
