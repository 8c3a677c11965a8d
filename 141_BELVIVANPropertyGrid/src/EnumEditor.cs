using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using BELVIVAN.Input;
using System.Windows.Data;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the editor used to edit enum-type properties in the <see cref="C1PropertyGrid"/> control.
    /// </summary>
    public class EnumEditor : C1ComboBox, ITypeMutipleEditorControl
    {
        internal PropertyGroup _selectedGroup;
        // The name of a dependency property that will be changed to change inner editor's value.
        private string _valuePropertyName = "SelectedItem";

        /// <summary>
        /// Occurs when the value of member is changed in EnumEditor.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumEditor"/> class.
        /// </summary>
        public EnumEditor()
            : base()
        {
            HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            // Items are key/value pairs: the key is the enum field name and the value is the text
            // shown.
            SelectedValuePath = "Key";
            DisplayMemberPath = "Value";
        }

        /// <summary>
        /// Create a new instance of EnumEditor.
        /// </summary>
        /// <returns>Returns a new instance of EnumEditor.</returns>
        public virtual ITypeEditorControl Create()
        {
            return new EnumEditor();
        }

        /// <summary>
        /// Determines if EnumEditor is suitable for Property.
        /// </summary>
        /// <param name="Property">PropertyAttribute</param>
        /// <returns>Returns true if succeed in determinig, otherwise returns false.</returns>
        public virtual bool Supports(PropertyAttribute Property)
        {
            return  Property.PropertyInfo.PropertyType.GetNonNullableType().IsEnum;
        }

        /// <summary>
        /// Attaches the specified property to PropertyGroup and init EnumEditor.
        /// </summary>
        /// <param name="property"> The property to attach.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        /// <summary>
        /// Attaches the PropertyGroup to EnumEditor.
        /// </summary>
        /// <param name="group">The PropertyGroup to attach.</param>
        public void Attach(PropertyGroup group)
        {
            _selectedGroup = group;
            // ItemsSource is set before binding so the converter can find the pair that matches
            // the current value.
            ItemsSource = GetValues();
            // The converter's constructor reads _selectedGroup.Properties[0], so the group must be
            // stored first.
            BindingHelper.BindEditor(this, _valuePropertyName, C1ComboBox.SelectedItemProperty, group, new EnumValueConverter(this));
            // Attach removes this handler before adding it, so repeated calls keep a single
            // subscription.
            this.SelectionChanged -= OnSelectionChanged;
            this.SelectionChanged += OnSelectionChanged;

        }

        /// <summary>
        /// Releases all resources used by EnumEditor.
        /// </summary>
        /// <param name="property"></param>
        public virtual void Detach(PropertyAttribute property)
        {
            this.SelectionChanged -= OnSelectionChanged;
            // Clearing ItemsSource drops the enum items, so the next Attach rebuilds them for its
            // property type.
            ItemsSource = null;
        }

        /// <summary>
        /// Fires when the value of member is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Gets all the item values of the editor.
        /// </summary>
        /// <returns>All the item values of the editor.</returns>
        private IEnumerable<KeyValuePair<string, string>> GetValues()
        {
            // This is an iterator, so the property type is read when ItemsSource enumerates it,
            // not when GetValues is called.
            if(_selectedGroup.Properties[0].PropertyInfo.PropertyType.IsNullableType())
            {
                // add a empty item for nullable enum
                yield return new KeyValuePair<string, string>("", "");
            }
                
            // GetFields also returns the enum's special value__ field, which the IsSpecialName
            // check below skips.
            foreach (FieldInfo info in _selectedGroup.Properties[0].PropertyInfo.PropertyType.GetNonNullableType().GetFields())
            {
                if (info.IsSpecialName)
                    continue;
                // If a DisplayAttribute exists, its Name becomes the shown text; when that Name is
                // null, the item shows no text.
                object[] attributes = info.GetCustomAttributes(typeof(DisplayAttribute), false);
                if (attributes.Length != 0)
                    yield return new KeyValuePair<string, string>(info.Name, (attributes[0] as DisplayAttribute).Name);
                else
                    yield return new KeyValuePair<string, string>(info.Name, info.Name);
            }
        }

        /// <summary>
        /// Called when the value of member is changed.
        /// </summary>
        protected void OnValueChanged()
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, new PropertyChangedEventArgs(this._selectedGroup.MemberName));
            }
        }

        /// <summary>
        /// Resets the value of editor to default.
        /// </summary>
        public void SetDefaultValue()
        {
            SelectedIndex = -1;
        }
    }

    internal class EnumValueConverter : IValueConverter
    {
        private Type _enumType;
        private EnumEditor _enumEditor;

        public EnumValueConverter(EnumEditor enumEditor)
        {
            _enumType = enumEditor._selectedGroup.Properties[0].PropertyInfo.PropertyType.GetNonNullableType();
            _enumEditor = enumEditor;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value, such as an unset nullable enum, clears the selection instead of
            // matching the empty item.
            if (null == value)
            {
                return null;
            }
            // Each entry is expected to be a C1ComboBoxItem whose Content is the pair; any other
            // item type makes this cast throw.
            foreach (C1ComboBoxItem item in _enumEditor.Items)
            {
                object itemValue = item.Content;
                if (itemValue is KeyValuePair<string, string>)
                {
                    KeyValuePair<string, string> pair = (KeyValuePair<string, string>)itemValue;
                    // The match compares the enum's ToString() with the field name. A combined
                    // flags value such as "A, B" matches no item.
                    if (pair.Key.Equals(value.ToString()))
                    {
                        return pair;
                    }
                }

            }
            return null;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value is KeyValuePair<string, string>)
                {
                    var pair = (KeyValuePair<string, string>)value;
                    // The parse ignores case. The empty key of the nullable item makes Enum.Parse
                    // throw, and the catch below turns that into null.
                    return Enum.Parse(_enumType, pair.Key, true);
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
