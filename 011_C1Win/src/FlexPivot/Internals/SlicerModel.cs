/*
 * Keeps a slicer's list of filter items in step with one pivot field, reached through a field
 * filter adapter. OnDataSourceChanged reads the adapter's values and groups them by formatted
 * text. It merges the result into a binding list in place, raising ShowValuesChanging before the
 * first edit and ShowValuesChanged plus Changed after it. Check state flows both ways:
 * UpdateDataSource writes checked values to the adapter's ShowValues, and adapter property changes
 * call OnShowValuesUpdated to re-check items. A shared _updating flag keeps these two paths from
 * feeding each other, and a field can be bound by name later, once a data source is set and
 * EndInit has run.
 */
namespace C1.Win.FlexPivot.Internals
{
    using C1.PivotEngine;
    using C1.Win.TreeView;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Linq;

    internal sealed class SlicerModel : ISlicerViewModel, IDisposable
    {
        #region Fields

        private bool _disposed;
        /// <summary>
        /// Storage behind BindingSource; code that must not raise per-item list notifications, such
        /// as SetField's clear, edits it directly.
        /// </summary>
        private readonly List<ItemModel> _backingList;
        private C1FlexPivotPanel _dataSource;
        private PivotField _field;
        private bool _multiSelect;
        private bool _showHeader;
        private bool _showMultiSelect;
        private bool _showSort;
        private bool _showClear;
        private bool _showCheckBoxes;
        private SortOrder _sortOrder;
        private bool _showSelectAll;
        /// <summary>
        /// Name of the wanted field, kept even while no field is bound so that ConnectField or the
        /// DataSource setter can resolve it later; empty means none.
        /// </summary>
        private string _fieldName = "";
        /// <summary>
        /// True while the model is itself rebuilding items or pushing values to the adapter; it
        /// blocks re-entry from adapter events and makes SelectionMode report MultiCheckBox.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Set only for the span of OnChanged raised by a setting change, so handlers reading
        /// SelectionMode then get MultiCheckBox rather than MultiSimple.
        /// </summary>
        private bool _isExtendedSelection;
        private readonly IFlexPivotFieldFilterAdapter _fieldAdapter;
        /// <summary>
        /// While true, DataSource and FieldName only store their values and skip field resolution
        /// until EndInit.
        /// </summary>
        private bool _initializing;

        #endregion Fields

        #region Constructors

        public SlicerModel(IFormatProvider formatProvider, IFlexPivotFieldFilterAdapter fieldAdapter)
        {
            FormatProvider = formatProvider;
            _fieldAdapter = fieldAdapter;
            _backingList = new List<ItemModel>();
            // BindingSource must exist before the first OnDataSourceChanged, which fills it;
            // adapter events are attached only after that first fill.
            BindingSource = new BindingList<ItemModel>(_backingList);
            OnDataSourceChanged();
            AttachFieldEvents();
        }

        #endregion Constructors

        private void OnDataSourceChanged(bool forceOnChanged = false)
        {
            Dictionary<object, bool> values = _fieldAdapter.GetListBoxValues(SortOrder);

            if (values is null)
                return;

            // Raw values whose formatted text is equal collapse into one item holding all of them;
            // it is checked if any of them is, since Max over 0/1 yields 1 when at least one is
            // true, e.g. two keys shown as "1" with true and false give one checked item.
            var list = values.GroupBy(x => _fieldAdapter.GetFormattedFilterValue(x.Key, FormatProvider), v => new { Value = v.Key, Checked = v.Value }, (text, values) =>
               new ItemModel(values.Select(val => val.Value).Distinct().ToArray(),
               text,
               Convert.ToBoolean(values.Max(x => Convert.ToInt32(x.Checked))))).ToArray();

            // An empty result keeps the current items rather than blanking a filled list; SetField
            // clears the list first, so a field change still empties it.
            if (_backingList.Count > 0 && list.Length == 0)
            {
                return;
            }

            bool hasChange = false;

            BeginDataUpdate();

            // Removal runs from the end so indexes not yet visited stay valid, and leaves at most
            // list.Length items for the in-place pass below.
            for (int i = _backingList.Count - 1; i >= list.Length; i--)
            {
                if (!hasChange)
                {
                    OnShowValuesChanging();
                    hasChange = true;
                }
                BindingSource.RemoveAt(i);
            }

            for (int i = 0; i < _backingList.Count; i++)
            {
                // Items are updated in place and only when they differ, so bound controls keep
                // their rows and see one ResetItem per changed position.
                if (!_backingList[i].SameTo(list[i]))
                {
                    if (!hasChange)
                    {
                        OnShowValuesChanging();
                        hasChange = true;
                    }
                    BindingSource[i].CopyFrom(list[i]);
                    BindingSource.ResetItem(i);
                }
            }

            for (int i = _backingList.Count; i < list.Length; i++)
            {
                if (!hasChange)
                {
                    OnShowValuesChanging();
                    hasChange = true;
                }
                BindingSource.Add(list[i]);
            }

            // forceOnChanged lets SetField announce the unbinding of a field even when the rebuilt
            // list shows no difference.
            if (hasChange || forceOnChanged == true)
            {
                OnShowValuesChanged();
                OnChanged();
            }

            EndDataUpdate();
        }

