namespace C1.Win.TouchToolKit
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Defines rules used to determine how to scale as part of zooming on a <see cref="PropertyGrid"/> control.
    /// This class inherits from the <see cref="ControlZoomPolicy"/> class.
    /// </summary>
    public class PropertyGridZoomPolicy : ControlZoomPolicy
    {
        /// <summary>
        /// Gets the type of control this policy should be applied to. Returns the <see cref="PropertyGrid"/> class.
        /// </summary>
        public override Type TargetType
        {
            get { return typeof(PropertyGrid); }
        }

        /// <summary>
        /// Indicates whether children should be zoomed. Returns False, since child controls are zoomed by the PropertyGrid control.
        /// </summary>
        /// <param name="control">The control to indicate whether children should be zoomed.</param>
        /// <returns>If can, returns True, else False.</returns>
        public override bool CanZoomChildren(Control control)
        {
            // Returning false stops the traversal from zooming the grid's internal parts, which
            // would otherwise be scaled a second time.
            return false;
        }
    }
}
