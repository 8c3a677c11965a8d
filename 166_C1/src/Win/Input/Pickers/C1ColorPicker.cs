/*
 * Implements a color-picking combo control. A model holds the color, the text format and the
 * allow-flags, and the control's public data properties only forward to it. The model's
 * PropertyChanged notifications then drive every visible update: editor text, icon, drop-down
 * flags, repaint and the ColorChanged event. Colors reach the model in four ways: typed text
 * committed on Enter or validation, Up/Down keys and spin buttons stepping through colors, the
 * lazily created drop-down palette, and a standard ColorDialog behind the modal button. The
 * model's text goes to the display through base.Text, so it is not parsed back by the Text setter.
 */
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.Input.Pickers.Accessibility;
using C1.Win.Input.Pickers.Base;
using C1.Win.Input.Pickers.ColorPicker;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Input.Pickers.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers
{
    /// <summary>
    /// Represents a combobox control that enables users to select different colors using drop-down list.
    /// </summary>
    [LicenseProvider]
    [ToolboxItem(true)]
    [Designer("C1.Win.Input.Pickers.Design.C1ColorPickerDesigner, C1.Win.Input.Pickers.6.Design, Version=6.0.20223.584")]
    [ToolboxBitmap(typeof(C1ColorPicker), "C1ColorPicker.png")]
    [C1Description("C1ColorPicker", "Provides an interactive color selection interface with additional visual styles.")]
    [DefaultEvent("ColorChanged")]
    public class C1ColorPicker : C1PickerBase, IColorPicker
    {
        #region Constructors

        public C1ColorPicker()
            : base(new ColorPickerThemeProvider())
        {
            // The license check runs first, before the model or any view exists.
            ProviderInfo.Validate(typeof(C1ColorPicker), this);

            _model = new ColorPickerModel();
            _editorView = new ColorPickerView();
            // The icon is drawn once before the view is attached; UpdateColor below draws it again
            // together with the initial text.
            _editorView.UpdateIcon(Color, Styles);
            this.InitilizeView(_editorView);
            UpdateColor();
            // The model handler is attached last, after the first text and icon come from the
            // model's starting color.
            Subscribe();
            ApplyStyle();

            // This goes through the hidden DropDownWidth wrapper further down, which passes the
            // value straight to the base control.
            this.DropDownWidth = -1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the color format in which it will be displayed in the text box.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ColorPicker.Format", "Gets or sets the color format in which it will be displayed in the text box.")]
        [DefaultValue(ColorFormatType.Default)]
        public ColorFormatType Format
        {
            // Format is stored only in the model. The displayed text changes when the model
            // reports Format and OnModelPropertyChanged calls UpdateColor.
            get { return _model.Format; }
            set { _model.Format = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the transparent color can be selected.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ColorPicker.AllowTransparent", "Gets or sets a value indicating whether the transparent color can be selected.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(true)]
        public bool AllowTransparent
        {
            // If the drop-down already exists, OnModelPropertyChanged pushes the new flag to it;
            // otherwise DropDownView applies the flag when it first creates the view.
            get { return _model.AllowTransparent; }
            set { _model.AllowTransparent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the empty color can be selected.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ColorPicker.AllowEmpty", "Gets or sets a value indicating whether the empty color can be selected.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(false)]
        public bool AllowEmpty
        {
            // This follows the same path as AllowTransparent: an existing drop-down gets the flag
            // from OnModelPropertyChanged, and a new one gets it on creation.
            get { return _model.AllowEmpty; }
            set { _model.AllowEmpty = value; }
        }

        /// <summary>
        /// Gets or sets the current color.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1ColorPicker.Color", "Gets or sets the current color.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color Color
        {
            // Setting the color does not touch the text directly. Text, icon, repaint and
            // ColorChanged all follow from the model's Color notification.
            get { return _model.Color; }
            set { _model.Color = value; }
        }

        /// <summary>
        /// Gets or sets a caption for the empty color.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ColorPicker.EmptyColorCaption", "Gets or sets a caption for the empty color.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue("")]
        public string EmptyColorCaption
        {
            // OnModelPropertyChanged has no case for this property, so a notification for it only
            // causes a repaint.
            get { return _model.EmptyColorCaption; }
            set { _model.EmptyColorCaption = value; }
        }


        /// <summary>
        /// The C1ColorPicker styles.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ColorPicker.Styles", "The C1ColorPicker styles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ColorPickerStyles Styles
        {
            // The as cast yields null when the current theme is not a ColorPickerStyles.
            get { return ThemeProvider.CurrentTheme as ColorPickerStyles; }
            set
            {
                // The reference check skips copying a theme onto itself. Otherwise Copy is called
                // on the provider's existing theme object with the new value, and that object's
                // reference is kept.
                if (ThemeProvider.CurrentTheme != value)
                {
                    ThemeProvider.CurrentTheme.Copy(value);
                }
            }
        }

        #endregion

        #region Internal
        /// <summary>
        /// This is the one store of color, format and flags; the public properties read and write
        /// only here.
        /// </summary>
        private readonly IColorPickerModel _model;

        private readonly ColorPickerView _editorView;
        /// <summary>
        /// This stays null until DropDownView is first read, which is why the flag updates in
        /// OnModelPropertyChanged use ?. on it.
        /// </summary>
        private DropDownColorView _dropDownView;

        private IColorHolder DropDownView
        {
            get
            {
                // A new view gets the current allow-flags and the color handler; later flag
                // changes arrive through OnModelPropertyChanged.
                if (null == _dropDownView)
                {
                    _dropDownView = new DropDownColorView();
                    _dropDownView.ShowEmpty(this.AllowEmpty);
                    _dropDownView.ShowTransparent(this.AllowTransparent);
                    _dropDownView.ColorChanged += OnDropDownColorChanged;
                }
                return _dropDownView;
            }
        }

        private void Subscribe()
        {
            _model.PropertyChanged += OnModelPropertyChanged;
        }

        private void Unsubscribe()
        {
            _model.PropertyChanged -= OnModelPropertyChanged;
        }

        private void EndEdit()
        {
            // Assigning base.Text to Text runs the parsing setter, so a parseable typed string
            // becomes the model color.
            Text = base.Text;
            // If the text still differs from the model's rendering, the editor is rewritten from
            // the model. That happens when parsing failed or the typed form differs from Format's
            // output. For example, an unparseable word leaves the color unchanged and restores the
            // previous text.
            if (_model.ColorToText(Color) != Text)
            {
                UpdateColor();
            }
        }

        private void UpdateColor()
        {
            // This writes base.Text, not Text, so the formatted string is shown without being
            // parsed back into the model.
            base.Text = _model.ColorToText(_model.Color);
            _editorView.UpdateIcon(this.Color, this.Styles);
        }

        #endregion

        #region Event Handlers

        private void OnDropDownColorChanged(object sender, EventArgs e)
        {
            // The color is set through the model, so text, icon and ColorChanged update through
            // the usual notification before the drop-down closes.
            this.Color = _dropDownView.Color;
            this.DroppedDown = false;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // The model's PropertyChangedEventArgs are passed on unchanged as the ColorChanged
                // arguments.
                case nameof(this.Color):
                    UpdateColor();
                    OnColorChanged(e);
                    break;

                case nameof(this.Format):
                    UpdateColor();
                    break;

                case nameof(this.AllowEmpty):
                    // ?. skips the call while the drop-down has never been created; the flag is
                    // applied at creation instead.
                    _dropDownView?.ShowEmpty(this.AllowEmpty);
                    break;

                case nameof(this.AllowTransparent):
                    _dropDownView?.ShowTransparent(this.AllowTransparent);
                    break;
            }
            // This runs for every notification, including property names not handled above.
            Invalidate();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Applies the specified 'Style' to the control's view.
        /// </summary>
        protected override void ApplyStyle()
        {
            // The icon is refreshed with the current styles before the base applies the style.
            _editorView.UpdateIcon(this.Color, this.Styles);
            base.ApplyStyle();
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            // Reading DropDownView creates the view if needed, and the view is set to the current
            // color each time the drop-down opens.
            this.DropDownView.Color = this.Color;
        }

        protected override IDropDownForm CreateDropDownForm()
        {
            // The drop-down form hosts the color view, created here on first use if no earlier
            // read made it.
            return new ColorPickerDropDownForm(this) { Control = (Control)this.DropDownView };
        }

        /// <summary>
        /// Perform actions when up spin button clicked.
        /// </summary>
        public override void SpinUp()
        {
            // Up selects the previous color in the model's order and Down the next one, the same
            // mapping as the arrow keys in OnKeyDown.
            _model.SelectPrevColor();
        }

        /// <summary>
        /// Perform actions when down spin button clicked.
        /// </summary>
        public override void SpinDown()
        {
            _model.SelectNextColor();
        }

        protected override void OnModalButtonClick(EventArgs e)
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                // Transparent is not handed to the dialog; White is used as the starting color
                // instead. Cancelling leaves Color unchanged.
                dlg.Color = this.Color == Color.Transparent ? Color.White : Color;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.Color = dlg.Color;
                }
            }


        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys do nothing here when the control is read-only or disabled. base.OnKeyDown still
            // runs in every case, and e.Handled is never set.
            if (!this.ReadOnly && Enabled)
            {
                switch (e.KeyData)
                {
                    case Keys.Up:
                        _model.SelectPrevColor();
                        break;

                    case Keys.Down:
                        _model.SelectNextColor();
                        break;

                    case Keys.Enter:
                        // Enter commits the typed text in the same way that losing focus does
                        // through OnValidated.
                        EndEdit();
                        break;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            // Typed text is committed after the base validation has run.
            this.EndEdit();
        }

        /// <summary>
        /// Called when the color has changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1ColorPicker.ColorChanged", "Fires when the Color property changes.")]
        public event EventHandler ColorChanged;
        protected virtual void OnColorChanged(EventArgs e)
        {
            // This is called from OnModelPropertyChanged on each model Color notification; derived
            // classes can override it to react first.
            ColorChanged?.Invoke(this, e);
        }

        #endregion Overrides

        #region ** object model

        /// <summary>
        ///  Gets the text associated with this control.
        /// </summary>
        /// <value>The text to display.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                // Only a parseable string changes anything: it sets the color, and the model
                // notification then rewrites the text in the current Format. Unparseable input is
                // dropped and the text stays as it was.
                if (ColorHelper.TryParseColor(value, out var c))
                {
                    Color = c;
                }
            }
        }

        /// <summary>
        /// This is hidden from the property grid and not serialized; get and set pass straight to
        /// the base.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int DropDownWidth
        {
            get { return base.DropDownWidth; }
            set { base.DropDownWidth = value; }
        }
        #endregion

        /// <summary>
        /// Creates a new instance of color picker accessibility object.
        /// </summary>
        /// <returns>Color picker accessibility object.</returns>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ColorPickerAccessibleObject(this);
        }

        #region Disposing

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1ColorPicker"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The model handler is detached only on explicit disposal.
                Unsubscribe();
            }
            base.Dispose(disposing);
        }

        #endregion Disposing
    }
}