        #region Methods

        #region Events
        public event EventHandler Changed;
        public event EventHandler ShowValuesChanging;
        public event EventHandler ShowValuesChanged;

        private void OnChanged()
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void OnShowValuesChanging()
        {
            ShowValuesChanging?.Invoke(this, new EventArgs());
        }

        private void OnShowValuesChanged()
        {
            ShowValuesChanged?.Invoke(this, new EventArgs());
        }

        #endregion Events

        private void BeginDataUpdate()
        {
            _updating = true;
        }

        private void EndDataUpdate()
        {
            _updating = false;
        }

        /// <summary>
        /// Re-derives each item's Checked flag from the adapter's ShowValues; skipped while the
        /// model is itself writing to the adapter, so its own update is not echoed back.
        /// </summary>
        private void OnShowValuesUpdated()
        {
            if (_updating)
                return;

            BeginDataUpdate();
            OnShowValuesChanging();

            var showValues = _fieldAdapter.ShowValues;
            // A null ShowValues means no filter, so every item becomes checked.
            if (showValues == null)
            {
                foreach (ItemModel item in BindingSource)
                {
                    if (item.Checked is false)
                    {
                        item.Checked = true;
                        BindingSource.ResetItem(BindingSource.IndexOf(item));
                    }
                }
            }
            else
            {
                foreach (ItemModel item in BindingSource)
                {
                    // An item with several raw values counts as shown if any one of them is in
                    // ShowValues.
                    var checkedValue = item.Values.Any(x => showValues.Contains(x));

                    if (item.Checked != checkedValue)
                    {
                        item.Checked = checkedValue;
                        BindingSource.ResetItem(BindingSource.IndexOf(item));
                    }
                }
            }

            OnShowValuesChanged();

            EndDataUpdate();
        }

        #endregion Methods

        #region Properties

        #region Public Properties

        public bool AreAllChecked
        {
            get
            {
                // Also true for an empty list, since both counts are zero.
                return BindingSource.Count == BindingSource.Where(x => x.Checked).Count();
            }
        }

        public C1FlexPivotPanel DataSource
        {
            get => _dataSource;
            // Outside initialization, a field from another pivot engine is dropped, then a stored
            // field name is bound if the new engine has such a field; setting null forgets the
            // name as well.
            set
            {
                if (ReferenceEquals(_dataSource, value) is false)
                {
                    if (_initializing is false)
                    {
                        if (value != null)
                        {
                            if (_field != null && ReferenceEquals(_field.PivotEngine, value.PivotEngine) is false)
                            {
                                SetField(null);
                            }
                            // delay initialize field until got _dataSource
                            if (_fieldName != "" && value.PivotEngine.Fields.Any(x => x.Name == _fieldName))
                                SetField(value.PivotEngine.Fields[_fieldName]);
                        }
                        else
                        {
                            _fieldName = "";
                            SetField(null);
                        }
                    }
                    _dataSource = value;
                }
            }
        }

