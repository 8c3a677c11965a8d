/*
 * Handles several jobs for the grid control: validation events, saving and loading the search
 * definition as XML, and mapping client points to cells. It also moves the selection from the
 * keyboard with page stepping, computes cell rectangles for display and for editors, tracks user
 * sorting, and computes the visible cell range. Scrolling feeds ScrollPosition into
 * CalculateViewRangeFromScrollPosition, and the result is cached in _viewRange. GetCellRectDisplay
 * is the base that GetCellRectEditor and DrawHiddenMask build on. UserSort keeps
 * _sortColumnIndexes and each column's Sort flag in step before sorting. Most members read
 * _gridModel, and several return early when it is null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Xml;
 
using C1.Util.Localization;
using System.Windows.Automation.Provider;
 
namespace C1.Win.FlexGrid
{
    public abstract partial class C1FlexGridBase : Util.BaseControls.ScrollableControl, MultiRow.IFlexGridMultiRow, ICustomLocalizer, C1.Win.CoditionalFormatting.IFormattableView, IFlexDataGrid, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Check if the last event was triggered by validating the edited cell
        /// or triggered by validating the whole grid
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            // A failed editor validation cancels control validation, so focus stays on the grid.
            // This cancel is then fed into the row event below, so row handlers see it first.
            if (Editor != null && _editHandler._validateFailed)
            {
                e.Cancel = true;
            }

            // trigger validating row event
            if (Row > -1)
            {
                // Cancel makes a round trip: it starts from the editor result, and whatever
                // RowValidating handlers leave in it is copied back. A handler can therefore add a
                // cancel or clear one.
                var args = new RowColEventArgs(Row, Col);
                args.Cancel = e.Cancel;
                OnRowValidating(args);
                e.Cancel = args.Cancel;
            }

            // The base class raises the public Validating event last, so its subscribers see the
            // combined cancel state from the editor and the row handlers.
            base.OnValidating(e);
        }

        /// <summary>
        /// trigger validated row event
        /// </summary>
        protected override void OnValidated(EventArgs e)
        {
            // A Row of -1 means there is no current row, so no RowValidated event is raised. The
            // base Validated event still fires.
            if (Row > -1)
            {
                var args = new RowColEventArgs(Row, Col);
                OnRowValidated(args);
            }

            base.OnValidated(e);
        }

        /// <summary>
        /// Fires when a row is losing focus and needs to be validated.
        /// </summary>
        [C1Description("RowValidating", "Fires when a row is losing focus and needs to be validated.")]
        public event RowColEventHandler RowValidating;

        /// <summary>
        /// Raises the <see cref="RowValidating"/> event.
        /// </summary>
        /// <remarks>
        /// Check the args.Cancel to know if the row needs to be invalidated and cancel the operation.
        /// </remarks>
        protected virtual void OnRowValidating(RowColEventArgs e)
        {
            if (RowValidating != null)
                RowValidating(this, e);
        }

        /// <summary>
        /// Fires after a row lost focus and has been validated.
        /// </summary>
        [C1Description("RowValidated", "Fires after a row lost focus and has been validated.")]
        public event RowColEventHandler RowValidated;

        /// <summary>
        /// Raises the <see cref="RowValidated"/> event.
        /// </summary>
        protected virtual void OnRowValidated(RowColEventArgs e)
        {
            if (RowValidated != null)
                RowValidated(this, e);
        }

        /// <summary>
        /// Serializes the search settings as one XML element whose attributes SetSearchDefinition
        /// reads back. For example, " abc " with highlight true and the other flags false gives a
        /// SearchDefinition element with Search="abc" Highlight="True" Filter="False"
        /// OnlyVisibleColumns="False" OnlyVisibleRows="False". bool.ToString writes "True"/"False",
        /// which bool.Parse accepts. Text that is empty after Trim returns _defaultSearchDefinition
        /// and the flags are dropped. search must not be null, because Trim is called on it.
        /// </summary>
        private string GetSearchDefinition(string search, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            string search2 = search.Trim();
            if (string.IsNullOrEmpty(search2))
            {
                return _defaultSearchDefinition;
            }

            var sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            // Entitizing new lines writes line breaks in the search text as character references.
            // The reader then restores them instead of folding them to spaces inside the attribute
            // value.
            settings.NewLineHandling = NewLineHandling.Entitize;
            settings.OmitXmlDeclaration = true;
            using (var writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartElement("SearchDefinition");
                writer.WriteAttributeString("Search", search2);
                writer.WriteAttributeString("Highlight", highlight.ToString());
                writer.WriteAttributeString("Filter", filter.ToString());
                writer.WriteAttributeString("OnlyVisibleColumns", onlyVisibleColumns.ToString());
                writer.WriteAttributeString("OnlyVisibleRows", onlyVisibleRows.ToString());
                writer.WriteEndElement();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Parses a string made by GetSearchDefinition and applies it through ApplySearch. An empty
        /// or null string resets to the default definition, clears the filter, and applies an empty
        /// search with highlight and filter true. A root element named SearchDefinition replaces
        /// these locals with its attributes. Any other root name stores a rebuilt definition from
        /// the local defaults and returns without calling ApplySearch.
        /// </summary>
        private void SetSearchDefinition(string searchDef)
        {
            string search = string.Empty;
            bool highlight = true;
            bool filter = true;
            bool onlyVisibleColumns = false;
            bool onlyVisibleRows = false;

            if (!string.IsNullOrEmpty(searchDef))
            {
                using (var sr = new System.IO.StringReader(searchDef))
                {
                    using (XmlReader reader = XmlReader.Create(sr))
                    {
                        while (reader.Read())
                        {
                            // Only the root element (depth 0) is examined, so nested elements are
                            // ignored.
                            if (reader.NodeType == XmlNodeType.Element && reader.Depth == 0)
                            {
                                if (reader.Name == "SearchDefinition")
                                {
                                    var temp = reader.GetAttribute("Search");
                                    search = temp == null ? string.Empty : temp;

                                    temp = reader.GetAttribute("Highlight");
                                    // A missing flag attribute reads as false here, not as the
                                    // local default of true. A present attribute with text other
                                    // than true/false (in any case) makes bool.Parse throw a
                                    // FormatException.
                                    highlight = temp == null ? false : bool.Parse(temp);

                                    temp = reader.GetAttribute("Filter");
                                    filter = temp == null ? false : bool.Parse(temp);

                                    temp = reader.GetAttribute("OnlyVisibleColumns");
                                    onlyVisibleColumns = temp == null ? false : bool.Parse(temp);

                                    temp = reader.GetAttribute("OnlyVisibleRows");
                                    onlyVisibleRows = temp == null ? false : bool.Parse(temp);
                                }
                                else
                                {
                                    // search is still empty at this point, so GetSearchDefinition
                                    // returns _defaultSearchDefinition.
                                    _searchDefinition = GetSearchDefinition(search, highlight, filter, onlyVisibleColumns, onlyVisibleRows);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // An empty definition means no search, so any filter a previous search applied is
                // removed before the empty search is applied below.
                _searchDefinition = _defaultSearchDefinition;
                ClearFilter();
            }

            // Reached for an empty input and for a root named SearchDefinition. In both cases the
            // grid is updated with the values gathered above.
            ApplySearch(search, highlight, filter, onlyVisibleColumns, onlyVisibleRows);
        }

        /// <summary>
        /// Created on first access and cached in _gridUiaElement. Later calls, including those
        /// through UiaElement, get the same instance.
        /// </summary>
        internal GridUiaElement GridUiaElement
        {
            get
            {
                if (_gridUiaElement == null)
                {
                    _gridUiaElement = new GridUiaElement(this);
                }
                return _gridUiaElement;
            }
        }

        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public IRawElementProviderFragment UiaElement
        {
            get
            {
                return GridUiaElement;
            }
        }

        /// <summary>
        /// UI Automation providers are used only when the Level1 accessibility improvements are on
        /// and the control is not in the designer.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool SupportsUiaProviders => AccessibilityImprovements.Level1 && !DesignMode;

        /// <summary>
        /// Sets the scrollable content size from the far edges of the last column and last row. A
        /// Right of 300 and a Bottom of 500 give a ScrollSize of 300x500. An empty axis stays 0.
        /// </summary>
        private void UpdateScrollSize()
        {
            if (_gridModel == null)
            {
                return;
            }
            // While UpdateCount is positive (updates are batched), nothing is recalculated. The
            // work is skipped, so a later call is needed once updates end.
            if (UpdateCount <= 0)
            {
                Size newSize = new Size(0, 0);
                var nCount = Cols.Count;
                if (nCount > 0)
                {
                    newSize.Width = Cols[nCount - 1].Right;
                }
                nCount = Rows.Count;
                if (nCount > 0)
                {
                    newSize.Height = Rows[nCount - 1].Bottom;
                }

                ScrollSize = newSize;

                // The view range is recomputed because changing ScrollSize can change the scroll
                // position and so which cells are visible.
                UpdateViewRange();

                // The default step is one default row or column size, with a floor of 5 pixels. A
                // default row height of 3 gives a vertical SmallChange of 5.
                Size smallChange = new Size(Math.Max(5, Cols.DefaultSizeDisplay), Math.Max(5, Rows.DefaultSizeDisplay));
                Size customSmallChange = CustomSmallChange;
                // A CustomSmallChange of 0x0 means none was set, so the computed default applies.
                // Any other value overrides it on both axes.
                if (customSmallChange.Equals(default(Size)))
                {
                    SmallChange = smallChange;
                }
                else
                {
                    SmallChange = CustomSmallChange;
                }
            }
        }


        internal GridSelHandler SelHandler
        {
            get
            {
                // Returns null when no model exists yet. Callers that dereference SelHandler, such
                // as MoveSelection, need a model.
                return _gridModel != null ? _gridModel._selHandler : null;
            }
        }

        internal GridEditHandler EditHandler
        {
            get
            {
                return _editHandler;
            }
        }

        internal GridModel GridModel
        {
            get
            {
                return _gridModel;
            }
        }

        internal GridAddNewHandler AddNewHandler
        {
            get
            {
                return _gridModel != null ? _gridModel._addNewHandler : null;
            }
        }

        internal GridMouseHandler MouseHandler
        {
            get
            {
                return _mouseHandler;
            }
        }

        internal MouseStateEnum MouseState
        {
            get { return _mouseHandler.State; }
        }

        internal CellRange ViewRange
        {
            get { return _viewRange; }
        }

        /// <summary>
        /// True if grid is in the middle of an Init/EndInit block and the grid was not shown
        /// since the Init/EndInit.
        /// </summary>
        internal bool Initializing
        {
            get
            {
                return _initializing;
            }
        }

        /// <summary>
        /// True if grid has been loaded.
        /// </summary>
        internal bool Initialized
        {
            get;
            private set;
        }

        /// <summary>
        /// If data source cannot be assigned at once because grid has no transparency, this flag 
        /// indicates that the grid is waiting for parent forms' BindingContext change event to
        /// be processed.
        /// </summary>
        internal bool HasPendingDataSource
        {
            // Reports a pending assignment only after the grid has loaded. Before that,
            // _waitingForBindingContext alone is not reported.
            get { return this.Initialized && this._waitingForBindingContext; }
        }

        /// <summary>
        /// Terminates a mouse operation (resize, drag drop etc)
        /// </summary>
        internal void ResetMouseOperation()
        {
            _mouseHandler.ResetMouse();
        }

        /// <summary>
        /// Returns the column in a given point within the client window
        /// </summary>
        internal int GetColAt(int x, bool fixedOK)
        {
            // Returns the column index under client x, or -1. Under Rtl, x is mirrored first: a
            // client width of 400 turns x=50 into 350. If nothing is hit, _extendLastCol is set
            // and x is positive, the last column is returned for the empty area past it.
            int col = -1;

            if (Rtl) x = ClientRectangle.Width - x;

            // try fixed cols first...
            if (fixedOK)
            {
                // Fixed and frozen columns do not scroll, so they are tested against unscrolled x
                // in index order; the first whose Right exceeds x wins. If none is hit, x -
                // ScrollPosition.X converts to content coordinates (the reverse of the offset
                // GetCellRectDisplay adds) for the scrollable columns.
                int cCount = Cols.Fixed + Cols.Frozen;
                for (int i = 0; i < cCount; i++)
                {
                    if (Cols[i].Right > x)
                    {
                        col = i;
                        break;
                    }
                }
            }

            // then other cols
            if (col < 0)
                col = Cols.GetItemAt(x - ScrollPosition.X);

            // extend last column?
            if (col < 0 && _extendLastCol && x > 0)
                col = Cols.GetLast();

            // done
            return col;
        }
        /// <summary>
        /// Returns the row in a given point within the client window
        /// </summary>
        internal int GetRowAt(int y, bool fixedOK, bool ignoreFooters = false)
        {
            // Returns the row index under client y, or -1. Unlike GetColAt, y is not mirrored.
            // Fixed and frozen rows are tested first in unscrolled coordinates.
            int row = -1;

            // try fixed rows first...
            if (fixedOK)
            {
                int rCount = Rows.Fixed + Rows.Frozen;
                for (int i = 0; i < rCount; i++)
                {
                    if (Rows[i].Bottom > y)
                    {
                        row = i;
                        break;
                    }
                }
            }

            // then other rows
            if (row < 0)
            {
                // footerY is positive when y lies in the band of height Footers.Height at the
                // bottom of the client area. With a client height of 400, footers of 40 and y=380,
                // footerY is 20.
                int footerY = y - (ClientRectangle.Height - Footers.Height);
                if (footerY<=0 || ignoreFooters || Footers.Rows.Count == 0)//y is out footers
                {
                    row = Rows.GetItemAt(y - ScrollPosition.Y);
                    // When fixed footers are pinned to the bottom, a scrolled hit on a footer
                    // row's content position does not match what is drawn there, so the result
                    // becomes Rows.GetCount() - 1.
                    if (row >= 0 && Rows[row].IsFooter && this.Footers.Fixed)
                        row = Rows.GetCount() - 1; //Virtualized GetCount
                }
                else// Get Y in footers area
                {
                    // Inside the footer band, the offset is measured from the first footer row's
                    // Beg without scrolling. In the example, footY = Footers.Rows[0].Beg + 20.
                    int footY = Footers.Rows[0].Beg + footerY;
                    row = Rows.GetItemAt(footY);
                }
            }   
            
            // done
            return row;
        }

        /// <summary>
        /// Combines the column logic of GetColAt and the row logic of GetRowAt into one pass, with
        /// x mirrored only once under Rtl. It returns (-1, -1) parts for misses. Overrides can
        /// change hit testing for both helpers' callers of this method.
        /// </summary>
        internal virtual Point GetCellAt(int x, int y, bool fixedOK, bool ignoreFooters = false)
        {
            Point pt = new Point(-1, -1);

            if (Rtl) x = ClientRectangle.Width - x;

            // try fixed columns first...
            if (fixedOK)
            {
                int cCount = Cols.Fixed + Cols.Frozen;
                for (int i = 0; i < cCount; i++)
                {
                    if (Cols[i].Right > x)
                    {
                        pt.X = i;
                        break;
                    }
                }
            }

            // then other columns
            if (pt.X < 0)
                pt.X = Cols.GetItemAt(x - ScrollPosition.X);

            // extend last column?
            if (pt.X < 0 && _extendLastCol && x > 0)
                pt.X = Cols.GetLast();

            // try fixed rows first...
            if (fixedOK)
            {
                int rCount = Rows.Fixed + Rows.Frozen;
                for (int i = 0; i < rCount; i++)
                {
                    if (Rows[i].Bottom > y)
                    {
                        pt.Y = i;
                        break;
                    }
                }
            }

            // then other rows
            if (pt.Y < 0)
            {
                int footerY = y - (ClientRectangle.Height - Footers.Height);
                if (footerY<=0 || ignoreFooters || Footers.Rows.Count == 0)//y is out footers
                {
                    pt.Y = Rows.GetItemAt(y - ScrollPosition.Y);
                    // Same footer remap as in GetRowAt, except that a point in the fixed columns
                    // gets row -1 instead of the last row.
                    if (pt.Y >= 0 && Rows[pt.Y].IsFooter && this.Footers.Fixed)
                        pt.Y = (pt.X < Cols.Fixed ? -1 : Rows.GetCount() - 1); //Virtualized GetCount
                }
                else// Get Y in footers area
                {
                    int footY = Footers.Rows[0].Beg + footerY;
                    pt.Y = Rows.GetItemAt(footY);
                }

            }

            // done
            return pt;
        }

        /// <summary>
        /// Convenience form that includes fixed and frozen cells and does not ignore the footer
        /// band.
        /// </summary>
        internal Point GetCellAt(int x, int y)
        {
            return GetCellAt(x, y, true, false);
        }

        internal virtual bool IsCellFixedOrFrozen(int row, int col)
        {
            return _gridModel.IsCellFixedOrFrozen(row, col);
        }

        internal virtual bool IsCellEditing(int row, int col)
        {
            // A cell counts as editing only while the editor exists, is visible, has positive
            // width, and sits on the edit handler's row and column.
            return Editor != null && Editor.Visible && Editor.Width > 0 && row == _editHandler.Row && col == _editHandler.Col;
        }

        /// <summary>
        /// SmallChange value when it is not default.
        /// </summary>
        protected System.Drawing.Size CustomSmallChange { get; set; }

        /// <summary>
        /// Moves the selection in the grid according to a certain type of movement
        /// using the current selected cell as an anchor point.
        /// </summary>
        /// <param name="move">Type of movement.</param>
        /// <param name="extend">Extend current selection.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void MoveSelection(MoveCursorEnum move, bool extend)
        {
            // When extending, movement starts from the cursor end (r2, c2) so the anchor (r1, c1)
            // stays put. Otherwise it starts from the top-left of the current selection.
            CellRange rg = SelHandler.GetRange();
            var r = extend ? rg.r2 : rg.r1;
            var c = extend ? rg.c2 : rg.c1;



            MoveSelection(move, extend, r, c);
        }

        /// <summary>
        /// Moves the selection in the grid according to a certain type of movement.
        /// </summary>
        /// <param name="move">Type of movement.</param>
        /// <param name="extend">Extend current selection.</param>
        /// <param name="row">Anchor point row.</param>
        /// <param name="col">Anchor point column.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void MoveSelection(MoveCursorEnum move, bool extend, int row, int col)
        {
            // Each case changes only row or col. The code treats an unchanged index from
            // GetPrevious or GetNext as "no further item", which is how the ends of rows and
            // columns are detected.
            int newCol;

            switch (move)
            {
                // At the first column, CellPrev wraps to the last column of the previous row. At
                // the very first cell nothing changes. CellNext mirrors this and wraps to the
                // first column of the next row.
                case MoveCursorEnum.CellPrev: // cycle thru cell entries like tab (not used)
                    newCol = Cols.GetPrevious(col);
                    if (newCol != col)
                    {
                        col = newCol;
                    }
                    else
                    {
                        int newRow = Rows.GetPrevious(row);
                        if (newRow != row)
                        {
                            row = newRow;
                            col = Cols.GetLast();
                        }
                    }
                    break;
                case MoveCursorEnum.CellNext: // cycle thru cell entries like tab (not used)
                    newCol = Cols.GetNext(col);
                    if (newCol != col)
                    {
                        col = newCol;
                    }
                    else
                    {
                        int newRow = Rows.GetNext(row);
                        if (newRow != row)
                        {
                            row = newRow;
                            col = Cols.GetFirst();
                        }
                    }
                    break;
                case MoveCursorEnum.CellUp:
                    row = Rows.GetPrevious(row);
                    break;
                case MoveCursorEnum.CellDown:
                    row = Rows.GetNext(row);
                    break;
                case MoveCursorEnum.PageUp:
                    row = GetPreviousPage(Rows, row, true);
                    break;
                case MoveCursorEnum.PageDown:
                    row = GetNextPage(Rows, row, true);
                    break;
                case MoveCursorEnum.PageLeft:
                    col = GetPreviousPage(Cols, col, false);
                    break;
                case MoveCursorEnum.PageRight:
                    col = GetNextPage(Cols, col, false);
                    break;
                case MoveCursorEnum.HomeUp:
                    row = Rows.GetFirst();
                    break;
                case MoveCursorEnum.EndDown:
                    row = Rows.GetLast();
                    break;
                case MoveCursorEnum.HomeLeft:
                    col = Cols.GetFirst();
                    break;
                case MoveCursorEnum.EndRight:
                    col = Cols.GetLast();
                    break;
                case MoveCursorEnum.CellLeft:
                    {
                        newCol = Cols.GetPrevious(col);
                        if (newCol == col)
                        {
                            // At the first column there is nowhere left to go, so the key is
                            // passed to the outline tree, which may return a different row. The
                            // column stays the same.
                            row = _gridModel.Tree.HandleKey(row, MoveCursorEnum.CellLeft);
                        }
                        else
                        {
                            col = newCol;
                        }
                    }
                    break;
                case MoveCursorEnum.CellRight:
                    {
                        newCol = Cols.GetNext(col);
                        if (newCol == col)
                        {
                            row = _gridModel.Tree.HandleKey(row, MoveCursorEnum.CellRight);
                        }
                        else
                        {
                            col = newCol;
                        }
                    }
                    break;
            }

            CellRange rg;

            // Extending keeps the current range's anchor and moves only its cursor end. In
            // MultiRange mode, the last stored range is updated to match before the selection is
            // applied.
            if (extend)
            {
                rg = SelHandler.GetRange(); // get current range
                rg.r2 = row; // extend it
                rg.c2 = col;

                if (SelectionMode == SelectionModeEnum.MultiRange)
                    SelHandler.ExtendLastRange(rg); // save
            }
            else
            {
                rg = new CellRange(_gridModel, row, col); // new selection
            }

            // Both branches finish through the selection handler, which applies rg to the grid.
            SelHandler.Select(this, rg, true, false);
        }

        /// <summary>
        /// Returns the next item on a grid-dependent page
        /// </summary>
        internal int GetNextPage(RowColCollection coll, int item, bool vertical)
        {
            // Returns the index one page forward from item along rows (vertical) or columns.
            // Indexes below -1 are returned unchanged.
            if (item < -1) return item;

            Rectangle rcClient = ScrollableRectangle;
            int size = vertical ? rcClient.Height : rcClient.Width;
            int sum = 0;

            int value = -1;
            // Adds the display sizes of the items after item until they fill the viewport. For
            // example, with a 100-pixel viewport, 20-pixel rows and item 5, rows 6 to 10 sum to
            // 100 at i=9, so the result is 9.
            for (int i = item; i < coll.Count - 1; i++)
            {
                sum += coll[i + 1].SizeDisplay;
                if (sum >= size)
                {
                    value = i;
                    break;
                }
            }

            // If the remaining items never fill a page, the result is the last item.
            if (value < 0)
                value = coll.Count - 1;

            // skip items with zero size
            if (coll[value].SizeDisplay == 0)
                value = coll.GetNext(value);
            // A hidden (zero-size) result moves to the next item, and if that is still zero size,
            // back to the previous one.
            if (coll[value].SizeDisplay == 0)
                value = coll.GetPrevious(value);
            // If the result has not moved past item, it steps at least one item forward unless
            // item is already last. This handles an item wider or taller than the viewport.
            if (value == item && value < coll.Count - 1)
                value = coll.GetNext(value);

            return value;
        }

        /// <summary>
        /// Returns the previous item on a grid-dependent page
        /// </summary>
        internal int GetPreviousPage(RowColCollection coll, int item, bool vertical)
        {
            // Returns the index one page back. Items at or before the first scrollable index
            // (coll.Fixed) are returned unchanged.
            if (item <= coll.Fixed) return item;

            Rectangle rcClient = ScrollableRectangle;
            int size = vertical ? rcClient.Height : rcClient.Width;
            int sum = 0;

            int value = -1;
            // Adds sizes of the items before i until they fill the viewport. With a 100-pixel
            // viewport, 20-pixel rows, Fixed 1 and item 20, rows 19 down to 15 reach 100 at i=16,
            // so the result is 16.
            for (int i = item; i > coll.Fixed; i--)
            {
                sum += coll[i - 1].SizeDisplay;
                if (sum >= size)
                {
                    value = i;
                    break;
                }
            }

            // If the items never fill a page, the result is the first scrollable item, coll.Fixed.
            if (value < 0)
                value = coll.Fixed;

            // skip items with zero size
            if (coll[value].SizeDisplay == 0)
                value = coll.GetPrevious(value);
            if (coll[value].SizeDisplay == 0)
                value = coll.GetNext(value);
            // As in GetNextPage, zero-size results are skipped and at least one step back is taken
            // when possible.
            if (value == item && value > coll.Fixed)
                value = coll.GetPrevious(value);

            return value;
        }
        
        /// <summary>
        /// The base version passes only row and level to the model; col is available to overrides.
        /// </summary>
        protected internal virtual int CheckNodeChildren(int row, int col, int level)
        {
            return _gridModel.CheckNodeChildren(row, level);
        }

        /// <summary>
        /// Returns the cell rectangle in display coordinates
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert)
        {
            // Returns Rectangle.Empty for indexes past the end. A negative row or column keeps the
            // client rectangle's extent on that axis. The position starts from the unscrolled
            // Left/Top of the column and row.
            if (col >= Cols.Count || row >= Rows.Count) return Rectangle.Empty;
            Rectangle rc = this.ClientRectangle; // limits we use

            // cell rectangle relative to scroll position (unbounded and ignoring frozen)
            Rectangle rcRes = rc; // start at top (TopLeftCell)
            if (col > -1)
            {
                rcRes.X = (Cols[col].Left);
                rcRes.Width = Cols[col].WidthDisplay;
            }
            if (row > -1)
            {
                rcRes.Y = (Rows[row].Top);
                rcRes.Height = Rows[row].HeightDisplay;
            }

            // Only items past the fixed and frozen ones move with scrolling, so ScrollPosition is
            // added just for them.
            int rowMin = Rows.Fixed + Rows.Frozen;
            int colMin = Cols.Fixed + Cols.Frozen;

            if (row >= rowMin)
                rcRes.Y += ScrollPosition.Y;
            if (col >= colMin)
                rcRes.X += ScrollPosition.X;

            // Fixed footers are drawn from the bottom up. The heights of the footer rows from the
            // last up to and including this one set its top. With two footers of 20 and 25, the
            // first gets Y = Bottom - 45.
            if (Footers.HasFixed && row > -1 && Footers.Rows.Contains(Rows[row]))
            {//Footers area cell
                int footersHeight = 0;
                for (int i = Footers.Rows.Count - 1; i >= 0; i--)
                {
                    footersHeight += Footers.Rows[i].HeightDisplay;
                    if (Footers.Rows[i] == Rows[row])
                        break;
                }
                rcRes.Y = rc.Bottom - footersHeight;
            }

            // clip horizontally
            if (clipHorz)
            {
                // limit left against frozen cells (which don't scroll)
                if (col >= colMin)
                {
                    // A scrollable cell partly under the frozen area is cut at the first
                    // scrollable column's left edge. If that edge is 80 and the cell has X 60 and
                    // Width 50, the result is X 80 and Width 30.
                    int left = Cols[colMin].Left;
                    if (rcRes.X < left)
                    {
                        rcRes.Width -= left - rcRes.X;
                        rcRes.X = left;
                    }
                }

                // limit left against client rectangle
                if (rcRes.X > rc.Right + 3)
                {
                    // The client edge gets 3 pixels of slack. A cell starting beyond it becomes a
                    // zero-width rectangle there, and one crossing it is trimmed to end there.
                    rcRes.X = rc.Right + 3;
                    rcRes.Width = 0;
                }

                // limit right against client rectangle
                if (rcRes.Right > rc.Right + 3)
                    rcRes.Width -= rcRes.Right - rc.Right - 3;
            }

            // clip vertically
            if (clipVert)
            {
                // limit top against frozen cells (which don't scroll)
                if (row >= rowMin)
                {
                    int top = Rows[rowMin].Top;
                    if (rcRes.Y < top)
                    {
                        rcRes.Height -= top - rcRes.Y;
                        rcRes.Y = top;
                    }
                }

                // limit top against client rectangle
                if (rcRes.Y > rc.Bottom + 3)
                {
                    rcRes.Y = rc.Bottom + 3;
                    rcRes.Height = 0;
                }

                // limit bottom against client rectangle
                if (rcRes.Bottom > rc.Bottom + 3)
                    rcRes.Height -= rcRes.Bottom - rc.Bottom - 3;
            }

            // if using extendLastCol, adjust rcRes (GetCellStyleDisplay already does this)
            if (_extendLastCol && rcRes.Right < rc.Right)
            {
                // Mirrors what GetCellStyleDisplay does: the last column stretches to the client's
                // right edge, and any column after it is placed just off screen.
                int lastCol = Cols.GetLast();
                if (col == lastCol) rcRes.Width = rc.Right - rcRes.Left;
                if (col > lastCol) rcRes.X = rc.Right + 1;
            }

            // zero-size rectangles for items out of view
            if (rcRes.Width < 0) rcRes.Width = 0;
            // Clipping can drive sizes negative, so they are clamped to 0 to mark cells out of
            // view.
            if (rcRes.Height < 0) rcRes.Height = 0;

            // mirror rectangle if rtl
            if (Rtl)
            {
                // The rectangle is mirrored last, after all clipping in left-to-right terms. With
                // a width of 400, X 50 and Width 100 become X 250.
                rcRes.X = ClientRectangle.Width - rcRes.Right;
            }

            // done
            return rcRes;
        }

        /// <summary>
        /// Applies the same clip flag to both axes.
        /// </summary>
        internal Rectangle GetCellRectDisplay(int row, int col, bool clip)
        {
            return GetCellRectDisplay(row, col, clip, clip);
        }
        /// <summary>
        /// Returns the cell rectangle in display coordinates without clipping to the grid window extents
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal Rectangle GetCellRectDisplay(int row, int col)
        {
            // The unclipped form is used where a cell's full extent is needed, such as
            // GetCellRectEditor.
            return GetCellRectDisplay(row, col, false, false);
        }

        /// <summary>
        /// Returns the cell rectangle in display coordinates suitable for an editor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual Rectangle GetCellRectEditor(int row, int col)
        {
            // Starts from the unclipped rectangle and clips it to the area the cell can appear in,
            // so an editor over a partly scrolled-out cell does not overlap frozen or fixed areas.
            Rectangle rcRes = GetCellRectDisplay(row, col);

            // clip to viewport
            if (!_gridModel.IsCellFrozen(row, col))
            {
                // if scrollable, intersect with scrollable area
                rcRes.Intersect(ScrollableRectangle);
            }
            else
            {
                // Fixed cells are not clipped. For frozen cells, only the axis that still scrolls
                // is clipped: a non-frozen column takes its horizontal limits from
                // ScrollableRectangle, and a non-frozen row takes its vertical limits from it. The
                // other axis comes from GetScrollableRectangle(false).
                if (!_gridModel.IsCellFixed(row, col))
                {
                    if (!this.Cols.IsFrozen(col))
                    {
                        var rcScrollable = GetScrollableRectangle(false);
                        Rectangle rcScrollableArea = ScrollableRectangle;
                        var rcScrollableRectageConsediringFixedRows = new Rectangle(Math.Max(rcScrollable.X, rcScrollableArea.X), rcScrollable.Y, Math.Min(rcScrollable.Width, rcScrollableArea.Width), rcScrollable.Height);
                        rcRes.Intersect(rcScrollableRectageConsediringFixedRows);
                    }
                    else if (!this.Rows.IsFrozen(row))
                    {
                        var rcScrollable = GetScrollableRectangle(false);
                        Rectangle rcScrollableArea = ScrollableRectangle;
                        var rcScrollableRectageConsedDoingFixedRows = new Rectangle(rcScrollable.X, rcScrollableArea.Y, rcScrollable.Width, rcScrollableArea.Height);
                        rcRes.Intersect(rcScrollableRectageConsedDoingFixedRows);
                    }
                }
            }
            // The clipped area is narrowed to the content rectangle given by the cell's display
            // style.
            rcRes = GetCellStyleDisplay(row, col).GetContentRectangle(rcRes);

            // adjust rectangle to reflect tree indent (unless negative)
            int indent = _gridModel.Tree.GetCellIndent(row, col);
            // Tree indent is removed from the width only when the cell is wider than
            // c_minimumGlyphImageSize. Under Rtl, X is left alone because the indent is on the
            // right.
            if (indent > 0 && rcRes.Width > c_minimumGlyphImageSize)
            {
                if (!Rtl)
                {
                    rcRes.X += indent;
                }
                rcRes.Width -= indent;
            }

            // done
            return rcRes;
        }

        /// <summary>
        /// Returns true if the given column should be extended to cover the entire window
        /// </summary>
        internal bool ExtendCol(int col)
        {
            // Used where the last column's display should fill to the window edge when
            // _extendLastCol is set.
            return _extendLastCol && col == Cols.GetLast();
        }

        /// <summary>
        /// Sorts items in the given column.
        /// </summary>
        internal void MouseSort(int col)
        {
            MouseSort(col, false);
        }

        internal void MouseSort(int col, bool controlKeyPressed)
        {
            // A column without the Ascending bit sorts ascending, and one with it sorts
            // descending, so repeated clicks toggle.
            var order = (Cols[col].Sort & SortFlags.Ascending) == 0 ? SortFlags.Ascending : SortFlags.Descending;
            UserSort(col, controlKeyPressed, order);
        }

        /// <summary>
        /// Sorts items in a given column in a given order. If the grid
        /// is data bound, calls the data set to do the sorting.
        /// </summary>
        private void UserSort(int col, SortFlags order)
        {
            // Sorts as a plain click would, without Control-key deselection.
            UserSort(col, false, order);
        }

        private void UserSort(int col, bool controlKeyPressed, SortFlags order)
        {
            // With sorting disabled, clicks do nothing and no BeforeSort event is raised.
            if (AllowSorting == AllowSortingEnum.None)
            {
                return;
            }

            var column = Cols[col];
            var isDeselect = false;
            // Control-click on a column already in the sort removes it, with order None, in every
            // mode except ColumnRange.
            if (controlKeyPressed && AllowSorting != AllowSortingEnum.ColumnRange && _sortColumnIndexes.Contains(col))
            {
                order = SortFlags.None;
                isDeselect = true;
            }

            // The same args go to BeforeSort and AfterSort. Handlers may cancel, or may change
            // Order, which is applied below.
            SortColEventArgs e = new SortColEventArgs(col, order);
            OnBeforeSort(e);
            if (e.Cancel)
            {
                return;
            }

            // If a handler did the sorting itself, only the sort glyph for this column is shown.
            // _sortColumnIndexes and the data are left unchanged.
            if (e.Handled)
            {
                _gridModel.ShowSortAt(new System.Collections.Generic.List<SortFlags>() { e.Order }, new System.Collections.Generic.List<int>() { col });
                return;
            }

            if (isDeselect)
            {
                _sortColumnIndexes.Remove(col);
            }
            else
            {
                switch (AllowSorting)
                {
                    case AllowSortingEnum.SingleColumn:
                        AddColumnToSingleColumnSort(col);
                        break;

                    case AllowSortingEnum.MultiColumn:
                        AddColumnToMultiColumnSort(col);
                        break;

                    case AllowSortingEnum.ColumnRange:
                        int fixedColCount = Cols.Fixed;
                        ApplyColumnToColumnRangeSort(fixedColCount, col);
                        break;

                    case AllowSortingEnum.Auto:
                        // In Auto mode, a plain click on an unsorted column starts a new
                        // single-column sort. A Control-click, or a click on a column that is
                        // already sorted, goes through the multi-column path instead.
                        if (!controlKeyPressed && column.Sort == SortFlags.None)
                        {
                            AddColumnToSingleColumnSort(col);
                        }
                        else
                        {
                            AddColumnToMultiColumnSort(col);
                        }
                        break;
                }
            }

            // e.Order is used, not order, so a BeforeSort handler's change takes effect.
            column.Sort = e.Order;

            // Bound data is sorted by the data source after any edit and pending rows are
            // committed. The order of FinishEditing, OnLostFocus and Sort matters because pending
            // changes would otherwise be sorted or lost mid-edit.
            if (_gridModel.IsDataBound())
            {
                FinishEditing(); // must leave edit mode now to avoid problems with pending changes
                GridDataSource ds = _gridModel.DataSource;
                ds.OnLostFocus(); // end editing, push pending new rows, etc
                ds.Sort(SortFlags.UseColSort, _sortColumnIndexes.ToList());
            }
            else
            {
                // Unbound grids sort the non-fixed rows in place, using each listed column's Sort
                // flag.
                Sort(SortFlags.UseColSort, Rows.Fixed, this.Rows.Count - 1, _sortColumnIndexes.ToList(), true);
            }

            // also need to reset current cell so it stays visible
            ShowCell(this.Row, -1);

            // ShowCell before this line scrolls the current row back into view after reordering.
            // AfterSort then gets the same args as BeforeSort.
            OnAfterSort(e);
        }

        internal void RemoveColumnsFromSort(int c1, int c2)
        {
            // Removes each index in the inclusive range c1..c2 from the sort list. Columns not in
            // the list are unaffected.
            if (_sortColumnIndexes.Count == 0)
            {
                return;
            }

            for (int i = c1; i <= c2; i++)
            {
                _sortColumnIndexes.Remove(i);
            }
        }

        private void AddColumnToSingleColumnSort(int col)
        {
            // Clears the sort flag of every previously sorted column, skipping indexes that are at
            // or past Cols.Count, so only col remains sorted.
            foreach (int sortColumnIndex in _sortColumnIndexes)
            {
                if (sortColumnIndex < Cols.Count)
                {
                    Cols[sortColumnIndex].Sort = SortFlags.None;
                }
            }
            _sortColumnIndexes.Clear();
            _sortColumnIndexes.Add(col);
        }

        private void AddColumnToMultiColumnSort(int col)
        {
            _sortColumnIndexes.Add(col);
        }

        private void ApplyColumnToColumnRangeSort(int firstColumnIndex, int lastColumnIndex)
        {
            if (_sortColumnIndexes.Count > 0)
            {
                // ColumnRange sorts every column from the first scrollable one up to the clicked
                // one. Flags on columns after the clicked one, up to the previous range's end, are
                // cleared. With Fixed 1, a click on column 4 and a previous end of 6, columns 6
                // and 5 are cleared.
                for (int i = Math.Min(Cols.Count - 1, _sortColumnIndexes.Last()); i > lastColumnIndex; i--)
                {
                    Cols[i].Sort = SortFlags.None;
                }
            }

            // Columns before the clicked one that have no sort become ascending. The clicked
            // column's own flag is set afterwards by UserSort.
            for (int i = firstColumnIndex; i < lastColumnIndex; i++)
            {
                if (Cols[i].Sort == SortFlags.None)
                {
                    Cols[i].Sort = SortFlags.Ascending;
                }
            }

            _sortColumnIndexes.Clear();
            // The list becomes every index from firstColumnIndex to lastColumnIndex inclusive; in
            // the example above, 1, 2, 3 and 4.
            _sortColumnIndexes.AddRange(Enumerable.Range(firstColumnIndex, lastColumnIndex - firstColumnIndex + 1).ToList());
        }

        /// <summary>
        /// Updates the 'viewable' limits of the grid. This function will be
        /// called when the control gets scrolled so it shouldn't do expensive
        /// calculations if possible.
        /// </summary>
        internal void UpdateViewRange()
        {
            // Without a model there is nothing to measure, and _viewRange keeps its previous
            // value.
            if (_gridModel == null)
            {
                return;
            }
    
            if (_updatingViewRange)
            {
                // avoid recursion - this code gets called when measuring text
                // in OwnerDraw columns, which can be a property that evaluates
                // grid.ViewRange (e.g. DataRow[Date])
                return;
            }
    
            try
            {
                // The old range is kept so that detail controls can be updated by comparing the
                // previous view with the new one.
                CellRange oldViewRange = _viewRange;
                _updatingViewRange = true;
                _viewRange = CalculateViewRangeFromScrollPosition(ScrollPosition);
    
                // editor may need to scroll to show correct text
                if (Editor != null)
                {
                    // The editor is repositioned so it follows its cell after scrolling.
                    EditHandler.UpdatePosition();
                }
    
                // update ViewRange for virtual datasources
                GridDataSource ds = _gridModel.DataSource;
                if (ds != null && ds._c1DataSource != null)
                {
                    ds._c1DataSource.BoundControlScrolled();
                }
    
                // Runs inside the guard, so re-entrant calls made while updating detail controls
                // return early.
                UpdateDetailControlsInViewRange(oldViewRange);
            }
            finally
            {
                // The guard is reset even if a step throws, so later scrolls still update the
                // range.
                _updatingViewRange = false;
            }
        }

        internal CellRange CalculateViewRangeFromScrollPosition(Point scrollPosition)
        {
            // Computes which rows and columns are visible at a given scroll position without
            // changing any state. Fixed and frozen items are not part of the range, which starts
            // at the first scrollable item in view.
            var newViewRange = new CellRange(_gridModel, -1, -1);
            var rcClient = ScrollableRectangle;

            // rows
            var rows = Rows;
            var fixedAndFrozenRows = rows.Fixed + rows.Frozen;
            // This is a row count, not a pixel height. Fixed footers sit at the bottom outside
            // scrolling, so that many trailing rows are left out of the row range.
            var footersHeight = Footers.HasFixed ? Footers.Rows.Count : 0;
            if (fixedAndFrozenRows < rows.Count - footersHeight)
            {
                // scrollableStart is the content position at the top of the scrollable area. With
                // a fixed row of 20, 20-pixel rows, ScrollPosition.Y of -100 and a scrollable
                // height of 200, it is 120, giving r1 = 6 and, at pixel 319, r2 = 15.
                var scrollableStart = rows[fixedAndFrozenRows].Top - scrollPosition.Y;
                newViewRange.r1 = rows.GetItemAt(scrollableStart);
                newViewRange.r2 = rows.GetItemAt(scrollableStart + rcClient.Height - 1);
                // When the bottom of the viewport is past the content, r2 becomes the last
                // non-footer row.
                if (newViewRange.r2 < 0) newViewRange.r2 = rows.Count - footersHeight - 1;

                // handles case where last row is partially visible and occupies whole screen
                if (newViewRange.r2 < rows.Fixed)
                {
                    // If the lookup lands in the fixed rows, both ends are set to the first
                    // scrollable row.
                    int another = newViewRange.r1 = newViewRange.r2 = fixedAndFrozenRows;
                    newViewRange.r1 = another;
                }
            }
            // Keeps the range from being inverted.
            if (newViewRange.r2 < newViewRange.r1) newViewRange.r2 = newViewRange.r1;

            var columns = Cols;
            var fixedAndFrozenColumns = columns.Fixed + columns.Frozen;
            if (fixedAndFrozenColumns < columns.Count)
            {
                // Columns use the same method as rows, with no footer rows excluded.
                int scrollableStart = columns[fixedAndFrozenColumns].Left - scrollPosition.X;
                newViewRange.c1 = columns.GetItemAt(scrollableStart);
                newViewRange.c2 = columns.GetItemAt(scrollableStart + rcClient.Width - 1);
                if (newViewRange.c2 < 0) newViewRange.c2 = columns.Count - 1;

                // handles case where last column is partially visible and occupies whole screen
                if (newViewRange.c2 < fixedAndFrozenColumns)
                {
                    int another = newViewRange.c1 = newViewRange.c2 = fixedAndFrozenColumns;
                    newViewRange.c1 = another;
                }
            }
            if (newViewRange.c2 < newViewRange.c1) newViewRange.c2 = newViewRange.c1;

            // if not showing hidden columns, exclude first/last hidden rows and columns
            if (!this.ShowHiddenColumns && newViewRange.IsValid)
            {
                // When hidden items are not shown, invisible rows and columns are trimmed from
                // both ends of the range. At least one item is kept on each axis.
                while (newViewRange.r1 < newViewRange.r2 && !rows[newViewRange.r1].Visible)
                    newViewRange.r1++;
                while (newViewRange.r1 < newViewRange.r2 && !rows[newViewRange.r2].Visible)
                    newViewRange.r2--;
                while (newViewRange.c1 < newViewRange.c2 && !columns[newViewRange.c1].Visible)
                    newViewRange.c1++;
                while (newViewRange.c1 < newViewRange.c2 && !columns[newViewRange.c2].Visible)
                    newViewRange.c2--;
            }

            return newViewRange;
        }

        internal System.Drawing.Brush SkipBrush
        {
            get { return _gridModel._styles._styleCtx.GetSkipBrush(); }
            set
            {
                // Only a fully opaque SolidBrush is stored. Any other brush, or null, is stored as
                // null.
                var solidBrush = value as SolidBrush;
                if (solidBrush == null || solidBrush.Color.A != 255)
                    value = null;
                _gridModel._styles._styleCtx.SetSkipBrush(value);
            }
        }

        private void DrawHiddenMask(PaintEventArgs e, int col, int bottom)
        {
            // add a mask to show hidden cells
            if (!_gridModel.ShowHiddenColumns)
                return;
            // Draws only when hidden columns are shown, and only for columns flagged Invisible, to
            // mark them as hidden.
            if ((Cols[col]._flags & RowColFlags.Invisible) > 0)
            {
                // The column's clipped horizontal extent is taken at TopRow. Vertically, the mask
                // spans from the client top down to bottom pixels.
                Rectangle rc = GetCellRectDisplay(TopRow, col, true, true);
                rc.Y = ClientRectangle.Top;
                rc.Height = bottom;
                if (rc.X < ClientRectangle.Right && rc.Width > 0 && e.Graphics.IsVisible(rc))
                {
                    // A light gray overlay with alpha 120 lets the hidden column's content show
                    // through. It is painted only if the column is on screen, has width and lies
                    // in the clip region.
                    using (SolidBrush wbr = new SolidBrush(Color.FromArgb(120, Color.LightGray)))
                    {
                        e.Graphics.FillRectangle(wbr, rc);
                    }
                }
            }
        }
    }
}
