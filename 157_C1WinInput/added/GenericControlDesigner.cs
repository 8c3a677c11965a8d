using System.Windows.Forms.Design;

namespace C1.Win.GaldaZo.Design
{
    /// <summary>
    /// Common base of the in-process control designers (157's multi-select and tag editor designers).
    /// Its callers use only what System.Design's ControlDesigner gives: the component, the services of
    /// its site, the smart-tag action lists, new-component initialization and error display.
    /// </summary>
    internal class GenericControlDesigner : ControlDesigner
    {
    }
}
