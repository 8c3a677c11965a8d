/*
 * Zoom policy for ToolStrip. GetChildren exposes each hosted control and each drop-down so they
 * can be handled as children. Initialize closes the overflow drop-down and suspends layout.
 * ZoomFont and ZoomBounds scale the fonts and explicitly set sizes of drop-down items and plain
 * items, but skip control hosts. Terminate runs the base, moves each hosted control back into its
 * host's bounds by vertical alignment, and then resumes layout, so Initialize and Terminate must
 * be called as a pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class ToolStripZoomPolicy : ZoomPolicy
    {

        /// <summary>
        /// Method of get children.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public override IEnumerable<Control> GetChildren(Control control)
        {
            // When the control is not a ToolStrip, the base list of children is used instead.
            ToolStrip toolStrip = control as ToolStrip;
            if (toolStrip != null)
            {
                List<Control> list = new List<Control>();
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    if (item is ToolStripControlHost)
                    {
                        ToolStripControlHost host = item as ToolStripControlHost;
                        // A control or drop-down is added once even if more than one item refers
                        // to it.
                        if ((host.Control != null) && !list.Contains(host.Control))
                        {
                            list.Add(host.Control);
                        }
                    }
                    // This is not an else branch, so an item that is both a control host and a
                    // drop-down item would contribute both.
                    if (item is ToolStripDropDownItem)
                    {
                        ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
                        if ((dropDownItem.DropDown != null) && !list.Contains(dropDownItem.DropDown))
                        {
                            list.Add(dropDownItem.DropDown);
                        }
                    }
                }
                return list;
            }
            return base.GetChildren(control);
        }

        public override Type TargetType
        {
            get
            {
                return typeof(ToolStrip);
            }
        }

        public override void Initialize(Control control)
        {
            ToolStrip toolStrip = (control as ToolStrip);
            if (toolStrip != null)
            {
                if (toolStrip.OverflowButton != null)
                {
                    try
                    {
                        // Any exception from closing the overflow drop-down is ignored, so
                        // initialization still goes on.
                        toolStrip.OverflowButton.HideDropDown();
                    }
                    catch { }
                }
            }
            // Layout is suspended before the base initialize and resumed only at the end of
            // Terminate.
            control.SuspendLayout();
            base.Initialize(control);
        }

        public override void Terminate(Control control)
        {
            // The base terminate runs before the hosted controls are repositioned.
            base.Terminate(control);

            ToolStrip toolStrip = (control as ToolStrip);
            if (toolStrip != null)
            {
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    if (item is ToolStripControlHost)
                    {
                        ToolStripControlHost host = item as ToolStripControlHost;
                        if (host.Control != null)
                        {
                            // Each hosted control gets its host's X and a Y taken from its
                            // alignment within the host's height.
                            host.Control.Location = new System.Drawing.Point(host.Bounds.Location.X, this.GetVerticalLocation(host));
                        }
                    }
                }
            }
            control.ResumeLayout();
        }

        /// <summary>
        /// Computes the top of the hosted control inside its host. With host Height 30, Bounds.Y 2
        /// and a control 20 high, Bottom gives 30-20+2 = 12, Middle gives (30-20)/2+2 = 7, and Top
        /// or any other value gives 2.
        /// </summary>
        private Int32 GetVerticalLocation(ToolStripControlHost toolStripControlHost)
        {
            int y = 0;
            switch (toolStripControlHost.ControlAlign)
            {
                case System.Drawing.ContentAlignment.BottomLeft:
                case System.Drawing.ContentAlignment.BottomCenter:
                case System.Drawing.ContentAlignment.BottomRight:
                    y = toolStripControlHost.Height - toolStripControlHost.Control.Height + toolStripControlHost.Bounds.Y;
                    break;
                case System.Drawing.ContentAlignment.MiddleLeft:
                case System.Drawing.ContentAlignment.MiddleCenter:
                case System.Drawing.ContentAlignment.MiddleRight:
                    y = (toolStripControlHost.Height - toolStripControlHost.Control.Height) / 2 + toolStripControlHost.Bounds.Y;
                    break;
                default:
                    y = toolStripControlHost.Bounds.Y;
                    break;
            }
            return y;
        }



        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            ToolStrip toolStrip = control as ToolStrip;
            base.ZoomFont(control, infos);
            // The cast in this method has no null check, so only ToolStrip controls are expected.
            // Control hosts are skipped because their controls are returned by GetChildren.
            foreach (ToolStripItem item in toolStrip.Items)
            {
                if (item is ToolStripDropDownItem)
                {
                    item.Font = infos.Zoom(item.Font);
                }
                else if (!(item is ToolStripControlHost))
                {
                    item.Font = infos.Zoom(item.Font);
                }
            }
        }


        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            foreach (ToolStripItem item in (control as ToolStrip).Items)
            {
                if (item is ToolStripDropDownItem)
                {
                    // An item's size is scaled only when ZoomPolicy.ShouldSerializeValue reports
                    // its Size property.
                    if (ZoomPolicy.ShouldSerializeValue(item, "Size"))
                    {
                        item.Size = infos.Zoom(item.Size);
                    }
                    if (item is ToolStripSplitButton)
                    {
                        ToolStripSplitButton button = item as ToolStripSplitButton;
                        // The arrow part of a split button is widened by the same factor, whether
                        // or not its Size was scaled.
                        button.DropDownButtonWidth = infos.Zoom(button.DropDownButtonWidth);
                    }
                }
                else if (!(item is ToolStripControlHost))
                {
                    if (ZoomPolicy.ShouldSerializeValue(item, "Size"))
                    {
                        item.Size = infos.Zoom(item.Size);
                    }
                }
            }
            // Items are sized before the base bounds zoom runs.
            base.ZoomBounds(control, infos);
        }

    }


}
