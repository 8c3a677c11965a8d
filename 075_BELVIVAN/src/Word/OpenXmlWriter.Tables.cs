/*
 * Writes tables, rows, cells and section properties as WordprocessingML elements, as part of the
 * OpenXmlWriter partial class. WriteTable first builds one sorted list of column boundary
 * positions in points. It writes that list as the table grid and passes the same list to WriteRow
 * for every row. WriteRow hands each cell its start position, and WriteCell returns the start of
 * the next cell, so the grid spans line up with the grid columns. WriteSection gathers inline
 * objects into paragraphs, writes the section properties, and recurses into nested sections of an
 * inner document. Header and footer relation ids are looked up in the shared _relations table
 * under _domain.
 */
using System;
using System.Xml;
using System.Linq;
using System.Drawing;
using System.Windows;
using System.Globalization;
using BELVIVAN.Word.Objects;
using System.Windows.Media;
using System.Collections.Generic;

namespace BELVIVAN.Word
{
    internal partial class OpenXmlWriter
    {
        /// <summary>
        /// Paragraphs and hyperlinks go straight to their own writers. Any other content is written
        /// object by object, wrapped in a single p element when emulator is true, so loose objects
        /// land inside a paragraph.
        /// </summary>
        private void WriteContent(XmlWriter writer, IRtfContent content, bool emulator)
        {
            if (content is RtfParagraph)
            {
                this.WriteParagraph(writer, (RtfParagraph)content);
                return;
            }
            if (content is RtfHyperlink)
            {
                this.WriteHyperlink(writer, (RtfHyperlink)content);
                return;
            }
            if (emulator)
            {
                writer.WriteStartElement("p", BELVIVAN.Word.OpenXmlWriter._nsMain);
            }
            foreach (RtfObject obj in content)
            {
                this.WriteObject(writer, obj);
            }
            if (emulator)
            {
                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Writes tblPr first, then tblGrid, then the rows, because the rows depend on the grid
        /// positions computed here.
        /// </summary>
        private void WriteTable(XmlWriter writer, RtfTable table)
        {
            writer.WriteStartElement("tbl", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteStartElement("tblPr", BELVIVAN.Word.OpenXmlWriter._nsMain);
            // tblStyle is written only for a style that the document's style collection contains,
            // so the name points at a style the document defines.
            if (table.Style != null && this._document.Inner.Styles.Contains(table.Style))
            {
                writer.WriteStartElement("tblStyle", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, table.Style.Name);
                writer.WriteEndElement();
            }
            // A negative width writes no tblW at all. Zero writes type auto, and a positive width
            // is converted by PointToTwips with no type attribute.
            if (table.Width >= 0f)
            {
                writer.WriteStartElement("tblW", BELVIVAN.Word.OpenXmlWriter._nsMain);
                // PointToTwips, GetPatternText and GetColorText are static (OpenXmlWriter.Helpers.cs); they were called through this.
                writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(table.Width));
                if (table.Width == 0f)
                {
                    writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "auto");
                }
                writer.WriteEndElement();
            }
            // Only the horizontal part of ContentAlignment matters here: the center column maps to
            // "center" and the right column to "right". Left alignments leave val empty, so no jc
            // is written.
            string val = string.Empty;
            switch (table.Alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    val = "center";
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    val = "right";
                    break;
            }
            if (!string.IsNullOrEmpty(val))
            {
                writer.WriteStartElement("jc", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, val);
                writer.WriteEndElement();
            }
            // A fixed indent of 78 dxa is written for every table, whatever the table's own
            // properties.
            writer.WriteStartElement("tblInd", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, "78");
            writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "dxa");
            writer.WriteEndElement();
            // Explicit table borders are written only when there is no style; a styled table takes
            // its borders from the style.
            if (table.Style == null)
            {
                this.WriteBorders(writer, "tblBorders", table);
            }
            // Fixed layout makes the widths come from the grid and the cell widths instead of
            // being recomputed from the content.
            writer.WriteStartElement("tblLayout", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "fixed");
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Holds the x positions of the column boundaries in points, starting at 0. The gaps
            // between neighbours become gridCol widths, and WriteRow and WriteCell search the same
            // list to work out spans.
            var _positions = new List<float>();
            _positions.Add(0f);
            // Explicit widths become running sums; for example, widths 100, 50 and 80 give
            // positions 0, 100, 150 and 230.
            if (table.Widths.Count > 0)
            {
                float sum = 0f;
                for (int j = 0; j < table.Widths.Count; j++)
                {
                    sum += table.Widths[j];
                    _positions.Add(sum);
                }
            }
            else
            {
                // Without explicit widths, the right edge of every visible cell with a positive
                // width in every row is collected. An edge within 2 points of a known position
                // reuses it. For example, row widths 100,100 and 150,50 give 0, 100, 200 and then
                // 150, while the second row's 200 matches, so the grid is 100, 50 and 50.
                for (int j = 0; j < table.Rows.Count; j++)
                {
                    float sum = 0f;
                    for (int i = 0; i < table.ColumnCount; i++)
                    {
                        var cell = table[j, i];
                        if (cell != null && cell.IsVisible)
                        {
                            float width = cell.Width;
                            if (width > 0f)
                            {
                                int index = -1;
                                sum += width;
                                for (int k = 0; k < _positions.Count; k++)
                                {
                                    if (Math.Abs(_positions[k] - sum) < 2f)
                                    {
                                        index = k;
                                        break;
                                    }
                                }
                                if (index < 0)
                                {
                                    _positions.Add(sum);
                                }
                            }
                        }
                    }
                }
                // Later rows can add boundaries to the left of earlier ones, so the list is sorted
                // before gaps are taken.
                _positions.Sort();
            }

            // If no boundary was found, the list holds only 0 and the grid comes out empty.
            writer.WriteStartElement("tblGrid", BELVIVAN.Word.OpenXmlWriter._nsMain);
            float last = _positions[0];
            for (int i = 1; i < _positions.Count; i++)
            {
                float width = _positions[i] - last;
                writer.WriteStartElement("gridCol", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(width));
                writer.WriteEndElement();
                last = _positions[i];
            }
            writer.WriteEndElement();

            // Every row receives the same positions list, so cell spans are counted against one
            // common grid.
            for (int j = 0; j < table.Rows.Count; j++)
            {
                this.WriteRow(writer, table.Rows[j], _positions);
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// Writes a tr with fixed rsid values and a tblPrEx that repeats the table style and sets
        /// the row's cell margins. It writes trPr only when needed, then the cells, advancing past
        /// merged columns.
        /// </summary>
        private void WriteRow(XmlWriter writer, RtfRow row, List<float> positions)
        {
            writer.WriteStartElement("tr", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "rsidR", BELVIVAN.Word.OpenXmlWriter._nsMain, "00000000");
            writer.WriteAttributeString("w", "rsidRPr", BELVIVAN.Word.OpenXmlWriter._nsMain, "00C871B3");
            writer.WriteStartElement("tblPrEx", BELVIVAN.Word.OpenXmlWriter._nsMain);
            if (row.Table.Style != null && this._document.Inner.Styles.Contains(row.Table.Style))
            {
                writer.WriteStartElement("tblStyle", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, row.Table.Style.Name);
                writer.WriteEndElement();
            }

            // TopCellSpacing and BottomCellSpacing are written as invariant-culture numbers in
            // dxa, without going through PointToTwips.
            writer.WriteStartElement("tblCellMar", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteStartElement("top", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, row.TopCellSpacing.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "dxa");
            writer.WriteEndElement();
            writer.WriteStartElement("bottom", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, row.BottomCellSpacing.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "dxa");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();

            string val = string.Empty;
            switch (row.Alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    val = "center";
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    val = "right";
                    break;
            }
            // Starts from the total grid width, which is the last boundary position.
            float rows = positions[positions.Count - 1];
            // trPr is written only if the height is non-zero, the width percent differs from 100,
            // or there is a horizontal alignment.
            if (row.Height != 0f || row.WidthPercent != 100 || !string.IsNullOrEmpty(val))
            {
                writer.WriteStartElement("trPr", BELVIVAN.Word.OpenXmlWriter._nsMain);
                if (row.Height != 0f)
                {
                    writer.WriteStartElement("trHeight", BELVIVAN.Word.OpenXmlWriter._nsMain);
                    // Heights below 1 point, negative ones included, are written as 1 point.
                    writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(System.Math.Max(1f, row.Height)));
                    writer.WriteEndElement();
                }
                // A partial-width row leaves one trailing grid column, with a width equal to the
                // missing share. For example, a total of 400 at 75 percent gives after = 400 *
                // 0.25 = 100, so wAfter is 100 points in twips.
                if (row.WidthPercent != 100)
                {
                    float after = rows * (1f - (float)row.WidthPercent / 100);
                    rows -= after;
                    writer.WriteStartElement("gridAfter", BELVIVAN.Word.OpenXmlWriter._nsMain);
                    writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, "1");
                    writer.WriteEndElement();
                    writer.WriteStartElement("wAfter", BELVIVAN.Word.OpenXmlWriter._nsMain);
                    writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(after));
                    writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "dxa");
                    writer.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(val))
                {
                    writer.WriteStartElement("jc", BELVIVAN.Word.OpenXmlWriter._nsMain);
                    writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, val);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            float pos = 0f;
            // At most 63 cells of a row are written. The index moves by the merged column count,
            // so cells covered by a horizontal merge are skipped.
            for (int i = 0; i < System.Math.Min(63, row.Cells.Count); )
            {
                RtfCell cell = row.Cells[i];
                // WriteCell returns the x position where the next written cell starts.
                pos = this.WriteCell(writer, cell, pos, rows, positions);
                // A hidden cell takes its step from the cell it is merged into; Math.Max keeps the
                // step at least 1, so the loop always advances.
                if (!cell.IsVisible)
                {
                    cell = cell.MergedCell;
                }
                i += System.Math.Max(cell.MergedColumns, 1);
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// Writes one tc element: its tcPr, then its content. It returns the left position of the
        /// next cell, taken from the grid positions where possible.
        /// </summary>
        private float WriteCell(XmlWriter writer, RtfCell cell, float position, float width, List<float> positions)
        {
            writer.WriteStartElement("tc", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteStartElement("tcPr", BELVIVAN.Word.OpenXmlWriter._nsMain);

            // tcW always uses the cell's own width. The width used for the span and for the return
            // value switches to the merged cell's width when there is one.
            float sideWidth = cell.Width;
            writer.WriteStartElement("tcW", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(sideWidth));
            writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "dxa");
            writer.WriteEndElement();

            if (cell.MergedCell != null)
            {
                sideWidth = cell.MergedCell.Width;
            }

            // Counts grid columns from the boundary at cell.Index. Boundaries at or left of the
            // start (within 2 points) are skipped, and counting stops at the first boundary that
            // reaches the right edge. For example, with positions 0, 100, 150, 200, Index 1, start
            // 100 and width 100: 100 is skipped, 150 counts 1, and 200 counts 2 and stops.
            int colspan = 0;
            int index = cell.Index;
            for (int i = index; i < positions.Count; i++)
            {
                if (position >= positions[i] - 2f)
                {
                    continue;
                }
                colspan++;
                if (position + sideWidth <= positions[i] + 2f)
                {
                    break;
                }
            }

            // For the first cell of a horizontal merge, its MergedColumns replaces the span
            // measured from the widths.
            if (cell.Merge == RtfMergeCellType.BothFirst || cell.Merge == RtfMergeCellType.HorizontalFirst)
            {
                colspan = cell.MergedColumns;
            }
            if (colspan > 1)
            {
                writer.WriteStartElement("gridSpan", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, colspan.ToString());
                writer.WriteEndElement();
            }

            // The first cell of a vertical merge writes vMerge with restart; continuing cells
            // write a bare vMerge, which joins them to the cell above.
            if (cell.Merge == RtfMergeCellType.VerticalFirst || cell.Merge == RtfMergeCellType.BothFirst || cell.Merge == RtfMergeCellType.VerticalPrevious || cell.Merge == RtfMergeCellType.BothPrevious)
            {
                writer.WriteStartElement("vMerge", BELVIVAN.Word.OpenXmlWriter._nsMain);
                if (cell.Merge == RtfMergeCellType.VerticalFirst || cell.Merge == RtfMergeCellType.BothFirst)
                {
                    writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, "restart");
                }
                writer.WriteEndElement();
            }

            // Cell borders and margins are written when the table has no style or the cell's
            // border differs from the default.
            if (cell.Table.Style == null || !cell.DefaultBorder)
            {
                this.WriteBorders(writer, "tcBorders", cell, true);
                this.WriteCellMargings(writer, "tcMar", cell);
            }
            // The shading source is the first of cell, row and table whose back fill is not
            // transparent. When all three are transparent, no shd is written.
            RtfFilledObject filled = !RtfColor.IsTransparent(cell.BackFilling) ? cell : (!RtfColor.IsTransparent(cell.Row.BackFilling) ? (RtfFilledObject)cell.Row : (RtfFilledObject)cell.Table);
            if (!RtfColor.IsTransparent(filled.BackFilling))
            {
                writer.WriteStartElement("shd", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, GetPatternText(filled.Pattern));
                writer.WriteAttributeString("w", "color", BELVIVAN.Word.OpenXmlWriter._nsMain, GetColorText(filled.ForeFilling, global::System.Windows.Media.Color.FromArgb(0, 255, 255, 255)));
                writer.WriteAttributeString("w", "fill", BELVIVAN.Word.OpenXmlWriter._nsMain, GetColorText(filled.BackFilling, global::System.Windows.Media.Color.FromArgb(0, 255, 255, 255)));
                writer.WriteEndElement();
            }

            // Vertical alignment uses the row of ContentAlignment: middle maps to center and
            // bottom to bottom, while top writes nothing.
            string val = string.Empty;
            switch (cell.Alignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    val = "center";
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    val = "bottom";
                    break;
            }
            if (!string.IsNullOrEmpty(val))
            {
                writer.WriteStartElement("vAlign", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, val);
                writer.WriteEndElement();
            }
            // TopToBottom maps to tbRl, and any other non left-to-right flow maps to btLr.
            if (cell.TextFlow != RtfTextFlow.LeftToRight)
            {
                writer.WriteStartElement("textDirection", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, cell.TextFlow == RtfTextFlow.TopToBottom ? "tbRl" : "btLr");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // Each RtfString gets its own paragraph with widow control off, single line spacing
            // (240), no space after and the cell's horizontal alignment. Other objects are written
            // as they are.
            if (cell.Content.Count > 0)
            {
                bool str = false;
                foreach (RtfObject obj in cell.Content)
                {
                    if (obj is RtfString)
                    {
                        writer.WriteStartElement("p", BELVIVAN.Word.OpenXmlWriter._nsMain);
                        writer.WriteStartElement("pPr", BELVIVAN.Word.OpenXmlWriter._nsMain);
                        writer.WriteStartElement("widowControl", BELVIVAN.Word.OpenXmlWriter._nsMain);
                        writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, "0");
                        writer.WriteEndElement();
                        writer.WriteStartElement("autoSpaceDN", BELVIVAN.Word.OpenXmlWriter._nsMain);
                        writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, "0");
                        writer.WriteEndElement();
                        writer.WriteStartElement("adjustRightInd", BELVIVAN.Word.OpenXmlWriter._nsMain);
                        writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, "0");
                        writer.WriteEndElement();
                        writer.WriteStartElement("spacing", BELVIVAN.Word.OpenXmlWriter._nsMain);
                        writer.WriteAttributeString("w", "lineRule", BELVIVAN.Word.OpenXmlWriter._nsMain, "auto");
                        writer.WriteAttributeString("w", "line", BELVIVAN.Word.OpenXmlWriter._nsMain, "240");
                        writer.WriteAttributeString("w", "after", BELVIVAN.Word.OpenXmlWriter._nsMain, "0");
                        writer.WriteEndElement();
                        string val2 = string.Empty;
                        switch (cell.Alignment)
                        {
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.BottomCenter:
                                val2 = "center";
                                break;
                            case ContentAlignment.TopRight:
                            case ContentAlignment.MiddleRight:
                            case ContentAlignment.BottomRight:
                                val2 = "right";
                                break;
                        }
                        if (!string.IsNullOrEmpty(val2))
                        {
                            writer.WriteStartElement("jc", BELVIVAN.Word.OpenXmlWriter._nsMain);
                            writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, val2);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        this.WriteObject(writer, obj);
                        writer.WriteEndElement();
                        str = true;
                    }
                    else
                    {
                        // The flag reflects only the last object: it is true when the content ends
                        // with a string or a paragraph.
                        str = obj is RtfParagraph;
                        this.WriteObject(writer, obj);
                    }
                }
                // When the content ends with something other than a paragraph, such as a nested
                // table, an empty p is appended so the cell ends with a paragraph.
                if (!str)
                {
                    writer.WriteStartElement("p", BELVIVAN.Word.OpenXmlWriter._nsMain);
                    writer.WriteEndElement();
                }
            }
            else
            {
                // An empty cell still gets a paragraph, built with the document's current font and
                // the cell's fore colour.
                RtfParagraph par = new RtfParagraph(cell);
                par.Font = this._document.CurrentFont;
                par.ForeFilling = cell.ForeFilling;
                this.WriteObject(writer, par);
            }

