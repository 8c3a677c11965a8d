// The super tooltip's formatted text (the ribbon's item tips, parts 202/120): a tip whose text holds
// marks (<b>, <i>, <u>, <br>, <p>, <font color>, ...) is laid out as an HtmlElement, sized to it when it
// pops up and drawn run by run; a tip of plain text is drawn as before. A view switches its tool tip
// to this drawing when the mouse enters it, before any tip of its elements can show. An XView takes
// the tip of the nearest element that has one: the hot element is often a part of it (a ribbon
// button's inner button element, with no tip text of its own), which XViewLight alone gives no tip.
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Framework;
using HtmlElement = C1.Framework.Html.HtmlElement;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Ribbon.Tests")]

namespace C1.Win.SuperTooltip
{
    public partial class C1SuperTooltipBase
    {
        private static readonly Regex s_markup = new Regex(@"<\s*/?\s*[a-zA-Z][^>]*>|&#?\w+;", RegexOptions.Compiled);
        private static readonly Thickness s_formattedPadding = new Thickness(4, 3);

        private bool _drawsFormattedText;
        private HtmlElement _formattedContent;

        /// <summary>The layout of the marked text the tip last popped up with; null for plain text.</summary>
        internal HtmlElement FormattedContent => _formattedContent;

        /// <summary>Makes the tip lay out and draw marked text as formatted text (once; later calls do nothing).</summary>
        internal void DrawFormattedText()
        {
            if (_drawsFormattedText)
                return;
            _drawsFormattedText = true;
            _toolTip.Popup += OnPopupFormatted;
            _toolTip.Draw -= OnDraw;
            _toolTip.Draw += OnDrawFormatted;
        }

        private static bool IsMarked(string text) => !string.IsNullOrEmpty(text) && s_markup.IsMatch(text);

        /// <summary>Lays the marked text out in the tip's font and colour, wrapped at MaximumWidth when set.</summary>
        private HtmlElement LayoutFormatted(string text, Font font, Graphics g)
        {
            if (_formattedContent == null || _formattedContent.Html != text)
            {
                var style = new Style { Font = Font ?? font, ForeColor = ForeColor.IsEmpty ? SystemColors.InfoText : ForeColor, Padding = s_formattedPadding };
                _formattedContent = new HtmlElement(style, false) { Html = text };
                if (MaximumWidth > 0)
                    _formattedContent.Width = MaximumWidth;
            }
            _formattedContent.Layout(g);
            return _formattedContent;
        }

        private void OnPopupFormatted(object sender, System.Windows.Forms.PopupEventArgs e)
        {
            string text = _shownText ?? (e.AssociatedControl == null ? null : _toolTip.GetToolTip(e.AssociatedControl));
            if (!IsMarked(text))
            {
                _formattedContent = null;
                return;
            }
            using (var g = e.AssociatedControl.CreateGraphics())
                e.ToolTipSize = LayoutFormatted(text, e.AssociatedControl.Font, g).Size;
        }

        private void OnDrawFormatted(object sender, DrawToolTipEventArgs e)
        {
            if (!IsMarked(e.ToolTipText))
            {
                OnDraw(sender, e);
                return;
            }
            using (var back = new SolidBrush(BackColor.IsEmpty ? SystemColors.Info : BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            using (var border = new Pen(BorderColor.IsEmpty ? SystemColors.WindowFrame : BorderColor))
                e.Graphics.DrawRectangle(border, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));
            var content = LayoutFormatted(e.ToolTipText, e.Font, e.Graphics);
            content.Render(e.Graphics, new Rectangle(e.Bounds.Location, content.Size));
        }
    }
}

namespace C1.Framework
{
    public partial class XViewLight
    {
        protected override void OnMouseEnter(System.EventArgs e)
        {
            // The element tips may hold marked text; the tip lays it out when it pops up.
            EffectiveTooltip.DrawFormattedText();
            base.OnMouseEnter(e);
        }
    }
}
