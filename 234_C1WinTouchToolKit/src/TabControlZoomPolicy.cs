/*
 * Zoom policy for TabControl that scales the tab ItemSize along with the control's bounds.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class TabControlZoomPolicy : ZoomPolicy
    {

        public override Type TargetType
        {
            get
            {
                return typeof(TabControl);
            }
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            TabControl tabControl = (control as TabControl);

            // ItemSize is scaled only when its property descriptor says the value should be
            // serialized, meaning it was set away from its default. Tabs left at the default size
            // are not touched.
            if (System.ComponentModel.TypeDescriptor.GetProperties(typeof(TabControl))["ItemSize"].ShouldSerializeValue(tabControl))
            {
                tabControl.ItemSize = infos.Zoom(tabControl.ItemSize);
            }
            base.ZoomBounds(control, infos);
        }

    }
}
