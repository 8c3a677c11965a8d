using C1.Blazor.Core;

namespace C1.Blazor.Accordion
{
    /// <summary>
    /// Defines the toggle button used as the expand button of <see cref="C1Expander"/>.
    /// </summary>
    public class ExpanderButton : C1ToggleButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpanderButton"/> class.
        /// </summary>
        public ExpanderButton()
        {
        }
    }
}
