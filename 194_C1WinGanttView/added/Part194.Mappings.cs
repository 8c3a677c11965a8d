// The schedule data layer's binding classes the Gantt view's storages derive from (no part holds
// them): a storage is a binding source over a data source whose rows fill the view's objects
// through a collection of mappings (object property <-> data source field).
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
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
    /// fill the storage's object collection through its mappings, and the objects' changes
    /// are written back to their rows.
    /// </summary>
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class BaseStorage<T, TMappingCollection> : C1BindingSource
        where T : BasePersistableObject
        where TMappingCollection : MappingCollectionBase<T>, new()
    {
        private readonly StorageComponent _owner;
        private readonly TMappingCollection _mappings = new TMappingCollection();
        private BaseCollection<T> _objects;
        private bool _reading;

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
                    _objects.ItemChanged -= Objects_ItemChanged;
                _objects = value;
                if (_objects != null)
                    _objects.ItemChanged += Objects_ItemChanged;
            }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
            if (e.ListChangedType == ListChangedType.Reset)
                ReadObjects();
        }

        /// <summary>
        /// Refills the objects from the rows of the data source (when it is set and the
        /// required mappings are).
        /// </summary>
        private void ReadObjects()
        {
            if (_objects == null || DataSource == null || !_mappings.IsValid || _reading)
                return;
            _reading = true;
            try
            {
                _objects.Clear();
                foreach (object row in List)
                {
                    T obj = (T)Activator.CreateInstance(typeof(T), true);
                    _mappings.Read(obj, row);
                    _objects.Add(obj);
                }
            }
            finally
            {
                _reading = false;
            }
        }

        private void Objects_ItemChanged(object sender, BaseCollectionEventArgs<T> e)
        {
            if (_reading || DataSource == null)
                return;
            int index = _objects.IndexOf(e.Item);
            if (index >= 0 && index < List.Count)
                _mappings.Write(e.Item, List[index]);
        }
    }
}
