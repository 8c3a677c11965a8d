// Browser side of C1.Blazor.Core: the functions its views call through JS interop
// (C1View.focus, C1ScrollViewer.*, C1HtmlButton.init, C1ToggleButton.*, C1CheckBox.*, C1Icon.*).
// Served as _content/C1.Blazor.Core/c1.blazor.core.js.
(function () {
    // An ElementReference that was never captured reaches the script as a plain object, not an element.
    function element(e) {
        return e instanceof Element ? e : null;
    }

    function keyArgs(e) {
        return [e.key, e.code, e.location, e.repeat, e.ctrlKey, e.shiftKey, e.altKey, e.metaKey];
    }

    window.C1View = {
        // Focuses the element (selecting an input's text when asked); true when it has the focus.
        focus: function (target, selectAll, preventScroll) {
            var e = element(target);
            if (!e) {
                return false;
            }
            e.focus({ preventScroll: !!preventScroll });
            if (selectAll && typeof e.select === "function") {
                e.select();
            }
            return document.activeElement === e;
        }
    };

    window.C1ScrollViewer = {
        init: function (scrollable, content, topHeader, leftHeader, topLeftHeader, hiddenTextBox, jsOnScroll, preventDefaultKeys, component) {
            var s = element(scrollable);
            if (!s) {
                return;
            }
            var keys = preventDefaultKeys || [];
            var report = function () {
                component.invokeMethodAsync("OnScrollViewerScroll", s.scrollLeft, s.scrollTop, s.clientWidth, s.clientHeight);
            };
            var onScroll = function () {
                report();
                // A named page function may also follow the scrolling.
                if (jsOnScroll && typeof window[jsOnScroll] === "function") {
                    window[jsOnScroll](s);
                }
            };
            var onKeyDown = function (e) {
                if (keys.indexOf(e.key) >= 0) {
                    e.preventDefault();
                }
                component.invokeMethodAsync.apply(component, ["OnScrollViewerKeyDownAsync"].concat(keyArgs(e)));
            };
            var onKeyUp = function (e) {
                component.invokeMethodAsync.apply(component, ["OnScrollViewerKeyUpAsync"].concat(keyArgs(e)));
            };
            var input = element(hiddenTextBox);
            var onInput = function (e) {
                component.invokeMethodAsync("OnScrollViewerInputAsync", e.data === undefined ? input.value : e.data);
            };
            s.addEventListener("scroll", onScroll, { passive: true });
            s.addEventListener("keydown", onKeyDown);
            s.addEventListener("keyup", onKeyUp);
            if (input) {
                input.addEventListener("input", onInput);
            }
            var observer = typeof ResizeObserver === "function" ? new ResizeObserver(report) : null;
            if (observer) {
                observer.observe(s);
            }
            s._c1ScrollViewer = {
                dispose: function () {
                    s.removeEventListener("scroll", onScroll);
                    s.removeEventListener("keydown", onKeyDown);
                    s.removeEventListener("keyup", onKeyUp);
                    if (input) {
                        input.removeEventListener("input", onInput);
                    }
                    if (observer) {
                        observer.disconnect();
                    }
                }
            };
        },
        // Scrolls to the offsets given; a null offset keeps that direction where it is.
        setScroll: function (scrollable, horizontalOffset, verticalOffset) {
            var s = element(scrollable);
            if (!s) {
                return null;
            }
            if (horizontalOffset !== null && horizontalOffset !== undefined) {
                s.scrollLeft = horizontalOffset;
            }
            if (verticalOffset !== null && verticalOffset !== undefined) {
                s.scrollTop = verticalOffset;
            }
            return null;
        },
        // x, y, width, height of the visible part of the content.
        getViewport: function (scrollable) {
            var s = element(scrollable);
            return s ? [s.scrollLeft, s.scrollTop, s.clientWidth, s.clientHeight] : [0, 0, 0, 0];
        }
    };

    window.C1HtmlButton = {
        init: function (button, component) {
            var b = element(button);
            if (!b) {
                return null;
            }
            b.addEventListener("click", function (e) {
                component.invokeMethodAsync("OnButtonClickAsync", e.ctrlKey, e.shiftKey, e.altKey, e.metaKey);
            });
            return null;
        }
    };

    window.C1ToggleButton = {
        init: function (div, component) {
            var d = element(div);
            if (d) {
                d._c1Component = component;
            }
            return null;
        },
        // Called by the div's onclick attribute.
        onClick: function (div) {
            if (div._c1Component) {
                div._c1Component.invokeMethodAsync("OnClick");
            }
            return false;
        }
    };

    function setCheckBoxValue(box, value) {
        box.indeterminate = value === null || value === undefined;
        box.checked = value === true;
    }

    window.C1CheckBox = {
        init: function (checkBox, component, isChecked, isThreeState, isReadOnly) {
            var box = element(checkBox);
            if (!box) {
                return null;
            }
            box._c1CheckBox = { component: component, value: isChecked, isThreeState: isThreeState, isReadOnly: isReadOnly };
            setCheckBoxValue(box, isChecked);
            return null;
        },
        setValue: function (checkBox, isChecked) {
            var box = element(checkBox);
            if (box) {
                if (box._c1CheckBox) {
                    box._c1CheckBox.value = isChecked;
                }
                setCheckBoxValue(box, isChecked);
            }
        },
        // Called by the input's onclick attribute. The browser's own toggle is cancelled and the
        // next value (unchecked, checked, then indeterminate when three-state) set once the click is done.
        onClick: function (box) {
            var state = box._c1CheckBox;
            if (!state || state.isReadOnly) {
                return false;
            }
            var next;
            if (state.value === true) {
                next = state.isThreeState ? null : false;
            } else if (state.value === false) {
                next = true;
            } else {
                next = false;
            }
            state.value = next;
            setTimeout(function () {
                setCheckBoxValue(box, next);
            }, 0);
            state.component.invokeMethodAsync("SetIsCheckedAsync", next);
            return false;
        }
    };

    window.C1Icon = {
        // x, y, width, height of an SVG path's data, measured in a hidden svg element.
        getPathBoundingBox: function (data) {
            var ns = "http://www.w3.org/2000/svg";
            var svg = document.createElementNS(ns, "svg");
            svg.setAttribute("style", "position:absolute;width:0;height:0;visibility:hidden");
            var path = document.createElementNS(ns, "path");
            path.setAttribute("d", data);
            svg.appendChild(path);
            document.body.appendChild(svg);
            try {
                var box = path.getBBox();
                return [box.x, box.y, box.width, box.height];
            } finally {
                document.body.removeChild(svg);
            }
        }
    };
})();
