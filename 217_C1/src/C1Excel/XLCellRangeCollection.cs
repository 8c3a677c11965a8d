/*
 * Keeps an ordered list of cell ranges owned by either a sheet or a workbook, and stamps each
 * inserted range with that book. For a sheet-owned list it also sets the range's sheet span to the
 * sheet's index in the book. Both Add overloads go through Insert, which drops empty ranges. When
 * the list is the sheet's merged-cell list, Insert also removes or clips existing ranges that
 * overlap the new one. Sheet and Book are worked out from the owner on each call.
 */
using System;
using System.Collections.Generic;
using System.Collections;




namespace C1.C1Excel
{
    internal class XLCellRangeCollection : System.Collections.IEnumerable
    {
        /// <summary>
        /// Either an XLSheet or a C1XLBook, chosen by the constructor; Sheet and Book test its
        /// type.
        /// </summary>
        private object _owner;
        private List<XLCellRange> _list;
        private int _activeIndex;
        /// <summary>
        /// Set for selection lists; Insert checks it before its per-sheet step.
        /// </summary>
        private bool _useForSelect;

        #region ** ctor

        internal XLCellRangeCollection(XLSheet sheet, bool useForSelect = false)
        {
            _useForSelect = useForSelect;
            _list = new List<XLCellRange>();
            this._owner = sheet;
        }

        internal XLCellRangeCollection(C1XLBook book)
        {
            _list = new List<XLCellRange>();
            this._owner = book;
        }

        #endregion

        #region ** IEnumerable
        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (IEnumerator)_list.GetEnumerator();
        }
        #endregion

        #region ** object model
        public int Count
        {
            get { return _list.Count; }
        }

        public XLSheet Sheet
        {
            get { return this._owner is XLSheet ? (XLSheet)_owner : null; }
        }

        public C1XLBook Book
        {
            get { return this._owner is C1XLBook ? (C1XLBook)_owner
            : (this._owner is XLSheet ? ((XLSheet)_owner).Book : null); }
        }

        /// <summary>
        /// The stored index is clamped when read, so 5 with three ranges reads as 2 and an empty
        /// list reads as 0. Writes are stored unclamped.
        /// </summary>
        public int ActiveIndex
        {
            get { return Math.Max(0, Math.Min(_activeIndex, this.Count - 1)); }
            set
            {
                if (_activeIndex != value)
                {
                    _activeIndex = value;
                }
            }
        }

        public void Clear()
        {
            this._list.Clear();
        }

        public bool Contains(XLCellRange cr)
        {
            return this._list.Contains(cr);
        }

        public int IndexOf(XLCellRange cr)
        {
            return _list.IndexOf(cr);
        }

        /// <summary>
        /// Removes the specified <see cref="XLCellRange"/> from the collection.
        /// </summary>
        /// <param name="cr">The range to be removed from the collection.</param>
        public void Remove(XLCellRange cr)
        {
            _list.Remove(cr);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        /// <summary>
        /// Appends through Insert, so the same checks apply and an empty range gives null.
        /// </summary>
        public XLCellRange Add(XLCellRange cr)
        {
            return this.Insert(this.Count, cr);
        }

        public XLCellRange this[int index]
        {
            get { return _list[index]; }
        }

        /// <summary>
        /// Counts become inclusive end indexes: (2, 3, 2, 4) covers rows 2-3 and columns 3-6. A
        /// count of zero or less adds nothing and returns null.
        /// </summary>
        public XLCellRange Add(int rowIndex, int colIndex, int rowCount, int colCount)
        {
            if (rowCount <= 0 || colCount <= 0) return null;
            XLCellRange cr = new XLCellRange(rowIndex, rowIndex + rowCount - 1, colIndex, colIndex + colCount - 1);
            int sheetIndex = Book != null ? Book.Sheets.IndexOf((Sheet)) : -1;
            cr.SheetFrom = cr.SheetTo = sheetIndex;
            cr.Book = this.Book;
            return Add(cr);
        }

        /// <summary>
        /// Returns the inserted range, or null when it is empty. For a sheet owner the sheet span
        /// is set to the sheet's index in its book, or to -1 when there is no book.
        /// </summary>
        public XLCellRange Insert(int index, XLCellRange cr)
        {
            if (cr.IsEmpty)
            {
                return null;
            }
            if (this._owner is C1XLBook)
            {
                cr.Book = (C1XLBook)this._owner;
            }
            else if (this._owner is XLSheet)
            {
                int i = -1;
                var b = ((XLSheet)this._owner).Book;
                if (b != null)
                {
                    cr.Book = b;
                    i = b.Sheets.IndexOf((XLSheet)this._owner);
                }
                cr.SheetTo = cr.SheetFrom = i;
            }

            // For merged cells, the list is scanned from the end. Overlapping ranges that the new
            // range fully covers are removed. Partly overlapping ranges are clipped with Clip and
            // kept only while they still span more than one cell.
            if (this.Sheet != null && this.Sheet.MergedCells == this)
            {
                List<XLCellRange> removed = new List<XLCellRange>();
                int startIndex = this.Sheet.MergedCells.Count - 1;
                bool work = false;
                for (int i = startIndex; i >= 0; i--)
                {
                    XLCellRange range = this.Sheet.MergedCells[i];
                    if (range.Intersects(cr))
                    {
                        work = true;
                        if (!cr.Contains(range))
                        {
                            range.Clip(cr);
                            if (range.ColumnCount > 1 || range.RowCount > 1)
                            {
                                continue;
                            }
                        }
                        removed.Add(range);
                    }
                    else
                    {
                        if (!work && range.RowFrom <= cr.RowTo)
                        {
                            work = true;
                        }
                        else
                        {
                            // In lists with more than 65536 ranges, once work has been flagged,
                            // the scan stops at the first non-overlapping range that ends more
                            // than 50 rows above the new range.
                            if (work && startIndex > 65535 && cr.RowFrom - range.RowTo > 50)
                                break;
                        }
                    }
                }
                // Each removed range that sat before the insertion point moves that point left by
                // one, so the new range lands where the caller asked.
                foreach (XLCellRange r in removed)
                {
                    int ri = this._list.IndexOf(r);
                    if (ri >= 0)
                    {
                        this._list.RemoveAt(ri);
                        if (ri < index)
                            index--;
                    }
                }
            }
            if (!_useForSelect && cr.Book != null && cr.SheetFrom >= 0 && cr.SheetTo >= 0 &&
                cr.RowCount != Book.MaxRows && cr.ColumnCount != Book.MaxColumns)
            {
                for (int index1 = (int)cr.SheetFrom; index1 <= (int)cr.SheetTo; ++index1)
                {
                    var cell = Book.Sheets[index1][cr.RowTo, cr.ColumnTo];
                }
            }
            _list.Insert(index, cr);
            return cr;
        }

        /// <summary>
        /// Deep copy: each range is cloned into a new list owned by the given sheet.
        /// </summary>
        internal XLCellRangeCollection Clone(XLSheet sheet)
        {
            var result = new XLCellRangeCollection(sheet);
            foreach (XLCellRange cr in this)
            {
                result._list.Add(cr.Clone());
            }
            return result;
        }

        #endregion
    }
}