        public PivotField Field
        {
            get => _field;
            // Binding a field from another engine than the current data source's drops the data
            // source reference without touching the field, and the field's name is stored for
            // later rebinding.
            set
            {
                if (ReferenceEquals(_field, value) is false)
                {
                    if (value != null)
                    {
                        if (!ReferenceEquals(_dataSource?.PivotEngine, value.PivotEngine))
                        {
                            _dataSource = null;
                        }
                        _fieldName = value.Name;
                    }
                    else
                    {
                        _fieldName = "";
                    }
                    SetField(value);
                }
            }
        }

        private void SetField(PivotField field)
        {
            // True only when a bound field is being released, so listeners hear Changed even if
            // both old and new lists are empty.
            bool forceOnChanged = _field != null && field == null;
            _field = field;
            _fieldAdapter.SetField(field);
            // The list is cleared and the bindings reset before rebuilding, so the merge in
            // OnDataSourceChanged adds every item afresh instead of diffing against the old
            // field's items.
            _backingList.Clear();
            BindingSource.ResetBindings();
            OnDataSourceChanged(forceOnChanged);
        }

        public string FieldName
        {
            get => _fieldName;
            set
            {
                if (_fieldName != value)
                {
                    // Only the name is kept and a bound field let go; the field is resolved later
                    // by ConnectField once a data source is set and initialization is over.
                    _fieldName = value;
                    if (_field != null)
                    {
                        SetField(null);
                    }
                    if (_initializing is false)
                    {
                        ConnectField();
                    }
                }
            }
        }

        #endregion Public Properties

        #region ISlicer Interface Implementation

        public bool MultiSelect
        {
            get => _multiSelect;
            set
            {
                if (_multiSelect != value)
                {
                    _multiSelect = value;
                    // The flag is raised only around OnChanged so Changed handlers that read
                    // SelectionMode see MultiCheckBox while the setting changes; the same pattern
                    // repeats in the other setters below.
                    _isExtendedSelection = true;
                    OnChanged();
                    _isExtendedSelection = false;
                }
            }
        }

        /// <summary>
        /// MultiSelect wins with ExtendedCheckBox; otherwise MultiCheckBox while the model is
        /// updating or a setting is changing, and MultiSimple at rest.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get
            {
                if (MultiSelect)
                {
                    return SelectionMode.ExtendedCheckBox;
                }

                if (_updating || _isExtendedSelection)
                {
                    return SelectionMode.MultiCheckBox;
                }

                return SelectionMode.MultiSimple;
            }
        }

        public bool ShowHeader
        {
            get => _showHeader;
            set
            {
                if (_showHeader != value)
                {
                    _showHeader = value;
                    _isExtendedSelection = true;
                    OnChanged();
                    _isExtendedSelection = false;
                }
            }
        }

        public bool ShowMultiSelect
        {
            get => _showMultiSelect;
            set
            {
                if (_showMultiSelect != value)
                {
                    _showMultiSelect = value;
                    _isExtendedSelection = true;
                    OnChanged();
                    _isExtendedSelection = false;
                }
            }
        }

        public bool ShowSort
        {
            get => _showSort;
            set
            {
                if (_showSort != value)
                {
                    _showSort = value;
                    _isExtendedSelection = true;
                    OnChanged();
                    _isExtendedSelection = false;
                }
            }
        }

        public bool ShowClear
        {
            get => _showClear;
            set
            {
                if (_showClear != value)
                {
                    _showClear = value;
                    _isExtendedSelection = true;
                    OnChanged();
                    _isExtendedSelection = false;
                }
            }
        }

        public bool ShowCheckBoxes
        {
            get => _showCheckBoxes;
            set
            {
                if (_showCheckBoxes != value)
                {
                    _showCheckBoxes = value;
                    _isExtendedSelection = true;
                    OnChanged();
                    _isExtendedSelection = false;
                }
            }
        }

        public SortOrder SortOrder
        {
            get => _sortOrder;
            set
            {
                if (_sortOrder != value)
                {
                    _sortOrder = value;
                    // The adapter returns values in the requested order, so the list is rebuilt
                    // before Changed tells the view to redraw the sort image.
                    OnDataSourceChanged();
                    _isExtendedSelection = true;
                    OnChanged();
                    _isExtendedSelection = false;
                }
            }
        }

        public bool ShowSelectAll
        {
            get => _showSelectAll;
            set
            {
                if (_showSelectAll != value)
                {
                    _showSelectAll = value;
                    _isExtendedSelection = true;
                    OnChanged();
                    _isExtendedSelection = false;
                }
            }
        }

