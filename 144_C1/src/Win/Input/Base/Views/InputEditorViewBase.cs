/*
 * Builds a composite input editor view: a one-row grid holding an optional left spin button, an
 * icon strip, the editor content supplied by a derived class, a right spin button or a stacked
 * spin panel, and drop-down, modal and custom buttons. A ButtonsSettings object drives each
 * button's visibility, width, enabled state and icon; its PropertyChanged names are split into a
 * button prefix and a property name, then routed to UpdateButton or UpdateUpDownButton. Pressing
 * an up or down button with the left mouse starts a timer that raises UpDownButtonClick at a
 * rising rate while the button stays pressed, and a click stops it. Button looks come from five
 * per-state named styles that ApplyStyle builds and GetActualStyle picks between.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Styles;
using C1.Win.Input.Utils;
using C1.Win.Themes;

namespace C1.Win.Input.Base.Views
{
    /// <summary>
    /// Represents an abstract base class for input editor views.
    /// </summary>
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    public abstract class InputEditorViewBase : InputPanel, IInputEditorViewBase, IAccessibleElementsHolder
    {
        /// <summary>
        /// Delay in milliseconds before the first repeat while an up or down button is held;
        /// StopUpDownTimer restores it, so every new press starts slow.
        /// </summary>
        private const int _timerInitialInterval = 330;
        /// <summary>
        /// Tick counts at which the repeat interval shrinks, paired with the interval that applies
        /// afterwards. Traced through UpDownTimer_Elapsed: first tick at 330 ms, then ticks every
        /// 100 ms until the 15th, every 30 ms until the 125th, then every 10 ms.
        /// </summary>
        private const int _speedUpTickNumber1 = 1;
        private const int _intervalAfterSpeedUp1 = 100;
        private const int _speedUpTickNumber2 = 15;
        private const int _intervalAfterSpeedUp2 = 30;
        private const int _speedUpTickNumber3 = 125;
        private const int _intervalAfterSpeedUp3 = 10;
        private const int _dropDownSafeTimeBuffer = 300;

        /// <summary>
        /// Global switch set by ChangeEnabledButtonState; every button's enabled state is this
        /// value ANDed with its own settings flag.
        /// </summary>
        private bool _buttonsEnabled = true;
        private C1Icon _icon;

        private VerticalAlignment _verticalAlignment;
        private HorizontalAlignment _horizontalAlignment;
        private System.Drawing.ContentAlignment _imageAlign;

        /// <summary>
        /// The seven-column, one-row grid that hosts every part of the view; UpdateButton finds a
        /// button's column by the button's index in this grid's row.
        /// </summary>
        private readonly GridPanel _mainPanel;
        private readonly IInputEditorElement _contentElement;
        /// <summary>
        /// Four separate plus and minus buttons for the two split alignments; only the pair
        /// matching the current alignment is placed in the grid and made visible.
        /// </summary>
        private readonly EditorButton _upLeftButton;
        private readonly EditorButton _downRightButton;
        private readonly EditorButton _upRightButton;
        private readonly EditorButton _downLeftButton;
        private readonly EditorButton _modalButton;
        private readonly EditorButton _customButton;
        private readonly EditorButton _dropDownButton;
        /// <summary>
        /// Stacked up and down buttons in a single element, used for the inside and default
        /// alignments.
        /// </summary>
        private readonly UpDownButtonsPanel _upDownPanel;
        /// <summary>
        /// Number of repeat ticks since the timer was last started; it picks the interval step and
        /// stops rising once it passes the last threshold.
        /// </summary>
        private int _tickCount;
        private Timer _upDownTimer;

        protected InputEditorViewBase(ButtonsSettings buttonsSettings = null)
        {
            // Extra icons added or removed later rebuild the icon strip at once through
            // UpdateIcons.
            HitTestable = true;
            ExtraIcons.CollectionChanged += (s, e) => { UpdateIcons(); };

            // One timer serves all up and down buttons; the mouse-down handlers start it, and
            // StopUpDownTimer stops it and resets it.
            _upDownTimer = new Timer { Interval = _timerInitialInterval };
            _upDownTimer.Tick += UpDownTimer_Elapsed;

            // main panel with 7 columns: left down button, icon panel, content, right up button, dropDown, modal and custom
            var mainPanel = new GridPanel();
            AddChild(mainPanel, DockStyle.Fill);
            _mainPanel = mainPanel;
            mainPanel.Rows.Add();
            mainPanel.Columns.Add();
            // Columns 0 and 3 to 6 start hidden at 16 pixels; UpdateButtonsProperties later sets
            // their real width and visibility from the settings.
            mainPanel.Columns[0].Width = 16;
            #pragma warning disable CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'
            mainPanel.Columns[0].Visible = false;
            mainPanel.Columns.Add();
            // The icon column starts hidden; Layout replaces this width with the measured width of
            // the icon panel.
            mainPanel.Columns[1].Width = -1;
            mainPanel.Columns[1].Visible = false;
            mainPanel.Columns.Add();
            mainPanel.Columns.Add();
            mainPanel.Columns[3].Width = 16;
            mainPanel.Columns[3].Visible = false;
            mainPanel.Columns.Add();
            mainPanel.Columns[4].Width = 16;
            mainPanel.Columns[4].Visible = false;
            mainPanel.Columns.Add();
            mainPanel.Columns[5].Width = 16;
            mainPanel.Columns[5].Visible = false;
            mainPanel.Columns.Add();
            mainPanel.Columns[6].Width = 16;
            mainPanel.Columns[6].Visible = false;
            #pragma warning restore CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'

            // icon panel
            IconPanel = new RowPanel();
            // The style has to exist before ImageAlign is set on the next line, because that
            // setter writes the alignment into IconPanel.Style.
            IconPanel.Style = new Style();
            ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            mainPanel[0, 1].Element = IconPanel;

            // content
            _contentElement = GetEditorElement();
            mainPanel[0, 2].Element = _contentElement.GetElement();

            // up down buttons for right panel
            var upGlyph = Glyphs.ArrowUp;
            upGlyph.Size = Consts.ArrowDown_GlyphSize;
            var downGlyph = Glyphs.ArrowDown;
            downGlyph.Size = Consts.ArrowDown_GlyphSize;

            // buttons
            ButtonsSettings = buttonsSettings;
            // Without settings from the caller, a default object is created with four false
            // arguments, so the view always has settings to subscribe to and read.
            if (ButtonsSettings == null)
            {
                ButtonsSettings = new ButtonsSettings(false, false, false, false);
            }
            // Every button is wired through this handler; the settings object stays shared with
            // the caller, so changes made there show up in this view.
            ButtonsSettings.PropertyChanged += ButtonSettings_PropertyChanged;

            // dropdown button
            _dropDownButton = new EditorButton(downGlyph);
            _dropDownButton.Name = "DropDown button";
            _dropDownButton.Click += DropDownButton_Click;
            mainPanel[0, 4].Element = _dropDownButton;

            // modal button
            var modalGlyph = Glyphs.More;
            modalGlyph.Size = Consts.More_GlyphSize;
            _modalButton = new EditorButton(modalGlyph);
            _modalButton.Name = "Modal button";
            _modalButton.Click += ModalButton_Click;
            mainPanel[0, 5].Element = _modalButton;

            // custom button
            _customButton = new EditorButton(modalGlyph);
            _customButton.Name = "Custom button";
            _customButton.Click += CustomButton_Click;
            mainPanel[0, 6].Element = _customButton;

            // up down buttons panel
            _upDownPanel = new UpDownButtonsPanel(upGlyph, downGlyph);
            // The stacked panel buttons and the four split buttons share the same MouseDown and
            // Click handlers, so every alignment behaves alike.
            _upDownPanel.UpButton.MouseDown += UpButton_MouseDown;
            _upDownPanel.UpButton.Click += UpButton_Click;
            _upDownPanel.DownButton.MouseDown += DownButton_MouseDown;
            _upDownPanel.DownButton.Click += DownButton_Click;

            // up down plus minus buttons
            var plusGlyph = Glyphs.Plus;
            plusGlyph.Size = Consts.Plus_GlyphSize;
            var minusGlyph = Glyphs.Minus;
            minusGlyph.Size = Consts.Plus_GlyphSize;
            _upLeftButton = new EditorButton(plusGlyph);
            _upLeftButton.Name = "Up button";
            _upLeftButton.MouseDown += UpButton_MouseDown;
            _upLeftButton.Click += UpButton_Click;
            _downRightButton = new EditorButton(minusGlyph);
            _downRightButton.Name = "Down button";
            _downRightButton.MouseDown += DownButton_MouseDown;
            _downRightButton.Click += DownButton_Click;
            _upRightButton = new EditorButton(plusGlyph);
            _upRightButton.Name = "Up button";
            _upRightButton.MouseDown += UpButton_MouseDown;
            _upRightButton.Click += UpButton_Click;
            _downLeftButton = new EditorButton(minusGlyph);
            _downLeftButton.Name = "Down button";
            _downLeftButton.MouseDown += DownButton_MouseDown;
            _downLeftButton.Click += DownButton_Click;
            // Runs last because UpdateButton reads each button's parent grid row, and the
            // drop-down, modal and custom buttons are placed in the grid only just above; the up
            // and down buttons get their cells inside this call.
            UpdateButtonsProperties();
        }

        protected override void Dispose(bool disposing)
        {
            // Guards against a second disposal.
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Children of the icon strip, the spin panel and the view are cleared and their
                // styles disposed before base disposal; the timer is stopped and unhooked so no
                // tick can reach a disposed view.
                IconPanel.ClearChildren();
                IconPanel.Style?.Dispose();
                foreach (Element child in _upDownPanel.Children)
                {
                    child.ClearChildren();
                    child.Style?.Dispose();
                }
                foreach (Element child in Children)
                {
                    child.ClearChildren();
                    child.Style?.Dispose();
                }
                Style?.Dispose();
                this.ClearChildren();

                if (_upDownTimer != null)
                {
                    _upDownTimer.Stop();
                    _upDownTimer.Tick -= UpDownTimer_Elapsed;
                    _upDownTimer.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets an <see cref="IInputEditorElement"/> instance representing an area for entering input.
        /// </summary>
        public IInputEditorElement EditorElement => _contentElement;

        /// <summary>
        /// Gets a <see cref="StackPanel"/> instance containing icons.
        /// </summary>
        protected RowPanel IconPanel { get; }

        /// <summary>
        /// Gets or sets the horizontal alignment of the text.
        /// </summary>
        /// <value>The horizontal alignment.</value>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set
            {
                // Only a real change rewrites the content style. Left, Right and Center map to
                // Near, Far and Center, and ApplyStyle pushes the updated style into the content
                // element.
                if (_horizontalAlignment != value)
                {
                    _horizontalAlignment = value;
                    var style = _contentElement.Style;
                    switch (value)
                    {
                        case HorizontalAlignment.Left:
                            style.HorizontalAlignment = Alignment.Near;
                            break;
                        case HorizontalAlignment.Right:
                            style.HorizontalAlignment = Alignment.Far;
                            break;
                        case HorizontalAlignment.Center:
                            style.HorizontalAlignment = Alignment.Center;
                            break;
                    }
                    _contentElement.ApplyStyle();
                }
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the text.
        /// </summary>
        /// <value>The vertical alignment.</value>
        public VerticalAlignment VerticalAlignment
        {
            get { return _verticalAlignment; }
            set
            {
                // Same mapping as HorizontalAlignment: Top, Bottom and Center become Near, Far and
                // Center on the content style, then the style is applied.
                if (_verticalAlignment != value)
                {
                    _verticalAlignment = value;
                    var style = _contentElement.Style;
                    switch (value)
                    {
                        case VerticalAlignment.Top:
                            style.VerticalAlignment = Alignment.Near;
                            break;
                        case VerticalAlignment.Bottom:
                            style.VerticalAlignment = Alignment.Far;
                            break;
                        case VerticalAlignment.Center:
                            style.VerticalAlignment = Alignment.Center;
                            break;
                    }
                    _contentElement.ApplyStyle();
                }
            }
        }

        /// <summary>
        /// Gets or sets the main icon of the input field.
        /// </summary>
        public C1Icon Icon
        {
            get { return _icon; }
            set
            {
                // Reference comparison, so giving the same icon instance again does not rebuild
                // the icon strip.
                if (!ReferenceEquals(_icon, value))
                {
                    _icon = value;
                    UpdateIcons();
                }
            }
        }

        /// <summary>
        /// Gets or sets the icon alignment.
        /// </summary>
        public System.Drawing.ContentAlignment ImageAlign
        {
            get { return _imageAlign; }
            set
            {
                // The alignment is written straight into the icon panel style, which the
                // constructor creates before the first assignment.
                if (_imageAlign != value)
                {
                    _imageAlign = value;
                    IconPanel.Style.SetContentAlignment(value);
                }
            }
        }

        /// <summary>
        /// Gets an <see cref="ObservableCollection{T}"/> which contains additional icons for the input field.
        /// </summary>
        public ObservableCollection<C1Icon> ExtraIcons { get; } = new ObservableCollection<C1Icon>();

        /// <summary>
        /// Gets <see cref="ButtonsSettings"/> object for configuration of the input field buttons.
        /// </summary>
        public ButtonsSettings ButtonsSettings { get; }

        /// <summary>
        /// Occurs when the up or down buttons are clicked.
        /// </summary>
        public event EventHandler<UpDownButtonClickEventArgs> UpDownButtonClick;

        /// <summary>
        /// Occurs when the modal button is clicked.
        /// </summary>
        public event EventHandler ModalButtonClick;

        /// <summary>
        /// Occurs when the custom button is clicked.
        /// </summary>
        public event EventHandler CustomButtonClick;

        /// <summary>
        /// Occurs when the dropDown button is clicked.
        /// </summary>
        public event EventHandler DropDownButtonClick;

        /// <summary>
        /// Supplies the content element once, during the base constructor; it is placed in column 2
        /// and exposed through EditorElement.
        /// </summary>
        protected abstract IInputEditorElement GetEditorElement();

        /// <summary>
        /// Gets the element representing this view.
        /// </summary>
        public Element GetElement() => this;

        #region Button Update
        /// <summary>
        /// The button style with its DPI-scaled border is created only on the first call, so later
        /// calls keep the first border. Five state styles follow, named from the prefix, for
        /// example "DropDownButtonHot"; each takes its colors from the matching ItemStyle state and
        /// copies the button's border so states differ only in colors.
        /// </summary>
        private void ApplyButtonStyle(ItemStyle style, EditorButton button, string name, Thickness border)
        {
            if (button.Style == null)
            {
                button.Style = new Style(button)
                {
                    Name = name,
                    HorizontalAlignment = Alignment.Center,
                    VerticalAlignment = Alignment.Center,
                    Border = ScaleToDeviceDPI(border)
                };
            }

            var def = CreateStyle(name + "Default");
            style.Default.ApplyToStyle(def);
            def.Border = button.Style.Border;
            var hot = CreateStyle(name + "Hot");
            style.Hot.ApplyToStyle(hot);
            hot.Border = button.Style.Border;
            var pres = CreateStyle(name + "Pressed");
            style.Pressed.ApplyToStyle(pres);
            pres.Border = button.Style.Border;
            var hotpres = CreateStyle(name + "HotPressed");
            style.HotPressed.ApplyToStyle(hotpres);
            hotpres.Border = button.Style.Border;
            var dis = CreateStyle(name + "Disabled");
            style.Disabled.ApplyToStyle(dis);
            dis.Border = button.Style.Border;
        }

        /// <summary>
        /// DPI rescaling also calls this, so widths are recomputed from the unscaled setting values
        /// each time.
        /// </summary>
        private void UpdateButtonWidth()
        {
            UpdateButton(nameof(ButtonSettings.Width), _dropDownButton, ButtonsSettings.DropDownButton);
            UpdateButton(nameof(ButtonSettings.Width), _modalButton, ButtonsSettings.ModalButton);
            UpdateButton(nameof(ButtonSettings.Width), _customButton, ButtonsSettings.CustomButton);
            UpdateUpDownButton(nameof(ButtonSettings.Width));
        }

        private void UpdateButtonsProperties()
        {
            UpdateButton(nameof(ButtonSettings.Visible), _dropDownButton, ButtonsSettings.DropDownButton);
            UpdateButton(nameof(ButtonSettings.Visible), _modalButton, ButtonsSettings.ModalButton);
            UpdateButton(nameof(ButtonSettings.Visible), _customButton, ButtonsSettings.CustomButton);
            UpdateUpDownButton(nameof(ButtonSettings.Visible));

            UpdateButtonWidth();
        }

        /// <summary>
        /// Handles one property name for one of the three single buttons; names it does not know
        /// are ignored. For Width and Visible, the button's position in its grid row gives the
        /// column to update, e.g. the drop-down button in cell 0,4 adjusts column 4, so the button
        /// must already be placed in the main panel.
        /// </summary>
        private void UpdateButton(string propertyName, EditorButton button, ButtonSettings settings)
        {
            switch (propertyName)
            {
                case nameof(ButtonSettings.Width):
                {
                    // The column takes the scaled width, so the cell matches the button.
                    button.Width = ScaleToDeviceDPI(settings.Width);
                    var index = (button.Parent as GridRow).Children.IndexOf(button);
                    _mainPanel.Columns[index].Width = button.Width;
                    break;
                }
                case nameof(ButtonSettings.Visible):
                {
                    #pragma warning disable CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'
                    button.Visible = settings.Visible;
                    var index = (button.Parent as GridRow).Children.IndexOf(button);
                    _mainPanel.Columns[index].Visible = settings.Visible;
                    #pragma warning restore CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'
                    break;
                }
                case nameof(ButtonSettings.Enabled):
                {
                    // A button is enabled only if both its own setting and the view-wide switch
                    // allow it; e.g. Enabled true with ChangeEnabledButtonState(false) leaves it
                    // disabled.
                    button.Enabled = settings.Enabled && _buttonsEnabled;
                    break;
                }
                case nameof(ButtonSettings.Icon):
                {
                    // A null icon falls back to the button's default glyph inside UpdateIcon.
                    button.UpdateIcon(settings.Icon);
                    break;
                }
            }
        }

        /// <summary>
        /// Applies one up/down setting to all six up and down buttons, whichever alignment is
        /// active, so a later switch of alignment shows buttons that already have the right width,
        /// state and icons.
        /// </summary>
        private void UpdateUpDownButton(string propertyName)
        {
            var settings = ButtonsSettings.UpDownButton;
            switch (propertyName)
            {
                case nameof(UpDownButtonSettings.Width):
                {
                    _upRightButton.Width = ScaleToDeviceDPI(settings.Width);
                    _upLeftButton.Width = ScaleToDeviceDPI(settings.Width);
                    _upDownPanel.UpButton.Width = ScaleToDeviceDPI(settings.Width);
                    _upDownPanel.DownButton.Width = ScaleToDeviceDPI(settings.Width);
                    _downRightButton.Width = ScaleToDeviceDPI(settings.Width);
                    _downLeftButton.Width = ScaleToDeviceDPI(settings.Width);
                    // Columns 0 and 3 hold the left and right up/down elements, so both take the
                    // scaled button width.
                    _mainPanel.Columns[0].Width = _downLeftButton.Width;
                    _mainPanel.Columns[3].Width = _downLeftButton.Width;
                    break;
                }
                case nameof(UpDownButtonSettings.Alignment):
                case nameof(UpDownButtonSettings.Visible):
                {
                    #pragma warning disable CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'
                    // Alignment and visibility are handled together: everything is hidden first,
                    // then only the elements for the current alignment are shown and placed in
                    // columns 0 and 3. With visibility off, both columns stay hidden.
                    _upRightButton.Visible = false;
                    _upLeftButton.Visible = false;
                    _upDownPanel.Visible = false;
                    _downRightButton.Visible = false;
                    _downLeftButton.Visible = false;
                    _mainPanel.Columns[0].Visible = false;
                    _mainPanel.Columns[3].Visible = false;
                    if (settings.Visible)
                    {
                        if (settings.Alignment == UpDownButtonAlignment.UpRightDownLeft)
                        {
                            _upRightButton.Visible = true;
                            _mainPanel.Columns[3].Visible = true;
                            _mainPanel[0, 3].Element = _upRightButton;
                            _downLeftButton.Visible = true;
                            _mainPanel.Columns[0].Visible = true;
                            _mainPanel[0, 0].Element = _downLeftButton;
                        }
                        if (settings.Alignment == UpDownButtonAlignment.UpLeftDownRight)
                        {
                            // The mirror case: plus in column 0 on the left, minus in column 3 on
                            // the right.
                            _upLeftButton.Visible = true;
                            _mainPanel.Columns[0].Visible = true;
                            _mainPanel[0, 0].Element = _upLeftButton;
                            _downRightButton.Visible = true;
                            _mainPanel.Columns[3].Visible = true;
                            _mainPanel[0, 3].Element = _downRightButton;
                        }
                        // InsideUpDown, the default, stacks both buttons in one panel in column 3
                        // and leaves column 0 hidden.
                        if (settings.Alignment == UpDownButtonAlignment.InsideUpDown || settings.Alignment == UpDownButtonAlignment.Default)
                        {
                            _upDownPanel.Visible = true;
                            _mainPanel.Columns[3].Visible = true;
                            _mainPanel[0, 3].Element = _upDownPanel;
                        }
                    }
                    #pragma warning restore CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'
                    break;
                }
                case nameof(UpDownButtonSettings.Enabled):
                {
                    // The stacked panel is enabled as a whole, besides the four split buttons.
                    _upRightButton.Enabled = settings.Enabled && _buttonsEnabled;
                    _upLeftButton.Enabled = settings.Enabled && _buttonsEnabled;
                    _upDownPanel.Enabled = settings.Enabled && _buttonsEnabled;
                    _downRightButton.Enabled = settings.Enabled && _buttonsEnabled;
                    _downLeftButton.Enabled = settings.Enabled && _buttonsEnabled;
                    break;
                }
                case nameof(UpDownButtonSettings.DownIcon):
                {
                    // Down and up icons are updated on both the split and the stacked buttons, so
                    // switching alignment keeps custom icons.
                    _downRightButton.UpdateIcon(settings.DownIcon);
                    _downLeftButton.UpdateIcon(settings.DownIcon);
                    _upDownPanel.DownButton.UpdateIcon(settings.DownIcon);
                    break;
                }
                case nameof(UpDownButtonSettings.UpIcon):
                {
                    _upRightButton.UpdateIcon(settings.UpIcon);
                    _upLeftButton.UpdateIcon(settings.UpIcon);
                    _upDownPanel.UpButton.UpdateIcon(settings.UpIcon);
                    break;
                }
            }
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Stores the view-wide switch and re-evaluates the enabled state of every button against
        /// its own setting.
        /// </summary>
        public void ChangeEnabledButtonState(bool isEnabled)
        {
            _buttonsEnabled = isEnabled;
            UpdateUpDownButton(nameof(ButtonSettings.Enabled));
            UpdateButton(nameof(ButtonSettings.Enabled), _dropDownButton, ButtonsSettings.DropDownButton);
            UpdateButton(nameof(ButtonSettings.Enabled), _modalButton, ButtonsSettings.ModalButton);
            UpdateButton(nameof(ButtonSettings.Enabled), _customButton, ButtonsSettings.CustomButton);
        }

        private void UpDownTimer_Elapsed(object sender, EventArgs e)
        {
            // A view disabled during a hold ends the repeat at once and resets the timer.
            if (!Enabled)
            {
                StopUpDownTimer();
                return;
            }

            // Each tick raises one step, +1 for up or -1 for down, while a visible, enabled up or
            // down button is still pressed; once none is pressed, the timer stops and resets.
            if (IsUpButtonPressed())
            {
                UpDownButtonClick?.Invoke(this, new UpDownButtonClickEventArgs(1, false));
            }
            else if (IsDownButtonPressed())
            {
                UpDownButtonClick?.Invoke(this, new UpDownButtonClickEventArgs(-1, false));
            }
            else
            {
                StopUpDownTimer();
                return;
            }
            
            // After the last threshold the interval stays at 10 ms and the counter stops growing,
            // so it cannot overflow during a long hold.
            if (_tickCount > _speedUpTickNumber3)
            {
                return;
            }

            _tickCount++;
            // Step changes happen only at exact counts: count 1 sets 100 ms, 15 sets 30 ms, 125
            // sets 10 ms; counts in between keep the current interval.
            if (_tickCount == _speedUpTickNumber1)
            {
                _upDownTimer.Interval = _intervalAfterSpeedUp1;
            }
            else if (_tickCount == _speedUpTickNumber2)
            {
                _upDownTimer.Interval = _intervalAfterSpeedUp2;
            }
            else if (_tickCount == _speedUpTickNumber3)
            {
                _upDownTimer.Interval = _intervalAfterSpeedUp3;
            }
        }

        private void ButtonSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names are expected as a prefix and property joined by an underscore, e.g.
            // "UpDown_Width" calls UpdateUpDownButton("Width") and "Modal_Visible" updates the
            // modal button's visibility. Unknown prefixes are ignored; a name with no underscore
            // and a known prefix would make properties[1] throw.
            var properties = e.PropertyName.Split("_");
            switch (properties[0])
            {
                case "UpDown":
                {
                    UpdateUpDownButton(properties[1]);
                    break;
                }
                case "DropDown":
                {
                    UpdateButton(properties[1], _dropDownButton, ButtonsSettings.DropDownButton);
                    break;
                }
                case "Modal":
                {
                   UpdateButton(properties[1], _modalButton, ButtonsSettings.ModalButton);
                    break;
                }
                case "Custom":
                {
                    UpdateButton(properties[1], _customButton, ButtonsSettings.CustomButton);
                    break;
                }
            }
        }

        private void DownButton_Click(object sender, EventArgs e)
        {
            // A click stops and resets any repeat timer, then raises exactly one step in its own
            // direction.
            StopUpDownTimer();
            UpDownButtonClick?.Invoke(this, new UpDownButtonClickEventArgs(-1, false));
        }

        private void UpButton_Click(object sender, EventArgs e)
        {
            StopUpDownTimer();
            UpDownButtonClick?.Invoke(this, new UpDownButtonClickEventArgs(1, false));
        }

        private void DownButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left mouse button starts auto-repeat; the first repeat comes after the
            // initial 330 ms interval, so a quick click gives just the single step from Click.
            if (e.Button == MouseButtons.Left)
            {
                _upDownTimer.Start();
            }
        }

        private void UpButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _upDownTimer.Start();
            }
        }

        private void ModalButton_Click(object sender, EventArgs e)
        {
            // The view itself is raised as sender, not the inner button.
            ModalButtonClick?.Invoke(this, e);
        }

        private void CustomButton_Click(object sender, EventArgs e)
        {
            CustomButtonClick?.Invoke(this, e);
        }

        private void DropDownButton_Click(object sender, EventArgs e)
        {
            DropDownButtonClick?.Invoke(this, e);
        }
        #endregion

        #region Icons

        /// <summary>
        /// Rebuilds the icon strip from scratch: the main icon first, then the extra icons in
        /// collection order. Null icons, and icons for which no element can be created, are
        /// skipped.
        /// </summary>
        private void UpdateIcons()
        {
            void SetIcon(C1Icon icon)
            {
                if (icon != null)
                {
                    var iconElement = IconElement.CreateElement(icon);
                    if (iconElement != null)
                    {
                        IconPanel.Children.Add(iconElement);
                    }
                }
            }

            IconPanel.Children.Clear();

            SetIcon(Icon);
            // Iterates over a copy of the collection.
            ExtraIcons.ToList().ForEach(SetIcon);

            #pragma warning disable CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'
            // The column is shown when a main icon is set or any extra entry exists, counting
            // entries rather than the elements created for them.
            _mainPanel.Columns[1].Visible = _icon != null || ExtraIcons.Count > 0;
            #pragma warning restore CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'
        }
        #endregion

        #region Stylesheet & Styling

        /// <inheritdoc/>
        public override void ApplyStyle(BaseStyle style)
        {
            base.ApplyStyle(style);
            // The argument is expected to be an InputEditorStyles; its font and border set the
            // view style, and its Button item style feeds every button's state styles.
            var s = style as InputEditorStyles;
            Style.Name = "InputEditor";
            Style.Font = s.Font;
            Style.Border = s.Border;

            // A style is created for the content element only if it has none, so a style already
            // set on it is kept.
            if (EditorElement.Style == null)
            {
                EditorElement.Style = new Style {Name = "ContentElement"};
            }

            // The prefixes given here must end in "Button", because GetActualStyle and UpdateStyle
            // look for that suffix to choose per-state styles.
            ApplyButtonStyle(s.Button, _upLeftButton, "UpLeftButton", new Thickness(0));
            ApplyButtonStyle(s.Button, _upRightButton, "UpRightButton", new Thickness(0));
            // The stacked spin buttons and the drop-down, modal and custom buttons get non-zero
            // borders, while the split side buttons have none.
            ApplyButtonStyle(s.Button, _upDownPanel.UpButton, "UpButton", new Thickness(1, 0, 0, 1));
            ApplyButtonStyle(s.Button, _downLeftButton, "DownLeftButton", new Thickness(0));
            ApplyButtonStyle(s.Button, _downRightButton, "DownRightButton", new Thickness(0));
            ApplyButtonStyle(s.Button, _upDownPanel.DownButton, "DownButton", new Thickness(1, 1, 0, 0));

            ApplyButtonStyle(s.Button, _dropDownButton, "DropDownButton", new Thickness(1, 0, 0, 0));
            ApplyButtonStyle(s.Button, _modalButton, "ModalButton", new Thickness(1, 0, 0, 0));
            ApplyButtonStyle(s.Button, _customButton, "CustomButton", new Thickness(1, 0, 0, 0));
        }

        protected override Style GetActualStyle(string name, Element targetElement)
        {
            // Picks the state style in priority order: disabled, whether the view or the element
            // is, then hot and pressed, pressed, hot, and otherwise default. E.g. "ModalButton"
            // pressed under the mouse resolves to "ModalButtonHotPressed".
            if (name.EndsWith("Button"))
            {
                var style = GetStyle(name + "Default");
                if (!IsEnabled || !targetElement.IsEnabled)
                {
                    style = GetStyle(name + "Disabled");
                }
                else if (targetElement.IsHot && targetElement.IsPressed)
                {
                    style = GetStyle(name + "HotPressed");
                }
                else if (targetElement.IsPressed)
                {
                    style = GetStyle(name + "Pressed");
                }
                else if (targetElement.IsHot)
                {
                    style = GetStyle(name + "Hot");
                }
                return style;
            }
            return base.GetActualStyle(name, targetElement);
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            // For button styles, only background, fore color, border and border brush are copied
            // from the chosen state style, and true is returned in place of the base handling.
            if (ds.Name.EndsWith("Button"))
            {
                var style = GetActualStyle(ds.Name, targetElement);
                ds.BackBrushProvider = style.BackBrushProvider;
                ds.ForeColor = style.ForeColor;
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }
        #endregion

        #region Layout
        /// <inheritdoc/>
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Repaints so focus-dependent visuals update when focus enters or leaves.
            Invalidate();
        }
        
        ///<inheritdoc/>
        public override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        ///<inheritdoc/>
        public override void Layout(Graphics g)
        {
            // The icon panel is measured first so that column 1 gets its real width before the
            // base layout arranges the grid columns.
            if (IsDirty)
            {
                IconPanel.Layout(g);
                _mainPanel.Columns[1].Width = IconPanel.Width;
            }

            base.Layout(g);
        }
        #endregion

        #region Helper methods

        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);

            // Widths come from unscaled setting values, so they are rescaled for the new DPI;
            // borders set in ApplyButtonStyle are not touched here.
            UpdateButtonWidth();
        }

        private bool IsUpButtonPressed()
        {
            // Checks all three up buttons, so auto-repeat works whichever alignment is active.
            return IsButtonPressed(_upDownPanel.UpButton) || IsButtonPressed(_upRightButton) ||
                   IsButtonPressed(_upLeftButton);
        }

        private bool IsDownButtonPressed()
        {
            return IsButtonPressed(_upDownPanel.DownButton) || IsButtonPressed(_downRightButton) ||
                   IsButtonPressed(_downLeftButton);
        }

        private bool IsButtonPressed(EditorButton btn)
        {
            // A button counts only if it is pressed, enabled and visible, which leaves out the
            // hidden buttons of unused alignments.
            return btn.IsPressed && btn.IsEnabled && btn.IsVisible;
        }

        internal void StopUpDownTimer()
        {
            // Resets the interval and counter, so the next hold starts again with the 330 ms
            // delay.
            _upDownTimer.Stop();
            _upDownTimer.Interval = _timerInitialInterval;
            _tickCount = 0;
        }
        #endregion

        List<IAccessibleElement> IAccessibleElementsHolder.GetAccessibleElements()
        {
            var result = new List<IAccessibleElement>();
            // Walks the cells of the single grid row and returns the visible children that are
            // accessible, in column order; the spin panel shows up as one element with its two
            // buttons as children.
            foreach (Element child in _mainPanel.Rows[0].Children)
            {
                #pragma warning disable CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'
                if (child is IAccessibleElement accessibleChild && child.Visible)
                #pragma warning restore CS0618 // 'Element.Visible' is obsolete: 'Visible is obsolete. Use IsVisible instead.'
                {
                    result.Add(accessibleChild);
                }
            }

            return result;
        }

        #region Helper components

        /// <summary>
        /// A one-column, two-row grid with the up button in row 0 above the down button in row 1,
        /// exposed to accessibility as a spin button whose children are the two buttons.
        /// </summary>
        private class UpDownButtonsPanel : GridPanel, IAccessibleElement
        {
            public UpDownButtonsPanel(C1Icon upButtonDefaultIcon, C1Icon downButtonDefaultIcon)
            {
                AccessibleObject = new ElementAccessibleObject(this);
                UpButton = new EditorButton(upButtonDefaultIcon) { Name = "Up button" };
                DownButton = new EditorButton(downButtonDefaultIcon) { Name = "Down button" };
                Columns.Add();
                Rows.Add();
                Rows.Add();

                this[0, 0].Element = UpButton;
                this[1, 0].Element = DownButton;
            }

            public EditorButton UpButton { get; }

            public EditorButton DownButton { get; }

            Element IAccessibleElement.Element => this;

            public AccessibleObject AccessibleObject { get; }

            AccessibleRole IAccessibleElement.Role => AccessibleRole.SpinButton;
            string IAccessibleElement.Name => "Panel";

            AccessibleStates IAccessibleElement.State => AccessibleStates.None;

            string IAccessibleElement.Value { get; set; }

            List<IAccessibleElement> IAccessibleElement.Children =>
                new List<IAccessibleElement> { UpButton, DownButton };

            string IAccessibleElement.DefaultAction => string.Empty;
            /// <summary>
            /// The panel has no default action, and Focus does nothing; interaction goes through
            /// its two child buttons.
            /// </summary>
            void IAccessibleElement.DoDefaultAction()
            {
            }

            void IAccessibleElement.Focus()
            {
            }
        }

        /// <summary>
        /// A button holding one icon element. UpdateIcon falls back to the icon given at
        /// construction, and MouseDown is an extra hook, raised after the base mouse-down handling,
        /// that the view uses to start auto-repeat.
        /// </summary>
        private class EditorButton : ButtonElement, IAccessibleElement
        {
            private readonly C1Icon _defaultIcon;

            /// <summary>
            /// A public delegate field, not an event, so the view adds handlers with += on it.
            /// </summary>
            public MouseEventHandler MouseDown;
            public EditorButton() : base()
            {
                this.AccessibleObject = new ElementAccessibleObject(this);
            }

            public EditorButton(C1Icon defaultIcon) : this()
            {
                _defaultIcon = defaultIcon;
                Children.Add(IconElement.CreateElement(defaultIcon));
            }

            public void UpdateIcon(C1Icon icon)
            {
                // The old icon element is always removed; if no element can be created for the
                // icon, the button is left without an icon.
                Children.Clear();
                if (icon == null)
                {
                    icon = _defaultIcon;
                }
                var iconElement = IconElement.CreateElement(icon);
                if (iconElement != null)
                {
                    Children.Add(iconElement);
                }
            }

            /// <summary>
            /// An empty override that does not call the base, so the base double-click handling
            /// never runs for these buttons.
            /// </summary>
            public override void OnDoubleClick(EventArgs e)
            {
            }

            public override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                MouseDown?.Invoke(this, e);
            }

            #region IAccessibleElement
            Element IAccessibleElement.Element => this;

            public AccessibleObject AccessibleObject { get; }

            /// <summary>
            /// An empty name gets the fallback "Button", so assistive tools always get a label.
            /// </summary>
            string IAccessibleElement.Name => string.IsNullOrEmpty(Name) ? "Button" : Name;

            string IAccessibleElement.Value { get; set; }

            AccessibleRole IAccessibleElement.Role => AccessibleRole.PushButton;

            AccessibleStates IAccessibleElement.State
            {
                get
                {
                    var state = AccessibleStates.None;
                    // Focused is reported only together with Focusable; pressed and hot tracking
                    // are added whatever the focus state.
                    if (Focusable)
                    {
                        state |= AccessibleStates.Focusable;
                        if (Focused)
                        {
                            state |= AccessibleStates.Focused;
                        }
                    }
                    if (IsPressed)
                    {
                        state |= AccessibleStates.Pressed;
                    }
                    if (IsHot)
                    {
                        state |= AccessibleStates.HotTracked;
                    }
                    return state;
                }
            }
            List<IAccessibleElement> IAccessibleElement.Children => null;
            string IAccessibleElement.DefaultAction => "Click";
            void IAccessibleElement.DoDefaultAction()
            {
                // The accessible default action runs the same click path as the mouse, so up and
                // down buttons step the value once.
                OnClick();
            }

            void IAccessibleElement.Focus()
            {
                Focus();
            }
            #endregion

            public string Name { get; set; }
        }
        #endregion
    }
}
