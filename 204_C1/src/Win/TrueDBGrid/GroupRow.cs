using System;
using System.Collections;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.BaseGrid;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Represents a group statistics or collections row in the grid.
    /// </summary>
    /// <remarks>
    /// For more information on applying aggregates, see <see cref="GroupAggregateCollection"/>.
    /// </remarks>
    public class GroupRow : ViewRow
    {
        private bool _opened;
        internal ViewRowList m_rows;
        internal RowTypeEnum _rowType;
        internal String m_data = "";
        internal int m_startRow = -1;
        internal int m_endRow = -1;
        internal int m_level = -1;
        internal Hashtable _aggregates = new Hashtable();
        internal Hashtable _custom = new Hashtable();

        /// <summary>
        /// start and end are inclusive child row indexes. For example, start 3 and end 7 give a
        /// Count of 5.
        /// </summary>
        internal GroupRow(int start, int end, String s, int level, RowTypeEnum rowtype)
        {
            this.m_startRow = start;
            this.m_endRow = end;
            this.m_data = s;
            this.m_level = level;
            this._rowType = rowtype;
        }

        internal bool Opened
        {
            get 
            {
                return this._opened; 
            }
            set
            {
                this._opened = value;
            }
        }

        internal GroupRow(GroupRow other)
            : base(other)
        {
            this.m_startRow = other.m_startRow;
            this.m_endRow = other.m_endRow;
            this.m_data = other.m_data;
            this.m_level = other.m_level;
            this._rowType = other._rowType;
            this._aggregates = new Hashtable(other._aggregates);
            // The copy gets a new list built from the source's rows; _custom is not copied.
            m_rows = new ViewRowList(null, other.m_rows);
            this._opened = other.Opened;
        }

        internal override ViewRow Clone()
        {
            return new GroupRow(this);
        }

        /// <summary>
        /// Gets a groupped, during grouping generated row, or an existing one.
        /// </summary>
        /// <value>Name="RowType" Type="RowTypeEnum" Default="DataRow"</value>

        public override RowTypeEnum RowType
        {
            // Footer rows keep their type; every other group row reports expanded or collapsed
            // according to Opened.
            get { return this._rowType == RowTypeEnum.FooterRow ? this._rowType : this.Opened ? RowTypeEnum.ExpandedGroupRow : RowTypeEnum.CollapsedGroupRow; }
        }

        /// <summary>
        ///  Gets the data contained in a groupped row.
        /// </summary>
        /// <value>Name="GroupedText" Type="String";<see langword="Empty"/> string will be returned.</value>

        public string GroupedText
        {
            get { return m_data; }
        }

        /// <summary>
        /// Gets the grouped level.
        /// </summary>
        /// <value>Name="Level" Type="Int";<see langword="-1"/> will be returned.</value>

        public int Level
        {
            get { return m_level; }
        }

        /// <summary>
        /// Gets the die group start index of child rows.
        /// </summary>
        /// <value>Name="StartIndex" Type="Int";<see langword="-1"/> will be returned.</value>

        public int StartIndex
        {
            get { return m_startRow; }
        }

        /// <summary>
        /// Gets the group end index of child rows.
        /// </summary>
        /// <value>Name="EndIndex" Type="Int";<see langword="-1"/> will be returned.</value>

        public int EndIndex
        {
            get { return m_endRow; }
        }

        /// <summary>
        /// Gets the total count of child rows of a group
        /// </summary>
        /// <value>Name="result Type="Int";<see langword="-1"/> will be returned.</value>

        public int Count
        {
            // The range is inclusive. With the default -1 and -1 this gives 1, not 0.
            get { return m_endRow - m_startRow + 1; }
        }
    }
}
