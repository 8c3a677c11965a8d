/*
 * Stores the bindable properties of a set of keyed objects as key/value string rows in a bound
 * list, and pushes row edits back into those objects. Objects subscribes to each object's
 * PropertyChanged. A change to a property marked with C1BindAttribute is written to the row whose
 * key is the object's KeyName, a slash and the property name, and the row is added when none
 * exists. OnListChanged goes the other way and parses rows back into the matching object
 * properties. Two flags stop each direction from echoing into the other, and the class serves as
 * its own ISite backed by the storage component.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using C1.Schedule;
using C1.Schedule.Localization;
using BELVIVAN.Localization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Marks which properties take part in binding. The base version reports no converter, so
    /// values go through the default string formatting and parsing; a subclass that returns true
    /// for UseConverter supplies its own ToString and FromString.
    /// </summary>
    class C1BindAttribute : Attribute
    {
        internal virtual bool UseConverter
        {
            get
            {
                return false;
            }
        }
        internal virtual string ToString(object obj)
        {
            return null;
        }
        internal virtual void FromString(object obj, string value)
        {
        }
    }

    /// <summary>
    /// Encapsulates dynamic property bindings.
    /// </summary>
    [ComplexBindingProperties("DataSource", "DataMember")]
    public class PropertyStorage<T> : C1BindingSource, IMappingCollection, ISite, IServiceProvider where T : IKeyName
    {
        private T[] _objects;
        [NonSerialized]
        private readonly StorageComponent _storageComponent;
        /// <summary>
        /// _setting is true while a row is written from an object change, so OnListChanged ignores
        /// the list events that write causes. _getting is true while rows are applied to objects,
        /// so PropertyChanged raised by those writes is not copied back to rows.
        /// </summary>
        private bool _setting, _getting;

        Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

        /// <summary>
        /// Initializes a new instance of the PropertyStorage class.
        /// </summary>
        protected internal PropertyStorage(StorageComponent storageComponent)
        {
            _storageComponent = storageComponent;
            _caps.Add(Key = new MappingInfoEx(typeof(string), "Key", true, ""),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Key", "Property &key:"));
            _caps.Add(Value = new MappingInfoEx(typeof(string), "Value", true, ""),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Value", "Property &value:"));
        }

        /// <summary>
        /// Gets or sets the mapping for the property key
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.Key", "Allows the property key to be bound to appropriate field in the data source.")]
        public MappingInfo Key { get; internal set; }
        /// <summary>
        /// Gets or sets the mapping for the property value
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.Value", "Allows the property value to be bound to appropriate field in the data source.")]
        public MappingInfo Value { get; internal set; }

        protected internal T[] Objects
        {
            get
            {
                return _objects;
            }
            set
            {
                //unsubscribe from previously subscribed to events
                if (_objects != null)
                {
                    foreach (T obj in _objects)
                    {
                        if (obj != null && value == null)
                        {
                            obj.PropertyChanged -= _object_PropertyChanged;
                        }
                    }
                }
                _objects = value;
                if (value != null)
                {
                    // Each non-null object gets the handler, so its later property changes flow
                    // into the bound rows.
                    foreach (T obj in _objects)
                    {
                        if (obj != null)
                        {
                            obj.PropertyChanged += _object_PropertyChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the row key: KeyName Task and property Start give Task/Start. The sender must
        /// implement IKeyName.
        /// </summary>
        private string GetName(object sender, string name)
        {
            return (sender as IKeyName).KeyName + "/" + name;
        }

        private void _object_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_getting)
                return;
            try
            {
                _setting = true;
                PropertyDescriptor pd = TypeDescriptor.GetProperties(sender).Find(e.PropertyName, true);
                C1BindAttribute attr = pd.Attributes[typeof(C1BindAttribute)] as C1BindAttribute;
                // Properties without C1BindAttribute are not stored.
                if (attr == null)
                    return;
                PropertyDescriptor keyDesc = KeyDesc;
                PropertyDescriptor valueDesc = ValueDesc;
                // Nothing can be written unless both the key and value columns resolve from the
                // current mapping names.
                if (keyDesc == null || valueDesc == null)
                    return;
                string name = GetName(sender, e.PropertyName);
                int index = Find(Key.MappingName, name);
                object row;
                // No row has this key yet, so a new row is added and its key is set before the
                // value is written.
                if (index == -1)
                {
                    row = AddNew();
                    keyDesc.SetValue(row, name);
                }
                else
                {
                    row = this[index];
                }
                object value = pd.GetValue(sender);
                // A null property value writes nothing and leaves the row's value column
                // unchanged.
                if (value != null)
                {
                    // DateTime values use the invariant general pattern, which keeps hours and
                    // minutes but drops seconds, so they parse back the same under any culture.
                    // Other types use ToString unless the attribute converts them.
                    string strValue = 
                        attr.UseConverter ? attr.ToString(value) :
                        (pd.PropertyType == typeof(DateTime)) ? ((DateTime)value).ToString("g", System.Globalization.CultureInfo.InvariantCulture) : value.ToString();
                    valueDesc.SetValue(row, strValue);
                }

                // Commits the row started by AddNew; it also runs when an existing row was
                // updated.
                FinishAddNew();
            }
            finally
            {
                _setting = false;
            }
        }

        private PropertyDescriptor KeyDesc
        {
            get
            {
                // Finds the list item column named by the key mapping, ignoring case; the result
                // is null when no such column exists.
                return PropertyStorage<T>.GetListOrTypeItemProperties(this).Find(Key.MappingName, true);
            }
        }

        private PropertyDescriptor ValueDesc
        {
            get
            {
                return PropertyStorage<T>.GetListOrTypeItemProperties(this).Find(Value.MappingName, true);
            }
        }

        internal static PropertyDescriptorCollection GetListOrTypeItemProperties(Object list)
        {
            return C1BindingSource.GetListOrTypeItemProperties(list);
        }

        private bool SetPropertyValue(object row)
        {
            PropertyDescriptor keyDesc = KeyDesc;
            PropertyDescriptor valueDesc = ValueDesc;
            if (keyDesc == null || valueDesc == null)
                return false;
            // A null or non-string key becomes empty and splits into one part, so the row is
            // skipped. Task/Start splits into the object key and the property name.
            string[] s = ((keyDesc.GetValue(row) as string) ?? "").Split('/');
            if (s.Length < 2)
                return false;
            string keyName = s[0];
            string propName = s[1];
            object obj = null;
            // The first object whose KeyName matches receives the value; any later duplicates are
            // ignored.
            foreach (var o in _objects)
            {
                if (o.KeyName == keyName)
                {
                    obj = o;
                    break;
                }
            }
            if (obj == null)
                return false;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(obj).Find(propName, true);
            if (pd == null || pd.Attributes[typeof(C1BindAttribute)] == null)
                return false;
            var value = valueDesc.GetValue(row) as string;
            var attr = pd.Attributes[typeof(C1BindAttribute)] as C1BindAttribute;
            // Parsing mirrors the formatting in _object_PropertyChanged: the converter comes
            // first, then invariant DateTime, then enum names, and Convert.ChangeType for anything
            // else. A value that does not parse throws out of this method.
            if (attr != null && attr.UseConverter)
            {
                var current = pd.GetValue(obj);
                // The converter updates the current property value in place, and the property
                // setter is not called.
                attr.FromString(current, value);
            }
            else if (pd.PropertyType == typeof(DateTime))
            {
                pd.SetValue(obj, DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (pd.PropertyType.IsEnum)
            {
                pd.SetValue(obj, Enum.Parse(pd.PropertyType, value));
            }
            else
            {
                pd.SetValue(obj, Convert.ChangeType(value, pd.PropertyType));
            }
            return true;
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (_setting)
                return;
            try
            {
                _getting = true;
                base.OnListChanged(e);
                // A reset reapplies every row to the objects, while an added or changed row
                // reapplies only the row at NewIndex. Other change types, such as deletions, do
                // not touch the objects.
                if (e.ListChangedType == ListChangedType.Reset)
                {
                    PropertyDescriptorCollection props = TypeDescriptor.GetProperties(_objects);
                    for (int i = 0; i < List.Count; i++)
                    {
                        var row = List[i];
                        SetPropertyValue(row);
                    }
                }
                else if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemChanged)
                {
                    var row = List[e.NewIndex];
                    SetPropertyValue(row);
                }
            }
            finally
            {
                _getting = false;
            }
        }

        [Browsable(false)]
        IComponent ISite.Component
        {
            get { return _storageComponent; }
        }
        IContainer ISite.Container
        {
            get { return _storageComponent.Container; }
        }
        bool ISite.DesignMode
        {
            get { return DesignMode; }
        }       
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        string ISite.Name
        {
            get { return null; }
            set { }
        }
        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }


        #region IMappingCollection Members
        Dictionary<MappingInfo, string> IMappingCollection.Captions
        {
            get { return _caps; }
        }
        string IMappingCollection.Caption
        {
            get { return "Property"; }
        }
        #endregion
    }
}
