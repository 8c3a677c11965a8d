/*
 * When a RibbonTabItem directly inside a C1Ribbon becomes the primary selection, this sets the
 * ribbon's SelectedIndex to that tab, then runs the normal activation.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.Ribbon.DesignTools
{
    internal class RibbonTabItemPrimarySelectionTaskProvider : PrimarySelectionTaskProvider
    {
        protected override void Activate(ModelItem item)
        {
            if (item.Parent != null && item.Parent.ItemType.FullName == "BELVIVAN.Ribbon.C1Ribbon" && item.ItemType.FullName == "BELVIVAN.Ribbon.RibbonTabItem")
            { 
                // The position is looked up in the parent's content collection, so the third tab
                // gives 2. If the tab isn't found, IndexOf gives -1 and SelectedIndex is cleared
                // instead.
                int index = item.Parent.Content.Collection.IndexOf(item);
                if (index >= 0)
                    item.Parent.Properties["SelectedIndex"].SetValue(index);
                else
                    item.Parent.Properties["SelectedIndex"].ClearValue();
            }
            // The base activation runs for every item, whether or not it matched the check above.
            base.Activate(item);
        }
    }
}
