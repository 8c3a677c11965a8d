/*
 * Serves as the base for ribbon items that hold a list of child items. It owns one
 * RibbonItemCollection, exposed as Items, and GetElements hands out the element tree's children
 * for the same list. Loading reads common and container properties, then replaces the children
 * with items built from the XML element's child elements, and saving writes the properties
 * followed by each child in order. Editor support limits which item kinds may be children. The
 * image, description and layout properties inherited from RibbonItem are pinned to fixed values
 * and hidden from the designer.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;


using C1.Util.Localization;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	using C1CategoryAttribute = Localization.C1CategoryAttribute;
	using C1DescriptionAttribute = Localization.C1DescriptionAttribute;

	/// <summary>
	/// Abstract class that acts as base class for items that can contain other items.
	/// </summary>
	public abstract class RibbonItemContainer : RibbonItem
	{
		#region embedded members

		/// <summary>
		/// Child items of this container, created in CreateCollections and returned by GetItems for
		/// ItemListType.Items.
		/// </summary>
		internal RibbonItemCollection _items;

		#endregion embedded members

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonItemContainer"/> class.
		/// </summary>
		public RibbonItemContainer()
			: base()
		{
		}

		#endregion constructors

		#region creation methods

		internal override void CreateSharedItem()
		{
			// A generic SharedItem over the element is used here, where RibbonLabel uses its own
			// SharedLabel.
			_sharedItem = new SharedItem(_xElement);
		}

		internal override void CreateCollections()
		{
			_items = new RibbonItemCollection(this, ItemListType.Items);
		}

		internal override void ClearCollections()
		{
			// Clears and disposes every child through the Direct variant, the same call
			// ClearCollectionsOnDesignSurface wraps in designer notifications.
			_items.ClearAndDisposeItemsDirect();
		}

		internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
		{
			// Works depth first: each child empties its own collections before this container's
			// list is cleared, so nested items are cleared on the design surface too.
			foreach (RibbonItem item in _items)
				item.ClearCollectionsOnDesignSurface(cd);

			// Changing before the clear and Changed after it tell the designer that the Items
			// property of this container is being modified.
			PropertyDescriptor pdItems = TypeDescriptor.GetProperties(this).Find("Items", false);
			cd.Changing(this, pdItems);
			_items.ClearAndDisposeItemsDirect();
			cd.Changed(this, pdItems);
		}

		#endregion creation methods

		#region copying methods

		internal override void CopyItemsFrom(RibbonItem sourceItem)
		{
			// The cast throws InvalidCastException if the source is not a container. A child whose
			// Clone returns null is dropped, so the copy can hold fewer items than the source.
			foreach (RibbonItem item in ((RibbonItemContainer)sourceItem).Items)
			{
				RibbonItem clone = item.Clone();
				if (clone != null)
				{
					_items.AddDirect(clone);
				}
			}
		}

		#endregion copying methods

		#region item collections

		/// <summary>
		/// Only the Items list exists; any other list type yields null, as in GetElements and
		/// GetEditorNewItemTypes.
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
					// These are the kinds offered when the collection editor creates a new child;
					// IsValidItem is the separate test of what counts as a valid child.
					return new Type[]
					{
						typeof(RibbonButton),
						typeof(RibbonCheckBox),
						typeof(RibbonColorPicker),
						typeof(RibbonComboBox),
						typeof(RibbonDatePicker),
						typeof(RibbonFontComboBox),
						typeof(RibbonGallery),
						typeof(RibbonLabel),
						typeof(RibbonMenu),
						typeof(RibbonNumericBox),
						typeof(RibbonProgressBar),
						typeof(RibbonSeparator),
						typeof(RibbonSplitButton),
						typeof(RibbonTextBox),
						typeof(RibbonTimePicker),
						typeof(RibbonToggleButton),
						typeof(RibbonTrackBar),
                        typeof(RibbonControlHost)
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
					// Acceptance is decided by TypeCode, not runtime type. ToggleGroup passes here
					// although it is not in the creation list above, and every code not named
					// falls through to false.
					switch (item.TypeCode)
					{
						case RibbonItemTypeCode.Button:
						case RibbonItemTypeCode.CheckBox:
						case RibbonItemTypeCode.ColorPicker:
						case RibbonItemTypeCode.ComboBox:
						case RibbonItemTypeCode.ControlHost:
						case RibbonItemTypeCode.DatePicker:
						case RibbonItemTypeCode.FontComboBox:
						case RibbonItemTypeCode.Gallery:
						case RibbonItemTypeCode.Label:
						case RibbonItemTypeCode.Menu:
						case RibbonItemTypeCode.NumericBox:
						case RibbonItemTypeCode.ProgressBar:
						case RibbonItemTypeCode.Separator:
						case RibbonItemTypeCode.SplitButton:
						case RibbonItemTypeCode.TextBox:
						case RibbonItemTypeCode.TimePicker:
						case RibbonItemTypeCode.ToggleButton:
						case RibbonItemTypeCode.ToggleGroup:
						case RibbonItemTypeCode.TrackBar:
							return true;
					}
					break;
			}

			return false;
		}

		#endregion editor support

		#region load and save methods

		/// <summary>
		/// Existing children are cleared and disposed first, so loading replaces the list rather
		/// than appending to it.
		/// </summary>
		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadCommonProperties(node);
			LoadContainerProperties(node);
			_items.ClearAndDisposeItems();

			foreach (XmlNode childNode in node.ChildNodes)
			{
				// Only element nodes become items; text, whitespace and comment nodes are skipped.
				if (childNode.NodeType == XmlNodeType.Element)
				{
					// Each item joins the collection before it loads its own properties and
					// children, and ItemDeserialized fires only after its Load returns.
					RibbonItem item = RibbonItem.Create(childNode, rc);
					_items.Add(item);
					item.Load(childNode, rc);
					rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
				}
			}
		}

		/// <summary>
		/// Hook for subclass attributes, read after the common properties and before any child is
		/// created; the base reads nothing.
		/// </summary>
		internal virtual void LoadContainerProperties(XmlNode node) { }

		internal override void Save(XmlWriter writer)
		{
			// No start or end element is written here. Children follow the properties in
			// collection order, so Load rebuilds them in the same order.
			SaveCommonProperties(writer);
			SaveContainerProperties(writer);

			foreach (RibbonItem item in _items)
				item.Save(writer);
		}

		/// <summary>
		/// Counterpart of LoadContainerProperties, written after the common properties and before
		/// the children.
		/// </summary>
		internal virtual void SaveContainerProperties(XmlWriter writer) { }

		#endregion load and save methods

		#region public

		/// <summary>
		/// Gets the RibbonItemCollection of child Ribbon items.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonItemContainer.Items", "Gets the collection of child items of this RibbonItemContainer.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection Items
		{
			get
			{
				return _items;
			}
		}

		/// <summary>
		/// Designer serialization convention: Items is serialized only when it holds at least one
		/// child.
		/// </summary>
		protected bool ShouldSerializeItems()
		{
			return _items.Count > 0;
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
			set { }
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

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SupportedGroupSizing SupportedGroupSizing
		{
			get { return SupportedGroupSizing.Any; }
			set { }
		}

		#endregion hidden properties and events
	}
}
