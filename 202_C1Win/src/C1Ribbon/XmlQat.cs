/*
 * Builds the Quick Access Toolbar's customize drop-down, group button and overflow chevron, plus
 * the panels that hold regular and contextual ribbon tabs. Each element class supplies its own
 * drop-down pane and popup form. Each can restyle itself two ways: ApplyStyleSet reads sizes from
 * the style set's constant and glyph tables, while ApplyTheme uses fixed sizes scaled by Util.
 * UpdateStyle callbacks choose brushes and tinted glyphs from the dropped-down, hot and enabled
 * state. The tab area keeps the common tab place at child index 0 and contextual tab places after
 * it, and several loops depend on that order.
 */
namespace C1.Win.C1Ribbon {
	using System;
	using System.Windows.Forms;
	using System.Collections;
	using System.Drawing;
	using C1.Framework;
	using System.Collections.Generic;

	internal class XRibbonQatDropDown : XRibbonDropDownBase
	{
		/// <summary>
		/// Arrow glyph shown inside the drop-down button; ProcessPressedChanged copies the button's
		/// pressed state onto it.
		/// </summary>
		private ImageElement _arrowElement;
		/// <summary>
		/// Assigned in CreateDropDownPane; ClickDropDown clears and refills this pane, so the pane
		/// must exist before the first click.
		/// </summary>
		private XRibbonMenuPane _pane;

		internal XRibbonQatDropDown(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
			this._arrowElement = new ImageElement();
			this.DropDownButton.Children.Add(this._arrowElement);

			this.Children.Add(this.DropDownButton);

			ToolTip = Localization.Strings.RibbonCustomization.CustomizeQat;
		}

		internal override string GetItemKeyTip()
		{
			// Returns a fixed key tip whatever the toolbar holds; the chevron returns the same
			// string, but only while it is visible.
			return "00";
		}

		protected override string AccName
		{
			get { return "Customize Toolbar"; }
		}

		/// <summary>
		/// The drop-down cannot be put on the toolbar, dragged, or given a small or large image.
		/// </summary>
		internal override bool CanBeAddedToQat
		{
			get
			{
				return false;				
			}
		}

		internal override bool IsDraggable
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsImageProperty()
		{
			return false;
		}

		internal override bool SupportsLargeImage()
		{
			return false;
		}

		internal override Element ContentElement
		{
			// The drop-down button itself is the content element, so the arrow image is not
			// exposed separately.
			get { return this.DropDownButton; }
		}

		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			this._pane = new XRibbonMenuPane(this);
			return _pane;
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new MenuPopupForm(this);
		}

		/// <summary>
		/// Returns true only for the two style names it handles, so styles with other names are
		/// left to other callbacks. Dropped-down takes priority over hot; when neither applies, no
		/// brush is assigned and the style's own background stays.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = (ds.Owner as XStyleSet).RibbonStyle;
			StyleColorSet csp = rs.ColorSet;
			switch (ds.Name)
			{
				case "QatDropDown":
					if (IsDroppedDown)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					break;

				case "QatDropDownArrow":
					StyleColor color;
					// The arrow colour is checked in order: dropped-down, hot, then whether the
					// toolbar chevron is open, then the plain state. For example, a disabled
					// drop-down shows the pressed-disabled colour while the chevron's popup is
					// open. The chevron branch casts RibbonItem to C1Ribbon.
					if (IsDroppedDown)
						color = StyleColor.DropDownArrowPressed;
					else if (IsHot)
						color = StyleColor.DropDownArrowHot;
					else if (((C1Ribbon)this.RibbonItem).XRibbon.QatShevron.IsDroppedDown)
						color = IsEnabled ? StyleColor.DropDownArrowPressed : StyleColor.DropDownArrowPressedDisabled;
					else
						color = IsEnabled ? StyleColor.DropDownArrow : StyleColor.DropDownArrowDisabled;
					// Passes false as the last argument, whereas the chevron's glyph passes
					// ds.RightToLeft.
					ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CustomizeQatArrow, csp[color], false);
					break;

