using C1.Blazor.Core;
using C1.Blazor.Input;
using C1.CodeGeneration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;


namespace C1.Blazor.Menu
{
    /// <summary>
    /// Represents a selectable item in menu control.
    /// </summary>
    [C1Control(NeedsInitializeStatic = true)]
    [C1TemplatePart(Name = "MenuList", Type = typeof(C1MenuList))]
    public class C1MenuItem : C1View, IDependencyObject
    {
        private MenuItemsCollection _items;
        internal RenderFragment _elementMenuIcon;

        internal const string MenuIconElementName = "MenuIcon";

        internal C1CheckBox _elementCheckIcon;

        internal const string CheckIconElementName = "CheckIcon";

        internal C1Popup _elementSubItemsPopup;

        internal const string SubItemsPopupElementName = "SubItemsPopup";

        private C1MenuList _elementMenuList;

        #region Properties

        #region Dependency Properties

        #region IconProperty
        /// <summary>
        /// Identifies the <see cref="OpenIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenIconTemplateProperty =
            DependencyPropertyEx.Register<C1MenuItem, RenderFragment<C1Style>>(nameof(OpenIconTemplate), null,
                null, (c, o, n) => { c.OnOpenIconTemplatePropertyChanged(o, n); }, false);

        [C1DependencyProperty]
        private object _icon = null;
        #endregion IconProperty

        #region IconTemplateProperty
        /// <summary>
        /// Identifies the <see cref="Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyPropertyEx.Register<C1MenuItem, object>(nameof(Icon), null,
                null, (c, o, n) => { c.OnIconChanged(); }, false);

        [C1DependencyProperty]
        private RenderFragment<C1Style> _iconTemplate = null;
        #endregion IconTemplateProperty

        #region IsSubmenuOpenProperty
        /// <summary>
        /// Identifies the <see cref="IconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconTemplateProperty =
            DependencyPropertyEx.Register<C1MenuItem, RenderFragment<C1Style>>(nameof(IconTemplate), null,
                null, (c, o, n) => { }, false);


        [C1DependencyProperty]
        private bool _isSubmenuOpen = false;
        #endregion IsSubmenuOpenProperty

