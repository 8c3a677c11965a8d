using BELVIVAN.ColorPicker;
using cp = BELVIVAN.PropertyGrid;
using BELVIVAN.PropertyGrid.Localization;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using BELVIVAN.Core;
using BELVIVAN.ListView;

namespace BELVIVAN.PropertyGrid {
    /// <summary>
    /// Define the default behavior of the editor. Like building its UI and attaching and detaching the property
    /// </summary>
    public class ColorEditor: BELVIVAN.ColorPicker.C1ColorPicker, ITypeMutipleEditorControl, ITypeEditorControl {
        /// <summary>
        /// Override this method to provide your own custom editor control
        /// </summary>
        /// <returns>An instance of ITypeEditorControl. Cannot be null.</returns>
        public virtual ITypeEditorControl Create() {
            return new ColorEditor();
        }

        /// <summary>
        /// Names the picker property that BindingHelper binds to the edited group.
        /// </summary>
        string _valuePropertyName = nameof(BELVIVAN.ColorPicker.C1ColorPicker.SelectedColor);
        /// <summary>
        /// Allow check the editor whether to support the property attribute.
        /// </summary>
        /// <param name="Property">The property attribute need to check.</param>
        /// <returns>True if support. otherwise false.</returns>
        public virtual bool Supports(PropertyAttribute Property) {
            // Nullable Color properties match here as well, because the nullable wrapper is
            // removed before the comparison.
            return Property.PropertyInfo.PropertyType.GetNonNullableType() == typeof(System.Windows.Media.Color);
        }
        /// <summary>
        /// Attach the editor to the property grid.
        /// </summary>
        /// <param name="property">The source property of the editor.</param>
        public virtual void Attach(PropertyAttribute property) {
            // Builds or updates a single-property group, so that single and multi-object editing
            // follow the same Attach path.
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            this.Attach(_selectedGroup);
        }
        /// <summary>
        /// Attach the editor to the property grid.
        /// </summary>
        /// <param name="group">The source property of the editor.</param>
        public virtual void Attach(PropertyGroup group) {
            _selectedGroup = group;
            // The group's default is applied before binding, so the bound picker first shows that
            // default.
            SetDefaultValue();
            BindingHelper.BindEditor(this, _valuePropertyName, C1ColorPicker.SelectedColorProperty, group);
            this.SelectedColorChanged -= ColorEditor_SelectedColorChanged;
            this.SelectedColorChanged += ColorEditor_SelectedColorChanged;
        }
        /// <summary>
        /// Detach from the property grid.
        /// </summary>
        /// <param name="property">The source property.</param>
        public virtual void Detach(PropertyAttribute property) {
            // Only the change handler is removed. The binding made in Attach stays in place.
            this.SelectedColorChanged -= ColorEditor_SelectedColorChanged;
        }

        private void ColorEditor_SelectedColorChanged(object sender, BELVIVAN.Core.PropertyChangedEventArgs<Color> e) {
            this.OnValueChanged();
        }

        private PropertyGroup _selectedGroup;

        private void SetDefaultValue() {
            // Writes the default colour to every writable target in the group. A property that
            // throws is skipped, so the others are still set.
            if(_selectedGroup.Properties.Count > 0 && _selectedGroup.DefaultValue != null) {
                // The default value is parsed from its string form, and the same colour is then
                // written to every target.
                var color = WebColor.ToColor(_selectedGroup.DefaultValue.ToString());
                for(int i = 0; i < _selectedGroup.Properties.Count; i++) {
                    try {
                        if(_selectedGroup.Properties[i].PropertyInfo.CanWrite) {
                            _selectedGroup.Properties[i].PropertyInfo.SetValue(_selectedGroup.Properties[i].SelectedObject, color, null);
                        }
                    } 
                    catch {
                    }
                   
                }
                this.OnValueChanged();
            }
        }

        /// <summary>
        /// Sets the picker to Transparent, which is separate from the group default applied by the
        /// private method above.
        /// </summary>
        void ITypeMutipleEditorControl.SetDefaultValue() {
            SelectedColor = Colors.Transparent;
        }

        #region MemberAccess region(for network project)
        /// <summary>
        /// Fires when the value has changed
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler? ValueChanged;

        protected void OnValueChanged() {
            if(this.ValueChanged != null) {
                // The member name of the group is raised as the property name, so listeners can
                // tell which property changed.
                this.ValueChanged(this, new System.ComponentModel.PropertyChangedEventArgs(_selectedGroup.MemberName));
            }
        }
        #endregion
    }
}
