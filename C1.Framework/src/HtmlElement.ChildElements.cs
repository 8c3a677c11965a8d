// The HTML element as a tree of elements (the input editors' combo box items, part 144): the marked
// text becomes child elements (a text element per run of one format, an image element per
// <img src="key"> taken from ImageDictionary) laid out in lines, so the item's text, images and
// hit testing come from its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace C1.Framework.Html
{
    public partial class HtmlElement
    {
        // Set by the element-tree constructor; the other constructor draws the runs itself.
        private readonly bool _childElements;
        private string _builtHtml;
        private IDictionary _imageDictionary;
        // The fonts made for bold, italic or underlined runs, released when the children are made anew.
        private readonly List<Font> _runFonts = new List<Font>();
        // The left indent (style="margin-left") of the children that have one; it applies where they start a line.
        private readonly Dictionary<Element, int> _indents = new Dictionary<Element, int>();

        /// <summary>
        /// Creates an element that builds its content as child elements: a <see cref="TextElement"/>
        /// for each run of text in one format and an <see cref="ImageElement"/> for each &lt;img src="key"&gt;
        /// found in <see cref="ImageDictionary"/>; &lt;br&gt;, &lt;p&gt;, &lt;div&gt; and &lt;tr&gt; start new lines.
        /// </summary>
        public HtmlElement(Style style, bool rightToLeft)
        {
            _childElements = true;
            Style = style;
            RightToLeft = rightToLeft;
            Html = string.Empty;
        }

        /// <summary>Images by the names &lt;img src="name"&gt; gives; null when there are none.</summary>
        public IDictionary ImageDictionary
        {
            get { return _imageDictionary; }
            set
            {
                _imageDictionary = value;
                _builtHtml = null;
                SetDirty();
            }
        }

        /// <summary>The first image of the content (the image an item shows as its icon), or null.</summary>
        public Image GetInnerImage()
        {
            if (_childElements)
                BuildChildren();
            return FindImage(this);
        }

        private static Image FindImage(Element element)
        {
            if (!element.HasChildren)
                return null;
            foreach (Element child in element.Children)
            {
                if (child is ImageElement ie && ie.Image != null)
                    return ie.Image;
                var inner = FindImage(child);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        private void AddImage(string attributes, Format format)
        {
            string source = null;
            foreach (Match a in s_attr.Matches(attributes))
            {
                string name = a.Groups[1].Value.ToLowerInvariant();
                string value = a.Groups[2].Value.Trim('"', '\'');
                if (name == "src")
                    source = value;
            }
            if (!string.IsNullOrEmpty(source))
                _runs.Add(new Run { Image = source, Indent = format.Indent, Color = format.Color });
        }

        /// <summary>A line break among the children; it takes no space and holds no text.</summary>
        private sealed class LineBreakElement : Element
        {
            public LineBreakElement()
            {
                Visible = false;
            }
        }

        /// <summary>Makes the children anew from the runs when the marked text or the images changed.</summary>
        private void BuildChildren()
        {
            if (_builtHtml == Html)
                return;
            _builtHtml = Html;
            Children.Clear();
            foreach (var font in _runFonts)
                font.Dispose();
            _runFonts.Clear();
            _indents.Clear();
            foreach (var run in _runs)
            {
                if (run.LineBreak)
                {
                    Children.Add(new LineBreakElement());
                    continue;
                }
                var style = new Style();
                Element child;
                if (run.Image != null)
                {
                    var image = _imageDictionary != null && _imageDictionary.Contains(run.Image) ? _imageDictionary[run.Image] as Image : null;
                    if (image == null)
                        continue;
                    child = new ImageElement(image) { Style = style };
                }
                else
                {
                    style.WordWrap = false;
                    if (!run.Color.IsEmpty)
                        style.ForeColor = run.Color;
                    if (run.FontStyle != FontStyle.Regular)
                    {
                        Font baseFont = (Style == null ? null : RenderStyle.Font) ?? EffectiveFont;
                        style.Font = new Font(baseFont, baseFont.Style | run.FontStyle);
                        _runFonts.Add(style.Font);
                    }
                    child = new TextElement(run.Text) { Style = style };
                }
                if (run.Indent > 0)
                    _indents[child] = run.Indent;
                Children.Add(child);
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            if (!_childElements)
            {
                base.LayoutChildren(g);
                return;
            }
            BuildChildren();
            // Children are placed in lines from the content's near edge; a line break or a child
            // that passes the wrap width starts the next line. Positions are kept for AlignChildren.
            _childPlaces.Clear();
            int maxWidth = WrapWidth;
            int x = 0, y = 0, lineHeight = 0, width = 0, lineStart = 0;
            foreach (Element child in Children)
            {
                if (child is LineBreakElement)
                {
                    if (x > 0 || lineHeight > 0)
                    {
                        CenterLine(lineStart, lineHeight);
                        y += lineHeight;
                    }
                    x = 0;
                    lineHeight = 0;
                    lineStart = _childPlaces.Count;
                    continue;
                }
                if (!child.Visible)
                    continue;
                child.Layout(g);
                Size size = child.Size;
                if (child is TextElement te)
                    size.Width = Math.Max(size.Width, MeasureWithSpaces(g, te));
                if (x > 0 && x + size.Width > maxWidth)
                {
                    CenterLine(lineStart, lineHeight);
                    y += lineHeight;
                    x = 0;
                    lineHeight = 0;
                    lineStart = _childPlaces.Count;
                }
                if (x == 0 && _indents.TryGetValue(child, out int indent))
                    x = indent;
                _childPlaces.Add(new KeyValuePair<Element, Rectangle>(child, new Rectangle(new Point(x, y), size)));
                x += size.Width;
                width = Math.Max(width, x);
                lineHeight = Math.Max(lineHeight, size.Height);
            }
            CenterLine(lineStart, lineHeight);
            _contentSize = new Size(width, y + lineHeight);
            FitContent(_contentSize);
        }

        private readonly List<KeyValuePair<Element, Rectangle>> _childPlaces = new List<KeyValuePair<Element, Rectangle>>();
        private Size _contentSize;

        /// <summary>Centers the children of the line that starts at the given place in the line's height.</summary>
        private void CenterLine(int start, int lineHeight)
        {
            for (int i = start; i < _childPlaces.Count; i++)
            {
                var r = _childPlaces[i].Value;
                r.Y += (lineHeight - r.Height) / 2;
                _childPlaces[i] = new KeyValuePair<Element, Rectangle>(_childPlaces[i].Key, r);
            }
        }

        /// <summary>A run's width with its following spaces, which separate it from the next run.</summary>
        private static int MeasureWithSpaces(Graphics g, TextElement te)
        {
            if (te.Text.Length == 0 || !char.IsWhiteSpace(te.Text[te.Text.Length - 1]))
                return 0;
            Font font = (te.Style == null ? null : te.RenderStyle.Font) ?? te.EffectiveFont;
            using (var sf = new StringFormat(StringFormat.GenericDefault))
            {
                sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
                return (int)Math.Ceiling(g.MeasureString(te.Text, font, int.MaxValue / 2, sf).Width);
            }
        }

        protected override void AlignChildren(Graphics g)
        {
            if (!_childElements)
            {
                base.AlignChildren(g);
                return;
            }
            // The lines keep to the near edge (the right one when right-to-left); the block of lines
            // follows the style's vertical alignment, centered when it has none.
            Rectangle c = ContentBounds;
            Style s = Style == null ? null : RenderStyle;
            Alignment vertical = s != null && s.HasVerticalAlignment ? s.VerticalAlignment : Alignment.Center;
            int top = vertical == Alignment.Spread ? c.Y : Align(c.Y, c.Height, _contentSize.Height, vertical);
            foreach (var place in _childPlaces)
            {
                var r = place.Value;
                int left = RightToLeft ? c.Right - r.Right : c.X + r.X;
                place.Key.SetBounds(g, new Rectangle(left, top + r.Y, r.Width, r.Height));
            }
        }
    }
}
