using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// An InputTexBox is a light-weight wrapper around the standard Windows control to sit inside an InputPanel.
    /// </summary>
    /// <remarks>
    /// The layout capabilities of the InputPanel provide labeling, text translation, multi-column, and hot key support. 
    /// </remarks>
    [DefaultEvent("TextChanged")]
    public class InputTextBox : InputComponent
    {
        #region Public
		#region Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="InputTextBox"/> class.
		/// </summary>
		public InputTextBox()
		{
		}
		#endregion

		#region Input properties
		/// <summary>
		/// Gets or sets the current text in the component.
		/// </summary>
        public override string Text
        {
            get
            {
                // Text is read from the hosted TextBox, while writes go through the element, so
                // the element can do its own work on a change.
                return TextBox.Text;
            }
            set
            {
				// Null becomes an empty string, so the getter never returns null after an
				// assignment.
				XInputTextBox.SetTextInternal(value == null ? string.Empty : value);
            }
        }

        /// <summary>
        /// Gets or sets the character used to mask characters of a password in the InputTextBox control.
        /// </summary>
        [C1Category("Behavior"), C1Description("InputTextBox.PasswordChar", "The character used to mask characters of a password in the InputTextBox.")]
        [DefaultValue('\0'), Localizable(true), RefreshProperties(RefreshProperties.Repaint)]
        public char PasswordChar
        {
            get
            {
                return TextBox.PasswordChar;
            }
            set
            {
                TextBox.PasswordChar = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether text in the InputTextBox should appear as the default password character.
        /// </summary>
        [C1Category("Behavior"), C1Description("InputTextBox.UseSystemPasswordChar", "Indicates whether the text in the InputTextBox should appear as the default password character.")]
        [DefaultValue(false), RefreshProperties(RefreshProperties.Repaint)]
        public bool UseSystemPasswordChar
        {
            get
            {
                return TextBox.UseSystemPasswordChar;
            }
            set
            {
                TextBox.UseSystemPasswordChar = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of characters allowed in the component.
        /// </summary>
        [C1Category("Behavior"), C1Description("InputTextBox.MaxLength", "The maximum number of characters allowed in the component.")]
        [DefaultValue(250), Localizable(true)]
        public int MaxLength
        {
            get
            {
                return TextBox.MaxLength;
            }
            // The value goes straight to the Windows Forms TextBox. Text that is already present
            // is not cut to the new limit.
            set
            {
                TextBox.MaxLength = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether text can be entered in the component or not.
        /// </summary>
        [C1Category("Behavior"), C1Description("InputTextBox.ReadOnly", "Indicates whether the contents of the component can be changed.")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return this.XInputElement.ElementReadOnly;
            }
            set
            {
                // UpdateReadOnly runs only when the value actually changes, so setting the same
                // value again does nothing.
                if (this.XInputElement.ElementReadOnly != value)
                {
                    this.XInputElement.ElementReadOnly = value;
                    UpdateReadOnly();
                }
            }
        }

        /// <summary>
        /// Gets or sets how text is aligned in the InputTextBox control.
        /// </summary>
        [C1Category("Appearance"), C1Description("InputTextBox.TextAlign", "Gets or sets how text is aligned in the InputTextBox.")]
        [DefaultValue(System.Windows.Forms.HorizontalAlignment.Left), Localizable(true)]
        public HorizontalAlignment TextAlign
        {
            get
            {
                return XInputTextBox.TextAlign;
            }
            set
            {
                XInputTextBox.TextAlign = value;
            }
		}

		/// <summary>
		/// Gets or sets the textual cue, or tip, that is displayed in the InputTextBox prompting the user for information.
		/// </summary>
		/// <remarks>
		/// A cue banner is helpful in situations where you have a text box or combo box that you determined to be self-explanatory enough not to need a Label control accompanying it. 
		/// The cue banner text is displayed in gray italics as default.
		/// </remarks>
		[C1Category("Appearance"), C1Description("InputTextBox.CueBanner", "Textual cue, or tip, to prompt the user for information.")]
		[DefaultValue(""), Localizable(true)]
		public string CueBanner
		{
			get
			{
				return XInputTextBox.CueBanner;
			}
			set
			{
				XInputTextBox.CueBanner = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text in the component should wrap, 
		/// or if a large piece of text with no spaces should be broken to fit.
		/// </summary>
		[C1Category("Behavior"), C1Description("InputTextBox.WordWrap", "Indicates whether text should be allowed to wrap within the InputTextBox.")]
        [DefaultValue(true), Localizable(true)]
        public bool WordWrap
        {
            get
            {
                return TextBox.WordWrap;
            }
            set
            {
                TextBox.WordWrap = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether or not the component is a multi-line.
        /// </summary>
        [C1Category("Behavior"), C1Description("InputTextBox.Multiline", "Determines whether the user can type more than one line of text into the InputTextBox.")]
        [DefaultValue(false), Localizable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        new public bool Multiline
        {
            get
            {
                return TextBox.Multiline;
            }
            set
            {
                // Alignment is adjusted only when the multiline state really changes. This lets a
                // saved VerticalAlign survive a repeated set.
                var txtBox = TextBox;
                if(txtBox.Multiline != value)
                {
                    txtBox.Multiline = value;

                    // While the component is initializing, the alignment it loaded is left alone.
                    // Otherwise, turning on multiline would overwrite a stored VerticalAlign.
                    if (Initializing == false)
                    {
                        if (value)
                        {
                            // Only the NotSet default becomes Spread, so a multiline box fills its
                            // row height. An alignment chosen by the user is kept.
                            if (VerticalAlign == InputContentAlignment.NotSet)
                                VerticalAlign = InputContentAlignment.Spread;
                        }
                        else
                        {
                            // This undoes only the automatic Spread. Single-line text then falls
                            // back to the NotSet default, which is Near.
                            if (VerticalAlign == InputContentAlignment.Spread)
                                VerticalAlign = InputContentAlignment.NotSet;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pressing ENTER in a multiline InputTextBox control creates a new line of text in the control 
        /// or activates the default button for the form.
        /// </summary>
        [C1Category("Behavior"), C1Description("InputTextBox.AcceptsReturn", "Determines whether the InputTextBox should handle the Enter key in a multiline mode.")]
        [DefaultValue(false)]
        public bool AcceptsReturn
        {
            get
            {
                return TextBox.AcceptsReturn;
            }
            set
            {
                TextBox.AcceptsReturn = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether using the TAB key in a multiline InputTextBox control types a TAB character in the control 
        /// instead of moving the focus to the next control in the tab order.
        /// </summary>
        [C1Category("Behavior"), C1Description("InputTextBox.AcceptsTab", "Determines whether the InputTextBox should handle the Tab key in a multiline mode.")]
        [DefaultValue(false)]
        public bool AcceptsTab
        {
            get
            {
                return TextBox.AcceptsTab;
            }
            set
            {
                TextBox.AcceptsTab = value;
            }
        }

        /// <summary>
        /// Gets or sets the shortcut menu for the component.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return TextBox.ContextMenuStrip;
            }
            set
            {
                TextBox.ContextMenuStrip = value;
            }
        }
        #endregion

        /// <summary>
        /// Represents the text box component that is owned by the <see cref="InputPanel"/>.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
        public TextBox TextBox
        {
            get
            {
                return XInputTextBox.TextBoxControl;
            }
        }
        #endregion
        #region Protected
        internal override NewItemType GetItemType()
        {
            return NewItemType.InputTextBox;
        }
        #endregion
        #region Internal
        internal override void CreateElement()
        {
            XInputElement = new XInputTextBox(this);
        }

        internal override void Load(XmlNode node)
        {
            // Common properties are loaded first, so the Multiline setter below sees the
            // VerticalAlign that was read from the XML.
            LoadCommonProperties(node, ExcludedProperties.None);

            // Each default here matches the default passed to Save and the DefaultValue attribute.
            // Attributes that were left out then load back as the same values.
            MaxLength = XmlUtil.Read(node, "maxLength", 250);
            Multiline = XmlUtil.Read(node, "multiline", false);
            WordWrap = XmlUtil.Read(node, "wordWrap", true);
            AcceptsReturn = XmlUtil.Read(node, "acceptsReturn", false);
            AcceptsTab = XmlUtil.Read(node, "acceptsTab", false);

            string s = XmlUtil.Read(node, "passwordChar", string.Empty);
            // Only the first character is used. A missing or empty attribute means no mask
            // character, written as '\0'.
            if (s.Length > 0)
            {
                PasswordChar = s[0];
            }
            else
            {
                PasswordChar = '\0';
            }
            // This is read after PasswordChar. The TextBox gives the system password character
            // priority over PasswordChar when this flag is set.
            UseSystemPasswordChar = XmlUtil.Read(node, "useSystemPasswordChar", false);
            ReadOnly = XmlUtil.Read(node, "readOnly", false);
            s = XmlUtil.Read(node, "textAlign", string.Empty);
            if (s.Length > 0)
            {
                // Enum.Parse throws on a name that is not a HorizontalAlignment member, so a
                // malformed "textAlign" fails the load.
                TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), s);
            }
            else
            {
                TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            }
            CueBanner = XmlUtil.Read(node, "cueBanner", string.Empty);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("textBox");
            SaveCommonProperties(writer, ExcludedProperties.None);

            XmlUtil.Write(writer, "maxLength", MaxLength, 250);
            XmlUtil.Write(writer, "multiline", Multiline, false);
            XmlUtil.Write(writer, "wordWrap", WordWrap, true);
            XmlUtil.Write(writer, "acceptsReturn", AcceptsReturn, false);
            XmlUtil.Write(writer, "acceptsTab", AcceptsTab, false);
            // The '\0' character cannot be written to XML, so it is left out, and Load reads a
            // missing attribute back as '\0'.
            if (PasswordChar != '\0')
            {
                writer.WriteAttributeString("passwordChar", PasswordChar.ToString());
            }
            XmlUtil.Write(writer, "useSystemPasswordChar", UseSystemPasswordChar, false);
            XmlUtil.Write(writer, "readOnly", ReadOnly, false);
            // Left is the default and is left out. Any other value is saved by its enum name,
            // which Load parses back.
            if (TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
            {
                writer.WriteAttributeString("textAlign", TextAlign.ToString());
            }

            XmlUtil.Write(writer, "cueBanner", CueBanner, string.Empty);
            writer.WriteEndElement();
        }

        /// <exclude/>
        protected override int DefaultElementWidth
        {
            get
            {
                return 100;
            }
        }

        /// <exclude/>
        protected override int DefaultWidth
        {
            get
            {
                return 100;
            }
        }

        /// <exclude/>
        protected override InputContentAlignment NotSetVerticalAlign
        {
            get
            {
                return InputContentAlignment.Near;
            }
        }

        internal override Control ContainedControl
        {
            get
            {
                // The hosted Windows Forms TextBox is the control that the panel places and
                // manages for this item.
                return TextBox;
            }
        }

        internal override void UpdateReadOnly()
        {
            // IsReadOnly is used instead of this item's own flag, so a read-only state from
            // elsewhere can also apply.
            XInputTextBox.ReadOnly = IsReadOnly;
        }
        #endregion

        private XInputTextBox XInputTextBox
        {
            get
            {
				return (XInputTextBox)XInputElement;
			}
        }
    }
}
