using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;



namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Internal common properties of C1RibbonGroup
	/// </summary>
	internal class SharedGroup
	{
		private string _name = string.Empty;
		private string _text = string.Empty;
		private string _launcherKeyTip = string.Empty;
		private string _groupKeyTip = string.Empty;
		private string _launcherToolTip = string.Empty;
		private string _groupToolTip = string.Empty;

		private ObsoleteCustomFields _obcf;

		private object _tag;

		private int _qatHotIndex;

		private Image _smallImage;
		private int _smallImageIndex = -1;
		private string _smallImageKey = string.Empty;

		private bool _hasLauncherButton;
		private bool _launcherEnabled = true;

		private bool _trimLongCaption;
		private bool _enabled = true;
		private bool _visible = true;

		private bool _visibleComponent = true;

		private bool _canBeAddedToQat = true;

		/// <summary>
		/// This event occurs after launcher button has been pressed
		/// </summary>
		internal event EventHandler DialogLauncherClick;

		/// <summary>
		/// This event occurs when mouse hovers the group caption
		/// </summary>
		internal event EventHandler MouseEnter;

		/// <summary>
		/// This event occurs when mouse leaves the group caption
		/// </summary>
		internal event EventHandler MouseLeave;

		/// <summary>
		/// This flag indicates that current thread is inside site setter
		/// </summary>
		private bool _inSiteSet;

		/// <summary>
		/// Every group copy showing this group; the first one is added by the constructor, and
		/// setters loop over this list.
		/// </summary>
		internal List<XRibbonGroup> SyncGroups = new List<XRibbonGroup>();

		internal SharedGroup(XRibbonGroup firstGroup)
		{
			SyncGroups.Add(firstGroup);
		}

		internal void Append(XRibbonGroup newGroup)
		{
			// New copies take the shared values before joining the list. Visible comes from
			// UpdateVisible's last value.
			newGroup.Text = _text;
			newGroup.LauncherKeyTip = _launcherKeyTip;
			newGroup.GroupKeyTip = _groupKeyTip;
			newGroup.LauncherToolTip = _launcherToolTip;
			newGroup.GroupToolTip = _groupToolTip;

			newGroup.HasLauncherButton = _hasLauncherButton;
			newGroup.LauncherEnabled = _launcherEnabled;

			newGroup.TrimLongCaption = _trimLongCaption;
			newGroup.Enabled = _enabled;

			newGroup.Visible = _visible;

			SyncGroups.Add(newGroup);

		}

		/// <summary>
		/// Removes the given group from synced groups collection
		/// </summary>
		/// <param name="xGroup"></param>
		internal void Remove(XRibbonGroup xGroup)
		{
			int iRemove = -1;
			for (int i = 0; i < SyncGroups.Count; ++i)
			{
				if (SyncGroups[i] == xGroup)
				{
					iRemove = i;
					break;
				}
			}

			// A copy hosted by a QAT group button has its Site cleared before removal; InSiteSet
			// stays true for that call so the site setter can tell it comes from here.
			IRibbonItem ri = xGroup.RibbonItem;
			if (ri.Owner is RibbonQatGroupButton)
			{
				// clear site in order to avoid qat reference
				_inSiteSet = true;

				((RibbonGroup)ri).Site = null;

				_inSiteSet = false;
			}

			// If xGroup is not in the list, iRemove stays -1 and RemoveAt throws
			// ArgumentOutOfRangeException.
			SyncGroups.RemoveAt(iRemove);
		}

		internal bool InSiteSet
		{
			get { return _inSiteSet; }
			set { _inSiteSet = value; }
		}

		internal string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value != null ? value : string.Empty;
			}
		}

		private void SetDirty(bool updateLayout)
		{
			IRibbonControl ribbon = GetRibbonControl();

			// Nothing is marked dirty or redrawn while the ribbon is still initializing or while
			// no copy is attached to a ribbon.
			if (ribbon != null && !ribbon.Initializing)
			{
				foreach (XRibbonGroup g in SyncGroups)
				{
					RibbonUtil.SetElementDirty(g);
				}

				// Font changes need layout (Update(true, true)); color changes only repaint
				// (Update(false)).
				if (updateLayout)
				{
					ribbon.Update(true, true);
				}
				else
				{
					ribbon.Update(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the text assigned the group
		/// </summary>
		internal string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;

					foreach (XRibbonGroup g in SyncGroups)
					{
						g.Text = value;
						// Tool tips are rebuilt after the text changes because the caption is part
						// of them.
						g.UpdateToolTips();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the KeyTip for the launcher button on the group.
		/// </summary>
		internal string LauncherKeyTip
		{
			get
			{
				return _launcherKeyTip;
			}
			set
			{
				if (value != null)
				{
					// Key tips are upper-cased with the current culture, and null becomes empty,
					// so "ab" and "AB" count as the same value.
					value = value.ToUpper(CultureInfo.CurrentCulture);
				}
				else
				{
					value = string.Empty;
				}

				if (_launcherKeyTip != value)
				{
					_launcherKeyTip = value;

					foreach (XRibbonGroup g in SyncGroups)
					{
						g.LauncherKeyTip = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the KeyTip for the group.
		/// </summary>
		internal string GroupKeyTip
		{
			get
			{
				return _groupKeyTip;
			}
			set
			{
				if (value != null)
				{
					value = value.ToUpper(CultureInfo.CurrentCulture);
				}
				else
				{
					value = string.Empty;
				}

				if (_groupKeyTip != value)
				{
					_groupKeyTip = value;

					foreach (XRibbonGroup g in SyncGroups)
					{
						g.GroupKeyTip = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the text for the dialog launcher button's tool tip.
		/// </summary>
		internal string LauncherToolTip
		{
			get
			{
				return _launcherToolTip;
			}
			set
			{
				if (_launcherToolTip != value)
				{
					_launcherToolTip = value;

					foreach (XRibbonGroup g in SyncGroups)
					{
						g.LauncherToolTip = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the text for the group's tool tip.
		/// </summary>
		internal string GroupToolTip
		{
			get
			{
				return _groupToolTip;
			}
			set
			{
				if (_groupToolTip != value)
				{
					_groupToolTip = value;

					foreach (XRibbonGroup g in SyncGroups)
					{
						g.GroupToolTip = value;
						g.UpdateToolTips();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the font used to paint the text of the group
		/// </summary>
		internal Font Font
		{
			// The font and color fields are created only when first set; until then the getters
			// return null, FontPadding.Inherit or Color.Transparent.
			get { return _obcf == null ? null : _obcf.Font; }
			set
			{
				if (Font != value)
				{
					Obcf.Font = value;
					SetDirty(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the externam padding around the text of RibbonGroup.
		/// </summary>
		internal FontPadding FontPadding
		{
			get
			{
				return _obcf == null ? FontPadding.Inherit : _obcf.FontPadding;
			}
			set
			{
				if (FontPadding != value)
				{
					Obcf.FontPadding = value;
					SetDirty(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to paint the text in disabled state
		/// </summary>
		internal Color ForeColorDisabled
		{
			get
			{
				return _obcf == null ? Color.Transparent : _obcf.ForeColorDisabled;
			}
			set
			{
				if (ForeColorDisabled != value)
				{
					Obcf.ForeColorDisabled = value;
					SetDirty(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to paint the text inside RibbonGroup
		/// </summary>
		internal Color ForeColorInner
		{
			get
			{
				return _obcf == null ? Color.Transparent : _obcf.ForeColorInner;
			}
			set
			{
				if (ForeColorInner != value)
				{
					Obcf.ForeColorInner = value;
					SetDirty(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to paint the text in drop-down menu
		/// </summary>
		internal Color ForeColorMenuItem
		{
			get
			{
				return _obcf == null ? Color.Transparent : _obcf.ForeColorMenuItem;
			}
			set
			{
				if (ForeColorMenuItem != value)
				{
					Obcf.ForeColorMenuItem = value;
					SetDirty(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to paint the text in captions
		/// </summary>
		internal Color ForeColorOuter
		{
			get
			{
				return _obcf == null ? Color.Transparent : _obcf.ForeColorOuter;
			}
			set
			{
				if (ForeColorOuter != value)
				{
					Obcf.ForeColorOuter = value;
					SetDirty(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to paint the text inside elements like RibbonTextBox
		/// </summary>
		internal Color ForeColorTextBox
		{
			get
			{
				return _obcf == null ? Color.Transparent : _obcf.ForeColorTextBox;
			}
			set
			{
				if (ForeColorTextBox != value)
				{
					Obcf.ForeColorTextBox = value;
					SetDirty(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets CustomFieldsHolder
		/// </summary>
		private ObsoleteCustomFields Obcf
		{
			get
			{
				if (_obcf == null)
				{
					_obcf = new ObsoleteCustomFields();
				}

				return _obcf;
			}
		}

		/// <summary>
		/// Gets or sets the value of tag property of XRibbonGroup
		/// </summary>
		internal object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		internal int QatHotIndex
		{
			get { return _qatHotIndex; }
			set { _qatHotIndex = value; }
		}

		internal bool CanBeAddedToQat
		{
			get
			{
				return _canBeAddedToQat;
			}
			set
			{
				_canBeAddedToQat = value;
			}
		}

		/// <summary>
		/// Gets or sets the image assigned to the group
		/// </summary>
		internal Image Image
		{
			get { return _smallImage; }
			set
			{
				if (_smallImage != value)
				{
					_smallImage = value;

					bool needRefresh = false;
					foreach (XRibbonGroup g in SyncGroups)
					{
						// Image, index and key are kept here, not pushed to the copies. The ribbon
						// is refreshed only if a copy sits in the QAT or in a group-button
						// drop-down.
						needRefresh |= NeedRefresh(g);
					}
					if (needRefresh)
					{
						IRibbonControl ribbon = GetRibbonControl();
						if (ribbon != null)
						{
							ribbon.Update(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of image assigned to group
		/// </summary>
		internal int SmallImageIndex
		{
			get { return _smallImageIndex; }
			set
			{
				if (_smallImageIndex != value)
				{
					// Index and key exclude each other: a non-negative index clears the key, and a
					// non-empty key sets the index to -1.
					if (value >= 0)
					{
						_smallImageKey = string.Empty;
					}
					_smallImageIndex = value;

					bool needRefresh = false;
					foreach (XRibbonGroup g in SyncGroups)
					{
						needRefresh |= NeedRefresh(g);
					}
					if (needRefresh)
					{
						IRibbonControl ribbon = GetRibbonControl();
						if (ribbon != null)
						{
							ribbon.Update(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the key of image assigned to group
		/// </summary>
		internal string SmallImageKey
		{
			get { return _smallImageKey; }
			set
			{
				if (_smallImageKey != value)
				{
					// A null key throws at value.Length.
					if (value.Length > 0)
					{
						_smallImageIndex = -1;
					}
					_smallImageKey = value;

					bool needRefresh = false;
					foreach (XRibbonGroup g in SyncGroups)
					{
						needRefresh |= NeedRefresh(g);
					}
					if (needRefresh)
					{
						IRibbonControl ribbon = GetRibbonControl();
						if (ribbon != null)
						{
							ribbon.Update(true);
						}
					}
				}
			}
		}

		private static bool NeedRefresh(XRibbonGroup group)
		{
			// QAT
			if (group.RibbonItem.Owner is RibbonQatGroupButton)
			{
				return true;
			}
			// drop-down in QAT
			if (((C1.Framework.Element)group).Parent is XRibbonDropDownPane)
			{
				XRibbonDropDownPane paneX = (XRibbonDropDownPane)((C1.Framework.Element)group).Parent;
				if (paneX.OwnerDropDown is XRibbonGroupButton)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets or sets a value indicting that the group has a dialog launcher button at the bottom-right of group
		/// </summary>
		internal bool HasLauncherButton
		{
			get { return _hasLauncherButton; }
			set
			{
				if (_hasLauncherButton != value)
				{
					_hasLauncherButton = value;

					foreach (XRibbonGroup g in SyncGroups)
					{
						g.HasLauncherButton = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating that if the lancher button is enabled.
		/// </summary>
		internal bool LauncherEnabled
		{
			get
			{
				return _launcherEnabled;
			}
			set
			{
				if (_launcherEnabled != value)
				{
					_launcherEnabled = value;
					foreach (XRibbonGroup group in SyncGroups)
					{
						group.LauncherEnabled = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating that the caption should be enlarged in order to be fully visible.
		/// </summary>
		internal bool TrimLongCaption
		{
			get
			{
				return _trimLongCaption;
			}
			set
			{
				if (_trimLongCaption != value)
				{
					_trimLongCaption = value;
					foreach (XRibbonGroup group in SyncGroups)
					{
						group.TrimLongCaption = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicating whether the System.Windows.Forms.Control can accept user input.
		/// </summary>
		internal bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					foreach (XRibbonGroup g in SyncGroups)
					{
						g.Enabled = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the item is visible regardless of ancestor visibility.
		/// </summary>
		internal bool Visible
		{
			get { return _visible; }
		}

		internal bool HasOwnerWithVisibleParent
		{
			get
			{
				bool ret = true;
				foreach (XRibbonGroup g in SyncGroups)
				{
					IRibbonItem owner = g.RibbonItem;
					// The owner chain is walked up to the nearest RibbonTab. The result is true
					// when any copy's tab has ParentVisible, and also when no copy has a tab.
					while (!(owner == null || owner is RibbonTab))
					{
						owner = owner.Owner;
					}
					if (owner != null)
					{
						ret = owner.ParentVisible;
						if (ret)
						{
							break;
						}
					}
				}
				return ret;
			}
		}

		/// <remarks>
		/// VisibleComponent means Visible property of the component (not of the group)
		/// </remarks>
		internal bool VisibleComponent
		{
			get { return _visibleComponent; }
			set { _visibleComponent = value; }
		}

		internal void UpdateVisible(bool v)
		{
			_visible = v;
			bool updateQat = false;

			foreach (XRibbonGroup g in SyncGroups)
			{
				g.Visible = v;

				// QAT buttons and group buttons hosting this group follow its visibility, so a
				// hidden group leaves no empty button.
				RibbonQatGroupButton qatGroupButton = g.RibbonItem.Owner as RibbonQatGroupButton;
				if (qatGroupButton != null)
				{
					qatGroupButton.XRibbonQatGroupButton.Visible = v;
					if (qatGroupButton.Parent is RibbonQat)
					{
						updateQat |= ((RibbonQat)qatGroupButton.Parent).UpdateQatItemsVisibility(false);
					}
				}
				else if (g.Parent is XRibbonDropDownPane)
				{
					XRibbonElement owner = ((XRibbonDropDownPane)g.Parent).OwnerDropDown;

					XRibbonGroupButton groupButton = owner as XRibbonGroupButton;
					if (groupButton != null)
					{
						groupButton.Visible = v;
					}
				}
			}

			C1Ribbon ribbon = GetRibbonControl() as C1Ribbon;

			if (ribbon != null && !ribbon.Initializing)
			{
				if (updateQat)
				{
					ribbon.UpdateState(true);
				}

				// emulate old behavior for group visibility
				foreach (XRibbonGroup g in SyncGroups)
				{
					RibbonTab tab = g.RibbonItem.Owner as RibbonTab;
					if (tab != null)
					{
						if (tab != ribbon.SelectedTab)
						{
							break;
						}
						ribbon.UpdateState(false, true);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Gets the reference of DialogLauncherClick handler
		/// </summary>
		/// <returns>A reference of EventHandler</returns>
		internal EventHandler GetDialogLauncherClickHandler()
		{
			return DialogLauncherClick;
		}

		/// <summary>
		/// Gets the reference of MouseEnter handler
		/// </summary>
		/// <returns>A reference of EventHandler</returns>
		internal EventHandler GetMouseEnterHandler()
		{
			return MouseEnter;
		}

		/// <summary>
		/// Gets the reference of MouseLeave handler
		/// </summary>
		/// <returns>A reference of EventHandler</returns>
		internal EventHandler GetMouseLeaveHandler()
		{
			return MouseLeave;
		}

		private IRibbonControl GetRibbonControl()
		{
			IRibbonControl ribbon = null;
			for (int i = 0; i < SyncGroups.Count; ++i)
			{
				// The first copy attached to a ribbon supplies it; null when none is.
				ribbon = (SyncGroups[i]).RibbonItem.RibbonControl;
				if (ribbon != null)
				{
					break;
				}
			}
			return ribbon;
		}
	}
}
