using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents rendering and functionality of the RibbonGroup.
	/// </summary>
	internal class XRibbonGroup : DockPanel, IRibbonElement, IRibbonAccessibleElement
	{
		private IRibbonItem _ribbonItem;

		private ElementAccessibleObject _accObject;

		private XRibbonGroupButton _groupButton;

		private Element _groupSeparator;
		private FlowPanel _contentArea;
		private DockPanel _captionArea;
		private RowPanel _labelArea;
		private RowPanel _centerPane;
		private RibbonGroupTextElement _labelElement;
		private XRibbonLauncherButton _launcher;

		private string _text = string.Empty;
		private string _groupToolTip = string.Empty;
		private string _groupKeyTip = string.Empty;
		private string _launcherKeyTip = string.Empty;

		private GroupSizing _sizing;
		private int _contentAreaHeight;
		private bool _readyForRightClick;
		private bool _trimLongCaption;

		/// <summary>
		/// Initializes a new instance of the <see cref="XRibbonGroup"/> class.
		/// </summary>
		/// <param name="ribbonItem"></param>
		internal XRibbonGroup(IRibbonItem ribbonItem)
		{
			_ribbonItem = ribbonItem;

			// create group separator
			_groupSeparator = new Element();
			AddChild(_groupSeparator, DockStyle.Right);

			// create caption area
			_captionArea = new DockPanel();
			AddChild(_captionArea, DockStyle.Bottom);

			// create launcher button
			_launcher = new XRibbonLauncherButton(ribbonItem);
			_launcher.Visible = false;
			_captionArea.AddChild(_launcher, DockStyle.Right);

			_labelArea = new RowPanel();
			_captionArea.AddChild(_labelArea, DockStyle.Fill);

			// add label element
			_labelElement = new RibbonGroupTextElement(this);
			_labelArea.Children.Add(_labelElement);

			_contentArea = new FlowPanel();

			_centerPane = new RowPanel();
			_centerPane.Children.Add(_contentArea);
			AddChild(_centerPane, DockStyle.Fill);

			HitTestable = true;
		}

		internal void Dispose()
		{
			if (_groupButton != null)
			{
				_groupButton.Dispose();
				_groupButton = null;
			}
		}

		#region Keytips

		/// <summary>
		/// Get/Set the KeyTip for the launcher button
		/// </summary>
		internal string LauncherKeyTip
		{
			get { return _launcherKeyTip; }
			set { _launcherKeyTip = value; }
		}

		/// <summary>
		/// Get/Set the KeyTip for entering this group via key navigation
		/// </summary>
		internal string GroupKeyTip
		{
			get { return _groupKeyTip; }
			set { _groupKeyTip = value; }
		}

		internal void EnumerateKeyTipElements(
			List<IKeyTipOwner> list)
		{
			RibbonUtil.EnumKeyTipElements(list, ContentArea.Children);
			if (_launcher.Visible)
			{
				list.Add(_launcher);
			}
		}

		#endregion

		#region IRibbonAccessibleElement

		Element IRibbonAccessibleElement.Element
		{
			get { return this; }
		}

		AccessibleObject IRibbonAccessibleElement.AccessibleObject
		{
			get
			{
				if (_accObject == null)
				{
					_accObject = new ElementAccessibleObject(this);
				}
				return _accObject;
			}
		}

		AccessibleRole IRibbonAccessibleElement.Role
		{
			get { return AccessibleRole.ToolBar; }
		}

		string IRibbonAccessibleElement.Name
		{
			get
			{
				// Falls back to the caption without hotkey prefixes when the item has no Name.
				string name = _ribbonItem.Name;
				if (string.IsNullOrEmpty(name))
				{
					name = Util.RemoveHotKeyPrefix(Text);
				}

				return name;
			}
		}

		string IRibbonAccessibleElement.Value
		{
			get { return String.Empty; }
			set { }
		}

		AccessibleStates IRibbonAccessibleElement.State
		{
			get { return AccessibleStates.None; }
		}

		ArrayList IRibbonAccessibleElement.Children
		{
			get
			{
				ArrayList list = new ArrayList();
				RibbonUtil.EnumAccItems(list, ContentArea.Children);
				if (HasLauncherButton)
				{
					list.Add(_launcher);
				}
				return list;
			}
		}

		string IRibbonAccessibleElement.DefaultAction
		{
			get { return String.Empty; }
		}

		void IRibbonAccessibleElement.DoDefaultAction()
		{
		}

		void IRibbonAccessibleElement.Focus()
		{
		}

		#endregion

		/// <summary>
		/// Gets the content area panel.
		/// </summary>
		internal FlowPanel ContentArea
		{
			get { return _contentArea; }
		}

		/// <summary>
		/// Gets the launcher.
		/// </summary>
		internal XRibbonLauncherButton Launcher
		{
			get { return _launcher; }
		}

		/// <summary>
		/// Gets the label area.
		/// </summary>
		internal RowPanel LabelArea
		{
			get { return _labelArea; }
		}
		
		/// <summary>
		/// Gets the label element.
		/// </summary>
		internal TextElement LabelElement
		{
			get { return _labelElement; }
		}

		/// <summary>
		/// Gets item that is rendered by this XRibbonGroup.
		/// </summary>
		public IRibbonItem RibbonItem
		{
			get { return _ribbonItem; }
		}

		/// <summary>
		/// Gets content area height.
		/// </summary>
		/// <remarks>
		/// Content area height is valid only after ApplyStyleSet() is called.
		/// </remarks>
		internal int ContentAreaHeight
		{
			get { return _contentAreaHeight; }
		}

		/// <summary>
		/// Gets/Sets group sizing.
		/// </summary>
		internal GroupSizing Sizing
		{
			get
			{
				return _sizing;
			}
			set
			{
				if (_sizing != value)
				{
					// Going from Full to TrimGroupCaption changes only the caption, so item sizing
					// updates are skipped for that transition.
					bool wasFull = _sizing == GroupSizing.Full;
					_sizing = value;

					IRibbonControl ribbonControl = _ribbonItem.RibbonControl;
					C1Ribbon ribbon = ribbonControl as C1Ribbon;
					// Before the ribbon element exists only the value is stored. Styles and label
					// text are set later, when a style set or theme is applied.
					if (ribbon != null && ribbon.IsRibbonElementCreated())
					{
						if (ribbonControl.CustomStyle)
						{
							XStyleSet xss = ribbonControl.XStyleSet;
							if (!wasFull || _sizing != GroupSizing.TrimGroupCaption)
							{
								ElementList items = _ribbonItem.GetElements(ItemListType.Items);
								if (items != null)
								{
									foreach (XRibbonElement item in items)
									{
										item.UpdateGroupSizing(value, xss);
									}
								}
							}

							if (HasLongCaption)
							{
								_labelElement.Text = _text;
								_labelArea.Style = xss[XGroupStyles.GroupLabelArea];
							}
							else
							{
								_labelElement.Text = string.Empty;
								_labelArea.Style = xss[XGroupStyles.TrimmedLabelArea];
							}
						}
						else
						{
							RibbonTheme theme = ribbon.XRibbon.Theme;
							if (!wasFull || _sizing != GroupSizing.TrimGroupCaption)
							{
								ElementList items = _ribbonItem.GetElements(ItemListType.Items);
								if (items != null)
								{
									foreach (XRibbonElement item in items)
									{
										item.UpdateGroupSizing(value, theme);
									}
								}
							}

							if (HasLongCaption)
							{
								_labelElement.Text = _text;
								_labelArea.Style = theme[GroupStyles.LabelArea];
							}
							else
							{
								_labelElement.Text = string.Empty;
								_labelArea.Style = theme[GroupStyles.LabelAreaTrimmed];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets sizing without updating items, label or styles, unlike the Sizing setter.
		/// </summary>
		internal void SetSizingDirect(GroupSizing sizing)
		{
			_sizing = sizing;
		}

		/// <summary>
		/// Checks if group caption should be displayed as long caption.
		/// </summary>
		internal bool HasLongCaption
		{
			// A long caption is shown only in Full or Collapsed sizing, and only when trimming is
			// off. In any other sizing the label text is cleared and the caption is drawn by
			// RibbonGroupTextElement with an ellipsis.
			get { return !_trimLongCaption && (_sizing == GroupSizing.Full || _sizing == GroupSizing.Collapsed); }
		}

		/// <summary>
		/// Gets ribbon group corresponding to this XRibbonGroup.
		/// </summary>
		internal RibbonGroup Group
		{
			get { return (RibbonGroup)_ribbonItem; }
		}

		/// <summary>
		/// Group text.
		/// </summary>
		internal string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					_text = value;

					// The ribbon size is recomputed only in Full sizing, where a new caption can
					// change the group width. Otherwise only a redraw is scheduled.
					if (HasLongCaption)
					{
						_labelElement.Text = value;

						if (_sizing == GroupSizing.Full)
						{
							UpdateRibbonSize();
						}
					}
					else
					{
						_labelElement.SetDirty();
					}
				}
			}
		}

		/// <summary>
		/// Gets/Sets whether launcher button has Visible == true.
		/// </summary>
		/// <remarks>
		/// Does not check if LaunchCommand is not null.
		/// </remarks>
		internal bool HasLauncherButton
		{
			get
			{
				return _launcher.Visible;
			}
			set
			{
				if (_launcher.Visible != value)
				{
					_launcher.Visible = value;
					// The launcher's visibility changes the caption row, so the ribbon layout is
					// refreshed.
					UpdateRibbonSize();
				}
			}
		}

		internal bool LauncherEnabled
		{
			get
			{
				return _launcher.Enabled;
			}
			set
			{
				_launcher.Enabled = value;
			}
		}

		/// <summary>
		/// Gets/Sets if caption should be displayed trimmed even with GroupSizing.Full.
		/// </summary>
		internal bool TrimLongCaption
		{
			get { return _trimLongCaption; }
			set
			{
				if (_trimLongCaption != value)
				{
					_trimLongCaption = value;

					IRibbonControl ribbonControl = _ribbonItem.RibbonControl;
					C1Ribbon ribbon = ribbonControl as C1Ribbon;
					if (ribbon != null && ribbon.IsRibbonElementCreated())
					{
						if (ribbonControl.CustomStyle)
						{
							if (HasLongCaption)
							{
								_labelArea.Style = ribbonControl.XStyleSet[XGroupStyles.GroupLabelArea];
								_labelElement.Text = _text;
								if (_sizing == GroupSizing.Full)
								{
									UpdateRibbonSize();
								}
							}
							else
							{
								_labelArea.Style = ribbonControl.XStyleSet[XGroupStyles.TrimmedLabelArea];
								_labelElement.Text = string.Empty;
							}
						}
						else
						{
							RibbonTheme theme = ribbon.XRibbon.Theme;
							if (HasLongCaption)
							{
								_labelArea.Style = theme[GroupStyles.LabelArea];
								_labelElement.Text = _text;
								if (_sizing == GroupSizing.Full)
								{
									UpdateRibbonSize();
								}
							}
							else
							{
								_labelArea.Style = theme[GroupStyles.LabelAreaTrimmed];
								_labelElement.Text = string.Empty;
							}
						}
					}
					else
					{
						// Without a live ribbon element only the label text is kept in sync.
						// Styles follow when the theme or style set is applied.
						if (HasLongCaption)
						{
							_labelElement.Text = _text;
						}
						else
						{
							_labelElement.Text = string.Empty;
						}
					}
				}
			}
		}

		/// <summary>
		/// Check if this group is inside of a QAT
		/// </summary>
		internal bool IsHostedInQAT
		{
			get
			{
				XRibbonDropDownPane pane = Parent as XRibbonDropDownPane;
				return (pane != null) && (pane.OwnerDropDown is XRibbonQatGroupButton);
			}
		}

		/// <summary>
		/// Gets/Sets group button tool tip.
		/// </summary>
		internal string GroupToolTip
		{
			get
			{
				return _groupToolTip;
			}
			set
			{
				_groupToolTip = value;
			}
		}

		/// <summary>
		/// Gets/Sets group launcher tool tip.
		/// </summary>
		internal string LauncherToolTip
		{
			get { return _launcher.ToolTip; }
			set { _launcher.ToolTip = value; }
		}

		/// <summary>
		/// Gets the image of the group.
		/// </summary>
		internal Image Image
		{
			get
			{
				Image img = null;
				SharedGroup sharedGroup = ((RibbonGroup)_ribbonItem).SharedGroup;
				if (sharedGroup != null)
				{
					int imageIndex = sharedGroup.SmallImageIndex;
					string imageKey = sharedGroup.SmallImageKey;
					// A non-empty image key takes priority over the index. An out-of-range index
					// yields no list image, and the shared group's own Image is used as the
					// fallback.
					if (imageIndex >= 0 || imageKey.Length > 0)
					{
						ImageList imageList = null;
						IRibbonControl ribbonControl = _ribbonItem.RibbonControl;
						if (ribbonControl != null)
						{
							imageList = ribbonControl.SmallImageList;
						}
						if (imageList != null)
						{
							if (imageKey.Length > 0)
							{
								img = imageList.Images[imageKey];
							}
							else if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
							{
								img = imageList.Images[imageIndex];
							}
						}
					}
					if (img == null)
					{
						img = sharedGroup.Image;
					}
				}
				return img;
			}
		}

		/// <summary>
		/// Checks if associated C1Ribbon is in design mode.
		/// </summary>
		/// <returns>true if in design mode; false otherwise.</returns>
		internal bool IsDesignMode()
		{
			IRibbonControl ctrl = _ribbonItem.RibbonControl;
			return (ctrl != null && ctrl.DesignMode);
		}

		/// <summary>
		/// Gets XRibbonTab for associated C1Ribbon. 
		/// </summary>
		/// <returns>
		/// Associated XRibbonTab or null.
		/// </returns>
		internal XRibbonTab XRibbonTab
		{
			get
			{
				RibbonTab tab = _ribbonItem.Owner as RibbonTab;
				if (tab != null)
				{
					return tab.XRibbonTab;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets associated XRibbon or null.
		/// </summary>
		internal XRibbon XRibbon
		{
			get
			{
				C1Ribbon ribbon = _ribbonItem.RibbonControl as C1Ribbon;
				if (ribbon != null)
				{
					return ribbon.XRibbon;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets/sets corresponding button in "pane" menu.
		/// </summary>
		internal XRibbonGroupButton GroupButton
		{
			get { return _groupButton; }
			set { _groupButton = value; }
		}

		/// <summary>
		/// Checks if associated C1Ribbon's custom style mode is in effect.
		/// </summary>
		/// <returns>true if custom style mode is in effect; false otherwise.</returns>
		internal bool CustomStyle
		{
			get
			{
				IRibbonControl ribbonControl = _ribbonItem.RibbonControl;
				return ribbonControl != null && ribbonControl.CustomStyle;
			}
		}

		/// <summary>
		/// Gets associated C1Ribbon's <see cref="RibbonStyle"/> object. 
		/// </summary>
		/// <returns>
		/// <see cref="RibbonStyle"/> object, may be null.
		/// </returns>
		internal RibbonStyle RibbonStyle
		{
			get
			{
				IRibbonControl ribbonControl = _ribbonItem.RibbonControl;
				if (ribbonControl == null)
				{
					return null;
				}
				return ribbonControl.RibbonStyle;
			}
		}

		/// <summary>
		/// Notifies C1Ribbon that it has to be redrawn.
		/// </summary>
		internal void UpdateRibbonSize()
		{
			IRibbonItem owner = _ribbonItem.Owner;
			if (owner != null)
			{
				IRibbonControl ctrl = owner.RibbonControl;
				// Hidden groups do not trigger a ribbon update.
				if (ctrl != null && IsVisible)
				{
					ctrl.Update(false, true);
				}
			}
		}

		/// <summary>
		/// Tells the qat button to update the tooltip.
		/// </summary>
		internal void UpdateToolTips()
		{
			RibbonQatGroupButton qatBtn = _ribbonItem.Owner as RibbonQatGroupButton;
			if (qatBtn != null)
			{
				qatBtn.XRibbonQatGroupButton.UpdateToolTip();
			}
			else
			{
				XRibbonDropDownPane pane = Parent as XRibbonDropDownPane;
				if (pane != null && pane.OwnerDropDown is XRibbonGroupButton)
				{
					((XRibbonGroupButton)pane.OwnerDropDown).UpdateToolTip();
				}
			}
		}

		#region Element overrides

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			StyleColorSet scs = ((XStyleSet)ds.Owner).RibbonStyle.ColorSet;

			if (ds.Name == "GroupLabelText")
			{
				ds.ForeColor = scs[IsEnabled ? StyleColor.GroupCaptionTextNormal : StyleColor.GroupCaptionTextDisabled];
				return true;
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Applies style set.
		/// </summary>
		/// <param name="xss"></param>
		internal void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;

			// Group height is the style constant minus the tab content and tab pages paddings. The
			// content area gets what remains below the label area, for example 92 - 2 - 0 = 90 and
			// 90 - 22 = 68.
			int height = rs.ConstSet[StyleConst.ContentAreaHeight];
			height -= xss[XRibbonStyles.TabContentArea].Padding.Height;
			height -= xss[XRibbonStyles.TabPagesArea].Padding.Height;
			Height = height;

			Style = xss[XCommonStyles.SpreadContents];

			if (Parent is XRibbonGroupPopupPane)
			{
				_groupSeparator.Visible = false;
			}
			else
			{
				_groupSeparator.Width = 1;
				_groupSeparator.Style = xss[XGroupStyles.GroupSeparator];
				_groupSeparator.Visible = true;
			}

			_centerPane.Style = xss[XGroupStyles.CenterGroupPane];
			_contentArea.Style = xss[XGroupStyles.GroupContentArea];

			_captionArea.Style = xss[XGroupStyles.GroupCaptionArea];

			_labelElement.Height = -1;
			_labelElement.Style = xss[XGroupStyles.GroupLabelText];
			if (HasLongCaption)
			{
				_labelArea.Style = xss[XGroupStyles.GroupLabelArea];
			}
			else
			{
				_labelArea.Style = xss[XGroupStyles.TrimmedLabelArea];
			}

			Size launchGlyphSize = rs.GlyphSet.GetSize(StyleGlyph.DialogLauncher);
			int extHeight = xss[XGroupStyles.LauncherInner].InflateHeight(launchGlyphSize.Height);

			// The label row must fit both the caption font and the launcher glyph. The taller of
			// the two wins.
			_labelArea.Height = Math.Max(_labelArea.Style.InflateHeight(xss.GroupTextFontHeight), extHeight);

			_launcher.ApplyStyleSet(xss);

			// ContentAreaHeight is valid only after this line. Before ApplyStyleSet runs it stays
			// zero.
			_contentAreaHeight = height - _labelArea.Height;

			foreach (Element el in _contentArea.Children)
			{
				XRibbonElement item = el as XRibbonElement;
				if (item != null)
				{
					item.ApplyStyleSet(xss);
				}
			}
		}

		/// <summary>
		/// Applies ribbon theme.
		/// </summary>
		/// <param name="theme"></param>
		internal void ApplyTheme(RibbonTheme theme)
		{
			// Under a theme the height is set to -1 and the separator is not shown. The first
			// visible group gets the first-group style instead of the next-group style.
			Height = -1;
			_groupSeparator.Visible = false;
			int index = -1;
			Element parent = Parent;
			Style s;
			if (parent != null)
			{
				index = parent.Children.IndexOf(this);
				// Hidden preceding siblings are skipped, so a group after invisible groups still
				// counts as first (index 0).
				while (index > 0 && !parent.Children[index - 1].Visible)
				{
					--index;
				}
			}
			else
			{
				RibbonTab tab = _ribbonItem.Owner as RibbonTab;
				if (tab != null)
				{
					index = tab.Groups.IndexOf(Group);
					while (index > 0 && !tab.Groups[index - 1].Visible)
					{
						--index;
					}
				}
			}

			// A group that is neither in a parent nor in its tab's group list gets no theme
			// styles.
			if (index < 0)
			{
				return;
			}

			_contentArea.Height = Util.Scale(79);

			if (parent is XRibbonGroupPopupPane)
			{
				// popup groups
				Style = theme[GroupStyles.PopupGroup].Clone();
			}
			else
			{
				if (index == 0)
				{
					// first group in tab
					Style = theme[GroupStyles.FirstGroup].Clone();

					if (!theme.IsOffice2007Style)
					{
						// Outside Office 2007 styles the first group gets a 1 px left margin;
						// later groups get none.
						Style.Margins = Util.ThickScale(1, 2, 0, 1);
					}
				}
				else
				{
					// next group
					Style = theme[GroupStyles.NextGroup].Clone();

					if (!theme.IsOffice2007Style)
					{
						Style.Margins = Util.ThickScale(0, 2, 0, 1);
					}
				}
			}


			_centerPane.Style = theme[GroupStyles.CenterPane];
			_contentArea.Style = theme[GroupStyles.ContentArea];
			_captionArea.Style = theme[GroupStyles.CaptionArea];

			// colorize (only if not W7)
			if (theme.VisualStyle != VisualStyle.Windows7 && _ribbonItem.Owner is RibbonTab)
			{
				IRibbonItem tab = _ribbonItem.Owner;
				RibbonTabColor tc = ((RibbonTab)tab).Color;
				if (tc == RibbonTabColor.None)
				{
					RibbonContextualTabGroup tg = tab.Owner as RibbonContextualTabGroup;
					if (tg != null)
					{
						tc = tg.XTabGroup.TabColor;
					}
				}
				if (tc != RibbonTabColor.None)
				{
					ThemeImages ti = ThemeImages.GetInstance(theme.VisualStyle);
					s = _centerPane.Style.Clone();
					_centerPane.Style = s;
					s.Hot.BackImage = ti.GetExpandedGroup(tc, ExpandedGroupState.Hot);
					s.BackImage = ti.GetExpandedGroup(tc, ExpandedGroupState.Normal);

					s = _captionArea.Style.Clone();
					_captionArea.Style = s;
					s.Hot.BackImage = ti.GetGroupCaption(tc, ExpandedGroupState.Hot);
					s.BackImage = ti.GetGroupCaption(tc, ExpandedGroupState.Normal);
				}
			}

			_labelArea.Height = -1;
			_labelArea.Style = HasLongCaption ? theme[GroupStyles.LabelArea] : theme[GroupStyles.LabelAreaTrimmed];

			s = RibbonUtil.CustomizeStyle(
				theme[GroupStyles.Label],
				_ribbonItem,
				false, true, true);
			// Font padding is set on the disabled state as well, so the label does not shift when
			// the group is disabled.
			if (RibbonUtil.GetFontPadding(_ribbonItem))
			{
				s.FontPadding = true;
				s.Disabled.FontPadding = true;
			}
			_labelElement.Style = s;
			_labelElement.Height = Util.Scale(19);

			_launcher.ApplyTheme(theme);

			foreach (Element e in _contentArea.Children)
			{
				XRibbonElement item = e as XRibbonElement;
				if (item != null)
				{
					item.ApplyTheme(theme);
				}
			}
		}

		internal void UpdateRightClick(MouseEventArgs e)
		{
			if (_readyForRightClick)
			{
				// outside of whole group
				if ((!IsHot && (IsEnabled || !RibbonUtil.HasHotParent(this))) ||
					!((XView)HostControl).GetBounds(_captionArea).Contains(e.Location))
				{
					_readyForRightClick = false;
				}
			}
		}

		/// <summary>
		/// Prepare for right-click emulation.
		/// </summary>
		/// <param name="e">Arguments from mouse down.</param>
		internal void PrepareRightClick(MouseEventArgs e)
		{
			_readyForRightClick = true;
			UpdateRightClick(e);
		}

		/// <summary>
		/// Try to open context menu.
		/// </summary>
		/// <param name="e"></param>
		internal void PerformRightClick(MouseEventArgs e)
		{
			// Rechecks on mouse up, so a right-button press that drifts off the caption before
			// release shows no menu.
			UpdateRightClick(e);

			if (_readyForRightClick)
			{
				_readyForRightClick = false;

				C1Ribbon rs = _ribbonItem.RibbonControl as C1Ribbon;
				if (rs != null && rs.AllowContextMenu)
				{
					bool fromQat = false;
					// Groups shown in the drop-down of a quick access toolbar group button tell
					// the context menu that the request came from the toolbar.
					XRibbonDropDownPane pane = (XRibbonDropDownPane)GetParentOfType(typeof(XRibbonDropDownPane));
					if (pane != null && pane.OwnerDropDown is XRibbonQatGroupButton)
					{
						fromQat = true;
					}

					rs.XRibbon.ContextMenuHolder.ShowRibbonContextMenu(
						_ribbonItem, fromQat, false, HostControl.PointToScreen(e.Location), null);
				}
			}
		}

		/// <summary>
		/// Checks if group is enabled.
		/// </summary>
		public override bool IsEnabled
		{
			get
			{
				bool enabled = base.IsEnabled;
				if (enabled)
				{
					RibbonTab tab = ((RibbonGroup)_ribbonItem).Tab;
					if (tab != null)
					{
						enabled = tab.Enabled;
					}
				}
				return enabled;
			}
		}

		/// <summary>
		/// Performs hit testing with custom special rules in design mode.
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		public override Element HitTest(Point pt)
		{
			// simple case first
			if (!IsDesignMode())
			{
				return base.HitTest(pt);
			}

			// startegy for design-time: test any part of the band
			if (!Visible || !Bounds.Contains(pt))
			{
				return null;
			}

			// hit test at children()
			if (HasChildren)
			{
				// Children use coordinates relative to this element. The point is shifted back
				// afterward so the margin test below uses the parent's coordinates.
				pt.Offset(-Bounds.X, -Bounds.Y);
				// Children are tested last to first so later-added children take priority.
				for (int i = Children.Count - 1; i >= 0; i--)
				{
					Element item = Children[i];
					if (item != null)
					{
						Element result = item.HitTest(pt);
						if (result != null)
						{
							return result;
						}
					}
				}
				pt.Offset(Bounds.X, Bounds.Y);
			}

			// does not hit the inner part...
			Rectangle r = this.RenderStyle.MarginsRtl.Deflate(Bounds);
			if (!r.Contains(pt))
			{
				return null;
			}

			// can hit, then return itself.
			return this;
		}

		#region Mouse-sensetive behaviors

		/// <summary>
		/// Checks for hot state changes if tooltip, description or context menu needs to be shown.
		/// </summary>
		/// <param name="oldFlags"></param>
		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);

			bool oldHot = IsHot;
			// Acts only when the hot flag really changed. The real hot state is then recomputed
			// from the mouse position against the margin-deflated bounds, so a hot flag set while
			// the pointer is elsewhere is reverted.
			if (oldHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
			{
				bool isHot = false;
				XView v = (XView)HostControl;
				if (v != null && IsVisible && IsEnabled && !v.IsDisposed &&
					Util.IsMouseInWindow(v.Handle))
				{
					Rectangle r = v.GetBounds(this);
					r = this.RenderStyle.MarginsRtl.Deflate(r);
					Point pt = v.PointToClient(Control.MousePosition);
					if (r.Contains(pt))
					{
						isHot = true;
					}
				}

				if (oldHot != isHot)
				{
					SetFlags(ElementFlags.Hot, isHot);
				}
				// Center pane and caption area always follow the group's computed hot state so
				// their hot back images match.
				_centerPane.IsHot = isHot;
				_captionArea.IsHot = isHot;

				// Enter and leave events fire only when the final hot state differs from the state
				// before the change, not for a transient flip that was reverted.
				if (isHot ^ (oldFlags & ElementFlags.Hot) == ElementFlags.Hot)
				{
					if (isHot)
					{
						RaiseMouseEnter();
					}
					else
					{
						RaiseMouseLeave();
					}
				}
			}
		}

		#endregion

		#region default implementation for mouse-sensitive behaviors

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				PrepareRightClick(e);
			}

			// testing hot state may not be enough for detecting whether this group
			// should respond mouse down event. let's see when mouse pointer is not
			// on this group but actual hot state yet to be triggered and assume
			// testing hot state is not enough...
			if (IsEnabled && IsHot)
			{
				base.OnMouseDown(e);
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			if (!IsEnabled)
			{
				// A disabled group passes the hot state to its nearest enabled ancestor so that
				// ancestor keeps responding.
				Element enabledParent = RibbonUtil.FindEnabledParent(this);
				if (enabledParent != null)
				{
					enabledParent.IsHot = true;
				}
			}
            else if (!IsHot)
            {
                // The first mouse up on a group that is not yet hot only makes it hot; the base
                // handler runs only on a later release.
                IsHot = true;
            }
            else
            {
                base.OnMouseUp(e);
            }
			// Right-click handling runs after the hot-state update above, whatever branch was
			// taken.
			if (e.Button == MouseButtons.Right)
			{
				PerformRightClick(e);
			}
		}

		#endregion

		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				base.Layout(g);
				int width = Width;
				int height = Height;

				// recalculate pane size 
				if (Parent is XRibbonGroupPopupPane)
				{
					// When the group sits in a popup pane, the popup window is sized to the
					// laid-out group. This is skipped while the form is resizing itself, to avoid
					// re-entrant resizing.
					BasePopupForm form = ((XRibbonGroupPopupPane)Parent).OwnerDropDown.PopupForm;
					if (!form.InternalResizing)
					{
						if (CustomStyle)
						{
							// Custom style adds 2 px width and 4 px height around the group in the
							// popup.
							width += 2;
							height += 4;
						}
						// OnResize is not trigerred if same size setting is made twice.
						// Therefore, need to check InternalResizing to see if it's ok here.
						form.XView.SetBounds(0, 0, width, height);
					}
				}
			}
		}

		internal void RaiseMouseEnter()
		{
			RibbonGroup group = _ribbonItem as RibbonGroup;
			if (group != null)
                {
                    group.RaiseMouseEnter();
                }
		}

		internal void RaiseMouseLeave()
		{
			RibbonGroup group = _ribbonItem as RibbonGroup;
			if (group != null)
                {
                    group.RaiseMouseLeave();
                }
		}
	}

	internal class RibbonGroupTextElement : TextElement, IToolTipElement
	{
		private XRibbonGroup _group;
		private bool _captionStripped;

		internal RibbonGroupTextElement(XRibbonGroup group)
		{
			_group = group;
			HitTestable = true;
		}

		string IToolTipElement.ToolTipText
		{
			get
			{
				// The full caption is offered as a tooltip only when the ellipsis hid part of it,
				// without hotkey ampersands.
				if (_captionStripped)
				{
					return Util.RemoveHotKeyPrefix(_group.Text);
				}
				return string.Empty;
			}
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			// Reset on every render so the tooltip only shows the full caption while the drawn
			// text is actually shortened.
			_captionStripped = false;

			if (_group.HasLongCaption)
			{
				base.RenderContent(g, r);
				return;
			}

			// blind inserting ellipsis at end
			string s = _group.Text;
			Style ts = RenderStyle;

			StringBuilder sb = new StringBuilder(s);
			int i = s.Length;
			bool ready = false;

			// Shortens the caption one character per pass until its inflated measured width fits
			// the element width; stops at one character even if that still overflows. The caption
			// is only measured when the group is not showing a long caption.
			while (i > 1 && !ready)
			{
				ready = true;

				Rectangle rr = Rectangle.Empty;
				rr.Size = Measure(ts, g, s, -1);
				rr = ts.Inflate(rr);

				if (rr.Width > base.Width)
				{
					--i;
					_captionStripped = true;

					// according to MSDN documents, &&m is interpreted as & on UI. this is to emulate it
					bool isAmpDouble = true;
					// Counts the run of '&' before the cut point. An odd run means the last kept
					// '&' would prefix the ellipsis as a hotkey marker, so one more character is
					// dropped. Example: "ab&&c" cut to i=4 keeps "ab&", the single '&' is odd, so
					// i becomes 3.
					int k = i - 2;
					while (k >= 0 && sb[k] == '&')
					{
						--k;
						isAmpDouble = !isAmpDouble;
					}
					if (!isAmpDouble)
					{
						--i;
					}
					
					// strip off one more character, or the '&'
					// abb -> ab... -> abb&... -> a... -> a?...
					sb.Length = i;
					// The last kept character is overwritten with the ellipsis, so the string
					// length stays i: "abcd" with i=3 becomes "ab…".
					sb[i - 1] = '\u2026';
					s = sb.ToString();
					ready = false;
				}
			}

			base.RenderContent(ts, g, s, r);
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			_group.OnMouseDown(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			_group.OnMouseUp(e);
		}
	}
}
