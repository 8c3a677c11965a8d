// Element-framework members the expression editor panel (225) uses: key events of the focused
// element, and an element that draws a small HTML subset (the panel's description pane).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace C1.Framework
{
    public partial class Element
    {
        /// <summary>Called with the keys the host view receives while the element has the focus.</summary>
        public virtual void OnKeyDown(KeyEventArgs e) { }

        /// <summary>True when the element can take the focus: focusable, visible and enabled.</summary>
        public bool IsFocusable => Focusable && Visible && IsEnabled;
    }

    /// <summary>An icon drawn as a text glyph (for example an operator sign) in the fore color, fitted to the icon bounds.</summary>
    public class C1FontIcon : C1Icon
    {
        /// <summary>The glyph text.</summary>
        public string Text { get; set; }

        /// <summary>The font family; null takes the generic sans-serif family.</summary>
        public FontFamily FontFamily { get; set; }

        public FontStyle FontStyle { get; set; }

        public override void Render(Graphics g, Rectangle r, Color color)
        {
            if (string.IsNullOrEmpty(Text) || r.Width <= 0 || r.Height <= 0)
                return;
            // The glyph's em size is the icon height, so signs of one font line up across buttons.
            using (var font = new Font(FontFamily ?? FontFamily.GenericSansSerif, r.Height * 0.75f, FontStyle, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(color))
            using (var sf = new StringFormat(StringFormat.GenericTypographic))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
                g.DrawString(Text, font, brush, new RectangleF(r.X, r.Y, r.Width, r.Height), sf);
            }
        }
    }

    public partial class XViewLight
    {
        /// <summary>Keys the focused element takes as input (see <see cref="Element.IsInputKey"/>) reach it instead of moving the focus.</summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return (FocusedElement != null && FocusedElement.IsInputKey(keyData)) || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
                FocusedElement?.OnKeyDown(e);
        }
    }
}

namespace C1.Framework.Html
{
    /// <summary>
    /// Draws text marked with a small HTML subset: &lt;b&gt;, &lt;strong&gt;, &lt;i&gt;, &lt;em&gt;, &lt;u&gt;,
    /// &lt;br&gt;, &lt;p&gt;, &lt;font color=.. style="margin-left:..px"&gt;, &lt;span&gt; and character entities.
    /// Words wrap to the width of the element's parent content area; right-to-left lines are drawn from the right.
    /// </summary>
    public partial class HtmlElement : Element
    {
        private static readonly Regex s_tag = new Regex(@"<(/?)\s*([a-zA-Z0-9]+)([^>]*)>", RegexOptions.Compiled);
        private static readonly Regex s_attr = new Regex(@"([a-zA-Z\-]+)\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", RegexOptions.Compiled);

        private string _html;
        private readonly List<Run> _runs = new List<Run>();
        private readonly List<Placed> _placed = new List<Placed>();

        public HtmlElement(Style style, string html, bool rightToLeft)
        {
            Style = style;
            RightToLeft = rightToLeft;
            Html = html;
        }

        /// <summary>Gets or sets the marked text.</summary>
        public string Html
        {
            get { return _html; }
            set
            {
                value = value ?? string.Empty;
                if (_html != value)
                {
                    _html = value;
                    Parse();
                    SetDirty();
                }
            }
        }

