// The gradient strip of the blend and colour-blend editors (074's ThemeBlendEditor, ThemeColorBlendEditor), in no
// part, written from its callers and from 074's GradientPoint/GradientPointCollection, whose owner it is: it draws
// the gradient its points make (a blend of StartColor to EndColor by the points' factors, or the points' own
// colours), shows each point as a marker under the strip, selects a marker on click and moves it by dragging
// (PointChanged), and adds a point next to the selected one (PointAdded).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GardeRel.Controls
{
    [ToolboxItem(true)]
    public class GradientPointsControl : Control
    {
        private const int c_MarkerHeight = 8;
        private const int c_MarkerHalfWidth = 5;

        private readonly GradientPointCollection _points;
        private GradientType _gradientType = GradientType.InterpolationColors;
        private Color _startColor = Color.Black;
        private Color _endColor = Color.White;
        private GradientPoint _selectedPoint;
        private GradientPoint _dragPoint;
        private int _updateCount;
        private bool _selectionChangedInUpdate;
        private EventHandler _selectedPointChanged;
        private GradientPointEventHandler _pointAdded;
        private GradientPointEventHandler _pointChanged;

        public GradientPointsControl()
        {
            _points = new GradientPointCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        #region Properties

        /// <summary>The points, kept sorted by position.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GradientPointCollection GradientPoints
        {
            get { return _points; }
        }

        /// <summary>Blend: StartColor to EndColor shaped by the points' factors; InterpolationColors: the points' colours.</summary>
        [DefaultValue(GradientType.InterpolationColors)]
        public GradientType GradientType
        {
            get { return _gradientType; }
            set
            {
                if (_gradientType == value) return;
                _gradientType = value;
                Invalidate();
            }
        }

        public Color StartColor
        {
            get { return _startColor; }
            set
            {
                if (_startColor == value) return;
                _startColor = value;
                Invalidate();
            }
        }

        public Color EndColor
        {
            get { return _endColor; }
            set
            {
                if (_endColor == value) return;
                _endColor = value;
                Invalidate();
            }
        }

        /// <summary>The point whose marker is selected; null or a point of <see cref="GradientPoints"/>.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GradientPoint SelectedPoint
        {
            get { return _selectedPoint; }
            set
            {
                if (value != null && !_points.Contains(value))
                    throw new ArgumentException("The point is not one of this control's points.");
                if (_selectedPoint == value) return;
                _selectedPoint = value;
                Invalidate();
                if (_updateCount > 0)
                    _selectionChangedInUpdate = true;
                else
                    OnSelectedPointChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Events

        public event EventHandler SelectedPointChanged
        {
            add { _selectedPointChanged += value; }
            remove { _selectedPointChanged -= value; }
        }

        /// <summary>Raised after <see cref="AddPoint"/> added a point.</summary>
        public event GradientPointEventHandler PointAdded
        {
            add { _pointAdded += value; }
            remove { _pointAdded -= value; }
        }

        /// <summary>Raised when the user moved a point.</summary>
        public event GradientPointEventHandler PointChanged
        {
            add { _pointChanged += value; }
            remove { _pointChanged -= value; }
        }

        protected virtual void OnSelectedPointChanged(EventArgs e)
        {
            if (_selectedPointChanged != null)
                _selectedPointChanged(this, e);
        }

        protected virtual void OnPointAdded(GradientPointEventArgs e)
        {
            if (_pointAdded != null)
                _pointAdded(this, e);
        }

        protected virtual void OnPointChanged(GradientPointEventArgs e)
        {
            if (_pointChanged != null)
                _pointChanged(this, e);
        }

        #endregion

        #region Methods

        /// <summary>Holds repainting and the selection event until <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount == 0) return;
            if (--_updateCount > 0) return;
            Invalidate();
            if (_selectionChangedInUpdate)
            {
                _selectionChangedInUpdate = false;
                OnSelectedPointChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds a point halfway between the selected point and the next one (the previous one for the last point),
        /// with the factor and colour between theirs, selects it and raises <see cref="PointAdded"/>.
        /// </summary>
        public GradientPoint AddPoint()
        {
            GradientPoint point = new GradientPoint();
            int index = _selectedPoint == null ? -1 : _points.IndexOf(_selectedPoint);
            if (_points.Count == 0)
            {
                point.Position = 0.5f;
                point.Factor = 0.5f;
                point.Color = Interpolate(_startColor, _endColor, 0.5f);
            }
            else
            {
                if (index < 0) index = 0;
                GradientPoint a = _points[index];
                GradientPoint b = index + 1 < _points.Count ? _points[index + 1] : (index > 0 ? _points[index - 1] : null);
                if (b == null)
                {
                    point.Position = a.Position < 0.5f ? (a.Position + 1) / 2 : a.Position / 2;
                    point.Factor = a.Factor;
                    point.Color = a.Color;
                }
                else
                {
                    point.Position = (a.Position + b.Position) / 2;
                    point.Factor = (a.Factor + b.Factor) / 2;
                    point.Color = Interpolate(a.Color, b.Color, 0.5f);
                }
            }
            _points.Add(point);
            _points.Sort();
            OnPointAdded(new GradientPointEventArgs(point));
            SelectedPoint = point;
            return point;
        }

        /// <summary>Called by <see cref="GradientPointCollection"/> on every change of its points.</summary>
        protected internal virtual void OnPointsChanged(GradientPointCollection points)
        {
            if (_selectedPoint != null && !_points.Contains(_selectedPoint))
                SelectedPoint = _points.Count > 0 ? _points[0] : null;
            if (_updateCount == 0)
                Invalidate();
        }

        private static Color Interpolate(Color a, Color b, float t)
        {
            return Color.FromArgb(
                (int)Math.Round(a.A + (b.A - a.A) * t),
                (int)Math.Round(a.R + (b.R - a.R) * t),
                (int)Math.Round(a.G + (b.G - a.G) * t),
                (int)Math.Round(a.B + (b.B - a.B) * t));
        }

        /// <summary>The area of the gradient strip; the markers are drawn under it.</summary>
        protected Rectangle StripBounds
        {
            get
            {
                Rectangle r = ClientRectangle;
                return new Rectangle(r.X + c_MarkerHalfWidth, r.Y + 1, Math.Max(0, r.Width - 2 * c_MarkerHalfWidth - 1),
                    Math.Max(0, r.Height - c_MarkerHeight - 3));
            }
        }

        private int PositionToX(float position)
        {
            Rectangle strip = StripBounds;
            return strip.Left + (int)Math.Round(position * strip.Width);
        }

        private float XToPosition(int x)
        {
            Rectangle strip = StripBounds;
            if (strip.Width <= 0) return 0;
            return Math.Min(1f, Math.Max(0f, (float)(x - strip.Left) / strip.Width));
        }

        /// <summary>The point whose marker is under the location, the nearest if several.</summary>
        public GradientPoint HitTest(Point location)
        {
            Rectangle strip = StripBounds;
            if (location.Y < strip.Bottom) return null;
            GradientPoint hit = null;
            int best = int.MaxValue;
            foreach (GradientPoint point in _points)
            {
                int distance = Math.Abs(PositionToX(point.Position) - location.X);
                if (distance <= c_MarkerHalfWidth && distance < best)
                {
                    best = distance;
                    hit = point;
                }
            }
            return hit;
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            Focus();
            GradientPoint point = HitTest(e.Location);
            if (point == null) return;
            SelectedPoint = point;
            _dragPoint = point;
            Capture = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragPoint == null) return;
            float position = XToPosition(e.X);
            if (position == _dragPoint.Position) return;
            _dragPoint.Position = position;
            OnPointChanged(new GradientPointEventArgs(_dragPoint));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragPoint = null;
            Capture = false;
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle strip = StripBounds;
            if (strip.Width > 1 && strip.Height > 1)
            {
                using (LinearGradientBrush brush = CreateStripBrush(strip))
                    g.FillRectangle(brush, strip);
                g.DrawRectangle(SystemPens.ControlDark, strip.X, strip.Y, strip.Width - 1, strip.Height - 1);
            }
            foreach (GradientPoint point in _points)
                DrawMarker(g, point, strip);
        }

        private LinearGradientBrush CreateStripBrush(Rectangle strip)
        {
            // The brush is widened by a pixel, as GDI+ wraps the colour at the exact right edge.
            Rectangle brushBounds = new Rectangle(strip.X - 1, strip.Y, strip.Width + 2, strip.Height);
            LinearGradientBrush brush = new LinearGradientBrush(brushBounds, _startColor, _endColor, LinearGradientMode.Horizontal);
            if (_points.Count == 0)
                return brush;
            if (_gradientType == GradientType.Blend)
            {
                float[] positions;
                float[] factors;
                GetStops(p => p.Factor, out positions, out factors);
                brush.Blend = new Blend { Positions = positions, Factors = factors };
            }
            else
            {
                float[] positions;
                Color[] colors;
                GetStops(p => p.Color, out positions, out colors);
                brush.InterpolationColors = new ColorBlend { Positions = positions, Colors = colors };
            }
            return brush;
        }

        /// <summary>The points' stops, from 0 to 1 as GDI+ needs them: the first and last stop are repeated at the ends.</summary>
        private void GetStops<T>(Func<GradientPoint, T> value, out float[] positions, out T[] values)
        {
            int count = _points.Count;
            bool padStart = _points[0].Position > 0;
            bool padEnd = _points[count - 1].Position < 1;
            int n = count + (padStart ? 1 : 0) + (padEnd ? 1 : 0);
            positions = new float[n];
            values = new T[n];
            int i = 0;
            if (padStart)
            {
                positions[i] = 0;
                values[i++] = value(_points[0]);
            }
            foreach (GradientPoint point in _points)
            {
                positions[i] = point.Position;
                values[i++] = value(point);
            }
            if (padEnd)
            {
                positions[i] = 1;
                values[i] = value(_points[count - 1]);
            }
        }

        private void DrawMarker(Graphics g, GradientPoint point, Rectangle strip)
        {
            int x = PositionToX(point.Position);
            int top = strip.Bottom + 1;
            Point[] triangle =
            {
                new Point(x, top),
                new Point(x + c_MarkerHalfWidth, top + c_MarkerHeight),
                new Point(x - c_MarkerHalfWidth, top + c_MarkerHeight)
            };
            Color fill = _gradientType == GradientType.Blend ? Interpolate(_startColor, _endColor, point.Factor) : point.Color;
            using (SolidBrush brush = new SolidBrush(fill))
                g.FillPolygon(brush, triangle);
            using (Pen pen = new Pen(point == _selectedPoint ? SystemColors.Highlight : SystemColors.ControlDarkDark, point == _selectedPoint ? 2 : 1))
                g.DrawPolygon(pen, triangle);
        }

        #endregion
    }
}
