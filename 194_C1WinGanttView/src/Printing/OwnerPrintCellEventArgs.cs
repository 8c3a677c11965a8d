/*
 * Carries one grid cell's print request: the base owner-draw arguments plus a date range, a border
 * flag and an optional shared Graphics for the chart. PrintCell draws the cell through the view's
 * DrawCellBase and then marks the event handled.
 */
using System;
using System.Drawing;
using C1.Win.FlexGrid;
using C1.Win.GanttView.C1Scheduler;

namespace C1.Win.GanttView.Printing
{
    class OwnerPrintCellEventArgs : OwnerDrawCellEventArgs
    {
        private C1FlexGridBase _view;
        private DateTime startDate;
        private DateTime endDate;
        private bool showBorder;
        /// <summary>
        /// When set, cells are drawn onto this shared surface at their real Y position instead of
        /// onto the event's own Graphics.
        /// </summary>
        private Graphics _bigMetafileForChart;

        public OwnerPrintCellEventArgs(C1FlexGridBase view, Graphics g, int row,
            int col, CellStyle s, Rectangle rc, string text, Image img,
            DateTime startDate, DateTime endDate)
            : base(view, g, row, col, s, rc, text, img)
        {
            _view = view;
            this.startDate = startDate;
            this.endDate = endDate;
        }

        public Graphics BigMetafileForChart
        {
            get { return _bigMetafileForChart; }
            set { _bigMetafileForChart = value; }
        }

        public bool ShowBorder
        {
            get { return showBorder; }
            set { showBorder = value; }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public void PrintCell(DrawCellFlags flags)
        {
            // Measuring passes and zero-width or zero-height cells draw nothing.
            if (this.Measuring || (this.Bounds.Width == 0 || this.Bounds.Height == 0))
            {
                return;
            }

            Graphics g;
            Rectangle bounds = this.Bounds;

            if (_bigMetafileForChart == null)
            {
                // Without the shared surface the cell is drawn at the top of the event's Graphics,
                // so a cell at Y=120 is drawn at Y=0.
                bounds.Y = 0;
                g = this.Graphics;
            }
            else
            {
                g = _bigMetafileForChart;
            }

            ((BaseView)_view).DrawCellBase(g, this.Row, this.Col, this.StyleDisplay,
                bounds, this.Text, this.Image, flags);

            // Set only after an actual draw, so the early return above leaves Handled as it was.
            this.Handled = true;
        }
    }
}
