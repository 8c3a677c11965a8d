/*
 * Implements a ribbon gallery that is drawn either expanded (an inline grid of items scrolled by a
 * column of up, down and drop-down buttons) or collapsed (a single drop-down button with an image
 * and a label). In menus, the application sub-menu, the status bar, tool bars and the QAT it uses
 * other button layouts. SetExpanded swaps between the two element trees, and UpdateGroupSizing
 * decides which tree a given group sizing gets. ApplyStyleSet or ApplyTheme then restyle every
 * part for the current host. The one FlowPanel of items moves into the popup pane in
 * HookupDropDown and back in UnhookDropDown, and the inline scroll position is saved before the
 * popup and restored after it. Small and large images come from the source, are resized to 16 or
 * 32 scaled pixels when needed, and are disposed only when this class created the resized copy.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Ribbon-side element of a gallery: owns the item panel, the inline scroll machinery, the
    /// collapsed button parts and the image copies it resizes, and switches them between expanded
    /// and collapsed layouts as group sizing changes.
    /// </summary>
    internal class XRibbonGallery : XRibbonDropDownBase
	{
        /// <summary>
        /// Root of the expanded layout: the button column docked right and the item panel filling
        /// the rest; it becomes the only child of this element when expanded.
        /// </summary>
        private DockPanel _dockPanelExp;
        /// <summary>
        /// Padded column that wraps the inline scroll panel inside the expanded layout.
        /// </summary>
        private ColumnPanel _panel;
        /// <summary>
        /// Right-hand column of the expanded layout; SetExpanded fills it with the scroll bar and
        /// the drop-down button, and empties it when collapsing.
        /// </summary>
        private ColumnPanel _scrollBarPanel;
        private ScrollBarElement _scrollBar;
        /// <summary>
        /// Inline viewport for the items; its ScrollPosition.Y is zero or negative and is kept
        /// equal to the negated scroll bar value.
        /// </summary>
        private ScrollablePanel _scrollPanel;
        /// <summary>
        /// The item panel shared by the inline view and the popup pane; it is the content of
        /// exactly one of the two scroll panels at a time.
        /// </summary>
        private FlowPanel _gallery;
        private DockPanel _dockPanel;
        /// <summary>
        /// Menu-mode cells; they stay null until SetupMenuItemMode, SetupAppSubMenuItemMode or
        /// SetupStatusBarItemMode creates them.
        /// </summary>
        private RowPanel _imageCell;
        private RowPanel _textCell;
        private RowPanel _descriptionCell;
        private ParagraphElement _descriptionElement;
        private RowPanel _arrowCell;
        private ImageElement _imageElement;
        /// <summary>
        /// Holds the label, or its first wrapped line; _text2Element holds the second line, or the
        /// whole label in super-image mode.
        /// </summary>
        private AeroTextElement _textElement;
        private TextElement _text2Element;
        private ImageElement _arrowElement;
        /// <summary>
        /// Second row of the collapsed button: the second text line followed by the drop-down
        /// arrow.
        /// </summary>
        private RowPanel _bottomCell;
        /// <summary>
        /// Current display images; when DisposeSmallImage or DisposeLargeImage is set, the image is
        /// a resized copy made here and must be disposed here.
        /// </summary>
        private Image _smallImage;
        private Image _largeImage;
        /// <summary>
        /// Stored value of TextImageRelation; collapsed group layouts treat Overlay differently
        /// from the other values.
        /// </summary>
        private TextImageRelation _textImageRelation;
        private bool _verticalLayout;

        private XRibbonGalleryPane _pane;
        private XRibbonGalleryItem _selectedItem;

        private Size _itemSize = RibbonConst.Gallery_DefaultItemSize;
        private Size _itemSpacing = RibbonConst.Gallery_DefaultItemSpacing;
        /// <summary>
        /// Number of item columns visible inline; AdjustItemSize derives the width of the panel
        /// from it.
        /// </summary>
        private int _visibleItems = 3;

        /// <summary>
        /// Last item announced through RaiseHighlightedItemChanged, so that repeated hot
        /// notifications for the same item raise the event only once.
        /// </summary>
        private RibbonGalleryItem _prevHot;
        /// <summary>
        /// Description text last put into _descriptionElement; the paragraph is rebuilt only when
        /// Description differs from it.
        /// </summary>
        private string _lastDescription = string.Empty;
        /// <summary>
        /// Full label text as set through Text, never split by wrapping.
        /// </summary>
        private string _text = string.Empty;

        private DummyUpDownButton _dummyUpButton;
        private DummyUpDownButton _dummyDownButton;
        /// <summary>
        /// Inline scroll position and selection captured in HookupDropDown, so that closing or
        /// cancelling the popup can restore the inline view.
        /// </summary>
        private Point _savedScrollPosition = Point.Empty;
        private XRibbonGalleryItem _savedSelectedItem;

        /// <summary>
        /// When true, the next expanded Layout scrolls the selected item into view and then clears
        /// this flag.
        /// </summary>
        private bool _firstLayout = true;
        private bool _canAppearExpanded = true;
        /// <summary>
        /// Starts true, but Initialize always calls SetExpanded(false), so every gallery begins
        /// collapsed until group sizing expands it.
        /// </summary>
        private bool _isExpanded = true;

        internal XRibbonGallery(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        #region Initialization/Finalization

        /// <summary>
        /// Builds both layouts once: the expanded tree (scroll bar column plus item panel) and the
        /// collapsed parts (image, text, second text and arrow), then starts in collapsed mode.
        /// </summary>
        protected override void Initialize()
        {
            // Created before base.Initialize, so _gallery is already non-null for anything reached
            // during the base initialization.
            _gallery = new GalleryFlowPanel(this);

            base.Initialize();

            _dockPanelExp = new DockPanel();
                _scrollBarPanel = new ColumnPanel();
                    _scrollBar = new ScrollBarElement();
                        _scrollBar.Orientation = System.Windows.Forms.Orientation.Vertical;
                        // Only the line-up and line-down buttons remain visible, so the bar works
                        // as a pair of row-step buttons with no thumb or page area.
                        _scrollBar.Thumb.Visible = false;
                        _scrollBar.PageDownButton.Visible = false;
                        _scrollBar.PageUpButton.Visible = false;
                        _scrollBar.ButtonSize = Util.Scale(21);
                        // Clicks on the line buttons change Value, and the handler turns that
                        // value into the inline scroll position.
                        _scrollBar.ValueChanged += new EventHandler(this._scrollBar_ValueChanged);
                _dockPanelExp.AddChild(_scrollBarPanel, DockStyle.Right);
                _scrollPanel = new NoWheelScrollablePanel();
                    _scrollPanel.ContentElement = _gallery;
                    _scrollPanel.SmoothScrolling = true;
                    // Initial height only; UpdateGroupSizing and the AdjustScrollBar overloads
                    // later size the panel and the items.
                    _scrollPanel.Height = Util.Scale(60);
                /*scrollPanel*/
                _panel = new ColumnPanel();
                    _panel.Style = new Style();
                        _panel.Style.Padding = new Thickness(2, 2, 1, 0); 
                    /*panelStyle*/
                    _panel.Children.Add(_scrollPanel);
                /*panel*/
                _dockPanelExp.AddChild(_panel, DockStyle.Fill);

            _imageElement = new ImageElement();
                _imageElement.Visible = false;

            _textElement = new AeroTextElement(null);

            _arrowElement = new ImageElement();

            _text2Element = new TextElement();

            _bottomCell = new RowPanel();
                _bottomCell.Children.Add(_text2Element);
                _bottomCell.Children.Add(_arrowElement);

            // The collapsed tree is attached first; UpdateGroupSizing switches to the expanded
            // tree when the sizing and CanAppearExpanded allow it.
            SetExpanded(false);
        }

        /// <summary>
        /// Releases only the images this element created by resizing; each flag is cleared first so
        /// the image cannot be disposed twice.
        /// </summary>
        internal override void Dispose()
        {
            // Old images must be disposed
            if (this.DisposeSmallImage)
            {
                this.DisposeSmallImage = false;
                _smallImage.Dispose();
                _smallImage = null;
            }
            if (this.DisposeLargeImage)
            {
                this.DisposeLargeImage = false;
                _largeImage.Dispose();
                _largeImage = null;
            }

            base.Dispose();
        }

        #endregion

        #region Properties

		internal override bool CanBeAddedToQat
        {
			get { return true; }
        }

        internal override bool StickPopupToSideBorder
        {
            // Menu hosts keep the popup aligned to the side border of the menu.
            get { return this.IsMenuItem || this.IsAppSubMenuItem; }
        }

		internal override bool SupportsImageProperty()
		{
			return true;
		}

		internal override bool SupportsLargeImage()
		{
			return true;
		}

		/// <summary>
		/// Expanded galleries put the key tip near the left edge, centred vertically on the bottom
		/// edge. For example, rc.X = 10, rc.Bottom = 100 and a tip 16 high give (18, 92). Collapsed
		/// galleries use the base placement.
		/// </summary>
		internal override Point GetKeyTipLocation(Size size, Rectangle rc)
		{
			if (!_isExpanded)
				return base.GetKeyTipLocation(size, rc);

			// close to top left corner
			int x = rc.X + 8;

			int y = rc.Bottom - size.Height / 2;

			return new Point(x, y);
		}

		/// <summary>
		/// Key tips come from the pane's extra items, so the drop-down pane must already exist
		/// through CreateDropDownPane.
		/// </summary>
		internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
		{
			RibbonUtil.EnumKeyTipElements(list, _pane.GetElements(ItemListType.ExtraItems));
		}

		#region Accessibility

		/// <summary>
		/// Collapsed, the gallery presents itself as a drop-down grid button; expanded, it presents
		/// itself as a group that contains the item list and buttons.
		/// </summary>
		protected override AccessibleRole AccRole
		{
			get
			{
                if (!_isExpanded)
                    return AccessibleRole.ButtonDropDownGrid;

                return AccessibleRole.Grouping;
			}
		}

		protected override string AccName
		{
			get
			{
                string text = this.Text;
                // An empty label falls back to the base name; otherwise the hot-key prefix is
                // removed from the label.
                text = (text.Length > 0) ? Util.RemoveHotKeyPrefix(text) : base.AccName;
                return text;
			}
		}

		protected override string AccValue
		{
			get
			{
				// The accessible value is the selected index of the ribbon item, so -1 is reported
				// when nothing is selected.
				return ((RibbonGallery)this.RibbonItem).SelectedIndex.ToString();
			}

			set
			{
				// Setting is ignored when disabled or hidden, unless the item is auto-hidden; a
				// value that is not an integer is ignored too.
				if (IsEnabled && (this.IsVisible || AutoHidden))
				{
					int index;
					if (int.TryParse(value, out index))
					{
						((RibbonGallery)RibbonItem).SelectedIndex = index;
					}
				}
			}
		}

		/// <summary>
		/// Expanded galleries show their items inline, so the HasPopup bit is removed from the base
		/// state.
		/// </summary>
		protected override AccessibleStates AccState
		{
			get
			{
				AccessibleStates state = base.AccState;

                if (_isExpanded)
					state &= ~AccessibleStates.HasPopup;

				return state;
			}
		}

		protected override ArrayList AccChildren
		{
			get
			{
                if (_isExpanded)
				{
                    ArrayList list = new ArrayList { _gallery };

					if (_dummyUpButton == null)
					{
                        _dummyUpButton = new DummyUpDownButton(_scrollBar.LineUpButton, "Row Up");
                        _dummyDownButton = new DummyUpDownButton(_scrollBar.LineDownButton, "Row Down");
					}
					list.Add(_dummyUpButton);
					list.Add(_dummyDownButton);

					list.Add(this.DropDownButton);
					return list;
				}

                return base.AccChildren;
			}
		}

		protected override string AccDefaultAction
		{
			get
			{
				if (_isExpanded)
					return string.Empty;
				else
					return "Open";
			}
		}

		/// <summary>
		/// Only a collapsed, enabled and visible gallery opens its drop-down; expanded galleries
		/// have no default action.
		/// </summary>
		protected override void DoAccDefaultAction()
		{
			if (!_isExpanded)
			{
				if (IsEnabled && IsVisible)
					ClickDropDown();
			}
		}

		#endregion

        internal bool IsExpanded
        {
            get { return _isExpanded; }
        }

		/// <summary>
		/// Changing the value relayouts the control, so that the next group sizing can expand or
		/// collapse the gallery.
		/// </summary>
		internal bool CanAppearExpanded
		{
			get { return _canAppearExpanded; }
			set
			{
				if (_canAppearExpanded != value)
				{
					_canAppearExpanded = value;
					UpdateControlLayout();
				}
			}
		}

		/// <summary>
		/// Stores the full label and routes it to the element that displays it in the current mode.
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
                    // In super-image mode only the second text element shows the label; otherwise
                    // the label goes to the first element, the second is cleared, and wrapping is
                    // requested again for vertical layouts.
                    if (SuperImageMode)
                        _text2Element.Text = value;
                    else
                    {
                        _textElement.Text = value;
                        _text2Element.Text = string.Empty;
                        RewrapText();
                    }
                    // Collapsed sizes depend on the text, so the control is laid out again;
                    // expanded layouts do not show this text.
                    if (!_isExpanded)
                        UpdateControlLayout();
				}
			}
		}

		internal Image Image
		{
			get { return _imageElement.Image; }
			set 
			{
				_imageElement.Image = value;
				// The image element stays visible in menu hosts even with no image; elsewhere it
				// is hidden when the image is null.
				_imageElement.Visible = (value != null || this.IsHostedInMenu);
			}
		}

		internal RowPanel ImageCell
		{
			get { return _imageCell; }
		}

		internal Image SmallImage
		{
			get { return _smallImage; }
		}

		internal Image LargeImage
		{
			get { return _largeImage; }
		}

		internal override TextImageRelation TextImageRelation
		{
			get
			{
				return _textImageRelation;
			}
			set
			{
				// Only a collapsed gallery in a group lays out text against the image, so only
				// then is the sizing recomputed and the control relaid out.
				if (_textImageRelation != value)
				{
					_textImageRelation = value;
					if (!_isExpanded && IsHostedInGroup)
					{
						UpdateGroupSizing(this.GroupSizing);
						UpdateControlLayout();
					}
				}
			}
		}

		/// <summary>
		/// Vertical layout puts the text under a large image and allows the label to wrap onto two
		/// lines.
		/// </summary>
		internal override bool VerticalLayout
		{
			get
			{
				return _verticalLayout;
			}
			set
			{
				if (this.VerticalLayout != value)
				{
					// Turning it off first restores any wrapped text, then lays the drop-down
					// button out horizontally when collapsed.
					if (value == false)
					{
						UnwrapText();
						if (!_isExpanded)
							this.DropDownButton.Orientation = System.Windows.Forms.Orientation.Horizontal;
						_verticalLayout = false;
					}
					else
					{
						// Turning it on is accepted only for an initialized item hosted in a
						// group; otherwise the request is ignored and the property stays false.
						// Wrapping itself is deferred to the next Layout or Render.
						if (!this.RibbonItem.Initializing && IsHostedInGroup)
						{
							NeedWrapText = true;
							if (!_isExpanded)
								this.DropDownButton.Orientation = System.Windows.Forms.Orientation.Vertical;
							_verticalLayout = true;
						}
					}
				}
			}
		}

		internal Size ItemSize
		{
			get
			{
				return _itemSize;
			}
			// No equality check, so assigning the same size still resizes the items, recomputes
			// the scroll range and re-scrolls to the selection when expanded.
			set
			{
				_itemSize = value;
                if (_isExpanded)
                {
                    // Custom-style controls use the style-set path; theme-based controls use the
                    // theme path, which also re-themes every item.
                    if (this.CustomStyle)
                        AdjustScrollBar();
                    else
                        AdjustScrollBar(null);
                    ScrollToSelectedItem();
                    UpdateControlLayout();
                }
			}
		}

		internal Size ItemSpacing
		{
			get
			{
				return _itemSpacing;
			}
			set
			{
                if (_itemSpacing != value)
                {
				    _itemSpacing = value;

				    // Expanded galleries re-theme, so the new spacing reaches the panel's
				    // ChildSpacing and the scroll range.
				    if (_isExpanded)
                        ReapplyTheme();
				}
			}
		}

		internal int VisibleItems
		{
			get
			{
				return _visibleItems;
			}
			set
			{
                if (_visibleItems != value)
                {
    				_visibleItems = value;

                    if (_isExpanded)
                    {
                        // Column count changes the panel width, which changes the number of rows
                        // and therefore the scroll range.
                        if (this.CustomStyle)
                            AdjustScrollBar();
                        else
                            AdjustScrollBar(null);
                        ScrollToSelectedItem();
                        UpdateControlLayout();
                    }
                }
			}
		}

		/// <summary>
		/// Moves the selected look from the old item to the new one; items whose Parent is not
		/// _gallery are not touched.
		/// </summary>
		internal XRibbonGalleryItem SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				if (_selectedItem != value)
				{
                    IRibbonControl control = RibbonItem.RibbonControl;
                    // Without a control, or with a custom-style control, selection is shown
                    // through SetSelected; otherwise the item is re-themed with its selected flag
                    // on or off.
                    if (control == null || control.CustomStyle)
                    {
                        // Deselect previous item
                        if (_selectedItem != null && _selectedItem.Parent == _gallery)
                            _selectedItem.SetSelected(false);

                        _selectedItem = value;

                        // Select new item
                        if (_selectedItem != null && _selectedItem.Parent == _gallery)
                            _selectedItem.SetSelected(true);
                    }
                    else
                    {
                        // Unapply highlighting from previous item
                        if (_selectedItem != null && _selectedItem.Parent == _gallery)
                            _selectedItem.ApplyThemeInner(control.Theme, false, false);

                        _selectedItem = value;

                        // Apply highlighting to new item
                        if (_selectedItem != null && _selectedItem.Parent == _gallery)
                            _selectedItem.ApplyThemeInner(control.Theme, true, false);
                    }
				}
            }
		}

		/// <summary>
		/// -1 clears the selection; any other index must address a child of _gallery. Labels count
		/// as children, so an index that lands on a label selects null.
		/// </summary>
		internal void SetSelectedIndex(int index)
		{
			if (index == -1)
			{
				this.SelectedItem = null;
			}
			else
			{
				if (index < 0 || index >= _gallery.Children.Count)
					throw new System.ArgumentOutOfRangeException();

				this.SelectedItem = _gallery.Children[index] as XRibbonGalleryItem;
			}

            // Expanded galleries scroll at once when the host is visible; otherwise scrolling
            // waits for the next Layout through FirstLayout.
            if (_isExpanded)
            {
                Control control = HostControl;
                if (control != null && control.Visible)
                    ScrollToSelectedItem();
                else
                    this.FirstLayout = true;
            }
		}

		internal FlowPanel GalleryPanel
		{
			get
			{
				return _gallery;
			}
		}

		internal ElementList GetElements(ItemListType listType)
		{
			return _pane.GetElements(listType);
		}

		/// <summary>
		/// Scrolls through XRibbonPane to make owned SelectedItem visible.
		/// </summary>
		internal void ScrollToSelectedItem()
		{
			// A selected item with pending layout has no reliable bounds yet, so the scroll is
			// deferred to the next Layout, which calls this method again.
			if (_selectedItem != null && _selectedItem.IsDirty)
			{
                // need to layout gallery before scrolling, otherwise can scroll to wrong position 
                _firstLayout = true;    
				return;
			}

            // Smooth scrolling is turned off around the jump so that the position lands at once
            // and the scroll bar value read from it is final.
            _scrollPanel.SmoothScrolling = false;
            if (_selectedItem != null)
                _scrollPanel.ScrollIntoView(_selectedItem);
            else
                _scrollPanel.ScrollPosition = System.Drawing.Point.Empty;
            // The scroll bar stores the offset as a positive value; the panel stores it as a
            // negative Y.
            _scrollBar.Value = -_scrollPanel.ScrollPosition.Y;
            _scrollPanel.SmoothScrolling = true;

            UpdateScrollButtons();
		}

		internal bool FirstLayout
		{
			get { return _firstLayout; }
			set { _firstLayout = value; }
		}

        /// <summary>
        /// Raises the gallery's highlighted-item event when an item becomes hot, and raises it with
        /// null only when the pointer has left every item of this gallery.
        /// </summary>
        internal void RaiseHighlightedItemChanged(RibbonGalleryItem item)
        {
            RibbonGallery ribGallery = this.RibbonItem as RibbonGallery;

            if (ribGallery != null)
            {
                // An item that has just turned not hot does not clear the highlight while the
                // view's hovered element is another item or item button inside this gallery,
                // because that item will report itself.
                if (!item.XRibbonGalleryItem.IsHot)
                {
					bool hot = false;
					C1.Framework.XView view = this.HostControl as C1.Framework.XView;
					if (view != null)
					{
                        if (view.HoveredElement is XRibbonGalleryItem || view.HoveredElement is XRibbonGalleryItem.RibbonGalleryButtonElement)
                        {
                            if (view.HoveredElement.GetParentOfType(typeof(XRibbonGallery)) == this)
                                hot = true;
                        }
					}
					
                    // leaving item => forget it
                    if (!hot)
                    {
                        _prevHot = null;
                        ribGallery.RaiseHighlightedItemChanged(null);
                    }
                }
				else if (_prevHot != item)
                {
                    // entering item
                    _prevHot = item;
                    ribGallery.RaiseHighlightedItemChanged(item);
                }
            }
        }

        internal override string GetItemKeyLabel()
        {
            return this.Text;
        }

		/// <summary>
		/// Keeps the pane, since key tips, GetElements and the hook and unhook steps all reach the
		/// popup through it.
		/// </summary>
		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			_pane = new XRibbonGalleryPane(this);
			return _pane;
		}

        /// <summary>
        /// Moves the item panel from the inline scroll panel into the popup pane. The inline scroll
        /// position and selection are saved first so that close and cancel can restore them.
        /// </summary>
        protected override void HookupDropDown()
        {
            _scrollPanel.Children.Clear();

            _pane.ScrollBarPanel.ContentElement = _gallery;

            _savedScrollPosition = _scrollPanel.ScrollPosition;
            _savedSelectedItem = this.SelectedItem;
            // The popup highlights the current selection, or shows no selection when none is set.
            GalleryPopupForm form = (GalleryPopupForm)PopupForm;
            if (_savedSelectedItem != null)
                form.SelectedItem = _savedSelectedItem;
            else
                form.DeselectCurrentItem();

            base.HookupDropDown();
        }

        /// <summary>
        /// The base unhook runs first; afterwards the item panel is detached from the pane and put
        /// back as the inline content.
        /// </summary>
        protected override void UnhookDropDown()
        {
            base.UnhookDropDown();

            _pane.ScrollBarPanel.ScrollablePanel.Children.Clear();
            _scrollPanel.ContentElement = _gallery;

            // Items are resized back to ItemSize and the inline range is recomputed, then the
            // inline panel is laid out when a host exists.
            if (_isExpanded)
            {
                if (this.CustomStyle)
				    AdjustScrollBar();
                else
                    AdjustScrollBar(null);
                if (HostControl != null)
                    _scrollPanel.Layout();
            }
        }

		internal override BasePopupForm CreatePopupForm()
		{
			return new GalleryPopupForm(this);
		}

		/// <summary>
		/// Reloads the small image from the source and picks the one the current host should show.
		/// Returns true in custom mode, or when the small image appeared or disappeared; returns
		/// false when only its content changed.
		/// </summary>
		internal override bool UpdateSmallImage()
		{
			if (this.CustomMode)
				return true;

			Image oldImage = _smallImage;

			// An owned copy is disposed before reloading; oldImage still holds the reference, so
			// the null comparison below still sees the earlier state.
			if (this.DisposeSmallImage)
			{
				this.DisposeSmallImage = false;
				oldImage.Dispose();
				_smallImage = null;
			}
			_smallImage = this.GetSourceSmallImage(null, StyleImagePalette.RibbonItem);

			if ((oldImage != null) ^ (_smallImage != null))
				return true;

			// In a collapsed group the small image is shown when there is no large image, or when
			// both exist and the MediumToCG bit is set. LargeImageOnly clears that bit's effect.
			if (this.IsHostedInGroup)
			{
				if (!_isExpanded)
				{
					bool showLargeImage = ((this.GroupSizing & GroupSizing.MediumToCG) != 0);
					if (this.SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
						showLargeImage = false;
					if (_largeImage == null || (_smallImage != null && showLargeImage))
						SwitchToSmallImage();
				}
			}
			else if(this.IsAppSubMenuItem)
			{
				if (_largeImage == null)
					this.Image = _smallImage;
			}
			else
				SwitchToSmallImage();

			return false;
		}
		
		/// <summary>
		/// Mirror of UpdateSmallImage for the large image; it also returns true when a super-image
		/// or super-large layout would have to be rebuilt.
		/// </summary>
		internal override bool UpdateLargeImage()
		{
			if (this.CustomMode)
				return true;

			Image oldImage = _largeImage;

			if (this.DisposeLargeImage)
			{
				this.DisposeLargeImage = false;
				oldImage.Dispose();
				_largeImage = null;
			}
			_largeImage = this.GetSourceLargeImage(null, StyleImagePalette.RibbonItem, false);

			if ((oldImage != null) ^ (_largeImage != null))
				return true;

			if (this.IsHostedInGroup)
			{
				if (!_isExpanded)
				{
					bool showLargeImage = ((this.GroupSizing & GroupSizing.MediumToCG) != 0);
					if (this.SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
						showLargeImage = false;
					// The large image is shown when it exists and either there is no small image
					// or the sizing does not prefer the small one.
					if (_largeImage != null && (_smallImage == null || !showLargeImage))
					{
						if (this.SuperImageMode || this.SuperLargeImage)
							return true;
						SwitchToLargeImage();
					}
				}
			}
			else if (this.IsAppSubMenuItem)
			{
				if (_largeImage != null)
					this.Image = _largeImage;
			}
			else
			{
				// Outside groups the small image may be an owned resized copy of the earlier large
				// image, so it is rebuilt from the source and resized again.
				if (this.DisposeSmallImage)
				{
					this.DisposeSmallImage = false;
					_smallImage.Dispose();
					_smallImage = null;
					_smallImage = this.GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
					SwitchToSmallImage();
                }
			}
			return false;
		}

        /// <summary>
        /// Makes the displayed image a Util.Scale(16) square. An existing small image is resized
        /// when its size differs; without one, the large image is resized, or shared as is when it
        /// already has the target size. For example, with no small image and a 32x32 large one at a
        /// scale where the target is 16, a new 16x16 copy is made and marked owned.
        /// </summary>
        internal override void SwitchToSmallImage()
		{
			int size = Util.Scale(16);
			
			Image newImage;
        	
            if (_smallImage != null)
            {
                int currentWidth = _smallImage.Width;
                int currentHeight = _smallImage.Height;

                if(currentWidth != size || currentHeight != size)
                {
                    Image oldImage = _smallImage;
                    _smallImage = ResizeImage(oldImage, currentWidth, currentHeight, size, size);

                    // The replaced image is disposed only if it was itself an owned copy; a source
                    // image is left to its owner.
                    if(this.DisposeSmallImage)
                        oldImage.Dispose();
                    this.DisposeSmallImage = true;
                }
            }
			else if (_largeImage != null)
			{
				int currentWidth = _largeImage.Width;
				int currentHeight = _largeImage.Height;

				if(currentWidth != size || currentHeight != size)
				{
					_smallImage = ResizeImage(_largeImage, currentWidth, currentHeight, size, size);
					this.DisposeSmallImage = true;
				}
				else
					_smallImage = _largeImage;
			}
            newImage = _smallImage;

			this.Image = newImage;
		}

		/// <summary>
		/// Makes the displayed image a Util.Scale(32) square from the large image only; with no
		/// large image, the displayed image becomes null.
		/// </summary>
		internal void SwitchToLargeImage()
		{
			int size = Util.Scale(32);
			
			Image newImage;
        	
            if (_largeImage != null)
            {
                int currentWidth = _largeImage.Width;
                int currentHeight = _largeImage.Height;

                if(currentWidth != size || currentHeight != size)
                {
                    Image oldImage = _largeImage;
                    _largeImage = ResizeImage(oldImage, currentWidth, currentHeight, size, size);

                    if(this.DisposeLargeImage)
                        oldImage.Dispose();
                    this.DisposeLargeImage = true;
                }
            }
            newImage = _largeImage;

			this.Image = newImage;
		}

		/// <summary>
		/// Rebuilds the child tree for the requested mode. Collapsed: one drop-down button holding
		/// image, text and bottom row, horizontal. Expanded: the dock panel, with the scroll bar
		/// and an empty, vertical drop-down button in the right column.
		/// </summary>
		internal void SetExpanded(bool expanded)
		{
            if (!expanded)
            {
                _isExpanded = false;
                // Children are cleared before re-adding, because the same element objects move
                // between the two trees and must have only one parent.
                this.Children.Clear();
                _scrollBarPanel.Children.Clear();
                this.DropDownButton.Children.Clear();
                this.DropDownButton.Children.Add(_imageElement);
                this.DropDownButton.Children.Add(_textElement);
                this.DropDownButton.Children.Add(_bottomCell);
                this.DropDownButton.Orientation = Orientation.Horizontal;
                this.Children.Add(this.DropDownButton);
                SetFlags(ElementFlags.Visible, true);
            }
            else
			{
				_isExpanded = true;
                this.Children.Clear();
                _scrollBarPanel.Children.Clear();
                this.DropDownButton.Children.Clear();
                _scrollBarPanel.Children.Add(_scrollBar);
                _scrollBarPanel.Children.Add(this.DropDownButton);
                this.DropDownButton.Orientation = Orientation.Vertical;
                this.Children.Add(_dockPanelExp);
            }
        }

		/// <summary>
		/// Applies a group sizing in style-set mode: expands or collapses the gallery, then sizes
		/// the expanded grid, or chooses between the super-image, large and small button layouts.
		/// Always returns true.
		/// </summary>
		internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
		{
			bool showLargeImage = ((sizing & GroupSizing.MediumToCG) != 0);
			if (this.SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
				showLargeImage = false;

			// A tooltip that only carries the label from an earlier sizing is cleared, so a sizing
			// that shows the label does not keep it.
			if (this.LabelInToolTip)
			{
				this.ToolTip = string.Empty;
				this.LabelInToolTip = false;
			}
			RibbonStyle rs = xss.RibbonStyle;

			bool newExpanded = this.CanAppearExpanded && (sizing != GroupSizing.CollapsedGalleries);
			if (newExpanded != _isExpanded)
				SetExpanded(newExpanded);

            _text2Element.Visible = false;
			if (_isExpanded)
			{
                // Reduces the scaled height by twice the growth of a 2-pixel border; if
                // Util.Scale(2) returns 3, heightAdj is 2.
                int heightAdj = (Util.Scale(2) - 2) * 2;

                StyleConstSet css = xss.RibbonStyle.ConstSet;
                int galleryHeight = css[StyleConst.ExpandedGalleryHeight] - heightAdj;
                this.Height = galleryHeight + css[StyleConst.ExpandedGalleryPadding] * 2;
                this.Style = xss[XGalleryStyles.OuterPanel];

                int scrollBarWidth = rs.ConstSet[StyleConst.GalleryButtonWidth];
                int scrollBarHeight = rs.ConstSet[StyleConst.ExpandedGalleryHeight] - heightAdj;
                // The button column is split in three: for example, a height of 64 gives 21 for
                // each scroll button and 64 - 21 - 21 = 22 for the drop-down button, which takes
                // any remainder.
                int scrollBarButtonHeight = scrollBarHeight / 3;
                
                _scrollBar.LineUpButton.Style = xss[XGalleryStyles.UpScrollButton];
 				_scrollBar.LineUpButton.Width = scrollBarWidth;
				_scrollBar.LineUpButton.Height = scrollBarButtonHeight;

                _scrollBar.LineDownButton.Style = xss[XGalleryStyles.DownScrollButton];
 				_scrollBar.LineDownButton.Width = scrollBarWidth;
				_scrollBar.LineDownButton.Height = scrollBarButtonHeight;

                _scrollBar.Height = scrollBarButtonHeight * 2;
                _scrollBar.Width = scrollBarWidth;

 				this.DropDownButton.Style = xss[XGalleryStyles.DropDownButton];
				this.DropDownButton.Width = scrollBarWidth;
                this.DropDownButton.Height = scrollBarHeight - scrollBarButtonHeight - scrollBarButtonHeight;

                _textElement.Style = xss[XCommonStyles.NormalText];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

				_scrollBarPanel.Height = scrollBarHeight;

                AdjustScrollBar();
                UpdateScrollButtons();
            }
			else
			{
				this.Style = xss[XCommonStyles.SpreadContents];
				this.DropDownButton.SetFlags(ElementFlags.Enabled, true);
				this.DropDownButton.SetFlags(ElementFlags.Visible, true);
				// Super-image layout is used when the relation is not Overlay, an image exists,
				// and the small-image-only form is not requested: either there is no small image,
				// the SmallToCG bit is clear, or dual images are not supported.
				if (this.TextImageRelation != C1.Win.C1Ribbon.TextImageRelation.Overlay)
				{
					if (this.LargeImage != null || this.SmallImage != null)
					{
						if (this.SmallImage == null || (sizing & GroupSizing.SmallToCG) == 0 || this.SupportedGroupSizing != C1.Win.C1Ribbon.SupportedGroupSizing.SmallImageAndLargeImage)
						{
							this.VerticalLayout = false;
							SetFlags(ElementFlags.Visible, true, false);
							SetDirty(true, true);

							if (this.TextImageRelation == C1.Win.C1Ribbon.TextImageRelation.ImageBeforeText)
							{
								this.DropDownButton.Orientation = Orientation.Horizontal;
								this.DropDownButton.Style = xss[XElementStyles.SmallButton];
							}
							else
							{
								// Text below Image
								this.DropDownButton.Orientation = Orientation.Vertical;
								this.DropDownButton.Style = xss[XElementStyles.VerticalButton];
							}
							// In this layout the whole label is shown by the second text element
							// beside or below the image, and the first text element is hidden.
							_text2Element.Text = _text;
							_text2Element.Style = xss[XCommonStyles.NormalText];
            				_text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
                            _text2Element.Visible = true;
                            _textElement.Visible = false;
                            _imageElement.Style = xss[this.FlipImageRtl ? XCommonStyles.SmallCenteredImageRTL : XCommonStyles.SmallCenteredImageLTR];

							if (this.LargeImage != null && (this.SmallImage == null || !showLargeImage))
							{
								int size = Util.Scale(32);
								_imageElement.Size = _imageElement.Style.Inflate(size, size);
								SwitchToLargeImage();
							}
							else
							{
								int size = Util.Scale(16);
								_imageElement.Size = _imageElement.Style.Inflate(size, size);
								SwitchToSmallImage();
							}
							return true;
						}
					}
				}
				// Large layout: tall button with the large image and text that can wrap into both
				// text elements.
				if (this.LargeImage != null && (this.SmallImage == null || !showLargeImage))
				{
					this.VerticalLayout = true;
					// set item style
					this.Height = rs.ConstSet[StyleConst.LargeItemHeight];
					this.DropDownButton.Style = xss[XElementStyles.LargeButton];
                    _textElement.Style = xss[XCommonStyles.CenteredText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _text2Element.Style = xss[XCommonStyles.CenteredText];
                    _text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
                    _textElement.Visible = true;
                    _text2Element.Visible = true;
					_imageElement.Style = xss[this.FlipImageRtl ? XCommonStyles.LargeCenteredImageRTL : XCommonStyles.LargeCenteredImageLTR];
					int size = Util.Scale(32);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					SwitchToLargeImage();
				}
				else
				{
					this.VerticalLayout = false;
					// set item style
					this.Height = rs.ConstSet[StyleConst.SmallItemHeight];
					this.DropDownButton.Style = xss[XElementStyles.SmallButton];
                    _textElement.Style = xss[XCommonStyles.NormalText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					// if label should be hidden, it is available in tooltip
					if ((sizing & GroupSizing.SmallToCG) != 0 && this.SmallImage != null && this.SupportedGroupSizing == C1.Win.C1Ribbon.SupportedGroupSizing.SmallImageAndLargeImage)
					{
						_textElement.Visible = false;
						if (this.ToolTip.Length == 0)
						{
							this.ToolTip = Util.RemoveHotKeyPrefix(this.Text);
							LabelInToolTip = true;
						}
					}
					else
						_textElement.Visible = true;
					_text2Element.Visible = false;
					_imageElement.Style = xss[this.FlipImageRtl ? XCommonStyles.LargeCenteredImageRTL : XCommonStyles.LargeCenteredImageLTR];
					int size = Util.Scale(16);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					SwitchToSmallImage();
				}
			}

			return true;
		}

		/// <summary>
		/// Fills dynamic styles by name. Scroll buttons read the state of the element being styled;
		/// the other names read the gallery's own state. Unknown names return false so other
		/// handlers can fill them.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet pal = rs.ColorSet;

            switch (ds.Name)
            {
				case "UpScrollButton":
                    ds.Border = Util.ThickScale(1, 0, 0, 0);
                    StyleColor upArrowColor;
					// Precedence is disabled, then pressed, then hot, then normal; each branch
					// picks both the border and the arrow colour.
					if (!te.IsEnabled)
					{
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxDisabledBorder);
                        upArrowColor = StyleColor.DropDownArrowDisabled;
					}
					else if (te.IsPressed)
					{
                        ds.BorderBrush = pal.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                        upArrowColor = StyleColor.DropDownArrowPressed;
					}
					else if (te.IsHot)
					{
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        upArrowColor = StyleColor.DropDownArrowHot;
					}
					else
					{
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxBorder);
                        upArrowColor = StyleColor.DropDownArrow;
                    }
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowUp, pal[upArrowColor], ds.RightToLeft);
					break;
				case "DownScrollButton":
                    // The down button differs from the up button only by its extra top border and
                    // the downward glyph.
                    ds.Border = Util.ThickScale(1, 1, 0, 0);
                    StyleColor downArrowColor;
					if (!te.IsEnabled)
					{
						ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxDisabledBorder);
                        downArrowColor = StyleColor.DropDownArrowDisabled;
					}
					else if (te.IsPressed)
					{
						ds.BorderBrush = pal.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                        downArrowColor = StyleColor.DropDownArrowPressed;
					}
					else if (te.IsHot)
					{
						ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        downArrowColor = StyleColor.DropDownArrowHot;
					}
					else
					{
						ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxBorder);
                        downArrowColor = StyleColor.DropDownArrow;
					}
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, pal[downArrowColor], ds.RightToLeft);
					break;
				case "DropDownButton":
                    ds.Border = Util.ThickScale(1, 1, 0, 0);
                    StyleColor dropDownColor;
					// The drop-down button has no pressed look; it uses disabled, hot or normal
					// only.
					if (!te.IsEnabled)
					{
						ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxDisabledBorder);
                        dropDownColor = StyleColor.DropDownArrowDisabled;
					}
					else if (te.IsHot)
					{
						ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        dropDownColor = StyleColor.DropDownArrowHot;
					}
					else
					{
						ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxBorder);
                        dropDownColor = StyleColor.DropDownArrow;
					}
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CustomizeQatArrow, pal[dropDownColor], ds.RightToLeft);
					break;
				case "LargeButton":
				case "SmallButton":
				case "VerticalButton":
					// Dropped-down wins over hot, so an open popup keeps the pressed background
					// while the pointer moves.
					if (this.IsDroppedDown)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
					else if (this.IsHot)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					break;
				case "ToolBarButton":
					if (this.IsDroppedDown)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarPressed);
					else if (this.IsHot)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarHot);
					break;
				case "MenuItem":
					// Whole-form application menus use their own brushes and colours; other menus
					// use the drop-down ones.
					if (this.IsHostedInAppMenuWholeForm)
					{
						if (this.IsDroppedDown)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppMenuPressedItem);
						else if (this.IsHot)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppMenuHotItem);
					}
					else
					{
						if (this.IsDroppedDown)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownPressedItem);
						else if (this.IsHot)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
					}
					break;
				case "SubmenuArrowElement":
                    StyleColor arrowColor;
					if (this.IsHostedInAppMenuWholeForm)
					{
						if (!this.IsEnabled)
                            arrowColor = StyleColor.AppMenuDisabledSubmenuArrow;
						else if (this.IsDroppedDown)
                            arrowColor = StyleColor.AppMenuPressedSubmenuArrow;
						else if (this.IsHot)
                            arrowColor = StyleColor.AppMenuHotSubmenuArrow;
						else
                            arrowColor = StyleColor.AppMenuSubmenuArrow;
					}
					else
					{
						if (!this.IsEnabled)
                            arrowColor = StyleColor.DisabledSubmenuArrow;
						else if (this.IsDroppedDown)
                            arrowColor = StyleColor.PressedSubmenuArrow;
						else if (this.IsHot)
                            arrowColor = StyleColor.HotSubmenuArrow;
						else
                            arrowColor = StyleColor.SubmenuArrow;
					}
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SubmenuArrow, pal[arrowColor], ds.RightToLeft);
					break;
				case "StatusButton":
					if (this.IsDroppedDown)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarPressedItem);
					else if (this.IsHot)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarHotItem);
					break;
				case "BoldText":
					if (!this.IsEnabled)
						ds.ForeColor = pal[StyleColor.DropDownDisabledText];
					else if (this.IsDroppedDown)
						ds.ForeColor = pal[StyleColor.DropDownPressedText];
					else if (this.IsHot)
						ds.ForeColor = pal[StyleColor.DropDownHotText];
					else
						ds.ForeColor = pal[StyleColor.MenuBoldText];
					break;
				case "LabelText":
				case "DescriptionElement":
					if (this.IsHostedInAppMenuWholeForm)
					{
						if (!this.IsEnabled)
							ds.ForeColor = pal[StyleColor.AppMenuItemDisabledText];
						else if (this.IsDroppedDown)
							ds.ForeColor = pal[StyleColor.AppMenuItemPressedText];
						else if (this.IsHot)
							ds.ForeColor = pal[StyleColor.AppMenuItemHotText];
						else
							ds.ForeColor = pal[StyleColor.AppMenuItemText];
					}
					else
					{
						if (!this.IsEnabled)
							ds.ForeColor = pal[StyleColor.DropDownDisabledText];
						else if (this.IsDroppedDown)
							ds.ForeColor = pal[StyleColor.DropDownPressedText];
						else if (this.IsHot)
							ds.ForeColor = pal[StyleColor.DropDownHotText];
						else
							ds.ForeColor = pal[StyleColor.DropDownText];
					}
					break;
				case "CenteredText":
				case "NormalText":
					if (!this.IsEnabled)
						ds.ForeColor = pal[StyleColor.DisabledText];
					else if (this.IsDroppedDown)
						ds.ForeColor = pal[StyleColor.PressedText];
					else if (this.IsHot)
						ds.ForeColor = pal[StyleColor.HotText];
					else
						ds.ForeColor = pal[StyleColor.Text];
					break;
				case "ConfigText":
					if (!this.IsEnabled)
						ds.ForeColor = pal[StyleColor.ToolBarDisabledText];
					else if (this.IsDroppedDown)
						ds.ForeColor = pal[StyleColor.ToolBarPressedText];
					else if (this.IsHot)
						ds.ForeColor = pal[StyleColor.ToolBarHotText];
					else
						ds.ForeColor = pal[StyleColor.ToolBarText];
					break;
				case "QatText":
					// Items in the QAT overflow use the overflow colours for the disabled and
					// normal states; the pressed and hot states share the ordinary text colours.
					if (!this.IsEnabled)
						ds.ForeColor = pal[(IsHostedInShevron) ? StyleColor.QatOverflowDisabledText : StyleColor.QatDisabledText];
					else if (this.IsDroppedDown)
						ds.ForeColor = pal[StyleColor.PressedText];
					else if (this.IsHot)
						ds.ForeColor = pal[StyleColor.HotText];
					else
						ds.ForeColor = pal[(IsHostedInShevron) ? StyleColor.QatOverflowText : StyleColor.QatText];
					break;
				case "OuterText":
				case "OuterTextWithHotKey":
					if (!this.IsEnabled)
						ds.ForeColor = pal[StyleColor.StatusBarDisabledText];
					else if (this.IsDroppedDown)
						ds.ForeColor = pal[StyleColor.StatusBarPressedText];
					else if (this.IsHot)
						ds.ForeColor = pal[StyleColor.StatusBarHotText];
					else
						ds.ForeColor = pal[StyleColor.StatusBarText];
					break;
				case "DropDownArrow":
                    StyleColor dropDownArrowColor;
					// Dropped-down and hot come before the host checks, so a disabled gallery that
					// is hot still gets the hot arrow colour.
					if (this.IsDroppedDown)
                        dropDownArrowColor = StyleColor.DropDownArrowPressed;
					else if (this.IsHot)
                        dropDownArrowColor = StyleColor.DropDownArrowHot;
					else if (this.IsHostedInShevron)
                        dropDownArrowColor = this.IsEnabled ? StyleColor.QatOverflowDropDownArrow : StyleColor.QatOverflowDropDownArrowDisabled;
					else if (this.IsHostedInQatOrConfig)
                        dropDownArrowColor = this.IsEnabled ? StyleColor.QatDropDownArrow : StyleColor.QatDropDownArrowDisabled;
					else
                        dropDownArrowColor = this.IsEnabled ? StyleColor.DropDownArrow : StyleColor.DropDownArrowDisabled;
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, pal[dropDownArrowColor], false);
					break;
				case "ToolBarArrow":
                    StyleColor toolBarArrowColor;
					if (this.IsDroppedDown)
						toolBarArrowColor = StyleColor.ToolBarArrowPressed;
					else if (this.IsHot)
						toolBarArrowColor = StyleColor.ToolBarArrowHot;
					else
						toolBarArrowColor = this.IsEnabled ? StyleColor.ToolBarArrow : StyleColor.ToolBarArrowDisabled;
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, pal[toolBarArrowColor], false);
					break;
				case "OuterDropDownArrow":
					StyleColor outerArrowColor;
					if (!this.IsEnabled)
						outerArrowColor = StyleColor.StatusDropDownArrowDisabled;
					else if (this.IsDroppedDown)
						outerArrowColor = StyleColor.StatusDropDownArrowPressed;
					else if (this.IsHot)
						outerArrowColor = StyleColor.StatusDropDownArrowHot;
					else
						outerArrowColor = StyleColor.StatusDropDownArrow;
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, pal[outerArrowColor], false);
					break;
				default:
					return false;
            }

            return true;
		}

        /// <summary>
        /// Releases any owned copies and reloads both images from the source with the given
        /// palette; rs is null when called from ApplyTheme.
        /// </summary>
        private void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
        {
			if (this.DisposeSmallImage)
			{
				this.DisposeSmallImage = false;
				_smallImage.Dispose();
				_smallImage = null;
			}
			_smallImage = this.GetSourceSmallImage(rs, pal);
			if (this.DisposeLargeImage)
			{
				this.DisposeLargeImage = false;
				_largeImage.Dispose();
				_largeImage = null;
			}
			_largeImage = this.GetSourceLargeImage(rs, pal, false);
        }

		/// <summary>
		/// Restyles the gallery for a style set according to its host. The group host delegates to
		/// UpdateGroupSizing; every other host sets its own button, text, arrow and image styles
		/// and sizes.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
            RibbonStyle rs = xss.RibbonStyle;

            // possible gallery style
            _gallery.Style = xss[XGalleryStyles.Gallery].Clone();
            _gallery.Style.ChildSpacing = Util.SizeScale(_itemSpacing);
            _gallery.Orientation = System.Windows.Forms.Orientation.Horizontal;

            // Aero text, the arrow bitmap and super-image mode are reset because a theme may have
            // set them and style sets do not use them.
            _textElement.AeroMode = false;
            _textElement.Glowing = false;
            _arrowElement.Image = null;
			this.SuperImageMode = false;

			if (this.IsHostedInGroup)
			{
                UpdateImages(rs);
				_bottomCell.Style = xss[XElementStyles.Text2ArrowCell];
				_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
				_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);

                // Each item is restyled before sizing, so the item layout matches the new style
                // set.
                foreach (Element child in _gallery.Children)
				{
                    XRibbonElement xrc = child as XRibbonElement;
                    if (xrc != null)
                        xrc.ApplyStyleSet(xss);
				}

				// apply specialized style
				this.UpdateGroupSizing(this.GroupSizing, xss);
				// The arrow takes the height of whichever text line is visible, so it lines up
				// with the label.
				if (_text2Element.Visible)
					_arrowElement.Height = _text2Element.Height;
				else
					_arrowElement.Height = _textElement.Height;
				return;
			}

			// other hosts - need just one style
			this.Style = xss[XCommonStyles.SpreadContents];

            _text2Element.Visible = false;

			if (this.IsHostedInTopBar)
			{
                UpdateImages(rs, StyleImagePalette.FormItem);
                this.Height = rs.ConstSet[StyleConst.QatItemHeight];
				if (this.IsHostedInOuterBar)
				{
					_textElement.Style = xss[XCommonStyles.ConfigText];
					this.DropDownButton.Style = xss[XElementStyles.ToolBarButton];
					_arrowElement.Style = xss[XCommonStyles.ToolBarArrow];
				}
				else
				{
					_textElement.Style = xss[XQatStyles.QatText];
					this.DropDownButton.Style = xss[XElementStyles.SmallButton];
					_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
				}
				_imageElement.Style = xss[this.FlipImageRtl ? XCommonStyles.SmallCenteredImageRTL : XCommonStyles.SmallCenteredImageLTR];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_bottomCell.Style = xss[XElementStyles.Text2ArrowCell];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
				_arrowElement.Height = _textElement.Height;
				SwitchToSmallImage();
			}
			else if (this.IsHostedInToolConfigBar)
			{
				if (this.IsHostedInConfigBar)
				{
                    UpdateImages(rs, StyleImagePalette.FormItem);
					_textElement.Style = xss[XCommonStyles.ConfigText];
					this.DropDownButton.Style = xss[XElementStyles.ToolBarButton];
					_arrowElement.Style = xss[XCommonStyles.ToolBarArrow];
				}
				else
				{
                    UpdateImages(rs);
                    _textElement.Style = xss[XCommonStyles.NormalText];
                    this.DropDownButton.Style = xss[XElementStyles.SmallButton];
					_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
				}

                this.Height = rs.ConstSet[StyleConst.SmallItemHeight];
                _imageElement.Style = xss[this.FlipImageRtl ? XCommonStyles.LargeCenteredImageRTL : XCommonStyles.LargeCenteredImageLTR];
                int size = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(size, size);
                _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
				_arrowElement.Height = _textElement.Height;
				SwitchToSmallImage();
			}
			else if (this.IsHostedInAppSubMenu)
			{
				// Creating the app sub-menu layout only when switching modes keeps the existing
				// cells on later restyles.
				if (!this.IsAppSubMenuItem)
					SetupAppSubMenuItemMode();
                UpdateImages(rs, StyleImagePalette.DropDown);

				_imageElement.SetFlags(ElementFlags.Enabled, true, false);
				_imageElement.SetFlags(ElementFlags.Visible, true, false);
				// App sub-menu items show the large image when there is one, else the small one,
				// without resizing.
				this.Image = _largeImage ?? _smallImage;
				if (this.Description != _lastDescription)
				{
					_descriptionElement.Children.Clear();
					_descriptionElement.AddText(this.Description);
					_lastDescription = this.Description;
				}

				this.DropDownButton.Style = xss[XMenuStyles.MenuItem];
				// Inside a column the button takes the column's width, so all entries share one
				// width.
				if (this.Parent is ColumnPanel)
					this.DropDownButton.Width = this.Parent.Width;
				_dockPanel.Style = xss[XCommonStyles.SpreadContents];
				
				_imageCell.Style = xss[XMenuStyles.MenuImageCell];
				int size = Util.Scale(32);
				_imageCell.Size = _imageCell.Style.Inflate(size, size);
				_imageElement.Style = xss[this.FlipImageRtl ? XCommonStyles.SmallCenteredImageRTL : XCommonStyles.SmallCenteredImageLTR];
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				
				_textCell.Style = xss[XMenuStyles.LargeLabelCell];
				_textElement.Style = xss[XMenuStyles.BoldText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.MenuBoldFontHeight);
				
				_descriptionCell.Style = xss[XMenuStyles.DescriptionCell];
				_descriptionElement.Style = xss[XMenuStyles.DescriptionElement];

				_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
				_arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
			}
			else if (this.IsHostedInMenu)
			{
				if (!this.IsMenuItem)
					SetupMenuItemMode();
                UpdateImages(rs, StyleImagePalette.DropDown);
				SwitchToSmallImage();

				this.DropDownButton.Style = xss[XMenuStyles.MenuItem];
				_dockPanel.Style = xss[XCommonStyles.SpreadContents];
				
				_imageCell.Style = xss[XMenuStyles.MenuImageCell];
				int size = Util.Scale(16);
				_imageCell.Size = _imageCell.Style.Inflate(size, size);
				_imageElement.Style = xss[this.FlipImageRtl ? XCommonStyles.SmallCenteredImageRTL : XCommonStyles.SmallCenteredImageLTR];
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				
				_textCell.Style = xss[XMenuStyles.MenuLabelCell];
				_textElement.Style = xss[XMenuStyles.LabelText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

				_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
				_arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
			}
			else if (this.IsHostedInQAT)
			{
                UpdateImages(rs, StyleImagePalette.FormItem);
				this.Height = rs.ConstSet[StyleConst.QatItemHeight];
				this.DropDownButton.Style = xss[XElementStyles.SmallButton];
				_imageElement.Style = xss[this.FlipImageRtl ? XCommonStyles.SmallCenteredImageRTL : XCommonStyles.SmallCenteredImageLTR];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_bottomCell.Style = xss[XElementStyles.Text2ArrowCell];
                SwitchToSmallImage();
				_textElement.Style = xss[XQatStyles.QatText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				// In the QAT the label shows only when there is no image; otherwise it moves to
				// the tooltip below.
				_textElement.Visible = (Image == null);
				_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
				_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
				_arrowElement.Height = _textElement.Height;
				// The tooltip is replaced when empty or when it already holds the label, so a
				// tooltip set by the user is kept.
				if (this.LabelInToolTip || this.ToolTip.Length == 0)
				{
					this.ToolTip = Util.RemoveHotKeyPrefix(Text);
					this.LabelInToolTip = true;
				}
			}
			else if (this.IsHostedInStatusBar)
			{
				if (!this.IsStatusBarItem)
					SetupStatusBarItemMode();
                UpdateImages(rs, StyleImagePalette.StatusBar);

				this.Height = rs.ConstSet[StyleConst.StatusBarHeight];
				this.DropDownButton.Style = xss[XStatusBarStyles.StatusButton];
				_imageElement.Style = xss[this.FlipImageRtl ? XCommonStyles.SmallCenteredImageRTL : XCommonStyles.SmallCenteredImageLTR];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textCell.Style = xss[XCommonStyles.SpreadContents];
				_bottomCell.Style = xss[XCommonStyles.SpreadContents];
				C1StatusBar sb = this.RibbonItem.RibbonControl as C1StatusBar;
				// In the status bar's alternate mode the label uses the hot-key text style.
				if (sb != null && sb.AltMode)
 					_textElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
 				else
 					_textElement.Style = xss[XCommonStyles.OuterText];
 				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_arrowElement.Style = xss[XCommonStyles.OuterDropDownArrow];
				_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
				_arrowElement.Height = _textElement.Height;
				SwitchToSmallImage();
            }
		}


        /// <summary>
        /// Theme counterpart of UpdateGroupSizing: the expanded grid uses fixed scaled sizes, and
        /// the collapsed button picks a super-image, large or small layout. Always returns true.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
		{
			bool showLargeImage = ((sizing & GroupSizing.MediumToCG) != 0);
			if (this.SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
				showLargeImage = false;

			if (this.LabelInToolTip)
			{
				this.ToolTip = string.Empty;
				this.LabelInToolTip = false;
			}

			bool newExpanded = this.CanAppearExpanded && (sizing != GroupSizing.CollapsedGalleries);
            if (_isExpanded != newExpanded)
				SetExpanded(newExpanded);

			if (_isExpanded)
			{
                // With Util.Scale values of 21 for each scroll button and 22 for the drop-down
                // button, the column height 21 * 2 + 22 = 64 matches the gallery height.
                this.Height = Util.Scale(64);
 				this.Style = theme[GalleryStyles.GalleryOuterPanel];
				
				_scrollBar.LineUpButton.Style = theme[GalleryStyles.UpScrollButton];
				_scrollBar.LineUpButton.Width = Util.Scale(15);
				_scrollBar.LineUpButton.Height = Util.Scale(21);

				_scrollBar.LineDownButton.Style = theme[GalleryStyles.DownScrollButton];
				_scrollBar.LineDownButton.Width = Util.Scale(15);
				_scrollBar.LineDownButton.Height = Util.Scale(21);

				_scrollBar.Height = Util.Scale(21) * 2;
				_scrollBar.Width = Util.Scale(15);

				this.DropDownButton.Style = theme[GalleryStyles.DropDownButton].Clone();
				this.DropDownButton.Width = Util.Scale(15);
				this.DropDownButton.Height = Util.Scale(22);
				
				_scrollBarPanel.Height = _scrollBar.Height + DropDownButton.Height;

				AdjustScrollBar(theme);
                UpdateScrollButtons();
            }
			else
			{
				// -1 width and height let the collapsed button take its natural size again.
				this.DropDownButton.Width = -1;
				this.DropDownButton.Height = -1;
				if (this.TextImageRelation != C1.Win.C1Ribbon.TextImageRelation.Overlay)
				{
					if (this.LargeImage != null || this.SmallImage != null)
					{
						if (this.SmallImage == null || (sizing & GroupSizing.SmallToCG) == 0 || this.SupportedGroupSizing != C1.Win.C1Ribbon.SupportedGroupSizing.SmallImageAndLargeImage)
						{
							this.VerticalLayout = false;
							SetSuperImageMode(true, false);

							// set item style
							this.Style = theme[RibbonStyles.OuterElement];

							Style buttonStyle = CustomizeInnerStyle(theme[RibbonStyles.ButtonInner]);
							this.DropDownButton.Style = buttonStyle;

							if (this.TextImageRelation == C1.Win.C1Ribbon.TextImageRelation.ImageBeforeText)
							{
								this.DropDownButton.Orientation = Orientation.Horizontal;
							}
							else
							{
								// Text below Image
								this.DropDownButton.Orientation = Orientation.Vertical;
								// The padding is copied to the hot, pressed and disabled
								// sub-styles, so the content does not shift when the button
								// changes state.
								buttonStyle.Padding = Util.ThickScale(3, 1, 3, 0);
                                buttonStyle.Hot.Padding = buttonStyle.Padding;
                                buttonStyle.Pressed.Padding = buttonStyle.Padding;
                                buttonStyle.Disabled.Padding = buttonStyle.Padding;
							}
							_imageElement.Style = theme[this.FlipImageRtl ? RibbonStyles.SmallButtonImageCenteredRTL : RibbonStyles.SmallButtonImageCenteredLTR];
							// text2 is only for superimage mode - style is always the same as text
							if (_textElement.Style != null)
								_text2Element.Style = _textElement.Style;

							if (this.LargeImage != null && (this.SmallImage == null || !showLargeImage))
								Image = this.LargeImage;
							else
                                Image = this.SmallImage;
							return true;
						}
					}
				}
				if (this.LargeImage != null && (this.SmallImage == null || !showLargeImage))
				{
					this.VerticalLayout = true;
					// set item style
					this.DropDownButton.Orientation = Orientation.Vertical;
					this.Style = theme[RibbonStyles.LargeButtonOuter];
					this.DropDownButton.Style = CustomizeInnerStyle(theme[RibbonStyles.LargeButtonInner]);
					_imageElement.Style = theme[this.FlipImageRtl ? RibbonStyles.LargeButtonImageCenteredRTL : RibbonStyles.LargeButtonImageCenteredLTR];
					// we must set this.SuperImageMode before Image is set - depends on styles being set
					this.SetSuperImageMode(this.SuperLargeImage, true);
					Image = this.LargeImage;
				}
				else
				{
					this.VerticalLayout = false;
					// set item style
					this.DropDownButton.Orientation = Orientation.Horizontal;
					this.Style = theme[RibbonStyles.OuterElement];
					this.DropDownButton.Style = CustomizeInnerStyle(theme[RibbonStyles.ButtonInner]);
					_imageElement.Style = theme[this.FlipImageRtl ? RibbonStyles.SmallButtonImageCenteredRTL : RibbonStyles.SmallButtonImageCenteredLTR];
					// we must set this.SuperImageMode before Image is set - depends on styles being set
					this.SetSuperImageMode(false, (sizing & GroupSizing.SmallToCG) == 0 || this.SmallImage == null || this.SupportedGroupSizing != C1.Win.C1Ribbon.SupportedGroupSizing.SmallImageAndLargeImage);
					// if label should be hidden, it is available in tooltip
					if (!_textElement.Visible && this.ToolTip.Length == 0)
					{
						this.ToolTip = Util.RemoveHotKeyPrefix(this.Text);
						LabelInToolTip = true;
					}
					Image = this.SmallImage;
				}
			}

            return true;
        }

		/// <summary>
		/// Restyles the gallery for a theme: reloads the images, resets sizes that depend on the
		/// theme, sets text and panel styles, then applies the host-specific layout.
		/// </summary>
		internal override void ApplyTheme(RibbonTheme theme)
		{
			// Both owned copies are released and the images are reloaded, since the host branches
			// below pick or resize from fresh sources.
			this.UpdateImages(null);

            // Setting the image depending on dual images
			if (!this.IsHostedInGroup)
				this.Image = _largeImage ?? _smallImage;
			// -1 resets the image element to its natural size, so a size left from an earlier
			// style-set layout does not persist.
			_imageElement.Size = new Size(-1, -1);

			// Height have to be reset - it doesn't have to be constant after changing theme
			if (!_isExpanded)
				this.Height = -1;

			// set text style
			Style textStyle = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
			_textElement.Style = textStyle;

			textStyle = theme[RibbonStyles.Content2].Clone();
			_text2Element.Style = textStyle;


			// App sub-menu items size their text through their cells; other hosts get a fixed
			// scaled text height.
			if (!this.IsHostedInAppSubMenu)
			{
				_textElement.Height = Util.Scale(20);
				_text2Element.Height = Util.Scale(20);
				// enable FontPadding
				if (this.HasFontPadding)
				{
					_textElement.Style.FontPadding = true;
					_text2Element.Style.FontPadding = true;
				}
			}

            // possible gallery style
            _gallery.Style = theme[GalleryStyles.Gallery].Clone();
            _gallery.Style.ChildSpacing = Util.SizeScale(_itemSpacing);
            _gallery.Orientation = System.Windows.Forms.Orientation.Horizontal;

            _textElement.AeroMode = false;
            _textElement.Glowing = false;
			this.Style = theme[RibbonStyles.OuterElement];

			if (this.IsHostedInGroup)
			{
				// apply specialized style
				this.UpdateGroupSizing(this.GroupSizing, theme);
				_bottomCell.Style = theme[RibbonStyles.Text2ArrowCell];
				_arrowElement.Style = theme[RibbonStyles.DropDown];
                _arrowElement.Size = Util.SizeScale(RibbonConst.DropDownArrow_Size, 1);
				_arrowElement.Image = theme.DropDownArrow;
			}
			else if (this.IsHostedInStatusBar)
			{
				if (!this.IsStatusBarItem)
					SetupStatusBarItemMode();
				this.SwitchToSmallImage();

				this.DropDownButton.Style = CustomizeOuterStyle(theme[StatusBarStyles.ButtonInner]);
				_imageElement.Style = theme[this.FlipImageRtl ? RibbonStyles.SmallButtonImageCenteredRTL : RibbonStyles.SmallButtonImageCenteredLTR];
				_textCell.Style = theme[StatusBarStyles.TextCell];

				_bottomCell.Style = theme[RibbonStyles.Text2ArrowCell];
				_arrowElement.Style = theme[RibbonStyles.DropDown];
				_arrowElement.Size = Util.SizeScale(RibbonConst.DropDownArrow_Size, 1);
				_arrowElement.Image = theme.DropDownArrowOuter;
			}
			else if (this.IsHostedInAppSubMenu)
			{
				if (!this.IsAppSubMenuItem)
					SetupAppSubMenuItemMode();

				_imageCell.SetFlags(ElementFlags.Enabled, true, false);
				_imageCell.SetFlags(ElementFlags.Visible, true, false);
				if (this.Description != _lastDescription)
				{
					_descriptionElement.Children.Clear();
					_descriptionElement.AddText(this.Description);
					_lastDescription = this.Description;
				}

				this.DropDownButton.Style = theme[AppSubMenuStyles.ButtonInner];
				if (this.Parent is ColumnPanel)
					this.DropDownButton.Width = this.Parent.Width;
				_dockPanel.Style = theme[RibbonStyles.OuterElement];

				_imageCell.Style = theme[AppSubMenuStyles.ImageCell];
                _imageElement.Style = theme[this.FlipImageRtl ? AppSubMenuStyles.ImageElementRTL : AppSubMenuStyles.ImageElementLTR];
				_textCell.Style = CustomizeMenuBoldStyle(theme[AppSubMenuStyles.LabelCell]);

				_descriptionCell.Style = CustomizeMenuStyle(theme[AppSubMenuStyles.DescriptionCell]);
				_descriptionElement.Style = theme[AppSubMenuStyles.DescriptionElement];

				_arrowCell.Style = theme[AppSubMenuStyles.ArrowCell];
				_imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);
				_arrowElement.Style = theme[AppSubMenuStyles.ArrowElement];
				_arrowElement.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
			}
			else if (this.IsHostedInMenu)
			{
				if (!this.IsMenuItem)
					SetupMenuItemMode();
				SwitchToSmallImage();

				this.DropDownButton.Style = CustomizeMenuStyle(theme[DropDownStyles.ButtonInner]);
				_dockPanel.Style = theme[RibbonStyles.OuterElement];

				// The image cell is sized from the theme's background image, so the menu image
				// column matches the theme artwork.
				Style temp = theme[DropDownStyles.ImageCell];
				_imageCell.Size = temp.BackImage.Size;
				_imageCell.Style = temp;
				_imageElement.Style = theme[this.FlipImageRtl ? DropDownStyles.ImageElementRTL : DropDownStyles.ImageElementLTR];
				_textCell.Style = theme[DropDownStyles.LabelCell];
				_arrowCell.Style = theme[DropDownStyles.ArrowCell];
				_arrowElement.Style = theme[DropDownStyles.ArrowElement];
                _arrowElement.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
			}
			else if (this.IsHostedInToolBar || this.IsHostedInOuterBar)
			{
				SwitchToSmallImage();
                _imageElement.Style = theme[this.FlipImageRtl ? RibbonStyles.SmallButtonImageCenteredRTL : RibbonStyles.SmallButtonImageCenteredLTR];
				if (this.IsHostedInToolBar)
				{
					Style buttonStyle;
					if (this.IsOnNonBorderedToolBar)
						buttonStyle = theme[RibbonStyles.ButtonInner];
					else
					{
						// Bordered tool bars join adjacent buttons: for example, a previous
						// neighbour and no next one give ButtonRight, both give ButtonCenter, and
						// no neighbours give Button.
						bool hasPrevious, hasNext;
						CheckItemPlace(out hasPrevious, out hasNext);
						if (hasPrevious)
							buttonStyle = hasNext ? theme[ToolBarStyles.ButtonCenter] : theme[ToolBarStyles.ButtonRight];
						else
							buttonStyle = hasNext ? theme[ToolBarStyles.ButtonLeft] : theme[ToolBarStyles.Button];
					}
					this.DropDownButton.Style = CustomizeInnerStyle(buttonStyle);
					_arrowElement.Image = theme.DropDownArrow;
				}
				else
				{
					this.DropDownButton.Style = CustomizeOuterStyle(theme[OuterStyles.Button]);
					_arrowElement.Image = theme.DropDownArrowOuter;
					if (this.IsHostedInQAT)
					{
						if (this.Image != null)
						{
							_textElement.Visible = false;
						}
						else if (this.IsOnAeroQAT)
						{
							// On an Aero QAT a text-only button takes the inner button's fore
							// brush and draws glowing Aero text.
							this.DropDownButton.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
							this.DropDownButton.Style = CustomizeInnerStyle(this.DropDownButton.Style);
							_textElement.AeroMode = true;
							_textElement.Glowing = true;
						}
						if (this.LabelInToolTip || this.ToolTip.Length == 0)
						{
							this.ToolTip = Util.RemoveHotKeyPrefix(Text);
							this.LabelInToolTip = true;
						}
					}
					else if (this.IsOnAeroTopBar)
					{
						this.DropDownButton.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
						this.DropDownButton.Style = CustomizeInnerStyle(this.DropDownButton.Style);
						_textElement.AeroMode = true;
						_textElement.Glowing = true;
					}
					else if (this.IsOnAeroConfig)
					{
						_textElement.AeroMode = true;
					}
				}
				_arrowElement.Style = theme[RibbonStyles.DropDown];
                _arrowElement.Size = Util.SizeScale(RibbonConst.DropDownArrow_Size, 1);

				_bottomCell.Style = theme[RibbonStyles.Text2ArrowCell];
			}
        }

        #endregion

        #region Event handlers

		/// <summary>
		/// Expanded galleries forward changes of the hot flag to OnHotChanged; the XOR is true only
		/// when the hot state actually flipped.
		/// </summary>
		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);

            if (_isExpanded && (this.IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)))
                OnHotChanged();
        }

		/// <summary>
		/// Closing the popup also ends any hot tracking of an expanded gallery before the base
		/// close-up runs.
		/// </summary>
		internal override void OnCloseUp()
		{
            if (_isExpanded)
            {
                OnHotChanged();
            }

			base.OnCloseUp();
			this.UpdateStayMoment();
		}

		/// <summary>
		/// After a click in the popup, the saved inline scroll position is restored unless a
		/// different item was chosen; choosing a new item leaves the position alone.
		/// </summary>
		internal override void OnPostChanges(Element clickedElement) 
		{
			XRibbonGalleryItem newSelectedItem = clickedElement as XRibbonGalleryItem;

            if (_isExpanded)
			{
				if (newSelectedItem == null || newSelectedItem == _savedSelectedItem)
				{
					_scrollPanel.SmoothScrolling = false;
                    _scrollPanel.ScrollPosition = _savedScrollPosition;
					_scrollPanel.SmoothScrolling = true;
					UpdateScrollButtons();
				}
			}

			base.OnPostChanges(clickedElement);
		}

		/// <summary>
		/// Cancelling always restores the inline scroll position saved before the popup opened.
		/// </summary>
		internal override void OnCancelChanges()
		{
            if (_isExpanded)
            {
                _scrollPanel.SmoothScrolling = false;
                _scrollPanel.ScrollPosition = _savedScrollPosition;
                _scrollPanel.SmoothScrolling = true;
                UpdateScrollButtons();
            }

			base.OnCancelChanges();
		}

        #endregion

        #region Rendering

        /// <summary>
        /// Expanded: lays out, then scrolls to the selection once when requested. Collapsed:
        /// performs any pending label wrap before laying out.
        /// </summary>
        public override void Layout(System.Drawing.Graphics g)
        {
            if (_isExpanded)
            {
                base.Layout(g);
                // enable gallery to navigate to selected item
                if (_firstLayout)
                {
                    _firstLayout = false;
                    ScrollToSelectedItem();
                }
            }
            else
            {
				// The flag is cleared before wrapping, so each request wraps once, in whichever of
				// Layout or Render runs first.
				if (this.NeedWrapText)
				{
					this.NeedWrapText = false;
					Util.WrapText(g, _text, _textElement, _text2Element);
				}
                // indent of description can be changed because of new limiting size
                if (this.IsAppSubMenuItem)
                {
                    int oldWidth = _descriptionElement.Width;
                    base.Layout(g);
                    // A width change after the first layout marks the description dirty, so its
                    // indent is recomputed; oldWidth 0 means the description had not been laid out
                    // yet.
                    if (oldWidth != 0 && oldWidth != _descriptionElement.Width)
                        _descriptionElement.SetDirty();
                }
                else
                    base.Layout(g);
            }
        }

		public override void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
            if (!this._isExpanded)
				if (this.NeedWrapText)
				{
					this.NeedWrapText = false;
					Util.WrapText(g, _text, _textElement, _text2Element);
				}
			base.Render(g, r);
		}

		/// <summary>
		/// Returns the bounds of the visible label in the view, or an empty rectangle when the
		/// gallery is expanded or no label is shown.
		/// </summary>
		internal override Rectangle GetTextRect(C1.Framework.XView xView)
		{
			Rectangle rcText = Rectangle.Empty;

			if (!_isExpanded)
			{
                if (SuperImageMode)
					rcText = xView.GetBounds(_text2Element);
				else if(_textElement.Visible)
					rcText = xView.GetBounds(_textElement);
			}

			return rcText;
		}

		/// <summary>
		/// Expanded galleries have no single drop-down spot; collapsed ones use the arrow element.
		/// </summary>
		internal override Element GetDropDownSpot()
		{
            if (_isExpanded)
                return null;
			return _arrowElement;
		}

		/// <summary>
		/// In menu mode the image cell mirrors the hot state so that it is drawn highlighted with
		/// the item.
		/// </summary>
		protected override void ProcessHotChanged()
		{
			if (this.IsMenuItem)
				_imageCell.IsHot = this.IsHot;
		}

		protected override void ProcessPressedChanged()
		{
			if (this.IsMenuItem)
				_imageCell.IsPressed = this.IsPressed;
		}

        #endregion

        #region Privates

        /// <summary>
        /// Style-set path: resizes the items, lays out the panel with a temporary Graphics, then
        /// sets the scroll range so that the last row can align to the top. For example, a panel
        /// 130 high with scaled item height 64 and spacing 2 gives (130 + 2) / 66 = 2 rows, 2 * 66
        /// - 2 = 130, Maximum = 130 - 64 = 66, and one step of 66 scrolls by one row.
        /// </summary>
        private void AdjustScrollBar()
        {
            Control control = HostControl;
            // Without a host control there is no Graphics to lay out with, so the range is left
            // unchanged.
            if (control != null)
            {
                AdjustItemSize();

                using (Graphics g = control.CreateGraphics())
                {
                    _gallery.Layout(g);
                }

                _scrollBar.Minimum = 0;

                int topMargin = Util.Scale(_itemSpacing.Height);
                int itemHeight = Util.Scale(_itemSize.Height);
                int itemWithMarginHeight = itemHeight + topMargin;

                // The maximum value should end when the last complete row is visible and not include partial rows
                int visibleMaximum = (int)Math.Ceiling((double)((_gallery.Height + topMargin) / (itemWithMarginHeight)))
                    * itemWithMarginHeight
                    - topMargin;

                _scrollBar.Maximum = visibleMaximum - itemHeight;

                _scrollBar.SmallChange = itemHeight + topMargin;
            }
        }

        /// <summary>
        /// Gives every item the scaled ItemSize and fixes the panel width to exactly VisibleItems
        /// columns: for example, 3 columns of 60 with spacing 2 give 3 * 60 + 2 * 2 = 184. Labels
        /// and other children keep their sizes.
        /// </summary>
        internal void AdjustItemSize()
        {
            foreach (object child in _gallery.Children)
            {
                XRibbonGalleryItem item = child as XRibbonGalleryItem;
                if (item != null)
                {
                    item.Size = Util.SizeScale(_itemSize);
                }
            }

            // Adjust the Width of the panel to exactly match the size of the visible items
            int fixedWidth = _visibleItems * Util.Scale(_itemSize.Width) + (_visibleItems - 1) * Util.Scale(_itemSpacing.Width);
            _scrollPanel.Width = fixedWidth;
            _gallery.Width = fixedWidth; // Force the _gallery to Width of _scrollPanel, *not* _visibleItems columns at smallest item Width
        }

        /// <summary>
        /// Theme path of the scroll range computation; a null theme is taken from the ribbon
        /// control, and without any theme or host nothing changes.
        /// </summary>
        private void AdjustScrollBar(RibbonTheme theme)
        {
            if (theme == null)
            {
                IRibbonControl control = RibbonItem.RibbonControl;
                theme = (control != null) ? control.Theme : null;
                if (theme == null)
                    return;
            }

            Control host = HostControl;
            if (host != null)
            {
                using (Graphics g = host.CreateGraphics())
                {
                    // size all items
                    AdjustItemSize(theme, g);
                }
                _scrollBar.Minimum = 0;

                int itemHeight = Util.Scale(_itemSize.Height);
                int topMargin = Util.Scale(_itemSpacing.Height);
                int visMax = (int)Math.Ceiling((double)((_gallery.Height + topMargin) / (itemHeight + topMargin))) * (itemHeight + topMargin) - topMargin;
                _scrollBar.Maximum = visMax - itemHeight;
                _scrollBar.SmallChange = itemHeight + topMargin;
            }
        }

        internal void AdjustItemSize(RibbonTheme theme, Graphics g)
        {
            foreach (object child in _gallery.Children)
            {
                XRibbonGalleryBaseItem item = child as XRibbonGalleryBaseItem;
                if (item != null)
                {
                    item.Size = Util.SizeScale(_itemSize);
                    // Each item is re-themed with its selected flag, so the selection highlight
                    // survives the resize.
                    item.ApplyThemeInner(theme, item == _selectedItem, true);
                }
            }

            // Adjust the Width of the panel to exactly match the size of the visible items
            int fixedWidth = _visibleItems * Util.Scale(_itemSize.Width) + (_visibleItems - 1) * Util.Scale(_itemSpacing.Width);
            _scrollPanel.Width = fixedWidth;
            _gallery.Width = fixedWidth; // Force the _gallery to Width of _scrollPanel, *not* _visibleItems columns at smallest item Width

            _gallery.Layout(g);
        }

        /// <summary>
        /// The bar value is the positive row offset and the panel position is its negative, so
        /// value 66 shows the panel from Y = -66.
        /// </summary>
        private void _scrollBar_ValueChanged(object sender, EventArgs e)
        {
            _scrollPanel.ScrollPosition = new Point(0, -_scrollBar.Value);
            UpdateScrollButtons();
        }

        /// <summary>
        /// Up is enabled whenever the panel is scrolled down at all; down is enabled until the
        /// position reaches -Maximum.
        /// </summary>
        private void UpdateScrollButtons()
        {
            int pos = _scrollPanel.ScrollPosition.Y;

            _scrollBar.LineUpButton.Enabled = (pos < 0);
            _scrollBar.LineDownButton.Enabled = (pos > -_scrollBar.Maximum);
        }

        /// <summary>
        /// Requests a new wrap on the next Layout or Render; only vertical layouts outside
        /// super-image mode wrap the label.
        /// </summary>
        internal void RewrapText()
        {
            // refresh wrapping
            // (text2Element is used only for item with 2 images
            //  - it doesn't have to be wrapped)
            if (this.VerticalLayout && !SuperImageMode)
                this.NeedWrapText = true;
        }

        /// <summary>
        /// Restores the full label to the first text element. If a wrap is still pending, nothing
        /// has been split yet, so the request is simply cancelled.
        /// </summary>
        internal void UnwrapText()
        {
            if (this.NeedWrapText)
            {
                this.NeedWrapText = false;
                return;
            }
            if (this.VerticalLayout && !SuperImageMode)
            {
                _textElement.Text = _text;
                _text2Element.Text = string.Empty;
            }
        }

        /// <summary>
        /// Switches between showing the label in the first text element and showing all of it in
        /// the second; when the mode is unchanged, only the first element's visibility is updated.
        /// </summary>
        private void SetSuperImageMode(bool value, bool textVisible) 
        {
            if (this.SuperImageMode == value)
            {
                _textElement.Visible = (!value && textVisible);
                return;
            }
            if (value)
            {
                // Any wrap is undone first, so the second element receives the whole label rather
                // than its first line.
                UnwrapText();
                _textElement.Visible = false;
                _text2Element.Text = _textElement.Text;
                this.SuperImageMode = true;
            }
            else
            {
                // Turning the mode off moves the label back, clears the second element and
                // requests a new wrap for vertical layouts.
                _textElement.Text = _text2Element.Text;
                _text2Element.Text = string.Empty;
                _textElement.Visible = textVisible;
                this.SuperImageMode = false;
                RewrapText();
            }
        }

        /// <summary>
        /// Detaches the parts from every cell and clears all three mode flags, so that exactly one
        /// Setup method can rebuild the button afterwards.
        /// </summary>
        private void ClearOldLayout()
        {
            this.DropDownButton.Children.Clear();
            _bottomCell.Children.Clear();
            if (_textCell != null)
                _textCell.Children.Clear();
            if (_dockPanel != null)
                _dockPanel.Children.Clear();
            if (_imageCell != null)
                _imageCell.Children.Clear();
            if (_textCell != null)
                _textCell.Children.Clear();
            if (_descriptionCell != null)
                _descriptionCell.Children.Clear();
            if (_arrowCell != null)
                _arrowCell.Children.Clear();
            this.IsStatusBarItem = false;
            this.IsAppSubMenuItem = false;
            this.IsMenuItem = false;
        }

        /// <summary>
        /// Status bar layout: image, then the text cell, then the bottom row with second text and
        /// arrow; the image starts hidden until one is set.
        /// </summary>
        private void SetupStatusBarItemMode()
        {
            ClearOldLayout();
            _textCell = new RowPanel();
            this.DropDownButton.Children.Add(_imageElement);
            this.DropDownButton.Children.Add(_textCell);
            this.DropDownButton.Children.Add(_bottomCell);
            _textCell.Children.Add(_textElement);
            _bottomCell.Children.Add(_text2Element);
            _bottomCell.Children.Add(_arrowElement);
            _imageElement.Visible = false;
            this.IsStatusBarItem = true;
        }

        /// <summary>
        /// App sub-menu layout: image docked left, arrow right, label on top and the description
        /// filling the rest.
        /// </summary>
        private void SetupAppSubMenuItemMode()
        {
            ClearOldLayout();
            _dockPanel = new DockPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();
            _arrowCell = new RowPanel();
            _descriptionCell = new RowPanel();
            _descriptionElement = new ParagraphElement();
            this.DropDownButton.Children.Add(_dockPanel);
            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            _descriptionCell.Children.Add(_descriptionElement);
            _arrowCell.Children.Add(_arrowElement);
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Top);
            _dockPanel.AddChild(_descriptionCell, DockStyle.Fill);
            _imageElement.Visible = true;
            this.IsAppSubMenuItem = true;
        }

        /// <summary>
        /// Menu layout: image left, arrow right and the label filling the middle.
        /// </summary>
        private void SetupMenuItemMode()
        {
            ClearOldLayout();
            _dockPanel = new DockPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();
            _arrowCell = new RowPanel();
            this.DropDownButton.Children.Add(_dockPanel);
            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            _arrowCell.Children.Add(_arrowElement);
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);
            _imageElement.Visible = true;
            this.IsMenuItem = true;
        }

        #endregion

        /// <summary>
        /// Item panel that wraps items into rows left to right, or right to left, and exposes
        /// itself to accessibility as a list named after the owning gallery.
        /// </summary>
        private class GalleryFlowPanel : FlowPanel, IRibbonAccessibleElement
		{
			private XRibbonGallery _owner;
            private ElementAccessibleObject _accObject;
            internal GalleryFlowPanel(XRibbonGallery owner)
			{
				_owner = owner;
			}

			#region IRibbonAccessibleElement members

			Element IRibbonAccessibleElement.Element
			{
				get { return this; }
			}

			AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
                    // The accessible object is created once and reused for every later query.
                    if (_accObject == null)
                        _accObject = new ElementAccessibleObject(this);
                    return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role
			{
				get { return AccessibleRole.List; }
			}

			string IRibbonAccessibleElement.Name
			{
				get { return ((IRibbonAccessibleElement)_owner).Name; }
			}

			string IRibbonAccessibleElement.Value
			{
				get { return string.Empty; }
				set { }
			}

			AccessibleStates IRibbonAccessibleElement.State
			{
				get { return ((IRibbonAccessibleElement)_owner).State; }
			}

			ArrayList IRibbonAccessibleElement.Children
			{
                get
                {
                    ArrayList children = new ArrayList();
                    RibbonUtil.EnumAccItems(children, this.Children);
                    return children;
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

			#endregion

            /// <summary>
            /// Lays out only when dirty. Each visible child is placed at the cursor; when it would
            /// cross the edge of a non-empty row, the cursor moves down by the row height plus the
            /// vertical spacing. For example, with a content width of 184, items 60 wide and
            /// spacing 2, items go at X = 0, 62 and 124, and a fourth (186 + 60 &gt; 184) starts a
            /// new row.
            /// </summary>
            protected override void LayoutChildren(Graphics g)
            {
                if (!this.IsDirty) return;

                Rectangle r = this.ContentBounds;
                Point p = r.Location;
                Style rs = this.RenderStyle;
                int w = rs.ChildSpacing.Width;
                int h = rs.ChildSpacing.Height;
                bool rtl = this.RightToLeft;
                int lh = 0;
                bool emptyRow = true;
                if (rtl)
                {
                    // In right-to-left mode the cursor starts at the right edge, and children are
                    // placed to its left.
                    p.X += r.Width;
                }

                foreach (Element child in this.Children)
                {
                    if (child is XRibbonGalleryLabel)
                    {
                        RibbonGalleryLabel label = (RibbonGalleryLabel)((XRibbonElement)child).RibbonItem;
                        // Group labels are shown only inside the open popup and only when the
                        // label item is visible.
                        child.Visible = _owner.IsDroppedDown && label.Visible;
                    }

                    // generic layouting without taking in account wrapping
                    if (child.Visible)
                    {
                        if (child.IsDirty)
                        {
                            if (child is XRibbonGalleryLabel)
                            {
                                // The label width extends across the whole gallery
                                child.Width = r.Width;
                                child.Height = -1; // so that label has natural height
                            }
                            child.Layout(g);
                        }

                        if (!rtl)
                        {
                            // exceeded width => move p to the next line
                            if (!emptyRow && p.X + child.Width > r.Right)
                            {
                                emptyRow = true;
                                p.Y += lh + h;
                                p.X = r.X;
                                lh = 0;
                            }

                            child.Location = p;
                            // Zero-width children get a location but do not advance the cursor or
                            // mark the row as used.
                            if (child.Width > 0)
                            {
                                emptyRow = false;
                                lh = Math.Max(lh, child.Height);
                                p.X += child.Width + w;
                            }
                        }
                        else
                        {
                            // fill from right to left

                            // exceeded width => move p to the next line
                            if (!emptyRow && p.X - child.Width < r.X)
                            {
                                emptyRow = true;
                                p.Y += lh + h;
                                p.X = r.Right;
                                lh = 0;
                            }

                            child.Location = new Point(p.X - child.Width, p.Y);
                            if (child.Width > 0)
                            {
                                emptyRow = false;
                                lh = Math.Max(lh, child.Height);
                                p.X -= child.Width + w;
                            }
                        }
                    }
                }
            }
        }

		private class DummyUpDownButton : IRibbonAccessibleElement
		{
			private ButtonElement _button;
			private ElementAccessibleObject _accObject;
			private string _name;

			internal DummyUpDownButton(ButtonElement button, string name)
			{
				_button = button;
				_name = name;
			}

			#region IRibbonAccessibleElement members

			Element IRibbonAccessibleElement.Element
			{
				get { return _button; }
			}

			AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
                    if (_accObject == null)
                        _accObject = new ElementAccessibleObject(this);
                    return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role
			{
				get { return AccessibleRole.PushButton; }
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
				get
				{
					AccessibleStates state = AccessibleStates.None;
					// A disabled button is reported as unavailable; no other state bits are set.
					if (!_button.IsEnabled)
						state |= AccessibleStates.Unavailable;
					return state;
				}
			}

			ArrayList IRibbonAccessibleElement.Children
			{
				get { return null; }
			}
			string IRibbonAccessibleElement.DefaultAction
			{
				get { return "Press"; }
			}
			void IRibbonAccessibleElement.DoDefaultAction()
			{
				// Pressing works only when the real button is enabled and visible; otherwise the
				// action does nothing.
				if (_button.IsEnabled && _button.IsVisible)
					_button.PerformClick();
			}
			void IRibbonAccessibleElement.Focus()
			{
			}

			#endregion
		}
        /// <summary>
        /// Inline scroll panel that leaves mouse-wheel events unhandled, so scrolling happens only
        /// through the line buttons and selection.
        /// </summary>
        private class NoWheelScrollablePanel : ScrollablePanel
        {
            internal NoWheelScrollablePanel()
                : base(new Style())
            {
            }

            public override bool OnMouseWheel(MouseEventArgs e)
            {
                // working with mouse wheel is disabled for better user experience
                return false;
            }
        }
	}
}
