/*
 * Builds a ribbon dropdown menu pane: a vertically scrolling stack holds a column of menu items,
 * and an optional grip panel sits above or below it to let the user drag-resize the popup. Styling
 * comes from one of two paths: ApplyStyleSet with UpdateStyle, which recolours arrows and buttons
 * by hot state, or ApplyTheme. MenuScrollablePanel extends the stack's layout. When the scroll
 * buttons first appear, it shifts the scroll offset by one button size, and it re-marks a scroll
 * button as hot and pressed if the mouse is still over it. MenuGripPanel snapshots the popup, view
 * and stack heights on left mouse down, applies the clamped vertical drag on each move, and ends
 * the resize on mouse up or lost capture.
 */
using System;
using C1.Framework;
using System.Drawing;

namespace C1.Win.C1Ribbon
{
	using System.Windows.Forms;

	// dropdown menu pane

	internal class XRibbonMenuPane : XRibbonDropDownPane
	{
		/// <summary>
		/// Scrolling host whose content element is _itemPanel; its previous and next buttons each
		/// hold one arrow panel.
		/// </summary>
		private MenuScrollablePanel _stackPanel;
		private RowPanel _arrowPrev;
		private RowPanel _arrowNext;
		private C1.Framework.ColumnPanel _itemPanel;
		private MenuGripPanel _gripPanel;
		private RowPanel _gripHandle;
		private long _forbidMouseEnterTime;
		/// <summary>
		/// Lower bound that MenuGripPanel clamps the view height to while dragging.
		/// </summary>
		private int _minHeight;
		private int _maxHeight;

		/// <summary>
		/// Selects the child order (grip before or after the stack) and the top or bottom grip
		/// panel style.
		/// </summary>
		private bool _gripOnTop;

		#region internals - constructors

		internal XRibbonMenuPane(XRibbonDropDownBase owner) : base(owner)
		{
			this._stackPanel = new MenuScrollablePanel(owner);
			// Scroll buttons are not forced, and the step of 5 is small next to the horizontal QAT
			// pane's 25.
			this._stackPanel.ForceScrollButtons = false;
			this._stackPanel.ScrollStep = 5;
			this._stackPanel.ScrollDelay = 200;
			this._stackPanel.ScrollInterval = 50;
			this._stackPanel.ScrollDelayHover = 200;
			// Every scroll position change hides the ribbon's key tips through
			// ScrollablePanel_ScrollPositionChanged.
			this._stackPanel.ScrollablePanel.ScrollPositionChanged += new EventHandler(ScrollablePanel_ScrollPositionChanged);

			this._itemPanel = new C1.Framework.ColumnPanel();

			this._gripPanel = new MenuGripPanel(this);
			this._gripHandle = new RowPanel();

			this._arrowPrev = new RowPanel();
			this._arrowNext = new RowPanel();

			// Each scroll button's default children are replaced by an arrow panel, whose style
			// later supplies the arrow glyph.
			this._stackPanel.ButtonPrevious.Children.Clear();
			this._stackPanel.ButtonPrevious.Children.Add(this._arrowPrev);

			this._stackPanel.ButtonNext.Children.Clear();
			this._stackPanel.ButtonNext.Children.Add(this._arrowNext);

			// Stack first, then grip, which matches _gripOnTop starting as false.
			this.Children.Add(this._stackPanel);
			this._stackPanel.ContentElement = this._itemPanel;

			this.Children.Add(this._gripPanel);
			this._gripPanel.Children.Add(this._gripHandle);
		}

		private void ScrollablePanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			// If the owning control is not a C1Ribbon, scrolling does nothing further.
			C1Ribbon ribbon = this.OwnerDropDown.RibbonItem.RibbonControl as C1Ribbon;
			if (ribbon != null)
			{
				ribbon.DispatchHideKeyTips(true, false);
			}
		}

		#endregion

		#region internals - properties

		internal ElementList Items
		{
			get { return this._itemPanel.Children; }
		}

		internal int MinHeight
		{
			get { return this._minHeight; }
			set { this._minHeight = value; }
		}

		internal int MaxHeight
		{
			get { return this._maxHeight; }
			set { this._maxHeight = value; }
		}

		internal MenuScrollablePanel StackPanel
		{
			get { return this._stackPanel; }
		}

