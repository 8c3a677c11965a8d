/*
 * Provides the shared base for ribbon items whose drop-down pane holds a list of child items. The
 * children live in _items, which CreateCollections creates. Visual state and event handlers live
 * on an XRibbonDropDownBase element and a SharedDropDown object, reached by casting _xElement and
 * _sharedItem. Load and Save follow the same order: common, drop-down and image properties, then
 * the children. The drop-down property hooks are empty here so subclasses can fill them. The
 * public DropDown and DropDownClosed events store their handlers on the shared object, and the
 * internal Raise methods invoke them and then report the event to the ribbon.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using C1.Win.C1Ribbon.Localization;
using C1.Framework;

using ElementList = C1.Framework.ElementList;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a base class that specifies common properties for all items that provide drop-down lists.
	/// </summary>
	public abstract class RibbonDropDownBase : RibbonItem
	{
		#region Initialization by User

		/// <summary>
		/// Child items of the drop-down pane; GetItems returns it only for ItemListType.Items, and
		/// the Items property casts it to RibbonItemCollection.
		/// </summary>
		internal RibbonItemCollectionBase _items;

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonDropDownBase"/> class.
		/// </summary>
		public RibbonDropDownBase() : base()
		{
		}

		#endregion

		#region Internal Methods

		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedDropDown(this.XRibbonDropDownBase);
		}

		internal override void CreateCollections()
		{
			_items = new RibbonItemCollection(this, ItemListType.Items);
		}

		internal override void ClearCollections()
		{
			_items.ClearAndDisposeItemsDirect();
		}

		/// <summary>
		/// Children are cleared first, then this list is cleared between Changing and Changed calls
		/// for the "Items" property, so the designer is notified of the collection change.
		/// </summary>
		internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
		{
			foreach (RibbonItem item in _items)
			{
				item.ClearCollectionsOnDesignSurface(cd);
			}
			PropertyDescriptor pd = TypeDescriptor.GetProperties(this).Find("Items", false);
			cd.Changing(this, pd);
			_items.ClearAndDisposeItemsDirect();
			cd.Changed(this, pd);
		}

		internal override void CopyItemsFrom(RibbonItem sourceItem)
		{
			// The cast requires the source to be a RibbonDropDownBase; a child whose Clone returns
			// null is skipped rather than added.
			foreach (RibbonItem item in ((RibbonDropDownBase)sourceItem).Items)
			{
				RibbonItem newItem = item.Clone();
				if (newItem != null) _items.AddDirect(newItem);
			}
		}

		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			return listType == ItemListType.Items ? _items : null;
		}

		internal override ElementList GetElements(ItemListType listType)
		{
			// Elements always come from the element's drop-down pane, whatever list type is
			// passed.
			return XRibbonDropDownBase.DropDownPane.GetElements(listType);
		}

		internal override System.Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			return listType == ItemListType.Items ?
				new Type[] {
							   typeof(RibbonButton),
							   typeof(RibbonColorPicker),
							   typeof(RibbonColorPickerItem),
							   typeof(RibbonComboBox),
							   typeof(RibbonGallery),
							   typeof(RibbonLabel),
							   typeof(RibbonMenu),
							   typeof(RibbonSeparator),
							   typeof(RibbonSplitButton),
							   typeof(RibbonToggleButton) } :
				null;
		}

		/// <summary>
		/// Accepts more types than GetEditorNewItemTypes offers, for example ControlHost and
		/// ToggleGroup, so loaded or code-added items of those types are still valid.
		/// </summary>
		internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
			if (listType == ItemListType.Items)
			{
				switch (item.TypeCode)
				{
					case RibbonItemTypeCode.Button:
					case RibbonItemTypeCode.ColorPicker:
					case RibbonItemTypeCode.ColorPickerItem:
					case RibbonItemTypeCode.ComboBox:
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
			}
			return false;
		}

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadCommonProperties(node);
			LoadDropDownProperties(node);
			LoadImageProperties(node);

			// Existing children are disposed first, so loading replaces the list instead of
			// appending to it.
			_items.ClearAndDisposeItems();
			foreach (XmlNode childNode in node.ChildNodes)
			{
				// Only element nodes become items; text, comment and other node types are ignored.
				if (childNode.NodeType == XmlNodeType.Element)
				{
					RibbonItem item = RibbonItem.Create(childNode, rc);
					_items.Add(item);	// to initialize ribbon engine
					item.Load(childNode, rc);
					// Raised after the item has fully loaded, once per created item.
					rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
				}
			}
		}

		internal virtual void LoadDropDownProperties(XmlNode node)
		{
		}

		internal override void Save(XmlWriter writer)
		{
			SaveCommonProperties(writer);
			SaveDropDownProperties(writer);
			SaveImageProperties(writer);

			foreach (RibbonItem item in _items)
			{
				item.Save(writer);
			}
		}

		internal virtual void SaveDropDownProperties(XmlWriter writer)
		{
		}

		#endregion

		#region Public

		#region Not Browsable/Serializable

		#region Items

		/// <summary>
		/// Gets the collection of items in the drop-down portion of this RibbonDropDownBase.
		/// </summary>
		[C1Category("Behavior"), C1Description("RibbonDropDownBase.Items", "Gets the collection of items in the drop-down portion of this RibbonDropDownBase.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection Items
		{
			get
			{
				return (RibbonItemCollection)_items;
			}
		}

		/// <summary>
		/// Determines whether to persist the <see cref="Items"/> collection.
		/// </summary>
		/// <returns><b>true</b> if the <see cref="Items"/> collection contains one or more items; otherwise, <b>false</b>.</returns>
		protected virtual bool ShouldSerializeItems()
		{
			// An empty list is not persisted.
			return _items.Count > 0;
		}

		#endregion

		#endregion

		#region DroppedDown

		/// <summary>
		/// Gets or sets a value indicating whether the drop-down portion of this RibbonDropDownBase is visible.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DroppedDown
		{
			get
			{
				return XRibbonDropDownBase.IsDroppedDown;
			}
			set
			{
				XRibbonDropDownBase.IsDroppedDown = value;
			}
		}

		#endregion

		#region DropDown

		/// <summary>
		/// Occurs when the drop-down portion of this element is shown.
		/// </summary>
		[C1Category("Drop-Down", "Drop-Down"), C1Description("RibbonDropDownBase.DropDown", "Occurs when the drop-down portion of this element is shown.")]
		public event EventHandler DropDown
		{
			add
			{
				// The handler is stored on the shared object, which OnDropDown queries when
				// raising the event.
				SharedDropDown.DropDown += value;
			}
			remove
			{
				if (SharedDropDown != null)
					SharedDropDown.DropDown -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="DropDown"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
		protected virtual void OnDropDown(EventArgs e)
		{
			// The handler comes from the shared object but is invoked with this item as sender.
			EventHandler handler = SharedDropDown.GetDropDownHandler();
			if (handler != null) 
				handler(this, e);
		}

		internal void RaiseDropDown()
		{
			// A disposed item raises neither the user event nor the ribbon-level event; the user
			// handler runs first.
			if (!IsDisposed)
			{
				OnDropDown(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.DropDown);
			}
		}

		#endregion

		#region DropDownClosed

		/// <summary>
		/// Indicates that the drop-down portion of this element has closed.
		/// </summary>
		[C1Category("Drop-Down", "Drop-Down"), C1Description("RibbonDropDownBase.DropDownClosed", "Indicates that the drop-down portion of this element has closed.")]
		public event EventHandler DropDownClosed
		{
			add
			{
				SharedDropDown.DropDownClosed += value;
			}
			remove
			{
				if (SharedDropDown != null)
					SharedDropDown.DropDownClosed -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="DropDownClosed"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
		protected virtual void OnDropDownClosed(EventArgs e)
		{
			EventHandler handler = SharedDropDown.GetDropDownClosedHandler();
			if (handler != null) 
				handler(this, e);
		}

		internal void RaiseDropDownClosed()
		{
			if (!IsDisposed)
			{
				OnDropDownClosed(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.DropDownClosed);
			}
		}

		#endregion

		#endregion

		#region Internal Properties

		internal XRibbonDropDownBase XRibbonDropDownBase
		{
			get
			{
				return (XRibbonDropDownBase)_xElement;
			}
		}

		internal SharedDropDown SharedDropDown
		{
			get
			{
				return (SharedDropDown)_sharedItem;
			}
		}

		#endregion
	}
}
