using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.C1Ribbon.Design;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	partial class RibbonItem
	{
		/// <summary>
		/// Gets or sets the name of this RibbonItem.
		/// </summary>
		/// <remarks>
		/// If the RibbonItem instance is sited, the Name property returns the site name. 
		/// Otherwise, Name returns the name stored with the item.
		/// </remarks>
		[Browsable(false)]
		public string Name
		{
			get
			{
				// Unsited items keep their name in the shared item, so every copy reports the same
				// name.
				if (Site == null)
					return _sharedItem.Name;
				return Site.Name;
			}
			set
			{
				_sharedItem.Name = value;
			}
		}

		/// <summary>
		/// Returns true if Name property should be serialized to designer and false otherwise.
		/// </summary>
		protected bool ShouldSerializeName()
		{
			// Name and ID are mutually exclusive in designer serialization: PermanentIDs picks ID,
			// otherwise Name.
			return _ribbonControl == null || !_ribbonControl.PermanentIDs;
		}

		/// <summary>
		/// [Obsolete] Please use Name instead.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string ID
		{
			get
			{
				return _sharedItem.Name;
			}
			set
			{
				_sharedItem.Name = value;
			}
		}

		/// <summary>
		/// Returns true if ID property should be serialized to designer and false otherwise.
		/// </summary>
		protected bool ShouldSerializeID()
		{
			return _ribbonControl != null && _ribbonControl.PermanentIDs;
		}

		/// <summary>
		/// Gets or sets whether the item can be added to Quick Access Toolbar (it defaults to true).
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(true)]
		public virtual bool CanBeAddedToQat
		{
			get
			{
				return _sharedItem.CanBeAddedToQat;
			}
			set
			{
				_sharedItem.CanBeAddedToQat = value;
			}
		}

		/// <summary>
		/// Gets or sets the font used to display text in the item (not using this font) (obsolete).
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Localizable(true)]
		[DefaultValue(null)]
		[C1Description("RibbonItem.Font", "The Font used by the RibbonItem.")]
		[C1Category("Appearance")]
		public Font Font
		{
			get
			{
				return _sharedItem.Font;
			}
			set
			{
				_sharedItem.Font = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the item should use padding to avoid text clipping (not using this property) (obsolete).
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(FontPadding.Inherit)]
		[C1Description("RibbonItem.FontPadding", "Specifies whether the RibbonItem should use padding to avoid text clipping.")]
		[C1Category("Appearance")]
		public FontPadding FontPadding
		{
			get
			{
				return _sharedItem.FontPadding;
			}
			set
			{
				_sharedItem.FontPadding = value;
			}
		}

		/// <summary>
		/// Gets or sets the color used to display disabled text in the item (not using this color) (obsolete).
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Description("RibbonItem.ForeColorDisabled", "The Color used to display disabled text in the RibbonItem.")]
		[C1Category("Appearance")]
		public Color ForeColorDisabled
		{
			get
			{
				return _sharedItem.ForeColorDisabled;
			}
			set
			{
				_sharedItem.ForeColorDisabled = value;
			}
		}

		/// <summary>
		/// Returns true if ForeColorDisabled property should be serialized to designer and false otherwise.
		/// </summary>
		protected bool ShouldSerializeForeColorDisabled()
		{
			// Transparent marks the unset state, so Reset and ShouldSerialize both use it as the
			// default.
			return ForeColorDisabled != Color.Transparent;
		}

		/// <summary>
		/// Resets ForeColorDisabled property.
		/// </summary>
		protected void ResetForeColorDisabled()
		{
			ForeColorDisabled = Color.Transparent;
		}

		/// <summary>
		/// Gets or sets the color used to display inner text in the item (not using this color) (obsolete).
		/// </summary>
		/// <remarks>
		/// In many cases inner text is the same as regular text. For example, in split buttons
		/// it is a text displayed in the upper segment, as opposed to menu items in lower segment.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Description("RibbonItem.ForeColorInner", "The Color used to display inner text in the RibbonItem.")]
		[C1Category("Appearance")]
		public Color ForeColorInner
		{
			get
			{
				return _sharedItem.ForeColorInner;
			}
			set
			{
				_sharedItem.ForeColorInner = value;
			}
		}

		/// <summary>
		/// Returns true if ForeColorInner property should be serialized to designer and false otherwise.
		/// </summary>
		protected bool ShouldSerializeForeColorInner()
		{
			return ForeColorInner != Color.Transparent;
		}

		/// <summary>
		/// Resets ForeColorInner property.
		/// </summary>
		protected void ResetForeColorInner()
		{
			ForeColorInner = Color.Transparent;
		}

		/// <summary>
		/// Gets or sets the color used to display menu item text in the item (not using this color) (obsolete).
		/// </summary>
		/// <remarks>
		/// In many cases inner text is the same as regular text. For example, in split buttons
		/// it is a text displayed in the upper segment, as opposed to menu items in lower segment.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Description("RibbonItem.ForeColorMenuItem", "The Color used to display menu item text in the RibbonItem.")]
		[C1Category("Appearance")]
		public Color ForeColorMenuItem
		{
			get
			{
				return _sharedItem.ForeColorMenuItem;
			}
			set
			{
				_sharedItem.ForeColorMenuItem = value;
			}
		}

		/// <summary>
		/// Returns true if ForeColorMenuItem property should be serialized to designer and false otherwise.
		/// </summary>
		protected bool ShouldSerializeForeColorMenuItem()
		{
			return ForeColorMenuItem != Color.Transparent;
		}

		/// <summary>
		/// Resets ForeColorMenuItem property.
		/// </summary>
		protected void ResetForeColorMenuItem()
		{
			ForeColorMenuItem = Color.Transparent;
		}

		/// <summary>
		/// Gets or sets the color used to display outer text in the item (not using this color) (obsolete).
		/// </summary>
		/// <remarks>
		/// In many cases inner text is the same as regular text. For example, in split buttons
		/// it is a text displayed in the upper segment, as opposed to menu items in lower segment.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Description("RibbonItem.ForeColorOuter", "The Color used to display outer text in the RibbonItem.")]
		[C1Category("Appearance")]
		public Color ForeColorOuter
		{
			get
			{
				return _sharedItem.ForeColorOuter;
			}
			set
			{
				_sharedItem.ForeColorOuter = value;
			}
		}

		/// <summary>
		/// Returns true if ForeColorOuter property should be serialized to designer and false otherwise.
		/// </summary>
		protected bool ShouldSerializeForeColorOuter()
		{
			return ForeColorOuter != Color.Transparent;
		}

		/// <summary>
		/// Resets ForeColorOuter property.
		/// </summary>
		protected void ResetForeColorOuter()
		{
			ForeColorOuter = Color.Transparent;
		}

		/// <summary>
		/// Gets or sets the color used to display editable text in the item (not using this color) (obsolete).
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Description("RibbonItem.ForeColorTextBox", "The Color used to display editable text in the RibbonItem.")]
		[C1Category("Appearance")]
		public Color ForeColorTextBox
		{
			get
			{
				return _sharedItem.ForeColorTextBox;
			}
			set
			{
				_sharedItem.ForeColorTextBox = value;
			}
		}

		/// <summary>
		/// Returns true if ForeColorTextBox property should be serialized to designer and false otherwise.
		/// </summary>
		protected bool ShouldSerializeForeColorTextBox()
		{
			return ForeColorTextBox != Color.Transparent;
		}

		/// <summary>
		/// Resets ForeColorTextBox property.
		/// </summary>
		protected void ResetForeColorTextBox()
		{
			ForeColorTextBox = Color.Transparent;
		}

		/// <summary>
		/// Gets or sets the description for this RibbonItem.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("RibbonItem.Description", "Gets or sets the description for this RibbonItem.")]
		[C1Category("Appearance")]
		public virtual string Description
		{
			get
			{
				return _sharedItem.Description;
			}
			set
			{
				_sharedItem.Description = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the image for this RibbonItem should be flipped horizontally in RightToLeft mode.
		/// </summary>
		/// <remarks>
		/// Normally, the item icon is included in flipping.
		/// Set this property true to keep the original look of the icon.
		/// </remarks>
		[DefaultValue(false)]
		[C1Description("RibbonItem.FlipImageRtl", "Indicates if the image should be flipped horizontally in RightToLeft mode.")]
		[C1Category("Appearance")]
		public virtual bool FlipImageRtl
		{
			get
			{
				return _sharedItem.FlipImageRtl;
			}
			set
			{
				// The control is redrawn only when the value really changes.
				if (FlipImageRtl != value)
				{
					_sharedItem.FlipImageRtl = value;
					if (_ribbonControl != null)
						_ribbonControl.Update(true, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the image for this RibbonItem can be scaled in high-resolution applications.
		/// </summary>
		/// <remarks>
		/// By default images are auto-scaled in high-resolution applications.
		/// Set this property to false to preserve the original image size.
		/// </remarks>
		[DefaultValue(true)]
		[C1Description("RibbonItem.AllowImageScaling", "Indicates if the image can be scaled in high-resolution applications.")]
		[C1Category("Appearance")]
		public virtual bool AllowImageScaling
		{
			get
			{
				return _sharedItem.AllowImageScaling;
			}
			set
			{
				if (AllowImageScaling != value)
				{
					_sharedItem.AllowImageScaling = value;
					if (_ribbonControl != null)
						_ribbonControl.Update(true, false);
				}
			}
		}

		// content, text and image

		/// <summary>
		/// Gets or sets the small image.
		/// </summary>
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor("C1.Win.C1Ribbon.Design.SmallImageUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
		[C1Description("RibbonItem.SmallImage", "Gets or sets the small image.")]
		[C1Category("Appearance")]
		public virtual Image SmallImage
		{
			get
			{
				return _sharedItem.SmallImage;
			}
			set
			{
				// Items without image support ignore the assignment silently instead of throwing.
				if (_xElement.SupportsImageProperty()) _sharedItem.SmallImage = value;
			}
		}

		/// <summary>
		/// Gets the image list associated with the SmallImage property of this RibbonItem
		/// by inheriting the image list of the Ribbon control.
		/// </summary>
		/// <remarks>
		/// If the RibbonItem instance is sited, the SmallImageList property returns the image 
		/// list for the the Ribbon control that contains RibbonItem.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ImageList SmallImageList
		{
			get
			{
				if (_ribbonControl == null)
					return null;
				return _ribbonControl.SmallImageList;
			}
		}

		/// <summary>
		/// Gets or sets the index value of the small image contained in the SmallImageList assigned to this RibbonItem.
		/// </summary>
		[DefaultValue(-1)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[RelatedImageList("SmallImageList")]
		[TypeConverter(typeof(ImageIndexConverter))]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[Localizable(true)]
		[C1Description("RibbonItem.SmallImageIndex", "The index of the small image in the SmallImageList.")]
		[C1Category("Appearance")]
		public virtual int SmallImageIndex
		{
			get
			{
				return _sharedItem.SmallImageIndex;
			}
			set
			{
				if (_xElement.SupportsImageProperty()) _sharedItem.SmallImageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the key accessor for the small image in the assigned SmallImageList.
		/// </summary>
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[RelatedImageList("SmallImageList")]
		[TypeConverter(typeof(ImageKeyConverter))]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[Localizable(true)]
		[C1Description("RibbonItem.SmallImageKey", "The small image key in the SmallImageList.")]
		[C1Category("Appearance")]
		public virtual string SmallImageKey
		{
			get
			{
				return _sharedItem.SmallImageKey;
			}
			set
			{
				// Null is stored as an empty string so the getter never returns null and matches
				// DefaultValue("").
				if (value == null)
					value = string.Empty;
				if (_xElement.SupportsImageProperty()) _sharedItem.SmallImageKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the large image.
		/// </summary>
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor("C1.Win.C1Ribbon.Design.LargeImageUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
		[C1Description("RibbonItem.LargeImage", "Gets or sets the large image.")]
		[C1Category("Appearance")]
		public virtual Image LargeImage
		{
			get
			{
				return _sharedItem.LargeImage;
			}
			set
			{
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					_sharedItem.LargeImage = value;
			}
		}

		/// <summary>
		/// Gets the image list associated with the LargeImage property of this RibbonItem
		/// by inheriting the image list of the Ribbon control.
		/// </summary>
		/// <remarks>
		/// If the RibbonItem instance is sited, the LargeImageList property returns the image 
		/// list for the the Ribbon control that contains RibbonItem.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ImageList LargeImageList
		{
			get
			{
				if (_ribbonControl == null)
					return null;
				return _ribbonControl.LargeImageList;
			}
		}

		/// <summary>
		/// Gets or sets the index value of the large image contained in the LargeImageList assigned to this RibbonItem.
		/// </summary>
		[DefaultValue(-1)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[RelatedImageList("LargeImageList")]
		[TypeConverter(typeof(ImageIndexConverter))]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[Localizable(true)]
		[C1Description("RibbonItem.LargeImageIndex", "The index of the large image in the LargeImageList.")]
		[C1Category("Appearance")]
		public virtual int LargeImageIndex
		{
			get
			{
				return _sharedItem.LargeImageIndex;
			}
			set
			{
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					_sharedItem.LargeImageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the key accessor for the large image in the assigned LargeImageList.
		/// </summary>
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[RelatedImageList("LargeImageList")]
		[TypeConverter(typeof(ImageKeyConverter))]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[Localizable(true)]
		[C1Description("RibbonItem.LargeImageKey", "The large image key in the LargeImageList.")]
		[C1Category("Appearance")]
		public virtual string LargeImageKey
		{
			get
			{
				return _sharedItem.LargeImageKey;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					_sharedItem.LargeImageKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of text and image relative to each other.
		/// </summary>
		[DefaultValue(TextImageRelation.Automatic)]
		[C1Description("RibbonItem.TextImageRelation", "Specifies the position of text and image relative to each other.")]
		[C1Category("Appearance")]
		public virtual TextImageRelation TextImageRelation
		{
			get
			{
				return _sharedItem.TextImageRelation;
			}
			set
			{
				// Ignored unless the item supports large images; the value then stays at what the
				// shared item already holds.
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					_sharedItem.TextImageRelation = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that imposes a restriction on sizing the item when it appears on a RibbonGroup.
		/// </summary>
		[DefaultValue(SupportedGroupSizing.Any)]
		[C1Description("RibbonItem.SupportedGroupSizing", "Imposes a restriction on sizing the item when it appears on a RibbonGroup.")]
		[C1Category("Appearance")]
		public virtual SupportedGroupSizing SupportedGroupSizing
		{
			get
			{
				return _sharedItem.SupportedGroupSizing;
			}
			set
			{
				_sharedItem.SupportedGroupSizing = value;
			}
		}

		/// <summary>
		/// Gets or sets the ToolTip string.
		/// </summary>
		[Editor("C1.Win.C1Ribbon.Design.ToolTipEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
		[Localizable(true)]
		[C1Description("RibbonItem.ToolTip", "Gets or sets the ToolTip string.")]
		[C1Category("Behavior")]
		public virtual string ToolTip
		{
			get
			{
				return _sharedItem.ToolTip;
			}
			set
			{
				_sharedItem.ToolTip = value;
			}
		}

		/// <summary>
		/// Returns true if the ToolTip property should be serialized in designer.
		/// </summary>
		protected bool ShouldSerializeToolTip()
		{
			return !string.IsNullOrEmpty(ToolTip);
		}

		/// <summary>
		/// Resets the ToolTip text to an empty string.
		/// </summary>
		protected void ResetToolTip()
		{
			ToolTip = string.Empty;
		}

		/// <summary>
		/// Gets or sets whether this RibbonItem is enabled.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("RibbonItem.Enabled", "Gets or sets whether this RibbonItem is enabled.")]
		[C1Category("Behavior")]
		public virtual bool Enabled
		{
			get
			{
				return _sharedItem.Enabled;
			}
			set
			{
				_sharedItem.Enabled = value;
				// Initializing also covers detached, disposed and unattached items, so the cast is
				// reached only when a control is present.
				if (!Initializing)
					((Control)_ribbonControl).Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether this RibbonItem is visible.
		/// </summary>
		/// <remarks>
		/// Visible is true if this RibbonItem and its parents are visible.
		/// </remarks>
		[DefaultValue(true)]
		[C1Description("RibbonItem.Visible", "Gets or sets whether this RibbonItem is visible.")]
		[C1Category("Behavior")]
		public virtual bool Visible
		{
			get
			{
				return _sharedItem.VisibleComponent;
			}
			set
			{
				// UpdateVisible runs only on a real change.
				if (Visible != value)
				{
					_sharedItem.VisibleComponent = value;
					UpdateVisible();
				}
			}
		}

		/// <summary>
		/// Child lists are notified before the shared state changes; nothing happens when the
		/// effective visibility is unchanged.
		/// </summary>
		void UpdateVisible()
		{
			bool parentVis = ((IRibbonItem)this).ParentVisible;
			if (_sharedItem.Visible != parentVis)
			{
				RibbonItemCollectionBase coll = GetItems(ItemListType.Items);
				if (coll != null)
					coll.OnParentVisibleUpdated();
				coll = GetItems(ItemListType.RightPaneItems);
				if (coll != null)
					coll.OnParentVisibleUpdated();
				coll = GetItems(ItemListType.ExtraItems);
				if (coll != null)
					coll.OnParentVisibleUpdated();
				_sharedItem.UpdateVisible(parentVis);
			}
		}

		/// <summary>
		/// User-defined data associated with the RibbonItem.
		/// </summary>
		[TypeConverter(typeof(StringConverter))]
		[DefaultValue(null)]
		[C1Description("RibbonItem.Tag", "User-defined data associated with the RibbonItem.")]
		[C1Category("Data")]
		public object Tag
		{
			get
			{
				return _sharedItem.Tag;
			}
			set
			{
				_sharedItem.Tag = value;
			}
		}

		/// <summary>
		/// Gets the C1Ribbon or C1StatusBar control currently containing this RibbonItem.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control OwnerControl
		{
			get
			{
				return _ribbonControl as Control;
			}
		}

		/// <summary>
		/// Gets the C1Ribbon control currently containing this RibbonItem.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1Ribbon Ribbon
		{
			get
			{
				return _ribbonControl as C1Ribbon;
			}
		}

		/// <summary>
		/// Gets the C1StatusBar control currently containing this RibbonItem.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1StatusBar StatusBar
		{
			get
			{
				return _ribbonControl as C1StatusBar;
			}
		}

		/// <summary>
		/// Gets the object that owns this RibbonItem.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Parent
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Gets the collection of RibbonItems to which this item belongs.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonItemCollectionBase OwnerCollection
		{
			get
			{
				return _ownerCollection;
			}
		}

		/// <summary>
		/// Gets the RibbonTab containing this item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonTab Tab
		{
			get
			{
				RibbonGroup grp = Group;
				if (grp != null)
					return grp.TabDirect;
				return null;
			}
		}

		internal RibbonTab TabDirect
		{
			get
			{
				RibbonGroup grp = GroupDirect;
				if (grp != null)
					return grp.TabDirect;
				return null;
			}
		}

		/// <summary>
		/// Gets the RibbonGroup containing this item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonGroup Group
		{
			// Searches every synced copy for one that lies inside a group and not inside the QAT,
			// so a QAT copy still reports the group of its original.
			get
			{
				if (_sharedItem != null)
				{
					foreach (XRibbonElement elem in _sharedItem.SyncElements)
					{
						RibbonGroup grp = null;
						for (IRibbonItem cur = elem.RibbonItem.Owner; cur != null; cur = cur.Owner)
						{
							if (cur is RibbonGroup)
								grp = (RibbonGroup)cur;
							// A QAT in the owner chain disqualifies this copy even when a group
							// was found below it.
							if (cur is RibbonQat)
							{
								grp = null;
								break;
							}
						}
						if (grp != null)
							return grp;
					}
				}
				return GroupDirect;
			}
		}

		internal RibbonGroup GroupDirect
		{
			get
			{
				RibbonGroup grp = null;
				// Unlike Group, this looks only at this instance's own owner chain and returns the
				// nearest group.
				for (IRibbonItem cur = _owner; cur != null; cur = cur.Owner)
				{
					grp = cur as RibbonGroup;
					if (grp != null)
						break;
				}
				return grp;
			}
		}

		/// <summary>
		/// Fires when the mouse enters the item.
		/// </summary>
		[C1Description("RibbonItem.MouseEnter", "Fires when the mouse enters the item.")]
		[C1Category("Mouse")]
		public event EventHandler MouseEnter
		{
			add
			{
				_sharedItem.MouseEnter += value;
			}
			remove
			{
				// Null after disposal, so removing a handler from a disposed item does nothing.
				if (_sharedItem != null)
					_sharedItem.MouseEnter -= value;
			}
		}

		/// <summary>
		/// Raises the MouseEnter event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMouseEnter(EventArgs e)
		{
			EventHandler eh = _sharedItem.GetMouseEnterHandler();
			if (eh != null)
				eh(this, e);
		}

		internal void RaiseMouseEnter()
		{
			// Disposed items raise neither the .NET event nor the ribbon event.
			if (!IsDisposed)
			{
				OnMouseEnter(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.MouseEnter);
			}
		}

		/// <summary>
		/// Fires when the mouse leaves the item.
		/// </summary>
		[C1Description("RibbonItem.MouseLeave", "Fires when the mouse leaves the item.")]
		[C1Category("Mouse")]
		public event EventHandler MouseLeave
		{
			add
			{
				_sharedItem.MouseLeave += value;
			}
			remove
			{
				if (_sharedItem != null)
					_sharedItem.MouseLeave -= value;
			}
		}

		/// <summary>
		/// Raises the MouseLeave event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMouseLeave(EventArgs e)
		{
			EventHandler eh = _sharedItem.GetMouseLeaveHandler();
			if (eh != null)
				eh(this, e);
		}

		internal void RaiseMouseLeave()
		{
			if (!IsDisposed)
			{
				OnMouseLeave(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.MouseLeave);
			}
		}

	}
}