		internal ScrollablePanel ScrollablePanel
		{
			get { return this._stackPanel.ScrollablePanel; }
		}

		internal ColumnPanel ItemPanel
		{
			get { return this._itemPanel; }
		}

		internal MenuGripPanel GripPanel
		{
			get { return this._gripPanel; }
		}

		internal bool GripOnTop
		{
			get
			{
				return this._gripOnTop;
			}
			set
			{
				// Only a real change rebuilds the children, since child order decides whether the
				// grip is drawn above or below; ReapplyTheme then runs.
				if (this._gripOnTop != value)
				{
					this.Children.Clear();
					this._gripOnTop = value;
					if (value)
					{
						this.Children.Add(this._gripPanel);
						this.Children.Add(this._stackPanel);
					}
					else
					{
						this.Children.Add(this._stackPanel);
						this.Children.Add(this._gripPanel);
					}

					this.ReapplyTheme();
				}
			}
		}

		internal long ForbidMouseEnterTime
		{
			get { return this._forbidMouseEnterTime; }
			set { this._forbidMouseEnterTime = value; }
		}

		#endregion

		#region internals - methods

		/// <summary>
		/// Only the Items list type is served; any other type returns null.
		/// </summary>
		internal override C1.Framework.ElementList GetElements(ItemListType listType)
		{
			if (listType == ItemListType.Items)
				return this.Items;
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
					// Scroll buttons get a one-unit scaled border; hot buttons also get the hot
					// border brush and hot background.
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

				// The arrow colour follows the hot state of the scroll button holding it, not that
				// of te itself.
				case "StackScrollArrowVPrev":
					ds.BackImage = style.GlyphSet.GetColored(StyleGlyph.SmallArrowUp,
						color[(this._stackPanel.ButtonPrevious.IsHot) ? StyleColor.Highlight : StyleColor.FontHigh], false);
					return true;

				case "StackScrollArrowVNext":
					ds.BackImage = style.GlyphSet.GetColored(StyleGlyph.SmallArrowDown,
						color[(this._stackPanel.ButtonNext.IsHot) ? StyleColor.Highlight : StyleColor.FontHigh], false);
					return true;

				case "ComboGripHandle":
					// The gripper glyph is mirrored when ds.RightToLeft is set.
					ds.BackImage = style.GlyphSet.GetColored(StyleGlyph.PopupResizeGripper, style.ColorSet[StyleColor.MenuResizeGripper], ds.RightToLeft);
					return true;
			}
			return false;
		}

		#endregion

		#region internals - ApplyStyleSet, ApplyTheme

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle style = xss.RibbonStyle;

			this.Style = xss[XDropDownStyles.Panel];

			this._stackPanel.Style = xss[XMenuStyles.ScrollableStack];
			this._itemPanel.Style = xss[XDropDownStyles.Panel];

			foreach (Element e in this.Items)
			{
				XRibbonElement re = e as XRibbonElement;
				if (re != null)
				{
					re.ApplyStyleSet(xss);
				}
			}

			C1.Framework.Style stackScrollButton = xss[XMenuStyles.StackScrollButton];
			this._stackPanel.ButtonPrevious.Style = stackScrollButton;
			this._stackPanel.ButtonNext.Style = stackScrollButton;
			this._stackPanel.ButtonSize = style.ConstSet[StyleConst.StackScrollButtonHeight];

			this._arrowPrev.Style = xss[XMenuStyles.StackScrollArrowVPrev];
			// Arrow panel size is the glyph size passed through the arrow style's Inflate.
			this._arrowPrev.Size = this._arrowPrev.Style.Inflate(style.GlyphSet.GetSize(StyleGlyph.SmallArrowUp));

			this._arrowNext.Style = xss[XMenuStyles.StackScrollArrowVNext];
			this._arrowNext.Size = this._arrowNext.Style.Inflate(style.GlyphSet.GetSize(StyleGlyph.SmallArrowDown));

			// Without a visible grip handle, or for an application menu item, the grip is hidden
			// and the method returns before any grip styling.
			if (!this.OwnerDropDown.GripHandleVisible || this.OwnerDropDown.IsAppMenuItem)
			{
				this._gripPanel.Visible = false;
				return;
			}

			// The grip panel style follows _gripOnTop; its height comes from the GripPanelHeight
			// constant.
			this._gripPanel.Style = this._gripOnTop ? xss[XDropDownStyles.ComboGripTopPanel] : xss[XDropDownStyles.ComboGripPanel];
			this._gripPanel.Height = style.ConstSet[StyleConst.GripPanelHeight];
			this._gripHandle.Style = xss[XDropDownStyles.ComboGripHandle];
			this._gripHandle.Size = style.GlyphSet.GetSize(StyleGlyph.PopupResizeGripper);
			this._gripPanel.Visible = true;
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			// The theme style is cloned so that setting the view's font changes only this pane's
			// copy.
			Style style = theme[DropDownStyles.Menu].Clone();
			XView xView = this.HostControl as XView;
			if (xView != null)
			{
				style.Font = xView.Font;
			}
			this.Style = style;

			this._stackPanel.Style = theme[DropDownStyles.ScrollableStackV];
			this._itemPanel.Style = theme[DropDownStyles.Menu];

			foreach (Element e in this.Items)
			{
				XRibbonElement re = e as XRibbonElement;
				if (re != null)
				{
					re.ApplyTheme(theme);
				}
			}

			style = theme[DropDownStyles.StackScrollButton];
			this._stackPanel.ButtonPrevious.Style = style;
			this._stackPanel.ButtonNext.Style = style;
			// The theme path uses a fixed scaled button size of 12 rather than the style set's
			// StackScrollButtonHeight constant.
			this._stackPanel.ButtonSize = Util.Scale(12);

			style = theme[DropDownStyles.StackScrollArrowVPrev];
			this._arrowPrev.Style = style;
			// Width is the scaled image width; height is the scaled image height plus the unscaled
			// vertical margins.
			this._arrowPrev.Size = new Size(
									Util.Scale(style.BackImage.Width),
									Util.Scale(style.BackImage.Height) + style.Margins.Height);

			style = theme[DropDownStyles.StackScrollArrowVNext];
			this._arrowNext.Style = style;
			this._arrowNext.Size = new Size(
									Util.Scale(style.BackImage.Width),
									Util.Scale(style.BackImage.Height) + style.Margins.Height);

			if (!this.OwnerDropDown.GripHandleVisible || this.OwnerDropDown.IsAppMenuItem)
			{
				this._gripPanel.Visible = false;
				return;
			}

			this._gripPanel.Style = this._gripOnTop ? theme[DropDownStyles.MenuGripTopPanel] : theme[DropDownStyles.MenuGripPanel];
			// Grip height follows the scaled height of the grip panel's background image.
			this._gripPanel.Height = Util.Scale(this._gripPanel.Style.BackImage.Height);

			this._gripHandle.Style = theme[DropDownStyles.MenuGripHandle];
			this._gripHandle.Size = Util.SizeScale(this._gripHandle.Style.BackImage.Size);
			this._gripPanel.Visible = true;
		}

		#endregion
	}

	/// <summary>
	/// Vertical scroll stack that corrects the scroll offset and the scroll buttons' hot state
	/// after each layout.
	/// </summary>
	internal class MenuScrollablePanel : ScrollableStackPanel
	{
		private XRibbonDropDownBase _owner;
		private Element _hotElement;

		internal MenuScrollablePanel(XRibbonDropDownBase owner)
		{
			this._owner = owner;
		}

		/// <summary>
		/// Records an element for the next Layout call, which consumes it once the popup's XView
		/// exists.
		/// </summary>
		internal void SetHotElement(Element hotElement)
		{
			this._hotElement = hotElement;
		}

		// layout

		public override void Layout(Graphics g)
		{
			// While the popup form is not created, xView stays null, so the corrections below are
			// skipped and _hotElement is kept.
			XView xView = null;
			if (this._owner.PopupForm != null)
			{
				xView = this._owner.PopupForm.XView;
			}

			// These states are captured before base.Layout so the code can detect buttons that
			// layout has just made visible.
			bool prevVis = this.ButtonPrevious.Visible;
			bool prevIsHot = (this.ButtonPrevious.IsHot || this.ButtonNext.IsHot);

			base.Layout(g);

			if (this._hotElement != null && xView != null)
			{
				// The correction runs only when both buttons just became visible and the hot
				// element fits between them. Example: Height 200, ButtonSize 12 leaves 176; an
				// element 22 high fits, so ScrollPosition.Y drops by 12.
				if (!prevVis && this.ButtonPrevious.Visible && this.ButtonNext.Visible)
				{
					int h = this._hotElement.Height;
					int panelHeight = this.Height - this.ButtonSize * 2;
					if (h <= panelHeight)
					{
						Point p = this.ScrollablePanel.ScrollPosition;
						p.Y -= this.ButtonSize;
						this.ScrollablePanel.ScrollPosition = p;
					}
				}
				// The element is cleared whether or not the offset changed.
				this._hotElement = null;
			}

			// If a scroll button was hot before layout, its hot state is rechecked against the
			// current mouse position in view coordinates.
			if (prevIsHot && xView != null)
			{
				Point p = xView.PointToClient(Control.MousePosition);
				CheckButtonHot(xView, this.ButtonPrevious, p);
				CheckButtonHot(xView, this.ButtonNext, p);
			}
		}

		/// <summary>
		/// Only sets IsHot and IsPressed to true when the point lies inside a visible button; it
		/// never clears them.
		/// </summary>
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

	/// <summary>
	/// Resize grip for XRibbonMenuPane; the fields hold the press point and the heights captured at
	/// left mouse down.
	/// </summary>
	internal class MenuGripPanel : RowPanel
	{
		XRibbonMenuPane _pane;
		Point _pt;
		int _form_top;
		int _form_h;
		int _xView_h;
		int _pane_h;
		bool _resizeMode;

		internal MenuGripPanel(XRibbonMenuPane pane)
		{
			this._pane = pane;
			// Hit-testable so that mouse events reach this panel.
			this.HitTestable = true;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				BasePopupForm popup = this._pane.OwnerDropDown.PopupForm;
				XView xView = this._pane.HostControl as XView;
				if (popup != null && xView != null)
				{
					// The popup region is dropped for the drag; OnMouseUp calls CutOffCorners when
					// the drag ends.
					popup.Region = null;

					// The press point is kept in screen coordinates because a top grip moves the
					// form, which would shift client coordinates.
					this._pt = xView.PointToScreen(e.Location);
					this._form_top = popup.Top;
					this._form_h = popup.Height;
					this._xView_h = xView.Height;
					this._pane_h = this._pane.StackPanel.Height;

					// InternalResizing stays true on the popup until a left mouse up.
					popup.InternalResizing = true;
					this._resizeMode = true;
				}
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				BasePopupForm popup = this._pane.OwnerDropDown.PopupForm;
				if (popup != null)
				{
					popup.InternalResizing = false;
					popup.CutOffCorners();
				}
				this._resizeMode = false;
			}
		}

		/// <summary>
		/// Lost capture is routed to OnMouseUp with the same arguments, which ends the resize only
		/// if e.Button is Left.
		/// </summary>
		public override void OnMouseLostCapture(MouseEventArgs e)
		{
			((Element)this).OnMouseUp(e);
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (this._resizeMode)
			{
				BasePopupForm popup = this._pane.OwnerDropDown.PopupForm;
				XView xView = this._pane.HostControl as XView;
				if (popup != null && xView != null)
				{
					Point pt = xView.PointToScreen(e.Location);
					// dy is the vertical drag distance since mouse down, applied to all three
					// snapshot heights.
					int dy = pt.Y - this._pt.Y;
					if (this._pane.GripOnTop)
					{
						// Top grip: the form's top moves by dy and its height shrinks by dy.
						// Example: view 300, MinHeight 100, dy 250 gives 50, below the minimum, so
						// dy becomes 200 and the view ends at 100.
						if (this._xView_h - dy < this._pane.MinHeight)
						{
							dy = this._xView_h - this._pane.MinHeight;
						}
						popup.SetBounds(0, this._form_top + dy, 0, this._form_h - dy, BoundsSpecified.Y | BoundsSpecified.Height);
						xView.Height = this._xView_h - dy;
						this._pane.StackPanel.Height = this._pane_h - dy;
					}
					else
					{
						// Bottom grip: only the heights change. Example: view 300, MinHeight 100,
						// dy -250 gives 50, so dy becomes -200 and the view ends at 100.
						if (this._xView_h + dy < this._pane.MinHeight)
						{
							dy = this._pane.MinHeight - this._xView_h;
						}
						popup.Height = this._form_h + dy;
						xView.Height = this._xView_h + dy;
						this._pane.StackPanel.Height = this._pane_h + dy;
					}
				}
			}
		}
	}
}
