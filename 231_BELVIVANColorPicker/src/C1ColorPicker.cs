using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using C1.CodeGeneration;
using BELVIVAN.Core;
using BELVIVAN.Input;
using BELVIVAN.TabControl;
using C1.Util.Licensing;

namespace BELVIVAN.ColorPicker
{
    [C1ControlAttribute]
    [C1TemplatePart(Name = "DropDown", Type = typeof(C1DropDownButton))]
    [C1TemplatePart(Name = "BasicTab", Type = typeof(C1TabItem))]
    [C1TemplatePart(Name = "AdvancedTab", Type = typeof(C1TabItem))]
    [C1TemplatePart(Name = "Tabs", Type = typeof(C1TabControl))]
    [C1TemplatePart(Name = "Basic", Type = typeof(C1BasicColorPickerPart))]
    [C1TemplatePart(Name = "Advanced", Type = typeof(C1AdvancedColorPickerPart))]
    [C1TemplatePart(Name = "ValidationDecorator", Type = typeof(C1ValidationDecorator))]
    [StyleTypedProperty(Property = "ColorContainerStyle", StyleTargetType = typeof(ItemsControl))]
    [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1Border))]
    [TemplatePart(Name = "DropDown", Type = typeof(C1DropDownButton))]
    [TemplatePart(Name = "BasicTab", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "AdvancedTab", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "Tabs", Type = typeof(C1TabControl))]
    [TemplatePart(Name = "Basic", Type = typeof(C1BasicColorPickerPart))]
    [TemplatePart(Name = "Advanced", Type = typeof(C1AdvancedColorPickerPart))]
    [TemplatePart(Name = "ValidationDecorator", Type = typeof(C1ValidationDecorator))]
    /// <summary>
    /// Represents a control that allows pick a <see cref="Color"/>.
    /// </summary>
    public partial class C1ColorPicker : C1View, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Converts both ways between Color and Brush, and is shared by OnSelectedColorChanged and
        /// OnSelectedBrushChanged. A Color becomes a new SolidColorBrush, and a SolidColorBrush
        /// becomes its Color. A GradientBrush with at least one stop becomes the colour of its
        /// first stop. Anything else, including an empty gradient and null, is returned unchanged.
        /// </summary>
        private IValueConverter _brushConverter;

        /// <summary>
        /// Identifies the SelectedColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyPropertyEx.Register<C1ColorPicker, Color>(nameof(SelectedColor),
            Colors.Black, null, (c, o, n) =>
            {
                // Passes both the old and new values so that SelectedColorChanged can report them.
                c.OnSelectedColorChanged(o, n);
            }, true);

        [C1DependencyProperty(OnChangedNeedsValues = true, TwoWayBindingByDefault = true)]
        private Color _selectedColor = Colors.Black;

        /// <summary>
        /// Identifies the <see cref="SelectedColorChanged"/> event.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<Color>> SelectedColorChanged;

        [C1DependencyProperty]
        private ColorPalette _palette = BELVIVAN.ColorPicker.ColorPalette.GetColorPalette(Office2007ColorTheme.Office);

        /// <summary>
        /// Identifies the Palette dependency property.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
            DependencyPropertyEx.Register<C1ColorPicker, ColorPalette>(nameof(Palette), BELVIVAN.ColorPicker.ColorPalette.GetColorPalette(Office2007ColorTheme.Office),
            null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private bool _isDropDownOpen;

        /// <summary>
        /// Identifies the IsDropDownOpen dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyPropertyEx.Register<C1ColorPicker, bool>(nameof(IsDropDownOpen), false,
            null, (c, o, n) =>
            {
                // Only pushes the value down to the drop-down button; the button pushes its own
                // changes back through IsDropDownOpenChanged in InitializeUI.
                c.OnIsDropDownOpenChanged();
            }, false);

        [C1DependencyProperty]
        private DropDownDirection _dropDownDirection;

        /// <summary>
        /// Identifies the DropDownDirection dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownDirectionProperty = DependencyPropertyEx.Register<C1ColorPicker, DropDownDirection>(
            nameof(DropDownDirection), default(DropDownDirection), null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private UIElement _dropDownHeader;

        /// <summary>
        /// Identifies the DropDownHeader dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownHeaderProperty = DependencyPropertyEx.Register<C1ColorPicker, UIElement>(
            nameof(DropDownHeader), null, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private bool _showRecentColors = true;

        /// <summary>
        /// Identifies the ShowRecentColors dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowRecentColorsProperty = DependencyPropertyEx.Register<C1ColorPicker, bool>(
            nameof(ShowRecentColors), true, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private C1ColorPickerMode _mode;

        /// <summary>
        /// Identifies the Mode dependency property.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyPropertyEx.Register<C1ColorPicker, C1ColorPickerMode>(nameof(Mode), C1ColorPickerMode.Basic,
                null, (c, o, n) =>
                {
                    // Tabs are rebuilt only once the template parts exist; before that,
                    // InitializeUI arranges them.
                    c.OnModeChanged();
                }, false);

        [C1DependencyProperty]
        private Style _colorContainerStyle;

        /// <summary>
        /// Identifies the ColorContainerStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorContainerStyleProperty = DependencyPropertyEx.Register<C1ColorPicker, Style>(
            nameof(ColorContainerStyle), null,
            null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private Style _popupStyle;

        /// <summary>
        /// Identifies the PopupStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty = DependencyPropertyEx.Register<C1ColorPicker, Style>(
            nameof(PopupStyle), null, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private Brush _selectedBrush =
            new SolidColorBrush(Colors.Black);

        /// <summary>
        /// Identifies the SelectedBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, Brush>(
            nameof(SelectedBrush), new SolidColorBrush(Colors.Black), null, (c, o, n) =>
            {
                // Converts the brush back to a colour; the equality check there stops the
                // Color/Brush round trip.
                c.OnSelectedBrushChanged();
            }, false);

        [C1DependencyProperty]
        private bool _showAlphaChannel = true;

        /// <summary>
        /// Identifies the ShowAlphaChannel dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAlphaChannelProperty = DependencyPropertyEx.Register<C1ColorPicker, bool>(
            nameof(ShowAlphaChannel), true, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private bool _showTransparentColor;

        /// <summary>
        /// Identifies the ShowTransparentColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTransparentColorProperty = DependencyPropertyEx.Register<C1ColorPicker, bool>(
            nameof(ShowTransparentColor), false, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private Brush _mouseOverBorderBrush;

        /// <summary>
        /// Identifies the MouseOverBorderBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBorderBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, System.Windows.Media.Brush>(
            nameof(MouseOverBorderBrush), null, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private Brush _mouseOverBrush;

        /// <summary>
        /// Identifies the MouseOverBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, System.Windows.Media.Brush>(
            nameof(MouseOverBrush), null, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private Brush _pressedBrush;

        /// <summary>
        /// Identifies the PressedBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, System.Windows.Media.Brush>(
            nameof(PressedBrush), null, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private Brush _focusBrush;

        /// <summary>
        /// Identifies the FocusBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, System.Windows.Media.Brush>(
            nameof(FocusBrush), null, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private Brush _inputBackground;

        /// <summary>
        /// Identifies the InputBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty InputBackgroundProperty = DependencyPropertyEx.Register<C1ColorPicker, System.Windows.Media.Brush>(
            nameof(InputBackground), null, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private Brush _inputForeground;

        /// <summary>
        /// Identifies the InputForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty InputForegroundProperty = DependencyPropertyEx.Register<C1ColorPicker, System.Windows.Media.Brush>(
            nameof(InputForeground), null, null, (c, o, n) =>
            {
            }, false);

        [C1DependencyProperty]
        private Style _validationDecoratorStyle;

        /// <summary>
        /// Identifies the ValidationDecoratorStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyPropertyEx.Register<C1ColorPicker, Style>(
            nameof(ValidationDecoratorStyle), null, null, (c, o, n) =>
            {
            }, false);

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ColorPicker"/> class.
        /// </summary>
        public C1ColorPicker()
        {
            // InitializeModel must run in the constructor, before any SelectedColor or
            // SelectedBrush change. Until then _brushConverter is null, and both change handlers
            // swallow the exception, so the two properties would silently drift apart.
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1ColorPicker), this);

            InitializeModel();
        }

        static C1ColorPicker()
        {
            // Without this override the control would pick up its base class's default style
            // instead of its own template, and the named parts would not be found.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ColorPicker),
                new FrameworkPropertyMetadata(typeof(C1ColorPicker)));
        }

        #region UI Initialization and Event Handlers

        /// <summary>
        /// Set in OnApplyTemplate and cleared in Dispose. OnModeChanged touches the tabs only while
        /// this is true.
        /// </summary>
        private bool IsUIInitialized { get; set; }
        private C1DropDownButton _elementDropDown;
        private C1TabItem _elementBasicTab;
        private C1TabItem _elementAdvancedTab;
        private C1TabControl _elementTabs;
        private C1BasicColorPickerPart _elementBasic;
        private C1AdvancedColorPickerPart _elementAdvanced;
        private C1ValidationDecorator _elementValidationDecorator;

        /// <summary>
        /// Invoked when the value of the IsKeyboardFocusWithin property changes.
        /// </summary>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            // Visual states are refreshed whenever keyboard focus enters or leaves the control or
            // any element inside it.
            EnhancedValidationVisualStateManager.UpdateVisualStates(this);
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="E:System.Windows.UIElement.GotFocus" /> routed event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs" /> that contains the event data. This event data reports details about the <see cref="E:System.Windows.UIElement.GotFocus" /> event.</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Focus is forwarded to the drop-down button, which has Handle_KeyDown attached, so F4
            // and Escape work once the control gets focus. Before the template is applied there is
            // no button and focus stays here.
            if (e.OriginalSource == this)
            {
                _elementDropDown?.Focus();
            }
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="E:System.Windows.UIElement.KeyDown" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.KeyEventArgs" /> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.Key == Key.Tab)
            {
                // With TabNavigation set to None, Tab is left unhandled here.
                if (KeyboardNavigation.GetTabNavigation(this) != KeyboardNavigationMode.None)
                {
                    // we only change the focus with the Tab key if it has not been changed from the DropDownButton class overriden method members (OnPreviewKeyDown, OnKeyDown)
                    if (KeyboardEx.IsShiftPressed(e))
                    {
                        // set focus on the UI element that precede this control and handle the key
                        e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                    else
                    {
                        // set focus on the UI element that follow this control (NOTE: we also handle the Key to avoid to jump to elements located after the next UI element that follow this control and has its tab index set)
                        e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the drop-down button and both picker parts. F4 without Alt toggles the
        /// drop-down, so Alt+F4 still reaches the window. Escape is handled only while the
        /// drop-down is open; otherwise it keeps bubbling. Whenever the drop-down closes, focus
        /// returns to this control, and OnGotFocus hands it on to the button.
        /// </summary>
        void Handle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F4 && !KeyboardEx.IsAltPressed(e))
            {
                IsDropDownOpen = !IsDropDownOpen;
                e.Handled = true;

                if (!this.IsDropDownOpen)
                {
                    this.Focus();
                }
            }

            if (e.Key == Key.Escape && IsDropDownOpen)
            {
                IsDropDownOpen = false;
                e.Handled = true;
                Focus();
            }
        }

        #endregion UI Initialization and Event Handlers

        /// <summary>
        /// Keeps the Basic tab first and the Advanced tab last for every Mode. Nothing changes
        /// until all three tab parts were found in the template.
        /// </summary>
        private void UpdateTabs()
        {
            if (_elementTabs != null && _elementBasicTab != null && _elementAdvancedTab != null)
            {
                switch (Mode)
                {
                    case C1ColorPickerMode.Basic:
                        if (!_elementTabs.Items.Contains(_elementBasicTab))
                        {
                            // Inserting at index 0 keeps Basic ahead of Advanced when switching
                            // back to Both.
                            _elementTabs.Items.Insert(0, _elementBasicTab);
                        }
                        _elementTabs.Items.Remove(_elementAdvancedTab);
                        break;
                    case C1ColorPickerMode.Advanced:
                        _elementTabs.Items.Remove(_elementBasicTab);
                        if (!_elementTabs.Items.Contains(_elementAdvancedTab))
                        {
                            _elementTabs.Items.Add(_elementAdvancedTab);
                        }
                        break;
                    case C1ColorPickerMode.Both:
                        if (!_elementTabs.Items.Contains(_elementBasicTab))
                        {
                            _elementTabs.Items.Insert(0, _elementBasicTab);
                        }
                        if (!_elementTabs.Items.Contains(_elementAdvancedTab))
                        {
                            _elementTabs.Items.Add(_elementAdvancedTab);
                        }
                        break;
                }
            }
        }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set before the parts are looked up. A missing or differently typed part comes back
            // as null from the "as" cast.
            IsUIInitialized = true;
            _elementDropDown = GetTemplateChild("DropDown") as C1DropDownButton;
            _elementBasicTab = GetTemplateChild("BasicTab") as C1TabItem;
            _elementAdvancedTab = GetTemplateChild("AdvancedTab") as C1TabItem;
            _elementTabs = GetTemplateChild("Tabs") as C1TabControl;
            _elementBasic = GetTemplateChild("Basic") as C1BasicColorPickerPart;
            _elementAdvanced = GetTemplateChild("Advanced") as C1AdvancedColorPickerPart;
            _elementValidationDecorator = GetTemplateChild("ValidationDecorator") as C1ValidationDecorator;

            // Runs again on every template reapplication, against the newly found parts.
            InitializeUI();
        }

        #region IC1Control

        /// <summary>
        /// Gets a value indicating whether this <see cref="C1ColorPicker"/> is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The site.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Invoked when <see cref="C1ColorPicker"/> is being diposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Disposes and finalizes the <see cref="C1ColorPicker"/>.
        /// </summary>
        public void Dispose()
        {
            // After this, Mode changes no longer rearrange the tabs. Disposed is raised on every
            // call, including repeated ones.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            Disposed?.Invoke(this, new EventArgs());
        }
        #endregion IC1Control

        #region Model

        private void InitializeModel()
        {
            // Every Color conversion yields a new brush instance, so a brush from here is never
            // reference-equal to the previous SelectedBrush.
            _brushConverter = DelegateConverter.Create((value, type, parameters, culture) =>
            {
                if (value is Color)
                {
                    return new SolidColorBrush((Color)value);
                }
                if (value is SolidColorBrush)
                {
                    return ((SolidColorBrush)value).Color;
                }
                if (value is GradientBrush)
                {
                    var gb = value as GradientBrush;
                    // A gradient with no stops falls through and is returned as the brush itself.
                    if (gb.GradientStops.Count > 0)
                        return gb.GradientStops[0].Color;
                }
                return value;
            });
        }

        #endregion Model
    }
}
