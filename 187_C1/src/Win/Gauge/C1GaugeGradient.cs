/*
 * Holds the gradient settings of one gauge element and builds a GDI+ gradient brush from them,
 * given a rectangle and two colors chosen by the caller. Setters store local fields and request a
 * redraw. While CreateBrush runs, the named common gradient is placed in _cg, and every getter
 * except CommonGradientName reads from it. CreateBrush shifts and scales the rectangle, then
 * builds a path gradient for the radial and corner-ray directions or a linear gradient for the
 * rest, applying the falloff shape in both cases. Load and Save round-trip the settings through
 * XML attributes with matching defaults.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.ComponentModel;
using C1.Win.Gauge.Localization;
using C1.Framework;

namespace C1.Win.Gauge
{
    ///<summary>
    /// Settings for the gradient fill of a C1GaugeBase element.
    /// </summary>
    public class C1GaugeGradient
    {
        /// <summary>
        /// Used for Redraw and to find the gauge and container in which the common gradient is
        /// looked up.
        /// </summary>
        IGaugeBrushOwner _owner;
        string _commonGradientName = string.Empty;
        /// <summary>
        /// The field initializers match the DefaultValue attributes and the fallbacks used by Load
        /// and Save.
        /// </summary>
        C1GaugeGradientDirection _direction = C1GaugeGradientDirection.ForwardDiagonal;
        C1GaugeGradientFalloff _falloff = C1GaugeGradientFalloff.Plain;
        double _centerPointX = 0.5;
        double _centerPointY = 0.5;
        double _focus = 0.5;
        double _focusScaleX;
        double _focusScaleY;
        double _translateX;
        double _translateY;
        double _scaleX = 1.0;
        double _scaleY = 1.0;
        /// <summary>
        /// Non-null only inside CreateBrush, where it redirects the property getters to the shared
        /// common gradient.
        /// </summary>
        CommonGradient _cg;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeGradient"/> class.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1GaugeGradient()
        {
        }

        internal C1GaugeGradient(IGaugeBrushOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Assigns through the properties, so each value passes the setter checks: a focus of 1.2
        /// or a scale of 0 read from XML is ignored and the previous value stays. A missing
        /// attribute resets its property to the default shown, and Enum.Parse throws for an unknown
        /// direction or falloff name.
        /// </summary>
        internal void Load(XmlNode node)
        {
            CommonGradientName = XmlUtil.Read(node, "commonGradientName", string.Empty);
            string s = XmlUtil.Read(node, "direction", string.Empty);
            if (s.Length > 0)
                Direction = (C1GaugeGradientDirection)Enum.Parse(typeof(C1GaugeGradientDirection), s);
            else
                Direction = C1GaugeGradientDirection.ForwardDiagonal;
            s = XmlUtil.Read(node, "falloff", string.Empty);
            if (s.Length > 0)
                Falloff = (C1GaugeGradientFalloff)Enum.Parse(typeof(C1GaugeGradientFalloff), s);
            else
                Falloff = C1GaugeGradientFalloff.Plain;
            CenterPointX = XmlUtil.Read(node, "centerPointX", 0.5);
            CenterPointY = XmlUtil.Read(node, "centerPointY", 0.5);
            Focus = XmlUtil.Read(node, "focus", 0.5);
            FocusScaleX = XmlUtil.Read(node, "focusScaleX", 0.0);
            FocusScaleY = XmlUtil.Read(node, "focusScaleY", 0.0);
            TranslateX = XmlUtil.Read(node, "translateX", 0.0);
            TranslateY = XmlUtil.Read(node, "translateY", 0.0);
            ScaleX = XmlUtil.Read(node, "scaleX", 1.0);
            ScaleY = XmlUtil.Read(node, "scaleY", 1.0);
        }

        /// <summary>
        /// Direction and falloff are written only when not at their defaults, and the numeric
        /// attributes pass the same defaults Load uses; with _cg null, the element's own values are
        /// written.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.Write(writer, "commonGradientName", CommonGradientName, string.Empty);
            if (Direction != C1GaugeGradientDirection.ForwardDiagonal)
                writer.WriteAttributeString("direction", Direction.ToString());
            if (Falloff != C1GaugeGradientFalloff.Plain)
                writer.WriteAttributeString("falloff", Falloff.ToString());
            XmlUtil.Write(writer, "centerPointX", CenterPointX, 0.5);
            XmlUtil.Write(writer, "centerPointY", CenterPointY, 0.5);
            XmlUtil.Write(writer, "focus", Focus, 0.5);
            XmlUtil.Write(writer, "focusScaleX", FocusScaleX, 0.0);
            XmlUtil.Write(writer, "focusScaleY", FocusScaleY, 0.0);
            XmlUtil.Write(writer, "translateX", TranslateX, 0.0);
            XmlUtil.Write(writer, "translateY", TranslateY, 0.0);
            XmlUtil.Write(writer, "scaleX", ScaleX, 1.0);
            XmlUtil.Write(writer, "scaleY", ScaleY, 1.0);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Raw field copy with no redraw and no range checks; the owner and any transient _cg are
        /// not copied.
        /// </summary>
        internal void CopySettingsFrom(C1GaugeGradient gradient)
        {
            _commonGradientName = gradient._commonGradientName;
            _direction = gradient._direction;
            _falloff = gradient._falloff;
            _centerPointX = gradient._centerPointX;
            _centerPointY = gradient._centerPointY;
            _focus = gradient._focus;
            _focusScaleX = gradient._focusScaleX;
            _focusScaleY = gradient._focusScaleY;
            _translateX = gradient._translateX;
            _translateY = gradient._translateY;
            _scaleX = gradient._scaleX;
            _scaleY = gradient._scaleY;
        }


        /// <summary>
        /// Gets and sets the name of the <see cref="CommonGradient"/> associated with this element.
        /// </summary>
        /// <remarks>
        /// To be able to use Common Gradient, first you need to create one (using C1GaugeContainer's <see cref="C1GaugeContainer.CommonGradients">CommonGradients</see>),
        /// then assign its <see cref="CommonGradient.Name">Name</see> to the CommonGradientName of the gauge element.
        /// If the gauge element belongs to a gauge then the Common Gradient will be searched in both
        /// the parent gauge and C1GaugeContainer, otherwise it is taken from C1GaugeContainer.
        /// </remarks>
        [Browsable(false)]
        [DefaultValue("")]
        public string CommonGradientName
        {
            get { return _commonGradientName; }
            set
            {
                // Null is normalized to empty so that GetCommonGradient can test Length, and both
                // values mean no common gradient.
                if (value == null)
                    value = string.Empty;
                if (_commonGradientName != value)
                {
                    _commonGradientName = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the direction of a gradient brush.
        /// </summary>
        [C1Description("C1GaugeGradient.Direction", "Specifies the direction of a gradient brush.")]
        [DefaultValue(C1GaugeGradientDirection.ForwardDiagonal)]
        public C1GaugeGradientDirection Direction
        {
            // The setter updates only the local field, so a common gradient is never changed
            // through this object.
            get { return _cg == null ? _direction : _cg.Direction; }
            set
            {
                if (_direction != value)
                {
                    _direction = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the type of a gradient falloff. 
        /// </summary>
        [C1Description("C1GaugeGradient.Falloff", "Specifies the type of a gradient falloff.")]
        [DefaultValue(C1GaugeGradientFalloff.Plain)]
        public C1GaugeGradientFalloff Falloff
        {
            get { return _cg == null ? _falloff : _cg.Falloff; }
            set
            {
                if (_falloff != value)
                {
                    _falloff = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Fraction-based X coordinate of the radial gradient center.
        /// </summary>
        [C1Description("C1GaugeGradient.CenterPointX", "Fraction-based X coordinate of the radial gradient center.")]
        [DefaultValue(0.5)]
        public double CenterPointX
        {
            get { return _cg == null ? _centerPointX : _cg.CenterPointX; }
            set
            {
                // Any non-NaN value is accepted, including values outside 0..1, which place the
                // gradient center outside the rectangle.
                if (_centerPointX != value && !double.IsNaN(value))
                {
                    _centerPointX = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Fraction-based Y coordinate of the radial gradient center.
        /// </summary>
        [C1Description("C1GaugeGradient.CenterPointY", "Fraction-based Y coordinate of the radial gradient center.")]
        [DefaultValue(0.5)]
        public double CenterPointY
        {
            get { return _cg == null ? _centerPointY : _cg.CenterPointY; }
            set
            {
                if (_centerPointY != value && !double.IsNaN(value))
                {
                    _centerPointY = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// A value from 0 through 1 that specifies the point where the gradient is
        /// composed of only the ending color. 
        /// </summary>
        [C1Description("C1GaugeGradient.Focus", "A value from 0 through 1 that specifies the point where the gradient is composed of only the ending color.")]
        [DefaultValue(0.5)]
        public double Focus
        {
            get { return _cg == null ? _focus : _cg.Focus; }
            set
            {
                // Out-of-range values are ignored without an exception; Focus is passed to
                // SetBlendTriangularShape or SetSigmaBellShape as the position of the blend peak.
                if (_focus != value && value >= 0 && value <= 1)
                {
                    _focus = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the focus point X coordinate (between 0 and 1) for the radial gradient falloff.
        /// </summary>
        [C1Description("C1GaugeGradient.FocusScaleX", "Specifies the focus point X coordinate (between 0 and 1) for the radial gradient falloff.")]
        [DefaultValue(0.0)]
        public double FocusScaleX
        {
            get { return _cg == null ? _focusScaleX : _cg.FocusScaleX; }
            set
            {
                // The focus scales become PathGradientBrush.FocusScales, so they affect only the
                // radial and corner-ray gradients; the linear builder never reads them.
                if (_focusScaleX != value && value >= 0 && value <= 1)
                {
                    _focusScaleX = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the focus point Y coordinate (between 0 and 1) for the radial gradient falloff.
        /// </summary>
        [C1Description("C1GaugeGradient.FocusScaleY", "Specifies the focus point Y coordinate (between 0 and 1) for the radial gradient falloff.")]
        [DefaultValue(0.0)]
        public double FocusScaleY
        {
            get { return _cg == null ? _focusScaleY : _cg.FocusScaleY; }
            set
            {
                if (_focusScaleY != value && value >= 0 && value <= 1)
                {
                    _focusScaleY = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Moves the gradient area by the specified relative amount along the X-axis (before scaling).
        /// </summary>
        [C1Description("C1GaugeGradient.TranslateX", "Moves the gradient area by the specified relative amount along the X-axis (before scaling).")]
        [DefaultValue(0.0)]
        public double TranslateX
        {
            get { return _cg == null ? _translateX : _cg.TranslateX; }
            set
            {
                // Any non-NaN shift is accepted; CreateBrush multiplies it by the inflated
                // rectangle's width.
                if (_translateX != value && !double.IsNaN(value))
                {
                    _translateX = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Moves the gradient area by the specified relative amount along the Y-axis (before scaling).
        /// </summary>
        [C1Description("C1GaugeGradient.TranslateY", "Moves the gradient area by the specified relative amount along the Y-axis (before scaling).")]
        [DefaultValue(0.0)]
        public double TranslateY
        {
            get { return _cg == null ? _translateY : _cg.TranslateY; }
            set
            {
                if (_translateY != value && !double.IsNaN(value))
                {
                    _translateY = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Scales the width of the gradient area by the specified amount (after translation).
        /// </summary>
        [C1Description("C1GaugeGradient.ScaleX", "Scales the width of the gradient area by the specified amount (after translation).")]
        [DefaultValue(1.0)]
        public double ScaleX
        {
            get { return _cg == null ? _scaleX : _cg.ScaleX; }
            set
            {
                // Only positive factors are accepted, so scaling cannot turn a positive width into
                // zero or a negative value.
                if (_scaleX != value && value > 0)
                {
                    _scaleX = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Scales the height of the gradient area by the specified amount (after translation).
        /// </summary>
        [C1Description("C1GaugeGradient.ScaleY", "Scales the height of the gradient area by the specified amount (after translation).")]
        [DefaultValue(1.0)]
        public double ScaleY
        {
            get { return _cg == null ? _scaleY : _cg.ScaleY; }
            set
            {
                if (_scaleY != value && value > 0)
                {
                    _scaleY = value;
                    Redraw();
                }
            }
        }

        internal IGaugeElementOwner OwnerInner
        {
            get { return _owner; }
        }

        void Redraw()
        {
            if (_owner != null)
                _owner.Redraw(true);
        }

        /// <summary>
        /// Receives colors already resolved by the filling (swap, opacity, fallback) and decides
        /// only the geometry and the brush type; the common gradient is looked up once and cleared
        /// in finally, even if a brush constructor throws.
        /// </summary>
        internal System.Drawing.Brush CreateBrush(RectangleD rect, Color c, Color c2)
        {
            System.Drawing.Brush ret = null;
            _cg = GetCommonGradient();
            try
            {
                // Translation uses the unscaled size, and scaling keeps the left and top edges
                // fixed. Example: an inflated rectangle with X 0 and width 100, TranslateX 0.1 and
                // ScaleX 2 ends with X 10 and width 200.
                System.Drawing.RectangleF rc = rect.Inflate(1);
                rc.X += (float)TranslateX * rc.Width;
                rc.Y += (float)TranslateY * rc.Height;
                rc.Width *= (float)ScaleX;
                rc.Height *= (float)ScaleY;
                C1GaugeGradientDirection d = Direction;
                // RadialInner, RadialOuter and CornerRay need a path gradient; every other
                // direction goes to the linear builder.
                if (d == C1GaugeGradientDirection.RadialInner || d == C1GaugeGradientDirection.RadialOuter || d == C1GaugeGradientDirection.CornerRay)
                    ret = CreatePathGradientBrush(rc, c, c2, d);
                else
                    ret = CreateLinearGradientBrush(rc, c, c2, d);
            }
            finally
            {
                _cg = null;
            }
            return ret;
        }

        /// <summary>
        /// The outline is an ellipse, or the rectangle itself for CornerRay. c sits at the center
        /// point and c2 on the whole outline, because a single SurroundColors entry applies to
        /// every point of the path.
        /// </summary>
        System.Drawing.Brush CreatePathGradientBrush(System.Drawing.RectangleF rc, Color c, Color c2, C1GaugeGradientDirection direction)
        {
            GraphicsPath path = new GraphicsPath();
            // The center is computed before RadialOuter enlarges the rectangle, so CenterPointX
            // and CenterPointY stay relative to the translated and scaled area.
            float x = (float)CenterPointX * rc.Width + rc.X;
            float y = (float)CenterPointY * rc.Height + rc.Y;
            // RadialOuter grows the ellipse by √2 about the rectangle's center, so the ellipse
            // passes through the rectangle's corners. Example: width 100 becomes about 141.42, and
            // X moves left by about 20.71.
            if (direction == C1GaugeGradientDirection.RadialOuter)
            {
                float k = (float)Math.Sqrt(2.0);
                float sz = rc.Width * k;
                rc.X += (rc.Width - sz) * 0.5f;
                rc.Width = sz;
                sz = rc.Height * k;
                rc.Y += (rc.Height - sz) * 0.5f;
                rc.Height = sz;
            }
            if (direction == C1GaugeGradientDirection.CornerRay)
                path.AddRectangle(rc);
            else
                path.AddEllipse(rc);
            System.Drawing.Drawing2D.PathGradientBrush brush = new PathGradientBrush(path);
            path.Dispose();
            brush.CenterColor = c;
            brush.CenterPoint = new PointF(x, y);
            brush.SurroundColors = new Color[] { c2 };
            // Plain keeps the brush's default blend; Triangular and SigmaBell reshape it with the
            // peak at Focus.
            C1GaugeGradientFalloff f = Falloff;
            if (f == C1GaugeGradientFalloff.Triangular)
                brush.SetBlendTriangularShape((float)Focus);
            else if (f == C1GaugeGradientFalloff.SigmaBell)
                brush.SetSigmaBellShape((float)Focus);
            brush.FocusScales = new PointF((float)FocusScaleX, (float)FocusScaleY);
            return brush;
        }

        System.Drawing.Brush CreateLinearGradientBrush(System.Drawing.RectangleF rc, Color c, Color c2, C1GaugeGradientDirection direction)
        {
            // BackwardDiagonal is the starting value, so that direction and any value not listed
            // in the switch produce a backward-diagonal gradient.
            LinearGradientMode gm = LinearGradientMode.BackwardDiagonal;
            switch (direction)
            {
                case C1GaugeGradientDirection.ForwardDiagonal:
                    gm = LinearGradientMode.ForwardDiagonal;
                    break;
                case C1GaugeGradientDirection.Horizontal:
                    gm = LinearGradientMode.Horizontal;
                    break;
                case C1GaugeGradientDirection.Vertical:
                    gm = LinearGradientMode.Vertical;
                    break;
            }
            // The brush spans the translated and scaled rectangle, running from c to c2 along the
            // chosen mode.
            LinearGradientBrush brush = new LinearGradientBrush(rc, c, c2, gm);
            C1GaugeGradientFalloff falloff = Falloff;
            if (falloff == C1GaugeGradientFalloff.Triangular)
                brush.SetBlendTriangularShape((float)Focus);
            else if (falloff == C1GaugeGradientFalloff.SigmaBell)
                brush.SetSigmaBellShape((float)Focus);
            return brush;
        }

        /// <summary>
        /// Mirrors the common filling lookup: an empty name gives null, and the gauge's
        /// CommonGradients is searched before the container's, so a gauge entry shadows a container
        /// entry with the same name.
        /// </summary>
        CommonGradient GetCommonGradient()
        {
            CommonGradient ret = null;
            string name = CommonGradientName;
            if (name.Length > 0)
            {
                C1GaugeBase gauge = _owner.Gauge;
                if (gauge != null)
                    ret = gauge.CommonGradients[name];
                if (ret == null)
                    ret = _owner.GaugeContainer.CommonGradients[name];
            }
            return ret;
        }
	}
}
