// The engine members 217's own RTF exporter (src/FenleVel/Export/RtfExporter.cs) reads
// and this engine lacks, written from its calls: the full engine's per-side style values, read here from
// this engine's style keys (one Borders line, key 21, and one GridLines line, key 27, for the four sides; one Padding
// for the four sides; no spacing, brush or background image); fragments as the context style values are read in (the
// document runs no scripts); the cell ranges, cell styles and column groups of a table; the stacking, visibility,
// copies, layout changes and calculated values of render objects; a page's index; the unit helpers.
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>The owner of a document title's render objects (this engine makes no document title).</summary>
    internal class DocumentTitle
    {
    }

    public partial class RenderFragment : IScriptContext
    {
    }

    public partial class Style
    {
        /// <summary>The line of the object's left side: this engine's styles hold one border line for the four sides.</summary>
        internal LineDef GetBorderLeft(IScriptContext sc)
        {
            return GetPropValue(c_pidBorders, sc) as LineDef ?? LineDef.Empty;
        }

        /// <summary>The line of the object's top side (the style's one border line).</summary>
        internal LineDef GetBorderTop(IScriptContext sc)
        {
            return GetBorderLeft(sc);
        }

        /// <summary>The line of the object's right side (the style's one border line).</summary>
        internal LineDef GetBorderRight(IScriptContext sc)
        {
            return GetBorderLeft(sc);
        }

        /// <summary>The line of the object's bottom side (the style's one border line).</summary>
        internal LineDef GetBorderBottom(IScriptContext sc)
        {
            return GetBorderLeft(sc);
        }

        /// <summary>The grid line at a table's left: this engine's styles hold one grid line for every side.</summary>
        internal LineDef GetGridLineLeft(IScriptContext sc)
        {
            return GetPropValue(c_pidGridLines, sc) as LineDef ?? LineDef.Empty;
        }

        /// <summary>The grid line at a table's top (the style's one grid line).</summary>
        internal LineDef GetGridLineTop(IScriptContext sc)
        {
            return GetGridLineLeft(sc);
        }

        /// <summary>The grid line at a table's right (the style's one grid line).</summary>
        internal LineDef GetGridLineRight(IScriptContext sc)
        {
            return GetGridLineLeft(sc);
        }

        /// <summary>The grid line at a table's bottom (the style's one grid line).</summary>
        internal LineDef GetGridLineBottom(IScriptContext sc)
        {
            return GetGridLineLeft(sc);
        }

        /// <summary>The padding at the top: the style's one padding when it is an absolute length, else auto.</summary>
        internal LengthAbs GetPaddingTop(IScriptContext sc)
        {
            object value = GetPropValue(c_pidPadding, sc);
            LengthAbs length = value is Unit ? ((Unit)value).AsUnit as LengthAbs : null;
            return length ?? LengthAbs.Auto;
        }

        /// <summary>The padding at the left (the style's one padding).</summary>
        internal LengthAbs GetPaddingLeft(IScriptContext sc)
        {
            return GetPaddingTop(sc);
        }

        /// <summary>The padding at the right (the style's one padding).</summary>
        internal LengthAbs GetPaddingRight(IScriptContext sc)
        {
            return GetPaddingTop(sc);
        }

        /// <summary>The padding at the bottom (the style's one padding).</summary>
        internal LengthAbs GetPaddingBottom(IScriptContext sc)
        {
            return GetPaddingTop(sc);
        }

        /// <summary>The space above the object: auto, this engine's layout puts no spacing around objects.</summary>
        internal LengthAbs GetSpacingTop(IScriptContext sc)
        {
            return LengthAbs.Auto;
        }

        /// <summary>The space below the object: auto (no spacing in this engine's layout).</summary>
        internal LengthAbs GetSpacingBottom(IScriptContext sc)
        {
            return LengthAbs.Auto;
        }

        /// <summary>The spacing around the object on each side: none (empty lengths) in this engine's layout.</summary>
        internal Offsets Spacing
        {
            get { return new Offsets(); }
        }

        /// <summary>The background brush: none, this engine's styles fill the background with the back colour only.</summary>
        internal Brush GetBrush(IScriptContext sc)
        {
            return null;
        }

        internal TextPositionEnum GetTextPosition(IScriptContext sc)
        {
            return (TextPositionEnum)GetPropValue(c_pidTextPosition, sc);
        }

        internal AlignHorzEnum GetTextAlignHorz(IScriptContext sc)
        {
            return (AlignHorzEnum)GetPropValue(c_pidTextAlignHorz, sc);
        }

        internal AlignVertEnum GetTextAlignVert(IScriptContext sc)
        {
            return (AlignVertEnum)GetPropValue(c_pidTextAlignVert, sc);
        }

        /// <summary>The angle (degrees, counterclockwise) the text is turned by.</summary>
        internal float GetTextAngle(IScriptContext sc)
        {
            return (float)GetPropValue(c_pidTextAngle, sc);
        }

        internal bool GetWordWrap(IScriptContext sc)
        {
            return (bool)GetPropValue(c_pidWordWrap, sc);
        }

        /// <summary>How an image is placed: the style's image alignment.</summary>
        internal ImageAlign GetImageAlign(IScriptContext sc)
        {
            return ImageAlign;
        }

        /// <summary>The background image: none, this engine's styles hold no background image.</summary>
        internal Image BackgroundImage
        {
            get { return null; }
        }

        /// <summary>How the background image is placed: the style's image alignment.</summary>
        internal ImageAlign BackgroundImageAlign
        {
            get { return ImageAlign; }
        }

        /// <summary>Whether the style sets no value of its own.</summary>
        internal bool IsEmpty()
        {
            return _props.Count == 0;
        }

        /// <summary>Lengths on the four sides of an object (empty: not set).</summary>
        internal struct Offsets
        {
            public Unit Left;
            public Unit Top;
            public Unit Right;
            public Unit Bottom;
        }
    }

    public sealed partial class LengthAbs
    {
        /// <summary>The absolute length that stands for none set (auto).</summary>
        internal static readonly LengthAbs Auto = new LengthAbs(double.NaN, UnitTypeEnum.Point);

        /// <summary>Whether the length stands for none set (its value is not a number).</summary>
        internal bool IsAuto
        {
            get { return double.IsNaN(Value); }
        }
    }

    public partial struct Unit
    {
        /// <summary>A length of <paramref name="value"/> document units (the unit the layout's resolved sizes are read in).</summary>
        public static explicit operator Unit(double value)
        {
            return new Unit(value, UnitTypeEnum.Document);
        }
    }

    public static partial class Utils
    {
        internal static bool IsColorBlack(Color color)
        {
            return color.A == 255 && color.R == 0 && color.G == 0 && color.B == 0;
        }
    }

    public partial class RenderTable
    {
        private TableVectorGroupCollection _colGroups;

        /// <summary>How the columns are sized: auto columns share what the fixed ones leave of the table's width.</summary>
        internal TableSizingModeEnum ColumnSizingMode
        {
            get { return TableSizingModeEnum.Default; }
        }

        /// <summary>The groups of columns (styles over consecutive columns; made on first use).</summary>
        public TableVectorGroupCollection ColGroups
        {
            get
            {
                if (_colGroups == null)
                    _colGroups = new TableVectorGroupCollection(this, Strings.TableVectorGroup.Errors.PageHeaderDefinedAlready);
                return _colGroups;
            }
        }

        /// <summary>The style of the cell at <paramref name="row"/>, <paramref name="col"/> (a new cell's when none is there).</summary>
        internal Style GetCellStyle(int row, int col)
        {
            return Cells[row, col].Style;
        }

        /// <summary>The content of the cell at <paramref name="row"/>, <paramref name="col"/> (null for none).</summary>
        internal RenderObject GetCellRenderObject(int row, int col)
        {
            TableCell cell = Cells.Find(row, col);
            return cell == null ? null : cell.RenderObject;
        }

        /// <summary>
        /// The bounds (in the document's ResolvedUnit, within the table's fragment) of the cells of <paramref name="colCount"/>
        /// columns from <paramref name="col"/> and <paramref name="rowCount"/> rows from <paramref name="row"/>; the table's
        /// fragment goes to <paramref name="fragment"/> (one fragment holds all the rows). False when the table has no
        /// fragment or the range is outside it.
        /// </summary>
        internal bool GetCellRangeBounds(int col, int row, int colCount, int rowCount, ref RenderTableFragment fragment, ref RectangleD bounds)
        {
            RenderTableFragment tableFragment = FirstFragment as RenderTableFragment;
            if (tableFragment == null)
                return false;
            fragment = tableFragment;
            return tableFragment.GetCellRangeBounds(col, row, colCount, rowCount, ref bounds);
        }
    }

    public partial class RenderTableFragment
    {
        internal bool GetCellRangeBounds(int col, int row, int colCount, int rowCount, ref RectangleD bounds)
        {
            if (_colX == null || _rowY == null || col < 0 || row < 0 || col + colCount >= _colX.Length || row + rowCount >= _rowY.Length)
                return false;
            double x = ToResolvedUnit(_colX[col]);
            double y = ToResolvedUnit(_rowY[row]);
            bounds = new RectangleD(x, y, ToResolvedUnit(_colX[col + colCount]) - x, ToResolvedUnit(_rowY[row + rowCount]) - y);
            return true;
        }
    }

    public partial class TableVectorGroup
    {
        /// <summary>The first row (or column) of the group.</summary>
        internal int Position
        {
            get { return Start; }
        }

        /// <summary>The last row (or column) of the group.</summary>
        internal int LastPosition
        {
            get { return Start + Count - 1; }
        }
    }

    public partial class UserCellGroup
    {
        /// <summary>The ranges of cells of the group (X: first column, Y: first row): the group's one rectangle.</summary>
        internal List<Rectangle> Ranges
        {
            get { return new List<Rectangle> { Cells }; }
        }
    }

    public partial class RenderObject
    {
        /// <summary>How the children are placed: one below another (this engine's layout stacks them so).</summary>
        internal StackingRulesEnum Stacking
        {
            get { return StackingRulesEnum.BlockTopToBottom; }
        }

        /// <summary>Whether the object shows: visible (this engine lays out every object).</summary>
        internal VisibilityEnum Visibility
        {
            get { return VisibilityEnum.Visible; }
        }

        /// <summary>Whether the object has fragments on the generated pages.</summary>
        internal bool HasFragments
        {
            get
            {
                IList<RenderFragment> fragments = Fragments;
                return fragments != null && fragments.Count > 0;
            }
        }

        /// <summary>The copies made of the object when laid out: none (null), this engine lays out the object itself.</summary>
        internal List<RenderObject> Copies
        {
            get { return null; }
        }

        /// <summary>The owner of the object (the collection holding it).</summary>
        internal object OwnerInt
        {
            get { return Owner; }
        }

        /// <summary>The change of the layout before the object: the break its BreakBefore asks for (null for none).</summary>
        internal LayoutChangeBase LayoutChangeBefore
        {
            get { return LayoutChangeOf(BreakBefore); }
        }

        /// <summary>The change of the layout after the object: the break its BreakAfter asks for (null for none).</summary>
        internal LayoutChangeBase LayoutChangeAfter
        {
            get { return LayoutChangeOf(BreakAfter); }
        }

        private static LayoutChangeBase LayoutChangeOf(BreakEnum breakKind)
        {
            switch (breakKind)
            {
                case BreakEnum.Page: return new LayoutChangeNewPage();
                case BreakEnum.Column: return new LayoutChangeNewColumn();
                case BreakEnum.Line: return new LayoutChangeNewLine();
                default: return null;
            }
        }

        /// <summary>The name a bookmark of <paramref name="anchor"/> on this object takes: the anchor's name.</summary>
        internal string GetAnchorName(C1Anchor anchor)
        {
            return anchor.Name;
        }

        /// <summary>The value calculated for the object's expression <paramref name="index"/>: none, the engine evaluates no expressions.</summary>
        internal bool GetCalculatedValue(int index, out object value)
        {
            value = null;
            return false;
        }

        /// <summary>The table cell whose content the object is (null when it is not in a cell of the document's body).</summary>
        internal TableCell TableCellInt
        {
            get
            {
                C1PrintDocument document = Document;
                if (document == null)
                    return null;
                foreach (RenderObject ro in document.Body.Children)
                {
                    TableCell cell = FindCell(ro, this);
                    if (cell != null)
                        return cell;
                }
                return null;
            }
        }

        private static TableCell FindCell(RenderObject within, RenderObject content)
        {
            RenderTable table = within as RenderTable;
            if (table != null)
            {
                for (int r = 0; r < table.Rows.Count; r++)
                    for (int c = 0; c < table.Cols.Count; c++)
                    {
                        TableCell cell = table.Cells.Find(r, c);
                        if (cell == null || cell.RenderObject == null)
                            continue;
                        if (cell.RenderObject == content)
                            return cell;
                        TableCell inner = FindCell(cell.RenderObject, content);
                        if (inner != null)
                            return inner;
                    }
            }
            if (within.HasChildren)
                foreach (RenderObject child in within.Children)
                {
                    TableCell cell = FindCell(child, content);
                    if (cell != null)
                        return cell;
                }
            return null;
        }
    }

    public abstract partial class ParagraphObject
    {
        /// <summary>The value calculated for the run's expression <paramref name="index"/>: none, the engine evaluates no expressions.</summary>
        internal bool GetCalculatedValue(int index, out object value)
        {
            value = null;
            return false;
        }
    }

    public sealed partial class C1Page
    {
        /// <summary>The index of the page among the document's pages (-1 for none).</summary>
        internal int Index
        {
            get { return _page == null ? -1 : _page.PageNo - 1; }
        }
    }
}
