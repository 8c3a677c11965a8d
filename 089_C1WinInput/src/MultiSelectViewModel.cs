/*
 * Links a main check list of items, a second check list used for auto-suggest, and a tag editor.
 * The auto-suggest list mirrors the main list's items by position, and a pick in it selects the
 * matching main item. Selection and item-value changes in the main list are re-raised as
 * CollectionChanged and ValueChanged. The tag methods push tag edits into the main list's
 * selection. The _fromCheckList and _fromTagEditor flags stop a change from echoing back to the
 * side it came from. Display settings are stored here and announced through PropertyChanged.
 */
using C1.Win.TreeView;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Input
{
    internal class MultiSelectViewModel : INotifyPropertyChanged, INotifyCollectionChanged, IDisposable
    {
        #region Fields
        private AutoCompleteMode _autoCompleteMode;
        private AutoSuggestMode _autoSuggestMode;
        /// <summary>
        /// Kept aligned by position with _checkList.Items by Items_CollectionChanged.
        /// AutoSuggestCheckList_SelectedItems_CollectionChanged relies on that alignment to map a
        /// pick to a main item.
        /// </summary>
        private MultiSelectList _autoSuggestCheckList;
        private MultiSelectList _checkList;
        private DisplayMode _displayMode;
        /// <summary>
        /// True while a main-list change is being re-raised to listeners. Tag methods called during
        /// that time return without touching the list.
        /// </summary>
        private bool _fromCheckList;
        /// <summary>
        /// True while a tag edit is being applied to the main list. The selection and value events
        /// that edit triggers are not re-raised.
        /// </summary>
        private bool _fromTagEditor;
        private string _headerFormat = "{count} items selected";
        private int _maxHeaderItems = -1;
        private string _placeholder = "";
        private string _separator = ",";
        private bool _showDropDownButton = true;
        private bool _showRemoveButton = true;
        private bool _tagWrap;
        private string _tagsMemberPath = string.Empty; // tags named path in TagsDataSource object
        private object _tagsDataSource;
        private bool _readOnly;
        #endregion

        public MultiSelectViewModel(MultiSelectList checkList, MultiSelectList autoSuggestCheckList)
        {
            _checkList = checkList;
            // The main list's items, selected items and item values are all observed. For the
            // auto-suggest list only the selection is observed.
            _checkList.Items.CollectionChanged += Items_CollectionChanged;
            _checkList.SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
            _checkList.ItemValueChanged += CheckList_ItemValueChanged;

            _autoSuggestCheckList = autoSuggestCheckList;
            _autoSuggestCheckList.SelectedItems.CollectionChanged += AutoSuggestCheckList_SelectedItems_CollectionChanged;
        }

        public event AutoCompletingEventHandler AutoCompleting;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        internal event EventHandler<C1CheckListEventArgs> ValueChanged;

        #region Properties
        /// <summary>
        /// Unlike the display settings below, changing this raises no PropertyChanged.
        /// HandleAutoCompleting reads it.
        /// </summary>
        public AutoCompleteMode AutoCompleteMode
        {
            get { return _autoCompleteMode; }
            set
            {
                if (_autoCompleteMode != value)
                {
                    _autoCompleteMode = value;
                }
            }
        }

        /// <summary>
        /// Like AutoCompleteMode, this raises no PropertyChanged. HandleAutoCompleting reads it to
        /// choose the filter flag.
        /// </summary>
        public AutoSuggestMode AutoSuggestMode
        {
            get { return _autoSuggestMode; }
            set
            {
                if (_autoSuggestMode != value)
                {
                    _autoSuggestMode = value;
                }
            }
        }

        public DisplayMode DisplayMode
        {
            get { return _displayMode; }
            set
            {
                if (_displayMode != value)
                {
                    _displayMode = value;
                    OnPropertyChanged(nameof(DisplayMode));
                }
            }
        }

        public string HeaderFormat
        {
            get { return _headerFormat; }
            set
            {
                if (_headerFormat != value)
                {
                    _headerFormat = value;
                    OnPropertyChanged(nameof(HeaderFormat));
                }
            }
        }

        public int MaxHeaderItems
        {
            get
            {
                return _maxHeaderItems;
            }
            set
            {
                if (_maxHeaderItems != value)
                {
                    _maxHeaderItems = value;
                    OnPropertyChanged(nameof(MaxHeaderItems));
                }
            }
        }

        public string Placeholder
        {
            get { return _placeholder; }
            set
            {
                if (_placeholder != value)
                {
                    _placeholder = value;
                    OnPropertyChanged(nameof(Placeholder));
                }
            }
        }

        public C1CheckListItem[] SelectedItems
        {
            // Built from the main list's selection each time the property is read.
            get { return _checkList.SelectedItems.ToArray(); }
        }

        public string Separator
        {
            get { return _separator; }
            set
            {
                // Null or empty is rejected with an exception before any comparison. Since the
                // default is a comma, the separator always holds at least one character.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException(C1.Win.Input.MultiSelect.Localization.Strings.SeparatorMustBeNotEmptyString);
                }

                if (_separator != value)
                {
                    _separator = value;
                    OnPropertyChanged(nameof(Separator));
                }
            }
        }

        public bool ShowDropDownButton
        {
            get { return _showDropDownButton; }
            set
            {
                if (value != _showDropDownButton)
                {
                    _showDropDownButton = value;
                    OnPropertyChanged(nameof(ShowDropDownButton));
                }
            }
        }

        public bool ShowRemoveButton
        {
            get { return _showRemoveButton; }
            set
            {
                if (value != _showRemoveButton)
                {
                    _showRemoveButton = value;
                    OnPropertyChanged(nameof(ShowRemoveButton));
                }
            }
        }

        public bool TagWrap
        {
            get { return _tagWrap; }
            set
            {
                if (value != _tagWrap)
                {
                    _tagWrap = value;
                    OnPropertyChanged(nameof(TagWrap));
                }
            }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                if (value != _readOnly)
                {
                    _readOnly = value;
                    OnPropertyChanged(nameof(ReadOnly));
                }
            }
        }

        public string TagsMemberPath
        {
            get
            {
                return _tagsMemberPath;
            }
            set
            {
                if (_tagsMemberPath != value)
                {
                    _tagsMemberPath = value;
                    OnPropertyChanged(nameof(TagsMemberPath));
                }
            }
        }

        public object TagsDataSource
        {
            get
            {
                return _tagsDataSource;
            }
            set
            {
                if (_tagsDataSource != value)
                {
                    _tagsDataSource = value;
                    OnPropertyChanged(nameof(TagsDataSource));
                }
            }
        }

        /// <summary>
        /// Read straight from the main list, so this property has no setter and no change notice.
        /// </summary>
        public C1.Win.TreeView.SelectionMode SelectionMode
        {
            get
            {
                return _checkList.SelectionMode;
            }
        }
        #endregion

        #region Public methods
        public int GetSelectedItemIndex(C1CheckListItem item)
        {
            // IndexOf gives -1 when the item is not selected.
            return _checkList.SelectedItems.IndexOf(item);
        }

        public void AddTagToSelection(string tag)
        {
            // Skipped while a main-list change is being reported, so tags that listeners set in
            // response to that report are not applied back to the list.
            if (!_fromCheckList)
            {
                // The flag brackets the call, so the selection events it triggers are not
                // re-raised as CollectionChanged.
                _fromTagEditor = true;
                _checkList.AddTagToSelection(tag);
                _fromTagEditor = false;
            }
        }

        public void Dispose()
        {
            if (_checkList != null)
            {
                _checkList.SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
            }
        }

        public void HandleAutoCompleting(AutoCompletingEventArgs e)
        {
            // Runs at most once per arguments object, because it sets Handled at the end and a
            // second call with the same object does nothing.
            if (!e.Handled)
            {
                if (!e.Cancel)
                {
                    if (AutoCompleteMode == AutoCompleteMode.Append || AutoCompleteMode == AutoCompleteMode.SuggestAppend)
                    {
                        // Append fills CompleteText with the display text of the item that
                        // FindNotCheckedItem returns for the typed text. With no match,
                        // CompleteText is left as it was.
                        var item = _checkList.FindNotCheckedItem(e.Text, true);
                        if (item != null)
                        {
                            e.CompleteText = item.DisplayText;
                        }
                    }

                    if (AutoCompleteMode == AutoCompleteMode.Suggest || AutoCompleteMode == AutoCompleteMode.SuggestAppend)
                    {
                        // Filters the auto-suggest list against the main items for the typed text.
                        // The last argument is true for the Default and DisplayedOnly modes, and
                        // false for any other mode. When FilterItems returns false, the completion
                        // is canceled.
                        if (!_autoSuggestCheckList.FilterItems(e.Text, _checkList.Items, AutoSuggestMode == AutoSuggestMode.Default || AutoSuggestMode == AutoSuggestMode.DisplayedOnly))
                        {
                            e.Cancel = true;
                        }
                    }
                }

                // The user's handler runs even when the completion was canceled above, and it can
                // still change Cancel or CompleteText.
                OnAutoCompleting(e); // user's handler after internal processing
                e.Handled = true;
            }
        }

        public void RemoveTagFromSelection(string tag)
        {
            if (!_fromCheckList)
            {
                _fromTagEditor = true;
                _checkList.RemoveTagFromSelection(tag);
                _fromTagEditor = false;
            }
        }

        public void ReplaceTagInSelection(string oldTag, string newTag)
        {
            if (!_fromCheckList)
            {
                _fromTagEditor = true;
                _checkList.ReplaceTagInSelection(oldTag, newTag);
                _fromTagEditor = false;
            }
        }

        public void ResetTagsInSelection(string[] tags)
        {
            if (!_fromCheckList)
            {
                _fromTagEditor = true;
                _checkList.ResetTagsInSelection(tags);
                _fromTagEditor = false;
            }
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Moves a pick from the suggestion list over to the main list: the item at the same
        /// position there is selected, and the suggestion is deselected again. For example, picking
        /// the suggestion at index 2 selects main item 2 and leaves the suggestion list with
        /// nothing selected.
        /// </summary>
        private void AutoSuggestCheckList_SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    if (e.NewItems[i] is C1CheckListItem item)
                    {
                        _checkList.Items[_autoSuggestCheckList.Items.IndexOf(item)].Selected = true;
                        // Only Add is acted on, so clearing this selection is not treated as
                        // another pick.
                        item.Selected = false;
                    }
                }
            }
        }

        private void OnAutoCompleting(AutoCompletingEventArgs e)
        {
            AutoCompleting?.Invoke(this, e);
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        private void OnValueChanged(C1CheckListEventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Mirrors each main-list change into the auto-suggest list by value, keeping the two lists
        /// at the same positions.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        // Items are inserted at the same positions as in the main list. For
                        // example, two items added at index 4 land at 4 and 5.
                        _autoSuggestCheckList.Items.Insert(e.NewStartingIndex + i, (e.NewItems[i] as C1CheckListItem).Value);
                    }
                    return;
                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        if (e.OldItems[i] is C1CheckListItem item)
                        {
                            // Removal goes by value rather than by index, and a value that is
                            // already missing is skipped.
                            if (_autoSuggestCheckList.Items.Contains(item.Value))
                            {
                                _autoSuggestCheckList.Items.Remove(item.Value);
                            }
                        }
                    }
                    return;
                case NotifyCollectionChangedAction.Replace:
                    // Only the first new item is copied, at the old starting index.
                    _autoSuggestCheckList.Items[e.OldStartingIndex].Value = (e.NewItems[0] as C1CheckListItem).Value;
                    return;
                case NotifyCollectionChangedAction.Reset:
                    // A reset rebuilds the suggestion list from the main list's current values, in
                    // the same order.
                    _autoSuggestCheckList.Items.Clear();
                    foreach (C1CheckListItem item in _checkList.Items)
                    {
                        _autoSuggestCheckList.Items.Add(item.Value);
                    }
                    return;
            }
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Selection changes caused by a tag edit are not re-raised to listeners.
            if (!_fromTagEditor)
            {
                // Marks the report as coming from the check list, so tag calls made by listeners
                // while handling it return early.
                _fromCheckList = true;
                OnCollectionChanged(e);
                _fromCheckList = false;
            }
        }

        private void CheckList_ItemValueChanged(object sender, C1CheckListEventArgs e)
        {
            // Uses the same guard as the selection handler: value changes caused by a tag edit are
            // not reported, and tag calls made during the report are ignored.
            if (!_fromTagEditor)
            {
                _fromCheckList = true;
                OnValueChanged(e);
                _fromCheckList = false;
            }
        }
        #endregion
    }
}
