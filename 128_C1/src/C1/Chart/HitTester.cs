/*
 * Models the screen regions of drawn chart elements so that a point can be matched to the nearest
 * one. Each area type answers Contains and Distance: a rectangle, circle, polyline, pie or donut
 * slice, or funnel segment. Distance is zero inside the shape and the gap to its outline
 * otherwise, and rectangle and circle areas treat a NaN coordinate as measuring along the other
 * axis only. HitTester stores areas in lists keyed by series index and tags untagged ones with a
 * DataPoint. A query scans series from last to first and areas from last added to first, keeps the
 * smallest distance and stops at zero, and polyline areas count only when testLines is set.
 */
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
namespace C1.Chart
{
    /// <summary>
    /// Defines an interface for hit test area.
    /// </summary>
    internal interface IHitArea
    {
        /// <summary>
        /// Whether the point lies in the shape. HitTester's own searches use only Distance.
        /// </summary>
        bool Contains(_Point pt);
        /// <summary>
        /// Zero inside the shape and positive outside. HitTester never picks an area that returns
        /// NaN, because NaN fails every comparison.
        /// </summary>
        double Distance(_Point pt);
        /// <summary>
        /// Payload returned with a hit. HitTester.Add fills it with a DataPoint when it is null.
        /// </summary>
        object Tag { get; set; }
    }

    [DoNotObfuscateType]
    internal class RectArea : IHitArea
    {
        private _Rect _rect;

        public RectArea(_Rect rect)
        { 
            _rect = rect; 
        }

        public _Rect Rect
        {
            get { return _rect; }
        }

        public object Tag { get; set; }

        public bool Contains(_Point pt)
        {
            var rc = _rect;
            // Edges count as inside, so a point on the border is both contained and at distance
            // zero.
            return pt.X >= rc.Left && pt.X <= rc.Right && pt.Y >= rc.Top && pt.Y <= rc.Bottom;
        }

        private double PointDistance(_Point pt1, _Point pt2, MeasureOption option)
        {
            var dx = (pt2.X - pt1.X);
            var dy = (pt2.Y - pt1.Y);

            if (option == MeasureOption.X)
            {// x only
                return Math.Abs(dx);
            }
            else if (option == MeasureOption.Y)
            {// y only
                return Math.Abs(dy);
            }
            else
            {// both x, y.
                return Math.Sqrt(dx * dx + dy * dy);
            }
        }

        public double Distance(_Point pt)
        {
            var option = MeasureOption.XY;
            // A NaN coordinate means that axis is ignored. Since every comparison with NaN is
            // false, such a point skips the corner cases and reaches an edge case, which gives the
            // gap on the remaining axis, or 0 within the rect's span there.
            if (double.IsNaN(pt.X))
                option = MeasureOption.Y;
            else if (double.IsNaN(pt.Y))
                option = MeasureOption.X;
            var rc = _rect;
            // Off a corner, the distance is to that corner: for a rect from (0,0) to (10,10), the
            // point (13,14) is sqrt(9 + 16) = 5 away. Beside an edge, it is the straight gap to
            // that edge.
            if (pt.X < rc.Left)
            {
                if (pt.Y < rc.Top)
                    return PointDistance(pt, new _Point(rc.Left, rc.Top), option);
                else if (pt.Y > rc.Bottom)
                    return PointDistance(pt, new _Point(rc.Left, rc.Bottom), option);
                else
                {
                    if (option == MeasureOption.Y)
                        return 0;
                    return rc.Left - pt.X;
                }
            }
            else if (pt.X > rc.Right)
            {
                if (pt.Y < rc.Top)
                    return PointDistance(pt, new _Point(rc.Right, rc.Top), option);
                else if (pt.Y > rc.Bottom)
                    return PointDistance(pt, new _Point(rc.Right, rc.Bottom), option);
                else
                {
                    if (option == MeasureOption.Y)
                        return 0;
                    return pt.X - rc.Right;
                }
            }
            else
            {
                if (option == MeasureOption.X)
                    return 0;
                if (pt.Y < rc.Top)
                    return rc.Top - pt.Y;
                else if (pt.Y > rc.Bottom)
                    return pt.Y - rc.Bottom;
                else
                    return 0;
            }
        }
    }

    [DoNotObfuscateType]
    internal class CircleArea : IHitArea
    {
        float _cx, _cy, _rad;

        public CircleArea(_Point center, double radius)
        {
            _cx = (float)center.X;
            _cy = (float)center.Y;
            _rad = (float)radius;
        }

