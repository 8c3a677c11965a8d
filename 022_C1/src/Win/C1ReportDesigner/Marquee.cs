/*
 * Tracks one or more rectangles and their bounding union, and paints them straight onto the owner
 * control as dotted focus frames or brush fills. Callers set, extend, shift or reset the
 * rectangles. They call Erase before changing them and Draw afterwards. Rectangles may carry
 * negative width or height, as when a drag runs up or left. They are normalized only when drawn or
 * read through BoundsNormal.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace C1.Win.C1ReportDesigner
{
	//----------------------------------------------------------------------------
	internal class Marquee
	{
        internal C1ReportDesigner _owner;
        internal ArrayList _rects;
        /// <summary>
        /// Union of every rectangle in _rects, kept in step by SetRect, AddRect, Reset and Offset.
        /// </summary>
        internal Rectangle _bounds;

        //--------------------------------------------------------------------------
        // ** ctor
        internal Marquee(C1ReportDesigner owner)
        {
            _owner = owner;
            _rects = new ArrayList();
            _bounds = new Rectangle(0, 0, 0, 0);
        }

        // ** object model

        internal Rectangle Bounds
        {
            get { return _bounds; }
        }
        internal Rectangle BoundsNormal
        {
            get { return NormalizeRect(_bounds); }
        }
        internal void SetRect(Rectangle rc)
        {
            _rects.Clear();
            _rects.Add(rc);
            _bounds = rc;
        }
        internal void AddRect(Rectangle rc)
        {
            // The first rectangle replaces the bounds rather than joining them, so the empty
            // default at the origin never widens the union.
            _bounds = _rects.Count > 0 
                ? Rectangle.Union(rc, _bounds)
                : rc;
            _rects.Add(rc);
        }
        internal void Reset()
        {
            _rects.Clear();
            _bounds = new Rectangle(0, 0, 0, 0);
        }
        internal void Offset(int dx, int dy)
        {
            // offset all rects
            for (int i = 0; i < _rects.Count; i++)
            {
                // Rectangle is a value type, so each one is unboxed, offset and stored back;
                // offsetting the loop copy alone would leave the list unchanged.
                Rectangle rc = (Rectangle)_rects[i];
                rc.Offset(dx, dy);
                _rects[i] = rc;
            }

            // and the bounding one
            _bounds.Offset(dx, dy);
        }
        internal void Draw()
        {
            Draw(null);
        }
        internal void Draw(Brush brush)
        {
            using (Graphics g = _owner.CreateGraphics())
            {
                foreach (Rectangle rc in _rects)
                {
                    Rectangle rcN = NormalizeRect(rc);
                    if (brush != null)
                        g.FillRectangle(brush, rcN);
                    else
                    {
                        // The focus frame is drawn one pixel outside the rectangle, and Erase
                        // inflates by the same pixel so the frame is fully covered.
                        rcN.Inflate(1, 1);
                        ControlPaint.DrawFocusRectangle(g, rcN);
                    }
                }
            }
        }

        // ** implementation

        internal void Erase()
        {
            Rectangle rcN = NormalizeRect(_bounds);
            if (rcN.Width > 0 || rcN.Height > 0)
            {
                rcN.Inflate(1, 1);
                _owner.Invalidate(rcN);
                // Painting here bypasses Paint, so the invalidated area must be repainted at once,
                // before the next Draw paints over it.
                _owner.Update();
            }
        }
        static Rectangle NormalizeRect(Rectangle rc)
        {
            // With X=50 and Width=-20, Width becomes 20 and X becomes 30, covering 30 to 50.
            if (rc.Width < 0)
            {
                rc.Width = -rc.Width;
                rc.X -= rc.Width;
            }
            if (rc.Height < 0)
            {
                rc.Height = -rc.Height;
                rc.Y -= rc.Height;
            }
            return rc;
        }
	}


}
