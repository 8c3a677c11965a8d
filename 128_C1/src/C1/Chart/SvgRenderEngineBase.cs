/*
 * Builds an SVG document in memory by appending one XML element to a root svg element for each
 * drawing call. The setters only store the current stroke colour, thickness, dash pattern, fill
 * colour and clip id in fields. Each later draw call reads those fields when it builds its
 * element, so state must be set before drawing. Derived classes supply colour formatting, alpha
 * lookup, text measuring, fonts and brush handling. ToString serializes the whole document, with
 * coordinates rounded to two decimals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using BELVIVAN;
using System.Globalization;

namespace C1.Chart
{
    // Base SVG renderer.
    internal abstract class SvgRenderEngineBase : IRenderEngine2
    {
        #region ** fields

        /// <summary>
        /// ARGB colour as an int; it stays raw here and is turned into an SVG colour string by
        /// ArgbToHex only when an element is written.
        /// </summary>
        protected int _stroke;
        protected int _fill;
        protected int idxClip;
        /// <summary>
        /// Written unchanged into stroke-width, so zero gives elements with no visible outline.
        /// </summary>
        protected double _strokeThickness;
        /// <summary>
        /// _doc holds the root _svg, and every draw call appends to _svg, so document order equals
        /// call order and later shapes paint over earlier ones.
        /// </summary>
        protected XDocument _doc;
        protected XElement _svg;
        /// <summary>
        /// Id of the clipPath most recently added by SetClipRect, or null. Of the draw methods
        /// here, DrawLines, DrawRect and DrawPolygon add a clip-path reference to it; the rest
        /// ignore it.
        /// </summary>
        protected string clipId;
        protected string _fontFamily;
        /// <summary>
        /// DrawString adds this size to the y coordinate, so it also sets how far text is pushed
        /// down from its anchor.
        /// </summary>
        protected double _fontSize = 16;
        protected string _fontUnit = "px";
        /// <summary>
        /// An empty pattern means a solid stroke: draw methods then leave out stroke-dasharray
        /// entirely.
        /// </summary>
        protected string _strokePattern = string.Empty;
        /// <summary>
        /// Static, so one generator serves every instance when building clip ids.
        /// </summary>
        protected static Random rnd = new Random();
        /// <summary>
        /// Drawing elements go in the SVG namespace, while xnx is used only for the paragraph
        /// placed inside a foreignObject.
        /// </summary>
        protected XNamespace xn = "http://www.w3.org/2000/svg";
        protected XNamespace xnx = "http://www.w3.org/1999/xhtml";
        #endregion

        /// <summary>
        /// Creates the document with a bare root svg element; no size attributes are set on it
        /// here.
        /// </summary>
        public SvgRenderEngineBase(double w, double h)
        {
            _doc = new XDocument();
            _svg = new XElement(xn + "svg");
            _doc.Add(_svg);
        }

        #region ** IRenderEngine

        public void SetStroke(int color)
        {
            _stroke = color;
        }

        public void SetStrokeThickness(double thickness)
        {
            _strokeThickness = thickness;
        }

        /// <summary>
        /// Joins the values with commas in invariant culture, so the decimal point never becomes a
        /// comma. For example, {4, 2.5} gives "4,2.5". Null or empty input leaves the empty string,
        /// which turns dashing off.
        /// </summary>
        public void SetStrokePattern(double[] pattern)
        {
            _strokePattern = string.Empty;
            if (pattern != null)
            {
                var count = pattern.Length;
                for (int i = 0; i < count; i++)
                {
                    // Only the last value gets no trailing comma.
                    var spliter = i == (count - 1) ? string.Empty : ",";
                    _strokePattern += pattern[i].ToString(CultureInfo.InvariantCulture) + spliter;
                }
            }
        }

        public void SetFill(int color)
        {
            _fill = color;
        }

        public abstract void SetStroke(object brush);

        public abstract void SetFill(object brush);

        /// <summary>
        /// Hands the work to RenderUtils and returns its result without touching this engine's fill
        /// or stroke state.
        /// </summary>
        public object SetOpacity(object brush, double opacity)
        {
            return RenderUtils.SetOpacity(brush, opacity);
        }

        /// <summary>
        /// Uses the stroke colour, width and dash only; no fill and no clip are applied.
        /// </summary>
        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            var el = new XElement(xn + "line");
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            el.SetAttributeValue("x1", Round(x1));
            el.SetAttributeValue("x2", Round(x2));
            el.SetAttributeValue("y1", Round(y1));
            el.SetAttributeValue("y2", Round(y2));
            _svg.Add(el);
            _lastElement = el;
        }

        /// <summary>
        /// Keeps the output short. Math.Round uses round-half-to-even by default, so 12.3456
        /// becomes 12.35 and 0.125 becomes 0.12.
        /// </summary>
        protected double Round(double value)
        {
            return Math.Round(value, 2);
        }

        /// <summary>
        /// Pairs points up to the shorter array's length; for example, three xs and two ys give two
        /// points, "x0,y0 x1,y1 ". A null array draws nothing.
        /// </summary>
        public void DrawLines(double[] xs, double[] ys)
        {
            if (xs == null || ys == null)
            {
                return;
            }
            int width = Math.Min(xs.Length, ys.Length);
            if (width > 0)
            {
                var el = new XElement(xn + "polyline");
                el.SetAttributeValue("stroke", ArgbToHex(_stroke));
                el.SetAttributeValue("stroke-width", _strokeThickness);
                if (!string.IsNullOrEmpty(_strokePattern))
                {
                    el.SetAttributeValue("stroke-dasharray", _strokePattern);
                }
                // Without this the SVG default fill of black would fill the area under the
                // polyline.
                el.SetAttributeValue("fill", "none");
                var str = new StringBuilder();
                for (int i = 0; i < width; i++)
                {
                    str.Append(Round(xs[i]).ToString(CultureInfo.InvariantCulture) + "," +
                        Round(ys[i]).ToString(CultureInfo.InvariantCulture) + " ");
                }
                el.SetAttributeValue("points", str);
                if (clipId != null)
                {
                    el.SetAttributeValue("clip-path", "url(#" + clipId + ")");
                }
                _svg.Add(el);
            }
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            var el = new XElement(xn + "rect");
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            this.SetFillOpacity(el);
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern)) {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            el.SetAttributeValue("x", Round(x));
            el.SetAttributeValue("y", Round(y));
            // Positive sizes below 0.05 are lifted to 0.1 so a thin bar stays visible; for
            // example, w = 0.003 would otherwise round to 0. Zero or negative sizes go through
            // Round unchanged.
            if (w > 0 && w < 0.05) {
                el.SetAttributeValue("width", 0.1);
            }
            else { 
                el.SetAttributeValue("width", Round(w));
            }
            if (h > 0 && h < 0.05)
            {
                el.SetAttributeValue("height", 0.1);
            }
            else {
                el.SetAttributeValue("height", Round(h));
            }
            if (clipId != null)
            {
                el.SetAttributeValue("clip-path", "url(#" + clipId + ")");
            }
            _svg.Add(el);
            _lastElement = el;
        }

        /// <summary>
        /// Ellipse centred at cx, cy with separate radii; fill opacity is added only when the fill
        /// alpha is below opaque.
        /// </summary>
        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            var el = new XElement(xn + "ellipse");
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            this.SetFillOpacity(el);
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern)) {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            el.SetAttributeValue("cx", Round(cx));
            el.SetAttributeValue("cy", Round(cy));
            el.SetAttributeValue("rx", Round(rx));
            el.SetAttributeValue("ry", Round(ry));
            _svg.Add(el);
            _lastElement = el;
        }

        /// <summary>
        /// Uses the same point pairing and null handling as DrawLines. SVG closes the polygon
        /// itself, so the first point need not be repeated.
        /// </summary>
        public void DrawPolygon(double[] xs, double[] ys)
        {
            if (xs == null || ys == null)
            {
                return;
            }
            int count = Math.Min(xs.Length, ys.Length);
            if (count > 0)
            {                
                var el = new XElement(xn + "polygon");
                el.SetAttributeValue("stroke", ArgbToHex(_stroke));
                el.SetAttributeValue("stroke-width", _strokeThickness);
                if (!string.IsNullOrEmpty(_strokePattern))
                {
                    el.SetAttributeValue("stroke-dasharray", _strokePattern);
                }
                el.SetAttributeValue("fill", ArgbToHex(_fill));
                this.SetFillOpacity(el);
                var str = new StringBuilder();
                for (int i = 0; i < count; i++)
                {
                    str.Append(Round(xs[i]).ToString(CultureInfo.InvariantCulture) + "," +
                        Round(ys[i]).ToString(CultureInfo.InvariantCulture) + " ");
                }
                el.SetAttributeValue("points", str.ToString());
                if (clipId != null)
                {
                    el.SetAttributeValue("clip-path", "url(#" + clipId + ")");
                }
                _svg.Add(el);                
            }
        }

        public abstract _Size MeasureString(string s);

        public abstract _Size MeasureString(string s, _Size layoutSize);

        // note: should be overridden in derived class if appropriate
        public virtual void DrawImage(object source, double x, double y, double w, double h)
        {            
            // The element is added only when GetPixels returns bytes. Since the base GetPixels
            // returns null, the base class adds no image at all.
            var el = new XElement(xn + "image");
            el.SetAttributeValue("x", Round(x));
            el.SetAttributeValue("y", Round(y));
            el.SetAttributeValue("width", Round(w));
            el.SetAttributeValue("height", Round(h));

            byte[] pixels = GetPixels(source);
            if (pixels != null) {
                var base64str = Convert.ToBase64String(pixels);
                // Embeds the bytes as a base64 data URI labelled as PNG, so the SVG needs no
                // external file.
                el.SetAttributeValue("href", string.Format("data:image/png;base64,{0}", base64str));
                _svg.Add(el);
            }
        }

        /// <summary>
        /// Hook for derived classes to turn an image source into encoded bytes.
        /// </summary>
        protected virtual byte[] GetPixels(object source) {
            return null;
        }

        /// <summary>
        /// SVG text y is the baseline, so pos is treated as the top of the text and shifted down by
        /// the font size; for example, pos.Y = 10 with size 16 gives y = 26.
        /// </summary>
        public virtual void DrawString(string s, _Point pos)
        {
            if (string.IsNullOrEmpty(s)) { return; }
            var el = new XElement(xn + "text");
            var sz = MeasureString(s);
            el.SetValue(s);
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            el.SetAttributeValue("x", pos.X);
            el.SetAttributeValue("y", pos.Y + _fontSize);
            // An empty unit falls back to px. The size is formatted invariantly, so a fractional
            // size keeps its point.
            el.SetAttributeValue("font-size", _fontSize.ToString(CultureInfo.InvariantCulture) + (string.IsNullOrEmpty(_fontUnit) ? "px" : _fontUnit));
            el.SetAttributeValue("font-family", _fontFamily);
            _svg.Add(el);
        }

        /// <summary>
        /// Puts an XHTML paragraph in a foreignObject inside a switch so text layout and wrapping
        /// are done by the HTML renderer. The box height is four times the area height, so wrapped
        /// lines have room; for example, a height of 20 gives 80.
        /// </summary>
        public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None) {
            if (string.IsNullOrEmpty(s)) { return; }
            var container = new XElement(xn + "switch");
            var fo = new XElement(xn + "foreignObject");
            fo.SetAttributeValue("x", area.Left);
            fo.SetAttributeValue("y", area.Top);
            fo.SetAttributeValue("width", area.Width);
            fo.SetAttributeValue("height", area.Height * 4);
            var el = new XElement(xnx + "p");
            el.SetValue(s);
            var dict = new Dictionary<string, string>();
            dict.Add("color", ArgbToHex(_fill));
            dict.Add("font-size", _fontSize.ToString(CultureInfo.InvariantCulture) + (string.IsNullOrEmpty(_fontUnit) ? "px" : _fontUnit));
            dict.Add("font-family", _fontFamily);
            dict.Add("margin", "0px");
            dict.Add("padding", "0px");
            dict.Add("-webkit-margin-before", "0px");
            dict.Add("-webkit-margin-after", "0px");
            // Only TextWrapping.Wrap allows breaking; any other value forces a single line.
            if (textWrapping == TextWrapping.Wrap) {
                dict.Add("word-wrap","break-word");
            } else {
                dict.Add("white-space", "nowrap");
            }
            var styleStr = new StringBuilder();
            // Joins the entries as "key:value" separated by semicolons, with no trailing
            // semicolon, for example "color:…;font-size:16px;…".
            foreach (var kvp in dict) {
                if (styleStr.Length > 0) {
                    styleStr.Append(';');
                }
                styleStr.Append(kvp.Key + ":" + kvp.Value);
            }
            el.SetAttributeValue("style", styleStr.ToString());
            container.Add(fo);
            fo.Add(el);
            _svg.Add(container);
        }

        /// <summary>
        /// Unlike DrawString, pos is used as given with no baseline shift, and font-size is written
        /// without a unit.
        /// </summary>
        public virtual void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            if (string.IsNullOrEmpty(s)) { return; }
            var el = new XElement(xn + "text");
            var sz = MeasureString(s);
            el.SetValue(s);
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            el.SetAttributeValue("x", pos.X);
            el.SetAttributeValue("y", pos.Y);

            el.SetAttributeValue("font-size", _fontSize);
            el.SetAttributeValue("font-family", _fontFamily);
            // The angle is negated and passed as degrees to SVG rotate about center; for example,
            // angle 90 gives rotate(-90,cx,cy).
            el.SetAttributeValue("transform", string.Format(CultureInfo.InvariantCulture, "rotate({0},{1},{2})", -angle, center.X, center.Y));
            _svg.Add(el);
        }

        public abstract void SetFont(object font);

        /// <summary>
        /// Serializes the whole document with XDocument's default indented formatting.
        /// </summary>
        public override string ToString() {
            return _doc.ToString();
        }

        /// <summary>
        /// Each non-null call appends a new clipPath whose rectangle grows by 1 on every side and
        /// is rounded to whole units. For example, Left 10.4 and Width 50 give x = 9 and width 52.
        /// Null only clears clipId; clipPaths already added stay in the document.
        /// </summary>
        public void SetClipRect(_Rect? clipRect)
        {
            if (clipRect != null)
            {
                var clpEl = new XElement(xn + "clipPath");
                var el = new XElement(xn + "rect");
                el.SetAttributeValue("x", Math.Round(clipRect.Value.Left - 1));
                el.SetAttributeValue("y", Math.Round(clipRect.Value.Top - 1));
                el.SetAttributeValue("width", Math.Round(clipRect.Value.Width + 2));
                el.SetAttributeValue("height", Math.Round(clipRect.Value.Height + 2));

                clpEl.Add(el);
                // The id is "clip" plus a non-negative random int.
                clipId = "clip" + rnd.Next().ToString();
                clpEl.SetAttributeValue("id", clipId);
                _svg.Add(clpEl);
            }
            else
            {
                clipId = null;
            }
        }

        /// <summary>
        /// Angles are in radians. With y pointing down, increasing angle turns clockwise on screen.
        /// The path moves to the centre, draws a line to the start, then an arc with sweep flag 1
        /// to the end, and closes. For example, centre (50,50), radius 10, angle 0 and sweep π/2
        /// give "M50 50 L60 50 A10 10 0 0 1 50 60 Z".
        /// </summary>
        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            var el = new XElement(xn + "path");
            _Point center = new _Point(Round(cx), Round(cy));
            _Point start = new _Point(Round(cx + Math.Cos(angle) * radius), Round(cy + Math.Sin(angle) * radius));
            _Point end = new _Point(Round(cx + Math.Cos(angle + sweep) * radius), Round(cy + Math.Sin(angle + sweep) * radius));
            radius = Round(radius);
            // SVG needs the large-arc flag to pick the longer of the two possible arcs once the
            // sweep passes half a turn.
            int large = (sweep > Math.PI) ? 1 : 0;
            string data = string.Empty;
            // An arc whose end equals its start draws nothing, so a full circle ends 0.1 back along
            // the circle from the start point to make the arc nearly closed.
            if (sweep >= Math.PI * 2)
            {
                data = string.Format(CultureInfo.InvariantCulture,
                    "M{0} {1} A{2} {3} 0 {4} 1 {5} {6} Z", start.X, start.Y, radius, radius, large,
                    Round(start.X + 0.1 * Math.Sin(angle)), Round(start.Y - 0.1 * Math.Cos(angle)));
            }
            else
            {
                data = string.Format(CultureInfo.InvariantCulture,
                    "M{0} {1} L{2} {3} A{4} {5} 0 {6} 1 {7} {8} Z", center.X, center.Y, start.X, start.Y, radius, radius, large, end.X, end.Y);
            }
            el.SetAttributeValue("d", data);

            el.SetAttributeValue("fill", ArgbToHex(_fill));
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern)) {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            SetFillOpacity(el);
            _svg.Add(el);
            _lastElement = el;
        }

        /// <summary>
        /// For a partial ring, the outer arc runs forward (sweep 1), a line goes to the inner end,
        /// and the inner arc runs back (sweep 0) to the inner start before closing.
        /// </summary>
        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            var el = new XElement(xn + "path");
            _Point outerStart = new _Point(Round(cx + Math.Cos(angle) * radius), Round(cy + Math.Sin(angle) * radius));
            _Point outerEnd = new _Point(Round(cx + Math.Cos(angle + sweep) * radius), Round(cy + Math.Sin(angle + sweep) * radius));
            _Point innerStart = new _Point(Round(cx + Math.Cos(angle) * innerRadius), Round(cy + Math.Sin(angle) * innerRadius));
            _Point innerEnd = new _Point(Round(cx + Math.Cos(angle + sweep) * innerRadius), Round(cy + Math.Sin(angle + sweep) * innerRadius));
            radius = Round(radius);
            innerRadius = Round(innerRadius);
            int large = (sweep > Math.PI) ? 1 : 0;
            string data = string.Empty;
            // A full ring is two closed subpaths drawn in opposite directions, so the inner circle
            // cuts a hole under SVG's default nonzero fill rule. The inner circle starts at cx +
            // innerRadius and ends 0.1 below that point.
            if (sweep >= Math.PI * 2)
            {
                innerEnd = new _Point(cx + innerRadius, cy);
                data = string.Format(CultureInfo.InvariantCulture,
                     "M{0} {1} " +
                     " A{2} {3} 0 {4} 1 {5} {6}z" +
                     " M{7} {8} " +
                     " A{9} {10} 0 {11} 0 {12} {13} Z",
                     outerStart.X, outerStart.Y, radius, radius, large,
                     Round(outerStart.X + 0.1 * Math.Sin(angle)), Round(outerStart.Y - 0.1 * Math.Cos(angle)),
                     innerEnd.X, innerEnd.Y, innerRadius, innerRadius, large, innerEnd.X, innerEnd.Y + 0.1);
            }
            else
            {
                data = string.Format(CultureInfo.InvariantCulture,
                    "M{0} {1} " +
                    " A{2} {3} 0 {4} 1 {5} {6}" +
                    " L {7} {8} " +
                    " A{9} {10} 0 {11} 0 {12} {13} Z",
                    outerStart.X, outerStart.Y, radius, radius, large, outerEnd.X, outerEnd.Y,
                    innerEnd.X, innerEnd.Y, innerRadius, innerRadius, large, innerStart.X, innerStart.Y);
            }
            el.SetAttributeValue("d", data);

            el.SetAttributeValue("fill", ArgbToHex(_fill));
            this.SetFillOpacity(el);
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern)) {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            _svg.Add(el);
            _lastElement = el;
        }

        #endregion

        /// <summary>
        /// Derived classes choose the colour string format written into fill, stroke and color.
        /// </summary>
        protected abstract string ArgbToHex(int argb);
        
        protected abstract double GetOpacity(int argb);
        
        /// <summary>
        /// Writes fill-opacity only when the alpha from GetOpacity is below 1, so opaque fills
        /// carry no extra attribute.
        /// </summary>
        protected void SetFillOpacity(XElement el)
        {
            var a = GetOpacity(_fill);
            if (a < 1)
            {
                el.SetAttributeValue("fill-opacity", a);
            }
        }

        /// <summary>
        /// Set by DrawLine, DrawRect, DrawEllipse, DrawPieSegment and DrawDonutSegment; the other
        /// draw methods leave it unchanged.
        /// </summary>
        internal XElement _lastElement;  // hack to support elementEnter events for SVG
    }
}
