/*
 * Builds an SVG document as an XML tree. Each draw call appends one element to the `_svg` root
 * held by the base class, and most record it as `_lastElement`. Text size comes from an injected
 * `IMeasureString`. Font, fill and stroke state set through `SetFont`, `SetFill` and `SetStroke`
 * are written onto each new element. Server mode uses 12px text with a computed baseline offset;
 * client mode uses 1em text and places it using the measured rectangle's `Top`. `Clone` starts a
 * new engine of another size with the same drawing state.
 */
using C1.Chart;
using Microsoft.AspNetCore.Components;
using System;
using System.Drawing;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Provides SVG rendering facility, allows to build SVG files using strongly typed methods.
    /// </summary>
    internal class SvgRenderEngine : SvgRenderEngineBase
    {
        IMeasureString measureString;
        FontUnit fontUnit;
        bool isServer;

        double fontSize = 12;
        /// <summary>
        /// Source of the numeric suffix for the ids of the text paths made by `RenderCircularText`.
        /// </summary>
        Random rnd = new Random();

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="w">Width of the image.</param>
        /// <param name="h">Height of the image.</param>
        public SvgRenderEngine(int w, int h, IMeasureString measureString, bool isServer)
            : base(w, h)
        {
            _svg.SetAttributeValue("width", w.ToString());
            _svg.SetAttributeValue("height", h.ToString());

            this.measureString = measureString;
            this.isServer = isServer;

            _fontFamily = "Arial";
            // Server output sizes text in pixels (12px). Client output sizes it relative to the
            // surrounding font (1em).
            if (isServer)
            {
                fontUnit = FontUnit.px;
                fontSize = 12;
            }
            else
            {
                fontUnit = FontUnit.em;
                fontSize = 1;
            }
        }

        /// <summary>
        /// Measures size of given string using current font settings.
        /// </summary>
        /// <param name="s">Source string.</param>
        /// <returns>Size of the string in pixels or zero if string is too big.</returns>
        public override _Size MeasureString(string s)
        {
            // With no measurer, or for null or empty text, the size is 0×0, so callers reserve no
            // space.
            if (measureString != null && !string.IsNullOrEmpty(s))
            {
                var rect = measureString.MeasureString(s, _fontFamily, fontSize, fontUnit);
                return new _Size(rect.Width, rect.Height);
            }

            return new _Size(0, 0);
        }

        /// <summary>
        /// Measures size of given string using current font settings and desired layout size.
        /// </summary>
        /// <param name="s">Source string.</param>
        /// <param name="layoutSize">Layout size.</param>
        /// <returns>Size of the string in pixels or zero if string is too big.</returns>
        public override _Size MeasureString(string s, _Size layoutSize)
        {
            // `layoutSize` is ignored; this is the single-line measurement.
            if (!string.IsNullOrEmpty(s))
            {
                return MeasureString(s);
            }

            return new _Size(0, 0);
        }

        /// <summary>
        /// Draws single-line string in specified position using current font, colors and rendering settings.
        /// Coordinates specify the top-left drawing position.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="pos">Left-top position.</param>
        public override void DrawString(string s, _Point pos)
        {
            XElement el = new XElement(xn + "text");
            var rect = measureString.MeasureString(s, _fontFamily, fontSize, fontUnit);

            el.SetValue(s);
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            el.SetAttributeValue("x", Round(pos.X));
            if (isServer)
            {
                // SVG places text by its baseline, so in server mode the top-left position is
                // pushed down by three quarters of the font size. For 12px that is 9 units.
                var h = fontSize * 0.75;
                el.SetAttributeValue("y", Round(pos.Y + h));
                // The family is written only when it differs from `DefaultFontFamily`. The unit
                // enum's name forms the suffix, giving for example "font-size:12px".
                if (_fontFamily != DefaultFontFamily)
                {
                    el.SetAttributeValue("style", string.Format(CultureInfo.InvariantCulture, "font-family:{0};font-size:{1}{2}", _fontFamily, fontSize, fontUnit));
                }
                else
                {
                    el.SetAttributeValue("style", string.Format(CultureInfo.InvariantCulture, "font-size:{0}{1}", fontSize, fontUnit));
                }
            }
            else
            {
                // In client mode the measured rectangle's `Top` is subtracted, turning the
                // top-left point into a baseline position.
                el.SetAttributeValue("y", Round(pos.Y - rect.Top));
                el.SetAttributeValue("font-size", fontSize.ToString(CultureInfo.InvariantCulture) + fontUnit.ToString());
                el.SetAttributeValue("font-family", _fontFamily);
            }
            _svg.Add(el);

            _lastElement = el;
        }

        public override void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            XElement el = new XElement(xn + "text");
            var rect = MeasureString(s);

            el.SetValue(s);
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            el.SetAttributeValue("x", Round(pos.X));
            el.SetAttributeValue("y", Round(pos.Y));
            el.SetAttributeValue("font-size", fontSize.ToString(CultureInfo.InvariantCulture) + fontUnit.ToString());
            el.SetAttributeValue("font-family", _fontFamily);
            if (angle != 0)
            {
                // The angle is negated because SVG rotation is clockwise on screen. An angle of 90
                // gives "rotate(-90,cx,cy)", turning the text counter-clockwise around `center`.
                el.SetAttributeValue("transform", string.Format(CultureInfo.InvariantCulture, "rotate({0},{1},{2})", -angle, center.X, center.Y));
            }
            _svg.Add(el);

            _lastElement = el;
        }

        public void RenderCircularText(string text, _Point pos, _Point center, double angle, double radius, _Style style = null, _Style bdrStyle = null)
        {
            // Angles in (0,180), or below -180, lie on the lower half of the circle in y-down
            // coordinates, where the text runs the other way so it stays upright.
            bool goingClockwise = ((angle > 0d && angle < 180d) || angle < -180d);
            angle = angle * (Math.PI / 180.0);
            double cx = center.X;
            double cy = center.Y;
            // Arc length divided by radius gives the arc in radians. A text 50 wide at radius 100
            // spans 0.5 radians, centred on `angle`.
            double arcAngle = MeasureString(text).Width / radius;

            XElement el = new XElement(xn + "path");

            _Point center1 = new _Point(Round(cx), Round(cy));
            _Point p1 = new _Point(Round(cx + Math.Cos(angle - 0.5 * arcAngle) * radius), Round(cy + Math.Sin(angle - 0.5 * arcAngle) * radius));
            _Point p2 = new _Point(Round(cx + Math.Cos(angle + 0.5 * arcAngle) * radius), Round(cy + Math.Sin(angle + 0.5 * arcAngle) * radius));

            radius = Round(radius);
            // SVG's large-arc flag must be 1 when the arc covers more than half the circle.
            int largeArc = arcAngle > Math.PI ? 1 : 0;

            var d = string.Empty;
            // An SVG arc whose end point equals its start point is not drawn, so a full circle
            // ends 0.1 below the start point.
            if (arcAngle >= 2 * Math.PI)
            {
                d = string.Format(CultureInfo.InvariantCulture, "M{0} {1} A{2} {3} 0 {4} 1 {5} {6} Z", p1.X, p1.Y, radius, radius, largeArc, p1.X, p1.Y + 0.1);
            }
            else
            {
                // On the lower half the path runs from the far end back (sweep flag 0), so the
                // glyphs lay upright along the curve.
                if (goingClockwise)
                {
                    var m = p1;
                    p1 = p2;
                    p2 = m;
                }
                d = string.Format(CultureInfo.InvariantCulture, "M{0} {1} A{2} {3} 0 {4} {5} {6} {7}", p1.X, p1.Y, radius, radius, largeArc, goingClockwise ? 0 : 1, p2.X, p2.Y);
            }

            el.SetAttributeValue("d", d);
            el.SetAttributeValue("fill", "transparent");
            el.SetAttributeValue("stroke", "transparent");
            // The invisible path needs an id so the text element can follow it through `href`.
            var pid = "p" + rnd.Next().ToString();
            el.SetAttributeValue("id", pid);

            SetFillOpacity(el);
            _svg.Add(el);

            var textel = new XElement(xn + "text");
            var textPath = new XElement(xn + "textPath");
            textPath.SetValue(text);
            textPath.SetAttributeValue("href", "#" + pid);
            textPath.SetAttributeValue("dominant-baseline", "middle");
            textel.Add(textPath);
            _svg.Add(textel);
        }

        protected override string ArgbToHex(int argb)
        {
            // Zero means no colour and gives "none". Otherwise only RGB is written, since alpha
            // goes through `GetOpacity`. For example, 0x80FF0000 gives "#FF0000" with an opacity
            // of about 0.5.
            if (argb != 0)
            {
                Color c = Color.FromArgb(argb);
                return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
            }
            return "none";
        }

        protected override double GetOpacity(int argb)
        {
            // Alpha is scaled from 0–255 to 0–1. Zero, meaning no colour, reports full opacity.
            if (argb != 0)
            {
                Color c = Color.FromArgb(argb);
                return Round(c.A / 255.0);
            }

            return 1.0;
        }

        public override void SetFill(object brush)
        {
            // Only `int` ARGB values and null, treated as 0 so the fill becomes "none", are
            // handled. Any other brush type leaves the current fill unchanged.
            if (brush is int)
            {
                SetFill((int)brush);
            }
            else if (brush == null)
            {
                SetFill(0);
            }
        }

        public override void SetStroke(object brush)
        {
            // Same rules as `SetFill`: an `int` is applied, null clears the stroke, and any other
            // type is ignored.
            if (brush is int)
            {
                SetStroke((int)brush);
            }
            else if (brush == null)
            {
                SetStroke(0);
            }
        }
        public override void SetFont(object font)
        {
            // Objects that are not a `Font` are ignored, so the family, size and unit stay as they
            // were.
            Font f = font as Font;
            if (f != null)
            {
                _fontFamily = f.FontFamily;
                fontSize = f.FontSize;
                fontUnit = f.FontUnit;
            }
        }

        public string DefaultFontFamily { get; set; }

        /// <summary>
        /// Adds a 100×100 `foreignObject` holding an XHTML div sized to its content, and returns it
        /// for the caller to fill.
        /// </summary>
        public XElement DrawDiv(string id)
        {
            XElement el = new XElement(xn + "foreignObject");

            el.SetAttributeValue("id", id);
            el.SetAttributeValue("width", "100px");
            el.SetAttributeValue("height", "100px");

            XElement el1 = new XElement(xnx + "div");
            el1.SetAttributeValue("style", "width:max-content;");

            el.Add(el1);
            _svg.Add(el);
            return el;
        }

        /// <summary>
        /// Appends an element built elsewhere and clears `_lastElement`, unlike the drawing
        /// methods, which set it to the element they add.
        /// </summary>
        public void Add(XElement el)
        {
            _svg.Add(el);
            _lastElement = null;
        }

        public SvgRenderEngine Clone(int w, int h)
        {
            // Copies colours, stroke pattern and thickness, and font. `DefaultFontFamily` and the
            // clip id are not carried over.
            var result = new SvgRenderEngine(w, h, measureString, isServer)
            {
                _fill = this._fill,
                _stroke = this._stroke,
                _strokePattern = this._strokePattern,
                _strokeThickness = this._strokeThickness,
                _fontFamily = this._fontFamily,
                fontSize = this.fontSize,
                fontUnit = this.fontUnit,
            };
            return result;
        }

        public XElement Svg()
        {
            return this._svg;
        }

        public override void DrawImage(object source, double x, double y, double w, double h)
        {
            // Only string sources are drawn, and the string is used as the image `href`. Any other
            // source adds nothing.
            string s = source as string;
            if (s != null)
            {
                XElement el = new XElement(xn + "image");
                el.SetAttributeValue("x", Round(x));
                el.SetAttributeValue("y", Round(y));
                el.SetAttributeValue("width", Round(w));
                el.SetAttributeValue("height", Round(h));

                el.SetAttributeValue("href", s);
                _svg.Add(el);
            }
        }

        public void DrawRectInner(double x, double y, double w, double h)
        {
            XElement el = new XElement(xn + "rect");
            el.SetAttributeValue("fill", ArgbToHex(_fill));
            
            SetFillOpacity(el);
            el.SetAttributeValue("stroke", ArgbToHex(_stroke));
            el.SetAttributeValue("stroke-width", _strokeThickness);

            // Insets the rectangle by half the stroke width so the stroke stays inside the given
            // bounds. With x=10, w=100 and thickness 2 it writes x=11 and width 98. No inset is
            // applied unless both sides exceed the thickness.
            double lf = w > _strokeThickness && h > _strokeThickness ? 0.5 * _strokeThickness : 0;

            if (!string.IsNullOrEmpty(_strokePattern))
            {
                el.SetAttributeValue("stroke-dasharray", _strokePattern);
            }

            el.SetAttributeValue("x", Round(x + lf));
            el.SetAttributeValue("y", Round(y + lf));
            // Widths and heights between 0 and 0.05 are raised to 0.1 so very thin bars still
            // show.
            if (w > 0 && w < 0.05)
            {
                el.SetAttributeValue("width", 0.1);
            }
            else
            {
                el.SetAttributeValue("width", Round(w - 2 * lf));
            }
            if (h > 0 && h < 0.05)
            {
                el.SetAttributeValue("height", 0.1);
            }
            else
            {
                el.SetAttributeValue("height", Round(h - 2 * lf));
            }
            // When a clip region is active, the rectangle references it by id.
            if (clipId != null)
            {
                el.SetAttributeValue("clip-path", "url(#" + clipId + ")");
            }
            _svg.Add(el);

            _lastElement = el;
        }
    }
}
