/*
 * Text element base with a single-line default style: no word wrap, near horizontal alignment,
 * vertical centering and font padding. Subclasses theme it by overriding GetBaseStyle. ApplyStyle
 * copies that style onto Style and marks the element dirty, and does nothing when no base style is
 * returned.
 */
using C1.Framework;
using C1.Win.RulesManager.Styles;
using Theme = C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
    internal class BaseTextElement : TextElement, IStyledElement
    {
        public BaseTextElement(string text) : base(text)
        {
            Style = new Style
            {
                WordWrap = false,
                FontPadding = true,
                HorizontalAlignment = Alignment.Near,
                VerticalAlignment = Alignment.Center
            };
        }

        public virtual void ApplyStyle(Styles.RulesManagerStyles theme)
        {
            // The default GetBaseStyle returns null, so ApplyStyle changes nothing for the plain
            // base class.
            var baseStyle = GetBaseStyle(theme);
            if (baseStyle != null)
            {
                baseStyle.ApplyToStyle(Style);
                // Marks the element for redraw after its style has changed.
                SetDirty(true);
            }
        }

        protected virtual Theme.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return null;
        }

        #region IStyledElement
        Style IStyledElement.Style => Style;
        bool IStyledElement.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IStyledElement.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }
        #endregion
    }
}
