#nullable disable

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents an incremental loading element which triggers loading of more <see cref="GridRow"/>s on scrolling <see cref="C1GridControl"/>.
    /// </summary>
    [C1ControlAttribute(SetDefaultStyleKey = false, CheckLicense = false)]
    public partial class GridIncrementalLoadingCell : C1View
    {
        private C1ActivityIndicator _activityIndicator;

        /// <summary>
        /// Occurs when the need loading more items.
        /// </summary>
        /// <example>
        /// <para>An example below demonstrates how to handle <see cref="LoadMoreItems"/> event
        /// to emulate infinite scroll.
        /// </para>
        /// <code>
        /// var grid = CreateGrid();
        /// grid.ItemsSource = new IncrementalDataSource(count: 30);
        /// grid.ShowIncrementalLoadingCell = true;
        /// grid.IncrementalLoadingThreshold = 3;
        /// // Subscribe LoadMoreItems event.
        /// grid.IncrementalLoadingCellAdded += (s, e) => {
        /// ObservableCollection<object> oldItems = null;
        ///        e.Cell.LoadMoreItems += async (s2, e2) => {
        ///            // Cancel previous batch loading before new loading procedure starts.
        ///            LoadNewItemsCts?.Cancel();
        ///            oldItems = (ObservableCollection<object>)grid.ItemsSource;
        ///            LoadNewItemsCts = new CancellationTokenSource();
        ///            // Start new batch loading procedure.
        ///            var dataSource = await IncrementalDataSource.LoadIncrementalDataSource(oldItems.Count,
        ///                count: 10, LoadNewItemsCts.Token);
        ///
        ///            // Check is it cancelled.
        ///            if (LoadNewItemsCts.IsCancellationRequested)
        ///            {
        ///                return;
        ///            }
        ///
        ///            // Add new rows to items source.
        ///            foreach (var item in dataSource)
        ///            {
        ///                oldItems.Add(item);
        ///            }
        ///        };
        ///};
        ///
        /// </code>
        /// </example>
        public event EventHandler LoadMoreItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridIncrementalLoadingCell"/> class.
        /// </summary>
        public GridIncrementalLoadingCell()
        {
            // The theme is resolved once for this cell's context when the cell is constructed.
            Theme = ThemeEx.ForContext(this);
            // The indicator instance exists from construction on, so it is never null by the time
            // rendering starts.
            InitializeModel();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this cell is loading.
        /// </summary>
        [Parameter]
        public bool IsLoading { get; set; } = true;

        private bool _bound;
        private bool _loading;
        /// <summary>
        /// The event is raised synchronously on the caller's thread. Handlers that load data
        /// asynchronously must guard against overlapping loads themselves, as the example above
        /// does with cancellation.
        /// </summary>
        private void OnLoadMoreItems()
        {
            LoadMoreItems?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Sets a value indicating whether the related cell is bound with the data source.
        /// </summary>
        /// <param name="bound"></param>
        public void SetBound(bool bound)
        {
            // This only records the flag. It does not trigger a render.
            _bound = bound;
        }

        /// <summary>
        /// Sets a value indicating whether the data source of the grid control is loading.
        /// </summary>
        /// <param name="loading"></param>
        public void SetLoading(bool loading)
        {
            // The field is written only when the value actually changes. Repeated calls with the
            // same value leave it untouched.
            if (loading != _loading)
            {
                _loading = loading;
            }
        }

        /// <summary>
        /// Method invoked after each time the component has been rendered interactively and
        /// the UI is finished applying those changes (for example updating the DOM).
        /// </summary>
        /// <param name="firstRender">
        /// Set to <c>true</c> if this is the first time <see cref="OnAfterRender(bool)"/> has been invoked
        /// on this component instance; otherwise <c>false</c>.
        /// </param>
        /// <remarks>
        /// The <see cref="OnAfterRender(bool)"/> and <see cref="OnAfterRenderAsync(bool)"/> lifecycle methods
        /// are useful for performing interop with the DOM via JavaScript because, at this
        /// point, the DOM exists. Integrating with third-party JavaScript libraries that
        /// manipulate or measure the DOM cannot be done reliably during execution of
        /// <see cref="OnInitialized"/>/<see cref="OnInitializedAsync"/> or
        /// <see cref="OnParametersSet"/>/<see cref="OnParametersSetAsync"/>, because those run
        /// before the elements actually exist in the DOM.
        /// </remarks>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            // The only work on first render is marking the UI as initialized. There are no DOM
            // resources to set up.
            if (firstRender)
            {
                IsUIInitialized = true;
            }

            if (_bound && !_loading)
            {
                OnLoadMoreItems();
            }
        }

        /// <summary>
        /// Releases resources allocated by the control.
        /// </summary>
        /// <param name="disposing">Value indicating whether this method has been called during the call to Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the base class is disposed only once.
            if (IsDisposed)
            {
                return;
            }

            base.Dispose(disposing);

            // The flag is reset only on explicit disposal of a cell that has rendered at least
            // once.
            if (disposing && IsUIInitialized)
            {
                IsUIInitialized = false;
            }
        }

        /// <summary>
        /// Initializes default values for any model objects not set during construction.
        /// </summary>
        private void InitializeModel()
        {
            _activityIndicator = new C1ActivityIndicator();
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        private void SetValue(DependencyProperty dp, object value) => dp.SetValue(this, value, setLocal: true);

        private object GetValue(DependencyProperty dp) => dp.GetValue(this);

        private void ClearValue(DependencyProperty dp) => dp.ClearValue(this);

        /// <summary>
        /// Creates and builds a rendering tree for the component.
        /// </summary>
        /// <param name="builder">The rendering tree representing the current render state.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // When IsLoading is false, the cell renders nothing at all. IsLoading defaults to
            // true, so a new cell shows the spinner right away.
            if (IsLoading)
            {
                builder.OpenComponent<C1ActivityIndicator>(0);
                // The spinner has a fixed size of 15 by 15, independent of the row height.
                builder.AddAttribute(1, "Style", new C1Style()
                {
                    Width = 15,
                    Height = 15,
                });
                builder.CloseComponent();
            }
        }
    }
}