        public object Tag { get; set; }
        
        private _Point Center
        {
            get { return new _Point(_cx, _cy); }
        }

        public bool Contains(_Point pt)
        {
            var pdx = _cx - pt.X;
            var pdy = _cy - pt.Y;
            // A point exactly on the rim counts as inside, while a NaN coordinate makes the test
            // false.
            return pdx * pdx + pdy * pdy <= (_rad * _rad);
        }

        public double Distance(_Point pt)
        {
            // A NaN coordinate adds no offset, so only the other axis is measured.
            var pdx = double.IsNaN(pt.X)? 0: _cx - pt.X;
            var pdy = double.IsNaN(pt.Y) ? 0 : _cy - pt.Y;
            var d = pdx * pdx + pdy * pdy;
            if (d <= _rad * _rad)
                return 0;
            // This is the gap to the rim: centre (0,0), radius 3 and point (3,4) give 5 - 3 = 2.
            return Math.Sqrt(d) - _rad;
        }
    }

    [DoNotObfuscateType]
    internal class LinesArea : IHitArea
    {
        private List<double> _x;
        private List<double> _y;

        public LinesArea(List<double> x, List<double> y)
        {
            _x = x;
            _y = y;
        }

        public object Tag { get; set; }

        public bool Contains(_Point pt)
        {
            // A polyline has no interior, so it can be found only through Distance.
            return false;
        }

        public double Distance(_Point pt)
        {
            double minDist = double.NaN;
            // Get min distance between pt and all segments.
            for (int i = Math.Min(_x.Count, _y.Count) - 1, j = 0; j < i; j++)
            {
                double d = MathUtils.DistanceToSegement(pt.X, pt.Y, _x[j], _y[j], _x[j + 1], _y[j + 1]);
                if (double.IsNaN(minDist) || d < minDist)
                {
                    minDist = d;
                }
            }
            return minDist;
        }
    }

    internal class PieSegment : IHitArea
    {
        protected _Point _center;
        protected double _angle;
        protected double _sweep;
        protected double _radius;
        protected double _radius2;
        protected bool _isFull = false;

        public PieSegment(_Point center, double radius, double angle, double sweep)
        {
            _center = center;
            _radius = radius;
            // A sweep of a full turn or more marks the slice as full, so it matches every angle.
            if (sweep >= (Math.PI * 2))
                _isFull = true;
            // Both inputs are in radians. _sweep holds half the sweep in degrees and _angle the
            // direction of the slice's middle: a start of 0 with sweep π/2 gives _sweep 45 and
            // passes 45 to ClampAngle. The Angle and Sweep properties report these stored values,
            // not the inputs.
            _sweep = 0.5 * sweep * 180.0 / Math.PI;
            _angle = MathUtils.ClampAngle(angle * 180.0 / Math.PI + _sweep);
            _radius2 = radius * radius;
        }

        public virtual bool Contains(_Point pt)
        {
            var dx = pt.X - _center.X;
            var dy = pt.Y - _center.Y;
            var dp = dx * dx + dy * dy;
            // Within the radius, the point matches when its Atan2 direction from the centre lies
            // within half the sweep of the middle direction.
            if (dp <= _radius2)
            {
                var a = Math.Atan2(dy, dx) * 180.0 / Math.PI;
                // The difference is clamped once, so a slice spanning the clamp boundary
                // matches on both sides of it.
                var err = Math.Abs(MathUtils.ClampAngle(_angle - a));
                if (_isFull || (err <= _sweep))
                    return true;
            }
            return false;
        }

        public virtual double Distance(_Point pt)
        {
            if (Contains(pt))
                return 0;
            var dx = pt.X - _center.X;
            var dy = pt.Y - _center.Y;
            var d = dx * dx + dy * dy;
            var a = Math.Atan2(dy, dx) * 180.0 / Math.PI;
            var err = MathUtils.ClampAngle(_angle - a);
            // A point within the angular span but past the rim is measured to the arc. Any other
            // point is measured to the nearer of two straight edges, which run from the centre to
            // the rim at the middle direction plus and minus half the sweep.
            if (_isFull || (Math.Abs(err) <= _sweep))
                return Math.Sqrt(d) - _radius;

            var l = _angle * MathConstants.DegToRad;
            var w = _sweep * MathConstants.DegToRad;
            var p1 = _center;
            var p2 = new _Point(_center.X + Math.Cos(l - w) * _radius, _center.Y + Math.Sin(l - w) * _radius);
            var p3 = new _Point(_center.X + Math.Cos(l + w) * _radius, _center.Y + Math.Sin(l + w) * _radius);
            var d2 = MathUtils.DistanceToSegement(pt.X, pt.Y, p1.X, p1.Y, p2.X, p2.Y);
            var d3 = MathUtils.DistanceToSegement(pt.X, pt.Y, p1.X, p1.Y, p3.X, p3.Y);
            return Math.Min(d2, d3);
        }

