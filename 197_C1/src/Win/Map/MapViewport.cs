/*
 * Keeps the map's visible state: the zoom level and its lower and upper limits, the center point,
 * the size of the whole coordinate area at zoom 0, and a set of coordinate limits. Public setters
 * validate their input and call NotifyChanges, and Zoom and Center also tell the parent map
 * through OnZoomChanged or OnCenterChanged. The MinZoom and MaxZoom setters keep both limits
 * between 0 and 20, with MinZoom not above MaxZoom, and clamp the current zoom when a limit moves
 * past it. InternalSetZoomCenter updates zoom and center together and reports whether either
 * changed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Reflection;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
    /// <summary>
    /// Provides access to the visible portion of a <see cref="C1Map" />. 
    /// </summary>
    [DesignerSerializer(
        typeof(MapViewportCodeDomSerializer),
        typeof(CodeDomSerializer))]
    public class MapViewport : MapVisualItem
    {
        /// <summary>
        /// Size of the whole coordinate area at zoom 0 unless ZoomSize is changed.
        /// ShouldSerializeZoomSize and ResetZoomSize compare against and restore it.
        /// </summary>
        private static readonly Size DefZoomSize = new Size(512, 512);
        private const double DefMinZoom = 0d;
        private const double DefMaxZoom = 20d;
        private const double DefZoom = 0d;
        private double _zoom = DefZoom;
        private double _minZoom = DefMinZoom;
        private double _maxZoom = DefMaxZoom;
        /// <summary>
        /// Point.Empty stands for an unset center, as ShouldSerializeCenter and ResetCenter treat
        /// it.
        /// </summary>
        private C1.Win.Interop.Point _center = C1.Win.Interop.Point.Empty;
        private Size _zoomSize = DefZoomSize;
        /// <summary>
        /// Created once and never replaced. The constructor links it to this viewport, and only its
        /// contents change afterwards.
        /// </summary>
        private readonly MapViewportLimits _limits = new MapViewportLimits();

        /// <summary>
        /// The parent Map
        /// </summary>
        private readonly C1Map _parentMap;

        /// <summary>
        /// Gets the tracker.
        /// </summary>
        private ViewportTracker _tracker;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewport"/> class.
        /// </summary>
        /// <param name="map">The parent map.</param>
        internal MapViewport(C1Map map)
        {
            _parentMap = map;
            _limits.SetNotify(this);
        }

        /// <summary>
        /// Gets the parent map.
        /// </summary>
        internal C1Map ParentMap
        {
            get
            {
                return _parentMap;
            }
        }

        /// <summary>
        /// Gets the tracker.
        /// </summary>
        internal ViewportTracker Tracker
        {
            get
            {
                if (_tracker == null)
                {
                    // Built on first access from the parent map, not from this viewport, and
                    // cached for later calls.
                    _tracker = new ViewportTracker(_parentMap);
                }
                return _tracker;
            }
        }

        /// <summary>
        /// Gets or sets the center point of the C1Map.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapViewport.Center", "Gets or sets the center point of the C1Map.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(Design.PointConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Win.Interop.Point Center
        {
            get
            {
                return _center;
            }
            set
            {
                // An equal point returns before either notification runs.
                if (_center == value)
                {
                    return;
                }
                // The field is updated before NotifyChanges and OnCenterChanged run, so reading
                // Center during those calls gives the new point.
                _center = value;
                NotifyChanges();

                // change the center, should to refresh the center of the map
                _parentMap.OnCenterChanged();
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeCenter()
        {
            // Center is hidden from standard designer serialization, but this check still feeds
            // ShouldSerialize below.
            return !_center.IsEmpty;
        }

        [Obfuscation(Exclude = true)]
        private void ResetCenter()
        {
            // Goes through the setter, so resetting a non-empty center also calls OnCenterChanged
            // on the map.
            Center = C1.Win.Interop.Point.Empty;
        }

        /// <summary>
        /// Gets or sets the size for the whole coordinate system limit bounds when zoom level is 0.
        /// </summary>
        [C1Category(C1Category.Behavior)]
        [C1Description("MapViewport.ZoomSize", "Gets or sets the size for the whole coordinate system limit bounds when zoom level is 0.")]
        [NotifyParentProperty(true)]
        public Size ZoomSize
        {
            get
            {
                return _zoomSize;
            }
            set
            {
                // The equality test comes first, so assigning the current size never reaches
                // validation.
                if (_zoomSize == value)
                {
                    return;
                }
                // Both sides must be positive. new Size(0, 512) or new Size(256, -1) throws
                // ArgumentException, while new Size(1, 1) is accepted.
                if (value.Width <= 0 || value.Height <= 0)
                {
                    throw new ArgumentException(Strings.ValidZoomSize);
                }
                _zoomSize = value;
                NotifyChanges();
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeZoomSize()
        {
            return _zoomSize != DefZoomSize;
        }

        [Obfuscation(Exclude = true)]
        private void ResetZoomSize()
        {
            ZoomSize = DefZoomSize;
        }

        /// <summary>
        /// Gets or sets the zoom level of the C1Map.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapViewport.Zoom", "Gets or sets the zoom level of the C1Map.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefZoom)]
        public double Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                // double.Epsilon is the smallest positive double, so this skips only values that
                // are, in practice, exactly equal.
                if (Math.Abs(_zoom - value) < double.Epsilon)
                {
                    return;
                }
                // Checked against the current limits, not the defaults, and the bounds are
                // inclusive. With MinZoom 2 and MaxZoom 10, setting 12 or 1.5 throws
                // ArgumentOutOfRangeException, while 10 is accepted.
                if (value < _minZoom || value > _maxZoom)
                {
                    throw new ArgumentOutOfRangeException("value",
                       string.Format(Strings.ValidZoomRange, _minZoom, _maxZoom));
                }
                _zoom = value;
                NotifyChanges();

                // change the zoom, should to refresh the zoom of the map
                _parentMap.OnZoomChanged();
            }
        }

        /// <summary>
        /// Gets or sets the limit maximum zoom level.
        /// </summary>
        [C1Category(C1Category.Behavior)]
        [C1Description("MapViewport.MaxZoom", "Gets or sets the limit maximum zoom level.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(DefMaxZoom)]
        public double MaxZoom
        {
            get
            {
                return _maxZoom;
            }
            set
            {
                if (_maxZoom == value)
                {
                    return;
                }
                // First the absolute range 0 to 20 is checked, then the current MinZoom. With
                // MinZoom 5, setting MaxZoom to 25 fails the first test and setting it to 3 fails
                // the second.
                if (value < DefMinZoom || value > DefMaxZoom)
                {
                    throw new ArgumentOutOfRangeException("value",
                        string.Format(Strings.ValidZoomRange, DefMinZoom, DefMaxZoom));
                }
                if (value < _minZoom)
                {
                    throw new ArgumentOutOfRangeException("value",
                        Strings.MaxZoomSmallerThanMinZoom);
                }
                _maxZoom = value;

                // update the zoom if found the limit has changed
                if (_zoom > _maxZoom)
                {
                    // Written to the field rather than through Zoom. With Zoom at 15, setting
                    // MaxZoom to 10 leaves Zoom at 10, and the change is reported only by the
                    // NotifyChanges call below.
                    _zoom = _maxZoom;
                }
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the limit minimum zoom level.
        /// </summary>
        [C1Category(C1Category.Behavior)]
        [C1Description("MapViewport.MinZoom", "Gets or sets the limit minimum zoom level.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(DefMinZoom)]
        public double MinZoom
        {
            get
            {
                return _minZoom;
            }
            set
            {
                if (_minZoom == value)
                {
                    return;
                }
                if (value < DefMinZoom || value > DefMaxZoom)
                {
                    throw new ArgumentOutOfRangeException("value",
                         string.Format(Strings.ValidZoomRange, DefMinZoom, DefMaxZoom));
                }
                // A minimum equal to the maximum is allowed, which holds the zoom at a single
                // level.
                if (value > _maxZoom)
                {
                    throw new ArgumentOutOfRangeException("value",
                       Strings.MinZoomGreaterThanMaxZoom);
                }
                _minZoom = value;

                // update the zoom if found the limit has changed
                if (_zoom < _minZoom)
                {
                    // Same direct clamp as in MaxZoom: with Zoom at 0, setting MinZoom to 3 raises
                    // Zoom to 3.
                    _zoom = _minZoom;
                }
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets the viewport limit bounds.
        /// </summary>
        [C1Category(C1Category.Behavior)]
        [C1Description("MapViewport.Limits", "Gets the viewport limit bounds.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MapViewportLimits Limits
        {
            get
            {
                return _limits;
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeLimits()
        {
            // True when any of the four limit coordinates is set, that is, not NaN.
            return _limits.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetLimits()
        {
            _limits.Reset();
            // MapViewportLimits.Reset clears its fields without notifying, so the change is
            // reported here.
            NotifyChanges();
        }

        /// <summary>
        /// Writes the fields directly, without the MinZoom/MaxZoom check or NotifyChanges. Zoom and
        /// center are compared separately, and only the one that differs triggers its map callback.
        /// Returns true if either changed and false if both matched.
        /// </summary>
        internal bool InternalSetZoomCenter(double zoom, Interop.Point center)
        {
            bool changed = false;

            if (Math.Abs(_zoom - zoom) > double.Epsilon)
            {
                changed = true;

                _zoom = zoom;

                // notify the zoom tool changed
                _parentMap.OnZoomChanged();
            }

            // Compared coordinate by coordinate, so a change in X alone or in Y alone counts.
            if (Math.Abs(_center.X - center.X) > double.Epsilon || Math.Abs(_center.Y - center.Y) > double.Epsilon)
            {
                changed = true;

                _center = center;

                // notify the center changed
                _parentMap.OnCenterChanged();
            }

            return changed;
        }

        internal override bool ShouldSerialize()
        {
            // True if any viewport setting differs from its default. Zoom, MinZoom and MaxZoom are
            // compared as raw fields.
            return base.ShouldSerialize() || ShouldSerializeCenter() || _minZoom != DefMinZoom ||
                   _maxZoom != DefMaxZoom || _zoom != DefZoom || ShouldSerializeZoomSize() || ShouldSerializeLimits();
        }

        internal override void Reset()
        {
            base.Reset();
            // Zoom and its limits are restored by field before ResetCenter runs, so any
            // OnCenterChanged call it triggers happens with the zoom already back at 0.
            this._minZoom = DefMinZoom;
            this._maxZoom = DefMaxZoom;
            this._zoom = DefZoom;

            ResetCenter();
            ResetZoomSize();
            ResetLimits();
        }
    }
}
