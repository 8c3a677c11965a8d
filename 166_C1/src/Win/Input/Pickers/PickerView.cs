/*
 * An abstract drop-down view that takes its editor element as an IPickerEditorElement and builds
 * the text box's look from TextBoxStyles. ApplyStyle sets the view's own "TextBox" style and the
 * editor's padding and placeholder color. It also fills seven named state styles, all sharing the
 * same border. GetActualStyle picks one of those states for "TextBox" from enabled, dropped-down,
 * focus, hot and read-only state. UpdateStyle copies that state's brush, fore color and border
 * into the dynamic style.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Styles;
using C1.Win.Themes;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Pickers
{
    [ObfuscateControlFlow]
    [ExcludeFromCodeCoverage]
    internal abstract class PickerView : DropDownControlViewBase, IPickerView
    {
        private readonly IPickerEditorElement _textElement;

        public PickerView(ButtonsSettings buttonSettings = null) : base(buttonSettings) 
        {
            // If EditorElement is not an IPickerEditorElement, this is null and every member that
            // uses it throws.
            _textElement = EditorElement as IPickerEditorElement;
        }

        #region Public members

        /// <summary>
        /// Gets or sets a value for <see cref="TextBox.ReadOnly"/>.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _textElement.ReadOnly;
            }
            set
            {
                if (_textElement.ReadOnly != value)
                {
                    _textElement.ReadOnly = value;
                    // The drop-down buttons are enabled exactly when the editor is editable.
                    ChangeEnabledButtonState(!value);
                }
            }
        }

        /// <summary>
        /// Gets <see cref="TextBox"/> of <see cref="Control"/>.
        /// </summary>
        /// <returns>Returns <see cref="TextBox"/> of <see cref="Control"/>.</returns>
        public TextBox GetTextBox()
        {
            return _textElement.TextBox;
        }
        #endregion

        #region Overridden members

        #region Applying
        public override void ApplyStyle(BaseStyle style)
        {
            base.ApplyStyle(style);
            // The style must be a TextBoxStyles; otherwise the cast yields null and the next lines
            // throw.
            TextBoxStyles textBoxStyle = style as TextBoxStyles;
            // Apply drop down control style
            Style.Name = "TextBox";
            Style.Font = textBoxStyle.Font;
            Style.Border = textBoxStyle.Border;
            // Apply an editor style
            if (_textElement.Style == null)
            {
                // The editor style is created only once, but its padding is reapplied on every
                // call.
                _textElement.Style = new Style()
                {
                    Name = "TextArea"
                };
            }
            _textElement.Style.Padding = textBoxStyle.Padding;
            // Apply the PlaceHolderForeColor
            _textElement.PlaceHolderForeColor = textBoxStyle.Disabled.ForeColor;
            // Apply the hidden style for a custom textbox element
            Style styleDefault = CreateStyle("Default");
            textBoxStyle.Default.ApplyToStyle(styleDefault);
            styleDefault.Border = textBoxStyle.Border;

            Style styleHot = CreateStyle("Hot");
            textBoxStyle.Hot.ApplyToStyle(styleHot);
            styleHot.Border = textBoxStyle.Border;

            Style styleFocused = CreateStyle("Focused");
            textBoxStyle.Focused.ApplyToStyle(styleFocused);
            styleFocused.Border = textBoxStyle.Border;

            Style styleDisabled = CreateStyle("Disabled");
            textBoxStyle.Disabled.ApplyToStyle(styleDisabled);
            styleDisabled.Border = textBoxStyle.Border;

            Style styleReadonly = CreateStyle("Readonly");
            textBoxStyle.Readonly.ApplyToStyle(styleReadonly);
            styleReadonly.Border = textBoxStyle.Border;

            // The read-only hot and focused states take the Readonly values but borrow the border
            // color of Hot or Focused, so hover and focus stay visible on a read-only box.
            Style styleHotReadonly = CreateStyle("HotReadonly");
            textBoxStyle.Readonly.ApplyToStyle(styleHotReadonly);
            styleHotReadonly.BorderColor = styleHot.BorderColor;
            styleHotReadonly.Border = textBoxStyle.Border;

            Style styleFocusedReadonly = CreateStyle("FocusedReadonly");
            textBoxStyle.Readonly.ApplyToStyle(styleFocusedReadonly);
            styleFocusedReadonly.BorderColor = styleFocused.BorderColor;
            styleFocusedReadonly.Border = textBoxStyle.Border;
        }
        #endregion
        /// <summary>
        /// The checks run in order and the first match wins: disabled, then dropped down or
        /// focused, then hot, then read-only, else Default. Example: enabled, not dropped down,
        /// text box focused and read-only gives FocusedReadonly. A disabled view always gets
        /// Disabled, even when focused.
        /// </summary>
        protected override Style GetActualStyle(string name)
        {
            if (name == "TextBox")
            {
                // Setup temporary value for further
                Style styleResult = GetStyle("Default");
                if (!IsEnabled)
                {
                    styleResult = GetStyle("Disabled");
                }
                else if (IsEnabled && IsDroppedDown || _textElement.TextBox.Focused)
                {
                    styleResult = _textElement.TextBox.ReadOnly
                        ? GetStyle("FocusedReadonly")
                        : GetStyle("Focused");
                }
                else if (IsHot)
                {
                    styleResult = _textElement.TextBox.ReadOnly
                        ? GetStyle("HotReadonly")
                        : GetStyle("Hot");
                }
                else if (_textElement.TextBox.ReadOnly)
                {
                    styleResult = GetStyle("Readonly");
                }
                return styleResult;
            }
            return base.GetActualStyle(name);
        }
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (ds.Name == "TextBox")
            {
                // Only these four properties are copied from the chosen state; other dynamic style
                // values are left unchanged.
                Style style = GetActualStyle(ds.Name);
                ds.BackBrushProvider = style.BackBrushProvider;
                ds.ForeColor = style.ForeColor;
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }
        #endregion

        #region IPickerView
        /// <summary>
        /// Maps the interface's Focused to the inherited Focused property.
        /// </summary>
        bool IPickerView.Focused => base.Focused;
        #endregion
    }
}