        public _Point Center
        {
            get { return _center; }
        }

        public double Radius
        {
            get { return _radius; }
        }

        public double Angle
        {
            get { return _angle; }
        }

        public double Sweep
        {
            get { return _sweep; }
        }

        public object Tag { get; set; }
    }

    internal class DonutSegment : PieSegment
    {
        /// <summary>
        /// The square is kept so it can be compared with squared distances, as the base class does
        /// for the outer radius.
        /// </summary>
        double _iradius;
        double _iradius2;

        public DonutSegment(_Point center, double radius, double innerRadius, double angle, double sweep)
            : base(center, radius, angle, sweep)
        {
            _iradius = innerRadius;
            _iradius2 = innerRadius * innerRadius;
        }

        public override bool Contains(_Point pt)
        {
            var dx = pt.X - _center.X;
            var dy = pt.Y - _center.Y;
            var dp = dx * dx + dy * dy;
            // The point must lie in the ring, with both radii inclusive, and also within the
            // angular span.
            if (dp >= _iradius2 && dp <= _radius2)
            {
                var a = Math.Atan2(dy, dx) * 180.0 / Math.PI;
                // The difference is clamped once, as in the pie test.
                var err = MathUtils.ClampAngle(_angle - a);
                if (_isFull || (Math.Abs(err) <= _sweep))
                    return true;
            }
            return false;
        }

        public override double Distance(_Point pt)
        {
            if (Contains(pt))
                return 0;
            var dx = pt.X - _center.X;
            var dy = pt.Y - _center.Y;
            var d = dx * dx + dy * dy;
            var a = Math.Atan2(dy, dx) * 180.0 / Math.PI;
            var err = MathUtils.ClampAngle(_angle - a);
            // Within the span the gap is radial: to the outer rim when beyond it, or to the inner
            // rim when inside the hole. Otherwise the distance is to the nearer side edge, which
            // here runs from the inner radius to the outer one rather than from the centre.
            if (_isFull || (Math.Abs(err) <= _sweep))
            {
                var d2 = Math.Sqrt(d);
                if (d2 > _radius)
                    return d2 - _radius;
                else if (d2 < _iradius)
                    return _iradius - d2;
            }
            var l = _angle * MathConstants.DegToRad;
            var w = _sweep * MathConstants.DegToRad;
            var p1 = new _Point(_center.X + Math.Cos(l - w) * _iradius, _center.Y + Math.Sin(l - w) * _iradius);
            var p2 = new _Point(_center.X + Math.Cos(l - w) * _radius, _center.Y + Math.Sin(l - w) * _radius);
            var p3 = new _Point(_center.X + Math.Cos(l + w) * _iradius, _center.Y + Math.Sin(l + w) * _iradius);
            var p4 = new _Point(_center.X + Math.Cos(l + w) * _radius, _center.Y + Math.Sin(l + w) * _radius);

            var d2_s = MathUtils.DistanceToSegement(pt.X, pt.Y, p1.X, p1.Y, p2.X, p2.Y);
            var d3_s = MathUtils.DistanceToSegement(pt.X, pt.Y, p3.X, p3.Y, p4.X, p4.Y);
            return Math.Min(d2_s, d3_s);
        }

        public double InnerRadius
        {
            get { return _iradius; }
        }
    }

    internal class FunnelSegment : IHitArea
    {
        private _Point _center;
        private _Point _startPoint;
        private double _width;
        private double _height;
        private double _neckWidth;
        private double _neckHeight;
        private double _offsetX;
        private double _offsetY;

        /// <summary>
        /// startPoint is the corner of the bounding box with the smallest x and y. The shape
        /// narrows linearly from the full width at startPoint.Y to neckWidth over height -
        /// neckHeight units, then stays neckWidth wide and centred for the last neckHeight units.
        /// </summary>
        public FunnelSegment(_Point startPoint, double width, double height, double neckWidth, double neckHeight)
        {
            _startPoint = startPoint;
            _width = width;
            _height = height;
            _neckWidth = neckWidth;
            _neckHeight = neckHeight;
            _center = new _Point(_startPoint.X + width / 2, _startPoint.Y + height / 2);
            // These are the neck's inset from each side and the height of the slanted part. Width
            // 100, neck 40, height 80 and neck height 30 give 30 and 50.
            _offsetX = (width - neckWidth) / 2;
            _offsetY = height - neckHeight;
        }

