using System.Runtime;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;
using System.ComponentModel;

namespace C1.Win.Gauge
{
    using System.Security;
    using C1.Win.Gauge.Design;
    using System.Drawing.Design;
    using System.ComponentModel.Design.Serialization;
    using System.ComponentModel.Design;
    using System.CodeDom;
    using System.CodeDom.Compiler;

    /// <summary>
    /// <see cref="T:C1.Win.Gauge.C1LinearGauge"/> and <see cref="T:C1.Win.Gauge.C1RadialGauge"/> strokes that can be shared between
    /// multiple ranges, pointers or faces.
    /// </summary>

    public class CommonShape : CommonItem
    {
        private double _startAngle;
        private double _startRadius;
        private double _endAngle;
        private double _endRadius;
        private double _startSwellAngle;
        private double _startSwellLength;
        private double _startSwellWidth;
        private double _endSwellAngle;
        private double _endSwellLength;
        private double _endSwellWidth;
        /// <summary>
        /// Both cap widths start at 5.0, matching their DefaultValue attributes and the Load and
        /// Save defaults.
        /// </summary>
        private double _startWidth = 5.0;
        private double _endWidth = 5.0;
        private bool _scaleStartRadius = true;
        private bool _scaleEndRadius = true;

        internal override void Load(XmlNode node)
        {
            // Name is read first. The scale flags are read before the radii, though neither setter
            // depends on the other.
            Name = XmlUtil.Read(node, "name", string.Empty);
            ScaleStartRadius = XmlUtil.Read(node, "scaleStartRadius", true);
            ScaleEndRadius = XmlUtil.Read(node, "scaleEndRadius", true);
            // Each value goes through its property setter, so out-of-range values in the XML are
            // ignored and the field keeps its current value instead of the default. An attribute
            // of startAngle="95" on a shape holding 20 leaves 20 in place.
            StartAngle = XmlUtil.Read(node, "startAngle", 0.0);
            StartRadius = XmlUtil.Read(node, "startRadius", 0.0);
            StartWidth = XmlUtil.Read(node, "startWidth", 5.0);
            EndAngle = XmlUtil.Read(node, "endAngle", 0.0);
            EndRadius = XmlUtil.Read(node, "endRadius", 0.0);
            EndWidth = XmlUtil.Read(node, "endWidth", 5.0);
            StartSwellAngle = XmlUtil.Read(node, "startSwellAngle", 0.0);
            StartSwellLength = XmlUtil.Read(node, "startSwellLength", 0.0);
            StartSwellWidth = XmlUtil.Read(node, "startSwellWidth", 0.0);
            EndSwellAngle = XmlUtil.Read(node, "endSwellAngle", 0.0);
            EndSwellLength = XmlUtil.Read(node, "endSwellLength", 0.0);
            EndSwellWidth = XmlUtil.Read(node, "endSwellWidth", 0.0);
        }

