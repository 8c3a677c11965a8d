using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Linq;


#if GRAPECITY
namespace C1.JS.Chart
#elif SILVERLIGHT
namespace C1.Silverlight.Chart
#elif WINDOWS_PHONE
namespace C1.Phone.Chart
#elif BQPLOT
namespace C1.Chart.Bridge.BqPlot
#else
namespace C1.Chart
#endif
{
    internal abstract class SvgRenderEngineBase : IRenderEngine2
    {
        protected int _stroke;
        protected int _fill;
        protected int idxClip;
        protected double _fontSize = 16d;
        protected string _fontUnit = "px";
        protected bool _fontItalic;
        protected double _strokeThickness;
        protected string _strokePattern = string.Empty;
        protected XDocument _doc;
        protected XElement _svg;
        protected string clipId;
        protected string _fontFamily;
        internal XElement _lastElement;

        protected XNamespace xn = "http://www.w3.org/2000/svg";

        public SvgRenderEngineBase(double w, double h)
        {
            _doc = new System.Xml.Linq.XDocument();
            _svg = new XElement(xn + "svg");
            w = Round(w);
            h = Round(h);
            _svg.SetAttributeValue("width", w);
            _svg.SetAttributeValue("height", h);
            _svg.SetAttributeValue("viewBox", string.Format("0 0 {0} {1}", w, h));
            _doc.Add(_svg);
        }

        public abstract void SetFont(object font);
        protected abstract string ArgbToHex(int argb);
        protected abstract double GetOpacity(int argb);

        #region IRenderEngine2
        public void SetStroke(int color)
        {
            _stroke = color;
        }

        public void SetStrokeThickness(double thickness)
        {
            _strokeThickness = thickness;
        }

        public void SetStrokePattern(double[] pattern)
        {
            _strokePattern = string.Empty;
            if (pattern != null)
            {
                var length = pattern.Length;
                for (int i = 0; i < length; i++)
                {
                    var str = i == length - 1 ? string.Empty : ",";
                    _strokePattern += pattern[i] + str;
                }
            }
        }

        public void SetFill(int color)
        {
            _fill = color;
        }

        public abstract _Size MeasureString(string s);
        public abstract _Size MeasureString(string s, _Size layoutSize);

        public object SetOpacity(object brush, double opacity)
        {
            return RenderUtils.SetOpacity(brush, opacity);
        }

        public abstract void SetStroke(object brush);
        public abstract void SetFill(object brush);

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            XElement el = new XElement(xn + "line");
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
        }

        protected double Round(double value)
        {
            return Math.Round(value, 2);
        }

        public void DrawLines(double[] xs, double[] ys)
        {
            if (xs != null && ys != null)
            {
                var length = Math.Min(xs.Length, ys.Length);
                if (length > 0)
                {
                    XElement el = new XElement(xn + "polyline");
                    el.SetAttributeValue("stroke", ArgbToHex(_stroke));
                    el.SetAttributeValue("stroke-width", _strokeThickness);
                    if (!string.IsNullOrEmpty(_strokePattern))
                    {
                        el.SetAttributeValue("stroke-dasharray", _strokePattern);
                    }
                    el.SetAttributeValue("fill", "none");
                    var sb = new StringBuilder();
                    for (int i = 0; i < length; i++)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", Round(xs[i]), Round(ys[i]));
                    }
                    el.SetAttributeValue("points", sb);
                    if (clipId != null)
                    {
                        el.SetAttributeValue("clip-path", "url(#" + clipId + ")");
                    }
                    _svg.Add(el);
                }
            }
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            XElement el = new XElement(xn + "rect");
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            SetFillOpacity(el);
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            el.SetAttributeValue("x", Round(x));
            el.SetAttributeValue("y", Round(y));
            if (w > 0 && w < 0.05)
            {
                el.SetAttributeValue("width", 0.1);
            }
            else
            {
                el.SetAttributeValue("width", Round(w));
            }
            if (h > 0 && h < 0.05)
            {
                el.SetAttributeValue("height", 0.1);
            }
            else
            {
                el.SetAttributeValue("height", Round(h));
            }
            if (clipId != null)
            {
                el.SetAttributeValue("clip-path", "url(#" + clipId + ")");
            }
            _svg.Add(el);
            _lastElement = el;
        }

        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            XElement el = new XElement(xn + "ellipse");
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            SetFillOpacity(el);
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            el.SetAttributeValue("cx", Round(cx));
            el.SetAttributeValue("cy", Round(cy));
            el.SetAttributeValue("rx", Round(rx));
            el.SetAttributeValue("ry", Round(ry));
            _svg.Add(el);
            _lastElement = el;
        }

        public void DrawPolygon(double[] xs, double[] ys)
        {
            if (xs != null && ys != null)
            {
                var length = Math.Min(xs.Length, ys.Length);
                if (length > 0)
                {
                    XElement el = new XElement(xn + "polygon");
                    el.SetAttributeValue("stroke", ArgbToHex(_stroke));
                    el.SetAttributeValue("stroke-width", _strokeThickness);
                    if (!string.IsNullOrEmpty(_strokePattern))
                    {
                        el.SetAttributeValue("stroke-dasharray", _strokePattern);
                    }
                    el.SetAttributeValue("fill", ArgbToHex(_fill));
                    SetFillOpacity(el);
                    var sb = new StringBuilder();
                    for (int i = 0; i < length; i++)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", Round(xs[i]), Round(ys[i]));
                    }
                    el.SetAttributeValue("points", sb.ToString());
                    if (clipId != null)
                    {
                        el.SetAttributeValue("clip-path", "url(#" + clipId + ")");
                    }
                    _svg.Add(el);
                }
            }
        }

        public void DrawImage(object source, double x, double y, double w, double h)
        {
            XElement el = new XElement(xn + "image");
            el.SetAttributeValue("x", Round(x));
            el.SetAttributeValue("y", Round(y));
            el.SetAttributeValue("width", Round(w));
            el.SetAttributeValue("height", Round(h));
            var data = GetPixels(source);
            if (data != null)
            {
                var s = System.Convert.ToBase64String(data);
                el.SetAttributeValue("href", string.Format("data:image/png;base64,{0}", s));
                _svg.Add(el);
            }
        }

        protected virtual byte[] GetPixels(object source)
        {
            return null;
        }

        public virtual void DrawString(string s, _Point pos)
        {
            if (string.IsNullOrEmpty(s))
            {
                return;
            }
            XElement el = new XElement(xn + "text");
            //get the string size
            var size = MeasureString(s);
            el.SetValue(s);
            el.SetAttributeValue("fill", ArgbToHex(GetTextColor()));
            el.SetAttributeValue("x", pos.X);
            el.SetAttributeValue("y", pos.Y + _fontSize);
            el.SetAttributeValue("font-size", GetFontSizeAttribute());
            el.SetAttributeValue("font-family", _fontFamily);
            if (_fontItalic)
            {
                el.SetAttributeValue("font-style", "italic");
            }
            _svg.Add(el);
        }

        public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None)
        {
            if (string.IsNullOrEmpty(s))
            {
                return;
            }
            XElement switchElement = new XElement(xn + "switch");
            XElement objElement = new XElement(xn + "foreignObject");
            objElement.SetAttributeValue("x", area.Left);
            objElement.SetAttributeValue("y", area.Top);
            objElement.SetAttributeValue("width", area.Width);
            objElement.SetAttributeValue("height", area.Height * 4);

            XElement textElement = new XElement((XNamespace)"http://www.w3.org/1999/xhtml" + "p");
            textElement.SetValue(s);

            Dictionary<string, string> styleList = new Dictionary<string, string>();
            styleList.Add("color", ArgbToHex(GetTextColor()));
            styleList.Add("font-size", GetFontSizeAttribute());
            styleList.Add("font-family", _fontFamily);
            styleList.Add("margin", "0px");
            styleList.Add("padding", "0px");
            styleList.Add("-webkit-margin-before", "0px");
            styleList.Add("-webkit-margin-after", "0px");
            if (textWrapping == TextWrapping.Wrap)
            {
                // modify the default words breaking mode for chrome browser.
                styleList.Add("word-wrap", "break-word");
            }
            else
            {
                styleList.Add("white-space", "nowrap");
            }

            StringBuilder styleContent = new StringBuilder();
            foreach (var style in styleList)
            {
                if (styleContent.Length != 0)
                {
                    styleContent.Append(";");
                }
                styleContent.Append(style.Key + ":" + style.Value);
            }

            textElement.SetAttributeValue("style", styleContent.ToString());

            switchElement.Add(objElement);
            objElement.Add(textElement);
            _svg.Add(switchElement);
        }

        public virtual void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            if (string.IsNullOrEmpty(s))
            {
                return;
            }
            XElement el = new XElement(xn + "text");
            //get the string size
            var size = MeasureString(s);
            el.SetValue(s);
            el.SetAttributeValue("fill", ArgbToHex(GetTextColor()));
            el.SetAttributeValue("x", pos.X);
            el.SetAttributeValue("y", pos.Y);
            el.SetAttributeValue("font-size", GetFontSizeAttribute());
            el.SetAttributeValue("font-family", _fontFamily);
            el.SetAttributeValue("transform", string.Format(CultureInfo.InvariantCulture, "rotate({0},{1},{2})", -angle, center.X, center.Y));
            _svg.Add(el);
        }
        #endregion

        #region Graphics
        public override string ToString()
        {
            return _doc.ToString();
        }

        public void SetClipRect(_Rect? clipRect)
        {
            if (clipRect != null)
            {//add the clippath
                XElement clipEl = new XElement(xn + "clipPath");
                XElement el = new XElement(xn + "rect");
                el.SetAttributeValue("x", Math.Round(clipRect.Value.Left - 1.0));
                el.SetAttributeValue("y", Math.Round(clipRect.Value.Top - 1.0));
                el.SetAttributeValue("width", Math.Round(clipRect.Value.Width + 2.0));
                el.SetAttributeValue("height", Math.Round(clipRect.Value.Height + 2.0));
                clipEl.Add(el);
                clipId = string.Format("clip{0}", idxClip++);
                clipEl.SetAttributeValue("id", clipId);
                _svg.Add(clipEl);
            }
            else
            {
                clipId = null;
            }
        }

        /// <summary>
        /// Draws a pie segment.
        /// </summary>
        /// <remarks>
        /// Angles are in radians, with 0 meaning the positive X axis. 
        /// Positive angles go counter-clockwise, which is the normal mathematical
        /// orientation (note that this is different from the screen coordinate system,
        /// in which Y is positive downwards, so anti-clockwise angles appear clockwise
        /// onscreen).
        /// </remarks>
        /// <param name="cx">Center X of pie.</param>
        /// <param name="cy">Center Y of pie.</param>
        /// <param name="radius">Radius of pie.</param>
        /// <param name="angle">Start angle (in radians).</param>
        /// <param name="sweep">Swept angle (in radians).</param>
        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            XElement el = new XElement(xn + "path");
            _Point center = new _Point(Round(cx), Round(cy));
            _Point start = new _Point(Round(cx + Math.Cos(angle) * radius), Round(cy + Math.Sin(angle) * radius));
            _Point end = new _Point(Round(cx + Math.Cos(angle + sweep) * radius), Round(cy + Math.Sin(angle + sweep) * radius));
            radius = Math.Round(radius);
            int large = (sweep > Math.PI) ? 1 : 0;
            string pathScript = string.Empty;
            if (sweep >= 2 * Math.PI)
            {
                pathScript = string.Format(CultureInfo.InvariantCulture, "M{0} {1} A{2} {3} 0 {4} 1 {5} {6} Z", start.X, start.Y, radius, radius, large, Round(start.X + 0.1 * Math.Sin(angle)), Round(start.Y - 0.1 * Math.Cos(angle)));
            }
            else
            {
                pathScript = string.Format(CultureInfo.InvariantCulture, "M{0} {1} L{2} {3} A{4} {5} 0 {6} 1 {7} {8} Z", center.X, center.Y, start.X, start.Y, radius, radius, large, end.X, end.Y);
            }
            el.SetAttributeValue("d", pathScript);
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            SetFillOpacity(el);
            _svg.Add(el);
            _lastElement = el;
        }

        /// <summary>
        /// Draws a donut segment.
        /// </summary>
        /// <remarks>
        /// Angles are in radians, with 0 meaning the positive X axis. 
        /// Positive angles go counter-clockwise, which is the normal mathematical
        /// orientation (note that this is different from the screen coordinate system,
        /// in which Y is positive downwards, so anti-clockwise angles appear clockwise
        /// onscreen).
        /// </remarks>
        /// <param name="cx">Center X of pie.</param>
        /// <param name="cy">Center Y of pie.</param>
        /// <param name="radius">Radius of pie.</param>
        /// <param name="innerRadius">Radius of pie's inner circle.</param>
        /// <param name="angle">Start angle (in radians).</param>
        /// <param name="sweep">Swept angle (in radians).</param>
        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            XElement el = new XElement(xn + "path");
            var start = new _Point(Round(cx + Math.Cos(angle) * radius), Round(cy + Math.Sin(angle) * radius));
            var end = new _Point(Round(cx + Math.Cos(angle + sweep) * radius), Round(cy + Math.Sin(angle + sweep) * radius));
            var start1 = new _Point(Round(cx + Math.Cos(angle) * innerRadius), Round(cy + Math.Sin(angle) * innerRadius));
            var end1 = new _Point(Round(cx + Math.Cos(angle + sweep) * innerRadius), Round(cy + Math.Sin(angle + sweep) * innerRadius));
            radius = Math.Round(radius);
            innerRadius = Math.Round(innerRadius);
            int large = (sweep > Math.PI) ? 1 : 0;
            string pathScript = string.Empty;
            if (sweep >= 2 * Math.PI)
            {
                end1 = new _Point(cx + innerRadius, cy);
                pathScript = string.Format(CultureInfo.InvariantCulture, "M{0} {1}  A{2} {3} 0 {4} 1 {5} {6}z M{7} {8}  A{9} {10} 0 {11} 0 {12} {13} Z", start.X, start.Y, radius, radius, large, Round(start.X + 0.1 * Math.Sin(angle)), Round(start.Y - 0.1 * Math.Cos(angle)), end1.X, end1.Y, innerRadius, innerRadius, large, end1.X, end1.Y + 0.1);
            }
            else
            {
                pathScript = string.Format(CultureInfo.InvariantCulture, "M{0} {1}  A{2} {3} 0 {4} 1 {5} {6} L {7} {8}  A{9} {10} 0 {11} 0 {12} {13} Z", start.X, start.Y, radius, radius, large, end.X, end.Y, end1.X, end1.Y, innerRadius, innerRadius, large, start1.X, start1.Y);
            }
            el.SetAttributeValue("d", pathScript);
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            SetFillOpacity(el);
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            _svg.Add(el);
            _lastElement = el;
        }

        protected void SetFillOpacity(XElement el)
        {
            var o = GetOpacity(_fill);
            if (o < 1.0)
            {
                el.SetAttributeValue("fill-opacity", o);
            }
        }

        protected int GetTextColor()
        {
            if (_fill == 0)
            {
                return _stroke;
            }
            return _fill;
        }

        protected virtual string GetFontSizeAttribute()
        {
            return _fontSize.ToString(CultureInfo.InvariantCulture) + (string.IsNullOrEmpty(_fontUnit) ? "px" : _fontUnit);
        }
        #endregion
    }
}
