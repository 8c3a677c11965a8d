namespace C1.Win.TouchToolKit
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Defines rules used to determine how to scale as part of zooming on a <see cref="ToolStrip"/> control.
    /// This class inherits from the <see cref="ZoomPolicy"/> class.
    /// </summary>                                                         
    public class ToolStripZoomPolicy : ZoomPolicy
    {
        /// <summary>
        /// Gets the child controls of a ToolStrip.
        /// </summary>
        /// <param name="control">The control to get the children from.</param>
        /// <returns>An enumerable list of controls.</returns>
        public override IEnumerable<Control> GetChildren(Control control)
        {
            // ToolStrip items are not Controls, so hosted controls and drop-downs are gathered
            // instead; a host sharing a control or drop-down with another item adds it only once.
            ToolStrip ts = control as ToolStrip;

            // construct collection
            if (ts != null)
            {
                List<Control> children = new List<Control>();
                foreach (ToolStripItem item in ts.Items)
                {
                    if (item is ToolStripControlHost)
                    {
                        ToolStripControlHost csc = item as ToolStripControlHost;
                        if (csc.Control != null && !children.Contains(csc.Control))
                        {
                            children.Add(csc.Control);
                        }
                    }

                    if (item is ToolStripDropDownItem)
                    {
                        ToolStripDropDownItem sddi = item as ToolStripDropDownItem;
                        if (sddi.DropDown != null &&
                            !children.Contains(sddi.DropDown))
                        {
                            children.Add(sddi.DropDown);
                        }
                    }
                }

                return children;
            }

            // Anything not a ToolStrip falls back to the base child list.
            return base.GetChildren(control);
        }

        /// <summary>
        /// Gets the type of control this policy should be applied to. Returns the base <see cref="ToolStrip"/> class.
        /// </summary>
        public override Type TargetType
        {
            get { return typeof(ToolStrip); }
        }

        /// <summary>
        /// Initialize control zoom policy.
        /// </summary>
        /// <param name="control">The control to apply to.</param>
        /// <remarks>
        /// Hide the overflow drop down before zooming.
        /// When control layout is suspended, controls' bounds can
        /// be not updated in a timely manner, things like location
        /// get wrong value for controls added while layout is suspended.
        /// We need those controls to be laid out after zooming in order
        /// to locate them correctly, so we need suspend ToolStrip's layout
        /// from Initialize() and resume it from Terminate().
        /// </remarks>
        public override void Initialize(Control control)
        {
            ToolStrip ts = control as ToolStrip;
            if (ts != null && ts.OverflowButton != null)
            {
                try
                {
                    // Any exception from hiding the overflow drop-down is swallowed so
                    // initialization still reaches SuspendLayout.
                    ts.OverflowButton.HideDropDown();
                }
                #region catch
                catch
                {
                }
                #endregion
            }
            // Suspended here and resumed only at the end of Terminate; the two must stay paired or
            // the strip stays without layout.
            control.SuspendLayout();
            base.Initialize(control);
        }

        /// <summary>
        /// Terminate control zoom policy.
        /// </summary>
        /// <param name="control">The control to apply to.</param>
        public override void Terminate(Control control)
        {
            // Hosted controls are positioned after base termination but before ResumeLayout, using
            // the items' zoomed bounds.
            base.Terminate(control);
            ToolStrip ts = control as ToolStrip;
            if (ts != null)
            {
                foreach (ToolStripItem item in ts.Items)
                {
                    if (item is ToolStripControlHost)
                    {
                        ToolStripControlHost tsh = item as ToolStripControlHost;
                        if (tsh.Control != null)
                        {
                            // X comes straight from the host's bounds; only Y honours
                            // ControlAlign.
                            tsh.Control.Location = new Point(
                                tsh.Bounds.Location.X,
                                this.CalculateControlHostY(tsh));
                        }
                    }
                }
            }
            control.ResumeLayout();
        }

        // helper method to calcuate Y location for ToolStripControlHost
        private int CalculateControlHostY(ToolStripControlHost csh)
        {
            int y = 0;
            switch (csh.ControlAlign)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    // For a 25-high host at Y 2 with a 21-high control, Middle alignment gives
                    // (25-21)/2+2 = 4.
                    y = (csh.Height - csh.Control.Height) / 2 + csh.Bounds.Y;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    y = csh.Height - csh.Control.Height + csh.Bounds.Y;
                    break;
                default:
                    // Top alignments and any other value sit at the host's top edge.
                    y = csh.Bounds.Y;
                    break;
            }
            return y;
        }

        /// <summary>
        /// Zooms the font of a control.
        /// </summary>
        /// <param name="control">The control on which to zoom the font.</param>
        /// <param name="infos">The info object to use to perform zooming.</param>
        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            // Assumes a ToolStrip; any other control makes ts null and the loop throws.
            ToolStrip ts = control as ToolStrip;

            base.ZoomFont(control, infos);
            foreach (ToolStripItem item in ts.Items)
            {
                if (item is ToolStripDropDownItem)
                {
                    // Drop-down items and plain items are zoomed alike; hosted items are skipped
                    // because their controls are zoomed as children.
                    item.Font = infos.Zoom(item.Font);
                }
                else if (!(item is ToolStripControlHost))
                {
                    item.Font = infos.Zoom(item.Font);
                }
            }
        }

        /// <summary>
        /// Zooms the bounds of a <see cref="ToolStrip"/> control.
        /// </summary>
        /// <param name="control">The control on which to zoom.</param>
        /// <param name="infos">The info object to use to perform zooming.</param>
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            ToolStrip ts = control as ToolStrip;

            foreach (ToolStripItem item in ts.Items)
            {
                if (item is ToolStripDropDownItem)
                {
                    // we need to check whether size is default and resize
                    if (ZoomPolicy.ShouldSerializeValue(item, "Size"))
                    {
                        item.Size = infos.Zoom(item.Size);
                    }

                    if (item is ToolStripSplitButton)
                    {
                        ToolStripSplitButton tssb = item as ToolStripSplitButton;
                        // The split button's arrow width is scaled for every split button,
                        // whatever its Size state.
                        tssb.DropDownButtonWidth = infos.Zoom(tssb.DropDownButtonWidth);
                    }
                }
                else
                {   
                    // hosted controls are not resized here
                    if (!(item is ToolStripControlHost))
                    {
                        if (ZoomPolicy.ShouldSerializeValue(item, "Size"))
                        {
                            item.Size = infos.Zoom(item.Size);
                        }                        
                    }
                }
            }

            // Items are sized before the strip's own bounds so the base step sees the zoomed
            // items.
            base.ZoomBounds(control, infos);
        }
    }
}