        internal override void Save(XmlWriter writer)
        {
            // Each Write call receives the same default that Load passes to Read and that the
            // field initializers use: true, 0.0 or 5.0. These three sets of defaults must stay in
            // step, or a value equal to one default would be lost or changed on a round trip.
            writer.WriteStartElement("commonShape");
            XmlUtil.Write(writer, "name", Name, string.Empty);
            XmlUtil.Write(writer, "scaleStartRadius", ScaleStartRadius, true);
            XmlUtil.Write(writer, "scaleEndRadius", ScaleEndRadius, true);
            XmlUtil.Write(writer, "startAngle", StartAngle, 0.0);
            XmlUtil.Write(writer, "startRadius", StartRadius, 0.0);
            XmlUtil.Write(writer, "startWidth", StartWidth, 5.0);
            XmlUtil.Write(writer, "endAngle", EndAngle, 0.0);
            XmlUtil.Write(writer, "endRadius", EndRadius, 0.0);
            XmlUtil.Write(writer, "endWidth", EndWidth, 5.0);
            XmlUtil.Write(writer, "startSwellAngle", StartSwellAngle, 0.0);
            XmlUtil.Write(writer, "startSwellLength", StartSwellLength, 0.0);
            XmlUtil.Write(writer, "startSwellWidth", StartSwellWidth, 0.0);
            XmlUtil.Write(writer, "endSwellAngle", EndSwellAngle, 0.0);
            XmlUtil.Write(writer, "endSwellLength", EndSwellLength, 0.0);
            XmlUtil.Write(writer, "endSwellWidth", EndSwellWidth, 0.0);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Creates a blank shape carrying the field initializer defaults: widths of 5.0, scale
        /// flags true, everything else 0.
        /// </summary>
        internal override CommonItem CreateInstance()
        {
            return new CommonShape();
        }
        /// <summary>
        /// Copies the backing fields directly and skips the setters. No range check runs and Redraw
        /// is never called, so the caller must trigger any repaint. The cast throws
        /// InvalidCastException if cbi is not a CommonShape. Name is not copied here.
        /// </summary>
        internal override void CopySettingsFrom(CommonItem cbi)
        {
            CommonShape shape = (CommonShape)cbi;
            _scaleStartRadius = shape._scaleStartRadius;
            _scaleEndRadius = shape._scaleEndRadius;
            _startAngle = shape._startAngle;
            _startRadius = shape._startRadius;
            _startWidth = shape._startWidth;
            _endAngle = shape._endAngle;
            _endRadius = shape._endRadius;
            _endWidth = shape._endWidth;
            _startSwellAngle = shape._startSwellAngle;
            _startSwellLength = shape._startSwellLength;
            _startSwellWidth = shape._startSwellWidth;
            _endSwellAngle = shape._endSwellAngle;
            _endSwellLength = shape._endSwellLength;
            _endSwellWidth = shape._endSwellWidth;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of the <see cref="StartRadius"/> property should be scaled.
        /// </summary>
        [C1Description("CommonShape.ScaleStartRadius", "Indicates whether the value of the StartRadius property should be scaled.")]
        [C1Category("Shape")]
        [DefaultValue(true)]
        public bool ScaleStartRadius
        {
            get { return _scaleStartRadius; }
            // Like the numeric setters, this setter calls Redraw when the flag changes.
            set
            {
                if (_scaleStartRadius != value)
                {
                    _scaleStartRadius = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the value of the <see cref="EndRadius"/> property should be scaled.
        /// </summary>
        [C1Description("CommonShape.ScaleEndRadius", "Indicates whether the value of the EndRadius property should be scaled.")]
        [C1Category("Shape")]
        [DefaultValue(true)]
        public bool ScaleEndRadius
        {
            get { return _scaleEndRadius; }
            // Like ScaleStartRadius, this setter calls Redraw when the flag changes.
            set
            {
                if (_scaleEndRadius != value)
                {
                    _scaleEndRadius = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the angle of the start cap (between -90 and 90).
        /// </summary>
        [C1Description("CommonShape.StartAngle", "Specifies the angle of the start cap (between -90 and 90).")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double StartAngle
        {
            get { return _startAngle; }
            set
            {
                // Bounds are exclusive, so exactly -90 or 90 is rejected. A rejected value, NaN
                // included, is dropped without an exception and the old angle stays. For example,
                // setting 90.0 leaves a current 30.0 unchanged and does not redraw.
                if (_startAngle != value && value > -90.0 && value < 90.0)
                {
                    _startAngle = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical radius of the start cap.
        /// </summary>
        [C1Description("CommonShape.StartRadius", "Specifies the logical radius of the start cap.")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double StartRadius
        {
            get { return _startRadius; }
            set
            {
                // Radius has no range limit, so negative and infinite values are accepted. Only
                // NaN is filtered out. The NaN check also matters because NaN != NaN is always
                // true, so without it every NaN assignment would trigger a redraw.
                if (_startRadius != value && !(double.IsNaN(value)))
                {
                    _startRadius = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical width of the start cap.
        /// </summary>
        [C1Description("CommonShape.StartWidth", "Specifies the logical width of the start cap.")]
        [C1Category("Shape")]
        [DefaultValue(5.0)]
        public double StartWidth
        {
            get { return _startWidth; }
            set
            {
                // Zero is allowed but negatives are not. A rejected value leaves the previous
                // width in place without raising an error.
                if (_startWidth != value && value >= 0.0)
                {
                    _startWidth = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the angle of the end cap (between -90 and 90).
        /// </summary>
        [C1Description("CommonShape.EndAngle", "Specifies the angle of the end cap (between -90 and 90).")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double EndAngle
        {
            get { return _endAngle; }
            set
            {
                if (_endAngle != value && value > -90.0 && value < 90.0)
                {
                    _endAngle = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical radius of the end cap.
        /// </summary>
        [C1Description("CommonShape.EndRadius", "Specifies the logical radius of the end cap.")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double EndRadius
        {
            get { return _endRadius; }
            set
            {
                if (_endRadius != value && !(double.IsNaN(value)))
                {
                    _endRadius = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical width of the end cap.
        /// </summary>
        [C1Description("CommonShape.EndWidth", "Specifies the logical width of the end cap.")]
        [C1Category("Shape")]
        [DefaultValue(5.0)]
        public double EndWidth
        {
            get { return _endWidth; }
            set
            {
                if (_endWidth != value && value >= 0.0)
                {
                    _endWidth = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the angle of the swell on the start cap (between -90 and 90).
        /// </summary>
        [C1Description("CommonShape.StartSwellAngle", "Specifies the angle of the swell on the start cap (between -90 and 90).")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double StartSwellAngle
        {
            get { return _startSwellAngle; }
            set
            {
                // Same exclusive range of -90 to 90 as the cap angles. An assignment outside it is
                // dropped silently.
                if (_startSwellAngle != value && value > -90.0 && value < 90.0)
                {
                    _startSwellAngle = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the angle of the swell on the end cap (between -90 and 90).
        /// </summary>
        [C1Description("CommonShape.EndSwellAngle", "Specifies the angle of the swell on the end cap (between -90 and 90).")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double EndSwellAngle
        {
            get { return _endSwellAngle; }
            set
            {
                if (_endSwellAngle != value && value > -90.0 && value < 90.0)
                {
                    _endSwellAngle = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical length of the swell on the start cap.
        /// </summary>
        [C1Description("CommonShape.StartSwellLength", "Specifies the logical length of the swell on the start cap.")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double StartSwellLength
        {
            get { return _startSwellLength; }
            set
            {
                // Swell length must be non-negative. Zero is the default and is accepted.
                if (_startSwellLength != value && value >= 0.0)
                {
                    _startSwellLength = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical length of the swell on the end cap.
        /// </summary>
        [C1Description("CommonShape.EndSwellLength", "Specifies the logical length of the swell on the end cap.")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double EndSwellLength
        {
            get { return _endSwellLength; }
            set
            {
                if (_endSwellLength != value && value >= 0.0)
                {
                    _endSwellLength = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical width of the swell on the start cap.
        /// </summary>
        [C1Description("CommonShape.StartSwellWidth", "Specifies the logical width of the swell on the start cap.")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double StartSwellWidth
        {
            get { return _startSwellWidth; }
            set
            {
                // Swell width must be non-negative. The default is 0, unlike the cap widths, which
                // default to 5.0.
                if (_startSwellWidth != value && value >= 0.0)
                {
                    _startSwellWidth = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical width of the swell on the end cap.
        /// </summary>
        [C1Description("CommonShape.EndSwellWidth", "Specifies the logical width of the swell on the end cap.")]
        [C1Category("Shape")]
        [DefaultValue(0.0)]
        public double EndSwellWidth
        {
            get { return _endSwellWidth; }
            set
            {
                if (_endSwellWidth != value && value >= 0.0)
                {
                    _endSwellWidth = value;
                    Redraw();
                }
            }
        }
    }
}
