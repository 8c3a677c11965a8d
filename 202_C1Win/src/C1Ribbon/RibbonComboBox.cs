using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;
using SR = C1.Win.C1Ribbon.Localization.Strings;


namespace C1.Win.C1Ribbon
{
	#region RibbonComboBox

	/// <summary>
	/// Represents a combobox on a ribbon.
	/// </summary>
	[DefaultEvent("SelectedIndexChanged")]
	public class RibbonComboBox : RibbonDropDownBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="RibbonComboBox"/>.
		/// </summary>
		public RibbonComboBox()
			: base()
		{
		}

		#endregion

		#region Ribbon Hierarchy

		/// <summary>
		/// Creates the appropriate XRibbon element.
		/// </summary>
		internal override void CreateElement()
		{
			// The shared item is built from this element, so the element has to be created before
			// CreateSharedItem runs.
			_xElement = new XRibbonComboBox(this);
		}

		/// <summary>
		/// Creates the appropriate shared item.
		/// </summary>
		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedComboBox(XRibbonComboBox);
		}

		/// <summary>
		/// Creates new empty items collections.
		/// </summary>
		internal override void CreateCollections()
		{
			base.CreateCollections();
			// The menu list uses the ExtraItems list type, which GetItems, IsValidItem and the
			// editor all use to tell it apart from Items.
			_menuItems = new RibbonItemCollection(this, ItemListType.ExtraItems);
		}

		/// <summary>
		/// Clears items collections.
		/// </summary>
		internal override void ClearCollections()
		{
			base.ClearCollections();
			// Menu items are disposed along with the items the base class clears.
			_menuItems.ClearAndDisposeItemsDirect();
		}

		internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
		{
			// Clear items first:
			foreach (RibbonItem ri in _items)
			{
				ri.ClearCollectionsOnDesignSurface(cd);
			}

			foreach (RibbonItem ri in _menuItems)
			{
				ri.ClearCollectionsOnDesignSurface(cd);
			}

			// Get properties:
			PropertyDescriptor propertyItems = TypeDescriptor.GetProperties(this).Find("Items", false);
			PropertyDescriptor propertyMenuItems = TypeDescriptor.GetProperties(this).Find("MenuItems", false);

			// Clear "Items":
			cd.Changing(this, propertyItems);
			_items.ClearAndDisposeItemsDirect();
			cd.Changed(this, propertyItems);

			// Clear "MenuItems":
			cd.Changing(this, propertyMenuItems);
			_menuItems.ClearAndDisposeItemsDirect();
			cd.Changed(this, propertyMenuItems);
		}

		/// <summary>
		/// Copies all items from another item.
		/// </summary>
		/// <param name="sourceItem">Item to copy items from.</param>
		internal override void CopyItemsFrom(RibbonItem sourceItem)
		{
			base.CopyItemsFrom(sourceItem);

			// Menu items are deep-copied into the new box. A clone that comes back null is
			// skipped, so the copy can have fewer menu items than the source.
			foreach (RibbonItem ri in ((RibbonComboBox)sourceItem).MenuItems)
			{
				// A clone that comes back null is skipped rather than added.
				RibbonItem newRi = (RibbonItem)ri.Clone();
				if (newRi != null)
				{
					_menuItems.AddDirect(newRi);
				}
			}
		}

		/// <summary>
		/// Called when the new object is added to an appropriate collection.
		/// </summary>
		/// <param name="collection">An item collection the current object is added to.</param>
		internal override void InitializeNew(RibbonItemCollection collection)
		{
			// Set default label text:
			Label = SR.MiscStrings.ComboBox;
		}

		/// <summary>
		/// Identifies this item's type when other items check whether it belongs in their lists.
		/// </summary>
		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ComboBox;
		}

		/// <summary>
		/// Gets the items collection of specified type.
		/// </summary>
		/// <param name="listType">List type.</param>
		/// <returns>Items collection of specified type.</returns>
		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					return _items;
				case ItemListType.ExtraItems:
					return _menuItems;
				default:
					return null;
			}
		}


		internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					// These are the types the designer editor offers for each list; IsValidItem
					// decides what may actually be added.
					return new Type[] { typeof(RibbonButton), typeof(RibbonLabel) };
				case ItemListType.ExtraItems:
					return new Type[] { 
						typeof(RibbonButton),
						typeof(RibbonColorPicker),
						typeof(RibbonColorPickerItem),
						typeof(RibbonGallery),
						typeof(RibbonLabel),
						typeof(RibbonMenu),
						typeof(RibbonSeparator),
						typeof(RibbonSplitButton),
						typeof(RibbonToggleButton)
					};
				default:
					return null;
			}
		}

		/// <summary>
		/// Items accepts only buttons and labels. The menu list also accepts control hosts and
		/// toggle groups, which are valid here even though the editor does not offer them as new
		/// item types.
		/// </summary>
		internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
			RibbonItemTypeCode code = item.TypeCode;
			switch (listType)
			{
				case ItemListType.Items:
					return (code == RibbonItemTypeCode.Button || code == RibbonItemTypeCode.Label);
				case ItemListType.ExtraItems:
					switch (code)
					{
						case RibbonItemTypeCode.Button:
						case RibbonItemTypeCode.ColorPicker:
						case RibbonItemTypeCode.ColorPickerItem:
						case RibbonItemTypeCode.ControlHost:
						case RibbonItemTypeCode.Gallery:
						case RibbonItemTypeCode.Label:
						case RibbonItemTypeCode.Menu:
						case RibbonItemTypeCode.Separator:
						case RibbonItemTypeCode.SplitButton:
						case RibbonItemTypeCode.ToggleButton:
						case RibbonItemTypeCode.ToggleGroup:
							return true;
					}
					return false;
				default:
					return false;
			}
		}

		internal override string GetEditorCaption(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					return SR.MiscStrings.ComboBoxItemsCE;
				case ItemListType.ExtraItems:
					return SR.MiscStrings.ComboBoxMenuCE;
				default:
					return null;
			}
		}

		#endregion

		#region Private properties

		/// <summary>
		/// The text label shown for this item comes from the Label property.
		/// </summary>
		internal override string GetTextLabel()
		{
			return Label;
		}

		#endregion

		#region Persistence

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadComboBoxProperties(node, rc, true);
		}

		/// <summary>
		/// With loadItems false, Items keeps its current contents and only the properties and
		/// MenuItems are replaced from the node.
		/// </summary>
		internal void LoadComboBoxProperties(XmlNode node, IRibbonControl rc, bool loadItems)
		{
			LoadCommonProperties(node);

			// Each default given here must match the default used in SaveComboBoxProperties and
			// the DefaultValue attribute. Save leaves out values equal to the default, and load
			// fills them back in from these same values.
			Label = XmlUtil.Read(node, "label", string.Empty);
			LabelWidth = XmlUtil.Read(node, "labelWidth", -1);
			KeyTip = XmlUtil.Read(node, "keyTip", string.Empty);
			GapBeforeTextArea = XmlUtil.Read(node, "gapBeforeTextArea", 0);
			TextAreaWidth = XmlUtil.Read(node, "textAreaWidth", 80);
			MaxLength = XmlUtil.Read(node, "maxLength", 250);
			CueBanner = XmlUtil.Read(node, "cueBanner", string.Empty);
			Text = XmlUtil.Read(node, "text", string.Empty);
			ReadOnly = XmlUtil.Read(node, "readOnly", false);

			string s = XmlUtil.Read(node, "textAlign", string.Empty);
			// An empty or missing attribute means the default. Any other text must be an exact
			// enum member name, or Enum.Parse throws and loading stops.
			if (s.Length > 0)
			{
				TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), s);
			}
			else
			{
				TextAlign = HorizontalAlignment.Left;
			}

			s = XmlUtil.Read(node, "dropDownStyle", string.Empty);
			if (s.Length > 0)
			{
				DropDownStyle = (RibbonComboBoxStyle)Enum.Parse(typeof(RibbonComboBoxStyle), s);
			}
			else
			{
				DropDownStyle = RibbonComboBoxStyle.DropDown;
			}

			s = XmlUtil.Read(node, "dropDownAlign", string.Empty);
			if (s.Length > 0)
			{
				DropDownAlign = (DropDownAlignment)Enum.Parse(typeof(DropDownAlignment), s);
			}
			else
			{
				DropDownAlign = DropDownAlignment.Default;
			}

			s = XmlUtil.Read(node, "autoCompleteMode", string.Empty);
			if (s.Length > 0)
			{
				AutoCompleteMode = (ComboBoxAutoCompleteMode)Enum.Parse(typeof(ComboBoxAutoCompleteMode), s);
			}
			else
			{
				AutoCompleteMode = ComboBoxAutoCompleteMode.Append;
			}

			MaxDropDownItems = XmlUtil.Read(node, "maxDropDownItems", 8);
			GripHandleVisible = XmlUtil.Read(node, "gripHandleVisible", false);

			LoadImageProperties(node);

			XmlNode nodeItems;
			if (loadItems)
			{
				// Existing items are disposed before the saved list is read, so loading twice
				// never produces duplicates.
				_items.ClearAndDisposeItems();
				nodeItems = node.SelectSingleNode("items");
				if (nodeItems != null)
				{
					foreach (XmlNode nodeItem in nodeItems.ChildNodes)
					{
						// Only element nodes become items; comments and whitespace inside the list
						// are skipped.
						if (nodeItem.NodeType == XmlNodeType.Element)
						{
							RibbonItem ri = RibbonItem.Create(nodeItem, rc);
							// The item is added to the collection before Load runs, so it already
							// has its owner while its properties are read; the deserialized event
							// fires only after it is fully loaded.
							_items.Add(ri);
							ri.Load(nodeItem, rc);
							rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(ri));
						}
					}
				}
			}

			// MenuItems is always cleared and reloaded, whatever loadItems is set to, so a node
			// without a "menuItems" element leaves the menu empty.
			_menuItems.ClearAndDisposeItems();
			nodeItems = node.SelectSingleNode("menuItems");
			if (nodeItems != null)
			{
				foreach (XmlNode nodeItem in nodeItems.ChildNodes)
				{
					if (nodeItem.NodeType == XmlNodeType.Element)
					{
						RibbonItem ri = RibbonItem.Create(nodeItem, rc);
						_menuItems.Add(ri);
						ri.Load(nodeItem, rc);
						rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(ri));
					}
				}
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("comboBox");

			SaveComboBoxProperties(writer, true);

			writer.WriteEndElement();
		}

		internal void SaveComboBoxProperties(XmlWriter writer, bool saveItems)
		{
			SaveCommonProperties(writer);

			XmlUtil.Write(writer, "label", Label, string.Empty);
			XmlUtil.Write(writer, "labelWidth", LabelWidth, -1);
			XmlUtil.Write(writer, "keyTip", KeyTip, string.Empty);
			XmlUtil.Write(writer, "gapBeforeTextArea", GapBeforeTextArea, 0);
			XmlUtil.Write(writer, "textAreaWidth", TextAreaWidth, 80);
			XmlUtil.Write(writer, "maxLength", MaxLength, 250);
			XmlUtil.Write(writer, "cueBanner", CueBanner, string.Empty);
			XmlUtil.Write(writer, "text", Text, string.Empty);
			XmlUtil.Write(writer, "readOnly", ReadOnly, false);

			// The enum values are written as names only when they differ from their defaults,
			// which is the form LoadComboBoxProperties expects to parse.
			if (TextAlign != HorizontalAlignment.Left)
				writer.WriteAttributeString("textAlign", TextAlign.ToString());

			if (DropDownStyle != RibbonComboBoxStyle.DropDown)
				writer.WriteAttributeString("dropDownStyle", DropDownStyle.ToString());

			if (DropDownAlign != DropDownAlignment.Default)
				writer.WriteAttributeString("dropDownAlign", DropDownAlign.ToString());

			if (AutoCompleteMode != ComboBoxAutoCompleteMode.Append)
				writer.WriteAttributeString("autoCompleteMode", AutoCompleteMode.ToString());

			XmlUtil.Write(writer, "maxDropDownItems", MaxDropDownItems, 8);
			XmlUtil.Write(writer, "gripHandleVisible", GripHandleVisible, false);

			SaveImageProperties(writer);

			// Empty lists write no element at all; on load, a missing element gives an empty list.
			if (saveItems && _items.Count > 0)
			{
				writer.WriteStartElement("items");

				foreach (RibbonItem ri in _items)
				{
					ri.Save(writer);
				}

				writer.WriteEndElement();
			}

			if (_menuItems.Count > 0)
			{
				writer.WriteStartElement("menuItems");

				foreach (RibbonItem ri in _menuItems)
				{
					ri.Save(writer);
				}

				writer.WriteEndElement();
			}
		}

		#endregion

		#region Public properties

		#region Common

		/// <summary>
		/// Gets or sets a value that determines whether this item can be added to the Quick Access Toolbar by the end-user.
		/// </summary>
		/// <remarks>
		/// <para>
		/// An end-user can interactively add an item to the Quick Access Toolbar by right-clicking the item,
		/// and then choosing the 'Add to Quick Access Toolbar' command.
		/// </para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override bool CanBeAddedToQat { get { return base.CanBeAddedToQat; } set { base.CanBeAddedToQat = value; } }

		#endregion

		#region Items

		/// <summary>
		/// Gets an object representing the collection of the items contained in this <see cref="RibbonComboBox"/>.
		/// </summary>
		[C1Category("Behavior"), C1Description("RibbonComboBox.Items", "Gets an object representing the collection of the items contained in this RibbonComboBox.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RibbonItemCollection Items { get { return base.Items; } }
		
		/// <exclude/>
		protected override bool ShouldSerializeItems() { return base.Items.Count > 0; }

		#endregion

		#region Menu items

		/// <summary>
		/// Gets the collection of menu items at the bottom of the drop-down portion of this <see cref="RibbonComboBox"/>.
		/// </summary>
		[C1Category("Behavior"), C1Description("RibbonComboBox.MenuItems", "Gets the collection of menu items at the bottom of the drop-down portion of this RibbonComboBox.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection MenuItems { get { return _menuItems; } }
		
		/// <exclude/>
		protected bool ShouldSerializeMenuItems() { return _menuItems.Count > 0; }

		#endregion

		#region Label

		/// <summary>
		/// Gets or sets the label used to identify this <see cref="RibbonComboBox"/>.
		/// </summary>
		[C1Category("Appearance"), DefaultValue("")]
		[Localizable(true), C1Description("RibbonComboBox.Label", "Gets or sets the label used to identify this RibbonComboBox.")]
		public string Label
		{
			// The settings live in the shared item, so each property reads from and writes to that
			// item instead of keeping a field of its own.
			get { return SharedComboBox.Label; }
			set { SharedComboBox.Label = value; }
		}

		#endregion

		#region KeyTip

		/// <summary>
		/// Gets or sets the KeyTip providing keyboard access to a <see cref="RibbonComboBox"/>.
		/// </summary>
		[C1Category("Behavior"), DefaultValue("")]
		[Localizable(true), C1Description("RibbonComboBox.KeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonComboBox.")]
		public string KeyTip
		{
			get { return SharedComboBox.KeyTip; }
			set { SharedComboBox.KeyTip = value; }
		}

		#endregion

		#region Text

		/// <summary>
		/// Gets or sets the text in the <see cref="RibbonComboBox"/>.
		/// </summary>
		[C1Category("Appearance"), DefaultValue("")]
		[Localizable(true), C1Description("RibbonComboBox.Text", "Gets or sets the text in the RibbonComboBox.")]
		public string Text
		{
			get { return SharedComboBox.Text; }
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				// Null has already been turned into an empty string, so null and "" count as the
				// same text and setting either on an empty box raises nothing.
				if (SharedComboBox.Text != value)
				{
					// The visual element is updated first; RaiseTextChanged then copies the
					// element's text back into the shared item, so the two stay in step.
					XRibbonComboBox.SetTextInternally(value);
					RaiseTextChanged();
				}
			}
		}

		#endregion

		#region TextAlign

		/// <summary>
		/// Gets or sets how text is aligned in the <see cref="RibbonComboBox"/>.
		/// </summary>
		[C1Category("Appearance"), DefaultValue(HorizontalAlignment.Left)]
		[Localizable(true), C1Description("RibbonComboBox.TextAlign", "Gets or sets how text is aligned in the RibbonComboBox.")]
		public HorizontalAlignment TextAlign
		{
			get { return SharedComboBox.TextAlign; }
			set { SharedComboBox.TextAlign = value; }
		}

		#endregion

		#region DropDownStyle

		/// <summary>
		/// Specifies the style of the <see cref="RibbonComboBox"/>.
		/// </summary>
		[C1Category("Appearance"), DefaultValue(RibbonComboBoxStyle.DropDown)]
		[C1Description("RibbonComboBox.DropDownStyle", "Specifies the style of the RibbonComboBox.")]
		public RibbonComboBoxStyle DropDownStyle
		{
			get { return SharedComboBox.DropDownStyle; }
			set { SharedComboBox.DropDownStyle = value; }
		}

		#endregion

		#region DropDownAlign

		/// <summary>
		/// Alignment of the drop-down portion relative to this component.
		/// </summary>
		[C1Category("Appearance"), DefaultValue(DropDownAlignment.Default)]
		[Localizable(true), C1Description("RibbonDropDownBase.DropDownAlign", "Alignment of the drop-down portion relative to this component.")]
		public DropDownAlignment DropDownAlign
		{
			get { return SharedComboBox.DropDownAlign; }
			set { SharedComboBox.DropDownAlign = value; }
		}

		#endregion

		#region AutoCompleteMode
		/// <summary>
		/// An option that controls how automatic completion works for the <see cref="RibbonComboBox"/>.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(ComboBoxAutoCompleteMode.Append)]
		[C1Description("RibbonComboBox.AutoCompleteMode", "An option that controls how automatic completion works for the RibbonComboBox.")]
		public ComboBoxAutoCompleteMode AutoCompleteMode
		{
			get { return SharedComboBox.AutoCompleteMode; }
			set { SharedComboBox.AutoCompleteMode = value; }
		}

		#endregion

		#region SelectedIndex

		/// <summary>
		/// Gets or sets the index specifying the currently selected item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			get { return SharedComboBox.SelectedIndex; }
			set
			{
				// Only -1 is accepted outside the range 0..Count-1; it clears the selection. Any
				// other out-of-range value, including -2 or Count, throws
				// IndexOutOfRangeException.
				if (value < 0 || value >= _items.Count)
				{
					if (value == -1)
					{
						XRibbonComboBox.SetSelectedItem(null, true);
					}
					else
					{
						throw new IndexOutOfRangeException(SR.MiscStrings.IndexOutOfRange);
					}
				}
				else
				{
					// An index that points at a non-button entry, such as a RibbonLabel in Items,
					// is silently ignored and the selection stays as it was.
					RibbonButton rb = Items[value] as RibbonButton;
					if (rb != null)
					{
						XRibbonComboBox.SetSelectedItem(rb.XRibbonButton, true);
					}
				}
			}
		}

		#endregion

		#region SelectedItem

		/// <summary>
		/// Gets or sets the currently selected item in the <see cref="RibbonComboBox"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonButton SelectedItem
		{
			get
			{
				XRibbonButton xrbtn = XRibbonComboBox.SelectedItem;
				return (xrbtn == null ? null : xrbtn.RibbonItem as RibbonButton);
			}
			set
			{
				if (value == null)
				{
					XRibbonComboBox.SetSelectedItem(null, true);
					return;
				}
				else
				{
					// An item that is not in Items is ignored without an exception, so the old
					// selection is kept.
					if (_items.IndexOf(value) >= 0)
					{
						XRibbonComboBox.SetSelectedItem(value.XRibbonButton, true);
					}
				}
			}
		}

		#endregion

		#region HighlightedIndex

		/// <summary>
		/// Gets the index within the drop-down list of the currently highlighted item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HighlightedIndex { get { return XRibbonComboBox.HighlightedIndex; } }

		#endregion

		#region HighlightedItem

		/// <summary>
		/// Gets the currently highlighted item in the drop-down list.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonButton HighlightedItem
		{
			get
			{
				XRibbonButton xrbtn = XRibbonComboBox.HighlightedItem;
				return (xrbtn == null ? null : xrbtn.RibbonItem as RibbonButton);
			}
		}

		#endregion

		#region TextBox

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.TextBox"/> used as a textual part of the combobox.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public TextBox TextBox { get { return XRibbonComboBox.TextBox; } }

		#endregion

		#region LabelWidth

		/// <summary>
		/// The width of the text label. Set to -1 to let the label calculate width automatically.
		/// </summary>
		[C1Category("Appearance"), DefaultValue(-1)]
		[Localizable(true), C1Description("RibbonComboBox.LabelWidth", "The width of the text label. Set to -1 to let the label calculate width automatically.")]
		public int LabelWidth
		{
			get { return SharedComboBox.LabelWidth; }
			set { SharedComboBox.LabelWidth = value; }
		}

		#endregion

		#region GapBeforeTextArea

		/// <summary>
		/// Gets or sets the gap between the label and text area when this <see cref="RibbonComboBox"/> appears on a <see cref="RibbonGroup"/>.
		/// </summary>
		[C1Category("Appearance"), DefaultValue(0)]
		[Localizable(true), C1Description("RibbonComboBox.GapBeforeTextArea", "Gets or sets the gap between the label and text area when this RibbonComboBox appears on a RibbonGroup.")]
		public int GapBeforeTextArea
		{
			get { return SharedComboBox.GapBeforeTextArea; }
			set { SharedComboBox.GapBeforeTextArea = value; }
		}

		#endregion

		#region TextAreaWidth

		/// <summary>
		/// Gets or sets the width of the combobox's text area.
		/// </summary>
		[C1Category("Appearance"), DefaultValue(80)]
		[Localizable(true), C1Description("RibbonComboBox.TextAreaWidth", "Gets or sets the width of the combobox's text area.")]
		public int TextAreaWidth
		{
			get { return SharedComboBox.TextAreaWidth; }
			set { SharedComboBox.TextAreaWidth = value; }
		}

		#endregion

		#region CueBanner

		/// <summary>
		/// Textual cue, or tip, to prompt the user for information.
		/// </summary>
		[C1Category("Appearance"), DefaultValue("")]
		[Localizable(true), C1Description("RibbonComboBox.CueBanner", "Textual cue, or tip, to prompt the user for information.")]
		public string CueBanner
		{
			get { return SharedComboBox.CueBanner; }
			set { SharedComboBox.CueBanner = value; }
		}

		#endregion

		#region MaxLength

		/// <summary>
		/// Gets or sets the maximum length of the string in the <see cref="Text"/> property.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(250)]
		[Localizable(true), C1Description("RibbonComboBox.MaxLength", "Gets or sets the maximum length of the string in the Text property.")]
		public int MaxLength
		{
			get { return SharedComboBox.MaxLength; }
			set { SharedComboBox.MaxLength = value; }
		}

		#endregion

		#region ReadOnly

		/// <summary>
		/// Indicates whether the contents of the component can be changed.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(false)]
		[C1Description("RibbonComboBox.ReadOnly", "Indicates whether the contents of the component can be changed.")]
		public bool ReadOnly
		{
			get { return SharedComboBox.ReadOnly; }
			set { SharedComboBox.ReadOnly = value; }
		}

		#endregion

		#region ContextMenuStrip

		/// <summary>
		/// Gets or sets the shortcut menu for the ribbon item.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextMenuStrip ContextMenuStrip
		{
			get { return SharedComboBox.ContextMenuStrip; }
			set { SharedComboBox.ContextMenuStrip = value; }
		}

		#endregion

		#region MaxDropDownItems

		/// <summary>
		/// Gets or sets the maximum number of items to display in the drop-down list.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(8)]
		[C1Description("RibbonComboBox.MaxDropDownItems", "Gets or sets the maximum number of items to display in the drop-down list.")]
		public int MaxDropDownItems
		{
			get { return SharedComboBox.MaxDropDownItems; }
			set { SharedComboBox.MaxDropDownItems = value; }
		}

		#endregion

		#region GripHandleVisible

		/// <summary>
		/// Gets or sets a value indicating whether the drop-down list can be resized.
		/// </summary>
		[C1Category("Appearance"), DefaultValue(false)]
		[C1Description("RibbonComboBox.GripHandleVisible", "Gets or sets a value indicating whether the drop-down list can be resized.")]
		public bool GripHandleVisible
		{
			get { return SharedComboBox.GripHandleVisible; }
			set { SharedComboBox.GripHandleVisible = value; }
		}

		#endregion

		#region LargeImage

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image LargeImage { get { return null; } set {; } }

		#endregion

		#region LargeImageIndex

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int LargeImageIndex { get { return -1; } set {; } }

		#endregion

		#region LargeImageKey

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string LargeImageKey { get { return string.Empty; } set {; } }

		#endregion

		#region TextImageRelation

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextImageRelation TextImageRelation { get { return TextImageRelation.Automatic; } set {; } }

		#endregion

		#endregion

		#region Events

		#region SelectedIndexChanged

		/// <summary>
		/// Occurs when the value of the <see cref="SelectedIndex"/> property changes.
		/// </summary>
		[C1Category("Behavior"), C1Description("RibbonComboBox.SelectedIndexChanged", "Occurs when the value of the SelectedIndex property changes.")]
		public event EventHandler SelectedIndexChanged
		{
			add { SharedComboBox.SelectedIndexChanged += value; }
			// Handlers can be removed after the shared item is gone, for example during teardown,
			// so the null check keeps removal from throwing; adding has no such check.
			remove { if (SharedComboBox != null) SharedComboBox.SelectedIndexChanged -= value; }
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			EventHandler eh = SharedComboBox.GetSelectedIndexChangedHandler();
			if (eh != null) eh(this, e);
		}
		internal void RaiseSelectedIndexChanged()
		{
			if (!IsDisposed)
			{
				// The shared item's index is synced from the visual element before handlers run,
				// so a handler that reads SelectedIndex sees the new value.
				SharedComboBox.SelectedIndex = XRibbonComboBox.SelectedIndex;
				OnSelectedIndexChanged(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.SelectedIndexChanged);
			}
		}

		#endregion

		#region HighlightedIndexChanged

		/// <summary>
		/// Occurs when the value of the <see cref="HighlightedIndex"/> property changes.
		/// </summary>
		[C1Category("Behavior"), C1Description("RibbonComboBox.HighlightedIndexChanged", "Occurs when the value of the HighlightedIndex property changes.")]
		public event EventHandler HighlightedIndexChanged
		{
			add { SharedComboBox.HighlightedIndexChanged += value; }
			remove { if (SharedComboBox != null) SharedComboBox.HighlightedIndexChanged -= value; }
		}

		/// <summary>
		/// Raises the <see cref="HighlightedIndexChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnHighlightedIndexChanged(EventArgs e)
		{
			EventHandler eh = SharedComboBox.GetHighlightedIndexChangedHandler();
			if (eh != null) eh(this, e);
		}
		internal void RaiseHighlightedIndexChanged()
		{
			if (!IsDisposed)
			{
				OnHighlightedIndexChanged(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.HighlightedIndexChanged);
			}
		}

		#endregion

		#region GotFocus

		/// <summary>
		/// Occurs when the combo box receives focus.
		/// </summary>
		[C1Category("Focus"), C1Description("RibbonComboBox.GotFocus", "Occurs when the combo box receives focus.")]
		public event EventHandler GotFocus
		{
			add { SharedComboBox.GotFocus += value; }
			remove { if (SharedComboBox != null) SharedComboBox.GotFocus -= value; }
		}

		/// <summary>
		/// Raises the <see cref="GotFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnGotFocus(EventArgs e)
		{
			EventHandler eh = SharedComboBox.GetGotFocusHandler();
			if (eh != null) eh(this, e);
		}
		internal void RaiseGotFocus()
		{
			if (!IsDisposed)
			{
				OnGotFocus(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.GotFocus);
			}
		}

		#endregion

		#region LostFocus

		/// <summary>
		/// Occurs when the combo box loses focus.
		/// </summary>
		[C1Category("Focus"), C1Description("RibbonComboBox.LostFocus", "Occurs when the combo box loses focus.")]
		public event EventHandler LostFocus
		{
			add { SharedComboBox.LostFocus += value; }
			remove { if (SharedComboBox != null) SharedComboBox.LostFocus -= value; }
		}

		/// <summary>
		/// Raises the <see cref="LostFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnLostFocus(EventArgs e)
		{
			EventHandler eh = SharedComboBox.GetLostFocusHandler();
			if (eh != null) eh(this, e);
		}
		internal void RaiseLostFocus()
		{
			if (!IsDisposed)
			{
				OnLostFocus(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.LostFocus);
			}
		}

		#endregion

		#region KeyDown

		/// <summary>
		/// Occurs when a key is first pressed.
		/// </summary>
		[C1Category("Key"), C1Description("RibbonComboBox.KeyDown", "Occurs when a key is first pressed.")]
		public event KeyEventHandler KeyDown
		{
			add { SharedComboBox.KeyDown += value; }
			remove { if (SharedComboBox != null) SharedComboBox.KeyDown -= value; }
		}

		/// <summary>
		/// Raises the <see cref="KeyDown"/> event.
		/// </summary>
		/// <param name="e">An <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			KeyEventHandler eh = SharedComboBox.GetKeyDownHandler();
			if (eh != null) eh(this, e);
		}
		/// <summary>
		/// Key events only reach the handlers attached to this item; unlike the other Raise
		/// methods, no ribbon-wide event is raised.
		/// </summary>
		internal void RaiseKeyDown(KeyEventArgs e)
		{
			if (!IsDisposed)
			{
				OnKeyDown(e);
			}
		}

		#endregion

		#region KeyPress

		/// <summary>
		/// Occurs when the user presses and releases a key.
		/// </summary>
		[C1Category("Key"), C1Description("RibbonComboBox.KeyPress", "Occurs when the user presses and releases a key.")]
		public event KeyPressEventHandler KeyPress
		{
			add { SharedComboBox.KeyPress += value; }
			remove { if (SharedComboBox != null) SharedComboBox.KeyPress -= value; }
		}

		/// <summary>
		/// Raises the <see cref="KeyPress"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyPressEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			KeyPressEventHandler eh = SharedComboBox.GetKeyPressHandler();
			if (eh != null) eh(this, e);
		}
		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			if (!IsDisposed)
			{
				OnKeyPress(e);
			}
		}

		#endregion

		#region KeyUp

		/// <summary>
		/// Occurs when a key is released.
		/// </summary>
		[C1Category("Key"), C1Description("RibbonComboBox.KeyUp", "Occurs when a key is released.")]
		public event KeyEventHandler KeyUp
		{
			add { SharedComboBox.KeyUp += value; }
			remove { if (SharedComboBox != null) SharedComboBox.KeyUp -= value; }
		}

		/// <summary>
		/// Raises the <see cref="KeyUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			KeyEventHandler eh = SharedComboBox.GetKeyUpHandler();
			if (eh != null) eh(this, e);
		}
		internal void RaiseKeyUp(KeyEventArgs e)
		{
			if (!IsDisposed)
			{
				OnKeyUp(e);
			}
		}

		#endregion

		#region TextChanged

		/// <summary>
		/// Event raised when the text is changed.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed"), C1Description("RibbonComboBox.TextChanged", "Event raised when the text is changed.")]
		public event EventHandler TextChanged
		{
			add { SharedComboBox.TextChanged += value; }
			remove { if (SharedComboBox != null) SharedComboBox.TextChanged -= value; }
		}

		/// <summary>
		/// Raises the <see cref="TextChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnTextChanged(EventArgs e)
		{
			EventHandler eh = SharedComboBox.GetTextChangedHandler();
			if (eh != null) eh(this, e);
		}
		internal void RaiseTextChanged()
		{
			if (!IsDisposed)
			{
				// Handlers read Text through the shared item, so it is refreshed from the element
				// before they are called.
				SharedComboBox.Text = XRibbonComboBox.Text;
				OnTextChanged(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.TextChanged);
			}
		}

		#endregion

		#region ChangeCommitted

		/// <summary>
		/// Occurs when the user commits changes to the combo box.
		/// </summary>
		[C1Category("Behavior"), C1Description("RibbonComboBox.ChangeCommitted", "Occurs when the user commits changes to the combo box.")]
		public event EventHandler ChangeCommitted
		{
			add { SharedComboBox.ChangeCommitted += value; }
			remove { if (SharedComboBox != null) SharedComboBox.ChangeCommitted -= value; }
		}

		/// <summary>
		/// Raises the <see cref="ChangeCommitted"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnChangeCommitted(EventArgs e)
		{
			EventHandler eh = SharedComboBox.GetChangeCommittedHandler();
			if (eh != null) eh(this, e);
		}
		internal void RaiseChangeCommitted()
		{
			if (!IsDisposed)
			{
				OnChangeCommitted(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.ChangeCommitted);
			}
		}

		#endregion

		#region ChangeCanceled

		/// <summary>
		/// Occurs when the user cancels changes to the combo box.
		/// </summary>
		[C1Category("Behavior"), C1Description("RibbonComboBox.ChangeCanceled", "Occurs when the user cancels changes to the combo box.")]
		public event EventHandler ChangeCanceled
		{
			add { SharedComboBox.ChangeCanceled += value; }
			remove { if (SharedComboBox != null) SharedComboBox.ChangeCanceled -= value; }
		}

		/// <summary>
		/// Raises the <see cref="ChangeCanceled"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnChangeCanceled(EventArgs e)
		{
			EventHandler eh = SharedComboBox.GetChangeCanceledHandler();
			if (eh != null) eh(this, e);
		}
		internal void RaiseChangeCanceled()
		{
			if (!IsDisposed)
			{
				OnChangeCanceled(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.ChangeCanceled);
			}
		}

		#endregion

		#endregion

		#region Sub-components

		/// <summary>
		/// These casts hold because CreateElement and CreateSharedItem always create these exact
		/// types.
		/// </summary>
		internal XRibbonComboBox XRibbonComboBox { get { return (XRibbonComboBox)_xElement; } }
		internal SharedComboBox SharedComboBox { get { return (SharedComboBox)_sharedItem; } }
		internal RibbonItemCollection _menuItems;

		#endregion
	}

	#endregion
}
