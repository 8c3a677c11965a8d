namespace C1.Win.FlexGrid
{
    using System;
    using System.Globalization;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing.Design;
    using System.Text;
	using System.Windows.Forms;
    using C1.Win.FlexGrid.Util;

    /// <summary>
    /// Provides collection of columns for the C1FlexGrid.
    /// </summary>
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    [Editor("C1.Win.FlexGrid.Design.GridColumnCollectionEditor", typeof(UITypeEditor))]
    public class ColumnCollection : RowColCollection
    {
        internal bool _hasStarWidths;
        private RightToLeft _rightToLeft;
        private const int _defaultMaxStarWidthIterationCount = 10;

        /// <summary>
        /// Builds nItems columns, each created with its own position, then marks the layout dirty
        /// so star widths and sizes are recomputed on the next Update.
        /// </summary>
        internal ColumnCollection(GridModel grid, int nItems, int nFixed, int defaultSize)
        {
			_grid = grid;
            _fixed = nFixed;
            _frozen = 0;
            List = new ArrayList(nItems);
            for (int i = 0; i < nItems; i++)
            {
                List.Add(new Column(this, i));
            }
            DefaultSize = defaultSize;
            SetDirty();
        }

        #region public
        /// <summary>
        /// Gets the column at the specified position in the grid.
        /// </summary>
        public Column this[int index] => (Column)List[index];

        /// <summary>
        /// Gets the column by binding name.
        /// Alphabetic characters are treated in a case insensitive manner.
        /// </summary>
        public Column this[string columnName]
        {
            get
            {
                int i = IndexOf(columnName);
                return i > -1 ? this[i] : null;
            }
        }

        /// <summary>
        /// Indicates if the given bound column name is present in the collection.
        /// </summary>
        /// <param name="columnName">Column name to search for.</param>
        /// <returns>True if the column name is present in the collection, False otherwise.</returns>
        public bool Contains(string columnName)
        {
            return IndexOf(columnName) > -1;
        }

        /// <summary>
        /// Gets the index of the column with the given bound column name.
        /// Alphabetic characters are treated in a case insensitive manner.
        /// Returns -1 if column is not found.
        /// </summary>
        /// <param name="columnName">Column name to search for.</param>
        /// <returns>Column index or -1 if column with the specified name is not found.</returns>
        public int IndexOf(string columnName)
        {
            return GetIndexOfColumn(columnName, false, 0, false);
        }
        /// <summary>
        /// Gets the index of the column with the given bound column name starting from the given index.
        /// Alphabetic characters are treated in a case insensitive manner.
        /// </summary>
        public int IndexOf(string columnName, int startIndex)
        {
            return GetIndexOfColumn(columnName, false, startIndex, false);
        }
        /// <summary>
        /// Gets the index of the column with the given bound column name.
        /// Alphabetic characters are treated in a case insensitive manner.
        /// </summary>
        public int IndexOf(string columnName, bool throwIfNotFound)
        {
            return GetIndexOfColumn(columnName, throwIfNotFound, 0, false);
        }
        /// <summary>
        /// Gets the index of the column with the given bound column name starting from the given index.
        /// Alphabetic characters are treated in a case insensitive manner.
        /// </summary>
        public int IndexOf(string columnName, bool throwIfNotFound, int startIndex)
        {
            return GetIndexOfColumn(columnName, throwIfNotFound, startIndex, false);
        }

        /// <summary>
        /// Gets or sets the number of columns in the grid.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The value is negative.
        /// </exception>
        [DefaultValue(10)]
        [C1Category("Layout"), C1Description("RCC.Count", "Gets or sets the number of columns in the grid.")]
        public override int Count
        {
            get
            {
                return List.Count;
            }
            set
            {
                SetCount(value);
            }
        }

        /// <summary>
        /// Gets or sets the number of column headers.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The value is negative.
        /// </exception>
        /// <remarks>
        /// Fixed columns always remain visible; the user cannot scroll them out of view.
        /// </remarks>
        public override int Fixed
        {
            get
            {
                return _fixed;
            }
            set
            {
                // When bound, changing Fixed inserts or removes real columns, so data columns keep
                // their positions after the fixed columns.
                bool bound = _grid.IsDataBound();

                if (bound)
                {
                    // Increment before inserting so the new column lands at the last fixed
                    // position (old _fixed), ahead of the data columns.
                    while (value > _fixed)
                    {
                        _fixed++;
                        Insert(_fixed - 1);
                    }

                    // Decrement before removing so Remove sees index >= _fixed and takes the
                    // normal removal path instead of recursing back into Fixed.
                    while (value < _fixed)
                    {
                        _fixed--;
                        Remove(_fixed);
                    }
                    return;
                }
                base.Fixed = value;
            }
        }

        /// <summary>
        /// Adds a new column at the end of the grid.
        /// </summary>
        public Column Add()
        {
            return Insert(List.Count);
        }
        /// <summary>
        /// Adds a number of columns at the end of the grid. Number of added
        /// columns is specified by <b>count</b> parameter.
        /// </summary>
        public void Add(int count)
        {
            InsertRange(List.Count, count);
        }
        /// <summary>
        /// Inserts a new column into the grid.
        /// </summary>
        public Column Insert(int index)
        {
            // The new column is created with the current Count as its index, even though it may be
            // inserted elsewhere.
            Column column = new Column(this, Count);
            return Insert(index, column);
        }

        /// <summary>
        /// Every insert path gives the column the collection's RightToLeft and the current theme
        /// before views are notified.
        /// </summary>
        internal Column Insert(int index, Column column)
        {
            List.Insert(index, column);
            column.RightToLeft = RightToLeft;
            ApplyThemeToColumn(column);
            SetDirty();
            NotifyViews(GridChangedTypeEnum.ColAdded, -1, index);
            return column;
        }

        /// <summary>
        /// Inserts a number of columns into the grid.
        /// Number of inserted columns is specified
        /// by <b>count</b> parameter.
        /// </summary>
        public void InsertRange(int index, int count)
        {
            // Inserting repeatedly at the same index pushes earlier insertions to the right; all
            // count columns end up in index..index+count-1.
            for (int i = 0; i < count; i++)
            {
                Column column = new Column(this, Count);
                List.Insert(index, column);
                column.RightToLeft = RightToLeft;
                ApplyThemeToColumn(column);
            }
            SetDirty();
            // One notification covers the whole inserted span, e.g. index 3 and count 2 report
            // columns 3 to 4.
            NotifyViews(GridChangedTypeEnum.ColAdded, -1, index, -1, index + count - 1);
        }

        /// <summary>
        /// Removes the column from the specified location in the grid.
        /// </summary>
        public Column Remove(int index)
        {
            Column column = this[index];
            // A bound fixed column is removed by lowering Fixed, which drops the column at the new
            // _fixed position rather than necessarily the one at index; the returned column is
            // still the one at index.
            if (_grid.IsDataBound() && index < _fixed && _fixed > 0)
            {
                Fixed--;
                return column;
            }
            RemoveAt(index);
            SetDirty();
            NotifyViews(GridChangedTypeEnum.ColRemoved, -1, index);
            return column;
        }

        /// <summary>
        /// Removes a specified column from the collection.
        /// </summary>
        public Column Remove(Column column)
        {
            return Remove(column.Index);
        }

        /// <summary>
        /// Removes a specified column from the collection.
        /// Alphabetic characters are treated in a case insensitive
        /// manner.
        /// </summary>
        public Column Remove(string columnName)
        {
            // An unknown name gives index -1, which the indexer does not accept.
            return Remove(IndexOf(columnName));
        }

        /// <summary>
        /// Removes a number of columns from the grid. The number of removed
        /// columns is defined by the <b>count</b> parameter.
        /// </summary>
        /// <exception cref="IndexOutOfRangeException">
        /// An attempt is made to remove a column that does not exist.
        /// </exception>
        public void RemoveRange(int index, int count)
        {
            // Validated up front so no column is removed when the range is partly out of bounds.
            if (index < 0 || count < 0 || index + count > Count)
                throw new IndexOutOfRangeException();
            // Each removal shifts later columns left, so removing at the same index count times
            // takes the whole range.
            for (int i = 0; i < count; i++)
                RemoveAt(index);
            SetDirty();
            NotifyViews(GridChangedTypeEnum.ColRemoved, -1, index);
        }
        #region drag&size
        /// <summary>
        /// Switches index old with index new.
        /// </summary>
        public override void Move(int indexOld, int indexNew)
        {
            base.Move(indexOld, indexNew);
            NotifyViews(GridChangedTypeEnum.ColMoved, -1, indexOld, -1, indexNew);
        }

        /// <summary>
        /// Moves range of elements.
        /// </summary>
        public override void MoveRange(int index, int count, int indexNew)
        {
            base.MoveRange(index, count, indexNew);
            NotifyViews(GridChangedTypeEnum.ColMoved, -1, index, -1, indexNew);
        }
        #endregion
        /// <summary>
        /// Gets a collection containing the selected columns.
        /// </summary>
        [Browsable(false)]
        public ColumnCollection Selected
        {
            get
            {
                ArrayList list = new ArrayList();
                foreach (Column col in List)
                {
                    if (col.Selected)
                        list.Add(col);
                }
#pragma warning disable // Bug with warning
                // The returned collection is a detached snapshot: it shares the grid and the
                // column objects but has no fixed columns, and changing it does not change the
                // grid.
                return new ColumnCollection(_grid, 0, 0, DefaultSize) { List = list };
#pragma warning restore
            }
        }
        #endregion

        #region internal
        /// <summary>
        /// Shares the client width among visible star columns by their weights, after subtracting
        /// the widths of all other visible columns. Example: a client width of 500, a fixed column
        /// of 100, and stars "*" and "3*" give 400/4 = 100 per star, so the columns are 100 and 300
        /// wide.
        /// </summary>
        protected internal override void Update()
        {
            if (_dirty)
            {
                bool finished = false;
                int iterationCount = 0;
                // Each pass can pin at least one more column to its min or max, so about Count
                // passes are enough; the minimum of 10 still bounds the work when there are few
                // columns.
                int maxIterationCount = Math.Max(_defaultMaxStarWidthIterationCount, Count);
                // Columns clamped to MinWidth or MaxWidth are counted as fixed width in later
                // passes, so the remaining space is shared only among unclamped star columns.
                List<Column> skip = new List<Column>();
                Dictionary<Column, double> starVisibleColumns = new Dictionary<Column, double>();
                while (!finished && iterationCount < maxIterationCount)
                {
                    iterationCount++;
                    finished = true;
                    starVisibleColumns.Clear();

                    double totalStarsWidth = 0;
                    int nonStarWidth = 0;
                    foreach (Column c in this)
                    {
                        if (c.Visible)
                        {
                            string starWidth = c.StarWidth;
                            if (starWidth != null && skip.IndexOf(c) < 0)
                            {
                                double star = 1;
                                // A plain "*" weighs 1, and "2.5*" weighs 2.5. If the number does
                                // not parse, TryParse sets the weight to 0, so the column gets no
                                // share.
                                if (starWidth != "*")
                                {
                                    double.TryParse(starWidth.TrimEnd('*'), NumberStyles.Float, CultureInfo.InvariantCulture, out star);
                                }

                                totalStarsWidth += star;
                                starVisibleColumns[c] = star;

                            }
                            else
                            {
                                nonStarWidth += c.WidthDisplay;
                            }
                        }
                    }

                    // cache star property
                    _hasStarWidths = totalStarsWidth > 0;

                    if (_hasStarWidths)
                    {
                        // recalculate for client size
                        int totalWidth;
                        double starDim;

                        var clientSize = _grid.View.ClientSize;
                        totalWidth = clientSize.Width - nonStarWidth;

                        // Clamped at 0 so star columns never get a negative width when fixed
                        // columns overflow the client area.
                        starDim = Math.Max(0, totalWidth / totalStarsWidth);

                        foreach (Column c in starVisibleColumns.Keys)
                        {
                            c._size = (int)Math.Floor(starVisibleColumns[c] * starDim);
                            if (c.MinWidth > -1 && c._size < c.MinWidth)
                            {
                                c._size = c.MinWidth;
                                skip.Add(c);
                                finished = false;
                            }
                            if (c.MaxWidth > -1 && c._size > c.MaxWidth)
                            {
                                c._size = c.MaxWidth;
                                if (skip.IndexOf(c) < 0)
                                    skip.Add(c);
                                finished = false;
                            }
                            totalWidth -= c._size;
                            // Stop at the first clamped column and start a new pass so the
                            // remaining columns share the recomputed space.
                            if (!finished && iterationCount < maxIterationCount)
                                break;
                        }

                        // Once the pass limit is reached, the current sizes are accepted even
                        // though some columns may still break their limits.
                        if (iterationCount >= maxIterationCount)
                            finished = true;

                        // Avoid empty space after star width columns
                        if (finished && totalWidth > 0)
                        {
                            bool allCalculated = false;
                            while (totalWidth > 0 && !allCalculated)
                            {
                                allCalculated = true;
                                foreach (Column c in starVisibleColumns.Keys)
                                {
                                    if (c.MaxWidth < 0 && totalWidth > 0)
                                    {
                                        allCalculated = false;
                                        c._size++;
                                        totalWidth--;
                                    }
                                }
                            }
                        }
                    }
                }
                // Base Update runs only after star sizes are set, since it works from the column
                // sizes.
                base.Update();
            }
        }

        /// <summary>
        /// Removes the column's cell data from every row and renumbers the data indexes after it,
        /// so rows and columns stay aligned.
        /// </summary>
        internal void RemoveAt(int index)
        {
            Column column = this[index];
            int colIndex = column._dataIndex;
			if (column.IsExpressionColumn)
				_grid.ExpressionHelper.Remove(column.Name);

            if (colIndex > -1)
            {
                if (_grid != null)
                {
                    foreach (Row row in _grid._rows)
                    {
                        ArrayList rowData = row._cellData;
                        if (rowData != null && rowData.Count > colIndex)
                            rowData.RemoveAt(colIndex);
                        rowData = row._cellInfo;
                        if (rowData != null && rowData.Count > colIndex)
                            rowData.RemoveAt(colIndex);
                    }
                }
                // Renumbering is skipped only when the removed column is the last one and its data
                // index equals its position.
                if (index < Count - 1 || colIndex != index)
                    foreach (Column c in List)
                        if (c._dataIndex > colIndex) c._dataIndex--;
            }
            List.RemoveAt(index);
            column.Dispose();
            // Clearing _coll after Dispose detaches the removed column from this collection.
            column._coll = null;
        }

        internal void SetCount(int value)
        {
            SetCount(value, true);
        }

        /// <summary>
        /// Growing appends columns at the end and shrinking removes them from the end, so existing
        /// columns keep their indexes; notify=false only suppresses view updates.
        /// </summary>
        internal void SetCount(int value, bool notify)
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(RuntimeStrings.Errors.ColsCountMustBePositive);
            int count = List.Count;
            if (value > count)
            {
                for (int i = count; i < value; i++)
                {
                    Column column = new Column(this, i);
                    List.Add(column);
                    column.RightToLeft = RightToLeft;
                    ApplyThemeToColumn(column);
                }
                SetDirty();
                if (notify)
                    NotifyViews(GridChangedTypeEnum.ColAdded);
            }
            if (value < count)
            {
                for (; value < count; count--)
                    RemoveAt(count - 1);
                SetDirty();
                if (notify)
                    NotifyViews(GridChangedTypeEnum.ColRemoved);
            }
        }

        /// <summary>
        /// Scans from startIndex using an invariant, case-insensitive comparison. partial matches
        /// by name prefix; a startIndex out of range finds nothing.
        /// </summary>
        internal int GetIndexOfColumn(string columnName, bool throwIfNotFound, int startIndex, bool partial)
        {
            for (int i = startIndex; (0 <= i && i < Count); i++)
                if (!partial)
                {
                    if (String.Compare(columnName, this[i].Name, true, CultureInfo.InvariantCulture) == 0)
                        return i;
                }
                else
                {
                    if (this[i].Name.StartsWith(columnName, true, CultureInfo.InvariantCulture))
                        return i;
                }

            if (throwIfNotFound)
                throw new ArgumentOutOfRangeException(string.Format(RuntimeStrings.Errors.CannotFindColFmt, columnName));

            return -1;
        }

        #region RightToLeft

        internal RightToLeft RightToLeft
        {
            get { return _rightToLeft; }
            set
            {
                if (_rightToLeft != value)
                {
                    _rightToLeft = value;
                    OnRightToLeftChanged();
                }
            }
        }

        internal virtual void OnRightToLeftChanged()
        {
            foreach (object item in this.List)
            {
                if (item is Column col)
                {
                    col.RightToLeft = RightToLeft;
                }
            }
        }
        #endregion

        internal void ThemeChanged(object newTheme)
        {
            foreach (object item in this.List)
            {
                if (item is Column col)
                {
                    col.ThemeChanged(newTheme);
                }
            }
        }
        #endregion

        #region overrides
        internal override void NotifyViews(GridChangedTypeEnum action, int row, int col)
        {
            base.NotifyViews(action, row, col);
            // The row converter is refreshed after every column change so row data stays aligned
            // with the columns.
            _grid.RowConverter.UpdateColumns(this);
        }
        #endregion

        private void ApplyThemeToColumn(Column column)
        {
			if (_grid.View is C1.Win.FlexGrid.C1FlexGrid fg)
			{
				column.ThemeChanged(fg.Theme);
			}
		}

        #region Serializing code
        #region CollectionSerialization
		/// <summary>
		/// Hidden-column display is switched off while building the string so sizes come out as
		/// true widths; the flag is restored afterwards. Format:
		/// count,fixed,frozen,min,max,default,Columns: followed by tab-separated index{settings}
		/// entries.
		/// </summary>
		public string BuildString(bool includeDefault)
        {
            bool hiddenColumns = _grid._showHiddenColumns;

            _grid._showHiddenColumns = false;
            string str = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},Columns:{6}", Count, Fixed, Frozen,
                 MinSize, MaxSize, DefaultSize, BuildColumnInfoString(includeDefault));
            _grid._showHiddenColumns = hiddenColumns;

            return str;
        }

		private string BuildColumnInfoString(bool includeDefault)
		{
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < this.Count; i++)
			{
				string colString = this[i].BuildString(includeDefault);
		        if (colString != null && colString.Length > 0)
		        {
		            sb.AppendFormat(CultureInfo.InvariantCulture, "{0}{{{1}}}\t", i, colString);
		        }
			}
			return sb.ToString();
		}

		/// <summary>
		/// Any parse failure returns false instead of throwing, but properties already applied
		/// before the failure stay applied.
		/// </summary>
		public bool ParseString(C1FlexGridBase grid, string str)
		{
            try
            {
                return ParseStringInternal(grid, str);
            }
            catch (Exception)
            {
                return false;
            }
		}

		private bool ParseStringInternal(C1FlexGridBase view, string str)
		{
		    _parsing = true;
            string[] vals = str.Split(',');

			// Count is set first so the column indexes read below refer to existing columns; the
			// order of these assignments matters for the same reason with Fixed and Frozen.
			Count		= int.Parse(vals[0], CultureInfo.InvariantCulture);
			Fixed		= int.Parse(vals[1], CultureInfo.InvariantCulture);
			Frozen		= int.Parse(vals[2], CultureInfo.InvariantCulture);
			MinSize		= int.Parse(vals[3], CultureInfo.InvariantCulture);
			MaxSize		= int.Parse(vals[4], CultureInfo.InvariantCulture);
			DefaultSize	= int.Parse(vals[5], CultureInfo.InvariantCulture);

			// Everything up to the first ':' is cut, which leaves the index{...} entries.
			str = str.Substring(str.IndexOf(':') + 1);

            while (true)
			{
				// Unquoted search so braces inside quoted column settings do not end an entry
				// early.
				int start	= Util.Types.IndexOfUnquoted(str, "{");
				int end		= Util.Types.IndexOfUnquoted(str, "}");
				if (start < 0 || end < 0) break;

				int index	= int.Parse(str.Substring(0, start).Trim(), CultureInfo.InvariantCulture);
				// Entries whose index is out of range are skipped, not treated as errors.
				if (index >=0 && index < Count)
				{
					string s = str.Substring(start + 1, end - start - 1).Trim();
					this[index].ParseString(view, s);
				}

				str = str.Substring(end + 1);
			}
		    _parsing = false;

            SetDirty();
            return true;
		}
		#endregion
		#endregion
	}
}
