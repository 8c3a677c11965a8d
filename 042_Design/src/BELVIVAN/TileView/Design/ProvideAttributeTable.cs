using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.TileView.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // attributes that apply to design host regardless of technology
            Main("C1TileView");
            Part("C1TileViewItem");

            // drag-drop a visual item on C1TileView should create an C1TileViewItem
            AddCustomAttributes(nameof(BELVIVAN.TileView.C1TileView), nameof(BELVIVAN.TileView.C1TileView.Items), new NewItemTypesAttribute($"BELVIVAN.TileView.{nameof(BELVIVAN.TileView.C1TileViewItem)}"));

            // custom adapter for placing child items in the tile view
            AddCustomAttributes(nameof(BELVIVAN.TileView.C1TileView), new FeatureAttribute(typeof(TileViewParentAdapter)));

            // The panel part is registered after the item attributes, alongside the item part.
            Part("C1TileViewPanel");

            // prevent MaximizedItem to appear under the property browser in edit time if value is set
            AddCustomAttributes(nameof(BELVIVAN.TileView.C1TileView),
                nameof(BELVIVAN.TileView.C1TileView.MaximizedItem),
                BrowsableAttribute.No);
        }
        /// <summary>
        /// Places dropped children into the C1TileView items collection through the designer.
        /// </summary>
        class TileViewParentAdapter : ItemsControlParentAdapter<ItemsControl>
        {
            protected override bool IsItemAssignableFrom(System.Type childType)
            {
                // Visual elements, including tile view items, are accepted as items when
                // placed in the tile view.
                return typeof(System.Windows.UIElement).IsAssignableFrom(childType);
            }

            protected override object FindSelectedItem(ItemsControl itemControl)
            {
                // No item is reported as selected, so placement never depends on a current
                // selection.
                return null;
            }
        }
    }
}
