namespace C1.Util.Design.Floaties
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Extra members for floatie owners whose logical parent and designed component differ from the
    /// plain control.
    /// </summary>
    internal interface IFloatieOwnerExt
    {
        /// <summary>
        /// Gets control that is logical parent for this control (can differ from ParentControl, e.g. split panel)
        /// </summary>
        Control LogicalParent { get; }
        IComponent DesignedComponent { get; }
    }
}
