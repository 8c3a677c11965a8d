using System;
using C1.Framework;
using C1.Win.InputPanel.Localization;
using System.ComponentModel;
using System.Xml;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Represents an <see cref="InputMaskedTextBox"/> control for <see cref="InputPanel"/>.
	/// </summary>
	[DefaultEvent("TextChanged")]
	public class InputMaskedTextBox : InputComponent
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="InputMaskedTextBox"/> class.
        /// </summary>
        public InputMaskedTextBox()
            : base()
		{
		}
        #region Internals
        internal override void CreateElement()
        {
            // The element type chosen here is what the XInputMaskedTextBox cast relies on; any
            // other type would make that cast throw InvalidCastException.
            XInputElement = new XInputMaskedTextBox(this);
        }
        #endregion

        #region Public Properties

        #region Behavior
        /// <summary>
        /// Indicates whether the prompt character is valid as input.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.AllowPromptAsInput", "Indicates whether the prompt character is valid as input."),
        DefaultValue(true),
        ]
        public bool AllowPromptAsInput
        {
            get
            {
                return MaskedTextBox.AllowPromptAsInput;
            }
            set
            {
                MaskedTextBox.AllowPromptAsInput = value;
            }
        }

        /// <summary>
        /// Indicates whether only ASCII characters are accepted as valid input.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.AsciiOnly", "Indicates whether only ASCII characters are accepted as valid input."),
        DefaultValue(false),
        RefreshProperties(RefreshProperties.Repaint),
        ]
        public bool AsciiOnly
        {
            get
            {
                return MaskedTextBox.AsciiOnly;
            }
            set
            {
                MaskedTextBox.AsciiOnly = value;
            }
        }

        /// <summary>
        /// Indicates whether the masked text box will beep when an invalid character is typed.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.BeepOnError", "Indicates whether the masked text box will beep when an invalid character is typed."),
        DefaultValue(false),
        ]
        public bool BeepOnError
        {
            get
            {
                return MaskedTextBox.BeepOnError;
            }
            set
            {
                MaskedTextBox.BeepOnError = value;
            }
        }

        /// <summary>
        /// Indicates whether the text to be copied to the clipboard includes literals and/or prompt characters.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.CutCopyMaskFormat", "Indicates whether the text to be copied to the clipboard includes literals and/or prompt characters."),
        DefaultValue(System.Windows.Forms.MaskFormat.IncludePromptAndLiterals),
        RefreshProperties(RefreshProperties.Repaint),
        ]
        public System.Windows.Forms.MaskFormat CutCopyMaskFormat
        {
            get
            {
                return MaskedTextBox.CutCopyMaskFormat;
            }
            set
            {
                MaskedTextBox.CutCopyMaskFormat = value;
            }
        }

        /// <summary>
        /// Indicates whether the prompt characters in the input mask are hidden when the masked text box loses focus.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.HidePromptOnLeave", "Indicates whether the prompt characters in the input mask are hidden when the masked text box loses focus."),
        DefaultValue(false),
        RefreshProperties(RefreshProperties.Repaint),
        ]
        public bool HidePromptOnLeave
        {
            get
            {
                return MaskedTextBox.HidePromptOnLeave;
            }
            set
            {
                MaskedTextBox.HidePromptOnLeave = value;
            }
        }

        /// <summary>
        /// The text insertion mode of the masked text box.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.InsertKeyMode", "The text insertion mode of the masked text box."),
        DefaultValue(System.Windows.Forms.InsertKeyMode.Default),
        ]
        public System.Windows.Forms.InsertKeyMode InsertKeyMode
        {
            get
            {
                return MaskedTextBox.InsertKeyMode;
            }
            set
            {
                MaskedTextBox.InsertKeyMode = value;
            }
        }

        /// <summary>
        /// The input mask to use at run time.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.Mask", "The input mask to use at run time."),
        DefaultValue(""),
        Editor("C1.Win.InputPanel.Design.InputMaskPropertyEditor, C1.Win.GaldaZoPanel.5.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor)),
        global::System.ComponentModel.Localizable(true),
        ]
        public string Mask
        {
            get
            {
                return MaskedTextBox.Mask;
            }
            set
            {
                MaskedTextBox.Mask = value;
            }
        }

        /// <summary>
        /// The character used to represent the absence of user input in InputMaskedTextBox.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.PromptChar", "The character used to represent the absence of user input in InputMaskedTextBox."),
        DefaultValue('_'),
        global::System.ComponentModel.Localizable(true),
        ]
        public char PromptChar
        {
            get
            {
                return MaskedTextBox.PromptChar;
            }
            set
            {
                MaskedTextBox.PromptChar = value;
            }
        }

        /// <summary>
        /// Indicates whether the contents of the component can be changed.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.ReadOnly", "Indicates whether the contents of the component can be changed."),
        DefaultValue(false),
        ]
        public bool ReadOnly
        {
            get { return base.XInputElement.ElementReadOnly; }
            set
            {
                // ReadOnly is stored on the element, not on the wrapped control. UpdateReadOnly
                // pushes the result to the control, and is skipped when the value has not changed.
                if (base.XInputElement.ElementReadOnly != value)
                {
                    base.XInputElement.ElementReadOnly = value;
                    UpdateReadOnly();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines how an input character that matches the prompt character should be handled.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.ResetOnPrompt", "Indicates whether the contents of the component can be changed."),
        DefaultValue(true),
        ]
        public bool ResetOnPrompt
        {
            get
            {
                return MaskedTextBox.ResetOnPrompt;
            }
            set
            {
                MaskedTextBox.ResetOnPrompt = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines how a space input character should be handled.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.ResetOnSpace", "Gets or sets a value that determines how a space input character should be handled."),
        DefaultValue(true),
        ]
        public bool ResetOnSpace
        {
            get
            {
                return MaskedTextBox.ResetOnSpace;
            }
            set
            {
                MaskedTextBox.ResetOnSpace = value;
            }
        }

        /// <summary>
        /// Indicates whether the user is allowed to reenter literal values.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.SkipLiterals", "Indicates whether the user is allowed to reenter literal values."),
        DefaultValue(true),
        ]
        public bool SkipLiterals
        {
            get
            {
                return MaskedTextBox.SkipLiterals;
            }
            set
            {
                MaskedTextBox.SkipLiterals = value;
            }
        }

        /// <summary>
        /// The text associated with this control.
        /// </summary>
        [Editor("C1.Win.InputPanel.Design.InputMaskedTextEditor, C1.Win.GaldaZoPanel.5.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor))]
        public override string Text
        {
            get
            {
                return MaskedTextBox.Text;
            }
            set
            {
                // A null value is stored as an empty string, so SetTextInternal never receives
                // null.
                if (value == null)
                    value = String.Empty;

                this.XInputMaskedTextBox.SetTextInternal(value);
            }
        }

        /// <summary>
        /// Indicates whether the string returned from the Text property includes literals and/or prompt characters.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.TextMaskFormat", "Indicates whether the string returned from the Text property includes literals and/or prompt characters."),
        DefaultValue(System.Windows.Forms.MaskFormat.IncludePromptAndLiterals),
        RefreshProperties(RefreshProperties.Repaint),
        ]
        public System.Windows.Forms.MaskFormat TextMaskFormat
        {
            get
            {
                return MaskedTextBox.TextMaskFormat;
            }
            set
            {
                MaskedTextBox.TextMaskFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets how text is aligned in the InputMaskedTextBox.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("InputMaskedTextBox.TextAlign", "Gets or sets how text is aligned in the InputMaskedTextBox."),
        DefaultValue(System.Windows.Forms.HorizontalAlignment.Left),
        global::System.ComponentModel.Localizable(true),
        ]
        public System.Windows.Forms.HorizontalAlignment TextAlign
        {
            get
            {
                // Alignment is held on the element instead of being read from MaskedTextBox like
                // the other settings.
                return XInputMaskedTextBox.TextAlign;
            }
            set
            {
                XInputMaskedTextBox.TextAlign = value;
            }
        }
        #endregion

        #region Hidden
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public string Content
        {
            get
            {
                // This returns raw input only: prompts and literals are dropped whatever
                // TextMaskFormat is. For example, with mask "00/00" and "123" typed, Text gives
                // "12/3_" under the default format while Content gives "123".
                return this.MaskedTextProvider.ToString(false, false);
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return MaskedTextBox.ContextMenuStrip;
            }
            set
            {
                MaskedTextBox.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Indicates whether the masked text box is in overwrite mode.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public bool IsOverwriteMode
        {
            get
            {
                return MaskedTextBox.IsOverwriteMode;
            }
        }

        /// <summary>
        /// Indicates whether all required inputs have been entered into the masked text box.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public bool MaskCompleted
        {
            get
            {
                return MaskedTextBox.MaskCompleted;
            }
        }

        /// <summary>
        /// Indicates whether all required and optional inputs have been entered into the input mask.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public bool MaskFull
        {
            get
            {
                return MaskedTextBox.MaskFull;
            }
        }

        /// <summary>
        /// gets the underlying control of the InputMaskedTextBox
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        public System.Windows.Forms.MaskedTextBox MaskedTextBox
        {
            get
            {
                // Every delegating property in this class reads through here, so they all act on
                // the control held by the element that CreateElement made.
                return XInputMaskedTextBox.MaskedTextBoxControl;
            }
        }

        /// <summary>
        /// Gets the underlying MaskedTextProvider object for the InputMaskedTextBox.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Advanced),
        ]
        public System.ComponentModel.MaskedTextProvider MaskedTextProvider
        {
            get
            {
                return MaskedTextBox.MaskedTextProvider;
            }
        }

        /// <summary>
        /// Gets or set the data type to parse the Text entered into the masked text box.
        /// </summary>
        [
        Browsable(false),
        DefaultValue(null),
        ]
        public System.Type ValidatingType
        {
            get
            {
                return MaskedTextBox.ValidatingType;
            }
            set
            {
                MaskedTextBox.ValidatingType = value;
            }
        }
        #endregion Hidden

        #endregion
        #region Events
        /// <summary>
        /// Occurs when the value of the <see cref="Mask"/> property changes.
        /// </summary>
        [
        C1Category("PropertyChanged", "Property Changed"),
        C1Description("InputMaskedTextBox.MaskChanged", "Fires when the value of the Mask property changes."),
        ]
        public event EventHandler MaskChanged;

        /// <summary>
        /// Raises the <see cref="MaskChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// The arguments of the event.
        /// </param>
        protected virtual void OnMaskChanged(EventArgs e)
        {
            if (this.MaskChanged != null)
                this.MaskChanged(this, e);
        }
        internal void RaiseMaskChanged(EventArgs e)
        {
            // Events arriving after disposal are dropped instead of reaching handlers.
            if (!IsDisposed)
            {
                OnMaskChanged(e);
            }
        }

        /// <summary>
        /// Fires after the insert mode has changed.
        /// </summary>
        [
        C1Category("PropertyChanged", "Property Changed"),
        C1Description("InputMaskedTextBox.IsOverwriteModeChanged", "Fires after the insert mode has changed."),
        ]
        public event EventHandler IsOverwriteModeChanged;

        /// <summary>
        /// Raises the <see cref="IsOverwriteModeChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// The arguments of the event.
        /// </param>
        protected virtual void OnIsOverwriteModeChanged(EventArgs e)
        {
            if (this.IsOverwriteModeChanged != null)
                this.IsOverwriteModeChanged(this, e);
        }
        internal void RaiseIsOverwriteModeChanged(EventArgs e)
        {
            // Same disposal guard as RaiseMaskChanged.
            if (!IsDisposed)
            {
                OnIsOverwriteModeChanged(e);
            }
        }

        /// <summary>
        /// Occurs when the input character or text does not comply with the mask specification.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMaskedTextBox.MaskInputRejected", "Occurs when the input character or text does not comply with the mask specification."),
        ]
        public event System.Windows.Forms.MaskInputRejectedEventHandler MaskInputRejected;

        /// <summary>
        /// Raises the <see cref="MaskInputRejected"/> event.
        /// </summary>
        /// <param name="e">
        /// The arguments of the event.
        /// </param>
        protected virtual void OnMaskInputRejected(System.Windows.Forms.MaskInputRejectedEventArgs e)
        {
            if (this.MaskInputRejected != null)
                this.MaskInputRejected(this, e);
        }
        internal void RaiseMaskInputRejected(System.Windows.Forms.MaskInputRejectedEventArgs e)
        {
            // Same disposal guard as RaiseMaskChanged.
            if (!IsDisposed)
            {
                OnMaskInputRejected(e);
            }
        }

        /// <summary>
        /// Fires when InputMaskedTextBox has finished parsing the current value using the ValidatingType property.
        /// </summary>
        [
        C1Category("Focus"),
        C1Description("InputMaskedTextBox.TypeValidationCompleted", "Fires when InputMaskedTextBox has finished parsing the current value using the ValidatingType property."),
        ]
        public event System.Windows.Forms.TypeValidationEventHandler TypeValidationCompleted;

        /// <summary>
        /// Raises the <see cref="TypeValidationCompleted"/> event.
        /// </summary>
        /// <param name="e">
        /// The arguments of the event.
        /// </param>
        protected virtual void OnTypeValidationCompleted(System.Windows.Forms.TypeValidationEventArgs e)
        {
            if (this.TypeValidationCompleted != null)
                this.TypeValidationCompleted(this, e);
        }
        internal void RaiseTypeValidationCompleted(System.Windows.Forms.TypeValidationEventArgs e)
        {
            // Same disposal guard as RaiseMaskChanged.
            if (!IsDisposed)
            {
                OnTypeValidationCompleted(e);
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Delegates to the wrapped control, which converts the text to ValidatingType.
        /// </summary>
        public object ValidateText()
        {
            return MaskedTextBox.ValidateText();
        }
        #endregion Public Methods
        #region Private Methods
        /// <summary>Load settings from node.</summary>
        /// <param name="node">The xml node to load.</param>
        internal override void Load(System.Xml.XmlNode node)
        {
            // Each attribute below falls back to the same default that Save leaves it out for, so
            // a save and load round trip restores every setting. A default must change here, in
            // Save and in the property's DefaultValue attribute together.
            LoadCommonProperties(node, ExcludedProperties.None);

            // A missing mask attribute gives an empty mask, which also matches the property's
            // DefaultValue.
            Mask = XmlUtil.Read(node, "mask", "");
            string s = XmlUtil.Read(node, "promptChar", "");
            // Only the first character of promptChar is used. An empty or missing attribute gives
            // '_', the value Save omits.
            if (s.Length > 0)
                PromptChar = s[0];
            else
                PromptChar = '_';
            ResetOnPrompt = XmlUtil.Read(node, "resetOnPrompt", true);
            AllowPromptAsInput = XmlUtil.Read(node, "allowPromptAsInput", true);
            HidePromptOnLeave = XmlUtil.Read(node, "hidePromptOnLeave", false);
            AsciiOnly = XmlUtil.Read(node, "asciiOnly", false);
            BeepOnError = XmlUtil.Read(node, "beepOnError", false);
            s = XmlUtil.Read(node, "insertKeyMode", "");
            // Enum.Parse matches the stored name case-sensitively and throws ArgumentException for
            // a name the enum does not have. Load then stops part way, with the properties read
            // before it already applied.
            if (s.Length > 0)
                InsertKeyMode = (System.Windows.Forms.InsertKeyMode)Enum.Parse(typeof(System.Windows.Forms.InsertKeyMode), s);
            else
                InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
            SkipLiterals = XmlUtil.Read(node, "skipLiterals", true);
            s = XmlUtil.Read(node, "cutCopyMaskFormat", "");
            // Same parse rule as insertKeyMode: the enum name must match exactly or Enum.Parse
            // throws.
            if (s.Length > 0)
                CutCopyMaskFormat = (System.Windows.Forms.MaskFormat)Enum.Parse(typeof(System.Windows.Forms.MaskFormat), s);
            else
                CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            s = XmlUtil.Read(node, "textMaskFormat", "");
            // Same parse rule as insertKeyMode.
            if (s.Length > 0)
                TextMaskFormat = (System.Windows.Forms.MaskFormat)Enum.Parse(typeof(System.Windows.Forms.MaskFormat), s);
            else
                TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            // This goes through the ReadOnly setter, so UpdateReadOnly runs only when the loaded
            // value differs from the current one.
            ReadOnly = XmlUtil.Read(node, "readOnly", false);
            s = XmlUtil.Read(node, "textAlign", "");
            // Same parse rule as insertKeyMode.
            if (s.Length > 0)
                TextAlign = (System.Windows.Forms.HorizontalAlignment)Enum.Parse(typeof(System.Windows.Forms.HorizontalAlignment), s);
            else
                TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
        }

        /// <summary>Save settings to XmlWriter.</summary>
        /// <param name="writer">The XmlWriter to save.</param>
        internal override void Save(System.Xml.XmlWriter writer)
        {
            // WriteAttributeString works only while this start tag is still open. Nothing written
            // before the attribute writes below may add child content to this element.
            writer.WriteStartElement("maskedTextBox");

            SaveCommonProperties(writer, ExcludedProperties.None);

            XmlUtil.Write(writer, "mask", Mask, "");
            // A '_' prompt is left out and Load restores it as the default. Any other prompt is
            // written as a one-character string.
            if (PromptChar != '_')
                writer.WriteAttributeString("promptChar", PromptChar.ToString());
            XmlUtil.Write(writer, "resetOnPrompt", ResetOnPrompt, true);
            XmlUtil.Write(writer, "allowPromptAsInput", AllowPromptAsInput, true);
            XmlUtil.Write(writer, "hidePromptOnLeave", HidePromptOnLeave, false);
            XmlUtil.Write(writer, "asciiOnly", AsciiOnly, false);
            XmlUtil.Write(writer, "beepOnError", BeepOnError, false);
            // Enum values are stored by name, the form that Enum.Parse reads back in Load.
            if (InsertKeyMode != System.Windows.Forms.InsertKeyMode.Default)
                writer.WriteAttributeString("insertKeyMode", InsertKeyMode.ToString());
            XmlUtil.Write(writer, "skipLiterals", SkipLiterals, true);
            if (CutCopyMaskFormat != System.Windows.Forms.MaskFormat.IncludePromptAndLiterals)
                writer.WriteAttributeString("cutCopyMaskFormat", CutCopyMaskFormat.ToString());
            if (TextMaskFormat != System.Windows.Forms.MaskFormat.IncludePromptAndLiterals)
                writer.WriteAttributeString("textMaskFormat", TextMaskFormat.ToString());
            XmlUtil.Write(writer, "readOnly", ReadOnly, false);
            if (TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
                writer.WriteAttributeString("textAlign", TextAlign.ToString());

            writer.WriteEndElement();
        }
        internal override NewItemType GetItemType()
        {
            return NewItemType.InputMaskedTextBox;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns the default size of the element if the value of Width is less or equal to zero.
        /// </summary>
        protected override int DefaultElementWidth
        {
            get
            {
                return 100;
            }
        }

        protected override int DefaultWidth
        {
            // Kept equal to DefaultElementWidth, so an unset Width and the default width agree.
            get { return 100; }
        }

        protected override InputContentAlignment NotSetVerticalAlign
        {
            get { return InputContentAlignment.Near; }
        }

        internal override System.Windows.Forms.Control ContainedControl
        {
            // This is the same control the MaskedTextBox property exposes.
            get { return MaskedTextBox; }
        }

        internal override void UpdateReadOnly()
        {
            // This applies IsReadOnly, not the ReadOnly property; the ReadOnly setter calls this
            // after storing its value.
            XInputMaskedTextBox.ReadOnly = IsReadOnly;
        }

        #endregion
        #region Internal
        private XInputMaskedTextBox XInputMaskedTextBox
        {
            // This is valid only because CreateElement assigns an XInputMaskedTextBox.
            get { return (XInputMaskedTextBox)base.XInputElement; }
        }
        #endregion Internal
	}
}
