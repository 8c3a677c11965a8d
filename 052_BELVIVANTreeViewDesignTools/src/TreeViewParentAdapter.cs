/*
 * Restricts which children a C1TreeView accepts.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.TreeView.DesignTools
{
    internal class TreeViewParentAdapter : ItemsControlParentAdapter
    {
        public override bool CanParent(ModelItem parent, TypeIdentifier childType)
        {
            // Only a TypeDefinition named exactly C1TreeViewItem is accepted. A null, any other
            // kind of identifier, or any other name returns false.
            TypeDefinition type = childType as TypeDefinition;
            return type != null && type.FullName == "BELVIVAN.TreeView.C1TreeViewItem";
        }
    }
}
