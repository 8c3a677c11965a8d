using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.Util.BaseControls;
using System.Xml;
using System.IO;
using C1.Util.Win;
using System.Runtime.CompilerServices;
using C1.Win.CoditionalFormatting;
using C1.Util.Localization;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provides a base class for FlexGrid controls.
    /// </summary>
    public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ICustomLocalizer, IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        private void Sort(SortFlags order, int firstRowIndex, int lastRowIndex, List<int> sortColumnIndexes, bool sortGroups)
        {
            var groups = GroupDescriptions;
            // Mouse-driven sorting goes through the group descriptions only when the grid is
            // grouped and not data bound. Every other case falls through to a plain sort of the
            // model.
            if (sortGroups && !_gridModel.IsDataBound() && groups != null && groups.Count > 0)
            {
                // The last index in the list is taken as the column the user clicked, and grouping
                // is keyed by that column's name.
                int groupingColumnIndex = sortColumnIndexes.Last();
                var groupingColumn = Cols[groupingColumnIndex];
                string groupingColumnName = groupingColumn.Name;

                bool isGroupingColumnExists = false;
                foreach (GroupDescription group in groups)
                {
                    if (group.PropertyName == groupingColumnName)
                    {
                        isGroupingColumnExists = true;
                        // Clicking a column that is already grouped flips the direction of its
                        // group instead of adding a new one. This reads SortDirection.Value, so a
                        // group whose direction is null throws here.
                        group.SortDirection = group.SortDirection.Value == ListSortDirection.Ascending
                            ? ListSortDirection.Descending
                            : ListSortDirection.Ascending;
                        break;
                    }
                }

                if (!isGroupingColumnExists)
                {
                    // Strip trailing mouse-sort groups so that only the newly clicked column is
                    // mouse-sorted. Groups added any other way stay in place.
                    while (groups.Count > 0 && groups[groups.Count - 1] is MouseSortGroupDescription)
                    {
                        groups.RemoveAt(groups.Count - 1);
                    }
                    var newGroup = new MouseSortGroupDescription(
                        groupingColumnName, ListSortDirection.Ascending);
                    GroupDescriptions.Add(newGroup);
                }

                // When the grid is unbound and grouped, regrouping takes the place of a row sort.
                // The sort glyph is not updated and the row range is ignored.
                UpdateGroups();
                return;
            }

            _gridModel.Sort(order, firstRowIndex, lastRowIndex, sortColumnIndexes);

            // With UseColSort, each column sorts by its own Sort flag, so the same flag is
            // repeated once per column index. For example, 3 columns give 3 UseColSort entries.
            if (order == SortFlags.UseColSort)
            {
                List<SortFlags> sortColumnsOrder = Enumerable
                    .Repeat(order, sortColumnIndexes.Count)
                    .ToList();
                _gridModel.ShowSortAt(sortColumnsOrder, sortColumnIndexes);
            }
            else
            {
                // Only the first column shows the glyph for an explicit order. The list must not
                // be empty, or this throws.
                ShowSortAt(order, sortColumnIndexes[0]);
            }
        }

        /// <summary>
        /// Indicates the given sort order on a column of the grid.
        /// </summary>
        /// <param name="order">Sorting order.</param>
        /// <param name="col">Column index.</param>
        public void ShowSortAt(SortFlags order, int col)
        {
            _gridModel.ShowSortAt(new List<SortFlags> { order }, new List<int> { col });
        }

        /// <summary>
        /// Gets or sets the sorting order that is defined for the current columns of the grid.
        /// </summary>
        [C1Description("SortDefinition", "Gets or sets an XML string containing the current sorting state.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        public string SortDefinition
        {
            get
            {
                return GetSortDefinition();
            }
            set
            {
                SetSortDefinition(value);
            }
        }

        private string GetSortDefinition()
        {
            StringBuilder s = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.NewLineHandling = NewLineHandling.Entitize;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(s, settings))
            {
                // Returns early before any element is written, leaving an empty string. Empty
                // input to SetSortDefinition clears all sorting.
                if (_gridModel == null)
                    return s.ToString();

                List<Column> sortedColumns = this._gridModel.LastSortedColumns;
                if (sortedColumns == null)
                    return s.ToString();

                writer.WriteStartElement("ColumnsSort");

                // Only columns with a sort order are written. The ColumnsSort element is still
                // emitted when none qualify.
                foreach (Column c in sortedColumns)
                {
                    if (c.Sort != SortFlags.None)
                    {
                        writer.WriteStartElement("ColumnSort");
                        // The stored index is relative to the first non-fixed column. For example,
                        // with 1 fixed column, grid column 3 is written as 2, so the definition
                        // still works if the fixed count changes. SetSortDefinition adds Fixed
                        // back.
                        int i = c.Index - Cols.Fixed;
                        writer.WriteAttributeString("ColumnIndex", i.ToString());
                        if (!string.IsNullOrEmpty(c.Name))
                            writer.WriteAttributeString("ColumnName", c.Name);
                        writer.WriteAttributeString("Sort", c.Sort.ToString());
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
            }

            return s.ToString();
        }

        private void SetSortDefinition(string sortDef)
        {
            ColumnCollection cols = Cols;
            if (cols != null)
            {
                foreach (Column col in cols)
                {
                    col.Sort = SortFlags.None;
                }
            }

            if (string.IsNullOrEmpty(sortDef))
            {
                // Sort is also applied for empty input, so the clearing of column Sort flags above
                // takes effect. This uses cols before the null check below, so a null Cols throws
                // here.
                Sort(SortFlags.UseColSort, cols.Fixed, cols.Count - 1);
                return;
            }

            if (cols == null)
                return;

            using (XmlReader reader = XmlReader.Create(new StringReader(sortDef)))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "ColumnSort")
                    {
                        string colName = reader.GetAttribute("ColumnName");
                        int colIndex = -1;

                        string index = reader.GetAttribute("ColumnIndex");
                        if (index != null)
                            colIndex = Convert.ToInt32(index) + cols.Fixed;

                        SortFlags order = SortFlags.None;
                        string sortStr = reader.GetAttribute("Sort");
                        if (sortStr != null)
                            order = (SortFlags)Enum.Parse(typeof(SortFlags), sortStr);

                        if (colIndex >= 0 && colIndex < cols.Count)
                        {
                            // An index beyond the current column count is skipped.
                            Column col = cols[colIndex];
                            // When a name is stored, the order is applied only if the column at
                            // that index still has the same name. This keeps the sort off a
                            // different column after the columns are rearranged. Without a name,
                            // the index alone decides.
                            if (colName != null)
                            {
                                if (col.Name == colName)
                                    col.Sort = order;
                            }
                            else
                                col.Sort = order;
                        }
                    }
                }

                // One sort runs after all elements are read, so the columns are applied together
                // as a multi-column sort.
                Sort(SortFlags.UseColSort, cols.Fixed, cols.Count - 1);
            }
        }

        /// <summary>
        /// Gets the current grid selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CellRange Selection
        {
            get
            {
                if (SelHandler != null)
                {
                    // make sure rg is ordered
                    var rg = SelHandler.GetRange();
                    // GetRange can come back with r1 > r2 or c1 > c2 when the user selects
                    // backwards, so callers always see an ordered range.
                    rg.Normalize();

                    return rg;
                }

                // When there is no selection handler, an invalid range (-1, -1) is returned.
                return new CellRange(null, -1, -1);
            }
        }

        /// <summary>
        /// Gets the cell with the input cursor (Rows.Index, Cols.Index).
        /// </summary>
        [C1Description("CursorCell", "Gets the anchor point of the selection (Row, Col).")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CellRange CursorCell
        {
            get
            {
                var rg = SelHandler.GetRange();
                // This is the anchor, taken from the unnormalized range, so it stays where the
                // selection started even after a backwards drag.
                rg.r2 = rg.r1;
                rg.c2 = rg.c1;
                return rg;
            }
        }

        /// <summary>
        /// Makes a cell completely visible.
        /// </summary>
        /// <param name="row">Index of the row.</param>
        /// <param name="col">Index of the column.</param>
        public virtual void ShowCell(int row, int col)
        {
            ShowCell(row, col, true, true);
        }

        internal void ShowCell(int row, int col, bool showRow, bool showCol)
        {
            // The scroll extent may be stale while painting is suspended or the control is hidden,
            // so it is recomputed before any rectangles are measured.
            if (!Visible || UpdateCount > 0)
            {
                UpdateScrollSize();
            }

            Rectangle rcScroll = ScrollableRectangle;
            Rectangle rcCell = GetCellRectDisplay(row, col);

            // check whether visible already
            if (rcScroll.Contains(rcCell))
                return;

            // if partially visible, move to show completely;
            // bias top-left
            Rectangle cur = rcCell;
            Rectangle target = rcCell;
            Rectangle rcclient = ClientRectangle;

            //horizontally:
            int cols = Cols.Fixed + Cols.Frozen;
			// Fixed and frozen columns never scroll, so horizontal adjustment applies only to
			// scrollable columns.
			if (col >= cols)
            {
                if (RightToLeft == RightToLeft.Yes)
                {
                    int leftToFit = rcclient.Left;
                    if (target.X < leftToFit)
                    {
                        target.X = leftToFit;
                    }
                    // In RTL mode, the right limit excludes the width taken by the fixed and
                    // frozen area.
                    int rightToFit = rcclient.Right - this.Cols[cols].Left;

                    if (target.Right > rightToFit)
                    {
                        target.X = rightToFit - target.Width;
                    }
                }
                else
                {
                    int rightToFit = rcclient.Right;
                    if (target.Right > rightToFit)
                    {
                        target.X = rightToFit - target.Width;
                    }
                    // The left edge check comes after the right edge check. A cell wider than the
                    // view therefore ends up aligned left, which gives the top-left bias.
                    int leftToFit = this.Cols[cols].Left;
                    if (target.X < leftToFit)
                    {
                        target.X = leftToFit;
                    }
                }
            }

            //vertically:
            int rows = Rows.Fixed + Rows.Frozen;
            if (row >= rows)
            {
                if (target.Bottom > rcScroll.Bottom)
                {
                    target.Y -= target.Bottom - rcScroll.Bottom;
                }

                // The top edge check also comes last, so a row taller than the view shows its top.
                int topToFit = Rows[rows].Top;
                if (target.Y < topToFit)
                    target.Y = topToFit;
            }

            // if any change is needed, adjust ScrollPosition
            if (target.X != cur.X || target.Y != cur.Y)
            {
                Point pt = ScrollPosition;
                // In RTL the scroll direction is mirrored, so the delta is inverted.
                int dx = Rtl ? cur.X - target.X : target.X - cur.X;
                // When footers are fixed, footer rows do not scroll vertically, so they never
                // cause a vertical scroll.
                int dy = Footers.Fixed && row >= 0 && Rows[row].IsFooter ? 0 : target.Y - cur.Y;
                pt.Offset(dx, dy);

                // The showRow and showCol flags choose which axis of the new position is applied.
                // The other axis keeps its current offset.
                if (showRow == true && showCol == true)
                    ScrollPosition = pt; //both row and column should be shown.
                else if (showRow == true)
                    ScrollPosition = new Point(ScrollPosition.X, pt.Y); //Only rows should be shown.
                else if (showCol == true)
                    ScrollPosition = new Point(pt.X, ScrollPosition.Y); //Only col should be shown.
            }
        }

        /// <summary>
        /// Invalidates the entire control and forces a repaint.
        /// </summary>
        public new void Invalidate()
        {
            // Repainting is suppressed while any BeginUpdate is pending. EndUpdate refreshes the
            // view once the count drops to zero.
            if (UpdateCount <= 0)
                base.Invalidate();
        }

        /// <summary>
        /// Invalidates a specific cell with all of the controls that span multiple cells.
        /// </summary>
        /// <param name="row">Row of the first cell to make invalid.</param>
        /// <param name="col">Column of the first cell to make invalid.</param>
        public void Invalidate(int row, int col)
        {
            Invalidate(new CellRange(_gridModel, row, col));
        }

        /// <summary>
        /// Invalidates a range of cells with all of the controls that span multiple cells.
        /// </summary>
        /// <param name="topRow">Row of the first cell in the range.</param>
        /// <param name="leftCol">Column of the first cell in the range.</param>
        /// <param name="bottomRow">Row of the last cell in the range.</param>
        /// <param name="rightCol">Column of the last cell in the range.</param>
        public void Invalidate(int topRow, int leftCol, int bottomRow, int rightCol)
        {
            Invalidate(new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol));
        }

        internal void Invalidate(Point pt)
        {
            Invalidate(new CellRange(_gridModel, pt.Y, pt.X));
        }

        /// <summary>
        /// Invalidates a <see cref="CellRange"/>.
        /// </summary>
        /// <param name="rg">The <see cref="CellRange"/> to invalidate.</param>
        public virtual void Invalidate(CellRange rg)
        {
            if (UpdateCount > 0)
                return;

            // invalidate grid headers
            if (rg.c1 < 0 && rg.r1 > -1)
            {
                rg.c1 = 0;
                rg.c2 = Cols.Count - 1;
            }

            // invalidate grid headers
            if (rg.r1 < 0 && rg.c1 > -1)
            {
                rg.r1 = 0;
                rg.r2 = Rows.Count - 1;
            }

            // invalidate footers
            if (Footers.HasFixed)
                base.Invalidate(Footers.GetRectangle());

            if (!rg.IsValid)
                return;

            rg.Normalize();
            // make sure range is visible
            if (rg.r1 > Rows.Fixed + Rows.Frozen)
                if (rg.r1 > BottomRow || rg.r2 < TopRow)
                    return;
            if (rg.c1 > Cols.Fixed + Cols.Frozen)
                if (rg.c1 > RightCol || rg.c2 < LeftCol)
                    return;

            // get bounding rectangle
            Rectangle rc = GetCellRectDisplay(rg.r1, rg.c1);
            // The union of the first and last cells covers the whole range, plus any merged areas
            // in between.
            if (!rg.IsSingleCell)
                rc = Rectangle.Union(rc, GetCellRectDisplay(rg.r2, rg.c2));

            // and invalidate it
            base.Invalidate(rc);
        }

        /// <summary>
        /// Recalculates the scrolling area in response to a change in the control size.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            // Star-sized column widths depend on the client width, so they have to be recalculated
            // whenever the size changes.
            if (Cols._hasStarWidths)
            {
                Cols._dirty = true;
                Cols.Update();
                UpdateScrollSize();
            }
            base.OnClientSizeChanged(e);
        }

        /// <summary>
        /// Gets or sets the style collection.
        /// </summary>
        [C1Description("Styles", "Style collection.")]
        [C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CellStyleCollection Styles
        {
            get
            {
                return _gridModel != null ? _gridModel._styles : null;
            }
            set
            {
                if (value == null)
                    return;

				// Styles can be replaced only during initialization or at design time. Null is
				// ignored rather than rejected.
				if (!_initializing && !DesignMode)
					throw new NotSupportedException(RuntimeStrings.Errors.PropIsReadOnly);

                _gridModel._styles = value;
                // The new collection is attached to the model so it resolves against this grid.
                // The control's back color then follows the Normal style.
                _gridModel._styles.Attach(_gridModel);
                base.BackColor = Styles.Normal.BackColor;
            }
        }

        /// <summary>
        /// Gets or sets control styles.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [RefreshProperties(RefreshProperties.All)]
        public string StyleInfo
        {
            get
            {
                string itemInfo = Styles.BuildString(true);
                // This returns null when the styles equal the defaults, so the designer does not
                // serialize an unchanged value.
                return itemInfo != _defaultStyles ? itemInfo : null;
            }
            set
            {
                // During initialization the string is only stored and applied later. When not
                // initializing, null is ignored.
                if (_initializing)
                {
                    _styleInfo = value;
                }
                else if (value != null)
                {
                    // Parsing styles can change UseCompatibleTextRendering as a side effect, so
                    // the current value is saved and restored.
                    bool s = UseCompatibleTextRendering;

                    Styles.ReinitStyleContext();
                    Styles.ParseString(value);
                    // The new style context loses its RTL flag, so it is copied from the control
                    // again.
                    Styles._styleCtx.Rtl = this.Rtl;
                    UseCompatibleTextRendering = s;

                    // The control font follows the Normal style, and is assigned only when it
                    // differs, to avoid font-change work.
                    if (!Style.FontEquals(base.Font, Styles.Normal.Font))
                        base.Font = Styles.Normal.Font;

                    _styleInfo = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the grid should move the cursor searching for entries as the user types.
        /// </summary>
        [C1Description("AutoSearch", "Gets or sets whether the grid should move the cursor searching for entries as the user types.")]
        [DefaultValue(AutoSearchEnum.None)]
        [C1Category("Behavior")]
        public AutoSearchEnum AutoSearch
        {
            get { return _kbdHandler.AutoSearch; }
            set { _kbdHandler.AutoSearch = value; }
        }

        /// <summary>
        /// Gets or sets the delay (in seconds) before the AutoSearch buffer is reset.
        /// </summary>
        [C1Description("AutoSearchDelay", "Gets or sets the delay (in seconds) before the AutoSearch buffer is reset.")]
        [DefaultValue(1.0)]
        [C1Category("Behavior")]
        public double AutoSearchDelay
        {
            get { return _kbdHandler.AutoSearchDelay; }
            set { _kbdHandler.AutoSearchDelay = value; }
        }

        /// <summary>
        /// Gets or sets the action to be performed when the user presses the ENTER key.
        /// </summary>
        [C1Description("KeyActionEnter", "Gets or sets the action to be performed when the user presses the ENTER key.")]
        [DefaultValue(KeyActionEnum.MoveDown)]
        [C1Category("Behavior")]
        public KeyActionEnum KeyActionEnter
        {
            get { return _kbdHandler._actionEnter; }
            set { _kbdHandler._actionEnter = value; }
        }

        /// <summary>
        /// Gets or sets the action to be performed when the user presses the TAB key.
        /// </summary>
        [C1Description("KeyActionTab", "Gets or sets the action to be performed when the user presses the TAB key.")]
        [DefaultValue(KeyActionEnum.None)]
        [C1Category("Behavior")]
        public KeyActionEnum KeyActionTab
        {
            get { return _kbdHandler._actionTab; }
            set { _kbdHandler._actionTab = value; }
        }

        /// <summary>
        /// Gets or sets the image to be used in cell buttons.
        /// </summary>
        [C1Description("CellButtonImage", "Gets or sets the image to be used in cell buttons.")]
        [DefaultValue(null)]
        [C1Category("Appearance")]
        public virtual Image CellButtonImage
        {
            get { return _gridModel.ButtonImage; }
            set { _gridModel.ButtonImage = value; }
        }

        /// <summary>
        /// Gets the row under the mouse cursor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int MouseRow
        {
            get
            {
                return HitTest().Row;
            }
        }

        /// <summary>
        /// Gets the column under the mouse cursor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int MouseCol
        {
            get
            {
                return HitTest().Column;
            }
        }

        /// <summary>
        /// Retrieves information about what part of the control is at the coordinates indicated.
        /// </summary>
        public HitTestInfo HitTest(int x, int y)
        {
            return _mouseHandler.HitTest(x, y, HitTestStage.Full);
        }

        /// <summary>
        /// Retrieves information about what part of the control is at the point indicated.
        /// </summary>
        public HitTestInfo HitTest(Point pt)
        {
            return _mouseHandler.HitTest(pt.X, pt.Y, HitTestStage.Full);
        }
        /// <summary>
        /// Retrieves information about what part of the control is at the current mouse position.
        /// </summary>
        public HitTestInfo HitTest()
        {
            // return empty if no handle: avoid creating it
            if (!IsHandleCreated)
                return new HitTestInfo();

            // return cell under mouse cursor
            return HitTest(PointToClient(Control.MousePosition));
        }

        /// <summary>
        /// Retrieves the bounding rectangle for cell values at the given indexes.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="col">The column index.</param>
        /// <param name="show">Whether to scroll the grid to show the complete cell.</param>
        public Rectangle GetCellRect(int row, int col, bool show)
        {
            if (show)
                ShowCell(row, col);

            return GetCellRectDisplay(row, col, true, true);
        }

        /// <summary>
        /// Gets the bounding rectangle for cell values at the given indexes.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="col">The column index.</param>
        public Rectangle GetCellRect(int row, int col)
        {
            return GetCellRect(row, col, false);
        }

        internal virtual int FindRow(string strFind, int rowStart, int col,
            bool caseSensitive, bool fullMatch, bool wrap, bool isVisible = false)
        {
            return _gridModel.FindRow(strFind, rowStart, col,
                caseSensitive, fullMatch, wrap, isVisible);
        }

        /// <summary>
        /// Finds a cell based on text contents.
        /// </summary>
        /// <param name="strFind">A string containing the text to find.</param>
        /// <param name="rowStart">The row index from which to start searching.</param>
        /// <param name="col">The column index in which to search.</param>
        /// <param name="caseSensitive">Case-sensitive comparisons.</param>
        /// <param name="fullMatch">Whether to match the full contents or just the first part of the cell.</param>
        /// <param name="wrap">Whether to continue searching at the top of the grid when the end is reached.</param>
        public virtual int FindRow(string strFind, int rowStart, int col,
            bool caseSensitive, bool fullMatch, bool wrap)
        {
            return _gridModel.FindRow(strFind, rowStart, col,
                caseSensitive, fullMatch, wrap, false);
        }

        /// <summary>
        /// Finds a cell based on content.
        /// </summary>
        /// <param name="objFind">An object containing the content we want to find.</param>
        /// <param name="rowStart">The row index from which to start searching.</param>
        /// <param name="col">The column index in which to search.</param>
        /// <param name="wrap">Whether to continue searching at the top of the grid when the end is reached.</param>
        public virtual int FindRow(object objFind, int rowStart, int col, bool wrap)
        {
            return _gridModel.FindRow(objFind, rowStart, col, wrap);
        }

        /// <summary>
        /// Finds a cell based on content.
        /// </summary>
        /// <param name="pattern">The regular expression we wish to search for.</param>
        /// <param name="rowStart">The row index from which to start searching.</param>
        /// <param name="col">The column index in which to search.</param>
        /// <param name="wrap">Whether to continue searching at the top of the grid when the end is reached.</param>
        public virtual int FindRowRegex(string pattern, int rowStart, int col, bool wrap)
        {
            return _gridModel.FindRowRegex(pattern, rowStart, col, wrap);
        }

        /// <summary>
        /// Gets or sets whether the grid should paint its contents.
        /// </summary>
        [C1Description("Redraw", "Gets or sets whether the grid should paint its contents.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        public bool Redraw
        {
            get { return UpdateCount <= 0; }
            set
            {
                if (value)
                {
                    // Calls EndUpdate until the count reaches zero, so Redraw = true releases
                    // every nested BeginUpdate. Redraw = false leaves exactly one pending.
                    while (UpdateCount > 0)
                        EndUpdate();
                }
                else
                {
                    while (UpdateCount <= 0)
                        BeginUpdate();
                }
            }
        }

        /// <summary>
        /// Suspends painting the grid until the <see cref="EndUpdate"/> method is called.
        /// </summary>
        public override void BeginUpdate()
        {
            base.BeginUpdate();
            // The model keeps its own copy of the update count and must be kept in sync after each
            // change.
            if (_gridModel != null)
                _gridModel.UpdateCount = UpdateCount;
        }

        /// <summary>
        /// Resumes painting the grid after painting is suspended by the <see cref="BeginUpdate"/> method.
        /// </summary>
        public override void EndUpdate()
        {
            base.EndUpdate();
            // Deferred layout work (footers, scroll size, view range, and pruning of unused
            // styles) runs only when the outermost update ends.
            if (UpdateCount <= 0)
            {
                UpdateFooters();
                UpdateScrollSize();
                UpdateViewRange();
                Styles.ClearUnused();
            }
            if (_gridModel != null)
                _gridModel.UpdateCount = UpdateCount;
        }

        /// <summary>
        /// Gets or sets whether the control should fire the OwnerDrawCell event.
        /// </summary>
        [C1Description("DrawMode", "Gets or sets whether the control should fire the OwnerDrawCell event.")]
        [DefaultValue(DrawModeEnum.Normal)]
        [C1Category("Behavior")]
        public DrawModeEnum DrawMode
        {
            get { return _drawMode; }
            set
            {
                if (_drawMode == value)
                    return;
                _drawMode = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets whether the control should use an off-screen buffer when painting grid cells.
        /// </summary>
        [C1Description("DoubleBuffer", "Gets or sets whether the control should use an off-screen buffer when painting to reduce flicker.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DoubleBuffer
        {
            get
            {
                return GetStyle(ControlStyles.OptimizedDoubleBuffer);
            }
            set
            {
                if (DoubleBuffer == value)
                    return;
                SetStyle(ControlStyles.OptimizedDoubleBuffer, value);
            }
        }

        /// <summary>
        /// Gets or sets the separator characters used for clipboard functions.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ClipSeparators
        {
            get { return _gridModel._clipSeparators; }
            set
            {
                // Exactly two distinct characters are required. Elsewhere in this grid, the clip
                // strings split columns and rows with these two characters.
                if (value == null || value.Length != 2 || value[0] == value[1])
                    throw new ArgumentException(RuntimeStrings.Errors.ClipSeparatorsMustBeDistinctChars);
                _gridModel._clipSeparators = value;
            }
        }

        /// <summary>
        /// Gets or sets the clip (a string that represents all cells in the grid).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Clip
        {
            get
            {
                // In ListBox mode, whole selected rows are copied. Otherwise the cell selections
                // are used.
                if (SelectionMode != SelectionModeEnum.ListBox)
                    return _gridModel.GetClipRange(GetSelections(), ClipboardCopyMode, false, true);
                else
                    return _gridModel.GetClipSelRows(ClipboardCopyMode, false);
            }

            set
            {
                var rg = SelHandler.GetClipRange();
                SetClipRange(rg, value, false, true, true);
            }
        }

        internal Size SetClipRange(CellRange rg, string s, bool sysSep, bool force, bool skipLastEmptyRow, bool throwInvalidCastException = true)
        {
            return _gridModel.SetClipRange(this, rg, s, sysSep, force, skipLastEmptyRow, throwInvalidCastException);
        }

        /// <summary>
        /// Clears the contents of a cell range.
        /// </summary>
        /// <param name="clearFlags">A <see cref="ClearFlags"/> enumeration value that specifies the area that should be cleared.</param>
        /// <param name="rg">The <see cref="CellRange"/> to clear.</param>
        public void Clear(ClearFlags clearFlags, CellRange rg)
        {
            // Pending edits are committed first, so the editor does not write its value back into
            // a cell that has just been cleared.
            FinishEditing();
            if ((clearFlags & ClearFlags.Filter) != 0)
            {
                bool hasGrids = false;
                for (int c = rg.LeftCol; c <= rg.RightCol; c++)
                {
                    var columns = Cols;
                    // The column range is clipped to existing columns, so a range with negative or
                    // oversized column bounds does not throw.
                    if (columns != null && -1 < c && c < columns.Count)
                    {
                        var column = columns[c];
                        if (column != null)
                        {
                            var filter = column.Filter;
                            if (filter != null && filter.IsActive)
                            {
                                filter.Reset();
                                hasGrids = true;
                            }
                        }
                    }
                }

                // Filters are reapplied once, and only if at least one active filter was reset.
                if (hasGrids)
                {
                    ApplyFilters();
                }
            }
            _gridModel.Clear(clearFlags, rg);
        }

        /// <summary>
        /// Clears the contents of a cell range.
        /// </summary>
        /// <param name="clearFlags">A <see cref="ClearFlags"/> enumeration value that specifies the area that should be cleared.</param>
        /// <param name="topRow">Row index for the first cell.</param>
        /// <param name="leftCol">Index of the column for the first cell.</param>
        /// <param name="bottomRow">Row index for the last cell.</param>
        /// <param name="rightCol">Index of the column for the last cell.</param>
        public void Clear(ClearFlags clearFlags, int topRow, int leftCol, int bottomRow, int rightCol)
        {
            Clear(clearFlags, new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol));
        }

        /// <summary>
        /// Clears the contents of a specific cell.
        /// </summary>
        /// <param name="clearFlags">A <see cref="ClearFlags"/> enumeration value that specifies the area that should be cleared.</param>
        /// <param name="row">Row index for the specified cell.</param>
        /// <param name="col">Column index for the specified cell.</param>
        public void Clear(ClearFlags clearFlags, int row, int col)
        {
            Clear(clearFlags, new CellRange(_gridModel, row, col, row, col));
        }

        /// <summary>
        /// Clears the contents of the entire grid.
        /// </summary>
        /// <param name="clearFlags">A <see cref="ClearFlags"/> enumeration value that specifies the area that should be cleared.</param>
        public void Clear(ClearFlags clearFlags)
        {
            if (_gridModel != null)
            {
                Clear(clearFlags, new CellRange(_gridModel, 0, 0, Rows.Count - 1, Cols.Count - 1));
            }
        }

        /// <summary>
        /// Clears the contents of the entire grid.
        /// </summary>
        public virtual void Clear()
        {
            Clear(ClearFlags.All);
        }

        /// <summary>
        /// Gets a <see cref="CellRange"/> for a specified cell in the grid.
        /// </summary>
        /// <param name="row">Row index for the specified cell</param>
        /// <param name="col">Column index for the specified cell</param>
        /// <returns>A <see cref="CellRange"/> for the specified cell.</returns>
        public CellRange GetCellRange(int row, int col)
        {
            return new CellRange(_gridModel, row, col);
        }

        /// <summary>
        /// Gets a <see cref="CellRange"/> for a group of cells in the grid.
        /// </summary>
        /// <param name="topRow">Row index for the first cell in the range.</param>
        /// <param name="leftCol">Index of the column for the first cell in the range.</param>
        /// <param name="bottomRow">Row index for the last cell in the range.</param>
        /// <param name="rightCol">Index of the column for the last cell in the range.</param>
        /// <returns>A <see cref="CellRange"/> for the given cell range.</returns>
        public CellRange GetCellRange(int topRow, int leftCol, int bottomRow, int rightCol)
        {
            return new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol);
        }

        /// <overloads>
        /// Creates an image from the grid content.
        /// </overloads>
        /// <summary>
        /// Creates an image from the grid content.
        /// </summary>
        public Image CreateImage()
        {
            return CreateImage(0, 0, Rows.Count - 1, Cols.Count - 1);
        }

        /// <summary>
        /// Creates an image from the grid content in the specified range.
        /// </summary>
        /// <param name="topRow">Row index for the first cell in the range.</param>
        /// <param name="leftCol">Index of the column for the first cell in the range.</param>
        /// <param name="bottomRow">Row index for the last cell in the range.</param>
        /// <param name="rightCol">Index of the column for the last cell in the range.</param>
        public Image CreateImage(int topRow, int leftCol, int bottomRow, int rightCol)
        {
            CellRange rg = new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol);
            return CreateImage(rg);
        }

        /// <summary>
        /// Creates an image from the grid content in the specified range.
        /// </summary>
        /// <param name="rg">A <see cref="CellRange"/> of the area defining the grid content.</param>
        public Image CreateImage(CellRange rg)
        {
            return CreateImage(rg, EmfType.EmfOnly);
        }

        /// <summary>
        /// Creates an image from the grid content in the specified range using the given EMF image type.
        /// </summary>
        /// <param name="topRow">Row index for the first cell in the range.</param>
        /// <param name="leftCol">Index of the column for the first cell in the range.</param>
        /// <param name="bottomRow">Row index for the last cell in the range.</param>
        /// <param name="rightCol">Index of the column for the last cell in the range.</param>
        /// <param name="emfType">One of the <see cref="EmfType"/> values.</param>
        public Image CreateImage(int topRow, int leftCol, int bottomRow, int rightCol, EmfType emfType)
        {
            CellRange rg = new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol);
            return CreateImage(rg, emfType);
        }

        /// <summary>
        /// Creates an image from the grid content in the specified range using the given EMF image type.
        /// </summary>
        /// <param name="rg">A <see cref="CellRange"/> of the area defining the grid content.</param>
        /// <param name="emfType">One of the <see cref="EmfType"/> values.</param>
        public Image CreateImage(CellRange rg, EmfType emfType)
        {
            Metafile mf = null;
            try
            {
                BeginUpdate();

                // change visible state of off-screen rows and columns
                int r, c;
                List<int> rows = new List<int>();
                List<int> cols = new List<int>();

                rg.Normalize();
                // Rows outside the range are hidden temporarily, so the drawn grid contains only
                // the requested rows. Fixed and frozen rows are never hidden and stay in the
                // image.
                if (rg.r1 > 0 || rg.r2 < Rows.Count - 1)
                {
                    for (r = Rows.Fixed + Rows.Frozen; r <= rg.r2; r++)
                    {
                        if (Rows[r].Visible && !rg.ContainsRow(r))
                        {
                            Rows[r].Visible = false;
                            rows.Add(r);
                        }
                    }
                }

                if (rg.c1 > 0 || rg.c2 < Cols.Count - 1)
                {
                    for (c = Cols.Fixed + Cols.Frozen; c <= rg.c2; c++)
                    {
                        if (Cols[c].Visible && !rg.ContainsCol(c))
                        {
                            Cols[c].Visible = false;
                            cols.Add(c);
                        }
                    }
                }

                // draw grid to metafile
                Rectangle rc = new Rectangle(0, 0, Cols[rg.c2].Right, Rows[rg.r2].Bottom);
                // A zero width or height is bumped to 1 so the metafile bounds are never empty.
                if (rc.Width == 0) rc.Width = 1;
                if (rc.Height == 0) rc.Height = 1;
                // The metafile is created against the screen device context so its pixel units
                // match the display.
                using (Graphics rootG = this.CreateGraphics())
                {
                    rootG.PageUnit = GraphicsUnit.Pixel;
                    IntPtr hdc = rootG.GetHdc();
                    mf = new Metafile(hdc, rc, MetafileFrameUnit.Pixel, emfType);
                    rootG.ReleaseHdc(hdc);
                }
                using (Graphics g = Graphics.FromImage(mf))
                {
                    // draw normal background
                    g.FillRectangle(Styles.Normal.BackColorBrush, rc);
                    // SkipBrush is set to the background that was just painted, and is cleared
                    // after the cell pass.
                    SkipBrush = Styles.Normal.BackColorBrush;

                    // draw grid
                    rg.Normalize();
                    // Rows with zero display height (the hidden ones) are skipped. Columns hidden
                    // above produce empty rectangles in DrawCellImage.
                    for (r = 0; r <= rg.r2; r++)
                        if (Rows[r].HeightDisplay > 0)
                            for (c = 0; c <= rg.c2; c++)
                                DrawCellImage(g, r, c, rc);

                    // draw borders around EmptyArea
                    SkipBrush = null;
                    CellStyle cs = Styles[CellStyleEnum.EmptyArea];
                    if (cs.Border.Style != BorderStyleEnum.None)
                    {
                        // Besides the full border, single-pixel strips are rendered on the left,
                        // right and top edges.
                        cs._style.Render(g, rc, "", null, RenderFlags.Border);
                        Rectangle edge = rc;
                        edge.Width = 1;
                        cs._style.Render(g, edge, "", null, RenderFlags.Border);
                        edge.X = rc.Right - 1;
                        cs._style.Render(g, edge, "", null, RenderFlags.Border);
                        edge = rc;
                        edge.Height = 1;
                        cs._style.Render(g, edge, "", null, RenderFlags.Border);
                    }
                }

                // re-create metafile to release Graphics resource
                // (bugfix for memory leaks on GC inside EndUpdate)
                if (mf != null)
                {
                    // The metafile data is round-tripped through a byte buffer. This detaches the
                    // returned image from the Graphics resources used to record it.
                    byte[] buf = Win32.GetMetafileData(mf);
                    mf.Dispose();
                    mf = (Metafile)Win32.ReadMetafileFromMemory(buf);
                }

                // restore visibility for modified rows and columns
                foreach (int hiddenRow in rows)
                    Rows[hiddenRow].Visible = true;
                foreach (int hiddenCol in cols)
                    Cols[hiddenCol].Visible = true;
            }
            finally
            {
                EndUpdate();
            }

            // done
            return mf;
        }

        /// <summary>
        /// Draws the cell at the given index on the screen.
        /// </summary>
        /// <param name="g">The <see cref="System.Drawing.Graphics"/> object to draw the cell image onto.</param>
        /// <param name="row">The index of the row to draw.</param>
        /// <param name="col">The index of the column to draw.</param>
        /// <param name="rcBounds">A <see cref="System.Drawing.Rectangle"/> that represents the bounds to draw the cell image within.</param>
        protected internal virtual void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds)
        {

            Rectangle rc = _gridModel.GetCellRect(row, col);
            // Clipped to the image bounds. A cell with nothing inside them is skipped.
            rc.Intersect(rcBounds);
            if (rc.Width == 0 || rc.Height == 0)
                return;

            // adjust for right-to-left
            if (Rtl) rc.X = rcBounds.Width - rc.Width - rc.X;
            // draw it
            string content;
            CheckEnum chk;
            Image img;
            content = GetDataDisplay(row, col, out img, out chk);
            Win.FlexGrid.Util.Styles.Style style = GetStyleDisplay(row, col);
            int iPos;
            string search = GetSearchDisplay(content, row, col, out iPos);

            Sparkline sp = null;
            if (Cols[col].ShowSparkline)
            {
                sp = Cols[col].Sparkline;
                // The column's shared sparkline object gets this cell's data just before drawing.
                sp.Data = GetData(row, col);
            }
            DrawCell(g, row, col, style, rc, content, search, iPos, img, chk, sp);
        }
        #region Editing

        /// <summary>
        /// Gets or sets a reference to the cell editor that is currently active.
        /// </summary>
        [C1Description("Editor", "Gets or sets a reference to the cell editor that is currently active.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Editor
        {
            get
            {
                return EditHandler.Editor;
            }
			set
			{
                // The editor can be assigned only while a StartEdit handler is running. Any other
                // assignment throws.
                if (!_onStartEdit)
                    throw new ApplicationException(RuntimeStrings.Errors.EditorCannotBeSet);
                EditHandler.Editor = value;
			}
		}

        /// <summary>
        /// If True then empty strings from editor are interpreted as null values.
        /// </summary>
        [C1Description("EmptyAsNull", "If True then empty strings from editor are interpreted as null values.")]
        [DefaultValue(false)]
        public bool EmptyAsNull
        {
            get { return _emptyAsNull; }
            set { if (_emptyAsNull != value) _emptyAsNull = value; }
        }

        /// <summary>
        /// Gets or sets the list of items to be used by the drop-down editor.
        /// </summary>
        [C1Description("ComboList", "Gets or sets the list of items to be used by the drop-down editor.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ComboList
        {
            get
            {
                return _gridModel._comboList;
            }
            set
            {
                // An empty string is stored as null, so the getter returns null rather than an
                // empty string.
                _gridModel._comboList = value != null && value.Length > 0 ? value : null;
            }
        }
        /// <summary>
        /// Gets or sets the input mask to use when editing cells.
        /// </summary>
        [C1Description("EditMask", "Gets or sets the input mask to use when editing cells.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EditMask
        {
            get
            {
                return _gridModel._editMask;
            }
            set
            {
                // An empty mask is stored as null, the same way as ComboList.
                _gridModel._editMask = value != null && value.Length > 0 ? value : null;
            }
        }

        /// <summary>
        /// Starts editing the cell at the given row and column.
        /// The editor is created if not currently visible.
        /// </summary>
        /// <param name="row">Row index of the cell you want to edit.</param>
        /// <param name="col">Column index of the cell you want to edit.</param>
        /// <param name="key">Character to send to editor (or '\0' for none).</param>
        public virtual bool StartEditing(int row, int col, char key)
        {
            return StartEditing(row, col, key, true);
        }

        /// <summary>
        /// Starts editing the current cell.
        /// </summary>
        /// <param name="row">Row index of the cell you want to edit.</param>
        /// <param name="col">Column index of the cell you want to edit.</param>
        public bool StartEditing(int row, int col)
        {
            // Sends a carriage return to the editor, unlike the public overload that takes a key.
            return StartEditing(row, col, '\r', true);
        }

        /// <summary>
        /// Starts editing the current cell.
        /// </summary>
        public bool StartEditing()
        {
            return StartEditing(Row, Col, '\r', true);
        }

        /// <summary>
        /// Finishes editing by applying changes to the underlying grid and hiding the editor.
        /// </summary>
        public bool FinishEditing()
        {
            return FinishEditing(false);
        }

        /// <summary>
        /// Finishes editing by hiding the cell editor.
        /// </summary>
        /// <param name="cancel">Whether to cancel edit operation, reverting to the original contents.</param>
        public bool FinishEditing(bool cancel)
        {
            return EditHandler?.FinishEditing(cancel) ?? false;
        }

        /// <summary>
        /// Starts editing the cell specified in the row and column parameters.
        /// </summary>
        /// <param name="row">Row index of the cell you want to edit.</param>
        /// <param name="col">Column index of the cell you want to edit.</param>
        /// <param name="key">Character to send to editor (or '\0' for none).</param>
        /// <param name="force">True to force switching to the editor, false to ask StartEdit.</param>
        /// <returns>Returns true iif editing was started.</returns>
        protected internal virtual bool StartEditing(int row, int col, char key, bool force)
        {
            return StartEditing(row, col, key, force, Point.Empty, false);
        }

        /// <summary>
        /// Starts editing the cell at the given mouse position.
        /// </summary>
        /// <param name="row">Row index of the cell you want to edit.</param>
        /// <param name="col">Column index of the cell you want to edit.</param>
        /// <param name="ptMouse">Mouse position in grid coordinate space.</param>
        /// <param name="dblClick">True if this edit was activated by a double-click.</param>
        protected internal virtual bool StartEditing(int row, int col, Point ptMouse, bool dblClick)
        {
            return StartEditing(row, col, '\0', false, ptMouse, dblClick);
        }

        private bool StartEditing(int row, int col, char key, bool force, Point ptMouse, bool dblClick)
        {
            C1FlexGrid fg = this as C1FlexGrid;

           // An invalid placeholder range (-2, -2) is used when the grid cannot report merged
           // ranges, so the intersection tests below fail.
           CellRange rngMerged = new CellRange(_gridModel, -2, -2);
            if (fg != null)
            {
                rngMerged = fg.GetMergedRange(row, col, false);
            }

            // The target cell is selected first, preferring its merged range, unless it is already
            // selected or fixed.
            if (!IsCellSelected(row, col) && !IsCellFixed(row, col))
            { 
                if (!Selection.Intersects(rngMerged))
                {
                    if (rngMerged.IsValid)
                        Select(rngMerged);
                    else
                        Select(row, col);
                }
            }
            // Editing starts only if the cell ended up selected. This can fail if the selection
            // was vetoed or changed while selecting.
            if (IsCellSelected(row, col) || IsCellFixed(row, col) || Selection.Intersects(rngMerged))
                return EditHandler.StartEditing(row, col, key, force, ptMouse, dblClick);
            return false;
        }

        #endregion

        #region Grid tree (new object model)

        /// <summary>
        /// Gets a reference to the <see cref="GridTree"/> object that controls the appearance
        /// of the outline column in C1FlexGrid.
        /// </summary>
        [C1Description("Tree", "Controls the appearance of the grid tree (outline column).")]
        [C1Category("Layout")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridTree Tree => _gridModel.Tree;

        /// <summary>
        /// Gets an array of all <see cref="Node"/> objects.
        /// </summary>
        [Browsable(false)]
        public Node[] Nodes
        {
            get
            {
                var list = new List<Node>();
                foreach (Row row in Rows)
                {
                    if (row.IsNode)
                    {
                        Node node = row.Node;
                        // Only top-level nodes (level 0) are returned, in row order.
                        if (node.Level == 0)
                            list.Add(node);
                    }
                }
                return list.ToArray();
            }
        }

        #endregion
    } //class C1FlexGridBase
} //namespace
