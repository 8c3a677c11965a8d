/*
 * Turns the positioned render fragments of one C1Page into a tree of Elem nodes and reshapes that
 * tree into containers, one-row and grid tables, cells and canvases. The static Convert builds the
 * raw tree under a root sized to the page's content area. It makes one Elem per fragment, plus
 * page-break markers taken from each object's LayoutBreak. It then runs fixed passes: shapes take
 * in the siblings they enclose, overlapping siblings become canvases, background-less single-child
 * wrappers are flattened, side-by-side items become one-row tables, adjacent compatible tables are
 * joined, gaps in flowing containers are closed, and containers left without a flowing layout are
 * put on a grid by HardSplitter. Each pass recurses through the tree and rewrites Children, Parent
 * and Bounds in place, rebasing bounds in several places where an element changes parent. The
 * comparers held as fields give the top-to-bottom and left-to-right orders the passes sort by.
 */
using C1.Win.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace C1.Win.Document.Export
{
    internal class RtfConverter
    {
        #region Nested types

        /// <summary>
        /// A node of the layout tree. A node does not add itself to its Parent's Children; callers
        /// do that, and the passes keep Parent and Children in step as they move nodes. Object and
        /// Fragment hold the source render object and are null for nodes the passes create or
        /// strip.
        /// </summary>
        [DebuggerDisplay("{Type}")]
        internal class Elem
        {
            #region Ctor

            /// <summary>
            /// Used for plain grouping nodes and as the base of Cell and Table, whose constructors
            /// overwrite Type after this runs.
            /// </summary>
            public Elem()
            {
                this.Type = ElemType.Container;
                this.Children = new List<Elem>();
                this.Parent = null;
                this.Flow = false;
            }

            /// <summary>
            /// Builds a synthetic node such as a page break, canvas or the root. It sets Parent but
            /// leaves the parent's Children alone, so the caller adds it, and Flow stays false.
            /// </summary>
            public Elem(ElemType elemType, Rect bounds, Elem parent, RenderObject renderObject = null)
            {
                this.Type = elemType;
                this.Bounds = bounds;
                this.Parent = parent;
                this.Object = renderObject;
                this.Children = new List<Elem>();
            }

            /// <summary>
            /// Wraps one fragment, taking its bounds as given and choosing Type from the render
            /// object's class; Parent and children are filled in later by Convert.
            /// </summary>
            public Elem(RenderFragment rf) : this()
            {
                var ro = rf.RenderObject;
                Bounds = rf.Bounds;
                this.Object = ro;
                this.Fragment = rf;

                // The first matching test wins, so the order of these checks decides the type of
                // an object that matches several. Areas and sections become page header or footer
                // only through their tag; images, RTF, text, shapes, barcodes and charts are leaf
                // values; anything else is a plain container.
                ElemType type = ElemType.Container;
                if (ro is RenderArea)
                {
                    type = this.GetType(ro.Tag);
                }
                else if (ro is RenderSection)
                {
                    type = this.GetType(ro.Tag);
                }
                else if (ro is RenderImage)
                {
                    type = ElemType.Value;
                }
                else if (ro is RenderParagraph)
                {
                    type = ElemType.Paragraph;
                }
                else if (ro is RenderRtf)
                {
                    type = ElemType.Value;
                }
                else if (ro is RenderTextBase)
                {
                    type = ElemType.Value;
                }
                else if (ro is RenderShape)
                {
                    type = ElemType.Value;
                }
                else if (ro is RenderBarCode)
                {
                    type = ElemType.Value;
                }
                else if (ro is RenderFlexChart)
                {
                    type = ElemType.Value;
                }
                else 
                {
                    type = ElemType.Container;
                }

                this.Type = type;
            }

            /// <summary>
            /// Maps a boxed int tag onto SectionTypeEnum. Only PageHeader (3) and PageFooter (4)
            /// change the result; any other int, a null tag or a tag of another type, including a
            /// boxed enum, gives Container.
            /// </summary>
            private ElemType GetType(object tag)
            {
                if (tag != null && tag is int)
                {
                    SectionTypeEnum sectionType = (SectionTypeEnum)(int)tag;
                    if (sectionType == SectionTypeEnum.PageHeader)
                    {
                        return ElemType.PageHeader;
                    }
                    else if (sectionType == SectionTypeEnum.PageFooter)
                    {
                        return ElemType.PageFooter;
                    }
                }
                return ElemType.Container;
            }

            #endregion //Ctor

            #region Properties

            public RenderObject Object { get; set; }
            public RenderFragment Fragment { get; set; }
            public Rect Bounds { get; set; }
            public ElemType Type { get; set; }
            public Style Style { get; set; }
            public bool Flow { get; set; }
            public Elem Parent { get; set; }
            public List<Elem> Children { get; set; }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Compares each pair of children once, i against every later j, and stops at the first
            /// intersecting pair; with fewer than two children it returns false. The cost grows
            /// with the square of the child count.
            /// </summary>
            public virtual bool HasOverlapChildren()
            {
                bool hasOverlap = false;
                for (int i = 0; i < Children.Count && !hasOverlap; i++)
                {
                    var ri = Children[i].Bounds;
                    for (int j = i + 1; j < Children.Count && !hasOverlap; j++)
                    {
                        hasOverlap = ri.IntersectsWith(Children[j].Bounds);
                    }
                }

                return hasOverlap;
            }

            /// <summary>
            /// Two nodes count as identical when they share the Type and the very same Style
            /// instance. The casts to object force a reference comparison even if Style defines its
            /// own equality, so two equal but distinct styles differ.
            /// </summary>
            public bool IsIdentical(Elem item)
            {
                if (this.Type != item.Type)
                {
                    return false;
                }
                if ((object)this.Style != (object)item.Style)
                {
                    return false;
                }

                return true;
            }

            #endregion Methods
        }

        /// <summary>
        /// Table, Cell and Canvas are created by the passes and PageBreak by Convert from
        /// LayoutBreak; the other kinds come from the fragment constructor or the default
        /// constructor.
        /// </summary>
        internal enum ElemType
        {
            Table,
            Cell,
            Paragraph,
            Value,
            Container,
            PageHeader,
            PageFooter,
            Canvas,
            PageBreak
        }

        /// <summary>
        /// A table slot. A 1 by 1 span is a plain cell. HardSplitter gives an anchor cell its real
        /// spans and the cells it covers zero or negative ones, so the cell right of a two-column
        /// anchor ends with ColSpan -1 and RowSpan 0.
        /// </summary>
        internal class Cell : Elem
        {
            #region Ctor and Properties

            /// <summary>
            /// Table creates every one of its cells through this constructor with the default
            /// one-by-one span.
            /// </summary>
            public Cell(int colSpan = 1, int rowSpan = 1)
            {
                this.Type = ElemType.Cell;
                this.ColSpan = colSpan;
                this.RowSpan = rowSpan;
            }

            public int ColSpan { get; set; }
            public int RowSpan { get; set; }

            /// <summary>
            /// True for span anchors and also for covered cells, since both have a span other than
            /// 1: a covered cell with RowSpan 0 and ColSpan -1 counts as merged.
            /// </summary>
            public bool IsMerged
            {
                get { return ColSpan != 1 || RowSpan != 1; }
            }

            #endregion Ctor and Properties
        }

        /// <summary>
        /// A grid whose Children are its cells in row-major order, with cell (r, c) at index r *
        /// Columns + c. RowHeights, RowStyles and ColumnWidths are sized to match, and
        /// MergeIfPossible grows the row arrays together when rows are appended.
        /// </summary>
        internal class Table : Elem
        {
            #region Ctor and Properties

            /// <summary>
            /// Fills the grid with rows * columns one-by-one cells parented to the table; widths
            /// and heights start at 0 and row styles at null. Split passes decor as true,
            /// HardSplitter leaves it false.
            /// </summary>
            public Table(int rows, int columns, bool decor = false)
            {
                this.Type = ElemType.Table;
                this.Rows = rows;
                this.Columns = columns;
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < columns; j++)
                    {
                        var cell = new Cell(1, 1);
                        cell.Parent = this;
                        this.Children.Add(cell);
                    }
                }
                this.ColumnWidths = new double[columns];
                this.RowHeights = new double[rows];
                this.RowStyles = new Style[rows];
                this.Decor = decor;
            }

            public bool Decor { get; private set; }
            public int Columns { get; internal set; }
            public int Rows { get; internal set; }
            public double[] ColumnWidths { get; internal set; }
            public double[] RowHeights { get; internal set; }
            public Style[] RowStyles { get; internal set; }

            /// <summary>
            /// Two tables can be stacked only when both exist, have the same column count, share
            /// the same Parent object and have exactly equal column widths. Widths are compared
            /// with double equality, so widths that differ by rounding block a merge.
            /// </summary>
            public static bool CanMerge(Table table1, Table table2)
            {
                if (table1 == null || table2 == null)
                {
                    return false;
                }

                if (table1.Columns != table2.Columns || table1.Parent != table2.Parent)
                {
                    return false;
                }

                for (int i = 0; i < table1.Columns; i++)
                {
                    if (table1.ColumnWidths[i] != table2.ColumnWidths[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Appends the other table's rows below this one. With equal column counts, adding its
            /// cells after this table's keeps row-major order: a 1x3 merged with another 1x3
            /// becomes 2x3 with the new cells at indexes 3 to 5. The other table stays in its
            /// parent's list; MergeTables removes it.
            /// </summary>
            public bool MergeIfPossible(Table table)
            {
                if (!CanMerge(this, table))
                {
                    return false;
                }

                // The old row count, used as the offset at which the other table's heights and
                // styles are copied into the enlarged arrays.
                var rows = this.Rows;
                this.Rows += table.Rows;

                var heights = new double[this.Rows];
                var styles = new Style[this.Rows];

                // Cells are re-parented before being appended, so each moved cell reports this
                // table as its owner.
                for (int i = 0; i < table.Children.Count; i++)
                {
                    table.Children[i].Parent = this;
                }
                this.Children.AddRange(table.Children);
                this.RowHeights.CopyTo(heights, 0);
                table.RowHeights.CopyTo(heights, rows);
                this.RowStyles.CopyTo(styles, 0);
                table.RowStyles.CopyTo(styles, rows);
                this.RowHeights = heights;
                this.RowStyles = styles;

                // Column widths and Decor stay this table's own; the bounds are extended downward
                // by the distance from this table's bottom to the other's bottom.
                this.Bounds = Inflate(this.Bounds, 0, table.Bounds.Bottom - this.Bounds.Bottom);

                return true;
            }

            #endregion Properties
        }

        /// <summary>
        /// Orders elements top to bottom, nulls first. At an equal Top a zero-height element, such
        /// as a page-break marker, is placed before the other, so a break sorts ahead of content
        /// starting at the same height.
        /// </summary>
        private class RowComparer : IComparer<Elem>
        {
            public int Compare(Elem x, Elem y)
            {
                if (x == y)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                int result = (x.Bounds.Top).CompareTo(y.Bounds.Top);

                if (result == 0)
                {
                    if (x.Bounds.Height == 0)
                    {
                        result = -1;
                    }
                    else if (y.Bounds.Height == 0)
                    {
                        result = 1;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Orders elements left to right by Left alone, nulls first; Split uses it to arrange the
        /// items of one row band into columns.
        /// </summary>
        private class ColComparer : IComparer<Elem>
        {
            public int Compare(Elem x, Elem y)
            {
                if (x == y)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                return (x.Bounds.Left).CompareTo(y.Bounds.Left);
            }
        }
        #endregion //Nested types
        /// <summary>
        /// The root covers the page area inside the margins. Without page settings it is the
        /// rendered page's, in the page coordinates its fragments stand in: from the page's
        /// corner to its right and bottom margins, where the children's right and bottom gaps
        /// are measured to.
        /// </summary>
        private RtfConverter(ExportFilter exportFilter, C1Page page)
        {
            // Example with page settings: a width of 8.5 with left and right margins of 1 gives a
            // content width of 6.5 starting at x = 1. The root has no parent and no fragment, so
            // parent-based tests in the passes stop at it.
            C1PageSettings ps = exportFilter.PageSettings;

            Rect contentRect = (ps == null)
                ? new Rect(0, 0, page.FullWidth - page.Margins.Right, page.FullHeight - page.Margins.Bottom)
                : new Rect(
                    ps.LeftMargin.Value,
                    ps.TopMargin.Value,
                    ps.Width.Value - ps.RightMargin.Value - ps.LeftMargin.Value,
                    ps.Height.Value - ps.BottomMargin.Value - ps.TopMargin.Value);
       
            this._root = new Elem(ElemType.Container, contentRect, null);
            this._rowComparer = new RowComparer();
            this._colComparer = new ColComparer();
        }

        #region Public methods

        public Elem Root { get { return _root; } }
        #endregion Public methods

        #region Static methods

        /// <summary>
        /// Builds the tree under the root and then runs the passes in an order that matters. Shapes
        /// must take in the items they enclose before overlap is tested, or those items could be
        /// joined with the shape into a canvas. Split makes the first tables, so MergeTables
        /// follows it. HardSplit reads the Flow flag that only CorrectTop sets to true, so it comes
        /// last.
        /// </summary>
        internal static RtfConverter Convert(ExportFilter exportFilter, C1Page page)
        {
            RtfConverter conv = new RtfConverter(exportFilter, page);
            foreach (var rf in page.Fragments)
            {
                conv.Convert(rf, conv.Root);
            }
            conv.ExtractContainers(conv.Root);
            conv.CombineOverlapped(conv.Root);
            conv.RemoveEmpty(conv.Root);
            conv.Split(conv.Root);
            conv.MergeTables(conv.Root);
            conv.CorrectTop(conv.Root);
            conv.HardSplit(conv.Root);

            return conv;
        }

        /// <summary>
        /// Adds one fragment's Elem under parent and recurses depth first into its child fragments.
        /// A break-before marker is added only when the parent already has children, so no list
        /// starts with a break. A fragment with empty bounds is dropped with its subtree and its
        /// break-after marker, though its break-before marker was already added.
        /// </summary>
        public void Convert(RenderFragment rf, Elem parent)
        {
            var ro = rf.RenderObject;
            if (NeedPageBreakBefore(ro) && parent != null && parent.Children.Count > 0)
            {
                // Page-break markers are zero-sized rectangles at the fragment's top-left, or
                // bottom-left for the after marker, so RowComparer's zero-height rule sorts them
                // ahead of content at the same height.
                var pageBreakBefore = new Elem(ElemType.PageBreak, new Rect(rf.Bounds.Left, rf.Bounds.Top, 0, 0), parent);
                parent.Children.Add(pageBreakBefore);
            }
            var elem = new Elem(rf);
            if (elem.Bounds.IsEmpty)
            {
                return;
            }
            elem.Parent = parent;
            if (parent != null)
            {
                parent.Children.Add(elem);
            }    
            if (rf.ChildFragments != null)
            {
                foreach (var subRf in rf.ChildFragments)
                {
                    this.Convert(subRf, elem);
                }
            }
            if (NeedPageBreakAfter(ro) && parent != null)
            {
                var pageBreakAfter = new Elem(ElemType.PageBreak, new Rect(rf.Bounds.Left, rf.Bounds.Bottom, 0, 0), parent);
                parent.Children.Add(pageBreakAfter);
            }
        }

        /// <summary>
        /// Any layout break asking for a break before the object, whether a plain or a page break,
        /// maps to true; a null object gives false.
        /// </summary>
        private static bool NeedPageBreakBefore(RenderObject ro)
        {
            if (ro == null)
            {
                return false;
            }
            switch (ro.LayoutBreak)
            {
                case LayoutBreak.Before:
                case LayoutBreak.BeforeAndAfter:
                case LayoutBreak.PageBefore:
                case LayoutBreak.PageBeforeAndAfter:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The counterpart of NeedPageBreakBefore for breaks after the object, again false for a
        /// null object.
        /// </summary>
        private static bool NeedPageBreakAfter(RenderObject ro)
        {
            if (ro == null)
            {
                return false;
            }
            switch (ro.LayoutBreak)
            {
                case LayoutBreak.After:
                case LayoutBreak.BeforeAndAfter:
                case LayoutBreak.PageAfter:
                case LayoutBreak.PageBeforeAndAfter:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Tells whether a style paints something of its own: a null style, a back color with
        /// non-zero alpha or any brush means yes. Elements answering false can be dropped as
        /// wrappers without losing a background.
        /// </summary>
        private bool IsTableRequiredForStyle(Style style)
        {
            if (style == null)
            {
                return true;
            }
            if (style.BackColor.A != 0 || style.Brush != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only a Container with exactly one child qualifies; cells, tables, canvases and a null
        /// element do not.
        /// </summary>
        private bool HasSingleChild(Elem elem)
        {
            return elem != null && elem.Type == ElemType.Container && elem.Children.Count == 1;
        }

        /// <summary>
        /// A removable wrapper is the only child of a single-child container and is itself a
        /// single-child container. It must also come from a render object whose style paints no
        /// background. The root has no parent and so is never removed.
        /// </summary>
        private bool IsEmpty(Elem elem)
        {
            var parent = elem.Parent;
            if (HasSingleChild(parent) && HasSingleChild(elem) && elem.Object != null && !IsTableRequiredForStyle(elem.Object.Style))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// some tables like:
        /// +--|--+
        /// |  |  |
        /// +--|--+
        /// can be splitted like:
        /// +--|--+
        /// |  |  |
        /// +--|--+
        /// and then merge
        /// </summary>
        public void MergeTables(Elem elem)
        {
            // Walks backward so RemoveAt(i) never shifts an index still to be visited, and so runs
            // of tables collapse into the first: for tables A, B, C, B absorbs C, then A absorbs
            // the enlarged B, leaving only A.
            var list = elem.Children;
            for (int i = list.Count - 1; i > 0; i--)
            {
                if (list[i].Type == ElemType.Table &&
                    list[i - 1].Type == ElemType.Table &&
                    ((Table)list[i - 1]).MergeIfPossible((Table)list[i]))
                {
                    list.RemoveAt(i);
                }
            }
            // Then recurses into every child, tables included, since their cells may hold tables
            // of their own.
            for (int i = 0; i < list.Count; i++)
            {
                MergeTables(list[i]);
            }
        }

        /// <summary>
        /// Works bottom-up, so the inner wrappers of a chain are flattened before the outer ones
        /// are tested.
        /// </summary>
        public void RemoveEmpty(Elem elem)
        {
            for (int i = 0; i < elem.Children.Count; i++)
            {
                RemoveEmpty(elem.Children[i]);
            }

            // The wrapper is its parent's only child, so clearing the parent's list removes just
            // the wrapper, and its single child takes its place. The child's bounds were relative
            // to the wrapper and are shifted by its top-left: a child at (5, 5) in a wrapper at
            // (10, 20) ends at (15, 25).
            if (IsEmpty(elem))
            {
                var parent = elem.Parent;
                parent.Children.Clear();
                var child = elem.Children[0];
                parent.Children.Add(child);
                child.Parent = parent;
                if (elem.Bounds.Top != 0 || elem.Bounds.Left != 0)
                {
                    Offset(child, elem.Bounds.Left, elem.Bounds.Top);
                }
            }
        }

        /// <summary>
        /// Moves one child into newParent without changing its bounds. A newParent that has no
        /// parent yet gets the child's old parent. The child is removed from the old list, so
        /// callers looping over that list must allow for the shift.
        /// </summary>
        private void MoveChild(Elem childParent, int childIndex, Elem newParent)
        {
            var child = childParent.Children[childIndex];
            if (newParent.Parent == null)
            {
                newParent.Parent = child.Parent;
            }
            child.Parent = newParent;
            newParent.Children.Add(child);
            childParent.Children.RemoveAt(childIndex);
        }

        /// <summary>
        /// Puts children i and j into one canvas when they overlap by more than a thin margin,
        /// returning whether it did.
        /// </summary>
        private bool MergeToCanvas(Elem parent, int i, int j)
        {
            var r1 = parent.Children[i].Bounds;
            var r2 = parent.Children[j].Bounds;
            // Each rectangle is trimmed before the test by up to 2 units per direction, half on
            // each side. A 10 by 10 box becomes 8 by 8, moved in by 1, so boxes that only touch or
            // barely overlap do not merge. A box narrower than 2 shrinks to zero width.
            double dx = Math.Min(r1.Width, 2);
            double dy = Math.Min(r1.Height, 2);

            r1 = Offset(r1, dx / 2, dy / 2);
            r1 = Inflate(r1, -dx, -dy);
            dx = Math.Min(r2.Width, 2);
            dy = Math.Min(r2.Height, 2);
            r2 = Offset(r2, dx / 2, dy / 2);
            r2 = Inflate(r2, -dx, -dy);

            if (!r1.IntersectsWith(r2) || r1.IsEmpty || r2.IsEmpty)
            {
                return false;
            }

            // Orders the indexes so the lower one holds the canvas and any removal happens at the
            // higher one, which leaves index i valid.
            if (i > j)
            {
                i ^= j;
                j ^= i;
                i ^= j;
            }

            var r1TopLeft = parent.Children[i];
            // A non-canvas child is wrapped in a new canvas that takes its bounds and parent and
            // replaces it at the same index.
            if (r1TopLeft.Type != ElemType.Canvas)
            {
                var canvas = new Elem(ElemType.Canvas, r1TopLeft.Bounds, r1TopLeft.Parent);
                canvas.Children.Add(r1TopLeft);
                r1TopLeft.Parent = canvas;
                parent.Children[i] = canvas;
                r1TopLeft = canvas;
            }

            // The canvas grows to cover both. A canvas at j hands over its children one by one;
            // any other element at j moves in itself. Members keep their parent's coordinates
            // until CombineOverlapped rebases them.
            r1TopLeft.Bounds = Union(r1TopLeft.Bounds, parent.Children[j].Bounds);
            if (parent.Children[j].Type == ElemType.Canvas)
            {
                var canvas = parent.Children[j];
                while (canvas.Children.Count > 0)
                {
                    MoveChild(canvas, 0, r1TopLeft);
                }
            }
            else
            {
                MoveChild(parent, j, r1TopLeft);
            }

            return true;
        }

        // convert overlapped items to canvas
        public void CombineOverlapped(Elem elem)
        {
            // Children are handled first, so overlaps inside a subtree are resolved before the
            // subtree is compared with its siblings.
            for (int t = 0; t < elem.Children.Count; t++)
            {
                CombineOverlapped(elem.Children[t]);
            }

            // Each child i is compared with the later children. After a merge the canvas has grown
            // and the list has shifted, so setting j to -1 restarts the inner scan at the first
            // child. del keeps the index just merged, which is skipped on that rescan.
            for (int i = 0; i < elem.Children.Count; i++)
            {
                int del = -1;
                for (int j = i + 1; j < elem.Children.Count; j++)
                {
                    if (i != j && del != j && MergeToCanvas(elem, i, j))
                    {
                        if (j != 0)
                        {
                            del = j;
                            j = -1;
                        }
                    }
                }
            }

            // Members of each canvas are rebased to the canvas's top-left only now, because Union
            // can move a canvas's left and top while merging goes on, and rebasing earlier would
            // measure from a stale origin.
            for (int i = 0; i < elem.Children.Count; i++)
            {
                if (elem.Children[i].Type == ElemType.Canvas)
                {
                    var canvas = elem.Children[i];
                    for (int j = 0; j < canvas.Children.Count; j++)
                    {
                        Offset(canvas.Children[j], -canvas.Bounds.Left, -canvas.Bounds.Top);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts by the negated point, so passing an element's own top-left moves it to the
        /// origin.
        /// </summary>
        internal static void Offset(Elem elem, Point point)
        {
            elem.Bounds = Offset(elem.Bounds, -point.X, -point.Y);
        }

        /// <summary>
        /// Adds x and y to the element's position; the passes give negative values to rebase
        /// children onto a new parent's origin.
        /// </summary>
        internal static void Offset(Elem elem, double x, double y)
        {
            elem.Bounds = Offset(elem.Bounds, x, y);
        }

        /// <summary>
        /// Returns the rectangle moved by x and y; callers assign the result back.
        /// </summary>
        internal static Rect Offset(Rect rect, double x, double y)
        {
            rect.Offset(x, y);
            return rect;
        }

        /// <summary>
        /// Calls Rect.Inflate with zero for the first two amounts and x and y for the last two.
        /// MergeIfPossible grows a table's bottom this way, and MergeToCanvas trims with negative
        /// amounts.
        /// </summary>
        internal static Rect Inflate(Rect rect, double x, double y)
        {
            rect.Inflate(0, 0, x, y);
            return rect;
        }

        /// <summary>
        /// Gives the smallest rectangle holding both; MergeToCanvas grows a canvas with it over
        /// each merged child.
        /// </summary>
        internal static Rect Union(Rect rect1, Rect rect2)
        {
            rect1 = Rect.Union(rect1, rect2);
            return rect1;
        }

        // Convert shape as container
        public void ExtractContainers(Elem elem)
        {
            // Each child built from a shape fragment takes in every sibling whose bounds lie
            // wholly inside the shape's bounds, rebased to the shape's top-left.
            for (int i = 0; i < elem.Children.Count; i++)
            {
                var child = elem.Children[i];
                if (child.Fragment is RenderShapeFragment)
                {
                    var needMove = new List<int>();
                    for (int j = 0; j < elem.Children.Count; j++)
                    {
                        if (i != j)
                        {
                            if (child.Bounds.Contains(elem.Children[j].Bounds))
                            {
                                needMove.Add(j);
                            }
                        }
                    }
                    // The indexes were gathered in ascending order and are moved from the last, so
                    // each RemoveAt leaves the pending smaller indexes valid.
                    for (int j = needMove.Count - 1; j >= 0; j--)
                    {
                        Offset(elem.Children[needMove[j]], -child.Bounds.Left, -child.Bounds.Top);
                        MoveChild(elem, needMove[j], child);
                    }
                    // A shape that now holds items but paints no background loses its fragment and
                    // object and becomes a bare grouping node; its Type stays as the constructor
                    // set it. Clearing Fragment also stops it from matching the shape test again.
                    if (needMove.Count > 0 && child.Object != null && !IsTableRequiredForStyle(child.Object.Style))
                    {
                        child.Fragment = null;
                        child.Object = null;
                    }
                }
            }
            // Recursion runs after the moves, so a shape nested inside another is processed within
            // its new parent and gathers its own contents there.
            for (int i = 0; i < elem.Children.Count; i++)
            {
                ExtractContainers(elem.Children[i]);
            }
        }

        // split rows of side-by-side items into one-row tables
        public void Split(Elem elem)
        {
            // Canvases keep their free layout and tables are already laid out, so neither is
            // entered.
            if (elem.Type == ElemType.Canvas || elem.Type == ElemType.Table)
            {
                return;
            }
            for (int i = 0; i < elem.Children.Count; i++)
            {
                Split(elem.Children[i]);
            }
            // With fewer than two children no side-by-side band can form.
            if (elem.Children.Count < 2)
            {
                return;
            }
            // Sorted by top, each band is a run of consecutive children. top holds the previous
            // band's bottom, 0 at first, and a band's Size reaches from there to its own bottom.
            // Items at 0-10 and 5-20 form a band of Size 20; a next item at 30-40 gets Size 20,
            // from 20 to 40.
            elem.Children.Sort(_rowComparer);
            double top = 0;
            for (int i = 0; i < elem.Children.Count; i++)
            {
                SplitInfo rowInfo = FindRowBlockLength(elem.Children, i, top);
                // Bands of one item stay as they are; only bands of two or more items become a
                // table.
                if (rowInfo.Count > 1)
                {
                    bool wholeElem = false;
                    // When the band covers every child, the table takes the element's full height
                    // and the style of its render object. The element then drops its object and
                    // fragment.
                    if (rowInfo.Count == elem.Children.Count)
                    {
                        wholeElem = true;
                        rowInfo.Size = elem.Bounds.Height;
                    }
                    var rowItems = new List<Elem>();
                    for (int k = 0; k < rowInfo.Count; k++)
                    {
                        rowItems.Add(elem.Children[i + k]);
                    }
                    double rowTop = top;
                    elem.Children.RemoveRange(i, rowInfo.Count);
                    // Within the band, items are ordered by Left and grouped into columns; left
                    // and width span from the first item's left to the last item's right.
                    rowItems.Sort(_colComparer);
                    double left = rowItems[0].Bounds.Left;
                    double width = rowItems[rowItems.Count - 1].Bounds.Right - left;
                    var columns = new List<Elem>();
                    var widths = new List<double>();
                    double colLeft = 0;
                    for (int k = 0; k < rowItems.Count; k++)
                    {
                        // Each pass takes the first colInfo.Count remaining items as one column
                        // and removes them, and k-- brings k back to 0, so the list is consumed
                        // from the front. Items are rebased to the column's left and the band's
                        // top. Items at 10-50 and 70-100 give columns 60 and 40 wide, the second
                        // item moving to 10.
                        SplitInfo colInfo = FindColumnBlockLength(rowItems, k, colLeft);
                        widths.Add(colInfo.Size);
                        var column = new Elem();
                        for (int m = 0; m < colInfo.Count; m++)
                        {
                            column.Children.Add(rowItems[k + m]);
                            Offset(rowItems[k + m], -colLeft, -top);
                        }
                        colLeft += colInfo.Size;
                        rowItems.RemoveRange(k, colInfo.Count);
                        k--;
                        columns.Add(column);
                    }

                    // The row table has one cell per column, and each cell receives its column's
                    // items.
                    var table = new Table(1, columns.Count, true);
                    table.Bounds = new Rect(left, rowTop, width, rowInfo.Size);
                    for (int k = 0; k < columns.Count; k++)
                    {
                        table.Children[k].Children.AddRange(columns[k].Children);
                    }
                    if (wholeElem)
                    {
                        var owner = elem;
                        if (owner.Object != null)
                        {
                            table.Style = owner.Object.Style;
                        }
                        owner.Object = null;
                        owner.Fragment = null;
                    }
                    // The table replaces the band at index i, so the outer loop goes on with the
                    // child after it.
                    table.Parent = elem;
                    elem.Children.Insert(i, table);
                    table.RowHeights[0] = rowInfo.Size;
                    // Cells are laid side by side from x = 0 with the column widths and the band's
                    // height, and each item's Parent is set to its cell.
                    double x = 0;
                    for (int k = 0; k < table.Children.Count; k++)
                    {
                        table.ColumnWidths[k] = widths[k];
                        table.Children[k].Bounds = new Rect(x, 0, widths[k], rowInfo.Size);
                        x += widths[k];
                        for (int m = 0; m < table.Children[k].Children.Count; m++)
                        {
                            table.Children[k].Children[m].Parent = table.Children[k];
                        }
                    }
                    // Cells holding several stacked items are split again on their own. A
                    // one-column table is left alone: its single cell holds the same items that
                    // just formed the band.
                    if (table.Children.Count > 1)
                    {
                        for (int k = 0; k < table.Children.Count; k++)
                        {
                            if (table.Children[k].Children.Count > 1)
                            {
                                Split(table.Children[k]);
                            }
                        }
                    }
                }
                // Advances top past this band whether or not a table was made, so the next band's
                // Size starts here.
                top += rowInfo.Size;
            }
        }

        /// <summary>
        /// Marks each element whose children follow one another without vertical overlap as Flow
        /// and then closes the gaps between them. Canvases are skipped with their contents. Tables
        /// are recursed into so their cells are handled, but their cell list is not sorted, which
        /// would break row-major order.
        /// </summary>
        public void CorrectTop(Elem elem)
        {
            if (elem.Type == ElemType.Canvas)
            {
                return;
            }
            for (int i = 0; i < elem.Children.Count; i++)
            {
                CorrectTop(elem.Children[i]);
            }
            if (elem.Type == ElemType.Table)
            {
                return;
            }
            // After sorting by top, Flow survives only if no child starts above the bottom of the
            // child before it.
            elem.Children.Sort(_rowComparer);
            elem.Flow = true;
            for (var i = elem.Children.Count - 1; i > 0; i--)
            {
                if (elem.Children[i].Bounds.Top < elem.Children[i - 1].Bounds.Bottom)
                {
                    elem.Flow = false;
                }
            }

            if (!elem.Flow)
            {
                return;
            }

            // truncate an empty space before the elements
            for (var i = elem.Children.Count - 1; i > 0; i--)
            {
                var r1 = elem.Children[i - 1].Bounds;
                var r2 = elem.Children[i].Bounds;
                if (r2.Top >= r1.Bottom)
                {
                    Offset(elem.Children[i], 0, r1.Bottom - r2.Top);
                }
                else
                {
                    elem.Flow = false;
                }
            }
        }

        /// <summary>
        /// Bottom-up, gives every child that is not a table or canvas, is not Flow and has two or
        /// more children a single grid table in place of its children. Canvases are not entered.
        /// HardSplitter removes each element from the list it gets, here the child's own Children,
        /// so the table ends up the only child.
        /// </summary>
        public void HardSplit(Elem elem)
        {
            if (elem.Type == ElemType.Canvas)
            {
                return;
            }
            for (var i = 0; i < elem.Children.Count; i++)
            {
                var child = elem.Children[i];

                HardSplit(child);

                if (child.Type != ElemType.Table && child.Type != ElemType.Canvas && !child.Flow && child.Children.Count > 1)
                {
                    // A delta of 0 merges only grid positions that are exactly equal.
                    var table = HardSplitter.Split(child.Children, 0);
                    child.Children.Add(table);
                }
            }
        }

        /// <summary>
        /// Groups items sorted by Left: from start, each following item whose left edge lies before
        /// the running right edge joins, and the right edge grows to the furthest. The boundary
        /// sits midway between that right edge and the next item's left, or at the right edge for
        /// the last column; Size is measured from parentLeft.
        /// </summary>
        private SplitInfo FindColumnBlockLength(List<Elem> items, int start, double parentLeft)
        {
            double right = items[start].Bounds.Right;
            int end = start + 1;
            while (end < items.Count && items[end].Bounds.Left < right)
            {
                if (items[end].Bounds.Right > right)
                {
                    right = items[end].Bounds.Right;
                }
                end++;
            }
            SplitInfo info;
            info.Count = end - start;
            if (end < items.Count)
            {
                right = (right + items[end].Bounds.Left) / 2;
            }
            info.Size = right - parentLeft;
            return info;
        }

        /// <summary>
        /// Groups vertically over items sorted by Top, but an item must start more than 1 unit
        /// above the running bottom to join: with a bottom of 20, an item at 18.5 joins and one at
        /// 19.5 starts a new band. No midpoint is used; Size runs from parentTop to the band's
        /// bottom.
        /// </summary>
        private SplitInfo FindRowBlockLength(List<Elem> items, int start, double parentTop)
        {
            double bottom = items[start].Bounds.Bottom;
            int end = start + 1;
            while (end < items.Count && items[end].Bounds.Top < bottom - 1)
            {
                if (items[end].Bounds.Bottom > bottom)
                {
                    bottom = items[end].Bounds.Bottom;
                }
                end++;
            }
            SplitInfo info;
            info.Count = end - start;
            info.Size = bottom - parentTop;
            return info;
        }

        /// <summary>
        /// Result of a grouping: how many consecutive items form the block and its extent along the
        /// split direction.
        /// </summary>
        internal struct SplitInfo
        {
            public int Count;
            public double Size;
        }

        /// <summary>
        /// Lays a list of overlapping elements onto a grid whose lines are the distinct truncated
        /// integer edges of all the elements. Each element goes into the cell at its top-left, with
        /// spans covering its extent. Callers use it only through Split.
        /// </summary>
        internal class HardSplitter
        {
            #region Ctor, Properties

            int[] _rows;
            int[] _cols;
            PosComparer _comparer;
            Table _table;

            private HardSplitter(List<Elem> elements, int delta)
            {
                // Edges are truncated to ints, and a zero-width or zero-height element gets one
                // unit so it still owns a column or row. AddPos keeps both lists sorted and free
                // of repeats.
                _comparer = new PosComparer(delta);
                var rows = new List<int>();
                var cols = new List<int>();

                for (int i = 0; i < elements.Count; i++)
                {
                    int l = (int)elements[i].Bounds.Left;
                    int r = (int)elements[i].Bounds.Right;
                    int t = (int)elements[i].Bounds.Top;
                    int b = (int)elements[i].Bounds.Bottom;

                    if (l == r)
                    {
                        r++;
                    }
                    if (t == b)
                    {
                        b++;
                    }
                    AddPos(rows, t);
                    AddPos(rows, b);
                    AddPos(cols, l);
                    AddPos(cols, r);
                }

                _rows = rows.ToArray();
                _cols = cols.ToArray();

                int nRows = Rows.Length - 1;
                int nCols = Columns.Length - 1;
                var table = new Table(nRows, nCols);
                for (int i = 0; i < nRows; i++)
                {
                    table.RowHeights[i] = Rows[i + 1] - Rows[i];
                }
                for (int i = 0; i < nCols; i++)
                {
                    table.ColumnWidths[i] = Columns[i + 1] - Columns[i];
                }

                // Cell bounds are relative to the first grid lines, which form the grid's origin.
                for (int i = 0; i < nRows; i++)
                {
                    for (int j = 0; j < nCols; j++)
                    {
                        (table.Children[i * nCols + j] as Cell).Bounds = new Rect(
                            _cols[j] - _cols[0], _rows[i] - _rows[0],
                            table.ColumnWidths[j], table.RowHeights[i]);
                    }
                }

                // The table itself sits at the first lines, in the elements' own coordinates.
                table.Bounds = new Rect(_cols[0], _rows[0], _cols[_cols.Length - 1] - _cols[0], _rows[_rows.Length - 1] - _rows[0]);

                // Elements are taken from the last so RemoveAt(i) keeps lower indexes valid, and
                // the list passed in ends up empty. Each element's first row and column give its
                // anchor cell at top * nCols + left.
                for (int i = elements.Count - 1; i >= 0; i--)
                {
                    var elem = elements[i];
                    int left = GetLeftColumn(elem.Bounds);
                    int right = GetRightColumn(elem.Bounds);
                    int top = GetTopRow(elem.Bounds);
                    int bottom = GetBottomRow(elem.Bounds);
                    var index = top * nCols + left;
                    var cell = table.Children[index] as Cell;
                    // The cells that the element's span covers are marked with their negative row
                    // and column offset from their anchor. Spans of 1 mark only the cell itself,
                    // as 0/0.
                    for (int row = 0; row <= bottom - top; row++)
                    {
                        for (int col = 0; col <= right - left; col++)
                        {
                            var cell1 = table.Children[index + row * nCols + col] as Cell;
                            cell1.RowSpan = -row;
                            cell1.ColSpan = -col;
                        }
                    }
                    // The anchor, set to 0/0 by the marking loop, then gets its real spans: an
                    // element over columns 1 to 2 in row 0 gets ColSpan 2, RowSpan 1.
                    cell.ColSpan = right - left + 1;
                    cell.RowSpan = bottom - top + 1;
                    cell.Children.Add(elements[i]);
                    elements[i].Parent = cell;
                    // The element is rebased to its cell's top-left by subtracting both the
                    // table's position and the cell's offset within it.
                    Offset(elements[i], -(table.Bounds.Left + cell.Bounds.Left), -(table.Bounds.Top + cell.Bounds.Top));
                    elements.RemoveAt(i);
                }

                _table = table;
            }

            /// <summary>
            /// Builds a splitter and returns its table; moving the elements into the table's cells
            /// is a side effect on the list passed in.
            /// </summary>
            public static Table Split(List<Elem> elements, int delta)
            {
                HardSplitter splitter = new HardSplitter(elements, delta);
                return splitter.Table;
            }

            public Table Table
            {
                get { return _table; }
            }

            public int[] Rows
            {
                get { return _rows; }
                set { _rows = value; }
            }

            public int[] Columns
            {
                get { return _cols; }
                set { _cols = value; }
            }

            /// <summary>
            /// Inserts the value at its sorted place unless the comparer finds one it counts as
            /// equal, which with delta 0 means an identical value; the complement of BinarySearch's
            /// result gives the insertion index.
            /// </summary>
            private void AddPos(List<int> list, int value)
            {
                int position = list.BinarySearch(value, _comparer);
                if (position < 0)
                {
                    list.Insert(~position, value);
                }
            }

            /// <summary>
            /// Returns the index of value in the sorted array, or of the last line below it when
            /// the value is absent: in 0, 50, 100 a value of 70 gives 1.
            /// </summary>
            private static int FindPos(int[] a, int value)
            {
                int position = System.Array.BinarySearch(a, value);
                if (position < 0)
                {
                    position = ~position - 1;
                }
                return position;
            }

            /// <summary>
            /// The column whose line is at or before the element's truncated left edge.
            /// </summary>
            private int GetLeftColumn(Rect bounds)
            {
                int position = FindPos(_cols, (int)bounds.Left);
                return position;
            }

            /// <summary>
            /// A right edge landing exactly on a line closes the column before that line, so the
            /// index steps back one: in 0, 50, 100 an element ending at 50 ends in column 0, not 1.
            /// </summary>
            private int GetRightColumn(Rect bounds)
            {
                int position = FindPos(_cols, (int)bounds.Right);
                if (_cols[position] == (int)bounds.Right)
                {
                    position--;
                }
                return position;
            }

            /// <summary>
            /// The row whose line is at or before the element's truncated top edge.
            /// </summary>
            private int GetTopRow(Rect bounds)
            {
                int position = FindPos(_rows, (int)bounds.Top);
                return position;
            }

            /// <summary>
            /// Applies the same step-back rule as GetRightColumn to the bottom edge and rows.
            /// </summary>
            private int GetBottomRow(Rect bounds)
            {
                int position = FindPos(_rows, (int)bounds.Bottom);
                if (_rows[position] == (int)bounds.Bottom)
                {
                    position--;
                }
                return position;
            }
            #endregion Ctor, Properties

            #region PosComparer

            /// <summary>
            /// Treats two positions within delta of each other as equal and otherwise orders by
            /// their difference; with delta 0 it is plain integer order.
            /// </summary>
            private class PosComparer : IComparer<int>
            {
                int _delta;
                public PosComparer(int delta = 0)
                {
                    _delta = delta;
                }
                public int Compare(int x, int y)
                {
                    int delta = x - y;
                    if (Math.Abs(delta) <= _delta)
                    {
                        return 0;
                    }
                    return delta;
                }
            }

            #endregion PosComparer
        }

        #endregion Static methods

        #region Fields

        /// <summary>
        /// The tree's top node, covering the content area; every pass starts from it.
        /// </summary>
        private Elem _root;
        /// <summary>
        /// Comparer instances created once in the constructor and reused by every sort in Split and
        /// CorrectTop.
        /// </summary>
        private RowComparer _rowComparer;
        private ColComparer _colComparer;

        /// <summary>
        /// Values read from an int tag on areas and sections; only PageHeader and PageFooter are
        /// acted on in this class.
        /// </summary>
        internal enum SectionTypeEnum
        {
            Undefined = -1,
            Detail = 0,
            Header = 1,
            Footer = 2,
            PageHeader = 3,
            PageFooter = 4,
            GroupHeader1 = 5,
            GroupFooter1 = 6,
            GroupHeader2 = 7,
            GroupFooter2 = 8,
            GroupHeader3 = 9,
            GroupFooter3 = 10,
            GroupHeader4 = 11,
            GroupFooter4 = 12
        }
        #endregion Fields
    }
}