        #region IsSubmenuOpenVisualProperty
        /// <summary>
        /// Identifies the <see cref="IsSubmenuOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSubmenuOpenProperty =
            DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsSubmenuOpen), false,
                null, (c, o, n) => { c.OnIsSubmenuOpenChanged(); }, false);

        [C1DependencyProperty]
        private bool _isSubmenuOpenVisual = false;
        #endregion IsSubmenuOpenVisualProperty

        #region IsCheckableProperty
        /// <summary>
        /// Identifies the <see cref="IsSubmenuOpenVisual"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSubmenuOpenVisualProperty =
            DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsSubmenuOpenVisual), false,
                null, (c, o, n) => {  }, false);

        [C1DependencyProperty]
        private bool _isCheckable = false;
        #endregion IsCheckableProperty

        #region IsCheckedProperty
        /// <summary>
        /// Identifies the <see cref="IsCheckable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckableProperty =
            DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsCheckable), false,
                null, (c, o, n) => {  }, false);

        [C1DependencyProperty]
        private bool _isChecked = false;
        #endregion IsCheckedProperty


        #region IsHighlightedProperty
        /// <summary>
        /// Identifies the <see cref="IsChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsChecked), false,
                null, (c, o, n) => { c.OnIsCheckedChanged(); }, false);

        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private bool _isHighlighted = false;
        #endregion IsHighlightedProperty

        #region HighlightedStyleProperty
        /// <summary>
        /// Identifies the <see cref="IsHighlighted"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsHighlighted), false,
                null, (c, o, n) => { c.OnIsHighlightedChanged(o, n); }, false);

        [C1DependencyProperty]
        private C1Style _highlightedStyle = new C1Style("background-color: #dbdbdb;");
        #endregion HighlightedStyleProperty

        #region GroupNameProperty
        /// <summary>
        /// Identifies the <see cref="HighlightedStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightedStyleProperty =
            DependencyPropertyEx.Register<C1MenuItem, C1Style>(nameof(HighlightedStyle), new C1Style("background-color: #dbdbdb;"),
                null, (c, o, n) => {  }, false);

        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private string _groupName = null;
        #endregion GroupNameProperty

        #region SubMenuMaxHeightProperty
        /// <summary>
        /// Identifies the <see cref="GroupName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty =
            DependencyPropertyEx.Register<C1MenuItem, string>(nameof(GroupName), null,
                null, (c, o, n) => { c.OnGroupNameChanged(o, n); }, false);

        [C1DependencyProperty]
        private double _subMenuMaxHeight = double.PositiveInfinity;
        #endregion SubMenuMaxHeightProperty

        #region CommandParameterProperty
        /// <summary>
        /// Identifies the <see cref="SubMenuMaxHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SubMenuMaxHeightProperty =
            DependencyPropertyEx.Register<C1MenuItem, double>(nameof(SubMenuMaxHeight), double.PositiveInfinity,
                null, (c, o, n) => {  }, false);

        [C1DependencyProperty]
        private object _commandParameter = null;
        #endregion CommandParameterProperty

        #region HotKeyProperty
        /// <summary>
        /// Identifies the <see cref="CommandParameter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyPropertyEx.Register<C1MenuItem, object>(nameof(CommandParameter), null,
                null, (c, o, n) => {  }, false);

        [C1DependencyProperty]
        private string _hotKey = null;
        #endregion HotKeyProperty

        #region OpenIconStyleProperty
        /// <summary>
        /// Identifies the <see cref="HotKey"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HotKeyProperty =
            DependencyPropertyEx.Register<C1MenuItem, string>(nameof(HotKey), null,
                null, (c, o, n) => { c.OnHotKeyChanged(); }, false);

        [C1DependencyProperty]
        private C1Style _openIconStyle = null;
        #endregion OpenIconStyleProperty

        #region SeparatorStyleProperty
        /// <summary>
        /// Identifies the <see cref="OpenIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenIconStyleProperty =
            DependencyPropertyEx.Register<C1MenuItem, C1Style>(nameof(OpenIconStyle), null,
                null, (c, o, n) => {  }, false);

        [C1DependencyProperty]
        private C1Style _separatorStyle = null;
        #endregion SeparatorStyle

        #region MenuStyleProperty
        /// <summary>
        /// Identifies the <see cref="SeparatorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SeparatorStyleProperty =
            DependencyPropertyEx.Register<C1MenuItem, C1Style>(nameof(SeparatorStyle), null,
                null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private C1Style _menuStyle = null;
        #endregion MenuStyleProperty

        #region IsIndentedProperty
        /// <summary>
        /// Identifies the <see cref="MenuStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MenuStyleProperty =
            DependencyPropertyEx.Register<C1MenuItem, C1Style>(nameof(MenuStyle), null,
                null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private bool _isIndented = false;
        #endregion IsIndentedProperty

        #region ShowOpenIconProperty
        /// <summary>
        /// Identifies the <see cref="IsIndented"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsIndentedProperty =
            DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsIndented), false,
                null, (c, o, n) => { c.OnIsIndentedChanged(); }, false);

        [C1DependencyProperty]
        private bool _showOpenIcon = true;
        #endregion ShowOpenIconProperty

        #region OpenedBackgroundProperty
        /// <summary>
        /// Identifies the <see cref="ShowOpenIcon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowOpenIconProperty =
            DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(ShowOpenIcon), true,
                null, (c, o, n) => { c.OnShowOpenIconChanged(); }, false);

        [C1DependencyProperty]
        private C1Color _openedBackground = null;

        /// <summary>
        /// Identifies the <see cref="OpenedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenedBackgroundProperty =
            DependencyPropertyEx.Register<C1MenuItem, C1Color>(nameof(OpenedBackground), null,
                null, (c, o, n) => { }, false);
        #endregion OpenedBackgroundProperty
        #endregion Dependency Properties

        #region Data property
        /// <summary>
        /// Gets or sets the string as content for this item.
        /// </summary>
        /// <remarks>
        /// Use this property to specify the string content in markup.
        /// </remarks>
        [Parameter]
        public string Header { get; set; }

        #endregion Data property

        /// <summary>
        /// Gets or sets an object with core data for the item.
        /// </summary>
        public object DataItem { get; internal set; }

        /// <summary>
        /// When null, mouse enter and leave do nothing, but click, key handling and ShowSubItems
        /// require it.
        /// </summary>
        internal C1MenuItemBehavior MenuBehavior { get; set; }

        /// <summary>
        /// Gets or sets this item's ChildContent, tipically <see cref="MenuItemsCollection"/>.
        /// </summary>
        /// <remarks>
        /// This property is equivalent to markup like this:
        /// <code>&lt;MenuItem>&lt;MenuItems>...&lt;/MenuItems>&lt;/MenuItem></code>
        /// </remarks>
        [Parameter]
        public RenderFragment ChildContent { get; set; }

       
        /// <summary>
        /// Gets or sets the template for the header of the menu item.
        /// </summary>
        [Parameter]
        public RenderFragment HeaderTemplate { get; set; }

        [Parameter]
        public RenderFragment<C1Style> OpenIconTemplate
        {
            get
            {
                return (RenderFragment<C1Style>)GetValue(OpenIconTemplateProperty);
            }
            set
            {
                SetValue(OpenIconTemplateProperty, value);
            }
        }

        private void OnOpenIconTemplatePropertyChanged(RenderFragment<C1Style> oldValue, RenderFragment<C1Style> newValue)
        {
        }
        [Parameter]

        public EventCallback<C1MenuItem> OnSubMenuClosedCallBack { get; set; }

        [Parameter]

        public EventCallback<C1MenuItem> OnSubMenuOpenedCallBack { get; set; }


        [CascadingParameter]
        public MenuItemsCollection ParentCollection { get; set; }

        public C1MenuList MenuList { get; internal set; }

        /// <summary>
        /// Follows ParentMenuItem links up to the outermost list, so events always reach the root
        /// menu. MenuList must be set, and each list's ParentMenuItem is assigned after that item's
        /// first render.
        /// </summary>
        public C1MenuList Menu
        {
            get
            {
                return MenuList.ParentMenuItem != null ? MenuList.ParentMenuItem.Menu : MenuList;
            }
        }

        /// <summary>
        /// Same condition as Level being 0.
        /// </summary>
        public bool IsMaster => ParentItem == null;

        /// <summary>
        /// The top item is 0, an item in its submenu is 1, and one more level down is 2. The walk
        /// costs one step per ancestor.
        /// </summary>
        public int Level
        {
            get
            {
                var parentItem = ParentItem;
                if (parentItem == null)
                {
                    return 0;
                }

                return parentItem.Level + 1;

            }
        }

        public C1MenuItem ParentItem => ParentCollection?.Parent;

        /// <summary>
        /// The getter creates an empty collection on demand, so it never returns null, even after
        /// null is assigned. The setter detaches the old collection so it no longer points at this
        /// item.
        /// </summary>
        internal MenuItemsCollection MenuItems
        {
            get
            {
                if (_items == null)
                    _items = new MenuItemsCollection { Parent = this };
                return _items;
            }
            set
            {
                if (_items != null)
                    _items.Parent = null;

                _items = value;

                if (_items != null)
                    _items.Parent = this;
            }
        }
        #region C1MenuItem Events
        public event EventHandler<MenuItemEventArgs> Click;

        public event EventHandler<MenuItemEventArgs> SubmenuOpened;
        public event EventHandler<MenuItemEventArgs> SubmenuClosed;
        public event EventHandler<CancelMenuItemEventArgs> SubmenuOpening;
        public event EventHandler<CancelMenuItemEventArgs> SubmenuClosing;
        public event EventHandler<MenuItemEventArgs> Checked;
        public event EventHandler<MenuItemEventArgs> Unchecked;

        /// <summary>
        /// Raised for computed properties such as HotKeyVisibility and OpenIconVisibility, which
        /// have no dependency property of their own.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Handlers on this item run before the root menu's handler; the same order holds for the
        /// other raise methods.
        /// </summary>
        protected virtual void OnSubmenuOpened(MenuItemEventArgs e)
        {
            SubmenuOpened?.Invoke(this, e);
            Menu.OnItemOpened(e);
        }

        protected virtual void OnSubmenuClosed(MenuItemEventArgs e)
        {
            SubmenuClosed?.Invoke(this, e);
            Menu.OnItemClosed(e);
        }

        protected virtual void OnClick(MenuItemEventArgs e)
        {
            Click?.Invoke(this, e);
            Menu.OnItemClick(e);
        }

        /// <summary>
        /// Closing works bottom-up and only when the submenu is open. Every child item is asked to
        /// close first, and a cancel from any child cancels this close too. Children that did close
        /// stay closed even when a sibling child or a handler cancels.
        /// </summary>
        protected internal virtual void OnSubmenuClosing(CancelMenuItemEventArgs e)
        {

            if (IsSubmenuOpen)
            {
                var isChildCloseCanceled = false;
                foreach (var item in MenuItems)
                {
                    // Each child gets its own args, so one child's Cancel cannot leak into the
                    // next child's request; the results are OR-ed together.
                    var childEventArgs = new CancelMenuItemEventArgs
                    {
                        MenuItem = item,
                        Cancel = false
                    };
                    item.OnSubmenuClosing(childEventArgs);
                    isChildCloseCanceled |= childEventArgs.Cancel;
                }

                // This overwrites whatever Cancel the caller set, so a caller cannot pre-cancel.
                // Only the children's result, this item's handlers and the menu can cancel from
                // here on.
                e.Cancel = isChildCloseCanceled;

                SubmenuClosing?.Invoke(this, e);
                Menu.OnItemClosing(e);

                // Setting IsSubmenuOpen to false runs OnIsSubmenuOpenChanged, which calls Close
                // and raises SubmenuClosed. A cancelled close raises neither.
                if (!e.Cancel)
                {
                    IsSubmenuOpen = false;
                }
            }
        }

        /// <summary>
        /// Has no effect when already open. If nothing cancels, setting IsSubmenuOpen to true runs
        /// OnIsSubmenuOpenChanged, which calls Open and raises SubmenuOpened.
        /// </summary>
        protected internal virtual void OnSubmenuOpening(CancelMenuItemEventArgs e)
        {
            if (!IsSubmenuOpen)
            {
                SubmenuOpening?.Invoke(this, e);
                Menu.OnItemOpening(e);

                if (!e.Cancel)
                {
                    IsSubmenuOpen = true;
                }
            }
        }

        protected virtual void OnChecked(MenuItemEventArgs e)
        {
            Checked?.Invoke(this, e);
            Menu.OnItemChecked(e);
        }

        protected virtual void OnUnchecked(MenuItemEventArgs e)
        {
            Unchecked?.Invoke(this, e);
            Menu.OnItemUnchecked(e);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion C1MenuItem Events

        /// <summary>
        /// Gets or sets a value indicating whether this menu item is enabled and available to the user.
        /// True by default.
        /// Set to false to prohibit the user from selecting this item. Menu items that are disabled are still visible in the menu.
        /// You might want to disable a menu item under one of the following conditions:
        /// The menu item is not relevant to the current context.
        /// The menu item is not accessible under the current user's security level.
        /// The menu item is not applicable until some condition is met.
        /// </summary>
        [Parameter]
        public bool IsEnabled { get; set; } = true;


        /// <summary>
        /// Gets or sets the markup to use as the header in case icons are shown in the menu.
        /// </summary>
        [Parameter]
        public object Icon
        {
            get
            {
                return GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        private void OnIconChanged()
        {
        }

        /// <summary>
        /// Gets or sets template for icons in case icons are shown in menu.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> IconTemplate
        {
            get
            {
                return (RenderFragment<C1Style>)GetValue(IconTemplateProperty);
            }
            set
            {
                SetValue(IconTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether this item's submenu is open or not.
        /// </summary>
        [Parameter]
        public bool IsSubmenuOpen
        {
            get
            {
                return (bool)GetValue(IsSubmenuOpenProperty);
            }
            set
            {
                SetValue(IsSubmenuOpenProperty, value);
            }
        }

        /// <summary>
        /// SubmenuOpened and SubmenuClosed are raised even for a leaf item, where Open and Close
        /// return early. The event therefore does not mean a popup was shown or hidden.
        /// </summary>
        private void OnIsSubmenuOpenChanged()
        {
            // The visual state stays false for an item without children, even while IsSubmenuOpen
            // is true.
            IsSubmenuOpenVisual = IsSubmenuOpen && HasContent;

            if (IsSubmenuOpen)
            {
                Open();
                var eventArgs = new MenuItemEventArgs
                {
                    MenuItem = this
                };
                OnSubmenuOpened(eventArgs);
            }
            else
            {
                Close();
                var eventArgs = new MenuItemEventArgs
                {
                    MenuItem = this
                };
                OnSubmenuClosed(eventArgs);
            }
        }

        /// <summary>
        /// Gets whether this item's submenu (if any) is open or not, as it appears visually.
        /// If you need to change whether the submenu is open, do not modify this property
        /// but change <see cref="IsSubmenuOpen"/>. The two properties are different because
        /// changes may be cancelled programmatically by handling <see cref="SubmenuClosing"/>
        /// or revoked by clicking outside the menu.
        /// </summary>
        [Parameter]
        public bool IsSubmenuOpenVisual
        {
            get
            {
                return (bool)GetValue(IsSubmenuOpenVisualProperty);
            }
            set
            {
                SetValue(IsSubmenuOpenVisualProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether this item can be checked.
        /// This property affects how this item inside a <see cref="C1Menu"/>: when it is set to true, the
        /// menu will reserve space for a check image right aligned on the left side of the item.
        /// </summary>
        [Parameter]
        public bool IsCheckable
        {
            get
            {
                return (bool)GetValue(IsCheckableProperty);
            }
            set
            {
                SetValue(IsCheckableProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether this item is checked.
        /// This property only has effect if <see cref="IsCheckable"/> is set to true.
        /// </summary>
        [Parameter]
        public bool IsChecked
        {
            get
            {
                return (bool)GetValue(IsCheckedProperty);
            }
            set
            {
                SetValue(IsCheckedProperty, value);
            }
        }

        /// <summary>
        /// Checked and Unchecked are raised only for a checkable item whose check icon is already
        /// assigned. Before that, IsChecked changes silently and the icon is not synced.
        /// </summary>
        private void OnIsCheckedChanged()
        {
            if (!IsCheckable || _elementCheckIcon == null)
                return;
            _elementCheckIcon.IsChecked = IsChecked;

            var mis = new MenuItemEventArgs()
            {
                MenuItem = this
            };
            if (IsChecked)
            {
                OnChecked(mis);
            }
            else
            {
                OnUnchecked(mis);
            }
        }

        /// <summary>
        /// Gets or sets whether this item is highlighted because of being
        /// clicked, tapped, or because of a keystroke. This can be used
        /// to customize how the item looks when activated. Note this does
        /// not mean "currently focused" or "hovered", which refer to UI states
        /// not data states; however, hovering or focusing an item may lead to
        /// the item being highlighted as well.
        /// </summary>
        [Parameter]
        public bool IsHighlighted
        {
            get
            {
                return (bool)GetValue(IsHighlightedProperty);
            }
            set
            {
                SetValue(IsHighlightedProperty, value);
            }
        }

        /// <summary>
        /// The menu's HighlightedItem is updated only on a false-to-true change. Clearing the
        /// highlight leaves HighlightedItem pointing at this item.
        /// </summary>
        private void OnIsHighlightedChanged(bool oldValue, bool newValue)
        {
            if (!oldValue && IsHighlighted)
            {
                Menu.HighlightedItem = this;
            }
        }

        /// <summary>
        /// Gets or sets style to be when the item is active by <see cref="IsHighlighted"/>.
        /// </summary>
        [Parameter]
        public C1Style HighlightedStyle
        {
            get
            {
                return (C1Style)GetValue(HighlightedStyleProperty);
            }
            set
            {
                SetValue(HighlightedStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the name which identifies the radio button group 
        /// to which this item belongs. Setting <see cref="IsChecked"/> to
        /// true automatically unchecks other items in its group that are also checked.
        /// </summary>
        [Parameter]
        public string GroupName
        {
            get
            {
                return (string)GetValue(GroupNameProperty);
            }
            set
            {
                SetValue(GroupNameProperty, value);
            }
        }

        private void OnGroupNameChanged(string oldValue, string newValue)
        {
            UpdateGroupChecks(oldValue, newValue);
        }

        /// <summary>
        /// Gets or sets the maximum height of the submenu area.
        /// </summary>
        [Parameter]
        public double SubMenuMaxHeight
        {
            get
            {
                return (double)GetValue(SubMenuMaxHeightProperty);
            }
            set
            {
                SetValue(SubMenuMaxHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a parameter associated with this item.
        /// </summary>
        [Parameter]
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a string with the hot key tip. Example: "Ctrl+C".
        /// </summary>
        /// <remarks>
        /// This property only displays a string in the menu.
        /// </remarks>
        [Parameter]
        public string HotKey
        {
            get
            {
                return (string)GetValue(HotKeyProperty);
            }
            set
            {
                SetValue(HotKeyProperty, value);
            }
        }

        private void OnHotKeyChanged()
        {
            UpdateHotKeyVisibility();
        }

        /// <summary>
        /// Gets or sets style to be applied to the underlying identifier
        /// telling that this item has an opening sub menu.
        /// </summary>
        [Parameter]
        public C1Style OpenIconStyle
        {
            get
            {
                return (C1Style)GetValue(OpenIconStyleProperty);
            }
            set
            {
                SetValue(OpenIconStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets style to be applied to horiztontal line in the list of items.
        /// </summary>
        [Parameter]
        public C1Style SeparatorStyle
        {
            get
            {
                return (C1Style)GetValue(SeparatorStyleProperty);
            }
            set
            {
                SetValue(SeparatorStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets style to be applied to sub menu of this item.
        /// </summary>
        [Parameter]
        public C1Style MenuStyle
        {
            get
            {
                return (C1Style)GetValue(MenuStyleProperty);
            }
            set
            {
                SetValue(MenuStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether this item is indented, which means there is a gap in the left side of this item.
        /// </summary>
        [Parameter]
        public bool IsIndented
        {
            get
            {
                return (bool)GetValue(IsIndentedProperty);
            }
            set
            {
                SetValue(IsIndentedProperty, value);
            }
        }

        private void OnIsIndentedChanged()
        {
        }

        /// <summary>
        /// Gets or sets whether to show the open sub menu icon.
        /// </summary>
        [Parameter]
        public bool ShowOpenIcon
        {
            get
            {
                return (bool)GetValue(ShowOpenIconProperty);
            }
            set
            {
                SetValue(ShowOpenIconProperty, value);
            }
        }

        private void OnShowOpenIconChanged()
        {
            OnPropertyChanged(nameof(OpenIconVisibility));
        }

        /// <summary>
        /// Gets or sets background color to apply when the menu is open. If null, is not applied.
        /// </summary>
        [Parameter]
        public C1Color OpenedBackground
        {
            get
            {
                return (C1Color)GetValue(OpenedBackgroundProperty);
            }
            set
            {
                SetValue(OpenedBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to close menu after clicking the items it contains.
        /// </summary>
        [Parameter]
        public bool ClickToCloseMenu { get; set; } = true;
        #endregion

        /// <summary>
        /// Collapsed for leaf items or when ShowOpenIcon is false. PropertyChanged is raised for it
        /// only when ShowOpenIcon changes, not when children are added.
        /// </summary>
        public Visibility OpenIconVisibility => HasContent && ShowOpenIcon ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Children register in their own OnInitialized, so this stays false until they have
        /// initialized. The null check always passes because MenuItems creates a collection on
        /// demand.
        /// </summary>
        public virtual bool HasContent => MenuItems != null && MenuItems.Any();

        /// <summary>
        /// Starts collapsed and is recomputed only when HotKey changes.
        /// </summary>
        public Visibility HotKeyVisibility { get; private set; } = Visibility.Collapsed;
        #region Constructor
        /// <summary>
        /// The theme is resolved per instance, and the license check runs each time an item is
        /// constructed.
        /// </summary>
        public C1MenuItem()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseManager.Validate();
        }
        #endregion //Constructor

        #region UI

        #region Overrides

        /// <summary>
        /// An item outside a cascading MenuItemsCollection has a null ParentCollection and fails
        /// here.
        /// </summary>
        protected override void OnInitialized()
        {
            ParentCollection.Add(this);
        }

        #region RenderTree
        /// <summary>
        /// Cascades this item's own collection, so items in ChildContent register as children of
        /// this item, not of its parent. The sequence numbers are constants so the renderer can
        /// diff across renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The parent link is set again on every render, in case MenuItems was replaced or
            // detached.
            MenuItems.Parent = this;
            builder.OpenComponent<CascadingValue<MenuItemsCollection>>(1);
            builder.AddAttribute(2, "Value", MenuItems);
            builder.AddAttribute(4, "ChildContent", ChildContent);
            builder.CloseComponent();
        }
        #endregion RenderTree

        #endregion Overrides

        #region Helpers
        /// <summary>
        /// A null, empty or whitespace-only hot key hides the text; "Ctrl+C" shows it.
        /// </summary>
        private void UpdateHotKeyVisibility()
        {
            HotKeyVisibility = !string.IsNullOrWhiteSpace(HotKey) ? Visibility.Visible : Visibility.Collapsed;
            OnPropertyChanged(nameof(HotKeyVisibility));
        }

        #endregion Helpers
        #endregion UI

        #region Event handling
        /// <summary>
        /// Without a behavior the item ignores hovering and the highlight is left unchanged.
        /// </summary>
        protected internal virtual void OnMouseEnter()
        {
            if (MenuBehavior == null)
                return;

            MenuBehavior.OnMouseEnter();
            IsHighlighted = true;
        }

        /// <summary>
        /// Leaving drops the highlight even while this item's submenu is open; Open sets it again
        /// only when the popup is shown.
        /// </summary>
        protected internal virtual void OnMouseLeave()
        {
            if (MenuBehavior == null)
                return;

            MenuBehavior.OnMouseLeave();
            IsHighlighted = false;
        }

        /// <summary>
        /// Order: the OnItemSelected callback starts (not awaited), then the check toggles and
        /// raises Checked or Unchecked, then the behavior runs, then Click. Unlike mouse enter and
        /// leave, this path requires MenuList and MenuBehavior to be non-null.
        /// </summary>
        internal virtual void OnMouseClick(MouseEventArgs e)
        {
            if (MenuList.OnItemSelected.HasDelegate)
            {
                MenuList.OnItemSelected.InvokeAsync(this);
            }
            if (IsCheckable)
            {
                IsChecked = !IsChecked;
            }

            MenuBehavior.OnMouseClick(e);

            var eventArgs = new MenuItemEventArgs
            {
                MenuItem = this
            };
            OnClick(eventArgs);
        }

        /// <summary>
        /// Group membership is moved first, so the check update below runs against the new group.
        /// Either group name may be null.
        /// </summary>
        internal void UpdateGroupChecks(string oldGroup, string newGroup)
        {
            Menu.MoveToGroupName(oldGroup, newGroup, this);
            Menu.UpdateGroupChecks(this);
        }

        /// <summary>
        /// Returns whatever item the behavior chooses for the key; MenuBehavior must be set.
        /// </summary>
        internal C1MenuItem HandleKey(KeyboardEventArgs e)
        {
            return MenuBehavior.HandleKey(e);
        }
        #endregion // Event handling
        #region UI Integration
        #region Core operations

        /// <summary>
        /// Siblings are collapsed before the leaf check. Opening a leaf item still closes any open
        /// sibling submenu at the same level.
        /// </summary>
        private void Open()
        {
            CollapseSibling();

            if (!HasContent)
                return;

            // Asking the parent to open repeats Open one level up, and so on to the root, so the
            // whole ancestor chain ends up open. An ancestor that is already open ignores the
            // request.
            if (ParentItem != null)
            {
                var eventArgs = new CancelMenuItemEventArgs
                {
                    MenuItem = ParentItem,
                    Cancel = false
                };
                ParentItem.OnSubmenuOpening(eventArgs);
            }
            // Skipping an already open popup keeps it from being repositioned or reopened. This
            // line requires _elementSubItemsPopup to be set whenever the item has children.
            if (!_elementSubItemsPopup.IsOpened())
            {
                ShowSubItems();
                IsHighlighted = true;
            }
        }

        /// <summary>
        /// Child highlights are cleared before the leaf check, which leaves nothing to do for a
        /// leaf. The children's own submenus have already been closed by OnSubmenuClosing.
        /// </summary>
        private void Close()
        {
            foreach (var item in MenuItems)
            {
                item.IsHighlighted = false;
            }

            if (!HasContent)
                return;

            _elementSubItemsPopup.Close();

            IsHighlighted = false;

            // The callback is reached only for items with children. Its task is not awaited, so
            // the handler may still be running when Close returns.
            if (OnSubMenuClosedCallBack.HasDelegate)
                OnSubMenuClosedCallBack.InvokeAsync(this);
        }

        /// <summary>
        /// Each sibling closes through OnSubmenuClosing, so its handlers can cancel, and a
        /// cancelled sibling stays open next to this one. Nothing inside this loop may call
        /// GetParentContainer or Index on this item: that would clear the list being enumerated,
        /// and List throws on changes made during enumeration.
        /// </summary>
        internal void CollapseSibling()
        {
            foreach (var item in GetParentContainer())
            {
                if (item != this)
                {
                    item.OnSubmenuClosing(new CancelMenuItemEventArgs { MenuItem = item, Cancel = false });
                }
            }
        }

        /// <summary>
        /// Refills the shared sibling list on each read. The result is -1 when this item is not in
        /// ParentCollection.
        /// </summary>
        public int Index => GetParentContainer().IndexOf(this);

        internal C1MenuItem FirstLevelMenu => GetFirstLevelMenu(this);

        /// <summary>
        /// Returns the nearest ancestor at Level 0, or null for a null input. Level is recomputed
        /// at each step, so an item at depth 3 makes 3+2+1+0 = 6 parent hops in total.
        /// </summary>
        private C1MenuItem GetFirstLevelMenu(C1MenuItem currentItem)
        {
            if (currentItem == null || currentItem.Level == 0)
            {
                return currentItem;

            }

            return GetFirstLevelMenu(currentItem.ParentItem);
        }

        /// <summary>
        /// The position is set before Open so the popup appears where the behavior prefers. As in
        /// Close, the callback is not awaited.
        /// </summary>
        internal void ShowSubItems()
        {
            _elementSubItemsPopup.SetPosition(MenuBehavior.GetPreferedLocation());

            _elementSubItemsPopup.Open();

            if (OnSubMenuOpenedCallBack.HasDelegate)
                OnSubMenuOpenedCallBack.InvokeAsync(this);
        }

        /// <summary>
        /// Declared as IList but always holding a List&lt;C1MenuItem&gt;; the cast in
        /// GetParentContainer relies on that.
        /// </summary>
        private IList _containers = null;
        #endregion
        /// <summary>
        /// Returns the same list instance on every call, refilled from ParentCollection. A list
        /// obtained earlier is overwritten by the next call, so copy it if it must survive.
        /// ParentCollection must not be null.
        /// </summary>
        public IList<C1MenuItem> GetParentContainer()
        {

            if (_containers != null)
                _containers.Clear();
            else
                _containers = new List<C1MenuItem>();

            for (int i = 0; i < ParentCollection.Count; i++)
            {
                var item = ParentCollection[i];
                // Only non-null C1MenuItem entries are copied, so Index counts positions among
                // those entries alone.
                if (item != null && item is C1MenuItem)
                {
                    _containers.Add((C1MenuItem)item);
                }
            }
            return (IList<C1MenuItem>)_containers;
        }
        #endregion UI Integration

        private bool IsUIInitialized { get; set; } = false;


        internal ThemeEx Theme { get; set; }

        #region Methods
        /// <summary>
        /// The menu list is linked back to this item only once, after the first render. Menu
        /// resolution through ParentMenuItem depends on this link.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            if (firstRender)
            {
                IsUIInitialized = true;

                InitializeUI();
            }
        }

        /// <summary>
        /// Repeated calls return early. The base class is disposed before this item's UI flag is
        /// reset.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
                ParentCollection?.Remove(this);

            base.Dispose(disposing);

            if (disposing && IsUIInitialized)
            {
                IsUIInitialized = false;
            }
        }
        private void InitializeUI()
        {
            if (_elementMenuList != null)
                _elementMenuList.ParentMenuItem = this;
        }
        #endregion
        #region DependencyProperty Wrapper Methods
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        #endregion DependencyProperty Wrapper Methods
    }
}
