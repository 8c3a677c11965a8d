/*
 * Holds the grid's logical content: rows, columns, cell values and per-cell extras such as styles,
 * images, check states and user data. Every change is turned into a GridChanged notification so
 * the attached view can mirror it. Values go through GetData and SetData, which use the bound
 * GridDataSource for bound data rows and otherwise each row's _cellData list, indexed by the
 * column's _dataIndex. Display text, check boxes, images, clipboard text, filtering, search,
 * sorting and subtotals are built on those calls and on GetStyleDisplay, which composes the
 * effective style from base, row, column and cell styles. Raising UpdateCount batches work, and
 * lowering it back to zero marks rows dirty and sends one GridChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using C1.Win.FlexGrid.ExpressionEditor;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    // object that contains the actual (logical) data.
    // this object is not UI-oriented, so it does not
    // care about page sizes, fonts, screen resolution, etc.
    // 
    // This object fires GridChanged events as changes occur
    // so the real UI component can be called to mirror them.

    internal class GridModel : IDisposable
    {
        /// <summary>
        /// Set once Dispose(bool) has run, so a second call, from Dispose or from the finalizer,
        /// returns at once.
        /// </summary>
        private bool _disposed;

        // connecting datasource to grid
        private GridDataSource _dataSource;

        // styles
        static internal StyleContext _staticStyles;
        /// <summary>
        /// The shared "Button" style built by the static constructor: centered both ways, no
        /// wrapping or trimming, image centered and not opaque. Being static, one instance serves
        /// every model.
        /// </summary>
        static internal Style _glyphStyle;

        // child objects: rows, columns, and cell styles collections.
        internal RowCollection _rows;
        /// <summary>
        /// Column collection; a column's _dataIndex, not its position, selects the slot in a row's
        /// _cellData and _cellInfo lists.
        /// </summary>
        internal ColumnCollection _cols;
        /// <summary>
        /// Cell style collection; GetStyle indexes it by CellStyleEnum, while InsertSubtotalRow
        /// indexes it by plain integers (14 plus the clamped node level).
        /// </summary>
        internal CellStyleCollection _styles;
        /// <summary>
        /// Selection state; NotifyViews resets its _range on whole-grid layout changes and calls
        /// Validate after structural changes, and Sort writes a saved range back into it.
        /// </summary>
        internal GridSelHandler _selHandler;
        /// <summary>
        /// Tree settings; InsertSubtotalRow writes subtotal captions into the column given by
        /// _tree.Column.
        /// </summary>
        private GridTree _tree;

        // subtotal info
        internal SubtotalPositionEnum _subtotPos;
        /// <summary>
        /// When set, Compare uses this comparer instead of Types.Compare, which changes value
        /// searches in FindRow and group-change detection in Subtotal.
        /// </summary>
        internal IComparer _customComparer;

        // Autosize
        internal Size _defCellSize;

        // button image
        internal Image _buttonImage;

        // columns of the last sort
        private List<Column> _lastSortedColumns;

        internal GridAddNewHandler _addNewHandler;

        // item glyphs
        internal GridGlyphs _glyphs;

        // separators between cols/rows
        internal string _clipSeparators;

        // additional properties accessible by cell styles
        internal string _comboList;
        /// <summary>
        /// Like _comboList above, a grid-wide fallback: GetCellEditMask returns it whenever the
        /// cell's style has no non-empty EditMask.
        /// </summary>
        internal string _editMask;

        /// <summary>
        /// When true, GetData returns sample values for scrollable cells, and AssertNotBound does
        /// not throw even for a bound grid.
        /// </summary>
        internal bool _designerActive;
        internal bool _showHiddenColumns;
        /// <summary>
        /// Nesting depth of batched updates; only the UpdateCount setter changes it.
        /// </summary>
        internal int _updateCount;

        // Side C1FlexGridBase View
        private C1FlexGridBase _view;

        /// <summary>
        /// Replacement texts for {value} in subtotal captions when the group value displays as
        /// empty. Index 0 is used for null or DBNull values and index 1 for other empty values,
        /// taken modulo the length, so a one-element array serves both cases.
        /// </summary>
        internal string[] _nullEmptyString;

        // Expression Helper
        private FlexGridExpressionHelper _expressionHelper;

        /// <summary>
        /// Evaluates footer aggregate expressions in InsertFooterRow; disposed together with the
        /// other expression helpers.
        /// </summary>
        private FootersExpressionHelper _footersExpressionHelper;

        /// <summary>
        /// Computes node values for columns that have a GroupExpression and no Aggregate, in
        /// InsertSubtotalRow.
        /// </summary>
        private GroupExpressionHelper _groupExpressionHelper;

        /// <summary>
        /// Created from the view, not from the model, at the end of the constructor.
        /// </summary>
        internal RowConverter RowConverter;

        /// <summary>
        /// Runs once before the type is first used and builds the style context shared by all
        /// models; each attribute of the "Button" style is set with true as the third argument.
        /// </summary>
        static GridModel()
        {
            _staticStyles = new StyleContext();
            Style style = _staticStyles.AddStyle("Button");
            style.SetAttribute(StyleElements.AlignHorz, AlignHorzEnum.Center, true);
            style.SetAttribute(StyleElements.AlignVert, AlignVertEnum.Center, true);
            style.SetAttribute(StyleElements.Wrap, false, true);
            style.SetAttribute(StyleElements.Trimming, StringTrimming.None, true);
            style.SetAttribute(StyleElements.AlignImage, AlignImageEnum.CenterCenter, true);
            style.SetAttribute(StyleElements.Opaque, false, true);
            // Exposed statically so glyph painting in every grid uses this one style object.
            _glyphStyle = style;

            _jpCulture = false;
        }

        internal static bool _jpCulture;

        /// <summary>
        /// Raised at the end of every NotifyViews call with the action and the cell range;
        /// listeners use it to mirror the model.
        /// </summary>
        internal event GridChangedEventHandler GridChanged;

        // create a model
        internal GridModel(C1FlexGridBase view, int rows, int cols, int fixedRows, int fixedCols)
        {
            // InitGrid has to run first: it sets _defCellSize to (-1,-1), whose width and height
            // the column and row collections below take as defaults, and it creates the data
            // source, selection handler, tree and style collection used by later steps.
            InitGrid();
            // Starts as an empty list rather than null; ShowSortAt replaces it with a new list on
            // every call.
            _lastSortedColumns = new List<Column>();
            _view = view;

            // create columns and fixed columns
            _cols = new ColumnCollection(this, cols, fixedCols, _defCellSize.Width);

            // create rows and fixed rows
            _rows = new RowCollection(this, rows, fixedRows, _defCellSize.Height);

            // notify anyone who cares that we're all set
            NotifyViews(GridChangedTypeEnum.LayoutChanged);

            // create the rules manager
            RulesHelper = new CoditionalFormatting.RulesManagerHelper(this);
            // create the multirow helper
            MultiRowHelper = new MultiRow.MultiRowHelper(this);
            // create a new expression helper
            _expressionHelper = new FlexGridExpressionHelper(this);

            // Together with the expression helper above, these helpers receive this model; all
            // three are disposed in Dispose(bool).
            _footersExpressionHelper = new FootersExpressionHelper(this);

            _groupExpressionHelper = new GroupExpressionHelper(this);

            // Built from the view passed in, so it works with the view rather than the model.
            RowConverter = new RowConverter(view);
        }

        #region Disposing
        /// <summary>
        /// Finalizer path: passes false, so only the disposed flag is set and no managed child
        /// objects are touched.
        /// </summary>
        ~GridModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // After a full dispose, suppressing finalization keeps the finalizer from running
            // later and repeating the work.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the data source, tree, styles, glyphs and the three expression helpers only
        /// when called from Dispose. The null checks allow disposal of a model whose construction
        /// stopped part way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // take care of managed resources that need to be cleaned up
            if (disposing)
            {
                if (_dataSource != null)
                {
                    _dataSource.Dispose();
                }
                if (_tree != null)
                {
                    _tree.Dispose();
                }
                if (_styles != null)
                {
                    _styles.Dispose();
                }
                if (_glyphs != null)
                {
                    _glyphs.Dispose();
                }
                if (_expressionHelper != null) 
                {
                    _expressionHelper.Dispose();
                }
                if (_footersExpressionHelper != null)
                {
                    _footersExpressionHelper.Dispose();
                }
                if (_groupExpressionHelper != null)
                {
                    _groupExpressionHelper.Dispose();
                }
            }

            // Set on both paths, so the finalizer after an explicit Dispose, or a second Dispose,
            // does nothing.
            _disposed = true;
        }

        #endregion
        /// <summary>
        /// Each read first asks the view whether a data source assignment is still pending and
        /// applies it, so the caller sees the latest binding. InitGrid and Dispose use the
        /// _dataSource field directly and skip this step.
        /// </summary>
        internal GridDataSource DataSource
        {
            get
            {
                if (_view.HasPendingDataSource)
                {
                    _view.UpdatePendingDataSource();
                }

                return _dataSource;
            }
            private set => _dataSource = value;
        }

        internal GridTree Tree
        {
            get { return _tree; }
            set { _tree = value; }
        }

        internal C1FlexGridBase View
        {
            get { return _view; }
            set { _view = value; }
        }

        internal FlexGridExpressionHelper ExpressionHelper
        {
            get { return _expressionHelper; }
            set { _expressionHelper = value; }
        }

        // conditional formatting rules manager helper
        internal C1.Win.FlexGrid.CoditionalFormatting.RulesManagerHelper RulesHelper
        {
            get;
            private set;
        }

        // multirow helper
        internal C1.Win.FlexGrid.MultiRow.MultiRowHelper MultiRowHelper
        {
            get;
            private set;
        }

        internal FootersExpressionHelper FootersExpressionHelper
        {
            get { return _footersExpressionHelper; }
            set { _footersExpressionHelper = value; }
        }

        internal GroupExpressionHelper GroupExpressionHelper
        {
            get { return _groupExpressionHelper; }
            set { _groupExpressionHelper = value; }
        }

        internal List<Column> LastSortedColumns
        {
            get { return _lastSortedColumns; }
            set { _lastSortedColumns = value; }
        }

        /// <summary>
        /// Instance field initializers run before any constructor body, so this lock already exists
        /// when the constructor calls InitGrid.
        /// </summary>
        private object _thisLock = new object();

        /// <summary>
        /// Resets separators, default cell size and subtotal position, then creates the glyphs,
        /// data source, selection handler, tree, styles and add-new handler. The constructor calls
        /// it, and because it is virtual an override runs before the derived class's own
        /// constructor body.
        /// </summary>
        protected virtual void InitGrid()
        {
            lock (_thisLock)
            {
                // Index 0 is the column separator and index 1 the row separator, as read by
                // GetClipSeparator; these defaults equal the system pair of tab and carriage
                // return.
                _clipSeparators = "\t\r";
                _defCellSize = new Size(-1, -1);
                _subtotPos = SubtotalPositionEnum.AboveData;

                _glyphs = new GridGlyphs(this);

                _dataSource = new GridDataSource();
                _selHandler = new GridSelHandler(this);
                _tree = new GridTree(this);

                _styles = new CellStyleCollection(this);
                _addNewHandler = new GridAddNewHandler(this);
            }
        }

        /// <summary>
        /// Matches manifest resource names by suffix: the first name, in the order the assembly
        /// lists them, that ends with the given text wins. For example, "Check.png" finds
        /// "Images.Check.png". Returns null when no name matches.
        /// </summary>
        internal static Stream GetResourceStream(string name)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] names = asm.GetManifestResourceNames();
            foreach (string nm in names)
            {
                if (nm.EndsWith(name))
                    return asm.GetManifestResourceStream(nm);
            }
            return null;
        }

        // some helpers
        internal bool IsBadRow(int row)
        {
            // Negative indexes and indexes at or past Count are bad; fixed rows count as valid.
            return row < 0 || row >= _rows.Count;
        }

        internal bool IsBadCol(int col)
        {
            return col < 0 || col >= _cols.Count;
        }

        internal bool IsBadRowCol(int row, int col)
        {
            return IsBadRow(row) || IsBadCol(col);
        }

        /// <summary>
        /// The setter acts only on a real change: it marks the columns dirty, so their layout is
        /// recalculated, and then sends GridChanged.
        /// </summary>
        internal bool ShowHiddenColumns
        {
            get { return _showHiddenColumns; }
            set
            {
                if (ShowHiddenColumns != value)
                {
                    _showHiddenColumns = value;
                    _cols.SetDirty();
                    NotifyViews(GridChangedTypeEnum.GridChanged);
                }
            }
        }

        //---------------------------------------------
        // this class is a view of the 2-D grid array.
        // maintain consistency with child collections:
        //  styles should be referenced in child colums/rows and cells
        //  and fired when they change
        //  rows and cols should fire events when they change

        // return cell rectangle in grid coordinates (without fixed rows and columns)
        internal virtual Rectangle GetCellRect(int row, int col)
        {
            // Combines column and row positions with their display sizes; indexes are not checked
            // here, so a bad index reaches the collections' indexers.
            return new Rectangle(_cols[col].Left, _rows[row].Top, _cols[col].WidthDisplay, _rows[row].HeightDisplay);
        }

        /// <summary>
        /// Only the "Normal" style affects grid metrics. A font that differs from the view's font
        /// replaces it, default sizes are recomputed, and a single StyleChanged is sent before
        /// returning. Padding margins also trigger a recompute. Every other path, including a null
        /// style or no view, ends in one StyleChanged notification.
        /// </summary>
        internal void OnStyleChanged(object sender, StyleEventArgs e)
        {
            Style s = e.style;
            if (s != null && _view != null)
            {
                if (s.GetName() == "Normal")
                {
                    // update style related parameters
                    if (s.HasAttribute(StyleElements.Font))
                    {
                        Font f = s.GetAttribute(StyleElements.Font) as Font;
                        if (f != null && !Style.FontEquals(f, _view.Font))
                        {
                            _view.Font = f;
                            _view.UpdateDefaultSizes();
                            NotifyViews(GridChangedTypeEnum.StyleChanged);
                            // The return prevents a second StyleChanged from the end of the
                            // method; the padding check is skipped here because default sizes were
                            // just recomputed.
                            return;
                        }
                    }
                    if (s.HasAttribute(StyleElements.Padding))
                    {
                        System.Drawing.Printing.Margins m = s.GetAttribute(StyleElements.Padding) as System.Drawing.Printing.Margins;
                        // Only a Margins value counts; the padding attribute holding anything else
                        // changes nothing but still leads to StyleChanged below.
                        if (m != null) _view.UpdateDefaultSizes();
                    }
                }
            }
            NotifyViews(GridChangedTypeEnum.StyleChanged);
        }

        /// <summary>
        /// Central notifier. It first lets the model react: removed columns leave the view's sort,
        /// the selection is reset or re-validated after structural changes, and the bound cursor
        /// follows selection changes. It then raises GridChanged. The other overloads funnel here
        /// and fill any missing coordinates with -1.
        /// </summary>
        internal virtual void NotifyViews(GridChangedTypeEnum action, int r1, int c1, int r2, int c2)
        {
            // whether the selection must be re-validated
            bool rowFocusChanged = false;

            switch (action)
            {
                case GridChangedTypeEnum.RowMoved:
                case GridChangedTypeEnum.RowAdded:
                case GridChangedTypeEnum.RowRemoved:
                case GridChangedTypeEnum.ColMoved:
                case GridChangedTypeEnum.ColAdded:
                    rowFocusChanged = true;
                    break;

                // c1 and c2 carry the removed column span; they are passed on so the view's sort
                // no longer refers to those columns before the selection is re-validated.
                case GridChangedTypeEnum.ColRemoved:
                    // tell view to remove columns from sort
                    _view.RemoveColumnsFromSort(c1, c2);
                    rowFocusChanged = true;
                    break;

                // When the notification names no cell (r1 or c1 negative, as in the parameterless
                // overload) and a selection exists, it is reset to (-2,-2) so Validate starts from
                // a known state rather than from indexes that may no longer exist.
                case GridChangedTypeEnum.LayoutChanged:
                    // get predictable results when layout changes
                    if (r1 < 0 || c1 < 0)
                    {
                        if (_selHandler._range.r1 >= 0)
                            _selHandler._range = new CellRange(this, -2, -2);
                    }
                    rowFocusChanged = true;
                    break;
                // RowSelected needs no model-side step; it only reaches the GridChanged listeners.
                case GridChangedTypeEnum.RowSelected:
                    
                    break;
            }

            // tell selHandler to re-validate when rows are added/removed
            if (rowFocusChanged)
            {
                // Validate receives the action, so it can tell which kind of structural change
                // happened.
                _selHandler.Validate(action);
            }

            // keep the bound cursor in sync with the selection
            if (action == GridChangedTypeEnum.AfterSelChange)
            {
                // On a bound grid, the data source cursor is moved after every selection change,
                // before listeners hear about it.
                if (IsDataBound())
                {
                    DataSource.UpdateCursor();
                }
            }

            // notify anyone who is listening
            GridChanged?.Invoke(this, new GridChangedEventArgs(action, r1, c1, r2, c2));
        }

        internal virtual void NotifyViews(GridChangedTypeEnum action, CellRange rg)
        {
            NotifyViews(action, rg.r1, rg.c1, rg.r2, rg.c2);
        }

        /// <summary>
        /// Single-cell notification: the second corner is passed as (-1,-1).
        /// </summary>
        internal virtual void NotifyViews(GridChangedTypeEnum action, int row, int col)
        {
            NotifyViews(action, row, col, -1, -1);
        }

        /// <summary>
        /// Whole-grid notification with every coordinate -1; for LayoutChanged this also clears an
        /// existing selection.
        /// </summary>
        internal virtual void NotifyViews(GridChangedTypeEnum action)
        {
            NotifyViews(action, -1, -1, -1, -1);
        }

        //---------------------------------------------
        // updating

        internal int UpdateCount
        {
            // Callers raise the count before a batch and lower it in a finally block. Raising it
            // sends nothing. Each change to zero or below clamps it to 0, marks rows dirty and
            // sends one GridChanged. Example: 0→1 is silent, 2→1 is silent, and 1→0 notifies.
            // Lowering from 0 gives -1, which differs from the old value, so it is clamped to 0
            // and still notifies.
            get { return _updateCount; }
            set
            {
                if (_updateCount != value)
                {
                    _updateCount = value;
                    if (_updateCount <= 0)
                    {
                        _updateCount = 0; // make sure count never goes negative
                        _rows.SetDirty();
                        NotifyViews(GridChangedTypeEnum.GridChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Searches display text by prefix. The first strFind.Length characters of each cell's text
        /// are compared with strFind in the current culture, and with fullMatch the lengths must
        /// also be equal. Example: "ab" matches "abc" unless fullMatch. The scan runs from rowStart
        /// to the end, then, with wrap, from the first scrollable row up to rowStart-1. A null
        /// strFind returns rowStart, no match returns -1, and an empty strFind matches the first
        /// row whose text is not null.
        /// </summary>
        internal virtual int FindRow(string strFind, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap, bool isVisible = false)
        {
            if (strFind == null)
                return rowStart;

            string s;
            int i;
            int len = strFind.Length;
            bool ignoreCase = !caseSensitive;

            // start anywhere
            for (i = rowStart; i < _rows.Count; i++)
            {
                // The row is skipped only when isVisible was requested and the row is hidden;
                // otherwise hidden rows are searched too.
                if (!_rows[i].IsVisible & isVisible)
                {
                    continue;
                }
                s = GetDataDisplay(i, col);
                if (s != null && (!fullMatch || s.Length == len) && string.Compare(strFind, 0, s, 0, len, ignoreCase, CultureInfo.CurrentCulture) == 0)
                    return i;
            }

            // leave us where we started
            if (wrap)
            {
                // The wrapped pass starts after the fixed rows, so fixed rows are searched only
                // when rowStart itself lies among them.
                i = _rows.Fixed;

                while (i < rowStart)
                {
                    if (!_rows[i].IsVisible & isVisible)
                    {
                        i++;
                        continue;
                    }
                    s = GetDataDisplay(i, col);
                    if (s != null && (!fullMatch || s.Length == len) && string.Compare(strFind, 0, s, 0, len, ignoreCase, CultureInfo.CurrentCulture) == 0)
                        return i;

                    i++;
                }
            }

            // not found
            return -1;
        }

        /// <summary>
        /// Compares values with Compare, which uses the custom comparer when one is set, instead of
        /// display text. There is no visibility test. A rowStart at or past Count leaves only the
        /// wrapped pass, and -1 means not found.
        /// </summary>
        internal virtual int FindRow(object objFind, int rowStart, int col, bool wrap)
        {
            int i;

            // start anywhere
            for (i = rowStart; i < _rows.Count; i++)
            {
                if (Compare(objFind, GetData(i, col)) == 0)
                {
                    return i;
                }
            }

            // leave us where we started
            if (wrap)
            {
                i = _rows.Fixed;

                while (i < rowStart)
                {
                    if (Compare(objFind, GetData(i, col)) == 0)
                    {
                        return i;
                    }
                    i++;
                }
            }

            // not found
            return -1;
        }

        /// <summary>
        /// Regex.IsMatch succeeds when the pattern matches anywhere in the display text unless the
        /// pattern is anchored. Hidden rows are searched too. A null pattern returns rowStart, and
        /// an invalid pattern throws ArgumentException on the first non-null text.
        /// </summary>
        public int FindRowRegex(string pattern, int rowStart, int col, bool wrap)
        {
            string s;
            int i;

            if (pattern == null)
            {
                return rowStart;
            }

            // start anywhere
            for (i = rowStart; i < _rows.Count; i++)
            {
                s = GetDataDisplay(i, col);
                if (s != null && Regex.IsMatch(s, pattern))
                {
                    return i;
                }
            }

            // leave us where we started
            if (wrap)
            {
                i = _rows.Fixed;

                while (i < rowStart)
                {
                    s = GetDataDisplay(i, col);
                    if (s != null && Regex.IsMatch(s, pattern))
                    {
                        return i;
                    }
                    i++;
                }
            }

            // not found
            return -1;
        }

        /// <summary>
        /// Sorts count rows from index with the given comparer by sorting a copy of the row list
        /// and swapping it in, then marks rows dirty and sends RowMoved. The last row of the span
        /// is left out when it is the new-row placeholder. Example: index 1, count 10, with row 10
        /// new, sorts rows 1..9.
        /// </summary>
        internal virtual void Sort(int index, int count, IComparer compare)
        {
            // perform a stable sort on a matrix of values
            // see also implementation of CompareArrays()

            // check if we have a 'new row' at the end (don't sort this one!)
            if (((Row)_rows.List[index + count - 1]).IsNew) count--;

            // sort rows (swapping their original positions in array)
            ArrayList list = (ArrayList)_rows.List.Clone();
            // Sorting the clone leaves the live list untouched if the comparer throws, because the
            // assignment below is then never reached.
            list.Sort(index, count, compare);
            _rows.List = list;

            // done
            _rows.SetDirty();
            NotifyViews(GridChangedTypeEnum.RowMoved);
        }

        // sort taking nodes into account
        internal virtual void Sort(SortFlags order, int firstRowIndex, int lastRowIndex, List<int> sortColumnIndexes)
        {
            // A bound grid hands sorting to the data source with the order and column list; the
            // node-aware block sorting below applies only to unbound data.
            if (IsDataBound())
            {
                DataSource.Sort(order, sortColumnIndexes);
                return;
            }

            CellRange range = new CellRange(this, -1, -1);
            if (sortColumnIndexes.Count > 0)
            {
                // Rows firstRowIndex..lastRowIndex across the first through last listed sort
                // columns; the column span is used only for the validity check and for the
                // selection comparison below.
                range = new CellRange(this, firstRowIndex, sortColumnIndexes.First(), lastRowIndex, sortColumnIndexes.Last());
            }
            // The selection is captured before normalizing. If it equals the sort range exactly,
            // it is saved back after the rows move.
            CellRange sel = _selHandler._range;
            bool selIsRange = range.Equals(_selHandler._range);
            range.Normalize();

            // A negative left column is raised to 0 so a range built without columns can still
            // pass validation.
            if (range.c1 < 0)
                range.c1 = 0;

            if (range.c2 > _cols.Count)
                range.c2 = _cols.Count - 1;

            // An invalid range sorts nothing and sends no notification.
            if (!range.IsValid)
                return;

            // create an object to compare rows based on a single column
            GridRowComparer rowComparer = new GridRowComparer(this, order, sortColumnIndexes);

            // check if we have a 'new row' at the end (don't sort this one!)
            if (((Row)_rows.List[range.r2]).IsNew) range.r2--;

            // save initial row positions, sort, recalculate dirty
            for (int i = range.r1; i <= range.r2; i++)
            {
                // Each row in the range records its pre-sort index; only references in the cloned
                // list are reordered below.
                _rows[i].SetIndex(i);
            }

            ArrayList list = (ArrayList)_rows.List.Clone();

            // skip leading nodes, then find the end of the data block
            int start, goo;
            // start skips leading node rows, and goo then advances to the last row before the next
            // node or the range end, so [start, goo] is one block of data rows. Example: range
            // 2..9 with nodes at 2 and 6 gives start=3, goo=5. The next pass gives start=7, goo=9,
            // and then start=10 ends the loop.
            for (start = range.r1; start <= range.r2 && _rows[start].IsNode; start++) ;
            for (goo = start; goo <= range.r2 - 1; goo++)
                if (_rows[goo + 1].IsNode) break;

            // found a block or a node...
            while (start <= range.r2)
            {
                // Only blocks of two or more rows are sorted, each within its own bounds, so node
                // rows keep their positions and every group is sorted separately.
                if (goo > start)
                    list.Sort(start, goo - start + 1, rowComparer);

                // Moves past the block just handled and any node rows after it, then finds the end
                // of the next block the same way.
                for (start = goo + 1; start <= range.r2 && _rows[start].IsNode; start++) ;
                for (goo = start; goo <= range.r2 - 1; goo++)
                    if (_rows[goo + 1].IsNode) break;
            }

            // sort at will...
            _rows.List = list;

            // Reapplies the original selection only when it matched the sorted range exactly.
            if (selIsRange)
                _selHandler.SaveRange(sel);

            // done
            _rows.SetDirty();
            NotifyViews(GridChangedTypeEnum.RowMoved);
        }

        /// <summary>
        /// Records which columns carry the sort state and sets their Sort flag, then repaints the
        /// fixed rows. orders and cols are read in parallel by index. Leading entries whose order
        /// is 0 are skipped, but once one column is recorded, later zero entries are recorded too.
        /// UseColSort keeps the column's own Sort value. Bad column indexes are skipped, so Clear's
        /// single entry with column -1 leaves the list empty.
        /// </summary>
        internal virtual void ShowSortAt(List<SortFlags> orders, List<int> cols)
        {
            _lastSortedColumns = new List<Column>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (orders[i] != 0 || _lastSortedColumns.Count != 0)
                {
                    if (!IsBadCol(cols[i]))
                    {
                        _lastSortedColumns.Add(_cols[cols[i]]);

                        if (orders[i] != SortFlags.UseColSort)
                            _cols[cols[i]].Sort = orders[i];
                    }
                }
            }

            // Only the fixed rows are repainted, across all columns; without fixed rows nothing is
            // sent.
            if (_rows.Fixed > 0)
            {
                // tell the view to repaint the fixed rows
                int r1 = 0;
                int r2 = _rows.Fixed - 1;
                NotifyViews(GridChangedTypeEnum.RepaintRange, r1, -1, r2, -1);
            }
        }

        //---------------------------------------------
        // re-encapsulation of the _styles array

        // style access methods
        internal bool IsCellFixed(int row, int col)
        {
            // A cell is fixed when either its row or its column is fixed.
            return _rows.IsFixed(row) || _cols.IsFixed(col);
        }

        internal bool IsCellFrozen(int row, int col)
        {
            return _rows.IsFrozen(row) || _cols.IsFrozen(col);
        }

        internal bool IsFooter(int row)
        {
            return _rows[row].IsFooter;
        }

        internal bool IsGroupHeader(int row)
        {
            return _rows[row].IsGroupHeader;
        }

        internal bool IsCellFixedOrFrozen(int row, int col)
        {
            return IsCellFixed(row, col) || IsCellFrozen(row, col);
        }

        internal bool IsCellSelected(int row, int col)
        {
            return _selHandler.IsCellSelected(row, col);
        }

        internal bool IsCellCursor(int row, int col)
        {
            return _selHandler.IsCellCursor(row, col);
        }

        //---------------------------------------------
        // new, simpler style access methods

        internal Style GetStyle(CellStyleEnum s)
        {
            return _styles[s]._style;
        }

        /// <summary>
        /// Picks a base style: Fixed for any cell in a fixed row or column, then FrozenAlternate or
        /// Frozen, then Footer, then Alternate or Normal. Parity counts from the first scrollable
        /// row, so with one fixed row, row 1 gives (1-1)%2=0 and uses Alternate while row 2 uses
        /// Normal. A frozen footer row takes the frozen style. ComposeCustomStyle then layers the
        /// row, column and cell styles on top.
        /// </summary>
        internal virtual Style GetStyleDisplay(int row, int col)
        {
            Style sBase = null;
            if (IsCellFixed(row, col))
                sBase = GetStyle(CellStyleEnum.Fixed);
            else if (IsCellFrozen(row, col))
                sBase = ((row - _rows.Fixed) % 2) == 0
                    ? GetStyle(CellStyleEnum.FrozenAlternate)
                    : GetStyle(CellStyleEnum.Frozen);
            else if (IsFooter(row))
            {
                sBase = GetStyle(CellStyleEnum.Footer);
            }
            else
                sBase = ((row - _rows.Fixed) % 2) == 0
                    ? GetStyle(CellStyleEnum.Alternate)
                    : GetStyle(CellStyleEnum.Normal);

            return ComposeCustomStyle(sBase, row, col);
        }

        /// <summary>
        /// Builds the effective style chain from base to row style, then column style, then cell
        /// style. Each present style gets the previous result as parent through SetParent, and that
        /// call's result becomes the base for the next level. Scrollable rows use the column's
        /// _style and fixed rows its _styleFixed; scrollable columns use the row's _style and fixed
        /// columns its _styleFixed. Footer and group header rows skip the column style.
        /// </summary>
        internal virtual Style ComposeCustomStyle(Style sBase, int row, int col)
        {
            Style sNamed = GetCellStyle(row, col);
            Column c = _cols[col];
            string fieldName;

            // In multi-row layout a grid column can show different fields per row, so the column
            // whose style applies is looked up by the field name at this row and column when there
            // is one.
            if (this.MultiRowHelper.MultiRowEnabled && row >= _rows.Fixed)
            {
                fieldName = this.MultiRowHelper.GetFieldNameByPos(row, col);
                if (fieldName != null)
                    c = _cols[fieldName];
            }

            Style sCol = row >= _rows.Fixed ? c._style : c._styleFixed;
            Style sRow = col >= _cols.Fixed ? _rows[row]._style : _rows[row]._styleFixed;
            bool isFooter = IsFooter(row) || IsGroupHeader(row);
            if (sRow != null)
                sBase = sRow.SetParent(sBase, false);
            if (sCol != null && !isFooter)
                sBase = sCol.SetParent(sBase, false);
            if (sNamed != null)
                sBase = sNamed.SetParent(sBase, false);

            // Returns the most specific style present: the cell style, else the column style
            // unless it is missing or the row is a footer or group header, else the row style,
            // else the base. Example: a footer row with both a row style and a column style
            // returns the row style.
            return sNamed == null ? (sCol == null || isFooter ? (sRow == null ? sBase : sRow) : sCol) : sNamed;
        }

        //---------------------------------------------
        // helpers for accessing cell styles and additional grid properties

        internal virtual CellInfo GetCellInfo(int row, int col, bool create)
        {
            // Per-cell extras live in the row's _cellInfo list at the column's _dataIndex. The
            // list stays sparse and grows only when create is true. Example: _dataIndex 4 on a row
            // with no list creates five slots, with the new CellInfo at index 4 and nulls before
            // it.
            int index = _cols[col]._dataIndex;
            ArrayList cellInfo = _rows[row]._cellInfo;

            // cell is defined; return it
            if (cellInfo != null && index < cellInfo.Count && cellInfo[index] != null)
            {
                return (CellInfo)cellInfo[index];
            }

            // does not exist; create it if requested
            if (!create)
            {
                // Getters pass create=false, so reading a cell that has no extras allocates
                // nothing and returns null.
                return null;
            }

            // create array if one is not created
            if (cellInfo == null)
            {
                cellInfo = new ArrayList();
                _rows[row]._cellInfo = cellInfo;
            }

            // insert placeholders for unused columns
            while (cellInfo.Count <= index)
                cellInfo.Add(null);

            // insert new item and return it
            CellInfo ci = new CellInfo();
            // The new CellInfo is stored before it is returned, so the caller's changes to it
            // persist.
            cellInfo[index] = ci;
            return ci;
        }

        internal virtual Style GetCellStyle(int row, int col)
        {
            CellInfo ci = GetCellInfo(row, col, false);
            if (ci == null) return null;
            return ci._style;
        }

        /// <summary>
        /// Clearing with null never allocates. Setting the same style object is a no-op, and a real
        /// change sends StyleApplied for that cell.
        /// </summary>
        internal virtual void SetCellStyle(int row, int col, Style style)
        {
            CellInfo ci = GetCellInfo(row, col, style != null);
            if (ci != null && ci._style != style)
            {
                ci._style = style;
                NotifyViews(GridChangedTypeEnum.StyleApplied, row, col);
            }
        }

        /// <summary>
        /// Check state has two sources. When ShowValueAsCheck holds, it comes from the cell value
        /// coerced to the cell's data type: true is Checked, false is Unchecked, DBNull is Grayed,
        /// and anything else, including null, is Unchecked. Otherwise the stored CellInfo _check is
        /// returned, or None when the cell has no info.
        /// </summary>
        internal virtual CheckEnum GetCellCheck(int row, int col)
        {
            // CheckBox manipulated through data based on cell type
            if (ShowValueAsCheck(row, col))
            {
                object value = GetData(row, col);
                Type dataType = GetCellDataType(row, col);
                // DBNull in a bool column is kept as is rather than coerced, so such a cell
                // reports Grayed.
                value = (dataType == typeof(bool)
                    && Equals(value, DBNull.Value)) ?
                    DBNull.Value :
                    Types.Coerce(value, dataType, true);
                if (Equals(value, true))
                {
                    return CheckEnum.Checked;
                }
                else if (Equals(value, false))
                {
                    return CheckEnum.Unchecked;
                }
                else if (Equals(value, DBNull.Value))
                {
                    return CheckEnum.Grayed;
                }
                else
                {
                    return CheckEnum.Unchecked;
                }
            }

            CellInfo ci = GetCellInfo(row, col, false);
            if (ci == null) return CheckEnum.None;
            return ci._check;
        }

        /// <summary>
        /// For value-backed check boxes the state is written as data: the checked states store
        /// true, the unchecked states store false, and the grayed states store DBNull without
        /// coercion. If reading back gives the requested state, nothing more is stored. A TS state
        /// or None never reads back the same, because GetCellCheck returns only Checked, Unchecked
        /// or Grayed for such cells, so those states are also kept in CellInfo.
        /// </summary>
        internal virtual void SetCellCheck(int row, int col, CheckEnum check)
        {
            // a check box shown for the cell value changes the data, not the cell storage
            if (ShowValueAsCheck(row, col))
            {
                switch (check)
                {
                    case CheckEnum.Checked:
                    case CheckEnum.TSChecked:
                        SetData(row, col, true);
                        break;

                    case CheckEnum.Unchecked:
                    case CheckEnum.TSUnchecked:
                        SetData(row, col, false);
                        break;

                    case CheckEnum.Grayed:
                    case CheckEnum.TSGrayed:
                        SetData(row, col, DBNull.Value, false, true);
                        break;
                }

                // Example: Checked writes true, GetCellCheck returns Checked, and the method
                // returns here without touching CellInfo or repainting.
                if (GetCellCheck(row, col) == check)
                {
                    return;
                }
            }

            // Setting None never allocates; on a cell without info it simply returns.
            CellInfo ci = GetCellInfo(row, col, check != CheckEnum.None);
            if (ci == null) return;
            ci._check = check;
            NotifyViews(GridChangedTypeEnum.RepaintRange, row, col);
        }

        // Check if case control check-box instead of value to set
        internal bool ShowValueAsCheck(int row, int col)
        {
            // A cell shows its value as a check box only when its type is bool or bool?, it has no
            // data map, and its format has no ';'. A format with ';' is used by GetDataDisplay as
            // true;false text. On node rows the stored value must also really be a bool.
            Type dataType = GetCellDataType(row, col);
            if (dataType != typeof(bool) && dataType != typeof(bool?))
            {
                return false;
            }

            // Check if values in datamap
            if (GetCellDataMap(row, col) != null)
            {
                return false;
            }

            // Check Format contains ';'
            string format = GetCellFormat(row, col);
            // Example: a bool column with format "Yes;No" shows text through GetDataDisplay
            // instead of a check box.
            if (format.Length > 0 && format.IndexOf(';') > -1)
            {
                return false;
            }

            // Group row header
            if (_rows[row].IsNode)
            {
                // Group header rows show a check box only when their own value is a bool, so a
                // header holding a caption string or null keeps text.
                var dataValue = GetData(row, col);

                // only map bool groups
                if (dataValue == null || dataValue.GetType() != typeof(bool))
                {
                    return false;
                }
            }

            return true;
        }

        internal virtual Image GetCellImage(int row, int col)
        {
            CellInfo ci = GetCellInfo(row, col, false);
            if (ci == null) return null;
            return ci._image;
        }

        internal virtual void SetCellImage(int row, int col, Image img)
        {
            // Only a non-null image creates a CellInfo. A change sends RepaintRange rather than
            // StyleApplied, because only painting is affected.
            CellInfo ci = GetCellInfo(row, col, img != null);
            if (ci != null && ci._image != img)
            {
                ci._image = img;
                NotifyViews(GridChangedTypeEnum.RepaintRange, row, col);
            }
        }

        internal virtual object GetCellUserData(int row, int col)
        {
            CellInfo ci = GetCellInfo(row, col, false);
            if (ci == null) return null;
            return ci._userData;
        }

        internal virtual void SetCellUserData(int row, int col, object o)
        {
            // Stores without any notification; passing null on a cell without info allocates
            // nothing and returns.
            CellInfo ci = GetCellInfo(row, col, o != null);
            if (ci == null) return;
            ci._userData = o;
        }

        /// <summary>
        /// On a real change the whole grid is repainted, except while the view's _inBeforeEdit flag
        /// is set, when the new image is stored silently.
        /// </summary>
        internal Image ButtonImage
        {
            get { return _buttonImage; }
            set
            {
                if (!object.Equals(_buttonImage, value))
                {
                    _buttonImage = value;
                    if (!_view._inBeforeEdit)
                    {
                        NotifyViews(GridChangedTypeEnum.RepaintGrid);
                    }
                }
            }
        }

        //--------------------------------------------------------------------------
        #region ** data storage

        // return data at a given cell
        internal virtual object GetData(int row, int col)
        {
            // In the designer, scrollable cells show a sample that matches the column type: "abc"
            // for string or untyped, 123 for numeric, today for DateTime, true for bool. Any other
            // type shows its name after the first dot.
            if (_designerActive && row >= _rows.Fixed && col >= _cols.Fixed)
            {
                // If we are in the designer, and the cell is not fixed, then we return something from
                // the column's type to let the user know the column type.
                Type t = _cols[col].DataType;
                if ((t == typeof(string)) || (t == null))
                {
                    return "abc";
                }
                if (Types.IsNumeric(t))
                {
                    return 123d;
                }
                if (t == typeof(DateTime))
                {
                    return DateTime.Today;
                }
                if (t == typeof(bool))
                {
                    return true;
                }

                // Only the text up to the first dot is removed, so System.Guid gives "Guid" and
                // System.Drawing.Color gives "Drawing.Color".
                string s = t.ToString();
                int i = s.IndexOf('.');
                if (i > -1)
                {
                    s = s.Substring(i + 1);
                }
                return s;
            }

            // retrieve data from dataSource
            if (IsDataBound() && col >= _cols.Fixed && _rows[row].DataIndex > -1)
            {
                // Bound rows (DataIndex > -1) in scrollable columns read from the data source.
                // Fixed columns and unbound rows such as subtotal nodes fall through to local
                // storage even in a bound grid.
                return DataSource.GetData(row, col);
            }

            // retrieve data from grid storage
            if (!IsBadRowCol(row, col))
            {
                // A bad index, a row without a list, or a list shorter than the column's
                // _dataIndex all read as null instead of throwing.
                int i = _cols[col]._dataIndex;
                ArrayList cellData = _rows[row]._cellData;
                if (cellData != null && i < cellData.Count)
                    return cellData[i];
            }

            return null;
        }

        /// <summary>
        /// When the value is null and getCheck is set, a stored check state stands in: the checked
        /// states give true and the unchecked states give false, while Grayed and None leave null.
        /// ApplyFilters uses this so unbound check-box cells filter like bool values.
        /// </summary>
        internal virtual object GetData(int row, int col, bool getCheck)
        {
            object value = this.GetData(row, col);
            if (value == null && getCheck)
            {
                switch (GetCellCheck(row, col))
                {
                    case CheckEnum.Checked:
                    case CheckEnum.TSChecked:
                        {
                            value = true;
                            break;
                        }
                    case CheckEnum.Unchecked:
                    case CheckEnum.TSUnchecked:
                        {
                            value = false;
                            break;
                        }
                }
            }

            return value;
        }

        // set data at an existing cell
        internal virtual bool SetData(int row, int col, object data, bool coerce, bool throwInvalidCastException = true)
        {
            // Returns false when the bound source rejects the value or coercion fails. Scrollable
            // data rows of a bound grid write to the data source. Fixed cells, node and footer
            // rows, and every cell of an unbound grid are stored in the row's _cellData list.
            bool fixedCell = IsCellFixed(row, col);
            Row r = _rows[row];

            // check if there's a bound item that we can (and should) update
            if (IsDataBound() && !fixedCell && !r.IsNode && !r.IsFooter)
            {
                object currentData = GetData(row, col);
                // The same reference or an Equals match means nothing is written and no event is
                // sent.
                if (data == currentData || (data != null && data.Equals(currentData)))
                    return true;

                // A rejected write returns false without any notification.
                if (!DataSource.SetData(row, col, data))
                    return false;

                if (!IsBadRow(row) && !object.Equals(data, currentData))
                {
                    // make sure values are actually different before firing CellChanged event
                    object d1 = data;
                    object d2 = currentData;
                    // The new value is coerced to the old value's runtime type before the final
                    // comparison. If that gives an equal value, say text "5" written over int 5,
                    // no CellChanged is sent even though the source received the write.
                    if (d2 != null && !(d2 is DBNull))
                    {
                        d1 = Types.Coerce(data, d2.GetType(), true);
                    }
                    if (!Equals(d1, d2))
                    {
                        NotifyViews(GridChangedTypeEnum.CellChanged, row, col);
                    }
                }
                return true;
            }

            // OK, we're not bound, we're fixed or node row, so just modify the local cell array
            Column c = _cols[col];

            // unless data is null, coerce to the right type for this cell
            if (coerce)
            {
                // The target type comes from the cell's display style; an untyped or object-typed
                // cell stores the value as given.
                Type dataType = GetCellDataType(row, col);
                if (dataType != null && dataType != typeof(object))
                {
                    // empty cells
                    if (data == null || data.ToString().Length == 0)
                    {
                        // Empty input (null or empty text) depends on the column. String columns
                        // get "" unless AllowNull, which keeps the input. AllowNull columns and
                        // reference types get null. Other value types get their default from
                        // Activator, for example 0 for int or false for bool.
                        if (dataType == typeof(string))
                        {
                            if (!c.AllowNull) // GridView compatibility
                                data = String.Empty;
                        }
                        else if (c.AllowNull || !c.IsValueType())
                            data = null;
                        else
                            data = Activator.CreateInstance(dataType);
                    }

                    // regular case
                    else
                    {
                        // A null result is treated as a failed coercion, reached when
                        // throwInvalidCastException is false. Nothing is stored and false is
                        // returned.
                        data = Types.Coerce(data, dataType, throwInvalidCastException);

                        // if coercion failed, return false
                        if (data == null)
                            return false;
                    }
                }
            }

            // fill cell in array, normalize storage (null if empty)
            int index = c._dataIndex;
            // A row without a list stays unallocated while only nulls are stored, so empty rows
            // cost no memory.
            ArrayList cellData = r._cellData;
            if (cellData == null)
            {
                if (data == null)
                {
                    // nothing to do with empty cells until the array is generated
                    return true;
                }
                // Created with room for every column, then padded with nulls up to the target
                // slot.
                cellData = new ArrayList(_cols.Count);
                r._cellData = cellData;
            }
            else if (cellData.Capacity < _cols.Count)
            {
                // Raising the capacity of an existing list avoids repeated growth when later
                // columns are filled.
                cellData.Capacity = _cols.Count;
            }

            // insert placeholders for unused columns
            while (cellData.Count <= index)
                cellData.Add(null);

            // check if we're not changing anything (no need to notify then)
            if (data == null && cellData[index] == null)
            {
                return true;
            }
            // Equal values are not rewritten and send no CellChanged; the identical-null case
            // returns just above.
            if (data != null && cellData[index] != null && data.Equals(cellData[index]))
                return true;

            // set value
            cellData[index] = data;

            // notify grid that things changed
            NotifyViews(GridChangedTypeEnum.CellChanged, row, col);
            return true;
        }

        // set data with coercion
        internal virtual bool SetData(int row, int col, object data)
        {
            return SetData(row, col, data, true, true);
        }

        /// <summary>
        /// Also reports the check state and the image to paint. Image precedence runs from the
        /// cell's own image, to an Image value in an image-typed cell, whose text is then empty, to
        /// the image map. An image from the map hides the text only when the Display attribute is
        /// ImageOnly.
        /// </summary>
        internal virtual string GetDataDisplay(int row, int col, out Image img, out CheckEnum chk)
        {
            chk = GetCellCheck(row, col);

            img = GetCellImage(row, col);
            if (img == null)
            {
                // Image-typed cells with no Image value, for example null, fall through to the
                // image map and then to normal text.
                if (typeof(Image).IsAssignableFrom(GetCellDataType(row, col)))
                {
                    img = GetData(row, col) as Image;
                    if (img != null)
                    {
                        return string.Empty;
                    }
                }
            }
            if (img == null)
            {
                // Skipped when an earlier source already gave an image, so the map never overrides
                // the cell's own image.
                img = GetCellImageFromMap(row, col);
                if (img != null)
                {
                    if (!GetCellImageWithText(row, col))
                    {
                        return string.Empty;
                    }
                }
            }

            return GetDataDisplay(row, col);
        }

        /// <summary>
        /// Produces a cell's text. Null gives empty. A data map translates the value, strings are
        /// returned unformatted, and DBNull gives empty. Without a format a TypeConverter converts
        /// in the current culture; with one, bool values, date columns and IFormattable values are
        /// handled separately. Any failure ends in ToString.
        /// </summary>
        internal virtual string GetDataDisplay(int row, int col)
        {
            object data = GetData(row, col);

            // if empty, return empty string
            if (data == null)
            {
                return string.Empty;
            }

            // map data
            IDictionary map = GetCellDataMap(row, col);
            if (data != null && map != null)
            {
                // Multi-column maps return their display value directly, skipping formatting even
                // for non-string results.
                IC1MultiColumnDictionary mcd = map as IC1MultiColumnDictionary;
                if (mcd != null)
                {
                    return mcd.GetDisplayValue(data);
                }
                // A plain map replaces the value only when it has a non-null entry. Lookups that
                // throw are ignored, so the raw value is shown.
                try
                {
                    object display = map[data];
                    if (display != null)
                    {
                        data = display;
                    }
                }
                catch
                {
                }
            }

            // if only strings, no need to format
            if (data is string)
            {
                // Strings, including mapped display strings, are returned as is and never
                // formatted.
                return (string)data;
            }

            // if empty type, return empty string
            if (data == DBNull.Value || data == null)
            {
                return string.Empty;
            }

            // format or just convert to string
            string format = GetCellFormat(row, col);
            if (format == null || format.Length == 0)
            {
                // NOTE: TypeConverter for string must come first since many types
                // allow conversion to string, but then won't let you convert back
                // from the string version!.
                TypeConverter cvt = TypeDescriptor.GetConverter(data.GetType());
                // When the data source has a property named like this column, that property's
                // converter replaces the type's default converter.
                GridDataSource ds = this.DataSource;
                System.ComponentModel.PropertyDescriptor pd = ds?._props?[_cols[col].Name];
                if (pd != null)
                {
                    cvt = pd.Converter;
                }
                if (cvt != null && cvt.CanConvertTo(typeof(string)))
                {
                    try
                    {
                        ITypeDescriptorContext c = null;
                        // With an actual data source, the row's data object is passed as converter
                        // context when it is an ITypeDescriptorContext; otherwise the context
                        // stays null.
                        if (ds?.GetDataSource() != null)
                        {
                            c = ds.GetDataObject(row) as ITypeDescriptorContext;
                        }
                        return (string)cvt.ConvertToString(c, CultureInfo.CurrentCulture, data);
                    }
                    catch (NotSupportedException)
                    {
                        // fall through
                    }
                }
                return data.ToString();
            }
            else
            {
                try
                {
                    // support only true and false indication may see which better syntax to be used               
                    if (data is bool && format.IndexOf(";") > -1)
                    {
                        // A format with ';' splits into true and false texts. For example,
                        // "Yes;No" shows "Yes" for true and "No" for false; parts after the second
                        // are ignored.
                        return format.Split(';')[(bool)data ? 0 : 1];
                    }
                    // A value in a DateTime column that is not a DateTime, such as text, is shown
                    // with ToString instead of being formatted.
                    if (_cols[col].DataType == typeof(DateTime) && !(data is DateTime))
                    {
                        // value in a date column is not a date, don't apply the format
                        return data.ToString();
                    }
                    IFormattable formattable = data as IFormattable;
                    if (formattable != null)
                    {
                        return formattable.ToString(format, CultureInfo.CurrentCulture);
                    }
                }
                catch
                {
                }
                // Reached when the value is not IFormattable or when formatting threw, for example
                // on a bad format string.
                return data.ToString();
            }
        }

        // cell properties
        internal Type GetCellDataType(int row, int col)
        {
            // An object type is reported as null, so callers treat "any type" the same as untyped
            // and skip coercion.
            Type t = (Type)GetStyleDisplay(row, col).GetAttribute(StyleElements.DataType);
            return t == typeof(object) ? null : t;
        }

        internal string GetCellFormat(int row, int col)
        {
            return GetStyleDisplay(row, col).GetAttribute(StyleElements.Format) as string;
        }

        internal string GetCellComboList(int row, int col)
        {
            // An empty per-cell list counts as absent, so the grid-wide _comboList applies.
            string s = GetStyleDisplay(row, col).GetAttribute(StyleElements.ComboList) as string;
            return (s != null && s.Length > 0) ? s : _comboList;
        }

        internal string GetCellEditMask(int row, int col)
        {
            string s = GetStyleDisplay(row, col).GetAttribute(StyleElements.EditMask) as string;
            return (s != null && s.Length > 0) ? s : _editMask;
        }

        internal IDictionary GetCellDataMap(int row, int col)
        {
            return GetStyleDisplay(row, col).GetAttribute(StyleElements.DataMap) as IDictionary;
        }

        internal IDictionary GetCellImageMap(int row, int col)
        {
            return GetStyleDisplay(row, col).GetAttribute(StyleElements.ImageMap) as IDictionary;
        }

        /// <summary>
        /// Looks up the cell's value in the style's image map. A null or DBNull value, or a value
        /// with no entry, falls back to the entry stored under string.Empty.
        /// </summary>
        internal Image GetCellImageFromMap(int row, int col)
        {
            IDictionary map = GetCellImageMap(row, col);
            if (map == null)
            {
                return null;
            }

            object key = GetData(row, col);
            if (key != null && key != DBNull.Value && map.Contains(key))
            {
                return (Image)map[key];
            }

            return (Image)map[string.Empty];
        }

        internal bool GetCellImageWithText(int row, int col)
        {
            // Only ImageOnly hides text; every other Display value keeps the text beside a mapped
            // image.
            DisplayEnum e = (DisplayEnum)GetStyleDisplay(row, col).GetAttribute(StyleElements.Display);
            return (e != DisplayEnum.ImageOnly);
        }

        internal Control GetCellEditor(int row, int col)
        {
            return GetStyleDisplay(row, col).GetAttribute(StyleElements.Editor) as Control;
        }
        #endregion

        //--------------------------------------------------------------------------
        #region ** clip board

        internal void ClearCell(int row, int col, ClearFlags clear)
        {
            // Clears the parts chosen by flags for one cell and ignores cells outside the grid.
            // Content clearing sets unbound values to null without coercion, so a non-nullable
            // type does not turn into a default value; bound values are left alone. It also
            // removes the cell's image and stored check state.
            if (!IsBadRowCol(row, col))
            {
                if ((clear & ClearFlags.Content) != 0)
                {
                    if (!this.IsDataBound())
                    {
                        if (GetData(row, col) != null)
                        {
                            SetData(row, col, null, false);
                        }
                    }

                    // get rid of other stuff in cell
                    SetCellImage(row, col, null);
                    SetCellCheck(row, col, CheckEnum.None);
                }
                if ((clear & ClearFlags.UserData) != 0)
                {
                    SetCellUserData(row, col, null);
                }
                if ((clear & ClearFlags.Style) != 0)
                {
                    SetCellStyle(row, col, null);
                }
            }
        }

        /// <summary>
        /// Clears a range inside an UpdateCount batch and resets all sort indicators first. When
        /// the count returns to zero, one GridChanged is sent, and the explicit one after the
        /// finally block follows. A (-1,-1,0,0) style range is normalized first.
        /// </summary>
        internal void Clear(ClearFlags flags, CellRange rg)
        {
            // No flags means nothing changes, so no batch and no notification.
            if (flags == (ClearFlags)0)
                return;

            try
            {
                UpdateCount++;
                // A single entry with order None and column -1 leaves LastSortedColumns empty and
                // repaints the fixed rows, removing sort glyphs.
                ShowSortAt(new List<SortFlags>() { SortFlags.None }, new List<int>() { -1 });
                rg.Normalize(); // range can be (-1, -1, 0, 0)

                // clear entire rows and columns
                ClearFlags rcFlags = flags & ~ClearFlags.Content; // clear content at the cell level
                // Whole rows and columns get every flag except Content; content is cleared per
                // cell below. Rows and columns are handled only when the range starts inside the
                // grid.
                if (rcFlags != 0)
                {
                    if (rg.r1 < _rows.Count)
                    {
                        for (int r = rg.r1; r <= rg.r2; r++)
                            _rows[r].Clear(rcFlags);
                    }
                    if (rg.c1 < _cols.Count)
                    {
                        for (int c = rg.c1; c <= rg.c2; c++)
                        {
                            // When content is cleared, each column in the range also loses its
                            // filter setting and sort flag.
                            if ((flags & ClearFlags.Content) != 0)
                            {
                                _cols[c].AllowFiltering = AllowFiltering.Default;
                                _cols[c].Sort = SortFlags.None;
                            }
                            _cols[c].Clear(rcFlags);
                        }
                    }
                }

                // clear each cell
                if (rg.r1 < _rows.Count && rg.c1 < _cols.Count)
                {
                    // Every cell of the range goes through ClearCell, which skips indexes outside
                    // the grid.
                    int r;
                    int c;
                    for (r = rg.r1; r <= rg.r2; r++)
                        for (c = rg.c1; c <= rg.c2; c++)
                            ClearCell(r, c, flags);
                }

                // remove unreferenced styles when clearing them
                if ((flags & ClearFlags.Style) != 0)
                {
                    // After cell styles are cleared, styles no longer used by any cell are removed
                    // from the collection.
                    _styles.ClearUnused();
                }
            }
            finally
            {
                UpdateCount--;
            }
            NotifyViews(GridChangedTypeEnum.GridChanged);
        }


        /// <summary>
        /// With sysSep the fixed '\r' for rows and '\t' for columns are used; otherwise index 1 of
        /// _clipSeparators for rows and index 0 for columns.
        /// </summary>
        internal char GetClipSeparator(bool row, bool sysSep)
        {
            if (!sysSep)
                return _clipSeparators[row ? 1 : 0];
            return (row) ? '\r' : '\t';
        }

        /// <summary>
        /// Builds clipboard text for whole selected rows, always spanning every scrollable column.
        /// Header modes first add all fixed rows. Row headers are added inside AppendRowClipRange
        /// for modes that include them. The Disabled mode returns empty text.
        /// </summary>
        internal string GetClipSelRows(ClipboardCopyModeEnum clipboardCopyMode, bool sysSep)
        {
            if (clipboardCopyMode == ClipboardCopyModeEnum.Disabled)
            {
                return string.Empty;
            }

            // System mode joins rows with CR LF, even though GetClipSeparator reports only '\r';
            // custom mode uses the single configured row character.
            string sep = sysSep ? "\r\n" : GetClipSeparator(true, sysSep).ToString(CultureInfo.CurrentCulture);
            char sepC = GetClipSeparator(false, sysSep);
            StringBuilder sb = new StringBuilder();

            if (clipboardCopyMode == ClipboardCopyModeEnum.DataAndAllHeaders ||
                clipboardCopyMode == ClipboardCopyModeEnum.DataAndColumnHeaders)
            {
                for (int r = 0; r < _rows.Fixed; r++)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(sep);
                    }
                    // choose all regardless of column headers or VisibleOnly set
                    AppendRowClipRange(sb, r, _cols.Fixed, _cols.Count - 1, clipboardCopyMode, sepC);
                }
            }

            // The loop starts at 0, so fixed rows marked Selected are copied again as data.
            for (int r = 0; r < _rows.Count; r++)
            {
                if (_rows[r].Selected)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(sep);
                    }
                    // choose all regardless of column headers
                    AppendRowClipRange(sb, r, _cols.Fixed, _cols.Count - 1, clipboardCopyMode, sepC);
                }
            }

            return sb.ToString();
        }

        internal string GetClipRange(CellRange range, ClipboardCopyModeEnum clipboardCopyMode, bool sysSep, bool allColumns = true)
        {
           return GetClipRange(new List<CellRange>() { range }, clipboardCopyMode, sysSep, allColumns);
        }

        /// <summary>
        /// Builds clipboard text for one or more ranges. Multiple ranges work in two layouts: side
        /// by side when they share rows, joined by column separators in left-to-right order, or
        /// stacked when they share columns, in top-to-bottom order with each row emitted once. Any
        /// other layout falls back to the selection handler's own clip range. Hidden rows are
        /// skipped, as are hidden columns when allColumns is false.
        /// </summary>
        internal string GetClipRange(IList<CellRange> ranges, ClipboardCopyModeEnum clipboardCopyMode, bool sysSep, bool allColumns = true)
        {
            if (ranges.Count == 0 || clipboardCopyMode == ClipboardCopyModeEnum.Disabled)
                return string.Empty;

            string rowSep = sysSep ? "\r\n" : GetClipSeparator(true, sysSep).ToString(CultureInfo.CurrentCulture);
            char colSep = GetClipSeparator(false, sysSep);

            StringBuilder sb = new StringBuilder();

            // except r2/c2 may be -1 when range extends to the whole grid
            CellRange r = ranges[0].GetNormalized();
            // The layout is decided from the first two ranges only: the same top and bottom row
            // means side by side.
            bool allColsAllRows = false;
            if (ranges.Count > 1)
            {
                var r2 = ranges[1].GetNormalized();
                allColsAllRows = r2.r1 == r.r1 && r2.r2 == r.r2;
            }

            if (clipboardCopyMode == ClipboardCopyModeEnum.DataAndAllHeaders ||
                clipboardCopyMode == ClipboardCopyModeEnum.DataAndColumnHeaders)
            {
                for (int i = 0; i < _rows.Fixed; i++)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(rowSep);
                    }
                    // In side-by-side layout each header row walks the ranges left to right. Only
                    // the first range gets row headers, the others are passed as DataOnly, and
                    // appendedCols keeps overlapping columns from being written twice.
                    if (allColsAllRows)
                    {
                        var ordRanges = ranges.OrderBy(x => x.LeftCol).ToList();
                        
                        List<int> appendedCols = new List<int>();
                        foreach (var or in ordRanges)
                        {
                            if (or == ordRanges.First())
                            {
                                AppendRowClipRange(sb, i, or.LeftCol, or.RightCol, clipboardCopyMode, colSep, allColumns, appendedCols);
                            }
                            else
                            {
                                // only headers once
                                AppendRowClipRange(sb, i, or.LeftCol, or.RightCol, ClipboardCopyModeEnum.DataOnly, colSep, allColumns, appendedCols);
                            }
                            if (or != ordRanges.Last())
                            {
                                sb.Append(colSep);
                            }
                        }
                    }
                    else
                    {
                        // In single or stacked layout each header row spans the first range's
                        // columns.
                        AppendRowClipRange(sb, i, r.LeftCol, r.RightCol, clipboardCopyMode, colSep, allColumns);
                    }
                }
            }

            if (ranges.Count == 1 || allColsAllRows)
            {
                // Rows come from the first range; the view decides visibility, so hidden rows
                // leave no line.
                for (int ri = r.r1; ri <= r.r2; ri++)
                {
                    if (_view.Rows[ri].Visible)
                    {
                        // The ri > r.r1 test adds a row separator even when earlier rows produced
                        // no text, so row positions are kept.
                        if (sb.Length > 0 || ri > r.r1)
                        {
                            sb.Append(rowSep);
                        }

                        var ordRanges = ranges.OrderBy(x => x.LeftCol).ToList();
                       
                        List<int> appendedCols = new List<int>();
                        foreach (var or in ordRanges)
                        {
                            // Any invalid range makes the whole result empty.
                            if (!or.IsValid)
                                return string.Empty;

                            or.Normalize();

                            // for now, just copy current selection
                            if (or.r1 != r.r1 || or.r2 != r.r2)
                                return GetClipRange(_selHandler.GetClipRange(), clipboardCopyMode, sysSep, allColumns);
                            
                            // Row headers go only with the first range, compared after
                            // normalizing. Modes without row headers pass through unchanged,
                            // because their column headers were already written above.
                            if (or == ordRanges.First().GetNormalized() || (clipboardCopyMode != ClipboardCopyModeEnum.DataAndAllHeaders && clipboardCopyMode != ClipboardCopyModeEnum.DataAndRowHeaders))
                            {
                                AppendRowClipRange(sb, ri, or.LeftCol, or.RightCol, clipboardCopyMode, colSep, allColumns, appendedCols);
                            }
                            else
                            {
                                // only headers once
                                AppendRowClipRange(sb, ri, or.LeftCol, or.RightCol, ClipboardCopyModeEnum.DataOnly, colSep, allColumns, appendedCols);

                            }
                            // The column separator goes between ranges, never after the last one.
                            if (or != ordRanges.Last().GetNormalized())
                            {
                                sb.Append(colSep);
                            }
                        }
                    }
                }
            }
            else
            {
                // Stacked layout: ranges are taken in top-row order, and appendedRows remembers
                // rows already written.
                var ordRanges = ranges.OrderBy(x => x.TopRow).ToList();
                List<int> appendedRows = new List<int>();

                foreach (var or in ordRanges)
                {
                    if (!or.IsValid)
                        return string.Empty;

                    or.Normalize();

                    // for now, just copy current selection
                    if (or.c1 != r.c1 || or.c2 != r.c2)
                        return GetClipRange(_selHandler.GetClipRange(), clipboardCopyMode, sysSep, allColumns);

                    for (int j = or.r1; j <= or.r2; j++)
                    {
                        if (_view.Rows[j].Visible)
                        {
                            var row = j;
                            // Rows already written by an earlier, overlapping range are skipped.
                            // For example, ranges over rows 1-3 and 2-5 write rows 1 through 5
                            // once each.
                            if (appendedRows.Any(x => x == row))
                            {
                                continue;
                            }

                            if (sb.Length > 0 || j > r.r1)
                            {
                                sb.Append(rowSep);
                            }
                            AppendRowClipRange(sb, j, or.LeftCol, or.RightCol, clipboardCopyMode, colSep, allColumns);
                            appendedRows.Add(j);
                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Appends one row of cells. In modes with row headers the fixed columns come first,
        /// followed by a column separator when any fixed column exists, and then columns
        /// col1..col2. When appendedColumns is given, columns already listed are skipped and the
        /// data columns written are recorded.
        /// </summary>
        private void AppendRowClipRange(StringBuilder sb, int row, int col1, int col2, ClipboardCopyModeEnum clipboardCopyMode, char colSep, bool allColumns = true, IList<int> appendedColumns = null)
        {
            if (clipboardCopyMode == ClipboardCopyModeEnum.DataAndAllHeaders ||
                clipboardCopyMode == ClipboardCopyModeEnum.DataAndRowHeaders)
            {
                for (int c = 0; c < _cols.Fixed; c++)
                {
                    // The non-short-circuit | evaluates both sides; a hidden column is still
                    // copied when allColumns is true.
                    if (_cols[c].IsVisible | allColumns)
                    {
                        if (appendedColumns != null && appendedColumns.Any(x => x == c))
                        {
                            continue;
                        }
                        
                        if (c > 0)
                        {
                            sb.Append(colSep);
                        }
                        sb.Append(GetDataClip(row, c));
                    }
                }
                // Separates the header block from the data cells that follow.
                if (_cols.Fixed > 0)
                {
                    sb.Append(colSep);
                }
            }

            for (int c = col1; c <= col2; c++)
            {
                if (_cols[c].IsVisible | allColumns)
                {
                    if (appendedColumns != null && appendedColumns.Any(x => x == c))
                    {
                        continue;
                    }

                    // No separator goes before col1 itself; callers add separators between rows
                    // and between ranges.
                    if (c > col1)
                    {
                        sb.Append(colSep);
                    }
                    sb.Append(GetDataClip(row, c));
                    if (appendedColumns != null)
                    {
                        appendedColumns.Add(c);
                    }
                }
            }
        }

        // replace spaces
        private string GetDataClip(int row, int col)
        {
            // Uses the display text with CR LF, CR, LF and tab each turned into a single space, so
            // a cell cannot introduce the default row or column separators. CR LF is replaced
            // first so it becomes one space, not two. For example, "a\r\nb\tc" becomes "a b c".
            string s = GetDataDisplay(row, col);
            string[] test = { "\r\n", "\r", "\n", "\t" };
            foreach (string sTest in test)
            {
                if (s.IndexOf(sTest) > -1)
                {
                    s = s.Replace(sTest, " ");
                }
            }
            return s;
        }

        /// <summary>
        /// Pastes text into rg, split first by the row separator and then by the column separator,
        /// and ignores text beyond the range. It returns the rows pasted as Height and the widest
        /// column count as Width. With force or no view, each cell is set directly with coercion.
        /// Otherwise only cells with an editor change, through the view's before-edit, validate and
        /// after-edit steps, so edit events and cancellation apply.
        /// </summary>
        internal Size SetClipRange(C1FlexGridBase view, CellRange rg, string s, bool sysSep, 
            bool force, bool skipLastEmptyRow, bool throwInvalidCastException = true)
        {
            rg.Normalize();
            char rowSep = GetClipSeparator(true, sysSep);
            char colSep = GetClipSeparator(false, sysSep);

            Size clipped = new Size(0, 0);

            string[] rows = s.Split(rowSep);
            List<RowCol> rcRows = new List<RowCol>();
            // Row objects are captured first, and each row's current Index is read when it is
            // processed, so every paste targets the same row object even if earlier pastes change
            // row positions.
            for (int row = 0; row < rows.Length && rg.r1 + row <= rg.r2; row++)
            {
                rcRows.Add(_rows[rg.r1 + row]);
            }
            for (int row = 0; row < rows.Length && rg.r1 + row <= rg.r2; row++)
            {
                int r = rcRows[row].Index;

                // ignore \r followed by \n
                string rowclip = rows[row];
                // With '\r' as separator, CR LF text leaves a leading '\n' on every row after the
                // first, and it is dropped here. For example, "a\r\nb" splits into "a" and "\nb",
                // which becomes "b".
                if (rowSep == '\r' && rowclip.Length > 0 && rowclip[0] == '\n')
                {
                    rowclip = rowclip.Substring(1);
                }
                
                // if skip last empty row specified and row is empty string, skip 
                if ((skipLastEmptyRow & sysSep) && rowclip.Length == 0 && (row == rows.Length - 1) && s.IndexOf(rowSep) > -1)
                    break;

                // the current row displays data 
                clipped.Height++;

                string[] cols = rowclip.Split(colSep);
                for (int col = 0; col < cols.Length && rg.c1 + col <= rg.c2; col++)
                {
                    // Empty column text becomes null, which SetData stores as "" in non-nullable
                    // string columns, null in nullable ones, or a default value.
                    string clip = (cols[col].Length == 0) ? null : cols[col];
                    if (force || view == null)
                    {
                        SetData(r, rg.c1 + col, clip);
                    }
                    else if (view.CellHasEditor(r, rg.c1 + col))
                    {
                        // apply clip as if edited interactively
                        RowColEventArgs ee = new RowColEventArgs(r, rg.c1 + col);
                        // The before-edit handler can cancel, in which case this cell is left
                        // unchanged but still counts toward the width.
                        view.OnBeforeEdit(ee);
                        if (!ee.Cancel)
                        {
                            if (view.OnStartAndValidateEdit(ee))
                            {
                                // pasting into the blank new row starts adding a new row
                                bool isNewRow = false;
                                // Pasting into the new-row placeholder notifies the add-new
                                // handler before the write and again after a successful one.
                                if (view.Rows[ee.Row].IsNew)
                                {
                                    isNewRow = true;
                                    view.AddNewHandler.SetDataEdit(ee.Row, ee.Col);
                                    view.AddNewHandler.TryAddNew();
                                }

                                bool setData = false;
                                // With a data map, the pasted text is matched against each entry's
                                // display text or key text, and the key is stored. For example,
                                // map {1:"Yes"} with "Yes" or "1" stores 1. Unmatched empty text
                                // is written as is, and unmatched non-empty text leaves the cell
                                // unchanged.
                                IDictionary map = GetCellDataMap(ee.Row, ee.Col);
                                if (map != null)
                                {
                                    IC1MultiColumnDictionary mcd = map as IC1MultiColumnDictionary;
                                    foreach (object key in map.Keys)
                                    {
                                        object display = (mcd != null) ? mcd.GetDisplayValue(key) : map[key];
                                        if (object.Equals(clip, display)
                                            || object.Equals(clip, key.ToString()))
                                        {
                                            setData = SetData(ee.Row, ee.Col, key);
                                            break;
                                        }
                                    }
                                    if (!setData && string.IsNullOrEmpty(clip))
                                    {
                                        setData = SetData(ee.Row, ee.Col, clip);
                                    }
                                }
                                if (map == null)
                                {
                                    // Without a map the text is coerced to the cell type;
                                    // throwInvalidCastException decides whether a bad value throws
                                    // or just returns false.
                                    setData = SetData(ee.Row, ee.Col, clip, true, throwInvalidCastException);
                                }

                                // finish auto-adding new row if needed
                                if (setData && isNewRow)
                                {
                                    view.AddNewHandler.SetDataEdit(ee.Row, ee.Col);
                                }

                                // The after-edit step runs even when the value was not stored,
                                // once editing had started.
                                view.OnAfterEdit(ee);
                            }
                        }
                    }

                    // update width of area being modified
                    if (col + 1 > clipped.Width)
                    {
                        // Width counts column pieces within the range, including cells skipped for
                        // having no editor.
                        clipped.Width = col + 1;
                    }
                }
            }

            return clipped;
        }
        #endregion
        #region ** Filter & Search

        // apply filters to the grid
        internal void ApplyFilters(bool filterOn, bool ignoreDiacritics)
        {
            // see if anything actually changed
            bool changed = false;

            // apply filters to rows
            for (int r = _rows.Fixed; r < _rows.Count; r++)
            {
                // it is always visible when filters are unset
                Row row = _rows[r];
                // Rows start visible. New, node and footer rows, and all rows when filterOn is
                // false, stay visible. Otherwise the first column filter that rejects the row's
                // value hides it. The value is read with the check-state fallback, translated
                // through the column's DataMap, and stripped of diacritics if requested.
                bool visible = true;

                // or when the row is special
                if (filterOn && !row.IsNew && !row.IsNode && !row.IsFooter)
                {
                    // apply filters to columns, stop when it doesn't match
                    for (int c = 0; c < _cols.Count; c++)
                    {
                        // get column filter
                        IC1ColumnFilter filter = _cols[c].ActiveFilter;

                        // no filter? just ignore it
                        if (filter != null)
                        {
                            // get data value, apply map or diacritics if necessary
                            object value = GetData(r, c, true);
                            // The filter tests the map's entry for the value, the text the user
                            // sees, rather than the stored key.
                            IDictionary map = _cols[c].DataMap;
                            if (map != null && value != null)
                            {
                                value = map[value];
                            }
                            if (ignoreDiacritics && value is string)
                            {
                                value = NormalizeDiacritics((string)value);
                            }

                            // if filter does not apply, row is not visible, don't even bother to test other filters
                            if (!filter.Apply(value))
                            {
                                visible = false;
                                break;
                            }
                        }
                    }
                }

                // see if visibility changed (ignore InvisibleBySearch rows)
                if (row.Visible != visible && !row.InvisibleBySearch)
                {
                    // Rows hidden by search keep their current visibility flag; InvisibleByFilter
                    // is still updated for them, so ResetSearchedRows knows not to show them.
                    changed = true;
                    row.SetFlags(RowColFlags.Invisible, !visible);
                }

                // store filtering information in the row
                row.InvisibleByFilter = !visible;
            }

            // notify grid that things changed
            if (changed)
            {
                // The notification is sent once, and only when at least one row changed
                // visibility.
                _rows.SetDirty();
                NotifyViews(GridChangedTypeEnum.GridChanged);
            }
        }

        /// <summary>
        /// Decomposes to FormD, drops non-spacing marks and recomposes to FormC, so "café" becomes
        /// "cafe" and "Ñ" becomes "N".
        /// </summary>
        private static string NormalizeDiacritics(string text)
        {
            // normalize, then remove all non-spacing marks.
            text = text.Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(text[i]) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(text[i]);
                }
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        // apply search to grid
        internal SearchCriterion ApplySearch(string search,
            bool highlight, bool filter, bool searchOnlyVisibleColumns, bool searchOnlyVisibleRows)
        {
            // see if anything actually changed
            bool changed = false;

            // unpack and store search criteria
            SearchCriterion sri = null;
            // A null or empty search removes all search hiding. Otherwise the text is parsed into
            // a SearchCriterion. Rows are hidden only when it asks for filtering; without
            // filtering, search hiding is reset and the criterion is still returned.
            if (!string.IsNullOrEmpty(search))
            {
                sri = new SearchCriterion(search,
                    highlight, filter, searchOnlyVisibleColumns);

                // when we are filtering rows, maybe we need to handle search
                if (sri.Filter)
                {
                    // convert specific search expressions to column indices
                    List<KeyValuePair<int, string>> allBoundCol = new List<KeyValuePair<int, string>>();
                    List<KeyValuePair<int, string>> noneBoundCol = new List<KeyValuePair<int, string>>();
                    // Column-restricted terms: AllCol terms must occur in their named column and
                    // NoneCol terms must not. Names that do not resolve to a column are dropped,
                    // and the lists are resolved once rather than per row.
                    for (int i = 0; i < sri.AllCol.Count; i++)
                    {
                        int c = _cols.GetIndexOfColumn(sri.AllCol[i].Key, false, 0, false);
                        if (c != -1)
                        {
                            allBoundCol.Add(new KeyValuePair<int, string>(c, sri.AllCol[i].Value));
                        }
                    }
                    for (int i = 0; i < sri.NoneCol.Count; i++)
                    {
                        int c = _cols.GetIndexOfColumn(sri.NoneCol[i].Key, false, 0, false);
                        if (c != -1)
                        {
                            noneBoundCol.Add(new KeyValuePair<int, string>(c, sri.NoneCol[i].Value));
                        }
                    }

                    // apply filters to rows, no need to recalculate values on every row
                    for (int r = _rows.Fixed; r < _rows.Count; r++)
                    {
                        // Only scrollable rows are searched; fixed rows never change visibility
                        // here.
                        Row row = _rows[r];

                        // when InvisibleBySearch row is visible and we are can't see new rows we must skip this row
                        // because we don't know if the row would match all criteria from search without recalculation
                        if ((searchOnlyVisibleRows && !row.Visible && !row.InvisibleBySearch))
                        {
                            // With searchOnlyVisibleRows, rows hidden for another reason (filter
                            // or explicit) are left untouched, while rows hidden only by search
                            // are searched again.
                            continue;
                        }

                        // prepend with matching row-restricted values
                        bool? visible = null;

                        // Any column-restricted term missing from its column's text
                        // (case-insensitive, invariant culture) hides the row at once.
                        for (int c = 0; c < allBoundCol.Count; c++)
                        {
                            if (GetDataDisplay(r, allBoundCol[c].Key).IndexOf(allBoundCol[c].Value, StringComparison.InvariantCultureIgnoreCase) == -1)
                            {
                                visible = false;
                                break;
                            }
                        }

                        if (visible == null)
                        {
                            // Checked only when no required term failed; any forbidden term
                            // present in its column hides the row.
                            for (int c = 0; c < noneBoundCol.Count; c++)
                            {
                                if (GetDataDisplay(r, noneBoundCol[c].Key).IndexOf(noneBoundCol[c].Value, StringComparison.InvariantCultureIgnoreCase) != -1)
                                {
                                    visible = false;
                                    break;
                                }
                            }
                        }

                        // create a copy of search criterion when row not contains col restricted data
                        var crit = new List<string>(sri.All);
                        // crit starts as a copy of the 'And' terms, and each column's text removes
                        // the terms it contains. Terms still left at the last searched column hide
                        // the row. orFound starts true when there are no 'Or' terms, so that test
                        // passes. Example: terms "red" and "car" over "red bike" and "blue car"
                        // are all found, so the row stays.
                        bool orFound = sri.Any.Count == 0;

                        // apply filters to column displays, stop when it contains
                        if (visible == null)
                        {
                            // lastI is the last column reached by the search. With visible-only
                            // search, trailing hidden columns are skipped back to the last visible
                            // one, so the end-of-row tests fire there.
                            int lastI = _cols.Count - 1;
                            if (sri.SearchOnlyVisibleColumns)
                            {
                                while (!_cols[lastI].Visible && lastI > 0)
                                {
                                    lastI--;
                                }
                            }
                            for (int c = _cols.Fixed; c < _cols.Count; c++)
                            {
                                if (sri.SearchOnlyVisibleColumns && !_cols[c].Visible)
                                {
                                    continue;
                                }
                                // get display value
                                string display = GetDataDisplay(r, c);

                                // it's search on row, criterion must be met independent of search over columns
                                for (int i = 0; i < sri.None.Count; i++)
                                {
                                    // A general 'Not' term found in any searched column hides the
                                    // row; all such terms are tested before the loop breaks.
                                    if (display.IndexOf(sri.None[i], StringComparison.InvariantCultureIgnoreCase) != -1)
                                        visible = false;
                                }

                                if (visible != null)
                                    break;

                                // remove found values for 'And' search criterion
                                for (int i = 0; i < crit.Count;)
                                {
                                    // Found terms are removed in place; i advances only when
                                    // nothing was removed, so no term is skipped.
                                    if (display.IndexOf(crit[i], StringComparison.InvariantCultureIgnoreCase) != -1)
                                    {
                                        crit.RemoveAt(i);
                                    }
                                    else
                                    {
                                        i++;
                                    }
                                }
                                // test for 'And' search criterion
                                if (c == lastI && crit.Count != 0)
                                {
                                    // Example: with "red" and "car" and columns "red" and "bike",
                                    // "car" is still pending at the last column, so the row is
                                    // hidden.
                                    visible = false;
                                }

                                if (visible != null)
                                    break;

                                // when no 'Or' display value to search define, skip the follow test
                                if (!orFound)
                                {
                                    // test for 'Or' search criterion
                                    for (int i = 0; i < sri.Any.Count; i++)
                                    {
                                        // One matching 'Or' term in any column is enough; once
                                        // found, later columns skip this test.
                                        if (display.IndexOf(sri.Any[i], StringComparison.InvariantCultureIgnoreCase) != -1)
                                        {
                                            orFound = true;
                                            break;
                                        }
                                    }
                                }
                                if (c == lastI && !orFound)
                                {
                                    // No 'Or' term appeared in any searched column.
                                    visible = false;
                                }
                            }
                        }

                        // provide default result of search
                        visible = visible ?? true;

                        // see if visibility changed
                        if (row.Visible != visible && !row.InvisibleByFilter)
                        {
                            // Search never shows a row hidden by a filter, and the flag changes
                            // only when visibility really differs.
                            changed = true;
                            row.SetFlags(RowColFlags.Invisible, !(bool)visible);
                        }

                        // store search information in the row
                        row.InvisibleBySearch = !(bool)visible;
                    }
                }
                else
                {
                    // Search text without filtering restores rows that an earlier filtering search
                    // hid.
                    changed = ResetSearchedRows(searchOnlyVisibleRows);
                }
            }
            else
            {
                changed = ResetSearchedRows(searchOnlyVisibleRows);
            }

            // notify grid that things changed
            if (changed)
            {
                _rows.SetDirty();
                NotifyViews(GridChangedTypeEnum.GridChanged);
            }

            // return search information
            return sri;
        }

        // reset all rows to visible state by search
        private bool ResetSearchedRows(bool searchOnlyVisibleRows)
        {
            // Shows rows that search may have hidden and clears InvisibleBySearch on every
            // scrollable row. It returns whether any row was shown, so the caller notifies only
            // then.
            bool changed = false;

            for (int r = _rows.Fixed; r < _rows.Count; r++)
            {
                Row row = _rows[r];

                // show rows hidden by search; note that this does not affect rows that were hidden explicitly.
                if (!row.Visible)
                {
                    // we can see only visible rows
                    if (searchOnlyVisibleRows)
                    {
                        // Visible-only mode shows a row only when search alone hid it.
                        if (row.InvisibleBySearch && !row.InvisibleByFilter)
                        {
                            changed = true;
                            row.SetFlags(RowColFlags.Invisible, false);
                        }
                    }
                    else // we can see whole grid
                    {
                        if (!row.InvisibleByFilter)
                        {
                            changed = true;
                            row.SetFlags(RowColFlags.Invisible, false);
                        }
                    }
                }

                // reset search information to all rows
                row.InvisibleBySearch = false;
            }

            return changed;
        }

        #endregion

        //--------------------------------------------------------------------------
        #region ** data binding

        internal void SetDataBinding(C1FlexGridBase view, object dataSource, string dataMember)
        {
            // Every binding call goes through the DataSource property, so a pending data source is
            // applied first; a null source makes these calls do nothing.
            DataSource?.SetDataBinding(view, dataSource, dataMember);
        }

        internal object GetDataSource()
        {
            return DataSource?.GetDataSource();
        }

        internal void SetDataSource(C1FlexGridBase view, object newVal)
        {
            DataSource?.SetDataSource(view, newVal);
        }

        internal string GetDataMember()
        {
            // Returns an empty string rather than null when nothing is bound or no member is set.
            return DataSource?.GetDataMember().BindingMember ?? string.Empty;
        }

        internal void SetDataMember(C1FlexGridBase view, string newVal)
        {
            DataSource?.SetDataMember(view, newVal);
        }

        internal void RefreshData(C1FlexGridBase view, bool force)
        {
            DataSource?.RefreshData(view, force);
        }

        internal bool IsDataBound()
        {
            // Bound means a currency manager is present, not just that a data source object was
            // assigned.
            return DataSource?._currencyManager != null;
        }

        internal void AssertNotBound()
        {
            // Inside the designer changes are allowed even on bound grids; otherwise the data
            // source raises its own exception.
            if (!_designerActive && IsDataBound())
            {
                DataSource.ThrowInvalidAction();
            }
        }
        #endregion
        #region *** group&subtot

        /// <summary>
        /// Changing the position first removes all node and footer rows, because existing rows were
        /// placed for the old position; the caller must run Subtotal again.
        /// </summary>
        internal SubtotalPositionEnum SubtotalPosition
        {
            get { return _subtotPos; }

            set
            {
                if (_subtotPos != value)
                {
                    Subtotal(AggregateEnum.Clear, 0, 0, 0, 0, null, AggregateFlags.None, RowColFlags.Node);
                    _subtotPos = value;
                }
            }
        }

        /// <summary>
        /// Tallies several ranges into one result. With more than one range, cells already tallied
        /// are remembered as (row, column) points, so overlapping cells count once. For example, a
        /// Sum over rows 1-3 and 2-4 of one column adds rows 1 through 4 once each. A range with a
        /// negative left or right column makes the whole result 0.
        /// </summary>
        internal decimal Aggregate(AggregateEnum function, IList<CellRange> ranges, AggregateFlags flags)
        {
            GridTally gridTally = new GridTally();
            List<Point> processedCells = null;

            if (ranges.Count > 1)
                processedCells = new List<Point>();
            
            foreach (CellRange range in ranges)
            {
                if (range.LeftCol < 0 || range.RightCol < 0)
                    return 0;
                
                // calculate the sum
                gridTally = Aggregate(function, range, flags, gridTally, processedCells);
            }

            return gridTally.Value(function);
        }

        internal decimal Aggregate(AggregateEnum function, CellRange range, AggregateFlags flags)
        {
            GridTally gridTally = new GridTally();

            if (range.LeftCol < 0 || range.RightCol < 0)
                return 0;

            gridTally = Aggregate(function, range, flags, gridTally, null);

            return gridTally.Value(function);
        }

        /// <summary>
        /// Adds one range's cells to gridTally and returns it. A negative top or bottom row means
        /// the whole grid, rows Fixed to Count-1, and then only rows whose Selected flag is set are
        /// counted.
        /// </summary>
        private GridTally Aggregate(AggregateEnum function, CellRange range, AggregateFlags flags, GridTally gridTally, List<Point> processedCells)
        {
            int r1 = range.TopRow;
            int r2 = range.BottomRow;
            int c1 = range.LeftCol;
            int c2 = range.RightCol;

            bool oneRangeForAllGrid = false;

            // Check if range covers whole grid and set row1 and row2 if so
            if (r1 < 0 || r2 < 0)
            {
                // Example: with 1 fixed row and 10 rows, r1=1 and r2=9, but only selected rows
                // among them are tallied.
                r1 = _rows.Fixed;
                r2 = _rows.Count - 1;
                oneRangeForAllGrid = true;
            }

            // Gather the options
            bool aggregateDates = (flags & AggregateFlags.AggregateDates) != 0;
            bool aggregateBooleans = (flags & AggregateFlags.AggregateBooleans) != 0;
            bool skipNodes = (flags & AggregateFlags.ExcludeNodes) != 0;
            bool skipHiddenRows = (flags & AggregateFlags.ExcludeHiddenRows) != 0;
            bool skipHiddenColumns = (flags & AggregateFlags.ExcludeHiddenCells) != 0;
            bool skipCollapsedCells = (flags & AggregateFlags.ExcludeCollapsedCells) != 0;

            // calculate
            for (int r = r1; r <= r2; r++)
            {
                Row row = _rows[r];
                object value;

                // This is how a column-wide range tallies the selected rows rather than every row.
                if (oneRangeForAllGrid && !row.Selected)
                    continue;

                if (skipNodes && (row.IsNode || row.IsFooter || row is DetailRow))
                    continue;

                // Both hidden-row and hidden-cell options skip hidden rows; only the latter also
                // skips hidden columns.
                if ((skipHiddenColumns || skipHiddenRows) && !row.Visible)
                    continue;

                if (skipCollapsedCells && row.IsCollapsed)
                    continue;
               
                for (int c = c1; c <= c2; c++)
                {
                    if(skipHiddenColumns && !_cols[c].Visible)
                        continue;

                    if (processedCells != null && processedCells.Any(cell => cell.X == r && cell.Y == c))
                        continue;

                    value = GetData(r, c);
                    // Dates and TimeSpans are tallied as tick counts. With AggregateDates set,
                    // other values are ignored. With AggregateBooleans, bools count as 1 or 0 and
                    // other values are ignored. Otherwise the raw value goes to the tally.
                    if (aggregateDates)
                    {
                        if (value is DateTime)
                        {
                            gridTally.Tally(function, (double)((DateTime)value).Ticks);
                        }
                        else if (value is TimeSpan)
                        {
                            gridTally.Tally(function, (double)((TimeSpan)value).Ticks);
                        }
                    }
                    else if (aggregateBooleans)
                    {
                        if (value is bool)
                        {
                            gridTally.Tally(function, (bool)value ? 1 : 0);
                        }
                    }
                    else
                    {
                        gridTally.Tally(function, value);
                    }

                    // Cells are recorded only when several ranges are combined; a single range
                    // passes null.
                    if (processedCells != null)
                        processedCells.Add(new Point(r, c));
                }
            }

            return gridTally;
        }

        /// <summary>
        ///  Computes subtotals using the specified parameters and options.
        /// </summary>
        /// <param name="function">The function to compute (sum, average, percentage, min,max,count...)</param>
        /// <param name="level">The grouping level of the inserted subtotal rows.</param>
        /// <param name="groupFrom">The index of the first column in the range to control grouping (-1 to group all rows as one group).</param>
        /// <param name="groupTo">The index of the last column in the range to control grouping. Use -1 to group as one group.</param>
        /// <param name="totalOn">The index of the column where the total should appear.</param>
        /// <param name="caption">The caption of the row (inserted under the column specified by Tree.Column property). Set to null for nothing or "" for empty.</param>
        /// <param name="options">Is a combination of AggregateFlags selection to select which rows and columns to compute and how (optional parameter).</param>
        /// <param name="rowFlags">The flags of the inserted subtotal rows.</param>
        internal void Subtotal(AggregateEnum function, int level, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags options = AggregateFlags.None, RowColFlags rowFlags = RowColFlags.Node)
        {
            try
            {
                // The whole operation runs inside an UpdateCount batch. The finally block marks
                // rows dirty and lowers the count on every exit, including the Clear return and
                // thrown exceptions.
                UpdateCount++;

                // Existing node and footer rows are removed. The index steps back after each
                // removal because the next row moves into position i.
                if (function == AggregateEnum.Clear)
                {
                    // Clear node rows
                    for (int i = _rows.Fixed; i < _rows.Count; i++)
                    {
                        if (_rows[i].IsNode || _rows[i].IsFooter)
                        {
                            _rows.RemoveInternal(i, false);
                            i--;
                        }
                    }

                    return;
                }

                // validate indices using the column one-liners.
                if (IsBadCol(groupFrom) || IsBadCol(groupTo) || groupFrom > groupTo)
                {
                    // groupFrom = groupTo = -1 is the only accepted out-of-range pair; it makes
                    // all data rows one group.
                    if (!(groupFrom == -1 && groupTo == -1))
                    {
                        // if group columns are invalid, raise an exception
                        throw new ArgumentException(RuntimeStrings.Errors.InvalidParamInSubtotalCall, "groupFrom, groupTo");
                    }
                }
                // totalOn has to be valid only when a function is actually computed.
                if (function != AggregateEnum.None && IsBadCol(totalOn))
                {
                    // if total column is invalid, raise an exception
                    throw new ArgumentException(RuntimeStrings.Errors.InvalidParamInSubtotalCall, "totalOn");
                }

                // insert subtotal rows
                int oldTop = -1;
                decimal grandTotal = 0;
                // For Percent the grand total is summed once over all scrollable rows of totalOn,
                // skipping nodes and hidden rows plus any caller options, with dates and time
                // spans as ticks. Each group then shows its sum / grandTotal × 100.
                if (function == AggregateEnum.Percent)
                {
                    if (totalOn >= 0 && totalOn < _cols.Count)
                    {
                        AggregateFlags aggFlags = AggregateFlags.ExcludeNodes | options;
                        Type t = _cols[totalOn].DataType;
                        if (t == typeof(DateTime) || t == typeof(TimeSpan))
                        {
                            aggFlags |= AggregateFlags.AggregateDates;
                        }
                        aggFlags |= AggregateFlags.ExcludeHiddenRows;
                        CellRange range = new CellRange(this, _rows.Fixed, totalOn, _rows.Count - 1, totalOn);
                        grandTotal = Aggregate(AggregateEnum.Sum, range, aggFlags);
                    }
                }
                // top and bot track the first and last data rows of the current group; oldTop is
                // the row index returned by the last insertion.
                int top = -1;
                int bot = -1;
                int r;
                // Only data rows count; nodes, the new row, footers and detail rows are passed
                // over, and hidden rows too with ExcludeHiddenRows. r is reassigned from the
                // insertion result, so the scan continues after any inserted row.
                for (r = _rows.Fixed; r < _rows.Count; r++)
                {
                    Row dr = _rows[r];
                    if (!dr.IsNode && !dr.IsNew && !dr.IsFooter && !(dr is DetailRow))
                    {
                        if ((options & AggregateFlags.ExcludeHiddenRows) == 0 || dr.Visible)
                        {
                            bool groupChanged = false;
                            // One-group mode: when row Fixed is a data row, the group spans to the
                            // last row and its subtotal is inserted at once; the returned index
                            // then carries the scan to the end.
                            if (groupFrom == -1 && groupTo == -1)
                            {
                                if (r == _rows.Fixed)
                                {
                                    top = _rows.Fixed;
                                    bot = _rows.Count - 1;
                                    groupChanged = true;
                                }
                            }
                            else if (bot > -1 && bot != r)
                            {
                                // A group ends when any column in groupFrom..groupTo differs from
                                // the previous data row under Compare. It also ends when the row
                                // just above is a node of this level or an outer one (lower level
                                // number), so inner groups never cross outer group boundaries. For
                                // example, grouping values A, A, B changes at B.
                                for (int c = groupFrom; c <= groupTo && !groupChanged; c++)
                                {
                                    object o1 = GetData(r, c);
                                    object o2 = GetData(bot, c);
                                    if (_rows[r].IsFooter)
                                    {
                                        top = r - 1;
                                    }
                                    groupChanged = (!_rows[r].IsFooter && (Compare(o1, o2) != 0)) ||
                                        (r > 0 && _rows[r - 1].IsNode && _rows[r - 1].Node.Level <= level);
                                }
                            }
                            if (groupChanged)
                            {
                                // renumber rows to guarantee that grouping rows are inserted in proper positions
                                _rows.UpdatePositions(oldTop + 1, bot);
                                // Positions are refreshed first so insertion indexes are right.
                                // The row that started the new group has shifted down by one if a
                                // node was added, and the returned index makes the loop reach it
                                // again as the start of the next group.
                                oldTop = r = InsertSubtotalRow(function, level, groupFrom, groupTo, totalOn, caption, top, bot, grandTotal, rowFlags);
                                top = bot = -1;
                            }
                            else
                            {
                                if (top < 0)
                                    top = r;
                                bot = r;
                            }
                        }
                    }
                }
                // The last open group has no following row to trigger it, so its subtotal is
                // inserted after the loop.
                if (bot >= 0)
                {
                    // renumber rows to guarantee that grouping rows are inserted in proper positions
                    _rows.UpdatePositions(oldTop + 1, bot);
                    oldTop = InsertSubtotalRow(function, level, groupFrom, groupTo, totalOn, caption, top, bot, grandTotal, rowFlags);
                }
            }
            finally
            {
                _rows.SetDirty();
                UpdateCount--;
            }
        }

        // conditionally activate subtotal row at a cursor position
        private int InsertSubtotalRow(AggregateEnum function, int level, int groupFrom, int groupTo, int totalOn, string caption, int top, int bot, decimal grandTotal, RowColFlags rowFlags = RowColFlags.Node)
        {
            // Places or reuses a node row for the group top..bot at this level, fills its
            // aggregates and caption, and raises the before and after subtotal events on the view.
            // It returns the group's last row after any insertion: bot+1 when a row was added,
            // else bot, and bot when the event is cancelled.
            bool above = _subtotPos == SubtotalPositionEnum.AboveData;

            // A node above the data starts at the group's top; one below starts just after its
            // last row.
            int r = above ? top : bot + 1;

            // Find if there is already a node row
            if (above)
            {
                // Move up while the row above is a node row with higher or equal level
                while (r > 0 && _rows[r - 1].IsNode && _rows[r - 1]._nodeLevel >= level)
                {
                    // Above mode walks up past node rows of this or a deeper level sitting right
                    // over the group, so an existing node of this level is found or a new one goes
                    // above deeper nodes.
                    r--;
                }
            }
            else
            {
                // Handle empty group rows and move down to the bottom of group
                while (r > 0 && _rows[r - 1].IsNew)
                {
                    // Below mode steps back over the new-row placeholder and over nodes of this or
                    // a deeper level, then forward past deeper nodes, landing where a node of this
                    // level belongs.
                    r--;
                }
                while (r > 0 && _rows[r - 1].IsNode && _rows[r - 1]._nodeLevel >= level)
                {
                    r--;
                }
                while (r < _rows.Count && _rows[r].IsNode && _rows[r]._nodeLevel > level)
                {
                    r++;
                }
            }

            // OK, if we found it, it's OK
            bool addNode = r >= _rows.Count || !_rows[r].IsNode || _rows[r]._nodeLevel != level;

            // Create a style for this row (clip value to valid range)
            int styleLevel = level;
            // A node already at r with the same level is reused; otherwise one is inserted. The
            // style index is 14 plus the level clamped to -1..5, so levels map to entries 13
            // through 19; for example, level 7 uses entry 19.
            if (styleLevel < -1)
                styleLevel = -1;
            if (styleLevel > 5)
                styleLevel = 5;
            CellStyle style = _styles[14 + styleLevel];

            // Set aggregate value
            Dictionary<int, object> data = new Dictionary<int, object>();
            // totalOn gets the requested function. Every other column with its own Aggregate, or
            // failing that a GroupExpression, also gets a value for the node; totalOn is never
            // overwritten by its column's settings.
            data[totalOn] = GetGroupAggregate(function, totalOn, top, bot, grandTotal);
            for (var col = 0; col < _cols.Count; col++)
            {
                AggregateEnum aggCol = _cols[col].Aggregate;
                if (!data.ContainsKey(col) && aggCol != AggregateEnum.None)
                {
                    data[col] = GetGroupAggregate(aggCol, col, top, bot, grandTotal);
                }
                else if (!data.ContainsKey(col) && !string.IsNullOrEmpty(_cols[col].GroupExpression))
                {
                    data[col] = GroupExpressionHelper.GetGroupValue(new Dictionary<string, object>(), _cols[col].GroupExpression, top, bot);
                }
            }

            // raise the 'before' event
            var e = new SubtotalEventArgs(function, level, groupFrom, groupTo,
                totalOn, caption, r, addNode, top, bot, data[totalOn], style);
            // Handlers can change the style, caption and aggregate value, which are read back
            // below, or cancel the subtotal.
            _view.OnBeforeSubtotal(e);
            if (e.Cancel)
            {
                // A cancelled subtotal inserts nothing; returning bot resumes the scan right after
                // the group.
                return bot;
            }

            //if inserted to expressionHelper add expression with proposed index
            // bot + 1 ... End of the grouped rows index 
            _expressionHelper.InsertRows(top, bot);

            // update style, caption, etc
            style = e.Style;
            caption = e.Caption;
            data[totalOn] = e.AggregateValue;
            // insert node row if needed
            if (addNode)
            {
                // The new node is not editable. The rows updated afterwards are the node and its
                // group: r through bot+1 above, since the group moved down, or top through r
                // below.
                Row n = _rows.InsertInternal(r, false, rowFlags, level);
                n.AllowEditing = false;
                if (above)
                {
                    _rows.Update(r, bot + 1);
                }
                else
                {
                    _rows.Update(top, r);
                }

                if (level > 0)
                {
                    n.Node.UpdateParent();
                }
                // Cleared after the targeted update so the dirty state set by the insertion does
                // not mark the whole collection.
                _rows._dirty = false;

                n.Style = style;
            }
            else
            {
                _rows[r].Style = style;
            }

            // set total values
            foreach (int key in data.Keys)
            {
                // Null results are not written, so a reused node keeps its earlier value in that
                // column; values go in without coercion.
                if (data[key] != null)
                {
                    SetData(r, key, data[key], false, true);
                }
            }

            // set caption in subtotal node (use range from above/below)
            if (addNode)
            {
                // r0 is the group's first data row: above mode walks down past nodes, below mode
                // walks up past them.
                int r0 = r;
                if (above)
                {
                    while (r0 < _rows.Count - 1 && _rows[r0].IsNode)
                        r0++;
                }
                else
                {
                    while (r0 > _rows.Fixed && _rows[r0].IsNode)
                        r0--;
                }

                // not specified? copy from group rows above/below
                if (caption == null)
                {
                    // Without a caption, the node copies the group columns' values from that data
                    // row; in one-group mode it gets no caption at all.
                    if (groupFrom > -1)
                    {
                        for (int c = groupFrom; c <= groupTo; c++)
                        {
                            SetData(r, c, GetData(r0, c), false, true);
                        }
                    }
                }

                // force new caption
                else if (!IsBadCol(_tree.Column))
                {
                    // Captions go into the tree column. "{0}" takes the group value's display text
                    // and "{0:...}" the raw value with that format. Then {name}, {value} and
                    // {count} are replaced. For example, "{name}: {value} ({count})" with caption
                    // "City", value "Paris" and 1234 rows gives "City: Paris (1,234)" in an
                    // English culture.
                    if (groupFrom > -1)
                    {
                        // truly caption uses string.format("{0}", val), so use the same here
                        if (caption.IndexOf("{0}") > -1)
                        {
                            caption = string.Format(CultureInfo.CurrentCulture, caption,
                                GetDataDisplay(r0, groupTo));
                        }
                        // test for type arguments
                        else if (caption.IndexOf("{0:") > -1)
                        {
                            caption = string.Format(CultureInfo.CurrentCulture, caption,
                                GetData(r0, groupTo));
                        }

                        // support for {} parameters
                        if (caption.IndexOf('{') > -1)
                        {
                            string value = GetDataDisplay(r0, groupTo);
                            // support empty and null string
                            if (string.IsNullOrEmpty(value) && _nullEmptyString != null && _nullEmptyString.Length > 0)
                            {
                                int iv = (GetData(r0, groupTo) == null || GetData(r0, groupTo) is DBNull) ? 0 : 1;
                                value = _nullEmptyString[iv % _nullEmptyString.Length];
                            }

                            Column c = _cols[groupTo];

                            string sName = c.Caption;
                            // The count is the number of grid rows from top to bot; in multi-row
                            // layout it is divided by the rows per record, so 6 rows with a span
                            // of 2 count as 3.
                            int count = bot - top + 1;
                            if (this.MultiRowHelper.Enabled)
                            {
                                if (!string.IsNullOrEmpty(c.Name))
                                {
                                    sName = this.MultiRowHelper.GetFieldCaption(c.Name);    // Get caption of field
                                }
                                if (this.MultiRowHelper.RecordRowSpan > 1)
                                {
                                    count = count / MultiRowHelper.RecordRowSpan;   // get record count
                                }
                            }

                            caption = caption.Replace("{name}", sName).Replace("{value}", value).Replace("{count}", count.ToString("N0"));
                        }
                    }
                    // In one-group mode no formatting happens, and the caption is written exactly
                    // as given.
                    SetData(r, _tree.Column, caption, false, true);
                }
            }

            // raise the 'after' event
            _view.OnAfterSubtotal(e);

            // The value tells Subtotal where the group ends now that the node may have shifted
            // rows.
            return addNode ? bot + 1 : bot;
        }

        /// <summary>
        /// Inserts a footer row to the grid.
        /// </summary>
        /// <param name="footer">The footer description.</param>
        /// <param name="caption">The row caption.</param>
        /// <param name="captionCol">The column which contains footer's caption.</param>
        /// <returns>The index of newly inserted footer row.</returns>
        internal int InsertFooterRow(FooterDescription footer, string caption, int captionCol)
        {
            // insert at the end
            int pos = _rows.Count;
            // Footer values are kept by column index for writing and by column name for
            // expressions. dataByName fills as aggregates are processed, so an expression sees
            // only values computed before it.
            Dictionary<int, object> data = new Dictionary<int, object>();
            Dictionary<string, object> dataByName = new Dictionary<string, object>();
            if (_rows.Count > 0)
            {
                // apply aggregates
                foreach (AggregateDefinition ad in footer.Aggregates)
                {
                    // Aggregates whose column cannot be found are skipped and leave no value.
                    Column column = _view.Footers.GetColumn(ad);
                    if (column == null)
                    {
                        // ignore missing columns
                        continue;
                    }
                    object val = "";
                    if (ad.Aggregate == AggregateEnum.None)
                    {
                        // Expressions are evaluated only outside design mode; in the designer such
                        // cells keep the empty default.
                        if (!_view.GetDesignMode() && !string.IsNullOrEmpty(ad.Expression))
                        {
                            // compute and format expression, but only outside designer
                            val = FootersExpressionHelper.GetFooterValue(dataByName, ad.Expression);
                        }
                    }
                    else if (_rows.Fixed < _rows.Count)
                    {
                        // compute function
                        val = GetGroupAggregate(ad.Aggregate, column.Index, _rows.Fixed, _rows.Count - 1, 0);
                    }
                    else if (ad.Aggregate == AggregateEnum.Count || ad.Aggregate == AggregateEnum.CountDistinct)
                    {
                        // With no scrollable rows, Count and CountDistinct show 0 and other
                        // functions keep the empty string.
                        val = 0;
                    }

                    // The caption serves as the format: with a brace it is used as is, otherwise
                    // "{0}" is appended. For example, "Total: " and 42 give "Total: 42". A
                    // malformed format leaves the value unformatted.
                    string format = ad.Caption.Contains("{") ? ad.Caption : ad.Caption + "{0}";
                    try
                    {
                        val = string.Format(format, val);
                    }
                    catch
                    {
                    }
                    data[column.Index] = val;
                    dataByName[column.Name] = val;
                }
            }
            // Marked dirty before insertion, and the new footer's position is then found by
            // reference in the list.
            _rows._dirty = true;
            Row n = _rows.InsertInternal(pos, false, RowColFlags.Footer, -1);
            pos = _rows.List.IndexOf(n);
            n.AllowEditing = false;

            // add computed values
            if (pos > -1)
            {
                foreach (int key in data.Keys)
                {
                    if (data[key] != null)
                    {
                        SetData(pos, key, data[key], false, true);
                    }
                }
            }

            // add custom caption
            if (pos > -1 && !string.IsNullOrEmpty(caption))
            {
                if (_cols.Count > 0)
                {
                    // The custom caption goes into column 0 and overwrites any value computed
                    // there.
                    SetData(pos, 0, caption, false, true);
                }
            }
            return pos;
        }

        // compute functions on a group of rows
        internal object GetGroupAggregate(AggregateEnum function, int col, int top, int bot, decimal grandTotal)
        {
            // Aggregates one column over rows top..bot, excluding nodes and hidden rows; None
            // returns null. DateTime and TimeSpan columns are tallied as ticks. Percent divides
            // the group's sum by grandTotal and multiplies by 100, and gives 0 when grandTotal is
            // 0; for example, a sum of 25 with a grand total of 200 gives 12.5.
            object result = null;
            if (function != AggregateEnum.None)
            {
                CellRange range = new CellRange(this, top, col, bot, col);
                AggregateFlags aggFlags = AggregateFlags.ExcludeNodes | AggregateFlags.ExcludeHiddenRows;
                bool isDate = _cols[col].DataType == typeof(DateTime);
                bool isTimeSpan = _cols[col].DataType == typeof(TimeSpan);
                if (isDate || isTimeSpan)
                {
                    aggFlags |= AggregateFlags.AggregateDates;
                }
                if (function == AggregateEnum.Percent)
                {
                    result = (decimal)(grandTotal != 0 ? Aggregate(AggregateEnum.Sum, range, aggFlags) / grandTotal * 100 : 0);
                }
                else
                {
                    result = Aggregate(function, range, aggFlags);
                    bool isDateResult = function == AggregateEnum.Average || function == AggregateEnum.Max || function == AggregateEnum.Min;
                    if (isDate && isDateResult)
                    {
                        // Average, Max and Min of dates are turned back into a DateTime by
                        // converting the tick total to a whole number of ticks; Sum of dates stays
                        // a tick count.
                        result = new DateTime((long)Convert.ChangeType(result, typeof(long)));
                    }
                    if (isTimeSpan)
                    {
                        if (function == AggregateEnum.Sum || isDateResult)
                        {
                            result = new TimeSpan((long)Convert.ChangeType(result, typeof(long)));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Bit 0x01 means the neighbouring row on the data side is a plain data row: below for
        /// subtotals above the data, above for subtotals below it. Bit 0x02 means the row is a node
        /// with a first child node. At the grid edges the result is 0 with no bits. Example: in
        /// above mode, a node followed by a data row with a child node gives 3.
        /// </summary>
        internal int CheckNodeChildren(int row, int level)
        {
            // return flags to whether current node has children
            int result = 0;
            if (_subtotPos == SubtotalPositionEnum.AboveData)
            {
                if (row >= _rows.Count - 1)
                {
                    return 0;
                }
                if (!_rows[row + 1].IsNode && !_rows[row + 1].IsFooter)
                {
                    result |= 0x01;
                }
            }
            else
            {
                if (row >= _rows.Count - 1 || row <= _rows.Fixed)
                {
                    return 0;
                }
                if (!_rows[row - 1].IsNode && !_rows[row - 1].IsFooter)
                {
                    result |= 0x01;
                }
            }

            if (_rows[row].IsNode && _rows[row].Node.GetNode(NodeTypeEnum.FirstChild) != null)
            {
                result |= 0x02;
            }

            return result;
        }
        #endregion

        // comparison

        internal int Compare(object o1, object o2)
        {
            // All value comparisons in this model, in FindRow and in Subtotal's group detection,
            // go through this method, so setting _customComparer changes both.
            return (_customComparer == null)
                ? Types.Compare(o1, o2)
                : _customComparer.Compare(o1, o2);
        }

    } // GridModel class
} // namespace
