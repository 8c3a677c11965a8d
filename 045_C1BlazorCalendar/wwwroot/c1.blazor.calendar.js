// Browser side of C1.Blazor.Calendar: the functions C1Calendar calls through JS interop.
// Served as _content/C1.Blazor.Calendar/c1.blazor.calendar.js.
(function () {
    function keyArgs(e) {
        return [e.key, e.code, e.location, e.repeat, e.ctrlKey, e.shiftKey, e.altKey, e.metaKey];
    }

    // Keys the calendar moves its highlighted slot with; the page does not scroll on them.
    var navigationKeys = ["ArrowLeft", "ArrowRight", "ArrowUp", "ArrowDown", "PageUp", "PageDown", "Home", "End"];

    window.C1Calendar = {
        init: function (calendar, component) {
            if (!(calendar instanceof Element)) {
                return;
            }
            calendar.addEventListener("keydown", function (e) {
                if (navigationKeys.indexOf(e.key) >= 0) {
                    e.preventDefault();
                }
                component.invokeMethodAsync.apply(component, ["OnCalendarKeyDownAsync"].concat(keyArgs(e)));
            });
            calendar.addEventListener("keyup", function (e) {
                component.invokeMethodAsync.apply(component, ["OnCalendarKeyUpAsync"].concat(keyArgs(e)));
            });
            calendar.addEventListener("focusout", function (e) {
                // Focus moving between the calendar's own elements is not a focus out.
                if (!e.relatedTarget || !calendar.contains(e.relatedTarget)) {
                    component.invokeMethodAsync("OnFocusOutAsync");
                }
            });
        },
        // After the "today" button: the calendar keeps the keyboard focus.
        presentRequested: function (calendar) {
            if (calendar instanceof Element && !calendar.contains(document.activeElement)) {
                calendar.focus({ preventScroll: true });
            }
        }
    };
})();
