/*
 * Keeps chosen properties of a fixed set of objects in step with a two-column key/value data
 * source. Each row's key is "KeyName/PropertyName", and its value is the property as text; only
 * properties that carry C1BindAttribute take part. A property change on an object writes or adds
 * its row, and a reset, added or changed list item parses rows back into the objects. The flags
 * _setting and _getting mark which direction is running, so that neither side's update echoes back
 * into the other.
 */
using C1.Schedule;
using C1.Win.GanttView.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace C1.GanttView
{
  [ComplexBindingProperties("DataSource", "DataMember")]
  public class PropertyStorage<T> : C1BindingSource, IMappingCollection, ISite where T : IKeyName
  {
    T[] _objects = null;
    [NonSerialized]
    readonly StorageComponent _storageComponent;
    /// <summary>
    /// _setting makes OnListChanged ignore the list events raised while a row is written. _getting
    /// makes the PropertyChanged handler ignore property events raised while rows are applied to
    /// objects.
    /// </summary>
    bool _setting = false, _getting = false;
    Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

    protected internal PropertyStorage(StorageComponent storageComponent)
    {
      _storageComponent = storageComponent;
      _caps.Add(Key = new MappingInfoEx(typeof(string), "Key", true, ""), DesignStrings.Key);
      _caps.Add(Value = new MappingInfoEx(typeof(string), "Value", true, ""), DesignStrings.Value);
    }

    /// <summary>
    /// Identifies the field in the data source that specifies the key for the data-bound property.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.Key", "Allows the property key to be bound to appropriate field in the data source.")]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public MappingInfo Key { get; internal set; }
    /// <summary>
    /// Identifies the field in the data source that specifies the value of the data-bound property.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.Value", "Allows the property value to be bound to appropriate field in the data source.")]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public MappingInfo Value { get; internal set; }

    protected internal T[] Objects
    {
      get { return _objects; }
      set
      {
        if (_objects != null)
        {
          foreach (var o in _objects)
          {
            if (o != null && value == null)
              o.PropertyChanged -= _object_PropertyChanged;
          }
        }
        _objects = value;
        if (value != null)
        {
          foreach (var o in _objects)
          {
            if (o != null)
              o.PropertyChanged += _object_PropertyChanged;
          }
        }
      }
    }

    string GetName(object sender, string name)
    {
      // Builds the row key. For example, KeyName "X" and property "Start" give "X/Start".
      return (sender as IKeyName).KeyName + "/" + name;
    }

    void _object_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_getting)
        return;
      try
      {
        _setting = true;
        var pd = TypeDescriptor.GetProperties(sender).Find(e.PropertyName, true);
        var attr = pd.Attributes[typeof(C1BindAttribute)] as C1BindAttribute;
        if (attr == null)
          return;

        var mKey = KeyDesc;
        var mVal = ValueDesc;
        // If either mapping name matches no column of the list items, nothing is written.
        if (mKey == null || mVal == null)
          return;
        var key = GetName(sender, e.PropertyName);
        var index = Find(Key.MappingName, key);
        object newRow;
        // When no row has this key yet, a new row is added and its key is set. Otherwise the first
        // matching row is updated in place.
        if (index == -1)
        {
          newRow = AddNew();
          mKey.SetValue(newRow, key);
        }
        else
          newRow = this[index];
        var val = pd.GetValue(sender);
        // A null property value leaves the row's value column as it was.
        if (val != null)
        {
          // A converter attribute supplies its own text. DateTime uses the invariant "g" pattern,
          // which SetPropertyValue reads back with DateTime.Parse under the same invariant
          // culture. Every other type uses ToString.
          var sVal = attr.UseConverter ? attr.ToString(val) : (pd.PropertyType == typeof(DateTime) ? ((DateTime)val).ToString("g", System.Globalization.CultureInfo.InvariantCulture) : val.ToString());
          mVal.SetValue(newRow, sVal);
        }
        FinishAddNew();
      }
      finally
      {
        _setting = false;
      }
    }

    PropertyDescriptor KeyDesc
    {
      get
      {
        // Looks up, ignoring case, the list item's column named by the mapping. It returns null
        // when no such column exists.
        return GetListOrTypeItemProperties(this).Find(Key.MappingName, true);
      }
    }

    PropertyDescriptor ValueDesc
    {
      get
      {
        return GetListOrTypeItemProperties(this).Find(Value.MappingName, true);
      }
    }

    internal new static PropertyDescriptorCollection GetListOrTypeItemProperties(object list)
    {
      return C1BindingSource.GetListOrTypeItemProperties(list);
    }

    bool SetPropertyValue(object row)
    {
      var mKey = KeyDesc;
      var mVal = ValueDesc;
      if (mKey == null || mVal == null)
        return false;
      // A missing key becomes an empty string and fails the two-part check. A key with more than
      // one slash uses only its first two segments.
      var key = (mKey.GetValue(row) as string ?? "").Split('/');
      if (key.Length < 2)
        return false;
      var objName = key[0];
      var pName = key[1];
      object obj = null;
      foreach (var o in _objects)
      {
        if (o.KeyName == objName)
        {
          obj = o;
          break;
        }
      }
      if (obj == null)
        return false;
      var pd = TypeDescriptor.GetProperties(obj).Find(pName, true);
      if (pd == null)
        return false;
      if (pd.Attributes[typeof(C1BindAttribute)] == null)
        return false;
      var val = mVal.GetValue(row) as string;
      var attr = pd.Attributes[typeof(C1BindAttribute)] as C1BindAttribute;
      // With a converter, FromString applies the text to the object's current property value. No
      // new value is assigned through the descriptor.
      if (attr != null && attr.UseConverter)
      {
        var o = pd.GetValue(obj);
        attr.FromString(o, val);
      }
      else if (pd.PropertyType == typeof(DateTime))
        pd.SetValue(obj, DateTime.Parse(val, System.Globalization.CultureInfo.InvariantCulture));
      else if (pd.PropertyType.IsEnum)
        pd.SetValue(obj, Enum.Parse(pd.PropertyType, val));
      else
        pd.SetValue(obj, Convert.ChangeType(val, pd.PropertyType));
      // Returns true only when the row's value was applied; each earlier false return leaves the
      // objects unchanged.
      return true;
    }

    protected override void OnListChanged(ListChangedEventArgs e)
    {
      if (_setting) return;
      try
      {
        _getting = true;
        base.OnListChanged(e);

        // A reset reapplies every row. An added or changed item reapplies only the row at
        // NewIndex, and other change types, such as deletions, do not touch the objects.
        if (e.ListChangedType == ListChangedType.Reset)
        {
          var properties = TypeDescriptor.GetProperties(_objects);
          for (int i = 0; i < List.Count; i++)
          {
            SetPropertyValue(List[i]);
          }
          return;
        }

        if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemChanged)
        {
          SetPropertyValue(List[e.NewIndex]);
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

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    string ISite.Name
    {
      get { return null; }
      set { }
    }

    object IServiceProvider.GetService(Type serviceType)
    {
      return null;
    }

    Dictionary<MappingInfo, string> IMappingCollection.Captions
    {
      get { return _caps; }
    }

    string IMappingCollection.Caption
    {
      get { return "Property"; }
    }
  }

  /// <summary>
  /// Marks a property as taking part in key/value binding. The base members report no converter, so
  /// such properties go through the DateTime, enum or ChangeType paths. A subclass that overrides
  /// UseConverter, ToString and FromString supplies its own text form.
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
}
