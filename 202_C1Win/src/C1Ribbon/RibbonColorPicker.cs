using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Allows the user to select a color.
	/// </summary>
	/// <seealso cref="RibbonSplitButton"/>
	public class RibbonColorPicker : RibbonSplitButton
	{
		RibbonColorPickerItem _themeColorPicker;
		RibbonColorPickerItem _standardColorPicker;
		RibbonToggleButton _automaticItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonColorPicker"/> class.
		/// </summary>
		public RibbonColorPicker()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonColorPicker"/> class.
		/// </summary>
		/// <param name="text">A <see cref="String"/> with the text of the color picker.</param>
		public RibbonColorPicker(string text)
			: base(text, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonColorPicker"/> class.
		/// </summary>
		/// <param name="text">A <see cref="String"/> with the text of the color picker.</param>
		/// <param name="smallImage">An <see cref="Image"/> with the small image of the color picker.</param>
		public RibbonColorPicker(string text, Image smallImage)
			: base(text, smallImage, null)
		{
		}

		internal override void CreateElement()
		{
			_xElement = new XRibbonSplitButton(this);
			_items = new RibbonItemCollection(this, ItemListType.Items);

			// The dropdown order is Automatic (hidden until ShowAutomaticColor is set), theme
			// colors, standard colors, a separator, then More Colors. AddDirect fills the list
			// directly, and IsValidItem rejects every item, so users cannot change this list.
			_automaticItem = new RibbonToggleButton();
			_automaticItem.CanDepress = false;
			_automaticItem.SmallImage = (Image)ImageUtil.AutomaticColor.Clone();
			_automaticItem.Text = Strings.ColorPickerStrings.AutomaticWithHotkey;
			_automaticItem.Pressed = true;
			_automaticItem.ToolTip = Strings.ColorPickerStrings.Automatic;
			_automaticItem.Visible = false;
			_automaticItem.Click += new EventHandler(automaticItem_Click);
			_items.AddDirect(_automaticItem);

			_items.AddDirect(new RibbonLabel(Strings.ColorPickerStrings.ThemeColors));

			_themeColorPicker = new RibbonColorPickerItem();
			_themeColorPicker.LargeButtons = false;
			_themeColorPicker.ExpandColors = true;
			_themeColorPicker.Click += new EventHandler(_themeColorPicker_Click);
			_items.AddDirect(_themeColorPicker);

			_items.AddDirect(new RibbonLabel(Strings.ColorPickerStrings.StandardColors));

			_standardColorPicker = new RibbonColorPickerItem();
			_standardColorPicker.LargeButtons = false;
			// Ten colors fit in one row of the standard palette.
			_standardColorPicker.ColorsPerRow = 10;
			_standardColorPicker.OfficeColorPalette = OfficeColorPalette.Standard;
			_standardColorPicker.Click += new EventHandler(_standardColorPicker_Click);
			_items.AddDirect(_standardColorPicker);
			_items.AddDirect(new RibbonSeparator());

			RibbonButton more = new RibbonButton(Strings.ColorPickerStrings.MoreColorsWithHotkey, ImageUtil.MoreColors);
			more.ToolTip = Strings.ColorPickerStrings.MoreColors;
			more.Click += new EventHandler(more_Click);
			_items.AddDirect(more);
		}

		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedColorPicker(XRibbonSplitButton);
		}

		/// <summary>
		/// These overrides are left empty because the dropdown is built in CreateElement and is not
		/// user-editable. ShouldSerializeItems also returns false, so the items are neither
		/// persisted nor copied.
		/// </summary>
		internal override void CreateCollections()
		{
		}

		internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
		{
		}

		internal override void CopyItemsFrom(RibbonItem sourceItem)
		{
		}

		internal override void InitializeNew(RibbonItemCollection collection)
		{
			Text = "";
			SmallImage = ImageUtil.RibbonColorPicker;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ColorPicker;
		}

		internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			return null;
		}

		internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
			return false;
		}

		/// <summary>
		/// Reads the legacy "themes" attribute only when "officeColorPalette" is absent, so older
		/// layouts still load. If neither is present the palette falls back to Office. Enum.Parse
		/// throws on a name that is not an OfficeColorPalette member.
		/// </summary>
		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadCommonProperties(node);
			LoadDropDownProperties(node);

			string str = "Office";
			XmlAttribute attr = node.Attributes["officeColorPalette"];
			if (attr != null)
			{
				str = attr.Value;
			}
			else
			{
				attr = node.Attributes["themes"];
				if (attr != null)
				{
					str = attr.Value;
				}
			}
			OfficeColorPalette = (OfficeColorPalette)Enum.Parse(typeof(OfficeColorPalette), str);

			// The hex attribute "color0x" takes precedence over the decimal "color". Save writes
			// only the hex form, for example FF0000FF for opaque blue. If both are missing, Color
			// is reset to Empty, which raises SelectedColorChanged when a color was previously
			// set.
			str = XmlUtil.Read(node, "color0x", string.Empty);
			if (str.Length > 0)
			{
				// The int cast keeps the sign of the parsed value. Hex values of 80000000 and
				// above do not fit in an int, so int.Parse throws OverflowException on them, even
				// though every opaque color (alpha FF) falls in that range.
				Color = RibbonColorPalette.ColorFromArgb((int)int.Parse(str, NumberStyles.AllowHexSpecifier));
			}
			else
			{
				str = XmlUtil.Read(node, "color", string.Empty);
				if (str.Length > 0)
				{
					Color = RibbonColorPalette.ColorFromArgb((int)int.Parse(str));
				}
				else
				{
					ResetColor();
				}
			}

			// Uses the same precedence as Color. An absent attribute restores the default rather
			// than keeping the current value, so a loaded item never keeps state from earlier use.
			str = XmlUtil.Read(node, "defaultColor0x", string.Empty);
			if (str.Length > 0)
			{
				DefaultColor = RibbonColorPalette.ColorFromArgb((int)int.Parse(str, NumberStyles.AllowHexSpecifier));
			}
			else
			{
				str = XmlUtil.Read(node, "defaultColor", string.Empty);
				if (str.Length > 0)
				{
					DefaultColor = RibbonColorPalette.ColorFromArgb((int)int.Parse(str));
				}
				else
				{
					ResetDefaultColor();
				}
			}

			// ShowAutomaticColor is forced off while the automatic color is assigned, and the
			// saved flag is applied only after the color is in place.
			ShowAutomaticColor = false;
			str = XmlUtil.Read(node, "automaticColor0x", string.Empty);
			if (str.Length > 0)
			{
				AutomaticColor = RibbonColorPalette.ColorFromArgb((int)int.Parse(str, NumberStyles.AllowHexSpecifier));
			}
			else
			{
				str = XmlUtil.Read(node, "automaticColor", string.Empty);
				if (str.Length > 0)
				{
					AutomaticColor = RibbonColorPalette.ColorFromArgb((int)int.Parse(str));
				}
				else
				{
					ResetAutomaticColor();
				}
			}
			ShowAutomaticColor = XmlUtil.Read(node, "showAutomaticColor", false);

			LoadImageProperties(node);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("colorPicker");
			SaveCommonProperties(writer);
			SaveDropDownProperties(writer);

			// The palette is compared with "Office", the same fallback Load uses, so the two must
			// stay in step.
			XmlUtil.Write(writer, "officeColorPalette", OfficeColorPalette.ToString(), "Office");
			if (ShouldSerializeColor())
			{
				// Color is written only when it is not Empty, and Load turns an absent attribute
				// back into Empty. This keeps "no selection" distinct from any real color.
				writer.WriteAttributeString("color0x", Color.ToArgb().ToString("X8"));
			}
			if (ShouldSerializeDefaultColor())
			{
				writer.WriteAttributeString("defaultColor0x", DefaultColor.ToArgb().ToString("X8"));
			}
			// The automatic flag and color are written as separate attributes. Load reads the
			// color first and applies the flag afterwards.
			XmlUtil.Write(writer, "showAutomaticColor", ShowAutomaticColor, false);
			if (ShouldSerializeAutomaticColor())
			{
				writer.WriteAttributeString("automaticColor0x", AutomaticColor.ToArgb().ToString("X8"));
			}

			SaveImageProperties(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'Automatic' item appears in the dropdown.
		/// </summary>
		/// <value>
		/// True if 'Automatic' item appears; otherwise, False. The default value is False.
		/// </value>
		[C1Category("Appearance")]
		[C1Description("RibbonColorPicker.ShowAutomaticColor", "Indicates whether the 'Automatic' item appears in the dropdown.")]
		[DefaultValue(false)]
		public bool ShowAutomaticColor
		{
			get
			{
				return SharedColorPicker.ShowAutomaticColor;
			}
			set
			{
				SharedColorPicker.ShowAutomaticColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the color that appears on the 'Automatic' item in the dropdown.
		/// </summary>
		/// <value>
		/// A <see cref="Color"/> that represents the color that appears on the 'Automatic' item in the dropdown.
		/// </value>
		[C1Category("Behavior")]
		[C1Description("RibbonColorPicker.AutomaticColor", "The color that appears on the 'Automatic' item in the dropdown.")]
		public Color AutomaticColor
		{
			get
			{
				return SharedColorPicker.AutomaticColor;
			}
			set
			{
				// An empty color is replaced with the default automatic color, so AutomaticColor
				// is never Empty. SetColorInternally and more_Click depend on this when they fall
				// back to it.
				if (value.IsEmpty)
				{
					value = RibbonConst.ColorPicker_DefaultAutomaticColor;
				}
				SharedColorPicker.AutomaticColor = value;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="AutomaticColor"/> property should be persisted.
		/// </summary>
		/// <returns>A value indicating whether the <see cref="AutomaticColor"/> property should be persisted.</returns>
		protected bool ShouldSerializeAutomaticColor()
		{
			return (AutomaticColor != RibbonConst.ColorPicker_DefaultAutomaticColor);
		}

		/// <summary>
		/// Resets the <see cref="AutomaticColor"/> property to its default value.
		/// </summary>
		protected void ResetAutomaticColor()
		{
			AutomaticColor = RibbonConst.ColorPicker_DefaultAutomaticColor;
		}

		/// <summary>
		/// Gets or sets predefined color palette.
		/// </summary>
		/// <value>
		/// An <see cref="OfficeColorPalette"/> value that represents predefined color palette. The default value is Office.
		/// </value>
		[C1Category("Appearance")]
		[C1Description("RibbonColorPicker.OfficeColorPalette", "Specifies the predefined color palette.")]
		[DefaultValue(OfficeColorPalette.Office)]
		public OfficeColorPalette OfficeColorPalette
		{
			get
			{
				return SharedColorPicker.OfficeColorPalette;
			}
			set
			{
				SharedColorPicker.OfficeColorPalette = value;
			}
		}

		/// <exclude/>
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
		/// Gets or sets the color that appears on this <see cref="RibbonColorPicker"/>
		/// before <see cref="Color"/> is selected.
		/// </summary>
		/// <value>
		/// A <see cref="Color"/> that represents the color that appears on this <see cref="RibbonColorPicker"/>
		/// before <see cref="Color"/> is selected.
		/// </value>
		[C1Category("Behavior")]
		[C1Description("RibbonColorPicker.DefaultColor", "The color that appears on this RibbonColorPicker.")]
		public Color DefaultColor
		{
			get
			{
				return SharedColorPicker.DefaultColor;
			}
			set
			{
				// Empty maps to the built-in default here too. The ribbon is redrawn only when the
				// value actually changes, because the button face shows DefaultColor (see
				// UpdateDefaultImage).
				if (value.IsEmpty)
				{
					value = RibbonConst.ColorPicker_DefaultDefaultColor;
				}
				if (SharedColorPicker.DefaultColor != value)
				{
					SharedColorPicker.DefaultColor = value;
					IRibbonControl rc = (this as IRibbonItem).RibbonControl;
					if (rc != null)
					{
						rc.Update(true);
					}
				}
			}
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="DefaultColor"/> property should be persisted.
		/// </summary>
		/// <returns>A value indicating whether the <see cref="DefaultColor"/> property should be persisted.</returns>
		protected bool ShouldSerializeDefaultColor()
		{
			return (DefaultColor != RibbonConst.ColorPicker_DefaultDefaultColor);
		}

		/// <summary>
		/// Resets the <see cref="DefaultColor"/> property to its default value.
		/// </summary>
		protected void ResetDefaultColor()
		{
			DefaultColor = RibbonConst.ColorPicker_DefaultDefaultColor;
		}

		/// <summary>
		/// Gets or sets the color that is currently selected in this <see cref="RibbonColorPicker"/>.
		/// </summary>
		/// <value>
		/// A <see cref="Color"/> that represents the color that currently selected in this <see cref="RibbonColorPicker"/>.
		/// The default value is Empty.
		/// </value>
		[C1Category("Behavior")]
		[C1Description("RibbonColorPicker.Color", "The color that is currently selected in this RibbonColorPicker.")]
		public Color Color
		{
			get
			{
				return SharedColorPicker.Color;
			}
			set
			{
				// The event fires only on a real change, so assigning the same color twice raises
				// SelectedColorChanged once.
				if (Color != value)
				{
					SharedColorPicker.Color = value;
					RaiseSelectedColorChanged();
				}
			}
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="Color"/> property should be persisted.
		/// </summary>
		/// <returns>A value indicating whether the <see cref="Color"/> property should be persisted.</returns>
		protected bool ShouldSerializeColor()
		{
			return (!Color.IsEmpty);
		}

		/// <summary>
		/// Resets the <see cref="Color"/> property to its default value.
		/// </summary>
		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new RibbonItemCollection Items
		{
			get
			{
				return base.Items;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Items"/> property should be persisted.
		/// </summary>
		/// <returns>true, if the <see cref="Items"/> property should be persisted; otherwise, false.</returns>
		protected override bool ShouldSerializeItems()
		{
			return false;
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image LargeImage
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int LargeImageIndex
		{
			get
			{
				return -1;
			}
			set
			{
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string LargeImageKey
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextImageRelation TextImageRelation
		{
			get
			{
				return TextImageRelation.Automatic;
			}
			set
			{
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int MaxDropDownItems
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool GripHandleVisible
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
		/// Raises the <see cref="Control.Click"/> event.
		/// </summary>
		/// <param name="e">
		/// An <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnClick(EventArgs e)
		{
			// Clicking the main part of the split button applies the color shown on its face. This
			// raises SelectedColorChanged only if that color differs from the current selection.
			Color = SharedColorPicker.DefaultColor;
			base.OnClick(e);
		}

		/// <summary>
		/// Occurs when the Color property has changed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonColorPicker.SelectedColorChanged", "Occurs when the Color property has changed.")]
		public event EventHandler SelectedColorChanged
		{
			add
			{
				SharedColorPicker.SelectedColorChanged += value;
			}
			remove
			{
				// SharedColorPicker can be null during teardown, and removing a handler must not
				// throw then. The add accessor has no such guard.
				if (SharedColorPicker != null)
				{
					SharedColorPicker.SelectedColorChanged -= value;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedColorChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// An <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected virtual void OnSelectedColorChanged(EventArgs e)
		{
			EventHandler eh = SharedColorPicker.GetSelectedColorChangedHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseSelectedColorChanged()
		{
			// No events are raised after disposal, so handlers never see a disposed sender.
			if (IsDisposed)
				return;
			OnSelectedColorChanged(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.SelectedColorChanged);
		}

		#region Item Specified Code
		internal SharedColorPicker SharedColorPicker
		{
			get
			{
				return (SharedColorPicker)_sharedItem;
			}
		}
		internal RibbonToggleButton AutomaticItem
		{
			get
			{
				return _automaticItem;
			}
		}
		internal RibbonColorPickerItem ThemeColorPicker
		{
			get
			{
				return _themeColorPicker;
			}
		}
		internal RibbonColorPickerItem StandardColorPicker
		{
			get
			{
				return _standardColorPicker;
			}
		}
		/// <summary>
		/// DefaultColor is set before Color. Handlers of SelectedColorChanged then see the face
		/// color already updated. Choosing Empty ("Automatic") shows AutomaticColor on the face
		/// while Color stays Empty.
		/// </summary>
		void SetColorInternally(Color color)
		{
			DefaultColor = (!color.IsEmpty) ? color : SharedColorPicker.AutomaticColor;
			Color = color;
		}
		void automaticItem_Click(object sender, EventArgs e)
		{
			// The handler acts only when the button is Pressed after the click. CanDepress is
			// false, and the item starts out pressed.
			if (_automaticItem.Pressed)
			{
				SetColorInternally(Color.Empty);
			}
		}
		void more_Click(object sender, EventArgs e)
		{
			// The dialog opens on the current color. When nothing is selected it opens on the
			// automatic color, since a dialog cannot show Empty. Cancel leaves everything
			// unchanged.
			ColorDialog cd = new ColorDialog();
			Color color = Color;
			if (color.IsEmpty)
			{
				color = SharedColorPicker.AutomaticColor;
			}
			cd.Color = color;
			cd.FullOpen = true;
			if (cd.ShowDialog() == DialogResult.OK)
			{
				SetColorInternally(cd.Color);
			}
		}
		void _themeColorPicker_Click(object sender, EventArgs e)
		{
			SetColorInternally(_themeColorPicker.Color);
		}
		void _standardColorPicker_Click(object sender, EventArgs e)
		{
			SetColorInternally(_standardColorPicker.Color);
		}

		/// <summary>
		/// Returns a clone with a color bar painted across the bottom of the icon, and the caller
		/// owns the clone. The bar is skipped when the color is Transparent.
		/// </summary>
		internal Image UpdateDefaultImage(Image image)
		{
			image = (Image)image.Clone();
			using (Graphics g = Graphics.FromImage(image))
			{
				Color color = SharedColorPicker.DefaultColor;
				if (color != Color.Transparent)
				{
					Brush brush = new SolidBrush(color);
					// At 100% scaling the bar starts at y=12 and is 4 pixels tall. At any other
					// DPI mode it moves up one pixel and grows one pixel, for example 12→11 and
					// 4→5 in unscaled units.
					int h = Util.Scale(12);
					int ph = Util.Scale(4);
					if (Util.DpiMode != DpiMode.Normal)
					{
						h--;
						ph++;
					}
					g.FillRectangle(brush, new Rectangle(0, h, image.Size.Width, ph));
					brush.Dispose();
				}
			}
			return image;
		}

		/// <summary>
		/// Paints directly into the item's own SmallImage. This is why CreateElement gives the item
		/// a clone of ImageUtil.AutomaticColor rather than the shared image. The base icon is
		/// redrawn first so the previous swatch is covered.
		/// </summary>
		internal void UpdateAutomaticColor()
		{
			using (Graphics g = Graphics.FromImage(_automaticItem.SmallImage))
			{
				g.DrawImage(ImageUtil.AutomaticColor, 0, 0);
				Color color = SharedColorPicker.AutomaticColor;
				if (color != Color.Transparent)
				{
					SolidBrush brush = new SolidBrush(color);
					// The swatch covers a fixed 14×14 area with a 1-pixel inset, and it is not
					// DPI-scaled.
					g.FillRectangle(brush, new Rectangle(1, 1, 14, 14));
					brush.Dispose();
				}
			}
		}
		#endregion
	}
}
