/*
 * Builds the Quick Access Toolbar shevron pane: a horizontal scrolling row of toolbar items,
 * followed by a panel whose first child may be an XRibbonQatDropDown. Styling comes from either
 * ApplyStyleSet with UpdateStyle, which colours the left and right arrows by hot state, or
 * ApplyTheme. Both paths force the item row, the stack and its scrollable panel to one shared
 * height and restyle the dropdown and items. QatShevronScrollablePanel mirrors the menu scroller
 * along the X axis. After layout, it corrects the scroll offset by one button width when the
 * scroll buttons appear, and it rechecks the buttons' hot state. Any scroll hides the ribbon's key
 * tips.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	// shevron pane

	internal class XRibbonQatShevronPane : XRibbonDropDownPane
	{
		#region private fields

		/// <summary>
		/// Horizontal scrolling host whose content element is _itemPanel.
		/// </summary>
		private QatShevronScrollablePanel _stackPanel;
		private RowPanel _arrowPrev;
		private RowPanel _arrowNext;
		private RowPanel _itemPanel;
		/// <summary>
		/// Only its first child is ever examined, as an XRibbonQatDropDown.
		/// </summary>
		private RowPanel _dropDownPanel;

		#endregion

		#region constructor

		internal XRibbonQatShevronPane(XRibbonDropDownBase ownerButton)
			: base(ownerButton)
		{
			// Horizontal orientation places the stack and the dropdown panel side by side.
			this.Orientation = Orientation.Horizontal;

			this._stackPanel = new QatShevronScrollablePanel(ownerButton);
			this._stackPanel.ForceScrollButtons = false;
			// The horizontal step of 25 is larger than the menu pane's vertical step of 5.
			this._stackPanel.ScrollStep = 25;
			this._stackPanel.ScrollDelay = 200;
			this._stackPanel.ScrollInterval = 50;
			this._stackPanel.ScrollDelayHover = 200;
			this._stackPanel.ScrollablePanel.ScrollPositionChanged += new EventHandler(ScrollablePanel_ScrollPositionChanged);

			this._itemPanel = new C1.Framework.RowPanel();
			this._dropDownPanel = new RowPanel();

			this._arrowPrev = new RowPanel();
			this._arrowNext = new RowPanel();

			this._stackPanel.ButtonPrevious.Children.Clear();
			this._stackPanel.ButtonPrevious.Children.Add(this._arrowPrev);

			this._stackPanel.ButtonNext.Children.Clear();
			this._stackPanel.ButtonNext.Children.Add(this._arrowNext);

			this.Children.Add(this._stackPanel);
			this._stackPanel.ContentElement = this._itemPanel;

			// The dropdown panel is added after the stack, so it follows the scrolling items.
			this.Children.Add(this._dropDownPanel);
		}

		private void ScrollablePanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			C1Ribbon ribbon = this.OwnerDropDown.RibbonItem.RibbonControl as C1Ribbon;
			if (ribbon != null)
			{
				ribbon.DispatchHideKeyTips(true, false);
			}
		}

		#endregion

		/// <summary>
		/// Accessible children are the enumerated items plus the dropdown, and the dropdown is
		/// included only when it is visible.
		/// </summary>
		internal override ArrayList GetAccChildren()
		{
			ArrayList list = new ArrayList();
			RibbonUtil.EnumAccItems(list, this.Items);

			if (this._dropDownPanel.HasChildren)
			{
				XRibbonQatDropDown dd = this._dropDownPanel.Children[0] as XRibbonQatDropDown;
				if (dd != null && dd.Visible)
				{
					list.Add(dd);
				}
			}

			return list;
		}

		#region internals - properties

		internal QatShevronScrollablePanel StackPanel
		{
			get { return this._stackPanel; }
		}

		internal ScrollablePanel ScrollablePanel
		{
			get { return this._stackPanel.ScrollablePanel; }
		}

		internal ElementList Items
		{
			get { return this._itemPanel.Children; }
		}

		internal RowPanel DropDownPanel
		{
			get { return this._dropDownPanel; }
		}

		#endregion

		#region internals - methods

		/// <summary>
		/// RightPaneItems maps to the dropdown panel's children and Items to the toolbar items; any
		/// other type returns null.
		/// </summary>
		internal override C1.Framework.ElementList GetElements(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.RightPaneItems:
					return this._dropDownPanel.Children;
				case ItemListType.Items:
					return this.Items;
			}

			return null;
		}

		#endregion

		#region overrides - UpdateStyle

		protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
		{
			RibbonStyle style = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet color = style.ColorSet;

			switch (ds.Name)
			{
				case "StackScrollButton":
					ds.Border = Util.ThickScale(1);
					if (te.IsHot)
					{
						ds.BorderBrush = color.GetBrush(StyleColor.ButtonBoxHotBorder);
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					else
					{
						ds.BorderBrush = color.GetBrush(StyleColor.ButtonBoxBorder);
					}
					return true;

				// Arrow glyphs point left and right, coloured by the hot state of the scroll
				// button holding them.
				case "StackScrollArrowHPrev":
					ds.BackImage = style.GlyphSet.GetColored(StyleGlyph.SmallArrowLeft,
						color[(this._stackPanel.ButtonPrevious.IsHot) ? StyleColor.Highlight : StyleColor.FontHigh], false);
					return true;

				case "StackScrollArrowHNext":
					ds.BackImage = style.GlyphSet.GetColored(StyleGlyph.SmallArrowRight,
						color[(this._stackPanel.ButtonNext.IsHot) ? StyleColor.Highlight : StyleColor.FontHigh], false);
					return true;
			}
			return false;
		}

		#endregion

		#region internals - ApplyStyleSet, ApplyTheme

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle style = xss.RibbonStyle;

			this.Style = xss[XQatStyles.ShevronPane];
			this._stackPanel.Style = xss[XQatStyles.ShevronScrollableStack];

			// One QatItemHeight value is given to the item row, the stack and its scrollable panel
			// so all three share one row height.
			int h = style.ConstSet[StyleConst.QatItemHeight];
			this._itemPanel.Height = h;
			this._stackPanel.Height = h;
			this._stackPanel.ScrollablePanel.Height = h;

			this._itemPanel.Style = xss[XQatStyles.QatOuter];
			this._dropDownPanel.Style = xss[XCommonStyles.SpreadContents];

			// Only the first child of the dropdown panel is restyled, and only if it is an
			// XRibbonQatDropDown.
			if (this._dropDownPanel.HasChildren)
			{
				XRibbonQatDropDown ddDropDown = this._dropDownPanel.Children[0] as XRibbonQatDropDown;
				if (ddDropDown != null)
				{
					ddDropDown.ApplyStyleSet(xss);
				}
			}

			ElementList items = this.Items;
			for (int i = 0; i < items.Count; i++)
			{
				XRibbonElement re = items[i] as XRibbonElement;
				if (re != null)
				{
					re.ApplyStyleSet(xss);
				}
			}

			C1.Framework.Style stackScrollButton = xss[XMenuStyles.StackScrollButton];
			this._stackPanel.ButtonPrevious.Style = stackScrollButton;
			this._stackPanel.ButtonNext.Style = stackScrollButton;
			// Scroll buttons reuse the menu scroll-button style and the StackScrollButtonHeight
			// constant as their size.
			this._stackPanel.ButtonSize = style.ConstSet[StyleConst.StackScrollButtonHeight];

			this._arrowPrev.Style = xss[XMenuStyles.StackScrollArrowHPrev];
			this._arrowPrev.Size = this._arrowPrev.Style.Inflate(style.GlyphSet.GetSize(StyleGlyph.SmallArrowLeft));

			this._arrowNext.Style = xss[XMenuStyles.StackScrollArrowHNext];
			this._arrowNext.Size = this._arrowNext.Style.Inflate(style.GlyphSet.GetSize(StyleGlyph.SmallArrowRight));
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			Style style = theme[DropDownStyles.Shevron].Clone();
			XView xView = this.HostControl as XView;
			if (xView != null)
			{
				style.Font = xView.Font;
			}
			this.Style = style;

			this._stackPanel.Style = theme[DropDownStyles.ScrollableStackH];

			// The theme path uses a fixed scaled height of 22 in place of the QatItemHeight
			// constant.
			int h = Util.Scale(22);
			this._itemPanel.Height = h;
			this._stackPanel.Height = h;
			this._stackPanel.ScrollablePanel.Height = h;

			// The QAT style is cloned and given a right padding of 4. Its disabled padding is
			// copied from this pane's style, set just above, so that assignment must come first.
			style = theme[RibbonStyles.QuickAccessToolbar].Clone();
			style.Padding = Util.ThickScale(0, 0, 4, 0);
			style.Disabled.Padding = this.Style.Padding;
			this._itemPanel.Style = style;

			this._dropDownPanel.Style = theme[RibbonStyles.OuterElement];

			if (this._dropDownPanel.HasChildren)
			{
				XRibbonQatDropDown ddDropDown = this._dropDownPanel.Children[0] as XRibbonQatDropDown;
				if (ddDropDown != null)
				{
					ddDropDown.ApplyTheme(theme);
				}
			}

			ElementList items = this.Items;
			for (int i = 0; i < items.Count; i++)
			{
				XRibbonElement re = items[i] as XRibbonElement;
				if (re != null)
				{
					re.ApplyTheme(theme);
				}
			}

			style = theme[DropDownStyles.StackScrollButton];
			this._stackPanel.ButtonPrevious.Style = style;
			this._stackPanel.ButtonNext.Style = style;
			// Button size is a fixed scaled 12, as in the menu pane's theme path.
			this._stackPanel.ButtonSize = Util.Scale(12);

			style = theme[DropDownStyles.StackScrollArrowHPrev];
			this._arrowPrev.Style = style;
			// Width is the image width plus horizontal margins, and height is the image height,
			// both unscaled.
			this._arrowPrev.Size = new Size(style.BackImage.Width + style.Margins.Width, style.BackImage.Height);

			style = theme[DropDownStyles.StackScrollArrowHNext];
			this._arrowNext.Style = style;
			this._arrowNext.Size = new Size(style.BackImage.Width + style.Margins.Width, style.BackImage.Height);
		}

		#endregion
	}

	/// <summary>
	/// Horizontal scroll stack that corrects the scroll offset and the scroll buttons' hot state
	/// after each layout, using X and Width.
	/// </summary>
	internal class QatShevronScrollablePanel : ScrollableStackPanel
	{

		#region private fields

		private XRibbonDropDownBase _owner;
		private Element _hotElement;

		#endregion

		#region constructors

		internal QatShevronScrollablePanel(XRibbonDropDownBase owner)
		{
			this._owner = owner;
			this.Orientation = Orientation.Horizontal;
		}

		#endregion

		/// <summary>
		/// Records an element that the next Layout consumes once the popup's XView exists.
		/// </summary>
		internal void SetHotElement(Element hotElement)
		{
			this._hotElement = hotElement;
		}

		// layout

		public override void Layout(Graphics g)
		{
			XView xView = null;
			if (this._owner.PopupForm != null)
			{
				xView = this._owner.PopupForm.XView;
			}

			// The button states are captured before base.Layout to detect buttons that have just
			// appeared.
			bool prevVis = this.ButtonPrevious.Visible;
			bool prevIsHot = (this.ButtonPrevious.IsHot || this.ButtonNext.IsHot);

			base.Layout(g);

			if (this._hotElement != null && xView != null)
			{
				// Example: Width 300, ButtonSize 12 leaves 276; a hot element 40 wide fits, so
				// ScrollPosition.X drops by 12.
				if (!prevVis && this.ButtonPrevious.Visible && this.ButtonNext.Visible)
				{
					int w = this._hotElement.Width;
					int panelWidth = this.Width - this.ButtonSize * 2;
					if (w <= panelWidth)
					{
						Point p = this.ScrollablePanel.ScrollPosition;
						p.X -= this.ButtonSize;
						this.ScrollablePanel.ScrollPosition = p;
					}
				}
				this._hotElement = null;
			}

			// When a button was hot, its state is rechecked at the current mouse position;
			// CheckButtonHot only ever sets hot and pressed.
			if (prevIsHot && xView != null)
			{
				Point p = xView.PointToClient(Control.MousePosition);
				CheckButtonHot(xView, this.ButtonPrevious, p);
				CheckButtonHot(xView, this.ButtonNext, p);
			}
		}

		private static void CheckButtonHot(XView xView, RepeatButtonElement button, Point pt)
		{
			if (button.Visible)
			{
				if (xView.GetBounds(button).Contains(pt))
				{
					button.IsHot = true;
					button.IsPressed = true;
				}
			}
		}
	}
}
