namespace C1.Win.TouchToolKit
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Defines rules used to determine how to scale as part of zooming on a <see cref="FlowLayoutPanel"/> control.
    /// This class inherits from the <see cref="ScrollableControlZoomPolicy"/> class.
    /// </summary>
    public class FlowLayoutPanelZoomPolicy : ScrollableControlZoomPolicy
    {
        /// <summary>
        /// Gets the type of control this policy should be applied to. Returns the <see cref="FlowLayoutPanel"/> class.
        /// </summary>
        public override Type TargetType
        {
            get { return typeof(FlowLayoutPanel); }
        }

        /// <summary>
        /// Initializes control zoom policy.
        /// </summary>
        /// <param name="control">The control to apply to.</param>
        public override void Initialize(Control control)
        {
            base.Initialize(control);
            // Suspended after base initialization and resumed before base termination, so flow
            // layout reruns once on the zoomed children instead of after each change.
            control.SuspendLayout();
        }

        /// <summary>
        /// Terminates control zoom policy.
        /// </summary>
        /// <param name="control">The control to apply to.</param>
        public override void Terminate(Control control)
        {
            control.ResumeLayout();
            base.Terminate(control);
        }
    }
}
