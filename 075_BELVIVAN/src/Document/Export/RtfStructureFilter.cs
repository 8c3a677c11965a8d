using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Abstract base filter class for exporters that construct table structures.
    /// Serves as a baseclass for the RTF export filter, and filters that
    /// export to similar constructs with rows and cells etc.
    /// </summary>
    /// <remarks>
    /// Instances of this class can not be used by clients directly, inherit from this class.
    /// </remarks>
    public abstract class RtfStructureFilter : StructureFilter
    {
        /// <summary>
        /// Default for Paged; the field itself starts as false without using this constant.
        /// </summary>
        internal const bool c_DefPaged = false;

        internal const int PointToTwips = 20;
        internal const int TwipsToInch = 1440;

        bool _paged;
        bool _shapesWord2007Compatible;
        bool _openXml;

        /// <summary>
        /// Allows descendants to do stuff on start of bookmarked render area.
        /// </summary>
        /// <param name="mark">Bookmark name.</param>
        internal abstract void StartBookmark(string mark);

        /// <summary>
        /// Allows descendants to do stuff on finish of bookmarked render area.
        /// </summary>
        /// <param name="mark">Bookmark name.</param>
        internal abstract void EndBookmark(string mark);

        /// <summary>
        /// Allows descendants to do stuff on page break.
        /// </summary>
        internal abstract void PageBreak();

        /// <summary>
        /// Responsible for render area export.
        /// </summary>
        /// <param name="elem">Area rtf element.</param>
        internal abstract void AreaExport(RtfConverter.Elem elem);

        /// <summary>
        /// Responsible for render section export.
        /// </summary>
        /// <param name="elem">Section rtf element.</param>
        internal abstract void SectionExport(RtfConverter.Elem elem);

        /// <summary>
        /// Responsible for layout fragments export.
        /// </summary>
        /// <param name="elem">Fragment rtf element.</param>
        internal abstract void TextExport(RtfConverter.Elem elem);

        /// <summary>
        /// Responsible for paragraph export.
        /// </summary>
        /// <param name="elem">Paragraph rtf element.</param>
        internal abstract void ParagraphExport(RtfConverter.Elem elem);

        /// <summary>
        /// Responsible for export of rtf empty paragraphs.
        /// </summary>
        /// <param name="elem">Empty paragraph rtf element.</param>
        internal abstract void EmptyParagraphExport(RtfConverter.Elem elem);

        /// <summary>
        /// Responsible for render images export.
        /// </summary>
        /// <param name="elem">Image rtf element.</param>
        internal abstract void ImageExport(RtfConverter.Elem elem);

        /// <summary>
        /// Responsible for export element as image.
        /// </summary>
        /// <param name="elem">Rtf element of any type.</param>
        /// <remarks>Used for fallback strategy.</remarks>
        internal abstract void ExportAsImage(RtfConverter.Elem elem);

        /// <summary>
        /// Responsible for export of render shapes.
        /// </summary>
        /// <param name="rs">Render shape.</param>
        /// <param name="originalBounds">Element bounds for super sized elements in reversed mode.</param>
        /// <param name="rf">Render fragment that contains this shape.</param>
        internal abstract void ShapeExport(RenderShape rs, Rect originalBounds, RenderFragment rf = null);

        /// <summary>
        /// Responsible for canvas export.
        /// </summary>
        /// <param name="elem">Canvas rtf element.</param>
        internal abstract void CanvasExport(RtfConverter.Elem elem);

        /// <summary>
        /// Responsible for table export.
        /// </summary>
        /// <param name="elem">Table rtf element.</param>
        internal abstract void TableExport(RtfConverter.Elem elem);

        #region public members

        /// <summary>
        /// True to export the document in paginated mode (i.e. divided into pages), False if the single
        /// doc structure up to the printable area should be exported.
        /// </summary>
        public bool Paged
        {
            get { return _paged; }
            set { _paged = value; }
        }

        /// <summary>
        /// Gets or sets whether document will be saved in OpenXml format.
        /// </summary>
        public bool OpenXml {
            get { return _openXml; }
            set {
                _openXml = value;
            }
        }

        /// <summary>
        /// Gets or sets whether shapes (i.e. lines etc.) should be saved in Word 2007 compatible mode
        /// (i.e. will be saved as graphics rather than system shapes) or to use Word's own shapes.
        /// </summary>
        public bool ShapesWord2007Compatible {
            // Word 2007 shape compatibility only has effect for OpenXml output; for RTF this
            // always reads false, whatever was stored.
            get { return _openXml ? _shapesWord2007Compatible : false; }
            set { _shapesWord2007Compatible = value; }
        }

        #region internal members

        internal override bool IsPaginated() {
            return _paged;
        }

        /// <summary>
        /// Determines whether 'Range' output type is suppported.
        /// </summary>
        /// <param name="rangeType">Rage type.</param>
        /// <returns>True if exporter supports Range type.</returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // Range export is possible only in paginated mode.
            return Paged;
        }

        /// <summary>
        /// Gets the export provider that provides this exporter.
        /// </summary>
        public override ExportProvider ExportProvider {
            get { return _openXml ? (ExportProvider)BELVIVAN.Document.Export.ExportProvider.DocxExportProvider : BELVIVAN.Document.Export.ExportProvider.RtfExportProvider; }
        }

        #endregion

        #endregion

        #region private members

        /// <summary>
        /// Initiates export of document elements.
        /// </summary>
        /// <param name="elem">Rtf element that will be exported first.</param>
        internal virtual void ElemExport(RtfConverter.Elem elem)
        {
            var ro = elem.Object;
            if (ro != null)
            {
                if (!string.IsNullOrEmpty(ro.Bookmark))
                    StartBookmark(ro.Bookmark);

                // Order matters: RenderParagraph must be tested before RenderTextBase, and any
                // unrecognised render object falls back to image export.
                if (ro is RenderArea)
                    AreaExport(elem);
                else
                    if (ro is RenderSection)
                    SectionExport(elem);
                else
                    if (ro is RenderParagraph)
                    ParagraphExport(elem);
                else
                    if (ro is RenderTextBase)
                    TextExport(elem);
                else
                    if (ro is RenderImage)
                    ImageExport(elem);
                else
					if (ro is RenderShape)
                    ShapeExport((RenderShape)elem.Object, elem.Bounds, elem.Fragment);
                else
                    ExportAsImage(elem);

                if (!string.IsNullOrEmpty(ro.Bookmark))
                    EndBookmark(ro.Bookmark);
            }
            else
            {
                if (elem.Type == RtfConverter.ElemType.Paragraph)
                    EmptyParagraphExport(elem);
                else
                    if (elem.Type == RtfConverter.ElemType.Canvas)
                {
                    // Canvas and table exporters handle their own children, so they return here to
                    // avoid exporting the children twice.
                    CanvasExport(elem);
                    return;
                }
                else
                    if (elem.Type == RtfConverter.ElemType.Table)
                {
                    TableExport(elem);
                    return;
                }
                else
                    if (elem.Type == RtfConverter.ElemType.PageBreak)
                    PageBreak();
            }

            ChildrenExport(elem);
        }

        internal virtual void ChildrenExport(RtfConverter.Elem elem)
        {
            for (int i = 0; i < elem.Children.Count; i++)
                ElemExport(elem.Children[i]);
        }

        /// <summary>
        /// Converts a document-unit value to points.
        /// </summary>
        internal float GetRtfValue(double value, double minValue)
        {
            return GetRtfValue(Document.MeasurementUnits, value, minValue);
        }
        /// <summary>
        /// Converts a value to points; NaN, or a failed conversion, yields minValue instead.
        /// </summary>
        internal static float GetRtfValue(UnitTypeEnum unitType, double value, double minValue)
        {
            try
            {
                if (!double.IsNaN(value))
                    return (float)Unit.Convert(value, unitType, UnitTypeEnum.Point);
            }
            catch { }
            return (float)minValue;
        }

        #region helpers

        /// <summary>
        /// Determines whether rtf element is the last child of its container or not.
        /// </summary>
        internal static bool IsLastChild(RtfConverter.Elem elem)
        {
            // Requires a non-null Parent; an element that is absent from its parent's children is
            // never reported as last.
            return elem.Parent.Children.IndexOf(elem) == (elem.Parent.Children.Count - 1);
        }

        /// <summary>
        /// Calculates offset for supersized element in reversed mode from right border of nearest parent cell.
        /// </summary>
        internal static double GetRightOffset(RtfConverter.Elem elem)
        {
            // Sums the right margins at each level up to the nearest cell or the root. For
            // example, a 50-wide child ending at 40 inside a 100-wide parent ending at 90 of 120
            // gives 10 + 30 = 40.
            RtfConverter.Elem parent = elem;
            double offset = 0;

            while (parent.Parent != null && parent.Type != RtfConverter.ElemType.Cell)
            {
                offset += parent.Parent.Bounds.Width - parent.Bounds.Right;
                parent = parent.Parent;
            }

            return offset;
        }

        /// <summary>
        /// Calculates offset for supersized element in reversed mode from top border of nearest parent section and slices above.
        /// </summary>
        internal static double GetTopOffset(RtfConverter.Elem elem)
        {
            var child = elem;
            double offset = 0;

            // Gap between this element's top and the lowest bottom among preceding siblings; it is
            // zero for cells, roots, or elements at the top. For example, Top 50 after siblings
            // ending at 20 and 35 gives 15.
            if (elem.Bounds.Top > 0 && elem.Parent != null && elem.Type != RtfConverter.ElemType.Cell)
            {
                double maxBottom = 0;

                foreach (RtfConverter.Elem sibling in elem.Parent.Children)
                {
                    if (sibling == elem)
                        break;
                    maxBottom = Math.Max(maxBottom, sibling.Bounds.Bottom);
                }

                offset = child.Bounds.Top - maxBottom;
            }

            return offset;
        }

        internal static RtfConverter.Elem GetTable(RtfConverter.Elem elem)
        {
            // Descends through single-child chains only, and returns null if that chain does not
            // end at a table.
            while (elem != null && elem.Type != RtfConverter.ElemType.Table && elem.Children.Count == 1)
                elem = elem.Children[0];

            if (elem == null || elem.Type != RtfConverter.ElemType.Table)
                return null;

            return elem;
        }

        /// <summary>
        /// Adds empty paragraph to the parent element at specified position with given bounds.
        /// </summary>
        internal static void AddEmptyParagraph(RtfConverter.Elem parent, int pos, Rect bounds)
        {
            var paragraph = new RtfConverter.Elem(RtfConverter.ElemType.Paragraph, bounds, parent, null);
            parent.Children.Insert(pos, paragraph);
        }

        internal static bool IsInsideCanvas(RtfConverter.Elem elem)
        {
            while (elem != null)
            {
                if (elem.Type == RtfConverter.ElemType.Canvas)
                    return true;

                elem = elem.Parent;
            }

            return false;
        }

        /// <summary>
        /// Places element inside canvas.
        /// </summary>
        internal static void AddCanvasWrapper(RtfConverter.Elem parent, int i)
        {
            // Elements already inside a canvas are not wrapped again, so canvases never nest.
            if (IsInsideCanvas(parent))
                return;

            var child = parent.Children[i];
            var cb = child.Bounds;

            var cnv = new RtfConverter.Elem(RtfConverter.ElemType.Canvas, cb, child.Parent, null);

            // The child is moved into canvas-relative coordinates, while the canvas takes over its
            // original bounds.
            Offset(child, -cb.Left, -cb.Top);

            child.Parent = cnv;
            cnv.Children.Add(child);

            parent.Children[i] = cnv;
        }

        /// <summary>
        /// Wraps the child elements into tables, canvases and empty paragraphs as needed for export.
        /// </summary>
        internal static void AddParentWrappers(RtfConverter.Elem parent)
        {
            if (parent.Object != null && HasBorders(parent.Object.Style))
            {
                var wBorders = parent.Object.Style.Borders.Left.Width + parent.Object.Style.Borders.Right.Width;

                if (wBorders != 0)
                {
                    // Border width is compensated by shifting by twice its value and narrowing by
                    // four times it. For example, 1 + 1 border widths shift by 4 and narrow by 8.
                    RtfConverter.Offset(parent, 2 * wBorders, 0);
                    parent.Bounds = RtfConverter.Inflate(parent.Bounds, -4 * wBorders, 0);
                }
            }

            for (int i = 0; i < parent.Children.Count; i++)
            {
                RtfConverter.Elem child = parent.Children[i];

                AddParentWrappers(child);

                if (child.Object is RenderArea || child.Object is RenderSection)
                {
                    if (child.Object is RenderSection)
                    {
                        // A text or image watermark is carried as a 30-high page header added to
                        // the section.
                        RenderObject watermark = ((RenderSection)child.Object).PageLayouts.Default.Watermark;
                        if (watermark is RenderValue || watermark is RenderImage)
                        {
                            var pageHeader = new RtfConverter.Elem(RtfConverter.ElemType.PageHeader, new Rect(0, 0, child.Bounds.Width, 30), child, null);
                            pageHeader.Children.Add(new RtfConverter.Elem(RtfConverter.ElemType.Value, new Rect(0, 0, child.Bounds.Width, 30), pageHeader, watermark));
                            child.Children.Add(pageHeader);
                        }
                    }

                    if (IsTableRequiredForStyle(child.Object.Style))
                    {
                        // A single child table simply takes on the area's style, avoiding a
                        // redundant wrapping table.
                        if (child.Children.Count == 1 && child.Children[0].Type == RtfConverter.ElemType.Table)
                        {
                            child.Children[0].Style = child.Object.Style;
                            child.Object = null;
                            child.Fragment = null;
                        }
                        else
                        {
                            // Otherwise a 1x1 table of the same size wraps the content; the
                            // children are reparented into its only cell in cell-relative bounds.
                            var table = new RtfConverter.Table(1, 1, false);
                            table.RowHeights[0] = child.Bounds.Height;
                            table.ColumnWidths[0] = child.Bounds.Width;
                            table.Bounds = child.Bounds;
                            table.Parent = child.Parent;
                            table.Style = child.Object.Style;

                            for (int j = 0; j < child.Children.Count; j++)
                                child.Children[j].Parent = table.Children[0];
                            table.Children[0].Children.AddRange(child.Children);

                            table.Children[0].Bounds = new Rect(new Point(0, 0), new Size(child.Bounds.Width, child.Bounds.Height));

                            parent.Children[i] = table;
                        }
                    }
                        else
                        if (child.Children.Count == 0)
                    {
                        // An empty area with height reuses the column layout of the nearest table
                        // above: the last-descendant chain of the previous sibling, or, for the
                        // first child, an identical preceding table next to the parent. Otherwise
                        // it becomes an empty styled paragraph.
                        if (child.Bounds.Height > 0)
                        {
                            int j = child.Parent.Children.IndexOf(child);
                            RtfConverter.Elem nearest = j > 0 ? child.Parent.Children[j - 1] : null;

                            for (; nearest != null && nearest.Children.Count > 0 && GetTable(nearest) == null; nearest = nearest.Children[nearest.Children.Count - 1])
                            {
                            }

                            nearest = GetTable(nearest);

                            if (nearest == null || nearest.Type != RtfConverter.ElemType.Table)
                            {
                                if (i == 0 && parent.Parent != null)
                                {
                                    // Only a parent that itself has a Parent can have a preceding table.
                                    int k = parent.Parent.Children.IndexOf(parent);
                                    if (k > 0)
                                    {
                                        RtfConverter.Elem prev = parent.Parent.Children[k - 1];
                                        if (parent.IsIdentical(prev) && (prev.Type == RtfConverter.ElemType.Table))
                                            nearest = prev;
                                    }
                                }
                            }

                            if (nearest != null && nearest.Type == RtfConverter.ElemType.Table)
                            {
                                var tbl = (RtfConverter.Table)nearest;
                                var table = new RtfConverter.Table(1, tbl.Columns, false);
                                table.Bounds = child.Bounds;
                                table.ColumnWidths = tbl.ColumnWidths;
                                table.RowHeights[0] = child.Bounds.Height;
                                table.Parent = child.Parent;
                                table.Style = child.Style;
                                child.Parent.Children[j] = table;
                            }
                            else
                            {
                                child.Style = child.Object.Style;
                                child.Object = null;
                                child.Fragment = null;
                                child.Type = RtfConverter.ElemType.Paragraph;
                            }
                        }
                    }
                }
                else
                {
                    if (child.Object is RenderImage)
                    {
                    }
                    else
                        if (child.Object is RenderParagraph)
                    {
                        var para = (RenderParagraph)child.Object;
                        if (para.HasContent)
                        {
                            // A paragraph whose first run has no text is wrapped in a canvas.
                            if (para.Content[0] is RenderParagraphValue && ((RenderParagraphValue)para.Content[0]).TextContentLength == 0)
                                AddCanvasWrapper(parent, i);
                        }
                    }
                    else
                        if (child.Object is RenderTextBase)
                    {
                        var rv = child.Object as RenderValue;
                        // Rotated text and values with a null Value need a canvas.
                        if (child.Object.Style.TextAngle > 0 || (rv != null && rv.Value == null))
                            AddCanvasWrapper(parent, i);
                    }
                    else
                        if (child.Object is RenderShape)
                        AddCanvasWrapper(parent, i);
                    else
                        if (child.Object != null)
                        AddCanvasWrapper(parent, i);

                }
            }

            if (parent.Flow)
            {
                // Iterates backwards because AddEmptyParagraph inserts at i, which would otherwise
                // shift unvisited children.
                for (int i = parent.Children.Count - 1; i >= 0; i--)
                {
                    RtfConverter.Elem child = parent.Children[i];

                    if (child.Type == RtfConverter.ElemType.Canvas || child.Object is RenderImage)
                    {
                        if (child.Bounds.Top > 0)
                        {
                            var previous = i > 0 ? parent.Children[i - 1] : null;

                            // In flow layout, a canvas or image's top gap becomes spacing: an
                            // existing empty paragraph before it is extended, or a new spacer is
                            // inserted, and the element itself moves to top 0.
                            if (previous != null && previous.Type == RtfConverter.ElemType.Paragraph && previous.Object == null)
                                Offset(previous, 0, child.Bounds.Top);
                            else
                                AddEmptyParagraph(parent, i, new Rect(0, child.Bounds.Top, child.Bounds.Width, 0));

                            Offset(child, 0, -child.Bounds.Top);
                        }
                    }
                }
            }

            int count = parent.Children.Count;
            if (count > 0)
            {
                if (parent.Bounds.Bottom > parent.Children[count - 1].Bounds.Bottom && parent.Flow)
                {
                    // This sums child bottoms rather than taking the maximum; a spacer filling the
                    // remaining height is added only when that sum is still below the parent's
                    // bottom.
                    double bottom = 0;
                    for (int i = 0; i < count; i++)
                        bottom += parent.Children[i].Bounds.Bottom;

                    if (bottom < parent.Bounds.Bottom)
                        AddEmptyParagraph(parent, parent.Children.Count, new Rect(0, parent.Bounds.Bottom - bottom, parent.Bounds.Width, 0));
                }
            }
        }

        internal static void Offset(RtfConverter.Elem elem, Point point)
        {
            var bounds = elem.Bounds;
            bounds.X += point.X;
            bounds.Y += point.Y;
            elem.Bounds = bounds;
        }

        internal static void Offset(RtfConverter.Elem elem, double x, double y)
        {
            var bounds = elem.Bounds;
            bounds.X += x;
            bounds.Y += y;
            elem.Bounds = bounds;
        }

        static bool HasLine(ILine line)
        {
            // A line counts only if it has width, a non-None style and a non-transparent colour.
            return line.Width > 0 && line.Style != BorderLineStyle.None && line.Color.A != 0;
        }

        static bool HasBorders(Style style)
        {
            return HasLine(style.Borders.Left) || HasLine(style.Borders.Top) || HasLine(style.Borders.Right) || HasLine(style.Borders.Bottom);
        }

        internal static bool IsTableRequiredForStyle(Style style)
        {
            if (style == null)
                return false;
            // Background colour, brush or visible borders can only be rendered through a table
            // cell.
            return style.BackColor.A != 0 || style.Brush != null || HasBorders(style);
        }

        internal static bool IsVerticalyCentered(RtfConverter.Elem parent)
        {
            return parent.Children.Count == 1 && IsVerticalyCentered(parent.Bounds, parent.Children[0].Bounds);
        }

        internal static bool IsHorizontallyCentered(RtfConverter.Elem parent)
        {
            return parent.Children.Count == 1 && IsHorizontallyCentered(parent.Bounds, parent.Children[0].Bounds);
        }

        internal static bool IsVerticalyCentered(Rect parent, Rect child)
        {
            // Treated as centred when the top and bottom margins differ by less than 3 units. For
            // example, a 100-high parent with a 40-high child at Top 29 gives |100-40-58| = 2.
            return Math.Abs(parent.Height - child.Height - child.Top * 2) < 3;
        }

        internal static bool IsHorizontallyCentered(Rect parent, Rect child)
        {
            return Math.Abs(parent.Width - child.Width - child.Left * 2) < 3;
        }

        #endregion

        #endregion
    }
}
