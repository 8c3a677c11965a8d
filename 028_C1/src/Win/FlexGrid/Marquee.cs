/*
 * Draws a hatched rectangle straight onto a control and moves it as the rectangle changes. Update
 * erases the previous rectangle by repainting its area, then fills the new one; Reset clears it by
 * passing an empty rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.FlexGrid
{
    internal class Marquee
    {
        Rectangle _rc;
        Control _ctl;
        /// <summary>
        /// One brush is shared by every instance and is created by the first constructor.
        /// </summary>
        static Brush _br = null;

        internal Marquee(Control ctl)
        {
            _ctl = ctl;
            _rc = Rectangle.Empty;
            if (_br == null)
            {
                _br = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.White);
            }
        }
        internal void Reset()
        {
            Update(Rectangle.Empty);
        }
        internal void Update(Rectangle rc)
        {
            if (_rc.Equals(rc) == false)
            {
                // invalidate old spot
                if (_rc.Width > 0 && _rc.Height > 0)
                {
                    _ctl.Invalidate(_rc);
                    // This forces the repaint now, so the old mark is gone before the new one is
                    // drawn over any overlap.
                    _ctl.Update();
                }
                // mark new spot with draw call
                if (rc.Width > 0 && rc.Height > 0)
                {
                    using (Graphics g = _ctl.CreateGraphics())
                    {
                        g.FillRectangle(_br, rc);
                    }
                }
                // An empty rectangle is stored too, so after Reset nothing is erased later.
                _rc = rc;
            }
        }
    }
}
