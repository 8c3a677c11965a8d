using System.ComponentModel;
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.TreeView.DesignTools
{
    /// <summary>
    /// Registering runtime metadata at design time.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Override this method to register metadata, it is called by the base class
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Set the default initializer of C1TreeView
            Builder.AddCustomAttributes("BELVIVAN.TreeView.C1TreeView", new FeatureAttribute(typeof(TreeViewInitializer)));
            // Set the parent adapter of C1TreeView
            Builder.AddCustomAttributes("BELVIVAN.TreeView.C1TreeView", new FeatureAttribute(typeof(TreeViewParentAdapter)));

            // Set the default initializer of C1TreeViewItem
            Builder.AddCustomAttributes("BELVIVAN.TreeView.C1TreeViewItem", new FeatureAttribute(typeof(TreeViewItemInitializer)));

            // Set editor of Items and NewItemTypesAttribute of C1TreeView.Items 
            Builder.AddCustomAttributes("BELVIVAN.TreeView.C1TreeView", "Items",
                BrowsableAttribute.Yes,
                CategoryAttribute.Data,
                new NewItemTypesAttribute("BELVIVAN.TreeView.C1TreeViewItem"));

            // Set the action provider for binding group
            Builder.AddCustomAttributes("BELVIVAN.TreeView.C1TreeView", new FeatureAttribute(typeof(TreeViewBindingSuggestedActionProvider)));
            // Set the default action provider
            Builder.AddCustomAttributes("BELVIVAN.TreeView.C1TreeView", new FeatureAttribute(typeof(TreeViewSuggestedActionProvider)));

            // Add online-help url to design time
            Builder.AddCustomAttributes("BELVIVAN.TreeView.C1TreeView", new DocumentationAttribute("https://docs.example/wpf/treeview/overview.html"));
        }
    }
}
