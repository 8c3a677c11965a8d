/*
 * Gives each new C1TreeView a default design-time size of 300 by 200 after the ItemsControl
 * defaults are applied.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.TreeView.DesignTools
{
    internal class TreeViewInitializer : ItemsControlInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            base.InitializeDefaults(item);
            // These literals are doubles, matching the type of Height and Width.
            item.Properties["Height"].SetValue(300.0);
            item.Properties["Width"].SetValue(200.0);
        }
    }
}
