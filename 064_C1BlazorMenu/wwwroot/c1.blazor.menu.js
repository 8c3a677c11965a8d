// Browser side of C1.Blazor.Menu: the functions MenuItemView calls through JS interop.
// Served as _content/C1.Blazor.Menu/c1.blazor.menu.js.
(function () {
    window.C1Menu = {
        // Reports the mouse entering and leaving the item's container to the item view.
        initMenuItemView: function (container, component) {
            if (!(container instanceof Element)) {
                return;
            }
            var onEnter = function () { component.invokeMethodAsync("OnMouseEnter"); };
            var onLeave = function () { component.invokeMethodAsync("OnMouseLeave"); };
            container.addEventListener("mouseenter", onEnter);
            container.addEventListener("mouseleave", onLeave);
            container._c1MenuItemView = { onEnter: onEnter, onLeave: onLeave };
        },
        dispose: function (container) {
            var view = container instanceof Element ? container._c1MenuItemView : null;
            if (view) {
                container.removeEventListener("mouseenter", view.onEnter);
                container.removeEventListener("mouseleave", view.onLeave);
                delete container._c1MenuItemView;
            }
        }
    };
})();
