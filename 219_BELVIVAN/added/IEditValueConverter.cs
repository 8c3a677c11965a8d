// Written from the callers in this part: the interface of a column's value converter that also gives the values an
// editor offers (219's ColumnValueConverter implements it). The WPF grid built here (BELVIVAN.Grid) has no such
// interface.
using System.Collections;

namespace BELVIVAN.Grid
{
    /// <summary>
    /// A value converter that gives the list of values an editor of the column offers.
    /// </summary>
    public interface IEditValueConverter
    {
        /// <summary>The values offered.</summary>
        ICollection Values { get; }

        /// <summary>Whether only the values offered may be entered.</summary>
        bool Exclusive { get; }
    }
}
