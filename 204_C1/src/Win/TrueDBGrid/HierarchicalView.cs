using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;

namespace C1.Win.TrueDBGrid
{

    /// <summary>
    /// Hierarchical view class
    /// </summary>
    internal class HierarchicalView : Split
    {
        internal HierarchicalView()
        {
        }
        internal HierarchicalView(C1TrueDBGrid grid) : base(grid)
        {
        }
        /// <summary>
        /// Copy constructor. It copies the rows and then re-registers every watched binding list
        /// against the copied ChildRow at the same index. Lists whose row index no longer falls in
        /// range are dropped and not watched by the copy.
        /// </summary>
        internal HierarchicalView(C1.Win.TrueDBGrid.BaseGrid.View other) : base(other)
        {
            HierarchicalView hv = (other as HierarchicalView);
            if (hv != null)
            {
                m_rows = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this, hv.m_rows);
                foreach (IBindingList bindingList in hv.m_bindingNodes.Keys)
                {
                    BindingNode bn = (BindingNode)hv.m_bindingNodes[bindingList];
                    // ChildRow.Index is -1 when the row has no owning list, so the range check
                    // below also filters out detached rows.
                    int n = bn.ChildRow.Index;
                    if (n >= 0 && n < m_rows.Count)
                    {
                        ChildRow cr = m_rows[n] as ChildRow;
                        if (cr != null)
                        {
                            BindingNode bn2 = new BindingNode(cr, bn.Level);
                            m_bindingNodes.Add(bindingList, bn2);
                            if (bindingList.SupportsChangeNotification)
                            {
                                bindingList.ListChanged += new ListChangedEventHandler(ChildBindingListChanged);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The ListChanged handlers are removed first, so the binding lists no longer hold this
        /// view through the event.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            ClearBindingNodes();
            base.Dispose(disposing);
        }


        /// <summary>
        /// Rebuilds one display column per grid column, all visible, and resets the scroll and
        /// current-column state. m_initializing is set while this runs.
        /// </summary>
        internal override void InitializeColumns(C1DataColumnCollection gridCols)
        {
            m_initializing = true;
            // dispose of any current columns
            foreach (C1DisplayColumn dc in m_columns)
            {
                dc.Dispose();
            }
            m_columns.Clear();
            if (gridCols != null)
            {
                for (int i = 0; i < gridCols.Count; i++)
                {
                    C1DataColumn col = gridCols[i];
                    C1DisplayColumn dc = CreateDisplayColumn(col);
                    dc.Visible = true;
                    m_columns.Add(dc);
                }
            }

            m_colOffset = 0;    // column scrolled off to the left
            m_leftColumn = m_rightColumn = -1;
            m_currentColumn = 0;    // initialize as 0 because we atleast have one column
            m_initializing = false;
        }

        /// <summary>
        /// Destroy the current display columns and rebuild them.
        /// The display columns have to be rebuilt when the dataview changes.
        /// </summary>
        internal override void ChangeDataView()
        {
            // This flag stays set while level > 0 columns are re-added, so the collection-changed
            // handling does not react to each Add.
            _ignoreColCollectionUpdate = true;
            for (int i = 0; i < m_owner.m_gridColumns.Count; i++)
            {
                C1DataColumn c = m_owner.m_gridColumns[i];
                if (c.Level != 0)
                {
                    // look for the hashed item by DataField + Level to see
                    // if we already have this column (it was removed earlier)
                    C1DisplayColumn col = null;
                    if (m_owner.m_hashDisplayColumns != null)
                    {
                        // The key joins the field name and the level, so a field "Name" at level 2
                        // is looked up as "Name2". Reusing an earlier column keeps its settings.
                        string key = c.DataField + c.Level.ToString();
                        col = m_owner.m_hashDisplayColumns[key] as C1DisplayColumn;
                    }
                    if (col == null)
                    {
                        // if not found, we need to create it
                        col = CreateDisplayColumn(c);
                    }
                    //re-add grid column and make sure itms visible
                    m_columns.Add(col);
                    col.Visible = true;     // added Recently to make sure we never miss a visible column
                }
            }
            _ignoreColCollectionUpdate = false;

            // Columns changed, so the single relation column per level must be chosen again.
            InitRelation();
        }

        /// <summary>
        /// Creates one top-level ChildRow per data row, with ordinals [i,0,...]. Children are
        /// inserted later, only when a node is expanded.
        /// </summary>
        internal override void InitializeRows(int nRows)
        {
            if (m_rows != null)
                m_rows.Clear();
            if (nRows > 0)
            {
                m_rows = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this);
                for (int i = 0; i < nRows; i++)
                {
                    ChildRow cr = new ChildRow(i);
                    m_rows.Add(cr);
                }
            }

            bool allowAdd = AllowAddNew;

            // reset offset to 0 since there are new rows
            m_rowOffset = 0;

            // reset top/last actually visible rows
            ResetTopBottomRow();

            m_currentRow = 0;   // this view always has atleast one row

            // make sure it builds the top, bottom rows correctly
            InitRelation();
        }

        /// <summary>
        /// Rows here are derived from the hierarchy, so this view never offers an add-new row.
        /// </summary>
        internal override bool AllowAddNew
        {
            get
            {
                return false;
            }
        }

        protected internal override void AddRow(int newrow)
        {
            ChildRow cr = new ChildRow(newrow);
            int nRows = m_rows.Count;
            m_rows.Insert(newrow, cr);
            OnSize(false);
            Invalidate();
        }

        /// <summary>
        /// Add a single child row.
        /// </summary>
        /// <param name="node">The binding node whose child data changed.</param>
        /// <param name="row">The row index where adding to occur.</param>
        internal virtual void AddChildRow(BindingNode node, int row)
        {
            ResetChildRows(node);
        }

        internal virtual void MoveChildRow(BindingNode node, int rowOld, int rowNew)
        {
            ResetChildRows(node);
        }

        internal virtual void RemoveChildRow(BindingNode node, int row)
        {
            ResetChildRows(node);
        }

        /// <summary>
        /// Child item k is shown k rows below the node's row, because child 0 shares the node's own
        /// row.
        /// </summary>
        internal virtual void RefreshChildRow(BindingNode node, int row)
        {
            int nd = getNodeRowIndex(node);
            if (nd >= 0)
            {
                RefreshRow(nd + row);
            }
        }

        /// <summary>
        /// Runs toggle with reset=true on the node's relation column. An expanded node is collapsed
        /// and re-expanded with the current child count, and a collapsed node is left as it is.
        /// </summary>
        internal virtual void ResetChildRows(BindingNode node)
        {
            int nd = getNodeRowIndex(node);
            if (nd >= 0)
            {
                // The node's Level is the child level, so its toggle column belongs to the parent
                // band (Level - 1).
                int col = GetColumnForBand(node.Level - 1);
                toggle(nd, col, true);
                InvalidateAll();
            }
        }

        private int getNodeRowIndex(BindingNode node)
        {
            return m_rows.IndexOf(node.ChildRow);
        }

        #region Utility routines
        /// <summary>
        /// Initialize the C1DataColumn.Relation property setting only one column per level as True.
        /// </summary>
        protected virtual void InitRelation()
        {
            BitArray bits = new BitArray(8, false);
            for (int i = 0; i < MaxCols; i++)
            {
                C1DisplayColumn dc = m_columns[i];
                C1DataColumn col = dc.m_dataCol;
                col.Relation = false;
                int nLevel = col.Level;
                if ((dc.Visible == true) && (dc.Width != 0))
                {
                    if ((nLevel < 8) && (!bits[nLevel]))
                    {

                        col.Relation = true;
                        bits[nLevel] = true;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Indicates whether this view has a child grid.
        /// </summary>
        /// <returns>boolean value to indicate that doesn't have childgrid</returns>
        internal override bool hasChildGrid()
        {
            return false; // a hierarchical view does not have a child grid
        }

        /// <summary>
        /// Invalidate...
        /// </summary>
        /// 
        internal void InvalidateAll()
        {
            ComputeRowPositions();
            if (m_rowTotalHeight < m_dataRect.Height)
            {
                SetRowOffset(0);
            }
            else
            {
                SetRowOffset(m_rowOffset);
            }

            DisplayScrollBars();

            ResetTopBottomRow();
            Invalidate();
        }

        /// <summary>
        /// Set while a scroll is handled, so closeChildGrid keeps the watched binding lists during
        /// scrolling.
        /// </summary>
        bool scrolling = false;
        /// <summary>
        /// Handle scrolling vertically.
        /// </summary>
        /// <param name="e"></param>
        internal override void ScrollVertical(System.Windows.Forms.ScrollEventArgs e)
        {
            scrolling = true;
            base.ScrollVertical(e);
            scrolling = false;
        }

        /// <summary>
        /// Handle scrolling horizontally.
        /// </summary>
        /// <param name="e"></param>
        internal override void ScrollHorizontal(ScrollEventArgs e)
        {
            scrolling = true;
            base.ScrollHorizontal(e);
            scrolling = false;
        }

        /// <summary>
        /// Close off anything needed prior to closing (and removing) this view.
        /// </summary>
        /// <returns></returns>
        internal override bool closeChildGrid()
        {
            if (!scrolling) ClearBindingNodes();
            return true;
        }


        #region Child Data Notification
        /// <summary>
        /// IBindingList example - keep cached data synchronized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChildBindingListChanged(object sender, ListChangedEventArgs e)
        {
            if (!(m_bindingNodes.ContainsKey(sender)))
            {
                Console.WriteLine("No such child view.");
                return;
            }

            BindingNode bn = (BindingNode)m_bindingNodes[sender];

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    AddChildRow(bn, e.NewIndex);
                    break;
                case ListChangedType.ItemChanged:
                    RefreshChildRow(bn, e.NewIndex);
                    break;
                case ListChangedType.ItemDeleted:

                    RemoveChildRow(bn, e.NewIndex);
                    break;
                case ListChangedType.ItemMoved:
                    // A move with a negative OldIndex carries no source position, so it is handled
                    // as an insert.
                    if (e.OldIndex < 0)
                    {
                        AddChildRow(bn, e.NewIndex);
                    }
                    else
                    {
                        MoveChildRow(bn, e.OldIndex, e.NewIndex);
                    }
                    break;
                case ListChangedType.Reset:
                    ResetChildRows(bn);
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.PropertyDescriptorChanged:
                    // properties changed/deleted/added
                    break;
            }
        }

        /// <summary>
        /// Starts watching the child list of cr at the given level. A list is registered at most
        /// once, so repeated expands never add a second handler.
        /// </summary>
        internal void AddBindingNode(ChildRow cr, int level)
        {
            cr.GetNodeKey(level);
            IBindingList bindingList = m_owner.GetCachedBindingList(cr.Ordinals, level, true);
            if ((bindingList != null) && (!m_bindingNodes.ContainsKey(bindingList)))
            {
                BindingNode bn = new BindingNode(cr, level);
                m_bindingNodes.Add(bindingList, bn);
                if (bindingList.SupportsChangeNotification)
                {
                    bindingList.ListChanged += new ListChangedEventHandler(ChildBindingListChanged);
                }
            }
        }

        /// <summary>
        /// Stops watching the child list for cr at this level. The same list instance must come
        /// back from the cache for the handler to be removed.
        /// </summary>
        internal void RemoveBindingNode(ChildRow cr, int level)
        {
            cr.GetNodeKey(level);
            IBindingList bindingList = m_owner.GetCachedBindingList(cr.Ordinals, level, false);
            if (m_bindingNodes.ContainsKey(bindingList))
            {
                if (bindingList.SupportsChangeNotification)
                {
                    bindingList.ListChanged -= new ListChangedEventHandler(ChildBindingListChanged);
                }
                m_bindingNodes.Remove(bindingList);
            }
        }

        /// <summary>
        /// Removes every ListChanged handler before clearing. Without this, the lists would keep
        /// calling into a closed view.
        /// </summary>
        internal void ClearBindingNodes()
        {
            if (m_bindingNodes == null)
            {
                return;
            }
            foreach (IBindingList bindingList in m_bindingNodes.Keys)
            {
                if (bindingList.SupportsChangeNotification)
                {
                    bindingList.ListChanged -= new ListChangedEventHandler(ChildBindingListChanged);
                }
            }
            m_bindingNodes.Clear();
        }

        /// <summary>
        /// true - Do not process any toggle requests; Used by 'ToggleIcon' and 'SyncRecrords' to avoid loops. 
        /// </summary>
        private bool _ignoreToggle;

        /// <summary>
        /// true - OnClickCurrent(Point p) just process toggle event, therefore it should not occur.
        /// </summary>
        private bool _justToggled;
        /// <overload>ToggleIcon</overload>
        /// <summary>
        /// ToggleIcon.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="invalidate"></param>
        internal virtual void ToggleIcon(int row, int col, bool invalidate = true)
        {
            if (_ignoreToggle)
            {
                return;
            }

            // The toggle comes first because it inserts or removes rows. The styles, selection,
            // filter and current cell below depend on the new row layout.
            toggle(row, col, false);
            ClearCachedStyles();
            DeselectAll();
            if (invalidate)
            {
                if (m_filterActive)
                {
                    DeactivateFilter();
                }
                SetCurrentCell(row, col);
                InvalidateAll();
            }

            _ignoreToggle = true;
            // toggle same level in other grids
            foreach (HierarchicalView hv in m_owner.m_splits)
            {
                if (hv != this && hv.m_vertScrollGroup == m_vertScrollGroup)
                {
                    hv.ToggleIcon(row, col, invalidate);
                }
            }
            _ignoreToggle = false;
            // The click that follows this toggle on mouse down must not be handled as a normal
            // cell click.
            _justToggled = true;
            CheckRowVisibility();
        }

        /// <summary>
        /// toggle - Common toggle processing code. If reset true, synchronize view with child data.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="reset"></param>
        internal void toggle(int row, int col, bool reset)
        {

            ChildRow cr = m_rows[row] as ChildRow;
            if (cr == null)
            {
                return;
            }
            C1DisplayColumn dc = m_columns[col];
            // The column shows level L, so its icon controls the children at level L+1.
            int nLevel = (dc.m_dataCol.Level + 1);
            bool bExpand = cr.IsExpand(nLevel);
            string hash;

            if (!(reset))
            {
                BandEventArgs br = new BandEventArgs(GetBandForColumn(col));
                if ((bExpand))
                {
                    m_owner.NotifyCollapse(br);
                }
                else
                {
                    m_owner.NotifyExpand(br);
                }
                if ((br.Cancel))
                    return;

                // The new state is stored under a content hash, so it can be restored after
                // filtering or sorting reorders the rows.
                cr.SetExpand(nLevel, !bExpand, false);
                hash = GetRowHash(row);
                syncRowState(nLevel, hash, !bExpand);
            }
            int[] bindOrdinals = cr.Ordinals;
            int nLengthChild = m_owner.GetBindingListLength(bindOrdinals, nLevel);
            // The node has no children. A user toggle does nothing, and a reset clears the expand
            // flag so no empty region is drawn.
            if (nLengthChild <= 0)
            {
                if (!reset)
                    return;

                cr.SetExpand(nLevel, false, m_filterActive);
            }
            if (reset && !bExpand)
            {
                return;
            }

            if (bExpand)
            {
                if (!reset)
                {
                    RemoveBindingNode(cr, nLevel);
                }
                // Collapse removes the following rows until a row either has another parent
                // ordinal at level nLevel-1 or is a top-level row. Deeper expanded nodes inside
                // the removed rows are unregistered as well.
                for (int i = (row + 1); i < MaxRows; i++)
                {
                    cr = m_rows[i] as ChildRow;
                    if (cr != null)
                    {
                        // determine if we are on another root/base row or base level.
                        if ((cr.Ordinals[nLevel - 1] != bindOrdinals[nLevel - 1]) || (cr.Level == 0))
                        {
                            break;
                        }
                        for (int j = cr.Level; j >= nLevel; j--)
                        {
                            if (cr.IsExpand(j))
                            {
                                RemoveBindingNode(cr, j);
                            }
                        }
                        base.RemoveRow(i);
                        // RemoveRow shifts the next row into index i, so i is stepped back to
                        // check that index again.
                        i--;
                    }
                }
                // A reset falls through from here, so the rows just removed are inserted again
                // with the current child count.
                if (!reset)
                {
                    return;
                }
            }

            // I S     E X P A N D
            if (!reset)
            {
                AddBindingNode(cr, nLevel);
            }
            // Child 0 stays on the node's own row, so only children 1..n-1 get new rows. A node
            // with 3 children inserts [p,1] and [p,2] right after row p.
            for (int i = 1; i < nLengthChild; i++)
            {
                cr = new ChildRow();

                for (int j = 0; j < nLevel; j++)
                {
                    cr.Ordinals[j] = bindOrdinals[j];
                }
                cr.Ordinals[nLevel] = i;
                m_rows.Insert(row + i, cr);
            }
        }

        private bool _isCollapse(int row, int col)
        {
            C1DisplayColumn dc = m_columns[col];
            ChildRow cr = m_rows[row] as ChildRow;
            if (cr != null)
            {
                return !cr.IsExpand(dc.m_dataCol.Level + 1);
            }
            return false;
        }

        /// <summary>
        /// boolean IsCollapse(int row, int col) - returns true if the requested position is displaying a "node".
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        internal virtual bool IsCollapse(int row, int col)
        {
            return false;
        }

        internal virtual bool IsRealBase(int row)
        {
            ChildRow cr = m_rows[row] as ChildRow;
            if (cr != null)
            {
                return cr.Level == 0;
            }
            return false;
        }

        /// <summary>
        /// bool IsRealBase(int row) - returns true if row passed in is indeed the base cell of the hierarchical region for this column.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        internal virtual bool IsRealBase(int row, int col)
        {
            ChildRow cr = m_rows[row] as ChildRow;
            C1DisplayColumn dc = m_columns[col];
            if ((cr != null) && (dc.m_dataCol.Level >= cr.Level))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// IsRealBase - return real base row for this column, the number of rows in this region and
        /// whether or not this row itself is the base cell.
        /// </summary>
        /// <param name="row">starting row for this column</param>
        /// <param name="col">which column</param>
        /// <param name="rowBase">output - base row of this hierarchical region.</param>
        /// <param name="rowCount">output - rows in region following the base row including this row.</param>
        /// <returns>TRUE if this row is the base row of the region, FALSE otherwise.</returns>
        internal virtual bool IsRealBase(int row, int col, out int rowBase, out int rowCount)
        {
            rowBase = row;
            rowCount = 0;
            if (row >= m_rows.Count)
            {
                // Should never have a row > last, there just isn't enough to paint on!
                return true;
            }
            ChildRow cr = m_rows[row] as ChildRow;
            int levelCur = m_columns[col].m_dataCol.Level;
            bool bBase = false;
            if (cr != null)
            {
                if (levelCur >= cr.Level)
                {
                    // easy case, we are already the base for this region.
                    bBase = true;
                }
                else
                {
                    // 'This' rows level is deeper in the hierarchy.  Walk back to find base row for this level
                    do
                    {
                        rowBase--;
                        // A direct cast is used here because a row deeper than level 0 always has
                        // a shallower row above it.
                        cr = (ChildRow)m_rows[rowBase];
                    } while (levelCur < cr.Level);
                }
                // Now walk forward until we find a deeper row level for the current level.
                do
                {
                    if (++row >= MaxRows)
                    {	// we can get to the last row without stopping.
                        break;
                    }
                    cr = (ChildRow)m_rows[row];
                } while (levelCur < cr.Level);

                // row now points one past the region, so base, rows and end give count = row -
                // rowBase - 1.
                rowCount = row - rowBase - 1;
                if (rowCount < 0)
                {
                    rowCount = 0;
                }
            }
            return bBase;
        }

        internal int GetRootOrdinal(int row)
        {
            ChildRow cr = m_rows[row] as ChildRow;
            if (cr != null)
            {
                return cr.Ordinals[0];
            }
            return 0;
        }

        /// <summary>
        /// Returns true if row passed in is indeed the base cell of the hierarchical region for this column.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="rowBase"></param>
        /// <returns></returns>
        internal bool IsBaseCell(int row, int col, out int rowBase, out int rowCount)
        {
            int nLastItem = GetBottomRow();

            bool baseCell = IsRealBase(row, col, out rowBase, out rowCount);
            // Special case first row is itself a region but not real base row.
            if (!baseCell && row == GetTopRow())
            {
                baseCell = true;
                // The span is shortened by the rows that lie above the top row.
                rowCount = rowCount - (row - rowBase);
                rowBase = row;
            }

            if (row + rowCount > nLastItem)
            {
                rowCount = nLastItem - row + 1;
            }

            if (nLastItem > row + rowCount)
            {
                nLastItem = row + rowCount;
            }

            // iterate over rows and uncount those that are downshifted.
            for (int i = (row + 1); i <= nLastItem; i++)
            {
                if (!(m_rows[i].internalVisible))
                {
                    rowCount -= 1;
                }
            }
            return baseCell;


        }
        internal virtual bool IsColumnRelation(int col)
        {
            C1DisplayColumn dc = m_columns[col];
            return dc.m_dataCol.Relation;
        }

        internal virtual bool HasNodeIcon(int row, int col)
        {
            bool bCollapse;
            return (HasNodeIcon(row, col, out bCollapse));
        }
        /// <summary>
        /// HasNodeIcon(row, col) - Returns true and an indication of the node's state if the next level is expandable.
        /// </summary>
        internal virtual bool HasNodeIcon(int row, int col, out bool bCollapse)
        {
            bCollapse = true;
            C1DisplayColumn dc = m_columns[col];
            if (IsColumnRelation(col))
            {
                int nLengthChild, nBaseRow;
                IsRealBase(row, col, out nBaseRow, out nLengthChild);
                ChildRow cr = m_rows[nBaseRow] as ChildRow;
                int level = dc.m_dataCol.Level + 1;
                if (level > m_owner.GetMaxLevel())
                {
                    return false;
                }
                try
                {
                    // Lookup errors are treated as no children, so painting does not fail.
                    nLengthChild = m_owner.GetBindingListLength(cr.Ordinals, level);
                }
                catch
                {
                    nLengthChild = 0;
                }
                if (nLengthChild > 0)
                {
                    bCollapse = !cr.IsExpand(level);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A cell is grey when its column is deeper than the row and the row is not expanded to
        /// that level. These cells are padding with no data behind them.
        /// </summary>
        internal virtual bool IsCellGrey(int row, int col)
        {
            C1DisplayColumn dc = m_columns[col];
            ChildRow cr = m_rows[row] as ChildRow;
            if (cr != null)
            {
                int level = dc.m_dataCol.Level;
                // If display column level is greater than row level and the row is not expanded.
                if (level > cr.Level && (!cr.IsExpand(level)))
                {
                    return true;
                }
            }
            return false;
        }


        #endregion


        /// <summary>
        /// Returns the first row whose top-level ordinal matches. The search starts at that index
        /// because each top-level item has at least one row in front of it.
        /// </summary>
        internal ChildRow GetRootRow(int ordinal)
        {
            for (int i = ordinal; i < MaxRows; i++)
            {
                ChildRow cr = m_rows[i] as ChildRow;
                if (cr != null && cr.Ordinals[0] == ordinal)
                {
                    return cr;
                }
            }
            return m_rows[ordinal] as ChildRow;
        }
        /// <summary>
        /// Removes every row that shares cr's ordinal at cr's level. Following siblings move up by
        /// one at that level, and the walk stops at the first shallower row. The binding-list cache
        /// is then cleared because ordinals changed.
        /// </summary>
        internal virtual void RemoveChildRow(ChildRow cr)
        {
            int nLevel = cr.Level;
            int ordinal = cr.Ordinals[nLevel];
            int posStart = m_rows.IndexOf(cr);
            for (int i = posStart; i < MaxRows; i++)
            {
                cr = m_rows[i] as ChildRow;
                if (cr != null)
                {
                    if (ordinal == cr.Ordinals[nLevel])
                    {
                        base.RemoveRow(i);
                        i--;
                    }
                    else
                    {
                        if (cr.Level < nLevel)
                        {
                            break;
                        }
                        cr.Ordinals[nLevel]--;
                    }
                }
            }
            m_owner.ClearBindingListCache();

        }
        internal override void RemoveRow(int row)
        {
            ChildRow cr = GetRootRow(row);
            RemoveChildRow(cr);
        }
        /// <summary>
        /// Deletes only when exactly one row is selected and, if columns are selected, the first
        /// and last share one level. That level decides which record is removed.
        /// </summary>
        protected internal override void DeleteRows()
            {
            // Support for row selections
            if (m_owner.m_selRows.Count != 1)
            {
                return;
            }
            // col safety check - get level
            int nLevel;
            ChildRow cr = m_rows[m_owner.m_selRows[0]] as ChildRow;
            if (cr != null)
            {
                nLevel = cr.Level;
            }
            else
            {
                return;
            }
            int nCols = m_owner.m_selCols.Count;
            if (nCols > 0)
            {
                nLevel = m_owner.m_selCols[0].Level;
                if (nLevel != m_owner.m_selCols[nCols - 1].Level)
                {
                    return;
                }
            }
            int row = m_owner.m_selRows[0];
            {
                ChildRow cr2 = m_rows[row] as ChildRow;
                if (cr2 != null)
                {
                    m_owner.RemoveRow(cr2.Ordinals, nLevel);
                }
            }
        }
        /// <summary>
        /// Merging is refused for grey cells and for rows under different parent objects. Otherwise
        /// equal values from sibling groups would merge into one cell.
        /// </summary>
        protected internal override bool shouldMerge(string str, int row, int col, int delta)
        {
            if (IsCellGrey(row + delta, col))
                return false;

            int LevelColumn = m_columns[col].m_dataCol.Level;
            // if the column level is > 0, we should check if we are in the same bound object, or we will merge two Object[] arrays.
            if (LevelColumn > 0)
            {
                LevelColumn--;
                // check the ordinal. If it's the same, the rows are in the same boundobject.
                if (((ChildRow)m_rows[row]).Ordinals[LevelColumn] !=
                    ((ChildRow)m_rows[row + delta]).Ordinals[LevelColumn])
                {
                    return false;
                }
            }
            return base.shouldMerge(str, row, col, delta);
        }
        // Size routines
        #region Cell rectangle routines

        /// <summary>
        /// GetCellRect - calculate the rectangle for this cell. 
        /// Appropriate for all row proportionments and col proportionments relative to the dataRect.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        internal override Rectangle GetCellRect(int row, int col)
        {
            // Hierarchical cells always use the child rows height, but this view's column width.
            int nLengthChild;
            int nBaseRow;
            IsBaseCell(row, col, out nBaseRow, out nLengthChild);
            Rectangle rect = base.GetCellRect(nBaseRow, col);
            // Special case 
            if (IsCollapse(row, col))
            {
                nLengthChild = 0;
            }
            for (int i = 1; i <= nLengthChild; i++)
            {
                if ((row + i) >= MaxRows)
                {
                    break;
                }
                int height = m_rows[row + i].Height;
                if (height == -1)
                {
                    height = DefaultRowHeight;
                }
                rect.Height += height + RowDivider.Width;
            }
            return rect;
        }

        /// <summary>
        /// GetEditRect - calculate the rectangle for editControl display 
        /// Appropriate for all row proportionments and col proportionments relative to the dataRect.
        /// </summary>
        /// <param name="style"></param>
        internal override Rectangle GetEditRect(Style style)
        {
            Rectangle rect = base.GetEditRect(style);
            if (m_filterActive)
            {
                return rect;
            }

            if (ShowExpandIcons && HasNodeIcon(m_currentRow, m_currentColumn))
            {
                int oc = m_sizeOpenClose.Width;
                rect = new Rectangle(rect.Left + oc, rect.Top, rect.Width - oc, rect.Height);
            }
            return rect;
        }

        #endregion
        /// <summary>
        /// The row argument is a top-level data index, so the first display row whose ordinal[0]
        /// matches becomes current.
        /// </summary>
        internal override void SetCurrentRowIndex(int row, bool keepOffest = false)
        {

            if (row < 0)
            {
                return;
            }
            for (int i = row; i < MaxRows; i++)
            {
                ChildRow cr = m_rows[i] as ChildRow;
                if (cr != null && cr.Ordinals[0] == row)
                {
                    SetCurrentRow(i, false);
                    return;
                }
            }
        }

        /// <summary>
        /// Moves the current cell to the base row of its region, so the current cell is never a
        /// covered row. Row-column change events are suspended while the owner is repositioned
        /// across levels, and one event is raised here at the end.
        /// </summary>
        internal override void SetCurrentCell(int row, int col, bool raiseRowColChange = true)
        {
            if (m_filterActive)
            {
                // skip normal processing, just go straight to set of current cell.
                base.SetCurrentCell(row, col);
                return;
            }

            // A failed edit commit cancels the move.
            if ((!(ExitEdit())))	//ExitEdit calls the updated event
                return;

            int nLengthChild, nBaseRow;
            if (!IsBaseCell(row, col, out nBaseRow, out nLengthChild))
            {
                row = nBaseRow;
            }

            int oldRow = m_currentRow;
            int oldCol = m_currentColumn;
            bool bFire = false;
            if (m_currentColumn != col)
            {
                if (CanMoveTo(col))
                {
                    bFire = true;
                    int prev = m_currentColumn;
                    m_currentColumn = col;
                    InvalidateColHeader(col);
                    InvalidateColHeader(prev);
                }
            }
            if (row != m_currentRow)
            {
                if (CanMoveTo(col))
                {
                    bFire = true;
                    bool bAddNew = OnAddNewRow(row);

                    // figure row according to other grid row.
                    int nLevel = m_columns[col].m_dataCol.Level;

                    // suspend to avoid multiple RowColChange events
                    ChildRow cr = m_rows[row] as ChildRow;
                    if (cr != null)
                    {
                        bool suspended = m_owner.RowColChangeSuspended;
                        m_owner.SuspendRowColChange();
                        try
                        {
                            if (!m_owner.SetCurrentRow(cr.Ordinals, nLevel))
                            {
                                // The owner refused the position, so the old row is kept and no
                                // event fires.
                                m_currentRow = oldRow;
                                return;
                            }
                        }
                        finally
                        {
                            // Resume only when this call did the suspending, so an outer
                            // suspension is left in place.
                            if (!suspended)
                            {
                                m_owner.ResumeRowColChange();
                            }
                        }
                    }
                    m_currentRow = row;

                    if (bAddNew)
                    {
                        m_currentRow = MaxRows - 1;
                    }

                }
            }
            if (bFire)
            {
                m_owner.m_curCellModified = null;
                InvalidateCells(oldRow, m_currentRow, oldCol, m_currentColumn);
                // Because of suspend, we have to fire our OWN events.
                RowColChangeEventArgs rce = new RowColChangeEventArgs(
                    this.m_wasFilterActive ? 0 : oldRow, oldCol);
                m_owner.NotifyRowColChange(rce);
            }
        }

        #region Painting routines

        /// <summary>
        /// Check if edit permitted.
        /// </summary>
        /// <returns></returns>
        internal override bool CanEdit()
        {
            if (m_filterActive)
            {
                return true;
            }

            if (Rows.Count == 0)
            {
                return false;
            }
            if (IsCellGrey(m_currentRow, m_currentColumn))
            {
                return false;
            }
            return base.CanEdit();
        }

        internal override object GetRawEditData(int row, C1DisplayColumn dc)
        {
            ChildRow cr = m_rows[row] as ChildRow;
            if (cr != null)
            {
                // our child data stored in our binding list cache uses a combination of ordinals to get the proper data
                // since we are a hierarchical view using multiple dataviews. So we can't just use the standard way to
                // get the data.
                object val = m_owner.GetData(cr.Ordinals, dc.m_dataCol);
                return val;
            }

            return null;
        }
        internal override object GetData(int row, C1DisplayColumn dc, int originalRow = -1)
        {
            if (row >= m_rows.Count)
            {
                return string.Empty;
            }

            ChildRow cr = m_rows[row] as ChildRow;
            if (cr != null)
            {
                // our child data stored in our binding list cache uses a combination of ordinals to get the proper data
                // since we are a hierarchical view using multiple dataviews. So we can't just use the standard way to
                // get the data.
                return base.GetData(row, cr.Ordinals, dc);
            }

            return null;
        }
        internal object getChildData(int row, C1DataColumn dc)
        {
            ChildRow cr = m_rows[row] as ChildRow;
            if (cr != null)
            {
                // our child data stored in our binding list cache uses a combination of ordinals to get the proper data
                // since we are a hierarchical view using multiple dataviews.
                return base.GetData(row, cr.Ordinals, m_columns[dc]);
            }
            return null;
        }

        /// <summary>
        /// SetData
        /// </summary>
        /// <param name="row">row number</param>
        /// <param name="dc">display column</param>
        /// <param name="val">value to set</param>
        internal override bool SetData(int row, C1DisplayColumn dc, object val)
        {
            // we need to grab the proper views bindinglist based on the binding level and its row
            ChildRow cr = m_rows[row] as ChildRow;
            if (cr != null)
            {
                bool b = base.SetData(cr.Ordinals, dc, val);
                // If relation and we modified the child data we need to force other views to repaint
                if (b && dc.m_dataCol.RelationState == RelationState.Parent)
                {
                    ResetChildRows(new BindingNode(cr, dc.m_dataCol.Level + 1));
                }

                return b;
            }

            return false;
        }

        internal override int MaxCols
        {
            get
            {
                if (m_columns == null)
                {
                    return 0;
                }
                return m_columns.Count;
            }
        }

        internal override int MaxRows
        {
            get
            {
                return m_rows.Count;
            }
        }
        /// <summary>
        /// Marks the record dirty through its ordinals and keeps old and new text for the
        /// modified-cell data. An empty editor value falls back to the old text.
        /// </summary>
        internal override void OnEditChanged(bool setDirty = true)
        {
            if (!m_filterActive && m_editActive && m_rows.Count > m_currentRow)
            {
                ChildRow cr = m_rows[m_currentRow] as ChildRow;
                if (cr != null)
                {
                    C1DataColumn dc = m_columns[m_editPos.X].m_dataCol;
                    if (setDirty)
                    {
                        m_owner.SetDirty(cr.Ordinals, dc);
                    }
                    string sOld = m_editor.Text;
                    string sNew = m_editor.C1EditorGetValue().ToString(); // don't use htmlEditor.GetText() as a default since it
                                                                          // doesn't handle un-focused but visible control properly
                    if (sNew.Length < 1)
                    {
                        sNew = sOld;
                    }

                    m_owner.m_curCellModified = new ModifiedCellData(dc, sOld, sNew);
                    if (setDirty)
                    {
                        DirtyRecordSelector(m_currentRow);
                    }
                }
            }
            else
            {
                base.OnEditChanged(setDirty);
            }
        }
        /// <summary>
        /// A press on the expand icon toggles right away and is not passed on to selection. On the
        /// top visible row the click is moved to the region's real base, which is scrolled into
        /// view first.
        /// </summary>
        internal override void OnMouseDown(MouseEventArgs e)
        {
            int colSel, rowSel, rowBase, rowCount;
            Point p = new Point(e.X, e.Y);
            m_pointClick = p; // for dragging

            if (ColumnAt(p, out colSel)) // col is valid
            {
                if (RowAt(p, out rowSel)) // the row is valid
                {
                    if (ShowExpandIcons && HasNodeIcon(rowSel, colSel))
                    {
                        // expand/collapse icons also toggle on mouse down
                        Rectangle icon = GetCellRect(rowSel, colSel);
                        icon.Width = m_sizeOpenClose.Width;
                        icon.Height = m_sizeOpenClose.Height + RowDivider.Width;
                        if (icon.Contains(p))
                        {
                            //the icon contain the click point
                            if (rowSel == GetTopRow() && (!IsRealBase(rowSel, colSel, out rowBase, out rowCount)))
                            {
                                // deal with special case on the first (visible) row
                                rowSel = rowBase;   // if this is the first row, reset to the real base row
                                SetTopRow(rowSel);
                            }
                            ToggleIcon(rowSel, colSel);
                            return;
                        }
                    }
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Skips click handling once, right after a mouse-down toggle.
        /// </summary>
        internal override bool OnClickCurrent(Point p)
        {
            if (!(_justToggled))
            {
                return base.OnClickCurrent(p);
            }
            _justToggled = false;
            return false;
        }

        /// <summary>
        /// Grey cells are filled with the grid back color only. When an owner-draw handler reports
        /// Handled, only the grid lines are added.
        /// </summary>
        internal override void DrawCell(PaintEventArgs e, int row, int col)
        {
            C1DisplayColumn dc = m_columns[col];
            if (dc != null && dc.Visible)
            {
                Rectangle rect = GetCellRect(row, col);
                if (!(e.ClipRectangle.IntersectsWith(rect)))
                {
                    return;
                }

                if (IsCellGrey(row, col))
                {
                    using (SolidBrush brush = new SolidBrush(m_owner.BackColor))
                    {
                        e.Graphics.FillRectangle(brush, rect);
                    }
                }
                else
                {
                    Rectangle rectText = rect;

                    bool error = HasColError(row, dc.DataColumn);
                    string text = GetData(row, dc, -1).ToString();	// We always draw strings and formatted columns
                    // are limited to strings less than the text width.
                    Rectangle rectTextOrig = CellTextRect(row, col);
                    bool isNode;
                    Style cs = GetCellStyle(row, col, text, false);
                    if (!_redrawHit)
                    {
                        using (SolidBrush b = new SolidBrush(cs.BackColor))
                        {
                            e.Graphics.FillRectangle(b, rect);
                        }
                    }

                    // if requested and needed, we can paint the opencloseswitch too.
                    if (ShowExpandIcons && (HasNodeIcon(row, col, out isNode)))
                    {
                        // we are inside a child grids region with a grandchild underneath. we need to 
                        // paint a node for the currentvisible row.
                        rectText = rect;
                        rectText.Y += RowDivider.Width;
                        rectText.Width = m_sizeOpenClose.Width;
                        rectText.Height = m_sizeOpenClose.Height;
                        // The icon is drawn open when the node is expanded, that is when isNode
                        // (bCollapse) is false.
                        renderOpenClose(e.Graphics, cs, rectText, !isNode);   // when isNode is true on a child grid, the node is expanded.
                                                                              // Adjust for the size of the openclose switch.
                        rectTextOrig.X += m_sizeOpenClose.Width;
                        rectTextOrig.Width -= m_sizeOpenClose.Width;
                    }
                    // OwnerDraw event support
                    if (dc.OwnerDraw)
                    {
                        // Fire owner draw event on owner based on look up of the visible split number.
                        int visibleIndex = m_owner.m_splits.IndexOf(this);
                        OwnerDrawCellEventArgs ce = new OwnerDrawCellEventArgs(
                                    e.Graphics,
                                    rectTextOrig,
                                    visibleIndex,
                                    row,
                                    col,
                                    text,
                                    cs,
                                    dc
                                    );
                        m_owner.NotifyOwnerDrawCell(ce);
                        if (ce.Handled == true)
                        {
                            DrawCellLines(e, rect, dc);
                            return; // Drawing is custom and complete!
                        }
                    }

                    base.RenderCell(e.Graphics, cs, rectTextOrig, row, col, text, error);
                }
                DrawCellLines(e, rect, dc);
                if (!m_editActive && row == m_currentRow)
                {
                    if (m_marquee == MarqueeEnum.DottedRowBorder || col == m_currentColumn)
                    {
                        m_shouldDrawMarquee = true;
                    }
                }
            }
        }
        /// <summary>
        /// Only base cells, or any cell on the top visible row, are drawn. Region cells span the
        /// rows below them, so drawing those rows again would paint over the span.
        /// </summary>
        internal override void DrawCells(PaintEventArgs e)
        {
            int left = GetLeftCol(false);
            if (left < 0 || m_rows.Count == 0)
            {
                return;
            }
            ClipDataRect(e);
            for (int row = GetTopRow(); row <= GetBottomRow(); row++)
            {
                if (m_rows[row].internalVisible)
                {
                    if (FrozenIndex > -1)
                    {
                        e.Graphics.SetClip(_frozenRect);
                        for (int col = 0; col <= FrozenIndex; col++)
                        {
                            //if row is visible and is valid or is in first visible row
                            if ((row <= GetTopRow() || IsRealBase(row, col)))
                            {
                                if (!(m_columns[col].Fixed))
                                {
                                    try
                                    {
                                        DrawCell(e, row, col);
                                    }
                                    catch
                                    {	// round off errors at the boundary may throw; skip the cell.
                                    }
                                }
                            }
                        }
                    }
                    e.Graphics.SetClip(m_dataRect);

                    for (int col = left; col <= GetRightCol(false); col++)
                    {
                        //if row is visible and is valid or is in first visible row
                        if ((row <= GetTopRow() || IsRealBase(row, col)))
                        {
                            if (!(m_columns[col].Fixed))
                            {
                                try
                                {
                                    DrawCell(e, row, col);
                                }
                                catch
                                {	// round off errors at the boundary may throw; skip the cell.
                                }
                            }
                        }
                    }
                }
            } // big for
        }

        /// <summary>
        /// -1 means recompute. The top row is the first visible row that contains the data area's
        /// top edge.
        /// </summary>
        internal override int GetTopRow()
        {
            if (m_topRow != -1)
            {
                return m_topRow;
            }
            m_topRow = 0;
            for (int i = 0; i < MaxRows; i++)
            {
                if (m_rows[i].internalVisible)
                {
                    int rowTop = GetRowTop(i);
                    if (m_dataRect.Top >= rowTop && m_dataRect.Top < rowTop + GetRowHeight(i))
                    {
                        m_topRow = i;
                        break;
                    }
                }
            }
            return m_topRow;
        }

        /// <summary>
        /// -1 means recompute. The bottom row is the last visible row scanned, or the first one
        /// that reaches the data area's bottom edge.
        /// </summary>
        internal override int GetBottomRow()
        {
            if (m_bottomRow != -1)
            {
                return m_bottomRow;
            }
            m_bottomRow = GetTopRow();
            for (int i = m_bottomRow; i < MaxRows; i++)
            {
                if (m_rows[i].internalVisible)
                {
                    m_bottomRow = i;
                    int rowTop = GetRowTop(i);
                    if (rowTop <= m_dataRect.Bottom && rowTop + GetRowHeight(i) >= m_dataRect.Bottom)
                    {
                        m_bottomRow = i;
                        break;
                    }
                }
            }
            return m_bottomRow;

        }
        #endregion



        // Keyboard overrides


        internal override void keyUp()
        {
            if ((ComboPassThru(Keys.Up)))
            {
                return;
            }
            int newRow = m_currentRow;
            if (newRow > 0)
            {
                do
                {
                    newRow--;
                } while (newRow > 0 && (!m_rows[newRow].internalVisible));
                if (newRow >= 0)
                {
                    if (m_rows[newRow].internalVisible)
                    {
                        HandleKeySelection(newRow, m_currentColumn);
                        SetCurrentRow(newRow);
                    }
                }
            }
        }

        /// <summary>
        /// Steps past the whole region of the current cell, so Down moves to the next sibling group
        /// instead of a covered row.
        /// </summary>
        internal override void KeyDown()
        {
            if ((ComboPassThru(Keys.Down)))
            {
                return;
            }
            if (m_currentRow >= MaxRows - 1)   // there are no more lower rows
            {
                return;
            }
            int newRow = m_currentRow;
            int nLengthChild, nNewBase;
            if (IsRealBase(newRow, m_currentColumn, out nNewBase, out nLengthChild))
            {
                newRow += nLengthChild;
            }
            else
            {
                newRow = nNewBase + nLengthChild;
            }
            do
            {
                newRow = newRow + 1;
            } while ((newRow < MaxRows) && (!m_rows[newRow].internalVisible));
            if ((newRow < MaxRows))
            {
                if (m_rows[newRow].internalVisible)
                {
                    HandleKeySelection(newRow, m_currentColumn);
                    SetCurrentRow(newRow);
                }
            }
        }

        /// <summary>
        /// A page down that leaves the current row unchanged falls back to two single steps.
        /// </summary>
        internal override void keyPgDown()
        {
            int newRow = m_currentRow;
            base.keyPgDown();
            if (newRow == m_currentRow)
            {
                KeyDown();
                KeyDown();
            }
        }

        internal override void ComputeColHeaderArea()
        {
            base.ComputeColHeaderArea();
            InitRelation();
        }

        // EndDrag processing
        internal override void endHorizontalResizing()
        {
            base.endHorizontalResizing();
            InitRelation();
        }

        internal override void columnDropped(object sender, MouseEventArgs e)
        {
            base.columnDropped(sender, e);
            InitRelation();
            InvalidateAll();
        }

        #region Expand/Collapse routines
        // Synchronize row .IsExpanded state for all rows
        // Synchronized row state by column
        private Dictionary<int, Dictionary<string, bool>> _rowHashTable = new Dictionary<int, Dictionary<string, bool>>();
        internal int MaxLevel { get { return m_owner.GetMaxLevel(); } }

        /// <summary>
        /// Ignored while filters are being rebuilt, so the temporary expands done there do not
        /// overwrite the user's saved state.
        /// </summary>
        private void syncRowState(int level, string hash, bool expanded)
        {
            if (_ignoreRowStateChange)
            {
                return;
            }

            Dictionary<string, bool> table;
            if (!(_rowHashTable.ContainsKey(level)))
            {
                table = new Dictionary<string, bool>();
                _rowHashTable.Add(level, table);
            }
            else
            {
                table = _rowHashTable[level];
            }
            if (table.ContainsKey(hash))
            {
                table[hash] = expanded;
            }
            else
            {
                table.Add(hash, expanded);
            }

        }
        /// <summary>
        /// Key for a row's expand state: an MD5 of all its cell texts joined, as 32 hex characters.
        /// Rows with identical text share one state.
        /// </summary>
        private string GetRowHash(int row)
        {
            string val = string.Empty;

            if (m_columns.Count > 0)
            {
                for (int i = 0; i < m_columns.Count; i++)
                {
                    val += GetData(row, m_columns[i], -1)?.ToString();
                }
            }

            using (MD5 md5Hash = MD5.Create())
            {
                // Convert the input string to a byte array and compute the hash.
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(val));

                val = string.Empty;

                // Loop through each byte of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < data.Length; i++)
                {
                    val += data[i].ToString("X2");
                }
            }

            // Return the hexadecimal string.
            return val;
        }


        List<_levelCondition> _filterConditions = new List<_levelCondition>();
        /// <summary>
        /// Saves the filter condition of each level 1..MaxLevel and then clears it on every row's
        /// child lists. Level 0 is not handled here. With clearOnly set, nothing is saved.
        /// </summary>
        internal void saveAndRemoveFilters(bool clearOnly = false)
        {
            _filterConditions.Clear();
            for (int i = 1; i <= MaxLevel; ++i)
            {
                if (!clearOnly)
                {
                    string strCondition = buildFilterCondition(i);
                    if (strCondition != "")
                    {
                        _levelCondition lc = new _levelCondition(i, strCondition);
                        if (lc.valid())
                        {
                            _filterConditions.Add(lc);
                        }
                    }
                }
                // clear out any filtering
                for (int j = 0; j < MaxRows; ++j)
                {
                    ChildRow cr = m_rows[j] as ChildRow;
                    if (cr != null)
                    {
                        m_owner.FilterData(cr.Ordinals, i, "");
                    }
                }
            }
        }
        /// <summary>
        /// Applies each saved condition to every row's list for its level, then forgets them.
        /// </summary>
        internal void restoreFilters()
        {
            for (int i = 1; i <= MaxLevel; ++i)
            {
                string strCondition = "";
                foreach (_levelCondition lc in _filterConditions)
                {
                    if (lc.level == i)
                    {
                        strCondition = lc.condition;
                        break;
                    }
                }
                if (strCondition != "")
                {
                    for (int j = 0; j < MaxRows; ++j)
                    {
                        ChildRow cr = m_rows[j] as ChildRow;
                        if (cr != null)
                        {
                            m_owner.FilterData(cr.Ordinals, i, strCondition);
                        }
                    }
                }
            }
            _filterConditions.Clear();
        }
        private class _levelCondition
        {
            internal int level = -1;
            internal string condition = "";
            internal _levelCondition(int Level, string Condition)
            {
                level = Level;
                condition = Condition;
            }
            internal bool valid()
            {
                return (level >= 0 & condition != "");
            }
        }

        /// <summary>
        /// Puts each region back to its state recorded by hash. Every toggle inserts or removes
        /// rows, so the scan repeats until a pass makes no change. Rows not seen before are
        /// recorded as collapsed.
        /// </summary>
        internal void restoreRowState()
        {
            bool changed = true;
            int currentRow = 0;
            while (changed)
            {
                changed = false;
                for (; currentRow < MaxRows; ++currentRow)
                {
                    bool bCollapse;
                    for (int level = 1; level <= MaxLevel; ++level)
                    {
                        int col = GetColumnForBand(level - 1);
                        if ((HasNodeIcon(currentRow, col, out bCollapse)) && IsRealBase(currentRow, col))
                        {
                            bool bExpanded = false;
                            if (_rowHashTable.ContainsKey(level))
                            {
                                Dictionary<string, bool> table = _rowHashTable[level];
                                string hash = GetRowHash(currentRow);
                                if (!(table.ContainsKey(hash)))
                                {
                                    table.Add(hash, bExpanded);
                                }

                                if (table[hash] == bCollapse && bExpanded == false)
                                {
                                    toggle(currentRow, col, false);
                                    // toggle calls expand/collapse sync so only need to
                                    // change row changed flag
                                    RedrawCell(currentRow, col);
                                    changed = true;
                                    if (!bCollapse)
                                    {
                                        // An expand inserted child rows, so the next rows are
                                        // handled before deeper levels of this one.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Synchronize currently visible levels with row state
        /// </summary>
        internal void syncRowStateAll()
        {
            for (int i = 0; i < MaxRows; ++i)
            {
                ChildRow cr = m_rows[i] as ChildRow;
                if (cr != null)
                {
                    for (int j = 0; j <= MaxLevel; ++j)
                    {
                        bool expanded = cr.IsExpand(j);
                        syncRowState(j, GetRowHash(i), expanded);
                    }
                }
            }
            _rowStateSync = true;
        }

        /// <summary>
        /// Shows every row again, then hides rows whose cell is empty in a column that has a filter
        /// expression, unless that column allows nulls.
        /// </summary>
        internal void CheckRowVisibility()
        {
            // reset visible rows for all rows
            for (int rows = MaxRows, i = 0; i < rows; ++i)
            {
                m_rows[i].Visible = true;
            }
            for (int i = 0; i < m_columns.Count; i++)
            {
                if (!(string.IsNullOrEmpty(m_columns[i].GetFilterExpression())) &&
                    (!(m_columns[i].m_owner.HasNulls)))
                {
                    for (int j = 0; j < MaxRows; j++)
                    {
                        if (string.IsNullOrEmpty(GetData(j, m_columns[i], -1).ToString()))
                        {
                            m_rows[j].Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// true - row state is synchronized 
        /// </summary>
        internal bool _rowStateSync;
        /// <summary>
        /// true - ignore toggle row notifications; Used by 'filter' methods.
        /// </summary>
        internal bool _ignoreRowStateChange;

        /// <summary>
        /// With filtering the child sets change. The view is expanded fully with state tracking
        /// off, the filters are reapplied, and then saved expand state and visibility come back.
        /// The scroll bar is disabled meanwhile.
        /// </summary>
        internal override void OnFilterChanged(bool clearFilter = false, bool filterTextChanged = false)
        {
            base.OnFilterChanged(clearFilter);
            if (VScrollBar != null && VScrollBar._scrollBar.Created)
            {
                VScrollBar._scrollBar.Enabled = false;
            }
            _ignoreRowStateChange = true;
            for (int i = 0; i < MaxLevel; ++i)
            {
                Expand(i);
            }
            saveAndRemoveFilters();
            restoreFilters();
            restoreRowState();
            CheckRowVisibility();
            if (VScrollBar != null && VScrollBar._scrollBar.Created)
            {
                VScrollBar._scrollBar.Enabled = true;
            }
            _ignoreRowStateChange = false;
            // the filtering scenario can reduce the size of the data grid, which may cause m_currentRow undefined exception thus this correction check
            if (m_currentRow >= this.Rows.Count)
                m_currentRow = 0;
            InvalidateAll();
        }

        /// <summary>
        /// The band is collapsed before sorting is cleared, so rows do not stay split out under the
        /// old order.
        /// </summary>
        internal override void ClearSort(int col)
        {
            C1DataColumn dc = m_columns[col].m_dataCol;
            Collapse(dc.Level);
            base.ClearSort(col);
        }

        internal override void adjustAddNew(bool addnew)
        {
        }

        #endregion

        #region Expand/Collapse Utilities

        /// <summary>
        /// -1 when the column is hidden or not the relation column of its level.
        /// </summary>
        internal int GetBandForColumn(int col)
        {
            C1DisplayColumn dc = m_columns[col];
            if (dc.Visible && IsColumnRelation(col))
            {
                return dc.m_dataCol.Level;
            }
            return -1;
        }

        internal int GetColumnForBand(int nBand)
        {
            for (int i = 0; i < MaxCols; i++)
            {
                C1DisplayColumn dc = m_columns[i];
                if (IsColumnRelation(i))
                {
                    // is it the band we want?
                    if (nBand == dc.m_dataCol.Level)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        internal bool IsExpanded(int nBand)
        {
            bool bCollapse;
            int row = m_currentRow;
            int col = GetColumnForBand(nBand);
            return col >= 0 && HasNodeIcon(row, col, out bCollapse) && !bCollapse;
        }

        /// <summary>
        /// Collapses every expanded node of the band from row onward. The icon column is the band's
        /// column and the flag checked is band+1.
        /// </summary>
        internal bool collapse(int band, int row)
        {
            int col = GetColumnForBand(band);
            if (col < 0 || MaxRows == 0)
            {
                return false;
            }
            for (; row < MaxRows; row++)
            {
                ChildRow cr = m_rows[row] as ChildRow;
                if (cr != null && cr.IsExpand(band + 1))
                {
                    ToggleIcon(row, col, false);
                }
            }
            InvalidateAll();
            return true;
        }

        internal bool Collapse(int band)
        {
            return collapse(band, 0);
        }

        /// <summary>
        /// Expands every collapsed node of the band from row onward. Rows inserted by an expand are
        /// reached by the same loop, since MaxRows is read again each pass.
        /// </summary>
        internal bool expand(int band, int row)
        {
            bool bCollapse;
            int col = GetColumnForBand(band);
            if (col < 0 || MaxRows == 0)
            {
                return false;
            }
            for (; row < MaxRows; row++)
            {
                if (HasNodeIcon(row, col, out bCollapse))
                {
                    if (bCollapse)
                    {
                        ToggleIcon(row, col, false);
                    }
                }
            }
            InvalidateAll();
            return true;
        }

        // Public method to expand a single hierarchical row.
        public override void ExpandHierarchicalRow(int band, int row)
        {
            bool bCollapse;
            int col = GetColumnForBand(band);

            if (col < 0 || MaxRows == 0)
            {
                return;
            }
            if (HasNodeIcon(row, col, out bCollapse))
            {
                if (bCollapse)
                {
                    ToggleIcon(row, col);
                }
            }
        }

        // Public method to collapse a single hierarchical row.
        public override void CollapseHierarchicalRow(int band, int row)
        {
            int col = GetColumnForBand(band);
            if (col < 0 || MaxRows == 0)
            {
                return;
            }
            ChildRow cr = m_rows[row] as ChildRow;
            if (cr != null && cr.IsExpand(band + 1))
            {
                ToggleIcon(row, col);
            }
        }

        internal bool Expand(int band)
        {
            return expand(band, 0);
        }

        #endregion

        #region XmlExport
        /// <summary>
        /// A spanning cell is exported only once, on the row whose next-level ordinal is 0. Grey
        /// padding cells are skipped.
        /// </summary>
        internal override bool ShouldExport(int row, int col)
        {
            C1DisplayColumn dc = m_columns[col];
            ChildRow cr2 = (ChildRow)(m_rows[row]);

            int level = dc.m_dataCol.Level;
            // If the next level index of this row is not 0, we should skip it.

            if ((level < m_owner.GetMaxLevel()) && (cr2.Ordinals[level + 1] != 0))
                return false;

            // Don't output cells that are grey (padding after a branch is
            // closed).
            if (IsCellGrey(row, col) == true)
                return false;
            return true;
        }
        #endregion

        #region Row/Column Error Utilities
        /// <summary>
        /// HasRowError - is this row in error
        /// </summary>
        /// <param name="row">current row</param>
        /// <returns></returns>
        protected internal override bool HasRowError(int row)
        {
            ChildRow cr2 = (ChildRow)(m_rows[row]);
            if (cr2.Level == 0)
            {
                return base.HasRowError(row);
            }
            return m_owner.hasRowError(cr2.Ordinals, cr2.Level);
        }
        /// <summary>
        /// HasColError - is this col of this row in error
        /// </summary>
        /// <param name="row">current row</param>
        /// <param name="dc">column data</param>
        /// <returns></returns>
        protected internal override bool HasColError(int row, C1DataColumn dc)
        {
            ChildRow cr2 = (ChildRow)(m_rows[row]);
            if (cr2.Level == 0 && dc.Level == 0)
            {
                return base.HasColError(row, dc);
            }
            return m_owner.hasColError(cr2.Ordinals, dc);
        }
        #endregion

        /// <summary>
        /// The larger of the owner's row count and view row count.
        /// </summary>
        internal override int GetRowsForList()
        {
            if (m_owner.getMaxRows() > m_owner.getMaxViewRows())
            {
                return m_owner.getMaxRows();
            }
            else
            {
                return m_owner.getMaxViewRows();
            }
        }
        #region Filter Bar
        /// <summary>
        /// FillFilterList for hierarchical binding lists - when the display column
        /// is on level zero with sublevels then we fill the list based off
        /// current state of hierarchical view.  Otherwise, use the base method
        /// because we are going to insert "NULL" if necessary for each hierarchical heading,
        /// thus they will have the same name.
        /// </summary>
        /// <param name="tmpCol">Data Column</param>
        /// <param name="list">SortedList to fill up with distinct values</param>
        /// <param name="checkedList">SortedList to fill up with distinct checked values</param>
        internal override void FillFilterLists(C1DataColumn tmpCol, SortedList<object, string> list, SortedList<object, string> checkedList)
        {
            if (tmpCol.FilterMultiSelect || !(m_owner as C1TrueDBGrid).FilterBar)
            {
                int nCurrent = 0;   // saved current position
                m_owner.SuspendFilterEvents();
                try
                {
                    m_owner.SuspendLayout();
                    if (m_owner.m_currencyManager != null)
                    {
                        nCurrent = m_owner.m_currencyManager.Position;
                    }

                    m_owner.m_ignoreNotifications = true;
                    // save the current and collapse everything to level 0 so
                    // that we use the default implementation correctly.
                    if (tmpCol.Level > 0)
                    {
                        FillHierarchicalFilterLists(tmpCol, list, checkedList);
                        // The finally block below still restores layout, currency position and
                        // notifications.
                        return;
                    }

                    HierarchicalView hv = this;
                    if (!(hv._rowStateSync))
                    {
                        hv.syncRowStateAll();
                    }
                    if (VScrollBar != null && VScrollBar._scrollBar.Created)
                    {
                        VScrollBar._scrollBar.Enabled = false;
                    }
                    hv._ignoreRowStateChange = true;
                    // S A V E   E V E R Y T H I N G / R E M O V E   C O N D I T I O N S
                    string[] conditions = new string[(int)(hv.MaxLevel + 1)];
                    for (int i = 0; i <= hv.MaxLevel; ++i)
                    {
                        // save off current condition.
                        string strCondition = buildFilterCondition(i);
                        conditions[i] = strCondition;
                        if (strCondition != "")
                        {
                            if (i == 0)
                            {
                                // Level 0 filters the owner's main list. Deeper levels filter each
                                // row's child list.
                                m_owner.FilterData("");
                            }
                            else
                            {
                                for (int j = 0; j < MaxRows; ++j)
                                {
                                    ChildRow cr = m_rows[j] as ChildRow;
                                    if (cr != null)
                                    {
                                        m_owner.FilterData(cr.Ordinals, i, "");
                                    }
                                }
                            }
                        }
                    }

                    // R E S T O R E   F U L L   V I E W   /   F I L L   N O N - F I L T E R E D   L I S T S
                    hv.Collapse(0);
                    HasNulls = FillSortedList(list, tmpCol, false, false);

                    // R E S T O R E   F I L T E R E D   V I E W   B U T   F I L L   C H E C K E D   L I S T
                    hv.Expand(0);
                    for (int i = 0; i <= hv.MaxLevel; ++i)
                    {
                        if (conditions[i] != "")
                        {
                            if (i == 0)
                            {
                                m_owner.FilterData(conditions[i]);
                            }
                            else
                            {
                                for (int j = 0; j < MaxRows; ++j)
                                {
                                    ChildRow cr = m_rows[j] as ChildRow;
                                    if (cr != null)
                                    {
                                        m_owner.FilterData(cr.Ordinals, i, conditions[i]);
                                    }
                                }
                            }
                        }
                    }
                    HasCheckedNulls = FillSortedList(checkedList, tmpCol, false, true);
                    hv.restoreRowState();
                    hv.CheckRowVisibility();
                    hv._ignoreRowStateChange = false;

                    if (VScrollBar != null && VScrollBar._scrollBar.Created)
                    {
                        VScrollBar._scrollBar.Enabled = true;
                    }
                    hv.InvalidateAll();
                }
                finally
                {
                    m_owner.ResumeLayout();
                    if (m_owner.m_currencyManager != null)
                    {
                        // Filtering and collapsing move the currency manager, so the saved
                        // position is put back.
                        m_owner.m_currencyManager.Position = nCurrent;
                    }
                    m_owner.m_ignoreNotifications = false;
                    m_owner.ResumeFilterEvents();
                }
            }
            else
            {
                // For performance purposes, the obsolete FillCheckedFilterList method is now
                // combined with the FillFilterList becuase this method is called twice by the
                // framework and the data is always filtered so that it provides us with the 
                // appropriate data and this saves us from subsequent filtering and unfiltering.
                HasNulls = HasCheckedNulls = FillSortedList(list, tmpCol, true, false);
            }
        }

        /// <summary>
        /// Fills the lists for a column below level 0. Everything is expanded with filters removed
        /// to collect all values, then the filters are reapplied to collect the checked values. A
        /// value is added only if both its key and its text are new, and empty text only sets the
        /// null flag.
        /// </summary>
        internal void FillHierarchicalFilterLists(C1DataColumn tmpCol, SortedList<object, string> list, SortedList<object, string> checkedList)
        {
            if (VScrollBar != null && VScrollBar._scrollBar.Created)
            {
                VScrollBar._scrollBar.Enabled = false;
            }
            HierarchicalView hv = this;
            HasNulls = false;
            HasCheckedNulls = false;

            if (hv != null)
            {
                if (!hv._rowStateSync)
                {
                    hv.syncRowStateAll();
                }
                hv._ignoreRowStateChange = true;
                hv.saveAndRemoveFilters();
                for (int i = 0; i < hv.MaxLevel; i++)
                {
                    hv.Expand(i);
                }

                int maxRows = hv.MaxRows;
                // first fill the non-filtered list
                for (int i = 0; i < maxRows; i++)
                {
                    string strData = m_owner.GetDisplayData(i, tmpCol, -1).ToString();
                    if (strData != "")
                    {
                        object val = m_owner.GetData(i, tmpCol, -1);
                        if (!list.ContainsKey(val) && (!list.ContainsValue(strData)))
                        {
                            list.Add(val, strData);
                        }
                    }
                    else
                    {
                        HasNulls = true;
                    }
                }
                // reset and fetch the rows + observe visibility rule for
                // checked list.  The visibility rule takes the first level
                // into account and the second pass through the collection
                // marks all rows that are not visible at any level as invisible
                hv.restoreFilters();
                maxRows = hv.MaxRows;
                for (int i = 0; i < maxRows; i++)
                {
                    hv.m_rows[i].Visible = true;
                    string strData = m_owner.GetDisplayData(i, tmpCol, -1).ToString();
                    if (strData != "")
                    {
                        object val = m_owner.GetData(i, tmpCol, -1);
                        if (!checkedList.ContainsKey(val) && (!checkedList.ContainsValue(strData)))
                        {
                            checkedList.Add(val, strData);
                        }
                    }
                    else
                    {
                        HasCheckedNulls = true;
                    }
                }
                hv.restoreRowState();
                hv.CheckRowVisibility();
                hv._ignoreRowStateChange = false;
                hv.InvalidateAll();
            }
            if (VScrollBar != null && VScrollBar._scrollBar.Created)
            {
                VScrollBar._scrollBar.Enabled = true;
            }
        }

        /// <summary>
        /// Collects the distinct unfiltered display texts of a deeper column and restores the
        /// filtered view afterwards. Returns true if any row had empty text.
        /// </summary>
        internal bool GetNotFilteredHierarchicalList(C1DataColumn tmpCol, List<String> list)
        {
            bool bHasNPRules = false;
            if (VScrollBar != null && VScrollBar._scrollBar.Created)
            {
                VScrollBar._scrollBar.Enabled = false;
            }
            HierarchicalView hv = this;
            if (hv != null)
            {
                if (!hv._rowStateSync)
                {
                    hv.syncRowStateAll();
                }
                hv._ignoreRowStateChange = true;
                hv.saveAndRemoveFilters();
                for (int i = 0; i < hv.MaxLevel; i++)
                {
                    hv.Expand(i);
                }

                int maxRows = hv.MaxRows;
                // first fill the non-filtered list
                for (int i = 0; i < maxRows; i++)
                {
                    string strData = m_owner.GetDisplayData(i, tmpCol, -1).ToString();
                    if (strData != "")
                    {
                        if (!(list.Contains(strData)))
                        {
                            list.Add(strData);
                        }
                    }
                    else
                    {
                        bHasNPRules = true;
                    }
                }
                // reset and fetch the rows + observe visibility rule for
                // checked list.  The visibility rule takes the first level
                // into account and the second pass through the collection
                // marks all rows that are not visible at any level as invisible
                hv.restoreFilters();
                hv.restoreRowState();
                hv.CheckRowVisibility();
                hv._ignoreRowStateChange = false;
                hv.InvalidateAll();
            }
            if (VScrollBar != null && VScrollBar._scrollBar.Created)
            {
                VScrollBar._scrollBar.Enabled = true;
            }
            return bHasNPRules;
        }

        /// <summary>
        /// Same save, clear, collapse, refill and restore sequence as FillFilterLists, but it fills
        /// a plain string list.
        /// </summary>
        internal override bool GetNotFilteredList(C1DataColumn tmpCol, List<string> list)
        {
            bool bHasNPRules = false;
            {
                if (tmpCol.FilterMultiSelect || !(m_owner as C1TrueDBGrid).FilterBar)
                {
                    int nCurrent = 0;   // saved current position
                    m_owner.SuspendFilterEvents();
                    try
                    {
                        m_owner.SuspendLayout();
                        if (m_owner.m_currencyManager != null)
                        {
                            nCurrent = m_owner.m_currencyManager.Position;
                        }
                        m_owner.m_ignoreNotifications = true;
                        // save the current and collapse everything to level 0 so
                        // that we use the default implementation correctly.
                        if (tmpCol.Level > 0)
                        {
                            bHasNPRules = GetNotFilteredHierarchicalList(tmpCol, list);
                            return bHasNPRules;
                        }

                        HierarchicalView hv = this;
                        if (!(hv._rowStateSync))
                        {
                            hv.syncRowStateAll();
                        }
                        if (VScrollBar != null && VScrollBar._scrollBar.Created)
                        {
                            VScrollBar._scrollBar.Enabled = false;
                        }
                        hv._ignoreRowStateChange = true;
                        string[] conditions = new string[(int)(hv.MaxLevel + 1)];
                        for (int i = 0; i <= hv.MaxLevel; ++i)
                        {
                            // save off current condition.
                            string strCondition = buildFilterCondition(i);
                            conditions[i] = strCondition;
                            if (strCondition != "")
                            {
                                if (i == 0)
                                {
                                    m_owner.FilterData("");
                                }
                                else
                                {
                                    for (int j = 0; j < MaxRows; ++j)
                                    {
                                        ChildRow cr = m_rows[j] as ChildRow;
                                        if (cr != null)
                                        {
                                            m_owner.FilterData(cr.Ordinals, i, "");
                                        }
                                    }
                                }
                            }
                        }

                        // R E S T O R E   F U L L   V I E W   /   F I L L   N O N - F I L T E R E D   L I S T S
                        hv.Collapse(0);
                        bHasNPRules = FillList(list, tmpCol);

                        // R E S T O R E   F I L T E R E D   V I E W   B U T   F I L L   C H E C K E D   L I S T
                        hv.Expand(0);
                        for (int i = 0; i <= hv.MaxLevel; ++i)
                        {
                            if (conditions[i] != "")
                            {
                                if (i == 0)
                                {
                                    m_owner.FilterData(conditions[i]);
                                }
                                else
                                {
                                    for (int j = 0; j < MaxRows; ++j)
                                    {
                                        ChildRow cr = m_rows[j] as ChildRow;
                                        if (cr != null)
                                        {
                                            m_owner.FilterData(cr.Ordinals, i, conditions[i]);
                                        }
                                    }
                                }
                            }
                        }
                        hv.restoreRowState();
                        hv.CheckRowVisibility();
                        hv._ignoreRowStateChange = false;
                        if (VScrollBar != null && VScrollBar._scrollBar.Created)
                        {
                            VScrollBar._scrollBar.Enabled = true;
                        }
                        hv.InvalidateAll();
                    }
                    finally
                    {
                        m_owner.ResumeLayout();
                        if (m_owner.m_currencyManager != null)
                        {
                            m_owner.m_currencyManager.Position = nCurrent;
                        }
                        m_owner.m_ignoreNotifications = false;
                        m_owner.ResumeFilterEvents();
                    }
                }
                else
                {
                    bHasNPRules = FillList(list, tmpCol);
                }
            }
            return bHasNPRules;
        }
        #endregion


        /// <summary>
        /// A display row addressed by up to 8 ordinals, one per level. It also keeps an expand flag
        /// and a filter flag per level.
        /// </summary>
        internal class ChildRow : C1.Win.TrueDBGrid.BaseGrid.ViewRow
        {
            internal ChildRow() { }

            internal ChildRow(int row)
            {
                _ordinals[0] = row;
            }

            /// <summary>
            /// Clones the arrays so the copy does not share expand state with the source.
            /// </summary>
            internal ChildRow(ChildRow other) : base(other)
            {
                this._ordinals = (int[])other._ordinals.Clone();
                this._expandBits = (BitArray)other._expandBits.Clone();
                this._filterBits = (BitArray)other._filterBits.Clone();
            }
            internal override C1.Win.TrueDBGrid.BaseGrid.ViewRow Clone()
            {
                return new ChildRow(this);
            }
            internal int Index
            {
                get
                {
                    if (m_owner != null)
                    {
                        return m_owner.IndexOf(this);
                    }
                    return -1;
                }
            }

            /// <summary>
            /// Collapsing a level also clears every deeper level, so no hidden grandchild stays
            /// marked as expanded.
            /// </summary>
            internal void SetExpand(int level, bool expand)
            {
                if (expand)
                {
                    _expandBits[level] = true;
                }
                else
                { // when contracting, clear this and all deeper levels
                    for (int i = level; i < 8; ++i)
                    {
                        _expandBits[i] = false;
                    }
                }
            }

            internal void SetExpand(int level, bool expand, bool filter)
            {
                SetExpand(level, expand);
                _filterBits[level] = filter;
            }

            internal bool IsExpand(int level)
            {
                return _expandBits[level];
            }
            internal bool IsFilter(int level)
            {
                return _filterBits[level];
            }

            internal bool IsRoot()
            {
                return Level == 0;
            }

            /// <summary>
            /// Sum of the ordinals from level 0 to the given level. For [2,3,1] and level 1 this
            /// gives 5.
            /// </summary>
            internal int GetOrdinal(int level)
            {
                int val = 0;
                for (int i = 0; i <= level; ++i)
                {
                    val += _ordinals[i];
                }
                return val;
            }

            /// <summary>
            /// The deepest level with a nonzero ordinal. Child 0 of any level therefore reports its
            /// parent's level, the same row it shares on screen.
            /// </summary>
            internal int Level
            {
                get
                {
                    for (int i = 7; i > 0; --i)
                    {
                        if (_ordinals[i] != 0)
                        {
                            return i;
                        }
                    }
                    return 0;
                }
            }

            internal int[] Ordinals
            {
                get
                {
                    return _ordinals;
                }
                set
                {
                    _ordinals = value;
                }
            }
            /// <summary>
            /// Get the binding node key for the ordinals up to the given level.
            /// </summary>
            /// <param name="level"></param>
            /// <returns></returns>
            internal string GetNodeKey(int level)
            {
                return (BaseGrid.Frame.GetBindingNodeKey(_ordinals, level));
            }
            #region Private Members
            int[] _ordinals = new int[8];
            BitArray _expandBits = new BitArray(8, false);
            BitArray _filterBits = new BitArray(8, false);
            #endregion
        };

        // Search optimization with hashtable
        internal struct BindingNode
        {
            internal ChildRow ChildRow;
            internal int Level;

            internal BindingNode(ChildRow cr, int level)
            {
                ChildRow = cr;
                Level = level;
            }
        }
        /// <summary>
        /// Hashtable of IBindingLists for notification use
        /// </summary>
        internal Hashtable m_bindingNodes = new Hashtable();
    }


}
