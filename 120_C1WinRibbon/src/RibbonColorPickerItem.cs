using System;
using System.Xml;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;

using C1.Framework;
using C1.Win.Ribbon.Localization;
using C1.Win.Ribbon.Design;
using C1.Util.Win;
using System.Drawing.Design;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// Provides a color palette from which the color can be chosen.
	/// It may be used in a <see cref="RibbonGroup"/> or <see cref="RibbonQat"/>.
	/// </summary>
	public class RibbonColorPickerItem : RibbonItem
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public RibbonColorPickerItem()
		{
			// The palette is built from the default palette, so the grid has colors even before
			// Load or a palette change.
			Palette = RibbonColorPalette.GetColorPalette(OfficeColorPalette);
		}

		#endregion

		#region Methods

		internal override void CreateElement()
		{
			XRibbonElement = new XRibbonColorPickerItem(this);
		}

		internal override void CreateSharedItem()
		{
			SharedItem = new SharedColorPickerItem(XRibbonColorPickerElement);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ColorPickerItem;
		}

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadCommonProperties(node);

			string strColor;
			// The fallback here is Highlight, not Office as in the split button, and it matches
			// this item's Save default.
			strColor = "Highlight";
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

			LargeButtons = XmlUtil.Read(node, "largeButtons", true);
			ColorsPerRow = XmlUtil.Read(node, "colorsPerRow", 5);
			ExpandColors = XmlUtil.Read(node, "expandColors", false);
			ToolTipColorNames = XmlUtil.Read(node, "toolTipColorNames", true);

			strColor = XmlUtil.Read(node, "color0x", String.Empty);
			if (strColor.Length > 0)
			{
				Color = RibbonColorPalette.ColorFromArgb(Int32.Parse(strColor, System.Globalization.NumberStyles.AllowHexSpecifier));
				// When color0x is present, the older decimal attribute is not read.
				return;
			}

			strColor = XmlUtil.Read(node, "color", String.Empty);
			if (strColor.Length > 0)
				Color = RibbonColorPalette.ColorFromArgb(Int32.Parse(strColor));
			else
				ResetColor();
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("colorPickerItem");
			SaveCommonProperties(writer);

			// Each attribute is written only when it differs from the default that Load uses, so
			// omitted attributes round-trip.
			XmlUtil.Write(writer, "officeColorPalette", OfficeColorPalette.ToString(), OfficeColorPalette.Highlight.ToString());
			XmlUtil.Write(writer, "largeButtons", LargeButtons, true);
			XmlUtil.Write(writer, "colorsPerRow", ColorsPerRow, 5);
			XmlUtil.Write(writer, "expandColors", ExpandColors, false);
			XmlUtil.Write(writer, "toolTipColorNames", ToolTipColorNames, true);

			if (this.ShouldSerializeColor())
			{
				writer.WriteAttributeString("color0x", Color.ToArgb().ToString("X8"));
			}

			writer.WriteEndElement();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Specifies the predefined color palette.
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
		/// Gets or sets the color palette. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public RibbonColorPalette Palette
		{
			get
			{
				return SharedColorPickerItem.Palette;
			}
			set
			{
				SharedColorPickerItem.Palette = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the color picker buttons should be large or small.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonColorPickerItem.LargeButtons", "Gets or sets whether the color picker buttons should be large or small.")]
		[DefaultValue(true)]
		public bool LargeButtons
		{
			get
			{
				return SharedColorPickerItem.LargeButtons;
			}
			set
			{
				SharedColorPickerItem.LargeButtons = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of color elements that should be displayed per row.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonColorPickerItem.ColorsPerRow", "Gets or sets the number of color elements that should be displayed per row.")]
		[DefaultValue(5)]
		public int ColorsPerRow
		{
			get
			{
				return SharedColorPickerItem.ColorsPerRow;
			}
			set
			{
				SharedColorPickerItem.ColorsPerRow = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the palette should be expanded.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonColorPickerItem.ExpandColors", "Gets or sets whether the palette should be expanded.")]
		[DefaultValue(false)]
		public bool ExpandColors
		{
			get
			{
				return SharedColorPickerItem.ExpandColors;
			}
			set
			{
				SharedColorPickerItem.ExpandColors = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to show the color names in tooltips.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonColorPickerItem.ToolTipColorNames", "Gets or sets whether to show the color names in tooltips.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool ToolTipColorNames
		{
			get
			{
				return SharedColorPickerItem.ToolTipColorNames;
			}
			set
			{
				SharedColorPickerItem.ToolTipColorNames = value;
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
				return SharedColorPickerItem.Color;
			}
			set
			{
				if (Color != value)
				{
					SharedColorPickerItem.Color = value;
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
		/// Color index in color palette.
		/// Return -1 if not found in color palette.
		/// </summary>
		/// <param name="color">Color to find.</param>
		public int GetColorIndex(Color color)
		{
			// An exact palette match is returned as it is. Otherwise the element's own index
			// lookup is used, and under RTL it is mirrored. For example, with 10 colors, index 2
			// becomes 7.
			int index = Palette.IndexOf(color);
			if (index == -1)
			{
				index = XRibbonColorPickerElement.ColorPickerElement.GetColorIndex(color);
				if (index != -1 && ItemOwner.RibbonControl.Rtl)
					index = Palette.Count - index - 1;
			}

			return index;
		}

		/// <summary>
		/// RibbonColorPickerItem doesn't support SupportedGroupSizing.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SupportedGroupSizing SupportedGroupSizing
		{
			get
			{
				return SupportedGroupSizing.Any;
			}
			set
			{
			}
		}

		/// <summary>
		/// RibbonColorPickerItem doesn't support ShowInSimplified.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool ShowInSimplified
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

		#region Event
		/// <summary>
		/// Occurs when the item is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("RibbonColorPickerItem.Click", "Occurs when the item is clicked.")]
		public event EventHandler Click
		{
			add
			{
				SharedColorPickerItem.Click += value;
			}
			remove
			{
				if (SharedColorPickerItem != null)
					SharedColorPickerItem.Click -= value;
			}
		}

		/// <summary>
		/// Called when the color picker item is clicked.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnClick(EventArgs e)
		{
			var eh = SharedColorPickerItem.GetClickHandler();
			eh?.Invoke(this, e);
		}

		internal void RaiseClick()
		{
			if (this.IsDisposed)
				return;
			// Mouse capture is released before handlers run, so a handler that opens a dialog or a
			// dropdown gets normal mouse input.
			Win32.ReleaseCapture();
			this.OnClick(EventArgs.Empty);
			this.RaiseRibbonEvent(RibbonEventType.Click);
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
				SharedColorPickerItem.SelectedColorChanged += value;
			}
			remove
			{
				if (SharedColorPickerItem != null)
					SharedColorPickerItem.SelectedColorChanged -= value;
			}
		}

		/// <summary>
		/// Called when the selected color changed.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnSelectedColorChanged(EventArgs e)
		{
			var eh = SharedColorPickerItem.GetSelectedColorChangedHandler();
			eh?.Invoke(this, e);
		}

		internal void RaiseSelectedColorChanged()
		{
			if (this.IsDisposed)
				return;
			this.OnSelectedColorChanged(EventArgs.Empty);
			this.RaiseRibbonEvent(RibbonEventType.SelectedColorChanged);
		}

		internal void UpdateSelectedColor()
		{
			// While ColorLocked is set, the element's color is not copied back, which prevents the
			// item and element from echoing changes to each other.
			if (IsDisposed || SharedColorPickerItem.ColorLocked)
				return;
			// This goes through the Color setter, so SelectedColorChanged fires only when the
			// color differs.
			Color = XRibbonColorPickerElement.ColorPickerElement.Color;
		}
		#endregion

		#region Private Properties
		private XRibbonColorPickerItem XRibbonColorPickerElement
		{
			get
			{
				return (XRibbonColorPickerItem)XRibbonElement;
			}
		}

		private SharedColorPickerItem SharedColorPickerItem
		{
			get
			{
				return (SharedColorPickerItem)SharedItem;
			}
		}
		#endregion
	}
}
