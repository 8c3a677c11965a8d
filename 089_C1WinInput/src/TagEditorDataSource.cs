/*
 * Keeps a tag editor's tag collection and a bound list in step in both directions. Setting
 * DataSource gets a CurrencyManager from the owner's BindingContext, or from a new context when
 * the owner has none. It hands that manager's list to the model and subscribes to ListChanged, so
 * source edits flow into Tags, while Tags.CollectionChanged flows tag edits back into the list.
 * The _lockUpdateTags counter and the model's LockUpdateBinding flag stop each direction from
 * echoing back through the other. Items are written through the model's DisplayMemberPath, either
 * as a reflected property or as a DataRowView column.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Data;

namespace C1.Win.Input
{
    internal class TagEditorDataSource : IDisposable
    {
        /// <summary>
        /// _originalSource is the value last assigned to DataSource. _dataSource is the source
        /// actually bound after a successful bind. _innerDataSource is the list handed to the
        /// model, which is the currency manager's List, or the raw source when the context fails
        /// and no member is named.
        /// </summary>
        private object _originalSource;
        private object _dataSource;
        private object _innerDataSource;
        private C1TagEditor _owner;
        private BindingMemberInfo _bindingMember;
        /// <summary>
        /// Guards against re-entrant binding: Bind sets it, and it is cleared after
        /// SetDataSourceInternal or before an exception leaves Bind or SetModelDataSource.
        /// </summary>
        private bool _settingDataSource;
        private TagEditorModel _tagEditorModel;
        private CurrencyManager _currencyManager;
        /// <summary>
        /// Greater than zero while this class is itself writing into the bound list, so
        /// CurrencyManager_ListChanged ignores the list events it causes.
        /// </summary>
        private int _lockUpdateTags;

        public TagEditorDataSource(C1TagEditor owner, TagEditorModel tagEditorModel)
        {
            _owner = owner;
            _tagEditorModel = tagEditorModel;
            _bindingMember = new BindingMemberInfo(string.Empty);
            // The subscription is made at construction, so it exists before any source is bound;
            // the handler returns early until one is.
            _tagEditorModel.Tags.CollectionChanged += new NotifyCollectionChangedEventHandler(Tags_CollectionChanged);
        }

        public object DataSource
        {
            get
            {
                return _originalSource;
            }
            set
            {
                // Reference comparison: assigning the same object again does not rebind.
                if (value != _originalSource)
                {
                    _originalSource = value;

                    // A null source also resets the binding member; any other source reuses the
                    // current member.
                    if (value == null)
                    {
                        _bindingMember = new BindingMemberInfo(string.Empty);
                    }

                    SetDataSource(value, _bindingMember);
                }
            }
        }

        /// <summary>
        /// Mirrors tag edits into the bound list. Binding lists go through UpdateBindingList, which
        /// respects their Allow flags, and other lists are changed directly. The handler does
        /// nothing while no source is bound or while the model's RefreshBinding is clearing tags.
        /// </summary>
        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_dataSource == null || _innerDataSource == null || _tagEditorModel.LockUpdateBinding)
            {
                return;
            }

            IList list = (IList)_innerDataSource;
            IBindingList bs = list as IBindingList;
            if (bs != null)
            {
                UpdateBindingList(e, bs);
            }
            else
            {
                // Raised before the list is touched, so the ListChanged events this causes are not
                // turned back into tag changes.
                _lockUpdateTags++;

                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        AddItem(list, e.NewStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        list.RemoveAt(e.OldStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // Replace first tries to set the display member on the existing item; if
                        // that fails, the tag string itself takes the item's place.
                        int index = e.OldStartingIndex;
                        if (!SetValue(list[e.OldStartingIndex], _tagEditorModel.Tags[index]))
                        {
                            list[index] = _tagEditorModel.Tags[index];
                        }
                        break;
                    // Reset either clears the list when tags became empty or appends items for
                    // tags past the list's count; any other count leaves the list unchanged.
                    // Example: with 2 list items and 4 tags, items are added for tags 2 and 3.
                    case NotifyCollectionChangedAction.Reset:
                        int newCount = _tagEditorModel.Tags.Count;
                        if (newCount == 0)
                        {
                            list.Clear();
                        }
                        else if (newCount > list.Count)
                        {
                            for (int i = list.Count; i < newCount; i++)
                            {
                                AddItem(list, i);
                            }
                        }
                        break;
                }

                _lockUpdateTags--;
            }
        }

        /// <summary>
        /// Mirrors source edits into Tags by index, turning each item into text through
        /// GetDisplayValue. The list is read from _dataSource itself, either directly as an IList
        /// or through IListSource.GetList. Events are ignored while this class is writing into the
        /// list.
        /// </summary>
        private void CurrencyManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (_dataSource == null || _lockUpdateTags > 0)
            {
                return;
            }

            IList list = null;

            if (_dataSource is IList)
            {
                list = (IList)_dataSource;
            }
            else if (_dataSource is IListSource)
            {
                list = ((IListSource)_dataSource).GetList();
            }

            if (list == null)
            {
                return;
            }

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // A DataRowView that is still in edit mode is not turned into a tag when
                    // ItemAdded fires.
                    if (list[e.NewIndex] is DataRowView rowView)
                    {
                        if (!rowView.IsEdit)
                        {
                            _tagEditorModel.Tags.Insert(e.NewIndex, _tagEditorModel.GetDisplayValue(list[e.NewIndex]));
                        }
                    }
                    else
                    {
                        _tagEditorModel.Tags.Insert(e.NewIndex, _tagEditorModel.GetDisplayValue(list[e.NewIndex]));
                    }

                    break;
                case ListChangedType.ItemChanged:
                    _tagEditorModel.Tags[e.NewIndex] = _tagEditorModel.GetDisplayValue(list[e.NewIndex]);
                    break;
                case ListChangedType.ItemDeleted:
                    _tagEditorModel.Tags.RemoveAt(e.NewIndex);
                    break;
                // A move is applied as a removal at the old index followed by an insert at the new
                // index, with the item read again from the list.
                case ListChangedType.ItemMoved:
                    _tagEditorModel.Tags.RemoveAt(e.OldIndex);
                    _tagEditorModel.Tags.Insert(e.NewIndex, _tagEditorModel.GetDisplayValue(list[e.NewIndex]));
                    break;
                case ListChangedType.Reset:
                    // Reset rebuilds every tag from the model's DataSource.
                    _tagEditorModel.RefreshBinding();
                    break;
            }
        }

        /// <summary>
        /// Uses the same mapping as the plain-list branch of Tags_CollectionChanged, but a change
        /// is applied only when AllowNew, AllowRemove or AllowEdit permits it; a change that is not
        /// permitted is dropped without an error.
        /// </summary>
        private void UpdateBindingList(NotifyCollectionChangedEventArgs e, IBindingList bs)
        {
            _lockUpdateTags++;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (bs.AllowNew)
                    {
                        AddItem(bs, e.NewStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (bs.AllowRemove)
                    {
                        bs.RemoveAt(e.OldStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if (bs.AllowEdit)
                    {
                        int index = e.OldStartingIndex;
                        // Putting the tag string in place of the whole item is tried only on a
                        // generic list type, and only after setting the display member has failed.
                        if (!SetValue(bs[index], _tagEditorModel.Tags[index]) && bs.GetType().GetGenericArguments().Length > 0)
                        {
                            bs[index] = _tagEditorModel.Tags[index];
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    int newCount = _tagEditorModel.Tags.Count;
                    if (newCount == 0)
                    {
                        if (bs.AllowRemove)
                        {
                            // Removes items from the front one at a time until the list is empty.
                            while (bs.Count > 0)
                            {
                                bs.RemoveAt(0);
                            }
                        }
                    }
                    else if (newCount > bs.Count)
                    {
                        if (bs.AllowNew)
                        {
                            for (int i = bs.Count; i < newCount; i++)
                            {
                                AddItem(bs, i);
                            }
                        }
                    }
                    break;
            }

            _lockUpdateTags--;
        }

        /// <summary>
        /// Creates the list entry for the tag at index. A non-generic binding list gets a new item
        /// from AddNew with its display member set, only when AllowNew is true, and a BindingSource
        /// is then committed with EndEdit; AddNew appends, so index only chooses the tag. Any other
        /// list gets the tag string inserted at index. The exception is a generic list with a
        /// DisplayMemberPath set: it gets a new instance of its first type argument, which needs a
        /// public parameterless constructor, with the member set.
        /// </summary>
        private void AddItem(IList list, int index)
        {
            if (list is IBindingList bs && list.GetType().GetGenericArguments().Length == 0)
            {
                if (bs.AllowNew)
                {
                    object newItem = bs.AddNew();

                    SetValue(newItem, _tagEditorModel.Tags[index]);

                    if (bs is BindingSource)
                    {
                        ((BindingSource)bs).EndEdit();
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_tagEditorModel.DisplayMemberPath) && list.GetType().GetGenericArguments().Length > 0)
                {
                    object item = Activator.CreateInstance(list.GetType().GetGenericArguments()[0]);
                    SetValue(item, _tagEditorModel.Tags[index]);
                    list.Insert(index, item);
                }
                else
                {
                    list.Insert(index, _tagEditorModel.Tags[index]);
                }
            }
        }

        /// <summary>
        /// Writes value into item's DisplayMemberPath, first as a public property found by
        /// reflection (the name is case-sensitive) and otherwise as a matching DataRowView column.
        /// Returns false when no path is set or neither match exists, so callers can fall back to
        /// storing the value itself.
        /// </summary>
        private bool SetValue(object item, object value)
        {
            string pathName = _tagEditorModel.DisplayMemberPath;
            if (!string.IsNullOrEmpty(pathName))
            {
                PropertyInfo pi = item.GetType().GetProperty(pathName);
                if (pi != null)
                {
                    pi.SetValue(item, value, null);
                    return true;
                }

                if (item is DataRowView)
                {
                    DataRowView rowView = item as DataRowView;
                    if (rowView.Row.Table.Columns.Contains(pathName))
                    {
                        rowView[pathName] = value;
                        return true;
                    }
                }
            }

            return false;
        }

        #region ** DataBinding extensions
        /// <summary>
        /// Only when Bind succeeds does it record the member and move the Disposed subscription to
        /// the new source; it then clears the re-entrancy flag that Bind set.
        /// </summary>
        private void SetDataSource(object ds, BindingMemberInfo bm)
        {
            if(Bind(ds,bm))
            {
                _bindingMember = bm;
                SetDataSourceInternal(ds);
                _settingDataSource = false;
            }
        }

        /// <summary>
        /// Returns false and does nothing while another bind is running. For a non-null, non-DBNull
        /// source it unhooks the old currency manager, takes the one for this source and member
        /// from the binding context, and gives its List to the model. A null or DBNull source hands
        /// null to the model.
        /// </summary>
        private bool Bind(object ds, BindingMemberInfo bm)
        {
            if (_settingDataSource)
            {
                return false;
            }

            _settingDataSource = true;

            object list = null;
            _innerDataSource = null;

            if (ds != null && ds != System.Convert.DBNull)
            {
                DetachCurrencyManager();
                _currencyManager = null;

                BindingContext context = _owner.BindingContext;
                if (context == null)
                {
                    context = new BindingContext();
                }
                if (ds != null && context != null && ds != System.Convert.DBNull)
                {
                    try
                    {
                        _currencyManager = (CurrencyManager)context[ds, bm.BindingMember];
                        AttachCurrencyManager();
                    }
                    catch (Exception)
                    {
                        // If the context cannot supply a currency manager and no member is named,
                        // the raw source goes to the model unchanged. If a member is named, the
                        // flag is cleared and a plain Exception is thrown.
                        if (string.IsNullOrEmpty(bm.BindingMember))
                        {
                            SetModelDataSource(ds);
                            return true;
                        }

                        _settingDataSource = false;
                        throw new Exception();
                    }

                    list = _currencyManager.List;
                }
            }

            SetModelDataSource(list);

            return true;
        }

        private void SetModelDataSource(object ds)
        {
            // Any exception from the model's setter clears the re-entrancy flag before a plain
            // Exception leaves, so a later bind is not blocked.
            try
            {
                _innerDataSource = ds;
                _tagEditorModel.DataSource = ds;
            }
            catch (Exception)
            {
                _settingDataSource = false;
                throw new Exception();
            }
        }

        /// <summary>
        /// Moves the Disposed subscription from the previous source to the new one; a source that
        /// is the same reference is left alone.
        /// </summary>
        private void SetDataSourceInternal(object ds)
        {
            if (ds != _dataSource)
            {
                DetachDataSource();

                _dataSource = ds;

                AttachDataSource();
            }
        }

        private void DetachCurrencyManager()
        {
            if (_currencyManager != null)
            {
                _currencyManager.ListChanged -= new ListChangedEventHandler(CurrencyManager_ListChanged);
            }            
        }

        private void AttachCurrencyManager()
        {
            if (_currencyManager != null)
            {
                _currencyManager.ListChanged += new ListChangedEventHandler(CurrencyManager_ListChanged);
            }            
        }

        private void DetachDataSource()
        {
            if (_dataSource is IComponent)
            {
                ((IComponent)_dataSource).Disposed -= new EventHandler(DataSourceDisposed);
            }
        }

        private void AttachDataSource()
        {
            if (_dataSource is IComponent)
            {
                ((IComponent)_dataSource).Disposed += new EventHandler(DataSourceDisposed);
            }
        }

        /// <summary>
        /// When a bound component is disposed, the binding falls back to no source and an empty
        /// member.
        /// </summary>
        private void DataSourceDisposed(object sender, EventArgs e)
        {
            SetDataSource(null, new BindingMemberInfo(string.Empty));
        }
        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unhooks the tag, currency-manager and component-disposed handlers and drops the source
        /// references held here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_tagEditorModel != null && _tagEditorModel.Tags != null)
                {
                    _tagEditorModel.Tags.CollectionChanged -= new NotifyCollectionChangedEventHandler(Tags_CollectionChanged);
                }

                if(_currencyManager != null)
                {
                    DetachCurrencyManager();
                    _currencyManager = null;
                }
                if(_dataSource != null)
                {
                    DetachDataSource();
                    _dataSource = null;
                }
                _originalSource = null;
                _innerDataSource = null;
            }
        }
    }
}
