using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Win.C1Ribbon.Localization;
using C1.Framework;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents an item that hosts a Windows Forms control on a RibbonPanel, RibbonGroup,
	/// or other ribbon container.
	/// </summary>
	public class RibbonControlHost : RibbonItem
	{
		/// <summary>
		/// Initializes a new instance of the C1.Win.C1Ribbon.RibbonControlHost
		/// class.
		/// </summary>
		public RibbonControlHost()
			: this(new Control())
		{
		}

		/// <summary>
		/// Initializes a new instance of the C1.Win.C1Ribbon.RibbonControlHost.
		/// class and sets it hosted control.
		/// </summary>
		public RibbonControlHost(Control control)
		{
			// The hosted control is dereferenced right after this check, so a null control is
			// rejected here rather than failing later with a less useful error.
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			// XRibbonControlHost casts _xElement, so the element must already exist when this body
			// runs. The control is stored before events are subscribed so that handlers reading
			// this.Control see the hosted instance.
			this.XRibbonControlHost.Control = control;

			// Handlers are attached through the virtual hook, so a subclass override runs here,
			// before the subclass constructor body has run.
			this.RaiseOnSubscribeControlEvents(control);

			//Always set TabStop to false.
			control.TabStop = false;
		}

		internal override void CreateElement()
		{
			_xElement = new XRibbonControlHost(this);
		}


		internal override void CreateSharedItem()
		{
			// The shared item wraps the element created by CreateElement, so it must be created
			// after that element exists.
			_sharedItem = new SharedItem(this.XRibbonElement);
		}

		internal override RibbonItem Clone()
		{
			return null;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ControlHost;
		}

		internal override string GetTextLabel()
		{
			return this.Control.Text;
		}

		#region serialization
		/// <summary>
		/// Returns name of corresponding node where properties of this item saved.
		/// </summary>
		[
		Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		public virtual string ControlHostNodeName
		{
			get
			{
				// An empty name turns Save into a no-op. A subclass must return a non-empty
				// element name for its settings to be written at all.
				return string.Empty;
			}
		}

		/// <summary>
		/// Loads control specific properties
		/// </summary>
		/// <param name="node"></param>
		protected virtual void LoadControlHostProperties(XmlNode node)
		{
			// make sure Tag will be null if doesn't exists in file
			string tag = C1.Framework.XmlUtil.Read(node, "tag", string.Empty);
			// Only a non-empty tag is assigned. A missing or empty attribute leaves Tag as it was,
			// so a Tag that is null stays null.
			if (tag.Length > 0)
			{
				this.Tag = tag;
			}
			this.ToolTip = C1.Framework.XmlUtil.Read(node, "toolTip", string.Empty);
			this.Description = C1.Framework.XmlUtil.Read(node, "description", string.Empty);

			this.Visible = C1.Framework.XmlUtil.Read(node, "visible", true);
			this.Enabled = C1.Framework.XmlUtil.Read(node, "enabled", true);
			this.CausesValidation = C1.Framework.XmlUtil.Read(node, "causesValidation", true);
			this.Text = C1.Framework.XmlUtil.Read(node, "text", string.Empty);

			string value = C1.Framework.XmlUtil.Read(node, "rightToLeft", string.Empty);
			if (value.Length > 0)
			{
				// Enum.Parse throws on an unknown name. A missing attribute keeps the current
				// value instead of resetting it.
				this.RightToLeft = (System.Windows.Forms.RightToLeft)Enum.Parse(typeof(System.Windows.Forms.RightToLeft), value);
			}

			value = C1.Framework.XmlUtil.Read(node, "width", string.Empty);
			if (value.Length > 0)
			{
				// int.Parse throws on non-numeric text. The value goes through the Width setter,
				// so a positive number is scaled again on load.
				this.Width = int.Parse(value);
			}

			value = C1.Framework.XmlUtil.Read(node, "height", string.Empty);
			if (value.Length > 0)
			{
				// The value goes through the Height setter, so a positive number is scaled on
				// load. An absent attribute keeps the automatic or current height.
				this.Height = int.Parse(value);
			}

			value = C1.Framework.XmlUtil.Read(node, "font", string.Empty);
			if (value.Length > 0)
			{
				System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
				// The invariant culture is used on both save and load, so a file written under one
				// culture's number format reads back the same under another.
				this.Font = (Font)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
			}

			value = C1.Framework.XmlUtil.Read(node, "foreColor0x", string.Empty);
			if (value.Length > 0)
			{
				// AllowHexSpecifier reads all eight hex digits into an int, high bit included, so
				// "FFFF0000" comes back as -65536. That is opaque red again, and the save format
				// round-trips. Text that is not hex throws a FormatException.
				this.ForeColor = Color.FromArgb(int.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier));
			}

			value = C1.Framework.XmlUtil.Read(node, "backColor0x", string.Empty);
			if (value.Length > 0)
			{
				// Same hex round-trip as foreColor0x. A value written by ToString("X8") parses
				// back to the same ARGB value.
				this.BackColor = Color.FromArgb(int.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier));
			}

			value = C1.Framework.XmlUtil.Read(node, "backgroundImageLayout", string.Empty);
			if (value.Length > 0)
			{
				// A missing attribute leaves the layout unchanged. Save omits Tile, which is the
				// declared default.
				this.BackgroundImageLayout = (System.Windows.Forms.ImageLayout)Enum.Parse(typeof(System.Windows.Forms.ImageLayout), value);
			}
			// BackgroundImage is assigned unconditionally, unlike the other settings, so whatever
			// ReadImage returns for a node without the attribute replaces the current image.
			this.BackgroundImage = C1.Framework.XmlUtil.ReadImage(node, "backgroundImage");
		}

		/// <summary>
		/// Saves control specific properties
		/// </summary>
		/// <param name="writer"></param>
		protected virtual void SaveControlHostProperties(XmlWriter writer)
		{
			// don't save anything if Tag is null (not string)
			if (this.Tag is string)
			{
				C1.Framework.XmlUtil.Write(writer, "tag", (string)this.Tag, string.Empty);
			}
			C1.Framework.XmlUtil.Write(writer, "toolTip", this.ToolTip, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "description", this.Description, string.Empty);

			C1.Framework.XmlUtil.Write(writer, "visible", this.Visible, true);
			C1.Framework.XmlUtil.Write(writer, "enabled", this.Enabled, true);
			C1.Framework.XmlUtil.Write(writer, "causesValidation", this.CausesValidation, true);

			C1.Framework.XmlUtil.Write(writer, "text", this.Text, string.Empty);

			if (this.ShouldSerializeRightToLeft())
			{
				writer.WriteAttributeString("rightToLeft", this.RightToLeft.ToString());
			}
			// Width is written only when it is fixed. On load, a missing attribute leaves the
			// width as it is instead of forcing it to -1.
			if (!this.HostElement.AutoWidth)
			{
				writer.WriteAttributeString("width", this.Width.ToString());
			}
			if (!this.HostElement.AutoHeight)
			{
				writer.WriteAttributeString("height", this.Height.ToString());
			}

			if (this.ShouldSerializeFont())
			{
				string strFont;
				System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
				// This must stay in the invariant culture to match the parse in
				// LoadControlHostProperties.
				strFont = converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Font);
				writer.WriteAttributeString("font", strFont);
			}
			if (this.ShouldSerializeForeColor())
			{
				// ToArgb returns a signed int, and "X8" writes all 32 bits as hex. For example,
				// opaque red is -65536 and is written as FFFF0000.
				writer.WriteAttributeString("foreColor0x", this.ForeColor.ToArgb().ToString("X8"));
			}
			if (this.ShouldSerializeBackColor())
			{
				writer.WriteAttributeString("backColor0x", this.BackColor.ToArgb().ToString("X8"));
			}
			// Tile matches the DefaultValue on BackgroundImageLayout, so only non-default layouts
			// are written.
			if (this.BackgroundImageLayout != ImageLayout.Tile)
			{
				writer.WriteAttributeString("backgroundImageLayout", this.BackgroundImageLayout.ToString());
			}
			if (this.BackgroundImage != null)
			{
				C1.Framework.XmlUtil.WriteImage(writer, "backgroundImage", this.BackgroundImage);
			}
		}

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			// Load does not check the node name. It reads the attributes straight from the node it
			// is given.
			this.LoadControlHostProperties(node);
		}

		internal override void Save(XmlWriter writer)
		{
			string nodeName = ControlHostNodeName;
			// Nothing is written when the node name is empty, not even the id.
			if (!string.IsNullOrEmpty(nodeName))
			{
				writer.WriteStartElement(nodeName);
				// The id is written before the other attributes, inside the same element.
				C1.Framework.XmlUtil.Write(writer, "id", this.Name, string.Empty);
				this.SaveControlHostProperties(writer);
				writer.WriteEndElement();
			}
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets the control object that this element is representing.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Control Control
		{
			get
			{
				return this.XRibbonControlHost.Control;
			}
		}

		/// <summary>
		/// Gets or sets the height of the hosted control.
		/// </summary>
		[
		C1Category("Layout"), 
		C1Description("RibbonControlHost.Height", "Gets or sets the height of the hosted control.")
		]
		[DefaultValue(-1)]
		public int Height
		{
			get
			{
				// -1 is the marker for automatic height; any other value is unscaled back to
				// logical units. The setter scales positive values, so reading back a positive
				// value returns roughly what was set.
				return this.HostElement.AutoHeight ? -1 : Util.Unscale(this.HostElement.Height);
			}
			set
			{
				// Only positive sizes are scaled. 0 and -1 reach the element unchanged, so the -1
				// "automatic" marker is never scaled.
				if (value > 0)
				{
					value = Util.Scale(value);
				}
				this.HostElement.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the hosted control.
		/// </summary>
		[
		C1Category("Layout"), 
		C1Description("RibbonControlHost.Width", "Gets or sets the width of the hosted control.")
		]
		[DefaultValue(-1)]
		public int Width
		{
			get
			{
				// Same rule as Height: -1 means automatic width, and any other value is unscaled.
				return this.HostElement.AutoWidth ? -1 : Util.Unscale(this.HostElement.Width);
			}
			set
			{
				// Only positive widths are scaled, so 0 and -1 pass through unchanged.
				if (value > 0)
				{
					value = Util.Scale(value);
				}
				this.HostElement.Width = value;
			}
		}
		
		#region Appearance
		/// <summary>
		/// Gets or sets the background color of the hosted control.
		/// </summary>
		[
		C1Category("Appearance"), 
		C1Description("RibbonControlHost.BackColor", "The background color of the hosted control.")
		]
		public virtual Color BackColor
		{
			get
			{
				return this.Control.BackColor;
			}
			set
			{
				this.Control.BackColor = value;
			}
		}

		/// <summary>
		/// Determines whether to persist the BackColor property.
		/// </summary>
		/// <returns>true if the BackColor property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeBackColor()
		{
			Control parentCtrl = OwnerControl;
			// BackColor counts as non-default only when it differs from the owner control's color.
			// Without an owner, it is compared with the standard control default.
			return !this.BackColor.Equals(parentCtrl != null ? parentCtrl.BackColor : Control.DefaultBackColor);
		}

		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		protected virtual void ResetBackColor()
		{
			this.Control.ResetBackColor();
		}

		/// <summary>
		/// Gets or sets the background image used for the hosted control.
		/// </summary>
		[
		C1Category("Appearance"), 
		C1Description("RibbonControlHost.BackgroundImage", "The background image used for the hosted control."),
		DefaultValue(null),
		Localizable(true),
		]
		public virtual System.Drawing.Image BackgroundImage
		{
			get
			{
				return this.Control.BackgroundImage;
			}
			set
			{
				this.Control.BackgroundImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image layout used for the hosted control.
		/// </summary>
		[
		C1Category("Appearance"), 
		C1Description("RibbonControlHost.BackgroundImageLayout", "The background image layout used for the hosted control."),
		DefaultValue(ImageLayout.Tile),
		Localizable(true),
		]
		public virtual ImageLayout BackgroundImageLayout
		{
			get
			{
				return this.Control.BackgroundImageLayout;
			}
			set
			{
				this.Control.BackgroundImageLayout = value;
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of the hosted control, which 
		/// is used to display text.
		/// </summary>
		[
		C1Category("Appearance"), 
		C1Description("RibbonControlHost.ForeColor", "The foreground color of the hosted control, which is used to display text.")
		]
		public virtual Color ForeColor
		{
			get
			{
				return this.Control.ForeColor;
			}
			set
			{
				this.Control.ForeColor = value;
			}
		}

		/// <summary>
		/// Determines whether to persist the ForeColor property.
		/// </summary>
		/// <returns>true if the ForeColor property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeForeColor()
		{
			Control parentCtrl = OwnerControl;
			// ForeColor uses the same owner-relative rule as BackColor.
			return !this.ForeColor.Equals(parentCtrl != null ? parentCtrl.ForeColor : Control.DefaultForeColor);
		}

		/// <summary>
		/// Resets the ForeColor property to its default value.
		/// </summary>
		protected virtual void ResetForeColor()
		{
			this.Control.ResetForeColor();
		}
		#endregion

		#region focus
		/// <summary>
		/// Gets or sets a value indicating whether the hosted control raises validation events.
		/// </summary>
		[
		C1Category("Focus"), 
		C1Description("RibbonControlHost.CausesValidation", "Indicates whether the hosted control raises validation events."),
		DefaultValue(true)
		]
		public bool CausesValidation
		{
			get
			{
				return this.Control.CausesValidation;
			}
			set
			{
				this.Control.CausesValidation = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the user can give the focus to this control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool CanFocus
		{
			get
			{
				return this.Control.CanFocus;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the control can be selected.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool CanSelect
		{
			get
			{
				return this.Control.CanSelect;
			}
		}

		/// <summary>
		/// Gets a value indicating whether an element has focus.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		] 
		public virtual bool Focused
		{
			get
			{
				return this.Control.Focused;
			}
		}
		#endregion

		#region font
		/// <summary>
		/// Gets or sets the font used to display text in the hosted control.
		/// </summary>
		[
		C1Category("Appearance"), 
		C1Description("RibbonControlHost.Font", "The font used to display text in the hosted control.")
		]
		public virtual Font Font
		{
			get
			{
				return this.Control.Font;
			}
			set
			{
				this.Control.Font = value;
			}
		}

		/// <summary>
		/// Determines whether to persist the Font property.
		/// </summary>
		/// <returns>true if the Font property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeFont()
		{
			Control parentCtrl = OwnerControl;
			// Font is compared with the owner's font, or with the standard default font when there
			// is no owner.
			return !this.Font.Equals(parentCtrl != null ? parentCtrl.Font : Control.DefaultFont);
		}

		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		protected virtual void ResetFont()
		{
			this.Control.ResetFont();
		}
		#endregion

		#region RTL
		/// <summary>
		/// Gets or sets a value indicating whether the hosted control should 
		/// draw right-to-left for RTL languages.
		/// </summary>
		[
		C1Category("Appearance"), 
		C1Description("RibbonControlHost.RightToLeft", "Indicates whether the hosted control should draw right-to-left for RTL languages.")
		]
		public virtual RightToLeft RightToLeft
		{
			get
			{
				return this.Control.RightToLeft;
			}
			set
			{
				this.Control.RightToLeft = value;
			}
		}

		/// <summary>
		/// Determines whether to persist the RightToLeft property.
		/// </summary>
		/// <returns>true if the RightToLeft property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeRightToLeft()
		{
			Control parentCtrl = OwnerControl;
			// The literal 0 converts to RightToLeft.No. That is the baseline when there is no
			// owner control.
			return !this.RightToLeft.Equals(parentCtrl != null ? parentCtrl.RightToLeft : 0);
		}

		/// <summary>
		/// Resets the RightToLeft property to its default value.
		/// </summary>
		protected virtual void ResetRightToLeft()
		{
			this.Control.ResetRightToLeft();
		}
		#endregion

		#region text
		/// <summary>
		/// Gets or sets the text associated with the hosted control.
		/// </summary>
		[
		
		C1Category("Appearance"), 
		C1Description("RibbonControlHost.Text", "Gets or sets the text associated with the hosted control."),
		DefaultValue(""),
		Localizable(true),
		]
		public virtual string Text
		{
			get
			{
				return this.Control.Text;
			}
			set
			{
				this.Control.Text = value;
			}
		}
		#endregion

		#region unused properties
		/// <summary>
		/// Gets or sets font padding.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public new FontPadding FontPadding
		{
			get
			{
				// This property is not applied to a hosted control. The getter returns a constant
				// and the setter ignores the value.
				return FontPadding.Inherit;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the foreground color used to display text when item is disabled.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public new Color ForeColorDisabled
		{
			get
			{
				// This property is not applied. Reads always return Transparent, and writes are
				// ignored.
				return Color.Transparent;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the foreground color used to display text inside RibbonGroup.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Color ForeColorInner
		{
			get
			{
				return Color.Transparent;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the foreground color used to display text inside RibbonButton of type RibbonButtonStyle.MenuItem and RibbonCheckBox of type RibbonCheckBoxStyle.MenuItem.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Color ForeColorMenuItem
		{
			get
			{
				return Color.Transparent;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the foreground color used to display text inside RibbonPanel.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Color ForeColorOuter
		{
			get
			{
				return Color.Transparent;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the foreground color used to display text inside RibbonComboBox and RibbonTextBox.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Color ForeColorTextBox
		{
			get
			{
				return Color.Transparent;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the image should be flipped for RTL 
		/// languages.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override bool FlipImageRtl
		{
			get
			{
				// Images are not drawn for a hosted control, so the image-related overrides return
				// fixed values and ignore assignment.
				return false;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether image should be scaled.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override bool AllowImageScaling
		{
			get
			{
				return false;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the small image displayed on the control when the Ribbon's Size property
		/// is set to RibbonSizeMode.Compact.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override System.Drawing.Image SmallImage
		{
			get
			{
				return null;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the index number of the small image to use
		/// when the hosted control's image is displayed.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override int SmallImageIndex
		{
			get
			{
				// -1 means no image index. Assignment has no effect.
				return -1;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the small image key to use when the image is displayed.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override string SmallImageKey
		{
			get
			{
				return string.Empty;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the large image displayed on the hosted control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override System.Drawing.Image LargeImage
		{
			get
			{
				return null;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the index number of the large image displayed on the hosted control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override int LargeImageIndex
		{
			get
			{
				return -1;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets the large image key displayed on the hosted control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override string LargeImageKey
		{
			get
			{
				return string.Empty;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets one of the TextImageRelation values.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override TextImageRelation TextImageRelation
		{
			get
			{
				return TextImageRelation.Automatic;
			}
			set
			{
				// don't need
			}
		}

		/// <summary>
		/// Gets or sets one of the SupportedGroupSizing values.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override SupportedGroupSizing SupportedGroupSizing
		{
			get
			{
				// The hosted item reports Any for every group size, and setting it does nothing.
				return SupportedGroupSizing.Any;
			}
			set
			{
				// don't need
			}
		}
		#endregion

		#endregion
		#region methods
		/// <summary>
		/// Sets the input focus to the hosted control.
		/// </summary>
		/// <returns>true if the input focus request was successful; otherwise false.</returns>
		public bool Focus()
		{
			// This returns the hosted control's own focus result. Because TabStop was cleared in
			// the constructor, tab navigation does not reach the control.
			return this.Control.Focus();
		}

		/// <summary>
		/// Subscribes hosted control's events.
		/// </summary>
		/// <param name="control">Hosted control.</param>
		protected virtual void OnSubscribeControlEvents(Control control)
		{
			// Every handler attached here must be removed in OnUnsubscribeControlEvents. Otherwise
			// the control keeps this item reachable and keeps calling it.
			control.Click += new System.EventHandler(this.HandleClick);
			control.BackColorChanged += new System.EventHandler(this.HandleBackColorChanged);
			control.DoubleClick += new System.EventHandler(this.HandleDoubleClick);
			control.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleDragDrop);
			control.DragEnter += new System.Windows.Forms.DragEventHandler(this.HandleDragEnter);
			control.DragLeave += new System.EventHandler(this.HandleDragLeave);
			control.DragOver += new System.Windows.Forms.DragEventHandler(this.HandleDragOver);
			control.Enter += new System.EventHandler(this.HandleEnter);
			control.EnabledChanged += new System.EventHandler(this.HandleEnabledChanged);
			control.ForeColorChanged += new System.EventHandler(this.HandleForeColorChanged);
			control.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.HandleGiveFeedback);
			control.GotFocus += new System.EventHandler(this.HandleGotFocus);
			control.Leave += new System.EventHandler(this.HandleLeave);
			control.LostFocus += new System.EventHandler(this.HandleLostFocus);
			control.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
			control.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleKeyPress);
			control.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HandleKeyUp);
			control.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HandleMouseDown);
			control.MouseEnter += new System.EventHandler(this.HandleMouseEnter);
			control.MouseHover += new System.EventHandler(this.HandleMouseHover);
			control.MouseLeave += new System.EventHandler(this.HandleMouseLeave);
			control.MouseMove += new System.Windows.Forms.MouseEventHandler(this.HandleMouseMove);
			control.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HandleMouseUp);
			control.Paint += new System.Windows.Forms.PaintEventHandler(this.HandlePaint);
			control.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.HandleQueryContinueDrag);
			control.Resize += new System.EventHandler(this.HandleResize);
			control.RightToLeftChanged += new System.EventHandler(this.HandleRightToLeftChanged);
			control.TextChanged += new System.EventHandler(this.HandleTextChanged);
			control.VisibleChanged += new System.EventHandler(this.HandleVisibleChanged);
			control.Validating += new System.ComponentModel.CancelEventHandler(this.HandleValidating);
			control.Validated += new System.EventHandler(this.HandleValidated);
		}

		/// <summary>
		/// Unsubscribes hosted control's events.
		/// </summary>
		/// <param name="control">Hosted control.</param>
		protected virtual void OnUnsubscribeControlEvents(Control control)
		{
			// Removal works with new delegate instances because delegates compare equal when they
			// have the same target and method. An override must remove exactly what its subscribe
			// override added.
			control.Click -= new System.EventHandler(this.HandleClick);
			control.BackColorChanged -= new System.EventHandler(this.HandleBackColorChanged);
			control.DoubleClick -= new System.EventHandler(this.HandleDoubleClick);
			control.DragDrop -= new System.Windows.Forms.DragEventHandler(this.HandleDragDrop);
			control.DragEnter -= new System.Windows.Forms.DragEventHandler(this.HandleDragEnter);
			control.DragLeave -= new System.EventHandler(this.HandleDragLeave);
			control.DragOver -= new System.Windows.Forms.DragEventHandler(this.HandleDragOver);
			control.Enter -= new System.EventHandler(this.HandleEnter);
			control.EnabledChanged -= new System.EventHandler(this.HandleEnabledChanged);
			control.ForeColorChanged -= new System.EventHandler(this.HandleForeColorChanged);
			control.GiveFeedback -= new System.Windows.Forms.GiveFeedbackEventHandler(this.HandleGiveFeedback);
			control.GotFocus -= new System.EventHandler(this.HandleGotFocus);
			control.Leave -= new System.EventHandler(this.HandleLeave);
			control.LostFocus -= new System.EventHandler(this.HandleLostFocus);
			control.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
			control.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.HandleKeyPress);
			control.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.HandleKeyUp);
			control.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.HandleMouseDown);
			control.MouseEnter -= new System.EventHandler(this.HandleMouseEnter);
			control.MouseHover -= new System.EventHandler(this.HandleMouseHover);
			control.MouseLeave -= new System.EventHandler(this.HandleMouseLeave);
			control.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.HandleMouseMove);
			control.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.HandleMouseUp);
			control.Paint -= new System.Windows.Forms.PaintEventHandler(this.HandlePaint);
			control.QueryContinueDrag -= new System.Windows.Forms.QueryContinueDragEventHandler(this.HandleQueryContinueDrag);
			control.Resize -= new System.EventHandler(this.HandleResize);
			control.RightToLeftChanged -= new System.EventHandler(this.HandleRightToLeftChanged);
			control.TextChanged -= new System.EventHandler(this.HandleTextChanged);
			control.VisibleChanged -= new System.EventHandler(this.HandleVisibleChanged);
			control.Validating -= new System.ComponentModel.CancelEventHandler(this.HandleValidating);
			control.Validated -= new System.EventHandler(this.HandleValidated);
		}
		#endregion

		#region  events

		/// <summary>
		/// Occurs when the element is validating.
		/// </summary>
		[
		C1Category("Focus"),
		C1Description("RibbonControlHost.Validating", "Fires to validate the contents of the hosted control before it loses focus.")
		]
		public new event System.ComponentModel.CancelEventHandler Validating;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.Validating event.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		protected virtual void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			if (Validating != null)
			{
				// Handlers receive this item as sender, not the hosted control.
				Validating(this, e);
			}
		}

		/// <summary>
		/// Occurs when the element is validated.
		/// </summary>
		[
		C1Category("Focus"),
		C1Description("RibbonControlHost.Validated", "Fires after the contents of the hosted control have been validated.")
		]
		public new event System.EventHandler Validated;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.Validated event.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		protected virtual void OnValidated(System.EventArgs e)
		{
			if (this.Validated != null)
			{
				this.Validated(this, e);
			}
		}

		/// <summary>
		/// Occurs when a key is pressed while the hosted control has focus.
		/// </summary>
		[
		C1Category("Key"), 
		C1Description("RibbonControlHost.KeyDown", "Fires when a key is pressed while the hosted control has focus.")
		]
		public new event KeyEventHandler KeyDown;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.KeyDown event.
		/// </summary>
		/// <param name="e">A KeyEventArgs instance that contains the event data.</param>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			if (KeyDown != null)
				KeyDown(this, e);
		}

		/// <summary>
		/// Occurs when a key is pressed while the hosted control has focus.
		/// </summary>
		[
		C1Category("Key"), 
		C1Description("RibbonControlHost.KeyPress", "Fires when a key is pressed while the hosted control has focus.")
		]
		public new event KeyPressEventHandler KeyPress;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.KeyPress event.
		/// </summary>
		/// <param name="e">A KeyPressEventArgs instance that contains the event data.</param>
		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			if (KeyPress != null)
				KeyPress(this, e);
		}

		/// <summary>
		/// Occurs when a key is released while the hosted control has focus.
		/// </summary>
		[
		C1Category("Key"), 
		C1Description("RibbonControlHost.KeyUp", "Fires when a key is released while the hosted control has focus.")
		]
		public new event KeyEventHandler KeyUp;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.KeyUp event.
		/// </summary>
		/// <param name="e">A KeyEventArgs instance that contains the event data.</param>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			if (KeyUp != null)
				KeyUp(this, e);
		}

		/// <summary>
		/// Occurs when the hosted control receives the focus.
		/// </summary>
		[
		C1Category("Focus"), 
		C1Description("RibbonControlHost.GotFocus", "Fires when the hosted control receives the focus.")
		]
		public new event System.EventHandler GotFocus;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.GotFocus event.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		protected virtual void OnGotFocus(EventArgs e)
		{
			if (GotFocus != null)
				GotFocus(this, e);
		}

		/// <summary>
		/// Occurs when the hosted control loses the focus.
		/// </summary>
		[
		C1Category("Focus"), 
		C1Description("RibbonControlHost.LostFocus", "Fires when the hosted control loses the focus.")
		]
		public new event System.EventHandler LostFocus;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.LostFocus event.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		protected virtual void OnLostFocus(EventArgs e)
		{
			if (LostFocus != null)
				LostFocus(this, e);
		}

		/// <summary>
		/// Occurs when the hosted control is clicked.
		/// </summary>
		[
		C1Category("Action"), 
		C1Description("RibbonControlHost.Click", "Fires when the hosted control is clicked.")
		]
		public new event System.EventHandler Click;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.Click event.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		/// <summary>
		/// Occurs when the hosted control is double-clicked.
		/// </summary>
		[
		C1Category("Action"), 
		C1Description("RibbonControlHost.DoubleClick", "Fires when the hosted control is double-clicked.")
		]
		public new event System.EventHandler DoubleClick;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.DoubleClick event.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		protected virtual void OnDoubleClick(EventArgs e)
		{
			if (DoubleClick != null)
				DoubleClick(this, e);
		}

		/// <summary>
		/// Occurs when the value of the Text property changes.
		/// </summary>
		[
		C1Category("PropertyChanged", "Property Changed"), 
		C1Description("RibbonControlHost.TextChanged", "Fires when the value of the Text property changes.")
		]
		public new event System.EventHandler TextChanged;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.TextChanged event.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		protected virtual void OnTextChanged(EventArgs e)
		{
			if (TextChanged != null)
				TextChanged(this, e);
		}

		/// <summary>
		/// Occurs when the user presses a mouse button on the hosted control.
		/// </summary>
		[
		C1Category("Mouse"), 
		C1Description("RibbonControlHost.MouseDown", "Fires when the user presses a mouse button on the hosted control.")
		]
		public new event MouseEventHandler MouseDown;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.MouseDown event.
		/// </summary>
		/// <param name="e">A MouseEventArgs instance that contains the event data.</param>
		protected virtual void OnMouseDown(MouseEventArgs e)
		{
			if (MouseDown != null)
				MouseDown(this, e);
		}

		/// <summary>
		/// Occurs when the user moves the mouse over the hosted control.
		/// </summary>
		[
		C1Category("Mouse"), 
		C1Description("RibbonControlHost.MouseMove", "Fires when the user moves the mouse over the hosted control.")
		]
		public new event MouseEventHandler MouseMove;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.MouseMove event.
		/// </summary>
		/// <param name="e">A MouseEventArgs instance that contains the event data.</param>
		protected virtual void OnMouseMove(MouseEventArgs e)
		{
			if (MouseMove != null)
				MouseMove(this, e);
		}

		/// <summary>
		/// Occurs when the user releases a mouse button over the hosted control.
		/// </summary>
		[
		C1Category("Mouse"), 
		C1Description("RibbonControlHost.MouseUp", "Fires when the user releases a mouse button over the hosted control.")
		]
		public new event MouseEventHandler MouseUp;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.MouseUp event.
		/// </summary>
		/// <param name="e">A MouseEventArgs instance that contains the event data.</param>
		protected virtual void OnMouseUp(MouseEventArgs e)
		{
			if (MouseUp != null)
				MouseUp(this, e);
		}

		/// <summary>
		/// Occurs when the hosted control is resized.
		/// </summary>
		[
		C1Category("Layout"), 
		C1Description("RibbonControlHost.Resize", "Fires when the hosted control is resized.")
		]
		public new event System.EventHandler Resize;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.Resize event.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		protected virtual void OnResize(EventArgs e)
		{
			if (Resize != null)
				Resize(this, e);
		}

		/// <summary>
		/// Occurs when the value of the BackColor property changes.
		/// </summary>
		[
		C1Category("PropertyChanged", "Property Changed"), 
		C1Description("RibbonControlHost.BackColorChanged", "Fires when the value of the BackColor property changes.")
		]
		public event EventHandler BackColorChanged;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.BackColorChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnBackColorChanged(EventArgs e)
		{
			if (BackColorChanged != null)
				BackColorChanged(this, e);
		}

		/// <summary>
		/// Occurs when the value of the ForeColor property changes.
		/// </summary>
		[
		C1Category("PropertyChanged", "Property Changed"), 
		C1Description("RibbonControlHost.ForeColorChanged", "Fires when the value of the ForeColor property changes.")
		]
		public event EventHandler ForeColorChanged;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.ForeColorChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnForeColorChanged(EventArgs e)
		{
			if (ForeColorChanged != null)
				ForeColorChanged(this, e);
		}

		/// <summary>
		/// Occurs when the value of the RightToLeft property changes.
		/// </summary>
		[
		C1Category("PropertyChanged", "Property Changed"), 
		C1Description("RibbonControlHost.RightToLeftChanged", "Fires when the value of the RightToLeft property changes.")
		]
		public event System.EventHandler RightToLeftChanged;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.RightToLeftChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnRightToLeftChanged(EventArgs e)
		{
			if (RightToLeftChanged != null)
				RightToLeftChanged(this, e);
		}

		/// <summary>
		/// Occurs when the hosted control is entered.
		/// </summary>
		[
		C1Category("Focus"), 
		C1Description("RibbonControlHost.Enter", "Fires when the hosted control is entered.")
		]
		public new event EventHandler Enter;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.Enter event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnEnter(EventArgs e)
		{
			if (Enter != null)
				Enter(this, e);
		}

		/// <summary>
		/// Occurs when the input focus leaves the hosted control.
		/// </summary>
		[
		C1Category("Focus"), 
		C1Description("RibbonControlHost.Leave", "Fires when the input focus leaves the hosted control.")
		]
		public new event System.EventHandler Leave;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.Leave event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnLeave(EventArgs e)
		{
			if (Leave != null)
				Leave(this, e);
		}

		/// <summary>
		/// Occurs when the mouse pointer hovers over the hosted control.
		/// </summary>
		[
		C1Category("Mouse"), 
		C1Description("RibbonControlHost.MouseHover", "Fires when the mouse pointer hovers over the hosted control.")
		]
		public new event System.EventHandler MouseHover;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.MouseHover event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMouseHover(EventArgs e)
		{
			if (MouseHover != null)
				MouseHover(this, e);
		}

		/// <summary>
		/// Occurs when the hosted control is redrawn.
		/// </summary>
		[
		C1Category("Appearance"), 
		C1Description("RibbonControlHost.Paint", "Fires when the hosted control is redrawn.")
		]
		public new event PaintEventHandler Paint;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.Paint event.
		/// </summary>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		protected virtual void OnPaint(PaintEventArgs e)
		{
			if (Paint != null)
				Paint(this, e);
		}

		/// <summary>
		/// Occurs when the value of the Visible property changes.
		/// </summary>
		[
		C1Category("PropertyChanged", "Property Changed"), 
		C1Description("RibbonControlHost.VisibleChanged", "Fires when the value of the Visible property changes.")
		]
		public new event System.EventHandler VisibleChanged;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.VisibleChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnVisibleChanged(EventArgs e)
		{
			if (VisibleChanged != null)
				VisibleChanged(this, e);
		}

		/// <summary>
		/// Occurs when the value of the Enabled property changes.
		/// </summary>
		[
		C1Category("PropertyChanged", "Property Changed"), 
		C1Description("RibbonControlHost.EnabledChanged", "Fires when the value of the Enabled property changes.")
		]
		public new event System.EventHandler EnabledChanged;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.EnabledChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnEnabledChanged(EventArgs e)
		{
			if (EnabledChanged != null)
				EnabledChanged(this, e);
		}

		/// <summary>
		/// Occurs when the user drags an item and the user releases the mouse button,
		/// indicating that the item should be dropped into the hosted control.
		/// </summary>
		[
		C1Category("Drag Drop", "Drag Drop"), 
		C1Description("RibbonControlHost.DragDrop", "Fires when the user drags an item and the user releases the mouse button, indicating that the item should be dropped into the hosted control.")
		]
		public event DragEventHandler DragDrop;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.DragDrop event.
		/// </summary>
		/// <param name="e">A DragEventArgs instance that contains the event data.</param>
		protected virtual void OnDragDrop(DragEventArgs e)
		{
			if (DragDrop != null)
				DragDrop(this, e);
		}

		/// <summary>
		/// Occurs when the user drags an item into the client area of the hosted control.
		/// </summary>
		[
		C1Category("Drag Drop", "Drag Drop"), 
		C1Description("RibbonControlHost.DragEnter", "Fires when the user drags an item into the client area of the hosted control.")
		]
		public event DragEventHandler DragEnter;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.DragEnter event.
		/// </summary>
		/// <param name="e">A DragEventArgs instance that contains the event data.</param>
		protected virtual void OnDragEnter(DragEventArgs e)
		{
			if (DragEnter != null)
				DragEnter(this, e);
		}

		/// <summary>
		/// Occurs when the user drags an item and the mouse pointer is no longer 
		/// over the client area of the hosted control.
		/// </summary>
		[
		C1Category("Drag Drop", "Drag Drop"), 
		C1Description("RibbonControlHost.DragLeave", "Fires when the user drags an item and the mouse pointer is no longer over the client area of the hosted control.")
		]
		public event EventHandler DragLeave;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.DragLeave event.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		protected virtual void OnDragLeave(EventArgs e)
		{
			if (DragLeave != null)
				DragLeave(this, e);
		}

		/// <summary>
		/// Occurs when the user drags an item over the client area of the hosted control.
		/// </summary>
		[
		C1Category("Drag Drop", "Drag Drop"), 
		C1Description("RibbonControlHost.DragOver", "Fires when the user drags an item over the client area of the hosted control.")
		]
		public event DragEventHandler DragOver;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.DragOver event.
		/// </summary>
		/// <param name="e">A DragEventArgs instance that contains the event data.</param>
		protected virtual void OnDragOver(DragEventArgs e)
		{
			if (DragOver != null)
				DragOver(this, e);
		}

		/// <summary>
		/// Occurs during a drag-and-drop operation and allows the drag source 
		/// to determine whether the drag-and-drop operation should be canceled.
		/// </summary>
		[
		C1Category("Drag Drop", "Drag Drop"), 
		C1Description("RibbonControlHost.QueryContinueDrag", "Fires during a drag-and-drop operation and allows the drag source to determine whether the drag-and-drop operation should be canceled.")
		]
		public event QueryContinueDragEventHandler QueryContinueDrag;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.QueryContinueDrag event.
		/// </summary>
		/// <param name="e">A QueryContinueDragEventArgs instance that contains the event data.</param>
		protected virtual void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			if (QueryContinueDrag != null)
				QueryContinueDrag(this, e);
		}

		/// <summary>
		/// Occurs during a drag operation.
		/// </summary>
		[
		C1Category("Drag Drop", "Drag Drop"), 
		C1Description("RibbonControlHost.GiveFeedback", "Fires during a drag operation.")
		]
		public event GiveFeedbackEventHandler GiveFeedback;
		/// <summary>
		/// Raises the C1.Win.C1Ribbon.RibbonControlHost.GiveFeedback event.
		/// </summary>
		/// <param name="e">A GiveFeedbackEventArgs instance that contains the event data.</param>
		protected virtual void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			if (GiveFeedback != null)
				GiveFeedback(this, e);
		}

		/// <summary>
		/// Handles the hosted control's Click event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleClick(object sender, EventArgs e)
		{
			// Every forwarding handler skips work once this item is disposed, because the hosted
			// control can still raise events after that.
			if (!this.IsDisposed)
			{
				// The ribbon click action runs only for controls that cannot take the selection.
				// Selectable controls, such as editors, raise only the forwarded Click event.
				if (!this.Control.CanSelect)
				{
					// DoClick runs before subscribers of this item's Click see the event.
					this.XRibbonElement.DoClick();
				}
				// OnClick is raised whether or not DoClick ran.
				this.OnClick(e);
			}
		}

		/// <summary>
		/// Handles the hosted control's BackColorChanged event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleBackColorChanged(object sender, EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnBackColorChanged(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's DoubleClick event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleDoubleClick(object sender, EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnDoubleClick(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's DragDrop event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A DragEventArgs instance that contains the event data.</param>
		private void HandleDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnDragDrop(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's DragEnter event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A DragEventArgs instance that contains the event data.</param>
		private void HandleDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnDragEnter(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's DragLeave event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleDragLeave(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnDragLeave(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's DragOver event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A DragEventArgs instance that contains the event data.</param>
		private void HandleDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnDragOver(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's Enter event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleEnter(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnEnter(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's EnabledChanged event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleEnabledChanged(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnEnabledChanged(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's ForeColorChanged event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleForeColorChanged(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnForeColorChanged(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's GiveFeedback event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A GiveFeedbackEventArgs instance that contains the event data.</param>
		private void HandleGiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnGiveFeedback(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's GotFocus event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleGotFocus(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnGotFocus(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's Leave event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleLeave(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnLeave(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's LostFocus event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleLostFocus(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnLostFocus(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's KeyDown event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A KeyEventArgs instance that contains the event data.</param>
		private void HandleKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnKeyDown(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's KeyPress event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A KeyPressEventArgs instance that contains the event data.</param>
		private void HandleKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnKeyPress(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's KeyUp event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A KeyEventArgs instance that contains the event data.</param>
		private void HandleKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnKeyUp(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's MouseDown event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A MouseEventArgs instance that contains the event data.</param>
		private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnMouseDown(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's MouseEnter event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleMouseEnter(object sender, System.EventArgs e)
		{
			// Unlike the other handlers, this one has no disposed check. It goes through the base
			// item's mouse-enter path instead of a forwarded event.
			this.RaiseMouseEnter();
		}
		
		/// <summary>
		/// Handles the hosted control's MouseHover event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleMouseHover(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnMouseHover(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's MouseLeave event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleMouseLeave(object sender, System.EventArgs e)
		{
			// This pairs with HandleMouseEnter: no disposed check, and it uses the base item's
			// mouse-leave path.
			this.RaiseMouseLeave();
		}
		
		/// <summary>
		/// Handles the hosted control's MouseMove event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A MouseEventArgs instance that contains the event data.</param>
		private void HandleMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnMouseMove(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's MouseUp event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A MouseEventArgs instance that contains the event data.</param>
		private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnMouseUp(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's Paint event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A PaintEventArgs instance that contains the event data.</param>
		private void HandlePaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnPaint(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's QueryContinueDrag event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">A QueryContinueDragEventArgs instance that contains the event data.</param>
		private void HandleQueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnQueryContinueDrag(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's Resize event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleResize(object sender, System.EventArgs e)
		{
			// UpdateSize runs first, so Resize subscribers see the ribbon layout already adjusted.
			// IsDisposed is tested again afterwards, not reused from the first check.
			if (!this.IsDisposed)
			{
				this.XRibbonControlHost.UpdateSize();
			}
			if (!this.IsDisposed)
			{
				this.OnResize(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's RightToLeftChanged event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleRightToLeftChanged(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnRightToLeftChanged(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's TextChanged event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleTextChanged(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnTextChanged(e);
			}
		}
		
		/// <summary>
		/// Handles the hosted control's VisibleChanged event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">An EventArgs instance that contains the event data.</param>
		private void HandleVisibleChanged(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnVisibleChanged(e);
			}
		}
		
		private void HandleValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnValidating(e);
			}
		}
		private void HandleValidated(object sender, System.EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnValidated(e);
			}
		}

		internal void RaiseOnSubscribeControlEvents(Control control)
		{
			// This internal entry lets ribbon code rewire events through the virtual hooks when
			// the hosted control changes.
			this.OnSubscribeControlEvents(control);
		}

		internal void RaiseOnUnsubscribeControlEvents(Control control)
		{
			// This must be called with the same control that was subscribed, so the matching
			// handlers are removed.
			this.OnUnsubscribeControlEvents(control);
		}
		#endregion

		#region Helpers
		
		private XRibbonControlHost XRibbonControlHost
		{
			// This cast assumes _xElement was created by CreateElement. Any other element type, or
			// a null one, makes every member that reaches the hosted control fail.
			get { return (XRibbonControlHost)_xElement; }
		}
		private ControlHostElement HostElement
		{
			get { return this.XRibbonControlHost.ControlHostElement; }
		}
		#endregion
	}
}
