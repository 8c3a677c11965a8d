/*
 * Wires the template parts found by OnApplyTemplate into the picker's own state, skipping any part
 * the template lacks. The drop-down button's open state is kept in step with IsDropDownOpen in
 * both directions. The basic and advanced parts are both two-way bound to SelectedColor, so either
 * one can change it, and picking a color in either closes the drop-down and returns focus to the
 * picker. All three parts send F4 and Escape through the shared Handle_KeyDown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Automation.Peers;
using BELVIVAN.Core;
using BELVIVAN.Input;

namespace BELVIVAN.ColorPicker
{
    public partial class C1ColorPicker
    {
        private void InitializeUI()
        {
            // C1DropDownButton
            if (_elementDropDown != null)
            {
                // The button is removed from tab order so that Tab reaches the picker's OnKeyDown,
                // which moves focus past the whole control.
                _elementDropDown.IsTabStop = false;
                KeyboardNavigation.SetTabNavigation(_elementDropDown, KeyboardNavigationMode.None);
                _elementDropDown.KeyDown += Handle_KeyDown;
                // The current value is copied before subscribing, so an IsDropDownOpen set before
                // the template was applied takes effect.
                _elementDropDown.IsDropDownOpen = IsDropDownOpen;
                _elementDropDown.IsDropDownOpenChanged += (s, e) =>
                {
                    // This triggers OnIsDropDownOpenChanged, which sets the button back to the
                    // value it already holds.
                    IsDropDownOpen = _elementDropDown.IsDropDownOpen;
                    if (_elementDropDown.IsDropDownOpen && _elementTabs != null)
                    {
                        // Each opening shows the first tab, which is Basic whenever UpdateTabs
                        // shows it, because it inserts Basic at index 0.
                        _elementTabs.SelectedIndex = 0;
                    }
                };
            }

            // C1BasicColorPickerPart
            if (_elementBasic != null)
            {
                _elementBasic.KeyDown += Handle_KeyDown;
            }

            // C1AdvancedColorPickerPart
            if (_elementAdvanced != null)
            {
                _elementAdvanced.KeyDown += Handle_KeyDown;
            }

            // C1TabControl
            if (_elementTabs != null)
            {
                _elementTabs.ShowSingleTab = false;
            }
            // UpdateTabs does its own null checks and adds or removes tab items to match Mode.
            UpdateTabs();

            if (_elementBasic != null)
            {
                _elementBasic.Loaded += (s, e) =>
                {
                    // Focusing the part once it loads lets F4 and Escape reach Handle_KeyDown at
                    // once.
                    _elementBasic.Focus();
                };
                _elementBasic.SetBinding(C1BasicColorPickerPart.SelectedColorProperty, BindingEx.From(new Binding()
                {
                    Mode = BindingMode.TwoWay
                }, this, x => x.SelectedColor, null));
                _elementBasic.ColorPicked += (s, e) =>
                {
                    if (_elementDropDown != null)
                    {
                        _elementDropDown.IsDropDownOpen = false;
                        this.Focus();
                    }
                };
                _elementBasic.SetBinding(C1BasicColorPickerPart.PaletteProperty, BindingEx.From(new Binding(),
                    this, x => x.Palette, null));
                _elementBasic.SetBinding(C1BasicColorPickerPart.ShowRecentColorsProperty, BindingEx.From(new Binding(),
                    this, x => x.ShowRecentColors, null));
                _elementBasic.SetBinding(C1BasicColorPickerPart.ShowTransparentColorProperty, BindingEx.From(new Binding(),
                    this, x => x.ShowTransparentColor, null));
            }
            if (_elementAdvanced != null)
            {
                _elementAdvanced.Loaded += (s, e) =>
                {
                    _elementAdvanced.Focus();
                };
                _elementAdvanced.SetBinding(C1AdvancedColorPickerPart.SelectedColorProperty, BindingEx.From(new Binding()
                {
                    Mode = BindingMode.TwoWay
                }, this, x => x.SelectedColor, null));
                _elementAdvanced.ColorPicked += (s, e) =>
                {
                    if (_elementDropDown != null)
                    {
                        _elementDropDown.IsDropDownOpen = false;
                        this.Focus();
                    }
                };
                _elementAdvanced.SetBinding(C1AdvancedColorPickerPart.ShowAlphaChannelProperty, BindingEx.From(new Binding(),
                    this, x => x.ShowAlphaChannel, null));
            }

            // The decorator follows the picker's CornerRadius and BorderThickness.
            _elementValidationDecorator?.SetBinding(C1View.CornerRadiusProperty, this, nameof(CornerRadius), BindingMode.Default);
            _elementValidationDecorator?.SetBinding(Control.BorderThicknessProperty, this, nameof(BorderThickness), BindingMode.Default);
        }
    }
}
