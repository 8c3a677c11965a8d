namespace C1.Win.TouchToolKit
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Defines rules used to determine how to scale as part of zooming on a <see cref="TableLayoutPanel"/> control.
    /// This class inherits from the <see cref="ScrollableControlZoomPolicy"/> class.
    /// </summary>
    public class TableLayoutPanelZoomPolicy : ScrollableControlZoomPolicy
    {
        /// <summary>
        /// Gets the type of control this policy should be applied to. Returns the <see cref="TableLayoutPanel"/> class.
        /// </summary>
        public override Type TargetType
        {
            get { return typeof(TableLayoutPanel); }
        }

        /// <summary>
        /// Zooms the bounds of a <see cref="TableLayoutPanel"/> control.
        /// </summary>
        /// <param name="control">The control on which to zoom.</param>
        /// <param name="infos">The info object to use to perform zooming.</param>
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            // Base bounds run first; then only Absolute column and row styles are scaled, since
            // Percent and AutoSize already follow the zoomed panel size.
            base.ZoomBounds(control, infos);
            TableLayoutPanel tp = control as TableLayoutPanel;

            // zoom absolute column widths
            if (tp.ColumnStyles != null && tp.ColumnStyles.Count > 0)
            {
                foreach (ColumnStyle cs in tp.ColumnStyles)
                {
                    if (cs.SizeType == SizeType.Absolute)
                    {
                        // Absolute widths are floats, so the float Zoom overload keeps fractions
                        // instead of rounding per step.
                        cs.Width = infos.Zoom(cs.Width);
                    }
                }
            }

            // zoom absolute row heights
            if (tp.RowStyles != null && tp.RowStyles.Count > 0)
            {
                foreach (RowStyle rs in tp.RowStyles)
                {
                    if (rs.SizeType == SizeType.Absolute)
                    {
                        rs.Height = infos.Zoom(rs.Height);
                    }
                }
            }
        }
    }
}
