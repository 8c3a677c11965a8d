/*
 * Defines what a menu item does when hovered, clicked or given an arrow, Home or End key, and
 * where its submenu popup should appear. Two nested subclasses implement this, one for top-level
 * items and one for items inside submenus. HandleKey maps a key to one of the abstract navigation
 * methods, which return the item that should take focus next. The navigation methods use two
 * shared helpers that scan a list for enabled items and wrap around its ends. Submenus are opened
 * and closed by calling OnSubmenuOpening or OnSubmenuClosing on an item, always with Cancel set to
 * false.
 */
using System;
using C1.Blazor.Core;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Menu
{
    /// <summary>
    /// Each instance is bound to a single C1MenuItem, and every override reads and changes that
    /// item through MenuItem.
    /// </summary>
    abstract class C1MenuItemBehavior
    {
        /// <summary>
        /// Throws ArgumentNullException for a null item, so MenuItem is non-null right after
        /// construction.
        /// </summary>
        public C1MenuItemBehavior(C1MenuItem item)
        {
            if(item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            MenuItem = item;
        }

        public C1MenuItem MenuItem { get; set; }

        public abstract void OnMouseEnter();
        public abstract void OnMouseLeave();
        public abstract void OnMouseClick(MouseEventArgs e);

        /// <summary>
        /// Gives the side of the item where its submenu popup is placed: BottomLeft for top-level
        /// items and TopRight for nested ones.
        /// </summary>
        public abstract PopupPosition GetPreferedLocation();

        /// <summary>
        /// Returns the item that should be focused after the key. Any key other than the six listed
        /// returns the current item unchanged. Home and End can return null when the list they scan
        /// has no enabled item.
        /// </summary>
        public virtual C1MenuItem HandleKey(KeyboardEventArgs e)
        {
            string key = e.GetKey();
            var item = MenuItem;
            switch (key)
            {
                case "ArrowDown":
                    item = GetNextItem(Orientation.Vertical);
                    break;
                case "ArrowUp":
                    item = GetPrevItem(Orientation.Vertical);
                    break;
                case "ArrowRight":
                    item = GetNextItem(Orientation.Horizontal);
                    break;
                case "ArrowLeft":
                    item = GetPrevItem(Orientation.Horizontal);
                    break;
                case "Home":
                    item = GetFirstItem();
                    break;
                case "End":
                    item = GetLastItem();
                    break;
            }
            return item;
        }
        public abstract C1MenuItem GetNextItem(Orientation orientation);
        public abstract C1MenuItem GetPrevItem(Orientation orientation);
        public abstract C1MenuItem GetFirstItem();
        public abstract C1MenuItem GetLastItem();

        bool _popupLoaded;

        /// <summary>
        /// Walks the items in menuItem's parent container. Every item except this behavior's own
        /// MenuItem loses its open-submenu highlight, and if its submenu is open, the walk recurses
        /// into its children. The own item is highlighted only while its submenu is actually open.
        /// </summary>
        public void ResetIsSubmenuOpenVisuals(C1MenuItem menuItem)
        {
            foreach (var item in menuItem.GetParentContainer())
            {
                if (item != MenuItem)
                {
                    item.IsSubmenuOpenVisual = false;
                    if (item.IsSubmenuOpen)
                    {
                        foreach (var i in item.MenuItems)
                        {
                            ResetIsSubmenuOpenVisuals(i);
                        }
                    }
                }
                else if (MenuItem.IsSubmenuOpen)
                {
                    menuItem.IsSubmenuOpenVisual = true;
                }
            }
        }

        /// <summary>
        /// Scans forward from start to the end, then wraps from index 0 up to start - 1, and
        /// returns the first enabled item or null. Example: four items with start 2, items 2 and 3
        /// disabled and item 0 enabled, returns item 0. A negative start is clamped to 0 in the
        /// first loop. The callers pass a start within the list.
        /// </summary>
        public C1MenuItem GetNextEnabledItem(System.Collections.Generic.IList<C1MenuItem> items, int start)
        {
            for (int i = Math.Max(start, 0); i < items.Count; ++i)
            {
                if (IskeyboardSelectable(items[i]))
                    return items[i];
            }

            for (int i = 0; i < start; ++i)
            {
                if (IskeyboardSelectable(items[i]))
                    return items[i];
            }

            return null;
        }

        /// <summary>
        /// Mirror of GetNextEnabledItem. It scans backward from start, clamped to the last index,
        /// down to 0, then wraps from the last index down to start + 1. Example: four items with
        /// start 1, items 1 and 0 disabled and item 3 enabled, returns item 3. An empty list
        /// returns null.
        /// </summary>
        public C1MenuItem GetPrevEnabledItem(System.Collections.Generic.IList<C1MenuItem> items, int start)
        {
            for (int i = Math.Min(start, items.Count - 1); i >= 0; --i)
            {
                if (IskeyboardSelectable(items[i]))
                    return items[i];
            }

            for (int i = items.Count - 1; i > start; --i)
            {
                if (IskeyboardSelectable(items[i]))
                    return items[i];
            }

            return null;
        }

        /// <summary>
        /// Disabled items are the only ones the keyboard helpers skip.
        /// </summary>
        bool IskeyboardSelectable(C1MenuItem item)
        {
            return item.IsEnabled;
        }

        /// <summary>
        /// Behavior for items inside a submenu. The up and down arrows move among siblings, and the
        /// right and left arrows go into a submenu or back out of it.
        /// </summary>
        internal class C1MenuItemNonFirstLevel : C1MenuItemBehavior
        {
            public C1MenuItemNonFirstLevel(C1MenuItem item) : base(item)
            {
            }

            /// <summary>
            /// Collapses the sibling items' submenus first, so only this item's submenu can be open
            /// at its level.
            /// </summary>
            void MouseActionComplete()
            {
                MenuItem.CollapseSibling();
                if (MenuItem.HasContent)
                {
                    MenuItem.OnSubmenuOpening(new CancelMenuItemEventArgs()
                    {
                        MenuItem = MenuItem,
                        Cancel = false
                    });
                }
            }

            #region Mouse
            /// <summary>
            /// Hover acts only when the list is not set to OpenOnClick. Otherwise submenus open
            /// only through OnMouseClick.
            /// </summary>
            public override void OnMouseEnter()
            {
                if (!MenuItem.MenuList.OpenOnClick)
                {
                    ResetIsSubmenuOpenVisuals(MenuItem);
                    MouseActionComplete();
                }
            }

            public override void OnMouseLeave()
            {
            }

            /// <summary>
            /// An item with content opens its submenu. A leaf item closes the whole menu only when
            /// ClickToCloseMenu is set, and otherwise leaves the menu open.
            /// </summary>
            public override void OnMouseClick(MouseEventArgs e)
            {
                if (MenuItem.HasContent)
                {
                    MenuItem.OnSubmenuOpening(new CancelMenuItemEventArgs()
                    {
                        MenuItem = MenuItem,
                        Cancel = false
                    });
                }
                else
                {
                    if (MenuItem.ClickToCloseMenu)
                        MenuItem.Menu.CloseMenu();
                }
            }
            #endregion

            public override PopupPosition GetPreferedLocation()
            {
                return PopupPosition.TopRight;
            }

            #region Keyboard
            /// <summary>
            /// Horizontal (right arrow) moves to the first enabled child. If no child is enabled
            /// and the submenu is closed, it asks to open the submenu and keeps focus here.
            /// Vertical (down arrow) enters an open submenu; otherwise it moves to the next sibling
            /// and wraps around.
            /// </summary>
            public override C1MenuItem GetNextItem(Orientation orientation)
            {
                C1MenuItem item;

                switch (orientation)
                {
                    case Orientation.Horizontal:
                        if (MenuItem.HasContent)
                        {
                            item = GetNextEnabledItem(MenuItem.MenuItems, 0);
                            if (item != null) return item;
                            if (!MenuItem.IsSubmenuOpen)
                            {
                                MenuItem.OnSubmenuOpening(new CancelMenuItemEventArgs()
                                {
                                    MenuItem = MenuItem,
                                    Cancel = false
                                });
                                return MenuItem;
                            }
                        }

                        return MenuItem;

                    case Orientation.Vertical:
                    default:
                        if (MenuItem.IsSubmenuOpen && MenuItem.HasContent)
                        {
                            item = GetNextEnabledItem(MenuItem.MenuItems, 0);
                            return item ?? MenuItem;
                        }

                        var items = MenuItem.GetParentContainer();
                        // The modulo wraps the start index. Example: Index 3 of 4 siblings starts
                        // the scan at 0. The result falls back to the current item when nothing is
                        // enabled.
                        item = GetNextEnabledItem(items, (MenuItem.Index + 1) % items.Count);
                        return item ?? MenuItem;
                }
            }

            /// <summary>
            /// Horizontal (left arrow) first closes this item's own open submenu. Otherwise it
            /// returns focus to the parent item, except at level 0, where there is no parent and
            /// the current item is kept.
            /// </summary>
            public override C1MenuItem GetPrevItem(Orientation orientation)
            {
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        if (MenuItem.IsSubmenuOpen)
                        {
                            MenuItem.OnSubmenuClosing(new CancelMenuItemEventArgs()
                            {
                                MenuItem = MenuItem,
                                Cancel = false
                            });
                            return MenuItem;
                        }

                        if (MenuItem.Level == 0)
                        {
                            return MenuItem;
                        }

                        return MenuItem.ParentItem;

                    case Orientation.Vertical:
                    default:
                        if (MenuItem.IsSubmenuOpen && MenuItem.HasContent)
                        {
                            // Entering an open submenu from below lands on its last enabled child.
                            var lastItem = GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
                            return lastItem ?? MenuItem;
                        }

                        var items = MenuItem.GetParentContainer();
                        // Index 0 wraps to the last sibling, so the up arrow on the first item
                        // scans from the end of the list.
                        var item = GetPrevEnabledItem(items, MenuItem.Index == 0 ? items.Count - 1 : MenuItem.Index - 1);
                        return item ?? MenuItem;
                }
            }

            /// <summary>
            /// End acts on this item's own sibling list, not on its children.
            /// </summary>
            public override C1MenuItem GetLastItem()
            {
                return GetPrevEnabledItem(MenuItem.GetParentContainer(), MenuItem.GetParentContainer().Count - 1);
            }

            public override C1MenuItem GetFirstItem()
            {
                return GetNextEnabledItem(MenuItem.GetParentContainer(), 0);
            }
            #endregion
        }

        /// <summary>
        /// Behavior for items in the top-level bar. The left and right arrows move along the bar,
        /// and the up and down arrows go into this item's submenu.
        /// </summary>
        internal class C1MenuItemFirstLevel : C1MenuItemBehavior
        {
            public C1MenuItemFirstLevel(C1MenuItem item) : base(item)
            {
            }

            #region Mouse
            /// <summary>
            /// Unlike nested items, hovering opens the submenu directly, without calling
            /// CollapseSibling first.
            /// </summary>
            public override void OnMouseEnter()
            {
                if (!MenuItem.MenuList.OpenOnClick)
                {
                    ResetIsSubmenuOpenVisuals(MenuItem);

                    MenuItem.OnSubmenuOpening(new CancelMenuItemEventArgs()
                    {
                        MenuItem = MenuItem,
                        Cancel = false
                    });
                }
            }

            public override void OnMouseLeave()
            {
            }

            /// <summary>
            /// Click toggles the item: it closes the submenu if open and opens it otherwise.
            /// </summary>
            public override void OnMouseClick(MouseEventArgs e)
            {
                if (MenuItem.IsSubmenuOpen)
                {
                    MenuItem.OnSubmenuClosing(new CancelMenuItemEventArgs()
                    {
                        MenuItem = MenuItem,
                        Cancel = false
                    });
                }
                else
                {
                    MenuItem.OnSubmenuOpening(new CancelMenuItemEventArgs()
                    {
                        MenuItem = MenuItem,
                        Cancel = false
                    });
                }
            }
            #endregion

            public override PopupPosition GetPreferedLocation()
            {
                return PopupPosition.BottomLeft;
            }

            #region Keyboard
            /// <summary>
            /// Horizontal moves to the next bar item, wrapping at the end, and returns that item's
            /// first enabled child. If the bar item has no enabled child, it asks to open the bar
            /// item's submenu and returns the bar item itself. If no bar item is enabled, focus
            /// stays on the current item. Vertical moves to this item's first enabled child.
            /// </summary>
            public override C1MenuItem GetNextItem(Orientation orientation)
            {
                C1MenuItem item;

                switch (orientation)
                {
                    case Orientation.Horizontal:
                        var items = MenuItem.GetParentContainer();
                        item = GetNextEnabledItem(items, (MenuItem.Index + 1) % items.Count);
                        if (item != null)
                        {
                            var firstChild = GetNextEnabledItem(item.MenuItems, 0);
                            if (firstChild == null)
                            {
                                item.OnSubmenuOpening(new CancelMenuItemEventArgs()
                                {
                                    MenuItem = item,
                                    Cancel = false
                                });
                                return item;
                            }
                            return firstChild;
                        }
                        else
                        {
                            return MenuItem;
                        }

                    case Orientation.Vertical:
                    default:
                        item = GetNextEnabledItem(MenuItem.MenuItems, 0);
                        return item ?? MenuItem;
                }
            }

            /// <summary>
            /// Horizontal moves to the previous bar item, wrapping from index 0 to the last one. It
            /// still lands on that item's first enabled child, not its last. Vertical moves to this
            /// item's last enabled child.
            /// </summary>
            public override C1MenuItem GetPrevItem(Orientation orientation)
            {
                C1MenuItem item;

                switch (orientation)
                {
                    case Orientation.Horizontal:
                        var items = MenuItem.GetParentContainer();
                        item = GetPrevEnabledItem(items, MenuItem.Index == 0 ? items.Count - 1 : MenuItem.Index - 1);
                        if (item != null)
                        {
                            var firstChild = GetNextEnabledItem(item.MenuItems, 0);
                            if (firstChild == null)
                            {
                                item.OnSubmenuOpening(new CancelMenuItemEventArgs()
                                {
                                    MenuItem = item,
                                    Cancel = false
                                });
                                return item;
                            }
                            return firstChild;
                        }
                        else
                        {
                            return MenuItem;
                        }

                    case Orientation.Vertical:
                    default:
                        item = GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
                        return item ?? MenuItem;
                }
            }

            /// <summary>
            /// For top-level items, Home and End pick from this item's children rather than its
            /// siblings in the bar.
            /// </summary>
            public override C1MenuItem GetLastItem()
            {
                return GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
            }

            public override C1MenuItem GetFirstItem()
            {
                return GetNextEnabledItem(MenuItem.MenuItems, 0);
            }
            #endregion
        }
    }
}
