namespace C1.Win.TouchToolKit
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Defines rules used to determine how to scale as part of zooming on a <see cref="TabControl"/> control.
    /// This class inherits from the <see cref="ZoomPolicy"/> class.
    /// </summary>
    public class TabControlZoomPolicy : ZoomPolicy
    {
        /// <summary>
        /// Gets the type of control this policy should be applied to. Returns the <see cref="TabControl"/> class.
        /// </summary>
        public override Type TargetType
        {
            get { return typeof(TabControl); }
        }

        /// <summary>
        /// Zooms the bounds of a <see cref="TabControl"/> control.
        /// </summary>
        /// <param name="control">The control on which to zoom.</param>
        /// <param name="infos">The info object to use to perform zooming.</param>
        public override void ZoomBounds(System.Windows.Forms.Control control, ZoomBoundsInfo infos)
        {
            TabControl tc = control as TabControl;
            // ItemSize is scaled only when set away from its default; a default tab size is left
            // for the control to derive.
            if (TypeDescriptor.GetProperties(typeof(TabControl))["ItemSize"].ShouldSerializeValue(tc))
            {
                tc.ItemSize = infos.Zoom(tc.ItemSize);
            }
            base.ZoomBounds(control, infos);
        }
    }
}
