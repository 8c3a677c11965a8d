/*
 * Adapts a control-based item container to the DashboardItem model, reading and writing the
 * caption, maximized and hidden state through the helper. While the item is maximized, Items
 * returns the maximized panel's controls instead of the container's own.
 */
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.Layout
{
    internal class DashboardControlItem : DashboardItem
    {
        private ControlLayoutHelper _helper;

        public DashboardControlItem(ControlLayoutHelper helper, object itemContainer, string id, IList items)
            :base(helper.Layout, itemContainer, id, items)
        {
            _helper = helper;
        }

        public override string Caption
        {
            get => _helper.GetItemProperties(ItemContainer)?.Caption;
            set
            {
                // Setting a caption stores a fresh properties object, and does nothing while there
                // is no container.
                if (ItemContainer != null)
                    _helper.SetItemProperties(ItemContainer, new ItemContainerProperties
                    {
                        Caption = value,
                    });
            }
        }

        public override bool IsMaximized => _helper.MaximizedItemContainer == ItemContainer;

        public override bool IsHidden => !((Control)ItemContainer).Visible;

        public override IList Items => ItemContainer == _helper.MaximizedItemContainer ? _helper.MaximizedPanel.Controls : base.Items;
    }
}
