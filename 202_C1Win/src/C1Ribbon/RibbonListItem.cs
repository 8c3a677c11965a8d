/*
 * Represents a single list entry whose content is a small set of child items and that is
 * serialized as a listItem XML element. The children live in an item collection created in
 * CreateCollections, beside the children of the XRibbonListItem element, and the selection flag
 * and key tip are stored on that element. Load and Save round-trip the selectable flag, key tip,
 * image properties and children in the same layout. RaiseClick fires the public Click event and
 * then a ribbon-level click event. Image, description and layout properties from the base item are
 * pinned and hidden.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using C1.Util.Win;
using C1.Framework;


using C1.Util.Localization;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	using C1CategoryAttribute = Localization.C1CategoryAttribute;
	using C1DescriptionAttribute = Localization.C1DescriptionAttribute;

	/// <summary>
	/// Represents an item in a list that can only contain RibbonButton, RibbonLabel and RibbonSeparator controls.
	/// </summary>
	public class RibbonListItem : RibbonItem
	{
		#region embedded members

		/// <summary>
		/// Child items of this list item, assigned only in CreateCollections.
		/// </summary>
		private RibbonItemCollection _items;

		#endregion embedded members

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonListItem"/> class.
		/// </summary>
		public RibbonListItem()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonListItem"/> class with a specified item.
		/// </summary>
		/// <param name="item">A <see cref="RibbonItem"/> instance.</param>
		public RibbonListItem(RibbonItem item)
			: this()
		{
			// Adds the given item as the initial child; this() has already run the base
			// constructor.
			_items.Add(item);
		}

		#endregion constructors

		#region creation methods

		internal override void CreateElement()
		{
			// This element stores the hit-test flag and key tip that AllowSelection and KeyTip
			// read and write.
			_xElement = new XRibbonListItem(this);
		}

		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedItem(_xElement);
		}

		internal override void CreateCollections()
		{
			_items = new RibbonItemCollection(this, ItemListType.Items);
		}

		internal override void ClearCollections()
		{
			_items.ClearAndDisposeItemsDirect();
		}

		internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
		{
			// Works depth first: every child clears its own collections on the design surface
			// before this list is emptied.
			foreach (RibbonItem item in _items)
				item.ClearCollectionsOnDesignSurface(cd);

			// Changing before the clear and Changed after it tell the designer that the Items
			// property of this list item is being modified.
			PropertyDescriptor pdItems = TypeDescriptor.GetProperties(this).Find("Items", false);
			cd.Changing(this, pdItems);
			_items.ClearAndDisposeItemsDirect();
			cd.Changed(this, pdItems);
		}

		#endregion creation methods

		#region miscellaneous methods

		internal override string GetCollectionEditorDisplayText()
		{
			// Only the first child is consulted. Its text is shown when it is a RibbonButton or
			// RibbonLabel; an empty list, or a list item whose first child is a separator, gives
			// null.
			if (_items.Count > 0)
			{
				RibbonItem item = _items[0];

				if (item is RibbonButton)
				{
					return ((RibbonButton)item).Text;
				}
				else if (item is RibbonLabel)
				{
					return ((RibbonLabel)item).Text;
				}
			}

			return null;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ListItem;
		}

		#endregion miscellaneous methods

		#region item collections

		/// <summary>
		/// Only the Items list exists; other list types yield null here and in the editor methods
		/// below.
		/// </summary>
		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					return _items;
				default:
					return null;
			}
		}

		internal override ElementList GetElements(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					return _xElement.Children;
				default:
					return null;
			}
		}

		#endregion item collections

		#region editor support

		internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					// These four creation types line up with the four type codes IsValidItem
					// accepts.
					return new Type[]
					{
						typeof(RibbonButton),
						typeof(RibbonLabel),
						typeof(RibbonSeparator),
						typeof (RibbonToggleButton)
					};
				default:
					return null;
			}
		}

		internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					// Accepted type codes are Button, Label, Separator and ToggleButton;
					// everything else, including a nested list item, is rejected.
					switch (item.TypeCode)
					{
						case RibbonItemTypeCode.Button:
						case RibbonItemTypeCode.Label:
						case RibbonItemTypeCode.Separator:
						case RibbonItemTypeCode.ToggleButton:
							return true;
					}
					break;
			}

			return false;
		}

		internal override string GetEditorCaption(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					// Localized caption for the collection editor of Items.
					return Strings.MiscStrings.ListItemItemsCE;
				default:
					return null;
			}
		}

		#endregion editor support

		#region load and save methods

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			// load other properties
			LoadCommonProperties(node);
			// Defaults match those Save passes (true and empty), so a missing attribute gives a
			// selectable item with no key tip. KeyTip goes through its setter and is therefore
			// upper-cased on load.
			this.AllowSelection = XmlUtil.Read(node, "selectable", true);
			this.KeyTip = XmlUtil.Read(node, "keyTip", string.Empty);
			LoadImageProperties(node);

			// load collections
			_items.ClearAndDisposeItems();

			// Only element nodes become child items; text, whitespace and comment nodes are
			// skipped.
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Element)
				{
					// Each child joins the collection before loading itself, and ItemDeserialized
					// fires only after its Load returns.
					RibbonItem item = RibbonItem.Create(childNode, rc);
					_items.Add(item);
					item.Load(childNode, rc);
					rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
				}
			}
		}

		internal override void Save(XmlWriter writer)
		{
			// Properties are written before the children, and the children nest inside listItem as
			// the element child nodes that Load reads back.
			writer.WriteStartElement("listItem");
			SaveCommonProperties(writer);

			XmlUtil.Write(writer, "selectable", this.AllowSelection, true);
			XmlUtil.Write(writer, "keyTip", this.KeyTip, string.Empty);
			SaveImageProperties(writer);

			foreach (RibbonItem item in _items)
				item.Save(writer);

			writer.WriteEndElement();
		}
		#endregion load and save methods

		#region public

		/// <summary>
		/// Gets or sets whether this <see cref="RibbonListItem"/> can be selected.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonListItem.AllowSelection", "Gets or sets a value indicating whether this item can be selected.")]
		[DefaultValue(true)]
		public bool AllowSelection
		{
			// Selection maps directly onto the element's hit-testability, so false makes the
			// element not hit-testable.
			get { return _xElement.HitTestable; }
			set { _xElement.HitTestable = value; }
		}

		/// <summary>
		/// Gets or sets the key tip assigned to this <see cref="RibbonListItem"/>.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonListItem.KeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonListItem.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string KeyTip
		{
			get { return XRibbonListItem.KeyTip; }
			// Stored upper-cased in the current culture and never null. For example, "ab" becomes
			// "AB", null becomes an empty string, and under a Turkish culture "i" becomes "İ".
			set { XRibbonListItem.KeyTip = (value != null) ? value.ToUpper(CultureInfo.CurrentCulture) : string.Empty; }
		}

		/// <summary>
		/// Gets the collection of child Ribbon items.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonListItem.Items", "Gets the collection of Ribbon items in this list item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection Items
		{
			get
			{
				return _items;
			}
		}

		protected bool ShouldSerializeItems()
		{
			// Designer serialization convention: Items is serialized only when it holds at least
			// one child.
			return _items.Count > 0;
		}

		/// <summary>
		/// Occurs when the ListItem is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("RibbonListItem.Click", "Occurs when the list item is clicked.")]
		public event EventHandler Click;

		/// <summary>
		/// This is the method that actually fires the Click event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnClick(EventArgs e)
		{
			// Raised only when at least one handler is attached; an override can act before the
			// handlers or suppress them.
			if (Click != null)
				Click(this, e);
		}

		internal void RaiseClick()
		{
			// A disposed item raises nothing. Mouse capture is released before any handler runs,
			// then Click fires, and only after it the ribbon-level Click event.
			if (!IsDisposed)
			{
				Win32.ReleaseCapture();
				OnClick(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.Click);
			}
		}

		#endregion public

		#region hidden properties and events

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Description
		{
			// This and the hidden overrides below return a fixed value and ignore any assigned
			// value, and they are kept out of the property grid and designer serialization.
			get { return string.Empty; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool FlipImageRtl
		{
			get { return false; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AllowImageScaling
		{
			get { return false; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image SmallImage
		{
			get { return null; }
			set{ }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int SmallImageIndex
		{
			get { return -1; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string SmallImageKey
		{
			get { return string.Empty; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image LargeImage
		{
			get { return null; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int LargeImageIndex
		{
			get { return -1; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string LargeImageKey
		{
			get { return string.Empty; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextImageRelation TextImageRelation
		{
			get { return TextImageRelation.Automatic; }
			set { }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SupportedGroupSizing SupportedGroupSizing
		{
			get { return SupportedGroupSizing.Any; }
			set { }
		}

		#endregion hidden properties and events

		#region privates

		/// <summary>
		/// Typed view of _xElement, to which CreateElement assigns an XRibbonListItem.
		/// </summary>
		internal XRibbonListItem XRibbonListItem
		{
			get { return (XRibbonListItem)_xElement; }
		}

		#endregion privates
	}
}
