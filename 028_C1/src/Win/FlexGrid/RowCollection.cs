using System;
using System.Collections;
using System.ComponentModel;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
namespace C1.Win.FlexGrid
{
    #region RowCollection
    /// <summary>
    /// The <see cref="RowCollection"/> class represents a collection of <see cref="Row"/>
    /// objects in a <see cref="C1FlexGridBase"/> control.
    /// </summary>
    /// <remarks>
    /// The syntax for accessing the collection is:
    /// <para><b>RowCollection</b>[ index ] where index is the index of the row in the collection.</para>
    /// Getting a reference to a member of the collection does not remove the row from
    /// the collection.  To remove a row, use the <b>Remove</b> method.
    /// </remarks>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RowCollection : RowColCollection
    {
        #region Fields
        internal int _maxNodeLevel;
        internal int _minNodeLevel;
        private int _glyphRow = -1;
        private bool _glyphVisible = true;
        #endregion

        #region Construction
        /// <summary>
        /// With a detail provider, each data item may produce two list entries, a row and its
        /// detail row. The list can therefore end up longer than nItems.
        /// </summary>
        internal RowCollection(GridModel grid, int nItems, int nFixed, int defaultSize)
        {
            _grid = grid;
            _fixed = nFixed;
            _frozen = 0;
            List = new ArrayList(nItems);
            C1FlexGridBase view = Grid;
            if (view?.RowDetailProvider != null)
            {
                IList sourceList = GetDataSourceList();
                int i = 0;
                for (int j = 0; j < nItems; j++)
                {
                    object item = null;
                    if (sourceList != null && i < sourceList.Count)
                    {
                        item = sourceList[i];
                    }
                    RowDetailsApplyingEventArgs e = new RowDetailsApplyingEventArgs(item);
                    view.OnRowDetailsApplying(e);
                    if (!e.Cancel)
                    {
                        DetailRow detailRow = new DetailRow(this);
                        RowWithDetails row = new RowWithDetails(this);
                        row.DetailRow = detailRow;
                        if (_grid.IsDataBound())
                        {
                            // The row and its detail row share one data index; only the main row
                            // is counted when data indices are assigned in Update.
                            row._dataIndex = i;
                            detailRow._dataIndex = i;
                        }
                        List.Add(row);
                        List.Add(detailRow);
                    }
                    else
                    {
                        List.Add(new Row(this));
                    }
                    // The data-item counter advances once per item whether or not a detail row was
                    // added.
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < nItems; i++)
                    List.Add(new Row(this));
            }
            // Applied after the list is filled, because the -1 path sizes items from the grid's
            // rows and columns.
            DefaultSize = defaultSize;
            SetDirty();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets a Row from the collection.
        /// </summary>
        public Row this[int index]
        {
            get { return (Row)List[index]; }
        }

        /// <summary>
        /// Gets the number of rows currently in the collection.
        /// </summary>
        /// <remarks>The number of rows in collection could be more than what it really
        /// is because of the rows that might still be in "Add New" mode. Use
        /// <see cref="C1FlexGridBase.Rows"/> if "Add New" mode is <>true.</remarks>
        [DefaultValue(50)]
        [C1Category("Layout")]
        [C1Description("RCR.Count", "Gets or sets the number of rows in the grid.")]
        public override int Count
        {
            get { return List.Count; }
            set
            {
                if (List.Count == value)
                {
                    return;
                }
                _grid.AssertNotBound();
                SetCount(value);
            }
        }

        /// <summary>
        /// Gets or sets the index of the row used to display the sorting and filtering glyphs.
        /// </summary>
        /// <remarks>
        /// The sorting and filtering glyph are drawn using the <see cref="RowColFlags.Glyph"/>
        /// flag.  By default, the control uses the last header row for this purpose.  To use
        /// a different row, set the <see cref="GlyphRow"/> property to the index of the row to
        /// use.
        /// To hide the sorting and filtering glyph, see <see cref="GlyphVisible"/> property.
        /// </remarks>
        [DefaultValue(-1)]
        [C1Category("Layout")]
        [C1Description("RCR.GlyphRow", "Gets or sets the index of the row used to display the sorting and filtering glyphs.")]
        public int GlyphRow
        {
            get { return _glyphRow; }
            set
            {
                _glyphRow = value;
                NotifyViews(GridChangedTypeEnum.RepaintGrid);
            }
        }

        internal int GetGlyphRow()
        {
            if (_glyphRow >= 0)
            {
                return _glyphRow;
            }
            // When no row is chosen, the last fixed row is used; with no fixed rows this is -1.
            return Fixed - 1;
        }


        /// <summary>
        /// Gets a value indicating whether column sort, filter, pin and expression editor glyphs are displayed.
        /// </summary>
        /// <remarks>
        /// The sorting, filtering, pinning glyphs and expression editor are drawn using the
        /// <see cref="RowColFlags.Glyph"/> flag.  By default, the control uses the last header row for this purpose.  To use
        /// a different row, set the <see cref="GlyphRow"/> property to the index of the row to
        /// use.
        /// Use this property to display / hide the sorting, filtering, pinning glyphs and expression editor glyphs.
        /// </remarks>
        [DefaultValue(true)]
        [C1Category("Layout")]
        [C1Description("RCR.GlyphVisible", "Gets or sets a value indicating whether sort, filter, pin and expression editor glyphs are displayed.")]
        public bool GlyphVisible
        {
            get { return _glyphVisible; }
            set
            {
                _glyphVisible = value;
                NotifyViews(GridChangedTypeEnum.RepaintGrid);
            }
        }

        /// <summary>
        /// Gets or sets the number of fixed rows in the collection.
        /// </summary>
        /// <remarks>Note: Grid has to be in unbound mode (that is, the <b>DataSource </b>property
        /// is null) for this value to be effective and obeyed even when rows are added/removed to the collection.</remarks>
        public override int Fixed
        {
            get { return _fixed; }
            set
            {
                // In bound mode, header rows are physically added or removed one at a time so data
                // rows keep their positions. _fixed is adjusted first so the row is inserted or
                // removed at the boundary.
                if (_grid.IsDataBound())
                {
                    while (value > _fixed)
                    {
                        _fixed++;
                        InsertInternal(_fixed - 1, false);
                    }
                    while (value < _fixed)
                    {
                        _fixed--;
                        RemoveInternal(_fixed, false);
                    }
                }
                else
                {
                    base.Fixed = value;
                }
            }
        }

        /// <summary>
        /// Gets a collection of selected rows.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowCollection Selected
        {
            get
            {
                ArrayList al = new ArrayList();
                foreach (Row r in List)
                    if (r.Selected)
                        al.Add(r);
                // The result is a detached collection that shares the Row objects. Its constructor
                // gets 0 items, and its list is then replaced with the selection.
                return new RowCollection(_grid, 0, 0, DefaultSize) { List = al };
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Adds a new row to the collection.
        /// </summary>
        /// <returns>A reference to the row that was added.</returns>
        public Row Add()
        {
            return InsertInternal(List.Count, true);
        }

        /// <summary>
        /// Adds a range of rows to the collection.
        /// </summary>
        /// <param name="count">Number of rows to add to the collection.</param>
        public void Add(int count)
        {
            InsertRange(List.Count, count);
        }

        /// <summary>
        /// Inserts a new row in the collection.
        /// </summary>
        /// <param name="index">Index of the row where to insert the new row.</param>
        /// <returns>A reference to a row that was added to the collection.</returns>
        public Row Insert(int index)
        {
            return InsertInternal(index, true);
        }


        /// <summary>
        /// Adds a node to the collection.
        /// </summary>
        /// <param name="level">Outline level for the new node.</param>
        /// <returns>A reference to the new <see cref="Node"/>.</returns>
        public Node InsertNode(int index, int level)
        {
            // InsertInternal may shift index, for example in front of footers or the new row, and
            // passes the final position back through ref.
            Row r = InsertInternal(ref index, false, RowColFlags.Node, level);
            // An index of 0 is read as "not yet assigned" (Update not run, for example while
            // updates are suspended), so the node's position is set by hand before UpdateParent,
            // which relies on it.
            if (r.GetIndex() == 0)
                r.SetIndex(index);
            r.Node.UpdateParent();
            return r.Node;
        }

        /// <summary>
        /// Adds a node to the collection.
        /// </summary>
        /// <param name="index">Index of the new node.</param>
        /// <param name="collapsed">Whether the node should be collapsed when adding.</param>
        /// <param name="parentCollapsed">Whether the node is part of a collapsed outline.</param>
        /// <param name="level">Outline level for the new node.</param>
        /// <returns>A reference to the new <see cref="Node"/>.</returns>
        /// <remarks>
        /// This method is provided for compatibility only.  In new code please use the
        /// <see cref="InsertNode(int, int)"/> method, and then set the <see cref="Row.IsCollapsed"/>
        /// and <see cref="Node.Collapsed"/> properties accordingly.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Node InsertNode(int index, bool collapsed, bool parentCollapsed, int level)
        {
            Row r;
            RowColFlags nodeFlags = RowColFlags.Node;
            if (collapsed)
                nodeFlags |= RowColFlags.Collapsed;
            if (parentCollapsed)
                nodeFlags |= RowColFlags.IsCollapsed;
            // Both branches do the same thing, so the level is passed through unchanged whatever
            // its sign.
            if (level <= 0)
            {
                r = InsertInternal(ref index, false, nodeFlags, level);
            }
            else
            {
                r = InsertInternal(ref index, false, nodeFlags, level);
            }
            if (r.GetIndex() == 0)
                r.SetIndex(index);
            r.Node.UpdateParent();
            return r.Node;
        }

        /// <summary>
        /// Adds a node at the bottom of the collection.
        /// </summary>
        /// <param name="level">Outline node for the new node.</param>
        /// <returns>A reference to the new <see cref="Node"/>.</returns>
        public Node AddNode(int level)
        {
            return InsertNode(Count, level);
        }

        /// <summary>
        /// Adds a range of rows to the collection.
        /// </summary>
        /// <param name="index">The zero-based row index at which new rows should be inserted.</param>
        /// <param name="count">Number of rows to add to the collection.</param>
        public void InsertRange(int index, int count)
        {
            _grid.AssertNotBound();

            int added = 0;

            C1FlexGridBase detailView = Grid;
            if (detailView?.RowDetailProvider != null)
            {
                IList sourceList = GetDataSourceList();
                int dataIndex = 0;
                if (_grid.IsDataBound())
                {
                    // Walks backward from the insertion point to find the data index that follows
                    // the nearest earlier data row. A row whose DataIndex is 0 is skipped, so
                    // insertion right after the first data row starts at 0 again.
                    for (int i = index; 0 <= i && 0 == dataIndex; i--)
                    {
                        if (i < Count)
                        {
                            Row row = this[i];
                            if (row != null && 0 < row.DataIndex)
                            {
                                dataIndex = row.DataIndex + 1;
                            }
                        }
                    }
                }
                int pos = index;
                for (int i = 0; i < count; i++)
                {
                    object item = null;
                    if (sourceList != null && dataIndex < sourceList.Count)
                    {
                        item = sourceList[dataIndex];
                    }
                    RowDetailsApplyingEventArgs e = new RowDetailsApplyingEventArgs(item);
                    detailView.OnRowDetailsApplying(e);
                    if (!e.Cancel)
                    {
                        DetailRow detailRow = new DetailRow(this);
                        RowWithDetails row = new RowWithDetails(this);
                        row.DetailRow = detailRow;
                        if (_grid.IsDataBound())
                        {
                            row._dataIndex = dataIndex;
                            detailRow._dataIndex = dataIndex;
                        }
                        List.Insert(pos, row);
                        pos++;
                        List.Insert(pos, detailRow);
                        pos++;
                        added += 2;
                    }
                    else
                    {
                        List.Insert(pos, new Row(this));
                        pos++;
                        added++;
                    }
                    dataIndex++;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    List.Insert(index, new Row(this));
                    added++;
                }
            }
            SetDirty();
            // added counts list entries including detail rows, so the notified range covers every
            // inserted entry.
            NotifyViews(GridChangedTypeEnum.RowAdded, index, -1, index + added - 1, -1);
        }

        /// <summary>
        /// Removes a row from the collection.
        /// </summary>
        /// <param name="index">Index of the row to remove.</param>
        /// <returns>A reference to a row that was removed from the collection.</returns>
        public Row Remove(int index)
        {
            return RemoveInternal(index, true);
        }

        /// <summary>
        /// Removes a row from the collection.
        /// </summary>
        /// <param name="row">Reference to the row to remove.</param>
        /// <returns>A reference to the row that was removed from the collection.</returns>
        public Row Remove(Row row)
        {
            return Remove(row.Index);
        }

        /// <summary>
        /// Removes a range of rows from the collection.
        /// </summary>
        /// <param name="index">The start index for the rows to be removed.</param>
        /// <param name="count">Number of rows to remove from the collection.</param>
        public void RemoveRange(int index, int count)
        {
            if (index < 0 || count < 0 || (index + count > Count))
            {
                throw new IndexOutOfRangeException();
            }
            _grid.AssertNotBound();

            // Each pass removes at the same index, because later items shift down into it. Detail
            // controls are released before each row leaves the list.
            for (int i = 0; i < count; i++)
            {
                RemoveDetailControl(index);
                this[index]._coll = null;
                List.RemoveAt(index);
            }
            SetDirty();
            // Only the first removed index is reported, not the full range.
            NotifyViews(GridChangedTypeEnum.RowRemoved, index, -1);
        }

        /// <summary>
        /// Moves a row from one position to another.
        /// </summary>
        /// <param name="indexOld">Index of the row to move.</param>
        /// <param name="indexNew">New position for the row.</param>
        public override void Move(int indexOld, int indexNew)
        {
            MoveInternal(indexOld, indexNew, true);
        }

        /// <summary>
        /// Moves a range of rows from one position to another.
        /// </summary>
        /// <param name="index">Start index of the row to move.</param>
        /// <param name="count">Number of rows to move.</param>
        /// <param name="indexNew">New position for the rows.</param>
        public override void MoveRange(int index, int count, int indexNew)
        {
            _grid.AssertNotBound();

            base.MoveRange(index, count, indexNew);
            // The notification carries the range start and the new start, not the count.
            NotifyViews(GridChangedTypeEnum.RowMoved, index, -1, indexNew, -1);
        }

        #endregion

        #region Engine layer

        // Set count based on the value
        internal void SetCount(int value)
        {
            SetCount(value, true);
        }
        // Set count based on the value and indicate whether to notify the views
        internal void SetCount(int value, bool notify)
        {
            int dataCount = List.Count;
            int count = value;
            // When the new-row placeholder is managed here, one slot is held back for it, so real
            // rows fill only value - 1.
            if (HandleAllowAddNew()) count--; // leave space for 'add' row

            if (value > dataCount)
            {
                if (List.Capacity < value)
                {
                    List.Capacity = value;
                }
                if (dataCount > 0)
                {
                    // The current new row becomes an ordinary row before rows are appended after
                    // it; otherwise a "new" row would sit in the middle. Footer rows are skipped
                    // when finding it.
                    Row lr = GetLastRow();
                    if ((lr != null) && lr.IsNew)
                    {
                        lr.Style = null;
                        lr.SetFlags(RowColFlags.New, false);
                    }
                }

                C1FlexGridBase view = Grid;
                if (view?.RowDetailProvider != null)
                {
                    IList sourceList = GetDataSourceList();
                    int dataIndex = 0;
                    if (_grid.IsDataBound())
                    {
                        for (int i = dataCount - 1; 0 <= i && 0 == dataIndex; i--)
                        {
                            if (i < Count)
                            {
                                Row row = this[i];
                                if (row != null && 0 < row.DataIndex)
                                {
                                    dataIndex = row.DataIndex + 1;
                                }
                            }
                        }
                    }
                    // The loop runs against count, but each item may add two entries, so the list
                    // can end up with more than value entries.
                    for (int i = dataCount; i < count; i++)
                    {
                        object item = null;
                        if (sourceList != null && dataIndex < sourceList.Count)
                        {
                            item = sourceList[dataIndex];
                        }
                        RowDetailsApplyingEventArgs e = new RowDetailsApplyingEventArgs(item);
                        view.OnRowDetailsApplying(e);
                        if (!e.Cancel)
                        {
                            DetailRow detailRow = new DetailRow(this);
                            RowWithDetails row = new RowWithDetails(this);
                            row.DetailRow = detailRow;
                            if (_grid.IsDataBound())
                            {
                                row._dataIndex = dataIndex;
                                detailRow._dataIndex = dataIndex;
                            }
                            List.Add(row);
                            List.Add(detailRow);
                        }
                        else
                        {
                            List.Add(new Row(this));
                        }
                        dataIndex++;
                    }
                }
                else
                {
                    for (int i = dataCount; i < count; i++)
                    {
                        List.Add(new Row(this));
                    }
                }

                SetDirty();
                if (notify)
                    NotifyViews(GridChangedTypeEnum.RowAdded);
            }
            else if (value < dataCount)
            {
                // Detail controls are released for every removed entry before RemoveRange, while
                // the entries can still be looked up by index.
                for (int i = count; i < dataCount; i++)
                {
                    RemoveDetailControl(i);
                }
                List.RemoveRange(count, dataCount - count);
                SetDirty();
                if (notify)
                {
                    NotifyViews(GridChangedTypeEnum.RowRemoved);
                }
            }
            // Rebuilds or moves the new-row placeholder after the resize. This is also reached
            // when the count did not change.
            if (HandleAllowAddNew())
                _grid.View.AddNewHandler.UpdateAddRow(); // handle 'add' row in case we're doing Add()
        }

        private void RemoveDetailRow(DetailRow detailRow)
        {
            if (detailRow != null)
            {
                int index = detailRow.Index;
                // Detail rows are never removed from the fixed area or past the end. An index that
                // is out of range leaves the detail row in place.
                if (Fixed <= index && index < Count)
                {
                    RemoveDetailControl(index);
                    List.RemoveAt(index);
                    detailRow._coll = null;
                }
            }
        }

        private void RemoveDetailControl(int rowIndex)
        {
            DetailRow detailRow = List[rowIndex] as DetailRow;
            if (detailRow == null)
            {
                return;
            }
            detailRow.RemoveControlIfExist();
        }

        internal Row GetLastRow()
        {
            int i = Count - 1;
            // Footer rows at the bottom are skipped; returns null if every row is a footer or the
            // list is empty.
            while (i >= 0 && this[i].IsFooter)
                i--;
            return i < 0 ? null : this[i];
        }

        // return count of rows without footer rows at the end
        internal int GetCount()
        {
            int i = Count - 1; // - 1: 0-based count
            while (i >= 0 && this[i].IsFooter)
                i--;
            return i + 1;
        }

        private bool HandleAllowAddNew()
        {
            // The new-row placeholder is managed here only in unbound, running, fully initialized
            // grids. In bound mode the data source supplies it.
            return _grid.View.AllowAddNew && !_grid.View.GetDesignMode()
                && !_grid.View.Initializing && !_grid.IsDataBound();
        }

        internal Row InsertInternal(int index, bool useDataSource)
        {
            return InsertInternal(index, useDataSource, 0, 0);
        }

        internal Row InsertInternal(int index, bool useDataSource, RowColFlags flags, int level)
        {
            return InsertInternal(ref index, useDataSource, flags, level);
        }

        internal Row InsertInternal(ref int index, bool useDataSource, RowColFlags flags, int level)
        {
            bool wasDirty;
            if (useDataSource && _grid.IsDataBound())
            {
                // let datasource handle the inserting
                _grid.DataSource.InsertAt(index - _fixed);
                // The returned row is the one at the requested grid index after the data source
                // has responded, or null if the list is not that long.
                if (index >= List.Count)
                    return null;
                return this[index];
            }

            // real insert
            int count = List.Count;
            // An append of a non-footer row goes in front of any footer rows at the end. count
            // tracks that shorter data region.
            if (index == List.Count && ((flags & RowColFlags.Footer) != RowColFlags.Footer))
            {
                while (index > 0 && ((Row)List[index - 1]).IsFooter)
                {
                    index = index - 1;
                    count--;
                }
            }
            // A new non-footer row also goes in front of the add-new placeholder, so the
            // placeholder stays last.
            if (index == count && index > 0 && ((Row)List[index - 1]).IsNew && ((flags & RowColFlags.Footer) != RowColFlags.Footer))
            {
                index = index - 1;
            }

            // Used below to decide whether an incremental offset update is enough.
            wasDirty = _dirty;

            Row row = null;

            C1FlexGridBase view = Grid;
            // Footer, node and new rows never get a detail row.
            if ((view?.RowDetailProvider != null) && ((flags & RowColFlags.Footer) != RowColFlags.Footer) && ((flags & RowColFlags.Node) != RowColFlags.Node) && ((flags & RowColFlags.New) != RowColFlags.New))
            {
                IList sourceList = GetDataSourceList();
                int dataIndex = 0;
                if (_grid.IsDataBound())
                {
                    for (int i = index; 0 <= i && 0 == dataIndex; i--)
                    {
                        if (i < Count)
                        {
                            Row r = this[i];
                            if (r != null && 0 < r.DataIndex)
                            {
                                dataIndex = r.DataIndex + 1;
                            }
                        }
                    }
                }
                object item = null;
                if (sourceList != null && dataIndex < sourceList.Count)
                {
                    item = sourceList[dataIndex];
                }
                RowDetailsApplyingEventArgs e = new RowDetailsApplyingEventArgs(item);
                view.OnRowDetailsApplying(e);
                if (!e.Cancel)
                {
                    DetailRow detailRow = new DetailRow(this);
                    row = new RowWithDetails(this);
                    ((RowWithDetails)row).DetailRow = detailRow;
                    if (_grid.IsDataBound())
                    {
                        row._dataIndex = dataIndex;
                        detailRow._dataIndex = dataIndex;
                    }
                    List.Insert(index, row);
                    List.Insert(index + 1, detailRow);
                }
                else
                {
                    row = new Row(this);
                    List.Insert(index, row);
                }
                dataIndex++;
            }
            else
            {
                row = new Row(this);
                List.Insert(index, row);
            }

            SetDirty();

            // When only the last row was appended to an otherwise clean list, offsets are
            // recomputed from the new row onward instead of from the top.
            if (index > 0 && index == List.Count - 1 && List[index] == row && !wasDirty)
                Update(index);

            bool setDirty = false;

            if (flags != 0)
            {
                // Level and flags are applied after the insert, so outline data is set before the
                // collapsed check and the Update below.
                row._nodeLevel = (short)level;
                row._flags |= flags;
                setDirty = true;
            }

            // While updates are suspended, the collapsed state is inherited and the layout
            // recomputed later, by whoever ends the suspension.
            if (_grid.UpdateCount <= 0)
            {
                // check for collapsed state
                if (!row.IsFooter)
                {
                    for (Node n = row.Node; n != null; n = n.GetNode(NodeTypeEnum.Parent))
                    {
                        // check parents collapsed state and node collapsed state
                        if (n.Row.IsCollapsed || n.Collapsed)
                        {
                            // A row under a collapsed node, or under a node whose row is hidden by
                            // collapsing, starts out hidden as well.
                            row._flags |= RowColFlags.IsCollapsed;
                            setDirty = true;
                            break;
                        }
                    }
                }

                row._coll.Update();
            }
            if (setDirty)
                SetDirty();

            NotifyViews(GridChangedTypeEnum.RowAdded, index, -1);
            if (setDirty && _grid.UpdateCount <= 0)
                Update();
            return row;
        }

        internal Row RemoveInternal(Row row, bool useDataSource, bool isNew = false)
        {
            int index = List.IndexOf(row);
            if (index == -1)
                return null;

            return RemoveInternal(index, useDataSource, isNew);
        }

        internal Row RemoveInternal(int index, bool useDataSource, bool isNew = false)
        {
            Row rowToReturn = this[index];
            if (rowToReturn.IsNode)
            {
                // A node is expanded before removal so none of its children stay hidden under a
                // parent that no longer exists.
                rowToReturn.Node.Collapsed = false; // expand subnodes
            }
            if (useDataSource && _grid.IsDataBound())
            {
                // Data rows are removed through the data source, which calls back with
                // useDataSource=false to take the row out of this list.
                if (rowToReturn.DataIndex > -1)
                {
                    // let datasource handle the removal - this will also get it
                    // back to us (by calling RemoveInternal with bound=false)
                    _grid.DataSource.RemoveAt(rowToReturn.DataIndex, isNew);
                    rowToReturn._coll = null;
                    return rowToReturn;
                }
                else
                {
                    // Non-data rows, such as fixed, node or footer rows, are removed here
                    // directly. The fixed and frozen counts shrink when the removed row was inside
                    // them.
                    if (index < _frozen) _frozen--;
                    if (index < _fixed) _fixed--;
                }
            }
            RowWithDetails rowWithDetails = rowToReturn as RowWithDetails;
            if (rowWithDetails != null)
            {
                RemoveDetailRow(rowWithDetails.DetailRow);
            }
            else
            {
                DetailRow detailRow = rowToReturn as DetailRow;
                if (detailRow != null)
                {
                    // When a detail row is removed, its parent row's index is taken so that the
                    // parent entry is removed too.
                    rowWithDetails = detailRow.Parent;
                    if (rowWithDetails != null)
                    {
                        index = rowWithDetails.Index;
                    }
                    // The detail row leaves the list first. The parent's index is read before that
                    // and stays valid because the detail row follows its parent.
                    RemoveDetailRow(detailRow);
                }
            }
            List.RemoveAt(index);
            rowToReturn._coll = null;
            SetDirty();
            NotifyViews(GridChangedTypeEnum.RowRemoved, index, -1);
            return rowToReturn;
        }

        internal void MoveInternal(int indexOld, int indexNew, bool useDataSource)
        {
            if (useDataSource && _grid.IsDataBound())
            {
                // use the datasource
                int oldIndex = this[indexOld].DataIndex;
                int newIndex = this[indexNew].DataIndex;
                // Both rows must be data rows to move through the source. Mixing one data row with
                // one non-data row is rejected; two non-data rows move locally.
                if (oldIndex > -1 && newIndex > -1)
                {
                    _grid.DataSource.Move(oldIndex, newIndex);
                    NotifyViews(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
                    return;
                }
                else if (oldIndex > -1 || newIndex > -1)
                {
                    throw new ArgumentException(RuntimeStrings.Errors.InvalidDataRowPos);
                }
            }
            base.Move(indexOld, indexNew);
            NotifyViews(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
        }

        private IList GetDataSourceList()
        {
            return _grid?.DataSource?._currencyManager?.List;
        }

        internal void Update(int startRow)
        {
            if (!_dirty)
                return;
            Update(startRow, List.Count - 1);
            _dirty = false;
            _grid._addNewHandler.UpdateAddRow();
        }

        internal void Update(int startRow, int lastRow)
        {
            int pos = 0;
            int prevDataRowIndex = -1;
            // A full pass resets the node level range; a partial pass only widens it, so levels
            // from removed nodes can persist.
            bool fullUpdate = startRow <= 0 && (lastRow == List.Count - 1);
            if (startRow < 1)
            {
                startRow = 0;
                if (fullUpdate)
                {
                    _maxNodeLevel = -1;
                    _minNodeLevel = int.MaxValue;
                }
            }
            else
            {
                // An incremental pass continues from the previous row's offset and data index. If
                // that row is not a data row, the whole list is recomputed from 0.
                Row r = (Row)List[startRow - 1];
                pos = r._offset + r.SizeDisplay;
                prevDataRowIndex = r._dataIndex;
                if (prevDataRowIndex < 0)
                {
                    startRow = 0;
                    pos = 0;
                    prevDataRowIndex = -1;
                    if (fullUpdate)
                    {
                        _maxNodeLevel = -1;
                        _minNodeLevel = int.MaxValue;
                    }
                }
            }
            MultiRowHelper.DataIndexIncrementer dataInc = new MultiRowHelper.DataIndexIncrementer(MultiRow, startRow - 1, prevDataRowIndex);
            for (int i = startRow; i <= lastRow; i++)
            {
                Row r = (Row)List[i];
                r.SetIndex(i);
                r._offset = pos;
                pos += r.SizeDisplay;
                // process set flags of the row
                if (r.IsNode || r.IsFooter)
                {
                    r._dataIndex = -1; // nodes and footer rows are not data items
                    if (_maxNodeLevel < r._nodeLevel)
                    {
                        _maxNodeLevel = r._nodeLevel;
                    }
                    if (_minNodeLevel > r._nodeLevel)
                    {
                        _minNodeLevel = r._nodeLevel;
                    }
                }
                else
                {
                    if (r.IsNew)
                    {
                        // A trailing new row is the add-new placeholder, with no data item;
                        // continue also skips the data-index step for it.
                        if (r == GetLastRow()) // no datasource row
                        {
                            r._dataIndex = -1;
                            continue; // don't increment dataIndex (r will always be the last row)
                        }
                        else if (r._cellData == null) 
                        { // otherwise we've got internal inconsistencies and we need to rebuild the grid
                            // A new row in the middle that has no cell data is inconsistent, so it
                            // is dropped and a full rebuild replaces this pass.
                            List.Remove(r);
                            SetDirty();
                            Update();
                            return;
                        }
                        r.SetFlags(RowColFlags.New, false); // it's just a regular row in the middle of the grid
                    }
                    // process index (including fixed rows)
                    if (i < _fixed)
                        r._dataIndex = -1; // treat fixed row as not a datasource row
                    else
                    {
                        // A detail row takes the data index of its parent, not the next one.
                        if (!(r is DetailRow))
                        {
                            dataInc.NextRow();
                        }
                        r._dataIndex = dataInc.DataIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes stored indices only, leaving offsets and data indices as they are.
        /// </summary>
        internal void UpdatePositions(int startRow, int lastRow)
        {
            if (startRow < 0)
                startRow = 0;
            for (int i = startRow; i <= lastRow; i++)
                ((Row)List[i]).SetIndex(i);
        }

        protected internal override void Update()
        {
            Update(-1);
        }

        #endregion

        #region properties
        internal int MaxNodeLevel
        {
            get
            {
                // Reading the level recomputes the layout first, so the value matches the current
                // nodes.
                if (_dirty)
                    Update();
                return _maxNodeLevel;
            }
        }
        #endregion
    }
    #endregion
}
