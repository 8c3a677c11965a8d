/*
 * Describes which grid rows or columns a save covers: an ordered set of ranges, plus option flags
 * that change how those ranges are treated.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using BELVIVAN.Core;

namespace BELVIVAN.Grid
{
    [TypeConverter(typeof(GridRowColRangesConverter))]
    public class GridRowColRanges

    {
        internal C1OrderedSet RangedSet
        {
            get; set;
        }

        public GridRowColRangesOptions Options { get; set; }
        public string Ranges
        {
            get { return RangedSet.ToString(); }
        }

        public GridRowColRanges(C1OrderedSet ranges = null, GridRowColRangesOptions options = GridRowColRangesOptions.None)
        {
            // A null argument becomes an empty set, so Ranges has a set to read straight after
            // construction.
            RangedSet = ranges ?? new C1OrderedSet();
            Options = options;
        }
    }

    [Flags]
    public enum GridRowColRangesOptions
    {
        None = 0,
        /// <summary>
        /// The values are powers of two (2, 4, 16, 32, 64, 128) that skip bits 0 and 3, so options
        /// combine with bitwise OR.
        /// </summary>
        VisibleOnly = 1 << 1,
        RenderFrozen = 1 << 2,
        SelectedOnly = 1 << 4,
        ExludeRange = 1 << 5,
        ExcludeEmpty =1 << 6,
        RenderGroups = 1 << 7
    }
}
