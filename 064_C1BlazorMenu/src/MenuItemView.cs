/*
 * Renders one menu item as a div with a unique id. Its content is either the HeaderTemplate
 * parameter, the list's ItemTemplate, or a default icon-header-hotkey grid, followed by an open
 * arrow and a child C1Popup when the item has sub-items. The popup is anchored to the item's id
 * and lists the sub-items as nested MenuItemView and MenuSeparatorView components inside a scroll
 * viewer, so submenus nest to any depth. Mouse enter and leave arrive from script through a
 * DotNetObjectReference registered in InitializeAsync, while clicks arrive through a Blazor
 * onclick. All three forward to the C1MenuItem in Data. The style is rebuilt on every render from
 * Style, the submenu state, the highlight and the enabled state.
 */
using C1.Blazor.Core;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace C1.Blazor.Menu

{
    /// <summary>
    /// Represents a menu item control.
    /// </summary>
    public class MenuItemView : C1View, IDependencyObject
    {
        /// <summary>
        /// Unique element id for each instance, built in the constructor; the submenu popup
        /// receives it as its Target so that it positions against this item.
        /// </summary>
        private string _target; // UI target

        /// <summary>
        /// Identifies the <see cref="ChildContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildContentProperty =
       DependencyPropertyEx.Register<MenuItemView, RenderFragment>(nameof(ChildContent), default);
        /// <summary>
        /// Captured while BuildRenderTree runs; InitializeAsync and Dispose pass it to script to
        /// name the element to wire up or release.
        /// </summary>
        private ElementReference _containerRef;
        /// <summary>
        /// Kept so that Dispose can release it; script calls OnMouseEnter and OnMouseLeave through
        /// it.
        /// </summary>
        private DotNetObjectReference<ComponentReference> _componentRef;

        private C1Popup C1Popup { get; set; }

        public MenuItemView()
        {
            _target = "target-" + Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Wrapper that script can invoke; it forwards to the owning view's private mouse handlers.
        /// </summary>
        class ComponentReference
        {
            internal MenuItemView Component { get; set; }

            [JSInvokable]
            public void OnMouseLeave()
            {
                Component.OnMouseLeave();
            }

            [JSInvokable]
            public void OnMouseEnter()
            {
                Component.OnMouseEnter();
            }
        }

        [Parameter]
        public C1MenuItem Data { get; set; }

        [Parameter]
        public string Header { get; set; }

        [Parameter]
        public RenderFragment HeaderTemplate { get; set; }

        /// <summary>
        /// Set by the parent through a component reference capture, not as a parameter.
        /// </summary>
        internal C1MenuList MenuList { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get => (RenderFragment)GetValue(ChildContentProperty); set => SetValue(ChildContentProperty, value); }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        /// <inheritdoc/>
        protected override async Task InitializeAsync()
        {
            // Wraps this view so script can call back into it, then hands the container element
            // and that reference to C1Menu.initMenuItemView.
            _componentRef = DotNetObjectReference.Create(new ComponentReference() { Component = this });
            await Js.InvokeVoidAsync("C1Menu.initMenuItemView",
                _containerRef,
                _componentRef
            );
        }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Builds a new style from Style, so the additions made on each render go onto that new
            // object.
            var style = new C1Style(Style);

            // No tabindex attribute is written in this case, and the focus outline is hidden.
            if (!TabIndex.HasValue)
            {
                style["outline"] = "none;";
            }

            // An item whose submenu popup exists and is open takes the list's
            // IsSubMenuOpenedStyle, or a fixed background color when the list sets none.
            if (Data._elementSubItemsPopup != null && Data._elementSubItemsPopup.IsOpened())
            {

                if (MenuList.IsSubMenuOpenedStyle != null)
                {
                    style.Merge(MenuList.IsSubMenuOpenedStyle);
                }
                else
                {
                    style["background-color"] = "#dbdbdb";
                }
            }

            // show hightlighted style if has focuse or a popup is opened
            if (Data.IsHighlighted && Data.HighlightedStyle != null)
            {
                style.Merge(Data.HighlightedStyle);
            }

            // Disabled items are still rendered and still receive events; OnClick and OnMouseEnter
            // check IsEnabled themselves.
            if (!Data.IsEnabled)
            {
                style["opacity"] = "0.8";

                style["cursor"] = "not-allowed";
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", _target);
            // For a master item with Class "top" this gives "c1-menu-item is-master top"; for any
            // other item it gives "c1-menu-item  top", with two spaces.
            builder.AddAttribute(2, "class", $"c1-menu-item {(Data.IsMaster ? "is-master ": " ")}{Data.Class}");
            builder.AddAttribute(3, "style", style);
            if (TabIndex.HasValue)
            {
                builder.AddAttribute(4, "tabindex", TabIndex);
            }
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<object>(this, OnClick));
            // Stops the click from bubbling up the DOM, so a click on a nested item reaches only
            // its own view and not the items or list around it.
            builder.AddEventStopPropagationAttribute(6, "onclick", true);
            
            builder.AddElementReferenceCapture(7, r => { _containerRef = r; });
            builder.OpenElement(20, "div");
            // custom-template-container is added whenever the list has an ItemTemplate or the
            // item's data has a HeaderTemplate.
            builder.AddAttribute(21, "class", $"inner-container {((MenuList.ItemTemplate != null) || (Data.HeaderTemplate != null) ? $"custom-template-container" : "")}");
            // Content precedence: the HeaderTemplate parameter, then the list's ItemTemplate
            // called with Data, then the default grid.
            if (HeaderTemplate != null)
            {
                builder.AddContent(22, HeaderTemplate);
            }
            else if (MenuList.ItemTemplate != null)
            {
                builder.AddContent(23, MenuList.ItemTemplate(Data));
            }
            else
            {
                builder.OpenElement(30, "div");
                // Three columns: icon, then the header filling the free width, then the hotkey.
                builder.AddAttribute(31, "style",
                    "display:inline-grid; grid-template-columns: auto 1fr auto;");
                // icon
                RenderFragment icon = Data.IconTemplate?.Invoke(new C1Style()
                {
                    Width = 18,
                    Height = 18
                }) ?? Data.Icon as RenderFragment;
                // IconTemplate, when set, is called with an 18 by 18 style; otherwise Icon is used
                // only if it is itself a RenderFragment, and the icon span is left out when
                // neither yields one.
                if (icon != default)
                {
                    builder.OpenElement(32, "span");
                    builder.AddAttribute(33, "class", $"icon-container");
                    builder.AddContent(34, icon);
                    builder.CloseElement();
                }
                // header
                builder.OpenElement(40, "span");
                builder.AddAttribute(41, "class", $"header-container");
                builder.AddContent(42, Header);
                builder.CloseElement();

                // hotkey
                if (Data.HotKeyVisibility == Visibility.Visible)
                {
                    // The hotkey span is written only when HotKeyVisibility is Visible.
                    builder.OpenElement(45, "span");
                    builder.AddAttribute(46, "class", $"hotkey-container");
                    builder.AddContent(47, Data.HotKey);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // popup icon
            if (Data.HasContent && Data.ShowOpenIcon)
            {
                // Fallback arrow style, used only when neither the item nor the list sets
                // OpenIconStyle.
                var arrStyle = new C1Style
                {
                    Width = 14,
                    Height = 14,
                };

                arrStyle["margin-left"] = "5px";
                arrStyle["margin-top"] = "3px";
                arrStyle["float"] = "right";

                // Template precedence runs item, then list, then a built-in chevron pointing down
                // for master items and right for all others; the style follows the same
                // item-then-list order.
                RenderFragment icon = (Data.OpenIconTemplate ?? MenuList.OpenIconTemplate ?? (Data.IsMaster ? C1IconTemplate.ChevronDown : C1IconTemplate.ChevronRight)).Invoke(Data.OpenIconStyle ?? MenuList.OpenIconStyle ?? arrStyle);

                if (icon != default)
                {
                    builder.OpenElement(50, "span");
                    // The wrapping span takes the list's OpenIconStyle at level 0 and the item's
                    // own OpenIconStyle at deeper levels.
                    builder.AddAttribute(51, "style", Data.Level == 0 ? MenuList.OpenIconStyle : Data.OpenIconStyle);
                    builder.AddContent(52, icon);
                    builder.CloseElement();
                }
            }
            // Closes the inner container and then the item div, so the popup below becomes a
            // sibling of the item element rather than a child of it.
            builder.CloseElement();
            builder.CloseElement();
            
            if (Data.HasContent)
            {
                builder.OpenElement(60, "div");
                builder.AddAttribute(61, "class", "c1-menu-popup");
                builder.AddContent(62, GetPopupFragment());
                builder.CloseElement();
            }

            builder.OpenComponent<RenderSynchronizer>(100);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the submenu popup anchored to this item's id. The open-state callback writes only
        /// false back to Data.IsSubmenuOpen; a true value is ignored here.
        /// </summary>
        internal virtual RenderFragment GetPopupFragment()
        {
            EventCallback<bool> callback = EventCallback.Factory.Create<bool>(this, (arg) =>
           {
               if (!arg)
               {
                   Data.IsSubmenuOpen = arg;
               }
           });
            return (b) =>
            {
                b.OpenComponent<C1Popup>(55);
                b.AddAttribute(56, "Target", _target);
                b.AddAttribute(58, "PopupContent", GetPopupContentFragment());
                b.AddAttribute(59, "TabIndex", -1);
                b.AddAttribute(60, "IsPosUpdated", false);
                b.AddAttribute(71, "Style", new C1Style(MenuList.SubMenuStyle));
                b.AddAttribute(72, "OpenTrigger", PopupTrigger.Click | PopupTrigger.GotFocus | PopupTrigger.KeyboardClick);
                // With OpenOnClick the submenu closes on focus or keyboard click; without it, the
                // submenu closes when it loses focus.
                b.AddAttribute(73, "CloseTrigger", MenuList.OpenOnClick ? PopupTrigger.GotFocus | PopupTrigger.KeyboardClick : PopupTrigger.LostFocus);
                b.AddAttribute(75, "IsPopupOpenChanged", callback);
                // Stores the popup on the data item so that BuildRenderTree can check whether the
                // submenu is open.
                b.AddComponentReferenceCapture(76, (c) =>
                {
                    Data._elementSubItemsPopup = c as C1Popup;
                });
                b.CloseComponent();
            };
        }

        /// <summary>
        /// Lists the child items inside a scroll viewer whose height is capped at the list's
        /// SubMenuMaxHeight.
        /// </summary>
        private RenderFragment GetPopupContentFragment()
        {
            return (builder) =>
            {
                builder.OpenComponent<C1ScrollViewer>(0);
                builder.AddAttribute(2, "Style", new C1Style() { MaxHeight = MenuList.SubMenuMaxHeight });
                builder.AddAttribute(19, "ChildContent", (RenderFragment)((b) =>
                {


                    for (int i = 0; i < Data.MenuItems.Count; i++)
                    {                       
                        var menuItem = Data.MenuItems[i];

                        // Separators get a MenuSeparatorView and skip the item setup below.
                        if (menuItem is C1MenuSeparator)
                        {
                            var sep = menuItem as C1MenuSeparator;
                            b.OpenComponent<MenuSeparatorView>(5);
                            b.AddAttribute(6, nameof(MenuSeparatorView.Orientation), sep.Orientation);
                            b.AddAttribute(7, "Data", menuItem);
                            b.AddComponentReferenceCapture(8, o => { ((MenuSeparatorView)o).MenuList = MenuList; });
                            b.CloseElement();
                            continue;
                        }


                        // On every render each child is given the shared list and non-first-level
                        // behavior before its view is created.
                        menuItem.MenuList = MenuList;
                        menuItem.MenuBehavior = new C1MenuItemBehavior.C1MenuItemNonFirstLevel(menuItem);

                        b.OpenComponent<MenuItemView>(10);
                        // Keying by the item object makes Blazor match views to items by identity,
                        // so a reordered collection keeps each view with its own item.
                        b.SetKey(menuItem);
                        b.AddAttribute(11, "Data", menuItem);
                        b.AddAttribute(12, nameof(HeaderTemplate), (RenderFragment)menuItem.HeaderTemplate);
                        b.AddAttribute(13, nameof(Header), menuItem.Header);
                        b.AddAttribute(14, "Style", MenuList.ItemStyle);
                        b.AddComponentReferenceCapture(15, o => { ((MenuItemView)o).MenuList = MenuList; });
                        b.CloseComponent();
                    }
                }));
                builder.AddComponentReferenceCapture(20, r =>
                {
                    ((C1ScrollViewer)r).PreventDefaultBehaviorKeysList = Array.Empty<string>(); // allows the interaction with keyboardevents
                });
                builder.CloseComponent();

            };
        }

        /// <summary>
        /// A click on a disabled item only collapses its siblings. For an enabled item the event is
        /// passed on as MouseEventArgs, or as null when it is of another type.
        /// </summary>
        internal void OnClick(object e)
        {
            if (!Data.IsEnabled)
            {
                Data.CollapseSibling();
                return;
            }
            Data.OnMouseClick(e as MouseEventArgs);
        }

        /// <summary>
        /// Called from script. When the list opens on click, disabled items still pass the hover on
        /// to Data; otherwise hovering a disabled item only collapses its siblings. Both paths
        /// re-render.
        /// </summary>
        internal void OnMouseEnter()
        {
            
            if (!Data.IsEnabled && !MenuList.OpenOnClick)
            {
                Data.CollapseSibling();
                Invalidate();
                return;
            }
            Data.OnMouseEnter();
            Invalidate();
        }

        /// <summary>
        /// Called from script through ComponentReference; forwards to Data and re-renders.
        /// </summary>
        private void OnMouseLeave()
        {
            Data.OnMouseLeave();
            Invalidate();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Script cleanup runs only for a view that finished initializing and is not yet
            // disposed. The script call is not awaited, and an exception thrown while starting it
            // is caught so that disposal continues.
            if (IsInitialized && !IsDisposed)
            {
                try
                {
                    Js.InvokeVoidAsync("C1Menu.dispose", _containerRef);
                }
                catch
                {
                }

                _componentRef?.Dispose();
            }                                 

            base.Dispose(disposing);
        }
    }
}
