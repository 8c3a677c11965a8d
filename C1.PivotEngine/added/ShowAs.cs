using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace C1.PivotEngine
{
    /// <summary>
    /// How the values of a value field are shown in the pivot table (<see cref="PivotField.ShowAs"/>): as they are,
    /// or as a share of a total, a difference from the previous row or column, or a running total.
    /// </summary>
    public enum ShowAs
    {
        /// <summary>The values as they are.</summary>
        NoCalculation,
        /// <summary>The value as a share of the grand total of the field.</summary>
        PctGrand,
        /// <summary>The value as a share of its row's total.</summary>
        PctRow,
        /// <summary>The value as a share of its column's total.</summary>
        PctCol,
        /// <summary>The difference from the value in the previous row of the same group.</summary>
        DiffRow,
        /// <summary>The difference from the value in the previous row of the same group, as a share of that value.</summary>
        DiffRowPct,
        /// <summary>The difference from the value in the previous column of the same group.</summary>
        DiffCol,
        /// <summary>The difference from the value in the previous column of the same group, as a share of that value.</summary>
        DiffColPct,
        /// <summary>The running total of the values down the rows of the same group.</summary>
        RunTot,
        /// <summary>The running total down the rows of the same group, as a share of the group's total.</summary>
        RunTotPct
    }

    public partial class PivotField
    {
        private ShowAs _showAs;

        /// <summary>
        /// Gets or sets how this value field's values are shown in the pivot table. The engine computes the shown
        /// values from the aggregates when it builds the table.
        /// </summary>
        public ShowAs ShowAs
        {
            get { return _showAs; }
            set
            {
                if (_showAs != value)
                {
                    _showAs = value;
                    OnPropertyChanged("ShowAs");
                }
            }
        }
    }

    public partial class C1PivotEngine
    {
        /// <summary>
        /// Replaces the aggregates of the value fields whose <see cref="PivotField.ShowAs"/> is set by the values they
        /// are shown as. Totals are sums of the leaf cells (the cells of the deepest row and column level); the
        /// previous row or column and the running total stay within the rows (columns) that share the same parent
        /// values. Cells without a value, or whose base is missing or zero, are left empty.
        /// </summary>
        void ApplyShowAs()
        {
            bool any = false;
            foreach (PivotField field in _valueFields)
            {
                if (field.ShowAs != ShowAs.NoCalculation)
                {
                    any = true;
                }
            }
            if (!any)
            {
                return;
            }

            var dt = _olapTable;
            int rowCount = dt.Rows.Count;
            var rows = new DataRow[rowCount];
            var rowKeys = new PivotKey[rowCount];
            var rowGroups = new string[rowCount];
            for (int r = 0; r < rowCount; r++)
            {
                rows[r] = dt.Rows[r];
                PivotKey key;
                _rowKeys.TryGetValue(rows[r], out key);
                rowKeys[r] = key;
                rowGroups[r] = GroupOf(key, null);
            }
            var columns = new List<DataColumn>();
            var columnKeys = new List<PivotKey>();
            foreach (DataColumn column in dt.Columns)
            {
                PivotKey key;
                if (_columnKeys.TryGetValue(column, out key) && key.ValueField != null)
                {
                    columns.Add(column);
                    columnKeys.Add(key);
                }
            }

            // the aggregates, before any cell is replaced
            var raw = new double?[rowCount, columns.Count];
            for (int r = 0; r < rowCount; r++)
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    var value = rows[r][columns[c]];
                    raw[r, c] = value is double ? (double?)(double)value : null;
                }
            }

            var grandTotals = new Dictionary<PivotField, double>();
            for (int c = 0; c < columns.Count; c++)
            {
                var key = columnKeys[c];
                var field = key.ValueField;
                if (field.ShowAs == ShowAs.NoCalculation)
                {
                    continue;
                }
                string columnGroup = GroupOf(key, field);
                if (field.ShowAs == ShowAs.PctGrand && !grandTotals.ContainsKey(field))
                {
                    grandTotals[field] = LeafSum(raw, rowKeys, columnKeys, field, -1, -1);
                }
                for (int r = 0; r < rowCount; r++)
                {
                    double? value = raw[r, c];
                    double? shown = null;
                    if (value.HasValue)
                    {
                        switch (field.ShowAs)
                        {
                            case ShowAs.PctGrand:
                                shown = Share(value.Value, grandTotals[field]);
                                break;
                            case ShowAs.PctRow:
                                shown = Share(value.Value, LeafSum(raw, rowKeys, columnKeys, field, r, -1));
                                break;
                            case ShowAs.PctCol:
                                shown = Share(value.Value, LeafSum(raw, rowKeys, columnKeys, field, -1, c));
                                break;
                            case ShowAs.DiffRow:
                            case ShowAs.DiffRowPct:
                                {
                                    double? previous = null;
                                    for (int p = r - 1; p >= 0; p--)
                                    {
                                        if (rowGroups[p] == rowGroups[r])
                                        {
                                            previous = raw[p, c];
                                            break;
                                        }
                                    }
                                    shown = Difference(value.Value, previous, field.ShowAs == ShowAs.DiffRowPct);
                                }
                                break;
                            case ShowAs.DiffCol:
                            case ShowAs.DiffColPct:
                                {
                                    double? previous = null;
                                    for (int p = c - 1; p >= 0; p--)
                                    {
                                        if (columnKeys[p].ValueField == field && GroupOf(columnKeys[p], field) == columnGroup)
                                        {
                                            previous = raw[r, p];
                                            break;
                                        }
                                    }
                                    shown = Difference(value.Value, previous, field.ShowAs == ShowAs.DiffColPct);
                                }
                                break;
                            case ShowAs.RunTot:
                            case ShowAs.RunTotPct:
                                {
                                    double running = 0, groupTotal = 0;
                                    for (int p = 0; p < rowCount; p++)
                                    {
                                        if (rowGroups[p] == rowGroups[r] && raw[p, c].HasValue)
                                        {
                                            if (p <= r)
                                            {
                                                running += raw[p, c].Value;
                                            }
                                            groupTotal += raw[p, c].Value;
                                        }
                                    }
                                    shown = field.ShowAs == ShowAs.RunTot ? running : Share(running, groupTotal);
                                }
                                break;
                        }
                    }
                    if (shown.HasValue)
                    {
                        rows[r][columns[c]] = shown.Value;
                    }
                    else
                    {
                        rows[r][columns[c]] = DBNull.Value;
                    }
                }
            }
        }

        // The rows (columns) of one group: the same level and the same values but the last, and for columns the same
        // value field.
        static string GroupOf(PivotKey key, PivotField valueField)
        {
            if (key == null)
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            sb.Append(key.Values.Length).Append('|');
            for (int i = 0; i < key.Values.Length - 1; i++)
            {
                sb.Append(key.GetFormattedValue(i)).Append('|');
            }
            if (valueField != null)
            {
                sb.Append(valueField.Name);
            }
            return sb.ToString();
        }

        // The sum of the field's leaf cells, in one row (row > -1), one column (column > -1), or all.
        double LeafSum(double?[,] raw, PivotKey[] rowKeys, List<PivotKey> columnKeys, PivotField field, int row, int column)
        {
            double sum = 0;
            for (int r = 0; r < rowKeys.Length; r++)
            {
                if (row > -1 ? r != row : (rowKeys[r] == null || rowKeys[r].Values.Length != _rowFields.Count))
                {
                    continue;
                }
                for (int c = 0; c < columnKeys.Count; c++)
                {
                    if (column > -1 ? c != column : (columnKeys[c].ValueField != field || columnKeys[c].Values.Length != _columnFields.Count))
                    {
                        continue;
                    }
                    if (raw[r, c].HasValue)
                    {
                        sum += raw[r, c].Value;
                    }
                }
            }
            return sum;
        }

        static double? Share(double value, double total)
        {
            return total != 0 ? value / total : (double?)null;
        }

        static double? Difference(double value, double? previous, bool share)
        {
            if (!previous.HasValue)
            {
                return null;
            }
            return share ? Share(value - previous.Value, previous.Value) : value - previous.Value;
        }
    }
}
