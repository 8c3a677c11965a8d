/*
 * Defines a clickable input item whose appearance and behavior properties are stored on an
 * XInputButton element created in CreateElement. CheckOnClick puts the button in a toggle mode in
 * which it keeps a Pressed state. Load and Save map the same properties to attributes of a
 * "button" XML element, using the same names and defaults on both sides so that a saved layout
 * reads back the same. The data-binding members inherited from InputComponent are overridden with
 * setters that discard the value and are hidden from the designer, and several inherited events
 * are redeclared with new to hide them. DialogResult is the only value kept in a field of this
 * class.
 */
using C1.Win.InputPanel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.InputPanel.Localization;
using System;
using System.Xml;
using System.ComponentModel;

namespace C1.Win.InputPanel
{
    [DefaultEvent("Click")]
    public class InputButton : InputComponent, ISupportAccelerator
    {
        #region Fields

        /// <summary>
        /// Backing store for DialogResult, the one property not held on the XInputButton element.
        /// It starts as DialogResult.None, the enum's zero value.
        /// </summary>
        DialogResult _dialogResult;

        #endregion Fields

        #region Constructor

        public InputButton()
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Creates the element that the XInputButton accessor casts, so every property that
        /// forwards to XInputButton depends on this having run first.
        /// </summary>
        internal override void CreateElement()
        {
            this.XInputElement = new XInputButton(this);
        }

        /// <summary>
        /// A newly added button gets the default image from InputUtil and the localized button
        /// caption.
        /// </summary>
        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            this.Image = InputUtil.GetDefaultImage();
            this.Text = Strings.Button;
        }

