/*
 * Supplies design-time metadata for the outlook bar controls. When the base class calls
 * AttributeTableHook, it marks C1OutlookBar as the main type, registers C1OutlookItem and
 * C1OutlookPanel as parts, and attaches attributes to the bar's Items and the item's Header. A
 * nested parent adapter decides which children the bar accepts.
 */
namespace BELVIVAN.OutlookBar.Design
{
    using System.ComponentModel;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
    using System.Windows.Controls;

    /// <summary>
    /// Provides design-time metadata for the BELVIVAN assembly.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Registers metadata for this assembly.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Main("C1OutlookBar");
            Part("C1OutlookItem");
            // The item type is named by its full type name string, so it must match the runtime
            // type exactly.
            AddCustomAttributes("C1OutlookBar", "Items", new NewItemTypesAttribute("BELVIVAN.OutlookBar.C1OutlookItem"));
            AddCustomAttributes("C1OutlookBar", new FeatureAttribute(typeof(OutlookBarParentAdapter)));
            Part("C1OutlookPanel");
            AddCustomAttributes("C1OutlookItem", "Header", new TypeConverterAttribute(typeof(StringConverter)));
        }

      

        private class OutlookBarParentAdapter : ItemsControlParentAdapter<ItemsControl>
        {
            protected override bool IsItemAssignableFrom(System.Type childType)
            {
                // Any ItemsControl or derived type is accepted as a child, and every other type is
                // refused.
                return typeof(ItemsControl).IsAssignableFrom(childType);
            }

            protected override object FindSelectedItem(ItemsControl itemControl)
            {
                return null;
            }
        }
    }
}
