/*
 * Zoom policy for FlowLayoutPanel that keeps the scrollable-control behaviour and holds the
 * panel's layout suspended between Initialize and Terminate.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class FlowLayoutPanelZoomPolicy : ScrollableControlZoomPolicy
    {

        public override Type TargetType
        {
            get
            {
                return typeof(FlowLayoutPanel);
            }
        }


        /// <summary>
        /// Method of initialize.
        /// </summary>
        /// <param name="control"></param>
        public override void Initialize(Control control)
        {
            
            base.Initialize(control);
            // Layout stays suspended until Terminate resumes it, so each Initialize needs a
            // matching Terminate. Without it the panel never rearranges its children again.
            control.SuspendLayout();
        }


        /// <summary>
        /// Method of terminate.
        /// </summary>
        /// <param name="control"></param>
        public override void Terminate(Control control)
        {
            // Layout is resumed before the base terminate runs.
            control.ResumeLayout();
            base.Terminate(control);
        }
    }
}
