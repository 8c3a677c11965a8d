using C1.Framework;
using C1.Win.SuperTooltip;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>
    /// Exposes the base ApplyStyle to this assembly.
    /// </summary>
    internal class SuperTooltipElement : C1SuperTooltipBase
    {
        // The editor's tips (ToolTipHelper) are marked text, shown without the mouse entering a view.
        public SuperTooltipElement()
        {
            DrawFormattedText();
        }

        internal void ApplyStyle(Style style)
        {
            base.ApplyStyle(style);
        }
    }
}
