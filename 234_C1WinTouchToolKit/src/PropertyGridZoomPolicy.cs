/*
 * Zoom policy for PropertyGrid that reports its child controls are not to be zoomed.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class PropertyGridZoomPolicy : ControlZoomPolicy
    {
        public override Type TargetType
        {
            get
            {
                return typeof(PropertyGrid);
            }
        }

        public override bool CanZoomChildren(Control control)
        {
            return false;
        }
    }
}
