/*
 * Orders grid rows for a sort by comparing their cells column by column over the given list of
 * column indexes, stopping at the first column that differs. The direction, case handling and
 * display-text mode come either from the order passed in or, when it includes UseColSort, from
 * each column's own Sort flags. Rows that tie on every column keep their current relative order.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

#endregion

namespace C1.Win.FlexGrid
{
    internal class GridRowComparer : IComparer
    {
        #region fields
        internal GridModel _grid;
        /// <summary>
        /// Column indexes in priority order; a later column is compared only when all earlier ones
        /// tie.
        /// </summary>
        private List<int> _sortColumnIndexes;
        private SortFlags _order;
        /// <summary>
        /// Once set by a failed direct comparison, stays set for every later call on this comparer,
        /// so all further comparisons use display text.
        /// </summary>
        private bool _forceString;
        private bool _asDisplayed;
        private bool _ignoreCase;
        private bool _reverse;
        private bool _noSort;
        #endregion fields

        #region ctor
        internal GridRowComparer(GridModel grid, SortFlags order, List<int> sortColumnIndexes)
        {
            _grid = grid;
            _sortColumnIndexes = sortColumnIndexes;
            _order = order;
            _forceString = false;
            _noSort = false;
        }
        #endregion ctor

        #region compare methods
        /// <summary>
        /// Decodes one set of sort flags into the boolean fields read by Compare; it runs once per
        /// call and again per column when UseColSort is set.
        /// </summary>
        internal void UpdateFlags(SortFlags order)
        {
            _ignoreCase = (order & SortFlags.IgnoreCase) != 0;
            _asDisplayed = (order & SortFlags.AsDisplayed) != 0;
            _reverse = (order & SortFlags.Descending) != 0;
            // A column whose flags carry neither Ascending nor Descending is skipped, so it never
            // decides the order.
            _noSort = (order & (SortFlags.Ascending | SortFlags.Descending)) == 0;
        }

        public int Compare(object x, object y)
        {
            int res = 0;
            Row row1 = (Row)x;
            Row row2 = (Row)y;

            // Equal rows short-circuit to 0 before any cell data is read.
            if (row1.Equals(row2))
                return 0;
            UpdateFlags(_order);
            foreach (int colIndex in _sortColumnIndexes)
            {
                if ((_order & SortFlags.UseColSort) != 0)
                {
                    UpdateFlags(_grid._cols[colIndex].Sort);
                }
                if (!_noSort)
                {
                    // get column values
                    if (_asDisplayed || _forceString)
                    {
                        string str1 = _grid.GetDataDisplay(row1.Index, colIndex);
                        string str2 = _grid.GetDataDisplay(row2.Index, colIndex);

                        // In string mode, two numeric strings are compared by value, so "9" sorts
                        // before "10" instead of after it.
                        if (_forceString && Util.Types.IsNumeric(str1) && Util.Types.IsNumeric(str2))
                        {
                            double num1 = Util.Types.ParseDouble(str1);
                            double num2 = Util.Types.ParseDouble(str2);
                            res = num1 > num2 ? 1 : (num1 < num2 ? -1 : 0);
                        }
                        else
                        {
                            res = string.Compare(str1, str2, _ignoreCase, CultureInfo.CurrentCulture);
                        }
                    }
                    else
                    {
                        object val1 = _grid.GetData(row1.Index, colIndex);
                        object val2 = _grid.GetData(row2.Index, colIndex);
                        res = (val1 is string && val2 is string) ?
                            string.Compare((string)val1, (string)val2, _ignoreCase, CultureInfo.CurrentCulture) :
                            Util.Types.Compare(val1, val2);
                        // Any result below -1 switches this comparer to string mode and reruns the
                        // whole comparison from the first column.
                        if (res < -1)
                        {
                            _forceString = true;
                            return Compare(x, y);
                        }
                    }

                    // Because the loop stops here, _reverse afterwards holds the flags of the
                    // column that decided the order, which under UseColSort is that column's own
                    // Descending bit.
                    if (res != 0) // compare on 2nd column if 1st is equal
                        break;
                }
            }
            // check for descending
            if (_reverse)
                res = -res;

            // preserve grid order if columns are equal
            if (res == 0)
                res = row1.GetIndex() - row2.GetIndex();
            // The index tie-break is applied after the reversal, so it stays ascending: equal rows
            // at indexes 5 and 3 give 2, placing row 3 first whatever the direction.
            return res;
        }
        #endregion compare methods
    }
}
