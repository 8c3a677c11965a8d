// Browser side of C1.Blazor.Grid: C1.Grid.initInstanceGridBase (C1GridControl),
// C1.Grid.initInstanceGridColumnHeaderCell (GridColumnHeaderCell) and C1.Grid.invokeMethod, which calls a
// method of the instance set up on an element.
// Served as _content/C1.Blazor.Grid/c1.blazor.grid.js.
(function () {
    var C1 = window.C1 = window.C1 || {};

    // The grid of a scroll viewer. A character typed into the viewer's hidden text box starts an edit, and
    // the focus and the text typed so far move on into the editor's input (transferFocus).
    // Column headers (the scroll viewer's top header) and row headers (its left header) are resized by
    // dragging a cell's right or bottom edge, and cells marked column-draggable / row-draggable are moved
    // by dragging them onto another header cell; the grid is told through ResizeColumn/ResizeRow and
    // MoveColumn/MoveRow.
    function GridBase(scrollable, adornerLayer, component) {
        var self = this;
        this.scrollable = scrollable;
        this.adornerLayer = adornerLayer;
        this.component = component;
        this.drag = null;
        this.onMouseMove = function (e) { self.mouseMove(e); };
        this.onMouseDown = function (e) { self.mouseDown(e); };
        this.onDocumentMouseUp = function (e) { self.mouseUp(e); };
        scrollable.addEventListener("mousemove", this.onMouseMove);
        scrollable.addEventListener("mousedown", this.onMouseDown);
        document.addEventListener("mouseup", this.onDocumentMouseUp);
    }
    var edge = 4;
    // "column" for a cell of the top header, "row" for one of the left header, else null.
    GridBase.prototype.headerOf = function (cell) {
        var area = cell;
        while (area.parentElement && area.parentElement.parentElement !== this.scrollable) {
            area = area.parentElement;
        }
        var style = getComputedStyle(area);
        if (style.gridRowStart === "1" && style.gridColumnStart === "2") {
            return "column";
        }
        if (style.gridColumnStart === "1" && style.gridRowStart === "2") {
            return "row";
        }
        return null;
    };
    GridBase.prototype.hit = function (e) {
        var cell = e.target instanceof Element ? e.target.closest(".flexgrid-cell") : null;
        if (!cell || !this.scrollable.contains(cell)) {
            return null;
        }
        var header = this.headerOf(cell);
        var rect = cell.getBoundingClientRect();
        var hit = { cell: cell, header: header, rect: rect, resize: false };
        if (header === "column") {
            hit.index = parseInt(cell.getAttribute("col-index"), 10);
            hit.resize = e.clientX > rect.right - edge;
            hit.movable = cell.classList.contains("column-draggable");
        } else if (header === "row") {
            hit.index = parseInt(cell.getAttribute("row-index"), 10);
            hit.resize = e.clientY > rect.bottom - edge;
            hit.movable = cell.classList.contains("row-draggable");
        }
        return hit;
    };
    GridBase.prototype.mouseMove = function (e) {
        if (!this.drag) {
            var hit = this.hit(e);
            this.scrollable.style.cursor = hit && hit.resize ? (hit.header === "column" ? "col-resize" : "row-resize") : "";
        }
    };
    GridBase.prototype.mouseDown = function (e) {
        var hit = this.hit(e);
        if (e.button !== 0 || !hit || !hit.header || !(hit.resize || hit.movable)) {
            return;
        }
        if (hit.resize) {
            e.preventDefault();
        }
        this.drag = { header: hit.header, index: hit.index, resize: hit.resize, x: e.clientX, y: e.clientY,
            size: hit.header === "column" ? hit.rect.width : hit.rect.height };
    };
    GridBase.prototype.mouseUp = function (e) {
        var drag = this.drag;
        this.drag = null;
        if (!drag) {
            return;
        }
        var column = drag.header === "column";
        var delta = column ? e.clientX - drag.x : e.clientY - drag.y;
        if (drag.resize) {
            if (delta !== 0) {
                this.component.invokeMethodAsync(column ? "ResizeColumn" : "ResizeRow", drag.index, Math.max(edge, drag.size + delta));
            }
            return;
        }
        var hit = Math.abs(delta) > edge ? this.hit(e) : null;
        if (hit && hit.header === drag.header && hit.index !== drag.index && !isNaN(hit.index)) {
            this.component.invokeMethodAsync(column ? "MoveColumn" : "MoveRow", drag.index, hit.index);
        }
    };
    GridBase.prototype.transferFocus = function (input, hiddenTextBox) {
        if (hiddenTextBox instanceof Element) {
            // Keystrokes typed so far in the hidden text box go on in the editor.
            var text = hiddenTextBox.value;
            hiddenTextBox.value = "";
            if (input instanceof Element) {
                input.focus({ preventScroll: true });
                if (text) {
                    input.value = text;
                    input.dispatchEvent(new Event("input", { bubbles: true }));
                }
            }
        }
    };
    GridBase.prototype.clearInput = function (hiddenTextBox) {
        if (hiddenTextBox instanceof Element) {
            hiddenTextBox.value = "";
        }
    };
    GridBase.prototype.dispose = function () {
        this.scrollable.removeEventListener("mousemove", this.onMouseMove);
        this.scrollable.removeEventListener("mousedown", this.onMouseDown);
        document.removeEventListener("mouseup", this.onDocumentMouseUp);
        delete this.scrollable._c1Grid;
    };

    // The options button of a column header: always shown, never shown, or shown while the mouse is
    // over the header (MouseOver, Auto) or its drop-down is open.
    function ColumnHeaderCell(options, visibility, isDropDownOpen) {
        var self = this;
        this.options = options;
        this.header = options.parentElement || options;
        this.isMouseOver = false;
        this.onEnter = function () { self.isMouseOver = true; self.update(); };
        this.onLeave = function () { self.isMouseOver = false; self.update(); };
        this.header.addEventListener("mouseenter", this.onEnter);
        this.header.addEventListener("mouseleave", this.onLeave);
        this.invalidateOptionsMenuVisibilityBehaviour(visibility, isDropDownOpen);
    }
    ColumnHeaderCell.prototype.invalidateOptionsMenuVisibilityBehaviour = function (visibility, isDropDownOpen) {
        this.visibility = visibility;
        this.isDropDownOpen = isDropDownOpen;
        this.update();
    };
    ColumnHeaderCell.prototype.update = function () {
        var shown = this.visibility === "Visible" ||
            ((this.visibility === "MouseOver" || this.visibility === "Auto") && (this.isMouseOver || this.isDropDownOpen));
        this.options.style.visibility = shown ? "visible" : "hidden";
    };
    ColumnHeaderCell.prototype.dispose = function () {
        this.header.removeEventListener("mouseenter", this.onEnter);
        this.header.removeEventListener("mouseleave", this.onLeave);
        delete this.options._c1Grid;
    };

    C1.Grid = {
        initInstanceGridBase: function (scrollable, adornerLayer, component) {
            if (scrollable instanceof Element) {
                scrollable._c1Grid = new GridBase(scrollable, adornerLayer, component);
            }
            return null;
        },
        initInstanceGridColumnHeaderCell: function (options, visibility, isDropDownOpen) {
            if (options instanceof Element) {
                options._c1Grid = new ColumnHeaderCell(options, visibility, isDropDownOpen);
            }
        },
        // Calls the named method of the instance set up on the element with the other arguments.
        invokeMethod: function (element, name) {
            var instance = element instanceof Element ? element._c1Grid : null;
            if (instance && typeof instance[name] === "function") {
                return instance[name].apply(instance, Array.prototype.slice.call(arguments, 2));
            }
        }
    };
})();
