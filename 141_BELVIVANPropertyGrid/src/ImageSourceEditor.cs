using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BELVIVAN.Input;
using System.ComponentModel;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the editor used to edit <see cref="ImageSource"/> properties in the <see cref="C1PropertyGrid"/> control.
    /// </summary>
    public class ImageSourceEditor : C1TextBoxBase, ITypeMutipleEditorControl
    {
        // The name of a dependency property that will be changed to change inner editor's value.
        private string _valuePropertyName = "Text";
        private PropertyGroup _selectedGroup;

        /// <summary>
        /// Occurs when the value of member is changed in ImageSourceEditor.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Create a new instance of ImageSourceEditor.
        /// </summary>
        /// <returns>Returns a new instance of ImageSourceEditor.</returns>
        public virtual ITypeEditorControl Create()
        {
            return new ImageSourceEditor();
        }
        /// <summary>
        /// Determines if ImageSourceEditor is suitable for Property.
        /// </summary>
        /// <param name="Property">PropertyAttribute</param>
        /// <returns>Returns true if succeed in determinig, otherwise returns false.</returns>
        public virtual bool Supports(PropertyAttribute Property)
        {
            return Property.PropertyInfo.PropertyType == typeof(ImageSource);
        }

        /// <summary>
        /// Attaches the specified property to PropertyGroup and init ImageSourceEditor.
        /// </summary>
        /// <param name="property"> The property to attach.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        /// <summary>
        /// Attaches the PropertyGroup to ImageSourceEditor.
        /// </summary>
        /// <param name="group">The PropertyGroup to attach.</param>
        public void Attach(PropertyGroup group)
        {
            _selectedGroup = group;
            // The editor binds the Text property, and ImageSourceValueConverter handles the
            // conversion between text and ImageSource.
            BindingHelper.BindEditor(this, _valuePropertyName, TextBox.TextProperty, group, new ImageSourceValueConverter());
            // Attach removes this handler before adding it, so repeated calls keep a single
            // subscription.
            this.TextChanged -= ImageSourceEditor_TextChanged;
            this.TextChanged += ImageSourceEditor_TextChanged;

        }

        /// <summary>
        /// Releases all resources used by ImageSourceEditor.
        /// </summary>
        /// <param name="property"></param>
        public virtual void Detach(PropertyAttribute property)
        {
            this.TextChanged -= ImageSourceEditor_TextChanged;
        }

        /// <summary>
        /// Fires when the value of member is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageSourceEditor_TextChanged(object sender, EventArgs e)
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
