/*
 * Supplies the selected item that the items-control parent adapter base asks for when it adds or
 * removes content controls. The selected item is the accordion's expanded item. An items control
 * whose runtime full type name differs from the accordion's gets null.
 */
using System;
using BELVIVAN.Extended.Design;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.Windows.Controls.Primitives;

namespace BELVIVAN.Extended.Design
{
    /// <summary>
    /// ParentAdapter for C1Accordion to add or remove C1AccordionItem.
    /// </summary>
    public class AccordeonParentAdapter : ItemsControlParentAdapter<System.Windows.Controls.ItemsControl, System.Windows.Controls.ContentControl>
    {
        /// <summary>
        /// Find the selected ModelItem of ItemsControl.
        /// </summary>
        /// <param name="itemControl"></param>
        /// <returns></returns>
        protected override object FindSelectedItem(System.Windows.Controls.ItemsControl itemControl)
        {
            Type itemControlType = itemControl.GetType();
            // An exact string match, so a subclass with a different full name also returns null.
            if (itemControlType.FullName != "BELVIVAN.Extended.C1Accordion")
            {
                return null;
            }
            // ChangeType to the object's own runtime type hands back the same object; dynamic
            // resolves ExpandedItem at run time.
            dynamic accordeonItem = Convert.ChangeType(itemControl, itemControlType);
            return accordeonItem.ExpandedItem;
        }
    }
}
