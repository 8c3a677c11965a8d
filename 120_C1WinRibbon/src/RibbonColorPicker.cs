/*
 * A split button whose dropdown offers an optional Automatic entry, a theme palette, a standard
 * palette and a More Colors dialog. Every color and palette property reads and writes the
 * SharedColorPicker held in SharedItem, so the state lives there rather than in fields of this
 * class. Picks from the dropdown all go through SetColorInternally, which sets DefaultColor first
 * (refreshing the ribbon) and then Color (raising SelectedColorChanged). Clicking the button face
 * applies DefaultColor as the selected Color. Load and Save round-trip the palette and colors as
 * XML attributes.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using C1.Framework;
using C1.Win.Ribbon.Localization;
using C1.Win.Ribbon.Design;
using C1.Util.Win;
using System.Drawing.Design;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// Displays a dropdown in which the color can be chosen.
	/// It may be used in a <see cref="RibbonGroup"/> or <see cref="RibbonQat"/>.
	/// </summary>
	public class RibbonColorPicker : RibbonSplitButton
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public RibbonColorPicker()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public RibbonColorPicker(String text)
			: base(text, null, null)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public RibbonColorPicker(String text, Image smallImage)
			: base(text, smallImage, null)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds the fixed dropdown with AddDirect in this order: Automatic toggle, theme label,
		/// theme palette, standard label, standard palette, separator, More Colors button. The
		/// three item properties are assigned here, and the click handlers below depend on them.
		/// </summary>
		internal override void CreateElement()
		{
			XRibbonElement = new XRibbonColorPicker(this);
			_items = new RibbonItemCollection(this, ItemListType.Items);

			// The toggle gets its own clone of the shared AutomaticColor image. It starts pressed
			// and hidden, and CanDepress is off.
			AutomaticItem = new RibbonToggleButton((Image)(ImageUtil.AutomaticColor.Clone()));
			AutomaticItem.CanDepress = false;
			AutomaticItem.Text = DesignStrings.ColorPickerStrings.AutomaticWithHotkey;
			AutomaticItem.Pressed = true;
			AutomaticItem.ToolTip = DesignStrings.ColorPickerStrings.Automatic;
			AutomaticItem.Visible = false;
			AutomaticItem.Click += new EventHandler(automaticItem_Click);
			_items.AddDirect(AutomaticItem);

			_items.AddDirect(new RibbonLabel(DesignStrings.ColorPickerStrings.ThemeColors));
			ThemeColorPicker = new RibbonColorPickerItem();
			ThemeColorPicker.LargeButtons = false;
			ThemeColorPicker.ExpandColors = true;
			ThemeColorPicker.Click += new EventHandler(_themeColorPicker_Click);
			_items.AddDirect(ThemeColorPicker);

			_items.AddDirect(new RibbonLabel(DesignStrings.ColorPickerStrings.StandardColors));
			StandardColorPicker = new RibbonColorPickerItem();
			StandardColorPicker.LargeButtons = false;
			// The standard palette is laid out ten colors per row. The theme palette keeps its
			// default row width but expands its colors.
			StandardColorPicker.ColorsPerRow = 10;
			StandardColorPicker.OfficeColorPalette = OfficeColorPalette.Standard;
			StandardColorPicker.Click += new EventHandler(_standardColorPicker_Click);
			_items.AddDirect(StandardColorPicker);

			_items.AddDirect(new RibbonSeparator());

			RibbonButton more = new RibbonButton(DesignStrings.ColorPickerStrings.MoreColorsWithHotkey, ImageUtil.MoreColors);
			more.ToolTip = DesignStrings.ColorPickerStrings.MoreColors;
			more.Click += new EventHandler(more_Click);
			_items.AddDirect(more);
		}

		internal override void CreateSharedItem()
		{
			SharedItem = new SharedColorPicker(XRibbonSplitButton);
		}

		/// <summary>
		/// The item list is built in CreateElement, so no collection is created here. The
		/// designer-clear and copy overrides below are likewise left empty.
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

		/// <summary>
		/// A new picker gets empty text and a composite small icon. It is the preset "FontColor"
		/// bitmap with a path overlay: a bar across the full width of the 24x24 view box, from
		/// y≈18.9 down to 24.
		/// </summary>
		internal override void InitializeNew(RibbonItemCollection collection)
		{
			Text = "";

			C1CompositeIcon icon = new C1CompositeIcon();
			icon.Size = RibbonConst.Ribbon_SmallImageSize;

			C1BitmapIcon bitmapIcon = new C1BitmapIcon
			{
				Size = RibbonConst.Ribbon_SmallImageSize,
				ImageList = "Preset_SmallImages",
				ImageKey = "FontColor",
			};

			var pathIcon = new C1PathIcon
			{
				AllowSmoothing = false,
				Data = "M-2.7755575615628892e-17,18.89795939167988 h24 v5.142857098579968 h-24 z",
				Size = RibbonConst.Ribbon_SmallImageSize,
				ViewBox = new Rectangle(0, 0, 24, 24)
			};

			icon.Icons.Add(bitmapIcon);
			icon.Icons.Add(pathIcon);
			IconSet.Add(icon);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ColorPicker;
		}

		internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			// Returning null here and false from IsValidItem means the item editors offer no types
			// and accept no items for this list.
			return null;
		}

		internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
			return false;
		}

		/// <summary>
		/// The palette name comes from "officeColorPalette", then from the older "themes"
		/// attribute, and otherwise defaults to "Office". Enum.Parse throws if the name is not a
		/// member. For each color, the hex "…0x" attribute wins over the decimal one. For example,
		/// "FF0000FF" parsed with AllowHexSpecifier gives -16776961, which is opaque blue. If
		/// neither attribute is present, the property is reset to its default.
		/// </summary>
		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadCommonProperties(node);
			LoadDropDownProperties(node);

			string strColor;

			strColor = "Office";
			XmlAttribute attribute = node.Attributes["officeColorPalette"];
			if (attribute != null)
			{
				strColor = attribute.Value;
			}
			else
			{
				attribute = node.Attributes["themes"];
				if (attribute != null)
					strColor = attribute.Value;
			}
			OfficeColorPalette = (OfficeColorPalette)Enum.Parse(typeof(OfficeColorPalette), strColor);

			strColor = XmlUtil.Read(node, "color0x", String.Empty);
			if (strColor.Length > 0)
			{
				Color = RibbonColorPalette.ColorFromArgb(Int32.Parse(strColor, System.Globalization.NumberStyles.AllowHexSpecifier));
			}
			else
			{
				strColor = XmlUtil.Read(node, "color", String.Empty);
				if (strColor.Length > 0)
					Color = RibbonColorPalette.ColorFromArgb(Int32.Parse(strColor));
				else
					ResetColor();
			}

			strColor = XmlUtil.Read(node, "defaultColor0x", String.Empty);
			if (strColor.Length > 0)
			{
				DefaultColor = RibbonColorPalette.ColorFromArgb(Int32.Parse(strColor, System.Globalization.NumberStyles.AllowHexSpecifier));
			}
			else
			{
				strColor = XmlUtil.Read(node, "defaultColor", String.Empty);
				if (strColor.Length > 0)
					DefaultColor = RibbonColorPalette.ColorFromArgb(Int32.Parse(strColor));
				else
					ResetDefaultColor();
			}

			// ShowAutomaticColor is cleared before AutomaticColor is assigned. It is only restored
			// from the XML after that assignment.
			ShowAutomaticColor = false;

			strColor = XmlUtil.Read(node, "automaticColor0x", String.Empty);
			if (strColor.Length > 0)
			{
				AutomaticColor = RibbonColorPalette.ColorFromArgb(Int32.Parse(strColor, System.Globalization.NumberStyles.AllowHexSpecifier));
			}
			else
			{
				strColor = XmlUtil.Read(node, "automaticColor", String.Empty);
				if (strColor.Length > 0)
					AutomaticColor = RibbonColorPalette.ColorFromArgb(Int32.Parse(strColor));
				else
					ResetAutomaticColor();
			}

			ShowAutomaticColor = XmlUtil.Read(node, "showAutomaticColor", false);

			LoadImageProperties(node);
		}

		/// <summary>
		/// Colors are written only when their ShouldSerialize method reports a change. They are
		/// always written as eight-digit hex under the "…0x" names, so the decimal attributes are
		/// only ever read by Load.
		/// </summary>
		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("colorPicker");
			SaveCommonProperties(writer);
			SaveDropDownProperties(writer);

			XmlUtil.Write(writer, "officeColorPalette", OfficeColorPalette.ToString(), OfficeColorPalette.Office.ToString());

			if (this.ShouldSerializeColor())
			{
				writer.WriteAttributeString("color0x", Color.ToArgb().ToString("X8"));
			}

			if (this.ShouldSerializeDefaultColor())
			{
				writer.WriteAttributeString("defaultColor0x", DefaultColor.ToArgb().ToString("X8"));
			}

			XmlUtil.Write(writer, "showAutomaticColor", ShowAutomaticColor, false);

			if (ShouldSerializeAutomaticColor())
			{
				writer.WriteAttributeString("automaticColor0x", AutomaticColor.ToArgb().ToString("X8"));
			}
		
			SaveImageProperties(writer);
			writer.WriteEndElement();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Indicates whether the 'Automatic' item appears in the dropdown.
		/// </summary>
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
		/// The color that appears on the 'Automatic' item in the dropdown.
		/// </summary>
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
				// Assigning Color.Empty stores the default automatic color instead. That makes
				// setting Empty equivalent to ResetAutomaticColor.
				if (value.IsEmpty)
					value = RibbonConst.ColorPicker_DefaultAutomaticColor;
				SharedColorPicker.AutomaticColor = value;
			}
		}

		/// <summary>
		/// Use this method to determine whether the AutomaticColor property has been changed.
		/// </summary>
		/// <returns>Returns true/false.</returns>
		protected bool ShouldSerializeAutomaticColor()
		{
			// Color equality in System.Drawing also compares name and known-color state. A named
			// color and an ARGB-built color with the same value therefore count as different here.
			return (AutomaticColor != RibbonConst.ColorPicker_DefaultAutomaticColor);
		}

		/// <summary>
		/// This method resets the state of the AutomaticColor property back to its original value.
		/// </summary>
		protected void ResetAutomaticColor()
		{
			AutomaticColor = RibbonConst.ColorPicker_DefaultAutomaticColor;
		}

		/// <summary>
		/// Specifies the predefined color palette.
		/// </summary>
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

		/// <summary>
		/// The color that appears on this RibbonColorPicker.
		/// </summary>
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
				// Empty is replaced by the default, as in AutomaticColor. The ribbon is updated
				// only on a real change, and only when the item is attached to a ribbon control.
				if (value.IsEmpty)
					value = RibbonConst.ColorPicker_DefaultDefaultColor;
				if (SharedColorPicker.DefaultColor != value)
				{
					SharedColorPicker.DefaultColor = value;
					IRibbonControl ribbonControl = ((IRibbonItem)this).RibbonControl;
					if (ribbonControl != null)
						ribbonControl.Update(true);
				}
			}
		}

		/// <summary>
		/// Use this method to determine whether the DefaultColor property has been changed.
		/// </summary>
		/// <returns>Returns true/false.</returns>
		protected bool ShouldSerializeDefaultColor()
		{
			return (DefaultColor != RibbonConst.ColorPicker_DefaultDefaultColor);
		}

		/// <summary>
		/// This method resets the state of the DefaultColor property back to its original value.
		/// </summary>
		protected void ResetDefaultColor()
		{
			DefaultColor = RibbonConst.ColorPicker_DefaultDefaultColor;
		}

		/// <summary>
		/// The color that is currently selected in this RibbonColorPicker.
		/// </summary>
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
				// Assigning an equal value raises no SelectedColorChanged. Color.Empty is the
				// "nothing selected" state, and ShouldSerializeColor treats it as unchanged.
				if (Color != value)
				{
					SharedColorPicker.Color = value;
					RaiseSelectedColorChanged();
				}
			}
		}

		/// <summary>
		/// Use this method to determine whether the Color property has been changed.
		/// </summary>
		/// <returns>Returns true/false.</returns>
		protected bool ShouldSerializeColor()
		{
			return !Color.IsEmpty;
		}

		/// <summary>
		/// This method resets the state of the Color property back to its original value.
		/// </summary>
		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <summary>
		/// RibbonColorPicker doesn't support LargeImage.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image LargeImage
		{
			get
			{
				// LargeImage always reads as null, and assignments to it are ignored.
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// RibbonColorPicker doesn't support Items.
		/// </summary>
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
		/// RibbonColorPicker doesn't support Items.
		/// </summary>
		protected override bool ShouldSerializeItems()
		{
			// The dropdown items are generated in CreateElement, so they are never written out by
			// the designer.
			return false;
		}

		/// <summary>
		/// RibbonColorPicker doesn't support TextImageRelation.
		/// </summary>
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

		/// <summary>
		/// RibbonColorPicker doesn't support MaxDropDownItems.
		/// </summary>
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

		/// <summary>
		/// RibbonColorPicker doesn't support GripHandleVisible.
		/// </summary>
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

		#endregion
		#region Event overrides.

		/// <summary>
		/// Called when the default color button is clicked.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnClick(EventArgs e)
		{
			// The color is applied before base.OnClick. Click handlers therefore already see Color
			// equal to DefaultColor.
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
				// Handlers are stored on the shared picker, not on this object.
				SharedColorPicker.SelectedColorChanged += value;
			}
			remove
			{
				if (SharedColorPicker != null)
					SharedColorPicker.SelectedColorChanged -= value;
			}
		}

		/// <summary>
		/// Called when the selected color changed.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnSelectedColorChanged(EventArgs e)
		{
			// The handler list is taken from the shared picker and invoked with this picker as the
			// sender.
			var eh = SharedColorPicker.GetSelectedColorChangedHandler();
			eh?.Invoke(this, e);
		}

		internal void RaiseSelectedColorChanged()
		{
			// A disposed picker raises nothing. Otherwise the .NET event fires first, then the
			// ribbon-level SelectedColorChanged event.
			if (this.IsDisposed)
				return;
			this.OnSelectedColorChanged(EventArgs.Empty);
			this.RaiseRibbonEvent(RibbonEventType.SelectedColorChanged);
		}
		#endregion
		
		#region Private Class

		/// <summary>
		/// This cast is valid only after CreateSharedItem has assigned SharedItem to a
		/// SharedColorPicker.
		/// </summary>
		internal SharedColorPicker SharedColorPicker
		{
			get
			{
				return (SharedColorPicker)SharedItem;
			}
		}

		internal RibbonToggleButton AutomaticItem { get; private set; }

		internal RibbonColorPickerItem ThemeColorPicker { get; private set; }

		internal RibbonColorPickerItem StandardColorPicker { get; private set; }

		#endregion
		
		#region Private Members
		
		/// <summary>
		/// An empty color means Automatic. DefaultColor then takes AutomaticColor while Color stays
		/// Empty. For example, if AutomaticColor is black, the face shows black, Color is Empty and
		/// Save writes no "color0x".
		/// </summary>
		private void SetColorInternally(Color color)
		{					
			DefaultColor = !color.IsEmpty ? color : SharedColorPicker.AutomaticColor;
			Color = color;
		}

		/// <summary>
		/// Holds the dialog's custom colors between openings of More Colors on this picker. It is
		/// null until the first OK.
		/// </summary>
		private int[] _customColors;

		#endregion Private Members

		#region Private Handlers

		private void automaticItem_Click(object sender, EventArgs e)
		{
			// Selects Automatic only when the toggle reports Pressed after the click.
			if (AutomaticItem.Pressed)
			{
				SetColorInternally(Color.Empty);
			}
		}

		private void more_Click(object sender, EventArgs e)
		{
			var colorDialog = new System.Windows.Forms.ColorDialog();
			Color color = Color;
			// With no color selected, the dialog opens on AutomaticColor instead of Empty.
			if (color.IsEmpty)
			{
				color = SharedColorPicker.AutomaticColor;
			}
			colorDialog.Color = color;
			colorDialog.FullOpen = true;
			colorDialog.CustomColors = _customColors;

			// Cancelling leaves both the selection and the saved custom colors unchanged.
			if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				_customColors = colorDialog.CustomColors;
				SetColorInternally(colorDialog.Color);
			}
		}

		/// <summary>
		/// Both palette handlers pass the palette's own Color, so the picker's value follows
		/// whichever palette was clicked.
		/// </summary>
		private void _themeColorPicker_Click(object sender, EventArgs e)
		{
			SetColorInternally(ThemeColorPicker.Color);
		}

		private void _standardColorPicker_Click(object sender, EventArgs e)
		{
			SetColorInternally(StandardColorPicker.Color);
		}

		#endregion Private Handlers

		#region Internal Methods

		internal void UpdateAutomaticColor()
		{
			// Does nothing unless the toggle's small icon is a bitmap icon that has a source
			// image. Otherwise it draws the base image and, unless AutomaticColor is Transparent,
			// fills a 14x14 square at (1,1) with that color.
			if (!(AutomaticItem.IconSet[RibbonConst.Ribbon_SmallImageSize] is C1BitmapIcon iconAutomatic) ||
			    iconAutomatic.Source == null)
				return;
			using (Graphics g = Graphics.FromImage(iconAutomatic.Source))
			{
				g.DrawImage(ImageUtil.AutomaticColor, 0, 0);
				Color automaticColor = SharedColorPicker.AutomaticColor;
				if (automaticColor != Color.Transparent)
				{
					using (SolidBrush br = new SolidBrush(automaticColor))
					{
						g.FillRectangle(br, new Rectangle(1, 1, 14, 14));
					}
				}
			}
		}

		#endregion Internal Methods
	}
}
