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
    /// Abstract class of parent adapter to add item or remove item for ItemsControl.
    /// </summary>
    /// <typeparam name="TItemsControl"></typeparam>
    /// <typeparam name="TItem"></typeparam>
    public abstract class ItemsControlParentAdapter<TItemsControl, TItem> : ParentAdapter
        where TItemsControl : ItemsControl
    {
        /// <summary>
        /// Find the selected ModelItem of ItemsControl.
        /// </summary>
        /// <param name="itemControl"></param>
        /// <returns></returns>
        protected abstract object FindSelectedItem(TItemsControl itemControl);

        /// <summary>
        /// Check if it is an allowable operation to parent a child of one type to an instance of the provided parent.
        /// </summary>
        /// <param name="parent">The proposed parent.</param>
        /// <param name="childTypeId">The element type being added.</param>
        /// <returns></returns>
        public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId)
        {
            // Both arguments are required; the designer receives an exception instead of a false
            // answer.
            if (parent == null)
                throw new ArgumentNullException("parent");
            if (childTypeId == null)
                throw new ArgumentNullException("childTypeId");
            // Types are resolved by simple name inside the control assembly. Two types with the
            // same name in different namespaces would both match, and the first one found wins.
            var assembly = ProvideAttributeTableBase.GetC1ControlAssembly(GetType().Assembly);
            // When no type has this name, parentType is null and IsAssignableFrom returns false,
            // so the call refuses.
            var parentType = assembly.DefinedTypes.FirstOrDefault(t => t.Name == ((TypeIdentifier)parent.ItemType).Name);
            var childType = assembly.DefinedTypes.FirstOrDefault(t => t.Name == childTypeId.Name);
            // Parenting is allowed only when the parent is a TItemsControl and the child type both
            // exists in the control assembly and can be assigned to TItem.
            if (childType != null && typeof(TItemsControl).IsAssignableFrom(parentType) && IsItemAssignableFrom(childType))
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
            // Takes subclasses into account, so any type derived from TItem is accepted as an
            // item.
            return typeof(TItem).IsAssignableFrom(childType);
        }

        /// <summary>
        /// Handles the cut and paste of a child element between two ModelItem instances.
        /// </summary>
        /// <param name="newParent">The new parent.</param>
        /// <param name="child">The element being parented.</param>
        public override void Parent(ModelItem newParent, ModelItem child)
        {
            // Null arguments are ignored instead of throwing. The child is appended at the end of
            // the parent's content collection.
            if (newParent != null && child != null)
            {
                newParent.Content.Collection.Add(child);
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
            // Only the old parent's collection is changed here. The new parent receives the child
            // through Parent.
            if (currentParent != null && child != null)
            {
                currentParent.Content.Collection.Remove(child);
            }
        }
    }

    /// <summary>
    /// ItemInitializer for ItemControl.
    /// </summary>
    /// <typeparam name="TItem"></typeparam>
    public class ItemInitializer<TItem> : DefaultInitializer
    {
        /// <summary>
        /// Initialize to set the most convenient properties to a ModelItem.
        /// </summary>
        /// <param name="item">The ModelItem to initialize.</param>
        public override void InitializeDefaults(ModelItem item)
        {
            // Base defaults run first, so the size clearing and header below take precedence over
            // them.
            base.InitializeDefaults(item);
            // Clearing the size lets the new item size itself to its container instead of keeping
            // a fixed size.
            item.Properties["Height"].ClearValue();
            item.Properties["Width"].ClearValue();
            // The header starts as the item's name so new items can be told apart; the model item
            // must have a Header property.
            item.Properties["Header"].SetValue(item.Name);
        }
    }
}
