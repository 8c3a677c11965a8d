namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the type oh Input element in terms of layout logic.
    /// </summary>
    public enum InputElementType
    { 
        /// <summary>
        /// The element behaves like a usual content element.
        /// </summary>
        ContentElement,
        /// <summary>
        /// The element has its own tooltip which only appears when hovering over it. No default tooltip is used.
        /// </summary>
        ToolTippedElement,
        /// <summary>
        /// The element is usually rendered as a focusable whole control element both for designer and for rendering.
        /// </summary>
        WholeComponent
    }
}
