using System;
using System.Collections;
using System.ComponentModel;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.FlexGrid
{
	#region RowColCollection
	/// <summary>
	/// Abstract class that defines a common interface for <see cref="RowCollection"/> and
	/// <see cref="ColCollection"/>.
	/// </summary>
	public abstract class RowColCollection : IEnumerable
	{
        #region fields
		/// <summary>
		/// Backing store for the rows or columns, in display order; the index in this list is the
		/// grid index.
		/// </summary>
		private ArrayList _list;

		internal int _fixed;
		internal int _frozen;

		/// <summary>
		/// Set by SetDirty whenever sizes, counts or order change; Update clears it after
		/// recomputing the pixel offsets.
		/// </summary>
		internal bool _dirty;
		private int _defaultSize, _defaultSizeDisplay;
		internal int _minSize, _maxSize;
        
		internal GridModel _grid;

		internal bool _parsing;

		internal bool _selChanged;
        #endregion fields

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}
        #endregion

		#region Public fields
		/// <summary>
		/// Gets the number of rows/columns in the collection.
		/// </summary>
		public virtual int Count
		{
			get { return _list.Count; }
			set { throw new NotImplementedException("Cannot set in base class."); }
		}

        /// <summary>
        /// Gets or sets the number of fixed elements in the collection.
        /// </summary>
		[DefaultValue(1)]
		[C1Category("Layout")]
		[C1Description("RC.Fixed", "Gets or sets the number of fixed elements in the collection.")]
		public virtual int Fixed
		{
			get { return _fixed; }
			set
			{
                if (_fixed == value)
                {
                    return;
                }
				_fixed = value;
				SetDirty();
                NotifyViews(GridChangedTypeEnum.LayoutChanged);
			}
		}

        /// <summary>
        /// Gets or sets the number of frozen elements in the collection.
        /// </summary>
		[DefaultValue(0)]
		[C1Category("Layout")]
		[C1Description("RC.Frozen", "Gets or sets the number of frozen elements in the collection.")]
		public virtual int Frozen
		{
			get { return _frozen; }
			set { SetFrozen(value, true); }
		}

        /// <summary>
        /// Clamps and marks the collection dirty before notifying, so views never see a frozen
        /// count that runs past the list. Callers that batch layout changes pass notify=false and
        /// raise the notification themselves.
        /// </summary>
        internal void SetFrozen(int value, bool notify)
        {
            if (_frozen == value)
            {
                return;
            }
            _frozen = value;
            SetDirty();
            if (notify)
            {
                NotifyViews(GridChangedTypeEnum.LayoutChanged, 0, 0);
            }
        }
        #endregion

        #region Public methods

		/// <summary>
		/// Moves a row or column from one position to another.
		/// </summary>
		/// <param name="indexOld">Index of the row or column to move.</param>
		/// <param name="indexNew">New position for the row or column.</param>
		public virtual void Move(int indexOld, int indexNew)
		{
			if(indexNew == indexOld)
                return;
            // Only the target index is checked here; an out-of-range indexOld fails inside the
            // indexer or RemoveAt.
            if (indexNew < 0 || indexNew >= _list.Count)
                throw new IndexOutOfRangeException(RuntimeStrings.Errors.CannotMoveRowCol);
            // The item is removed before it is inserted, so indexNew refers to a position in the
            // shortened list. Moving 2 to 5 in a list of 10 places the item at final index 5.
            RowCol n = this[indexOld];
			_list.RemoveAt(indexOld);
			_list.Insert(indexNew, n);
            SetDirty();
		}

		/// <summary>
		/// Moves a range of rows or columns from one position to another.
		/// </summary>
		/// <param name="index">Index of the first row or column to move.</param>
		/// <param name="count">Number of rows or columns to move.</param>
		/// <param name="indexNew">New position for the rows or columns.</param>
		public virtual void MoveRange(int index, int count, int indexNew)
		{
            if ((index == indexNew) || (count < 1))
                return;
            if (index + count > _list.Count)
                throw new ArgumentException(RuntimeStrings.Errors.MoveRangeTooManyItems);

            // The range is removed before it is reinserted, so indexNew is measured in the list
            // without the moved items. That is why its upper bound is Count - count.
            if (indexNew < 0 || indexNew > _list.Count - count)
                throw new ArgumentException(RuntimeStrings.Errors.MoveRangeIndexOutOfRange);

            // save items we're moving
            ArrayList al = new ArrayList(count);
            for(int i=0; i<count; i++)
                al.Add(_list[index+i]);

            // remove moveset from old index
            _list.RemoveRange(index, count);

            // insert moveset at new index
            _list.InsertRange(indexNew, al);
            
            // done
            SetDirty();
		}

		/// <summary>
		/// Determines whether the collection contains the specified row/column.
		/// </summary>
		/// <param name="item">Row or column to look for in the collection.</param>
		/// <returns>True if the collection contains the item.</returns>
		public bool Contains(RowCol item)
		{
			return _list.Contains(item);
		}

        /// <summary>
        /// Gets or sets the minimum size for this row or column.
        /// </summary>
		[DefaultValue(0)]
		[C1Category("Layout")]
		[C1Description("RC.MinSize", "Gets or sets the minimum size for this row or column.")]
		public int MinSize
		{
            get { return _minSize; }
			set
			{
                if (_minSize == value)
                {
                    return;
                }
				if (value < 0)
                {
                    value = 0;
                }
                _minSize = value;
				SetDirty();
                NotifyViews(GridChangedTypeEnum.GridChanged);
			}
		}

        /// <summary>
        /// Gets or sets the maximum size for rows and columns in the collection.
        /// </summary>
        /// <remarks>
        /// If specified individually for a row or column, the value here
        /// will be ignored while that row or column.
        /// </remarks>
		[DefaultValue(0)]
		[C1Category("Layout")]
		[C1Description("RC.MaxSize", "Gets or sets the maximum size for rows and columns in the collection.")]
        public int MaxSize
		{
			get { return _maxSize; }
			set
			{
                if (_maxSize == value)
                {
                    return;
                }
				if (value < 0)
                {
                    value = 0;
                }
				_maxSize = value;
				SetDirty();
                NotifyViews(GridChangedTypeEnum.GridChanged);
			}
		}

        /// <summary>
        /// The default size of the rows or columns in the collection (in pixels).
        /// </summary>
        /// <remarks>
        /// If specified individually for a row or column, the value here
        /// will be ignored for that row or column.
        /// To have the control calculate the best size for the cells, based on the
        /// number of rows and columns in the control and their contents, set this
        /// property to -1.
        /// </remarks>
		[DefaultValue(-1)]
		[C1Category("Layout")]
		[C1Description("RC.DefaultSize", "The default size of the rows or columns in the collection (in pixels).")]
		public int DefaultSize
		{
			get { return _defaultSize; }
			set
			{
				if (_defaultSize == value)
                {
                    return;
                }
				// Any value below -1 is treated as -1, the request for automatic sizing. That case
				// lets the grid compute the display size instead of copying the value.
				if (value < -1)
                {
                    value = -1;
                }
				_defaultSize = value;
				if (_defaultSize == -1)
				{
					Grid.UpdateDefaultSizes();
				}
				else
				{
					// The size actually used for layout lives in DefaultSizeDisplay, so an
					// explicit size is copied there; that setter also marks the collection dirty
					// and notifies the views.
					DefaultSizeDisplay = _defaultSize;
				}
			}
		}
		
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public int DefaultSizeDisplay
		{ 
			get { return _defaultSizeDisplay; }
			internal set
			{
				if (_defaultSizeDisplay == value)
                {
                    return;
                }
				// Negative sizes are stored as 0, which makes items that use the default size
				// collapse to zero pixels.
				if (value < 0)
                {
                    value = 0;
                }
				_defaultSizeDisplay = value;
				SetDirty();
                NotifyViews(GridChangedTypeEnum.GridChanged);
			}
		}
		
		[Browsable(false)]
		public C1FlexGridBase Grid
		{
			get
			{
				if(_grid == null)
					return null;
				return _grid.View;
			}
		}

		/// <summary>
		/// Gets the first row/column before the given index that has non Zero size.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>Index of the found item, or <paramref name="item"/> if there is none.</returns>
		public int GetPrevious(int item)
		{
			// -1 is accepted as a starting point so the scan can begin from "before the first
			// item"; anything lower is returned unchanged.
			if (item < -1) return item;
			// The scan stops at Fixed, so fixed items are never returned; zero-size (hidden) items
			// are skipped.
			for (int i = item - 1; i >= Fixed; i--)
			{
				if (this[i].SizeDisplay > 0) return i;
			}
			return item;
		}

		/// <summary>
		/// Gets the first row/column after the given index that has non Zero size.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>Index of the found item, or <paramref name="item"/> if there is none.</returns>
		public int GetNext(int item)
		{
			if (item < -1) return item;
			// Unlike GetPrevious, this scan may run through all items to the end of the list.
			for (int i = item + 1; i < _list.Count; i++)
			{
				if (this[i].SizeDisplay > 0) return i;
			}
			return item;
		}
        #endregion

        #region row/col engine layer

		// access

		internal RowCol this[int index]
		{
			get { return (RowCol)_list[index]; }
		}

		/// <summary>
		/// Returns the first visible scrollable item. If all of them are hidden it returns the last
		/// index, and it returns Fixed when no scrollable items exist.
		/// </summary>
		internal int GetFirst()
		{
			int i = Fixed;
			while ((i < _list.Count - 1) && (this[i].SizeDisplay == 0)) i++; 
			return i; 
		}

		internal int GetLast()
		{
			int i = _list.Count - 1;
			while ((i > Fixed) && (this[i].SizeDisplay == 0)) i--;
			return i;
		}

		// find index of item containing given pixel (or given pixel offset
		// relative to grid scroll position); return -1 if not found
		internal int GetItemAt(int pos)
		{
			// hi is one past the last visible item. An empty list gives hi == 0 and the call
			// returns -1.
			int lo, hi = GetLast() + 1;
			if(pos < 0 || hi == 0)
				return -1;

			// quick check against last element
			RowCol r = this[hi - 1];
			// Offsets grow with the index, so a position past the end of the last visible item
			// lies beyond all content. That case returns the distinct sentinel -100 rather than
			// -1.
			if(pos > r.End)
				return -100; // -100 when pos > grid scroll bounds
			if(pos < r.Beg)
				lo = 0;
			else
			{
				// lo, hi are exclusive bounds
				--hi;
				// The position falls within the last visible item itself, which the binary search
				// below would never reach because hi is exclusive.
				if(hi < 0 || this[hi].SizeDisplay <= 0)
					return -1;

				return hi;
			}
			while(lo < hi)
			{
				// Binary search on _offset. Offsets must be current, meaning Update has run since
				// the last change.
				int mi = (int)((lo + hi) / 2.0);
				r = this[mi];
				int beg = r._offset;

				// if in lower half, move hi boundary down
				// if in upper half, move lo boundary up 
				if(beg > pos) hi = mi; else { if(lo < mi) lo = mi; else if(lo == mi) break; }  // always skips one element; avoids infinite loop
				if(beg <= pos && beg + r.SizeDisplay > pos) 
				{
					lo = mi; 
					break; 
				}
			}

			while (lo > 0 && this[lo].SizeDisplay == 0) lo--;
			return lo;
		}

		// engine/update

		/// <summary>
		/// Used by collection to adjust the 'fixed' and 'frozen' properties as they may be invalidated
		/// when searching and sorting (or other).
		/// </summary>
		internal void SetDirty()
		{
			// Clamps fixed into [0, Count] and frozen into [0, Count - fixed] after any change to
			// the count. For example, with 10 items and fixed 3, frozen is capped at 7.
			if (_fixed	< 0)			{ _fixed	= 0; }
			if (_fixed	> _list.Count)	{ _fixed	= _list.Count; }

			if (_frozen	< 0)				{ _frozen = 0; }
			if (_frozen	> _list.Count - _fixed) { _frozen = _list.Count - _fixed; }
			
			_dirty = true;
		}

		internal bool IsFixed(int index)
		{
			return index < _fixed;
		}

		internal bool IsFrozen(int index)
		{
			// Frozen items follow the fixed ones, so the frozen test covers fixed indices as well.
			return index < _fixed + _frozen;
		}


		internal Style AddStyle()
		{
			return _grid._styles.AddInternal();
		}

		internal Style GetStyle(CellStyleEnum se)
		{
			return _grid._styles[se]._style;
		}

        internal void NotifyViews(GridChangedTypeEnum action, int r1, int c1, int r2, int c2)
        {
            if (_grid != null)
            {
                _grid.NotifyViews(action, r1, c1, r2, c2);
            }
        }

        /// <summary>
        /// Reports a single cell as a one-cell range. Virtual, so a derived collection can map the
        /// coordinates differently.
        /// </summary>
        internal virtual void NotifyViews(GridChangedTypeEnum action, int row, int col)
        {
            NotifyViews(action, row, col, row, col);
        }

        internal void NotifyViews(GridChangedTypeEnum action)
        {
            // -1 for every coordinate means the whole grid, not one range.
            NotifyViews(action, -1, -1, -1, -1);
        }

        /// <summary>
        /// Recomputes cumulative pixel offsets only when dirty. Example: sizes 20, 0, 25 give
        /// offsets 0, 20, 20.
        /// </summary>
        protected internal virtual void Update()
		{
			if(!_dirty)
                return;
            int pos = 0;
            foreach (RowCol rc in _list)
            {
                rc._offset = pos;
                pos += rc.SizeDisplay;
            }
            _dirty = false;
		}

        internal ArrayList List
        {
            get { return _list; }
            set { _list = value; }
        }

        internal MultiRowHelper MultiRow
        {
            get { return _grid.MultiRowHelper; }
        }

        #endregion
    }
    #endregion
}
