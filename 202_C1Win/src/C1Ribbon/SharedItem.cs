namespace C1.Win.C1Ribbon
{
	using System;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// Base for shared item classes.
	/// Instance of a shared item has only one representative instance of element in the ReferenceElement.
	/// Other attached instances of element are called synchronized.
	/// </summary>
	internal partial class SharedItem
	{
		/// <summary>
		/// The fields hold the shared state; Append copies them onto each new copy so a
		/// late-attached element matches the others.
		/// </summary>
		private string _name = string.Empty;
		private string _description = string.Empty;
		private string _toolTip = string.Empty;
		private SupportedGroupSizing _supportedGroupSizing;
		private Image _smallImage = null;
		private Image _largeImage = null;
		private int _smallImageIndex = -1;
		private int _largeImageIndex = -1;
		private string _smallImageKey = string.Empty;
		private string _largeImageKey = string.Empty;
		private TextImageRelation _textImageRelation;
		private bool _enabled = true;
		private bool _visible = true;

		private ObsoleteCustomFields _obcf = null;
		private object _tag = null;
		private int _qatHotIndex;
		private bool _flipImageRtl = false;
		private bool _visibleComponent = true;
		private bool _canBeAddedToQat = true;
		private bool _allowImageScaling = true;
		private bool _inSiteSet = false;

		internal List<XRibbonElement> SyncElements;

		/// <summary>
		/// The first element is attached through the virtual Append, so a subclass override runs
		/// here before the subclass's own field initializers matter only if they were set; its
		/// fields are already initialized by then.
		/// </summary>
		internal SharedItem(XRibbonElement firstElement)
		{
			SyncElements = new List<XRibbonElement>();										

			this.Append(firstElement);
		}

		/// <summary>
		/// Attach element.
		/// </summary>
		internal virtual void Append(XRibbonElement newElement)
		{
			// Name, images, tag and the obsolete custom fields are not copied here; images are
			// pulled by each element through UpdateImage.
			newElement.SupportedGroupSizing = this._supportedGroupSizing;
			newElement.Description = this._description;
			newElement.ToolTip = this._toolTip;
			newElement.TextImageRelation = this._textImageRelation;
			((C1.Framework.Element)newElement).Enabled = this._enabled;
			newElement.ElementVisible = this._visible;
			newElement.FlipImageRtl = this._flipImageRtl;
			newElement.AllowImageScaling = this._allowImageScaling;

			// The element is added only after its properties are set, so the loops in the setters
			// never see a half-initialized copy.
			SyncElements.Add(newElement);
		}

		/// <summary>
		/// Detach element.
		/// </summary>
		internal void Remove(XRibbonElement element)
		{
			// If the element is not in the list, i stays -1 and RemoveAt below throws
			// ArgumentOutOfRangeException.
			int i = -1;
			for (int cntr = 0; cntr < SyncElements.Count; cntr++)
				if (SyncElements[cntr] == element)
				{
					i = cntr;
					break;
				}

			// setting site to null is a pain as it causes a recursive loop that is difficult to handle.
			// we only do it when removing an item from a QAT or QAG, as those are hosted in a separate popup window
			// and need an easy method to tell if a single item is hosted in the Qat
			bool isQatItemsHolder = false;
			// Walks the whole owner chain, so an item nested anywhere under a QAT or QAT group
			// button counts as hosted there.
			for(IRibbonItem item = element.RibbonItem.Owner; item != null; item = item.Owner)
			{
				if(item is RibbonQat || item is RibbonQatGroupButton)
				{
					isQatItemsHolder = true;
					break;
				}
			}

			if(isQatItemsHolder)
			{
				// The flag is raised around the Site assignment so code reacting to the site
				// change can check InSiteSet and skip the recursive path; it is reset afterwards
				// even though nothing catches an exception in between.
				_inSiteSet = true;
				((RibbonItem)element.RibbonItem).Site = null;
				_inSiteSet = false;
			}

			SyncElements.RemoveAt(i);
		}

		internal bool InSiteSet
		{
			get
			{
				return _inSiteSet;
			}
			set
			{
				_inSiteSet = value;
			}
		}

		internal string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// Null is stored as an empty string, so Name never returns null.
				this._name = (value != null) ? value : string.Empty;
			}
		}

		/// <summary>
		/// Does nothing while no copy has a ribbon control or while the control is initializing;
		/// otherwise marks every copy dirty and asks for a layout update only when updateLayout is
		/// true.
		/// </summary>
		private void SetDirty(bool updateLayout)
		{
			IRibbonControl ribbonControl = this.GetRibbonControl();
			if (ribbonControl != null && !ribbonControl.Initializing)
			{				
				foreach (XRibbonElement xElement in this.SyncElements)
				{
					RibbonUtil.SetElementDirty(xElement);
				}

				if (updateLayout)
					ribbonControl.Update(false, true);
				else
					ribbonControl.Update(false);
			}
		}

		/// <summary>
		/// Short, meaningful description.
		/// This text is displayed in Minimized Ribbon state, when element which consists this item is hosted within DropDown.
		/// </summary>
		internal string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (this._description != value)
				{
					this._description = value;
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						xElement.Description = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the tool tip text associated with this item.
		/// </summary>
		internal string ToolTip
		{
			get
			{
				return this._toolTip;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (this._toolTip != value)
				{
					this._toolTip = value;
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						// The label is turned off on each copy so the explicit tool tip text is
						// what shows.
						xElement.LabelInToolTip = false;
						xElement.ToolTip = value;
					}
				}
			}
		}


		/// <summary>
		/// Flip images then the thread's CurrentUICulture property is set to a culture that uses right-to-left fonts.
		/// For example, The ar-SA (Arabic - Saudi Arabia) culture.
		/// </summary>
		internal bool FlipImageRtl
		{
			get { return this._flipImageRtl; }
			set
			{
				if (this._flipImageRtl != value)
				{
					this._flipImageRtl = value;
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						xElement.FlipImageRtl = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether images are opted-out from image scaling algorithm.
		/// </summary>
		internal bool AllowImageScaling
		{
			get { return this._allowImageScaling; }
			set
			{
				if (this._allowImageScaling != value)
				{
					this._allowImageScaling = value;
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						xElement.AllowImageScaling = value;
					}
				}
			}
		}

		/// <summary>
		/// Small image.
		/// </summary>
		internal Image SmallImage
		{
			get
			{
				return this._smallImage;
			}
			set
			{
				if (this._smallImage != value)
				{
					this._smallImage = value;
					this.UpdateImage(false);
				}
			}
		}

		/// <summary>
		/// Large image.
		/// </summary>
		internal Image LargeImage
		{
			get
			{
				return this._largeImage;
			}
			set
			{
				if (this._largeImage != value)
				{
					this._largeImage = value;
					this.UpdateImage(true);
				}
			}
		}

		/// <summary>
		/// Index of small image.
		/// </summary>
		internal int SmallImageIndex
		{
			get
			{
				return this._smallImageIndex;
			}
			set
			{
				if (this._smallImageIndex != value)
				{
					// An index and a key are mutually exclusive: setting a non-negative index
					// clears the key, while a negative index leaves the key alone.
					if (value >= 0)
						this._smallImageKey = string.Empty;
					this._smallImageIndex = value;
					this.UpdateImage(false);
				}
			}
		}

		/// <summary>
		/// Index of large image.
		/// </summary>
		internal int LargeImageIndex
		{
			get
			{
				return this._largeImageIndex;
			}
			set
			{
				if (this._largeImageIndex != value)
				{
					if (value >= 0)
						this._largeImageKey = string.Empty;
					this._largeImageIndex = value;
					this.UpdateImage(true);
				}
			}
		}

		/// <summary>
		/// Key of small image.
		/// </summary>
		internal string SmallImageKey
		{
			get
			{
				return this._smallImageKey;
			}
			set
			{
				if (this._smallImageKey != value)
				{
					// A non-empty key resets the index to -1. A null value throws here, since
					// Length is read without a null check.
					if (value.Length > 0)
						this._smallImageIndex = -1;
					this._smallImageKey = value;
					this.UpdateImage(false);
				}
			}
		}

		/// <summary>
		/// Key of large image.
		/// </summary>
		internal string LargeImageKey
		{
			get
			{
				return this._largeImageKey;
			}
			set
			{
				if (this._largeImageKey != value)
				{
					if (value.Length > 0)
						this._largeImageIndex = -1;
					this._largeImageKey = value;
					this.UpdateImage(true);
				}
			}
		}

		/// <summary>
		/// Text/Image relation.
		/// </summary>
		internal TextImageRelation TextImageRelation
		{
			get
			{
				return this._textImageRelation;
			}
			set
			{
				if (this._textImageRelation != value)
				{
					this._textImageRelation = value;
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						xElement.TextImageRelation = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates which group sizing is supported.
		/// </summary>
		internal SupportedGroupSizing SupportedGroupSizing
		{
			get
			{
				return this._supportedGroupSizing;
			}
			set
			{
				if (this._supportedGroupSizing != value)
				{
					this._supportedGroupSizing = value;
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						xElement.SupportedGroupSizing = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the object that contains data about the control.
		/// </summary>
		internal object Tag
		{
			get
			{
				return this._tag;
			}
			set
			{
				this._tag = value;
			}
		}

		internal int QatHotIndex 
		{
			get { return _qatHotIndex; }
			set { _qatHotIndex = value; }
		}

		internal bool CanBeAddedToQat
		{
			get { return _canBeAddedToQat; }
			set { _canBeAddedToQat = value; }
		}

		/// <summary>
		/// Indicates whether the item can respond to user interaction and receive events: True/False. Default value is True.
		/// </summary>
		internal bool Enabled
		{
			get
			{
				return this._enabled;
			}
			set
			{
				if (this._enabled != value)
				{
					this._enabled = value;
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((C1.Framework.Element)xElement).Enabled = value;
					}					
				}
			}
		}

		/// <summary>
		/// Indicates whether to display the item and it's children on RibbonStrip, DropDown's and QAT.
		/// </summary>
		internal bool Visible
		{
			get { return this._visible; }
		}

		/// <summary>
		/// True when no copy lives outside a QAT; otherwise follows the ParentVisible of non-QAT
		/// copies, stopping at the first visible one. Example: copies in a hidden tab and in the
		/// QAT give false.
		/// </summary>
		internal bool HasOwnerWithVisibleParent
		{
			get
			{
				bool result = true;

				foreach (XRibbonElement xElement in this.SyncElements)
				{
					IRibbonItem item = xElement.RibbonItem.Owner;
					if (item != null)
					{
						bool isVisible = item.ParentVisible;
						for (; item != null; item = item.Owner)
						{
							// Reaching null means no QAT ancestor, so only copies outside the QAT
							// decide the result.
							if (item is RibbonQat)
								break;
						}
						if (item == null)
						{
							result = isVisible;
							if (isVisible)
								break;
						}
					}
				}

				return result;
			}
		}

		internal bool VisibleComponent
		{
			get { return this._visibleComponent; }
			set { this._visibleComponent = value; }
		}


		/// <summary>
		/// Stores the flag and pushes it to every copy; the control is repainted only when some QAT
		/// owner reports its item visibility changed.
		/// </summary>
		internal void UpdateVisible(bool v)
		{
			this._visible = v;
			bool require_repaint = false;
			foreach (XRibbonElement xElement in this.SyncElements)
			{
				xElement.ElementVisible = v;

				if (xElement.RibbonItem.Owner is RibbonQat)
				{
					require_repaint |= ((RibbonQat)xElement.RibbonItem.Owner).UpdateQatItemsVisibility(false);
				}
			}
			if (require_repaint)
			{
				IRibbonControl ribbonControl = this.GetRibbonControl();
				if (ribbonControl != null)
				{
					ribbonControl.Update(true);
				}
			}
		}

		

		#region Obsolete custom fields

		/// <summary>
		/// Lazy encapsulation for rarely used custom fields.
		/// </summary>
		private ObsoleteCustomFields Obcf
		{
			// Created on first write only; the getters below check the field directly so reading
			// never allocates.
			get
			{
				if (this._obcf == null)
					this._obcf = new ObsoleteCustomFields();
				return this._obcf;
			}
		}

		internal Font Font
		{
			get
			{
				if (this._obcf == null)
					return null;
				return this._obcf.Font;
			}
			set
			{
				// Comparing through the getter means setting the default value (null, Inherit or
				// Transparent) on an empty store allocates nothing.
				if (this.Font != value)
				{
					this.Obcf.Font = value;
					this.SetDirty(true);
				}
			}
		}

		internal FontPadding FontPadding
		{
			get
			{
				if (this._obcf == null)
					return FontPadding.Inherit;
				return this._obcf.FontPadding;
			}
			set
			{
				if (this.FontPadding != value)
				{
					this.Obcf.FontPadding = value;
					this.SetDirty(true);
				}
			}
		}

		internal Color ForeColorDisabled
		{
			get
			{
				if (this._obcf == null)
					return Color.Transparent;
				return this._obcf.ForeColorDisabled;
			}
			set
			{
				if (this.ForeColorDisabled != value)
				{
					this.Obcf.ForeColorDisabled = value;
					this.SetDirty(false);
				}
			}
		}

		internal Color ForeColorInner
		{
			get
			{
				if (this._obcf == null)
					return Color.Transparent;
				return this._obcf.ForeColorInner;
			}
			set
			{
				if (this.ForeColorInner != value)
				{
					this.Obcf.ForeColorInner = value;
					this.SetDirty(false);
				}
			}
		}

		internal Color ForeColorMenuItem
		{
			get
			{
				if (this._obcf == null)
					return Color.Transparent;
				return this._obcf.ForeColorMenuItem;
			}
			set
			{
				if (this.ForeColorMenuItem != value)
				{
					this.Obcf.ForeColorMenuItem = value;
					this.SetDirty(false);
				}
			}
		}

		internal Color ForeColorOuter
		{
			get
			{
				if (this._obcf == null)
					return Color.Transparent;
				return this._obcf.ForeColorOuter;
			}
			set
			{
				if (this.ForeColorOuter != value)
				{
					this.Obcf.ForeColorOuter = value;
					this.SetDirty(false);
				}
			}
		}

		internal Color ForeColorTextBox
		{
			get
			{
				if (this._obcf == null)
					return Color.Transparent;
				return this._obcf.ForeColorTextBox;
			}
			set
			{
				if (this.ForeColorTextBox != value)
				{
					this.Obcf.ForeColorTextBox = value;
					this.SetDirty(false);
				}
			}
		}

		#endregion

		#region Private

		internal event EventHandler MouseEnter;
		internal event EventHandler MouseLeave;

		internal EventHandler GetMouseEnterHandler()
		{
			return this.MouseEnter;
		}

		internal EventHandler GetMouseLeaveHandler()
		{
			return this.MouseLeave;
		}

		/// <summary>
		/// Returns the control of the first copy that has one, or null when no copy is attached to
		/// a control.
		/// </summary>
		private IRibbonControl GetRibbonControl()
		{
			IRibbonControl ribbonControl = null;
			for (int cntr = 0;
				cntr < this.SyncElements.Count;
				cntr++)
			{
				ribbonControl = this.SyncElements[cntr].RibbonItem.RibbonControl;
				if (ribbonControl != null)
				{
					break;
				}
			}
			return ribbonControl;
		}

		private void UpdateLayout()
		{
			IRibbonControl ribbonControl = this.GetRibbonControl();
			if (ribbonControl != null)
			{
				bool allUpdated = false;
				// While updating is suppressed one full update is requested instead of per-copy
				// work.
				if (ribbonControl.UpdatingSuppressed)
					allUpdated = true;
				else
				{
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						if (((C1.Framework.Element)xElement).IsVisible)
						{
							BasePopupForm popupForm = xElement.HostDropDownForm;
							if (popupForm != null)
							{
								// A copy shown in a drop-down only needs its pane's theme
								// reapplied; a visible copy outside drop-downs and the QAT holder
								// triggers a full layout update.
								popupForm.OwnerDropDown.DropDownPane.ReapplyTheme();
							}
							else if (!xElement.IsHostedInQatItemsHolder)
							{
								allUpdated = true;
							}
						}
					}
				}
				if (allUpdated)
				{
					ribbonControl.Update(true, true);
				}
			}
		}

		/// <summary>
		/// forceUpdate requests a refresh even when no copy reports an image change.
		/// </summary>
		protected void UpdateImage(bool large, bool forceUpdate = false)
		{
			IRibbonControl ribbonControl = this.GetRibbonControl();
			if (ribbonControl == null)
				return;
			if (ribbonControl.UpdatingSuppressed)
			{
				ribbonControl.Update(true, true);
				return;
			}

			foreach (XRibbonElement ribbonElement in this.SyncElements)
			{
				if (((C1.Framework.Element)ribbonElement).IsVisible && !ribbonElement.IsHostedInQatItemsHolder)
				{
					bool changed = false;
					if (large)
						changed = ribbonElement.UpdateLargeImage();
					else
						changed = ribbonElement.UpdateSmallImage();

					if (changed || forceUpdate)
					{
						BasePopupForm popupForm = ribbonElement.HostDropDownForm;
						if (popupForm != null)
						{
							popupForm.OwnerDropDown.DropDownPane.ReapplyTheme();
						}
						else
						{
							// One control update covers all remaining copies, so the loop stops at
							// the first copy outside a drop-down.
							ribbonControl.Update(true, ribbonElement.IsHotedInSelectedTab);
							return;
						}
					}
				}					
			}

		}

		#endregion Private

	}
}
