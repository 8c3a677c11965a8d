using C1.Blazor.Core;
using C1.CodeGeneration;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.Menu
{
  /// <summary>
  /// Represents a list of <see cref="C1MenuItem"/> objects.
  /// </summary>
  [C1Control]
  public class C1MenuList : C1View, IDependencyObject
  {
    #region Properties

    /// <summary>
    /// Gets or sets an enumerable object that generates its own content for a menu, separate from the <see cref="ChildContent"/> property.
    /// </summary>
    [Parameter]
    public IEnumerable? ItemsSource
    {
      get
      {
        return _itemsSource;
      }
      set
      {
        // ItemsSource is ignored while ChildContent is set, so markup items always win over bound
        // data. Assigning the same reference again does not rebuild the generated items.
        if (ChildContent == null && _itemsSource != value)
        {
          _itemsSource = value;
          CreateInternalLists();
        }
      }
    }

    private IEnumerable? _itemsSource;

    /// <summary>
    /// Gets or sets a callback that is invoked when an item is selected.
    /// </summary>
    [Parameter]
    public EventCallback<C1MenuItem> OnItemSelected { get; set; }

    private void CreateInternalLists()
    {
      // Rebuilds the generated items from ItemsSource. A null path string becomes an empty array
      // rather than a null. Paths are split on commas only, so "Items, Children" keeps the leading
      // space in its second path.
      MenuItems.CreateMenu(_itemsSource,
        ChildItemsPaths?.Split(',') ?? Array.Empty<string>(),
        DisplayMemberPaths?.Split(',') ?? Array.Empty<string>(),
        Converter);
    }

    [C1DependencyProperty]
    private C1Style? _selectedItemStyle;

    /// <summary>
    /// Gets or sets the style of the selected item.
    /// </summary>
    [Parameter]
    public C1Style? SelectedItemStyle
    {
      get
      {
        return (C1Style?)GetValue(SelectedItemStyleProperty);
      }
      set
      {
        SetValue(SelectedItemStyleProperty, value);
      }
    }

    private C1MenuItem? _highlightedItem = null;

    internal C1MenuItem? HighlightedItem
    {
      get
      {
        return _highlightedItem;
      }
      set
      {
        // Only the previously highlighted item is cleared here. The new item's IsHighlighted flag
        // is left to the caller, as OnPreviewKeyDown does after assigning.
        if (_highlightedItem != null && _highlightedItem != value)
          _highlightedItem.IsHighlighted = false;
        _highlightedItem = value;
      }
    }

    [C1DependencyProperty]
    private string? _childItemsPaths;

    /// <summary>
    /// Gets or sets a string containing comma-delimited property path names that 
    /// specify the child items for generated <see cref="C1MenuItem" /> objects.
    /// </summary>
    [Parameter]
    public string? ChildItemsPaths
    {
      get
      {
        return (string?)GetValue(ChildItemsPathsProperty);
      }
      set
      {
        SetValue(ChildItemsPathsProperty, value);
      }
    }

    /// <summary>
    /// Changing the child paths regenerates the whole item list from ItemsSource.
    /// </summary>
    private void OnChildItemsPathsChanged()
    {
      CreateInternalLists();
    }

    [C1DependencyProperty]
    private string? _displayMemberPaths;

    /// <summary>
    /// Gets or sets a string containing comma-delimited property path names that 
    /// specify the display for a generated <see cref="C1MenuItem" />.
    /// </summary>
    [Parameter]
    public string? DisplayMemberPaths
    {
      get
      {
        return (string?)GetValue(DisplayMemberPathsProperty);
      }
      set
      {
        SetValue(DisplayMemberPathsProperty, value);
      }
    }

    /// <summary>
    /// Changing the display paths also regenerates every item, since the display member is read
    /// when items are created.
    /// </summary>
    private void OnDisplayMemberPathsChanged()
    {
      CreateInternalLists();
    }

    [C1DependencyProperty]
    private RenderFragment<C1MenuItem>? _itemTemplate;

    /// <summary>
    /// Gets or sets the <see cref="C1MenuItem" /> template
    /// that renders each item in a generated menu.
    /// </summary>
    [Parameter]
    public RenderFragment<C1MenuItem>? ItemTemplate
    {
      get
      {
        return (RenderFragment<C1MenuItem>?)GetValue(ItemTemplateProperty);
      }
      set
      {
        SetValue(ItemTemplateProperty, value);
      }
    }

    [C1DependencyProperty]
    private RenderFragment? _childContent;

    /// <summary>
    /// Gets or sets the <see cref="C1MenuItem" />s of the menu.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent
    {
      get
      {
        return (RenderFragment?)GetValue(ChildContentProperty);
      }
      set
      {
        SetValue(ChildContentProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets an object that generates its own content for the menu,
    /// separate from the <see cref="ChildContent"/> property.
    /// </summary>
    public MenuItemsCollection MenuItems { get; private set; } = new MenuItemsCollection();

    [C1DependencyProperty]
    private Orientation _orientation;

    /// <summary>
    /// Gets or sets the layout orientation of the items in a <see cref="C1MenuList" />.
    /// </summary>
    [Parameter]
    public Orientation Orientation
    {
      get
      {
        return (Orientation)GetValue(OrientationProperty);
      }
      set
      {
        SetValue(OrientationProperty, value);
      }
    }

    private void OnOrientationChanged()
    {
    }

    /// <summary>
    /// Gets or sets the maximum height of a submenu.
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

    [C1DependencyProperty]
    private C1Style? _itemStyle;

    /// <summary>
    /// Gets or sets the style of the items in the menu.
    /// </summary>
    [Parameter]
    public C1Style? ItemStyle
    {
      get
      {
        return (C1Style?)GetValue(ItemStyleProperty);
      }
      set
      {
        SetValue(ItemStyleProperty, value);
      }
    }

    [C1DependencyProperty]
    private C1Style? _separatorStyle;

    /// <summary>
    /// Gets or sets the style of all the separators in the menu.
    /// </summary>
    [Parameter]
    public C1Style? SeparatorStyle
    {
      get
      {
        return (C1Style?)GetValue(SeparatorStyleProperty);
      }
      set
      {
        SetValue(SeparatorStyleProperty, value);
      }
    }

    [C1DependencyProperty]
    private C1Style? _subMenuStyle;

    /// <summary>
    /// Gets or sets the style of all the sub menus in the menu, it does not affect the root menu.
    /// </summary>
    [Parameter]
    public C1Style? SubMenuStyle
    {
      get
      {
        return (C1Style?)GetValue(SubMenuStyleProperty);
      }
      set
      {
        SetValue(SubMenuStyleProperty, value);
      }
    }

    [C1DependencyProperty]
    private C1Style? _openIconStyle;

    /// <summary>
    /// Gets or sets the style of the opening icons of the sub menu.
    /// </summary>
    [Parameter]
    public C1Style? OpenIconStyle
    {
      get
      {
        return (C1Style?)GetValue(OpenIconStyleProperty);
      }
      set
      {
        SetValue(OpenIconStyleProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets a value that determines whether submenus open when their menu item is clicked.
    /// </summary>
    [Parameter]
    public bool OpenOnClick
    {
      get
      {
        return (bool)GetValue(OpenOnClickProperty);
      }
      set
      {
        SetValue(OpenOnClickProperty, value);
      }
    }

    private void OnOpenOnClickChanged()
    {
      Refresh();
    }

    [C1DependencyProperty]
    private C1Style? _isSubMenuOpenedStyle;

    /// <summary>
    /// Gets or sets the style of the currently opened sub menu.
    /// </summary>
    [Parameter]
    public C1Style? IsSubMenuOpenedStyle
    {
      get
      {
        return (C1Style?)GetValue(IsSubMenuOpenedStyleProperty);
      }
      set
      {
        SetValue(IsSubMenuOpenedStyleProperty, value);
      }
    }

    [C1DependencyProperty]
    private C1Color? _openedBackground;

    /// <summary>
    /// Gets or sets the background color of the currently opened sub menu.
    /// </summary>
    [Parameter]
    public C1Color? OpenedBackground
    {
      get
      {
        return (C1Color?)GetValue(OpenedBackgroundProperty);
      }
      set
      {
        SetValue(OpenedBackgroundProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets a value that determines how each menu item is rendered.
    /// </summary>
    [Parameter]
    public IValueConverter Converter { get; set; } = new DefaultValueConverter();

    /// <summary>
    /// Gets or sets icon template for the open icons.
    /// </summary>
    [Parameter]
    public RenderFragment<C1Style>? OpenIconTemplate
    {
      get
      {
        return (RenderFragment<C1Style>?)GetValue(OpenIconTemplateProperty);
      }
      set
      {
        SetValue(OpenIconTemplateProperty, value);
      }
    }
    /// <summary>
    /// Registered as the change callback for OpenIconTemplateProperty, so its signature has to
    /// match the (old, new) pair that callback passes.
    /// </summary>
    private void OnOpenIconTemplatePropertyChanged(RenderFragment<C1Style>? oldValue, RenderFragment<C1Style>? newValue)
    {
    }

    // internal variable that holds all the names of the parent menu items
    // and their child menu items that have check states

    private Dictionary<string, List<C1MenuItem>> _checkGRoups = new Dictionary<string, List<C1MenuItem>>();

    /// <summary>
    /// Default maximum height of a submenu.
    /// </summary>
    [C1DependencyProperty]
    private double _subMenuMaxHeight = double.PositiveInfinity;

    /// <summary>
    /// Default value that denotes whether submenus open when clicked.
    /// </summary>
    [C1DependencyProperty]
    private bool _openOnClick = true;

    #endregion Properties

    #region Constructor
    internal ThemeEx Theme { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1MenuList"/> class.
    /// </summary>
    public C1MenuList() : base()
    {
      // The theme is resolved once, at construction.
      Theme = ThemeEx.ForContext(this);

      LicenseManager.Validate();

      InitializeModel();
    }

    #endregion Constructor

    #region Navigation

    /// <summary>
    /// Gets or sets the <see cref="C1MenuItem"/> from which this
    /// <see cref="C1MenuList"/> has been created.
    /// </summary>
    public C1MenuItem? ParentMenuItem { get; internal set; }

    /// <summary>
    /// Gets the depth of this menu (number of ancestor menus).
    /// </summary>
    public int Level
    {
      get
      {
        // Each parent item adds one level. A root list is 0, and a list opened from a root item is
        // that item's Level plus 1.
        return ParentMenuItem == null ? 0 : ParentMenuItem.Level + 1;
      }
    }
    #endregion Navigation

    #region Layout

    private MenuVirtualStackPanel Panel { get; set; }

    internal bool IsC1Menu { get; set; }

    internal double ItemHeight
    {
      get
      {
        // Only an explicit pixel height in px is honoured. Any other unit, a relative length, or
        // no ItemStyle at all falls back to 40 pixels per item.
        var height = ItemStyle?.Height;
        if (height.HasValue && height.Value.Kind == C1StyleLengthKind.Length && height.Value.Unit == C1StyleLengthUnit.PX)
          return height.Value.Value;
        return 40;
      }
    }

    #endregion Layout

    #region Blazor Rendering
    /// <summary>
    /// See Blazor documentation.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      if (ChildContent != null)
      {
        // Markup items are wrapped in a cascading MenuItemsCollection, so child C1MenuItem
        // components can register themselves into MenuItems before the panel renders them.
        builder.OpenComponent<CascadingValue<C1.Blazor.Menu.MenuItemsCollection>>(sequence: 1);
        builder.AddAttribute(sequence: 2, "Value", this.MenuItems);
        builder.AddAttribute(sequence: 4, "ChildContent", ChildContent);
        builder.CloseComponent();
      }

      builder.AddContent(sequence: 20, this.GetContentFragment());

      // The synchronizer is rendered last, after the panel.
      builder.OpenComponent(sequence: 30, typeof(C1View.RenderSynchronizer));
      builder.CloseComponent();
    }
    #endregion
    #region UI rendering
    /// <summary>
    /// Gets rendering fragment that represents the menu's content.
    /// </summary>
    /// <returns>Fragment</returns>
    protected virtual RenderFragment GetContentFragment()
    {
      return GetMenuPanelFragment();
    }

    /// <summary>
    /// Renders the menu panel.
    /// </summary>
    /// <returns></returns>
    protected RenderFragment GetMenuPanelFragment()
    {
      return builder =>
      {
        builder.OpenComponent<MenuVirtualStackPanel>(20);
        builder.AddAttribute(21, nameof(TabIndex), TabIndex);
        // The capture runs whenever a new panel instance is attached. Linking the panel back to
        // this list must come before Refresh, which acts on Panel.
        builder.AddComponentReferenceCapture(24, r =>
        {
          UpdatePanel(r as MenuVirtualStackPanel);
          Refresh();
        });
        builder.CloseComponent();
      };
    }

    private void UpdatePanel(MenuVirtualStackPanel panel)
    {
      Panel = panel;
      panel.MenuList = this;
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Refreshes the control to show changes after menu items are changed.
    /// </summary>
    public void Refresh()
    {
      // Before the panel reference has been captured, Refresh does nothing.
      Panel?.Refresh();
    }

    #endregion Public methods

    #region Events

    /// <summary>
    /// Occurs when a <see cref="C1MenuItem"/> is clicked.
    /// </summary>
    public event EventHandler<MenuItemEventArgs>? ItemClick;

    /// <summary>
    /// Occurs before a submenu associated with a <see cref="C1MenuItem"/> is made visible, but after C1MenuItem.IsSubmenuOpen changes to true.
    /// </summary>
    public event EventHandler<CancelMenuItemEventArgs>? ItemOpening;

    /// <summary>
    /// Occurs after a submenu associated with a <see cref="C1MenuItem"/> is made visible or later, when the submenu of the next menu item opens.
    /// </summary>
    public event EventHandler<MenuItemEventArgs>? ItemOpened;

    /// <summary>
    /// Occurs before a submenu associated with a <see cref="C1MenuItem"/> is made invisible, 
    /// but after <see cref="C1MenuItem.IsSubmenuOpen"/> changes to false.
    /// </summary>
    public event EventHandler<CancelMenuItemEventArgs>? ItemClosing;

    /// <summary>
    /// Occurs after a submenu associated with a <see cref="C1MenuItem"/> is made invisible.
    /// </summary>
    public event EventHandler<MenuItemEventArgs>? ItemClosed;

    /// <summary>
    /// Occurs after a menu item is checked.
    /// </summary>
    public event EventHandler<MenuItemEventArgs>? ItemChecked;

    /// <summary>
    /// Occurs after a menu item is unchecked.
    /// </summary>
    public event EventHandler<MenuItemEventArgs>? ItemUnchecked;

    /// <summary>
    /// Occurs when a <see cref="C1MenuItem"/> is clicked and the menu is closing and the <see cref="C1Menu.AutoClose"/> property is set to true.
    /// </summary>
    public event EventHandler<MenuItemEventArgs>? AutoClosing;

    /// <summary>
    /// Occurs when the spill over events of all the clicked menu items are complete and the menu tree is closed closing and the <see cref="C1Menu.AutoClose"/> property is set to true.
    /// </summary>
    public event EventHandler<EventArgs>? AutoClosed;

    /// <summary>
    /// Raises the <see cref="ItemClick"/> event.
    /// </summary>
    /// <param name="e"> The instance containing the event data. </param>
    protected internal virtual void OnItemClick(MenuItemEventArgs e)
    {
      if (ItemClick != null)
        ItemClick.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemOpening"/> event.
    /// </summary>
    /// <param name="e"> The instance containing the event data. </param>
    protected internal virtual void OnItemOpening(CancelMenuItemEventArgs e)
    {
      if (ItemOpening != null)
        ItemOpening(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemOpened"/> event.
    /// </summary>
    /// <param name="e"> The instance containing the event data. </param>
    protected internal virtual void OnItemOpened(MenuItemEventArgs e)
    {
      if (ItemOpened != null)
        ItemOpened(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemClosing"/> event.
    /// </summary>
    /// <param name="e"> The instance containing the event data. </param>
    protected internal virtual void OnItemClosing(CancelMenuItemEventArgs e)
    {
      if (ItemClosing != null)
        ItemClosing(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemClosed"/> event.
    /// </summary>
    /// <param name="e"> The instance containing the event data. </param>
    protected internal virtual void OnItemClosed(MenuItemEventArgs e)
    {
      if (ItemClosed != null)
        ItemClosed(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemChecked"/> event.
    /// </summary>
    /// <param name="e"> The instance containing the event data. </param>
    protected internal virtual void OnItemChecked(MenuItemEventArgs e)
    {
      if (ItemChecked != null)
        ItemChecked(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemUnchecked"/> event.
    /// </summary>
    /// <param name="e"> The instance containing the event data.</param>
    protected internal virtual void OnItemUnchecked(MenuItemEventArgs e)
    {
      if (ItemUnchecked != null)
        ItemUnchecked(this, e);
    }

    #endregion Events

    #region Keys

    internal virtual void OnKeyUp(KeyboardEventArgs e)
    {
      // Enter is handled on key up, so the click fires once per key press rather than repeating
      // while the key is held down.
      if (HighlightedItem != null && e.Key == "Enter")
        HighlightedItem.OnMouseClick(null);
    }

    internal virtual void OnPreviewKeyDown(KeyboardEventArgs e)
    {
      // Escape closes every open submenu and clears the highlight, whatever item is highlighted.
      if (e.Key == "Escape")
      {
        CloseMenu();
        return;
      }

      if (new[] { "ArrowLeft", "ArrowRight", "ArrowUp", "ArrowDown", "Home", "End" }.Contains(e.Key))
      {
        // With nothing highlighted, a navigation key highlights the first item. If the list is
        // empty, the key is ignored.
        var currItem = HighlightedItem?.HandleKey(e) ?? MenuItems.Cast<C1MenuItem>().FirstOrDefault();
        if (currItem == null)
          return;

        // If navigation moved from a child up to its parent item, that parent's submenu is closed,
        // so moving left or up collapses the level just left.
        if (HighlightedItem?.ParentItem == currItem)
          currItem.OnSubmenuClosing(new CancelMenuItemEventArgs() { MenuItem = currItem });

        // Ancestors are opened before the item is highlighted, so a highlighted item always sits
        // in a visible submenu.
        EnsureVisible(currItem);

        HighlightedItem = currItem;
        currItem.IsHighlighted = true;
      }
    }

    private void EnsureVisible(C1MenuItem menuItem)
    {
      OpenHierarchy(menuItem);
    }

    private void OpenHierarchy(C1MenuItem menuItem)
    {
      // Recursion opens from the root down. The outermost closed ancestor opens first, then each
      // level below it. Ancestors that are already open stop the climb.
      if (menuItem.ParentItem != null && !menuItem.ParentItem.IsSubmenuOpen)
      {
        OpenHierarchy(menuItem.ParentItem);
        menuItem.ParentItem.OnSubmenuOpening(new CancelMenuItemEventArgs() { MenuItem = menuItem.ParentItem });
      }
    }
    #endregion Keys

    #region Closing
    internal bool IsSubmenuOpen
    {
      get
      {
        // Only direct items are checked. This is true if any top-level item has an open submenu.
        foreach (C1MenuItem item in MenuItems)
          if (item.IsSubmenuOpen)
            return true;
        return false;
      }
    }

    /// <summary>
    /// Hides all the opened <see cref="C1MenuItem"/>s and submenus.
    /// </summary>
    public void Close()
    {
      CloseMenu();
    }

    internal virtual void CloseMenu()
    {
      // A closing request is sent to every top-level item, open or not.
      foreach (C1MenuItem item in MenuItems)
        item.OnSubmenuClosing(new CancelMenuItemEventArgs() { MenuItem = item });

      if (HighlightedItem != null)
      {
        HighlightedItem.IsHighlighted = false;
        HighlightedItem = null;
      }

    }

    /// <summary>
    /// Called when the auto-close setting changes.
    /// </summary>
    protected virtual void OnAutoCloseChanged()
    {
    }

    /// <summary>
    /// Raises the <see cref="AutoClosing"/> event.
    /// </summary>
    /// <param name="e"> The instance containing the event data. </param>
    protected virtual void OnAutoClosing(MenuItemEventArgs e)
    {
      if (AutoClosing != null)
        AutoClosing(this, e);
    }

    /// <summary>
    /// Raises the <see cref="AutoClosed"/> event.
    /// </summary>
    /// <param name="e"> The instance containing the event data. </param>
    protected virtual void OnAutoClosed(EventArgs e)
    {
      if (AutoClosed != null)
        AutoClosed(this, e);
    }
    #endregion Closing

    #region Checks

    internal void UpdateGroupChecks(C1MenuItem checkedItem)
    {
      // Only a checked item that has a group name affects the others. Unchecking an item never
      // checks another. An item whose name has no registered group leaves the others alone.
      if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
      {
        List<C1MenuItem>? group = null;
        if (_checkGRoups.TryGetValue(checkedItem.GroupName, out group))
          foreach (var item in group)
            if (item.IsChecked && item != checkedItem)
              item.IsChecked = false;
      }
    }

    /// <summary>
    /// Called when an item's group name changes. The item leaves the old group and joins the new
    /// one. An empty or null name on either side means no group.
    /// </summary>
    internal void MoveToGroupName(string oldGroup, string newGroup, C1MenuItem item)
    {
      List<C1MenuItem> items;

      //old group
      if (!string.IsNullOrEmpty(oldGroup) && _checkGRoups.TryGetValue(oldGroup, out items))
      {
        items.Remove(item);
        // Empty groups are dropped, so the dictionary holds only names that still have members.
        if (items.Count == 0)
          _checkGRoups.Remove(oldGroup);
      }

      //new group
      if (!string.IsNullOrEmpty(newGroup))
      {
        if (!_checkGRoups.ContainsKey(newGroup))
          _checkGRoups.Add(newGroup, new List<C1MenuItem>());

        // No duplicate check is made. Calling this twice with the same new group adds the item
        // twice.
        _checkGRoups[newGroup].Add(item);
      }
    }
    #endregion

    #region Overrides
    /// <summary>
    /// See Blazor documentation.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
      base.OnAfterRender(firstRender);

      if (firstRender)
      {
        // The flag is set before InitializeUI runs, so code reached from there already sees the UI
        // as initialised.
        IsUIInitialized = true;
        InitializeUI();
      }
    }

    /// <summary>
    /// See Blazor documentation.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Disposing again returns early, so the base dispose runs only once.
      if (IsDisposed)
      {
        return;
      }

      base.Dispose(disposing);

      if (disposing && IsUIInitialized)
      {
        IsUIInitialized = false;
      }
    }
    #endregion

    #region Initialization

    private bool IsUIInitialized { get; set; }

    private void InitializeModel()
    {
    }
    private void InitializeUI()
    {
    }


    #endregion

    #region Properties helpers
    private void SetValue(DependencyProperty dp, object? value)
    {
      // Core's SetValue stores and notifies only a value that differs from the current one; the
      // third argument writes a local value back to a two-way binding source.
      dp.SetValue(this, value, true);
    }

    private object? GetValue(DependencyProperty dp)
    {
      return dp.GetValue(this);
    }

    private void ClearValue(DependencyProperty dp)
    {
      dp.ClearValue(this);
    }
    #endregion

    #region Dependency properties

    /// <summary>
    /// Identifies the <see cref="OpenIconTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OpenIconTemplateProperty = DependencyPropertyEx.Register<C1MenuList, RenderFragment<C1Style>?>(
      nameof(OpenIconTemplate), null, null, (c, o, n) => c.OnOpenIconTemplatePropertyChanged(o, n), false);

    /// <summary>
    /// Identifies the <see cref="SelectedItemStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedItemStyleProperty = DependencyPropertyEx.Register<C1MenuList, C1Style?>(
      nameof(SelectedItemStyle), null, null, (c, o, n) => { }, false);

    /// <summary>
    /// Identifies the <see cref="ChildItemsPaths"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ChildItemsPathsProperty = DependencyPropertyEx.Register<C1MenuList, string?>(
      nameof(ChildItemsPaths), null, null, (c, o, n) => c.OnChildItemsPathsChanged(), false);

    /// <summary>
    /// Identifies the <see cref="DisplayMemberPaths"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DisplayMemberPathsProperty = DependencyPropertyEx.Register<C1MenuList, string?>(
      nameof(DisplayMemberPaths), null, null, (c, o, n) => c.OnDisplayMemberPathsChanged(), false);

    /// <summary>
    /// Identifies the <see cref="ItemTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ItemTemplateProperty = DependencyPropertyEx.Register<C1MenuList, RenderFragment<C1MenuItem>?>(
      nameof(ItemTemplate), null, null, (c, o, n) => { }, false);

    /// <summary>
    /// Identifies the <see cref="ChildContent"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ChildContentProperty = DependencyPropertyEx.Register<C1MenuList, RenderFragment?>(
      nameof(ChildContent), null, null, (c, o, n) => { }, false);

    /// <summary>
    /// Identifies the <see cref="Orientation"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1MenuList, Orientation>(
      nameof(Orientation), C1.Blazor.Menu.Orientation.Horizontal, null, (c, o, n) => c.OnOrientationChanged(), false);

    /// <summary>
    /// Identifies the <see cref="SubMenuMaxHeight"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SubMenuMaxHeightProperty = DependencyPropertyEx.Register<C1MenuList, double>(
      nameof(SubMenuMaxHeight), double.PositiveInfinity, null, (c, o, n) => { }, false);

    /// <summary>
    /// Identifies the <see cref="ItemStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ItemStyleProperty = DependencyPropertyEx.Register<C1MenuList, C1Style?>(
      nameof(ItemStyle), null, null, (c, o, n) => { }, false);

    /// <summary>
    /// Identifies the <see cref="SeparatorStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SeparatorStyleProperty = DependencyPropertyEx.Register<C1MenuList, C1Style?>(
      nameof(SeparatorStyle), null, null, (c, o, n) => { }, false);

    /// <summary>
    /// Identifies the <see cref="SubMenuStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SubMenuStyleProperty = DependencyPropertyEx.Register<C1MenuList, C1Style?>(
      nameof(SubMenuStyle), null, null, (c, o, n) => { }, false);

    /// <summary>
    /// Identifies the <see cref="OpenIconStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OpenIconStyleProperty = DependencyPropertyEx.Register<C1MenuList, C1Style?>(
      nameof(OpenIconStyle), null, null, (c, o, n) => { }, false);

    /// <summary>
    /// Identifies the <see cref="OpenOnClick"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OpenOnClickProperty = DependencyPropertyEx.Register<C1MenuList, bool>(
      nameof(OpenOnClick), true, null, (c, o, n) => c.OnOpenOnClickChanged(), false);

    /// <summary>
    /// Identifies the <see cref="IsSubMenuOpenedStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsSubMenuOpenedStyleProperty = DependencyPropertyEx.Register<C1MenuList, C1Style?>(
      nameof(IsSubMenuOpenedStyle), null, null, (c, o, n) => { }, false);

    /// <summary>
    /// Identifies the <see cref="OpenedBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OpenedBackgroundProperty = DependencyPropertyEx.Register<C1MenuList, C1Color?>(
      nameof(OpenedBackground), null, null, (c, o, n) => { }, false);

    #endregion
  }
}
