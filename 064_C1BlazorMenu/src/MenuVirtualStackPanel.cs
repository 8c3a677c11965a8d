/*
 * Renders the top level of a menu list: a container div, laid out as a wrapping flex row when
 * horizontal, holding a MenuItemView or MenuSeparatorView for each item, with key events forwarded
 * to the list. Each render also gives every item its list and its behavior: first-level for master
 * items of a C1Menu, non-first-level for all others. When the list has no items, nothing is
 * rendered.
 */
using C1.Blazor.Core;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using Orientation = C1.Blazor.Menu.Orientation;

namespace C1.Blazor.Menu
{
    /// <summary>
    /// Virtual stackpanel to render menuitems
    /// </summary>
    public class MenuVirtualStackPanel : C1View
    {

        internal C1MenuList MenuList { get; set; }

        /// <summary>
        /// Converted again on each access, so the count checks and the indexing in BuildRenderTree
        /// each read through a fresh conversion.
        /// </summary>
        internal IDataCollection<C1MenuItem> MenuItems => MenuList.MenuItems.ToDataCollection();

        [Parameter]
        public EventCallback<C1MenuItem> OnClick { get; set; }

        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {

            // An empty list renders nothing at all, not even the container, so no element exists
            // to take focus or key events.
            if (MenuItems.Count > 0)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", $"c1-menu {MenuList.Class}");

                var style = new C1Style(MenuList.Style);
                // Horizontal menus wrap their items in a flex row; other orientations keep the
                // display from the list's Style.
                if (MenuList.Orientation == Orientation.Horizontal)
                {
                    style.Display = C1StyleDisplay.Flex;
                    style["flex-wrap"] = "wrap";
                }
                builder.AddAttribute(2, "style", style);
                if (TabIndex.HasValue)
                {
                    builder.AddAttribute(3, "tabindex", TabIndex);
                }
                // Key handling belongs to the list: key down goes to OnPreviewKeyDown and key up
                // goes to OnKeyUp.
                builder.AddAttribute(5, "onkeydown", (Action<KeyboardEventArgs>)OnKeyDown);
                builder.AddAttribute(6, "onkeyup", (Action<KeyboardEventArgs>)OnKeyUp);

                for (int i = 0; i < MenuItems.Count; i++)
                {
                    var menuItem = MenuItems[i];

                    if (menuItem is C1MenuSeparator)
                    {
                        var sep = menuItem as C1MenuSeparator;

                        builder.OpenComponent<MenuSeparatorView>(7);
                        builder.AddAttribute(8, nameof(MenuSeparatorView.Orientation), sep.Orientation);
                        builder.AddAttribute(9, "Data", menuItem);
                        builder.AddComponentReferenceCapture(10, o => { ((MenuSeparatorView)o).MenuList = MenuList; });
                        builder.CloseElement();
                        continue;
                    }

                    menuItem.MenuList = MenuList;

                    // Only master items of a C1Menu get first-level behavior, and their open arrow
                    // is turned off.
                    if (menuItem.IsMaster && MenuList.IsC1Menu)
                    {
                        menuItem.MenuBehavior = new C1MenuItemBehavior.C1MenuItemFirstLevel(menuItem);
                        menuItem.ShowOpenIcon = false;
                    }
                    else
                    {
                        menuItem.MenuBehavior = new C1MenuItemBehavior.C1MenuItemNonFirstLevel(menuItem);
                    }


                    builder.OpenComponent<MenuItemView>(15);
                    builder.SetKey(menuItem);
                    builder.AddAttribute(16, "Data", menuItem);
                    builder.AddAttribute(17, nameof(MenuItemView.HeaderTemplate), (RenderFragment)menuItem.HeaderTemplate);
                    builder.AddAttribute(18, "Header", menuItem.Header);
                    // Each item receives a new C1Style built from the list's ItemStyle.
                    builder.AddAttribute(19, "Style", new C1Style(MenuList.ItemStyle));
                    builder.AddComponentReferenceCapture(20, o => { ((MenuItemView)o).MenuList = MenuList; });
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
        }

        /// <summary>
        /// Lets the owning list ask for a re-render.
        /// </summary>
        internal void Refresh()
        {
            Invalidate();
        }

        private void OnKeyDown(KeyboardEventArgs e)
        {
            MenuList.OnPreviewKeyDown(e);
        }

        private void OnKeyUp(KeyboardEventArgs e)
        {
            MenuList.OnKeyUp(e);
        }
    }
}
