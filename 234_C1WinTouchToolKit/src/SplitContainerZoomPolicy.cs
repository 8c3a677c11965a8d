/*
 * Zoom policy for SplitContainer that pins Panel1 as the fixed panel while zooming and then scales
 * the splitter. Initialize saves any other FixedPanel value and Terminate restores it, so the two
 * calls must be paired.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class SplitContainerZoomPolicy : ScrollableControlZoomPolicy
    {
        /// <summary>
        /// Holds the FixedPanel value of each container whose setting was changed during
        /// Initialize.
        /// </summary>
        private Dictionary<SplitContainer, FixedPanel> _cache = new Dictionary<SplitContainer, FixedPanel>();
        public override void Initialize(Control control)
        {
            SplitContainer split = (control as SplitContainer);
            if (split.FixedPanel != FixedPanel.Panel1)
            {
                // Dictionary.Add throws for a container that is already cached, so a second
                // Initialize without Terminate fails here.
                _cache.Add(split, split.FixedPanel);
                split.FixedPanel = FixedPanel.Panel1;
            }
            base.Initialize(control);
        }

        public override void Terminate(Control control)
        {
            SplitContainer split = (control as SplitContainer);
            if (_cache.ContainsKey(split))
            {
                split.FixedPanel = _cache[split];
                _cache.Remove(split);
            }
            base.Terminate(control);
        }
        public override Type TargetType
        {
            get
            {
                return typeof(SplitContainer);
            }
        }


        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            SplitContainer split = (control as SplitContainer);
            // The base bounds zoom runs first, and the splitter width and distance are then scaled
            // from their values after it.
            base.ZoomBounds(control, infos);
            if (split != null)
            {
                split.SplitterWidth = infos.Zoom(split.SplitterWidth);
                split.SplitterDistance = infos.Zoom(split.SplitterDistance);
            }
        }
    }
}
