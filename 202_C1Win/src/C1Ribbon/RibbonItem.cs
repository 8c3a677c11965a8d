/*
 * Abstract base for every ribbon item. Each instance pairs its own XRibbonElement with a
 * SharedItem that several items (clones) can share, and almost every property reads and writes
 * that SharedItem, so Equals and GetHashCode follow it too. Construction runs CreateElement,
 * CreateSharedItem and CreateCollections in that order. SetOwner and SetRibbonControl push the
 * owning control down into child collections, while Detach and Dispose undo that and take the item
 * out of its owner's lists. Create, LoadCommonProperties, LoadImageProperties and their Save
 * counterparts move the common properties to and from XML attributes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.C1Ribbon.Design;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the base class for an item in the Ribbon.
	/// </summary>
	[Designer("C1.Win.C1Ribbon.Design.RibbonItemDesigner, C1.Win.C1Ribbon")]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public abstract partial class RibbonItem : Component, IRibbonItem
	{
		/// <summary>
		/// Per-instance element; Clone appends it to the shared item, and Detach removes it from
		/// there.
		/// </summary>
		internal XRibbonElement _xElement;
		/// <summary>
		/// Holds the property values shared by clones; it becomes null on dispose, and members that
		/// check for null (Equals, GetHashCode, Site, ParentVisible) then fall back to per-instance
		/// behavior.
		/// </summary>
		internal SharedItem _sharedItem;
		/// <summary>
		/// Set only through SetRibbonControl, which ignores null, so once attached an item keeps a
		/// control reference.
		/// </summary>
		internal IRibbonControl _ribbonControl;
		internal IRibbonItem _owner;
		internal RibbonItemCollectionBase _ownerCollection;
		/// <summary>
		/// _disposed makes the owner-removal part of Dispose run once; _detached makes Detach run
		/// once.
		/// </summary>
		internal bool _disposed;
		internal bool _detached;

		internal abstract void CreateElement();
		internal abstract void CreateSharedItem();

		/// <summary>
		/// The element must exist before the shared item and collections are built; Clone repeats
		/// CreateElement and CreateCollections but reuses the existing shared item.
		/// </summary>
		internal RibbonItem()
		{
			CreateElement();
			CreateSharedItem();
			CreateCollections();
		}

		/// <summary>
		/// Unregisters from the current control's designer, clears child collections and takes this
		/// element out of the shared item, so other clones keep the shared state.
		/// </summary>
		internal void Detach()
		{
			if (_detached)
				return;

			if (_ribbonControl != null)
			{
				IRibbonClientDesigner cd = _ribbonControl.ClientDesigner;
				if (cd != null) cd.RemoveFloatieOwner(_xElement);
			}

			ClearCollections();
			_sharedItem.Remove(_xElement);
			_detached = true;
		}

		/// <summary>
		/// Detach runs before base disposal, and the owner cleanup below is guarded by _disposed so
		/// repeated calls do nothing more.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Detach();

			base.Dispose(disposing);

			if (!_disposed)
			{
				if (disposing)
				{
					if (_owner != null)
					{
						// Items, then ExtraItems, then RightPaneItems are searched, and the item
						// is removed from the first list that holds it. IndexOfRef is used because
						// Equals treats clones as equal, and only this exact instance may be
						// removed. n stays -1 when a list is missing.
						int n = -1;
						RibbonItemCollectionBase coll = _owner.GetItems(ItemListType.Items);
						if (coll != null)
							n = coll.IndexOfRef(this);
						if (n >= 0)
							coll.RemoveAtDirect(n);
						else
						{
							coll = _owner.GetItems(ItemListType.ExtraItems);
							if (coll != null)
								n = coll.IndexOfRef(this);
							if (n >= 0)
								coll.RemoveAtDirect(n);
							else
							{
								coll = _owner.GetItems(ItemListType.RightPaneItems);
								if (coll != null)
									n = coll.IndexOfRef(this);
								if (n >= 0)
									coll.RemoveAtDirect(n);
							}
						}
					}
					_xElement.Dispose();
					// Once this is null, Equals and GetHashCode fall back to reference identity.
					_sharedItem = null;
				}

				_disposed = true;
			}
		}

		internal virtual void CreateCollections()
		{
		}

		internal virtual void ClearCollections()
		{
		}

		internal virtual void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
		{
		}

		internal virtual void CopyItemsFrom(RibbonItem sourceItem)
		{
		}

		internal virtual void InitializeNew(RibbonItemCollection collection)
		{
		}

		internal virtual string GetCollectionEditorDisplayText()
		{
			return null;
		}

		/// <summary>
		/// Unlike the internal Initializing property, this one ignores the detached and disposed
		/// flags.
		/// </summary>
		bool IRibbonItem.Initializing
		{
			get
			{
				return _ribbonControl == null || _ribbonControl.Initializing;
			}
		}

		string IRibbonItem.Name
		{
			get
			{
				return Name;
			}
		}

		IRibbonControl IRibbonItem.RibbonControl
		{
			get
			{
				return _ribbonControl;
			}
			set
			{
				SetRibbonControl(value);
			}
		}

		bool IRibbonItem.ParentVisible
		{
			get
			{
				// With no shared item the item counts as visible. Otherwise its own Visible and a
				// visible owner chain are both required; UpdateVisible compares this result with
				// the shared item's Visible.
				return _sharedItem == null || (Visible && _sharedItem.HasOwnerWithVisibleParent);
			}
		}

		void IRibbonItem.OnParentVisibleUpdated()
		{
			UpdateVisible();
		}

		IRibbonItem IRibbonItem.Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// A null owner leaves the current control in place; ownerCollection must be a
		/// RibbonItemCollectionBase or the cast throws. Visibility is recomputed after the control
		/// is known.
		/// </summary>
		void IRibbonItem.SetOwner(IRibbonItem owner, CollectionBase ownerCollection)
		{
			_owner = owner;
			_ownerCollection = (RibbonItemCollectionBase)ownerCollection;
			if (owner != null)
				SetRibbonControl(owner.RibbonControl);
			UpdateVisible();
		}

		RibbonItemTypeCode IRibbonItem.TypeCode
		{
			get
			{
				return GetRibbonItemTypeCode();
			}
		}

		Framework.Element IRibbonItem.ThisElement
		{
			get
			{
				return _xElement;
			}
		}
		
		string IRibbonItem.TextLabel
		{
			get
			{
				return GetTextLabel();
			}
		}

		RibbonItemCollectionBase IRibbonItem.GetItems(ItemListType listType)
		{
			return GetItems(listType);
		}

		ElementList IRibbonItem.GetElements(ItemListType listType)
		{
			return GetElements(listType);
		}

		Type[] IRibbonItem.GetEditorNewItemTypes(ItemListType listType)
		{
			return GetEditorNewItemTypes(listType);
		}

		bool IRibbonItem.IsValidItem(IRibbonItem item, ItemListType listType)
		{
			return IsValidItem(item, listType);
		}

		string IRibbonItem.GetEditorCaption(ItemListType listType)
		{
			return GetEditorCaption(listType);
		}

		/// <summary>
		/// Returns false for null or for the control already set. On a change it moves the floatie
		/// registration from the old designer to the new one, refreshes culture info unless the
		/// control is initializing, and passes the control to all three child collections.
		/// </summary>
		internal virtual bool SetRibbonControl(IRibbonControl ribbonControl)
		{
			if (ribbonControl != null)
			{
				if (_ribbonControl != null)
				{
					if (_ribbonControl == ribbonControl)
						return false;
					IRibbonClientDesigner cd = _ribbonControl.ClientDesigner;
					if (cd != null) cd.RemoveFloatieOwner(_xElement);
				}
				_ribbonControl = ribbonControl;
				IRibbonClientDesigner newCd = ribbonControl.ClientDesigner;
				if (newCd != null) newCd.AddItemFloatieOwner(this);
				if (!_ribbonControl.Initializing)
					_xElement.UpdateCultureInfo();
				RibbonItemCollectionBase coll = GetItems(ItemListType.Items);
				if (coll != null)
					coll.SetRibbonControl(_ribbonControl);
				coll = GetItems(ItemListType.RightPaneItems);
				if (coll != null)
					coll.SetRibbonControl(_ribbonControl);
				coll = GetItems(ItemListType.ExtraItems);
				if (coll != null)
					coll.SetRibbonControl(_ribbonControl);
				return true;
			}
			return false;
		}

		internal virtual RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Abstract;
		}

		internal virtual RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			return null;
		}

		internal virtual ElementList GetElements(ItemListType listType)
		{
			return null;
		}

		internal virtual Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			return null;
		}

		internal virtual bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
			return true;
		}

		internal virtual string GetEditorCaption(ItemListType listType)
		{
			return null;
		}

		internal virtual string GetTextLabel()
		{
			return string.Empty;
		}

		/// <summary>
		/// Maps the XML element name to a concrete item type. Unknown names are offered to the
		/// control through RaiseControlHostFromXml, and an ArgumentException is thrown if no
		/// handler supplies a host. The name comes from the "id" attribute and defaults to empty.
		/// </summary>
		internal static RibbonItem Create(XmlNode nd, IRibbonControl rc)
		{
			RibbonItem newItem;
			switch (nd.Name)
			{
				case "appmenutab":
					newItem = new RibbonAppMenuTab();
					break;
				case "button":
					newItem = new RibbonButton();
					break;
				case "checkBox":
					newItem = new RibbonCheckBox();
					break;
				case "colorPicker":
					newItem = new RibbonColorPicker();
					break;
				case "colorPickerItem":
					newItem = new RibbonColorPickerItem();
					break;
				case "comboBox":
					newItem = new RibbonComboBox();
					break;
				case "datePicker":
					newItem = new RibbonDatePicker();
					break;
				case "editBox":
					newItem = new RibbonEditBox();
					break;
				case "fontComboBox":
					newItem = new RibbonFontComboBox();
					break;
				case "gallery":
					newItem = new RibbonGallery();
					break;
				case "galleryItem":
					newItem = new RibbonGalleryItem();
					break;
				case "labelControl":
					newItem = new RibbonLabel();
					break;
				case "listItem":
					newItem = new RibbonListItem();
					break;
				case "menu":
					newItem = new RibbonMenu();
					break;
				case "numericBox":
					newItem = new RibbonNumericBox();
					break;
				case "progressBar":
					newItem = new RibbonProgressBar();
					break;
				case "separator":
					newItem = new RibbonSeparator();
					break;
				case "splitButton":
					newItem = new RibbonSplitButton();
					break;
				case "textBox":
					newItem = new RibbonTextBox();
					break;
				case "timePicker":
					newItem = new RibbonTimePicker();
					break;
				case "toggleButton":
					newItem = new RibbonToggleButton();
					break;
				case "toggleGroup":
					newItem = new RibbonToggleGroup();
					break;
				case "toolBar":
					newItem = new RibbonToolBar();
					break;
				case "trackBar":
					newItem = new RibbonTrackBar();
					break;

				default:
					ControlHostFromXmlNodeEventArgs e = new ControlHostFromXmlNodeEventArgs(nd);
					rc.RaiseControlHostFromXml(e);
					newItem = e.ControlHost;
					if (newItem == null)
						throw new ArgumentException(string.Format(Strings.MiscStrings.UnknownItemType, nd.Name));
					break;
			}

			newItem.Name = XmlUtil.Read(nd, "id", string.Empty);

			return newItem;
		}

		/// <summary>
		/// Most missing attributes reset their property to its default, so loading overwrites
		/// earlier values; Tag is the exception and is only set when the attribute is non-empty.
		/// </summary>
		internal void LoadCommonProperties(XmlNode node)
		{
			string text = XmlUtil.Read(node, "tag", string.Empty);
			if (text.Length > 0)
				Tag = text;
			ToolTip = XmlUtil.Read(node, "toolTip", string.Empty);
			Description = XmlUtil.Read(node, "description", string.Empty);
			Visible = XmlUtil.Read(node, "visible", true);
			Enabled = XmlUtil.Read(node, "enabled", true);
			CanBeAddedToQat = XmlUtil.Read(node, "canBeAddedToQat", true);

			text = XmlUtil.Read(node, "supportedGroupSizing", string.Empty);
			// Enum.Parse is case-sensitive here and throws ArgumentException on a name outside the
			// enum.
			if (text.Length > 0)
				SupportedGroupSizing = (SupportedGroupSizing)Enum.Parse(typeof(SupportedGroupSizing), text);
			else
				SupportedGroupSizing = SupportedGroupSizing.Any;

			if (_xElement.SupportsFontProperty())
			{
				text = XmlUtil.Read(node, "font", string.Empty);
				if (text.Length == 0)
					Font = null;
				else
				{
					TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
					Font = (Font)tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, text);
				}

				text = XmlUtil.Read(node, "fontPadding", string.Empty);
				if (text.Length > 0)
					FontPadding = (FontPadding)Enum.Parse(typeof(FontPadding), text);
				else
					FontPadding = FontPadding.Inherit;

				// The "0x" attribute, as written by SaveCommonProperties, takes precedence over
				// the decimal form. For example, "FFFF0000" parsed with AllowHexSpecifier gives
				// the int -65536, which is passed to ColorFromArgb. If neither attribute is
				// present, the color resets to Transparent.
				text = XmlUtil.Read(node, "foreColorDisabled0x", string.Empty);
				if (text.Length > 0)
					ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(text, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					text = XmlUtil.Read(node, "foreColorDisabled", string.Empty);
					if (text.Length > 0)
						ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(text));
					else
						ResetForeColorDisabled();
				}

				text = XmlUtil.Read(node, "foreColorInner0x", string.Empty);
				if (text.Length > 0)
					ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(text, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					text = XmlUtil.Read(node, "foreColorInner", string.Empty);
					if (text.Length > 0)
						ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(text));
					else
						ResetForeColorInner();
				}

				text = XmlUtil.Read(node, "foreColorMenuItem0x", string.Empty);
				if (text.Length > 0)
					ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(text, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					text = XmlUtil.Read(node, "foreColorMenuItem", string.Empty);
					if (text.Length > 0)
						ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(text));
					else
						ResetForeColorMenuItem();
				}

				text = XmlUtil.Read(node, "foreColorOuter0x", string.Empty);
				if (text.Length > 0)
					ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(text, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					text = XmlUtil.Read(node, "foreColorOuter", string.Empty);
					if (text.Length > 0)
						ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(text));
					else
						ResetForeColorOuter();
				}

				text = XmlUtil.Read(node, "foreColorTextBox0x", string.Empty);
				if (text.Length > 0)
					ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(text, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					text = XmlUtil.Read(node, "foreColorTextBox", string.Empty);
					if (text.Length > 0)
						ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(text));
					else
						ResetForeColorTextBox();
				}
			}

			// this goes last so that it can override values from stored in qat (old scheme)
			if (_xElement.CanBeAddedToQat)
			{
				C1Ribbon ribbon = _ribbonControl as C1Ribbon;
				if (ribbon != null && ribbon.LoadXmlMode)
				{
					// Only in LoadXmlMode. QatHotIndex keeps the QAT position in the low 16 bits
					// and the hot-menu position in the high 16. For example, qatIndex 3 and
					// hotIndex 2 give 3 | (2 << 16) = 131075, and hotIndex 2 alone gives 131072.
					// Positions must stay below 65536 for the two fields to stay apart.
					int qatIndex = XmlUtil.Read(node, "qatIndex", -1);
					int hotIndex = XmlUtil.Read(node, "hotIndex", -1);
					if (qatIndex >= 0)
					{
						ribbon.Qat.ItemLinks.Add(this);
						if (hotIndex >= 0)
						{
							ribbon.Qat.HotItemLinks.Add(this);
							_sharedItem.QatHotIndex = qatIndex | (hotIndex << 16);
						}
						else
							_sharedItem.QatHotIndex = qatIndex;
					}
					else if (hotIndex >= 0)
					{
						ribbon.Qat.HotItemLinks.Add(this);
						_sharedItem.QatHotIndex = hotIndex << 16;
					}
				}
			}
		}

		internal void SaveCommonProperties(XmlWriter writer)
		{
			// Each XmlUtil.Write call is given the same default that LoadCommonProperties reads
			// with.
			XmlUtil.Write(writer, "id", Name, string.Empty);

			string text;
			// Only string tags are written; a tag of any other type is not saved.
			if (this.Tag is string)
			{
				text = (string)this.Tag;
				XmlUtil.Write(writer, "tag", text, string.Empty);
			}
			XmlUtil.Write(writer, "toolTip", ToolTip, string.Empty);
			XmlUtil.Write(writer, "description", Description, string.Empty);
			XmlUtil.Write(writer, "visible", Visible, true);
			XmlUtil.Write(writer, "enabled", Enabled, true);
			XmlUtil.Write(writer, "canBeAddedToQat", CanBeAddedToQat, true);

			if (SupportedGroupSizing != SupportedGroupSizing.Any)
				writer.WriteAttributeString("supportedGroupSizing", SupportedGroupSizing.ToString());

			if (_xElement.SupportsFontProperty())
			{
				if (Font != null)
				{
					text = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Font);
					writer.WriteAttributeString("font", text);
				}
				if (FontPadding != FontPadding.Inherit)
					writer.WriteAttributeString("fontPadding", FontPadding.ToString());
				// Colors are saved only in the hex "0x" form as eight digits, and are skipped when
				// they equal the Transparent reset value.
				if (ShouldSerializeForeColorDisabled())
					writer.WriteAttributeString("foreColorDisabled0x", ForeColorDisabled.ToArgb().ToString("X8"));
				if (ShouldSerializeForeColorInner())
					writer.WriteAttributeString("foreColorInner0x", ForeColorInner.ToArgb().ToString("X8"));
				if (ShouldSerializeForeColorMenuItem())
					writer.WriteAttributeString("foreColorMenuItem0x", ForeColorMenuItem.ToArgb().ToString("X8"));
				if (ShouldSerializeForeColorOuter())
					writer.WriteAttributeString("foreColorOuter0x", ForeColorOuter.ToArgb().ToString("X8"));
				if (ShouldSerializeForeColorTextBox())
					writer.WriteAttributeString("foreColorTextBox0x", ForeColorTextBox.ToArgb().ToString("X8"));
			}

			if (_xElement.CanBeAddedToQat)
			{
				C1Ribbon ribbon = _ribbonControl as C1Ribbon;
				if (ribbon != null)
				{
					// IndexOf gives -1 for an item missing from Qat.Items or Qat.MenuItems, which
					// matches the -1 default the loader reads.
					XmlUtil.Write(writer, "qatIndex", ribbon.Qat.Items.IndexOf(this), -1);
					XmlUtil.Write(writer, "hotIndex", ribbon.Qat.MenuItems.IndexOf(this), -1);
				}
			}
		}

		internal void LoadImageProperties(XmlNode node)
		{
			// Index, key and layout values are loaded before the embedded images; nothing is read
			// for elements that do not support images.
			if (_xElement.SupportsImageProperty())
			{
				FlipImageRtl = XmlUtil.Read(node, "flipImageRtl", false);
				AllowImageScaling = XmlUtil.Read(node, "allowImageScaling", true);
				SmallImageIndex = XmlUtil.Read(node, "smallImageIndex", -1);
				SmallImageKey = XmlUtil.Read(node, "smallImageKey", string.Empty);
				if (_xElement.SupportsLargeImage())
				{
					LargeImageIndex = XmlUtil.Read(node, "largeImageIndex", -1);
					LargeImageKey = XmlUtil.Read(node, "largeImageKey", string.Empty);
					string text = XmlUtil.Read(node, "textImageRelation", string.Empty);
					if (text.Length > 0)
						TextImageRelation = (TextImageRelation)Enum.Parse(typeof(TextImageRelation), text);
					else
						TextImageRelation = TextImageRelation.Automatic;
				}

				SmallImage = XmlUtil.ReadImage(node, "image");
				if (_xElement.SupportsLargeImage())
					LargeImage = XmlUtil.ReadImage(node, "largeImage");
			}
		}

		internal void SaveImageProperties(XmlWriter writer)
		{
			if (_xElement.SupportsImageProperty())
			{
				XmlUtil.Write(writer, "flipImageRtl", FlipImageRtl, false);
				XmlUtil.Write(writer, "allowImageScaling", AllowImageScaling, true);
				XmlUtil.Write(writer, "smallImageIndex", SmallImageIndex, -1);
				XmlUtil.Write(writer, "smallImageKey", SmallImageKey, string.Empty);
				if (_xElement.SupportsLargeImage())
				{
					XmlUtil.Write(writer, "largeImageIndex", LargeImageIndex, -1);
					XmlUtil.Write(writer, "largeImageKey", LargeImageKey, string.Empty);
					if (TextImageRelation != TextImageRelation.Automatic)
						writer.WriteAttributeString("textImageRelation", TextImageRelation.ToString());
				}

				if (SmallImage != null)
					XmlUtil.WriteImage(writer, "image", SmallImage);
				if (_xElement.SupportsLargeImage() && LargeImage != null)
					XmlUtil.WriteImage(writer, "largeImage", LargeImage);
			}
		}

		internal virtual void Load(XmlNode node, IRibbonControl rc)
		{
		}

		internal virtual void Save(XmlWriter writer)
		{
		}

		/// <summary>
		/// Items that share one SharedItem, such as an item and its clones, compare equal; after
		/// disposal, comparison falls back to reference equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (_sharedItem == null)
				return base.Equals(obj);
			RibbonItem item = obj as RibbonItem;
			return item != null && _sharedItem == item._sharedItem;
		}

		public static bool operator ==(RibbonItem item1, RibbonItem item2)
		{
			// object.Equals handles null operands before it calls the overridden Equals, so
			// comparing with null does not throw.
			return object.Equals(item1, item2);
		}

		public static bool operator !=(RibbonItem item1, RibbonItem item2)
		{
			return !object.Equals(item1, item2);
		}

		public override int GetHashCode()
		{
			// Hashes the shared item so the hash agrees with Equals for clones.
			if (_sharedItem != null)
				return _sharedItem.GetHashCode();
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets whether this item is disposed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposed
		{
			get
			{
				return _disposed;
			}
		}

		/// <summary>
		/// Gets or sets a System.ComponentModel.ISite for this component. 
		/// </summary>
		public override ISite Site
		{
			get
			{
				return base.Site;
			}
			set
			{
				// The InSiteSet guard makes the nested calls from the loop below take the base
				// path, which prevents endless recursion. Clone sets the same guard so that only
				// the new item gets a site.
				if (_sharedItem == null || _sharedItem.InSiteSet)
				{
					base.Site = value;
					return;
				}
				_sharedItem.InSiteSet = true;
				// The site goes to every item whose element is in SyncElements; this item gets it
				// only if its own element is listed there.
				foreach (XRibbonElement elem in _sharedItem.SyncElements)
				{
					((RibbonItem)elem.RibbonItem).Site = value;
				}
				_sharedItem.InSiteSet = false;
			}
		}
	}
}
