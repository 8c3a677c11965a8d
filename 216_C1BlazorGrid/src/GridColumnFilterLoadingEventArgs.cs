using C1.Blazor.DataFilter;
using System;
using System.Threading.Tasks;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Provides the argument for loading column filter event.
    /// </summary>
    public class GridColumnFilterLoadingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Lazy, so the filter is built only if a handler reads DataFilter, and at most once.
        /// </summary>
        private Lazy<Task<C1DataFilter>> _dataFilterFunc;

        internal GridColumnFilterLoadingEventArgs(bool cancellable, GridColumn column, Func<Task<C1DataFilter>> dataFilterFunc)
            : base(cancellable)
        {
            Column = column;
            // Every read of DataFilter returns the same task instance.
            _dataFilterFunc = new Lazy<Task<C1DataFilter>>(dataFilterFunc);
        }

        /// <summary>
        /// Gets the column which filter will be applied to.
        /// </summary>
        public GridColumn Column { get; private set; }
        /// <summary>
        /// Gets or sets whether to show the apply button in the filter flyout.
        /// </summary>
        public bool ShowApplyButton { get; set; } = false;
        /// <summary>
        /// Gets or sets whether to show the clear current filter button in the filter flyout.
        /// </summary>
        public bool ShowClearButton { get; set; }

        /// <summary>
        /// Gets a task to get the data filter for the column filter load event.
        /// </summary>
        public Task<C1DataFilter> DataFilter
        {
            get => _dataFilterFunc.Value;
        }

        /// <summary>
        /// Set and read inside the grid only.
        /// </summary>
        internal Microsoft.AspNetCore.Components.RenderFragment? DataFilterRenderFragment { get; set; }
    }
}