        public object Tag
        {
            get;
            set;
        }
        public bool Contains(_Point pt)
        {
            var rc = _startPoint;
            var offsetX = _offsetX;
            var offsetY = _offsetY;
            if (pt.X >= rc.X && pt.X <= rc.X + _width && pt.Y >= rc.Y && pt.Y <= rc.Y + _height)
            {
                // Any column within the neck's width is inside at every height of the box.
                if (pt.X >= rc.X + offsetX && pt.X <= rc.X + _width - offsetX)
                {
                    return true;
                }
                else
                {
                    // Beside the neck and below the slanted part there is empty space.
                    if (pt.Y > rc.Y + offsetY)
                    {
                        return false;
                    }
                    else
                    {
                        if (pt.X < _center.X)
                        {
                            // Left of centre, a point is inside when its slope from the corner is
                            // below the edge's slope. With the numbers above the edge slope is 50
                            // / 30, so a point 15 across and 10 down (slope 0.67) is inside, and
                            // one 10 across and 40 down (slope 4) is not. The right side mirrors
                            // this from the opposite corner.
                            var inclineAngle = (pt.Y - rc.Y) / (pt.X - rc.X);
                            return inclineAngle < offsetY / offsetX;
                        }
                        else if (pt.X > _center.X)
                        {
                            var inclineAngle = (pt.Y - rc.Y) / (rc.X + _width - pt.X);
                            return inclineAngle < offsetY / offsetX;
                        }
                    }
                }
            }
            return false;
        }

        public double Distance(_Point pt)
        {
            if (Contains(pt))
                return 0;
            var rc = _startPoint;
            var width = _width;
            var height = _height;
            var offsetX = _offsetX;
            var offsetY = _offsetY;
            // Past the box in y, the distance is to its nearest corner or, within its width,
            // straight to the near edge.
            if (pt.Y < rc.Y)
            {
                if (pt.X < rc.X)
                {
                    return Math.Sqrt(Math.Pow(rc.X - pt.X, 2) + Math.Pow(rc.Y - pt.Y, 2));
                }
                else if (pt.X > rc.X + width)
                {
                    return Math.Sqrt(Math.Pow(pt.X - rc.X - width, 2) + Math.Pow(rc.Y - pt.Y, 2));
                }
                else
                {
                    return rc.Y - pt.Y;
                }
            }
            if (pt.Y > rc.Y + height)
            {
                if (pt.X < rc.X)
                {
                    return Math.Sqrt(Math.Pow(rc.X - pt.X, 2) + Math.Pow(pt.Y - rc.Y - height, 2));
                }
                else if (pt.X > rc.X + width)
                {
                    return Math.Sqrt(Math.Pow(pt.X - rc.X - width, 2) + Math.Pow(pt.Y - rc.Y - height, 2));
                }
                else
                {
                    return pt.Y - rc.Y - height;
                }
            }
            // Level with the neck, the gap is horizontal to the neck's side.
            if (pt.Y > rc.Y + offsetY)
            {
                if (pt.X < rc.X + offsetX)
                {
                    return rc.X + offsetX - pt.X;
                }
                else if (pt.X > rc.X + width - offsetX)
                {
                    return pt.X - rc.X - width + offsetX;
                }
            }
            else
            {
                // Level with the slanted part, the gap is approximated by the nearest of three
                // points on the slanted edge: its corner, its midpoint and its end at the neck.
                // With the numbers above, on the left these lie 0, 15 and 30 across at depths 0,
                // 25 and 50.
                if (pt.X < rc.X + offsetX)
                {
                    var d1 = Math.Sqrt(Math.Pow(rc.X - pt.X, 2) + Math.Pow(pt.Y - rc.Y, 2));
                    var d2 = Math.Sqrt(Math.Pow(pt.X - offsetX / 2 - rc.X, 2) + Math.Pow(pt.Y - offsetY / 2 - rc.Y, 2));
                    var d3 = Math.Sqrt(Math.Pow(pt.X - offsetX - rc.X, 2) + Math.Pow(pt.Y - offsetY - rc.Y, 2));
                    return Math.Min(Math.Min(d1, d2), d3);
                }
                else
                {
                    var d1 = Math.Sqrt(Math.Pow(pt.X - width - rc.X, 2) + Math.Pow(pt.Y - rc.Y, 2));
                    var d2 = Math.Sqrt(Math.Pow(pt.X - width + offsetX / 2 - rc.X, 2) + Math.Pow(pt.Y - offsetY / 2 - rc.Y, 2));
                    var d3 = Math.Sqrt(Math.Pow(pt.X - width + offsetX - rc.X, 2) + Math.Pow(pt.Y - offsetY - rc.Y, 2));
                    return Math.Min(Math.Min(d1, d2), d3);
                }
            }
            return double.NaN;
        }

