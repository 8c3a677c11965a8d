using System.ComponentModel;
using System.Linq;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a placemark that is drawn as graphical marker on the screen.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorPlacemark : VectorItem
    {
        private object _label;
        private bool _showLabel;
        private LabelPosition _labelPosition;
        private double _labelWidth = -1;
        private IMapStyle _labelStyle;
        private MapMarker _marker;
        private VectorPoint[] _points; // result of point calculations for every geographical point

        /// <summary>
        /// Gets or sets the object to display in the vector item label.
        /// </summary>
        public object Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// Gets or sets the value that determines if the label is visible.
        /// The visibility of the label can also be controlled by label's LOD instance.
        /// </summary>
        public bool ShowLabel
        {
            get { return _showLabel; }
            set { _showLabel = value; }
        }

        /// <summary>
        /// Gets or sets the position of the label relative to the main geometry.
        /// </summary>
        public LabelPosition LabelPosition
        {
            get { return _labelPosition; }
            set { _labelPosition = value; }
        }

        /// <summary>
        /// Gets or sets the angle of the label text rotation.
        /// </summary>
        public float LabelAngle { get; set; }

        /// <summary>
        /// Gets or sets the max width of the label text.
        /// A negative value will be ignored.
        /// </summary>
        public double LabelWidth
        {
            get { return _labelWidth; }
            set { _labelWidth = value; }
        }

        /// <summary>
        /// Gets or sets the object specifying the style of the text.
        /// </summary>
        public IMapStyle LabelStyle
        {
            get { return _labelStyle; }
            set { _labelStyle = value; }
        }

        /// <summary>
        /// Gets or sets the object defining the marker for the vector item.
        /// </summary>
        public MapMarker Marker
        {
            get { return _marker; }
            set { _marker = value; }
        }

        /// <summary>
        /// Gets the points of the placemark as drawn on the screen.
        /// </summary>
        public VectorPoint[] Points
        {
            get { return _points; }
        }

        internal override void UpdateShape(IMapDevice device, C1FlexMap map)
        {
            var pts = MapUtils.GetPlacemarkPoints(this.Geometry);
            var sc = MapUtils.ConvertPoints(pts, map);
            var rc = MapUtils.GetBounds(sc);

            // Clipping only runs when the unclipped bounds are wider or taller than the clip area;
            // smaller shapes keep their raw screen points.
            if (rc.Width > map.ActualClipBounds.Width || rc.Height > map.ActualClipBounds.Height)
            {
                sc = ClippingEngine.ClipPoints(sc, map.ActualClipBounds);
                // Bounds are intersected after clipping so ScreenBounds never extends past the
                // visible area, e.g. 0..3000 clipped to 0..800 gives 0..800.
                rc.Intersect(map.ActualClipBounds);
            }

            SetScreenBounds(rc);
            // Each screen point is wrapped in a fresh VectorPoint, so writing marker and label
            // bounds below never touches the converted point list.
            _points = sc.Select(p => new VectorPoint(p)).ToArray(); // copy to avoid breaking the cached shape.

            // calculate points occupied by the shape and, optionally, the label
            if (this.Label != null)
            {
                // Without a marker the marker size is treated as empty.
                var msize = _marker != null ? _marker.Size : default(Win.Interop.Size);
                var lsize = device.GetPlacemarkLabelSize(this);

                for (int i = 0; i < _points.Length; i++)
                {
                    // VectorPoint is a class, so setting bounds on vp updates the element stored
                    // in _points.
                    var vp = _points[i]; // use specific reference as we update it in the code below

                    // pt is based on Screen.Bounds here (for measuring text we need literal point on the screen)
                    var pt = vp.Location;

                    // location and size of the marker
                    var mbounds = new Win.Interop.Rect(
                        pt.X - msize.Width / 2,
                        pt.Y - msize.Height / 2,
                        msize.Width,
                        msize.Height);

                    // location and size of the corresponding native marker, as drawn by MarkerStyle (via IMapDevice).
                    var sbounds = device.GetPlacemarkShapeBounds(this, mbounds);

                    // Marker bounds are centred on the point: a 10x10 marker at (100,50) spans
                    // (95,45) to (105,55).
                    vp.MarkerBounds = mbounds;
                    vp.ShapeBounds = sbounds;

                    // Label placement is computed from pt, which starts at the point itself;
                    // unknown positions leave the label's top-left at the point.
                    switch (_labelPosition)
                    {
                        case LabelPosition.Center:
                            // Center places the label's middle on the point: a 40x12 label at
                            // (100,50) starts at (80,44).
                            pt.X -= 0.5 * lsize.Width;
                            pt.Y -= 0.5 * lsize.Height;
                            break;
                        case LabelPosition.Bottom:
                            pt.X -= 0.5 * lsize.Width;
                            // Bottom and Top align to the native shape bounds rather than the
                            // marker bounds, so the label hugs the drawn shape.
                            pt.Y = sbounds.Bottom;
                            break;
                        case LabelPosition.Top:
                            pt.X -= 0.5 * lsize.Width;
                            pt.Y = sbounds.Y - lsize.Height;
                            break;
                        case LabelPosition.Left:
                            // With right-to-left layout Left and Right swap sides, so Left puts
                            // the label after the shape's right edge.
                            if (device.RightToLeft)
                                pt.X = sbounds.Right;
                            else
                                pt.X = sbounds.X - lsize.Width;

                            pt.Y -= 0.5 * lsize.Height;
                            break;
                        case LabelPosition.Right:
                            // Mirror of the Left case: in right-to-left layout Right places the
                            // label before the shape.
                            if (device.RightToLeft)
                                pt.X = sbounds.X - lsize.Width;
                            else
                                pt.X = sbounds.Right;

                            pt.Y -= 0.5 * lsize.Height;
                            break;
                        default:
                            break;
                    }

                    vp.LabelBounds = new Win.Interop.Rect(pt, lsize);
                }
            }
        }

        /// <summary>
        /// Determines if the vector item should be drawn.
        /// </summary>
        /// <param name="minsz2">Squared value of the shorter side of the current screen.</param>
        /// <param name="zoom">The current level of detail or -1 if not applicable.</param>
        internal override bool IsVisible(double minsz2, double zoom)
        {
            // A hidden item is never drawn, whatever its level of detail.
            if (!Visible)
                return false;

            // A default Lod means no zoom limits; otherwise zoom must lie within MinZoom..MaxZoom
            // inclusive, so a zoom of -1 fails unless MinZoom allows it.
            if (!Lod.IsDefault)
            {
                if (!(zoom >= Lod.MinZoom && zoom <= Lod.MaxZoom))
                    return false;
            }

            return true;
        }

        internal override bool HitTest(IMapDevice device, C1.Win.Interop.Point point)
        {
            // Points are only set by UpdateShape, so an item not yet laid out never reports a hit.
            if (!ActualVisible || _points == null)
                return false;

            return device.HitTestPlacemark(this, point);
        }
    }

    /// <summary>
    /// Represents a point that is drawn within the map viewport.
    /// </summary>
    public class VectorPoint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VectorPoint"/> class.
        /// </summary>
        /// <param name="location">Location of the point within the map viewport</param>
        public VectorPoint(Win.Interop.Point location)
        {
            Location = location;
        }

        /// <summary>
        /// Gets the location of the point.
        /// </summary>
        public Win.Interop.Point Location { get; set; }

        /// <summary>
        /// Gets or sets the value which determines if the label should be visible.
        /// </summary>
        public bool LabelVisible { get; set; }

        /// <summary>
        /// Gets the bounding box of the point's label.
        /// </summary>
        public Win.Interop.Rect LabelBounds { get; set; }

        /// <summary>
        /// Gets boudning box of the point's marker (as defined by VectorMarker::Marker property)
        /// </summary>
        public Win.Interop.Rect MarkerBounds { get; set; }

        /// <summary>
        /// Gets bounding box of the point's shape (as defined by VectorMarker::Marker::ShapeStyle property.
        /// #note: this property is ignored for shapes that don't need separate shape definition - e.g. Pushpin.
        /// </summary>
        public Win.Interop.Rect ShapeBounds { get; set; }
    }
}
