using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Collections;

using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid {
    /// <summary>
    /// Defines a contiguous range of cells in a FlexGrid control.
    /// </summary>
	public struct CellRange
	{
		/// <summary>
		/// A value type: copies share _grid but not corners, so setting a corner on a copy leaves
		/// the original unchanged. Corners may be stored in either order; TopRow, BottomRow,
		/// LeftCol and RightCol give the ordered bounds.
		/// </summary>
		internal GridModel _grid;
		internal SpillType Spill;
		internal CellRange(GridModel grid, int row, int col)
		{
			_grid = grid; 
			r1 = r2 = row; c1 = c2 = col;
			Spill = SpillType.None;
		}
		internal CellRange(GridModel grid, int row1, int col1, int row2, int col2)
		{
			_grid = grid; 
			r1 = row1; c1 = col1;
			// A negative second corner collapses to the first, so (3, 2, -1, -1) is the single
			// cell (3, 2).
			r2 = row2 >= 0 ? row2 : row1;
			c2 = col2 >= 0 ? col2 : col1;
			Spill = SpillType.None;
		}
		/// <summary>
		/// Has no grid and negative corners, so it contains no cell; ClearDataContent() therefore
		/// keeps nothing back.
		/// </summary>
		internal static CellRange _rgEmpty = new(null, -1, -1);

		/// <summary>
		/// Gets or sets the index of the top row in the cell range.
		/// </summary>
		public int r1 { get; set; }

		/// <summary>
		/// Gets or sets the index of the left column in the cell range.
		/// </summary>
		public int c1 { get; set; }

		/// <summary>
		/// Gets or sets the index of the bottom row in the cell range.
		/// </summary>
		public int r2 { get; set; }

		/// <summary>
		/// Gets or sets the index of the right column in the cell range.
		/// </summary>
		public int c2 { get; set; }

		/// <summary>
		/// Gets whether the cell range references only one cell.
		/// </summary>
		public bool IsSingleCell
		{
			get { return r1 == r2 && c1 == c2; }
		}

		/// <summary>
		/// Get whether the cell range is valid (values are not negative and are plausible for the grid).
		/// </summary>
		public bool IsValid
		{
			get
			{
				// The _grid check also rejects default(CellRange), whose corners are all zero.
				if (r1 < 0 || r2 < 0 || c1 < 0 || c2 < 0 || _grid == null) return false;
				if (_grid.IsBadRowCol(r1, c1) || _grid.IsBadRowCol(r2, c2)) return false;
				return true;
			}
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>true if obj has the same value as this instance; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// Compares the four corners as stored, ignoring _grid and Spill: (1,1)-(3,3) is not
			// equal to (3,3)-(1,1).
			if (obj is CellRange rgOther)
			{
				if (r1 == rgOther.r1 && r2 == rgOther.r2 &&
					c1 == rgOther.c1 && c2 == rgOther.c2)
				{
					return true;
				}
				return false;
			}
			else
				return base.Equals(obj);
		}
		/// <summary>
		/// Determines whether two CellRange objects are equal.
		/// </summary>
		/// <param name="lcr">The first <see cref="CellRange"/> to compare.</param>
		/// <param name="rcr">The second <see cref="CellRange"/> to compare.</param>
		/// <returns>True if both objects are equal; otherwise false.</returns>
		public static bool operator == (CellRange lcr, CellRange rcr)
		{
			return lcr.Equals(rcr);
		}
		/// <summary>
		/// Determines whether two CellRange objects are different.
		/// </summary>
		/// <param name="lcr">The first <see cref="CellRange"/> to compare.</param>
		/// <param name="rcr">The second <see cref="CellRange"/> to compare.</param>
		/// <returns>False if both objects are equal; otherwise true.</returns>
		public static bool operator != (CellRange lcr, CellRange rcr)
		{
			return !(lcr == rcr);
		}
	
		/// <summary>
		/// Determines whether a row is included in the range.
		/// </summary>
		/// <param name="row">The row to check.</param>
		/// <returns>True if the range includes the specified row; otherwise false.</returns>
		public bool ContainsRow(int row)
		{
			if (r1 < 0 || r2 < 0) return false;
			// Either corner order is accepted: with r1 = 5 and r2 = 2, rows 2 through 5 match.
			return row >= r1 && row <= r2 || row >= r2 && row <= r1;
		}

		/// <summary>
		/// Determines whether a column is included in the range.
		/// </summary>
		/// <param name="col">The column to check.</param>
		/// <returns>True if the range includes the specified column; otherwise false.</returns>
		public bool ContainsCol(int col)
		{
			if (c1 < 0 || c2 < 0) return false;
			return col >= c1 && col <= c2 || col >= c2 && col <= c1;
		}

		/// <summary>
		/// Determines whether a cell is included in the range.
		/// </summary>
		/// <param name="row">The cell row to check</param>
		/// <param name="col">The cell column to check</param>
		/// <returns>True if the range includes the specified cell; otherwise false.</returns>
		public bool Contains(int row, int col)
		{
			return ContainsRow(row) && ContainsCol(col);
		}

		/// <summary>
		/// Gets the top row of the range (Math.Min(r1, r2))
		/// </summary>
		public int TopRow
		{
			get { return r1 > r2 ? r2 : r1; }
		}

		/// <summary>
		/// Gets the bottom row of the range (Math.Max(r1, r2))
		/// </summary>
		public int BottomRow
		{
			get { return r2 < r1 ? r1 : r2; }
		}

		/// <summary>
		/// Gets the first column of the range (Math.Min(c1, c2))
		/// </summary>
		public int LeftCol
		{
			get { return c1 > c2 ? c2 : c1; }
		}

		/// <summary>
		/// Gets the last column of the range (Math.Max(c1, c2))
		/// </summary>
		public int RightCol
		{
			get { return c2 < c1 ? c1 : c2; }
		}

		/// <summary>
		/// Sets r1, r2, c1, c2 so that r1 &lt; r2 and c1 &lt; c2
		/// </summary>
		public void Normalize()
		{
			if (r1 > r2) 
			{
				int tmp = r2;
				r2 = r1;
				r1 = tmp;
			}
			if (c1 > c2) 
			{
				int tmp = c2;
				c2 = c1;
				c1 = tmp;
			}
		}

		/// <summary>
		/// Returns the cell value.
		/// </summary>
		public object Data
		{
			// Reads only the anchor cell (r1, c1), which need not be the top-left one; the setter
			// writes every cell of the range.
			get { AssertValid(); return _grid.GetData(r1, c1); }
			set
			{
				AssertValid();
				// set the same value to all cells of the range
				for (int row = TopRow; row <= BottomRow; row++)
				{
					for (int col = LeftCol; col <= RightCol; col++)
					{
						_grid.SetData(row, col, value);
					}
				}
			}
		}

		/// <summary>
		/// Return the same as Data except when DataType is DateTime
		/// </summary>
		public string DataDisplay
		{
			get { AssertValid(); return _grid.GetDataDisplay(r1, c1); }
		}

		/// <summary>
		/// Returns the base style for the cell.
		/// </summary>
		public CellStyle Style
		{
			get 
			{ 
				AssertValid();
				// Reading writes: every other cell of the range is given the anchor's style, null
				// included, so one read unifies the styles of the block.
				Style s = _grid.GetCellStyle(r1, c1);

				// to be at the same level, we need to set the style of the rest of the range
				for (int r = TopRow; r <= BottomRow; r++)
					for (int c = LeftCol; c <= RightCol; c++)
						if (r != r1 || c != c1)
							_grid.SetCellStyle(r, c, s);
				// check we have a style at all
				if (s == null)
					return null;
				return new CellStyle(s);
			}
			set
			{
				// A null value clears the style of each cell.
				Style cellStyle = value != null ? value._style : null;
				for (int r = TopRow; r <= BottomRow; r++)
					for (int c = LeftCol; c <= RightCol; c++)
						_grid.SetCellStyle(r, c, cellStyle);
			}
		}

		/// <summary>
		/// A variaton of <see cref="Style"/> that creates a new style if needed.
		/// </summary>
		public CellStyle StyleNew
		{
			get 
			{ 
				AssertValid();
				CellStyle style = Style;
				if (style != null) 
					return style;
				// Reached only when the anchor has no style; the new unnamed style is then
				// assigned to the whole range.
				style = new CellStyle(_grid._styles.AddInternal()); // really unnamed
				Style = style;
				return style;
			}
		}

		/// <summary>
		/// Returns the display style for the cell.
		/// </summary>
		public CellStyle StyleDisplay
		{
			get { AssertValid(); return new CellStyle(_grid.GetStyleDisplay(r1, c1)); }
		}

		/// <summary>
		/// Returns or sets the type of check box in the cell.
		/// </summary>
		[DefaultValue(CheckEnum.None)]
		public CheckEnum Checkbox
		{
			get { AssertValid(); return _grid.GetCellCheck(r1, c1); }
			set 
			{
				AssertValid();
				for (int r = TopRow; r <= BottomRow; r++)
					for (int c = LeftCol; c <= RightCol; c++)
						_grid.SetCellCheck(r, c, value);
			}
		}

		/// <summary>
		/// Returns or sets the image displayed in the cell.
		/// </summary>
		public Image Image
		{
			get { AssertValid(); return _grid.GetCellImage(r1, c1); }
			set
			{
				AssertValid();
				for (int r = TopRow; r <= BottomRow; r++)
					for (int c = LeftCol; c <= RightCol; c++)
						_grid.SetCellImage(r, c, value);
			}
		}

		/// <summary>
		/// Returns or sets the user-defined object in the cell.
		/// </summary>
		public object UserData
		{
			get { AssertValid(); return _grid.GetCellUserData(r1, c1); }
			set 
			{
				AssertValid();
				for (int r = TopRow; r <= BottomRow; r++)
					for (int c = LeftCol; c <= RightCol; c++)
						_grid.SetCellUserData(r, c, value);
			}
		}

		/// <summary>
		/// Gets or sets the cell value formatted as a string in clip format.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Clip
		{
			get { AssertValid(); return _grid.GetClipRange(this, ClipboardCopyModeEnum.DataOnly, false, true); }
			set { AssertValid(); _grid.SetClipRange(null, this, value, false, true, true, true); }
		}

		/// <summary>
		/// Removes the selected cells.
		/// </summary>
		/// <param name="clearFlags">Specifies what type of data to remove.</param>
		public void Clear(ClearFlags clearFlags)
		{
			AssertValid();
			for (int r = TopRow; r <= BottomRow; r++)
				for (int c = LeftCol; c <= RightCol; c++)
					_grid.ClearCell(r, c, clearFlags);
		}

		/// <summary>
		/// Returns a string that describes the corners of the cell range.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "CellRange: ({0},{1})-({2},{3})", r1, c1, r2, c2);
		}

		// clear cell contents except for the rgKeep
		internal void ClearDataContent(CellRange rgKeep)
		{
            // Cells are emptied only through the edit events: a cell needs an editor, and a Cancel
            // in BeforeEdit or StartEdit keeps its value and skips AfterEdit.
            C1FlexGridBase grid = _grid.View;
            if (grid != null && grid.AllowEditing)
			{
				// Iterates the corners as stored, so the range must be normalised; with r1 > r2 no
				// cell is visited.
				for (int r = r1; r <= r2; r++)
					for (int c = c1; c <= c2; c++)
						if (!rgKeep.Contains(r, c) && grid.CellHasEditor(r, c))
						{
							RowColEventArgs ee = new RowColEventArgs(r, c);
							grid.OnBeforeEdit(ee);
							if (!ee.Cancel)
							{
								grid.OnStartEditInternal(ee);
								if (!ee.Cancel)
								{
									grid.SetData(r, c, null);
									grid.OnAfterEdit(ee);
								}
							}
						}
			}
		}
		internal void ClearDataContent()
		{
			this.ClearDataContent(_rgEmpty);
		}
		internal void AssertValid()
		{
			if (!IsValid)
				throw new ArgumentException(RuntimeStrings.Errors.InvalidCellRange);
		}
		internal CellRange Union(CellRange rg)
		{
			// rg is a copy, so the result keeps the argument's _grid. It is the bounding box:
			// (1,1)-(2,2) with (4,0)-(5,1) gives (1,0)-(5,2).
			rg.r1 = Math.Min(TopRow, rg.TopRow);
			rg.r2 = Math.Max(BottomRow, rg.BottomRow);
			rg.c1 = Math.Min(LeftCol, rg.LeftCol);
			rg.c2 = Math.Max(RightCol, rg.RightCol);
			return rg;
		}
		internal bool Intersects(CellRange rg)
		{
			// Bounds are inclusive, so ranges sharing a single row or column intersect.
			if (this.BottomRow < rg.TopRow) return false;
			if (this.TopRow > rg.BottomRow) return false;
			if (this.RightCol < rg.LeftCol) return false;
			if (this.LeftCol > rg.RightCol) return false;
			return true;
		}
		internal CellRange Intersection(CellRange rg)
		{
			if (!Intersects(rg))
			{
				// Without overlap the result is the single cell (-3,-3), which IsValid rejects and
				// which contains no cell.
				return new(_grid, -3, -3);
			}
			rg.r1 = Math.Max(TopRow, rg.TopRow);
			rg.r2 = Math.Min(BottomRow, rg.BottomRow);
			rg.c1 = Math.Max(LeftCol, rg.LeftCol);
			rg.c2 = Math.Min(RightCol, rg.RightCol);
			return rg;
		}
		/// <summary>
		/// For ranges sharing three edges, returns the strip between the differing edges, both
		/// included: rows 2-5 against rows 2-8 over the same columns gives rows 5-8. Any other pair
		/// yields all corners -1.
		/// </summary>
		internal CellRange Delta(CellRange rg)
		{
			rg.Normalize();
			if (rg.c1 == LeftCol && rg.c2 == RightCol)
			{
				if (rg.r1 == TopRow)
				{
					rg.r1 = Math.Min(rg.r2, BottomRow);
					rg.r2 = Math.Max(rg.r2, BottomRow);
					return rg;
				}
				else if (rg.r2 == BottomRow)
				{
					rg.r2 = Math.Max(rg.r1, TopRow);
					rg.r1 = Math.Min(rg.r1, TopRow);
					return rg;
				}
			}
			if (rg.r1 == TopRow && rg.r2 == BottomRow)
			{
				if (rg.c1 == LeftCol)
				{
					rg.c1 = Math.Min(rg.c2, RightCol);
					rg.c2 = Math.Max(rg.c2, RightCol);
					return rg;
				}
				else if (rg.c2 == RightCol)
				{
					rg.c2 = Math.Max(rg.c1, LeftCol);
					rg.c1 = Math.Min(rg.c1, LeftCol);
					return rg;
				}
			}
			rg.r2 = rg.r1 = rg.c2 = rg.c1 = -1;
			return rg;
		}

		internal CellRange GetNormalized()
		{
			// Normalises a copy; this range keeps its corner order.
			CellRange ret = this;
			ret.Normalize();
			return ret;
		}
	}


	/// <summary>
	/// Represents cell ranges in a FlexGrid control.
	/// </summary>
	public class CellRangeCollection : IEnumerable
	{
        #region IEnumerable Interface
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Yields boxed copies, so changing an enumerated range does not change the stored one.
            return _list.GetEnumerator();
        }
        #endregion
	
        // private members
		ArrayList _list;
		C1FlexGrid _owner;

		// constructor
		public CellRangeCollection(C1FlexGrid flexGrid)
		{
			_owner = flexGrid;
			_list = new ArrayList();
		}

        /// <summary>
		/// Gets the cell range with the specified index.
		/// </summary>
		public CellRange this[int index]
		{
			get { return (CellRange)_list[index]; }
		}

		/// <summary>
		/// Gets the number of cell ranges in the collection.
		/// </summary>
		public int Count
		{
			get { return _list.Count; }
		}

		/// <summary>
		/// Adds a cell range delimited by the specified row and column ranges to the collection.
		/// </summary>
		/// <param name="topRow">The index of the top row of the range.</param>
		/// <param name="leftCol">The index of the leftmost column of the range</param>
        /// <param name="bottomRow">The index of the bottom row of the range</param>
		/// <param name="rightCol">The index of the rightmost column of the range</param>
		/// <returns>The index of the cell range added to the collection.</returns>
		public int Add(int topRow, int leftCol, int bottomRow, int rightCol)
		{
			return this.Add(_owner.GetCellRange(topRow, leftCol, bottomRow, rightCol));
		}

		/// <summary>
		/// Adds a <see cref="CellRange"/> to the collection.
		/// </summary>
        /// <param name="value">The cell range to add to the collection.</param>
        /// <returns>The index of the cell range added to the collection.</returns>
		public int Add(CellRange value)	// value is a copy, so decline changing without side affects
		{
			// Ranges added through this overload are stored normalised; Add(value, bool) stores
			// them as given.
			value.Normalize();
			return Add(value, false);
		}

		/// <summary>
		/// Adds a cell range delimited by the specified row and column range to the collection, subtracting all other ranges intersecting this one.
		/// </summary>
		/// <param name="topRow">The index of the top row of the range.</param>
		/// <param name="leftCol">The index of the leftmost column of the range</param>
		/// <param name="bottomRow">The index of the bottom row of the range</param>
		/// <param name="rightCol">The index of the rightmost column of the range</param>
		/// <param name="clearOverlappingRanges">Remove ranges that intersect the current CellRange to be added?</param>
		/// <returns>The index of the cell range added to the collection.</returns>
		public int Add(int topRow, int leftCol, int bottomRow, int rightCol, bool clearOverlappingRanges)
		{
			return this.Add(_owner.GetCellRange(topRow, leftCol, bottomRow, rightCol), clearOverlappingRanges);
		}

        /// <summary>
        /// Adds a <see cref="CellRange"/> to the collection, optionally removing cell ranges that intersect it.
        /// </summary>
        /// <param name="value">The cell range to add.</param>
		/// <param name="clearOverlappingRanges">Remove ranges that intersect the current CellRange to be added?</param>
        /// <returns>The index of the cell range added to the collection.</returns>
		public int Add(CellRange value, bool clearOverlappingRanges)
		{
			if (clearOverlappingRanges)
			{
				// Every range overlapping value is removed, and i-- revisits the slot the next
				// range shifts into. Each removal raises CollectionChanged.
				for (int i = 0; i < this.Count; i++)
				{
					if (value.Intersects(this[i]))
					{
						this.RemoveAt(i);
						i--;
					}
				}
			}
			
			int index = _list.Add(value);
			this.CollectionChanged();
			return index;
		}

		

		/// <summary>
		/// Removes all cell ranges.
		/// </summary>
		public void Clear()
		{
			_list.Clear();
			this.CollectionChanged();
		}

		/// <summary>
		/// Determines whether the collection contains a specified cell range.
		/// </summary>
		/// <param name="item">The <see cref="CellRange"/> to locate.</param>
		/// <returns>True if the cell range is found, otherwise false.</returns>
		public bool Contains(CellRange item)
		{
			// Contains, IndexOf(CellRange) and Remove rely on CellRange.Equals, so corners must
			// match in stored order; a range stored normalised is not found through its reversed
			// form.
			return _list.Contains(item);
		}
		/// <summary>
		/// Searches for the specified cell range and returns the zero-based index of the first occurrence in the collection.
		/// </summary>
		/// <param name="item">The <see cref="CellRange"/> to locate.</param>
		/// <returns>The zero-based index of the first occurrence of value in the collection, if found; otherwise, -1.</returns>
		public int IndexOf(CellRange item)
		{
			return _list.IndexOf(item);
		}
		/// <summary>
		/// Searches for the cell range that includes the cell specified by the row and column arguments and returns its zero-based index in the collection.
		/// </summary>
		/// <param name="row">The index of the row of the cell.</param>
		/// <param name="col">The index of the column of the cell.</param>
		/// <returns>The index of the cell range which includes the cell, if found; otherwise, -1.</returns>
		public int IndexOf(int row, int col)
		{
			// When stored ranges overlap, the first one in list order wins.
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Contains(row, col))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts the specified cell range in the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the cell range is to be inserted.</param>
		/// <param name="value">The <see cref="CellRange"/> to insert.</param>
		public void Insert(int index, CellRange value)
		{
			_list.Insert(index, value);
			this.CollectionChanged();
		}

		/// <summary>
		/// Removes the specified cell range from the collection.
		/// </summary>
		/// <param name="obj">The <see cref="CellRange"/> to remove.</param>
		public void Remove(CellRange obj)
		{
			_list.Remove(obj);
			this.CollectionChanged();
		}
		/// <summary>
		/// Removes the cell range at the specified index from the collection.
		/// </summary>
		/// <param name="index">The zero-based index to remove.</param>
		public void RemoveAt(int index)
		{
			_list.RemoveAt(index);
			this.CollectionChanged();
		}

		private void CollectionChanged()
		{
			// this forces FlexGridData to re-compute GridProc for the entire collection
			if (_owner.AllowMerging == AllowMergingEnum.Custom)
			{
				// Only Custom merging reads this list, so other modes skip the toggle through
				// None.
				_owner.AllowMerging = AllowMergingEnum.None;
				_owner.AllowMerging = AllowMergingEnum.Custom;
			}
		}
	}
}
