using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the built-in <see cref="ITypeEditorControl"/> for registering in the <see cref="C1PropertyGrid"/>.
    /// </summary>
    public class BoolEditor : C1CheckBox, ITypeMutipleEditorControl
    {
        private string _valuePropertyName = "IsChecked";
        private PropertyGroup _selectedGroup;

        /// <summary>
        /// Occurs when the value of the display changed.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BoolEditor"/> class.
        /// </summary>
        public BoolEditor()
        {
        }
        #endregion

        #region ITypeEditorControl Members
        

        /// <summary>
        /// Create A New Intance
        /// </summary>
        public virtual ITypeEditorControl Create()
        {
            return new BoolEditor();
        }

        /// <summary>
        /// Determines whether the specified type of property is supported.
        /// </summary>
        public virtual bool Supports(PropertyAttribute Property)
        {
        
            // Nullable bool is accepted as well, so bool? properties get this editor too.
            return TypeEx.GetNonNullableType(Property.PropertyInfo.PropertyType) == typeof(bool);
        }

        /// <summary>
        /// Attaches to a property control and uses the editor to declare the property's type.
        /// </summary>
        /// <param name="property">A PropertyAttribute instance.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            this.Attach(_selectedGroup);
        }

        /// <summary>
        /// Performs the property-specific tasks for attaching to a property control.
        /// </summary>
        public void Attach(PropertyGroup group)
        {
            _selectedGroup = group;
            // The third, indeterminate state is offered only when every property in the group is
            // nullable, so a null can never be written into a plain bool.
            IsThreeState = _selectedGroup.Properties.All(x => TypeEx.IsNullableType(x.PropertyInfo.PropertyType));

            // The name "IsChecked" is passed along for the group binding; a single property binds
            // IsCheckedProperty directly.
            BindingHelper.BindEditor(this, _valuePropertyName, IsCheckedProperty, group, null);
            // One handler serves both Checked and Unchecked so every toggle raises ValueChanged;
            // the indeterminate state raises neither event.
            this.Checked += BoolEditor_Unchecked;
            this.Unchecked += BoolEditor_Unchecked;
        }
        /// <summary>
        /// Detaches from the property control.
        /// </summary>
        public virtual void Detach(PropertyAttribute property)
        {
            // Attach subscribes on each call, so every Attach needs a matching Detach or
            // ValueChanged fires more than once per toggle.
            this.Checked -= BoolEditor_Unchecked;
            this.Unchecked -= BoolEditor_Unchecked;
        }

        private void BoolEditor_Unchecked(object sender, System.EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Called when the value of the display changed.
        /// </summary>      
        protected void OnValueChanged()
        {
            // _selectedGroup is set by Attach; raising this before Attach throws on a null group.
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs(_selectedGroup.MemberName));
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Returns a string represents the current object.
        /// </summary>
        /// <returns>A string represents the current object.</returns>
        public override string ToString()
        {
            return GetType().ToString();
        }

        /// <summary>
        /// Sets the default value of the editor.
        /// </summary>
        public void SetDefaultValue()
        {
            IsChecked = false;
        }
        #endregion
    }
}
