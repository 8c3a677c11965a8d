namespace C1.Win.TouchToolKit
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Defines rules used to determine how to scale as part of zooming on a 
    /// <see cref="SplitContainer"/> control.
    /// This class inherits from the <see cref="ScrollableControlZoomPolicy"/> class.
    /// </summary>
    public class SplitContainerZoomPolicy : ScrollableControlZoomPolicy
    {
        // store fixed panel value for zooming-resizing
        private Dictionary<SplitContainer, FixedPanel> _fixedPanels = new Dictionary<SplitContainer, FixedPanel>();

        /// <summary>
        /// Initialize control zoom policy.
        /// </summary>
        /// <param name="control">The control to apply to.</param>
        /// <remarks>
        /// Store fixed panel and reset with Panel1.
        /// </remarks>
        public override void Initialize(Control control)
        {
            // Only a SplitContainer is expected here; any other control makes sc null and the next
            // line throws.
            SplitContainer sc = control as SplitContainer;

            // fix the first panel to apply zooming
            if (sc.FixedPanel != FixedPanel.Panel1)
            {
                // Add throws if the same container is initialized twice before Terminate, because
                // a second entry for that key is not allowed.
                this._fixedPanels.Add(sc, sc.FixedPanel);
                // With Panel1 fixed, resizing the container keeps Panel1 at the distance set in
                // ZoomBounds instead of spreading the change across both panels.
                sc.FixedPanel = FixedPanel.Panel1;
            }

            base.Initialize(control);
        }

        /// <summary>
        /// Terminate control zoom policy.
        /// </summary>
        /// <param name="control">The control to apply to.</param>
        /// <remarks>
        /// Restore fixed panel value.
        /// </remarks>
        public override void Terminate(Control control)
        {
            SplitContainer sc = (control as SplitContainer);
            if (this._fixedPanels.ContainsKey(sc))
            {
                // Only containers that were switched away from their own FixedPanel are restored;
                // ones already on Panel1 have no entry.
                sc.FixedPanel = this._fixedPanels[sc];
                this._fixedPanels.Remove(sc);
            }

            base.Terminate(control);
        }

        /// <summary>
        /// Gets the type of control this policy should be applied to. Returns the SplitContainer class.
        /// </summary>
        public override Type TargetType
        {
            get { return typeof(SplitContainer); }
        }

        /// <summary>
        /// Zooms the bounds of a <see cref="SplitContainer"/> control.
        /// </summary>
        /// <param name="control">The control on which to zoom.</param>
        /// <param name="infos">The info object to use to perform zooming.</param>
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            SplitContainer sc = control as SplitContainer;

            // Width is zoomed before distance; both go through integer zoom, so repeated zooms can
            // drift by a pixel.
            base.ZoomBounds(control, infos);
            if (sc != null)
            {
                sc.SplitterWidth = infos.Zoom(sc.SplitterWidth);
                sc.SplitterDistance = infos.Zoom(sc.SplitterDistance);
            }
        }
    }
}
