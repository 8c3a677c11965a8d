// Browser side of C1.Blazor.Input: C1Popup.init and C1Popup.dispose. A popup's target is found by its id
// (Target) or a selector (TargetQuery) when the user acts on it, so a target rendered again keeps working;
// a click, a focus, or Enter/Space on it is reported to the popup with the PopupTrigger flag it stands for.
// Served as _content/C1.Blazor.Input/c1.blazor.input.js.
(function () {
    var Click = 1, GotFocus = 2, KeyboardClick = 8;
    var popups = {};
    var listening = false;

    function report(e, trigger) {
        if (!(e.target instanceof Element)) {
            return;
        }
        Object.keys(popups).forEach(function (id) {
            var p = popups[id];
            if ((p.triggers & trigger) === 0) {
                return;
            }
            var target = p.target ? document.getElementById(p.target) : document.querySelector(p.query);
            if (target && target.contains(e.target)) {
                p.component.invokeMethodAsync("OnTargetTrigger", trigger);
            }
        });
    }

    function listen() {
        if (listening) {
            return;
        }
        listening = true;
        document.addEventListener("click", function (e) { report(e, Click); });
        document.addEventListener("focusin", function (e) { report(e, GotFocus); });
        document.addEventListener("keydown", function (e) {
            if (e.key === "Enter" || e.key === " ") {
                report(e, KeyboardClick);
            }
        });
    }

    window.C1Popup = {
        init: function (id, target, targetQuery, triggers, component) {
            popups[id] = { target: target, query: targetQuery, triggers: triggers, component: component };
            listen();
        },
        dispose: function (id) {
            delete popups[id];
        }
    };
})();
