using System;
using System.Windows.Data;
using BELVIVAN.Input;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the editor used to edit string properties in the <see cref="C1PropertyGrid"/> control.
    /// </summary>
    public class StringEditor : C1TextBoxBase, ITypeMutipleEditorControl
    {
        // The name of a dependency property that will be changed to change inner editor's value.
        private string _valuePropertyName = "C1Text";
        private PropertyGroup _selectedGroup;

        /// <summary>
        /// Occurs when the value of member is changed in StringEditor.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Create a new instance of StringEditor.
        /// </summary>
        /// <returns>Returns a new instance of StringEditor.</returns>
        public virtual ITypeEditorControl Create()
        {
            return new StringEditor();
        }

        /// <summary>
        /// Determines if StringEditor is suitable for Property.
        /// </summary>
        /// <param name="Property">PropertyAttribute</param>
        /// <returns>Returns true if succeed in determinig, otherwise returns false.</returns>
        public virtual bool Supports(PropertyAttribute Property)
        {
            return (Property.PropertyInfo.PropertyType == typeof(string));
        }
        /// <summary>
        /// Attaches the PropertyGroup to StringEditor.
        /// </summary>
        /// <param name="group">The PropertyGroup to attach.</param>
        public void Attach(PropertyGroup group)
        {
            _selectedGroup = group;
            this.TextChanged -= StringEditor_TextChanged;
            // Supports accepts only string, so the Thickness and CornerRadius branches run only
            // when a group is attached directly through this overload.
            if (_selectedGroup.Properties[0].PropertyInfo.PropertyType == typeof(Thickness))
            {
                BindingHelper.BindEditor(this, _valuePropertyName, C1TextBoxBase.C1TextProperty, group, new ThicknessConverter());
                this.TextChanged += StringEditor_TextChanged;
            }
            else if (_selectedGroup.Properties[0].PropertyInfo.PropertyType == typeof(CornerRadius))
            {
                BindingHelper.BindEditor(this, _valuePropertyName, C1TextBoxBase.C1TextProperty, group, new CornerRadiusConverter());
                this.TextChanged += StringEditor_TextChanged;
            }
            else
            {
                // Any other type goes through StringValueConverter, which is given the
                // non-nullable form of the type.
                BindingHelper.BindEditor(this, _valuePropertyName, C1TextBoxBase.C1TextProperty, group, new StringValueConverter(_selectedGroup.Properties[0].PropertyInfo.PropertyType.GetNonNullableType()));
                this.TextChanged += StringEditor_TextChanged;
            }
        }

        /// <summary>
        /// Attaches the specified property to PropertyGroup and init StringEditor.
        /// </summary>
        /// <param name="property"> The property to attach.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        /// <summary>
        /// Releases all resources used by StringEditor.
        /// </summary>
        /// <param name="property"></param>
        public virtual void Detach(PropertyAttribute property)
        {
            this.TextChanged -= StringEditor_TextChanged;
        }

        /// <summary>
        /// Fires when the value of member is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StringEditor_TextChanged(object sender, EventArgs e)
        {
            OnValueChanged();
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
            // C1Text is the bound property, so clearing it pushes an empty string back through the
            // converter.
            C1Text = "";
        }
    }
    /// <summary>
    /// Represents the class that converts CornerRadius type to string type.
    /// </summary>
    public class CornerRadiusConverter : IValueConverter
    {

        /// <summary>
        /// Convert CornerRadius value to string.
        /// </summary>
        /// <param name="value">CornerRadius value.</param>
        /// <param name="targetType">The converted type in string type.</param>
        /// <param name="parameter">parameter type.</param>
        /// <param name="culture">The specified culture.</param>
        /// <returns>the converted value.</returns>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is CornerRadius)
            {
                return ((CornerRadius)value).ToString();
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Convert back the string to CornerRadius type.
        /// </summary>
        /// <param name="value">string value.</param>
        /// <param name="targetType">The converted type in CornerRadius type.</param>
        /// <param name="parameter">parameter type.</param>
        /// <param name="culture">The specified culture.</param>
        /// <returns>the converted value.</returns>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {

                try
                {
                    // CornerRadius text is parsed with ThicknessConverter, so "1,2,3,4" becomes
                    // topLeft 1, topRight 2, bottomRight 3, bottomLeft 4, and "5" sets all four
                    // corners to 5.
                    System.Windows.ThicknessConverter converter = new System.Windows.ThicknessConverter();
                    Thickness t = (Thickness)converter.ConvertFromString(value.ToString());
                    return new CornerRadius(t.Left, t.Top, t.Right, t.Bottom);
                }
                catch
                {
                }

            }
            // Text that cannot be parsed, and values that are not strings, are returned unchanged.
            return value;
        }
    }
}
