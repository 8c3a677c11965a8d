/*
 * Places text labels beside their anchor points so that they overlap other labels, other anchors,
 * fixed rectangles and the bounds as little as possible. TextLabel holds an anchor, a size and a
 * Position, and derives its Rectangle from them. AutoLabelArrangement holds the user settings,
 * which Arranger copies in SetParameters. The caller builds an Arranger over the label array, sets
 * Bounds, FixedLabels and Points, calls SetParameters, then Arrange, and reads Labels afterwards.
 * Arrange runs either a greedy left-to-right pass that hides labels it cannot place cleanly, or a
 * simulated-annealing search. The conflict counters also add into each label's _energy, and the
 * search uses that value to pick which labels to move.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1ChartBase
{
    #region TextLabel
    internal class TextLabel : IComparable
    {
        /// <summary>
        /// Compares by anchor X only, so labels sharing an X compare equal whatever their Y;
        /// Array.Sort does not keep the input order of such labels.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            TextLabel tl = obj as TextLabel;
            if (this._pt.X < tl._pt.X)
            {
                return -1;
            }
            else if (this._pt.X > tl._pt.X)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Half the width and height, floored by the shift (a width of 41 gives 20). The Size
        /// setter keeps them in step; they centre the rectangle on the anchor and give the
        /// rectangle centre in Draw.
        /// </summary>
        int w2, h2;
        private PositionEnum _pos;
        /// <summary>
        /// Conflict score that Arranger's counters only ever add to. Fresh clones are zeroed before
        /// scoring, a value above zero marks the label for a random move in the next annealing
        /// step, and Draw outlines such labels in red.
        /// </summary>
        internal int _energy;
        internal object _tag;
        private bool _isHidden;

        public bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                _isHidden = value;
            }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        Point _pt = Point.Empty;
        Size _sz = Size.Empty;
        Rectangle _rect = Rectangle.Empty;
        internal bool _correct = true;
        /// <summary>
        /// Base gap between anchor and rectangle; the text constructor leaves it at this initial
        /// 10.
        /// </summary>
        internal int _offset = 10;

        private string _text;

        public TextLabel(Point pt, Size sz, int offset)
        {
            this._pt = pt;
            this.Size = sz;
            _offset = offset;
            // Lays out the rectangle for the enum's default Position. The Position setter ignores
            // an unchanged value, so this stays the layout until a different Position is assigned.
            SetPosition(_pos);
        }
        public TextLabel(Point pt, Size sz, string text)
        {
            this._pt = pt;
            this.Size = sz;
            _text = text;
            SetPosition(_pos);
        }

        public Point Point
        {
            get
            {
                return _pt;
            }
            // Only stores the anchor. Rectangle stays where it was until Position changes to a
            // different value.
            set
            {
                _pt = value;
            }
        }

        public Size Size
        {
            get
            {
                return _sz;
            }
            set
            {
                _sz = value;
                w2 = _sz.Width >> 1;
                h2 = _sz.Height >> 1;
            }
        }

        public Rectangle Rectangle
        {
            get
            {
                return _rect;
            }
            set
            {
                _rect = value;
            }
        }

        public PositionEnum Position
        {
            get
            {
                return _pos;
            }
            // The rectangle is recomputed only when the value differs, so reassigning the current
            // position after moving Point does not move Rectangle.
            set
            {
                if (_pos != value)
                {
                    _pos = value;
                    SetPosition(_pos);
                }
            }
        }
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        /// <summary>
        /// Draws a 4-pixel circle at the anchor and the label outline, in red when _energy is above
        /// zero. It also draws a leader line from the anchor to the rectangle centre; the red pen
        /// is created and disposed on each call.
        /// </summary>
        public void Draw(Graphics g)
        {
            g.DrawEllipse(SystemPens.ControlText, _pt.X - 2, _pt.Y - 2, 4, 4);
            if (_energy > 0)
            {
                Pen p = new Pen(Color.Red);
                g.DrawRectangle(p, _rect);
                p.Dispose();
            }
            else
            {
                g.DrawRectangle(SystemPens.ControlText, _rect);
            }
            g.DrawLine(SystemPens.ControlText, _pt.X, _pt.Y, _rect.X + w2, _rect.Y + h2);
        }
        /// <summary>
        /// Places the rectangle on the named side of the anchor, at half the offset or at the full
        /// offset. For example, an anchor (100,50), a 40x20 size and an offset of 10 give off=5:
        /// Top yields (80,25,40,20) and Right yields (105,40,40,20).
        /// </summary>
        private void SetPosition(PositionEnum pos)
        {
            int off = _offset >> 1;
            // Values of 8 and above are treated as the position 8 lower, laid out at the full
            // offset instead of half.
            if ((int)pos >= 8)
            {
                off = _offset;
                pos = (PositionEnum)((int)pos - 8);
            }
            switch (pos)
            {
                case PositionEnum.Top:
                    _rect = new Rectangle(_pt.X - w2, _pt.Y - _sz.Height - off, _sz.Width, _sz.Height);
                    break;
                case PositionEnum.Right:
                    _rect = new Rectangle(_pt.X + off, _pt.Y - h2, _sz.Width, _sz.Height);
                    break;
                case PositionEnum.Bottom:
                    _rect = new Rectangle(_pt.X - w2, _pt.Y + off, _sz.Width, _sz.Height);
                    break;
                case PositionEnum.Left:
                    _rect = new Rectangle(_pt.X - _sz.Width - off, _pt.Y - h2, _sz.Width, _sz.Height);
                    break;

                case PositionEnum.TopRight:
                    _rect = new Rectangle(_pt.X + off, _pt.Y - _sz.Height - off, _sz.Width, _sz.Height);
                    break;
                case PositionEnum.BottomRight:
                    _rect = new Rectangle(_pt.X + off, _pt.Y + off, _sz.Width, _sz.Height);
                    break;
                case PositionEnum.BottomLeft:
                    _rect = new Rectangle(_pt.X - _sz.Width - off, _pt.Y + off, _sz.Width, _sz.Height);
                    break;
                case PositionEnum.TopLeft:
                    _rect = new Rectangle(_pt.X - _sz.Width - off, _pt.Y - _sz.Height - off, _sz.Width, _sz.Height);
                    break;
                // None leaves the previous rectangle untouched.
                case PositionEnum.None:
                    break;
            }
        }
        /// <summary>
        /// Symmetric overlap test; Rectangle.IntersectsWith uses strict comparisons, so rectangles
        /// that only share an edge do not count.
        /// </summary>
        public bool IntersectRect(TextLabel tl)
        {
            return tl.Rectangle.IntersectsWith(this.Rectangle);
        }
        /// <summary>
        /// True when either label's rectangle contains the other label's anchor, so the test is
        /// symmetric.
        /// </summary>
        public bool IntersectPoint(TextLabel tl)
        {
            return tl.Rectangle.Contains(Point) || this.Rectangle.Contains(tl.Point);
        }

        /// <summary>
        /// Finds where the line from the anchor to the rectangle centre crosses the rectangle's
        /// edge. It extends that line to x=Left, x=Right, y=Top and y=Bottom, keeps the crossings
        /// that lie within the rectangle, and returns the one nearest the anchor. For example, a
        /// rectangle (0,0,40,20) and an anchor (60,30) give the slope 0.5 and the crossings (0,0),
        /// (40,20), (0,0) and (40,20); (40,20) is nearest, at a squared distance of 500.
        /// </summary>
        internal Point GetBorderPoint()
        {
            // The centre is computed with integer division before it is converted to float.
            PointF ptc = new PointF((_rect.Left + _rect.Right) / 2, (_rect.Top + _rect.Bottom) / 2);
            PointF pt = _pt;

            PointF[] pts = new PointF[4];
            float dx = ptc.X - pt.X;
            float dy = ptc.Y - pt.Y;
            float k = dy / dx;
            float x, y;


            pts[0].X = _rect.Left;
            pts[0].Y = k * (pts[0].X - ptc.X) + ptc.Y;

            pts[1].X = _rect.Right;
            pts[1].Y = k * (pts[1].X - ptc.X) + ptc.Y;

            // The reciprocal slope serves the horizontal edges. When dy is 0, k is 0 and its
            // reciprocal is infinity, so the top and bottom crossings land at infinity and fall
            // outside rc.
            k = 1 / k;
            pts[2].Y = _rect.Top;
            pts[2].X = k * (pts[2].Y - ptc.Y) + ptc.X;

            pts[3].Y = _rect.Bottom;
            pts[3].X = k * (pts[3].Y - ptc.Y) + ptc.X;

            float mind = float.MaxValue;
            int ind = 0;
            RectangleF rc = _rect;
            // A 2-pixel margin, so that crossings lying on an edge still pass Contains despite
            // float rounding.
            rc.Inflate(2, 2);


            for (int i = 0; i < 4; i++)
            {
                if (rc.Contains(pts[i]))
                {
                    x = pt.X - pts[i].X;
                    y = pt.Y - pts[i].Y;
                    dx = x * x + y * y;
                    if (dx < mind)
                    {
                        mind = dx;
                        ind = i;
                    }
                }
            }

            // If no crossing passed the test, ind is still 0 and the left-edge crossing is
            // returned.
            return Point.Round(pts[ind]);
        }
    }
    #endregion

    #region Arrangement
    /// <summary>
    /// Settings object whose fields Arranger.SetParameters copies directly; the attributes hide it
    /// from the property browser and from code completion.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class AutoLabelArrangement 
    {
        internal AutoLabelArrangementOptions _options;
        internal int _max_iterations = 500;
        internal int _offset = 10;
        internal AutoLabelArrangementMethodEnum _method;

        /// <summary>
        /// Hook that the MaxIterations and Offset setters call only when the value actually
        /// changes; it does nothing here.
        /// </summary>
        protected virtual void NotifyChanges()
        {
        }

        /// <summary>Gets or sets the maximum number of iterations.</summary>
        [
        C1Description("Gets or sets the maximum number of iterations.")
        ]
        [System.Xml.Serialization.XmlAttribute(), DefaultValue(500)]
        public int MaxIterations
        {
            get { return _max_iterations; }
            set
            {
                if (_max_iterations != value)
                {
                    _max_iterations = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>Gets or sets the maximum offset distance in pixels from an associated point.</summary>
        [
        C1Description("Gets or sets the maximum offset distance in pixels from an associated point.")
        ]
        [System.Xml.Serialization.XmlAttribute(), DefaultValue(10)]
        public int Offset
        {
            get { return _offset; }
            set
            {
                if (_offset != value)
                {
                    _offset = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// True only when the options are zero, MaxIterations is 500, Offset is 10 and the method
        /// is Decimation.
        /// </summary>
        internal bool IsDefault()
        {
            return
                (int)_options == 0 &&
                _max_iterations == 500 &&
                _offset == 10 &&
                _method == AutoLabelArrangementMethodEnum.Decimation;
        }
    }
    #endregion

    #region Arranger
    /// <summary>
    /// Arranges a shared array of TextLabel objects. Every conflict counter takes an optional array
    /// and falls back to _lbls when it is given null.
    /// </summary>
    internal class Arranger
    {
        #region members
        TextLabel[] _lbls;
        Rectangle _bounds = Rectangle.Empty;
        /// <summary>
        /// The fixed seed makes annealing runs on the same labels and settings repeat the same
        /// random choices.
        /// </summary>
        Random _rnd = new Random(42);
        PositionEnum[] _possiblePositions;
        bool _last_iteration;
        long _one_cycle_time;


        /// <summary>
        /// Weights: a label rectangle covering another anchor costs 8, two overlapping label
        /// rectangles cost 2, and a hidden label costs 0 in the annealing energy.
        /// </summary>
        int wPointConflict = 8;
        int wRectConflict = 2;
        int wHiding = 0;

        int _max_iterations = 500;
        /// <summary>
        /// Number of consecutive rejected annealing steps after which the search stops.
        /// </summary>
        int _num_idle_cycles = 10;
        int _offset = 10;
        /// <summary>
        /// Other occupied rectangles that labels should avoid; both methods score overlaps with
        /// them.
        /// </summary>
        Rectangle[] _fixed;

        /// <summary>
        /// Extra points that label rectangles should not cover; only the decimation scoring reads
        /// them.
        /// </summary>
        Point[] _points;

        AutoLabelArrangementOptions _options;


        /// <summary>
        /// Lowest-energy state seen before a worse move was accepted, together with its energy,
        /// used to restore the result at the end of annealing.
        /// </summary>
        TextLabel[] _lbls_best;
        int _energy_min;
        AutoLabelArrangementMethodEnum _method;
        #endregion

        /// <summary>
        /// Copies the options, iteration limit, method and offset; call it before Arrange, since
        /// the other fields keep their initial values otherwise.
        /// </summary>
        public void SetParameters(AutoLabelArrangement arr)
        {
            this._options = arr._options;
            this._max_iterations = arr._max_iterations;
            _method = arr._method;
            _offset = arr._offset;
        }


        /// <summary>
        /// Annealing replaces this with new arrays of new TextLabel objects, so read it after
        /// Arrange rather than keeping the original references.
        /// </summary>
        public TextLabel[] Labels
        {
            get
            {
                return _lbls;
            }
        }

        public Rectangle[] FixedLabels
        {
            get
            {
                return _fixed;
            }
            set
            {
                _fixed = value;
            }
        }

        public Point[] Points
        {
            get
            {
                return _points;
            }
            set
            {
                _points = value;
            }
        }


        public Arranger(TextLabel[] lbls)
        {
            // Keeps the caller's array itself, so decimation's in-place sort and hiding change
            // that array.
            _lbls = lbls;
        }
        public void DrawLabels(Graphics g)
        {
            foreach (TextLabel tl in this._lbls)
            {
                tl.Draw(g);
            }
        }

        /// <summary>
        /// Sum of the four weighted conflict counts. Reading it also adds to every involved label's
        /// _energy.
        /// </summary>
        public int Energy
        {
            get
            {
                return GetRectConflicts() + GetPointConflicts() + GetBoundsConflicts() + GetFixedConflicts();
            }
        }

        private int GetEnergy(TextLabel[] lbls)
        {
            return GetRectConflicts(lbls) + GetPointConflicts(lbls) + GetBoundsConflicts(lbls) + GetFixedConflicts(lbls);
        }

        public Rectangle Bounds
        {
            get
            {
                return _bounds;
            }
            set
            {
                _bounds = value;
            }
        }

        private int GetRectConflicts()
        {
            return GetRectConflicts(null);
        }

        /// <summary>
        /// Visits ordered pairs, so each overlapping pair counts twice. For example, two visible
        /// overlapping labels give c=2, a return of 4, and an _energy increase of 2 on each label.
        /// </summary>
        private int GetRectConflicts(TextLabel[] lbls)
        {
            if (lbls == null)
            {
                lbls = _lbls;
            }
            int c = 0;
            int n = lbls.Length;
            for (int i = 0; i < n; i++)
            {
                if (!lbls[i].IsHidden)
                {
                    for (int j = 0; j < n; j++)
                    {
                        if (i != j && !lbls[j].IsHidden)
                        {
                            if (lbls[j].IntersectRect(lbls[i]))
                            {
                                lbls[i]._energy++;
                                lbls[j]._energy++;
                                c++;
                            }
                        }
                    }
                }
                else
                {
                    // Each hidden label adds wHiding, which is 0, so hiding a label costs nothing
                    // here.
                    c += wHiding;
                }
            }

            return c * wRectConflict;
        }

        private int GetPointConflicts()
        {
            return GetPointConflicts(null);
        }
        /// <summary>
        /// For each visible label i, every other label j whose rectangle holds i's anchor, or whose
        /// anchor lies in i's rectangle, adds 8 to j's _energy and one count, which is weighted by
        /// 8 in the return value.
        /// </summary>
        private int GetPointConflicts(TextLabel[] lbls)
        {
            if (lbls == null)
            {
                lbls = _lbls;
            }
            int c = 0;
            int n = lbls.Length;

            for (int i = 0; i < n; i++)
            {
                if (!lbls[i].IsHidden)
                {
                    for (int j = 0; j < n; j++)
                    {
                        // Label j is counted even when it is hidden, as long as label i is
                        // visible.
                        if (i != j)
                        {
                            if (lbls[j].IntersectPoint(lbls[i]))
                            {
                                lbls[j]._energy += wPointConflict;
                                c++;
                            }
                        }
                    }
                }
            }
            return wPointConflict * c;

        }

        private int GetBoundsConflicts()
        {
            return GetBoundsConflicts(null);
        }

        /// <summary>
        /// Adds one per visible label whose rectangle is not wholly inside Bounds; an empty Bounds
        /// disables the check.
        /// </summary>
        private int GetBoundsConflicts(TextLabel[] lbls)
        {
            if (lbls == null)
            {
                lbls = _lbls;
            }

            int c = 0;


            if (!_bounds.IsEmpty)
            {
                int n = lbls.Length;

                for (int i = 0; i < n; i++)
                {
                    if (!lbls[i].IsHidden &&
                        !_bounds.Contains(lbls[i].Rectangle))
                    {
                        lbls[i]._energy++;
                        c++;
                    }
                }
            }
            return c;
        }

        private int GetFixedConflicts()
        {
            return GetFixedConflicts(null);
        }

        /// <summary>
        /// Adds one per pair of a visible label and a fixed rectangle that overlap; a null
        /// FixedLabels gives 0.
        /// </summary>
        private int GetFixedConflicts(TextLabel[] lbls)
        {
            if (lbls == null)
            {
                lbls = _lbls;
            }

            int c = 0;
            if (_fixed != null)
            {
                int n = lbls.Length;
                int m = _fixed.Length;
                for (int i = 0; i < n; i++)
                {
                    if (!lbls[i].IsHidden)
                    {
                        for (int j = 0; j < m; j++)
                        {
                            if (lbls[i].Rectangle.IntersectsWith(_fixed[j]))
                            {
                                lbls[i]._energy++;
                                c++;
                            }
                        }
                    }
                }
            }
            return c;
        }


        private int GetLabelConflicts(TextLabel[] lbls, int i)
        {
            int conflicts = 0;
            lbls[i]._energy = 0;

            int n = lbls.Length;
            for (int j = 0; j < n; j++)
            {
                if (i != j)
                {
                    if (lbls[i].IntersectPoint(lbls[j]))
                    {
                        lbls[i]._energy += 2;
                    }
                    if (lbls[j].IntersectRect(lbls[i]))
                    {
                        lbls[i]._energy++;
                        lbls[j]._energy++;
                        conflicts += 2;
                    }
                }
            }

            if (!_bounds.IsEmpty && !_bounds.Contains(lbls[i].Rectangle))
            {
                lbls[i]._energy++;
                conflicts++;
            }

            return conflicts;
        }


        /// <summary>
        /// Turns the option bits into the list of allowed positions, each side together with its
        /// full-offset variant.
        /// </summary>
        private PositionEnum[] GetPossibleValues()
        {
            // With no bits set apart from 0x100, all sixteen positions are allowed, starting with
            // Bottom.
            if ((_options & (AutoLabelArrangementOptions)(~0x100)) == 0)
            {
                PositionEnum[] pos = new PositionEnum[] {
							PositionEnum.Bottom,
							PositionEnum.BottomOffset,
							PositionEnum.BottomLeft,
							PositionEnum.BottomLeftOffset,
							PositionEnum.BottomRight,
							PositionEnum.BottomRightOffset,
							PositionEnum.Left,
							PositionEnum.LeftOffset,
							PositionEnum.Right,
							PositionEnum.RightOffset,
							PositionEnum.Top,
							PositionEnum.TopOffset,
							PositionEnum.TopLeft,
							PositionEnum.TopLeftOffset,
							PositionEnum.TopRight,
							PositionEnum.TopRightOffset
						};
                return pos;
            }
            ArrayList lst = new ArrayList();

            // Each bit adds one side. The order of the list decides ties in decimation, because
            // the earliest lowest-scoring position wins; bits outside these eight and 0x100
            // produce an empty list.
            if (((int)_options & 0x01) > 0)
            {
                lst.Add(PositionEnum.Top);
                lst.Add(PositionEnum.TopOffset);
            }
            if (((int)_options & 0x02) > 0)
            {
                lst.Add(PositionEnum.Left);
                lst.Add(PositionEnum.LeftOffset);
            }
            if (((int)_options & 0x08) > 0)
            {
                lst.Add(PositionEnum.Right);
                lst.Add(PositionEnum.RightOffset);
            }
            if (((int)_options & 0x04) > 0)
            {
                lst.Add(PositionEnum.Bottom);
                lst.Add(PositionEnum.BottomOffset);
            }
            if (((int)_options & 0x40) > 0)
            {
                lst.Add(PositionEnum.BottomLeft);
                lst.Add(PositionEnum.BottomLeftOffset);
            }
            if (((int)_options & 0x20) > 0)
            {
                lst.Add(PositionEnum.BottomRight);
                lst.Add(PositionEnum.BottomRightOffset);
            }
            if (((int)_options & 0x80) > 0)
            {
                lst.Add(PositionEnum.TopLeft);
                lst.Add(PositionEnum.TopLeftOffset);
            }
            if (((int)_options & 0x10) > 0)
            {
                lst.Add(PositionEnum.TopRight);
                lst.Add(PositionEnum.TopRightOffset);
            }

            PositionEnum[] pe = new PositionEnum[lst.Count];
            lst.CopyTo(pe);
            return pe;
        }
        /// <summary>
        /// Runs one annealing step on a copy of the labels: labels that conflicted last time get
        /// random positions, the copy is scored, and it is accepted or rejected. en holds the
        /// current energy and is updated only on acceptance. The return value is the energy change,
        /// whether the copy was accepted or not.
        /// </summary>
        private int DoIteration(double t, ref int en, bool canHide)
        {
            int nl = _lbls.Length;
            TextLabel[] lbls_new = new TextLabel[nl];
            for (int i = 0; i < nl; i++)
            {
                lbls_new[i] = new TextLabel(_lbls[i].Point, _lbls[i].Size, _offset);
                lbls_new[i].Position = _lbls[i].Position;
                lbls_new[i]._energy = _lbls[i]._energy;
                lbls_new[i]._tag = _lbls[i]._tag;
                // The clone's rectangle was laid out with the arranger's offset; copying the
                // label's own offset here makes later Position changes on the clone use that
                // offset instead.
                lbls_new[i]._offset = _lbls[i]._offset;
                lbls_new[i].Text = _lbls[i].Text;
            }

            for (int i = 0; i < nl; i++)
            {
                // Only labels whose _energy is still above zero from the last accepted scoring, or
                // from the initial Energy call, are moved.
                if (lbls_new[i]._energy > 0)
                {

                    lbls_new[i].Position = _possiblePositions[_rnd.Next(_possiblePositions.Length)];
                }
            }
            // The counters only add, so the clones are zeroed before scoring; afterwards _energy
            // reflects this candidate alone.
            for (int i = 0; i < nl; i++)
            {
                lbls_new[i]._energy = 0;
            }

            int en1 = GetEnergy(lbls_new);

            if (en1 <= en)
            {
                _lbls = lbls_new;
                _last_iteration = true;
            }
            else
            {
                // A worse candidate is accepted with probability exp(-dE/t), or one third while t
                // is 0. For example, en=10, en1=14 and t=4 give exp(-1), about 0.37.
                double p = t == 0 ? 0.333333 : Math.Exp(-(en1 - en) / t);

                if (_rnd.NextDouble() < p)
                {
                    // Before a worse state replaces the current one, the current state is kept as
                    // the best if its energy is below any best recorded so far.
                    if (this._lbls_best == null || en < _energy_min)
                    {
                        _lbls_best = _lbls;
                        _energy_min = en;
                    }
                    _lbls = lbls_new;
                    _last_iteration = true;

                }
                else
                {
                    _last_iteration = false;
                }
            }

            int d = en1 - en;
            if (_last_iteration)
            {
                en = en1;
            }

            return d;
        }

        /// <summary>
        /// Simulated annealing that returns the number of iterations run. The first 50 steps run at
        /// t=0 and collect the positive energy rises. Then t is set from those rises and multiplied
        /// by 0.9 after each step. The search stops at zero energy, after 10 consecutive
        /// rejections, or at MaxIterations.
        /// </summary>
        int ArrangeStohastic()
        {
            ArrayList l = new ArrayList();
            double t = 0;
            int numCyclesAttepted = 0;
            _energy_min = int.MaxValue;
            int i;
            // Scoring the starting layout also marks the labels that conflict, which are the ones
            // the first step moves.
            int en = Energy;
            _possiblePositions = GetPossibleValues();
            long stime = DateTime.Now.Ticks;


            for (i = 0; i < _max_iterations; i++)
            {
                if (i < 50)
                {
                    int a = DoIteration(t, ref en, false);
                    if (a > 0)
                    {
                        l.Add(a);
                    }
                    if (i == 10)
                    {
                        // Average time of one of the first ten steps, in 100-nanosecond ticks;
                        // GetInfo reports it.
                        _one_cycle_time = (DateTime.Now.Ticks - stime) / 10;
                    }
                }
                else
                {
                    if (t == 0)
                    {
                        foreach (int dE in l)
                        {
                            // t becomes the mean rise divided by ln 3, so that a mean rise is
                            // later accepted with probability exp(-ln 3)=1/3, matching the
                            // warm-up. For example, rises {4,8} give t≈5.46, and after ten cooling
                            // steps t≈1.90.
                            t += dE;
                        }
                        t /= (l.Count * Math.Log(3));
                    }
                    DoIteration(t, ref en, true);

                    if (_last_iteration)
                    {
                        numCyclesAttepted = 0;
                    }
                    else
                    {
                        numCyclesAttepted++;
                        if (numCyclesAttepted >= _num_idle_cycles)
                        {
                            break;
                        }
                    }
                    t *= 0.9;
                }
                if (en == 0)
                {
                    break;
                }
            }
            // If no worse move was ever accepted, _energy_min stays int.MaxValue and the final
            // layout is kept; otherwise the better snapshot wins.
            if (en > _energy_min)
            {
                _lbls = _lbls_best;
            }
            return i;
        }

        /// <summary>
        /// Greedy pass. Labels are sorted by anchor X, and each one tries every allowed position,
        /// scored only against the labels before it. A position scoring 0 is kept; otherwise the
        /// label is hidden, left at the last position it tried. An empty position list therefore
        /// hides every label.
        /// </summary>
        void ArrangeWithDecimation()
        {
            _possiblePositions = GetPossibleValues();

            int n = _possiblePositions.Length;
            Array.Sort(_lbls);
            for (int i = 0; i < _lbls.Length; i++)
            {
                int min_conf = int.MaxValue;
                int pos = 0;
                for (int j = 0; j < n; j++)
                {
                    _lbls[i].Position = _possiblePositions[j];
                    int e = GetLabelConflictsInc(_lbls, i);
                    // The strict comparison keeps the earliest position among equal scores.
                    if (e < min_conf)
                    {
                        min_conf = e;
                        pos = j;
                    }
                }
                if (min_conf == 0)
                {
                    _lbls[i].Position = _possiblePositions[pos];
                    // get best position with minimum conflict
                }
                else
                {
                    _lbls[i].IsHidden = true;
                }
            }

        }

        /// <summary>
        /// Scores label il at its current position. Each earlier label's anchor inside it costs 8,
        /// each overlap with an earlier visible label costs 2, and leaving Bounds, each fixed
        /// rectangle hit and each extra point covered cost 1. For example, overlapping one earlier
        /// visible label and crossing the bounds scores 3.
        /// </summary>
        int GetLabelConflictsInc(TextLabel[] lbls, int il)
        {
            int n = 0;
            TextLabel tl1 = lbls[il];
            for (int i = 0; i < il; i++)
            {
                // The anchors of earlier hidden labels still count, because only the rectangle
                // test checks IsHidden.
                if (tl1.IntersectPoint(lbls[i]))
                {
                    n += wPointConflict;
                }
                if (!lbls[i].IsHidden && tl1.IntersectRect(lbls[i]))
                {
                    n += wRectConflict;
                }
            }

            if (!_bounds.IsEmpty && !_bounds.Contains(tl1.Rectangle))
            {
                n += 1;
            }

            if (_fixed != null)
            {
                int fl = _fixed.Length;
                for (int k = 0; k < fl; k++)
                {
                    if (tl1.Rectangle.IntersectsWith(_fixed[k]))
                    {
                        n++;
                    }

                }
            }

            if (_points != null)
            {
                int pl = _points.Length;
                for (int k = 0; k < pl; k++)
                {
                    if (tl1.Rectangle.Contains(_points[k]))
                    {
                        n++;
                    }

                }
            }
            return n;
        }

        /// <summary>
        /// Methods other than these two leave the labels unchanged.
        /// </summary>
        public void Arrange()
        {
            switch (_method)
            {
                case AutoLabelArrangementMethodEnum.FindingOptimum:
                    ArrangeStohastic();
                    break;
                case AutoLabelArrangementMethodEnum.Decimation:
                    ArrangeWithDecimation();
                    break;

            }
        }

        /// <summary>
        /// Reading Energy and the individual counters also adds to the labels' _energy values.
        /// </summary>
        public string[] GetInfo()
        {
            return new string[]{
								   string.Format("Total energy = {0}", Energy),
								   string.Format("Rect conflicts = {0}", GetRectConflicts()),
								   string.Format("Point conflicts= {0}", GetPointConflicts()),
								   string.Format("Bound conflicts = {0}", GetBoundsConflicts()),
								   string.Format("Last Iteration = {0}", _last_iteration),
								   string.Format("Cycle time = {0}", _one_cycle_time)
							   };
        }
        /// <summary>
        /// Uses an unseeded Random, so anchors differ between calls. They are drawn inside rect,
        /// excluding its right and bottom edges, and every label gets the same size and an offset
        /// of 10.
        /// </summary>
        public static TextLabel[] CreateRandomLabels(int nl, Rectangle rect, Size sz)
        {
            Random rnd = new Random();
            TextLabel[] lbls = new TextLabel[nl];
            for (int i = 0; i < nl; i++)
            {
                Point p = new Point(rnd.Next(rect.Left, rect.Right), rnd.Next(rect.Top, rect.Bottom));
                lbls[i] = new TextLabel(p, sz, 10);
            }
            return lbls;
        }
    }
    #endregion
}
