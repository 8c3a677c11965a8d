/*
 * Zoom policy for MonthCalendar that moves the calendar instead of stretching it. It zooms the
 * current bounds, then centres the calendar at its own size inside that zoomed rectangle. The base
 * bounds zoom is not called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class MonthCalendarZoomPolicy : ControlZoomPolicy
    {

        public override Type TargetType
        {
            get
            {
                return typeof(MonthCalendar);
            }
        }

        /// <summary>
        /// Method of zoom bounds.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="infos"></param>
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            MonthCalendar monthCalendar = control as MonthCalendar;
            // The inner rectangle has the calendar's current size at the origin, so only the
            // position changes.
            monthCalendar.Bounds = Align(infos.Zoom(infos.CurrentBounds), new Rectangle(Point.Empty, control.Size), ContentAlignment.MiddleCenter);
        }

        /// <summary>
        /// Returns inner moved so it sits inside outer at the given alignment. Left and top
        /// alignments add no extra offset, and halves are truncated by integer division. For
        /// example, outer (10,20,300,200) with a 180x150 inner at MiddleCenter gives x =
        /// 10+(300-180)/2 = 70 and y = 20+(200-150)/2 = 45, so the result is (70,45,180,150).
        /// </summary>
        private static Rectangle Align(Rectangle outer, Rectangle inner, ContentAlignment alignment)
        {
            int x = outer.X - inner.X;
            int y = outer.Y - inner.Y;
            switch (alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    x += (outer.Width - inner.Width) / 2;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    x += (outer.Width - inner.Width);
                    break;
            }
            switch (alignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    y += (outer.Height - inner.Height) / 2;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    y += (outer.Height - inner.Height);
                    break;
            }
            inner.Offset(x, y);
            return inner;
        }
    }
}
