/*
 * A vertically scrolling panel that shows the HTML description of the current item. The text lives
 * in an HtmlElement that takes a copy of the panel style and the reading direction when created,
 * so UpdateStyle and a right-to-left change each rebuild it with the current Text. Text reads and
 * writes the Html of whichever element is current.
 */
using C1.Framework;
using C1.Framework.Html;
using System;

namespace C1.Win.ExpressionEditor.UI
{
    internal class DescriptionElement : ThemedScrollBarPanel, IStyledPanelElement
    {
        private ExpressionEditorPanelElement _owner;
        private HtmlElement _textElement;

        public DescriptionElement(ExpressionEditorPanelElement owner) : this(owner, String.Empty)
        {
        }

        public DescriptionElement(ExpressionEditorPanelElement owner, string text)
        {
            _owner = owner;
            Initialize(text);
        }

        private void Initialize(string text)
        {
            ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // This first element only holds the text until UpdateStyle below replaces it through
            // RebuildContent.
            _textElement = new HtmlElement(new Style(), text, RightToLeft);
            UpdateStyle();
            // Sized for four lines of the font plus padding, margins and border; e.g. a 15-pixel
            // font, padding 4, margins 0 and border 2 give 66.
            Height = Element.GetFont(this).Height * 4 + Style.Padding.Height + Style.Margins.Height + Style.Border.Height;
        }

        public string Text
        {
            get
            {
                return _textElement.Html;
            }
            set
            {
                _textElement.Html = value;
            }
        }

        public ExpressionEditorPanelTheme Theme
        {
            get
            {
                return _owner.Theme;
            }
        }

        protected override void OnRightToLeftChanged()
        {
            base.OnRightToLeftChanged();
            RebuildContent(Text);
        }

        public void UpdateStyle()
        {
            if (Style == null)
                Style = new Style();
            Theme.Description.ApplyToStyle(Style);
            this.RebuildContent(Text);
            SetDirty();
        }

        private void RebuildContent(string text)
        {
            // A clone is used so that zeroing the inner spacing below leaves the panel's own style
            // untouched; the zeroing keeps padding, margins and border from being applied twice.
            _textElement = new HtmlElement(Style.Clone(), text, RightToLeft);
            _textElement.Style.Border = new Thickness(0);
            _textElement.Style.Padding = new Thickness(0);
            _textElement.Style.Margins = new Thickness(0);
            ContentElement = _textElement;
        }
    }        
}
