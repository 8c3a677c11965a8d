// Written for the build (with the grid): the C1DataFilter control that the grid's column options menu and filter row (216) show;
// no part holds it. Written from those callers on part 200's filters, presenters and filter model
// (DataFilterModel): the filters given in DataFilters (or generated from the items' properties) are drawn one
// under another by their presenters and applied to the items' data collection.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// A panel of filters over a list of items.
    /// </summary>
    public class C1DataFilter : ComponentBase, IDisposable
    {
        private readonly DataFilterModel _model = new DataFilterModel();
        private readonly TaskCompletionSource<bool> _layoutComplete = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private EventHandler<FilterAutoGeneratingEventArgs> _filterAutoGenerating;

        /// <summary>Gets or sets the items the filters apply to (a data collection, a binding list, a table or any list).</summary>
        [Parameter]
        public object ItemsSource { get; set; }

        /// <summary>Gets or sets the filters (the filter components of part 200) shown by the control.</summary>
        [Parameter]
        public RenderFragment DataFilters { get; set; }

        /// <summary>Gets or sets whether a filter is generated for each property of the items.</summary>
        [Parameter]
        public bool AutoGenerateFilters { get; set; }

        /// <summary>Gets or sets whether each change of a filter is applied at once.</summary>
        [Parameter]
        public bool AutoApply { get; set; } = true;

        /// <summary>Gets or sets how the checklist filters treat an empty choice.</summary>
        [Parameter]
        public EmptyFilterBehavior ChecklistEmptyFilterBehavior { get; set; }

        /// <summary>Gets or sets the style of the filters' headers.</summary>
        [Parameter]
        public C1Style HeaderStyle { get; set; }

        /// <summary>Gets or sets the style of each filter.</summary>
        [Parameter]
        public C1Style ItemStyle { get; set; }

        /// <summary>Occurs for each generated filter; cancel it to leave the filter out.</summary>
        [Parameter]
        public EventHandler<FilterAutoGeneratingEventArgs> FilterAutoGenerating { get; set; }

        /// <summary>Gets the filters of the control.</summary>
        public FilterCollection Filters => _model.Filters;

        /// <summary>
        /// Applies the filters to the items' data collection.
        /// </summary>
        public Task ApplyFilterAsync() => _model.ApplyFilterAsync();

        /// <summary>
        /// Clears every filter (without applying).
        /// </summary>
        public void Reset()
        {
            foreach (var filter in _model.Filters)
                filter.Reset();
            StateHasChanged();
        }

        /// <summary>
        /// Completes once the control has been drawn with its filters.
        /// </summary>
        public Task WaitForLayoutComplete() => _layoutComplete.Task;

        protected override void OnParametersSet()
        {
            if (!ReferenceEquals(_filterAutoGenerating, FilterAutoGenerating))
            {
                if (_filterAutoGenerating != null)
                    _model.FilterAutoGenerating -= _filterAutoGenerating;
                _filterAutoGenerating = FilterAutoGenerating;
                if (_filterAutoGenerating != null)
                    _model.FilterAutoGenerating += _filterAutoGenerating;
            }
            _model.AutoApply = AutoApply;
            _model.AutoGenerateFilters = AutoGenerateFilters;
            _model.ItemSources = ItemsSource;
            foreach (var filter in _model.Filters)
            {
                if (filter is ChecklistFilterBase checklist)
                    checklist.SetChecklistEmptyFilterBehavior(ChecklistEmptyFilterBehavior);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "c1-datafilter");
            // The filters given in markup add themselves to the cascaded collection.
            builder.OpenComponent<CascadingValue<FilterCollection>>(2);
            builder.AddAttribute(3, "Name", "FilterCollection");
            builder.AddAttribute(4, "Value", _model.Filters);
            builder.AddAttribute(5, "IsFixed", true);
            builder.AddAttribute(6, "ChildContent", DataFilters);
            builder.CloseComponent();
            foreach (var filter in new List<Filter>(_model.Filters))
            {
                var presenter = GetPresenterType(filter);
                if (presenter == null)
                    continue;
                builder.OpenElement(10, "div");
                builder.SetKey(filter);
                builder.AddAttribute(11, "class", "c1-datafilter-item");
                builder.AddAttribute(12, "style", ItemStyle?.ToString());
                builder.OpenComponent(13, presenter);
                builder.AddAttribute(14, "Filter", filter);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // The markup filters register while the first render runs; draw again to show their presenters.
            if (firstRender && _model.Filters.Count > 0)
                StateHasChanged();
            else
                _layoutComplete.TrySetResult(true);
        }

        /// <summary>
        /// The presenter that draws a filter of the given kind; null for kinds that have none.
        /// </summary>
        private static Type GetPresenterType(Filter filter)
        {
            switch (filter)
            {
                case ChecklistFilter _: return typeof(CheckListFilterPresenter);
                case FullTextFilter _: return typeof(FullTextFilterPresenter);
                case ThreeStateFilter _: return typeof(ThreeStateFilterPresenter);
                case DateRangeFilter _: return typeof(DateRangeFilterPresenter);
                case RangeFilter _: return typeof(NumericRangeFilterPresenter);
                case TextFilter _: return typeof(TextFilterPresenter);
                case NumericFilter _: return typeof(NumericFilterPresenter);
                case DateFilter _: return typeof(DateFilterPresenter);
            }
            return null;
        }

        public void Dispose()
        {
            if (_filterAutoGenerating != null)
                _model.FilterAutoGenerating -= _filterAutoGenerating;
            _model.Dispose();
        }
    }
}
