using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.InputPanel.Descriptors;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Represents an element in the <see cref="GaldaZoPanel"/> control that shows an <see cref="Image"/> associated with a <b>InputImage</b> component.
	/// </summary>
	[DefaultEvent("DoubleClick")]
	public class InputImage : InputComponent
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="InputImage"/> class.
        /// </summary>
        public InputImage()
		{
		}

        /// <summary>
        /// The image element is created with TabStop off, and the TabStop override below ignores
        /// assignments, so this element never takes part in keyboard focus order.
        /// </summary>
        internal override void CreateElement()
        {
            this.XInputElement = new XInputImage(this);
            this.XInputElement.TabStop = false;
        }

        /// <summary>
        /// A new image element dropped from the designer starts with the library's default picture
        /// rather than an empty frame, so it is visible on the design surface.
        /// </summary>
        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            this.Image = InputUtil.GetDefaultImage();
        }

        internal override void Load(XmlNode node)
        {
            // TabStop, Text and Font are excluded because this element neither shows text nor
            // takes focus; the matching Save call passes the same flags so the two stay symmetric.
            this.LoadCommonProperties(node, ExcludedProperties.TabStop | ExcludedProperties.Text | ExcludedProperties.Font);
            // A missing or empty attribute means the value was the default when saved, because
            // Save omits defaults; the else branch restores TopLeft explicitly so a reused element
            // does not keep a stale alignment.
            string value = XmlUtil.Read(node, "imageAlign", string.Empty);
            if (value.Length > 0)
            {
                // Enum.Parse is case-sensitive here and throws on a name that is not an
                // InputImageAlignment member, so a hand-edited layout with an unknown value fails
                // the whole load.
                this.ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), value);
            }
            else
            {
                this.ImageAlign = InputImageAlignment.TopLeft;
            }
            // Same default-omission rule as imageAlign: an absent attribute maps back to Scale,
            // the value Save skips.
            value = XmlUtil.Read(node, "imageScaling", string.Empty);
            if (value.Length > 0)
            {
                this.ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), value);
            }
            else
            {
                this.ImageScaling = InputImageScaling.Scale;
            }
            // The image is read last, after alignment and scaling are set, so the element has its
            // final layout settings when the picture arrives.
            this.Image = XmlUtil.ReadImage(node, "image");
        }

        /// <summary>
        /// Defaults (TopLeft, Scale) are not written, keeping the XML short; Load must treat an
        /// absent attribute as exactly those defaults or a round trip would change the element.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            // Attributes must all be written before the image content and before WriteEndElement,
            // because XmlWriter cannot add attributes once child content has started.
            writer.WriteStartElement("image");
            this.SaveCommonProperties(writer, ExcludedProperties.TabStop | ExcludedProperties.Text | ExcludedProperties.Font);
            if (this.ImageAlign != InputImageAlignment.TopLeft)
            {
                writer.WriteAttributeString("imageAlign",  this.ImageAlign.ToString());
            }
            if (this.ImageScaling != InputImageScaling.Scale)
            {
                writer.WriteAttributeString("imageScaling", this.ImageScaling.ToString());
            }
            XmlUtil.WriteImage(writer, "image", this.Image);
            writer.WriteEndElement();
        }

		#region Public Properties

        /// <summary>
        /// Indicates the image associated with the <see cref="InputImage"/> component.
        /// </summary>
        /// <remarks>
        /// The size of the image is ignored by the <see cref="InputImage"/> component when the
        /// <see cref="InputImage.ImageScaling"/> property is set to <see cref="InputImageScaling.Scale"/>.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("InputImage.Image", "The image associated with the InputImage component.")]
        [DefaultValue(null)]
        [Bindable(true)]
        [Localizable(true)]
        public Image Image
        {
            get
            {
                return this.XInputImage.Image;
            }
            set
            {
                this.XInputImage.Image = value;
            }
        }

        /// <summary>
        /// Indicates how the image is aligned within the <see cref="InputImage"/> component.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputImage.ImageAlign", "Gets or sets how the image is aligned within the InputImage component.")]
        [DefaultValue(InputImageAlignment.TopLeft)]
        [Localizable(true)]
        public InputImageAlignment ImageAlign
        {
            get
            {
                return this.XInputImage.ImageAlign;
            }
            set
            {
                this.XInputImage.ImageAlign = value;
            }
        }

        /// <summary>
        /// Indicates how the image is sized within the <see cref="InputImage"/> component.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputImage.ImageScaling", "Specifies how the image is sized to fit within the InputImage component.")]
        [DefaultValue(InputImageScaling.Scale)]
        [Localizable(true)]
        public InputImageScaling ImageScaling
        {
            get
            {
                return this.XInputImage.ImageScaling;
            }
            set
            {
                this.XInputImage.ImageScaling = value;
            }
        }

        // Deprecated property.
        /// <summary>
        /// Use the <see cref="InputImage.ImageScaling"/> property instead.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use the InputImage.ImageScaling property instead.")]
        public PictureBoxSizeMode SizeMode
        {
            // Maps the newer scaling model back to the old PictureBox modes. Scale and Stretch map
            // directly; for Clip the result depends on size and alignment: no explicit width or
            // height reads as AutoSize, MiddleCenter as CenterImage, anything else as Normal.
            get
            {
                if (this.ImageScaling == InputImageScaling.Scale)
                    return PictureBoxSizeMode.Zoom;
                if (this.ImageScaling == InputImageScaling.Stretch)
                    return PictureBoxSizeMode.StretchImage;
                // This test comes before the alignment test, so a centered clipped image with no
                // stored size reads back as AutoSize, not CenterImage.
                if (!ShouldSerializeHeight() && !ShouldSerializeWidth())
                    return PictureBoxSizeMode.AutoSize;
                if (this.ImageAlign == InputImageAlignment.MiddleCenter)
                    return PictureBoxSizeMode.CenterImage;
                return PictureBoxSizeMode.Normal;
            }
            // Not a perfect inverse of the getter: Normal only sets Clip and leaves alignment as
            // it was, so a previously centered image reads back as CenterImage. Unlisted modes are
            // ignored.
            set
            {
                switch (value)
                {
                    case PictureBoxSizeMode.Normal:
                        this.ImageScaling = InputImageScaling.Clip;
                        break;
                    case PictureBoxSizeMode.StretchImage:
                        this.ImageScaling = InputImageScaling.Stretch;
                        break;
                    case PictureBoxSizeMode.Zoom:
                        this.ImageScaling = InputImageScaling.Scale;
                        break;
                    // AutoSize is expressed by clearing any explicit width and height, which the
                    // getter then detects through ShouldSerializeHeight/Width.
                    case PictureBoxSizeMode.AutoSize:
                        this.ImageScaling = InputImageScaling.Clip;
                        this.ResetHeight();
                        this.ResetWidth();
                        break;
                    case PictureBoxSizeMode.CenterImage:
                        this.ImageAlign = InputImageAlignment.MiddleCenter;
                        this.ImageScaling = InputImageScaling.Clip;
                        break;
                }
            }
        }

        /// <summary>
        /// Indicates the image currently bound to this <see cref="InputImage"/>, or (DBNull).Value if there is no image.
        /// </summary>
        public override object BoundValue
        {
            // Data binding expects DBNull rather than null for "no value", so a missing image is
            // reported as DBNull.Value.
            get
            {
                Image image = this.Image;
                if (image == null)
                {
                    return DBNull.Value;
                }
                return image;
            }
            // Null and DBNull both clear the image. Other non-Image values, such as a byte array
            // from a database column, are passed through ImageConverter.
            set
            {
                if (value == null)
                {
                    value = DBNull.Value;
                }
                if (value is DBNull)
                {
                    this.Image = null;
                    return;
                }
                if (!(value is Image))
                {
                    // Conversion errors are swallowed; when conversion fails or yields no Image,
                    // the "as Image" below gives null and the image is cleared instead of throwing
                    // into the binding code.
                    try
                    {
                        ImageConverter converter = new ImageConverter();
                        Image image = converter.ConvertFrom(value) as Image;
                        if (image != null)
                        {
                            value = image;
                        }
                    }
                    catch
                    {
                    }
                }
                this.Image = value as Image;
            }
        }

        #endregion Public Properties

        #region Design-time properties

        /// <summary>
        /// Indicates whether an element in the GaldaZoPanel control  can loose input focus to another element using arrow keys.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool TabStop
        {
            // The text-, font-, colour- and focus-related overrides in this region ignore
            // assignments and are hidden from the designer and serializer because an image element
            // does not use them.
            get { return base.TabStop; }
            set { }
        }

        /// <summary>
        /// Indicates the current text for this <see cref="InputComponent"/>.
        /// </summary>
        [Bindable(BindableSupport.No, BindingDirection.OneWay)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Localizable(false)]
        public override string Text
        {
            get { return base.Text; }
            set { }
        }

        /// <summary>
        /// Indicates the font used to display the text of this element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Localizable(false)]
        public Font Font
        {
            get { return base.Font; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value specifying whether this element should consider its font descender when calculating the space allocated for its text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Localizable(false)]
        public override bool FontPadding
        {
            get { return base.FontPadding; }
            set { }
        }
        
        /// <summary>
        /// Indicates the foreground color of the element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Color ForeColor
        {
            get { return base.ForeColor; }
            set { }
        }

        #endregion Design-time properties

        #region Public Events

        /// <summary>
        /// Fires when the current <see cref="Image"/> changes.
        /// </summary>
        [C1Category("Action")]
        [C1Description("InputImage.ImageChanged", "Fires when the current Image changes.")]
        public event EventHandler ImageChanged;

        /// <summary>
        /// Raises the <see cref="ImageChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnImageChanged(EventArgs e)
        {
            if (this.ImageChanged != null)
            {
                this.ImageChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ImageChanged"/> event.
        /// </summary>
        internal void RaiseImageChanged()
        {
            // Change notifications are dropped after disposal so handlers never see a disposed
            // element.
            if (IsDisposed)
            {
                return;
            }
            this.OnImageChanged(EventArgs.Empty);
            // An image change is also a bound-value change, so bindings hear about it after the
            // ImageChanged handlers run.
            this.RaiseBoundValueChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fires when the <see cref="ImageAlign"/> property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputImage.ImageAlignChanged", "Fires when the ImageAlign property changes.")]
        public event EventHandler ImageAlignChanged;

        /// <summary>
        /// Raises the <see cref="ImageAlignChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnImageAlignChanged(EventArgs e)
        {
            if (this.ImageAlignChanged != null)
            {
                this.ImageAlignChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ImageAlignChanged"/> event.
        /// </summary>
        internal void RaiseImageAlignChanged()
        {
            if (IsDisposed)
            {
                return;
            }
            this.OnImageAlignChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fires when the <see cref="ImageScaling"/> property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputImage.ImageScalingChanged", "Fires when the ImageScaling property changes.")]
        public event EventHandler ImageScalingChanged;

        /// <summary>
        /// Raises the <see cref="ImageScalingChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnImageScalingChanged(EventArgs e)
        {
            if (this.ImageScalingChanged != null)
            {
                this.ImageScalingChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ImageScalingChanged"/> event.
        /// </summary>
        internal void RaiseImageScalingChanged()
        {
            if (IsDisposed)
            {
                return;
            }
            this.OnImageScalingChanged(EventArgs.Empty);
        }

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
        /// Fires when the <see cref="InputComponent.Text"/> property value changes.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler TextChanged;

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
            return NewItemType.InputImage;
        }

        /// <summary>
        /// Default padding is 2 pixels on every side.
        /// </summary>
        protected override Padding DefaultPadding
        {
            get { return new Padding(2); }
        }

        /// <summary>
        /// XInputElement is always an XInputImage for this class, because CreateElement assigns
        /// one; the cast relies on that.
        /// </summary>
        private XInputImage XInputImage
        {
            get
            {
                return (XInputImage)this.XInputElement;
            }
        }
    }
}