        public string Text => _fieldAdapter?.Caption;

        public BindingList<ItemModel> BindingSource { get; }

        public IFormatProvider FormatProvider { get; set; }

        /// <summary>
        /// Clearing ShowValues removes the filter; the adapter's resulting change reaches
        /// OnShowValuesUpdated, which checks every item.
        /// </summary>
        public void SelectAll()
        {
            _fieldAdapter.BeginUpdate();
            _fieldAdapter.ShowValues = null;
            _fieldAdapter.EndUpdate();
        }

        public void ToggleSort()
        {
            // Descending turns to Ascending, and any other order, including an unset one, turns to
            // Descending.
            if (SortOrder == SortOrder.Descending)
            {
                SortOrder = SortOrder.Ascending;
            }
            else
            {
                SortOrder = SortOrder.Descending;
            }

            OnDataSourceChanged();
        }

        public void ToggleMultiSelect()
        {
            // Flipping inside the updating span makes Changed handlers read MultiCheckBox rather
            // than MultiSimple when multi-select is turned off.
            BeginDataUpdate();
            MultiSelect = !MultiSelect;
            EndDataUpdate();
            OnDataSourceChanged();
        }

        #endregion ISlicer Interface Implementation

        #region IDisposable Implementation
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    DetachFieldEvents();
                }
                _disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        internal void BeginInit()
        {
            _initializing = true;
        }

        internal void EndInit()
        {
            // Resolves a field name stored during initialization once the data source is also
            // known.
            _initializing = false;
            ConnectField();
        }

        private void ConnectField()
        {
            // Runs only when no field is bound, a data source exists and a name is stored; a name
            // missing from the engine yields null, which leaves the slicer unbound.
            if (_field == null && _dataSource != null && _fieldName != "")
            {
                SetField(_dataSource.PivotEngine.Fields.FirstOrDefault(x => x.Name == _fieldName));
            }
        }

        #endregion

        private void AttachFieldEvents()
        {
            if (_fieldAdapter != null)
            {
                _fieldAdapter.PropertyChanged += _fieldAdapter_PropertyChanged; ;
                _fieldAdapter.EngineUpdateCompleted += _fieldAdapter_EngineUpdateCompleted; ;
            }
        }

        private void DetachFieldEvents()
        {
            if (_fieldAdapter != null)
            {
                _fieldAdapter.PropertyChanged -= _fieldAdapter_PropertyChanged; ;
                _fieldAdapter.EngineUpdateCompleted -= _fieldAdapter_EngineUpdateCompleted; ;
            }
        }

        private void _fieldAdapter_EngineUpdateCompleted(object sender, EventArgs e)
        {
            OnDataSourceChanged();
        }

        private void _fieldAdapter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A Filter change is ignored while the model itself is updating the adapter, but a
            // ShowValues change always re-syncs the check marks; a Caption change raises Changed
            // so the header text is refreshed.
            if (e.PropertyName == "ShowValues" || (e.PropertyName == "Filter" && _updating is false))
            {
                OnShowValuesUpdated();
            }
            else if (e.PropertyName == "Caption")
            {
                OnChanged();
            }
        }

        /// <summary>
        /// Writes the current check marks back as the adapter's filter; ignored while a rebuild or
        /// sync is running, so those paths cannot trigger it.
        /// </summary>
        public void UpdateDataSource()
        {
            if (_updating)
                return;

            // Raw values of checked items, without duplicates; with nothing checked this is an
            // empty array.
            object[] showValues = _backingList.Where(x => x.Checked).SelectMany(x => x.Values).Distinct().ToArray();

            // When every item is checked, or the list is empty, null is sent so the field is
            // unfiltered instead of limited to an explicit list.
            if (_backingList.All(x => x.Checked))
            {
                showValues = null;
            }

            // The model's flag is raised around the adapter update so the adapter's echoing
            // property changes do not re-run OnShowValuesUpdated.
            BeginDataUpdate();
            _fieldAdapter.BeginUpdate();

            _fieldAdapter.ShowValues = showValues;

            _fieldAdapter.EndUpdate();
            EndDataUpdate();
        }
    }
}
