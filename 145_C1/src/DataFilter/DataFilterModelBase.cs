/*
 * Keeps a collection of filters bound to a data source and turns their state into one filter
 * applied to that source. Setting ItemsSource wraps the source in a data collection when needed,
 * recalculates checklist summaries, hooks the collection's events and regenerates automatic
 * filters from the item type's properties. The kind of filter for each property comes from an
 * initializer that a subclass supplies. Each filter added to Filters gets value and property
 * handlers, and a value change can trigger ApplyFilterAsync, which ANDs the applied filters'
 * expressions and raises FilterChanging before filtering or clearing. ISupportInitialize holds
 * filter generation back until EndInit.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Threading.Tasks;
using C1.DataCollection;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace C1.DataFilter
{

    /// <summary>
    /// Subclasses choose the filter kind for each property through GetFilterInitializer, and may
    /// override how summaries and item values are read.
    /// </summary>
    internal abstract class DataFilterModelBase : IDisposable, INotifyPropertyChanged, ISupportInitialize
    {
        // filtering for ItemsSource
        private IEnumerable _itemsSource;
        private bool _showClearFilterButtons;

        private bool _autoGenerateFilters;

        /// <summary>
        /// Either the source itself, when it already is an IDataCollection&lt;object&gt;, or a
        /// wrapper created around it; filtering, summaries and View all go through it.
        /// </summary>
        private IDataCollection<object> _dataCollection;
        private AutoWidthMode _autoWidthMode;

        /// <summary>
        /// True by default, so a filter value change filters the data at once unless this is turned
        /// off.
        /// </summary>
        private bool _autoApply = true;

        private string _headerText = string.Empty;

        /// <summary>
        /// Set between BeginInit and EndInit; GenerateFilters returns at once while it is set, so
        /// setting ItemsSource or AutoGenerateFilters during initialization generates nothing until
        /// EndInit.
        /// </summary>
        private bool _initilizing;

        /// <summary>
        /// True from FilterChanging until the collection reports FilterChanged; while it is set,
        /// DataCollection_CollectionChanged does not recompute summaries for the changes a filter
        /// pass makes.
        /// </summary>
        private bool _filtering = false;

        /// <summary>
        /// The handlers are hooked before any filter can be added, so every filter added later gets
        /// its value and summary handlers through Filters_CollectionChanged.
        /// </summary>
        protected DataFilterModelBase()
        {
            Filters = new FilterCollection();
            Filters.CollectionChanged += Filters_CollectionChanged;
            Filters.CollectionResetting += Filters_CollectionResetting;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only unhooks events: those on the data collection, those on Filters and those on each
        /// filter still in it; nothing is disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveDataCollectionHandlers();
                Filters.CollectionChanged -= Filters_CollectionChanged;
                Filters.CollectionResetting -= Filters_CollectionResetting;
                ClearFiltersHandlers();
            }
        }

        public FilterCollection Filters { get; }

        public bool ShowClearFilterButtons
        {
            get { return _showClearFilterButtons; }
            set
            {
                SetField(ref _showClearFilterButtons, value);
            }
        }

        public bool AutoGenerateFilters
        {
            get { return _autoGenerateFilters; }
            set
            {
                // SetField returns true only on a real change, so filters are generated once when
                // the flag turns from false to true; turning it off leaves existing filters in
                // place.
                if (SetField(ref _autoGenerateFilters, value))
                {
                    if (value) GenerateFilters(false);
                }
            }
        }

        public virtual IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Reference comparison: assigning the same source again does nothing, so no
                // filters are regenerated.
                if (value != _itemsSource)
                {
                    _itemsSource = value;

                    // Handlers must come off the old collection before _dataCollection is
                    // replaced, or that collection would keep calling into this model.
                    RemoveDataCollectionHandlers();
                    if (ItemsSource is IDataCollection<object>)
                    {
                        _dataCollection = (ItemsSource as IDataCollection<object>);
                    }
                    else if (ItemsSource != null)
                    {
                        // Filters on the caller's thread: ApplyFilter waits for it there (on the UI thread a worker's continuation would wait for ApplyFilter).
                        _dataCollection = new C1FilterDataCollection<object>(ItemsSource) { RunSynchronously = true };
                    }
                    // Recalculates the summaries of filters already present against the new data,
                    // before generation replaces the generated ones.
                    UpdateSummaries();

                    if (_dataCollection != null)
                    {
                        _dataCollection.AttachFilterChanged(ItemsSource_FilterChanged);
                        _dataCollection.CollectionChanged += DataCollection_CollectionChanged;
                    }


                    // GenerateFilters still does nothing unless AutoGenerateFilters is on,
                    // DesignMode is off and a collection exists; a null source clears every
                    // filter, hand-added ones included.
                    if (_itemsSource != null)
                    {
                        GenerateFilters(false);
                    }
                    else
                    {
                        Filters.Clear();
                    }
                    OnPropertyChanged();
                }
            }
        }

        public bool AutoApply
        {
            get { return _autoApply; }
            set
            {
                SetField(ref _autoApply, value);
            }
        }

        public AutoWidthMode AutoWidthMode
        {
            get { return _autoWidthMode; }
            set
            {
                SetField(ref _autoWidthMode, value);
            }
        }

        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                SetField(ref _headerText, value);
            }
        }

        /// <summary>
        /// The data collection as a read-only list; null until a source has been set.
        /// </summary>
        public IReadOnlyList<object> View {
            get { return _dataCollection; }
        }

        public bool DesignMode { get; set; }
        /// <summary>
        /// Both the raw source and its data collection must exist before filters are generated or
        /// applied.
        /// </summary>
        private bool HasSource { get { return _itemsSource != null && _dataCollection != null; } }

        /// <summary>
        /// Runs before Clear removes the items, because the Reset notice that follows carries no
        /// OldItems, and the handlers could not be detached then.
        /// </summary>
        private void Filters_CollectionResetting(object sender, EventArgs e)
        {
            ClearFiltersHandlers();
        }

        private void Filters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add and Replace recalculate summaries so new checklist filters show values at once;
            // Remove needs no recalculation. Reset is handled by Filters_CollectionResetting, and
            // Move changes nothing.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var filter in e.NewItems.Cast<Filter>())
                    {
                        AddFilterHandlers(filter);
                    }
                    UpdateSummaries();
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var filter in e.OldItems.Cast<Filter>())
                    {
                        RemoveFilterHandlers(filter);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    foreach (var filter in e.OldItems.Cast<Filter>())
                    {
                        RemoveFilterHandlers(filter);
                    }
                    foreach (var filter in e.NewItems.Cast<Filter>())
                    {
                        AddFilterHandlers(filter);
                    }
                    UpdateSummaries();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Async void because it is an event handler. FilterValueChanged is raised for every
        /// change, but filtering runs only when AutoApply is on and the filter asked for it through
        /// e.ApplyFilter.
        /// </summary>
        private async void Filter_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            OnFilterValueChanged(new FilterChangedEventArgs((Filter)sender));
            if (AutoApply && e.ApplyFilter)
            {
                await ApplyFilterAsync();
            }
        }

        private void ItemsSource_FilterChanged(object sender, EventArgs e)
        {
            OnFilterChanged(e);
        }

        /// <summary>
        /// Only AggregateType and PropertyName change the computed values; Label and CustomFormat
        /// change only the text, so they need no recalculation.
        /// </summary>
        private void FilterSummary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var filter = sender as FilterSummary;
            if (e.PropertyName == "AggregateType" || e.PropertyName == "PropertyName")
            {
                UpdateSummary(filter.Owner);
            }
        }

        private void DataCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_filtering == false)
            {
                UpdateSummaries();
            }
        }
        /// <summary>
        /// A checklist filter's summary values live on its items, so a new Items list is
        /// recalculated at once; other filters and properties are ignored.
        /// </summary>
        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ChecklistFilterBase filter)
            {
                if (e.PropertyName == nameof(ChecklistFilterBase.Items))
                {
                    UpdateSummary(filter);
                }
            }
        }

        public event EventHandler<FilterAutoGeneratingEventArgs> FilterAutoGenerating;
        protected void OnFilterAutoGenerating(FilterAutoGeneratingEventArgs e)
        {
            FilterAutoGenerating?.Invoke(this, e);
        }

        public event EventHandler<FilterChangedEventArgs> FilterValueChanged;
        protected void OnFilterValueChanged(FilterChangedEventArgs e)
        {
            FilterValueChanged?.Invoke(this, e);
        }

        public event EventHandler<CancelEventArgs> FilterChanging;
        protected void OnFilterChanging(CancelEventArgs e)
        {
            // Marks the start of a filter pass; the flag is cleared when the collection raises
            // FilterChanged, which reaches OnFilterChanged through ItemsSource_FilterChanged.
            _filtering = true;
            FilterChanging?.Invoke(this, e);
        }

        public event EventHandler FilterChanged;
        protected void OnFilterChanged(EventArgs e)
        {
            _filtering = false;
            FilterChanged?.Invoke(this, e);
        }

        public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;
        protected void OnBeforeTooltipShow(BeforeTooltipShowEventArgs e)
        {
            BeforeTooltipShow?.Invoke(this, e);
        }

        /// <summary>
        /// Lets other classes in the assembly raise the event, since OnBeforeTooltipShow is
        /// protected.
        /// </summary>
        internal void RaiseBeforeTooltipShow(BeforeTooltipShowEventArgs e) => OnBeforeTooltipShow(e);

        protected void UpdateSummaries()
        {
            foreach (var filter in Filters)
            {
                UpdateSummary(filter);
            }
        }
        /// <summary>
        /// Only checklist filters with HasSummary get values; every other filter kind is skipped.
        /// </summary>
        private void UpdateSummary(Filter filter)
        {
            if (filter is ChecklistFilterBase checklistFilter && checklistFilter.HasSummary)
            {
                UpdateCheckListSummary(checklistFilter);
            }
        }

        /// <summary>
        /// Looks up the filter's property and the summary property on the item type, with
        /// Nullable&lt;T&gt; unwrapped. An empty FilterSummary.PropertyName means the filtered
        /// property itself is aggregated. If either name is not found on the type, nothing is
        /// computed and no event is raised.
        /// </summary>
        protected virtual void UpdateCheckListSummary(ChecklistFilterBase filter)
        {
            if (_dataCollection == null) return;
            var type = _dataCollection.GetItemType().GetUnderlyingOrOriginType();
            var pi = type.GetProperty(filter.PropertyName);
            var piSummary = type.GetProperty(string.IsNullOrEmpty(filter.FilterSummary.PropertyName) ? filter.PropertyName : filter.FilterSummary.PropertyName);

            if (pi != null && piSummary != null)
            {
                var source = _dataCollection.GetSource().Cast<object>();
                foreach (var item in filter.Items)
                {
                    // For each checklist item, selects the source rows whose property equals the
                    // item's value; an item with a null Value matches nothing. For example, items
                    // A and B over rows A, A, B give a Count of 2 and 1.
                    var itemsForEvaluate = source.Where(x => item.Value != null && item.Value.Equals(GetItemValue(pi, x)));
                    // AggregateType.None has no case, so SummaryValue keeps whatever value it had
                    // before.
                    switch (filter.FilterSummary.AggregateType)
                    {
                        case AggregateType.Count:
                            item.SummaryValue = itemsForEvaluate.Count();
                            break;
                        case AggregateType.Min:
                            // Min and Max compare the raw values with the default comparer, so the
                            // summary property's type must be comparable.
                            item.SummaryValue = itemsForEvaluate.Min(x => GetItemValue(piSummary, x));
                            break;
                        case AggregateType.Max:
                            item.SummaryValue = itemsForEvaluate.Max(x => GetItemValue(piSummary, x));
                            break;
                        case AggregateType.Sum:
                            item.SummaryValue = itemsForEvaluate.Sum(x => GetItemValue(piSummary, x) as double?);
                            break;
                    }
                }
                // Raised once after all items are updated, not once per item.
                filter.RaiseSummaryValueChanged();
            }
        }

        /// <summary>
        /// The single point through which summaries read item values, so a subclass can change how
        /// values are obtained.
        /// </summary>
        protected virtual object GetItemValue(PropertyInfo pi, object item)
        {
            return pi.GetValue(item);
        }

        public void ExpandAll()
        {
            foreach (var filter in Filters)
            {
                filter.Expanded = true;
            }
        }
        public void CollapseAll()
        {
            foreach (var filter in Filters)
            {
                filter.Expanded = false;
            }
        }

        /// <summary>
        /// Joins the expressions of applied filters with And and leaves out filters whose
        /// expression yields null. When none remain the result is null, meaning no filter.
        /// </summary>
        public FilterExpression GetFilterExpression()
        {
            return Expression.GetFilterExpression(FilterCombination.And,
                Filters.Where(x => x.IsApplied)
                .Select(x => x.Expression.GetExpression())
                .Where(x => x != null)
                .ToList());
        }

        public async Task ApplyFilterAsync()
        {
            // With no source, or in design mode, nothing happens and no events are raised.
            if (HasSource && !DesignMode)
            {
                var expression = GetFilterExpression();
                var cancelArgs = new CancelEventArgs();
                
                if (expression == null && _dataCollection.GetFilterExpression() != null) // for clearing filter,
                                                                                         // judge filter expression exists or not for fulfill performance requirements
                {
                    // FilterChanging is raised before either change, so a handler can set Cancel
                    // and keep the current filter in place.
                    OnFilterChanging(cancelArgs);
                    if (!cancelArgs.Cancel)
                    {
                        await _dataCollection.RemoveFilterAsync();
                    }
                }
                else if (_dataCollection.CanFilter(expression))
                {
                    OnFilterChanging(cancelArgs);
                    if (!cancelArgs.Cancel)
                    {
                        await _dataCollection.FilterAsync(expression);
                    }
                }
            }
        }

        /// <summary>
        /// Blocks until ApplyFilterAsync finishes; Task.Wait wraps any failure in an
        /// AggregateException.
        /// </summary>
        public void ApplyFilter()
        {
            ApplyFilterAsync().Wait();
        }

        /// <summary>
        /// Hands restored expressions back to filters by property name. An OperationExpression goes
        /// to the filter for its PropertyName, and a CombinationExpression goes to the filter named
        /// by its first child, which must be an OperationExpression. Expressions with no matching
        /// filter are ignored, and a later expression for the same property overwrites an earlier
        /// one.
        /// </summary>
        protected void SetExpressions(List<Expression> expressions)
        {
            foreach (var expression in expressions)
            {
                if (expression is OperationExpression operationExpression)
                {
                    var filter = Filters.FirstOrDefault(x => x.PropertyName == operationExpression.PropertyName);
                    if (filter != null)
                    {
                        filter.Expression = operationExpression;
                    }
                }
                if (expression is CombinationExpression combinationExpression)
                {
                    // An empty combination names no property and is skipped.
                    if (combinationExpression.Expressions.Count > 0)
                    {
                        var filter = Filters.FirstOrDefault(x => x.PropertyName == ((OperationExpression)combinationExpression.Expressions[0]).PropertyName);
                        if (filter != null)
                        {
                            filter.Expression = combinationExpression;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null when there is no data collection; GenerateFilters then stops after removing the old
        /// generated filters.
        /// </summary>
        protected virtual PropertyDescriptorCollection GetSourceProperties()
        {
            if (_dataCollection != null)
            {
                return TypeDescriptor.GetProperties(_dataCollection.GetItemType());
            }
            return null;
        }

        /// <summary>
        /// Setting forced bypasses AutoGenerateFilters and DesignMode, but a source is still
        /// needed.
        /// </summary>
        public void GenerateFilters(bool forced = false)
        {
            if(_initilizing) return;

            if (((AutoGenerateFilters && !DesignMode) || forced) && HasSource)
            {
                foreach (var filter in Filters.Where(filter => filter.IsAutoGenerated).ToList())
                {
                    Filters.Remove(filter);
                }

                var properties = GetSourceProperties();
                if (properties == null) return;

                foreach (PropertyDescriptor property in properties)
                {
                    var initializer = GetFilterInitializer(property);
                    // Properties the initializer cannot map, such as non-browsable ones or ones of
                    // unsupported types, get no filter.
                    if (!initializer.WrongFilter)
                    {
                        InitializeFilterItems(initializer.Filter, property);
                        var args = new FilterAutoGeneratingEventArgs(property, initializer.Filter);
                        // A handler may cancel the filter or replace it through args.Filter;
                        // whatever is left in args.Filter is what gets added, and adding it
                        // attaches its handlers.
                        OnFilterAutoGenerating(args);
                        if (!args.Cancel)
                        {
                            Filters.Add(args.Filter);
                        }
                    }
                }
            }
        }
        protected abstract FilterInitializerBase GetFilterInitializer(PropertyDescriptor property);
        /// <summary>
        /// A checklist filter is filled from the whole source: both member paths point at the
        /// property while SetItems reads the items, and both are left empty afterwards.
        /// </summary>
        private void InitializeFilterItems(Filter filter, PropertyDescriptor property)
        {
            if (filter is ChecklistFilterBase checklistFilter)
            {
                checklistFilter.ValueMemberPath = property.Name;
                checklistFilter.DisplayMemberPath = property.Name;
                checklistFilter.SetItems(ItemsSource);
                checklistFilter.DisplayMemberPath = string.Empty;
                checklistFilter.ValueMemberPath = string.Empty;
            }
        }

        private void ClearFiltersHandlers()
        {
            foreach (var filter in Filters)
            {
                RemoveFilterHandlers(filter);
            }
        }

        private void RemoveDataCollectionHandlers()
        {
            if (_dataCollection != null)
            {
                _dataCollection.DetachFilterChanged(ItemsSource_FilterChanged);
                _dataCollection.CollectionChanged -= DataCollection_CollectionChanged;
            }
        }

        private void AddFilterHandlers(Filter filter)
        {
            filter.ValueChanged += Filter_ValueChanged;
            filter.PropertyChanged += Filter_PropertyChanged;
            if (filter is FilterWithSummary filterWithSummary)
            {
                filterWithSummary.FilterSummary.PropertyChanged += FilterSummary_PropertyChanged;
            }
        }

        private void RemoveFilterHandlers(Filter filter)
        {
            filter.ValueChanged -= Filter_ValueChanged;
            filter.PropertyChanged -= Filter_PropertyChanged;
            if (filter is FilterWithSummary filterWithSummary)
            {
                filterWithSummary.FilterSummary.PropertyChanged -= FilterSummary_PropertyChanged;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters need not pass it.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when the default equality comparer finds the value
        /// unchanged; callers use the result to run extra work only on real changes.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #region ISupportInitialize

        void ISupportInitialize.BeginInit()
        {
            _initilizing = true;
        }

        /// <summary>
        /// Runs the generation that was skipped during initialization, with forced false, so
        /// AutoGenerateFilters still decides.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            _initilizing = false;
            GenerateFilters();
        }

        #endregion ISupportInitialize
    }

    /// <summary>
    /// Raised once per generated filter; setting Cancel drops that filter.
    /// </summary>
    public class FilterAutoGeneratingEventArgs : CancelEventArgs
    {
        public FilterAutoGeneratingEventArgs(PropertyDescriptor property, Filter filter)
        {
            Property = property;
            Filter = filter;
        }

        public PropertyDescriptor Property { get; }
        public Filter Filter { get; set; }
    }

    public class FilterChangedEventArgs : EventArgs
    {
        public FilterChangedEventArgs(Filter filter)
        {
            Filter = filter;
        }

        public Filter Filter { get; }
    }

    public class BeforeTooltipShowEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Value starts as an empty string but the constructor always overwrites it; ToolTip is the
        /// text a handler can set.
        /// </summary>
        public object Value { get; private set; } = string.Empty;
        public string ToolTip { get; set; } = string.Empty;
        public Filter Filter { get; private set; }

        internal BeforeTooltipShowEventArgs(Filter filter, object value)
        {
            Value = value;
            Filter = filter;
        }
    }

    /// <summary>
    /// Says whether this change should apply the filter; AutoApply must also be on for that to
    /// happen.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        public bool ApplyFilter { get; set; }
    }

    public class ItemPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public ItemPropertyChangedEventArgs(string propertyName) : base(propertyName)
        {
        }

        public bool ApplyFilter { get; set; }
    }
}
