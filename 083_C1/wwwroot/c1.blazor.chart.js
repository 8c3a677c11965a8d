// Browser side of C1.Blazor.Chart: the functions the chart components call through JS interop
// (C1.Blazor.Chart.Utils.*) and the ones their SVG markup calls (tooltips). Served as
// _content/C1.Blazor.Chart/c1.blazor.chart.js.
(function () {
    var C1 = window.C1 = window.C1 || {};
    C1.Blazor = C1.Blazor || {};
    C1.Blazor.Chart = C1.Blazor.Chart || {};

    var assembly = "C1.Blazor.Chart";
    var hosts = {};
    var tooltip = null;
    var resizeHooked = false;

    function invoke(method, pars) {
        return DotNet.invokeMethodAsync(assembly, method, pars);
    }

    // Position of a mouse event in the host's own pixels (the chart draws its SVG from the host's top-left).
    function hostPoint(host, e) {
        var r = host.getBoundingClientRect();
        return { x: e.clientX - r.left, y: e.clientY - r.top };
    }

    function svgOf(host) {
        return host ? host.querySelector("svg") : null;
    }

    // Width of the browser's vertical scroll bar and height of its horizontal one.
    function scrollbarSize() {
        var div = document.createElement("div");
        div.style.cssText = "position:absolute;top:-200px;width:100px;height:100px;overflow:scroll;";
        document.body.appendChild(div);
        var size = { w: div.offsetWidth - div.clientWidth, h: div.offsetHeight - div.clientHeight };
        document.body.removeChild(div);
        return size;
    }

    function showTooltip(text, e) {
        if (!tooltip) {
            tooltip = document.createElement("div");
            tooltip.className = "c1-chart-tooltip";
            tooltip.style.cssText = "position:fixed;pointer-events:none;background:#ffffe1;border:1px solid #888;" +
                "padding:2px 6px;font:12px sans-serif;white-space:pre;z-index:1000;display:none;";
            document.body.appendChild(tooltip);
        }
        // The chart writes its tooltips as markup (for example "<b>Sales</b> 120").
        tooltip.innerHTML = text;
        tooltip.style.left = (e.clientX + 12) + "px";
        tooltip.style.top = (e.clientY + 12) + "px";
        tooltip.style.display = "block";
    }

    function tooltipText(e) {
        var el = e && e.target && e.target.closest ? e.target.closest("[data-tooltip]") : null;
        return el ? el.getAttribute("data-tooltip") : null;
    }

    C1.Blazor.Chart.Utils = {
        // Redraws every chart whose host changed size when the window is resized.
        init: function () {
            if (resizeHooked) {
                return;
            }
            resizeHooked = true;
            var timer = 0;
            window.addEventListener("resize", function () {
                clearTimeout(timer);
                timer = setTimeout(function () { invoke("OnResize"); }, 50);
            });
        },

        // The host's size and font; with measure set, also the scroll bar sizes the chart asks for
        // (sbw: the legend's vertical scroll bar; sw/sh: the axis scroll bars).
        getEleSize: function (host, measure) {
            if (!(host instanceof Element)) {
                return null;
            }
            var style = window.getComputedStyle(host);
            var result = {
                width: host.clientWidth,
                height: host.clientHeight,
                fontFamily: style.fontFamily || "",
                fontSize: style.fontSize || ""
            };
            if (measure && (measure.scrollbar || measure.axisScrollbar)) {
                var sb = scrollbarSize();
                if (measure.scrollbar) {
                    result.sbw = sb.w;
                }
                if (measure.axisScrollbar) {
                    result.sw = sb.w || 17;
                    result.sh = sb.h || 17;
                }
            }
            return result;
        },

        // Bounding box of a text drawn in the given font size (for example "12px" or "1em").
        measureString: function (s, fontSize) {
            var svg = document.createElementNS("http://www.w3.org/2000/svg", "svg");
            svg.setAttribute("style", "position:absolute;visibility:hidden;left:-1000px;top:-1000px;");
            var text = document.createElementNS("http://www.w3.org/2000/svg", "text");
            text.setAttribute("style", "font-size:" + fontSize);
            text.textContent = s;
            svg.appendChild(text);
            document.body.appendChild(svg);
            var box = text.getBBox();
            document.body.removeChild(svg);
            return { x: box.x, y: box.y, width: box.width, height: box.height };
        },

        // Sends clicks on the chart to the chart with this id (given to it when it was created) through its reference.
        initHost: function (host, id, ref, first) {
            if (!(host instanceof Element)) {
                return;
            }
            if (host._c1ChartClick) {
                return;
            }
            var onClick = function (e) {
                var p = hostPoint(host, e);
                ref.invokeMethodAsync("OnClick", id + " " + p.x + " " + p.y);
            };
            host.addEventListener("click", onClick);
            host._c1ChartClick = onClick;
            hosts[id] = host;
        },

        dispose: function (id) {
            var host = hosts[id];
            if (host) {
                if (host._c1ChartClick) {
                    host.removeEventListener("click", host._c1ChartClick);
                    delete host._c1ChartClick;
                }
                if (host._c1ChartMarkers) {
                    host.removeEventListener("mousemove", host._c1ChartMarkers);
                    delete host._c1ChartMarkers;
                }
                delete hosts[id];
            }
        },

        // Tooltips of the chart's elements (their data-tooltip attribute).
        mouseOver: function (e) {
            var text = tooltipText(e);
            if (text) {
                showTooltip(text, e);
            }
        },

        mouseMove: function (e) {
            var text = tooltipText(e);
            if (text) {
                showTooltip(text, e);
            }
        },

        mouseOut: function () {
            if (tooltip) {
                tooltip.style.display = "none";
            }
        },

        // Line markers: the lines (lm_vl/lm_hl + id) and the content box (lm_fo + id) follow the mouse inside
        // the plot rectangle (rect: item1..item4 = left, top, width, height); the chart returns the text
        // of the marker at that point.
        initMarkers: function (host, id, rect, markerids, ref) {
            if (!(host instanceof Element)) {
                return;
            }
            if (host._c1ChartMarkers) {
                host.removeEventListener("mousemove", host._c1ChartMarkers);
            }
            var left = rect.item1, top = rect.item2, width = rect.item3, height = rect.item4;
            var onMove = function (e) {
                var p = hostPoint(host, e);
                if (p.x < left || p.x > left + width || p.y < top || p.y > top + height) {
                    return;
                }
                markerids.forEach(function (mid) {
                    var fo = host.querySelector("[id='lm_fo" + mid + "']");
                    if (!fo || fo.getAttribute("data-interaction") !== "Move") {
                        return;
                    }
                    var vl = host.querySelector("[id='lm_vl" + mid + "']");
                    var hl = host.querySelector("[id='lm_hl" + mid + "']");
                    if (vl) {
                        vl.setAttribute("x1", p.x);
                        vl.setAttribute("x2", p.x);
                    }
                    if (hl) {
                        hl.setAttribute("y1", p.y);
                        hl.setAttribute("y2", p.y);
                    }
                    fo.setAttribute("x", p.x);
                    fo.setAttribute("y", p.y);
                    ref.invokeMethodAsync("OnMarkerMove", id + " " + mid + " " + p.x + " " + p.y).then(function (text) {
                        var div = fo.firstElementChild;
                        if (div && text != null) {
                            div.textContent = text;
                        }
                    });
                });
            };
            host.addEventListener("mousemove", onMove);
            host._c1ChartMarkers = onMove;
        },

        // Axis scroll bars and the range selector: a range (data-lower-value..data-upper-value, fractions
        // from 0 to 1) drawn in the slider's box, whose ends and middle can be dragged; the chart gets the
        // new fractions when a drag ends.
        initSliders: function (host, id, sliderids, ref) {
            if (!(host instanceof Element)) {
                return;
            }
            sliderids.forEach(function (sid) {
                var fo = host.querySelector("[id='" + sid + "']");
                if (!fo || fo._c1Slider) {
                    return;
                }
                var vertical = fo.getAttribute("data-is-vertical") === "true";
                var lower = parseFloat(fo.getAttribute("data-lower-value"));
                var upper = parseFloat(fo.getAttribute("data-upper-value"));
                if (isNaN(lower)) lower = 0;
                if (isNaN(upper)) upper = 1;
                var box = document.createElementNS("http://www.w3.org/1999/xhtml", "div");
                box.style.cssText = "position:relative;width:100%;height:100%;background:#eee;";
                var range = document.createElementNS("http://www.w3.org/1999/xhtml", "div");
                range.style.cssText = "position:absolute;background:#aaa;cursor:move;";
                box.appendChild(range);
                fo.appendChild(box);
                fo._c1Slider = true;

                var place = function () {
                    var s = range.style;
                    if (vertical) {
                        s.left = "0"; s.right = "0"; s.top = (lower * 100) + "%"; s.height = ((upper - lower) * 100) + "%";
                    } else {
                        s.top = "0"; s.bottom = "0"; s.left = (lower * 100) + "%"; s.width = ((upper - lower) * 100) + "%";
                    }
                };
                place();

                var drag = null;
                range.addEventListener("mousedown", function (e) {
                    var r = box.getBoundingClientRect();
                    var size = vertical ? r.height : r.width;
                    var pos = (vertical ? e.clientY - r.top : e.clientX - r.left) / size;
                    // Near an end the end moves; elsewhere the whole range.
                    var edge = 6 / size;
                    drag = { start: pos, lower: lower, upper: upper, size: size, r: r,
                        mode: Math.abs(pos - lower) < edge ? "lower" : Math.abs(pos - upper) < edge ? "upper" : "range" };
                    e.preventDefault();
                });
                window.addEventListener("mousemove", function (e) {
                    if (!drag) {
                        return;
                    }
                    var pos = (vertical ? e.clientY - drag.r.top : e.clientX - drag.r.left) / drag.size;
                    var d = pos - drag.start;
                    if (drag.mode === "lower") {
                        lower = Math.min(Math.max(0, drag.lower + d), upper);
                    } else if (drag.mode === "upper") {
                        upper = Math.max(Math.min(1, drag.upper + d), lower);
                    } else {
                        d = Math.min(Math.max(d, -drag.lower), 1 - drag.upper);
                        lower = drag.lower + d;
                        upper = drag.upper + d;
                    }
                    place();
                });
                window.addEventListener("mouseup", function () {
                    if (!drag) {
                        return;
                    }
                    drag = null;
                    ref.invokeMethodAsync("OnSliderChange", id + " " + sid + " " + lower + " " + upper);
                });
            });
        },

        // Saves the chart's SVG under the given file name.
        saveImage: function (host, path) {
            var svg = svgOf(host);
            if (!svg) {
                return;
            }
            var text = new XMLSerializer().serializeToString(svg);
            var url = URL.createObjectURL(new Blob([text], { type: "image/svg+xml" }));
            var a = document.createElement("a");
            a.href = url;
            a.download = path || "chart.svg";
            document.body.appendChild(a);
            a.click();
            document.body.removeChild(a);
            URL.revokeObjectURL(url);
        }
    };
})();
