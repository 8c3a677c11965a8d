// The schedule data layer's binding classes (no part holds them), built once here for the schedule's storages
// (StorageMappings.cs) and the Gantt view's (194 derives its task, resource and calendar storages from them by
// name): a storage is a binding source over a data source whose rows fill the storage's objects through a
// collection of mappings (object property <-> data source field), and the objects' edits are written back to
// their rows. Written from the callers in 208 (the designers set the storages' DataSource), 135 (the WPF
// designer's binding command names the appointment mappings) and 194.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace C1.Schedule
{
    /// <summary>
    /// Binds one property of a storage object to a field of the data source.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MappingInfo
    {
        private readonly object _owner;
        private readonly Type _dataType;
        private readonly string _propertyName;
        private readonly bool _required;
        private readonly object _defaultValue;
        private string _mappingName = string.Empty;

        public MappingInfo(object owner, Type dataType, string propertyName, bool required, object defaultValue)
        {
            _owner = owner;
            _dataType = dataType;
            _propertyName = propertyName;
            _required = required;
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Gets or sets the name of the data source field the property is bound to.
        /// </summary>
        [DefaultValue("")]
        public string MappingName
        {
            get { return _mappingName; }
            set { _mappingName = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets the name of the bound property of the storage object.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
        }

        /// <summary>
        /// Gets the type of the property's value.
        /// </summary>
        [Browsable(false)]
        public Type DataType
        {
            get { return _dataType; }
        }

        /// <summary>
        /// Gets whether the mapping must be set for the storage to bind.
        /// </summary>
        [Browsable(false)]
        public bool Required
        {
            get { return _required; }
        }

        /// <summary>
        /// Gets the value the property takes when the field is not mapped or holds no value.
        /// </summary>
        [Browsable(false)]
        public object DefaultValue
        {
            get { return _defaultValue; }
        }

        /// <summary>
        /// Gets whether the property is bound to a field.
        /// </summary>
        [Browsable(false)]
        public bool IsMapped
        {
            get { return _mappingName.Length > 0; }
        }

        /// <summary>
        /// Reads the mapped field of a data source row, converted to the property's type;
        /// the default value when the field is not mapped, missing or empty.
        /// </summary>
        public object GetPropertyValue(object boundObject)
        {
            PropertyDescriptor pd = FindField(boundObject);
            if (pd == null)
                return _defaultValue;
            object value = pd.GetValue(boundObject);
            if (value == null || value is DBNull)
                return _defaultValue;
            return ConvertValue(value, _dataType);
        }

        /// <summary>
        /// Writes a value to the mapped field of a data source row; does nothing when the
        /// field is not mapped or is read-only.
        /// </summary>
        public void SetPropertyValue(object boundObject, object value)
        {
            PropertyDescriptor pd = FindField(boundObject);
            if (pd == null || pd.IsReadOnly)
                return;
            Type fieldType = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
            if (value == null)
                pd.SetValue(boundObject, fieldType.IsValueType && pd.PropertyType == fieldType ? (object)DBNull.Value : null);
            else
                pd.SetValue(boundObject, ConvertValue(value, fieldType));
        }

        private PropertyDescriptor FindField(object boundObject)
        {
            if (!IsMapped || boundObject == null)
                return null;
            return TypeDescriptor.GetProperties(boundObject).Find(_mappingName, true);
        }

        private static object ConvertValue(object value, Type type)
        {
            if (type == null || type == typeof(object) || type.IsInstanceOfType(value))
                return value;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                if (value is string)
                    return Enum.Parse(type, (string)value, true);
                return Enum.ToObject(type, Convert.ChangeType(value, Enum.GetUnderlyingType(type), System.Globalization.CultureInfo.InvariantCulture));
            }
            if (type == typeof(Guid))
                return value is string ? new Guid((string)value) : value;
            if (type == typeof(TimeSpan) && value is string)
                return TimeSpan.Parse((string)value, System.Globalization.CultureInfo.InvariantCulture);
            if (value is IConvertible)
                return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            return TypeDescriptor.GetConverter(type).ConvertFrom(value);
        }

        public override string ToString()
        {
            return _mappingName;
        }
    }

    /// <summary>
    /// The mappings of one kind of storage object, which read and write the objects from and to
    /// the data source's rows.
    /// </summary>
    public class MappingCollectionBase<T> : Collection<MappingInfo> where T : BasePersistableObject
    {
        private readonly MappingInfo _idMapping;
        private readonly MappingInfo _indexMapping;

        public MappingCollectionBase()
        {
            _idMapping = Add(typeof(T), typeof(Guid), "Id", false, Guid.Empty);
            _indexMapping = Add(typeof(T), typeof(int), "Index", false, -1);
        }

        /// <summary>
        /// Binds the object's identifier.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MappingInfo IdMapping
        {
            get { return _idMapping; }
        }

        /// <summary>
        /// Binds the object's index in its collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MappingInfo IndexMapping
        {
            get { return _indexMapping; }
        }

        /// <summary>
        /// Adds a mapping of a property of the given type.
        /// </summary>
        protected MappingInfo Add(Type ownerType, Type dataType, string propertyName, bool required, object defaultValue)
        {
            MappingInfo mapping = new MappingInfo(this, dataType, propertyName, required, defaultValue);
            Add(mapping);
            return mapping;
        }

        /// <summary>
        /// Adds a mapping of a property; its type is the owner type's property type.
        /// </summary>
        protected MappingInfo Add(Type ownerType, string propertyName, bool required, object defaultValue)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(ownerType).Find(propertyName, false);
            Type dataType = pd != null ? pd.PropertyType : (defaultValue != null ? defaultValue.GetType() : typeof(object));
            return Add(ownerType, dataType, propertyName, required, defaultValue);
        }

        /// <summary>
        /// Whether every required mapping is set.
        /// </summary>
        internal bool IsValid
        {
            get
            {
                foreach (MappingInfo mapping in this)
                {
                    if (mapping.Required && !mapping.IsMapped)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Reads an object from a data source row; returns whether the object changed.
        /// </summary>
        protected virtual bool ReadObject(T obj, object boundObject, bool raiseChanged)
        {
            return ReadObject(obj, boundObject, raiseChanged, false);
        }

        /// <summary>
        /// Completes the reading of an object; the derived mappings pass whether they changed it.
        /// </summary>
        protected bool ReadObject(T obj, object boundObject, bool raiseChanged, bool changed)
        {
            return changed;
        }

        /// <summary>
        /// Writes an object to a data source row.
        /// </summary>
        protected virtual void WriteObject(T obj, object boundObject)
        {
        }

        internal bool Read(T obj, object boundObject)
        {
            return ReadObject(obj, boundObject, false);
        }

        internal void Write(T obj, object boundObject)
        {
            WriteObject(obj, boundObject);
        }
    }

    /// <summary>
    /// A binding source of the schedule's storages.
    /// </summary>
    [ToolboxItem(false)]
    public class C1BindingSource : BindingSource
    {
        /// <summary>
        /// Gets the item properties of a list, or of a type when given a type.
        /// </summary>
        public static PropertyDescriptorCollection GetListOrTypeItemProperties(object list)
        {
            return ListBindingHelper.GetListItemProperties(list);
        }

        /// <summary>
        /// Commits the item being added to the list (as EndEdit does).
        /// </summary>
        protected void FinishAddNew()
        {
            EndEdit();
        }
    }

    /// <summary>
    /// A storage of one kind of object: when bound to a data source, the rows of the source
    /// fill the storage's object collection through its mappings; the objects' changes, the
    /// objects added and those removed are written back to the data source.
    /// </summary>
    [ToolboxItem(false), DesignTimeVisible(false)]
    [ComplexBindingProperties("DataSource", "DataMember")]
    public class BaseStorage<T, TMappingCollection> : ObjectStorageBase
        where T : BasePersistableObject
        where TMappingCollection : MappingCollectionBase<T>, new()
    {
        private readonly StorageComponent _owner;
        private readonly TMappingCollection _mappings = new TMappingCollection();
        private BaseCollection<T> _objects;
        private IList<T> _items;
        // The data source row of each object read from or written to the data source.
        private readonly Dictionary<T, object> _rows = new Dictionary<T, object>(new IdentityComparer());
        private bool _reading;
        private bool _writing;

        public BaseStorage()
            : this(null)
        {
        }

        public BaseStorage(StorageComponent owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the mappings of the objects' properties to the data source's fields.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TMappingCollection Mappings
        {
            get { return _mappings; }
        }

        /// <summary>
        /// Gets or sets the collection the storage fills.
        /// </summary>
        [Browsable(false)]
        protected internal BaseCollection<T> Objects
        {
            get { return _objects; }
            set
            {
                if (_objects != null)
                {
                    _objects.ItemChanged -= Objects_ItemChanged;
                    _objects.CollectionChanged -= Objects_CollectionChanged;
                }
                _objects = value;
                Items = value;
                if (_objects != null)
                {
                    _objects.ItemChanged += Objects_ItemChanged;
                    _objects.CollectionChanged += Objects_CollectionChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the list the storage fills. A storage whose objects are kept in another kind of
        /// collection than <see cref="BaseCollection{T}"/> sets it and reports the list's changes through
        /// <see cref="OnObjectAdded"/>, <see cref="OnObjectChanged"/> and <see cref="OnObjectRemoved"/>.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IList<T> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                _rows.Clear();
            }
        }

        /// <summary>
        /// Gets whether the storage is bound to a data source whose rows it reads.
        /// </summary>
        private bool IsBound
        {
            get { return _items != null && DataSource != null && _mappings.IsValid && !IsInitializing; }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
            if (_writing || _reading)
                return;
            switch (e.ListChangedType)
            {
                case ListChangedType.Reset:
                    ReadObjects();
                    break;
                case ListChangedType.ItemAdded:
                    if (IsBound && e.NewIndex >= 0 && e.NewIndex < List.Count && FindObject(List[e.NewIndex]) == null)
                        ReadNew(List[e.NewIndex]);
                    break;
                case ListChangedType.ItemChanged:
                    if (IsBound && e.NewIndex >= 0 && e.NewIndex < List.Count)
                    {
                        T obj = FindObject(List[e.NewIndex]);
                        if (obj != null)
                            ReadObject(obj, List[e.NewIndex]);
                        else
                            ReadNew(List[e.NewIndex]);
                    }
                    break;
                case ListChangedType.ItemDeleted:
                    if (IsBound)
                        RemoveDeleted();
                    break;
            }
        }

        /// <summary>
        /// The rows are read when the initialization bracket closes (the mappings are set by then).
        /// </summary>
        protected override void OnEndInit()
        {
            base.OnEndInit();
            ReadObjects();
        }

        /// <summary>
        /// Refills the objects from the rows of the data source (when it is set and the
        /// required mappings are).
        /// </summary>
        private void ReadObjects()
        {
            _rows.Clear();
            if (!IsBound || _reading)
                return;
            _reading = true;
            try
            {
                _items.Clear();
                foreach (object row in List)
                {
                    T obj = (T)Activator.CreateInstance(typeof(T), true);
                    _mappings.Read(obj, row);
                    _items.Add(obj);
                    _rows[obj] = row;
                }
            }
            finally
            {
                _reading = false;
            }
        }

        /// <summary>
        /// Adds the object of a row that was added to the data source.
        /// </summary>
        private void ReadNew(object row)
        {
            _reading = true;
            try
            {
                T obj = (T)Activator.CreateInstance(typeof(T), true);
                _mappings.Read(obj, row);
                _items.Add(obj);
                _rows[obj] = row;
            }
            finally
            {
                _reading = false;
            }
        }

        private void ReadObject(T obj, object row)
        {
            _reading = true;
            try
            {
                _mappings.Read(obj, row);
            }
            finally
            {
                _reading = false;
            }
        }

        /// <summary>
        /// Removes the objects whose rows were deleted from the data source.
        /// </summary>
        private void RemoveDeleted()
        {
            var gone = new List<T>();
            foreach (KeyValuePair<T, object> pair in _rows)
            {
                if (IndexOfRow(pair.Value) < 0)
                    gone.Add(pair.Key);
            }
            _reading = true;
            try
            {
                foreach (T obj in gone)
                {
                    _rows.Remove(obj);
                    _items.Remove(obj);
                }
            }
            finally
            {
                _reading = false;
            }
        }

        private T FindObject(object row)
        {
            foreach (KeyValuePair<T, object> pair in _rows)
            {
                if (SameRow(pair.Value, row))
                    return pair.Key;
            }
            return null;
        }

        private int IndexOfRow(object row)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (SameRow(List[i], row))
                    return i;
            }
            return -1;
        }

        // A data view may hand out another view object of the same table row.
        private static bool SameRow(object a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            DataRowView va = a as DataRowView, vb = b as DataRowView;
            return va != null && vb != null && va.Row == vb.Row;
        }

        /// <summary>
        /// Writes a changed object to its row.
        /// </summary>
        protected void OnObjectChanged(T obj)
        {
            object row;
            if (_reading || !IsBound || !_rows.TryGetValue(obj, out row))
                return;
            _writing = true;
            try
            {
                _mappings.Write(obj, row);
                IEditableObject editable = row as IEditableObject;
                if (editable != null)
                    editable.EndEdit();
            }
            finally
            {
                _writing = false;
            }
        }

        /// <summary>
        /// Adds a row for an object added to the storage's collection.
        /// </summary>
        protected void OnObjectAdded(T obj)
        {
            if (_reading || !IsBound || _rows.ContainsKey(obj))
                return;
            _writing = true;
            try
            {
                object row = AddNew();
                _mappings.Write(obj, row);
                FinishAddNew();
                _rows[obj] = row;
            }
            finally
            {
                _writing = false;
            }
        }

        /// <summary>
        /// Removes the row of an object removed from the storage's collection.
        /// </summary>
        protected void OnObjectRemoved(T obj)
        {
            object row;
            if (_reading || !IsBound || !_rows.TryGetValue(obj, out row))
                return;
            _rows.Remove(obj);
            _writing = true;
            try
            {
                int index = IndexOfRow(row);
                if (index >= 0)
                    RemoveAt(index);
            }
            finally
            {
                _writing = false;
            }
        }

        private void Objects_ItemChanged(object sender, BaseCollectionEventArgs<T> e)
        {
            OnObjectChanged(e.Item);
        }

        private void Objects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_reading || !IsBound)
                return;
            if (e.OldItems != null)
            {
                foreach (T obj in e.OldItems)
                    OnObjectRemoved(obj);
            }
            if (e.NewItems != null)
            {
                foreach (T obj in e.NewItems)
                    OnObjectAdded(obj);
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A cleared collection: the rows of the objects it no longer holds go.
                foreach (T obj in new List<T>(_rows.Keys))
                {
                    if (!_items.Contains(obj))
                        OnObjectRemoved(obj);
                }
            }
        }

        private sealed class IdentityComparer : IEqualityComparer<T>
        {
            public bool Equals(T x, T y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(T obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
