/*
 * Decides which grid areas a merge setting allows and builds the text shown on group header rows.
 * The extension methods reduce a GridAllowMerging value to one test per area, and CanMergeCellType
 * picks the test by cell type, treating any type other than column header, row header or top-left
 * as a data cell. The converter reads the grid's GroupHeaderFormat, replaces its named
 * placeholders with numbered ones, and then fills them from a group row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using C1.Blazor.Core;

namespace C1.Blazor.Grid
{

    /// <summary>
    /// FlexGrid control provides a powerful and flexible way to display grid-like data.
    /// </summary>
    public partial class FlexGrid : C1GridControl
    {
        private GridRow GetRowAt(int i)
        {
            return this.Rows[i];
        }
    }

    internal static class GridAllowMergingEx
    {
        public static bool MergeCells(this GridAllowMerging allowMerging)
        {
            return allowMerging == GridAllowMerging.Cells || allowMerging == GridAllowMerging.All;
        }
        public static bool MergeColumnHeaders(this GridAllowMerging allowMerging)
        {
            return allowMerging == GridAllowMerging.ColumnHeaders || allowMerging == GridAllowMerging.AllHeaders || allowMerging == GridAllowMerging.All;
        }
        public static bool MergeRowHeaders(this GridAllowMerging allowMerging)
        {
            return allowMerging == GridAllowMerging.RowHeaders || allowMerging == GridAllowMerging.AllHeaders || allowMerging == GridAllowMerging.All;
        }

        /// <summary>
        /// Top-left cells merge only when both header tests pass, which holds for AllHeaders or
        /// All; ColumnHeaders alone gives false because the row-header test fails.
        /// </summary>
        public static bool MergeTopLeftCells(this GridAllowMerging allowMerging)
        {
            return allowMerging.MergeColumnHeaders() && allowMerging.MergeRowHeaders();
        }

        public static bool CanMergeCellType(this GridAllowMerging allowMerging, GridCellType cellType) =>
            cellType switch
            {
                GridCellType.ColumnHeader => allowMerging.MergeColumnHeaders(),
                GridCellType.RowHeader => allowMerging.MergeRowHeaders(),
                GridCellType.TopLeft => allowMerging.MergeTopLeftCells(),
                _ => allowMerging.MergeCells()
            };
    }

    internal class GroupHeaderConverter : IValueConverter
    {
        /// <summary>
        /// Only the four known names are rewritten; the optional format suffix keeps its leading
        /// colon and holds the format specifier up to the closing brace.
        /// </summary>
        private static Regex regex = new Regex(@"{(?<name>name|value|level|count)(?<format>:[^{}]*)?\}");
        /// <summary>
        /// The list order gives each placeholder its argument slot on the format call below: name
        /// is 0, value is 1, level is 2 and count is 3.
        /// </summary>
        private static List<string> values = "name|value|level|count".Split('|').ToList();

        public GroupHeaderConverter(FlexGrid grid)
        {
            Grid = grid;
        }

        public FlexGrid Grid { get; set; }
        public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Any parameter that is not a group row leaves the incoming value as the result.
            if (parameter is GridGroupRow groupRow)
            {
                var replaceResult = regex.Replace(Grid.GroupHeaderFormat, match =>
                {
                    // The regex matches only the four listed names, so the lookup always finds an
                    // index; for example "{value:N2} ({count})" becomes "{1:N2} ({3})".
                    var name = values.IndexOf(match.Groups[1].Value).ToString();
                    var format = "";

                    if (match.Groups[2].Success)
                    {
                        format = match.Groups[2].Value;
                    }
                    return "{" + name + format + "}";
                });
                // Arguments follow the same order as the names list, so slot 1 receives GroupText
                // and slot 3 receives ItemsCount.
                return string.Format(replaceResult, groupRow.GroupName, groupRow.GroupText, groupRow.Level, groupRow.ItemsCount);
            }
            return value;
        }

        /// <summary>
        /// The conversion is one-way, so the value comes back as it was given.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
