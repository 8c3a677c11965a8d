/*
 * Implements a font-family combo control. A model holds the selected family name and steps through
 * the font list; its PropertyChanged notifications refresh the editor text and raise
 * SelectedFontFamilyChanged. One static FontHelper is shared by every instance and by the designer
 * converter. It supplies the installed and autocomplete font lists and caches font item data per
 * size and DPI. The drop-down view is created on first use and gets the item font size and cached
 * items when it opens or when ItemFontSize changes. Enter or validation commits typed text, and
 * Escape reverts it.
 */
using C1.Framework;
using C1.Util.Licensing;

using C1.Win.Input.Base.Views;
using C1.Win.Input.Pickers.Accessibility;
using C1.Win.Input.Pickers.Base;
using C1.Win.Input.Pickers.FontPicker;
using C1.Win.Input.Pickers.FontPicker.Styles;
using C1.Win.Input.Pickers.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers
{
    /// <summary>
    /// Represents a combobox control that enables users to select different fonts using drop-down list.
    /// </summary>
    [LicenseProvider]
    [ToolboxItem(true)]
    [Designer("C1.Win.Input.Pickers.Design.C1FontPickerDesigner, C1.Win.Input.Pickers.6.Design, Version=6.0.20223.584")]
    [ToolboxBitmap(typeof(C1FontPicker), "C1FontPicker.png")]
    [C1Description("C1FontPicker", "Provides a drop-down list for selection font family name with additional visual styles.")]
    [DefaultEvent("SelectedFontFamilyChanged")]
    public class C1FontPicker : C1PickerBase, IFontPicker
    {
        #region Constructors

        public C1FontPicker()
            : base(new FontPickerThemeProvider())
        {
            // The license check runs first, before the model or any view exists.
            ProviderInfo.Validate(typeof(C1FontPicker), this);

            // The model is built on the same static font helper that every other picker uses.
            _model = new FontPickerModel(_fontHelper);
            _editorView = new FontPickerView();
            // The InitilizeView override below also connects TextBox autocomplete to the shared
            // font list.
            this.InitilizeView(_editorView);
            UpdateEditorText();
            // The model handler is attached after the initial text is shown from the model.
            Subscribe();
            ApplyStyle();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Currently selected font family name.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1FontPicker.SelectedFontFamily", "Currently selected font family name.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue("")]
        [TypeConverter(typeof(FontfamiliesConverter))]
        public string SelectedFontFamily
        {
            get { return _model.SelectedFontFamily; }
            // The value goes only to the model; editor text and SelectedFontFamilyChanged follow
            // from the model's notification.
            set { _model.SelectedFontFamily = value; }
        }

        /// <summary>
        /// This gives the property grid a drop-down of font family names taken from the shared
        /// helper.
        /// </summary>
        internal class FontfamiliesConverter : StringConverter
        {
            /// <summary>
            /// Returns whether this object supports a standard set of values that can be picked from a list, using the specified context.
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// Returns whether the collection of standard values returned from GetStandardValues is an exclusive list of possible values, using the specified context.
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                // Returning false lets the property grid accept names that are not in the list.
                return false;
            }

            /// <summary>
            /// Returns a collection of standard values for the data type this validator is designed for when provided with a format context.
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // The static helper is read directly, so no picker instance is needed here.
                return _fontHelper.EditorFontFamiliesCollection;
            }
        }

        /// <summary>
        /// The C1FontPicker styles.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FontPicker.Styles", "The C1FontPicker styles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontPickerStyles Styles
        {
            get { return ThemeProvider.CurrentTheme as FontPickerStyles; }
            set
            {
                if (ThemeProvider.CurrentTheme != value)
                {
                    ThemeProvider.CurrentTheme.Copy(value);
                }
            }
        }

        /// <summary>
        /// The em-size of the font used for C1FontPicker DropDownForm items.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FontPicker.ItemFontSize", "The em-size of the font used for C1FontPicker DropDownForm items.")]
        [DefaultValue(12f)]
        public float ItemFontSize
        {
            get { return _itemFontSize; }
            set
            {
                // The size is rounded to FontSizeAccuracy decimals, so 10.456 becomes 10.46 and
                // near-equal sizes share one cache entry.
                var newFontSize = (float)Math.Round(value, Consts.FontSizeAccuracy);
                // Sizes below 1 after rounding are ignored; for example, 0.004 rounds to 0 and the
                // old size stays.
                if (newFontSize < 1f)
                {
                    return;
                }

                // An unchanged size needs no rebuild and no view update.
                if (newFontSize.Equals(_itemFontSize))
                {
                    return;
                }

                _itemFontSize = newFontSize;

                // The cache is keyed by size and then by DeviceDpi. Fonts are built only when that
                // size/DPI pair is missing, in either the outer or the inner dictionary.
                if (!_fontHelper.SizedFontsInfo.ContainsKey(_itemFontSize))
                {
                    _fontHelper.UpdateFonts(_itemFontSize, DeviceDpi);
                }
                else if (!_fontHelper.SizedFontsInfo[_itemFontSize].ContainsKey(DeviceDpi))
                {
                    _fontHelper.UpdateFonts(_itemFontSize, DeviceDpi);
                }
                // Without a drop-down view the new size waits, and OnDropDownOpening applies it
                // when the drop-down next opens.
                if (_dropDownView == null)
                {
                    return;
                }
                // Both parts of the cached entry for this size and DPI are handed to the view
                // before its size is set.
                _dropDownView.UpdateFontItems(_fontHelper.SizedFontsInfo[_itemFontSize][DeviceDpi].Item1,
                    _fontHelper.SizedFontsInfo[_itemFontSize][DeviceDpi].Item2);
                _dropDownView.ItemFontSize = _itemFontSize;
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// This is static, so one helper and its caches serve every C1FontPicker and the designer
        /// converter.
        /// </summary>
        private static readonly FontHelper _fontHelper = new FontHelper();

        private readonly IFontPickerModel _model;

        private readonly FontPickerView _editorView;
        /// <summary>
        /// This stays null until DropDownView is first read.
        /// </summary>
        private DropDownFontView _dropDownView;

        private IFontHolder DropDownView
        {
            get
            {
                if (null == _dropDownView)
                {
                    _dropDownView = new DropDownFontView(_fontHelper);
                    _dropDownView.SelectedFontFamilyChanged += OnDropDownSelectedFontFamilyChanged;
                    // The flag starts false, so a selection in the view closes the drop-down
                    // unless the view sets the flag first.
                    _dropDownView.OpenAfterChangedSelectedFontFamily = default;
                }
                return _dropDownView;
            }
        }

        private void OnDropDownSelectedFontFamilyChanged(object sender, EventArgs e)
        {
            this.SelectedFontFamily = _dropDownView.SelectedFontFamily;
            // The drop-down stays open only if the view asked for it, and the flag is reset so the
            // request covers just this one change.
            this.DroppedDown = _dropDownView.OpenAfterChangedSelectedFontFamily;
            _dropDownView.OpenAfterChangedSelectedFontFamily = false;
        }

        private void Subscribe()
        {
            _model.PropertyChanged += this.OnModelPropertyChanged;
        }

        private void Unsubscribe()
        {
            _model.PropertyChanged -= this.OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only family notifications refresh the text and raise the event; Invalidate runs for
            // every notification.
            if (e.PropertyName == nameof(this.SelectedFontFamily))
            {
                UpdateEditorText();
                OnSelectedFontFamilyChanged(e);
            }
            Invalidate();
        }

        private void EndEdit()
        {
            // Running the Text setter accepts the typed string only if it is an installed font
            // name.
            Text = base.Text;
            // If the model still differs, the typed text is written to the model as it is, and the
            // editor is refreshed from the model.
            if (_model.SelectedFontFamily != Text)
            {
                _model.SelectedFontFamily = Text;
                UpdateEditorText();
            }
        }

        private void UpdateEditorText()
        {
            // base.Text skips the installed-font check in the Text setter.
            base.Text = _model.SelectedFontFamily;
        }

        #endregion

        #region Overrides

        protected override void ApplyStyle()
        {
            base.ApplyStyle();
        }

        protected override void InitilizeView(IDropDownControlViewBase view)
        {
            base.InitilizeView(view);
            // TextBox must already exist, so this runs after base.InitilizeView. Suggestions come
            // from the shared helper's autocomplete list.
            TextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            TextBox.AutoCompleteCustomSource = _fontHelper.AutoCompleteFontFamiliesCollection;
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            // Each opening syncs the view's selection to the current family.
            this.DropDownView.SelectedFontFamily = this.SelectedFontFamily;
        }

        protected override void OnDropDownOpening(CancelEventArgs e)
        {
            base.OnDropDownOpening(e);

            // Rebuilding is skipped when the view already uses the current item size. For example,
            // if ItemFontSize went from 12 to 14 while the view was closed, the new size and the
            // cached items for the current DPI are applied here before opening.
            if (ItemFontSize.Equals(_dropDownView.ItemFontSize))
            {
                return;
            }
            _dropDownView.ItemFontSize = ItemFontSize;
            _dropDownView.UpdateFontItems(_fontHelper.SizedFontsInfo[ItemFontSize][DeviceDpi].Item1,
                _fontHelper.SizedFontsInfo[ItemFontSize][DeviceDpi].Item2);
        }

        protected override void OnModalButtonClick(EventArgs e)
        {
            using (FontDialog dlg = new FontDialog())
            {
                // ShowEffects false hides the dialog's strikeout, underline and color options.
                dlg.ShowEffects = false;
                // The dialog is seeded only when a family is selected, using DefaultItemFontSize.
                // On OK only the family name is kept; the chosen size and style are discarded.
                if(!string.IsNullOrEmpty(this.SelectedFontFamily))
                {
                    dlg.Font = new Font(this.SelectedFontFamily, Consts.DefaultItemFontSize);
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.SelectedFontFamily = dlg.Font.FontFamily.Name;
                }
            }
        }

        protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
        {
            base.OnUpDownButtonClick(e);
            // This acts only when the base left the click unhandled: a positive Delta spins up,
            // and zero or a negative Delta spins down.
            if (!e.Handled)
            {
                if (e.Delta > 0)
                {
                    SpinUp();
                }
                else
                {
                    SpinDown();
                }
            }
        }

        /// <summary>
        /// Perform actions when down spin button clicked.
        /// </summary>
        public override void SpinDown()
        {
            // Down selects the next font in the model's order, matching the Down arrow in
            // OnKeyDown.
            _model.SelectNextFont();
        }

        /// <summary>
        /// Perform actions when up spin button clicked.
        /// </summary>
        public override void SpinUp()
        {
            // Up selects the previous font, matching the Up arrow in OnKeyDown.
            _model.SelectPrevFont();
        }

        private int _dropDownWidth;
        /// <summary>
        /// While this is true, the drop-down width follows the control's current Width.
        /// </summary>
        private bool _isDefaultDropDownWidth = true;
        public override int DropDownWidth
        {
            get
            {
                return _isDefaultDropDownWidth ?
                        Width :
                        _dropDownWidth;
            }
            set
            {
                // A value of zero or less means the control's Width.
                _dropDownWidth = value > 0 ?
                    value :
                    Width;
                // A value equal to Width keeps the width following the control; any other value
                // fixes it. With Width 150, setting 0 or 150 keeps it following, while setting 200
                // fixes it at 200. Once fixed, the flag is never set back to true.
                if (_dropDownWidth.Equals(Width))
                {
                    return;
                }
                _isDefaultDropDownWidth = false;
            }
        }

        protected override IDropDownForm CreateDropDownForm()
        {
            // The drop-down form hosts the font view, created here on first use if no earlier read
            // made it.
            return new FontPickerDropDownForm(this) { Control = (Control)this.DropDownView };
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys do nothing here when the control is read-only or disabled; base.OnKeyDown still
            // runs in every case.
            if (!this.ReadOnly && Enabled)
            {
                switch (e.KeyData)
                {
                    case Keys.Up:
                        _model.SelectPrevFont();
                        break;

                    case Keys.Down:
                        _model.SelectNextFont();
                        break;

                    case Keys.Enter:
                        EndEdit();
                        break;

                    case Keys.Escape:
                        // Escape discards the typed text by rewriting it from the model.
                        UpdateEditorText();
                        break;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            this.EndEdit();
        }

        /// <summary>
        /// Indicates if a string entered in the editor is valid or not.
        /// </summary>
        protected override bool IsEditorValid
        {
            get
            {
                // This is checked only under ValidationBehavior.ErrorMessage. Text the model
                // cannot find (index below zero) shows a warning box and fails, and every read of
                // this property in that state shows the box again.
                if ((ValidationBehavior == ValidationBehavior.ErrorMessage) &&
                    (_model.IndexOfFontFamilyName(Text) < 0))
                {
                    var errorMessage = Strings.Errors.ParsingError;
                    var messageBoxCaption = Strings.ExceptionMessages.ValidatonErrorCaption;
                    MessageBox.Show(errorMessage, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                return true;
            }
        }

        #endregion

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
                // Only names found in the helper's InstalledFonts are accepted; anything else is
                // ignored and nothing changes.
                if (!(_fontHelper.InstalledFonts.IndexOf(value) > -1))
                {
                    return;
                }
                // Both the editor text and the model are set. The model's notification then
                // refreshes the text and raises SelectedFontFamilyChanged.
                base.Text = SelectedFontFamily = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        /// <summary>
        /// Called when the SelectedFontFamily has changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1FontPicker.SelectedFontFamilyChanged", "Fires when the SelectedFontFamily property changes.")]
        public event EventHandler SelectedFontFamilyChanged;
        protected virtual void OnSelectedFontFamilyChanged(EventArgs e)
        {
            // This is called from OnModelPropertyChanged for each SelectedFontFamily notification.
            SelectedFontFamilyChanged?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// Creates a new instance of font picker accessibility object.
        /// </summary>
        /// <returns>Font picker accessibility object.</returns>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new FontPickerAccessibleObject(this);
        }

        #region Disposing

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1FontPicker"/> and optionally releases the managed resources.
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

        /// <summary>
        /// The size starts at DefaultItemFontSize, which matches the DefaultValue of 12 on
        /// ItemFontSize.
        /// </summary>
        private float _itemFontSize = Consts.DefaultItemFontSize;
    }
}
