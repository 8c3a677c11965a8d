/*
 * Lays out control rectangles in one band: a row for Top, Bottom and Fill docks, a column for Left
 * and Right. Length along the band is the capacity; the cross-axis span runs from Z1 to Z2.
 * TryToAdd and TryToAddTabLocked accept a rectangle whose near cross edge falls inside the span,
 * snap it to Z1, re-sort, and (in TryToAdd) pack it with Fit or FitLast. For TabsLocked bands,
 * ResizeControls shares out the capacity by size, or by ratios that SaveRatios stores in the
 * parent's RatioHash. Bands sort by order, then Z1, then an Id handed out on first use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

#pragma warning disable 1591 //depricated

namespace C1.Win.Command
{
    /// <summary>
    /// Bands are ordered through the explicit IComparable implementation, so a plain Sort on a list
    /// of bands uses CompareTo.
    /// </summary>
    internal class Band : IComparable
    {
        /// <summary>
        /// For a horizontal band the main axis is X and the cross axis is Y; Near, Far, SetNear and
        /// the capacity all switch on this flag.
        /// </summary>
        readonly bool _horz = true;

        /// <summary>
        /// Re-sorted after every add and at the start of ResizeControls; Compact, Fit, FitLast and
        /// the shift helpers work on neighbours by index, so they depend on that order.
        /// </summary>
        List<CtrlRect> _ctrlRects = new List<CtrlRect>();
        /// <summary>
        /// Main-axis length: the width of the size passed to UpdateCapacity for horizontal bands,
        /// the height for vertical ones.
        /// </summary>
        private int _capacity;
        private BandOrder _order;
        /// <summary>
        /// Near cross-axis edge, taken from the first rectangle added and changed afterwards only
        /// by Shift or the Z1 setter.
        /// </summary>
        private int _z1;
        /// <summary>
        /// Far cross-axis edge; adds only ever raise it, to the far edge of the deepest rectangle.
        /// </summary>
        private int _z2;
        readonly DockStyle _dock = DockStyle.Top;
        /// <summary>
        /// Zero means no Id yet; the Id getter fills it in from s_maxId.
        /// </summary>
        int _id;
        private static int s_maxId;

        public Band(DockStyle d, Size s)
        {
            _horz = d == DockStyle.Top || d == DockStyle.Bottom || d == DockStyle.Fill;
            _dock = d;
            UpdateCapacity(s);
        }

        public int Capacity
        {
            get
            {
                return _capacity;
            }
        }

        public List<CtrlRect> CtrlRects
        {
            get
            {
                return _ctrlRects;
            }
        }

        public DockStyle Dock
        {
            get
            {
                return _dock;
            }
        }

        public bool Horz
        {
            get
            {
                return _horz;
            }
        }

        public BandOrder Order
        {
            get
            {
                return _order;
            }
            set
            {
                _order = value;
            }
        }

        public int Z1
        {
            get
            {
                return _z1;
            }
            set
            {
                _z1 = value;
            }
        }

        public int Z2
        {
            get
            {
                return _z2;
            }
            set
            {
                _z2 = value;
            }
        }

        /// <summary>
        /// Assigned on first read, not at construction, so Ids follow the order in which bands are
        /// first compared. If B is compared before A, B gets 1 and A gets 2. Setting 0 makes the
        /// next read draw a fresh number.
        /// </summary>
        private int Id
        {
            get
            {
                if (_id == 0)
                {
                    s_maxId++;
                    _id = s_maxId;
                }
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Stores each control's share as size × count / capacity, so an even split gives 1.0.
        /// Example: three controls in a capacity of 300, widths 150, 90 and 60, give 1.5, 0.9 and
        /// 0.6. GetRatio later divides these by their sum. Bands that are not TabsLocked, or that
        /// have fewer than two rectangles, store nothing.
        /// </summary>
        public void SaveRatios()
        {
            if (Order != BandOrder.TabsLocked)
            {
                return;
            }
            int numberOfControls = CtrlRects.Count;
            if (numberOfControls < 2)
            {
                return;
            }
            foreach (CtrlRect rect in CtrlRects)
            {
                float ratio = (float)(Horz ? rect.Bounds.Width : rect.Bounds.Height) * numberOfControls;
                ratio /= _capacity;
                Control control = rect.Control;
                if (control != null && control.Parent is CalviNixDock)
                {
                    (control.Parent as CalviNixDock).RatioHash[control] = ratio;
                }
            }
        }

        /// <summary>
        /// Hands the commit to each rectangle in list order.
        /// </summary>
        public void Commit()
        {
            foreach (CtrlRect cr in CtrlRects)
            {
                cr.Commit();
            }
        }

        /// <summary>
        /// Closes gaps by moving each rectangle back to one pixel past its predecessor's exclusive
        /// end. Example: previous Right 100, next Left 120, so the next X becomes 101. Rectangles
        /// that already touch or overlap are left as they are, and none is moved forward.
        /// </summary>
        public void Compact()
        {
            for (int i = 1; i < CtrlRects.Count; i++)
            {
                CtrlRect cr1 = CtrlRects[i - 1];
                CtrlRect cr2 = CtrlRects[i];
                if (!Horz)
                {
                    if (cr2.Bounds.Top > cr1.Bounds.Bottom + 1)
                    {
                        cr2.Bounds.Y = cr1.Bounds.Bottom + 1;
                    }
                }
                else
                {
                    if (cr2.Bounds.Left > cr1.Bounds.Right + 1)
                    {
                        cr2.Bounds.X = cr1.Bounds.Right + 1;
                    }
                }
            }
        }

        #region IComparable Members
        /// <summary>
        /// A result of zero comes only when order, Z1 and Id all match. Id is unique per band once
        /// drawn, so two distinct bands never compare equal.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            if ((obj is Band) == false)
            {
                throw new ArgumentException();
            }

            int temp1;

            // Left, Top and Fill bands sort by ascending order value; Right and Bottom bands sort
            // by descending order value.
            if (Dock == DockStyle.Left || Dock == DockStyle.Top || Dock == DockStyle.Fill)
            {
                temp1 = (int)_order - (int)((Band)obj)._order;
            }
            else
            {
                temp1 = (int)((Band)obj)._order - (int)_order;
            }

            if (temp1 == 0)
            {
                temp1 = _z1 - ((Band)obj)._z1;
            }

            if (temp1 == 0)
            {
                temp1 = Id - ((Band)obj).Id;
            }

            return temp1;
        }
        #endregion

        /// <summary>
        /// Acts only when rect1 fully contains rect2. It gives up the overlapped part so the two
        /// sit side by side. Example: rect1 (0,0,100×50) contains rect2 (0,20,100×30). Heights 50
        /// &gt; 30 and rect1 is higher, so rect1 shrinks to height 20 and rect2 moves to Y=20.
        /// </summary>
        private void IntersectCtrlRects(CtrlRect ctrlRect1, CtrlRect ctrlRect2, bool horz)
        {
            if (ctrlRect1.Bounds.Contains(ctrlRect2.Bounds))
            {
                if (!ctrlRect1.Bounds.Equals(ctrlRect2.Bounds))
                {
                    // A contained rectangle is never taller, so the else branch covers equal
                    // heights and the split is made by width.
                    if (ctrlRect1.Bounds.Height > ctrlRect2.Bounds.Height)
                    {
                        // A KeepPosition rect1 always keeps its top and pushes rect2 below it,
                        // even when rect2 starts higher.
                        if (ctrlRect1.Bounds.Top < ctrlRect2.Bounds.Top || ctrlRect1.KeepPosition)
                        {
                            ctrlRect1.Bounds.Height = ctrlRect1.Bounds.Height - ctrlRect2.Bounds.Height;
                            ctrlRect2.Bounds = new Rectangle(ctrlRect2.Bounds.Left, ctrlRect1.Bounds.Bottom, ctrlRect2.Bounds.Width, ctrlRect2.Bounds.Height);
                        }
                        else
                        {
                            ctrlRect1.Bounds = new Rectangle(ctrlRect1.Bounds.Left, ctrlRect2.Bounds.Bottom, ctrlRect1.Bounds.Width, ctrlRect1.Bounds.Height - ctrlRect2.Bounds.Height);
                        }
                    }
                    else
                    {
                        if (ctrlRect1.Bounds.Left < ctrlRect2.Bounds.Left || ctrlRect1.KeepPosition)
                        {
                            ctrlRect1.Bounds.Width = ctrlRect1.Bounds.Width - ctrlRect2.Bounds.Width;
                            ctrlRect2.Bounds = new Rectangle(ctrlRect1.Bounds.Right, ctrlRect2.Bounds.Top, ctrlRect2.Bounds.Width, ctrlRect2.Bounds.Height);

                        }
                        else
                        {
                            ctrlRect1.Bounds = new Rectangle(ctrlRect2.Bounds.Right, ctrlRect2.Bounds.Top, ctrlRect1.Bounds.Width - ctrlRect2.Bounds.Width, ctrlRect1.Bounds.Height);
                        }
                    }
                }
                else
                {
                    // For identical bounds, rect1 keeps the first half along the band axis and
                    // rect2 takes the rest. Example, horizontal (0,0,100×40) twice: rect1 becomes
                    // width 50, rect2 X=50, width 50.
                    if (horz)
                    {
                        ctrlRect1.Bounds = new Rectangle(ctrlRect1.Bounds.Left, ctrlRect1.Bounds.Top, ctrlRect1.Bounds.Width/2, ctrlRect1.Bounds.Height);
                        ctrlRect2.Bounds = new Rectangle(ctrlRect1.Bounds.Right, ctrlRect1.Bounds.Top, ctrlRect2.Bounds.Width - ctrlRect1.Bounds.Width, ctrlRect2.Bounds.Height);
                    }
                    else
                    {
                        ctrlRect1.Bounds = new Rectangle(ctrlRect1.Bounds.Left, ctrlRect1.Bounds.Top, ctrlRect1.Bounds.Width, ctrlRect1.Bounds.Height / 2);
                        ctrlRect2.Bounds = new Rectangle(ctrlRect2.Bounds.Left, ctrlRect1.Bounds.Bottom, ctrlRect2.Bounds.Width, ctrlRect2.Bounds.Height - ctrlRect1.Bounds.Height);                    
                    }
                }
            }
        }

        /// <summary>
        /// Only valid for TabsLocked bands. The first pass sets every cross size to Z2−Z1, trims
        /// free rectangles against KeepPosition neighbours and sums the main-axis sizes. The second
        /// pass lays them out end to end from 0, each sized capacity × ratio. Rounding slack goes
        /// to the last rectangle. Narrow horizontal rectangles are then widened to 10 pixels where
        /// a neighbour can spare the room.
        /// </summary>
        public void ResizeControls()
        {
            if (Order != BandOrder.TabsLocked)
            {
                throw new InvalidOperationException();
            }
            if (_capacity == 0)
            {
                // With zero capacity every GetNewSize would return 1, so the band is left
                // untouched instead.
                return;
            }

            int temp = 0;
            CtrlRects.Sort();

            for (int i = 0; i < CtrlRects.Count; i++)
            {
                CtrlRect cr = CtrlRects[i];

                if (Horz)
                {
                    cr.Bounds.Height = _z2 - _z1;
                    if (!cr.KeepPosition)
                    {
                        // A free rectangle stops at the start of a following kept rectangle.
                        if (i + 1 < CtrlRects.Count && CtrlRects[i + 1].KeepPosition)
                        {
                            cr.Bounds.Width = CtrlRects[i + 1].Bounds.Left - cr.Bounds.Left;
                        }
                        // A free rectangle starts where a preceding kept rectangle ends, keeping
                        // its own right edge.
                        if (i > 0 && CtrlRects[i - 1].KeepPosition)
                        {
                            Rectangle prev = CtrlRects[i - 1].Bounds;
                            cr.Bounds = new Rectangle(prev.Right, cr.Bounds.Top, cr.Bounds.Right - prev.Right, cr.Bounds.Height);
                        }
                    }
                    // Zero-width rectangles get half the capacity as a nominal size, so they still
                    // receive a share in the second pass.
                    if (cr.Bounds.Width == 0)
                    {
                        cr.Bounds.Width = _capacity / 2;
                    }
                    temp += cr.Bounds.Width;
                }
                else
                {
                    cr.Bounds.Width = _z2 - _z1;
                    if (!cr.KeepPosition)
                    {
                        if (i + 1 < CtrlRects.Count && CtrlRects[i + 1].KeepPosition)
                        {
                            cr.Bounds.Height = CtrlRects[i + 1].Bounds.Top - cr.Bounds.Top;
                        }
                        if (i > 0 && CtrlRects[i - 1].KeepPosition)
                        {
                            Rectangle prev = CtrlRects[i - 1].Bounds;
                            cr.Bounds = new Rectangle(cr.Bounds.Left, prev.Bottom, cr.Bounds.Width, cr.Bounds.Bottom - prev.Bottom);
                        }
                    }
                    if (cr.Bounds.Height == 0)
                    {
                        cr.Bounds.Height = _capacity / 2;
                    }
                    temp += cr.Bounds.Height;
                }
            }

            // Example: capacity 300 and pass-one widths 100 and 50 give total 150. Their ratios
            // are 2/3 and 1/3, so they are placed at X=0 with width 200 and at X=200 with width
            // 100.
            int temp1 = 0;
            foreach (CtrlRect cr in CtrlRects)
            {
                if (Horz)
                {
                    cr.Bounds.X = temp1;
                    cr.Bounds.Width = GetNewSize(_capacity, GetRatio(cr.Control, cr.Bounds.Width, temp));
                    temp1 += cr.Bounds.Width;
                }
                else
                {
                    cr.Bounds.Y = temp1;
                    cr.Bounds.Height = GetNewSize(_capacity, GetRatio(cr.Control, cr.Bounds.Height, temp));
                    temp1 += cr.Bounds.Height;
                }
            }

            // Rounding can leave the sum short. Example: capacity 100 split in thirds gives
            // 33+33+33 = 99, so the last rectangle gets 34. A sum that rounds above capacity is
            // left as is.
            if (CtrlRects.Count > 0 && temp1 < _capacity)
            {
                CtrlRect cr = CtrlRects[CtrlRects.Count - 1];
                if (Horz)
                {
                    cr.Bounds.Width += _capacity - temp1;
                }
                else
                {
                    cr.Bounds.Height += _capacity - temp1;
                }
            }

            // Runs only when every rectangle could have 10 pixels. A rectangle under 10 pixels
            // takes the missing width from a following neighbour wider than 20. Example: widths 4
            // and 50 become 10 and 44, and the neighbour's X moves right by 6.
            if (Horz && CtrlRects.Count * 10 < Capacity)
            {
                for (int i = 0; i < CtrlRects.Count - 1; i++)
                {
                    if (CtrlRects[i].Bounds.Width < 10 &&
                        CtrlRects[i + 1].Bounds.Width > 20)
                    {
                        int w = 10 - CtrlRects[i].Bounds.Width;
                        CtrlRects[i].Bounds.Width += w;
                        CtrlRects[i + 1].Bounds.Width -= w;
                        CtrlRects[i + 1].Bounds.X += w;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the cross-axis span by dz, then re-snaps each rectangle's near cross coordinate to
        /// the new Z1; main-axis positions are unchanged.
        /// </summary>
        public void Shift(int dz)
        {
            _z1 += dz;
            _z2 += dz;
            foreach (CtrlRect cr in CtrlRects)
            {
                cr.Bounds = SetNear(cr.Bounds);
            }
        }

        //True if part of all cr fit new band
        public bool TryToAdd(CtrlRect cr)
        {
            // The first rectangle sets the band's order and its cross-axis span.
            if (CtrlRects.Count == 0)
            {
                _order = cr.BandOrder;
                CtrlRects.Add(cr);
                _z1 = Near(cr.Bounds);
                _z2 = Far(cr.Bounds);
                if (_order != BandOrder.TabsLocked)
                    FitLast();
                return true;
            }
            // Accepted when the near edge lies in [Z1, Z2), or anywhere at or beyond Z1 while the
            // span is empty. Example: Z1=0 and Z2=30 accept Y=10 and reject Y=30.
            if (Near(cr.Bounds) >= _z1 && (_z2 == _z1 || Near(cr.Bounds) < _z2))
            {
                // A vertical TabsLocked band refuses a rectangle as tall as the whole capacity.
                if (_order == BandOrder.TabsLocked && !Horz && cr.Bounds.Height == _capacity)
                {
                    return false;
                }

                Rectangle r = cr.Bounds;
                r = SetNear(r);

                // Bands that are not locked require the summed main-axis sizes, new one included,
                // to stay within capacity; positions are not considered.
                bool canfit = _order == BandOrder.TabsLocked || CanFit(cr);
                bool intersects = false;
                if (_order != BandOrder.TabsLocked)
                {
                    if (!canfit)
                    {
                        return false;
                    }
                    foreach (CtrlRect crtemp in CtrlRects)
                    {
                        intersects |= crtemp.Bounds.IntersectsWith(r);
                    }
                }
                // A kept rectangle carves room out of a locked band. A rectangle that contains it
                // and shares its leading edge is pushed past it. A rectangle that only overlaps it
                // is trimmed on the overlapping side.
                if (cr.KeepPosition && _order == BandOrder.TabsLocked)
                {
                    foreach (CtrlRect crtemp in CtrlRects)
                    {
                        if (crtemp.Bounds.Contains(r))
                        {
                            if (Horz && crtemp.Bounds.Left == r.Left)
                            {
                                crtemp.Bounds.X = crtemp.Bounds.X + r.Width;
                                crtemp.Bounds.Width = crtemp.Bounds.Width - r.Width;
                            }
                            else if (!Horz && crtemp.Bounds.Top == r.Top)
                            {
                                crtemp.Bounds.Y = crtemp.Bounds.Y + r.Height;
                                crtemp.Bounds.Height = crtemp.Bounds.Height - r.Height;
                            }
                        }
                        else if (crtemp.Bounds.IntersectsWith(r))
                        {
                            // Example: existing rectangle 0..100 and new one from 60 with width
                            // 80. The overlap is 40, so the existing width drops to 60.
                            if (crtemp.Bounds.Left < r.Left)
                            {
                                int temp = crtemp.Bounds.Right - r.Left;
                                crtemp.Bounds.Width = crtemp.Bounds.Width - temp;
                            }
                            else if (crtemp.Bounds.Left > r.Left)
                            {
                                // Example: existing rectangle starting at 50, new one 0..80. The
                                // overlap is 30, so the existing rectangle moves to X=80 and loses
                                // 30 in width.
                                int temp = (r.Right - crtemp.Bounds.Left);
                                crtemp.Bounds.Width = crtemp.Bounds.Width - temp;
                                crtemp.Bounds.X = crtemp.Bounds.X + temp;
                            }                        
                        }
                    }
                }

                // The rectangle is added before fitting, so a false result from Fit still leaves
                // it in the band, possibly with changed bounds.
                cr.Bounds = r;
                CtrlRects.Add(cr);
                _z2 = Math.Max(_z2, Far(cr.Bounds));
                CtrlRects.Sort();

                return _order == BandOrder.TabsLocked || Fit();
            }
            return false;
        }

        /// <summary>
        /// Same admission path as TryToAdd without any fitting. A full-length rectangle joins only
        /// when its near edge equals Z1. A TabsLocked band skips the span check.
        /// </summary>
        public bool TryToAddTabLocked(CtrlRect cr)
        {
            if (CtrlRects.Count == 0)
            {
                _order = cr.BandOrder;
                CtrlRects.Add(cr);
                _z1 = Near(cr.Bounds);
                _z2 = Far(cr.Bounds);
                return true;
            }
            if (Capacity == (Horz ? cr.Bounds.Width : cr.Bounds.Height))
            {
                if(Near(cr.Bounds) != _z1)
                    return false;
            }
            if (_order == BandOrder.TabsLocked || (Near(cr.Bounds) >= _z1 && (_z2 == _z1 || Near(cr.Bounds) < _z2)))
            {
                // Controls listed in a layoutable parent's Band1Controls may join only a band
                // whose existing controls are all in that list.
                if (cr.Control != null && cr.Control.Parent != null && cr.Control.Parent is ILayoutable)
                {
                    ILayoutable layoutableParent = (cr.Control.Parent as ILayoutable);
                    if (layoutableParent.Band1Controls.Contains(cr.Control))
                    {
                        foreach (var ctr in CtrlRects)
                        {
                            if (!layoutableParent.Band1Controls.Contains(ctr.Control))
                            {
                                return false;
                            }
                        }
                    }
                }

                Rectangle r = cr.Bounds;
                r = SetNear(r);

                cr.Bounds = r;
                CtrlRects.Add(cr);
                _z2 = Math.Max(_z2, Far(cr.Bounds));
                CtrlRects.Sort();

                return true;
            }
            return false;
        }

        public void UpdateCapacity(Size s)
        {
            if (Horz)
            {
                _capacity = s.Width;
            }
            else
            {
                _capacity = s.Height;
            }
        }

        /// <summary>
        /// Math.Round defaults to rounding halves to even. Example: 3 × 0.5 gives 2, 5 × 0.5 gives
        /// 2, and 300 × 0.5 gives 150. A result of 0 is raised to 1, so every control keeps at
        /// least one pixel.
        /// </summary>
        internal static int GetNewSize(int capacity, float ratio)
        {
            int res = (int)(Math.Round(capacity * ratio));
            if (res == 0)
            {
                res = 1;
            }
            return res;
        }

        private bool CanFit(CtrlRect cr)
        {
            int temp = 0;
            foreach (CtrlRect src in CtrlRects)
            {
                if (Horz)
                {
                    temp += src.Bounds.Width;
                }
                else
                {
                    temp += src.Bounds.Height;
                }
            }

            if (Horz)
            {
                temp += cr.Bounds.Width;
            }
            else
            {
                temp += cr.Bounds.Height;
            }

            return temp <= _capacity;
        }

        /// <summary>
        /// Free room before the rectangle at index: its left edge minus the widths of all
        /// predecessors, floored at 0. Example: Left 120 with predecessors of width 50 and 40 gives
        /// 30. It reads widths and X only, so it serves horizontal bands.
        /// </summary>
        private int CanMoveToLeft(int index)
        {
            CtrlRect cr = CtrlRects[index];
            int temp0 = cr.Bounds.Left;
            for (int i = 0; i < index; i++)
            {
                cr = CtrlRects[i];
                temp0 -= cr.Bounds.Width;
            }
            return Math.Max(0, temp0);
        }

        /// <summary>
        /// Free room after the rectangle: capacity minus its right edge minus the widths of all
        /// followers, floored at 0.
        /// </summary>
        private int CanMoveToRight(int index)
        {
            CtrlRect cr = CtrlRects[index];
            int temp0 = _capacity - cr.Bounds.Right;
            for (int i = index + 1; i < CtrlRects.Count; i++)
            {
                cr = CtrlRects[i];
                temp0 -= cr.Bounds.Width;
            }
            return Math.Max(0, temp0);
        }

        /// <summary>
        /// Far cross-axis edge: the bottom for horizontal bands, the right for vertical ones.
        /// </summary>
        private int Far(Rectangle bounds)
        {
            if (Horz)
            {
                return bounds.Bottom;
            }
            return bounds.Right;
        }

        /// <summary>
        /// Horizontal bands walk the sorted rectangles. When one starts before the previous end,
        /// the overlap is made up by pushing predecessors left and it and its followers right.
        /// Otherwise the last rectangle is clamped by FitLast. Vertical TabsHidden bands stack from
        /// 0 downward; other vertical bands pack upward from the far end.
        /// </summary>
        private bool Fit()
        {
            if (Horz)
            {
                FlowDirection direction = RetrieveMoveDirection();

                int f = 0;
                for (int i = 0; i < CtrlRects.Count; i++)
                {
                    Rectangle r = CtrlRects[i].Bounds;
                    int delta = Math.Max(0, f - r.Left);

                    if (delta > 0)
                    {
                        int mtl = CanMoveToLeft(i);
                        int mtr = CanMoveToRight(i);
                        // The overlap must be strictly less than the combined free room on both
                        // sides, otherwise fitting fails.
                        if (delta < mtl + mtr)
                        {
                            // By default predecessors move left first and only the remainder goes
                            // right; a LeftToRight direction reverses that preference.
                            if (direction == FlowDirection.RightToLeft)
                            {
                                int shift = Math.Min(mtl, delta);
                                ShiftLeft(i, shift);
                                ShiftRight(i, delta - shift);
                            }
                            else
                            {
                                int shift = Math.Min(mtr, delta);
                                ShiftRight(i, shift);
                                ShiftLeft(i, delta - shift);
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (i == CtrlRects.Count - 1)
                    {
                        if (!FitLast())
                        {
                            return false;
                        }
                    }
                    // r was copied before the shifts, so the next overlap is measured against this
                    // rectangle's pre-shift right edge.
                    f = r.Right;
                }
            }
            else
            {
                //TabsHidden and TabLocked
                if (_order == BandOrder.TabsHidden)
                {
                    int f = 0;
                    for (int i = 0; i < CtrlRects.Count; i++)
                    {
                        // The test sees only the running end of the rectangles already placed,
                        // before the next one is placed.
                        if (f > _capacity)
                        {
                            return false;
                        }
                        CtrlRect cr = CtrlRects[i];
                        cr.Bounds.Y = f;
                        f += cr.Bounds.Height;
                    }
                }
                else
                {
                    // Example: capacity 100 and a last rectangle at Y=80 with height 40 move to
                    // Y=60, which makes the limit for the one above it 60. Fitting fails once any
                    // top goes negative.
                    int f = _capacity;
                    for (int i = CtrlRects.Count - 1; i >= 0; i--)
                    {
                        CtrlRect cr = CtrlRects[i];
                        Rectangle r = cr.Bounds;
                        if (r.Bottom > f)
                        {
                            r.Y = f - r.Height;
                        }
                        f = r.Top;
                        if (f < 0)
                        {
                            return false;
                        }
                        cr.Bounds = r;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Pulls the last rectangle back inside the capacity, or to 0 when it is longer than the
        /// capacity. Example: capacity 200 and X=150 with width 100 give X=100. If it then overlaps
        /// its predecessor, a C1DockingTab fails. Any other control returns true without storing
        /// the clamped position.
        /// </summary>
        private bool FitLast()
        {
            if (CtrlRects.Count == 0)
            {
                return true;
            }
            CtrlRect cr = CtrlRects[CtrlRects.Count - 1];
            Rectangle r = cr.Bounds;
            if (Horz)
            {
                if (r.Right > _capacity)
                {
                    if (_capacity > r.Width)
                    {
                        r.X = _capacity - r.Width;
                    }
                    else
                    {
                        r.X = 0;
                    }
                }
            }
            else
            {
                if (r.Bottom > _capacity)
                {
                    if (_capacity > r.Height)
                    {
                        r.Y = _capacity - r.Height;
                    }
                    else
                    {
                        r.Y = 0;
                    }
                }
            }
            if (CtrlRects.Count > 1)
            {
                Rectangle r1 = CtrlRects[CtrlRects.Count - 2].Bounds;
                if ((Horz && r1.Right > r.Left) ||
                    (!Horz && r1.Bottom > r.Top))
                {
                    if (cr.Control is C1DockingTab)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else if (cr.Control is C1DockingTab)
            {
                if (Horz)
                {
                    r.X = 0;
                }
                else
                {
                    r.Y = 0;
                }
            }

            cr.Bounds = r;
            return true;
        }

        /// <summary>
        /// Returns size/full, or 0 when full is 0. When the parent is a CalviNixDock with
        /// KeepRatio, the control's stored ratio is divided by the sum of stored ratios over this
        /// band's controls instead, with 1 for any missing entry. Example: stored 1.5 and 0.5 plus
        /// one missing control sum to 3, so the first gets 0.5.
        /// </summary>
        internal float GetRatio(Control c, int size, int full)
        {
            if (full == 0)
            {
                return 0;
            }
            float ratio = (float)size / full;
            if (c != null && c.Parent is CalviNixDock)
            {
                CalviNixDock dock = c.Parent as CalviNixDock;
                if (dock.KeepRatio)
                {
                    float sum = 0;
                    foreach (CtrlRect r in CtrlRects)
                    {
                        if (dock.RatioHash.ContainsKey(r.Control))
                        {
                            sum += dock.RatioHash[r.Control];
                        }
                        else
                        {
                            sum += 1;
                        }
                    }
                    // A zero sum is replaced by 0.25 so the division stays finite.
                    if (sum == 0)
                    {
                        sum = 0.25f;
                    }
                    if (float.IsInfinity(sum))
                    {
                        return (float)size / full;
                    }
                    return (dock.RatioHash.ContainsKey(c) ? dock.RatioHash[c] : 1) / sum;
                }
            }
            return ratio;
        }

        /// <summary>
        /// Near cross-axis coordinate: Y for horizontal bands, X for vertical ones.
        /// </summary>
        private int Near(Rectangle bounds)
        {
            if (Horz)
            {
                return bounds.Y;
            }
            return bounds.X;
        }

        /// <summary>
        /// Switches to LeftToRight when any kept rectangle touches or overlaps the next one. Fit
        /// then resolves overlaps by moving later rectangles right first, which leaves the kept one
        /// in place where the room allows.
        /// </summary>
        private FlowDirection RetrieveMoveDirection()
        {
            FlowDirection direction = FlowDirection.RightToLeft;
            for (int i = 0; i < CtrlRects.Count; i++)
            {
                CtrlRect curentCtrlRect = CtrlRects[i];
                if (curentCtrlRect.KeepPosition && i <= CtrlRects.Count - 2)
                {
                    CtrlRect nextCtrlRect = CtrlRects[i + 1];
                    if (curentCtrlRect.Bounds.Right >= nextCtrlRect.Bounds.Left)
                    {
                        direction = FlowDirection.LeftToRight;
                    }
                }
            }
            return direction;
        }

        /// <summary>
        /// Snaps only the cross-axis coordinate to Z1 and leaves the main-axis position alone.
        /// </summary>
        private Rectangle SetNear(Rectangle bounds)
        {
            bounds.X = Horz ? bounds.X : _z1;
            bounds.Y = Horz ? _z1 : bounds.Y;
            return bounds;
        }

        /// <summary>
        /// Moves the predecessors of index left. The first is moved by value; each further one
        /// moves only by how far the rectangle before it still overlaps. The walk stops once
        /// nothing overlaps or the first rectangle is reached.
        /// </summary>
        private void ShiftLeft(int index, int value)
        {
            int s = value;
            for (int i = index - 1; i >= 0; --i)
            {
                if (s <= 0)
                {
                    break;
                }
                CtrlRect cr = CtrlRects[i];
                cr.Bounds.X -= s;

                if (i == 0)
                {
                    s = 0;
                }
                else
                {
                    s = Math.Max(CtrlRects[i - 1].Bounds.Right - cr.Bounds.Left, 0);
                }
            }
        }

        /// <summary>
        /// Like ShiftLeft, but it starts with the rectangle at index itself and cascades rightward
        /// through the overlap with each follower.
        /// </summary>
        private void ShiftRight(int index, int value)
        {
            int s = value;
            for (int i = index; i < CtrlRects.Count; ++i)
            {
                if (s <= 0)
                {
                    break;
                }
                CtrlRect cr = CtrlRects[i];
                cr.Bounds.X += s;

                if (i == CtrlRects.Count - 1)
                {
                    s = 0;
                }
                else
                {
                    Rectangle rr = CtrlRects[i + 1].Bounds;
                    s = Math.Max(cr.Bounds.Right - rr.Left, 0);
                }
            }
        }
    }
}
