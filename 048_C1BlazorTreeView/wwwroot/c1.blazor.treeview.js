// Browser side of C1.Blazor.TreeView: C1TreeView.init, which sets up dragging items within and
// between trees. Items carry data-id and data-position ("inside", or "before"/"after" on their drop
// strips); the items' container carries the tree's data-tree-id.
// Served as _content/C1.Blazor.TreeView/c1.blazor.treeview.js.
(function () {
    // The item being dragged, shared by all trees of the page so an item can move between them.
    var drag = null;

    function target(e) {
        var item = e.target instanceof Element ? e.target.closest("[data-id]") : null;
        var tree = item ? item.closest("[data-tree-id]") : null;
        return tree ? { id: item.getAttribute("data-id"), treeId: tree.getAttribute("data-tree-id"), position: item.getAttribute("data-position") } : null;
    }

    window.C1TreeView = {
        init: function (scrollable, allowDragDrop, component) {
            if (!allowDragDrop || !(scrollable instanceof Element)) {
                return;
            }
            // Rows are rendered again as the tree changes, so draggable is set as a drag may begin.
            scrollable.addEventListener("mousedown", function (e) {
                var row = e.target instanceof Element ? e.target.closest(".c1-tree-view-item.draggable") : null;
                if (row) {
                    row.setAttribute("draggable", "true");
                }
            });
            scrollable.addEventListener("dragstart", function (e) {
                var t = target(e);
                if (!t) {
                    return;
                }
                drag = { id: t.id, treeId: t.treeId, component: component, allowed: true, over: null };
                e.dataTransfer.effectAllowed = "move";
                e.dataTransfer.setData("text/plain", t.id);
                component.invokeMethodAsync("OnDragStartAsync", t.id, t.treeId).then(function (allowed) {
                    if (drag) {
                        drag.allowed = allowed;
                    }
                });
                // A dragged item is collapsed while it moves.
                component.invokeMethodAsync("OnCollapseAsync", t.id, t.treeId);
            });
            scrollable.addEventListener("dragover", function (e) {
                var t = target(e);
                if (!drag || !t) {
                    return;
                }
                e.preventDefault();
                var key = t.id + "|" + t.treeId;
                if (!drag.over || drag.over.key !== key) {
                    // The answer comes back later; the drop waits for it.
                    var over = { key: key, answer: component.invokeMethodAsync("OnDragOverAsync", drag.id, drag.treeId, t.id, t.treeId) };
                    drag.over = over;
                }
            });
            scrollable.addEventListener("drop", function (e) {
                var t = target(e);
                var d = drag;
                drag = null;
                if (!d || !t) {
                    return;
                }
                e.preventDefault();
                var answer = d.over ? d.over.answer : Promise.resolve(true);
                answer.then(function (accepted) {
                    if (d.allowed && accepted) {
                        component.invokeMethodAsync("OnDropAsync", d.id, d.treeId, t.id, t.treeId, t.position || "inside");
                    }
                });
            });
            scrollable.addEventListener("dragend", function () {
                drag = null;
            });
        }
    };
})();