            writer.WriteEndElement();
            // The next cell starts at the boundary cell.Index plus the span, with at least one
            // column. For example, Index 1 with a span of 2 returns positions[3]. Past the end of
            // the list, it returns the start plus the width.
            index += System.Math.Max(1, colspan);
            if (index >= positions.Count)
            {
                return position + sideWidth;
            }
            return positions[index];
        }

        /// <summary>
        /// Writes sectPr: the break type, header and footer references, page size and margins, page
        /// borders, text columns and the document grid. The rsidR value depends on whether this is
        /// the last section.
        /// </summary>
        private void WriteSectionProperties(XmlWriter writer, RtfSection section, bool last)
        {
            writer.WriteStartElement("sectPr", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "rsidR", BELVIVAN.Word.OpenXmlWriter._nsMain, last ? "003E491C" : "00000000");
            // A page break is the default section break (RtfSectionBreak has no Page member).
            if (section.SectionBreak != RtfSectionBreak.Default)
            {
                writer.WriteStartElement("type", BELVIVAN.Word.OpenXmlWriter._nsMain);
                // Even, None and Odd map to evenPage, continuous and oddPage.
                switch (section.SectionBreak)
                {
                    case RtfSectionBreak.Even:
                        writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, "evenPage");
                        break;
                    case RtfSectionBreak.None:
                        writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, "continuous");
                        break;
                    case RtfSectionBreak.Odd:
                        writer.WriteAttributeString("w", "val", BELVIVAN.Word.OpenXmlWriter._nsMain, "oddPage");
                        break;
                }
                writer.WriteEndElement();
            }
            // SaveHeaderFooter returns an id. The relationship number is that id's 0-based place
            // in _relations[_domain] plus one, so index 2 gives rId3.
            if (section.Header.Content.Count > 0)
            {
                string headerId = this.SaveHeaderFooter(section.Header);
                int index = 1 + this._relations[this._domain].IndexOf(headerId);
                writer.WriteStartElement("headerReference", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "default");
                writer.WriteAttributeString("r", "id", BELVIVAN.Word.OpenXmlWriter._nsOfficeRelationships, string.Format("rId{0}", index));
                writer.WriteEndElement();
            }
            if (section.Footer.Content.Count > 0)
            {
                string footerId = this.SaveHeaderFooter(section.Footer);
                int index = 1 + this._relations[this._domain].IndexOf(footerId);
                writer.WriteStartElement("footerReference", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "default");
                writer.WriteAttributeString("r", "id", BELVIVAN.Word.OpenXmlWriter._nsOfficeRelationships, string.Format("rId{0}", index));
                writer.WriteEndElement();
            }

            // Points are multiplied by 20, rounded, and capped at Int16.MaxValue. For example,
            // 595.3 by 841.9 gives 11906 by 16838.
            System.Windows.Size sz = section.PageSize;
            int width = System.Math.Min((int)System.Math.Round(sz.Width * 20d), System.Int16.MaxValue);
            int height = System.Math.Min((int)System.Math.Round(sz.Height * 20d), System.Int16.MaxValue);

            writer.WriteStartElement("pgSz", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, width.ToString());
            writer.WriteAttributeString("w", "h", BELVIVAN.Word.OpenXmlWriter._nsMain, height.ToString());
            // The landscape orientation is written whenever the width exceeds the height; equal
            // sides stay portrait.
            if (sz.Width > sz.Height)
            {
                writer.WriteAttributeString("w", "orient", BELVIVAN.Word.OpenXmlWriter._nsMain, "landscape");
            }
            writer.WriteEndElement();

            writer.WriteStartElement("pgMar", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "top", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(section.TopMargin));
            writer.WriteAttributeString("w", "right", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(section.RightMargin));
            writer.WriteAttributeString("w", "bottom", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(section.BottomMargin));
            writer.WriteAttributeString("w", "left", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(section.LeftMargin));
            writer.WriteAttributeString("w", "header", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(section.HeaderY));
            writer.WriteAttributeString("w", "footer", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(section.FooterY));
            writer.WriteAttributeString("w", "gutter", BELVIVAN.Word.OpenXmlWriter._nsMain, "0");
            writer.WriteEndElement();

            // Page borders are written only when at least one side has a positive width.
            if (section.TopBorderWidth > 0f || section.BottomBorderWidth > 0f || section.LeftBorderWidth > 0f || section.RightBorderWidth > 0f)
            {
                this.WriteBorders(writer, "pgBorders", section);
            }

            // num is written only when columns exist, but space is always written, from ColumnsX.
            writer.WriteStartElement("cols", BELVIVAN.Word.OpenXmlWriter._nsMain);
            int num = section.Columns.Count;
            bool flag = false;
            if (num > 0)
            {
                writer.WriteAttributeString("w", "num", BELVIVAN.Word.OpenXmlWriter._nsMain, section.Columns.Count.ToString());
            }
            writer.WriteAttributeString("w", "space", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(section.ColumnsX));
            // Per-column col elements are written only if at least one column has a width other
            // than -1. When all widths are -1, only the count and the shared spacing remain.
            for (int i = 0; i < num; i++)
            {
                if (section.Columns[i].Width == -1f)
                {
                    continue;
                }
                flag = true;
                break;
            }
            if (flag)
            {
                for (int i = 0; i < num; i++)
                {
                    RtfColumn column = section.Columns[i];
                    writer.WriteStartElement("col", BELVIVAN.Word.OpenXmlWriter._nsMain);
                    if (column.Width != -1f)
                    {
                        writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(column.Width));
                    }
                    // Every column except the last gets its RightSpacing as the gap after it.
                    if (i < num - 1)
                    {
                        writer.WriteAttributeString("w", "space", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(column.RightSpacing));
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            // A line pitch of 360 is written for every section.
            writer.WriteStartElement("docGrid", BELVIVAN.Word.OpenXmlWriter._nsMain);
            writer.WriteAttributeString("w", "linePitch", BELVIVAN.Word.OpenXmlWriter._nsMain, "360");
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Walks the section content once. Header and footer objects are skipped, because they are
        /// written through references, and nested sections are collected. Consecutive
        /// paragraph-level objects are gathered into one synthesized paragraph, which is flushed
        /// when a block-level object arrives.
        /// </summary>
        private void WriteSection(XmlWriter writer, RtfSection section, bool last = true)
        {
            RtfParagraph paragraph = null;
            List<RtfSection> nestedSections = new List<RtfSection>();
            RtfTocField tocField = section.TocField;
            foreach (RtfObject obj in section.Content)
            {
                if (!(obj is RtfHeaderFooter))
                {
                    if (obj is RtfSection)
                    {
                        nestedSections.Add((RtfSection)obj);
                    }
                    else if (!obj.IsEmpty)
                    {
                        if (obj.IsParContent)
                        {
                            if (paragraph == null)
                            {
                                paragraph = new RtfParagraph(section);
                            }
                            // A picture sets the alignment of the paragraph it joins, so the last
                            // picture in a run of objects decides it.
                            if (obj is RtfPicture)
                            {
                                paragraph.Alignment = ((RtfPicture)obj).Alignment;
                            }
                            paragraph.Add(obj);
                        }
                        else
                        {
                            if (paragraph != null)
                            {
                                this.WriteObject(writer, paragraph);
                                paragraph = null;
                                // A line break that arrives just after a flushed paragraph is
                                // dropped, because the flush already ends that line.
                                if (obj is RtfLineBreak)
                                {
                                    continue;
                                }
                            }
                            this.WriteObject(writer, obj);
                        }
                    }
                }
            }
            if (paragraph != null)
            {
                this.WriteObject(writer, paragraph);
            }

            // A section with nested sections is never written as the last one, because the nested
            // ones follow it.
            last &= nestedSections.Count == 0;

            // A section that is not last carries its sectPr inside the pPr of an empty paragraph,
            // with bBdr borders written before it. The last section writes sectPr directly.
            if (!last)
            {
                writer.WriteStartElement("p", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteStartElement("pPr", BELVIVAN.Word.OpenXmlWriter._nsMain);
                this.WriteBorders(writer, "bBdr", section);
            }
            this.WriteSectionProperties(writer, section, last);
            if (!last)
            {
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // When the section has a TOC field, the field's End marker is written in a paragraph
            // of its own after the section properties.
            if (tocField != null)
            {
                writer.WriteStartElement("p", BELVIVAN.Word.OpenXmlWriter._nsMain);
                this.WriteFieldBlock(writer, tocField, FieldCharType.End);
                writer.WriteEndElement();
            }
            // Nested sections are written only for an inner document, and only the final one is
            // passed last = true.
            if (section is RtfInnerDocument)
            {
                for (int i = 0; i < nestedSections.Count; i++)
                {
                    this.WriteSection(writer, nestedSections[i], i == nestedSections.Count - 1);
                }
            }
        }

        /// <summary>
        /// Writes nothing when every padding is zero or negative. Otherwise all four sides are
        /// written, zeros included, in the order top, left, bottom, right.
        /// </summary>
        private void WriteCellMargings(XmlWriter writer, string name, RtfCell cell)
        {
            if (cell.LeftPadding > 0f || cell.RightPadding > 0f || cell.TopPadding > 0f || cell.BottomPadding > 0f)
            {
                writer.WriteStartElement(name, BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteStartElement("top", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(cell.TopPadding));
                writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "dxa");
                writer.WriteEndElement();
                writer.WriteStartElement("left", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(cell.LeftPadding));
                writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "dxa");
                writer.WriteEndElement();
                writer.WriteStartElement("bottom", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(cell.BottomPadding));
                writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "dxa");
                writer.WriteEndElement();
                writer.WriteStartElement("right", BELVIVAN.Word.OpenXmlWriter._nsMain);
                writer.WriteAttributeString("w", "w", BELVIVAN.Word.OpenXmlWriter._nsMain, PointToTwips(cell.RightPadding));
                writer.WriteAttributeString("w", "type", BELVIVAN.Word.OpenXmlWriter._nsMain, "dxa");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Forwards with false as the last argument; WriteCell calls the four-argument form with
        /// true.
        /// </summary>
        private void WriteBorders(XmlWriter writer, string name, RtfBorderObject bo)
        {
            this.WriteBorders(writer, name, bo, false);
        }
    }
}
