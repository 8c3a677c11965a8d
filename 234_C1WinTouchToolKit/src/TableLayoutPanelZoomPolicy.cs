/*
 * Zoom policy for TableLayoutPanel that, after the scrollable-control zoom, rescales every column
 * and row whose size is given in absolute pixels.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class TableLayoutPanelZoomPolicy : ScrollableControlZoomPolicy
    {

        public override Type TargetType
        {
            get
            {
                return typeof(TableLayoutPanel);
            }
        }

        /// <summary>
        /// Method of zoom bounds.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="infos"></param>
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            // The base runs first, and the styles are scaled afterwards.
            base.ZoomBounds(control, infos);
            TableLayoutPanel TableLayoutPanel = (control as TableLayoutPanel);
            if (TableLayoutPanel.ColumnStyles != null && TableLayoutPanel.ColumnStyles.Count > 0)
            {
                foreach (ColumnStyle style in TableLayoutPanel.ColumnStyles)
                {
                    // Percent and AutoSize styles are skipped because they take their size from
                    // the panel. An absolute width of 100 at current factor 1 and target 1.5
                    // becomes 100*1.5/1 = 150.
                    if (style.SizeType == SizeType.Absolute)
                    {
                        style.Width = infos.Zoom(style.Width);
                    }
                }
            }
            if (TableLayoutPanel.RowStyles != null && TableLayoutPanel.RowStyles.Count > 0)
            {
                foreach (RowStyle style in TableLayoutPanel.RowStyles)
                {
                    if (style.SizeType == SizeType.Absolute)
                    {
                        style.Height = infos.Zoom(style.Height);
                    }
                }
            }
        }
    }
}
