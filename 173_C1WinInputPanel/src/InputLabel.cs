using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.InputPanel.Descriptors;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents an element in the <see cref="GaldaZoPanel"/> control that shows an string plus an icon.
    /// </summary>
    /// <remarks>
    /// <para>The icon can be displayed to the left of the text, to the right of the text, or above or below the text.</para>
    /// <para>To display an icon, assign an image list object to the parent <see cref="GaldaZoPanel.ImageList"/> property,
    /// then assign an image list index value to the <see cref="InputComponent.ImageIndex"/> property of the
    /// <b>GaldaZoLabel</b> to display.</para>
    /// </remarks>
    [DefaultEvent("DoubleClick")]
    public class InputLabel : InputComponent, ISupportAccelerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputLabel"/> class.
        /// </summary>
        public InputLabel()
        {
        }

        internal override void CreateElement()
        {
            // Labels never take focus: TabStop is off here and the TabStop override ignores
            // assignments.
            this.XInputElement = new XInputLabel(this);
            this.XInputElement.TabStop = false;
        }

        /// <summary>
        /// A label added from the designer starts with the localized default caption instead of
        /// empty text.
        /// </summary>
        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            this.Text = Strings.Label;
        }

        internal override void Load(XmlNode node)
        {
            // Only TabStop is excluded; unlike the image element, a label keeps its common text
            // and font settings.
            this.LoadCommonProperties(node, ExcludedProperties.TabStop);
            // AutoEllipsis and WordWrap default to true both here and in Save, so an omitted
            // attribute restores the default.
            this.AutoEllipsis = XmlUtil.Read(node, "autoEllipsis", true);
            // An absent hotkeyPrefix attribute means Show, the value Save skips. An unknown name
            // makes Enum.Parse throw.
            string value = XmlUtil.Read(node, "hotkeyPrefix", string.Empty);
            if (value.Length > 0)
            {
                this.HotkeyPrefix = (HotkeyPrefix)Enum.Parse(typeof(HotkeyPrefix), value);
            }
            else
            {
                this.HotkeyPrefix = HotkeyPrefix.Show;
            }
            this.WordWrap = XmlUtil.Read(node, "wordWrap", true);
        }

        internal override void Save(XmlWriter writer)
        {
            // The hotkeyPrefix attribute must be written before WriteEndElement, like every other
            // attribute.
            writer.WriteStartElement("label");
            this.SaveCommonProperties(writer, ExcludedProperties.TabStop);
            XmlUtil.Write(writer, "autoEllipsis", this.AutoEllipsis, true);
            if (this.HotkeyPrefix != HotkeyPrefix.Show)
            {
                writer.WriteAttributeString("hotkeyPrefix", this.HotkeyPrefix.ToString());
            }
            XmlUtil.Write(writer, "wordWrap", this.WordWrap, true);
            writer.WriteEndElement();
        }

        #region Public Properties

        /// <summary>
        /// Indicates the current text for this <see cref="InputLabel"/>.
        /// </summary>
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
        public override string Text
        {
            get
            {
                return this.XInputLabel.Text;
            }
            // Null is stored as the empty string, so the getter never returns null. TextChanged
            // fires only when the text actually changes.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (Text != value)
                {
                    this.XInputLabel.Text = value;
                    this.RaiseTextChanged();
                }
            }
        }

        /// <summary>
        /// Indicates whether to enable the automatic handling of text that extends beyond the width of the <see cref="InputLabel"/>. The text is truncated with an ellipsis (...).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputLabel.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the label.")]
        [DefaultValue(true)]
        public bool AutoEllipsis
        {
            get
            {
                return this.XInputLabel.AutoEllipsis;
            }
            // The whole panel is repainted because ellipsis changes how the text fits; a label not
            // yet on a panel just stores the value.
            set
            {
                if (this.AutoEllipsis != value)
                {
                    this.XInputLabel.AutoEllipsis = value;
                    var ipanel = this.InputPanel;
                    if (ipanel != null)
                        ipanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the type of display for hot-key prefixes in the <see cref="InputLabel"/>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputLabel.HotkeyPrefix", "Specifies the type of display for hot-key prefixes in the label text.")]
        [DefaultValue(HotkeyPrefix.Show)]
        public HotkeyPrefix HotkeyPrefix
        {
            get
            {
                return this.XInputLabel.HotkeyPrefix;
            }
            // Unlike AutoEllipsis, this setter does not compare with the old value or invalidate
            // the panel.
            set
            {
                this.XInputLabel.HotkeyPrefix = value;
            }
        }

        /// <summary>
        /// Indicates whether text should be allowed to wrap within the <see cref="InputLabel"/>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputLabel.WordWrap", "Indicates whether text should be allowed to wrap within the InputLabel.")]
        [DefaultValue(true)]
        [Localizable(true)]
        public bool WordWrap
        {
            get
            {
                return this.XInputLabel.WordWrap;
            }
            set
            {
                this.XInputLabel.WordWrap = value;
            }
        }

        #endregion Public Properties

        #region Design-time properties

        /// <summary>
        /// Indicates whether an  <see cref="InputComponent"/> continues in a new column or begins on a new row immediately after this element.
        /// </summary>
        [DefaultValue(BreakType.None)]
        public override BreakType Break
        {
            // Redeclared only to give labels a designer default of BreakType.None.
            get { return base.Break; }
            set { base.Break = value; }
        }

        /// <summary>
        /// Indicates whether an element in the GaldaZoPanel control  can loose input focus to another element using arrow keys.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool TabStop
        {
            get { return base.TabStop; }
            set { }
        }

        #endregion Design-time properties

        #region Public Events

        /// <summary>
        /// Occurs when the <see cref="InputComponent"/> is validating.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event CancelEventHandler Validating;

        /// <summary>
        /// Occurs when the <see cref="InputComponent"/> is finished validating.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler Validated;

        /// <summary>
        /// For this event, <see cref="InputComponent"/> raises the event, but the GaldaZoPanel control does not respond to it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event KeyEventHandler KeyDown;

        /// <summary>
        /// For this event, <see cref="InputComponent"/> raises the event, but the GaldaZoPanel control does not respond to it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event KeyPressEventHandler KeyPress;

        /// <summary>
        /// For this event, <see cref="InputComponent"/> raises the event, but the GaldaZoPanel control does not respond to it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event KeyEventHandler KeyUp;

        /// <summary>
        /// Fires when this <see cref="InputComponent"/> has focus.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler GotFocus;

        /// <summary>
        /// Fires when this <see cref="InputComponent"/> loses focus.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler LostFocus;

        /// <summary>
        /// For this event, <see cref="InputComponent"/> raises the event, but the GaldaZoPanel control does not respond to it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCommitted;

        /// <summary>
        /// For this event, <see cref="InputComponent"/> raises the event, but the GaldaZoPanel control does not respond to it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCanceled;

        #endregion Public Events

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputLabel;
        }

        /// <summary>
        /// The cast holds because CreateElement always assigns an XInputLabel.
        /// </summary>
        private XInputLabel XInputLabel
        {
            get
            {
                return (XInputLabel)this.XInputElement;
            }
        }
    }
}
