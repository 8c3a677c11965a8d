using C1.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Orientation = System.Windows.Forms.Orientation;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// Represents a Gallery.
    /// </summary>
    class XRibbonGallery : XRibbonDropDownBase
    {
        #region Fields

        /// <summary>
        /// Root of the expanded layout: the scroll-bar column is docked to the right and the padded
        /// item panel fills what is left. SetExpanded(true) makes it the only child.
        /// </summary>
        DockPanel _dockPanelExp;
        /// <summary>
        /// Padded column that wraps _scrollPanel inside _dockPanelExp. Its padding is set in
        /// Initialize and set again in device units by RescaleConstantsForDpi.
        /// </summary>
        ColumnPanel _panel;
        /// <summary>
        /// Column that holds the scroll bar above the drop-down button, but only while expanded.
        /// SetExpanded empties it in both branches.
        /// </summary>
        ColumnPanel _scrollBarPanel;
        ScrollBarElement _scrollBar;
        ScrollablePanel _scrollPanel;
        /// <summary>
        /// When greater than zero, UpdateGroupSizing keeps the gallery collapsed whenever the
        /// sizing includes the MediumToCG flag.
        /// </summary>
        int _minVisibleItems = 0;

        /// <summary>
        /// Built only by the menu-item modes (SetupMenuItemMode, SetupAppSubMenuItemMode), so it is
        /// null until one of them has run. ClearOldLayout checks it for null for that reason.
        /// </summary>
        DockPanel _dockPanel;
        /// <summary>
        /// Cells that are created by the Setup*Mode methods. _descriptionCell exists only in
        /// application submenu mode.
        /// </summary>
        RowPanel _textCell, _descriptionCell;
        ParagraphElement _descriptionElement;
        /// <summary>
        /// Right-docked cell that holds the submenu arrow in both menu modes.
        /// </summary>
        RowPanel _arrowCell;

        // Elements in an expanded state
        IconElementWithStates _iconElement;
        /// <summary>
        /// First line of the label in the collapsed button. Util.WrapText can move the rest of the
        /// label into _text2Element.
        /// </summary>
        RibbonTextElement _textElement;
        /// <summary>
        /// Second label line. It also carries the whole label when an explicit TextImageRelation is
        /// used.
        /// </summary>
        TextElement _text2Element;
        ImageElement _arrowElement;
        /// <summary>
        /// Row that holds the second text line and the drop-down arrow under or beside the first
        /// line in the collapsed button.
        /// </summary>
        RowPanel _bottomCell;

        /// <summary>
        /// Backing field for TextImageRelation. It is only read while choosing the collapsed layout
        /// in UpdateGroupSizing.
        /// </summary>
        TextImageRelation _textImageRelation;
        bool _verticalLayout;
        /// <summary>
        /// Drop-down pane created by CreateDropDownPane. Key tips, GetElements, ScrollToRect and
        /// the hookup methods all go through it, so they assume the pane already exists.
        /// </summary>
        XRibbonGalleryPane _pane;
        XRibbonGalleryItem _selectedItem;
        /// <summary>
        /// Last item passed to the owner's HighlightedItemChanged event. It is used to avoid
        /// raising the event twice for the same item, and it is reset to null when the highlight is
        /// cleared.
        /// </summary>
        RibbonGalleryItem _prevHot;
        Size _itemSize = RibbonConst.Gallery_DefaultItemSize;
        Size _itemSpacing = RibbonConst.Gallery_DefaultItemSpacing;
        /// <summary>
        /// Accessibility proxies for the scroll bar's line buttons. They are created once, the
        /// first time AccChildren is read while expanded.
        /// </summary>
        DummyUpDownButton _dummyUpButton;
        DummyUpDownButton _dummyDownButton;
        /// <summary>
        /// Selection at the moment the drop-down opened. OnPostChanges compares the clicked item
        /// with it to decide whether to restore the inline scroll position.
        /// </summary>
        XRibbonGalleryItem _savedSelectedItem;
        /// <summary>
        /// _maxVisibleItems is the configured column count and _visibleItems the one in effect.
        /// SetVisibleItems can lower the current count temporarily, and ResetVisibleItems brings it
        /// back to the maximum.
        /// </summary>
        int _maxVisibleItems = 3, _visibleItems = 3;
        /// <summary>
        /// Description text last written into _descriptionElement, so the paragraph is rebuilt only
        /// when Description changes.
        /// </summary>
        string _lastDescription = string.Empty;
        string _text = string.Empty;
        /// <summary>
        /// Inline scroll position saved by HookupDropDown and restored when the drop-down closes
        /// without a new selection.
        /// </summary>
        Point _savedScrollPosition = Point.Empty;
        /// <summary>
        /// The single element tree that holds the gallery items. It is reparented between
        /// _scrollPanel and the pane's scroll panel.
        /// </summary>
        GalleryFlowPanel _galleryPanel;
        bool _ownerDraw = false;

        /// <summary>
        /// When false, UpdateGroupSizing never chooses the expanded shape.
        /// </summary>
        bool _canAppearExpanded = true;
        string _selectedGroupName = string.Empty;
        /// <summary>
        /// Optional host for a custom items control. Its control replaces the item list when it
        /// implements IGalleryItemsPanel (see IsItemsPanelMode).
        /// </summary>
        RibbonControlHost _itemsPanel;
        /// <summary>
        /// Size of the items control before the drop-down opened. Size.Empty means no size has been
        /// saved, so OnCloseUp does not restore one.
        /// </summary>
        Size _collapsedItemsPanelSize = Size.Empty;
        /// <summary>
        /// Set by OnCloseUp and cleared by the next Render, which then tries to return focus to
        /// FocusedItem.
        /// </summary>
        bool _checkAfterClose = false;

        #endregion

        #region Constructor
        /// <summary>
        /// Creates the zoom popup for this gallery and marks the gallery as shown in the More panel
        /// and in the simplified view.
        /// </summary>
        internal XRibbonGallery(IRibbonItem ribbonItem) : base(ribbonItem)
        {
            this.ZoomForm = new ZoomGalleryItemPopup(this);

            ShowInMore = true;
            SetShowInSimplified(true, false);
        }

        /// <summary>
        /// Builds both element trees once: the expanded strip (_dockPanelExp) and the parts of the
        /// collapsed button. SetExpanded then decides which tree is attached.
        /// </summary>
        protected override void Initialize()
        {
            // The flow panel is created ahead of base.Initialize, so it already exists if the base
            // setup reaches members of this class that use it.
            _galleryPanel = new GalleryFlowPanel(this);
            base.Initialize();
            ((IToolTipEventElement)DropDownButton).ToolTipShowing += Element_ToolTipShowing;

            _dockPanelExp = new DockPanel();
            _scrollBarPanel = new ColumnPanel();

            _scrollBar = new ScrollBarElement();
            _scrollBar.Orientation = Orientation.Vertical;
            // The scroll bar's children at index 0 and index 4 are replaced by line buttons that
            // route tooltip requests through Element_ToolTipShowing to the owning RibbonGallery.
            var upButton = new GalleryScrollBarLineButton();
            upButton.ToolTipShowing += Element_ToolTipShowing;
            _scrollBar.Children[0] = upButton;
            var downButton = new GalleryScrollBarLineButton();
            downButton.ToolTipShowing += Element_ToolTipShowing;
            _scrollBar.Children[4] = downButton;
            // Only the two line buttons stay visible. The thumb and the page buttons are hidden,
            // so the strip scrolls one row per click.
            _scrollBar.Thumb.Visible = false;
            _scrollBar.PageDownButton.Visible = false;
            _scrollBar.PageUpButton.Visible = false;
            _scrollBar.ButtonSize = 21;
            // A change of Value moves the inline scroll panel; see _scrollBar_ValueChanged.
            _scrollBar.ValueChanged += _scrollBar_ValueChanged;

            // The scroll-bar column is docked to the right before the item panel is added as the
            // fill child.
            _dockPanelExp.AddChild(_scrollBarPanel, DockStyle.Right);

            // This panel ignores the mouse wheel (see NoWheelScrollablePanel). Smooth scrolling is
            // the default, and the methods that jump to a position turn it off around the jump.
            _scrollPanel = new NoWheelScrollablePanel();
            _scrollPanel.ContentElement = _galleryPanel;
            _scrollPanel.SmoothScrolling = true;

            _panel = new ColumnPanel();
            _panel.Style = new Style();
            // Padding in raw units here. RescaleConstantsForDpi replaces it with the same values
            // converted by LogicalToDeviceUnits.
            _panel.Style.Padding = new Thickness(2, 2, 1, 0);
            _panel.Children.Add(_scrollPanel);
            _dockPanelExp.AddChild(_panel, DockStyle.Fill);

            // Collapsed-state parts. The icon starts hidden, and UpdateIconElement shows it once
            // an image exists or the gallery is hosted in a menu.
            _iconElement = new IconElementWithStates(RibbonItem);
            _iconElement.Visible = false;
            _textElement = new RibbonTextElement(null);
            _arrowElement = new ImageElement();
            _text2Element = new TextElement();
            // The bottom row holds the second label line followed by the arrow. SetupDefaultMode
            // rebuilds it in the same order.
            _bottomCell = new RowPanel();
            _bottomCell.Children.Add(_text2Element);
            _bottomCell.Children.Add(_arrowElement);

            // Starts in the collapsed shape. UpdateGroupSizing switches to the expanded strip
            // later when the sizing allows it.
            SetExpanded(false);
        }
        #endregion

        #region XRibbonDropDownBase overrides

        /// <summary>
        /// Adds no cleanup of its own and only defers to the base implementation.
        /// </summary>
        internal override void Dispose()
        {
            base.Dispose();
        }

        internal override bool CanBeAddedToQat
        {
            get { return true; }
        }

        internal override bool AllowShowInMore
        {
            get { return true; }
        }

        /// <summary>
        /// Popups stick to a side border only when the gallery is laid out as a menu item or an
        /// application submenu item.
        /// </summary>
        internal override bool StickPopupToSideBorder
        {
            get { return (IsMenuItem || IsAppSubMenuItem); }
        }

        internal override bool SupportsImageProperty()
        {
            return true;
        }

        internal override bool SupportsLargeImage()
        {
            return true;
        }

        internal override bool SupportsMediumImage()
        {
            return true;
        }

        /// <summary>
        /// When collapsed, the base location is used. When expanded, the tip sits 8 pixels in from
        /// the left and is centred vertically on the bottom edge; for example, rc = (10, 20, 100,
        /// 60) with a tip 16 high gives (18, 72).
        /// </summary>
        internal override Point GetKeyTipLocation(Size size, Rectangle rc)
        {
            if (!IsExpanded)
            {
                return base.GetKeyTipLocation(size, rc);
            }
            else
            {
                int x = rc.X + 8;
                int y = rc.Bottom - (size.Height / 2);
                return new Point(x, y);
            }
        }

        /// <summary>
        /// Only the pane's extra items get key tips; the gallery items themselves are not listed
        /// here.
        /// </summary>
        internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
        {
            RibbonUtil.EnumKeyTipElements(list, _pane.GetElements(ItemListType.ExtraItems));
        }

        /// <summary>
        /// Collapsed, the gallery reports itself as a drop-down grid button; expanded, it reports
        /// itself as a grouping of its inner parts.
        /// </summary>
        protected override AccessibleRole AccRole
        {
            get
            {
                if (!IsExpanded) return AccessibleRole.ButtonDropDownGrid;
                return AccessibleRole.Grouping;
            }
        }

        /// <summary>
        /// Uses Text with the hot-key prefix removed, and falls back to the base name when Text is
        /// empty.
        /// </summary>
        protected override string AccName
        {
            get
            {
                string name = Text;
                name = name.Length > 0 ? Util.RemoveHotKeyPrefix(name) : base.AccName;
                return name;
            }
        }

        /// <summary>
        /// The value is the owning RibbonGallery's SelectedIndex as text. The setter parses it,
        /// ignores strings that are not integers, and applies it only when the gallery is enabled
        /// and visible or auto-hidden.
        /// </summary>
        protected override string AccValue
        {
            get
            {
                return ((RibbonGallery)RibbonItem).SelectedIndex.ToString();
            }
            set
            {
                if (IsEnabled && (IsVisible || AutoHidden))
                {
                    int val;
                    if (int.TryParse(value, out val))
                    {
                        ((RibbonGallery)RibbonItem).SelectedIndex = val;
                    }
                }
            }
        }

        /// <summary>
        /// The expanded strip clears HasPopup from the base state flags.
        /// </summary>
        protected override AccessibleStates AccState
        {
            get
            {
                AccessibleStates state = base.AccState;
                
                if (IsExpanded) state &= ~AccessibleStates.HasPopup;
                
                return state;
            }
        }

        /// <summary>
        /// Expanded, the accessible children are, in order, the item list, proxies for the row-up
        /// and row-down buttons, and the drop-down button. Collapsed, the base children are used.
        /// </summary>
        protected override ArrayList AccChildren
        {
            get
            {
                if (IsExpanded)
                {
                    ArrayList children = new ArrayList();
                    children.Add(_galleryPanel);
                    // The proxies wrap the scroll bar's line buttons and are built once; later
                    // reads reuse the same instances.
                    if (_dummyUpButton == null)
                    {
                        _dummyUpButton = new DummyUpDownButton(_scrollBar.LineUpButton, "Row Up");
                        _dummyDownButton = new DummyUpDownButton(_scrollBar.LineDownButton, "Row Down");
                    }
                    children.Add(_dummyUpButton);
                    children.Add(_dummyDownButton);
                    children.Add(DropDownButton);
                    return children;
                }
                else
                {
                    return base.AccChildren;
                }
            }
        }

        /// <summary>
        /// Expanded, there is no default action. Collapsed, the action opens the drop-down, and
        /// DoAccDefaultAction performs it only while the gallery is enabled and visible.
        /// </summary>
        protected override string AccDefaultAction
        {
            get
            {
                if (IsExpanded) return string.Empty;

                return "Open";
            }
        }

        protected override void DoAccDefaultAction()
        {
            if (!IsExpanded && IsEnabled && IsVisible)
            {
                ClickDropDown();
            }
        }

        /// <summary>
        /// Flow panel that shows the gallery items. Items is the master list, and UpdateLayout
        /// rebuilds Children from it with group headers inserted. LayoutChildren then places
        /// visible children left to right, or right to left, wrapping to new rows, and applies the
        /// owner's group filter while the drop-down is open.
        /// </summary>
        private class GalleryFlowPanel : FlowPanel, IRibbonAccessibleElement
        {
            #region Fields
            XRibbonGallery _owner;
            ElementAccessibleObject _accObject;
            #endregion Fields

            internal GalleryFlowPanel(XRibbonGallery owner)
            {
                _owner = owner;
                // The master item list. It is separate from Children, which UpdateLayout clears
                // and refills.
                Items = new ElementList(this);
            }

            #region IRibbonAccessibleElement Members
            Element IRibbonAccessibleElement.Element { get { return this; } }

            /// <summary>
            /// The accessible object is created on first use and cached in _accObject.
            /// </summary>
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

            AccessibleRole IRibbonAccessibleElement.Role { get { return AccessibleRole.List; } }

            /// <summary>
            /// Name and state are taken from the owning gallery, so the list is announced under the
            /// gallery's name.
            /// </summary>
            string IRibbonAccessibleElement.Name { get { return ((IRibbonAccessibleElement)_owner).Name; } }

            string IRibbonAccessibleElement.Value { get { return string.Empty; } set { } }

            AccessibleStates IRibbonAccessibleElement.State { get { return ((IRibbonAccessibleElement)_owner).State; } }

            /// <summary>
            /// Built on each read from the current Children, so group headers and item order match
            /// the last UpdateLayout.
            /// </summary>
            ArrayList IRibbonAccessibleElement.Children
            {
                get
                {
                    ArrayList children = new ArrayList();
                    RibbonUtil.EnumAccItems(children, Children);
                    return children;
                }
            }

            string IRibbonAccessibleElement.DefaultAction { get { return string.Empty; } }

            void IRibbonAccessibleElement.DoDefaultAction() { }

            void IRibbonAccessibleElement.Focus() { }

            #endregion

            public ElementList Items { get; }

            /// <summary>
            /// Group header elements currently in Children, in layout order. ApplyStyleSet restyles
            /// them through this property.
            /// </summary>
            public IEnumerable<XRibbonGalleryGroup> Groups
            {
                get
                {
                    return this.Children.OfType<XRibbonGalleryGroup>();
                }
            }

            /// <summary>
            /// Rebuilds Children. In items-panel mode the panel holds only the host element.
            /// Otherwise ungrouped items come first, then one new header per group name, followed
            /// by that group's visible items. For example, A(""), B("x"), C(""), D("y"), E("x")
            /// becomes A, C, [x], B, E, [y], D.
            /// </summary>
            public void UpdateLayout()
            {
                Children.Clear();
                if (_owner.IsItemsPanelMode)
                {
                    Children.Add(_owner.ItemsPanelHost.XRibbonElement);
                    return;
                }

                var items = Items.Cast<XRibbonGalleryItem>();
                // GroupBy keeps groups in the order their names first appear, and it skips items
                // whose RibbonItem is hidden. Ungrouped items are added whatever their visibility;
                // LayoutChildren decides whether they show.
                var groups = items.Where(x => x.RibbonItem.Visible && !string.IsNullOrEmpty(x.GroupName)).GroupBy(x => x.GroupName);
                var items2 = items.Where(x => string.IsNullOrEmpty(x.GroupName));
                foreach (var item in items2)
                {
                    Children.Add(item);
                }
                foreach (var kvg in groups)
                {
                    // A new header element is created on every rebuild and styled at once when the
                    // owner is already attached to a ribbon.
                    var group = new XRibbonGalleryGroup(_owner.RibbonItem);
                    group.Text = kvg.Key;
                    Children.Add(group);
                    if (_owner.XRibbon != null) { group.ApplyStyleSet(_owner.XRibbon.XStyleSet); }

                    foreach (var item in kvg)
                    {
                        Children.Add(item);
                    }
                }
            }

            /// <summary>
            /// Runs only when the panel is dirty. Each visible child is laid out if it is dirty,
            /// then placed at the cursor p. The cursor moves along a row and wraps to the next row
            /// when the child would cross the far edge of the content bounds.
            /// </summary>
            protected override void LayoutChildren(Graphics g)
            {
                if (IsDirty)
                {
                    Rectangle cr = ContentBounds;
                    Point p = cr.Location;
                    Style style = RenderStyle;
                    int spacingX = style.ChildSpacing.Width;
                    int spacingY = style.ChildSpacing.Height;
                    bool RightToLeft = this.RightToLeft;
                    int lineHeight = 0;
                    bool updateLocation = true;

                    if (RightToLeft)
                    {
                        // In right-to-left mode the cursor starts at the right edge and children
                        // are placed leftwards from it.
                        p.X += cr.Width;
                    }

                    foreach (Element child in Children)
                    {
                        // An empty name means no filtering. The selected group name is used only
                        // when AllowGroupFiltering is set.
                        string groupName = _owner.AllowGroupFiltering ? _owner.SelectedGroupName : string.Empty;

                        var group = child as XRibbonGalleryGroup;
                        if (group != null)
                        {
                            // Group headers are shown only while the drop-down is open. With a
                            // filter active, headers of other groups are hidden as well.
                            child.Visible = _owner.IsDroppedDown;
                            if (child.Visible && _owner.AllowGroupFiltering && !string.IsNullOrEmpty(groupName) && groupName != group.Text)
                            {
                                child.Visible = false;
                            }
                        }

                        var item = child as XRibbonGalleryItem;
                        // Items whose RibbonItem is visible are made visible again first, because
                        // an earlier filtered pass may have hidden them.
                        if (item != null && item.RibbonItem.Visible)
                        {
                            item.Visible = true;
                        }
                        // While dropped down, the group filter hides items from other groups, and
                        // also ungrouped items, since their empty group name does not match.
                        if (_owner.IsDroppedDown && item != null && !string.IsNullOrEmpty(groupName) && groupName != item.GroupName)
                        {
                            item.Visible = false;
                        }

                        if (child.Visible)
                        {
                            if (child.IsDirty)
                            {
                                // A hosted control element is stretched to the full content bounds
                                // before it is laid out.
                                var host = child as XRibbonControlHost;
                                if (host != null)
                                {
                                    host.ControlHostElement.Width = cr.Width;
                                    host.ControlHostElement.Height = cr.Height;
                                }
                                // Group headers take the full content width, so each one ends up
                                // on a row of its own. Their height is set to -1 before Layout.
                                if (child is XRibbonGalleryGroup)
                                {
                                    child.Width = cr.Width;
                                    child.Height = -1;
                                }
                                child.Layout(g);
                            }

                            // updateLocation is true while the current row is still empty, so the
                            // first child of a row is never wrapped, even when it is wider than
                            // the row. Example: content X = 0, width 100, spacing 4, children 40
                            // wide: they go at 0 and 44, and the third wraps because 88 + 40 >
                            // 100.
                            if (!RightToLeft)
                            {
                                if (!updateLocation && p.X + child.Width > cr.Right)
                                {
                                    updateLocation = true;
                                    p.Y += lineHeight + spacingY;
                                    p.X = cr.X;
                                    lineHeight = 0;
                                }
                                child.Location = p;
                                // A zero-width child takes the cursor position but does not
                                // advance the cursor, does not count toward the row height, and
                                // leaves the row marked as still empty.
                                if (child.Width > 0)
                                {
                                    updateLocation = false;
                                    lineHeight = Math.Max(lineHeight, child.Height);
                                    p.X += child.Width + spacingX;
                                }
                            }
                            else
                            {
                                // Mirror of the left-to-right case: a row wraps when the child
                                // would cross the left edge, and the child's right edge is placed
                                // at the cursor.
                                if (!updateLocation && p.X - child.Width < cr.X)
                                {
                                    updateLocation = true;
                                    p.Y += lineHeight + spacingY;
                                    p.X = cr.Right;
                                    lineHeight = 0;
                                }
                                child.Location = new Point(p.X - child.Width, p.Y);
                                if (child.Width > 0)
                                {
                                    updateLocation = false;
                                    lineHeight = Math.Max(lineHeight, child.Height);
                                    p.X -= child.Width + spacingX;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Written only by SetExpanded. Many members below branch on it to decide which element
        /// tree they touch.
        /// </summary>
        internal bool IsExpanded { get; private set; } = true;

        /// <summary>
        /// When true, the next expanded Layout rebuilds the panel's children, lays out again and
        /// scrolls to the selection. SetExpanded sets it, and so do the selection methods when
        /// scrolling has to wait.
        /// </summary>
        internal bool FirstLayout { get; set; } = true;

        public ZoomGalleryItemPopup ZoomForm { get; }

        internal bool AllowZooming { get; set; }

        internal bool AllowGroupFiltering { get; set; }

        /// <summary>
        /// Repaints only when the value actually changes.
        /// </summary>
        internal bool OwnerDraw
        {
            get { return _ownerDraw; }
            set
            {
                if (_ownerDraw != value)
                {
                    _ownerDraw = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Changing the value triggers UpdateControlLayout, so UpdateGroupSizing can reconsider the
        /// expanded shape.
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
        /// Sets the first label line and clears the second. A pending wrap is requested when the
        /// layout is vertical, and the control layout is refreshed only while collapsed.
        /// </summary>
        internal string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    _textElement.Text = value;
                    _text2Element.Text = string.Empty;
                    RewrapText();
                    if (!IsExpanded)
                    {
                        UpdateControlLayout();
                    }
                }
            }
        }

        /// <summary>
        /// True when the icon element holds a real image instead of its default image.
        /// </summary>
        internal bool HasImage
        {
            get
            {
                return !_iconElement.IsDefaultImage;
            }
        }

        /// <summary>
        /// Disposes the previous host's control and then the host itself. It stores the result of
        /// value.Clone() cast to RibbonControlHost, so a clone of any other type leaves the
        /// property null. The stored host is given this gallery's ribbon item as owner.
        /// </summary>
        internal RibbonControlHost ItemsPanelHost
        {
            get { return _itemsPanel; }
            set
            {
                _itemsPanel?.Control?.Dispose();
                _itemsPanel?.Dispose();
                _itemsPanel = value?.Clone() as RibbonControlHost;
                _itemsPanel?.SetOwner(RibbonItem);
            }
        }

        /// <summary>
        /// Only meaningful when IsItemsPanelMode is true; the callers below check that first.
        /// </summary>
        internal IGalleryItemsPanel ItemsPanel
        {
            get { return ItemsPanelHost.Control as IGalleryItemsPanel; }
        }

        /// <summary>
        /// True only when a host exists and its control implements IGalleryItemsPanel.
        /// </summary>
        internal bool IsItemsPanelMode
        {
            get { return ItemsPanelHost != null && ItemsPanelHost.Control is IGalleryItemsPanel; }
        }

        /// <summary>
        /// Target for the focus check that Render runs after the drop-down closes. It is handed to
        /// ItemsPanel.FocusItem, and when that returns false it is focused directly if it is a
        /// Control.
        /// </summary>
        internal object FocusedItem { get; set; }

        /// <summary>
        /// The icon stays visible in menus even without an image, so the image column of menu items
        /// keeps its place.
        /// </summary>
        private void UpdateIconElement()
        {
            _iconElement.Visible = HasImage || IsHostedInMenu;
        }

        internal RowPanel ImageCell { get; private set; }

        /// <summary>
        /// Only a collapsed gallery hosted in a ribbon group re-runs group sizing and layout when
        /// the value changes.
        /// </summary>
        internal override TextImageRelation TextImageRelation
        {
            get
            {
                return _textImageRelation;
            }
            set
            {
                if (_textImageRelation != value)
                {
                    _textImageRelation = value;
                    if (!IsExpanded && IsHostedInGroup)
                    {
                        UpdateGroupSizing(this.GroupSizing);
                        UpdateControlLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Turning the value off unwraps the label and makes a collapsed button horizontal. Turning
        /// it on is accepted only outside initialization and only in a ribbon group; otherwise the
        /// request is ignored and the value stays false.
        /// </summary>
        internal override bool VerticalLayout
        {
            get { return _verticalLayout; }
            set
            {
                if (VerticalLayout != value)
                {
                    if (!value)
                    {
                        UnwrapText();

                        if (!IsExpanded)
                        {
                            DropDownButton.Orientation = Orientation.Horizontal;
                        }

                        _verticalLayout = false;
                    }
                    else if (!RibbonItem.Initializing && IsHostedInGroup)
                    {
                        // The actual split into two lines happens in the next collapsed Layout or
                        // Render, where a Graphics object is available.
                        NeedWrapText = true;

                        if (!IsExpanded)
                        {
                            DropDownButton.Orientation = Orientation.Vertical;
                        }

                        _verticalLayout = true;
                    }
                }
            }
        }

        /// <summary>
        /// No equality check is made. In the expanded shape every assignment resizes the items,
        /// recomputes the scroll range, keeps the selection in view and relays out the control.
        /// </summary>
        internal Size ItemSize
        {
            get { return _itemSize; }
            set
            {
                _itemSize = value;
                if (IsExpanded)
                {
                    AdjustScrollBar();
                    ScrollToSelectedItem();
                    UpdateControlLayout();
                }
            }
        }

        /// <summary>
        /// Spacing becomes the panel's ChildSpacing inside ApplyStyleSet, so the theme is reapplied
        /// to take effect.
        /// </summary>
        internal Size ItemSpacing
        {
            get { return _itemSpacing; }
            set
            {
                if (_itemSpacing != value)
                {
                    _itemSpacing = value;
                    if (IsExpanded)
                    {
                        ReapplyTheme();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the width of one item plus one gap, converted with ScaleToDeviceDPI. For
        /// example, 40 + 2 gives 42 before scaling. In items-panel mode the panel's own item width
        /// replaces it.
        /// </summary>
        internal int GetItemWidth()
        {
            var panelW = ItemSize.Width + ItemSpacing.Width;

            panelW = ScaleToDeviceDPI(panelW);

            if (IsItemsPanelMode)
            {
                panelW = ItemsPanel.GetItemWidth();
            }

            return panelW;
        }

        /// <summary>
        /// Setting it changes both the maximum and the current count and relays out the control.
        /// SetVisibleItems changes only the current count.
        /// </summary>
        internal int VisibleItems
        {
            get
            {
                return _visibleItems;
            }
            set
            {
                _maxVisibleItems = value;
                SetVisibleItems(value, true);
            }
        }

        internal int MinVisibleItems
        {
            get { return _minVisibleItems; }
            set { _minVisibleItems = value; }
        }

        /// <summary>
        /// Restores the count last set through VisibleItems after a temporary SetVisibleItems call.
        /// </summary>
        internal void ResetVisibleItems()
        {
            SetVisibleItems(_maxVisibleItems);
        }

        /// <summary>
        /// Does nothing when the count is unchanged. A collapsed gallery only stores it. An
        /// expanded one passes it to a custom items panel, recomputes item sizes and the scroll
        /// range, scrolls to the selection and, on request, relays out the control.
        /// </summary>
        internal void SetVisibleItems(int visibleItems, bool updateControlLayout = false)
        {
            if (_visibleItems != visibleItems)
            {
                _visibleItems = visibleItems;
                if (IsExpanded)
                {
                    if (IsItemsPanelMode)
                    {
                        ItemsPanel.SetVisibleItems(visibleItems);
                    }

                    AdjustScrollBar();
                    ScrollToSelectedItem();

                    if (updateControlLayout)
                    {
                        UpdateControlLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Selection flags are toggled only on items whose parent is the gallery panel. The old
        /// item is deselected before the new one is marked.
        /// </summary>
        internal XRibbonGalleryItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    if (_selectedItem != null && _selectedItem.Parent == _galleryPanel)
                    {
                        _selectedItem.SetSelected(false);
                    }
                    _selectedItem = value;
                    if (_selectedItem != null && _selectedItem.Parent == _galleryPanel)
                    {
                        _selectedItem.SetSelected(true);
                    }
                }
            }
        }

        /// <summary>
        /// -1 clears the selection and any other out-of-range index throws. The index counts
        /// positions in Items, hidden items included, so it does not follow the on-screen order
        /// once groups reorder the children.
        /// </summary>
        internal void SetSelectedIndex(int index)
        {
            if (index == -1)
            {
                SelectedItem = null;
            }
            else
            {
                if (index < 0 || index >= GalleryPanelItems.Count)
                {
                    throw new ArgumentOutOfRangeException();
                }
                // An entry that is not a gallery item gives a null selection through the 'as'
                // cast.
                SelectedItem = GalleryPanelItems[index] as XRibbonGalleryItem;
            }
            // An expanded gallery scrolls at once only when its host control is visible; otherwise
            // the scroll waits for the next Layout through FirstLayout.
            if (IsExpanded)
            {
                var hostControl = HostControl;
                if (hostControl != null && hostControl.Visible)
                {
                    ScrollToSelectedItem();
                }
                else
                {
                    FirstLayout = true;
                }
            }
        }

        internal ElementList GalleryPanelItems
        {
            get { return _galleryPanel.Items; }
        }

        internal int GalleryPanelHeight
        {
            get { return _galleryPanel.Height; }
        }

        internal int GalleryPanelWidth
        {
            get { return _galleryPanel.Width; }
        }

        internal ElementList GetElements(ItemListType listType)
        {
            return _pane.GetElements(listType);
        }

        /// <summary>
        /// While dropped down, the pane is first reset to the origin and then scrolled so that rect
        /// is in view. Inline, rect is shifted by the current scroll offset and checked against the
        /// visible content bounds, and scrolling happens only when it is not already fully visible.
        /// </summary>
        internal void ScrollToRect(Rectangle rect)
        {
            if (IsDroppedDown)
            {
                _pane.ScrollablePanel.ScrollPosition = Point.Empty;
                _pane.ScrollablePanel.ScrollIntoView(rect);
                return;
            }
            var showRect = rect;
            showRect.Offset(_scrollPanel.ScrollPosition);
            if (_scrollPanel.ContentBounds.Contains(showRect))
            {
                return;
            }
            // The jump is done without smooth scrolling. The scroll bar is synced to the new
            // position, and the line buttons are enabled or disabled again.
            _scrollPanel.SmoothScrolling = false;
            _scrollPanel.ScrollPosition = Point.Empty;
            _scrollPanel.ScrollIntoView(rect);
            _scrollBar.Value = -_scrollPanel.ScrollPosition.Y;
            _scrollPanel.SmoothScrolling = true;
            UpdateScrollButtons();
        }

        /// <summary>
        /// When the selected item still needs layout, its bounds are not usable yet, so the scroll
        /// is deferred through FirstLayout. Otherwise the view jumps to the item, or to the top
        /// when nothing is selected. For example, a resulting ScrollPosition.Y of -120 sets the
        /// scroll bar to 120.
        /// </summary>
        internal void ScrollToSelectedItem()
        {
            if (_selectedItem != null && _selectedItem.IsDirty)
            {
                FirstLayout = true;
                return;
            }
            _scrollPanel.SmoothScrolling = false;
            if (_selectedItem != null)
            {
                _scrollPanel.ScrollIntoView(_selectedItem);
            }
            else
            {
                _scrollPanel.ScrollPosition = Point.Empty;
            }
            _scrollBar.Value = -_scrollPanel.ScrollPosition.Y;
            _scrollPanel.SmoothScrolling = true;
            UpdateScrollButtons();
        }

        /// <summary>
        /// A change is also pushed to the owning RibbonGallery's SelectedGroupName.
        /// </summary>
        internal string SelectedGroupName
        {
            get { return _selectedGroupName; }
            set
            {
                if (_selectedGroupName != value)
                {
                    _selectedGroupName = value;
                    (this.RibbonItem as RibbonGallery).SelectedGroupName = value;
                }
            }
        }

        /// <summary>
        /// In items-panel mode, updates the bounds of the hosted control through the host element;
        /// otherwise it does nothing.
        /// </summary>
        internal void UpdateHostedControlBounds()
        {
            if (IsItemsPanelMode)
            {
                ItemsPanelHost.XRibbonControlHost.ControlHostElement.UpdateControlBounds();
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Tags the event with the style name of the element that raised it, then lets the owning
        /// RibbonGallery raise its public tooltip event.
        /// </summary>
        private void Element_ToolTipShowing(object sender, ElementToolTipEventArgs e)
        {
            var el = sender as Element;
            if (el != null)
            {
                var gallery = this.RibbonItem as RibbonGallery;
                if (gallery != null)
                {
                    e.ElementName = el.Style?.Name;
                    gallery.RaiseElementToolTipShowing(e);
                }
            }
        }

        /// <summary>
        /// When the item is hot and differs from the last one reported, the owner's event is raised
        /// with that item. When it is no longer hot, null is raised and _prevHot cleared, but not
        /// while the pointer is over another item or item button of this same gallery.
        /// </summary>
        internal void RaiseHighlightedItemChanged(RibbonGalleryItem item)
        {
            var gallery = this.RibbonItem as RibbonGallery;

            if (gallery != null)
            {
                if (!item.XRibbonGalleryItem.IsHot)
                {
                    var hosting = false;

                    var xview = this.HostControl as XView;
                    if (xview != null)
                    {
                        if (xview.HoveredElement is XRibbonGalleryItem || xview.HoveredElement is XRibbonGalleryItem.RibbonGalleryButtonElement)
                        {
                            if (xview.HoveredElement.GetParentOfType(typeof(XRibbonGallery)) == this)
                            {
                                hosting = true;
                            }
                        }
                    }

                    if (hosting == false)
                    {
                        _prevHot = null;
                        gallery.RaiseHighlightedItemChanged(null);
                    }
                }
                else if (_prevHot != item)
                {
                    _prevHot = item;
                    gallery.RaiseHighlightedItemChanged(item);
                }
            }
        }

        #endregion

        #region Private methods

        #region Overrides

        /// <summary>
        /// Empty only when the base list is empty and no custom items control is hosted.
        /// </summary>
        internal override bool DropDownIsEmpty
        {
            get
            {
                if (base.DropDownIsEmpty)
                {
                    return ItemsPanelHost?.Control == null;
                }
                return false;
            }
        }

        internal override Image GetActualImage()
        {
            return _iconElement.GetActualImage();
        }

        internal override string GetItemKeyLabel()
        {
            return Text;
        }

        /// <summary>
        /// Creates the pane and keeps it in _pane, which the hookup, key-tip and scrolling methods
        /// use.
        /// </summary>
        internal override XRibbonDropDownPane CreateDropDownPane()
        {
            _pane = new XRibbonGalleryPane(this);
            return _pane;
        }

        /// <summary>
        /// Before the popup shows: the items panel leaves the inline scroll panel and becomes the
        /// content of the pane's scroll panel. The inline scroll position and the current selection
        /// are saved, and the popup form's selection is made to match.
        /// </summary>
        protected override void HookupDropDown()
        {
            _pane.Filter.HostDropDownForm = PopupForm;
            // The panel is taken out of the inline scroll panel before it becomes the pane's
            // content, so it is never attached in both places.
            _scrollPanel.Children.Clear();
            _pane.ScrollBarPanel.ContentElement = _galleryPanel;
            _savedScrollPosition = _scrollPanel.ScrollPosition;
            _savedSelectedItem = SelectedItem;
            var galForm = (GalleryPopupForm)PopupForm;
            if (_savedSelectedItem != null)
            {
                galForm.SelectedItem = _savedSelectedItem;
            }
            else
            {
                galForm.DeselectCurrentItem();
            }
            base.HookupDropDown();
        }

        /// <summary>
        /// After the popup closes, the pane is detached and the items panel goes back into the
        /// inline scroll panel. An expanded gallery then recomputes its scroll range and lays out
        /// the scroll panel when a host control exists.
        /// </summary>
        protected override void UnhookDropDown()
        {
            base.UnhookDropDown();
            _pane.Filter.HostDropDownForm = null;
            _pane.ScrollBarPanel.ScrollablePanel.Children.Clear();
            _scrollPanel.ContentElement = _galleryPanel;
            if (IsExpanded)
            {
                AdjustScrollBar();
                if (HostControl != null)
                {
                    _scrollPanel.Layout();
                }
            }
        }

        #endregion

        #region Drawing

        internal override BasePopupForm CreatePopupForm()
        {
            return new GalleryPopupForm(this);
        }

        /// <summary>
        /// Icon sizes are logical pixels converted with the ribbon item's LogicalToDeviceUnits: 16
        /// for small, 20 for medium, 32 for large. Each call also refreshes the icon's visibility.
        /// </summary>
        internal override void SwitchToSmallImage()
        {
            int sz = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(16);
            _iconElement.ChangeSize(new Size(sz, sz));
            UpdateIconElement();
        }

        internal void SwitchToMediumImage()
        {
            int sz = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(20);
            _iconElement.ChangeSize(new Size(sz, sz));
            UpdateIconElement();
        }

        internal void SwitchToLargeImage()
        {
            int sz = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(32);
            _iconElement.ChangeSize(new Size(sz, sz));
            UpdateIconElement();
        }

        /// <summary>
        /// Rebuilds the children for one shape and always requests a first-layout pass. Collapsed:
        /// the drop-down button holds the icon, the label and the bottom row, laid out
        /// horizontally. Expanded: the scroll bar and the drop-down button are stacked vertically
        /// in the side column.
        /// </summary>
        internal void SetExpanded(bool expanded)
        {
            FirstLayout = true;

            if (!expanded)
            {
                // change style to non-expanded state
                IsExpanded = false;
                Children.Clear();
                _scrollBarPanel.Children.Clear();
                DropDownButton.Children.Clear();
                DropDownButton.Children.Add(_iconElement);
                DropDownButton.Children.Add(_textElement);
                DropDownButton.Children.Add(_bottomCell);
                DropDownButton.Orientation = Orientation.Horizontal;
                Children.Add(DropDownButton);
                SetFlags(ElementFlags.KeepPressedState, true);
            }
            else
            {
                // change style to expanded state
                IsExpanded = true;
                Children.Clear();
                _scrollBarPanel.Children.Clear();
                DropDownButton.Children.Clear();
                _scrollBarPanel.Children.Add(_scrollBar);
                _scrollBarPanel.Children.Add(DropDownButton);
                DropDownButton.Orientation = Orientation.Vertical;
                Children.Add(_dockPanelExp);
            }
        }

        /// <summary>
        /// Chooses between the expanded strip and the collapsed button for the given group sizing,
        /// then sizes the parts of whichever shape is active. Returns true in every case.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
        {
            // Calculate possible states
            bool canHaveSmall = ((sizing & GroupSizing.MediumToCG) != 0);
            // Under LargeImageOnly, small images are ruled out, and a large image counts only when
            // the icon's largest normal image reaches the ribbon's large image size in device
            // units.
            bool canHaveLarge = false;

            if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
            {
                canHaveSmall = false;
                var size = _iconElement.GetMaxSize(IconVisualState.Normal);
                var reqSize = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(RibbonConst.Ribbon_LargeImageSize);
                canHaveLarge = size.Width >= reqSize.Width && size.Height >= reqSize.Height;
            }

            // A tooltip that was copied from the label earlier is removed here, so the small-image
            // branch below can copy it again or leave it off.
            if (this.LabelInToolTip)
            {
                this.ToolTip = string.Empty;
                this.LabelInToolTip = false;
            }

            RibbonStyle rs = xss.RibbonStyle;

            // Expanded requires CanAppearExpanded, a sizing that is not one of the
            // collapsed-gallery values, and not being in the More panel. MinVisibleItems > 0 also
            // rules it out when MediumToCG is set; for example, MediumToCG with MinVisibleItems =
            // 2 gives the collapsed button.
            bool expanded = CanAppearExpanded && sizing != GroupSizing.CollapsedGalleries 
                && sizing != GroupSizing.ExtendedCollapsedGallery
                && !this.IsHostedInMoreSimplifiedPanel
                && ((sizing & GroupSizing.MediumToCG) == 0 || !(MinVisibleItems > 0));

            // After the shape changes, the icon set is re-added to the icon's normal visual state.
            if (expanded != IsExpanded)
            {
                SetExpanded(expanded);
                IconSet iset = GetIconSet();
                if (iset != null)
                {
                    _iconElement.AddVisualStateGroup(IconVisualState.Normal, iset);
                    UpdateIconElement();
                }
            }

            // Model state change
            _text2Element.Visible = false;

            if (IsExpanded)
            {
                // Expanded style has no dependencies on group sizing
                if (IsHostedInSimplifiedView)
                {
                    // Simplified view: a 32-unit viewport. The control height comes from
                    // ExpandedMediumGalleryHeight, the button is that height minus padding on both
                    // sides, and the scroll bar is hidden, so only the drop-down button appears
                    // beside the items.
                    _scrollPanel.Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits((int)32);

                    StyleConstSet scs = xss.RibbonStyle.ConstSet;
                    int buttonHeight1 = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(scs[ StyleConst.ExpandedMediumGalleryHeight ]);
                    Height = buttonHeight1;

                    buttonHeight1 -= ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(scs[ StyleConst.ExpandedGalleryPadding ])*2;
                    Style = xss[ XGalleryStyles.OuterPanel ];
                    int bw = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.GalleryButtonWidth ]);
                    DropDownButton.Style = xss[ XGalleryStyles.DropDownButton ];
                    DropDownButton.Width = bw; 
                    DropDownButton.Height = buttonHeight1;
                    _textElement.Style = xss[ XCommonStyles.NormalText ];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                    _scrollBar.Visible = false;
                    _scrollBarPanel.Height = buttonHeight1;
                }
                else
                {
                    // Classic view: a 60-unit viewport. The control is the gallery height plus
                    // padding on both sides. Up and down each take a third of the gallery height,
                    // and the drop-down button gets the rest; for example, 67 splits into 22, 22
                    // and 23.
                    _scrollPanel.Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits((int)60);

                    StyleConstSet scs = xss.RibbonStyle.ConstSet;
                    int buttonHeight1 = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(scs[ StyleConst.ExpandedGalleryHeight ]);
                    Height = buttonHeight1 + ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(scs[ StyleConst.ExpandedGalleryPadding ])*2;

                    Style = xss[ XGalleryStyles.OuterPanel ];
                    int bw = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.GalleryButtonWidth ]);
                    int phyH = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.ExpandedGalleryHeight ]);
                    int buttonHeight2 = phyH / 3;

                    _scrollBar.Visible = true;
                    _scrollBar.LineUpButton.Style = xss[ XGalleryStyles.UpScrollButton ];
                    _scrollBar.LineUpButton.Width =  bw;
                    _scrollBar.LineUpButton.Height = buttonHeight2;
                    _scrollBar.LineDownButton.Style = xss[ XGalleryStyles.DownScrollButton ];
                    _scrollBar.LineDownButton.Width = bw;
                    _scrollBar.LineDownButton.Height = buttonHeight2;
                    _scrollBar.Height = buttonHeight2 + buttonHeight2;
                    _scrollBar.Width = bw;
                    DropDownButton.Style = xss[ XGalleryStyles.DropDownButton ];
                    DropDownButton.Width = bw;
                    DropDownButton.Height = phyH - buttonHeight2 - buttonHeight2;
                    _textElement.Style = xss[ XCommonStyles.NormalText ];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                    _scrollBarPanel.Height = phyH;
                }
                // The scroll range and button states are recomputed for the new sizes.
                AdjustScrollBar();
                UpdateScrollButtons();
            }
            else
            {
                // Collapsed: the label layout and image size are chosen from four cases:
                // simplified view, explicit TextImageRelation, large image, or small image.
                Style = xss[ XCommonStyles.SpreadContents ];
                DropDownButton.SetFlags(ElementFlags.KeepHotState, true);
                DropDownButton.SetFlags(ElementFlags.KeepPressedState, true);

                if (!canHaveLarge)
                {
                    canHaveLarge = _iconElement.HasLargeImage(IconVisualState.Normal);
                }
                bool hasSmall = _iconElement.HasSmallImage(IconVisualState.Normal);

                // If in simplified view, show only medium image
                if (IsHostedInSimplifiedView)
                {
                    VerticalLayout = false;
                    Height = xss.SimplifiedInnerContentAreaHeight;
                    DropDownButton.Style = xss[ XElementStyles.MediumButton ];
                    DropDownButton.Orientation = Orientation.Horizontal;
                    _textElement.Style = xss[ XCommonStyles.CenteredText ];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _text2Element.Style = xss[ XCommonStyles.CenteredText ];
                    _text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
                    _textElement.Visible = true;
                    _text2Element.Visible = true;
                    _iconElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageFlip : XCommonStyles.SmallImage];
                    SwitchToMediumImage();
                }
                // See if explicit image/text positioning is used, and the user has image assigned
                else if (TextImageRelation != TextImageRelation.Automatic && HasImage
                    && (!hasSmall || (sizing & GroupSizing.SmallToCG) == 0 || SupportedGroupSizing != SupportedGroupSizing.SmallImageAndLabels))
                {
                    VerticalLayout = false;
                    SetFlags(ElementFlags.KeepPressedState, true, false);
                    SetDirty(true, true);
                    if (TextImageRelation == TextImageRelation.ImageBeforeText)
                    {
                        DropDownButton.Orientation = Orientation.Horizontal;
                        DropDownButton.Style = xss[ XElementStyles.SmallButton ];
                    }
                    else
                    {
                        DropDownButton.Orientation = Orientation.Vertical;
                        DropDownButton.Style = xss[ XElementStyles.VerticalButton ];
                    }
                        
                    _text2Element.Text = _text;
                    _text2Element.Style = xss[ XCommonStyles.NormalText ];
                    _text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
                    _text2Element.Visible = true;
                    _textElement.Visible = false;
                    _iconElement.Style = xss[FlipImageRtl ? XCommonStyles.LargeImageFlip : XCommonStyles.LargeImage];

                    if (HasImage || !canHaveSmall)
                    {
                        SwitchToLargeImage();
                    }
                    else
                    {
                        SwitchToSmallImage();
                    }
                }
                else if (canHaveLarge && (!hasSmall || !canHaveSmall))
                {
                    VerticalLayout = true;
                    Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.LargeItemHeight ]);
                    DropDownButton.Orientation = Orientation.Vertical;
                    DropDownButton.Style = xss[ XElementStyles.LargeButton ];
                    _textElement.Style = xss[ XCommonStyles.CenteredText ];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _text2Element.Style = xss[ XCommonStyles.CenteredText ];
                    _text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
                    _textElement.Visible = true;
                    _text2Element.Visible = true;
                    _iconElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageFlip : XCommonStyles.SmallImage];
                    SwitchToLargeImage();
                }
                else
                {
                    // Small button: the default case, with a one-line label beside a small image.
                    VerticalLayout = false;
                    Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.SmallItemHeight ]);
                    DropDownButton.Style = xss[ XElementStyles.SmallButton ];
                    _textElement.Style = xss[ XCommonStyles.NormalText ];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                    // Under SmallToCG with an image and SmallImageAndLabels, the label is hidden
                    // and, if no tooltip exists, copied into the tooltip with its hot-key prefix
                    // removed.
                    if ((sizing & GroupSizing.SmallToCG) != 0 && HasImage && SupportedGroupSizing == SupportedGroupSizing.SmallImageAndLabels)
                    {
                        _textElement.Visible = false;
                        if (ToolTip.Length == 0)
                        {
                            ToolTip = Util.RemoveHotKeyPrefix(Text);
                            LabelInToolTip = true;
                        }
                    }
                    else
                    {
                        _textElement.Visible = true;
                    }
                            
                    _text2Element.Visible = false;
                    _iconElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageFlip : XCommonStyles.SmallImage];
                    SwitchToSmallImage();
                }
            }

            return true;
        }
        
        /// <summary>
        /// Fills a dynamic style according to its name and the gallery's current enabled, hot,
        /// pressed and dropped-down state. Text cases first choose a color, raise the
        /// RibbonControl's UpdatingItemStyle event and then use whatever ForeColor the event
        /// arguments hold afterwards. Names not listed here return false.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            UpdatingItemStyleEventArgs e = new UpdatingItemStyleEventArgs(RibbonItem as RibbonItem)
            {
                IsEnabled = this.IsEnabled,
                IsHot = this.IsHot,
                IsDroppedDown = this.IsDroppedDown
            };
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet colors = rs.ColorSet;

            switch (ds.Name)
            {
                #region Images

                // Plain image colors are chosen in order: drop-down text in the chevron, title
                // text in the top bar, normal text elsewhere.
                case "ButtonImage":
                case "ButtonImageFlip":
                case "InnerButtonImage":
                case "InnerButtonImageFlip":
                {
                    if (IsHostedInShevron)
                    {
                        ds.ForeColor = colors[StyleColor.DropDownText];
                    }
                    else if (IsHostedInTopBar)
                    {
                        ds.ForeColor = colors[StyleColor.FormActiveTitleText];
                    }
                    else
                    {
                        ds.ForeColor = colors[StyleColor.Text];
                    }
                    return true;
                }

                // For the icon in menu items in a drop down
                case "MenuButtonImage":
                case "MenuButtonImageFlip":
                {
                    if (IsHostedInBackstageView)
                    {
                        ds.ForeColor = colors[StyleColor.AppMenuItemText];
                    }
                    else
                    {
                        ds.ForeColor = colors[StyleColor.DropDownText];
                    }
                    return true;
                }

                case "AppSubButtonImage":
                case "AppSubButtonImageFlip":
                {
                    ds.ForeColor = colors[StyleColor.MenuBoldText];
                    return true;
                }

                case "ConfigButtonImage":
                case "ConfigButtonImageFlip":
                {
                    
                    if (IsHostedInTopBar)
                    {
                        ds.ForeColor = colors[StyleColor.FormActiveTitleText];
                    }
                    else
                    {
                        ds.ForeColor = colors[StyleColor.ToolBarText];
                    }
                    return true;
                }

                case "QatButtonImage":
                case "QatButtonImageFlip":
                {
                    if (IsHostedInShevron)
                    {
                        ds.ForeColor = colors[StyleColor.DropDownText];
                    }
                    else if (IsHostedInTopBar)
                    {
                        ds.ForeColor = colors[StyleColor.FormActiveTitleText];
                    }
                    else
                    {
                        ds.ForeColor = colors[StyleColor.FormItemText];
                    }
                    return true;
                }

                case "OuterButtonImage":
                case "OuterButtonImageFlip":
                {
                    ds.ForeColor = colors[StyleColor.StatusBarText];
                    return true;
                }

                #endregion

                #region Buttons

                // State order for the line buttons is disabled, then pressed, then hot, then
                // normal. The state chooses the border brush, an optional background and the arrow
                // glyph color, and the glyph is mirrored according to the style's RightToLeft.
                case "UpScrollButton":
                {
                    ds.Border = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(1, 0, 0, 0);
                    StyleColor glyphColor;

                    if (!te.IsEnabled)
                    {
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxDisabledBorder);
                        glyphColor = StyleColor.DropDownArrowDisabled;
                    }
                    else if (te.IsPressed)
                    {
                        ds.BorderBrush = colors.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                        glyphColor = StyleColor.DropDownArrowPressed;
                    }
                    else if (te.IsHot)
                    {
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        glyphColor = StyleColor.DropDownArrowHot;
                    }
                    else
                    {
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxBorder);
                        glyphColor = StyleColor.DropDownArrow;
                    }
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowUp, colors[glyphColor], ds.RightToLeft);

                    return true;
                }

                case "DownScrollButton":
                {
                    ds.Border = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(1, 1, 0, 0);
                    StyleColor glyphColor;

                    if (!te.IsEnabled)
                    {
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxDisabledBorder);
                        glyphColor = StyleColor.DropDownArrowDisabled;
                    }
                    else if (te.IsPressed)
                    {
                        ds.BorderBrush = colors.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                        glyphColor = StyleColor.DropDownArrowPressed;
                    }
                    else if (te.IsHot)
                    {
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        glyphColor = StyleColor.DropDownArrowHot;
                    }
                    else
                    {
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxBorder);
                        glyphColor = StyleColor.DropDownArrow;
                    }
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, colors[glyphColor], ds.RightToLeft);
                    return true;
                }

                // Unlike the line buttons, the drop-down button has no pressed look and goes
                // straight from hot to normal.
                case "DropDownButton":
                {
                    ds.Border = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(1, 1, 0, 0);
                    StyleColor glyphColor;

                    if (!te.IsEnabled)
                    {
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxDisabledBorder);
                        glyphColor = StyleColor.DropDownArrowDisabled;
                    }
                    else if (te.IsHot)
                    {
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        glyphColor = StyleColor.DropDownArrowHot;
                    }
                    else
                    {
                        ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.BoxBorder);
                        glyphColor = StyleColor.DropDownArrow;
                    }

                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CustomizeQatArrow, colors[glyphColor], ds.RightToLeft);
                    return true;
                }

                // Button backgrounds change only when the gallery is dropped down or hot;
                // otherwise the style is left as it was. The top bar, outside the chevron, uses
                // the form button brushes.
                case "LargeButton":
                case "MediumButton":
                case "SmallButton":
                case "VerticalButton":
                {
                    if (IsHostedInTopBar && !IsHostedInShevron)
                    {
                        if (IsDroppedDown)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
                        }
                        else if (IsHot)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
                        }
                    }
                    else if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                    }
                    else if (IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                    }
                    return true;
                }

                case "ToolBarButton":
                {
                    if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarPressed);
                    }
                    else if (IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarHot);
                    }
                    return true;
                }

                case "MenuItem":
                {
                    if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownPressedItem);
                    }
                    else if (IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
                    }

                    return true;
                }

                 // Arrow color order is disabled, then dropped down, then hot, then normal, with
                 // the submenu glyph mirrored according to RightToLeft.
                 case "SubmenuArrowElement":
                {
                    StyleColor glyphColor;

                    if (!IsEnabled)
                    {
                        glyphColor = StyleColor.DisabledSubmenuArrow;
                    }
                    else if (IsDroppedDown)
                    {
                        glyphColor = StyleColor.PressedSubmenuArrow;
                    }
                    else if (IsHot)
                    {
                        glyphColor = StyleColor.HotSubmenuArrow;
                    }
                    else
                    {
                        glyphColor = StyleColor.SubmenuArrow;
                    }

                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SubmenuArrow, colors[glyphColor], ds.RightToLeft);
                    return true;
                }

                case "StatusButton":
                {
                    if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarPressedItem);
                    }
                    else if (IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarHotItem);
                    }

                    return true;
                }
                #endregion

                #region Text

                // Bold menu titles use drop-down text colors for the disabled, dropped-down and
                // hot states and the bold-menu color otherwise.
                case "BoldText":
                {
                    if (!IsEnabled)
                    {
                        e.ForeColor = colors[StyleColor.DropDownDisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        e.ForeColor = colors[StyleColor.DropDownPressedText];
                    }
                    else if (IsHot)
                    {
                        e.ForeColor = colors[StyleColor.DropDownHotText];
                    }
                    else
                    {
                        e.ForeColor = colors[StyleColor.MenuBoldText];
                    }

                    this.RibbonItem.RibbonControl.RaiseUpdatingItemStyle(e);
                    ds.ForeColor = e.ForeColor;

                    return true;
                }

                case "LabelText":
                case "DescriptionElement":
                {
                    if (!IsEnabled)
                    {
                        e.ForeColor = colors[StyleColor.DropDownDisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        e.ForeColor = colors[StyleColor.DropDownPressedText];
                    }
                    else if (IsHot)
                    {
                        e.ForeColor = colors[StyleColor.DropDownHotText];
                    }
                    else
                    {
                        e.ForeColor = colors[StyleColor.DropDownText];
                    }

                    this.RibbonItem.RibbonControl.RaiseUpdatingItemStyle(e);
                    ds.ForeColor = e.ForeColor;

                    return true;
                }

                case "CenteredText":
                case "NormalText":
                {
                    if (!IsEnabled)
                    {
                        e.ForeColor = colors[StyleColor.DisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        e.ForeColor = colors[StyleColor.PressedText];
                    }
                    else if (IsHot)
                    {
                        e.ForeColor = colors[StyleColor.HotText];
                    }
                    else
                    {
                        e.ForeColor = colors[StyleColor.Text];
                    }

                    this.RibbonItem.RibbonControl.RaiseUpdatingItemStyle(e);
                    ds.ForeColor = e.ForeColor;

                    return true;
                }

                // In the top bar the color depends only on whether the gallery is enabled.
                // Elsewhere the toolbar state colors apply.
                case "ConfigText":
                {
                    if (IsHostedInTopBar)
                    {
                        e.ForeColor = colors[IsEnabled ? StyleColor.FormActiveTitleText : StyleColor.FormNonActiveTitleText];
                    }
                    else if (!IsEnabled)
                    {
                        e.ForeColor = colors[StyleColor.ToolBarDisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        e.ForeColor = colors[StyleColor.ToolBarPressedText];
                    }
                    else if (IsHot)
                    {
                        e.ForeColor = colors[StyleColor.ToolBarHotText];
                    }
                    else
                    {
                        e.ForeColor = colors[StyleColor.ToolBarText];
                    }

                    this.RibbonItem.RibbonControl.RaiseUpdatingItemStyle(e);
                    ds.ForeColor = e.ForeColor;

                    return true;
                }

                // QAT text inside the chevron uses drop-down colors for the disabled and normal
                // states. In the top bar the color depends only on enabled. Elsewhere the form
                // item colors apply.
                case "QatText":
                {
                    if (IsHostedInShevron)
                    {
                        if (!IsEnabled)
                        {
                            e.ForeColor = colors[StyleColor.DropDownDisabledText];
                        }
                        else if (IsDroppedDown)
                        {
                            e.ForeColor = colors[StyleColor.PressedText];
                        }
                        else if (IsHot)
                        {
                            e.ForeColor = colors[StyleColor.HotText];
                        }
                        else
                        {
                            e.ForeColor = colors[StyleColor.DropDownText];
                        }
                    }
                    else if (IsHostedInTopBar)
                    {
                        e.ForeColor = colors[IsEnabled ? StyleColor.FormActiveTitleText : StyleColor.FormNonActiveTitleText];
                    }
                    else if (!IsEnabled)
                    {
                        e.ForeColor = colors[StyleColor.FormItemDisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        e.ForeColor = colors[StyleColor.PressedText];
                    }
                    else if (IsHot)
                    {
                        e.ForeColor = colors[StyleColor.HotText];
                    }
                    else
                    {
                        e.ForeColor = colors[StyleColor.FormItemText];
                    }

                    this.RibbonItem.RibbonControl.RaiseUpdatingItemStyle(e);
                    ds.ForeColor = e.ForeColor;

                    return true;
                }

                case "OuterText":
                case "OuterTextWithHotKey":
                {
                    if (!IsEnabled)
                    {
                        e.ForeColor = colors[StyleColor.StatusBarDisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        e.ForeColor = colors[StyleColor.StatusBarPressedText];
                    }
                    else if (IsHot)
                    {
                        e.ForeColor = colors[StyleColor.StatusBarHotText];
                    }
                    else
                    {
                        e.ForeColor = colors[StyleColor.StatusBarText];
                    }

                    this.RibbonItem.RibbonControl.RaiseUpdatingItemStyle(e);
                    ds.ForeColor = e.ForeColor;

                    return true;
                }
                #endregion

                #region Arrows

                // Inside the chevron or the top bar the arrow color depends only on enabled.
                // Elsewhere dropped down comes before hot, then the normal or disabled color.
                // These arrows are never mirrored.
                case "DropDownArrow":
                
                {
                    StyleColor glyphColor;

                    if (IsHostedInShevron)
                    {
                        glyphColor = IsEnabled ? StyleColor.DropDownArrowShevron : StyleColor.DropDownArrowShevronDisabled;                        
                    }
                    else if (IsHostedInTopBar)
                    {
                        glyphColor = IsEnabled ? StyleColor.DropDownArrowTopBar : StyleColor.DropDownArrowTopBarDisabled;
                    }
                    else if (IsDroppedDown)
                    {
                        glyphColor = StyleColor.DropDownArrowPressed;
                    }
                    else if (IsHot)
                    {
                        glyphColor = StyleColor.DropDownArrowHot;
                    }
                    else
                    {
                        glyphColor = IsEnabled ? StyleColor.DropDownArrow : StyleColor.DropDownArrowDisabled;
                    }

                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, colors[glyphColor], false);

                    return true;
                }

                case "ToolBarArrow":
                {
                    if (IsHostedInTopBar)
                    {
                        ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, colors[IsEnabled ? StyleColor.FormActiveTitleArrow : StyleColor.FormNonActiveTitleText], false);
                    }
                    else
                    {
                        StyleColor glyphColor;

                        if (IsDroppedDown)
                        {
                            glyphColor = StyleColor.ToolBarArrowPressed;
                        }
                        else if (IsHot)
                        {
                            glyphColor = StyleColor.ToolBarArrowHot;
                        }
                        else
                        {
                            glyphColor = IsEnabled ? StyleColor.ToolBarArrow : StyleColor.ToolBarArrowDisabled;
                        }

                        ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, colors[glyphColor], false);
                    }
                    return true;
                }

                case "OuterDropDownArrow":
                {
                    StyleColor glyphColor;

                    if (!IsEnabled)
                    {
                        glyphColor = StyleColor.StatusDropDownArrowDisabled;
                    }
                    else if (IsDroppedDown)
                    {
                        glyphColor = StyleColor.StatusDropDownArrowPressed;
                    }
                    else if (IsHot)
                    {
                        glyphColor = StyleColor.StatusDropDownArrowHot;
                    }
                    else
                    {
                        glyphColor = StyleColor.StatusDropDownArrow;
                    }

                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, colors[glyphColor], false);

                    return true;
                }
        #endregion

                default:

                    return false;
            }
        }

        /// <summary>
        /// In the QAT the icon uses the CheckMechanism monochrome mode. Elsewhere it uses Standard,
        /// and its fore color becomes the palette color only when that color is not fully
        /// transparent; a null style leaves Color.Transparent and so keeps the current color.
        /// </summary>
        private void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
        {
            if (IsHostedInQAT)
            {
                _iconElement.ShowAsMonochrome = ShowAsMonochrome.CheckMechanism;
            }
            else
            {
                Color palColor = Color.Transparent;

                if (rs != null)
                {
                    palColor = rs.GetPaletteColor(pal);
                }

                if (palColor.A != 0)
                {
                    _iconElement.Style.ForeColor = palColor;
                }

                _iconElement.ShowAsMonochrome = ShowAsMonochrome.Standard;
            }

            var iset = GetIconSet();
            if (iset != null)
            {
                _iconElement.AddVisualStateGroup(IconVisualState.Normal, iset);
                UpdateIconElement();
            }

            _iconElement.AllowImageScaling = AllowImageScaling;
        }

        /// <summary>
        /// Restyles the items, group headers and zoom item, then lays out and styles the gallery
        /// itself by host: hidden in the simplified view, in the More panel, in a ribbon group, in
        /// a top or bottom bar, in a tool config bar, in an application submenu, in a menu, in the
        /// QAT or in the status bar.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            var rs = xss.RibbonStyle;

            // Apply to gallery elements
            // Enclosing panel
            _galleryPanel.Style = xss[XGalleryStyles.Gallery].Clone();
            // The gallery style is cloned before its ChildSpacing is set, and the spacing is
            // converted from _itemSpacing with LogicalToDeviceUnits.
            _galleryPanel.Style.ChildSpacing = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(_itemSpacing);
            _galleryPanel.Orientation = Orientation.Horizontal;

            _arrowElement.Image = null;

            // Gallery items
            foreach (var ige in GalleryPanelItems)
            {
                var rie = ige as XRibbonElement;
                if (rie != null)
                {
                    rie.ApplyStyleSet(xss);
                }
            }

            foreach (var grp in _galleryPanel.Groups)
            {
                grp.ApplyStyleSet(xss);
            }

            if (ZoomForm.InnerItem != null)
            {
                ZoomForm.InnerItem.ApplyStyleSet(xss);
            }

            AutoWidth = true;
            // Outside the simplified set the gallery keeps its place with zero width, after
            // leaving menu-item mode if needed.
            if (IsHostedInSimplifiedView && !IsShowInSimplified)
            {
                if(IsMenuItem) { SetupDefaultMode(); }
                Width = 0;
            }
            else if(IsHostedInMoreSimplifiedPanel)
            {
                // Menu item
                Style = xss[XCommonStyles.MoreSpreadContents];
                _text2Element.Visible = false;
                if(!IsMenuItem) { SetupMenuItemMode(); }

                UpdateImages(rs, StyleImagePalette.DropDown);

                SwitchToSmallImage();

                DropDownButton.Style = xss[XMenuStyles.MenuItem];
                _dockPanel.Style = xss[XCommonStyles.SpreadContents];

                Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.SmallItemHeight ]);
                Height = Height + (Style.Padding.Height + Style.Margins.Height);

                ImageCell.Style = xss[XMenuStyles.MenuImageCell];
                int imageSize = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(16);
                ImageCell.Size = ImageCell.Style.Inflate(imageSize, imageSize);

                _iconElement.Style = xss[FlipImageRtl ? XMenuStyles.MenuImageFlip : XMenuStyles.MenuImage];
                _iconElement.Size = _iconElement.Style.Inflate(imageSize, imageSize);

                _textCell.Style = xss[XMenuStyles.MenuLabelCell];
                _textElement.Style = xss[XMenuStyles.LabelText];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                _arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
                _arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
                _arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
            }
            
            else if (IsHostedInGroup)
            {
                //Ribbon panel item
                if (IsMenuItem) { SetupDefaultMode(); }
                // In a group, UpdateGroupSizing must run before the arrow is sized, because it
                // decides whether the second text line is visible and the arrow takes the height
                // of that line when it is.
                UpdateImages(rs);

                _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];

                _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
                _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);

                UpdateGroupSizing(GroupSizing, xss);

                if (_text2Element.Visible)
                {
                    _arrowElement.Height = _text2Element.Height;
                }
                else
                {
                    _arrowElement.Height = _textElement.Height;
                }
            }
          
            else
            {
                Style = xss[XCommonStyles.SpreadContents];
                _text2Element.Visible = false;

                if (IsHostedInTopBottomBar)
                {
                    // QAT and more items in Top bar or bottom bar group
                    if (IsMenuItem) { SetupDefaultMode(); }

                    UpdateImages(rs, StyleImagePalette.FormItem);

                    Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.QatItemHeight ]);

                    if (IsHostedInOuterBar)
                    {
                        _textElement.Style = xss[XCommonStyles.ConfigText];
                        DropDownButton.Style = xss[XElementStyles.ToolBarButton];
                        _arrowElement.Style = xss[XCommonStyles.ToolBarArrow];
                        _iconElement.Style =  xss[FlipImageRtl ? XCommonStyles.ConfigImageCenterFlip : XCommonStyles.ConfigImageCenter];
                    }
                    else
                    {
                        _textElement.Style = xss[XQatStyles.QatText];
                        DropDownButton.Style = xss[XElementStyles.SmallButton];
                        _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
                        _iconElement.Style = xss[FlipImageRtl ? XQatStyles.QatImageCenterFlip : XQatStyles.QatImageCenter];
                    }

                    _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];

                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
                    _arrowElement.Height = _textElement.Height;

                    SwitchToSmallImage();
                }
                else if (IsHostedInToolConfigBar)
                {
                    // Tool config item
                    if (IsMenuItem) { SetupDefaultMode(); }

                    if (IsHostedInConfigBar)
                    {
                        UpdateImages(rs, StyleImagePalette.FormItem);

                        _textElement.Style = xss[XCommonStyles.ConfigText];
                        DropDownButton.Style = xss[XElementStyles.ToolBarButton];
                        _arrowElement.Style = xss[XCommonStyles.ToolBarArrow];
                    }
                    else
                    {
                        UpdateImages(rs);

                        _textElement.Style = xss[XCommonStyles.NormalText];
                        DropDownButton.Style = xss[XElementStyles.SmallButton];
                        _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
                    }

                    Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.SmallItemHeight ]);

                    _iconElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageFlip : XCommonStyles.SmallImage];

                    _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];

                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
                    _arrowElement.Height = _textElement.Height;

                    SwitchToSmallImage();
                }
                else if (IsHostedInAppSubMenu)
                {
                    // Application menu item
                    if (!IsAppSubMenuItem) { SetupAppSubMenuItemMode(); }

                    UpdateImages(rs, StyleImagePalette.DropDown);
                    _iconElement.SetFlags(ElementFlags.KeepHotState, true, false);
                    _iconElement.SetFlags(ElementFlags.KeepPressedState, true, false);

                    // The description paragraph is rebuilt only when the text changed. The label
                    // is docked at the top when there is a description and fills the cell
                    // otherwise.
                    if (Description != _lastDescription)
                    {
                        _descriptionElement.Children.Clear();
                        _descriptionElement.AddText(Description);
                        _lastDescription = Description;
                    }
                    _dockPanel.SetDock(_textCell, string.IsNullOrEmpty(Description) ? DockStyle.Fill : DockStyle.Top);

                    DropDownButton.Style = xss[XMenuStyles.MenuItem];
                    var ld = (this.RibbonItem.Owner as ILargeDropDownItems);
                    // The button spans the parent column's width unless the owner offers large
                    // items narrower than 100 logical units.
                    bool noLargeItems = ld != null && ld.LargeItemDropDownWidth < ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(100);

                    if (Parent is ColumnPanel && !noLargeItems)
                    {
                        DropDownButton.Width = Parent.Width;
                    }
                    _dockPanel.Style = xss[XCommonStyles.SpreadContents];

                    ImageCell.Style = xss[XMenuStyles.MenuImageCell];
                    int imageSize = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits((int)32);
                    ImageCell.Size = ImageCell.Style.Inflate(imageSize, imageSize);

                    _iconElement.Style = xss[FlipImageRtl ? XMenuStyles.LargeImageFlip : XMenuStyles.LargeImage];
                    _iconElement.Size = _iconElement.Style.Inflate(imageSize, imageSize);

                    _textCell.Style = xss[XMenuStyles.LargeLabelCell];
                    _textElement.Style = xss[XMenuStyles.BoldText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.MenuBoldFontHeight);

                    _descriptionCell.Style = xss[XMenuStyles.DescriptionCell];
                    _descriptionElement.Style = xss[XMenuStyles.DescriptionElement];

                    _arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
                    _arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
                    _arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
                    
                    SwitchToLargeImage();
                }
                else if (IsHostedInMenu)
                {
                    // Regular menu item
                    if(!IsMenuItem) { SetupMenuItemMode(); }

                    UpdateImages(rs, StyleImagePalette.DropDown);

                    SwitchToSmallImage();

                    DropDownButton.Style = xss[XMenuStyles.MenuItem];
                    _dockPanel.Style = xss[XCommonStyles.SpreadContents];

                    ImageCell.Style = xss[XMenuStyles.MenuImageCell];
                    int imageSize = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits((int)16);
                    ImageCell.Size = ImageCell.Style.Inflate(imageSize, imageSize);

                    _iconElement.Style = xss[FlipImageRtl ? XMenuStyles.MenuImageFlip : XMenuStyles.MenuImage];
                    _iconElement.Size = _iconElement.Style.Inflate(imageSize, imageSize);

                    _textCell.Style = xss[XMenuStyles.MenuLabelCell];
                    _textElement.Style = xss[XMenuStyles.LabelText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                    _arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
                    _arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
                    _arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
                }
                else if (IsHostedInQAT)
                {
                    // QAT
                    if (IsMenuItem) { SetupDefaultMode(); }

                    UpdateImages(rs, StyleImagePalette.FormItem);

                    Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.QatItemHeight ]);

                    DropDownButton.Style = xss[XElementStyles.SmallButton];
                    _iconElement.Style = xss[FlipImageRtl ? XQatStyles.QatImageCenterFlip : XQatStyles.QatImageCenter];
                    _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];

                    SwitchToSmallImage();

                    _textElement.Style = xss[XQatStyles.QatText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    // In the QAT the label shows only when there is no image, and the tooltip is
                    // refreshed from the label whenever it came from the label or is empty.
                    _textElement.Visible = !HasImage;
                    _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
                    _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
                    _arrowElement.Height = _textElement.Height;

                    if (LabelInToolTip || ToolTip.Length == 0)
                    {
                        ToolTip = Util.RemoveHotKeyPrefix(Text);
                        LabelInToolTip = true;
                    }
                }
                else if (IsHostedInStatusBar)
                {
                    // Status bar
                    if (!IsStatusBarItem) { SetupStatusBarItemMode(); }

                    UpdateImages(rs, StyleImagePalette.StatusBar);

                    Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[ StyleConst.StatusBarHeight ]);

                    DropDownButton.Style = xss[XStatusBarStyles.StatusButton];
                    _iconElement.Style = xss[FlipImageRtl ? XQatStyles.QatImageCenterFlip : XQatStyles.QatImageCenter];

                    _textCell.Style = xss[XCommonStyles.SpreadContents];
                    _bottomCell.Style = xss[XCommonStyles.SpreadContents];

                    C1StatusBar statusBar = this.RibbonItem.RibbonControl as C1StatusBar;
                    // The status bar's alternate mode switches the label to the hot-key text
                    // style.
                    if (statusBar != null && statusBar.AltMode)
                    {
                        _textElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
                    }
                    else
                    {
                        _textElement.Style = xss[XCommonStyles.OuterText];
                    }
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);

                    _arrowElement.Style = xss[XCommonStyles.OuterDropDownArrow];
                    _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
                    _arrowElement.Height = _textElement.Height;

                    SwitchToSmallImage();
                }
            }
        }

        #endregion

        #region Layout
        /// <summary>
        /// While expanded, a hot state set from outside (through the flags instead of mouse
        /// tracking) still reaches OnHotChanged, since the new hot flag is compared with the old
        /// one.
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // We support external control over pressed state, hot state so let's treat it
            if (IsExpanded && IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
            {
                this.OnHotChanged();
            }
        }

        /// <summary>
        /// In items-panel mode the control's collapsed size is saved and the panel is told the
        /// gallery is opening. The content then takes the control's width and its height capped at
        /// 420 units scaled to device DPI; at 100% a 600-high control gets 420. After the base call
        /// the children are rebuilt and the pane filter is updated.
        /// </summary>
        internal override void OnDroppingDown()
        {
            if (IsItemsPanelMode)
            {
                _collapsedItemsPanelSize = ItemsPanelHost.Control.Size;
                ItemsPanel.OpeningGallery();
                var w = ScaleToDeviceDPI(420);
                _scrollPanel.ContentElement.Width = ItemsPanelHost.Control.Width;
                _scrollPanel.ContentElement.Height = Math.Min(ItemsPanelHost.Control.Height, w);
            }
            
            base.OnDroppingDown();
            _galleryPanel.UpdateLayout();
            _pane.UpdateFilter();
        }

        /// <summary>
        /// The flag makes the next Render try to return focus to FocusedItem. A saved items-control
        /// size is restored, an expanded gallery refreshes its hot state, and the children are
        /// rebuilt for the inline view after the base close-up.
        /// </summary>
        internal override void OnCloseUp()
        {
            _checkAfterClose = true;

            if (IsItemsPanelMode && !_collapsedItemsPanelSize.IsEmpty)
            {
                ItemsPanel.ClosingGallery();
                ItemsPanelHost.Control.Size = _collapsedItemsPanelSize;
            }

            if (IsExpanded)
            {
                this.OnHotChanged();
            }
            base.OnCloseUp();
            UpdateStayMoment();
            _galleryPanel.UpdateLayout();
        }

        /// <summary>
        /// The inline scroll position is restored when the click was not on an item or was on the
        /// item that was already selected.
        /// </summary>
        internal override void OnPostChanges(Element clickedElement)
        {
            var item = clickedElement as XRibbonGalleryItem;
            if (IsExpanded)
            {
                if (item == null || item == _savedSelectedItem)
                {
                    // Restore view
                    _scrollPanel.SmoothScrolling = false;
                    _scrollPanel.ScrollPosition = _savedScrollPosition;
                    _scrollPanel.SmoothScrolling = true;
                    UpdateScrollButtons();
                }
            }
            
            base.OnPostChanges(clickedElement);
        }

        /// <summary>
        /// Cancelling always restores the inline scroll position saved at drop-down time.
        /// </summary>
        internal override void OnCancelChanges()
        {
            if (IsExpanded)
            {
                // Restore view
                _scrollPanel.SmoothScrolling = false;
                _scrollPanel.ScrollPosition = _savedScrollPosition;
                _scrollPanel.SmoothScrolling = true;
                UpdateScrollButtons();
            }
            base.OnCancelChanges();
        }
        
        /// <summary>
        /// Expanded: a normal layout, plus on the first pass a rebuild of the children, a second
        /// layout and a scroll to the selection. Collapsed: a pending label wrap is done first,
        /// then the layout.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsExpanded)
            {
                base.Layout(g);
                if (FirstLayout)
                {
                    FirstLayout = false;
                    UpdateLayout();         // we hack this since gallery relies on control parent
                    base.Layout(g);         // rather than element parent.
                    ScrollToSelectedItem();
                }
            }
            else
            {
                // The label is split into two lines here because measuring needs the Graphics
                // object.
                if (NeedWrapText)
                {
                    NeedWrapText = false;
                    Util.WrapText(g, _text, _textElement, _text2Element);
                }

                if (!IsAppSubMenuItem)
                {
                    base.Layout(g);
                }
                else 
                {
                    // Layout a case if description is non-empty but the 'textual' element is 
                    // empty (usually this is gallery in a large popup menu)
                    // In this case we'll try to force mark description element dirty when it's width changes
                    // so that it can adjust its height...
                    int oldWidth = _descriptionElement.Width;
                    base.Layout(g);
                    int newWidth = _descriptionElement.Width;
                    if (oldWidth != 0 && oldWidth != newWidth)
                    {
                        _descriptionElement.SetDirty();
                    }
                }
            }
        }
        
        /// <summary>
        /// Does any pending label wrap before drawing. After a drop-down has closed it tries once
        /// to give focus back: first through the items panel and, if that fails, directly to
        /// FocusedItem when it is a Control.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            if (!IsExpanded && NeedWrapText)
            {
                NeedWrapText = false;
                Util.WrapText(g, _text, _textElement, _text2Element);
            }
            
            base.Render(g, r);

            if (_checkAfterClose)
            {
                _checkAfterClose = false;

                if (IsItemsPanelMode && FocusedItem != null &&
                    !ItemsPanel.FocusItem(FocusedItem))
                {
                    var c = FocusedItem as Control;
                    if (c != null)
                    {
                        c.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Only a visible label in the collapsed shape has a text rectangle; otherwise
        /// Rectangle.Empty is returned.
        /// </summary>
        internal override Rectangle GetTextRect(XView xView)
        {
            var rect = Rectangle.Empty;
            if (!IsExpanded)
            {
                if (_textElement.Visible)
                {
                    rect = xView.GetBounds(_textElement);
                }
            }
            return rect;
        }

        /// <summary>
        /// The arrow is the drop-down spot only when collapsed. The expanded strip returns null.
        /// </summary>
        internal override Element GetDropDownSpot()
        {
            if (!IsExpanded)
            {
                return _arrowElement;
            }
            return null;
        }

        /// <summary>
        /// Menu items show the hot and pressed look on their image cell as well.
        /// </summary>
        protected override void ProcessHotChanged()
        {
            if (IsMenuItem)
            {
                ImageCell.IsHot = IsHot;
            }
        }

        protected override void ProcessPressedChanged()
        {
            if (IsMenuItem)
            {
                ImageCell.IsPressed = IsPressed;
            }
        }

        /// <summary>
        /// Reapplies the two raw constants from Initialize, the scroll button size and the panel
        /// padding, in device units.
        /// </summary>
        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
            _scrollBar.ButtonSize = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(21);
            _panel.Style.Padding = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(2, 2, 1, 0);
        }

        internal void UpdateLayout()
        {
            _galleryPanel?.UpdateLayout();
        }

        /// <summary>
        /// Needs a host control, because it lays out the items panel with a Graphics object from
        /// that control. When not dropped down, the items are resized first. The maximum is the
        /// content height rounded down to whole rows, minus the viewport height.
        /// </summary>
        private void AdjustScrollBar()
        {
            var hostControl = HostControl;
            if (hostControl != null)
            {
                if (!IsDroppedDown)
                {
                    AdjustItemSize();
                }

                using (Graphics g = hostControl.CreateGraphics())
                {
                    _galleryPanel.Layout(g);
                }

                _scrollBar.Minimum = 0;
                int spacing = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(_itemSpacing.Height);
                int itemHeight = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(_itemSize.Height);
                int maximum;
                if (IsItemsPanelMode)
                {
                    maximum = ItemsPanelHost.Control.Height - _scrollPanel.Height;
                }
                else
                {
                    // Example: item height 20, spacing 4, panel height 92 (four rows), viewport
                    // 44: (92 + 4) / 24 = 4 rows, 4 × 24 − 4 − 44 = 48. A line click moves 24
                    // pixels, so two clicks reach the bottom.
                    maximum = (_galleryPanel.Height + spacing) / (itemHeight + spacing) * (itemHeight + spacing) - spacing - _scrollPanel.Height;
                }
                _scrollBar.Maximum = maximum;
                _scrollBar.SmallChange = itemHeight + spacing;
            }
        }

        /// <summary>
        /// Sets each item's size from _itemSize in device units. The viewport and panel width fit
        /// exactly _visibleItems columns with gaps between them; for example, 3 items 40 wide with
        /// spacing 2 give 124. In items-panel mode the control's size is used instead.
        /// </summary>
        internal void AdjustItemSize()
        {
            int width;
            if (IsItemsPanelMode)
            {
                width = ItemsPanelHost.Control.Width;
                _galleryPanel.Height = ItemsPanelHost.Control.Height;
            }
            else
            {
                foreach (var element in GalleryPanelItems)
                {
                    var item = element as XRibbonGalleryItem;
                    if (item != null)
                    {
                        item.Size = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(_itemSize);
                    }
                }
                int count = _visibleItems;
                width = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(_itemSize.Width) * count
                    + ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(_itemSpacing.Width) * (count - 1);
            }
            _scrollPanel.Width = width;
            _galleryPanel.Width = width;
        }

        /// <summary>
        /// Scroll bar values are positive and go down the content, while the panel's scroll
        /// position is negative, so Value 48 maps to Y = -48.
        /// </summary>
        private void _scrollBar_ValueChanged(object sender, EventArgs e)
        {
            _scrollPanel.ScrollPosition = new Point(0, -_scrollBar.Value);
            UpdateScrollButtons();
        }

        /// <summary>
        /// Up is enabled once the panel is scrolled down at all. Down is enabled until Y reaches
        /// -Maximum; with Maximum 48, Y = -48 disables it. A negative Maximum (content shorter than
        /// the viewport) leaves both disabled at Y = 0.
        /// </summary>
        private void UpdateScrollButtons()
        {
            int y = _scrollPanel.ScrollPosition.Y;
            _scrollBar.LineUpButton.Enabled = y < 0;
            _scrollBar.LineDownButton.Enabled = y > -_scrollBar.Maximum;
        }

        internal void RewrapText()
        {
            if (VerticalLayout)
            {
                NeedWrapText = true;
            }
        }

        /// <summary>
        /// A wrap that is still pending is simply cancelled, since the label was never split. An
        /// already split vertical label is put back into the first element and the second is
        /// cleared.
        /// </summary>
        internal void UnwrapText()
        {
            if (NeedWrapText)
            {
                NeedWrapText = false;
                return;
            }
            if (VerticalLayout)
            {
                _textElement.Text = _text;
                _text2Element.Text = string.Empty;
            }
        }
        #endregion

        #region Private methods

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

            #region IRibbonAccessibleElement Members

            Element IRibbonAccessibleElement.Element { get { return _button; } }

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

            AccessibleRole IRibbonAccessibleElement.Role { get { return AccessibleRole.PushButton; } }

            string IRibbonAccessibleElement.Name { get { return _name; } }

            string IRibbonAccessibleElement.Value { get { return string.Empty; } set { } }

            AccessibleStates IRibbonAccessibleElement.State
            {
                get
                {
                    AccessibleStates states = AccessibleStates.None;

                    if (!_button.IsEnabled)
                    {
                        states |= AccessibleStates.Unavailable;
                    }

                    return states;
                }
            }

            ArrayList IRibbonAccessibleElement.Children { get { return null; } }

            string IRibbonAccessibleElement.DefaultAction { get { return "Press"; } }

            void IRibbonAccessibleElement.DoDefaultAction()
            {
                if (_button.IsEnabled && _button.IsVisible)
                {
                    _button.PerformClick();
                }
            }

            void IRibbonAccessibleElement.Focus() { }

            #endregion 
        }

        /// <summary>
        /// Line button whose tooltip text is recomputed on each read: the base text is passed
        /// through ToolTipShowing, and whatever text the handlers leave in the arguments is
        /// returned.
        /// </summary>
        internal class GalleryScrollBarLineButton : ScrollBarElement.ScrollBarLineButton, IToolTipEventElement
        {
            public override string ToolTipText
            {
                get
                {
                    ElementToolTipEventArgs e = new ElementToolTipEventArgs(base.ToolTipText);
                    ToolTipShowing?.Invoke(this, e);
                    return e.Text;
                }
                set
                {
                    base.ToolTipText = value;
                }
            }

            public event EventHandler<ElementToolTipEventArgs> ToolTipShowing;
        }

        // prevents scrolling mouse wheel of this panel affecting scrollbar of the drop down panel
        private class NoWheelScrollablePanel : ScrollablePanel
        {
            /// <summary>
            /// Each instance gets its own new Style.
            /// </summary>
            internal NoWheelScrollablePanel() : base(new Style())
            {
            }

            // disables wheel scrolling
            public override bool OnMouseWheel(MouseEventArgs e)
            {
                return false;
            }
        }

        /// <summary>
        /// Empties every layout container that exists and clears the three mode flags. The cells
        /// themselves are kept, so a later setup either reuses them or creates new ones.
        /// </summary>
        private void ClearOldLayout()
        {
            DropDownButton.Children.Clear();
            _bottomCell.Children.Clear();
            if (_textCell != null) { _textCell.Children.Clear(); }
            if (_dockPanel != null) { _dockPanel.Children.Clear(); }
            if (ImageCell != null) { ImageCell.Children.Clear(); }
            if (_textCell != null) { _textCell.Children.Clear(); }
            if (_descriptionCell != null) { _descriptionCell.Children.Clear(); }
            if (_arrowCell != null) { _arrowCell.Children.Clear(); }
            IsStatusBarItem = false;
            IsAppSubMenuItem = false;
            IsMenuItem = false;
        }

        /// <summary>
        /// Returns to the default layout. The bottom row is refilled here, and SetExpanded(false)
        /// then puts the icon, label and bottom row back into the drop-down button.
        /// </summary>
        private void SetupDefaultMode()
        {
            ClearOldLayout();
            _bottomCell.Children.Add(_text2Element);
            _bottomCell.Children.Add(_arrowElement);
            
            // Setting to collapsed state will take care of re-initializing the default style
            SetExpanded(false);
        }


        /// <summary>
        /// Status bar layout: icon, label cell and bottom row side by side. The icon starts hidden
        /// and is shown later by UpdateImages when an image exists.
        /// </summary>
        private void SetupStatusBarItemMode()
        {
            ClearOldLayout();

            _textCell = new RowPanel();

            DropDownButton.Children.Add(_iconElement);
            DropDownButton.Children.Add(_textCell);
            DropDownButton.Children.Add(_bottomCell);

            _textCell.Children.Add(_textElement);
            _bottomCell.Children.Add(_text2Element);
            _bottomCell.Children.Add(_arrowElement);

            _iconElement.Visible = false;

            IsStatusBarItem = true;
        }

        /// <summary>
        /// Creates new cells on each call. The image is docked left and the arrow right; the bold
        /// label sits at the top and the description fills the rest, and ApplyStyleSet later
        /// switches the label to fill when there is no description.
        /// </summary>
        private void SetupAppSubMenuItemMode()
        {
            ClearOldLayout();

            _dockPanel = new DockPanel();
            ImageCell = new RowPanel();
            _textCell = new RowPanel();
            _arrowCell = new RowPanel();
            _descriptionCell = new RowPanel();
            _descriptionElement = new ParagraphElement();

            DropDownButton.Children.Add(_dockPanel);
            ImageCell.Children.Add(_iconElement);
            _textCell.Children.Add(_textElement);
            _descriptionCell.Children.Add(_descriptionElement);
            _arrowCell.Children.Add(_arrowElement);

            _dockPanel.AddChild(ImageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Top);
            _dockPanel.AddChild(_descriptionCell, DockStyle.Fill);

            _iconElement.Visible = true;

            IsAppSubMenuItem = true;
        }

        /// <summary>
        /// Same docking as the application submenu item but without a description, so the label
        /// cell fills the space between image and arrow.
        /// </summary>
        private void SetupMenuItemMode()
        {
            ClearOldLayout();

            _dockPanel = new DockPanel();
            ImageCell = new RowPanel();
            _textCell = new RowPanel();
            _arrowCell = new RowPanel();

            DropDownButton.Children.Add(_dockPanel);
            ImageCell.Children.Add(_iconElement);
            _textCell.Children.Add(_textElement);
            _arrowCell.Children.Add(_arrowElement);

            _dockPanel.AddChild(ImageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);

            // This mode supports images
            _iconElement.Visible = true;

            IsMenuItem = true;
        }
        #endregion

        #endregion
    }
}
