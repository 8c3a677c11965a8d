using System;
using C1.CodeGeneration;
using System.ComponentModel;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;

namespace C1.WinUI.Core
{
    [C1Control]
    public class C1PolygonIcon : C1VectorIcon, IComponent, IDisposable
    {
        [TypeConverter(typeof(PointArrayTypeConverter))]
        [C1DependencyProperty(OnChangedCallback = "UpdateGeometry")]
        private Point[] _points;

        [C1DependencyProperty(OnChangedCallback = "UpdateGeometry")]
        private bool _isClosed = true;

        public C1PolygonIcon()
        {
            this.Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1PolygonIcon);
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Gets whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of this component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when this instance is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Gets or sets the points of the polygon.
        /// </summary>
        [TypeConverter(typeof(PointArrayTypeConverter))]
        public Point[] Points
        {
            get => (Point[])GetValue(PointsProperty);
            set => SetValue(PointsProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the polygon is closed.
        /// </summary>
        public bool IsClosed
        {
            get => (bool)GetValue(IsClosedProperty);
            set => SetValue(IsClosedProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="Points"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointsProperty = DependencyPropertyEx.Register<C1PolygonIcon, Point[]>(
            "Points", null, null, (icon, oldValue, newValue) => icon.UpdateGeometry(), false);

        /// <summary>
        /// Identifies the <see cref="IsClosed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsClosedProperty = DependencyPropertyEx.Register<C1PolygonIcon, bool>(
            "IsClosed", true, null, (icon, oldValue, newValue) => icon.UpdateGeometry(), false);

        /// <summary>
        /// Makes a deep copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public C1PolygonIcon Clone()
        {
            return new C1PolygonIcon
            {
                Points = this.Points?.Clone() as Point[],
                IsClosed = this.IsClosed,
                ViewBox = this.ViewBox,
                Foreground = this.Foreground,
                Background = this.Background
            };
        }

        /// <summary>
        /// An open polygon counts as not filled.
        /// </summary>
        internal override bool IsFilled { get => this.IsClosed; }

        protected override void OnApplyTemplate()
        {
            if (!this.IsUIInitialized)
            {
                LicenseHelper.Validate(typeof(C1PolygonIcon), this);
            }

            base.OnApplyTemplate();
            this.IsUIInitialized = true;
        }

        /// <summary>
        /// Releases this instance and raises the <see cref="Disposed"/> event.
        /// </summary>
        public void Dispose()
        {
            this.IsUIInitialized = false;
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        protected override Geometry CreateGeometry()
        {
            var geometry = new PathGeometry();
            // With Nonzero, the overlapping parts of a self-crossing polygon are filled.
            geometry.FillRule = FillRule.Nonzero;

            var pathFigure = new PathFigure();
            // With no points, the geometry holds one empty figure, so it is never null.
            if (this.Points != null && this.Points.Length > 0)
            {
                // The first point is both the start point and the first segment point. This makes
                // the first segment zero length and does not change the shape.
                pathFigure.StartPoint = this.Points[0];

                var lineSegment = new PolyLineSegment();
                foreach (var point in this.Points)
                {
                    lineSegment.Points.Add(point);
                }

                // Closing the figure adds the edge from the last point back to the first.
                pathFigure.IsClosed = this.IsClosed;
                pathFigure.Segments.Add(lineSegment);
            }

            geometry.Figures.Add(pathFigure);
            return geometry;
        }

        protected override C1Icon CloneOverride()
        {
            return this.Clone();
        }
    }
}
