using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.Interop;
using System.Linq;
#if !WPF
using DPIAwareSize = C1.Win.Interop.Size;
using DPIAwareRect = C1.Win.Interop.Rect;
#else
using DPIAwareSize = BELVIVAN.Interop.Size;
using DPIAwareRect = BELVIVAN.Interop.Rect;
#endif
namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1FlexMap
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexMap"/> class.
        /// </summary>
        public C1FlexMap()
        {
            _distanceScale = new DistanceScale(this);
            _coordinateSystem.ValueChanged += OnCoordinateSystemValueChanged;
        }

        /// <summary>
        /// Gets or sets the viewport area which represents the render area of map.
        /// </summary>
        public DPIAwareRect ViewportBounds
        {
            get { return _viewportBounds; }
            set
            {
                if (_viewportBounds == value)
                {
                    return;
                }
                _viewportBounds = value;
                OnSizeChanged();
            }
        }

        /// <summary>
        /// Gets or sets the zoom size which is used when the map zoom value is 0.
        /// </summary>
        /// <remarks>
        /// This size stands for the logic size when the map is not zoomed.
        /// </remarks>
        internal DPIAwareSize ZoomSize
        {
            get { return _zoomSize; }
            set
            {
                if (value.Width <= 0 || value.Height <= 0)
                {
                    throw new ArgumentException("Zoom size should greater than 0.");
                }
                _zoomSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the clip rectangle to ensure that the map layers can't be rendered outside the clip rect.
        /// By default the value is empty, which means that the clip rect equals <see cref="ViewportBounds"/>.
        /// </summary>
        public DPIAwareRect ClipBounds
        {
            get { return _clipBounds; }
            set { _clipBounds = value; }
        }

        internal DPIAwareRect ActualClipBounds
        {
            get
            {
                if (!_clipBounds.IsEmpty)
                {
                    return _clipBounds;
                }
                return _viewportBounds;
            }
        }

        /// <summary>
        /// Gets or sets the center point of the map.
        /// </summary>
        public Point Center
        {
            get { return _center; }
            set
            {
                if (_center.X == value.X && _center.Y == value.Y)
                {
                    return;
                }
                _center = value;
                _center = AdjustCoordinates(_center);
                _center = MapUtils.EnsureCenter(_center, LimitBounds);
                OnCenterChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the map is loop in horizontal direction.
        /// </summary>
        public bool HorizontalLoop
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the zoom value of the map.
        /// </summary>
        /// <remarks>
        /// From 0D to 20D are supported.
        /// </remarks>
        public double Zoom
        {
            get { return _zoom; }
            set
            {
                if (value < 0 || value > MaxAllowedZoom)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (_zoom == value)
                {
                    return;
                }
                _zoom = value;
                OnZoomChanged();
            }
        }

        /// <summary>
        /// Gets or sets the maximum zoom value.
        /// </summary>
        public double MaxZoom
        {
            get { return _maxZoom; }
            set
            {
                if (value < _minZoom || value > MaxAllowedZoom)
                {
                    throw new ArgumentOutOfRangeException();
                }
                _maxZoom = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum zoom value.
        /// </summary>
        public double MinZoom
        {
            get { return _minZoom; }
            set
            {
                if (value > _maxZoom || value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                _minZoom = value;
            }
        }



        /// <summary>
        /// Gets or sets the visible limit bounds of the map.
        /// </summary>
        internal Rect LimitBounds
        {
            get
            {
                double maxLat = _maxLat ?? _coordinateSystem.LimitBounds.Bottom;
                double minLat = _minLat ?? _coordinateSystem.LimitBounds.Top;
                double maxLong = _maxLong ?? _coordinateSystem.LimitBounds.Right;
                double minLong = _minLong ?? _coordinateSystem.LimitBounds.Left;
                return Rect.FromLTRB(minLong, minLat, maxLong, maxLat);
            }
            set
            {
                _minLong = value.Left;
                _minLat = value.Top;
                _maxLong = value.Right;
                _maxLat = value.Bottom;
            }
        }

        internal bool HasLimitBounds
        {
            get
            {
                return _maxLat != null || _minLat != null || _maxLong != null|| _minLong != null;
            }

        }

        /// <summary>
        /// Gets or sets the maximum longitude limit.
        /// </summary>
        /// <remarks>
        /// <see langword="Null"/> value means the projection's limited value will be used.
        /// </remarks>
        public double? MaxLong
        {
            get { return _maxLong; }
            set
            {
                if ((_minLong != null && value < _minLong) ||
                    (!_coordinateSystem.LimitBounds.IsEmpty && value > _coordinateSystem.LimitBounds.Right))
                {
                    throw new ArgumentOutOfRangeException();
                }
                _maxLong = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum longitude limit.
        /// </summary>
        /// <remarks>
        /// <see langword="Null"/> value means the projection's limited value will be used.
        /// </remarks>
        public double? MinLong
        {
            get { return _minLong; }
            set
            {
                if ((_maxLong != null && value > _maxLong) ||
                    (!_coordinateSystem.LimitBounds.IsEmpty && value < _coordinateSystem.LimitBounds.X))
                {
                    throw new ArgumentOutOfRangeException();
                }
                _minLong = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum latitude limit.
        /// </summary>
        /// <remarks>
        /// <see langword="Null"/> value means the projection's limited value will be used.
        /// </remarks>
        public double? MaxLat
        {
            get { return _maxLat; }
            set
            {
                if ((_minLat != null && value < _minLat) ||
                    (!_coordinateSystem.LimitBounds.IsEmpty && value > _coordinateSystem.LimitBounds.Bottom))
                {
                    throw new ArgumentOutOfRangeException();
                }
                _maxLat = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum latitude limit.
        /// </summary>
        /// <remarks>
        /// <see langword="Null"/> value means the projection's limited value will be used.
        /// </remarks>
        public double? MinLat
        {
            get { return _minLat; }
            set
            {
                if ((_maxLat != null && value > _maxLat) ||
                    (!_coordinateSystem.LimitBounds.IsEmpty && value < _coordinateSystem.LimitBounds.Y))
                {
                    throw new ArgumentOutOfRangeException();
                }
                _minLat = value;
            }
        }

        /// <summary>
        /// Gets or sets the coordinate system of the map.
        /// </summary>
        public ICoordinateSystem CoordinateSystem
        {
            get { return _coordinateSystem; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                if (_coordinateSystem != null)
                {
                    _coordinateSystem.ValueChanged -= OnCoordinateSystemValueChanged;
                }
                _coordinateSystem = value;
                if (_coordinateSystem != null)
                {
                    _coordinateSystem.ValueChanged += OnCoordinateSystemValueChanged;
                }
                OnCoordinateSystemChanged();
            }
        }

        /// <summary>
        /// Gets the instance of <see cref="DistanceScale"/> class which is used to 
        /// calculate the distance between two points on the map and the corresponding
        /// length of the scale rule on the screen.
        /// </summary>
        public DistanceScale DistanceScale
        {
            get { return _distanceScale; }
        }

        /// <summary>
        /// Gets the instance of <see cref="List{IMapLayer}"/> which contains all
        /// the layers of the map.
        /// </summary>
        public List<IMapLayer> Layers
        {
            get { return _layers; }
        }

        /// <summary>
        /// Gets the width of the viewport represented in the coordinate system.
        /// </summary>
        public double ViewportWidth
        {
            get
            {
                var scale = Math.Pow(2, _zoom);
                return _viewportBounds.Width / _zoomSize.Width / scale;
            }
        }

        /// <summary>
        /// Gets the height of the viewport represented in the coordinate system.
        /// </summary>
        public double ViewportHeight
        {
            get
            {
                var scale = Math.Pow(2, _zoom);
                return ViewportBounds.Height / _zoomSize.Height / scale;
            }
        }

        internal event EventHandler<EventArgs> CenterChanged;
        internal event EventHandler<EventArgs> ZoomChanged;
        /// <summary>
        /// Occurs when the size of viewport bounding has changed.
        /// </summary>
        internal event EventHandler<EventArgs> ViewportBoundsChanged;
        internal event EventHandler<EventArgs> CoordinateSystemChanged;

        private void OnCenterChanged()
        {
            if (CenterChanged != null)
            {
                CenterChanged(this, EventArgs.Empty);
            }
        }

        private void OnZoomChanged()
        {
            if (ZoomChanged != null)
            {
                ZoomChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the viewport bounding of map has changed.
        /// </summary>
        private void OnSizeChanged()
        {
            if (ViewportBoundsChanged != null)
            {
                ViewportBoundsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the coordinate system of map has changed.
        /// </summary>
        private void OnCoordinateSystemChanged()
        {
            if (CoordinateSystemChanged != null)
            {
                CoordinateSystemChanged(this, EventArgs.Empty);
            }
        }

        private void OnCoordinateSystemValueChanged(object sender, EventArgs eArgs)
        {
            OnCoordinateSystemChanged();
        }

        /// <summary>
        /// Calculates the distance between the two geographical points.
        /// </summary>
        /// <param name="longLat1">The first geographical point.</param>
        /// <param name="longLat2">The second geographical point.</param>
        /// <returns>The distance between the two points in meters.</returns>
        /// <remarks>
        /// <para>The horizontal value in <see cref="Point"/> is longitude and the
        /// vertical value is latitude.</para>
        /// </remarks>
        public double Distance(Point longLat1, Point longLat2)
        {
            return _coordinateSystem.Distance(longLat1, longLat2);
        }

        /// <summary>
        /// Transforms a screen point to a geographical point.
        /// </summary>
        /// <param name="point">The screen point to be transformed.</param>
        /// <returns>The geographical point.</returns>
        public Point ScreenToGeographic(Point point)
        {
            var logic = ScreenToLogic(point);
            var result = _coordinateSystem.Unproject(logic);
            return AdjustCoordinates(result);
        }

        /// <summary>
        /// Transforms a screen rectangle to a geographical rectangle.
        /// </summary>
        /// <param name="rect">The screen rectangle.</param>
        /// <returns>The geographical rectangle.</returns>
        public DPIAwareRect ScreenToGeographic(DPIAwareRect rect)
        {
            Point longLat1 = ScreenToGeographic(rect.TopLeft);
            Point longLat2 = ScreenToGeographic(rect.BottomRight);
            return MapUtils.GetBounds(longLat1, longLat2);
        }

        /// <summary>
        /// Transforms a geographical point to a screen point.
        /// </summary>
        /// <param name="longLat">The geographical point.</param>
        /// <returns>The screen point.</returns>
        public Point GeographicToScreen(Point longLat)
        {
            var horizScaleRatio = _viewportBounds.Width / ViewportWidth;
            var verticalScaleRatio = _viewportBounds.Height / ViewportHeight;
            var centerLogic = _coordinateSystem.Project(_center);
            var pointLogic = _coordinateSystem.Project(longLat);
            var point = new Point((pointLogic.X - centerLogic.X) * horizScaleRatio +
                _viewportBounds.Width / 2d + _viewportBounds.Left,
                (pointLogic.Y - centerLogic.Y) * verticalScaleRatio +
                _viewportBounds.Height / 2d + _viewportBounds.Top);
            return point;
        }

        /// <summary>
        /// Transforms a geographical rectangle to a screen rectangle.
        /// </summary>
        /// <param name="rect">The geographical rectangle.</param>
        /// <returns>The screen rectangle.</returns>
        public DPIAwareRect GeographicToScreen(DPIAwareRect rect)
        {
            var point1 = GeographicToScreen(rect.TopLeft);
            var point2 = GeographicToScreen(rect.BottomRight);
            return MapUtils.GetBounds(point1, point2);
        }

        /// <summary>
        /// Transforms a screen point to a logic point.
        /// </summary>
        /// <param name="point">The screen point.</param>
        /// <returns>The logic point.</returns>
        public Point ScreenToLogic(Point point)
        {
            var centerLogic = _coordinateSystem.Project(Center);
            var horizScaleRatio = ViewportWidth / _viewportBounds.Width;
            var vertScaleRatio = ViewportHeight / _viewportBounds.Height;
            return new Point(
                (point.X - _viewportBounds.Width * 0.5 - _viewportBounds.Left) * horizScaleRatio + centerLogic.X,
                (point.Y - _viewportBounds.Height * 0.5 - _viewportBounds.Top) * vertScaleRatio + centerLogic.Y);
        }

        /// <summary>
        /// Transforms a screen rectangle to a logic rectangle.
        /// </summary>
        /// <param name="rect">The screen rectangle.</param>
        /// <returns>The logic rectangle.</returns>
        public Rect ScreenToLogic(Rect rect)
        {
            var point1 = ScreenToLogic(rect.TopLeft);
            var point2 = ScreenToLogic(rect.BottomRight);
            return MapUtils.GetBounds(point1, point2);
        }

        /// <summary>
        /// Transforms a logic point to a screen point.
        /// </summary>
        /// <param name="point">The logic point.</param>
        /// <returns>The screen point.</returns>
        public Point LogicToScreen(Point point)
        {
            Point longLat = _coordinateSystem.Unproject(point);
            return GeographicToScreen(longLat);
        }

        /// <summary>
        /// Transforms a logic rectangle to a screen rectangle.
        /// </summary>
        /// <param name="rect">The logic rectangle.</param>
        /// <returns>The screen rectangle.</returns>
        public Rect LogicToScreen(Rect rect)
        {
            var point1 = LogicToScreen(rect.TopLeft);
            var point2 = LogicToScreen(rect.BottomRight);
            return MapUtils.GetBounds(point1, point2);
        }

        /// <summary>
        /// Transforms a geographical point to a logic point.
        /// </summary>
        /// <param name="longLat">The geographical point.</param>
        /// <returns>The logic point.</returns>
        public Point GeographicToLogic(Point longLat)
        {
            return _coordinateSystem.Project(longLat);
        }

        /// <summary>
        /// Transforms a geographical rectangle to a logic rectangle.
        /// </summary>
        /// <param name="rect">The geographical rectangle.</param>
        /// <returns>The logic rectangle.</returns>
        public Rect GeographicToLogic(Rect rect)
        {
            var point1 = GeographicToLogic(rect.TopLeft);
            var point2 = GeographicToLogic(rect.BottomRight);
            return MapUtils.GetBounds(point1, point2);
        }

        /// <summary>
        /// Transforms a logic point to a geographical point.
        /// </summary>
        /// <param name="point">The logic point.</param>
        /// <returns>The geographical point.</returns>
        public Point LogicToGeographic(Point point)
        {
            return _coordinateSystem.Unproject(point);
        }

        /// <summary>
        /// Transforms a logic rectangle to a geographical rectangle.
        /// </summary>
        /// <param name="rect">The logic rectangle.</param>
        /// <returns>The geographical rectangle.</returns>
        public Rect LogicToGeographic(Rect rect)
        {
            var point1 = LogicToGeographic(rect.TopLeft);
            var point2 = LogicToGeographic(rect.BottomRight);
            return MapUtils.GetBounds(point1, point2);
        }

        /// <summary>
        /// Moves the center of the map without changing the zoom value,
        /// and ensures the center is inside the limit bounds.
        /// </summary>
        /// <param name="offsetX">The horizontal offset in pixels.</param>
        /// <param name="offsetY">The vertical offset in pixels.</param>
        public void Translate(double offsetX, double offsetY)
        {
            var horizScaleRatio = offsetX / _viewportBounds.Width * ViewportWidth;
            var vertScaleRatio = offsetY / _viewportBounds.Height * ViewportHeight;

            var centerLogic = GeographicToLogic(_center);
            var newCenterLogic = new Point(centerLogic.X - horizScaleRatio, centerLogic.Y - vertScaleRatio);
            var newCenter = LogicToGeographic(newCenterLogic);
            Center = newCenter;
        }

        /// <summary>
        /// Delta the zoom value of the map.
        /// </summary>
        /// <param name="delta">The zoom delta.</param>
        public void ZoomDelta(double delta)
        {
            var newZoom = _zoom + delta;
            if (newZoom < MinZoom)
            {
                newZoom = MinZoom;                
            }
            if(newZoom > MaxZoom)
            {
                newZoom = MaxZoom;
            }
            Zoom = newZoom;
        }

        /// <summary>
        /// Delta the zoom value of the map with the specified stationary point.
        /// </summary>
        /// <param name="delta">The zoom delta.</param>
        /// <param name="zoomPoint">The stationary point.</param>
        public void ZoomDelta(double delta, Point zoomPoint)
        {
            var logic = ScreenToLogic(zoomPoint);
            ZoomDelta(delta);
            var screen = LogicToScreen(logic);
            var offsetX = zoomPoint.X - screen.X;
            var offsetY = zoomPoint.Y - screen.Y;
            Translate(offsetX, offsetY);
        }

        /// <summary>
        /// Tests whether a point in map coordinates intersects with one of the vector items on the map.
        /// If there are several layers that intersect with the point, the first layer(after reversing)
        /// will be returned.
        /// </summary>
        /// <param name="device">The device instance.</param>
        /// <param name="point">The point to be tested.</param>
        /// <returns>The <see cref="HitTestInfo"/> instance which contains the layer 
        /// and the vector item information.</returns>
        public HitTestInfo HitTest(IMapDevice device, Point point)
        {
            if(HasLimitBounds && !MapUtils.IsInViewportBounding(this, LimitBounds, point))
            {
                return null;
            }
            foreach (var layer in _layers.Reverse<IMapLayer>())
            {
                if (!MapUtils.IsLayerVisible(layer, _zoom))
                {
                    continue;
                }
                var info = layer.HitTest(device, point);
                if (info == null)
                {
                    continue;
                }
                return info;
            }
            return null;
        }

        internal Point AdjustCoordinates(Point point)
        {
            if (HorizontalLoop)
            {
                if (point.X < LimitBounds.Left)
                {
                    point.X = LimitBounds.Right - (LimitBounds.Left - point.X);
                }
                else if (point.X > LimitBounds.Right)
                {
                    point.X = LimitBounds.Left - (LimitBounds.Right - point.X);
                } 
            }
            return point;
        }

        /// <summary>
        /// Renders the current map.
        /// </summary>
        /// <param name="device">The device instance.</param>
        public void Render(IMapDevice device)
        {
            Render(device, _layers);
        }

        /// <summary>
        /// Renders the specified map layer.
        /// </summary>
        /// <param name="device">The device instance.</param>
        /// <param name="layers">The layers to be rendered.</param>
        public void Render(IMapDevice device, IEnumerable<IMapLayer> layers)
        {
            if (_render == null)
            {
                _render = new MapRenderer(this);
            }
            _render.Render(device, layers);
        }

        /// <summary>
        /// Resets the renderer.
        /// </summary>
        public void ResetRenderer()
        {
            if(_render == null)
            {
                return;
            }
            _render.Dispose();
            _render = null;
        }

        /// <summary>
        /// Sets a value indicating whether the next rendering will perform a full repainting of all
        /// the layers, or all of the layers following the specified one to fully reflect the latest
        /// layer changes.
        /// </summary>
        public void SetFullRepaint()
        {
            if (_render == null)
            {
                return;
            }
            _render.SetFullRepaint(null);
        }

        /// <summary>
        /// Sets a value indicating whether the next rendering will perform a full repainting of
        /// the specified layer, or all of the layers following the specified one, to fully 
        /// reflect the latest layer changes.
        /// </summary>
        /// <param name="layer">The map layer to refresh.</param>
        /// <remarks>
        /// If the passed layer is a intermediate layer, all the layers following the passed layer 
        /// will be repainted.
        /// </remarks>
        public void SetFullRepaint(IMapLayer layer)
        {
            if (_render == null)
            {
                return;
            }
            _render.SetFullRepaint(layer);
        }

        private const double MaxAllowedZoom = 20.0;
        private const double MinAllowedZoom = 0.0;

        private Size _zoomSize = new Size(512, 512);
        private DPIAwareRect _viewportBounds = new DPIAwareRect(0, 0, 512, 512);
        private DPIAwareRect _clipBounds = DPIAwareRect.Empty;
        private Point _center = new Point(0, 0);
        private double _zoom;
        private double _minZoom;
        private double _maxZoom = MaxAllowedZoom;
        private double? _minLong, _minLat, _maxLong, _maxLat;

        private ICoordinateSystem _coordinateSystem = new GeographicCoordinateSystem();
        private readonly List<IMapLayer> _layers = new List<IMapLayer>();
        private DistanceScale _distanceScale;
        internal static readonly DPIAwareSize DefZoomSize = new DPIAwareSize(512, 512);

        private MapRenderer _render;
    }
}
