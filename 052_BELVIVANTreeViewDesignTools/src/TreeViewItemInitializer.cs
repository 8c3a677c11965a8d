/*
 * Prepares each new C1TreeViewItem by setting a placeholder header after the base defaults, then
 * clearing Height and Width so the item sizes itself.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.TreeView.DesignTools
{
    internal class TreeViewItemInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            base.InitializeDefaults(item);

            // Every new item starts with the fixed header text "TreeViewItem" until the user edits
            // it.
            item.Properties["Header"].SetValue("TreeViewItem");

            //clear height/width to avoid sudden increase in item size after dynamic add
            item.Properties["Height"].ClearValue();
            item.Properties["Width"].ClearValue();
        }
    }
}
