namespace C1.Win.TouchToolKit
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Defines rules used to determine how to scale as part of zooming on a <see cref="MonthCalendar"/> control.
    /// This class inherits from the <see cref="ControlZoomPolicy"/> class.
    /// </summary>
    public class MonthCalendarZoomPolicy : ControlZoomPolicy
    {
        /// <summary>
        /// Gets the type of control this policy should be applied to. Returns the <see cref="MonthCalendar"/> class.
        /// </summary>
        public override Type TargetType
        {
            get { return typeof(MonthCalendar); }
        }

        /// <summary>
        /// Zooms the bounds of a <see cref="MonthCalendar"/> control.
        /// </summary>
        /// <param name="control">The control on which to zoom.</param>
        /// <param name="infos">The info object to use to perform zooming.</param>
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            MonthCalendar m = control as MonthCalendar;
            // The zoomed bounds are used only for their offset; the calendar keeps its own current
            // size, so it is recentred over the zoomed area rather than stretched. For zoomed
            // bounds (10,10,300,200) and a 200x150 calendar the result is (60,35,200,150).
            m.Bounds = LocateRect(infos.Zoom(infos.CurrentBounds), new Rectangle(Point.Empty, control.Size), ContentAlignment.MiddleCenter);
        }

        // <summary>
        // Returns a <see cref="Rectangle"/> that is located within the constraining <see cref="Rectangle"/> based
        // on the provided <see cref="ContentAlignment"/>.
        // </summary>
        // <param name="rect">The rectangle to position.</param>
        // <param name="containerRect">The rectangle to use as a position reference.</param>
        // <param name="align">A <see cref="ContentAlignment"/> that specifies how to align the rectangle within the reference.</param>
        // <returns>A <see cref="Rectangle"/> with the desired location.</returns>
        private static Rectangle LocateRect(Rectangle rect, Rectangle containerRect, ContentAlignment align)
        {
            // Start from the top-left offset; the switches below add half or all of the size
            // difference. A container larger than rect gives a negative shift, which is what
            // centres it.
            int dx = rect.X - containerRect.X;
            int dy = rect.Y - containerRect.Y;

            switch (align)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    // Integer division truncates toward zero, so odd differences lose half a
                    // pixel; a difference of 5 shifts by 2.
                    dx += (rect.Width - containerRect.Width) / 2;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    dx += (rect.Width - containerRect.Width);
                    break;
            }

            switch (align)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    dy += (rect.Height - containerRect.Height) / 2;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    dy += (rect.Height - containerRect.Height);
                    break;
            }

            containerRect.Offset(dx, dy);
            return containerRect;
        }
    }
}
