/*
 * Builds the drop-down pane of a ribbon combo box as a vertical stack: a scroll panel holding the
 * value items, a separator, a panel of extra menu items, and a resize grip that can sit above or
 * below them. Styling takes one of two paths, ApplyStyleSet for a custom XStyleSet or ApplyTheme
 * for a RibbonTheme, and the base pane's ReapplyTheme picks between them. Both paths hide the
 * separator and extra panel when there are no extra items, and hide the grip when the combo box
 * turns it off. Layout runs a one-time selected-item update once FirstLayout has been set.
 * ComboGripPanel drags the popup form, host view and scroll panel to a new height together.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonComboBoxPane : XRibbonDropDownPane
	{
		private XRibbonComboBox _comboBox;
		private ValueElement _scrollUpArrow;
		private ValueElement _scrollDownArrow;
		private ScrollBarPanel _scrollBarPanel;
		private ColumnPanel _itemPanel;
		private RowPanel _panelSeparator;
		private ColumnPanel _menuItemPanel;
		private ComboGripPanel _gripPanel;
		private RowPanel _gripHandle;
		private long _forbidMouseEnterTime;

		/// <summary>
		/// Lower bound that ComboGripPanel keeps for the host view height while dragging the grip.
		/// </summary>
		internal int MinHeight { get; set; }
		internal int MaxHeight { get; set; }

		/// <summary>
		/// Children are added in the bottom-grip order, which matches the default false value of
		/// _gripOnTop; GripOnTop rebuilds this order when it changes.
		/// </summary>
		internal XRibbonComboBoxPane(XRibbonComboBox comboBox) : base(comboBox)
		{
			_comboBox = comboBox;
			_scrollBarPanel = new ScrollBarPanel();
			_scrollUpArrow = new ValueElement();
			_scrollDownArrow = new ValueElement();

			_itemPanel = new ComboBoxItemPanel(comboBox);
			_panelSeparator = new RowPanel();
			_menuItemPanel = new ColumnPanel();
			_gripPanel = new ComboGripPanel(this);
			_gripHandle = new RowPanel();

			// The value items sit inside the scroll panel, so only they scroll; the separator,
			// extra items and grip stay fixed outside it.
			_scrollBarPanel.ContentElement = _itemPanel;
			this.Children.Add(_scrollBarPanel);
			this.Children.Add(_panelSeparator);
			this.Children.Add(_menuItemPanel);
			this.Children.Add(_gripPanel);
			_gripPanel.Children.Add(_gripHandle);

			// let the scroll arrows be on top of the line button.
			ScrollBarElement vScrollBar = _scrollBarPanel.ScrollBarVertical;
			vScrollBar.LineUpButton.Children.Add(_scrollUpArrow);
			vScrollBar.LineDownButton.Children.Add(_scrollDownArrow);
			// Hooked so that in theme mode the button and thumb images switch between hot and
			// normal as the bar gains or loses hover.
			vScrollBar.HotChanged += new EventHandler(ScrollBarVertical_HotChanged);
		}

		/// <summary>
		/// Returns the item panel's live child list, so adding to it adds scrollable content.
		/// </summary>
		internal ElementList Items
		{
			get { return _itemPanel.Children; }
		}

		internal ElementList MenuItems
		{
			get{return _menuItemPanel.Children;}
		}

		internal ScrollBarPanel ScrollBarPanel
		{
			get { return _scrollBarPanel; }
		}

		internal ScrollablePanel ScrollablePanel
		{
			get { return _scrollBarPanel.ScrollablePanel; }
		}

		internal ColumnPanel ItemPanel
		{
			get { return _itemPanel; }
		}

		internal RowPanel PanelSeparator
		{
			get { return _panelSeparator; }
		}

		internal ColumnPanel ExtraItemPanel
		{
			get { return _menuItemPanel; }
		}

		internal RowPanel GripPanel
		{
			get { return _gripPanel; }
		}

		/// <summary>
		/// Setting the current value does nothing. A change rebuilds the whole child order with the
		/// grip first or last, then restyles, because the grip panel uses a different style for the
		/// top and bottom positions.
		/// </summary>
		internal bool GripOnTop
		{
			get { return _gripOnTop; }
			set
			{
				if (_gripOnTop != value)
				{
					this.Children.Clear();
					_gripOnTop = value;
					if (value)
					{
						this.Children.Add(_gripPanel);
						this.Children.Add(_scrollBarPanel);
						this.Children.Add(_panelSeparator);
						this.Children.Add(_menuItemPanel);
					}
					else
					{
						this.Children.Add(_scrollBarPanel);
						this.Children.Add(_panelSeparator);
						this.Children.Add(_menuItemPanel);
						this.Children.Add(_gripPanel);
					}
					ReapplyTheme();
				}
			}
		}

		internal long ForbidMouseEnterTime
		{
			get { return _forbidMouseEnterTime; }
			set { _forbidMouseEnterTime = value; }
		}

		/// <summary>
		/// The item panel joins as a single accessible list whose own children are the items, and
		/// the extra menu items follow one by one.
		/// </summary>
		internal override ArrayList GetAccChildren()
		{
			ArrayList accChildren = new ArrayList();
			accChildren.Add(_itemPanel);
			RibbonUtil.EnumAccItems(accChildren, GetElements(ItemListType.ExtraItems));
			return accChildren;
		}

		/// <summary>
		/// Any other list type, such as RightPaneItems, yields null, which the base pane's style
		/// helpers skip.
		/// </summary>
		internal override ElementList GetElements(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					return this.Items;
				case ItemListType.ExtraItems:
					return this.MenuItems;
				default:
					return null;
			}
		}

        bool _firstLayout;
        /// <summary>
        /// Set from outside; the next Layout clears it and asks the combo box to update its
        /// selected item once.
        /// </summary>
        internal bool FirstLayout
        {
            get { return _firstLayout; }
            set { _firstLayout = value; }
        }
		bool _gripOnTop;

		/// <summary>
		/// Fills dynamic styles by name for the custom-style path. It returns true for the five
		/// names handled here, even when the element is disabled and nothing was set, and false for
		/// any other name.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet) ds.Owner).RibbonStyle;
			string name = ds.Name;
			StyleGlyph glyph;

			switch (name)
			{
				case "ScrollArrow":
					if (te.IsEnabled)
					{
						// The glyph is chosen by element identity: the up arrow element gets the
						// up glyph and any other element gets the down glyph.
						glyph = (te == _scrollUpArrow)? StyleGlyph.ScrollBarUpArrow : StyleGlyph.ScrollBarDownArrow;
						ds.BackImage = rs.GlyphSet.GetColored(glyph, rs.ColorSet[StyleColor.ScrollBarArrow], ds.RightToLeft);
					}
					break;
				case "ScrollBarButton":
					if (te.IsEnabled) 
					{
						StyleColor border;

						ds.Border = Util.ThickScale(1);
							// State precedence is pressed, then hot, then normal, and each state
							// pairs a border color with a back brush.
							if (te.IsPressed) 
							{
								border = StyleColor.ScrollBarButtonPressedBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonPressed);
							}
							else if(te.IsHot)
							{
								border = StyleColor.ScrollBarButtonHotBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonHot);	
							}
							else
							{
								border = StyleColor.ScrollBarButtonBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButton);	
							}
							ds.BorderBrush = rs.ColorSet.GetBrush(border);
					}
					break;
				case "ScrollBarThumb":
					if (te.IsEnabled)
					{
						ds.Border = Util.ThickScale(1);
						StyleColor border;
							if (te.IsPressed)
							{
								border = StyleColor.ScrollBarThumbPressedBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbPressed);	
							}
							else if (te.IsHot)
							{
								border = StyleColor.ScrollBarThumbHotBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbHot);	
							}
							else 
							{
								border = StyleColor.ScrollBarThumbBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumb);	
							}
							ds.BorderBrush = rs.ColorSet.GetBrush(border);
					}
					break;
				case "ScrollBarPage":
					// The track brush depends on whether the thumb is enabled, not on the page
					// element passed in.
					if (_scrollBarPanel.ScrollBarVertical.Thumb.IsEnabled) 
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarTrack);
					}
					break;
				case "ComboGripHandle":
					ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.PopupResizeGripper, rs.ColorSet[StyleColor.MenuResizeGripper], ds.RightToLeft);
					break;
				default:
					return false;
			}
			return true;
		}

		/// <summary>
		/// Custom-style path, which mirrors ApplyTheme but takes every style from the XStyleSet.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{	
			RibbonStyle rs = xss.RibbonStyle;

			this.Style = xss[XDropDownStyles.Panel];
			_scrollBarPanel.Style = xss[XDropDownStyles.Panel];

			ScrollBarElement vBar = _scrollBarPanel.ScrollBarVertical;
			vBar.ProportionalThumb = true;
			vBar.Style = xss[XDropDownStyles.ScrollBar];
			_scrollUpArrow.Style = xss[XDropDownStyles.ScrollArrow];
			_scrollDownArrow.Style = xss[XDropDownStyles.ScrollArrow];
			vBar.LineUpButton.Style = xss[XDropDownStyles.ScrollBarButton];
			vBar.LineDownButton.Style = xss[XDropDownStyles.ScrollBarButton];
			vBar.PageUpButton.Style = xss[XDropDownStyles.ScrollBarPage];
			vBar.PageDownButton.Style = xss[XDropDownStyles.ScrollBarPage];
			vBar.Thumb.Style = xss[XDropDownStyles.ScrollBarThumb];
			// Clears any gripper image that theme mode left on the thumb, since Layout sets that
			// image only when not in custom style.
			vBar.Thumb.Image = null;

			_itemPanel.Style = xss[XDropDownStyles.Panel];
			
			foreach(Element e in this.Items)
			{
				XRibbonElement re = e as XRibbonElement;
				if (re != null)
					re.ApplyStyleSet(xss);
			}

			// With no extra items, both the extra panel and its separator are hidden so no empty
			// band shows.
			if (!_menuItemPanel.HasChildren)
			{
				_menuItemPanel.Visible = false;
				_panelSeparator.Visible = false;
			}
			else
			{
				_menuItemPanel.Style = xss[XDropDownStyles.Panel];
				_menuItemPanel.Visible = true;
				_panelSeparator.Style = xss[XDropDownStyles.PanelSeparator];
				// In this path the separator height is fixed at 3, whereas theme mode takes it
				// from the separator image.
				_panelSeparator.Height = 3;
				_panelSeparator.Visible = true;

				foreach(Element e in this.MenuItems)
				{
					XRibbonElement re = e as XRibbonElement;
					if (re != null)
						re.ApplyStyleSet(xss);
				}
			}

			if (!_comboBox.GripHandleVisible)
			{
				_gripPanel.Visible = false;
			}
			else
			{
				// The grip style depends on its position, which is why GripOnTop restyles after
				// moving it.
				_gripPanel.Style = _gripOnTop? xss[XDropDownStyles.ComboGripTopPanel] : xss[XDropDownStyles.ComboGripPanel];
				_gripPanel.Height = rs.ConstSet[StyleConst.GripPanelHeight];
				_gripHandle.Style = xss[XDropDownStyles.ComboGripHandle];
				_gripHandle.Size = rs.GlyphSet.GetSize(StyleGlyph.PopupResizeGripper);
				_gripPanel.Visible = true;
			}
		}

		/// <summary>
		/// Theme path. The menu style is cloned before the host font is assigned, so that the font
		/// does not land on the theme's own style object.
		/// </summary>
		internal override void ApplyTheme(RibbonTheme theme)
		{
			Style style = theme[DropDownStyles.Menu].Clone();
			XView hostControl = this.HostControl as XView;
			if (hostControl != null)
				style.Font = hostControl.Font;
			this.Style = style;
			_scrollBarPanel.Style = theme[DropDownStyles.ScrollBarPanel];

			ScrollBarElement vBar = _scrollBarPanel.ScrollBarVertical;
			vBar.ProportionalThumb = true;
			vBar.Style = null;
			_scrollUpArrow.Style = theme[DropDownStyles.ScrollArrowUp];
			// Arrow sizes come from the scaled back image, so these theme styles must supply a
			// BackImage.
			_scrollUpArrow.Size = Util.SizeScale(_scrollUpArrow.Style.BackImage.Size);

			_scrollDownArrow.Style = theme[DropDownStyles.ScrollArrowDown];
			_scrollDownArrow.Size = Util.SizeScale(_scrollDownArrow.Style.BackImage.Size);

			style = theme[DropDownStyles.ScrollBarButton];
			// Each line button and the thumb get their own clone because
			// ScrollBarVertical_HotChanged writes BackImage into these styles. The page style is
			// never changed that way, so both page buttons share it.
			vBar.LineUpButton.Style = style.Clone();
			vBar.LineDownButton.Style = style.Clone();

			style = theme[DropDownStyles.ScrollBarPage];
			vBar.PageUpButton.Style = style;
			vBar.PageDownButton.Style = style;
			vBar.Thumb.Style = theme[DropDownStyles.ScrollBarThumb].Clone();

			_itemPanel.Style = theme[DropDownStyles.Menu];
			
			foreach(Element e in this.Items) 
			{
				XRibbonElement re = e as XRibbonElement;
				if (re != null)
					re.ApplyTheme(theme);
			}

			// Every value item's image cell is shown or hidden together, according to whether the
			// combo box has an image band.
			for( int i = 0; i < _comboBox.ValueItems.Count; i++)
				_comboBox.ValueItems[i].ImageCell.Visible = _comboBox.HasImageBand;

			if (!_menuItemPanel.HasChildren)
			{
				_menuItemPanel.Visible = false;
				_panelSeparator.Visible = false;
			}
			else
			{
				_menuItemPanel.Style = theme[DropDownStyles.Menu];
				_menuItemPanel.Visible = true;
                _panelSeparator.Style = theme[DropDownStyles.PopupPanelSeparator];
                // In theme mode the separator is as tall as its back image.
                _panelSeparator.Height = _panelSeparator.Style.BackImage.Height;
                _panelSeparator.Visible = true;

				foreach(Element e in this.MenuItems)
				{
					XRibbonElement re = e as XRibbonElement;
					if (re != null)
						re.ApplyTheme(theme);
				}
			}

			if (!_comboBox.GripHandleVisible)
			{
				_gripPanel.Visible = false;
			}
			else
			{
				_gripPanel.Style = _gripOnTop? theme[DropDownStyles.ComboGripTopPanel] : theme[DropDownStyles.ComboGripPanel];
				// The grip height and handle size follow their theme images, scaled through Util.
				_gripPanel.Height = Util.Scale(_gripPanel.Style.BackImage.Height);
				_gripHandle.Style = theme[DropDownStyles.ComboGripHandle];
				_gripHandle.Size = Util.SizeScale(_gripHandle.Style.BackImage.Size);
				_gripPanel.Visible = true;
			}
		}

		/// <summary>
		/// Runs after the base layout so that the scroll bar and thumb sizes used below are
		/// current.
		/// </summary>
		public override void Layout(Graphics g)
		{
			base.Layout(g);
	        if (_firstLayout)
	        {
		        _firstLayout = false;
				_comboBox.UpdateSelectedItem(false);
	        }
			
			ScrollBarElement vScrollBar = _scrollBarPanel.ScrollBarVertical;
			// In custom style the arrow glyphs simply fill their line buttons. In theme mode the
			// thumb gets a gripper image only when it is at least Util.Scale(12) tall, so a
			// shorter thumb shows none.
			if (CustomStyle)
			{
				_scrollUpArrow.Size = vScrollBar.LineUpButton.Size;
				_scrollDownArrow.Size = vScrollBar.LineDownButton.Size;
			}
            else
			{
				ScrollBarElement.ScrollBarThumb scrollThumb = vScrollBar.Thumb;
				if (scrollThumb.Height >= Util.Scale(12))
                {
					RibbonTheme theme = OwnerDropDown.RibbonItem.RibbonControl.Theme;
					scrollThumb.Image = theme.ThumbGripperNormal;
                }
                else 
                    scrollThumb.Image = null;
            }
		}

        /// <summary>
        /// Theme mode only. It swaps the hot or normal images into the cloned button and thumb
        /// styles and repaints the bar, and it does nothing when any of the three styles is null.
        /// </summary>
        private void ScrollBarVertical_HotChanged(object sender, EventArgs e)
        {
            if (!CustomStyle)
            {
				ScrollBarElement bar = _scrollBarPanel.ScrollBarVertical;
				Style upStyle = bar.LineUpButton.Style;
				Style downStyle = bar.LineDownButton.Style;
				Style thumbStyle = bar.Thumb.Style;

                if ( (upStyle != null)&&(downStyle != null)&&(thumbStyle != null) )
                {
                    RibbonTheme t = OwnerDropDown.RibbonItem.RibbonControl.Theme;
					if (bar.IsHot)
					{
						upStyle.BackImage = t.ScrollBarButtonHot;
						downStyle.BackImage = t.ScrollBarButtonHot;
						thumbStyle.BackImage = t.ScrollBarThumbHot;
					}
					else
					{
						upStyle.BackImage = t.ScrollBarButtonNormal;
						downStyle.BackImage = t.ScrollBarButtonNormal;
						thumbStyle.BackImage = t.ScrollBarThumbNormal;
					}
					bar.Invalidate();
                }
            }
        }

        /// <summary>
        /// Exposes the item panel to accessibility as a list that carries the combo box's name and
        /// reports its items as children. It has an empty value, no state and no default action.
        /// </summary>
        private class ComboBoxItemPanel : ColumnPanel, IRibbonAccessibleElement
        {
            private XRibbonComboBox _comboBox;
            private ElementAccessibleObject _accObject;

            internal ComboBoxItemPanel(XRibbonComboBox comboBox)
            {
                _comboBox = comboBox;
            }

            Element IRibbonAccessibleElement.Element
            {
                get { return this; }
            }

            AccessibleObject IRibbonAccessibleElement.AccessibleObject
            {
                get
                {
                    // Created on first request and reused afterwards.
                    if (_accObject == null)
                        _accObject = new ElementAccessibleObject(this);
                    return _accObject;
                }
            }

            AccessibleRole IRibbonAccessibleElement.Role { get { return AccessibleRole.List; } }

            string IRibbonAccessibleElement.Name
            {
                get { return ((IRibbonAccessibleElement)_comboBox).Name; }
            }

            string IRibbonAccessibleElement.Value
            {
                get
                {
                    return string.Empty;
                }
                set
                {
                    // do nothing.
                }
            }

            AccessibleStates IRibbonAccessibleElement.State
            {
                get { return AccessibleStates.None; }
            }

            ArrayList IRibbonAccessibleElement.Children
            {
                get
                {
                    ArrayList accChildren = new ArrayList();
                    RibbonUtil.EnumAccItems(accChildren, base.Children);
                    return accChildren;
                }
            }

            string IRibbonAccessibleElement.DefaultAction
            {
                get { return string.Empty; }
            }

            void IRibbonAccessibleElement.DoDefaultAction()
            {
                 // do nothing.
            }

            void IRibbonAccessibleElement.Focus()
            {
                // do nothing.
            }
        }
	}

	/// <summary>
	/// Resize grip for the combo pane. A left-button press records the starting geometry, each
	/// mouse move applies the vertical delta to the form, host view and scroll panel, and the
	/// release ends the drag.
	/// </summary>
	internal class ComboGripPanel : RowPanel
	{
		private XRibbonComboBoxPane _pane;
		private Point _pt;
		private int _form_top;
		private int _form_h;
		private int _xView_h;
		private int _pane_h;
        private bool _resizeMode;

		internal ComboGripPanel(XRibbonComboBoxPane pane)
		{
			_pane = pane;
			// Without hit testing the grip would not receive the mouse events below.
			this.HitTestable = true;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				BasePopupForm form = _pane.OwnerDropDown.PopupForm;
				XView xView = _pane.HostControl as XView;
				if (form != null && xView != null)
				{
					// The form's region is cleared for the drag; OnMouseUp calls CutOffCorners
					// afterwards.
					form.Region = null;
					// The start point is kept in screen coordinates so the delta stays correct
					// while a top grip moves the form under the mouse.
					_pt = xView.PointToScreen(e.Location);
					_form_top = form.Top;
					_form_h = form.Height;
					_xView_h = xView.Height;
					_pane_h = _pane.ScrollBarPanel.Height;
					form.InternalResizing = true;
					_resizeMode = true;
				}
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			if (e.Button == MouseButtons.Left)
			{
				BasePopupForm form = _pane.OwnerDropDown.PopupForm;
				if (form != null)
				{
					form.InternalResizing = false;
					form.CutOffCorners();
				}
				_resizeMode = false;
			}
		}

		/// <summary>
		/// Losing capture is treated as a release.
		/// </summary>
		public override void OnMouseLostCapture(MouseEventArgs e)
		{
            OnMouseUp(e);
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_resizeMode)
			{
				BasePopupForm form = _pane.OwnerDropDown.PopupForm;
				XView xView = _pane.HostControl as XView;
				if (form != null && xView != null)
				{
					Point pt = xView.PointToScreen(e.Location);
					// The delta is measured from the press point, not from the last move, and is
					// applied to the heights saved at the press.
					int dy = pt.Y - _pt.Y;
					// With the grip on top, dragging up (negative dy) grows the pane and moves the
					// form's top. Example: with a view height of 200, MinHeight 100 and dy 150,
					// 200 − 150 < 100, so dy becomes 100 and the view ends at 100 while the form
					// top moves down 100.
					if (_pane.GripOnTop)
					{
						// check the minimum.
						if (_xView_h - dy < _pane.MinHeight)
							dy = _xView_h - _pane.MinHeight;

						// Only Y and Height are specified, so the zero x and width arguments are
						// ignored.
						form.SetBounds(0, _form_top + dy, 0, _form_h - dy, BoundsSpecified.Y | BoundsSpecified.Height);
						xView.Height = _xView_h - dy;
						_pane.ScrollBarPanel.Height = _pane_h - dy;
					}
					else
					{
						// check the minimum.
						if (_xView_h + dy < _pane.MinHeight)
							dy = _pane.MinHeight - _xView_h;
						
						form.Height = _form_h + dy;
						xView.Height = _xView_h + dy;
						_pane.ScrollBarPanel.Height = _pane_h + dy;
					}
				}
			}
		}
	}
}