				default:
					return false;
			}
			return true;
		}
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// Custom mode and the button's Custom flag are set only on the first style-set
			// application; ApplyTheme sets CustomMode back to false.
			if (!this.CustomMode)
			{
				this.CustomMode = true;
				this.DropDownButton.SetFlags(Element.ElementFlags.Custom, true);
			}
			
			RibbonStyle rs = xss.RibbonStyle;
			this.Style = xss[XQatStyles.QatDropDownOuter];
			this.DropDownButton.Style = xss[XQatStyles.QatDropDown];
			// Only the button height comes from the constant table; the arrow size comes from the
			// glyph's own size.
			this.DropDownButton.Height = rs.ConstSet[StyleConst.QatItemHeight];
			this._arrowElement.Style = xss[XQatStyles.QatDropDownArrow];
			this._arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.CustomizeQatArrow);
		}
		
		internal override void ApplyTheme(RibbonTheme theme)
		{
			this.CustomMode = false;
			this.Style = theme[RibbonStyles.QatDropDownOuter];
			this.DropDownButton.Style = theme[RibbonStyles.QatDropDown];
			this._arrowElement.Style = theme[RibbonStyles.QatDropDownArrow];
			// The theme path uses a fixed scaled button size. It takes the arrow size from the
			// back image of the theme's arrow style, so that style must carry a back image.
			this.DropDownButton.Size = Util.SizeScale(RibbonConst.QatDropDown_Size);

			this._arrowElement.Size = Util.SizeScale(this._arrowElement.Style.BackImage.Size);
		}
		
		protected override void ProcessPressedChanged()
		{
			this._arrowElement.IsPressed = this.DropDownButton.IsPressed;
		}

		internal override void ClickDropDown()
		{
			// The menu is rebuilt on every click, so its check marks always match the toolbar's
			// current items.
			this._pane.Items.Clear();
			bool mitemsVisible = false;
			C1Ribbon rb = (C1Ribbon)this.RibbonItem.RibbonControl;
			RibbonQat qat = rb.Qat;
			// Null entries, items whose parent is hidden, and separators get no row. A group
			// button is checked when its inner group is on the toolbar; any other item is checked
			// when the item itself is.
			foreach (RibbonItem ri in qat.MenuItems)
			{
				if (ri != null && ri.ParentVisible && !(ri is RibbonSeparator))
				{
					mitemsVisible = true;
					XRibbonToggleButton tb = new XRibbonToggleButton(RibbonItem);
					RibbonQatGroupButton qgb = ri as RibbonQatGroupButton;
					string text = string.Empty;
					if (qgb != null)
					{
						tb.Pressed = qat.Items.Contains(qgb.InnerGroup);
						text = Util.RemoveHotKeyPrefix(qgb.InnerGroup.Text);
					}
					else
					{
						tb.Pressed = qat.Items.Contains(ri);
						// A Label property is preferred over Text. If the result is empty after
						// the hot-key prefix is removed, the tooltip is used with its ampersands
						// escaped.
						System.Reflection.PropertyInfo prop = ri.GetType().GetProperty("Label");
						if (prop == null)
						{
							prop = ri.GetType().GetProperty("Text");
						}
						text = (string)prop.GetValue(ri, new object[] { });
						text = Util.RemoveHotKeyPrefix(text);
						if (text.Length == 0)
						{
							//try to use tooltip text
							text = Util.EscapeAmpersands(ri.ToolTip);
						}
					}
					tb.Text = text;
					tb.ElementClicked += new EventHandler(this.tb_ElementClicked);
					// The tag holds the menu item so tb_ElementClicked knows which item to add or
					// remove.
					tb.Tag = ri;
					this._pane.Items.Add(tb);
				}
			}

			// The header label is inserted at index 0 only when at least one item row exists. With
			// two visible items, ShowBelowItem true and minimize off, the menu reads: label, item,
			// item, separator, placement button.
			if (mitemsVisible)
			{
				if (qat.ShowBelowItem || qat.ShowMinimizeItem)
				{
					this._pane.Items.Add(new XRibbonSeparator(RibbonItem));
				}
				
				XRibbonLabel label = new XRibbonLabel(RibbonItem);
				label.Text = Localization.Strings.RibbonCustomization.CustomizeQat + "   ";
				this._pane.Items.Insert(0, label);
			}

			if (qat.ShowBelowItem)
			{
				XRibbonButton btn = new XRibbonButton(RibbonItem);
				btn.ElementClicked += new EventHandler(belowRibbonButton_ItemClicked);
				// The button text offers the opposite of the current placement.
				btn.Text = qat.BelowRibbon ?
					Localization.Strings.RibbonCustomization.ShowAboveRibbon :
					Localization.Strings.RibbonCustomization.ShowBelowRibbon;
				this._pane.Items.Add(btn);
			}
			// The minimize entry needs both AllowMinimize and ShowMinimizeItem. Its check mark
			// shows whether the ribbon is currently hidden.
			if (rb.AllowMinimize && qat.ShowMinimizeItem)
			{
				this._pane.Items.Add(new XRibbonSeparator(RibbonItem));

				XRibbonToggleButton tb = new XRibbonToggleButton(RibbonItem);
				tb.ElementClicked += new EventHandler(minimizeRibbonButton_ElementClicked);
				tb.Text = Localization.Strings.RibbonCustomization.MinimizeRibbon;
				tb.Pressed = XRibbon.IsHidden;
				this._pane.Items.Add(tb);
			}

			// The base class opens the popup only after the pane has been filled.
			base.ClickDropDown();
		}

		/// <summary>
		/// Toggles toolbar membership. An absent item is added. A present one is removed by
		/// reference, and the instance found in the toolbar collection, not the menu item, is
		/// disposed. A group button toggles its inner group instead of itself.
		/// </summary>
		private void tb_ElementClicked(object sender, EventArgs e)
		{
			XRibbonToggleButton tb = (XRibbonToggleButton)sender;
			RibbonQatItemCollection qat = ((C1Ribbon)this.RibbonItem.RibbonControl).Qat.Items;
			RibbonItem feather = (RibbonItem)tb.Tag;
			RibbonQatGroupButton qb = feather as RibbonQatGroupButton;
			int index;
			if (qb != null)
			{
				index = qat.IndexOf(qb.InnerGroup);
				if (index < 0)
				{
					qat.Add(qb.InnerGroup);
				}
				else
				{
					RibbonItem item = qat[index];
					qat.RemoveRef(item);
					item.Dispose();
				}
				return;
			}
			index = qat.IndexOf(feather);
			if (index < 0)
			{
				qat.Add(feather);
			}
			else
			{
				RibbonItem item = qat[index];
				qat.RemoveRef(item);
				item.Dispose();
			}
		}

		/// <summary>
		/// Flips the toolbar between above and below the ribbon through SetBelowRibbon.
		/// </summary>
		private void belowRibbonButton_ItemClicked(object sender, EventArgs e)
		{
			XRibbonQat xQat = XRibbon.Qat;
			xQat.SetBelowRibbon(!xQat.BelowRibbon);
		}

		/// <summary>
		/// AllowMinimize is checked again at click time. Every open popup is closed through the top
		/// popup form before the ribbon is toggled.
		/// </summary>
		private void minimizeRibbonButton_ElementClicked(object sender, EventArgs e)
		{
			C1Ribbon rb = (C1Ribbon)this.RibbonItem.RibbonControl;
			if (rb != null && rb.AllowMinimize)
			{
				if (BasePopupForm.TopForm != null)
				{
					BasePopupForm.TopForm.CloseAllPopups();
				}
				
				rb.XRibbon.ToggleRibbon();
			}
		}
	}

	/// <summary>
	/// Toolbar button that stands for a whole ribbon group; clicking it opens a popup pane hosting
	/// that group's element.
	/// </summary>
	internal class XRibbonQatGroupButton : XRibbonDropDownBase
	{
		private ImageElement _imageElement;
		private XRibbonGroup _group;

		internal override bool IsDraggable
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsFontProperty()
		{
			return false;
		}

		internal XRibbonQatGroupButton(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		/// <summary>
		/// The image element and the button are added here, not in the constructor, which does
		/// nothing beyond the base call.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			
			this._imageElement = new ImageElement();
			this.DropDownButton.Children.Add(this._imageElement);

			this.Children.Add(this.DropDownButton);
		}

		/// <summary>
		/// Must be called before key tips, accessibility, tooltips or styling are used, because
		/// those members read _group without a null check; only UpdateCultureInfo checks it.
		/// Visibility is copied from the group once, at assignment.
		/// </summary>
		internal void AssignGroup(XRibbonGroup group)
		{
			this._group = group;
			this.DropDownPane.Children.Add(group);
			UpdateToolTip();
			this.Visible = group.Visible;
		}

		internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
		{
			this._group.EnumerateKeyTipElements(list);
		}

		protected override AccessibleRole AccRole
		{
			get { return AccessibleRole.ButtonDropDownGrid; }
		}

		protected override string AccName
		{
			get { return Util.RemoveHotKeyPrefix(this._group.Text); }
		}

		internal XRibbonGroup Group
		{
			get { return this._group; }
		}

		/// <summary>
		/// Uses the group's own tooltip; when that is empty, it falls back to the group text with
		/// its hot-key prefix removed.
		/// </summary>
		internal void UpdateToolTip()
		{
			string tip = this._group.GroupToolTip;
			if (tip.Length == 0)
			{
				tip = Util.RemoveHotKeyPrefix(this._group.Text);
			}

			ToolTip = tip;
		}

		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			return new XRibbonGroupPopupPane(this);
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new GroupPopupForm(this);
		}

		internal override void UpdateCultureInfo()
		{
			if (this._group != null)
			{
				_group.Group.Items.UpdateCultureInfo();
			}
		}

		/// <summary>
		/// Clears the group's hot state once its popup opens.
		/// </summary>
		internal override void OnDroppedDown()
		{
			base.OnDroppedDown();
			this._group.IsHot = false;
		}

		/// <summary>
		/// Handles only "SmallButton" and returns true even when neither state sets a brush.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = (ds.Owner as XStyleSet).RibbonStyle;
			if (ds.Name == "SmallButton")
			{
				if (IsDroppedDown)
				{
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
				}
				else if (IsHot)
				{
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Here the image comes straight from the group, which may be null, whereas ApplyTheme
		/// falls back to the theme's default image. The size is the style inflated around a
		/// 16-pixel square scaled by Util.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;
			this.Height = rs.ConstSet[StyleConst.QatItemHeight];
			this.Style = xss[XCommonStyles.SpreadContents];
			this.DropDownButton.Style = xss[XElementStyles.SmallButton];
			this._imageElement.Image = this._group.Image;
			this._imageElement.Style = xss[XCommonStyles.ButtonImage];
			int n = Util.Scale(16);
			this._imageElement.Size = this._imageElement.Style.Inflate(n, n);
		}
		
		internal override void ApplyTheme(RibbonTheme theme)
		{
			// The theme path sets the height to -1 instead of reading the constant table the
			// style-set path uses.
			this.Height = -1;
			this.Style = theme[RibbonStyles.OuterElement];
			this.DropDownButton.Style = theme[RibbonStyles.OuterElement];
			this._imageElement.Image = _group.Image != null ? _group.Image : theme.GroupButtonDefaultImage;
			this._imageElement.Style = theme[RibbonStyles.QatGroupButtonImage];
			this._imageElement.Width = Util.Scale(22);
			this._imageElement.Height = Util.Scale(22);
		}
		
		protected override void ProcessHotChanged()
		{
			this._imageElement.IsHot = IsHot;
		}
		
		protected override void ProcessPressedChanged()
		{
			this._imageElement.IsPressed = IsPressed;
		}
	}

	/// <summary>
	/// Overflow chevron on the toolbar; its pane is an XRibbonQatShevronPane and its popup a
	/// QatShevronPopupForm.
	/// </summary>
	internal class XRibbonQatShevron : XRibbonDropDownBase
	{
		private ImageElement _arrowElement;
		private XRibbonQatShevronPane _pane;

		internal XRibbonQatShevron(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
			this._arrowElement = new ImageElement();
			this.DropDownButton.Children.Add(this._arrowElement);

			this.Children.Add(this.DropDownButton);
			ToolTip = Localization.Strings.RibbonCustomization.MoreControls;
		}

		internal override string GetFinalKeyTip()
		{
			// The key tip is empty while the chevron is hidden, so a hidden chevron offers no key
			// tip.
			string keyTip = string.Empty;
			if (IsVisible)
			{
				keyTip = "00";
			}
			return keyTip;
		}
		
		internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
		{
			// Key tips come from the items in _pane, which exists only after CreateDropDownPane
			// has run.
			RibbonUtil.EnumKeyTipElements(list, _pane.Items);
		}

		protected override string AccName
		{
			get { return "More Controls"; }
		}

		internal override bool CanBeAddedToQat
		{
			get
			{
				return false;				
			}
		}

		internal override bool IsDraggable
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsImageProperty()
		{
			return false;
		}

		internal override bool SupportsLargeImage()
		{
			return false;
		}

		internal override Element ContentElement
		{
			get { return this.DropDownButton; }
		}

		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			this._pane = new XRibbonQatShevronPane(this);
			return _pane;
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new QatShevronPopupForm(this);
		}

		/// <summary>
		/// Shares the "QatDropDownArrow" style name with the customize drop-down, but in the idle
		/// state it uses the form drop-down arrow colours. The glyph follows the style's
		/// right-to-left setting.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = (ds.Owner as XStyleSet).RibbonStyle;
			StyleColorSet csp = rs.ColorSet;
			switch (ds.Name)
			{
				case "QatShevron":
					if (IsDroppedDown)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					break;

				case "QatDropDownArrow":
					StyleColor color;
					if (IsDroppedDown)
						color = StyleColor.DropDownArrowPressed;
					else if (IsHot)
						color = StyleColor.DropDownArrowHot;
					else
						color = IsEnabled ? StyleColor.FormDropDownArrow : StyleColor.FormDropDownArrowDisabled;
					ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.QatChevron, csp[color], ds.RightToLeft);
					break;

				default:
					return false;
			}
			return true;
		}
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			if (!this.CustomMode)
			{
				this.CustomMode = true;
				this.DropDownButton.SetFlags(Element.ElementFlags.Custom, true);
			}
			// Mirrors the customize drop-down's ApplyStyleSet, but uses the chevron button style
			// and the chevron glyph size.
			RibbonStyle rs = xss.RibbonStyle;
			this.Style = xss[XQatStyles.QatDropDownOuter];
			this.DropDownButton.Style = xss[XQatStyles.QatShevron];
			this.DropDownButton.Height = rs.ConstSet[StyleConst.QatItemHeight];
			this._arrowElement.Style = xss[XQatStyles.QatDropDownArrow];
			this._arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.QatChevron);
		}
		
		internal override void ApplyTheme(RibbonTheme theme)
		{
			this.CustomMode = false;
			this.Style = theme[RibbonStyles.QatDropDownOuter];
			// The theme path reuses the drop-down button style for the button but a
			// chevron-specific style for the arrow.
			this.DropDownButton.Style = theme[RibbonStyles.QatDropDown];
			this._arrowElement.Style = theme[RibbonStyles.QatShevronArrow];
			this.DropDownButton.Size = Util.SizeScale(RibbonConst.QatDropDown_Size);
			
			this._arrowElement.Size = Util.SizeScale(this._arrowElement.Style.BackImage.Size);
		}
		
		protected override void ProcessPressedChanged()
		{
			this._arrowElement.IsPressed = this.DropDownButton.IsPressed;
		}
	}

	/// <summary>
	/// Holds the regular tabs; the tab area always places it at child index 0.
	/// </summary>
	internal class XRibbonCommonTabPlace : RowPanel
	{
		private XRibbonTabArea _owner;

		internal XRibbonCommonTabPlace(XRibbonTabArea owner)
		{
			this._owner = owner;
		}
	}

	/// <summary>
	/// Holds the tabs of one contextual tab group; the tab area adds one of these after the common
	/// place for each group.
	/// </summary>
	internal class XRibbonContextualTabPlace : RowPanel
	{
		private XRibbonContextualTabGroup _tabGroup;

		internal XRibbonContextualTabPlace(XRibbonContextualTabGroup tabGroup)
		{
			this._tabGroup = tabGroup;
		}

		internal XRibbonContextualTabGroup TabGroup
		{
			get { return this._tabGroup; }
		}

		/// <summary>
		/// Draws a one-pixel bottom border, scaled, and a background brush picked from the group's
		/// tab colour. A colour without a case, such as Default, leaves StyleBrush.None. The brush
		/// provider is given the bounds of the whole tab group.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = (ds.Owner as XStyleSet).RibbonStyle;
			if (ds.Name == "ContextTabPlace")
			{
				ds.Border = Util.ThickScale(0, 0, 0, 1);

				StyleBrush sb = StyleBrush.None;
				switch (_tabGroup.TabColor)
				{
					case RibbonTabColor.Blue:
						sb = StyleBrush.TabGroup_Blue;
						break;
					case RibbonTabColor.Cyan:
						sb = StyleBrush.TabGroup_Cyan;
						break;
					case RibbonTabColor.Green:
						sb = StyleBrush.TabGroup_Green;
						break;
					case RibbonTabColor.Orange:
						sb = StyleBrush.TabGroup_Orange;
						break;
					case RibbonTabColor.Red:
						sb = StyleBrush.TabGroup_Red;
						break;
					case RibbonTabColor.Violet:
						sb = StyleBrush.TabGroup_Violet;
						break;
					case RibbonTabColor.Yellow:
						sb = StyleBrush.TabGroup_Yellow;
						break;
				}
				ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(sb, _tabGroup.GetTabGroupBounds(rs));
				return true;
			}
			return false;
		}
		internal void ApplyStyleSet(XStyleSet xss)
		{
			this.Style = xss[XRibbonStyles.ContextTabPlace];
			
			// Every child is cast to XRibbonTab, so only tabs may be added to this panel.
			foreach (XRibbonTab tab in this.Children)
			{
				tab.ApplyStyleSet(xss, null);
			}
		}
		internal void ApplyTheme(RibbonTheme theme)
		{
			RibbonTabColor ctype = _tabGroup.TabColor;
			ThemeImages images = ThemeImages.GetInstance(theme.VisualStyle);
			// The theme style is cloned so the Office 2007 padding change does not alter the
			// shared theme entry. Only the Office 2010 look uses the group's colour for the
			// container image; others use the default. Tabs still receive the group colour.
			Style style = theme[RibbonStyles.ContextualTabPlace].Clone();
			if (theme.IsOffice2007Style)
			{
				style.Padding = new Thickness(0, Util.Scale(1), 0, 0);
			}
			style.BackImage = images.GetTabContainer(theme.IsOffice2010Style ? ctype : RibbonTabColor.Default);
			this.Style = style;

			foreach (XRibbonTab tab in this.Children)
			{
				tab.ApplyTheme(theme, null, ctype);
			}
		}
	}

	/// <summary>
	/// Row of all ribbon tabs; it also supplies accessibility data and the right-click context menu
	/// for the tab strip.
	/// </summary>
	internal class XRibbonTabArea : RowPanel, IRibbonAccessibleElement
	{
		private C1Ribbon _ribbon;
		private ElementAccessibleObject _accObject;
		private XRibbonCommonTabPlace _commonTabPlace;
		private bool _readyForRightClick;

		internal XRibbonTabArea(C1Ribbon ribbon)
		{
			this._ribbon = ribbon;
			this.HitTestable = true;

			this._commonTabPlace = new XRibbonCommonTabPlace(this);
			this.Children.Add(_commonTabPlace);
		}

		Element IRibbonAccessibleElement.Element
		{
			get { return this; }
		}

		/// <summary>
		/// The accessible object is created on first request and cached for later calls.
		/// </summary>
		AccessibleObject IRibbonAccessibleElement.AccessibleObject
		{
			get
			{
				if (this._accObject == null)
				{
					this._accObject = new ElementAccessibleObject(this);
				}
				return this._accObject;
			}
		}

		AccessibleRole IRibbonAccessibleElement.Role
		{
			get { return AccessibleRole.PageTabList; }
		}

		string IRibbonAccessibleElement.Name
		{
			get { return "Ribbon Tabs"; }
		}

		string IRibbonAccessibleElement.Value
		{
			get { return string.Empty; }
			set { }
		}

		AccessibleStates IRibbonAccessibleElement.State
		{
			get { return AccessibleStates.None; }
		}

		/// <summary>
		/// Lists visible common tabs first, then visible tabs of each visible contextual place in
		/// child order. A hidden contextual place hides all its tabs. This relies on child 0 being
		/// the common place and every later child being a contextual place.
		/// </summary>
		ArrayList IRibbonAccessibleElement.Children
		{
			get
			{
				ArrayList list = new ArrayList();
				ElementList children = this.Children;
				XRibbonCommonTabPlace ctp = (XRibbonCommonTabPlace)children[0];
				foreach (XRibbonTab tab in ctp.Children)
				{
					if (tab.Visible)
						list.Add(tab);
				}

				for (int i = 1; i < ((ArrayList)children).Count; i++)
				{
					XRibbonContextualTabPlace group = (XRibbonContextualTabPlace)children[i];
					if (group.Visible)
					{
						foreach (XRibbonTab tab in group.Children)
						{
							if (tab.Visible)
								list.Add(tab);
						}
					}
				}

				return list;
			}
		}

		string IRibbonAccessibleElement.DefaultAction
		{
			get { return string.Empty; }
		}

		void IRibbonAccessibleElement.DoDefaultAction()
		{
		}

		void IRibbonAccessibleElement.Focus()
		{
		}

		internal XRibbonCommonTabPlace CommonTabPlace
		{
			get
			{
				return this._commonTabPlace;
			}
		}

		internal void ApplyStyleSet(XStyleSet xss)
		{
			this.Style = xss[XRibbonStyles.TabArea];
			this._commonTabPlace.Style = xss[XCommonStyles.SpreadContents];
			
			foreach (XRibbonTab tab in this._commonTabPlace.Children)
			{
				tab.ApplyStyleSet(xss, null);
			}

			// Starts at 1 because child 0, the common place, was styled just above.
			for (int i = 1; i < this.Children.Count; i++)
			{
				XRibbonContextualTabPlace tabPlacement = (XRibbonContextualTabPlace)this.Children[i];
				tabPlacement.ApplyStyleSet(xss);
			}
		}
		internal void ApplyTheme(RibbonTheme theme)
		{
			this.Style = theme[RibbonStyles.TabArea];
			Style style = theme[RibbonStyles.OuterElement];
			// The style is cloned only when its padding must change, so the shared theme style
			// stays unmodified.
			if(theme.IsOffice2007Style)
			{
				style = style.Clone();
				style.Padding = new Thickness(0, Util.Scale(1), 0, 0);
			}
			this._commonTabPlace.Style = style;

			foreach (XRibbonTab tab in this._commonTabPlace.Children)
			{
				tab.ApplyTheme(theme, null, RibbonTabColor.Default);
			}

			for (int i = 1; i < this.Children.Count; i++)
			{
				XRibbonContextualTabPlace tabPlacement = (XRibbonContextualTabPlace)this.Children[i];
				tabPlacement.ApplyTheme(theme);
			}
		}

		/// <summary>
		/// A press is ignored unless the area is hot; a right press arms the context menu. On
		/// release, a non-hot area only becomes hot and disarms the menu. So the menu appears only
		/// when both the right press and its release happen while the area is hot.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (this.IsHot)
			{
				base.OnMouseDown(e);
				if (e.Button == MouseButtons.Right)
				{
					PrepareRightClick(e);
				}
			}
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			if (!this.IsHot)
			{
				this.IsHot = true;
				this._readyForRightClick = false;
			}
			else
			{
				base.OnMouseUp(e);
				if (e.Button == MouseButtons.Right)
				{
					PerformRightClick(e);
				}
			}
		}

		internal void PrepareRightClick(MouseEventArgs e)
		{
			_readyForRightClick = true;
		}

		/// <summary>
		/// The flag is cleared before the menu is shown, so one armed press opens at most one menu.
		/// The event location is converted to screen coordinates with the ribbon's PointToScreen.
		/// </summary>
		internal void PerformRightClick(MouseEventArgs e)
		{
			if (_readyForRightClick)
			{
				_readyForRightClick = false;
				if (this._ribbon.AllowContextMenu)
				{
					this._ribbon.XRibbon.ContextMenuHolder.ShowRibbonContextMenu(this._ribbon,
						false, true, _ribbon.PointToScreen(e.Location), this._ribbon);
				}
			}
		}
	}

	/// <summary>
	/// Horizontal scroll wrapper around the tab area. Scroll buttons are not forced, and their text
	/// is cleared so only the arrow images show.
	/// </summary>
	internal class XRibbonScrollableTabArea : ScrollableStackPanel
	{
		ImageElement _arrowNext;
		ImageElement _arrowPrev;
		bool _tabWasSelected;

		public XRibbonScrollableTabArea(XRibbonTabArea tabArea)
		{
			this.Orientation = Orientation.Horizontal;
			ForceScrollButtons = false;
			this.ContentElement = tabArea;

			this.ButtonNext.Text = string.Empty;
			this.ButtonPrevious.Text = string.Empty;

			this._arrowNext = this.ButtonNext.GetImageElement(true);
			this._arrowPrev = this.ButtonPrevious.GetImageElement(true);
		}
		/// <summary>
		/// Scroll buttons get a one-pixel border, scaled; the hot button also gets the hot border
		/// colour and background brush. Each arrow tints itself from its own button's hot state.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = (ds.Owner as XStyleSet).RibbonStyle;
			StyleColorSet csp = rs.ColorSet;
			switch (ds.Name)
			{
				case "StackScrollButton":
					ds.Border = Util.ThickScale(1);
					if (te.IsHot)
					{
						ds.BorderBrush = csp.GetBrush(StyleColor.ButtonBoxHotBorder);
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					else
					{
						ds.BorderBrush = csp.GetBrush(StyleColor.ButtonBoxBorder);
					}
					break;

				case "StackScrollArrowHPrev":
					ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowLeft,
						csp[ButtonPrevious.IsHot ? StyleColor.SmallArrowHot : StyleColor.SmallArrow], false);
					break;

				case "StackScrollArrowHNext":
					ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowRight,
						csp[ButtonNext.IsHot ? StyleColor.SmallArrowHot : StyleColor.SmallArrow], false);
					break;

				default:
					return false;
			}
			return true;
		}
		internal void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;
			Style buttonStyle = xss[XMenuStyles.StackScrollButton];
			this.ButtonPrevious.Style = buttonStyle;
			this.ButtonNext.Style = buttonStyle;

			// The button size comes from the scroll button constant, while both button heights
			// match the tab area height.
			this.ButtonSize = rs.ConstSet[StyleConst.StackScrollButtonHeight];
			this.ButtonPrevious.Height = this.ButtonNext.Height = rs.ConstSet[StyleConst.TabAreaHeight];

			this._arrowPrev.Style = xss[XMenuStyles.StackScrollArrowHPrev];
			this._arrowPrev.Size = this._arrowPrev.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowLeft));

			this._arrowNext.Style = xss[XMenuStyles.StackScrollArrowHNext];
			this._arrowNext.Size = this._arrowNext.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowRight));
		}

		internal void ApplyTheme(RibbonTheme theme)
		{
			this.ButtonPrevious.Style = theme[DropDownStyles.StackScrollButton];
			this.ButtonNext.Style = theme[DropDownStyles.StackScrollButton];
			this.Style = theme[RibbonStyles.OuterElement];

			// The theme path uses fixed sizes instead: 12 for the button size and 25 for the
			// height, each scaled by Util.
			this.ButtonSize = Util.Scale(12);
			this.ButtonPrevious.Height = this.ButtonNext.Height = Util.Scale(25);

			Style style = theme[DropDownStyles.StackScrollArrowHNext];
			this._arrowNext.Style = style;
			// Arrow width is the image width plus the style's horizontal margins, and the height
			// is the image height alone. For example, a 4x7 image with margins totalling 6 gives a
			// 10x7 element.
			this._arrowNext.Size = new System.Drawing.Size(style.BackImage.Width + style.Margins.Width, style.BackImage.Height);

			style = theme[DropDownStyles.StackScrollArrowHPrev];
			this._arrowPrev.Style = style;
			this._arrowPrev.Size = new System.Drawing.Size(style.BackImage.Width + style.Margins.Width, style.BackImage.Height);

		}

		/// <summary>
		/// Sets a one-shot flag consumed by ScrollToSelectedTab.
		/// </summary>
		internal void TabWasSelected()
		{
			_tabWasSelected = true;
		}

		/// <summary>
		/// Scrolls only when a selection has been flagged, then clears the flag, so each selection
		/// scrolls the tab into view at most once.
		/// </summary>
		internal void ScrollToSelectedTab(Element tab)
		{
			if (_tabWasSelected)
			{
				_tabWasSelected = false;
				this.ScrollablePanel.ScrollIntoView(tab);
			}
		}
	}
}