        /// <summary>
        /// Common properties are read with ExcludedProperties.Data, the same value Save passes, so
        /// the same set of properties is handled in both directions.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            this.LoadCommonProperties(node, ExcludedProperties.Data);
            // CheckOnClick is read before "pressed" because ResetPressed below, and
            // ShouldSerializePressed on the save side, both depend on it.
            CheckOnClick = C1.Framework.XmlUtil.Read(node, "checkOnClick", false);
            // When the attribute is absent, ResetPressed runs, and it clears Pressed only when
            // CheckOnClick is true. When the attribute is present, bool.Parse reads it and throws
            // FormatException for anything other than True or False, in any letter case.
            string flag = C1.Framework.XmlUtil.Read(node, "pressed", string.Empty);
            if (flag.Length > 0)
            {
                this.Pressed = bool.Parse(flag);
            }
            else
            {
                ResetPressed();
            }
            // Enum.Parse throws ArgumentException for a name that is not a DialogResult member. A
            // missing attribute gives None, the value Save never writes.
            flag = C1.Framework.XmlUtil.Read(node, "dialogResult", string.Empty);
            if (flag.Length > 0)
            {
                this.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), flag);
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
            this.AutoEllipsis = C1.Framework.XmlUtil.Read(node, "autoEllipsis", true);
            // ImageSize travels as text through the Size TypeConverter with the invariant culture,
            // so the list separator does not depend on the machine's culture. "-1, -1" is the
            // default on both sides, so an absent attribute gives Size(-1, -1).
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Size));
            flag = C1.Framework.XmlUtil.Read(node, "imageSize", "-1, -1");
            this.ImageSize = (Size)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, flag);
            // ImageAlign and ImageScaling follow one pattern: parse the enum name when it is
            // present, otherwise fall back to the default that Save leaves out (MiddleCenter and
            // Scale).
            flag = C1.Framework.XmlUtil.Read(node, "imageAlign", string.Empty);
            if (flag.Length > 0)
            {
                this.ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), flag);
            }
            else
            {
                this.ImageAlign = InputImageAlignment.MiddleCenter;
            }
            flag = C1.Framework.XmlUtil.Read(node, "imageScaling", string.Empty);
            if (flag.Length > 0)
            {
                this.ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), flag);
            }
            else
            {
                this.ImageScaling = InputImageScaling.Scale;
            }
            // ImageIndex and ImageKey use the same defaults as Save and as their DefaultValue
            // attributes, -1 and the empty string.
            this.ImageIndex = C1.Framework.XmlUtil.Read(node, "imageIndex", -1);
            this.ImageKey = C1.Framework.XmlUtil.Read(node, "imageKey", string.Empty);
            this.Image = C1.Framework.XmlUtil.ReadImage(node, "image");
        }

        /// <summary>
        /// Writes one "button" element. Enum values are written only when they differ from the
        /// defaults Load falls back to, so an omitted attribute restores the same value.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("button");
            this.SaveCommonProperties(writer, ExcludedProperties.Data);
            C1.Framework.XmlUtil.Write(writer, "checkOnClick", CheckOnClick, false);
            // Pressed is written only while CheckOnClick is true and the button is pressed. For
            // example, with CheckOnClick false and Pressed true no attribute is written, and on
            // Load ResetPressed then changes nothing because CheckOnClick is false.
            if (ShouldSerializePressed())
            {
                writer.WriteAttributeString("pressed", this.Pressed.ToString());
            }
            if (this.DialogResult != DialogResult.None)
            {
                writer.WriteAttributeString("dialogResult", this.DialogResult.ToString());
            }
            C1.Framework.XmlUtil.Write(writer, "autoEllipsis", this.AutoEllipsis, true);
            // Converted with the invariant culture to match ConvertFromString in Load.
            string str = TypeDescriptor.GetConverter(typeof(Size)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.ImageSize);
            C1.Framework.XmlUtil.Write(writer, "imageSize", str, "-1, -1");
            if (this.ImageAlign != InputImageAlignment.MiddleCenter)
            {
                writer.WriteAttributeString("imageAlign", this.ImageAlign.ToString());
            }
            if (this.ImageScaling != InputImageScaling.Scale)
            {
                writer.WriteAttributeString("imageScaling", this.ImageScaling.ToString());
            }
            C1.Framework.XmlUtil.Write(writer, "imageIndex", this.ImageIndex, -1);
            C1.Framework.XmlUtil.Write(writer, "imageKey", this.ImageKey, string.Empty);
            C1.Framework.XmlUtil.WriteImage(writer, "image", this.Image);
            writer.WriteEndElement();
        }

        #endregion Methods

        #region Properties

        [C1Category("Behavior")]
        [C1Description("InputButton.CheckOnClick", "Indicates whether the button should toggle its pressed state when it is clicked.")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [DefaultValue(false)]
        public bool CheckOnClick
        {
            get
            {
                return this.XInputButton.CheckOnClick;
            }
            set
            {
                this.XInputButton.CheckOnClick = value;
            }
        }

        [C1Category("Appearance")]
        [C1Description("InputButton.Pressed", "Indicates whether the button is pressed.")]
        public bool Pressed
        {
            get
            {
                return this.XInputButton.Pressed;
            }
            set
            {
                this.XInputButton.Pressed = value;
            }
        }

        /// <summary>
        /// Designer serialization hook found by naming convention. Pressed is persisted only when
        /// the button is in toggle mode and pressed.
        /// </summary>
        protected bool ShouldSerializePressed()
        {
            return CheckOnClick && Pressed;
        }

        /// <summary>
        /// Designer reset hook. Outside toggle mode it leaves Pressed as it is.
        /// </summary>
        protected void ResetPressed()
        {
            if (CheckOnClick)
            {
                this.Pressed = false;
            }
        }

        [C1Category("Behavior")]
        [C1Description("InputButton.DialogResult", "The dialog-box result produced in a modal form by clicking the button.")]
        [DefaultValue(DialogResult.None)]
        public DialogResult DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public override string Text
        {
            get
            {
                return this.XInputButton.Text;
            }
            set
            {
                // Null is stored as the empty string, and TextChanged is raised only on a real
                // change. For example, assigning null while the text is already empty raises
                // nothing.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (this.Text != value)
                {
                    this.XInputButton.Text = value;
                    RaiseTextChanged();
                }
            }
        }

        [C1Category("Behavior")]
        [C1Description("InputButton.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the button.")]
        [DefaultValue(true)]
        public bool AutoEllipsis
        {
            get
            {
                return this.XInputButton.AutoEllipsis;
            }
            set
            {
                // The owning panel is invalidated only when the value actually changes and only
                // when the button sits on a panel.
                if (this.AutoEllipsis != value)
                {
                    this.XInputButton.AutoEllipsis = value;
                    GaldaZoPanel inputPanel = this.InputPanel;
                    if (inputPanel != null)
                    {
                        inputPanel.Invalidate();
                    }
                }
            }
        }

        [C1Category("Appearance")]
        [C1Description("InputButton.Image", "The image associated with the button.")]
        [DefaultValue(null)]
        [Bindable(true)]
        [Localizable(true)]
        public Image Image
        {
            get { return this.XInputButton.Image; }
            set { this.XInputButton.Image = value; }
        }

        /// <summary>
        /// A read-only view of the owning panel's ImageList, or null when the button is not on a
        /// panel. ImageIndex and ImageKey point to it through RelatedImageList for the designer's
        /// image pickers.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageList ImageList
        {
            get
            {
                if (this.InputPanel == null)
                {
                    return null;
                }
                return this.InputPanel.ImageList;
            }
        }

        [C1Category("Appearance")]
        [C1Description("InputButton.ImageIndex", "The index of the image in the ImageList.")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [RelatedImageList("ImageList")]
        [TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(-1)]
        [Localizable(true)]
        public int ImageIndex
        {
            get { return this.XInputButton.ImageIndex; }
            set { this.XInputButton.ImageIndex = value; }
        }

        [C1Category("Appearance")]
        [C1Description("InputButton.ImageKey", "The image key in the ImageList.")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [RelatedImageList("ImageList")]
        [TypeConverter(typeof(System.Windows.Forms.ImageKeyConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [Localizable(true)]
        public string ImageKey
        {
            get { return this.XInputButton.ImageKey; }
            // Null becomes the empty string, so the stored value matches the "" DefaultValue and
            // the empty default used by Load and Save.
            set { this.XInputButton.ImageKey = (value != null) ? value : string.Empty; }
        }

        [C1Category("Appearance")]
        [C1Description("InputButton.ImageSize", "The size of the image that will be displayed on the button.")]
        [DefaultValue(typeof(Size), "-1, -1")]
        [Localizable(true)]
        public Size ImageSize
        {
            get { return this.XInputButton.ImageSize; }
            set { this.XInputButton.ImageSize = value; }
        }

        [C1Category("Appearance")]
        [C1Description("InputButton.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property.")]
        [DefaultValue(InputImageAlignment.MiddleCenter)]
        [Localizable(true)]
        public InputImageAlignment ImageAlign
        {
            get { return this.XInputButton.ImageAlign; }
            set { this.XInputButton.ImageAlign = value; }
        }

        [C1Category("Appearance")]
        [C1Description("InputButton.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'.")]
        [DefaultValue(InputImageScaling.Scale)]
        [Localizable(true)]
        public InputImageScaling ImageScaling
        {
            get { return this.XInputButton.ImageScaling; }
            set { this.XInputButton.ImageScaling = value; }
        }

        /// <summary>
        /// This override and the DataSource, DataField and DisableOnNoData overrides below discard
        /// any assigned value, return the base value, and are hidden from the editor and property
        /// grid.
        /// </summary>
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override object BoundValue
        {
            get { return base.BoundValue; }
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override object DataSource 
        { 
            get { return base.DataSource; } 
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string DataField 
        { 
            get { return base.DataField; } 
            set { }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool DisableOnNoData 
        { 
            get { return base.DisableOnNoData; } 
            set { }
        }

        #endregion Properties

        #region Events

        [C1Description("InputButton.PressedChanged", "Fires when the Pressed property is changed.")]
        [C1Category("Action")]
        public event EventHandler PressedChanged;

        protected virtual void OnPressedChanged(EventArgs e)
        {
            if (PressedChanged != null)
            {
                PressedChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the PressedChanged event.
        /// </summary>
        internal void RaisePressedChanged()
        {
            // Nothing is raised once the component is disposed.
            if (!IsDisposed)
            {
                OnPressedChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Redeclared with new and hidden from browsing, along with the three events below. A
        /// handler added through an InputButton reference attaches to this declaration, not to the
        /// inherited event.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler DoubleClick;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BoundValueChanged;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ChangeCommitted;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ChangeCanceled;

        #endregion Events

        #region Public

        /// <summary>
        /// Generates a Click event for an InputButton, simulating a mouse click.
        /// </summary>
        public void PerformClick()
        {
            // The click is routed through the ButtonElement of the XInputButton rather than raised
            // directly here.
            this.XInputButton.ButtonElement.PerformClick();
        }

        #endregion

        #region Internal

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputButton;
        }

        /// <summary>
        /// Reports false for attaching binding events and for double-click support, in line with
        /// the disabled data members and the hidden DoubleClick event.
        /// </summary>
        internal override bool ShouldAttachBindingEvents
        {
            get { return false; }
        }

        internal override bool SupportDoubleClick
        {
            get { return false; }
        }

        internal XInputButton XInputButton
        {
            // Throws InvalidCastException if XInputElement holds anything other than the
            // XInputButton set by CreateElement.
            get { return (XInputButton)this.XInputElement; }
        }

        #endregion
    }
}
