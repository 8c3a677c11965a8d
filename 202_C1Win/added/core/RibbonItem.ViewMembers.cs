// Members the views read on RibbonItem itself, which the part implements only explicitly for IRibbonItem;
// written from those callers (XRibbonHelperElements, XmlQat).
namespace C1.Win.C1Ribbon
{
    partial class RibbonItem
    {
        /// <summary>Gets the ribbon or status bar the item belongs to.</summary>
        internal IRibbonControl RibbonControl => ((IRibbonItem)this).RibbonControl;

        /// <summary>Gets whether the item's parent (or a parent of a copy of a shared item) is visible.</summary>
        internal bool ParentVisible => ((IRibbonItem)this).ParentVisible;
    }
}
