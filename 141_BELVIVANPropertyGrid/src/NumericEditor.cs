using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Input;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the editor used to edit numeric properties in the <see cref="C1PropertyGrid"/> control.
    /// </summary>
    public class NumericEditor : C1NumericBox, ITypeMutipleEditorControl
    {
        // The name of a dependency property that will be changed to change inner editor's value.
        private string _valuePropertyName = "Value";
        private PropertyGroup _selectedGroup;

        /// <summary>
        /// Occurs when the value of member is changed in NumericEditor.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Create a new instance of NumericEditor.
        /// </summary>
        /// <returns>Returns a new instance of NumericEditor.</returns>
        public virtual ITypeEditorControl Create()
        {
            return new NumericEditor();
        }
        /// <summary>
        /// Determines if NumericEditor is suitable for Property.
        /// </summary>
        /// <param name="Property">PropertyAttribute</param>
        /// <returns>Returns true if succeed in determinig, otherwise returns false.</returns>
        public virtual bool Supports(PropertyAttribute Property)
        {
            return Property.PropertyInfo.PropertyType.GetNonNullableType().IsNumeric();
        }

        /// <summary>
        /// Attaches the specified property to PropertyGroup and init NumericEditor.
        /// </summary>
        /// <param name="property"> The property to attach.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        /// <summary>
        /// Attaches the PropertyGroup to NumericEditor.
        /// </summary>
        /// <param name="group">The PropertyGroup to attach.</param>
        public void Attach(PropertyGroup group)
        {
            _selectedGroup = group;
            // Format and limits are set before binding, so the first bound value is shown with
            // them already applied.
            SetFormat();
            BindingHelper.BindEditor(this, _valuePropertyName, C1NumericBox.ValueProperty, _selectedGroup, new NumericValueConverter());
            base.ValueChanged -= this.NumericEditor_ValueChanged;
            base.ValueChanged += this.NumericEditor_ValueChanged;
        }

        /// <summary>
        /// Releases all resources used by NumericEditor.
        /// </summary>
        /// <param name="property"></param>
        public virtual void Detach(PropertyAttribute property)
        {
            base.ValueChanged -= this.NumericEditor_ValueChanged;
        }

        /// <summary>
        /// Fires when the value of member is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumericEditor_ValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Set the editor Format by PropertyGroup information.
        /// </summary>
        private void SetFormat()
        {
            Type propertyType = _selectedGroup.Properties[0].PropertyInfo.PropertyType;
            // Null is allowed only for floating-point types. Integral types, nullable ones
            // included, cannot be cleared to null.
            AllowNull = propertyType.Equals(typeof(double)) || propertyType.Equals(typeof(float))
             || propertyType.Equals(typeof(double?)) || propertyType.Equals(typeof(float?));
            // MinimumValue and MaximumValue use NaN to mean "not set", so the box keeps its own
            // limit in that case.
            if (!double.IsNaN(_selectedGroup.MinimumValue))
            {
                Minimum = _selectedGroup.MinimumValue;
            }
            // For unsigned types the minimum is forced to 0 after any attribute minimum, so a
            // negative MinimumValue cannot win.
            if (_selectedGroup.Properties[0].PropertyInfo.PropertyType.GetNonNullableType().IsNumericIntegralUnsigned())
            {
                Minimum = 0d;
            }
            if (!double.IsNaN(_selectedGroup.MaximumValue))
            {
                Maximum = _selectedGroup.MaximumValue;
            }
            var formatSet = false;
            if (!String.IsNullOrEmpty(_selectedGroup.Format))
            {
                // A Format value the box rejects is ignored, and the defaults below apply instead.
                try
                {
                    Format = _selectedGroup.Format;
                    formatSet = true;
                }
                catch
                {
                }
            }
            if (!formatSet)
            {
                // Non-integral types show two decimals, so 3.14159 appears as "3.14". Integral
                // types show none, so 42 appears as "42".
                if (_selectedGroup.Properties[0].PropertyInfo.PropertyType.GetNonNullableType().IsNumericNonIntegral())
                {
                    Format = "F2";
                }
                else
                {
                    Format = "F0";
                }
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
            // Resets to 0, not null, even for types where AllowNull is true.
            Value = 0;
        }
    }
}
