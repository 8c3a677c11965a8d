using BELVIVAN.ColorPicker;
using System.ComponentModel;
using System.Windows.Media;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the built-in <see cref="ITypeEditorControl"/> for registering in the <see cref="C1PropertyGrid"/>.
    /// </summary>
    public class BrushEditor : C1ColorPicker, ITypeMutipleEditorControl
    {
        private string _valuePropertyName = "SelectedBrush";
        private PropertyGroup _selectedGroup;
        /// <summary>
        /// Occurs when the value of the display changed.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BrushEditor"/> class.
        /// </summary>
        public BrushEditor()
        {
        }
        #endregion

        #region ITypeEditorControl Members


        /// <summary>
        /// Create A New Intance
        /// </summary>
        public virtual ITypeEditorControl Create()
        {
            return new BrushEditor();
        }

        /// <summary>
        /// Determines whether the specified type of property is supported.
        /// </summary>
        public virtual bool Supports(PropertyAttribute Property)
        {
            // The match is exact, so properties typed as subclasses such as SolidColorBrush are
            // not handled by this editor.
            return Property.PropertyInfo.PropertyType == typeof(Brush);
        }

        /// <summary>
        /// Attaches to a property control and uses the editor to declare the property's type.
        /// </summary>
        /// <param name="property">A PropertyAttribute instance.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        /// <summary>
        /// Performs the property-specific tasks for attaching to a property control.
        /// </summary>
        public void Attach(PropertyGroup group)
        {
            _selectedGroup = group;
            // The picker's SelectedBrush carries the value both ways; colour changes in the picker
            // write back through that binding.
            BindingHelper.BindEditor(this, _valuePropertyName, C1ColorPicker.SelectedBrushProperty, group, null);
            // Change notification hangs on SelectedColorChanged, so a brush change that leaves the
            // colour the same raises no ValueChanged.
            SelectedColorChanged -= BrushEditor_SelectedColorChanged;
            SelectedColorChanged += BrushEditor_SelectedColorChanged;
        }

        /// <summary>
        /// Detaches from the property control.
        /// </summary>
        public virtual void Detach(PropertyAttribute property)
        {
            SelectedColorChanged -= BrushEditor_SelectedColorChanged;
        }

        private void BrushEditor_SelectedColorChanged(object sender, Core.PropertyChangedEventArgs<Color> e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Called when the value of the display changed.
        /// </summary>      
        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs(_selectedGroup.MemberName));
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Sets the default value of the editor.
        /// </summary>
        public void SetDefaultValue()
        {
            // Setting the colour also updates SelectedBrush, which pushes a transparent brush back
            // to a two-way bound source.
            SelectedColor = Colors.Transparent;
        }
        #endregion
    }
}
