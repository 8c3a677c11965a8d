/*
 * Keeps a metric and an imperial map scale bar in step with a C1FlexMap. The constructor
 * subscribes to the map's viewport, center, zoom and coordinate-system events, and each of them
 * calls UpdateScale; Dispose removes those handlers. UpdateScale measures the ground distance
 * covered by MinPixels and MaxPixels from the viewport center, picks the "roundest" whole number
 * in that range in small or large units, and interpolates the bar width in pixels for that number.
 * The results are only read back through the Pixels and Label properties.
 */
using System;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using C1.Win.Interop;
using System.Globalization;

namespace C1.FlexMap
{
    /// <summary>
    /// DistanceScale object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DistanceScale : IDisposable
    {
        double _minPixels;
        /// <summary>
        /// Default upper bound for the bar width; the lower bound defaults to zero pixels.
        /// </summary>
        double _maxPixels = 500;
        double _metricPixels;
        double _imperialPixels;
        string _metricLabel = "m";
        string _imperialLabel = "ft";
        readonly C1FlexMap _map;

        internal DistanceScale(C1FlexMap map)
        {
            if (map == null)
                throw new ArgumentNullException("map");
            _map = map;
            _map.ViewportBoundsChanged += OnSizeChanged;
            _map.CenterChanged += OnCenterChanged;
            _map.ZoomChanged += OnZoomChanged;
            _map.CoordinateSystemChanged += OnCoordinateSystemChanged;
        }

        void IDisposable.Dispose()
        {
            if (_map != null)
            {
                _map.ViewportBoundsChanged -= OnSizeChanged;
                _map.CenterChanged -= OnCenterChanged;
                _map.ZoomChanged -= OnZoomChanged;
                _map.CoordinateSystemChanged -= OnCoordinateSystemChanged;
            }
        }

        /// <summary>
        /// The min distance scale label width in pixels.
        /// </summary>
        public double MinPixels
        {
            get { return _minPixels; }
            // Recomputes both scales right away, so the Pixels and Label values always match the
            // current bounds.
            set
            {
                _minPixels = value;
                UpdateScale();
            }
        }

        /// <summary>
        /// The max distance scale label width in pixels.
        /// </summary>
        public double MaxPixels
        {
            get { return _maxPixels; }
            set
            {
                _maxPixels = value;
                UpdateScale();
            }
        }

        /// <summary>
        /// Gets the width of the metric (large unit) distance scale in pixels.
        /// </summary>
        public double MetricPixels
        {
            get { return _metricPixels; }
        }

        /// <summary>
        /// Gets the width of the imperial (small unit) distance scale in pixels.
        /// </summary>
        public double ImperialPixels
        {
            get { return _imperialPixels; }
        }

        /// <summary>
        /// Gets the metric (large unit) distance scale label.
        /// </summary>
        public string MetricLabel
        {
            get { return _metricLabel; }
        }

        /// <summary>
        /// Gets the imperial (small unit) distance scale label.
        /// </summary>
        public string ImperialLabel
        {
            get { return _imperialLabel; }
        }

        void OnSizeChanged(object sender, EventArgs eArgs)
        {
            UpdateScale();
        }

        void OnCenterChanged(object sender, EventArgs eArgs)
        {
            UpdateScale();
        }

        void OnZoomChanged(object sender, EventArgs eArgs)
        {
            UpdateScale();
        }

        void OnCoordinateSystemChanged(object sender, EventArgs eArgs)
        {
            UpdateScale();
        }

        /// <summary>
        /// Updates the distance scale.
        /// </summary>
        public void UpdateScale()
        {
            // The metric pass converts the map distance with factor 1 and labels it "m", while the
            // imperial pass multiplies by 3.2808399 for feet; 1000 and 5280 are the small units
            // per large unit.
            UpdateScale(1, 1000, "km", "m", out _metricPixels, out _metricLabel);
            UpdateScale(3.2808399, 5280, "mi", "ft", out _imperialPixels, out _imperialLabel);
        }

        static string AdjustMetricUnit(ref double kilometers)
        {
            var unit = "km";
            if (kilometers < 0.001F)
            {
                kilometers *= 100000;
                unit = "cm";
            }
            else if (kilometers < 1)
            {
                kilometers *= 1000;
                unit = "m";
            }
            return unit;
        }

        static string AdjustImperialUnit(ref double miles)
        {
            var unit = "mi";
            if (miles < 0.00018939393339678645)
            {
                miles *= 63360;
                unit = "in";
            }
            else if (miles < 1)
            {
                miles *= 5280;
                unit = "ft";
            }
            return unit;
        }

        static int FloorDistance(double distance)
        {
            var burst = Math.Pow(10.0, (int)Math.Log10(distance)) / 2;
            return (int)(Math.Floor(distance / burst) * burst);
        }

        /// <summary>
        /// Worked case: min 0 px gives 0 and max 500 px gives 1234 m. Roundest(0, 1234) is 1000,
        /// whose four digits exceed ceil(log10 1000) = 3, so it switches to km: Roundest(0, 1) = 1
        /// and the label is "1 km". The ratio is 1 / 1.234, about 0.81, giving a width of about 405
        /// px.
        /// </summary>
        void UpdateScale(double meterToUnit, double largeToSmall, string largeUnit, string unit, out double scaleWidth, out string scaleLabel)
        {
            var minDistance = GetDistance(_minPixels) * meterToUnit;
            var maxDistance = GetDistance(_maxPixels) * meterToUnit;
            var scaleDistance = Roundest((int)minDistance, (int)maxDistance);
            // Stays in small units while the number has no more digits than
            // ceil(log10(largeToSmall)): up to 3 digits for meters, and up to 4 digits for feet,
            // since log10 5280 is about 3.72.
            if (scaleDistance.ToString(CultureInfo.CurrentCulture).Length <= Math.Ceiling(Math.Log10(largeToSmall)))
            {
                scaleLabel = string.Concat(scaleDistance, " ", unit);
            }
            else
            {
                minDistance /= largeToSmall;
                maxDistance /= largeToSmall;
                scaleDistance = Roundest((int)minDistance, (int)maxDistance);
                scaleLabel = string.Concat(scaleDistance, " ", largeUnit);
            }
            // Interpolates linearly between the pixel bounds in whichever unit was chosen; the
            // result is clamped so the width is never negative.
            var ratio = (scaleDistance - minDistance) / (maxDistance - minDistance);
            scaleWidth = Math.Max(_minPixels * (1 - ratio) + _maxPixels * ratio, 0);
        }

        /// <summary>
        /// Returns the map's Distance from its Center to the geographic point that lies the given
        /// number of pixels to the right of the viewport's center, offset into screen coordinates
        /// by the viewport's Left and Top.
        /// </summary>
        double GetDistance(double pixels)
        {
            var point = new C1.Win.Interop.Point(_map.ViewportBounds.Width / 2 + pixels, _map.ViewportBounds.Height / 2);
            point.Offset(_map.ViewportBounds.Left, _map.ViewportBounds.Top);
            return _map.Distance(_map.Center, _map.ScreenToGeographic(point));
        }

        /// <summary>
        /// Keeps the leading digits of max up to and including the first digit that differs from
        /// min, and fills the rest with zeros. For example, (1234, 1567) gives "15" padded to 1500,
        /// and when max has more digits than min only its first digit is kept, so (0, 1234) gives
        /// 1000. When the two numbers are equal, max is returned.
        /// </summary>
        static int Roundest(int min, int max)
        {
            var maxString = max.ToString(CultureInfo.InvariantCulture);
            var minString = min.ToString(CultureInfo.InvariantCulture);
            for (int i = 0; i < maxString.Length; i++)
            {
                if (maxString.Length > minString.Length || maxString[i] != minString[i])
                    return int.Parse(maxString.Substring(0, i + 1).PadRight(maxString.Length, '0'), CultureInfo.InvariantCulture);
            }
            return max;
        }
    }
}
