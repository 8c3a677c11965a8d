// The tool tip members the expression editor (225) uses: styling from an element style, clearing,
// and the tool tip a view shows for its elements.
namespace C1.Win.SuperTooltip
{
    public partial class C1SuperTooltipBase
    {
        /// <summary>Takes the colours of the given style.</summary>
        protected void ApplyStyle(C1.Framework.Style style)
        {
            ForeColor = style.ForeColor;
            BackColor = style.BackColor;
            BorderColor = style.BorderColor;
        }

        /// <summary>Hides the tip and drops every text set on a control.</summary>
        public void RemoveAll()
        {
            Hide();
            _toolTip.RemoveAll();
        }
    }
}

namespace C1.Framework
{
    using C1.Win.SuperTooltip;

    public partial class XViewLight
    {
        /// <summary>The tool tip the view shows for its elements.</summary>
        public C1SuperTooltipBase SuperTooltip
        {
            get => EffectiveTooltip;
            set => _tooltip = value;
        }

        public void HideToolTip() => _tooltip?.Hide();
    }
}
