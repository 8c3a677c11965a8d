/*
 * Defines a ribbon drop-down menu item whose public settings are all held on a SharedMenu object
 * built over the menu's XRibbonMenu element, not on the menu itself. CreateSharedItem reads
 * _xElement through the XRibbonMenu cast, so CreateElement must have run before it. Settings
 * round-trip through XML: Save wraps the base output in a "menu" element, SaveDropDownProperties
 * passes each value with its default, and LoadDropDownProperties reads the values back and falls
 * back to the same defaults for missing attributes.
 */
using System;
using System.ComponentModel;
using System.Xml;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;
#pragma warning disable CA2208
#pragma warning disable CA1062
#pragma warning disable CA1031

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a pop-up menu control that inherits from <see cref="RibbonDropDownBase"/>, similar to other
	/// popular shortcut menus.
	/// </summary>
	public class RibbonMenu : RibbonDropDownBase
	{
#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonMenu"/> class.
		/// </summary>
		public RibbonMenu()
		{
		}

#endregion

#region Methods

		internal override void CreateElement()
		{
			// Stored in the inherited _xElement field, which the XRibbonMenu property casts back
			// to this type.
			this._xElement = new XRibbonMenu(this);
		}

		internal override void CreateSharedItem()
		{
			// Relies on _xElement already holding an XRibbonMenu, because the property's cast
			// throws for any other type.
			this._sharedItem = new SharedMenu(this.XRibbonMenu);
		}

		internal override void InitializeNew(RibbonItemCollection collection)
		{
			this.InitializeImage(collection);
			// Gives a newly added menu the localized default caption instead of leaving it empty.
			this.Text = Strings.MiscStrings.Menu;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Menu;
		}

		internal override string GetEditorCaption(ItemListType listType)
		{
			// Only the main item list has a caption, and every other list type gets null.
			switch (listType)
			{
				case ItemListType.MainItems:
					return Strings.MiscStrings.MenuItemsCE;
			}
			return null;
		}

		internal override string GetTextLabel()
		{
			return this.Text;
		}

		internal override void LoadDropDownProperties(XmlNode node)
		{
			this.Text = XmlUtil.Read(node, "text", string.Empty);
			this.KeyTip = XmlUtil.Read(node, "keyTip", string.Empty);

			// The empty-string default lets a missing attribute be told apart from one that is
			// present.
			string align = XmlUtil.Read(node, "dropDownAlign", string.Empty);
			if (align.Length > 0)
			{
				// Enum.Parse is case-sensitive here and throws ArgumentException for a value that
				// is not a DropDownAlignment name or number.
				this.DropDownAlign = (DropDownAlignment)Enum.Parse(typeof(DropDownAlignment), align);
			}
			else
			{
				// Sets Default explicitly, so loading into an existing menu drops any earlier
				// alignment.
				this.DropDownAlign = DropDownAlignment.Default;
			}
			// Missing attributes fall back to 0, 0 and false, which match the DefaultValue
			// attributes on these properties.
			this.LargeItemDropDownWidth = XmlUtil.Read(node, "largeItemDropDownWidth", 0);
			this.MaxDropDownItems = XmlUtil.Read(node, "maxDropDownItems", 0);
			this.GripHandleVisible = XmlUtil.Read(node, "gripHandleVisible", false);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("menu");
			// Base output is nested inside the "menu" element, so it all belongs to this item on
			// load.
			base.Save(writer);
			writer.WriteEndElement();
		}

		internal override void SaveDropDownProperties(XmlWriter writer)
		{
			// Each value is passed the same default that LoadDropDownProperties gives
			// XmlUtil.Read, so save and load stay symmetric.
			XmlUtil.Write(writer, "text", this.Text, string.Empty);
			XmlUtil.Write(writer, "keyTip", this.KeyTip, string.Empty);
			// Default is never written; on load the absent attribute maps back to Default.
			if (this.DropDownAlign != DropDownAlignment.Default)
			{
				// Writes the enum member name, which Enum.Parse turns back into the same value on
				// load.
				writer.WriteAttributeString("dropDownAlign", DropDownAlign.ToString());
			}
			XmlUtil.Write(writer, "largeItemDropDownWidth", this.LargeItemDropDownWidth, 0);
			XmlUtil.Write(writer, "maxDropDownItems", this.MaxDropDownItems, 0);
			XmlUtil.Write(writer, "gripHandleVisible", this.GripHandleVisible, false);
		}

		#endregion

#region Properties

		/// <summary>
		/// Only designer visibility changes here, and both accessors defer to the base
		/// implementation.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Advanced),
		]
		public override bool CanBeAddedToQat
		{
			get
			{
				return base.CanBeAddedToQat;
			}
			set
			{
				base.CanBeAddedToQat = value;
			}
		}

		/// <summary>
		/// Gets or sets the text for this item.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonMenu.Text", "Gets or sets the text associated with the menu."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text
		{
			get
			{
				// Like every public property in this class, it reads from and writes to the shared
				// item, not a field of the menu.
				return this.SharedMenu.Text;
			}
			set
			{
				this.SharedMenu.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the KeyTip that provides keyboard access to this component.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonMenu.KeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonMenu."),
		DefaultValue(""),
		Localizable(true)
		]
		public string KeyTip
		{
			get
			{
				return this.SharedMenu.KeyTip;
			}
			set
			{
				this.SharedMenu.KeyTip = value;
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the drop-down portion relative to this component.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonDropDownBase.DropDownAlign", "Alignment of the drop-down portion relative to this component."),
		DefaultValue(DropDownAlignment.Default),
		Localizable(true)
		]
		public DropDownAlignment DropDownAlign
		{
			get
			{
				return this.SharedMenu.DropDownAlign;
			}
			set
			{
				this.SharedMenu.DropDownAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the drop-down portion if it contains large items.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonMenu.LargeItemDropDownWidth", "Specifies the width of a drop-down menu with large items if the value is greater than 100. Large items (buttons and menus) show the Description text."),
		DefaultValue(0)
		]
		public int LargeItemDropDownWidth
		{
			get
			{
				return this.SharedMenu.LargeItemDropDownWidth;
			}
			set
			{
				this.SharedMenu.LargeItemDropDownWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of items to display in the drop-down list.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonMenu.MaxDropDownItems", "Gets or sets the maximum number of items to display in the drop-down list."),
		DefaultValue(0)
		]
		public int MaxDropDownItems
		{
			get
			{
				return this.SharedMenu.MaxDropDownItems;
			}
			set
			{
				this.SharedMenu.MaxDropDownItems = value;
			}
		}

		/// <summary>
		/// Gets or sets value indicating whether this drop-down can be resized.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonMenu.GripHandleVisible", "Gets or sets a value indicating whether the drop-down can be resized."),
		DefaultValue(false)
		]
		public bool GripHandleVisible
		{
			get
			{
				return this.SharedMenu.GripHandleVisible;
			}
			set
			{
				this.SharedMenu.GripHandleVisible = value;
			}
		}

		/// <summary>
		/// Hidden from the property grid and from designer serialization, and
		/// SaveDropDownProperties does not write it either.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ArrowVisible
		{
			get
			{
				return this.SharedMenu.ArrowVisible;
			}
			set
			{
				this.SharedMenu.ArrowVisible = value;
			}
		}

		internal XRibbonMenu XRibbonMenu
		{
			get
			{
				// Assumes CreateElement stored an XRibbonMenu in _xElement.
				return (XRibbonMenu)this._xElement;
			}
		}

		internal SharedMenu SharedMenu
		{
			get
			{
				// Every public property goes through this cast, so all of them depend on
				// CreateSharedItem having stored a SharedMenu.
				return (SharedMenu)this._sharedItem;
			}
        }
#endregion
    }
}
