// The super label (the theme designer's description line, part 080's ThemeTreeControl), written from its
// callers: a label whose Text holds the super tooltip's marks (<b>, <i>, <u>, <br>, <font color>, ...) laid
// out and drawn as the tip's formatted text (C1.Framework.Html.HtmlElement, C1SuperTooltipBase.FormattedText.cs), with
// <a href="..">text</a> links drawn underlined in the link colour; clicking a link raises LinkClicked
// (its event arguments are 173's, BrushProvidersAndFrozenStyles.cs). The text is the word-wrapping form of the element
// (HtmlElement.cs), whose placed words tell where the links stand.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Framework;
using HtmlElement = C1.Framework.Html.HtmlElement;

namespace C1.Win.SuperTooltip
{
    /// <summary>A label that draws its marked text as formatted text and raises LinkClicked for its links.</summary>
    public class C1SuperLabel : Control
    {
        private static readonly Regex s_link = new Regex(@"<\s*a\s+[^>]*href\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)[^>]*>(.*?)<\s*/\s*a\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex s_markup = new Regex(@"<\s*/?\s*[a-zA-Z][^>]*>", RegexOptions.Compiled);

        private HtmlElement _content;
        // The links of the text in order: the text shown and the href it carries.
        private readonly List<KeyValuePair<string, string>> _links = new List<KeyValuePair<string, string>>();

        public C1SuperLabel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
        }

        /// <summary>The images the text names by key (the theme designer's editors add their caption image).</summary>
        public ImageCollection Images { get; } = new ImageCollection();

        /// <summary>Raised when a link of the text is clicked.</summary>
        public event C1SuperLabelLinkClickedEventHandler LinkClicked;

        /// <summary>Whether an ampersand marks a hot key, as a label's does.</summary>
        [DefaultValue(true)]
        public bool UseMnemonic { get; set; } = true;

        /// <summary>The colour links are drawn in.</summary>
        public Color LinkColor { get; set; } = Color.Blue;

        protected override void OnTextChanged(EventArgs e)
        {
            _content = null;
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            _content = null;
            base.OnFontChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            _content = null;
            base.OnForeColorChanged(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (_content != null)
                _content.Width = ClientSize.Width;
            base.OnSizeChanged(e);
        }

        /// <summary>The text laid out in the label's font and width; links become underlined runs in the link colour.</summary>
        private HtmlElement LayoutContent(Graphics g)
        {
            if (_content == null)
            {
                _links.Clear();
                string text = s_link.Replace(Text ?? string.Empty, m =>
                {
                    string linkText = m.Groups[2].Value;
                    _links.Add(new KeyValuePair<string, string>(s_markup.Replace(linkText, string.Empty), m.Groups[1].Value.Trim('"', '\'')));
                    return string.Format("<u><font color=\"{0}\">{1}</font></u>", ColorTranslator.ToHtml(LinkColor), linkText);
                });
                var style = new Style { Font = Font, ForeColor = ForeColor };
                _content = new HtmlElement(style, text, RightToLeft == RightToLeft.Yes);
            }
            // Words wrap at the label's width.
            _content.Width = ClientSize.Width;
            _content.Layout(g);
            return _content;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var content = LayoutContent(e.Graphics);
            content.Render(e.Graphics, new Rectangle(Point.Empty, content.Size));
        }

        /// <summary>The href of the link at a point of the label, or null.</summary>
        public string GetLinkAt(Point p)
        {
            if (_links.Count == 0 && _content != null)
                return null;
            HtmlElement content;
            using (var g = CreateGraphics())
                content = LayoutContent(g);
            if (_links.Count == 0)
                return null;
            // The links' words are the underlined words in the link colour, in the order the links stand; a link's
            // words run until their text makes up the link's text.
            int next = 0;
            string linkText = string.Empty;
            foreach (var word in content.PlacedWords)
            {
                if (next >= _links.Count)
                    break;
                if ((word.FontStyle & FontStyle.Underline) == 0 || word.Color.ToArgb() != LinkColor.ToArgb())
                    continue;
                if (word.Bounds.Contains(p))
                    return _links[next].Value;
                linkText += word.Text;
                if (linkText.Trim().Length >= _links[next].Key.Trim().Length)
                {
                    next++;
                    linkText = string.Empty;
                }
            }
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Cursor = GetLinkAt(e.Location) != null ? Cursors.Hand : Cursors.Default;
            base.OnMouseMove(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            string href = GetLinkAt(e.Location);
            if (href != null)
                OnLinkClicked(new C1SuperLabelLinkClickedEventArgs(href));
        }

        protected virtual void OnLinkClicked(C1SuperLabelLinkClickedEventArgs e)
        {
            LinkClicked?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _content = null;
            base.Dispose(disposing);
        }
    }
}

namespace C1.Framework.Html
{
    public partial class HtmlElement
    {
        /// <summary>A word of the marked text where the last layout placed it (the word-wrapping form).</summary>
        internal struct PlacedWord
        {
            public string Text;
            public FontStyle FontStyle;
            public Color Color;
            public Rectangle Bounds;
        }

        /// <summary>The words of the last layout in order, in the element's content coordinates.</summary>
        internal IEnumerable<PlacedWord> PlacedWords
        {
            get
            {
                foreach (var p in _placed)
                    yield return new PlacedWord { Text = p.Text, FontStyle = p.FontStyle, Color = p.Color, Bounds = p.Bounds };
            }
        }
    }
}
