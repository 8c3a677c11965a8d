// C1MaskedTextBox, the masked text box of C1.Win.Input, which no part holds; written from its callers: the masked
// editor (InputMaskedEditor, through IMaskedTextBoxHolder), its view and accessible object, and the mask engine
// (MaskInfo, through IMaskInfoHolder). Built like C1TextBox on C1TextBoxBase.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using C1.Win.Input.Base;
using C1.Win.Input.Editors;
using C1.Win.Input.Formating;
using C1.Win.Input.Localization;
using C1.Win.Input.Styles;

namespace C1.Win.Input
{
    /// <summary>
    /// The host of a masked editor: gives the editor the mask of the control.
    /// </summary>
    internal interface IMaskedTextBoxHolder : ITextBoxHolder
    {
        MaskInfo MaskInfo { get; }
    }

    /// <summary>
    /// Represents a text box whose input follows an edit mask.
    /// </summary>
    [ToolboxItem(true)]
    public class C1MaskedTextBox : C1TextBoxBase, IMaskedTextBoxHolder, IMaskInfoHolder, IFormatInfoHolder, IInputEditor, IEmbeddedEditor
    {
        private readonly Views.MaskedTextBoxView _view;
        private readonly MaskInfo _maskInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MaskedTextBox"/> class.
        /// </summary>
        public C1MaskedTextBox()
            : base(new Theming.TextBoxThemeProvider())
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1MaskedTextBox), this);

            // The mask reads the culture and text through this control, so it exists before the editor is attached.
            _maskInfo = new MaskInfo(this, false);

            _view = new Views.MaskedTextBoxView();
            InitilizeView(_view);

            ApplyStyle();
        }

        /// <summary>
        /// Gets the edit mask settings (the mask, prompt character, literals) of the control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MaskedTextBox.MaskInfo", "The edit mask settings.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MaskInfo MaskInfo => _maskInfo;

        /// <summary>
        /// Gets the style for the <see cref="C1MaskedTextBox"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TextBox.Styles", "The C1TextBox styles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TextBoxStyles Styles
        {
            get { return ThemeProvider.CurrentTheme as TextBoxStyles; }
            set
            {
                if (ThemeProvider.CurrentTheme != value)
                {
                    ThemeProvider.CurrentTheme.Copy(value);
                }
            }
        }

        /// <summary>
        /// Occurs when a typed character does not fit the mask and is rejected.
        /// </summary>
        [C1Category("Action")]
        [C1Description("C1MaskedTextBox.InvalidInput", "Occurs when a typed character does not fit the mask.")]
        public event EventHandler InvalidInput;

        /// <summary>
        /// Raises the <see cref="InvalidInput"/> event.
        /// </summary>
        protected virtual void OnInvalidInput(EventArgs e)
        {
            InvalidInput?.Invoke(this, e);
        }

        private IInputMaskedEditor MaskedEditor => (IInputMaskedEditor)TextBox;

        #region IMaskInfoHolder

        bool IMaskInfoHolder.CaseSensitive => CaseSensitive;

        CultureInfo IMaskInfoHolder.CultureInfo => CultureInfo;

        bool IMaskInfoHolder.EmptyAsNull => EmptyAsNull;

        int IMaskInfoHolder.SelectionLength => TextBox.SelectionLength;

        int IMaskInfoHolder.SelectionStart => TextBox.SelectionStart;

        string IMaskInfoHolder.Text => TextBox.Text;

        string IMaskInfoHolder.GetErrorMessage()
        {
            return ErrorInfo.ErrorMessage;
        }

        void IMaskInfoHolder.InternalSetText(string text)
        {
            MaskedEditor.InternalSetText(text);
        }

        bool IMaskInfoHolder.IsEditMaskSerialized()
        {
            // No property of the control serializes the mask besides MaskInfo itself.
            return false;
        }

        void IMaskInfoHolder.RaiseInvalidInput()
        {
            OnInvalidInput(EventArgs.Empty);
        }

        void IMaskInfoHolder.Select(int start, int length)
        {
            TextBox.Select(start, length);
        }

        void IMaskInfoHolder.SetText(string text)
        {
            MaskedEditor.SetText(text);
        }

        void IMaskInfoHolder.StoredValueChanged()
        {
            // The stored form of the text (literals, blanks) changed: the value is taken again from the text.
            UpdateValueWithCurrentText();
        }

        void IMaskInfoHolder.TabToNextControl(bool forward, bool postpone)
        {
            MaskedEditor.TabToNextControl(forward, postpone);
        }

        void IMaskInfoHolder.Update()
        {
            MaskedEditor.UpdateText();
        }

        #endregion

        MaskInfo IFormatInfoHolder.MaskInfo => _maskInfo;

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Initialize(object value, IDictionary attrs)
        {
            // As C1TextBox: hosted in a cell, the host draws the frame and gives the colours and font.
            Styles.Border = C1.Framework.Thickness.Empty;
            if (attrs.Contains("BackColor")) Styles.Default.BackColor = (System.Drawing.Color)attrs["BackColor"];
            if (attrs.Contains("ForeColor")) Styles.Default.ForeColor = (System.Drawing.Color)attrs["ForeColor"];
            if (attrs.Contains("Font")) Styles.Font = (System.Drawing.Font)attrs["Font"];
            base.Initialize(value, attrs);
        }

        C1.Win.Themes.BaseStyle IInputEditor.GetStyles()
        {
            return Styles;
        }

        /// <inheritdoc/>
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            return new Accessibility.MaskedTextBoxAccessibleObject(this);
        }
    }
}
