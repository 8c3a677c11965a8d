using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents a collection of <see cref="FlexPieSlice"/>s.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FlexPieSliceCollection : ObservableCollection<FlexPieSlice>
    {
        #region ** ctor

        /// <summary>
        /// Creates a new instance of the <see cref="FlexPieSliceCollection"/> class.
        /// </summary>
        public FlexPieSliceCollection()
        {
        }
        #endregion
    }
}
