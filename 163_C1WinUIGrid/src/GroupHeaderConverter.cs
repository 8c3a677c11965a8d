using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

#nullable enable

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Converter used for the group header.
    /// </summary>
    internal class GroupHeaderConverter : IValueConverter
    {
        /// <summary>
        /// Matches tokens such as {count} or {value:N2}; the optional part holds the colon plus
        /// the format specifier up to the closing brace.
        /// </summary>
        private static Regex regex = new("{(?<name>name|value|level|count)(?<format>:[^{}]*)?\\}");
        private static List<string> values = "name|value|level|count".Split('|').ToList();

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupHeaderConverter"/> class.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public GroupHeaderConverter(FlexGrid grid)
        {
            this.Grid = grid;
        }

        /// <summary>
        /// Gets or sets the grid.
        /// </summary>
        public FlexGrid Grid { get; set; }

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, string culture)
        {
            if (parameter is GridGroupRow row)
            {
                string headerFormat = regex.Replace(this.Grid.GroupHeaderFormat, match =>
                {
                    // The token name becomes its position in values, matching the argument order
                    // of string.Format below, e.g. {count:D} becomes {3:D}.
                    string c = values.IndexOf(match.Groups[1].Value).ToString();
                    string format = "";
                    if (match.Groups[2].Success)
                    {
                        format = match.Groups[2].Value;
                    }
                    return "{" + c + format + "}";
                });
                // Arguments must stay in the order name, value, level, count to match the indexes
                // produced above.
                return string.Format(headerFormat, row.GroupName, row.GroupText, row.Level, row.ItemsCount);
            }
            return value;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, string culture)
        {
            return value;
        }
    }
}
