using C1.Blazor.Core;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Defines the set of rows and columns to export.
    /// </summary>
    [TypeConverter(typeof(GridRowColRangesConverter))]
    public class GridRowColRanges
    {
        /// <summary>
        /// Gets the internal representation of ranges.
        /// </summary>
        internal C1OrderedSet RangedSet { get; set; }

        /// <summary>
        /// Gets or sets the export <see cref="GridRowColRangesOptions"/> for the <see cref="GridRowColRanges"/>.
        /// </summary>
        public GridRowColRangesOptions Options { get; set; }

        /// <summary>
        /// Gets the serialized representation of row/col ranges.
        /// </summary>
        public string Ranges
        {
            // Never null after construction, because the constructor always assigns a set. It can
            // still be null if RangedSet is later set to null internally, and then this getter
            // throws.
            get { return RangedSet.ToString(); }
        }

        /// <summary>
        /// Initializes new instance of <see cref="GridRowColRanges"/>.
        /// </summary>
        /// <param name="ranges">Serialized represenatation of ranges.</param>
        /// <param name="options">Export options for the ranges.</param>
        public GridRowColRanges(C1OrderedSet ranges = null, GridRowColRangesOptions options = GridRowColRangesOptions.None)
        {
            // A null argument gets an empty ordered set. The Ranges property relies on this so
            // that it can serialize without a null check.
            RangedSet = ranges == null ? new C1OrderedSet() : ranges;
            // Options is a flags value, so options can be combined, for example VisibleOnly |
            // ExcludeEmpty. The default None leaves all flag bits clear.
            Options = options;
        }
    }

    /// <summary>
    /// A class that holds excel compatible grouping structures.
    /// </summary>
    class ExcelGroup
    {
        /// <summary>
        /// Group name in excel.
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// List of a group's child item indexes.
        /// </summary>
        public List<int> GroupedIndexes { get; set; }

        /// <summary>
        /// Whether child items of a group collapsed or not.
        /// </summary>
        public bool IsCollapsed { get; set; }
    }
}
