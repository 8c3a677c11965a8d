using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using BELVIVAN.Core;
using BELVIVAN.Input;

namespace BELVIVAN.ColorPicker
{
    public partial class C1ColorPicker
    {
        #region Properties

        /// <summary>
        /// Provides the color that represents the current selection of the <see cref="C1ColorPicker"/>.
        /// </summary>
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Keeps SelectedBrush in step with SelectedColor. For example, setting Red creates a new
        /// red SolidColorBrush. OnSelectedBrushChanged then reads Red back, finds it equal, and
        /// stops.
        /// </summary>
        private void OnSelectedColorChanged(Color oldValue, Color newValue)
        {
            try
            {
                var newData = _brushConverter.Convert(SelectedColor, typeof(Brush), null, System.Globalization.CultureInfo.InvariantCulture) as Brush;
                // Brush has no value equality, so this compares references. A freshly converted
                // brush always differs, so it is always assigned.
                if (SelectedBrush != newData)
                {
                    SelectedBrush = newData;
                }
            }
            catch
            {
            }
            // Raised even if the brush update failed and was swallowed above.
            SelectedColorChanged?.Invoke(this, new PropertyChangedEventArgs<Color>() { OldValue = oldValue, NewValue = newValue });
        }

        /// <summary>
        /// Provides the colors that are provided in the specified <see cref="ColorPalette"/>.
        /// </summary>
        public ColorPalette Palette
        {
            get { return (ColorPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the drop-down list that contains the colors is open.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        private void OnIsDropDownOpenChanged()
        {
            // Before the template is applied, the value is only stored; InitializeUI copies it to
            // the button.
            if (_elementDropDown != null)
            {
                _elementDropDown.IsDropDownOpen = IsDropDownOpen;
            }
        }

        /// <summary>
        /// Gets or sets the direction that the drop-down list expands to display all
        /// the items.
        /// </summary>
        public DropDownDirection DropDownDirection
        {
            get { return (DropDownDirection)GetValue(DropDownDirectionProperty); }
            set { SetValue(DropDownDirectionProperty, value); }
        }

        /// <summary>
        /// Gets the header displayed in the drop-down list.
        /// </summary>
        public UIElement DropDownHeader
        {
            get { return (UIElement)GetValue(DropDownHeaderProperty); }
            set { SetValue(DropDownHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether recent colors are displayed.
        /// </summary>
        public bool ShowRecentColors
        {
            get { return (bool)GetValue(ShowRecentColorsProperty); }
            set { SetValue(ShowRecentColorsProperty, value); }
        }

        /// <summary>
        /// Gets or sets mode for <see cref="C1ColorPicker"/>.
        /// </summary>
        public C1ColorPickerMode Mode
        {
            get { return (C1ColorPickerMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        private void OnModeChanged()
        {
            // Before the template is applied, InitializeUI arranges the tabs instead.
            if (IsUIInitialized)
            {
                UpdateTabs();
            }
        }

        /// <summary>
        /// Apperiance of items in the drop-down list.
        /// </summary>
        public Style ColorContainerStyle
        {
            get { return (Style)GetValue(ColorContainerStyleProperty); }
            set { SetValue(ColorContainerStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that is used when rendering the drop-down list.
        /// </summary>
        public Style PopupStyle
        {
            get { return (Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> corresponding to <see cref="SelectedColor"/>.
        /// </summary>
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        /// <summary>
        /// The reverse direction of OnSelectedColorChanged. A GradientBrush is replaced by a
        /// SolidColorBrush of its first stop's colour, unless that colour already equals
        /// SelectedColor, because the colour change rewrites SelectedBrush.
        /// </summary>
        private void OnSelectedBrushChanged()
        {
            try
            {
                // A null brush converts to null and is skipped. Any other brush type, or a
                // gradient without stops, comes back as the brush, and the cast throws. That
                // exception is swallowed, leaving SelectedColor unchanged.
                var newColor = (Color?)_brushConverter.Convert(SelectedBrush, typeof(Color), null, System.Globalization.CultureInfo.InvariantCulture);
                // Stops the Color/Brush loop when the colour already matches.
                if (newColor != null && SelectedColor != newColor)
                {
                    SelectedColor = newColor.Value;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1ColorPicker"/> shows the alpha channel.
        /// </summary>
        public bool ShowAlphaChannel
        {
            get { return (bool)GetValue(ShowAlphaChannelProperty); }
            set { SetValue(ShowAlphaChannelProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1ColorPicker"/> shows the transparent color in the colors palettes.
        /// </summary>
        public bool ShowTransparentColor
        {
            get { return (bool)GetValue(ShowTransparentColorProperty); }
            set { SetValue(ShowTransparentColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border brush to use when the mouse is over this <see cref="C1ColorPicker"/> or its drop down.
        /// </summary>
        public Brush MouseOverBorderBrush
        {
            get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
            set { SetValue(MouseOverBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush for the background when the mouse is over the combobox.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush for the background when the combobox drop down is open.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush for the background when this <see cref="C1ColorPicker"/> has focus.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background brush for the input area.
        /// </summary>
        public Brush InputBackground
        {
            get { return (Brush)GetValue(InputBackgroundProperty); }
            set { SetValue(InputBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground brush for the input area.
        /// </summary>
        public Brush InputForeground
        {
            get { return (Brush)GetValue(InputForegroundProperty); }
            set { SetValue(InputForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets styles to be applied to the internal InputValidationDecorator.
        /// </summary>
        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        #endregion Properties
    }
}
