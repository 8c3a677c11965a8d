/*
 * Builds and lays out the drop-down of an application menu. Its parts are a top strip with the
 * application button, the caption and the window buttons; a scrollable middle area where a left
 * item pane sits beside either a right item pane or a host for a selected tab's control; and a
 * bottom strip of extra items. The constructor wires the element tree once. ApplyStyleSet or
 * ApplyTheme then restyles it and sets visibility, and Layout switches between the base drop-down
 * layout and a whole-form layout chosen by IsFullSize. On each dirty layout, the tab marked
 * Selected in the left pane decides whether the right pane or that tab's control is shown. The
 * button image may be a copy owned by the pane, tracked by _disposeImage so the old copy is
 * released before the next styling pass.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Drop-down pane owned by an application menu; exposes its panes through GetElements and
	/// GetAccChildren so menu items can be placed in the left, right or bottom list.
	/// </summary>
	internal class XRibbonAppMenuPane : XRibbonDropDownPane
	{
		#region Fields

		private XRibbonAppMenu _appMenu;
		private XRibbonWindowButtons _windowButtons;

		// Layout elements
		private CaptionPanel _captionPanel;
		private RowPanel _buttonTopSeparator;
		private RowPanel _buttonBottomSeparator;
		private ColumnPanel _appButtonPanel;
		private DockPanel _topPanel;
		private ScrollBarColumnPanel _middlePanel;
		private RowPanel _bottomPanel;
		private ButtonElement _appButtonElement;
		private ImageElement _imageElement;
		private AeroTextElement _textElement;
		private ImageElement _arrowElement;
		private RowPanel _leftBorder;
		private RowPanel _rightBorder;
		private RowPanel _panelSeparator;
		private LinePanel _leftPane;
		private LinePanel _rightPane;
		private DockPanel _rightElementPane;
		private LinePanel _bottomPane;
		private ColumnPanel _topAppButtonPanel;
		/// <summary>
		/// True when _imageElement.Image is a copy or a cropped bitmap created here, so it must be
		/// disposed before being replaced; ApplyStyleSet and ApplyTheme both check it, dispose the
		/// image and clear it first.
		/// </summary>
		private bool _disposeImage;
		/// <summary>
		/// Default of 350, read and written only through DropDownWidth in this code.
		/// </summary>
		private int _dropDownWidth = 350;
		#endregion

		/// <summary>
		/// Children are added in the order top, middle, bottom. The top dock panel holds the
		/// application button column on the left, the caption filling the middle and the window
		/// buttons on the right.
		/// </summary>
		internal XRibbonAppMenuPane(XRibbonAppMenu appMenu) : base(appMenu)
		{
			_appMenu = appMenu;
			_topPanel = new DockPanel();
			_middlePanel = new ScrollBarColumnPanel();
			_bottomPanel = new RowPanel();
			Children.Add(_topPanel);
			Children.Add(_middlePanel);
			Children.Add(_bottomPanel);
			_topAppButtonPanel = new ColumnPanel();
			_buttonTopSeparator = new RowPanel();
			_topAppButtonPanel.Children.Add(_buttonTopSeparator);
			_appButtonElement = new ButtonElement();
			_topAppButtonPanel.Children.Add(_appButtonElement);
			_captionPanel = new CaptionPanel(appMenu);
			_topPanel.AddChild(_topAppButtonPanel, DockStyle.Left);
			_topPanel.AddChild(_captionPanel, DockStyle.Fill);
			_windowButtons = new XRibbonWindowButtons(appMenu.RibbonItem);
			_topPanel.AddChild(_windowButtons, DockStyle.Right);
			_imageElement = new ImageElement();
			// Text and arrow start hidden. ApplyStyleSet, ApplyTheme, ResetLayout and
			// FullSizeLayout turn them on or off depending on the mode.
			_textElement = new AeroTextElement(null)
			{
				Visible = false
			};
			_arrowElement = new ImageElement { Visible = false };
			_appButtonElement.Children.Add(_imageElement);
			_appButtonElement.Children.Add(_textElement);
			_appButtonElement.Children.Add(_arrowElement);
			// Clicking the copy of the application button inside the pane closes the menu and then
			// lets the menu check for a double click.
			_appButtonElement.Click += _appButtonElement_Click;

			// Starts hidden; it shares the fill slot with _rightPane, and Layout keeps only one of
			// the two visible.
			_rightElementPane = new DockPanel { Visible = false };
			_leftBorder = new RowPanel();
			_rightBorder = new RowPanel();
			_panelSeparator = new RowPanel();
			_leftPane = new AppMenuInnerPane("Left Pane");
			_rightPane = new AppMenuInnerPane("Recent Documents");
			_bottomPane = new RowPanel();
			_buttonBottomSeparator = new RowPanel();

			// Setup the left pane
			_appButtonPanel = new ColumnPanel();
			_appButtonPanel.Children.Add(_buttonBottomSeparator);
			_appButtonPanel.Children.Add(_leftPane);

			// Setup the middle panel
			DockPanel dockPanel = new DockPanel();
			dockPanel.HitTestable = true;
			_middlePanel.ContentElement = dockPanel;
			dockPanel.AddChild(_leftBorder, DockStyle.Left);
			dockPanel.AddChild(_appButtonPanel, DockStyle.Left);
			dockPanel.AddChild(_panelSeparator, DockStyle.Left);
			dockPanel.AddChild(_rightBorder, DockStyle.Right);
			dockPanel.AddChild(_rightPane, DockStyle.Fill);
			// Both this element and _rightPane dock with Fill in the same panel. The visibility
			// that Layout sets decides which one receives the space.
			dockPanel.AddChild(_rightElementPane, DockStyle.Fill);

			// Setup the bottom panel
			_bottomPanel.Children.Add(_bottomPane);
		}

		#region Public Methods

		internal CaptionPanel Caption
		{
			get { return _captionPanel; }
		}

		internal bool IsCompact
		{
			// Compact applies only when the menu uses a custom style; ApplyStyleSet then collapses
			// the top strip to 5 scaled pixels and hides its children.
			get { return _appMenu.Appearance == AppMenuAppearance.Compact && _appMenu.CustomStyle; }
		}

		internal bool IsFullSize
		{
			// Whole-form mode also requires CustomStyle. It drives FullSizeLayout, the custom
			// Layout branch and several style cases in UpdateStyle.
			get { return _appMenu.Appearance == AppMenuAppearance.WholeForm && _appMenu.CustomStyle; }
		}

		internal int DropDownWidth
		{
			get { return _dropDownWidth; }
			set { _dropDownWidth = value; }
		}

		internal ButtonElement ApplicationButtonElement
		{
			get { return _appButtonElement; }
		}

		internal LinePanel LeftPane
		{
			get { return _leftPane; }
		}

		internal LinePanel RightPane
		{
			get { return _rightPane; }
		}

		internal LinePanel BottomPane
		{
			get { return _bottomPane; }
		}

		internal ScrollBarPanel MiddlePanel
		{
			get { return _middlePanel; }
		}

		/// <summary>
		/// Clears Selected on the tab model of every tab element in the left pane and skips other
		/// children. With no tab selected, the next dirty Layout shows the right pane again.
		/// </summary>
		internal void DeselectAllTabs()
		{
			foreach (Element element in _leftPane.Children)
			{
				if (element is XRibbonAppMenuTab)
				{
					(element as XRibbonAppMenuTab).AppMenuTab.Selected = false;
				}
			}
		}

        /// <summary>
        /// Scroll panel whose four line buttons each hold an arrow element, so the arrows can be
        /// styled and sized with their buttons; only the vertical bar is enabled at construction.
        /// </summary>
        class ScrollBarColumnPanel : ScrollBarPanel
        {
            private ValueElement _scrollUpArrow;
            private ValueElement _scrollDownArrow;
            private ValueElement _scrollLeftArrow;
            private ValueElement _scrollRightArrow;

            public ScrollBarColumnPanel()
            {
                _scrollUpArrow = new ValueElement();
                _scrollDownArrow = new ValueElement();
                _scrollLeftArrow = new ValueElement();
                _scrollRightArrow = new ValueElement();

                ScrollBarElement vsb = ScrollBarVertical;
                vsb.LineUpButton.Children.Add(_scrollUpArrow);
                vsb.LineDownButton.Children.Add(_scrollDownArrow);

                ScrollBarElement hsb = ScrollBarHorizontal;
                hsb.LineUpButton.Children.Add(_scrollLeftArrow);
                hsb.LineDownButton.Children.Add(_scrollRightArrow);

                ScrollBars = ScrollBars.Vertical;
            }

            public ValueElement ScrollUpArrow
            {
                get { return _scrollUpArrow; }
            }

            public ValueElement ScrollDownArrow
            {
                get { return _scrollDownArrow; }
            }

            public ValueElement ScrollLeftArrow
            {
                get { return _scrollLeftArrow; }
            }

            public ValueElement ScrollRightArrow
            {
                get { return _scrollRightArrow; }
            }

  

            /// <summary>
            /// Both scroll bars are styled even though the horizontal one is used only when Layout
            /// switches ScrollBars to Both.
            /// </summary>
            public void ApplyStyleSet(XStyleSet xss)
            {
                ApplyScrollbarStyleSet(xss, ScrollBarVertical);
                ApplyScrollbarStyleSet(xss, ScrollBarHorizontal);
                // All four arrows share the ScrollArrow style; UpdateStyle picks the actual glyph
                // by comparing the element against each arrow property.
                _scrollUpArrow.Style = xss[XDropDownStyles.ScrollArrow];
                _scrollDownArrow.Style = xss[XDropDownStyles.ScrollArrow];
                _scrollLeftArrow.Style = xss[XDropDownStyles.ScrollArrow];
                _scrollRightArrow.Style = xss[XDropDownStyles.ScrollArrow];
            }

            private void ApplyScrollbarStyleSet(XStyleSet xss, ScrollBarElement sb)
            {
                sb.ProportionalThumb = true;
                sb.Style = xss[XDropDownStyles.ScrollBar];
                sb.LineUpButton.Style = xss[XDropDownStyles.ScrollBarButton];
                sb.LineDownButton.Style = xss[XDropDownStyles.ScrollBarButton];
                sb.PageUpButton.Style = xss[XDropDownStyles.ScrollBarPage];
                sb.PageDownButton.Style = xss[XDropDownStyles.ScrollBarPage];
                sb.Thumb.Style = xss[XDropDownStyles.ScrollBarThumb];
                // Clears any image on the thumb's image element so the thumb is drawn only from
                // its style brushes.
                if (sb.Thumb.GetImageElement(false) != null) sb.Thumb.GetImageElement(false).Image = null;
            }

            /// <summary>
            /// Works only on a dirty pass. The content size is reset to -1 before base.Layout so it
            /// is re-measured. The width then shrinks by the vertical bar's width, and each
            /// dimension is raised to at least the content bounds. Example: natural width 200, bar
            /// 17, bounds 280 gives 183, then 280. Natural width 300 gives 283, which stays wider
            /// than the bounds.
            /// </summary>
            public override void Layout(Graphics g)
            {
                if (IsDirty)
                {
                    ContentElement.Height = -1;
                    ContentElement.Width = -1;
                    base.Layout(g);
                    if (ContentElement != null)
                    {
                        if (ScrollBarVertical.Visible)
                        {
                            ContentElement.Width -= ScrollBarVertical.Width;
                        }
                        if (ContentElement.Height < ContentBounds.Height)
                        {
                            ContentElement.Height = ContentBounds.Height;
                        }
                        if (ContentElement.Width < ContentBounds.Width)
                        {
                            ContentElement.Width = ContentBounds.Width;
                        }

                        // A second layout of the content is needed because its size was changed
                        // after base.Layout had already arranged it.
                        ContentElement.Layout(g);
                    }

                    ScrollBarElement vsb = ScrollBarVertical;
                    // Arrow elements take the size of their line buttons, so the glyph drawn as
                    // their back image fills the button.
                    ScrollUpArrow.Size = vsb.LineUpButton.Size;
                    ScrollDownArrow.Size = vsb.LineDownButton.Size;
                    ScrollBarElement hsb = ScrollBarHorizontal;
                    ScrollLeftArrow.Size = hsb.LineUpButton.Size;
                    ScrollRightArrow.Size = hsb.LineDownButton.Size;

                    // Clears the dirty flag itself; later calls skip all of this until something
                    // marks the panel dirty again.
                    SetDirty(false);

                }
            }
        }

		/// <summary>
		/// Hit-testable row that draws the owning form's window caption text in the top strip; it
		/// is visible only in whole-form mode, set by FullSizeLayout.
		/// </summary>
		internal class CaptionPanel : RowPanel
		{
            private XRibbonAppMenu _appMenu;

			public CaptionPanel(XRibbonAppMenu appMenu)
			{
				HitTestable = true;
                _appMenu = appMenu;
			}

			private C1Ribbon Ribbon
			{
				get { return _appMenu.XRibbon.Ribbon; }
			}

			private C1RibbonForm Form
			{
				get { return (C1RibbonForm)Ribbon.RibbonForm; }
			}

			public override void RenderContent(Graphics g, Rectangle r)
			{
				base.RenderContent(g, r);
				// Nothing beyond the base content is drawn unless the ribbon sits on a ribbon
				// form. An empty caption or a borderless form also ends drawing here.
				if (Form == null)
					return;

				C1Ribbon ribbon = Ribbon;
				bool inSquare = ribbon.ChildCaptionInSquareBrackets;
				String text = Form.FormTitle.WindowCaption;
				if (text.Length == 0 || !ribbon.FormHasBorder)
					return;

				XRibbon xribbon = ribbon.XRibbon;
				C1RibbonForm form = Form;
				HorizontalAlignment alignment = ribbon.CaptionAlignment;
				bool rtl = ribbon.Rtl;
				// In right-to-left mode Left and Right swap so the caption keeps the same side
				// relative to reading order; Center is unchanged.
				if (rtl)
				{
					if (alignment == HorizontalAlignment.Left)
					{
						alignment = HorizontalAlignment.Right;
					}
					else if (alignment == HorizontalAlignment.Right)
					{
						alignment = HorizontalAlignment.Left;
					}
				}

				int textOffsetX = ribbon.RibbonStyle.ConstSet[StyleConst.FormTextOffsetX];
				// The margin is half the offset, rounded up. With an offset of 7 the margin is 4,
				// so Left moves X by 7 and shrinks Width by 11, Center moves 4 and shrinks 8, and
				// Right moves 4 and shrinks 11.
				int textMarginX = (textOffsetX + 1) / 2;
				switch (alignment)
				{
					case HorizontalAlignment.Center:
						r.X += textMarginX;
						r.Width -= textMarginX + textMarginX;
						break;
					case HorizontalAlignment.Left:
						r.X += textOffsetX;
						r.Width -= textOffsetX + textMarginX;
						break;
					case HorizontalAlignment.Right:
						r.X += textMarginX;
						r.Width -= textOffsetX + textMarginX;
						break;
				}
				// The caption is skipped when fewer than 20 scaled pixels are left after the
				// margins.
				if (r.Width < Util.Scale(20))
					return;

				Font font = form.CaptionFontInner;
				RibbonStyle rs = ribbon.RibbonStyle;
				// Active and inactive form states use different text colors from the ribbon style.
				Color color = rs.ColorSet[form.CaptionActive ? StyleColor.FormTextActive : StyleColor.FormTextInactive];
				TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
				// At normal DPI the text is pushed down by a fixed style offset; at other DPI
				// modes it is vertically centered instead.
				if (Util.DpiMode == DpiMode.Normal)
				{
					int textOffestY = rs.ConstSet[StyleConst.FormTextOffsetY];
					r.Height -= textOffestY;
					r.Y += textOffestY;
				}
				else
				{
					flags |= TextFormatFlags.VerticalCenter;
				}

				if (alignment == HorizontalAlignment.Center)
					flags |= TextFormatFlags.HorizontalCenter;
				else if (alignment == HorizontalAlignment.Right)
					flags |= TextFormatFlags.Right;
				if (rtl)
					flags |= TextFormatFlags.RightToLeft;

				TextRenderer.DrawText(g, text, font, r, color, flags);
			}
		}

		/// <summary>
		/// The left and right panes are reported as single accessible panes, followed by the
		/// accessible items enumerated from the bottom pane's children.
		/// </summary>
		internal override ArrayList GetAccChildren()
		{
			ArrayList list = new ArrayList();
			list.Add(_leftPane);
			list.Add(_rightPane);

			RibbonUtil.EnumAccItems(list, _bottomPane.Children);
			return list;
		}

		/// <summary>
		/// Maps each item list type to the matching pane's child collection; any other type yields
		/// null.
		/// </summary>
		internal override ElementList GetElements(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					return _leftPane.Children;
				case ItemListType.RightPaneItems:
					return _rightPane.Children;
				case ItemListType.ExtraItems:
					return _bottomPane.Children;
				default:
					return null;
			}
		}

		#endregion

		#region Style

		/// <summary>
		/// Handles the dynamic styles named here and returns true for each, even when a disabled
		/// element leaves the style unchanged; false hands unknown names back to the caller.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle style = ((XStyleSet)ds.Owner).RibbonStyle;
			switch (ds.Name)
			{
				case "ScrollArrow":
					if (te.IsEnabled)
					{
						// Up is the default glyph; each later check overrides it when the element
						// is one of the other three arrows.
						StyleGlyph sglyph = StyleGlyph.ArrowUp;
						if (te == _middlePanel.ScrollDownArrow)
						{
							sglyph = StyleGlyph.ArrowDown;
						}
						if (te == _middlePanel.ScrollLeftArrow)
						{
							sglyph = StyleGlyph.ArrowLeft;
						}
						if (te == _middlePanel.ScrollRightArrow)
						{
							sglyph = StyleGlyph.ArrowRight;
						}
						// The glyph is colored with the scroll bar arrow color and passed the
						// style's right-to-left setting.
						ds.BackImage = style.GlyphSet.GetColored(
							sglyph, style.ColorSet[StyleColor.ScrollBarArrow],
							ds.RightToLeft);
					}
					return true;
				case "ScrollBarButton":
					if (te.IsEnabled)
					{
						ds.Border = Util.ThickScale(1);
						StyleColor colorIndex;
						// Pressed is checked before hot, so a pressed button that is also hot gets
						// the pressed brush and border.
						if (te.IsPressed)
						{
							colorIndex = StyleColor.ScrollBarButtonPressedBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonPressed);
						}
						else if (te.IsHot)
						{
							colorIndex = StyleColor.ScrollBarButtonHotBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonHot);
						}
						else
						{
							colorIndex = StyleColor.ScrollBarButtonBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButton);
						}
						ds.BorderBrush = style.ColorSet.GetBrush(colorIndex);
					}
					return true;
				case "ScrollBarPage":
					if (_middlePanel.ScrollBarVertical.Thumb.IsEnabled && te == _middlePanel.ScrollBarVertical.Thumb)
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarTrack);
					}
					if (_middlePanel.ScrollBarHorizontal.Thumb.IsEnabled && te == _middlePanel.ScrollBarHorizontal.Thumb)
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarTrack);
					}
					return true;
				case "ScrollBarThumb":
					if (te.IsEnabled)
					{
						ds.Border = Util.ThickScale(1);
						StyleColor colorIndex;
						if (te.IsPressed)
						{
							colorIndex = StyleColor.ScrollBarThumbPressedBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbPressed);
						}
						else if (te.IsHot)
						{
							colorIndex = StyleColor.ScrollBarThumbHotBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbHot);
						}
						else
						{
							colorIndex = StyleColor.ScrollBarThumbBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumb);
						}
						ds.BorderBrush = style.ColorSet.GetBrush(colorIndex);
					}
					return true;
				case "AppMenuTopArea":
					// The top area border applies only outside whole-form mode. When the tab
					// header row is hidden on a form, the thickness drops the edge in its second
					// position.
					if (!IsFullSize)
					{
						C1Ribbon ribbon = (C1Ribbon)((XStyleSet)ds.Owner).RibbonControl;
						if (ribbon.HideTabHeaderRow && ribbon.RibbonForm != null)
						{
							ds.Border = Util.ThickScale(0, 0, 1, 1);
						}
						else
						{
							ds.Border = Util.ThickScale(0, 1, 1, 1);
						}
						ds.BorderBrush = style.ColorSet.GetBrush(StyleColor.DropDownBorder);
					}
					return true;
				case "AppMenuLeftPane":
					if (IsFullSize)
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.AppButton);
					}
					return true;
				case "AppPaneButton":
					// In whole-form mode the button shows hot or normal brushes; otherwise it
					// always uses the pressed brush, as the application button looks while the
					// menu is open.
					if (IsFullSize)
					{
						if (te.IsHot)
						{
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.AppButtonHot);
						}
						else
						{
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.AppButton);
						}
					}
					else
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.AppButtonPressed);
					}
					return true;
				case "AppButtonText":
					ds.ForeColor = style.ColorSet[StyleColor.AppButtonPressedText];
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Custom style path: each pane and each ribbon element or list item inside it is restyled
		/// from the style set. The top strip, image, button and mode-specific layout follow, then
		/// the vertical borders.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle ribbonStyle = xss.RibbonStyle;
			Style = xss[XAppMenuStyles.AppMenu];

			_middlePanel.Style = xss[XAppMenuStyles.AppMenuMiddleArea];

			_leftPane.Style = xss[XAppMenuStyles.AppMenuLeftRightPane];
			foreach (Element element in _leftPane.Children)
			{
				XRibbonElement ribbonElement = element as XRibbonElement;
				if (ribbonElement != null)
					ribbonElement.ApplyStyleSet(xss);
			}

			_rightPane.Style = xss[XAppMenuStyles.AppMenuLeftRightPane];
			foreach (Element element in _rightPane.Children)
			{
				XRibbonListItem ribbonElement = element as XRibbonListItem;
				if (ribbonElement != null)
					ribbonElement.ApplyStyleSet(xss);
			}

			_bottomPanel.Style = xss[XAppMenuStyles.AppMenuBottomArea];
			_bottomPane.Style = xss[XAppMenuStyles.AppMenuBottomPane];
			foreach (Element element in _bottomPane.Children)
			{
				XRibbonElement ribbonElement = element as XRibbonElement;
				if (ribbonElement != null)
					ribbonElement.ApplyStyleSet(xss);
			}

			_topPanel.Style = xss[XAppMenuStyles.AppMenuTopArea];
			_topPanel.Height = _appMenu.Height;
            // This visibility loop runs before FullSizeLayout or ResetLayout, which then override
            // the caption and window buttons as their mode requires.
            if (IsCompact)
            {
                _topPanel.Height = Util.Scale(5);
                foreach (Element e in _topPanel.Children)
                {
                    e.Visible = false;
                }
            }
            else
            {
                foreach (Element e in _topPanel.Children)
                {
                    e.Visible = true;
                } 
            }

			// The previously owned image is disposed before a new one is assigned.
			if (_disposeImage)
			{
				_imageElement.Image.Dispose();
				_disposeImage = false;
			}

			// When the menu asks for its small image to be disposed, the pane keeps its own clone
			// and marks it as owned.
			if (_appMenu.DisposeSmallImage)
			{
				_imageElement.Image = (Image)_appMenu.Image.Clone();
				_disposeImage = true;
			}
			else
			{
				_imageElement.Image = _appMenu.Image;
			}
			_imageElement.Visible = _imageElement.Image != null;
			_imageElement.Style = xss[XAppMenuStyles.AppButtonImage];
			// Size is reset to -1, as elsewhere in this file before the element is re-measured.
			_imageElement.Height = -1;
			_imageElement.Width = -1;

			_appButtonPanel.Style = xss[XAppMenuStyles.AppMenuLeftPane];
			_appButtonElement.Style = xss[XAppMenuStyles.AppPaneButton];
			_appButtonElement.Width = -1;
            _middlePanel.ApplyStyleSet(xss);
			// FullSizeLayout runs after the image visibility was set above, and it hides the image
			// again in whole-form mode.
			if (IsFullSize)
			{
				_buttonTopSeparator.Style = xss[XAppMenuStyles.AppMenuLeftPane];
				FullSizeLayout();
				if (_windowButtons.Visible) _windowButtons.ApplyStyleSet(xss);
			}
			else
			{
				// Drop-down mode gives the button the menu's height and shows the menu text only
				// when it is non-empty.
				_appButtonElement.Height = _appMenu.Height;
				_textElement.AeroMode = false;
				_textElement.Text = _appMenu.Text;
				_textElement.Visible = _appMenu.Text.Length > 0;
				_textElement.Height = -1;
				_textElement.Style = xss[XAppMenuStyles.AppButtonText];
				ResetLayout();
			}

			// In the style set path the separator and both borders are fixed at 1 pixel wide.
			_panelSeparator.Width = 1;
			_panelSeparator.Style = xss[XAppMenuStyles.AppMenuVerticalBorder];
			_leftBorder.Width = 1;
			_leftBorder.Style = xss[XAppMenuStyles.AppMenuVerticalBorder];
			_rightBorder.Width = 1;
			_rightBorder.Style = xss[XAppMenuStyles.AppMenuVerticalBorder];
		}

        /// <summary>
        /// Theme path: it starts with ResetLayout so any whole-form visibility is cleared. The menu
        /// style is cloned so the hosting view's font can be applied without changing the theme's
        /// shared style.
        /// </summary>
        internal override void ApplyTheme(RibbonTheme theme)
		{
			ResetLayout();
			Style src, clone;
			src = theme[AppMenuStyles.AppMenu];
			clone = src.Clone();
			XView view = HostControl as XView;
			if (view != null)
			{
				clone.Font = view.Font;
			}
			Style = clone;

			_middlePanel.Style = theme[AppMenuStyles.MiddleArea];

			_appButtonPanel.Style = null;

			_leftPane.Style = theme[AppMenuStyles.LeftPane];

			foreach (Element elem in _leftPane.Children)
			{
				XRibbonElement element = elem as XRibbonElement;
				if (element != null)
					element.ApplyTheme(theme);
			}

			_rightPane.Style = theme[AppMenuStyles.RightPane];

			foreach (Element elem in _rightPane.Children)
			{
				XRibbonListItem item = elem as XRibbonListItem;
				if (item != null)
					item.ApplyTheme(theme);
			}

			_bottomPanel.Style = theme[AppMenuStyles.BottomArea];
			_bottomPane.Style = theme[AppMenuStyles.BottomPane];
			foreach (Element elem in _bottomPane.Children)
			{
				XRibbonElement element = elem as XRibbonElement;
				if (element != null)
					element.ApplyTheme(theme);
			}

			int height;

			// Releases a previously owned image before either branch assigns a new one.
			if (_disposeImage)
			{
				_imageElement.Image.Dispose();
				_disposeImage = false;
			}

			// The Win7 look uses a fixed 23-pixel scaled button height. The top strip is that
			// height plus the padding chosen below.
			if (_appMenu.ActualWin7Look)
			{
				src = theme[AppMenuStyles.TopArea];
				clone = src.Clone();

				XRibbon ribbon = _appMenu.XRibbon;
				if (ribbon != null)
				{
					if (ribbon.Ribbon.HideTabHeaderRow && RibbonUtil.Is2007Style(ribbon.VisualStyle))
					{
						// A bottom padding of 2 is used when the tab header row is hidden with a
						// 2007 visual style; otherwise it is 1.
						clone.Padding = Util.ThickScale(1, 1, 0, 2);
					}
					else
					{
						clone.Padding = Util.ThickScale(1, 1, 0, 1);
					}
				}

				height = Util.Scale(23);
				_topPanel.Height = height + clone.Padding.Height;
				_topPanel.Style = clone;

				src = theme[RibbonStyles.App7MenuPressedButton];
				src = RibbonUtil.CustomizeStyle(src, _appMenu.RibbonItem, true, false, false);
				// The pressed back image comes from the menu's colored-button setting, customized
				// with the menu item's own style.
				src.BackImage = ThemeImages.GetColoredAppButton(_appMenu.ColoredButton, AppButtonState.Pressed);
				_appButtonElement.Style = src;
				_appButtonElement.Height = height;
				_appButtonElement.Width = -1;
				if (_appMenu.DisposeSmallImage)
				{
					_imageElement.Image = (Image)_appMenu.Image.Clone();
					_disposeImage = true;
				}
				else
				{
					_imageElement.Image = _appMenu.Image;
				}
				_imageElement.Visible = _imageElement.Image != null;
				_imageElement.Style = null;
				_imageElement.Height = -1;
				_imageElement.Width = -1;

				_textElement.AeroMode = false;
				_textElement.Text = _appMenu.Text;

				if (_textElement.Text.Length == 0)
				{
					_textElement.Visible = false;
				}
				else
				{
					src = theme[RibbonStyles.Content];
					clone = src.Clone();
					// Text is shown at a fixed 20 scaled pixels high; font padding is turned on
					// only when the menu asks for it.
					_textElement.Height = Util.Scale(20);
					if (_appMenu.HasFontPadding)
					{
						clone.FontPadding = true;
					}
					_textElement.Style = clone;

					// Aero Glass special case
					if (((XRibbonAppMenu)OwnerDropDown).IsOnAero)
					{
						_textElement.AeroMode = true;
					}
					
					_textElement.Visible = true;
				}

				_arrowElement.Image = theme.App7DropDownArrow;
				_arrowElement.Visible = true;
			}
			else
			{
				src = theme[AppMenuStyles.TopArea];
				clone = src.Clone();
				// Without the Win7 look, the top strip and button sizes come from the theme's back
				// image dimensions.
				clone.Padding = new Thickness(1, 0, 0, 0);
				_topPanel.Style = clone;
				_topPanel.Height = Util.Scale(src.BackImage.Height);

				src = theme[AppMenuStyles.AppButton];
				_appButtonElement.Style = src;
				Size buttonSz = Util.SizeScale(src.BackImage.Width, src.BackImage.Height);
				_appButtonElement.Size = buttonSz;
				// The deflated button size is what remains inside the style's insets and becomes
				// the image element's size.
				buttonSz = src.Deflate(buttonSz);

				Image image = _appMenu.Image;
				if (image != null)
				{
					// Height of the bottom slice to show. If Util.Scale returns 8 and 1 unchanged
					// and the image is 32 high, the slice is (24 >> 1) + 1 = 13 rows.
					height = ((image.Height - Util.Scale(8)) >> 1) + Util.Scale(1);// Half of image
					Bitmap bitmap = new Bitmap(image.Width, height);
					Graphics graphics = Graphics.FromImage(bitmap);
					Rectangle rect = new Rectangle(0, 0, image.Width, height);
					// The source rectangle starts at image.Height - height, so the bitmap holds
					// the bottom rows of the menu image.
					graphics.DrawImage(image, rect, 0, image.Height - height,
						image.Width, height, System.Drawing.GraphicsUnit.Pixel);
					graphics.Dispose();
					// The new bitmap belongs to the pane, so it is flagged for disposal on the
					// next styling pass.
					_disposeImage = true;
					_imageElement.Image = bitmap;
					_imageElement.Size = buttonSz;
					_imageElement.Style = theme[AppMenuStyles.AppButtonImage];
					_imageElement.Visible = true;
				}
				else
				{
					_imageElement.Image = null;
					_imageElement.Visible = false;
				}
				_textElement.Visible = false;
				_arrowElement.Visible = false;
			}

			// The separator and border widths follow the width of each theme back image.
			src = theme[AppMenuStyles.PanelSeparator];
			_panelSeparator.Width = src.BackImage.Width;
			_panelSeparator.Style = src;

			src = theme[AppMenuStyles.LeftBorder];
			_leftBorder.Width = src.BackImage.Width;
			_leftBorder.Style = src;

			src = theme[AppMenuStyles.RightBorder];
			_rightBorder.Width = src.BackImage.Width;
			_rightBorder.Style = src;
		}
		#endregion

		/// <summary>
		/// On a dirty pass the first step is choosing the right-hand content. A selected tab moves
		/// its control host into _rightElementPane and hides _rightPane. If several are selected,
		/// the last one processed wins.
		/// </summary>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				bool foundTab = false;
				foreach (Element elem in _leftPane.Children)
				{
					if (elem is XRibbonAppMenuTab)
					{
						XRibbonAppMenuTab appMenuTab = elem as XRibbonAppMenuTab;
						if (appMenuTab.Selected)
						{
							foundTab = true;
							// The pane is cleared first so only the current tab's control element
							// occupies the fill slot.
							_rightElementPane.Children.Clear();
							_rightElementPane.AddChild(appMenuTab.ControlHostElement, DockStyle.Fill);
							_rightPane.Visible = false;
							_rightElementPane.Visible = true;
							_rightElementPane.Height = -1;
							_rightElementPane.Width = -1;
							if (!IsFullSize)
							{
								// Drop-down mode: the middle area takes the tallest of the three
								// panes. For example, heights of 200, 150 and 260 give 260.
								int paneHeight = _leftPane.Height > _rightPane.Height ? _leftPane.Height : _rightPane.Height;
								paneHeight = _rightElementPane.Height > paneHeight ? _rightElementPane.Height : paneHeight;
								_middlePanel.Height = paneHeight;
							}
							else
							{
								// handle vertical size
								if (appMenuTab.Control != null && appMenuTab.Control.MinimumSize.Height > _leftPane.Height)
								{
									_rightElementPane.Height = appMenuTab.Control.MinimumSize.Height;
								}
								else
								{
									_rightElementPane.Height = _leftPane.Height;
								}
								// handle horizontal size
								if (appMenuTab.Control != null && appMenuTab.Control.MinimumSize.Width > 0)
								{
									_middlePanel.ScrollBars = ScrollBars.Both;
									_rightElementPane.Width = appMenuTab.Control.MinimumSize.Width;
								}
								else
								{
									_middlePanel.ScrollBars = ScrollBars.Vertical;
									_rightElementPane.Width = -1;
								}
							}
						}
					}
				}
				// With no selected tab the recent-items pane is shown again.
				if (!foundTab)
				{
					_rightElementPane.Visible = false;
					_rightPane.Visible = true;
				}
			}

			// Whole-form mode skips base.Layout. When auto-sized, the pane takes the host
			// control's client size, ignoring zero dimensions, and then lays out its children.
			if (IsFullSize)
			{
				if (IsDirty)
				{
					// get bounds
					if (AutoSize && HostControl != null && Parent != null)
					{
						Rectangle r = HostControl.ClientRectangle;
						if (AutoWidth && Width != r.Width && r.Width != 0)
						{
							Width = r.Width;
						}
						if (AutoHeight && Height != r.Height && r.Height != 0)
						{
							Height = r.Height;
						}
					}
					LayoutChildren(g);

					// Required for CollapseToSmall mode.
					base.SetDirty(false);
				}
			}
			else
			{
				base.Layout(g);
			}
		}

		/// <summary>
		/// Whole-form arrangement: the top strip gets its own height, capped by the content height,
		/// and the middle area gets the rest. Content 600 high with a 40-pixel strip leaves 560 for
		/// the middle area, starting 40 lower.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			if (IsFullSize)
			{
				Size maxSize = new Size(Width, Height);
				// Determine the size of the content rectangle.
				SizeToContent(g, false, maxSize);

				// Position the content.
				Rectangle rcContent = ContentBounds;
				if (_topPanel.IsVisible)
				{
					_appButtonElement.Visible = true;
					_buttonTopSeparator.Visible = true;
					_topPanel.Layout(g);
					Rectangle rcPane = rcContent;
					int height = Math.Min(_topPanel.Height, rcContent.Height);
					_ = Math.Min(_topPanel.Width, rcContent.Width);
					rcPane.Height = height;
					rcContent.Y += height;
					rcContent.Height -= height;
					_topPanel.SetBounds(g, rcPane);
				}

				if (_middlePanel.Visible)
				{
					_middlePanel.SetBounds(g, rcContent);
					_middlePanel.Layout(g);
				}

				// move captions
				{
					// The button column above the middle area is made as wide as the left pane so
					// the button lines up with the pane below it.
					_appButtonElement.Width =
						_buttonTopSeparator.Width =
						_topAppButtonPanel.Width =
						_leftPane.Width;

					// With the middle area scrolled horizontally, the column width is adjusted by
					// the scroll X and clamped at zero. With a left pane 200 wide, an X of -50
					// gives 150, and -250 gives 0.
					if (_middlePanel.ScrollablePanel.ScrollPosition.X != 0)
					{	// app button element width should be stretched to fit the scrollable panel scroll pos
						int width = _appButtonElement.Width + _middlePanel.ScrollablePanel.ScrollPosition.X;
						_appButtonElement.Width = width > 0 ? width : 0;
						_buttonTopSeparator.Width =
						_topAppButtonPanel.Width =
						_appButtonElement.Width;
					}
					if (_captionPanel.Visible)
					{
						_captionPanel.Height = _topPanel.Height;
						// The caption fills the top strip's height and the width left after the
						// button column.
						_captionPanel.Width = _topPanel.Width - _topAppButtonPanel.Width;
					}
				}

				// Layout the top pane (panes set together not to be separated)
				// After possibly captions width changes
				_topPanel.Layout(g);
				return;
			}

			base.LayoutChildren(g);
		}

		protected override void OnRightToLeftChanged()
		{
			base.OnRightToLeftChanged();
		}

		/// <summary>
		/// Handler for the button inside the pane, attached in the constructor.
		/// </summary>
		private void _appButtonElement_Click(object sender, EventArgs e)
		{
			_appMenu.IsDroppedDown = false;
			_appMenu.TestForDoubleClick();
		}

		/// <summary>
		/// Visibility for drop-down mode: borders, separator, bottom strip and text shown;
		/// whole-form parts such as caption, window buttons and separators hidden.
		/// </summary>
		private void ResetLayout()
		{
			_bottomPanel.Visible = true;
			_buttonTopSeparator.Visible = false;
			_buttonBottomSeparator.Visible = false;
			_arrowElement.Visible = false;
			_textElement.Visible = true;
			_leftBorder.Visible = true;
			_panelSeparator.Visible = true;
			_rightBorder.Visible = true;
			_captionPanel.Visible = false;
			_windowButtons.Visible = false;
		}

		/// <summary>
		/// Visibility for whole-form mode, the reverse of ResetLayout. The bottom strip and borders
		/// are hidden, and the back arrow replaces the image and text.
		/// </summary>
		private void FullSizeLayout()
		{
			_buttonTopSeparator.Visible = true;
			_bottomPanel.Visible = false;
			_buttonBottomSeparator.Visible = true;
			_leftBorder.Visible = false;
			_panelSeparator.Visible = false;
			_arrowElement.Visible = true;
			_textElement.Visible = false;
			_imageElement.Visible = false;
			_rightBorder.Visible = false;

			// Each separator is half the menu height, placing space above and below the button in
			// the left column.
			_buttonTopSeparator.Height = _appMenu.Height / 2;
			_buttonBottomSeparator.Height = _appMenu.Height / 2;
			// The arrow image is cloned before any flip so the shared image is not changed; it is
			// mirrored horizontally for right-to-left.
			Image img = (Image)ImageUtil.AppMenuBackArrow.Clone();
			if (RightToLeft)
			{
				img.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			_arrowElement.Image = img;

			_appButtonElement.Height = -1;
			_topPanel.Height = -1;

			// The caption and window buttons appear only on a ribbon form, and the window buttons
			// copy the help, minimize, maximize and close state of that form.
			C1RibbonForm form = (C1RibbonForm)_appMenu.XRibbon.Ribbon.RibbonForm;
			if (form != null)
			{
				_captionPanel.Visible = true;
				_windowButtons.Visible = true;
				_windowButtons.UpdateButtonState(
					form.HelpButton,
					form.MinimizeButton.Visible,
					form.MinimizeButton.Enabled,
					form.MaximizeButton.Visible,
					form.MaximizeButton.Enabled,
					form.CloseButton.Visible,
					form.CloseButton.Enabled);
			}
		}

		/// <summary>
		/// Column panel reported to accessibility as a named pane with no value, state or default
		/// action; its children are the accessible items of its elements.
		/// </summary>
		class AppMenuInnerPane : ColumnPanel, IRibbonAccessibleElement
		{
			private string _name;
			private ElementAccessibleObject _accObject;

			internal AppMenuInnerPane(string name)
			{
				_name = name;
			}

			#region IRibbonAccessibleElement Members

			Element IRibbonAccessibleElement.Element
			{
				get { return this; }
			}

			AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
					// The accessible object is created on first request and reused afterwards.
					if (_accObject == null)
					{
						_accObject = new ElementAccessibleObject(this);
					}

					return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role
			{
				get { return AccessibleRole.Pane; }
			}

			string IRibbonAccessibleElement.Name
			{
				get { return _name; }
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

			ArrayList IRibbonAccessibleElement.Children
			{
				get
				{
					// The list is built fresh on every call, so it reflects the pane's current
					// children.
					ArrayList list = new ArrayList();
					RibbonUtil.EnumAccItems(list, Children);
					return list;
				}
			}

			string IRibbonAccessibleElement.DefaultAction
			{
				get { return string.Empty; }
			}

			void IRibbonAccessibleElement.DoDefaultAction()
			{ }

			void IRibbonAccessibleElement.Focus()
			{ }

			#endregion

		}

	}
}
#pragma warning restore 1591
