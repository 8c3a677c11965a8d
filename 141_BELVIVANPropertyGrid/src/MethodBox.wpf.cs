using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using BELVIVAN.Core;

#if WPF
namespace BELVIVAN.PropertyGrid
#else
using C1.Silverlight.PropertyGrid;
using BELVIVAN.PropertyGrid;

namespace C1.Silverlight.PropertyGrid
#endif

{
  /// <summary>
  /// Represents a Button containing Method according to the <see cref="MethodAttribute"/>.
  /// </summary>
  [C1.CodeGeneration.C1Control]
  [C1.CodeGeneration.C1TemplatePart(Name = "ActionButton", Type = typeof(Button))]
  [TemplatePart(Name = "ActionButton", Type = typeof(Button))]
  partial class MethodBox
  {
    [C1.CodeGeneration.C1DependencyProperty(OnChangedEvent = true)]
    private MethodAttribute _methodAttribute;

    private void Refresh()
    {
      if (_elementActionButton == null)
        return;

      _elementActionButton.Content = MethodAttribute.DisplayName;
    }

    private void _elementActionButton_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        MethodAttribute.MethodInfo.Invoke(MethodAttribute.SelectedObject,
          MethodAttribute.ParameterValues);
      }
      catch { }
    }
  }

  /// <summary>
  /// Represents a control to modify PropertyInfo Array with the same property and value.
  /// </summary>
  public class PropertyGroup
  {
    internal Control EditorControl;
    internal DependencyProperty EditorProperty;
    internal IValueConverter ValueConverter;
    private List<BindingData> listdata = new List<BindingData>();

    private bool _updateControlValue;
    private bool _updatePropertyValue;

    /// <summary>
    /// Gets or sets a value indicating the <see cref="BELVIVAN.PropertyGrid.PropertyAttribute.MemberName"/>.
    /// </summary>
    internal string MemberName;

    /// <summary>
    /// Gets or sets a value indicating the <see cref="BELVIVAN.PropertyGrid.PropertyAttribute.DisplayName"/>.
    /// </summary>
    internal string DisplayName;

    /// <summary>
    /// Gets a value indicating the <see cref="BELVIVAN.PropertyGrid.PropertyAttribute.PropertyInfo"/>.
    /// </summary>
    internal Type PropertyInfoType;

    /// <summary>
    /// Gets a value indicating the <see cref="BELVIVAN.PropertyGrid.PropertyAttribute.Category"/>.
    /// </summary>
    internal string Category;

    /// <summary>
    /// Gets or sets a value indicating the <see cref="BELVIVAN.PropertyGrid.PropertyAttribute.DefaultValue"/>.
    /// </summary>
    internal object DefaultValue;

    /// <summary>
    /// Gets or sets a value indicating the <see cref="BELVIVAN.PropertyGrid.PropertyAttribute.Browsable"/>.
    /// </summary>
    internal bool Browsable;

    /// <summary>
    /// Gets or sets a value indicating the <see cref="BELVIVAN.PropertyGrid.PropertyAttribute.MinimumValue"/>.
    /// </summary>
    internal double MinimumValue;

    /// <summary>
    /// Gets or sets a value indicating the <see cref="BELVIVAN.PropertyGrid.PropertyAttribute.MaximumValue"/>.
    /// </summary>
    internal double MaximumValue;

    /// <summary>
    /// Gets or sets a value indicating the <see cref="BELVIVAN.PropertyGrid.PropertyAttribute.Format"/>.
    /// </summary>
    internal string Format;

    /// <summary>
    /// Return the PropertyAttribute Array
    /// </summary>
    public PropertyAttribute[] PropertyAttributes
    {
      get
      {
        return Properties.ToArray();
      }
    }

    internal List<PropertyAttribute> Properties { get; set; }

    /// <summary>
    /// dependency property of editor control
    /// </summary>
    internal string EditControlPropertyName { get; set; }

    /// <summary>
    /// PropertyBox of PropertyGroup
    /// </summary>
    internal PropertyBox PropertyBox { get; set; }

    internal PropertyGroup()
    {
      Properties = new List<PropertyAttribute>();
    }

    internal PropertyGroup(PropertyAttribute prop)
      : this()
    {
      MemberName = prop.MemberName;
      DisplayName = prop.DisplayName;
      PropertyInfoType = prop.PropertyInfo.PropertyType;
      Category = prop.Category;
      Browsable = prop.Browsable;
      MinimumValue = prop.MinimumValue;
      MaximumValue = prop.MaximumValue;
      DefaultValue = prop.DefaultValue;
      Format = prop.Format;
      Properties.Add(prop);
    }

    private void InitialBindingData()
    {
      for (int i = listdata.Count - 1; i >= 0; i--)
      {
        listdata[i].OnBindingDataChanged = null;
        listdata[i].ClearValue(BindingData.DataProperty);
        listdata.RemoveAt(i);
      }

      if (Properties.Count > 0)
      {
        foreach (var item in Properties)
        {
          if (item.PropertyInfo.CanWrite)
          {
            var binding = new Binding(item.PropertyInfo.Name);
            binding.Mode = BindingMode.TwoWay;
            binding.Source = item.SelectedObject;
            var data = new BindingData();
            data.SetBinding(BindingData.DataProperty, binding);
            listdata.Add(data);
            data.OnBindingDataChanged = OnBindingDataChanged;
          }
        }
      }
    }

    private void OnBindingDataChanged(object obj)
    {
      if (_updatePropertyValue)
        return;
      UpdatePropertyValueToControl();
    }

    private bool ValidateSameValue(out object val, out bool isReadOnly)
    {
      val = null;
      object tmp = Properties[0].PropertyInfo.GetValue(Properties[0].SelectedObject, null);
      isReadOnly = Properties[0].PropertyInfo.CanWrite ? false : true;

      for (int i = 1; i < Properties.Count; i++)
      {
        object val1 = Properties[i].PropertyInfo.GetValue(Properties[i].SelectedObject, null);

        if (tmp != null && val1 != null)
        {
          if (tmp.ToString() != val1.ToString())
            return false;
        }
        else if ((tmp == null && val1 != null) || (tmp != null && val1 == null))
          return false;
      }
      val = tmp;
      return true;
    }

    internal void BindDataControl(Control editorControl, string DependencyPropertyName, DependencyProperty editorProperty, IValueConverter converter)
    {
      EditControlPropertyName = DependencyPropertyName;
      EditorControl = editorControl;
      EditorProperty = editorProperty;
      ValueConverter = converter;

      UpdatePropertyValueToControl();

      PropertyBox.ValueChanged -= PropertyBox_ValueChanged;
      PropertyBox.ValueChanged += PropertyBox_ValueChanged;

      InitialBindingData();
    }

    void PropertyBox_ValueChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_updateControlValue)
        return;

      _updatePropertyValue = true;

      object val = EditorControl.GetType().GetProperty(EditControlPropertyName).GetValue(EditorControl, null);

      try
      {
        PropertyBox.ValueChanged -= PropertyBox_ValueChanged;

        foreach (var item in Properties)
        {
          if (item.PropertyInfo.CanWrite)
          {
            var obj = ConvertControlValueToPropertyValue(item.PropertyInfo, val);
            item.PropertyInfo.SetValue(item.SelectedObject, obj, null);
          }
        }
      }
      catch
      {
        VisualStateManager.GoToState(EditorControl, "InvalidUnfocused", false);
      }
      finally
      {
        PropertyBox.ValueChanged += PropertyBox_ValueChanged;

      }
      _updatePropertyValue = false;
    }

    private object ConvertControlValueToPropertyValue(System.Reflection.PropertyInfo property, object obj)
    {
      if (property.PropertyType == typeof(bool))
      {
        return obj;
      }
      else if (property.PropertyType.Name == "Brush")
      {
        return obj;
      }
      else if (property.PropertyType == typeof(ColorPicker.ColorPalette))
      {
        return obj;
      }
      else if (property.PropertyType.IsEnum)
      {
        return Enum.Parse(TypeEx.GetNonNullableType(property.PropertyType), obj.ToString(), true);
      }
      else if (EditorControl is ImageSourceEditor)
      {
        return new System.Windows.Media.Imaging.BitmapImage(Extensions.GetAbsoluteUri(obj as string));
      }
      else if (TypeEx.GetNonNullableType(property.PropertyType) == typeof(double))
      {
        if (TypeEx.IsNullableType(property.PropertyType) && Double.IsNaN((double)obj))
          return null;
        else
          return obj;
      }
      else if (TypeEx.GetNonNullableType(property.PropertyType) == typeof(int))
      {
        if (TypeEx.IsNullableType(property.PropertyType) && obj is double && Double.IsNaN((double)obj))
          return null;
        else
          return Convert.ToInt32(obj);
      }
      else if (property.PropertyType == typeof(Thickness))
      {
        try
        {
          string s = String.Format("{0}", obj);
          return new ThicknessConverter().ConvertFromInvariantString(s);
        }
        catch { }

        return obj;
      }
      else if (obj is string)
      {
        return obj;
      }
      return null;
    }

    private void UpdatePropertyValueToControl()
    {
      object objValue = null;
      bool isReadOnly = false;

      if (ValidateSameValue(out objValue, out isReadOnly) && !isReadOnly && objValue != null)
      {
        _updateControlValue = true;

        Binding b = new Binding(Properties[0].MemberName);
        b.Converter = ValueConverter;
        b.Source = Properties[0].SelectedObject;
        b.Mode = BindingMode.OneWay;

        EditorControl.SetBinding(EditorProperty, b);
      }
      else
      {
        _updateControlValue = true;
        ((PropertyBox.CurrentEditor as ITypeMutipleEditorControl)).SetDefaultValue();
      }
      _updateControlValue = false;
    }
  }

  /// <summary>
  /// BindingData is data source of the PropertyGroup
  /// </summary>
  class BindingData : FrameworkElement
  {
    internal Action<object> OnBindingDataChanged;
    internal object Data
    {
      get
      {
        return GetValue(DataProperty);
      }
      set
      {
        SetValue(DataProperty, value);
      }
    }

    internal static readonly DependencyProperty DataProperty =
      DependencyProperty.Register("Data", typeof(object), typeof(BindingData), new PropertyMetadata(null, (s, e) =>
        {
          var bindingdata = s as BindingData;
          if(bindingdata.OnBindingDataChanged != null)
          {
            bindingdata.OnBindingDataChanged(bindingdata.Data); 
          }
        }));
  }

  /// <summary>
  /// PropertyGroupHelper
  /// </summary>
  internal static class PropertyGroupHelper
  {
    internal static bool IsBelongtoGroup(this PropertyAttribute prop, PropertyGroup group)
    {
      bool isBelong = !group.Properties.Contains(prop);

      isBelong = group.MemberName == prop.MemberName &&
        group.DisplayName == prop.DisplayName &&
        group.PropertyInfoType == prop.PropertyInfo.PropertyType &&
        group.Category == prop.Category &&
        group.Browsable == prop.Browsable &&
        group.Format == prop.Format;

      if (!Double.IsNaN(prop.MaximumValue))
        isBelong = isBelong && group.MaximumValue == prop.MaximumValue;
      if (!Double.IsNaN(prop.MinimumValue))
        isBelong = isBelong && group.MinimumValue == prop.MinimumValue;
      isBelong = isBelong && group.Properties.FirstOrDefault(x => x.SelectedObject == prop.SelectedObject) == null;
      return isBelong;
    }

    internal static PropertyGroup InitGroupbyPropertyAttribute(PropertyGroup group, PropertyAttribute pa)
    {
      if (group == null)
        group = new PropertyGroup(pa);
      else if (IsBelongtoGroup(pa, group))
        group.Properties.Add(pa);
      return group;
    }

    internal static PropertyGroup[] CreateGroupsbyProperties(IEnumerable<PropertyAttribute> listprop, int objCount)
    {
      List<PropertyGroup> group = new List<PropertyGroup>();
      foreach (var item in listprop)
      {
        PropertyGroup tmpgroup = group.FirstOrDefault(x => IsBelongtoGroup(item, x));
        if (tmpgroup != null)
          tmpgroup.Properties.Add(item);
        else
        {
          tmpgroup = new PropertyGroup(item);
          group.Add(tmpgroup);
        }
      }
      for (int i = group.Count - 1; i >= 0; i--)
      {
        if (group[i].Properties.Count < objCount)
        {
          group.RemoveAt(i);
        }
      }
      return group.ToArray();
    }
  }

}
