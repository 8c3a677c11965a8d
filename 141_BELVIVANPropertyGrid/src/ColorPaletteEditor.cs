using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using BELVIVAN.ColorPicker;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the editor used to edit <see cref="ColorPalette"/> properties in the <see cref="C1PropertyGrid"/> control.
    /// </summary>
    public class ColorPaletteEditor : ComboBox, ITypeMutipleEditorControl
    {
        internal PropertyGroup _selectedGroup;
        // The name of a dependency property that will be changed to change inner editor's value.
        private string _valuePropertyName = "SelectedItem";


        /// <summary>
        /// Occurs when the value of member is changed in ColorPaletteEditor.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPaletteEditor"/> class.
        /// </summary>
        public ColorPaletteEditor()
            : base()
        {
            HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
        }

        /// <summary>
        /// Create a new instance of ColorPaletteEditor.
        /// </summary>
        /// <returns>Returns a new instance of ColorPaletteEditor.</returns>
        public virtual ITypeEditorControl Create()
        {
            return new ColorPaletteEditor();
        }

        /// <summary>
        /// Determines if ColorPaletteEditor is suitable for Property.
        /// </summary>
        /// <param name="Property">PropertyAttribute</param>
        /// <returns>Returns true if succeed in determinig, otherwise returns false.</returns>
        public virtual bool Supports(PropertyAttribute Property)
        {
            return Property.PropertyInfo.PropertyType == typeof(ColorPalette);
        }

        /// <summary>
        /// Attaches the specified property to PropertyGroup and init ColorPaletteEditor.
        /// </summary>
        /// <param name="property"> The property to attach.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            Attach(_selectedGroup);
        }

        /// <summary>
        /// Attaches the PropertyGroup to ColorPaletteEditor.
        /// </summary>
        /// <param name="group">The PropertyGroup to attach.</param>
        public void Attach(PropertyGroup group)
        {
            _selectedGroup = group;
            // Items are filled before binding so the converter's FindPalette lookup has palettes
            // to match against.
            LoadValues();
            // The converter's constructor reads _selectedGroup.Properties[0], so the group must be
            // stored before binding and must hold at least one property.
            BindingHelper.BindEditor(this, _valuePropertyName, System.Windows.Controls.Primitives.Selector.SelectedItemProperty, group, new ColorPaletteConverter(this));
            // Attach removes this handler before adding it, so repeated calls keep a single
            // subscription.
            this.SelectionChanged -= OnSelectionChanged;
            this.SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// Releases all resources used by ColorPaletteEditor.
        /// </summary>
        /// <param name="property"></param>
        public virtual void Detach(PropertyAttribute property)
        {
            // Only the handler is removed; the binding and the loaded palettes stay in place.
            this.SelectionChanged -= OnSelectionChanged;
        }

        /// <summary>
        /// Fills the items of color palettes to the ColorPaletteEditor. 
        /// </summary>
        private void LoadValues()
        {
            DisplayMemberPath = "ThemeName";
            // Clearing first keeps a repeated Attach from adding the palettes twice.
            Items.Clear();
            // One palette per Office2007ColorTheme value, in the order the enum values are
            // returned.
            foreach (Office2007ColorTheme theme in BELVIVAN.Core.TypeEx.GetEnumValues<Office2007ColorTheme>(typeof(Office2007ColorTheme)))
            {
                var palette = ColorPalette.GetColorPalette(theme);
                Items.Add(palette);
            }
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
        /// Called when the value of member is changed.
        /// </summary>
        protected void OnValueChanged()
        {
            if (this.ValueChanged != null)
            {
                // The event carries the group's member name as the property name, not the editor's
                // own property.
                this.ValueChanged(this, new PropertyChangedEventArgs(this._selectedGroup.MemberName));
            }
        }

        /// <summary>
        /// Return the ColorPalette with the paletteName. If can't find, return null.
        /// </summary>
        /// <param name="paletteName">the color palette of the ColorPalette that to find</param>
        /// <returns>If search sucessfully, returns the ColorPalette find, otherwise returns null</returns>
        internal ColorPalette FindPalette(string paletteName)
        {
            // A null or empty name never matches, so the selection ends up empty.
            if (string.IsNullOrEmpty(paletteName))
                return null;
            foreach (ColorPalette item in Items)
            {
                // The match is ordinal and case-sensitive on ThemeName, and the first match wins.
                if (item.ThemeName.Equals(paletteName))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Resets the value of editor to default.
        /// </summary>
        public void SetDefaultValue()
        {
            // An index of -1 clears the selection; it does not pick a palette.
            SelectedIndex = -1;
        }
    }

    /// <summary>
    /// Maps a bound ColorPalette to the matching palette instance in the editor's Items, so the
    /// combo box selects an item it actually holds.
    /// </summary>
    internal class ColorPaletteConverter : IValueConverter
    {
        private Type _enumType;
        private ColorPaletteEditor _colorPaletteEditor;

        public ColorPaletteConverter(ColorPaletteEditor colorPaletteEditor)
        {
            _enumType = colorPaletteEditor._selectedGroup.Properties[0].PropertyInfo.PropertyType.GetNonNullableType();
            _colorPaletteEditor = colorPaletteEditor;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a ColorPalette, including null, clears the selection.
            if (!(value is ColorPalette enumValue))
            {
                return null;
            }
            return _colorPaletteEditor.FindPalette(enumValue.ThemeName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The selected item is already a ColorPalette, so it passes back unchanged.
            return value;
        }
    }
}