        public _Point Center
        { 
            get { return _center; }
        }
    }

    internal class HitResult
    {
        /// <summary>
        /// The nearest area found and its distance, which is zero when the point is inside it.
        /// </summary>
        public IHitArea Area { get; set; }
        public double Distance { get; set; }
    }

    [DoNotObfuscateType]
    internal class HitTester
    {
        private IChart _chart;
        /// <summary>
        /// Areas for each series index, kept in the order they were added. HitTest reads only keys
        /// from 0 up to the chart's series count less one.
        /// </summary>
        private Dictionary<int, List<IHitArea>> _map = new Dictionary<int, List<IHitArea>>();

        public HitTester(IChart chart)
        {
            _chart = chart;
        }

        public void Add(IHitArea area, int seriesIndex)
        {
            List<IHitArea> lst;
            if (!_map.TryGetValue(seriesIndex, out lst))
            {
                _map[seriesIndex] = lst = new List<IHitArea>();
            }
            // An untagged area gets a DataPoint that sets only the series index, with point index
            // -1 and NaN data.
            if (area.Tag == null)
                area.Tag = new DataPoint(seriesIndex, -1, double.NaN, double.NaN);
            lst.Add(area);
        }

        public void Clear()
        {
            _map.Clear();
        }

        public HitResult HitTest(_Point pt, bool testLines = false, bool hitTestVisible = false)
        {
            IHitArea found = null;
            double minDist = double.MaxValue;
            var ss = _chart.Series;
            // Later series, and later-added areas within a series, are tested first. A new best
            // needs a strictly smaller distance, so on a tie the later one wins.
            for (int ns = ss.Count, s = ns - 1; s >= 0; s--)
            {
                // With hitTestVisible set, a series is skipped unless its IsHitTestVisible value,
                // read by name through RenderUtils.GetValue, is true.
                if (!hitTestVisible || RenderUtils.GetValue<bool>(ss[s], "IsHitTestVisible"))
                {
                    if (_map.TryGetValue(s, out var lst))
                    {
                        for (int i = lst.Count - 1; i >= 0; i--)
                        {
                            var h = lst[i];
                            if (h is LinesArea && !testLines)
                                continue;
                            var d = h.Distance(pt);
                            if (d < minDist)
                            {
                                minDist = d;
                                found = h;
                                // Nothing can beat an area that contains the point, so both loops
                                // stop here.
                                if (minDist == 0)
                                    break;
                            }
                        }
                        if (minDist == 0)
                            break;
                    }
                }
            }

            // The result is null when there were no areas, or when no distance fell below
            // double.MaxValue, as when all were NaN.
            if (found != null)
            {
                return new HitResult()
                {
                    Area = found,
                    Distance = minDist
                };
            }

            return null;
        }

        /// <summary>
        /// Runs the same nearest-area search as HitTest but for one series only and without the
        /// visibility check.
        /// </summary>
        public HitResult HitTestSeries(_Point pt, int seriesIndex, bool testLines = false)
        {
            IHitArea found = null;
            double minDist = double.MaxValue;
            if (_map.TryGetValue(seriesIndex, out var lst))
            {
                for (int i = lst.Count - 1; i >= 0; i--)
                {
                    var h = lst[i];
                    if (h is LinesArea && !testLines)
                        continue;
                    var d = h.Distance(pt);
                    if (d < minDist)
                    {
                        minDist = d;
                        found = h;
                        if (minDist == 0)
                            break;
                    }
                }
            }
            if (found != null)
            {
                return new HitResult()
                {
                    Area = found,
                    Distance = minDist
                };
            }

            return null;
        }

        public List<IHitArea> GetArea(int i)
        {
            // Returns null for a series with no areas. Otherwise it returns the tester's own list,
            // so changes to that list change later hit tests.
            if (_map == null || !_map.ContainsKey(i)) return null;
            return _map[i];
        }
    }
}
