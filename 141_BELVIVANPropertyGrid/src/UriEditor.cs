using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Input;
using System.ComponentModel;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the editor used to edit Uri properties in the <see cref="C1PropertyGrid"/> control.
    /// </summary>
    public class UriEditor : C1TextBoxBase, ITypeMutipleEditorControl
    {

        // The name of a dependency property that will be changed to change inner editor's value.
        private string _valuePropertyName = "Text";
        private PropertyGroup _selectedGroup;

        /// <summary>
        /// Occurs when the value of member is changed in UriEditor.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Create a new instance of UriEditor.
        /// </summary>
        /// <returns>Returns a new instance of UriEditor.</returns>
        public virtual ITypeEditorControl Create()
        {
            return new UriEditor();
        }
        /// <summary>
        /// Determines if UriEditor is suitable for Property.
        /// </summary>
        /// <param name="Property">PropertyAttribute</param>
        /// <returns>Returns true if succeed in determinig, otherwise returns false.</returns>
        public virtual bool Supports(PropertyAttribute Property)
        {
            return Property.PropertyInfo.PropertyType == typeof(Uri);
        }

        /// <summary>
        /// Attaches the specified property to PropertyGroup and init UriEditor.
        /// </summary>
        /// <param name="property"> The property to attach.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        /// <summary>
        /// Attaches the PropertyGroup to UriEditor.
        /// </summary>
        /// <param name="group">The PropertyGroup to attach.</param>
        public void Attach(PropertyGroup group)
        {
            _selectedGroup = group;
            // The editor binds the Text property, and UriValueConverter handles the conversion
            // between text and Uri.
            BindingHelper.BindEditor(this, _valuePropertyName, TextBox.TextProperty, group, new UriValueConverter());
            // Attach removes this handler before adding it, so repeated calls keep a single
            // subscription.
            this.TextChanged -= UriEditor_TextChanged;
            this.TextChanged += UriEditor_TextChanged;
        }

        /// <summary>
        /// Releases all resources used by UriEditor.
        /// </summary>
        /// <param name="property"></param>
        public virtual void Detach(PropertyAttribute property)
        {
            this.TextChanged -= UriEditor_TextChanged;
        }

        /// <summary>
        /// Fires when the value of member is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UriEditor_TextChanged(object sender, EventArgs e)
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
            // Clearing the text lets the converter turn an empty string back into the property
            // value.
            Text = "";
        }
    }
}