        /// <summary>The text without its marks (entities decoded, line breaks as new lines).</summary>
        public string PlainText
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var run in _runs)
                    sb.Append(run.LineBreak ? "\n" : run.Text);
                return sb.ToString();
            }
        }

        private struct Run
        {
            public string Text;
            public FontStyle FontStyle;
            public Color Color;
            public int Indent;
            public bool LineBreak;
            public string Image;
        }

        private struct Placed
        {
            public string Text;
            public FontStyle FontStyle;
            public Color Color;
            public Rectangle Bounds;
        }

        private struct Format
        {
            public string Tag;
            public FontStyle FontStyle;
            public Color Color;
            public int Indent;
        }

        private void Parse()
        {
            _runs.Clear();
            var stack = new Stack<Format>();
            var plain = new Format { FontStyle = FontStyle.Regular, Color = Color.Empty };
            var current = plain;
            int pos = 0;
            foreach (Match m in s_tag.Matches(_html))
            {
                AddText(_html.Substring(pos, m.Index - pos), current);
                pos = m.Index + m.Length;
                string tag = m.Groups[2].Value.ToLowerInvariant();
                bool closing = m.Groups[1].Value == "/";
                if (tag == "img" && !closing)
                {
                    AddImage(m.Groups[3].Value, current);
                    continue;
                }
                if (tag == "br")
                {
                    _runs.Add(new Run { LineBreak = true });
                    continue;
                }
                if (closing)
                {
                    // Unwinds to the matching opening tag; a closing tag with no opening one is ignored.
                    bool open = false;
                    foreach (var f in stack)
                        open |= f.Tag == tag;
                    if (open)
                    {
                        while (stack.Pop().Tag != tag) { }
                        current = stack.Count > 0 ? stack.Peek() : plain;
                    }
                    if (tag == "p" || tag == "div" || tag == "tr")
                        _runs.Add(new Run { LineBreak = true });
                    continue;
                }
                var next = current;
                next.Tag = tag;
                switch (tag)
                {
                    case "b":
                    case "strong":
                        next.FontStyle |= FontStyle.Bold;
                        break;
                    case "i":
                    case "em":
                        next.FontStyle |= FontStyle.Italic;
                        break;
                    case "u":
                        next.FontStyle |= FontStyle.Underline;
                        break;
                    case "p":
                    case "div":
                    case "tr":
                        if (_runs.Count > 0 && !_runs[_runs.Count - 1].LineBreak)
                            _runs.Add(new Run { LineBreak = true });
                        break;
                }
                foreach (Match a in s_attr.Matches(m.Groups[3].Value))
                {
                    string name = a.Groups[1].Value.ToLowerInvariant();
                    string value = a.Groups[2].Value.Trim('"', '\'');
                    if (name == "color")
                        next.Color = ParseColor(value, next.Color);
                    else if (name == "style")
                        ApplyCss(value, ref next);
                }
                // A tag that can't hold content (<img/>, <hr/>) is not pushed.
                if (!m.Groups[3].Value.TrimEnd().EndsWith("/"))
                {
                    stack.Push(next);
                    current = next;
                }
            }
            AddText(_html.Substring(pos), current);
        }

        private static void ApplyCss(string css, ref Format format)
        {
            foreach (var decl in css.Split(';'))
            {
                int colon = decl.IndexOf(':');
                if (colon < 0)
                    continue;
                string name = decl.Substring(0, colon).Trim().ToLowerInvariant();
                string value = decl.Substring(colon + 1).Trim();
                switch (name)
                {
                    case "margin-left":
                        int px;
                        if (int.TryParse(value.Replace("px", "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out px))
                            format.Indent += px;
                        break;
                    case "color":
                        format.Color = ParseColor(value, format.Color);
                        break;
                    case "font-weight":
                        if (value == "bold" || value == "700")
                            format.FontStyle |= FontStyle.Bold;
                        break;
                    case "font-style":
                        if (value == "italic")
                            format.FontStyle |= FontStyle.Italic;
                        break;
                }
            }
        }

        private static Color ParseColor(string value, Color fallback)
        {
            try
            {
                if (value.StartsWith("#") && (value.Length == 7 || value.Length == 4))
                {
                    if (value.Length == 4)
                        value = "#" + value[1] + value[1] + value[2] + value[2] + value[3] + value[3];
                    return Color.FromArgb(int.Parse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture) | unchecked((int)0xFF000000));
                }
                var c = Color.FromName(value);
                return c.IsKnownColor ? c : fallback;
            }
            catch (FormatException)
            {
                return fallback;
            }
        }

        private void AddText(string raw, Format format)
        {
            if (raw.Length == 0)
                return;
            // Runs of white space count as one space, as in HTML.
            string text = Regex.Replace(raw, @"\s+", " ");
            text = System.Net.WebUtility.HtmlDecode(text);
            if (text.Length > 0)
                _runs.Add(new Run { Text = text, FontStyle = format.FontStyle, Color = format.Color, Indent = format.Indent });
        }

        private int WrapWidth
        {
            get
            {
                // The parent's content area (a scrolled pane gives the visible width), less this element's frame.
                int width = Parent != null ? Parent.ContentBounds.Width : Width;
                if (Style != null)
                    width -= RenderStyle.Padding.Width + RenderStyle.Margins.Width + RenderStyle.Border.Width;
                return width > 0 ? width : int.MaxValue / 2;
            }
        }

        private Font GetRunFont(Font baseFont, FontStyle style)
        {
            return style == baseFont.Style ? baseFont : new Font(baseFont, baseFont.Style | style);
        }

        protected override Size MeasureContent(Graphics g)
        {
            _placed.Clear();
            Font baseFont = (Style == null ? null : RenderStyle.Font) ?? EffectiveFont;
            int maxWidth = WrapWidth;
            int x = 0, y = 0, lineHeight = baseFont.Height, width = 0, lineStart = 0;
            bool lineEmpty = true;
            // The typographic format leaves trailing spaces out of a measure; a word's following space must count.
            var format = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormat.GenericTypographic.FormatFlags | StringFormatFlags.MeasureTrailingSpaces };
            foreach (var run in _runs)
            {
                if (run.LineBreak)
                {
                    y += lineHeight;
                    x = 0;
                    lineHeight = baseFont.Height;
                    lineEmpty = true;
                    lineStart = _placed.Count;
                    continue;
                }
                if (run.Image != null)
                    continue;
                Font font = GetRunFont(baseFont, run.FontStyle);
                try
                {
                    if (lineEmpty && run.Indent > x)
                        x = run.Indent;
                    // Words keep their following space, so a run splits only between words.
                    foreach (Match w in Regex.Matches(run.Text, @"\S+\s*|\s+"))
                    {
                        string word = w.Value;
                        if (lineEmpty && word.Trim().Length == 0)
                            continue;
                        int ww = (int)Math.Ceiling(g.MeasureString(word, font, int.MaxValue / 2, format).Width);
                        int trimmed = (int)Math.Ceiling(g.MeasureString(word.TrimEnd(), font, int.MaxValue / 2, format).Width);
                        if (!lineEmpty && x + trimmed > maxWidth)
                        {
                            y += lineHeight;
                            x = run.Indent;
                            lineHeight = baseFont.Height;
                            lineStart = _placed.Count;
                        }
                        _placed.Add(new Placed { Text = word, FontStyle = run.FontStyle, Color = run.Color, Bounds = new Rectangle(x, y, ww, font.Height) });
                        lineHeight = Math.Max(lineHeight, font.Height);
                        x += ww;
                        width = Math.Max(width, x);
                        lineEmpty = false;
                    }
                }
                finally
                {
                    if (font != baseFont)
                        font.Dispose();
                }
            }
            int height = _runs.Count == 0 ? 0 : y + (lineEmpty ? 0 : lineHeight);
            return new Size(Math.Min(width, maxWidth), height);
        }

        public override void RenderContent(Graphics g, Rectangle r)
        {
            if (_placed.Count == 0)
                return;
            Font baseFont = (Style == null ? null : RenderStyle.Font) ?? EffectiveFont;
            Color foreColor = EffectiveForeColor;
            var format = StringFormat.GenericTypographic;
            foreach (var p in _placed)
            {
                var b = p.Bounds;
                int left = RightToLeft ? r.Right - b.Right : r.X + b.X;
                Font font = GetRunFont(baseFont, p.FontStyle);
                try
                {
                    using (var brush = new SolidBrush(p.Color.IsEmpty ? foreColor : p.Color))
                        g.DrawString(p.Text, font, brush, left, r.Y + b.Y, format);
                }
                finally
                {
                    if (font != baseFont)
                        font.Dispose();
                }
            }
        }
    }
}
