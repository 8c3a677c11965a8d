using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Util.Win;
using C1.Framework;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a color picker item on <see cref="C1.Win.C1Ribbon.C1Ribbon"/> control.
	/// </summary>
	public class RibbonColorPickerItem : RibbonItem
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonColorPickerItem"/> class.
		/// </summary>
		public RibbonColorPickerItem()
		{
			// The palette is built from the OfficeColorPalette value already held by the shared
			// item, so this only runs after the base constructor has created that item.
			this.Palette = RibbonColorPalette.GetColorPalette(this.OfficeColorPalette);
		}

		internal override void CreateElement()
		{
			this._xElement = new XRibbonColorPickerItem(this);
		}

		internal override void CreateSharedItem()
		{
			this._sharedItem = new SharedColorPickerItem(this.XRibbonColorPickerElement);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ColorPickerItem; 
		}
		#endregion

		#region Methods

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			this.LoadCommonProperties(node);

			// "Highlight" is the fallback when neither attribute is present, and it matches the
			// default that Save omits, so a saved default reads back the same.
			string s = "Highlight";
			XmlAttribute attrib;
			attrib = node.Attributes["officeColorPalette"];
			if (attrib != null)
			{
				s = attrib.Value;
			}
			else
			{
				// The older "themes" attribute is read only when "officeColorPalette" is absent;
				// Themes casts straight to OfficeColorPalette, so both names parse against the
				// same enum.
				attrib = node.Attributes["themes"];
				if (attrib != null)
				{
					s = attrib.Value;
				}
			}
			// Enum.Parse throws on a name that is not an OfficeColorPalette member, so a bad
			// attribute value stops the load here, before the later settings are read.
			this.OfficeColorPalette = (OfficeColorPalette)Enum.Parse(typeof(OfficeColorPalette), s);

			// The defaults passed to XmlUtil.Read match the defaults used in Save, because Save
			// leaves out values equal to them.
			LargeButtons = XmlUtil.Read(node, "largeButtons", true);
			ColorsPerRow = XmlUtil.Read(node, "colorsPerRow", 5);
			ExpandColors = XmlUtil.Read(node, "expandColors", false);
			ToolTipColorNames = XmlUtil.Read(node, "toolTipColorNames", true);

			// The hex form "color0x" is preferred over the decimal "color"; Save writes only the
			// hex form, so "color" is reached only for markup that lacks "color0x".
			string val = XmlUtil.Read(node, "color0x", string.Empty);
			// The hex text is parsed as a signed int, so "FF0000FF" gives -16776961, the same ARGB
			// int that Color.ToArgb returns for opaque blue.
			if (val.Length > 0)
				Color = RibbonColorPalette.ColorFromArgb(int.Parse(val, System.Globalization.NumberStyles.AllowHexSpecifier));
			else
			{
				val = XmlUtil.Read(node, "color", string.Empty);
				if (val.Length > 0)
					Color = RibbonColorPalette.ColorFromArgb(int.Parse(val));
				else
					ResetColor();
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("colorPickerItem");

			this.SaveCommonProperties(writer);
			XmlUtil.Write(writer, "officeColorPalette", this.OfficeColorPalette.ToString(), "Highlight");
			XmlUtil.Write(writer, "largeButtons", LargeButtons, true);
			XmlUtil.Write(writer, "colorsPerRow", ColorsPerRow, 5);
			XmlUtil.Write(writer, "expandColors", ExpandColors, false);
			XmlUtil.Write(writer, "toolTipColorNames", ToolTipColorNames, true);
            // An empty color writes no attribute, and Load turns a missing attribute into
            // ResetColor, so an empty color survives the round trip.
            if (ShouldSerializeColor())
                writer.WriteAttributeString("color0x", Color.ToArgb().ToString("X8"));

			writer.WriteEndElement();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the predefined color palette.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonColorPickerItem.OfficeColorPalette", "Specifies the predefined color palette.")]
		[DefaultValue(OfficeColorPalette.Highlight)]
		public OfficeColorPalette OfficeColorPalette
		{
			get
			{
				return SharedColorPickerItem.OfficeColorPalette;
			}
			set
			{
				SharedColorPickerItem.OfficeColorPalette = value;
			}
		}

		/// <summary>
		/// Gets or sets the predefined color palette.
		/// </summary>
		/// <remarks>
		/// <para>This property is included for backward compatibility;</para> 
		/// <para>use the <see cref="OfficeColorPalette"/> property.</para>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Office2007ColorThemes Themes
		{
			get
			{
				return (Office2007ColorThemes)OfficeColorPalette;
			}
			set
			{
				OfficeColorPalette = (OfficeColorPalette)value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="RibbonColorPalette"/> that defines the colors of the color picker.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonColorPalette Palette
		{
			get
			{
				return this.SharedColorPickerItem.Palette;
			}
			set
			{
				this.SharedColorPickerItem.Palette = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the color picker buttons should be large or small.
		/// </summary>
		/// <remarks>
		/// The default value for this property is true.
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("RibbonColorPickerItem.LargeButtons", "Gets or sets whether the color picker buttons should be large or small.")]
		[DefaultValue(true)]
		public bool LargeButtons 
		{
			get 
			{
				return this.SharedColorPickerItem.LargeButtons;
			}
			set 
			{
				this.SharedColorPickerItem.LargeButtons = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of color elements that should be displayed per row.
		/// </summary>
		/// <remarks>
		/// The default value for this property is 5.
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("RibbonColorPickerItem.ColorsPerRow", "Gets or sets the number of color elements that should be displayed per row.")]
		[DefaultValue(5)]
		public int ColorsPerRow 
		{
			get 
			{
				return this.SharedColorPickerItem.ColorsPerRow;
			}
			set 
			{
				this.SharedColorPickerItem.ColorsPerRow = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the palette should be expanded.
		/// </summary>
		/// <remarks>
		/// The default value for this property is false.
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("RibbonColorPickerItem.ExpandColors", "Gets or sets whether the palette should be expanded.")]
		[DefaultValue(false)]
		public bool ExpandColors 
		{
			get 
			{
				return this.SharedColorPickerItem.ExpandColors;
			}
			set 
			{
				this.SharedColorPickerItem.ExpandColors = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to show the color names in tooltips.
		/// </summary>
		/// <remarks>
		/// The default value for this property is true.
		/// </remarks>
		[C1Category("Behavior")]
		[C1Description("RibbonColorPickerItem.ToolTipColorNames", "Gets or sets whether to show the color names in tooltips.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool ToolTipColorNames 
		{
			get 
			{
				return this.SharedColorPickerItem.ToolTipColorNames;
			}
			set 
			{
				this.SharedColorPickerItem.ToolTipColorNames = value;
			}
		}

		/// <summary>
		/// Gets or sets the currently selected color.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonColorPickerItem.Color", "Gets or sets the currently selected color.")]
		public Color Color
		{
			get 
			{
				return this.SharedColorPickerItem.Color; 
			}
			set
			{
				// The event is raised only on a real change; setting the same color again raises
				// nothing, and setting Color.Empty when already empty is silent too.
				if (this.Color != value)
				{
					this.SharedColorPickerItem.Color = value;
					// The shared item is updated before the event is raised, so handlers that read
					// Color see the new value.
					this.RaiseSelectedColorChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether Color should be serialized.
		/// </summary>
		/// <remarks>This method is used at design time by the VS.NET environment.</remarks>
		protected bool ShouldSerializeColor()
		{
			// Color.Empty is the "no color" state; a named or transparent color is not empty and
			// is serialized.
			return !this.Color.IsEmpty;
		}

		/// <summary>
		/// Resets the Color to its default value.
		/// </summary>
		/// <remarks>This method is used at design time by the VS.NET environment.</remarks>
		protected void ResetColor()
		{
			this.Color = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the font of the text displayed by the <see cref="RibbonItem"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Font Font
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// Gets or sets the amount of padding to set the font.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new FontPadding FontPadding
		{
			get { return FontPadding.Inherit; }
			set { }
		}


		/// <summary>
		/// Gets or sets the color to use when the <see cref="RibbonItem"/> is disabled.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Color ForeColorDisabled
		{
			get { return Color.Transparent; }
			set { }
		}

		/// <summary>
		/// Gets or sets the inner text color used when the <see cref="RibbonItem"/> is pressed or checked.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Color ForeColorInner
		{
			get { return Color.Transparent; }
			set { }
		}

		/// <summary>
		/// Gets or sets the color to use for the menu items.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Color ForeColorMenuItem
		{
			get { return Color.Transparent; }
			set { }
		}

		/// <summary>
		/// Gets or sets the outer text color.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Color ForeColorOuter
		{
			get { return Color.Transparent; }
			set { }
		}

		/// <summary>
		/// Gets or sets the color of the text displayed by the text box.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Color ForeColorTextBox
		{
			get { return Color.Transparent; }
			set { }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="RibbonItem"/> image should be horizontally flipped depending 
		/// on the layout of the control (LeftToRight or RightToLeft).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool FlipImageRtl
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="RibbonItem"/> image should be scaled according to the size of the <see cref="RibbonItem"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowImageScaling
		{
			get
			{
				return false;
			}
			set
			{
			}
		}


		/// <summary>
		/// Gets or sets the image to display on the <see cref="RibbonItem"/>.
		/// </summary>
		/// <remarks>
		/// This property has no effect. 
		/// This property is included for backward compatibility;
		/// use the <see cref="SmallImage"/> or <see cref="SmallImageKey"/> properties.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image SmallImage
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// Gets or sets the index value of the image displayed on the 
		/// <see cref="RibbonItem"/>. This property is used when you specify
		/// images for items with <see cref="C1.Win.C1Ribbon.C1Ribbon.ImageList"/> property.
		/// </summary>
		/// <remarks>
		/// This property has no effect. 
		/// This property is included for backward compatibility;
		/// use the <see cref="SmallImage"/> or <see cref="SmallImageKey"/> properties.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int SmallImageIndex
		{
			get { return -1; }
			set { }
		}

		/// <summary>
		/// Gets or sets the key accessor for the image in the 
		/// <see cref="C1.Win.C1Ribbon.C1Ribbon.ImageList"/> associated with this control that is
		/// displayed on the <see cref="RibbonItem"/>.
		/// </summary>
		/// <remarks>
		/// This property has no effect. 
		/// This property is included for backward compatibility;
		/// use the <see cref="SmallImage"/> or <see cref="SmallImageKey"/> properties.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string SmallImageKey
		{
			get { return string.Empty; }
			set { }
		}

		/// <summary>
		/// Gets or sets the image to display on the <see cref="RibbonItem"/>.
		/// </summary>
		/// <remarks>
		/// This property has no effect. 
		/// This property is included for backward compatibility;
		/// use the <see cref="LargeImage"/> or <see cref="LargeImageKey"/> properties.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image LargeImage
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// Gets or sets the index value of the image displayed on the 
		/// <see cref="RibbonItem"/>. This property is used when you specify
		/// images for items with <see cref="C1.Win.C1Ribbon.C1Ribbon.ImageList"/> property.
		/// </summary>
		/// <remarks>
		/// This property has no effect. 
		/// This property is included for backward compatibility;
		/// use the <see cref="LargeImage"/> or <see cref="LargeImageKey"/> properties.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int LargeImageIndex
		{
			get { return -1; }
			set { }
		}

		/// <summary>
		/// Gets or sets the key accessor for the image in the 
		/// <see cref="C1.Win.C1Ribbon.C1Ribbon.ImageList"/> associated with this control that is
		/// displayed on the <see cref="RibbonItem"/>.
		/// </summary>
		/// <remarks>
		/// This property has no effect. 
		/// This property is included for backward compatibility;
		/// use the <see cref="LargeImage"/> or <see cref="LargeImageKey"/> properties.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string LargeImageKey
		{
			get { return string.Empty; }
			set { }
		}

		/// <summary>
		/// Gets or sets a value that specifies the position of the text relative to the image on a <see cref="RibbonItem"/>.
		/// </summary>
		/// <remarks>
		/// This property has no effect. 
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override TextImageRelation TextImageRelation
		{
			get { return TextImageRelation.Automatic; }
			set { }
		}

		/// <summary>
		/// Gets or sets the sizing behavior for the <see cref="RibbonItem"/> when it is on a resizable <see cref="RibbonGroup"/>.
		/// </summary>
		/// <remarks>
		/// This property has no effect.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override SupportedGroupSizing SupportedGroupSizing
		{
			get { return SupportedGroupSizing.Any; }
			set { }
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs when the item is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("RibbonColorPickerItem.Click", "Occurs when the item is clicked.")]
		public event EventHandler Click
		{
			add
			{
				this.SharedColorPickerItem.Click += value;
			}
			remove
			{
				// The null check lets handlers be removed after the shared item is gone, for
				// example during disposal, without throwing; add has no such check.
				if (this.SharedColorPickerItem != null)
					this.SharedColorPickerItem.Click -= value;
			}
		}

		/// <summary>
		/// Raises the Click event.
		/// </summary>
		protected virtual void OnClick(EventArgs e)
		{
			// Handlers are stored on the shared item, but the sender passed is this item.
			EventHandler eh = this.SharedColorPickerItem.GetClickHandler();
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Click and the ribbon-level notification are skipped after disposal.
		/// </summary>
		internal void RaiseClick()
		{
			if (IsDisposed)
				return;

			// Mouse capture is released before handlers run, so a handler that opens a dialog or
			// moves focus is not blocked by a held capture.
			Win32.ReleaseCapture();
			OnClick(EventArgs.Empty);
			// The item's own Click handlers run first, then the ribbon-wide event.
			RaiseRibbonEvent(RibbonEventType.Click);
		}

		/// <summary>
		/// Occurs when the <see cref="Color"/> property has changed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonColorPicker.SelectedColorChanged", "Occurs when the Color property has changed.")]
		public event EventHandler SelectedColorChanged 
		{
			add 
			{
				this.SharedColorPickerItem.SelectedColorChanged += value;
			}
			remove 
			{
				if (this.SharedColorPickerItem != null)
					this.SharedColorPickerItem.SelectedColorChanged -= value;
			}
		}

		/// <summary>
		/// Raises the SelectedColorChanged event.
		/// </summary>
		protected virtual void OnSelectedColorChanged(EventArgs e)
		{
			// As with Click, handlers live on the shared item while this item is the sender.
			EventHandler eh = this.SharedColorPickerItem.GetSelectedColorChangedHandler();
			if (eh != null)
				eh(this, e);
		}

		internal void RaiseSelectedColorChanged()
		{
			if (IsDisposed)
				return;

			OnSelectedColorChanged(EventArgs.Empty);
			// The item's own handlers run first, then the ribbon-wide event of the same kind.
			RaiseRibbonEvent(RibbonEventType.SelectedColorChanged);
		}

		/// <summary>
		/// Copies the color chosen in the picker element into Color, which in turn raises
		/// SelectedColorChanged when it differs.
		/// </summary>
		internal void UpdateSelectedColor()
		{
			if (IsDisposed) return;

			// While the shared item reports ColorLocked, the element's color is not copied back,
			// so Color keeps its current value and no change event fires.
			if (!this.SharedColorPickerItem.ColorLocked)
				this.Color = this.XRibbonColorPickerElement.ColorPickerElement.Color;
		}
		#endregion

		#region Helpers

		private XRibbonColorPickerItem XRibbonColorPickerElement
		{
			get { return (XRibbonColorPickerItem)this._xElement; }
		}

		private SharedColorPickerItem SharedColorPickerItem
		{
			get { return (SharedColorPickerItem)this._sharedItem; }
		}
		#endregion
	}
}
