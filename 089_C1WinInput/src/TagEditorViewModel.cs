/*
 * Wraps a tag editor model for the editor's view. It forwards the model's property and
 * tag-collection changes and exposes the model's settings read-only. It tracks one position that
 * is either an adding slot or the index of a tag being edited. The two property setters keep both
 * from being set at once. PlaceTag then inserts, replaces or removes a tag at that position. Tag
 * edits go straight to the model's collection, and the resulting changes come back out through the
 * forwarded CollectionChanged.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C1.Win.Input
{
    internal class TagEditorViewModel : INotifyPropertyChanged, INotifyCollectionChanged, IDisposable
    {
        #region Fields
        private TagEditorModel _tagEditorModel;
        /// <summary>
        /// -1 means there is no adding slot; otherwise this is the index where PlaceTag inserts the
        /// new tag.
        /// </summary>
        private int _addingTagIndex = -1;
        /// <summary>
        /// -1 means no tag is being edited; otherwise this is the index that PlaceTag replaces or
        /// removes.
        /// </summary>
        private int _editingTagIndex = -1;
        #endregion

        #region ctor
        public TagEditorViewModel(TagEditorModel tagEditorModel)
        {
            _tagEditorModel = tagEditorModel;
            _tagEditorModel.PropertyChanged += _tagEditorModel_PropertyChanged;
            _tagEditorModel.Tags.CollectionChanged += Tags_CollectionChanged;
        }
        #endregion

        #region Events
        public event AutoCompletingEventHandler AutoCompleting;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        public int AddingTagIndex
        {
            get
            {
                return _addingTagIndex;
            }
            set
            {
                if (_addingTagIndex != value)
                {
                    _addingTagIndex = value;
                    // Opening an adding slot ends any edit, so only one of the two indices is set
                    // at a time. Resetting the other property raises its own change notice before
                    // this one.
                    if (value != -1)
                    {
                        EditingTagIndex = -1;
                    }

                    OnPropertyChanged(nameof(AddingTagIndex));
                }
            }
        }
        internal bool DontFireTextChangedEvent
        {
            get; set;
        }
        public int EditingTagIndex
        {
            get
            {
                return _editingTagIndex;
            }
            set
            {
                if (_editingTagIndex != value)
                {
                    _editingTagIndex = value;
                    // Mirrors AddingTagIndex: starting an edit clears the adding slot.
                    if (value != -1)
                    {
                        AddingTagIndex = -1;
                    }

                    OnPropertyChanged(nameof(EditingTagIndex));
                }
            }
        }

        public DisplayMode DisplayMode
        {

            // These settings are read-only here. Their change notices come from the model through
            // _tagEditorModel_PropertyChanged.
            get => _tagEditorModel.DisplayMode;
        }
        public string HeaderFormat
        {
            get => _tagEditorModel.HeaderFormat;
        }
        public int MaxHeaderItems
        {
            get => _tagEditorModel.MaxHeaderItems;
        }
        public string Placeholder
        {
            get => _tagEditorModel.Placeholder;
        }
        public string Separator
        {
            get => _tagEditorModel.Separator;
        }
        public bool ShowRemoveButton
        {
            get => _tagEditorModel.ShowRemoveButton;
        }
        public string[] Tags
        {
            get => _tagEditorModel.Tags.ToArray();
        }
        public bool TagWrap
        {
            get => _tagEditorModel.TagWrap;
        }
        public bool IsReadOnly
        {
            get => _tagEditorModel.ReadOnly;
        }
        #endregion

        #region Methods
        /// <summary>
        /// From an editing position, the adding slot becomes the slot before that tag. For example,
        /// editing index 3 gives adding index 3. Nothing is checked against a lower bound.
        /// </summary>
        public void DecrementAddingTagIndex()
        {
            if (_addingTagIndex > -1)
            {
                AddingTagIndex--;
            }
            else if (_editingTagIndex > -1)
            {
                AddingTagIndex = _editingTagIndex;
            }
        }

        public void Dispose()
        {
            if (_tagEditorModel != null)
            {
                _tagEditorModel.PropertyChanged -= _tagEditorModel_PropertyChanged;
                _tagEditorModel.Tags.CollectionChanged -= Tags_CollectionChanged;
            }
        }

        public void HandleAutoCompleting(AutoCompletingEventArgs e)
        {
            // Subscribers run first. If none marks the arguments handled, the completion is
            // canceled and marked handled.
            OnAutoCompleting(e);
            if (!e.Handled)
            {
                e.Cancel = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// From an editing position, the adding slot becomes the one after that tag. For example,
        /// editing index 3 gives adding index 4, which also ends the edit. With neither index set,
        /// nothing happens.
        /// </summary>
        public void IncrementAddingTagIndex()
        {
            if (_addingTagIndex > -1)
            {
                AddingTagIndex++;
            }
            else if (_editingTagIndex > -1)
            {
                AddingTagIndex = _editingTagIndex + 1;
            }
        }

        /// <summary>
        /// Neither index is changed here, so after an insert the adding slot still points at the
        /// same position.
        /// </summary>
        public void PlaceTag(string tagText)
        {
            if (_addingTagIndex > -1)
            {
                // Null or empty text adds nothing.
                if (!string.IsNullOrEmpty(tagText))
                {
                    _tagEditorModel.Tags.Insert(_addingTagIndex, tagText);
                }
            }
            else if (_editingTagIndex > -1)
            {
                if (!string.IsNullOrEmpty(tagText))
                {
                    // Tags are compared by their string form, and a tag that already equals the
                    // new text is not rewritten.
                    if ((_tagEditorModel.Tags[_editingTagIndex]).ToString() != tagText)
                    {
                        _tagEditorModel.Tags[_editingTagIndex] = tagText;
                    }
                    else
                    {
                        // Writing the same text would raise no change, so a Replace with the
                        // unchanged tag is raised directly. Listeners therefore get a Replace
                        // notice even when the text did not change.
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                           _tagEditorModel.Tags[_editingTagIndex], tagText, _editingTagIndex));
                    }
                }
                else
                {
                    // Clearing the text of the tag being edited deletes that tag.
                    _tagEditorModel.Tags.RemoveAt(_editingTagIndex);
                }
            }
        }

        public void RefreshBinding()
        {
            _tagEditorModel.RefreshBinding();
        }

        public void InsertTag(int tagIndex, string tag)
        {
            _tagEditorModel.Tags.Insert(tagIndex, tag);
        }

        public void RemoveTagAt(int tagIndex)
        {
            // Indices at or past the end are ignored rather than passed to RemoveAt.
            if (_tagEditorModel.Tags.Count > tagIndex)
            {
                _tagEditorModel.Tags.RemoveAt(tagIndex);
            }
        }

        public void ReplaceTag(int tagIndex, string tag)
        {
            _tagEditorModel.Tags[tagIndex] = tag;
        }

        public void ResetTags(string[] tags)
        {
            _tagEditorModel.Tags.Reset(tags);
        }
        #endregion

        #region Private methods
        private void _tagEditorModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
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

        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Model collection changes are re-raised with this view model as the sender.
            OnCollectionChanged(e);
        }
        #endregion
    }
}
