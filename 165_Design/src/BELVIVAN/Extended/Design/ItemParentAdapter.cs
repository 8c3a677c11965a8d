using System;
using System.Linq;
using System.Reflection;
using BELVIVAN.Extended.Design;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows.Controls;

namespace BELVIVAN.Extended.Design
{
    /// <summary>
    /// ItemParentAdapter to support cut/past/redo/undo image item in editor/expressionBlend/VS IDE.
    /// </summary>
    public class ItemParentAdapter<TItem> : ParentAdapter
    {
        /// <summary>
        /// Check if it is an allowable operation to parent a child of one type to an instance of the provided parent.
        /// </summary>
        /// <param name="parent">The proposed parent.</param>
        /// <param name="childTypeId">The element type being added.</param>
        /// <returns></returns>
        public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId)
        {
            // Same name-based lookup as in ItemsControlParentAdapter, but here the parent itself
            // must be a TItem.
            if (parent == null)
                throw new ArgumentNullException("parent");
            if (childTypeId == null)
                throw new ArgumentNullException("childType");
            var assembly = ProvideAttributeTableBase.GetC1ControlAssembly(GetType().Assembly);
            var parentType = assembly.DefinedTypes.FirstOrDefault(t => t.Name == ((TypeIdentifier)parent.ItemType).Name);
            var childType = assembly.DefinedTypes.FirstOrDefault(t => t.Name == childTypeId.Name);
            // An unknown child name gives a null childType, and IsAssignableFrom then returns
            // false, so no separate check is needed.
            if (typeof(TItem).IsAssignableFrom(parentType) && IsItemAssignableFrom(childType))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determine whether an instance of childType can be assigned to variable of type TItem.
        /// </summary>
        /// <param name="childType"></param>
        /// <returns></returns>
        protected bool IsItemAssignableFrom(Type childType)
        {
            return typeof(TItem).IsAssignableFrom(childType);
        }

        /// <summary>
        /// Handles the cut and paste of a child element between two ModelItem instances.
        /// </summary>
        /// <param name="newParent">The new parent.</param>
        /// <param name="child">The element being parented.</param>
        public override void Parent(ModelItem newParent, ModelItem child)
        {
            if (newParent != null && child != null)
            {
                // SetValue replaces any existing content, so only one child is ever kept.
                newParent.Content.SetValue(child);
            }
        }

        /// <summary>
        /// Handles the cut and paste of a child element between two ModelItem instances.
        /// </summary>
        /// <param name="currentParent">The current parent.</param>
        /// <param name="newParent">The new parent.</param>
        /// <param name="child">The element being parented.</param>
        public override void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child)
        {
        }
    }
}
