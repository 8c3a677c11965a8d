using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a row in a <see cref="C1FlexGridBase"/> control.
    /// </summary>
    /// <remarks><para>The rows are contained in a <see cref="RowCollection"/>
    /// accessible through the <b>Rows</b> property.</para></remarks>
    public class Row : RowCol, ITypedList
    {
        internal Row(RowCollection coll)
            : base()
        {
            // A row created here is not listed in coll until the collection adds it; until then
            // Index scans and does not find it.
            _coll = coll;
        }

        #region grid internal interface

        internal ArrayList _cellData;
        internal ArrayList _cellInfo;
        internal Int16 _nodeLevel;

        #endregion

        #region node internal

        private Int32 _index;
        private Boolean _nodeChildRowsIsUnsorted = false;
        private Row _nodeParentRow = null;
        private List<Row> _nodeChildRows = new List<Row>();

        internal Boolean NodeChildRowsIsUnsorted => _nodeChildRowsIsUnsorted;

        internal Row NodeParentRow
        {
            get {
                // Tree links are valid only on node rows; reading or setting a parent on a plain
                // row throws.
                if (IsNode == false) throw new Exception("This row is not node!");
                return _nodeParentRow;
            }
            set {
                if (_nodeParentRow == value) return;
                if (IsNode == false) throw new Exception("This row is not node!");
                _nodeParentRow = value;
            }
        }

        internal List<Row> NodeChildRows
        {
            get {
                if (IsNode == false) throw new Exception("This row is not node!");
                // Re-sorting is put off while the grid is inside an update, so bulk changes sort
                // only once, on the first read after the update.
                if ((_nodeChildRowsIsUnsorted == true) && (Grid.UpdateCount == 0)) NodeSortChildsByIndex();
                return _nodeChildRows;
            }
        }

        internal void DisconnectChildNodes()
        {
            // Iterate over a copy because RemoveChildNode changes _nodeChildRows.
            List<Row> childRows = _nodeChildRows.ToList();
            foreach (var childRow in childRows) RemoveChildNode(childRow);
            _nodeChildRowsIsUnsorted = false;
        }

        internal void RemoveFromParentNode()
        {
            NodeParentRow?.RemoveChildNode(this);
        }

        internal void RemoveChildNode(Row childRow)
        {
            childRow.NodeParentRow = null;
            Boolean r = _nodeChildRows.Remove(childRow);
            // Removing does not reorder the list; the flag is set because any change is treated as
            // a possible loss of index order.
            if (r == true) _nodeChildRowsIsUnsorted = true;
        }

        internal void AddChildNode(Row childRow)
        {
            AddChildNode(childRow, -1);
        }
        internal void AddChildNode(Row childRow, int position)
        {
            childRow.NodeParentRow = this;
            // A negative position appends and marks the list unsorted; an explicit position is
            // trusted to keep index order.
            if(position<0)
            {
                this._nodeChildRows.Add(childRow);
                _nodeChildRowsIsUnsorted = true;
            }
            else
            {
                this._nodeChildRows.Insert(position, childRow);
            }
        }

        internal void MoveNodeToParent(Row parentRow)
        {
            // Detach first so the row never has two parents.
            RemoveFromParentNode();
            parentRow.AddChildNode(this);
        }

        internal void NodeSortChildRows(IComparer comparer)
        {
            // The IComparer sorts on a non-generic ArrayList, then the result is copied back.
            ArrayList ar = new ArrayList(this._nodeChildRows.ToArray());
            ar.Sort(comparer);
            this._nodeChildRows.Clear();
            this._nodeChildRows.AddRange(ar.Cast<Row>());
            _nodeChildRowsIsUnsorted = false;
        }

        internal void NodeSortChildsByIndex()
        {
            if (_nodeChildRowsIsUnsorted == false) return;
            // Children are kept in the order of their grid position.
            _nodeChildRows.Sort((x, y) => x.Index.CompareTo(y.Index));
            _nodeChildRowsIsUnsorted = false;
        }

        #endregion

        #region " cached data access "
        internal int GetIndex()
        {
            return _index;
        }

        internal void SetIndex(int index)
        {
            _index = index;
        }

        #endregion

        #region " direct data access "
        /// <summary>
        /// Gets or sets individual cell values on a row.
        /// </summary>
        /// <remarks>
        /// <para>This property is the default member of the <see cref="Row"/>
        /// class, so the following are equivalent in C#:</para>
        /// <blockquote>
        /// <code lang="cs">grid.Rows[0][2]</code>
        /// <code lang="cs">grid.Rows[0][2]</code>
        /// </blockquote>
        /// <para>and in VB:</para>
        /// <blockquote>
        /// <code lang="vb">grid.Rows(0)(2)</code>
        /// <code lang="vb">grid.Rows(0)(2)</code>
        /// </blockquote>
        /// </remarks>
        [Browsable(false)]
        public object this[int columnIndex]
        {
            get { return OwnerGrid.GetData(Index, columnIndex); }
            set { OwnerGrid.SetData(Index, columnIndex, value); }
        }
        /// <summary>
        /// Gets or sets individual cell values on a row.
        /// </summary>
        /// <remarks>
        /// <para>This property is the default member of the <see cref="Row"/>
        /// class, so the following are equivalent in C#:</para>
        /// <blockquote>
        /// <code lang="cs">grid.Rows[0][2]</code>
        /// <code lang="cs">grid.Rows[0]["CompanyName"]</code>
        /// </blockquote>
        /// <para>and in VB:</para>
        /// <blockquote>
        /// <code lang="vb">grid.Rows(0)(2)</code>
        /// <code lang="vb">grid.Rows(0)("CompanyName")</code>
        /// </blockquote>
        /// </remarks>
        [Browsable(false)]
        public object this[string columnName]
        {
            get {
                GridModel og = OwnerGrid;
                // An unknown column name gives IndexOf -1, and GetData then handles that value.
                return og.GetData(Index, og._cols.IndexOf(columnName)); }
            set {
                GridModel og = OwnerGrid;
                og.SetData(Index, og._cols.IndexOf(columnName), value); }
        }
        #endregion

        #region ITypedList (simplifies enumeration)
        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return "rows";
        }
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // return columns as properties to simplify enumeration
            return _coll._grid.RowConverter.GetProperties(this);
        }
        #endregion

        #region ** methods
        /// <summary>
        /// Resets the row to its default settings.
        /// </summary>
        [Browsable(false)]
        public override void Clear(ClearFlags clearFlags)
        {
            // default stuff (styles, alignment, etc)
            base.Clear(clearFlags);

            // clear the cell content
            if ((clearFlags & ClearFlags.Content) != 0)
            {
                // Content is cleared cell by cell across every column, fixed ones included.
                GridModel g = OwnerGrid;
                int r = Index;
                for (int c = 0; c < g._cols.Count; c++)
                    g.ClearCell(r, c, ClearFlags.Content);
            }
        }

        /// <summary>
        /// Moves a <see cref="Row"/> object to a new position.
        /// </summary>
        public override void Move(int indexNew)
        {
            int index = Index;
            if (index != indexNew)
            {
                base.Move(indexNew);
                // The notification carries both the old and new index, taken before the move.
                NotifyViews(GridChangedTypeEnum.RowMoved, index, -1, indexNew, -1);
            }
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets the top coordinate of the row within its grid.
        /// </summary>
        public int Top { get { return Beg; } }

        /// <summary>
        /// Gets the bottom coordinate of the row within its grid.
        /// </summary>
        public int Bottom { get { return End; } }

        /// <summary>
        /// Gets or sets the height of the row.
        /// </summary>
        [DefaultValue(-1)]
        public int Height
        {
            get { return Size; }
            set { Size = value; }
        }

        /// <summary>
        /// Gets the effective height of the row.
        /// </summary>
        public int HeightDisplay
        {
            get { return SizeDisplay; }
            set { SizeDisplay = value; }
        }

        /// <summary>
        /// Gets the index of this <see cref="Row"/> object in its owner
        /// collection.
        /// </summary>
        public override int Index
        {
            get
            {
                if (_coll == null)
                    return -1;

                // update rows as necessary
                _coll.Update();

                // use cached value if still valid; optimizes "foreach (Row row in grid.Rows)"
                if (GetIndex() == 0)
                {
                    for (int i = 0; i < _coll.List.Count; i++)
                    {
                        if (_coll.List[i] == this)
                        {
                            SetIndex(i);
                            break;
                        }
                    }
                }
                return GetIndex();
            }
        }

        public virtual int SafeIndex
        {
            get
            {
                int index = Index;
                // Unlike Index, this throws instead of returning -1 for a row not in a grid.
                if (index < 0)
                    throw new InvalidOperationException(RuntimeStrings.Errors.RowNotInGrid);
                else
                    return index;
            }
        }

        /// <summary>
        /// Gets the index of this <see cref="Row"/> object in the underlying
        /// dataset (if any).
        /// </summary>
        public int DataIndex
        {
            get
            {
                if (_coll == null)
                    return -1;

                // update rows as necessary
                _coll.Update();
                return _dataIndex;
            }
        }

        /// <summary>
        /// Gets or sets the caption for a row header or group row.
        /// </summary>
        [Browsable(false)]
        public string Caption
        {
            get {
                GridModel og = OwnerGrid;
                // Caption is stored in column 0, and only when there is at least one fixed column;
                // otherwise reads return empty and writes are ignored.
                if (og != null && og._cols._fixed > 0)
                    return og.GetDataDisplay(SafeIndex, 0);
                return string.Empty;
            }
            set
            {
                GridModel og = OwnerGrid;
                if (og != null && og._cols._fixed > 0)
                    og.SetData(SafeIndex, 0, value, false, true);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this row corresponds to the
        /// current record in the C1FlexGrid's data source.
        /// </summary>
        [Browsable(false)]
        public bool IsNew
        {
            get { return (_flags & RowColFlags.New) != 0; }
        }

        /// <summary>
        /// Gets the data object that this <see cref="Row"/> is bound to.
        /// </summary>
        public object DataSource
        {
            get
            {
                GridModel og = OwnerGrid;
                if (!og.IsDataBound()) return null;

                return og.DataSource.GetDataObject(Index);
            }
        }
        #endregion

        #region Nodes
        /// <summary>
        /// Gets or sets whether this row is a group node.
        /// </summary>
        [DefaultValue(false)]
        public bool IsNode
        {
            get { return (_flags & RowColFlags.Node) != 0; }
            set
            {
                if (IsNode == value) return;
                GridModel og = OwnerGrid;
                // Outline structure cannot be changed on a bound grid.
                og.AssertNotBound();

                if (value == false)
                {
                    // A node is expanded before demotion so its children do not stay hidden.
                    Node.Collapsed = false;
                }
                else
                {
                    Node parentNode = Node;
                    // A new node under an expanded parent must itself be shown, so its collapsed
                    // flag is cleared.
                    if (parentNode != null && parentNode.Expanded)
                        SetFlags(RowColFlags.IsCollapsed, false);
                }

                og.Tree.SetIsNode(this, value);
            }
        }

        /// <summary>
        /// Returns custom information about the a row's node.
        /// </summary>
        public Node Node
        {
            get { return OwnerGrid.Tree.GetNode(this); }
        }
        #endregion

        #region SelectionMode = RowEx
        /// <summary>
        /// Gets or sets a value indicating whether a row is selected.
        /// </summary>
        /// <remarks>
        /// <para>This property is used when <see cref="C1FlexGridBase.SelectionMode"/>
        /// is set to <see cref="SelectionModeEnum.RowRange"/> or <see cref="SelectionModeEnum.ListBox"/>.</para>
        /// </remarks>
        [Browsable(false)]
        [DefaultValue(false)]
        public override bool Selected
        {
            get { return (_flags & RowColFlags.Selected) != 0; }
            set
            {
                // Returns early so that no selection-change events are raised when nothing
                // changes.
                if (Selected == value) return;

                // stop editing
                NotifyViews(GridChangedTypeEnum.BeforeSelChange);

                // BeforeSelChange must come first so that any active edit finishes before the
                // selection changes.
                SetFlags(RowColFlags.Selected, value);
                NotifyViews(GridChangedTypeEnum.RowSelected, Index, -1);

                NotifyViews(GridChangedTypeEnum.AfterSelChange, Index, -1);
            }
        }
        #endregion

        #region Label
        /// <summary>
        /// Repaints the row unless the grid is being updated.
        /// </summary>
        public override void Invalidate()
        {
            // While an update is in progress, repaints are held back; the grid repaints when the
            // update ends.
            if (_coll != null && _coll._grid != null && _coll._grid.UpdateCount <= 0)
                NotifyViews(GridChangedTypeEnum.RepaintRange, Index, -1);
        }
        #endregion

        internal bool InvisibleByFilter { get; set; }
        internal bool InvisibleBySearch { get; set; }
    }
}
