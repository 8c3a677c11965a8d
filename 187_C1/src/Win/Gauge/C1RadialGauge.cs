/*
 * Implements a gauge laid out along a circular arc: it stores a fraction-based radius, pointer
 * origin, start and sweep angles, and an off angle used when a value is NaN, and writes them to
 * XML omitting values equal to their defaults. Geometry is read back through PaintInfo cast to
 * RadialGaugePaintInfo, whose PX, PY, K, StartAngle, SweepAngle and OffAngle are shared by every
 * mapping and drawing routine here. The GetAlphaAt overloads turn a pixel position into a fraction
 * along the arc (alpha, 0 to 1) or NaN when the point is nearer the off position. DrawPointer and
 * DrawPointerCap each set clipping through GaugeContainer, paint, register a hit-test spot in
 * GaugeContainer.HotSpotList, then reset the clipping.
 */
namespace C1.Win.Gauge
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Framework;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using C1.Win.Gauge.Localization;

    /// <summary>
    /// Represents the gauge in the form of a circle or a part of a circle.
    /// </summary>
    [Designer("C1.Win.Design.C1ComponentDesigner"), DesignTimeVisible(false), ToolboxItem(false)]
    public class C1RadialGauge : C1GaugeBase
    {
        /// <summary>
        /// Created in the constructor and owned by this gauge: it is disposed in Dispose, and
        /// CopySettingsFrom copies settings into it instead of replacing the instance.
        /// </summary>
        private C1GaugeCap _cap;

        private double _radius = 0.46;

        private double _pointerOriginX = 0.5;

        private double _pointerOriginY = 0.5;

        /// <summary>
        /// With the default sweep of 280 the axis runs from -140 to +140 degrees, the maximum end
        /// being StartAngle + SweepAngle when the scale is not reversed.
        /// </summary>
        private double _startAngle = -140;

        private double _sweepAngle = 280;

        /// <summary>
        /// NaN means there is no off position: OffAngle getter then makes OffBeyond return false
        /// and makes DrawPointer skip pointers whose value is NaN.
        /// </summary>
        private double _offAngle = Double.NaN;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialGauge"/> class.
        /// </summary>
        public C1RadialGauge() : base()
        {
            _cap = new C1GaugeCap(this);
        }

        /// <summary>
        /// Releases resources held by this C1RadialGauge object.
        /// </summary>
        /// <param name="disposing">A value indicating whether resources should be disposed.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The cap is disposed only on an explicit dispose that has not yet happened; the base
            // class is disposed in either case.
            if (disposing && !IsDisposed)
            {
                _cap.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IGaugeSerializable overrides

        internal override string GetXmlNodeName()
        {
            return "radialGauge";
        }

        internal override void LoadAttributes(XmlNode node)
        {
            // The base attributes are read first; each value then goes through its property
            // setter, so a negative radius or a NaN origin or angle is ignored and the current
            // value is kept, and each change requests a redraw.
            base.LoadAttributes(node);

            Radius = XmlUtil.Read(node, "radius", 0.46);
            PointerOriginX = XmlUtil.Read(node, "pointerOriginX", 0.5);
            PointerOriginY = XmlUtil.Read(node, "pointerOriginY", 0.5);
            StartAngle = XmlUtil.Read(node, "startAngle", -140d);
            SweepAngle = XmlUtil.Read(node, "sweepAngle", 280d);
            OffAngle = XmlUtil.Read(node, "offAngle", Double.NaN);
        }

        internal override void LoadElements(XmlNode node)
        {
            base.LoadElements(node);

            // The cap reads its own settings from the "cap" child node, after the base elements
            // have been loaded.
            Cap.Load(XmlUtil.GetSubNode(node, "cap"));
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            // The defaults passed here are the same as the field initializers and the ones used
            // when loading, so a value equal to its default can be left out and still load back
            // unchanged.
            XmlUtil.Write(writer, "radius", Radius, 0.46);
            XmlUtil.Write(writer, "pointerOriginX", PointerOriginX, 0.5);
            XmlUtil.Write(writer, "pointerOriginY", PointerOriginY, 0.5);
            XmlUtil.Write(writer, "startAngle", StartAngle, -140d);
            XmlUtil.Write(writer, "sweepAngle", SweepAngle, 280d);
            XmlUtil.Write(writer, "offAngle", OffAngle, Double.NaN);
        }

        internal override void SaveElements(XmlWriter writer)
        {
            base.SaveElements(writer);

            // The cap element is written only when ShouldSerializeCap returns true.
            if (ShouldSerializeCap())
            {
                Cap.Save(writer);
            }
        }
        #endregion

        #region IC1GaugeViewSerializable overrides

        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);

            // The view routines use the same attribute names, defaults and validation as the
            // gauge-level load above.
            Radius = XmlUtil.Read(node, "radius", 0.46);
            PointerOriginX = XmlUtil.Read(node, "pointerOriginX", 0.5);
            PointerOriginY = XmlUtil.Read(node, "pointerOriginY", 0.5);
            StartAngle = XmlUtil.Read(node, "startAngle", -140d);
            SweepAngle = XmlUtil.Read(node, "sweepAngle", 280d);
            OffAngle = XmlUtil.Read(node, "offAngle", Double.NaN);
        }

        internal override void LoadViewElements(XmlNode node)
        {
            base.LoadViewElements(node);

            Cap.Load(XmlUtil.GetSubNode(node, "cap"));
        }

        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);

            XmlUtil.Write(writer, "radius", Radius, 0.46);
            XmlUtil.Write(writer, "pointerOriginX", PointerOriginX, 0.5);
            XmlUtil.Write(writer, "pointerOriginY", PointerOriginY, 0.5);
            XmlUtil.Write(writer, "startAngle", StartAngle, -140d);
            XmlUtil.Write(writer, "sweepAngle", SweepAngle, 280d);
            XmlUtil.Write(writer, "offAngle", OffAngle, Double.NaN);
        }

        internal override void SaveViewElements(XmlWriter writer)
        {
            base.SaveViewElements(writer);

            if (ShouldSerializeCap())
            {
                Cap.Save(writer);
            }
        }
        #endregion

        internal override C1GaugeBase CreateInstance()
        {
            // Under a designer host the clone is created through IDesignerHost.CreateComponent so
            // it becomes a designer component; without a site or host a plain instance is
            // returned.
            if (Site != null)
            {
                IDesignerHost host = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    return (C1RadialGauge)host.CreateComponent(typeof(C1RadialGauge));
                }
            }
            return new C1RadialGauge();
        }

        internal override void CopySettingsFrom(C1GaugeBase gauge)
        {
            base.CopySettingsFrom(gauge);

            // The cast throws InvalidCastException when the source is not a C1RadialGauge. Fields
            // are assigned directly, so the setters' validation and redraw requests are bypassed
            // here.
            C1RadialGauge g = (C1RadialGauge)gauge;
            _radius = g._radius;
            _pointerOriginX = g._pointerOriginX;
            _pointerOriginY = g._pointerOriginY;
            _startAngle = g._startAngle;
            _sweepAngle = g._sweepAngle;
            _offAngle = g._offAngle;

            _cap.CopySettingsFrom(g._cap);
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the fraction-based radius of the gauge.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(0.46)]
        [C1Description("C1RadialGauge.Radius", "Specifies the fraction-based radius of a C1RadialGauge.")]
        public double Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                // Negative radii are ignored while zero is accepted.
                if (_radius != value && value >= 0)
                {
                    _radius = value;
                    Redraw(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the fraction-based X coordinate of the pointer origin of the gauge.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(0.5)]
        [C1Description("C1RadialGauge.PointerOriginX", "Fraction-based X coordinate of the pointer origin of a C1RadialGauge.")]
        public double PointerOriginX
        {
            get
            {
                return _pointerOriginX;
            }
            set
            {
                // NaN is ignored so the origin always stays a number; other values, including ones
                // outside 0..1, are accepted.
                if (_pointerOriginX != value && !double.IsNaN(value))
                {
                    _pointerOriginX = value;
                    Redraw(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the fraction-based Y coordinate of the pointer origin of the gauge.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(0.5)]
        [C1Description("C1RadialGauge.PointerOriginY", "Fraction-based Y coordinate of the pointer origin of a C1RadialGauge.")]
        public double PointerOriginY
        {
            get
            {
                return _pointerOriginY;
            }
            set
            {
                if (_pointerOriginY != value && !double.IsNaN(value))
                {
                    _pointerOriginY = value;
                    Redraw(true);
                }
            }
        }

        /// <summary>
        /// Gets the pixel-based radius of the gauge axis.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RadiusInPixels
        {
            get
            {
                // The pixel radius is the paint scale K times 100, rounded; for example K = 1.5
                // gives 150.
                return (int)Math.Round(((RadialGaugePaintInfo)PaintInfo).K * 100);
            }
        }

        /// <summary>
        /// Gets the X coordinate of the pointer origin in pixels.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PointerOriginXCoordinate
        {
            get
            {
                // Math.Round uses banker's rounding by default, so a PX of 100.5 reports 100 and
                // 101.5 reports 102.
                return (int)Math.Round(((RadialGaugePaintInfo)PaintInfo).PX);
            }
        }

        /// <summary>
        /// Gets the Y coordinate of the pointer origin in pixels.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PointerOriginYCoordinate
        {
            get
            {
                return (int)Math.Round(((RadialGaugePaintInfo)PaintInfo).PY);
            }
        }

        /// <summary>
        /// Gets the pointer cap.
        /// </summary>
        [C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("C1RadialGauge.Cap", "The Gauge pointer cap.")]
        public C1GaugeCap Cap
        {
            get
            {
                return _cap;
            }
        }

        /// <summary>
        /// Indicates whether the Cap should be serialized.
        /// </summary>
        /// <returns>A value indicating whether Cap should be serialized.</returns>
        protected bool ShouldSerializeCap()
        {
            return GaugeUtil.ShouldSerializeObject(_cap);
        }

        /// <summary>
        /// Gets or sets the start angle for the axis.
        /// 0 is the topmost point of the circumference.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(-140d)]
        [C1Description("C1RadialGauge.StartAngle", "Start angle for the C1RadialGauge axis. 0 is the topmost point of the circumference.")]
        public double StartAngle
        {
            get
            {
                return _startAngle;
            }
            set
            {
                // Only NaN is refused; infinite values pass this check.
                if (_startAngle != value && !Double.IsNaN(value))
                {
                    _startAngle = value;
                    Redraw(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the sweep angle for the scale.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(280d)]
        [C1Description("C1RadialGauge.SweepAngle", "Sweep angle for the C1RadialGauge values. The Maximum value will be placed at StartAngle + SweepAngle unless the scale is reversed.")]
        public double SweepAngle
        {
            get
            {
                return _sweepAngle;
            }
            set
            {
                if (_sweepAngle != value && !Double.IsNaN(value))
                {
                    _sweepAngle = value;
                    Redraw(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle for the pointer when the Value is set to NaN.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(Double.NaN)]
        [C1Description("C1RadialGauge.OffAngle", "Gets or sets the angle of the pointer when the C1Gauge.Value value is set to Double.NaN.")]
        public double OffAngle
        {
            get
            {
                return _offAngle;
            }
            set
            {
                // Unlike the other angles, NaN is accepted here because NaN is the value that
                // means there is no off position.
                if (_offAngle != value)
                {
                    _offAngle = value;
                    Redraw(true);
                }
            }
        }

        #endregion

        #region Overridden members

        internal override GaugePaintInfo CreatePaintInfo()
        {
            return new RadialGaugePaintInfo(this);
        }

        /// <summary>
        /// Reports whether the off angle lies at or past the end of the axis that a reversed or
        /// unreversed scale treats as the maximum, compared on raw degrees without wrapping.
        /// Example: start -140, sweep 280, not reversed: an off angle of 150 is beyond (150 &gt;=
        /// 140) and -150 is not; when reversed, start becomes 140 and sweep -280, so -150 is beyond
        /// (-150 &lt;= -140).
        /// </summary>
        internal override bool OffBeyond()
        {
            bool beyond = false;
            if (!Double.IsNaN(_offAngle))
            {
                double startAngle = _startAngle;
                double sweepAngle = _sweepAngle;
                if (IsReversed)
                {
                    startAngle += sweepAngle;
                    sweepAngle = -sweepAngle;
                }
                if (sweepAngle >= 0)
                {
                    beyond = (_offAngle >= startAngle + sweepAngle);
                }
                else
                {
                    beyond = (_offAngle <= startAngle + sweepAngle);
                }
            }
            return beyond;
        }

        #endregion

        #region Drawing infrastructure

        /// <summary>
        /// Maps a pixel to alpha, the fraction of the sweep from the start angle, by measuring the
        /// direction from the pointer origin; points in the gap outside the arc snap to the nearer
        /// end, and the result is NaN when the off angle is closer.
        /// </summary>
        internal override double GetAlphaAt(int x, int y)
        {
            RadialGaugePaintInfo info = (RadialGaugePaintInfo)PaintInfo;

            double alpha = 0;
            double deltaX = x - info.PX;
            double deltaY = y - info.PY;
            // At the origin the direction is undefined, so alpha 0 is returned.
            if ((Math.Abs(deltaX) < 1E-11) && (Math.Abs(deltaY) < 1E-11))
            {
                return alpha;
            }

            double sweepAngle = info.SweepAngle;
            double startAngle = GaugeUtil.Mod360(info.StartAngle);
            double angle = Math.Atan2(deltaY, deltaX) * GaugeUtil.RadToDeg;
            angle = GaugeUtil.Mod360(angle);
            double limitA = 0; // used for testing
            double limitB = 0; // used for testing

            bool beyond = false;
            if (sweepAngle == 0)
            {
                beyond = true;
            }
            else
            {
                // Example with a normalized start of 220 and sweep 280: a point at 10 degrees
                // gives (10-220)/280 < 0, so it is moved by +360 to 370, giving alpha 150/280 =
                // 0.54, inside the arc.
                alpha = (angle - startAngle) / sweepAngle;
                if (alpha < 0)
                {
                    limitA = -alpha; // used for testing
                    angle += Math.Sign(sweepAngle) * 360;
                    alpha = (angle - startAngle) / sweepAngle;
                    if (alpha > 1)
                    {
                        beyond = true;
                        limitB = alpha - 1; // used for testing
                    }
                }
                else
                {
                    if (alpha > 1)
                    {
                        limitB = alpha - 1; // used for testing
                        angle -= Math.Sign(sweepAngle) * 360;
                        alpha = (angle - startAngle) / sweepAngle;
                        if (alpha < 0)
                        {
                            beyond = true;
                            limitA = -alpha; // used for testing
                        }
                    }
                }
                // A point in the gap is compared by how far it lies past each end, in fractions of
                // the sweep. Example: a point at 170 gives -50/280 before the start and 310/280 -
                // 1 = 30/280 past the end, so it snaps to the end: alpha becomes 1 and startAngle
                // is moved to the end angle for the test below.
                if (beyond)
                {
                    if (limitA > limitB)
                    {
                        startAngle += sweepAngle;
                        alpha = 1;
                    }
                    else
                    {
                        alpha = 0;
                    }
                }
            }

            // When the off angle lies outside the arc, the angular distances from the point to the
            // snapped end and to the off angle are each folded to at most 180 degrees, and NaN is
            // returned if the off angle is nearer. Example: arc 220..500, off angle 180 is lifted
            // to 540; a point at 170 is 30 degrees from the end but 10 from the off position, so
            // the result is NaN.
            if (beyond && !Double.IsNaN(info.OffAngle))
            {
                if (sweepAngle >= 0)
                {
                    limitA = GaugeUtil.Mod360(info.StartAngle);
                    limitB = limitA + sweepAngle;
                }
                else
                {
                    limitA = GaugeUtil.Mod360(info.StartAngle + sweepAngle);
                    limitB = limitA - sweepAngle;
                }
                double offAngle = GaugeUtil.Mod360(info.OffAngle);
                if (offAngle < limitA)
                {
                    offAngle += 360;
                }
                if (offAngle > limitB)
                {
                    limitA = GaugeUtil.Mod360(startAngle - angle);
                    if (limitA > 180)
                    {
                        limitA = 360 - limitA;
                    }
                    limitB = GaugeUtil.Mod360(offAngle - angle);
                    if (limitB > 180)
                    {
                        limitB = 360 - limitB;
                    }
                    if (limitB < limitA)
                    {
                        alpha = Double.NaN;
                    }
                }
            }
            return alpha;
        }

        /// <summary>
        /// Incremental variant: the point's direction is measured relative to the angle of the
        /// previous alpha, so the result moves continuously from the last position instead of
        /// snapping across the gap; a NaN previous alpha starts from the off angle when one is set,
        /// otherwise from the start angle.
        /// </summary>
        internal override double GetAlphaAt(int x, int y, double prevAlpha, bool hasBackEnd)
        {
            RadialGaugePaintInfo info = (RadialGaugePaintInfo)PaintInfo;

            double deltaX = x - info.PX;
            double deltaY = y - info.PY;
            if (Math.Abs(deltaX) < 1E-11 && Math.Abs(deltaY) < 1E-11)
            {
                // At the origin the direction is undefined, so the previous alpha is kept
                // unchanged.
                return prevAlpha;
            }

            double sweepAngle = info.SweepAngle;
            double startAngle = info.StartAngle;
            if (!Double.IsNaN(prevAlpha))
            {
                startAngle += prevAlpha * sweepAngle;
            }
            else if (!Double.IsNaN(info.OffAngle))
            {
                startAngle = info.OffAngle;
            }

            double angle = Math.Atan2(deltaY, deltaX)*GaugeUtil.RadToDeg; // -180...180
            // The difference is folded into (-180, 180] so the nearest turn direction wins.
            // Example: reference 350, point at 10 gives -340, folded to +20.
            double delta = GaugeUtil.Mod360(angle) - GaugeUtil.Mod360(startAngle);
            if (delta <= -180)
            {
                delta += 360;
            }
            else if (delta > 180)
            {
                delta -= 360;
            }
            // With a back end, a point more than 100 degrees away is read as the opposite end of
            // the pointer, so the delta is shifted by 180. Example: a delta of 170 becomes -10.
            if (hasBackEnd)
            {
                if (delta < -100)
                {
                    delta += 180;
                }
                else if (delta > 100)
                {
                    delta -= 180;
                }
            }
            // The angle is unwrapped around the reference rather than normalized, so alpha can be
            // computed directly against the unnormalized start angle and then clamped to 0..1.
            angle = startAngle + delta;
            
            double alpha = 0;
            bool beyond = false; // used for testing
            if (sweepAngle == 0)
            {
                beyond = true;
            }
            else
            {
                alpha = (angle - info.StartAngle)/sweepAngle;
                if (alpha < 0)
                {
                    beyond = true;
                    alpha = 0;
                }
                else if (alpha > 1)
                {
                    beyond = true;
                    alpha = 1;
                }
            }

            // On unnormalized angles, NaN is returned only when the point and the off angle lie on
            // the same side outside the arc and the point is nearer the off angle. Example: start
            // -140, sweep 280, off -160: a point at -155 is 15 from the start limit but 5 from the
            // off angle, so the result is NaN.
            if (beyond && !Double.IsNaN(info.OffAngle))
            {
                double limitA = info.StartAngle;
                double limitB = limitA + sweepAngle;
                if (limitA > limitB)
                {
                    double tmp = limitA;
                    limitA = limitB;
                    limitB = tmp;
                }
                if ((angle < limitA) && (info.OffAngle < limitA))
                {
                    if(Math.Abs(limitA - angle) > Math.Abs(angle - info.OffAngle))
                    {
                        alpha = Double.NaN;
                    }
                }
                else
                {
                    if ((angle > limitB) && (info.OffAngle > limitB))
                    {
                        if (Math.Abs(angle - limitB) > Math.Abs(info.OffAngle - angle))
                        {
                            alpha = Double.NaN;
                        }
                    }
                }
            }
            return alpha;
        }

        internal override void DrawPointer(Graphics g, C1GaugePointer pointer, bool shadow)
        {
            RadialGaugePaintInfo info = (RadialGaugePaintInfo)PaintInfo;

            // Length and Offset apply at alpha 0 and Length2 and Offset2 at alpha 1; a NaN second
            // value keeps the size constant along the scale.
            double qlength = pointer.Length;
            double qlength2 = pointer.Length2;
            if (double.IsNaN(qlength2))
            {
                qlength2 = qlength;
            }
            double qoffset = pointer.Offset;
            double qoffset2 = pointer.Offset2;
            if (double.IsNaN(qoffset2))
            {
                qoffset2 = qoffset;
            }

            double ang;
            if (!double.IsNaN(pointer.TempValue))
            {
                // regular drawing
                double alpha = this.ValueToAlpha(pointer.TempValue);
                // Length and offset are interpolated linearly. Example: Length 0.8, Length2 0.4
                // and alpha 0.25 give 0.4*0.25 + 0.4 ... precisely (0.4 - 0.8)*0.25 + 0.8 = 0.7.
                ang = info.SweepAngle*alpha + info.StartAngle;
                qlength = ((qlength2 - qlength)*alpha + qlength);
                qoffset = ((qoffset2 - qoffset)*alpha + qoffset);
            }
            else
            {
                // Value == NaN
                ang = info.OffAngle;
                // With a NaN value the pointer sits at the off angle; it is not drawn when there
                // is none, and it takes the alpha-1 size when OffBeyond places the off angle at
                // the maximum end.
                if (double.IsNaN(ang)) return;
                if (OffBeyond())
                {
                    qlength = qlength2;
                    qoffset = qoffset2;
                }
            }

            double width, height;
            C1GaugeCustomImage custImage = pointer.CustomImage;
            // A common image found by name replaces the pointer's own custom image.
            CommonImage commonImage = GetCommonImage(custImage.CommonImageName);
            if (commonImage != null)
            {
                custImage = commonImage.CustomImage;
            }
            bool paintImage = custImage.GetImageSize(info.K, out width, out height);
            if (paintImage)
            {
                // A zero-sized image means nothing is drawn; returning before UpdateClipping means
                // no clipping has to be reset.
                if ((width == 0) || (height == 0))
                {
                    return;
                }
            }

            GaugeContainer.UpdateClipping(g, this, null, pointer.Clippings);
            
            double angShape = GaugeUtil.Mod360(pointer.ShapeAngle);
            // Images and shapes are built pointing along negative Y; with Y pointing down, a
            // clockwise rotation by ang + 90 turns that direction into the radial direction at
            // ang. This is computed before the orthogonal shift, so a sideways offset moves the
            // pointer but keeps it parallel to the radius.
            double imageAngle = GaugeUtil.Mod360(ang + angShape + 90);

            // convert angle from degrees into radians for trigonometric functions
            ang = ang * GaugeUtil.DegToRad;
            double ff = pointer.OrthogonalOffset * info.K;
            // The sideways offset is mirrored for a negative sweep so it stays on the same side
            // relative to increasing values.
            if(info.SweepAngle < 0)
            {
                ff = -ff;
            }

            qoffset *= info.K;
            qlength *= info.K;

            double sx = 0;
            double sy = 0;
            if (shadow)
            {
                // Shadow offsets are in pixels and only shift the anchor point; the rotation is
                // unchanged.
                sx = pointer.Shadow.OffsetXInt;
                sy = pointer.Shadow.OffsetYInt;
            }

            HitTestSpot spot = null;
            RectangleD rect = new RectangleD();
            if (paintImage)
            {
                // KeepSize uses the image's pixel size, and its height becomes the length;
                // KeepAspectRatio derives the width from the scaled length; otherwise the width
                // comes from pointer.Width scaled by K.
                if (custImage.KeepSize)
                {
                    qlength = height;
                    rect.Width = width;
                }
                else if (custImage.KeepAspectRatio)
                {
                    rect.Width = qlength * width/height;
                }
                else
                {
                    rect.Width = pointer.Width * info.K;
                }
                rect.Height = qlength;

                if ((rect.Width > 0) && (rect.Height > 0))
                {
                    rect.X = -rect.Width * 0.5;
                    switch (pointer.Alignment)
                    {
                        // Out places the image outward from the anchor, In places it inward toward
                        // the origin, and Center straddles the anchor.
                        case C1GaugeAlignment.Out:
                            rect.Y = -qlength;
                            break;
                        case C1GaugeAlignment.Center:
                            rect.Y = -qlength * 0.5;
                            break;
                        case C1GaugeAlignment.In:
                            rect.Y = 0;
                            break;
                    }
                    if (ff != 0)
                    {
                        // The sideways offset is folded into polar form. Example: offset 30 and
                        // sideways 40 give a distance of 50 at an extra atan2(40, 30) = 53.13
                        // degrees.
                        ang += Math.Atan2(ff, qoffset);
                        qoffset = Math.Sqrt(qoffset * qoffset + ff * ff);
                    }

                    double x = Math.Cos(ang) * qoffset + info.PX + sx;
                    double y = Math.Sin(ang) * qoffset + info.PY + sy;
                    g.TranslateTransform((float) x, (float) y);
                    g.RotateTransform((float) imageAngle);
                    if (shadow)
                    {
                        GaugeUtil.DrawImageShadow(g, custImage, rect,
                            pointer.Shadow.OpacityInt);
                    }
                    else
                    {
                        g.DrawImage(custImage.InnerImage, rect.ToRectangleF());
                        if (pointer.IsHitTestable())
                        {
                            // The matrix repeats the Graphics translate-then-rotate, both
                            // prepended by default, so the hit region matches the drawn image
                            // after the transform is reset.
                            Matrix mx = new Matrix();
                            mx.Translate((float)x, (float)y);
                            mx.Rotate((float)imageAngle);
                            Region reg = new Region(rect.ToRectangleF());
                            reg.Transform(mx);
                            mx.Dispose();
                            spot = new HitTestSpot(pointer);
                            spot.AppendRegion(reg);
                            reg.Dispose();
                        }
                    }
                    g.ResetTransform();
                }
            }
            else
            {
                // On Microsoft Windows, angles are measured clockwise.
                // This is because the y-axis points down.
                if (ff != 0)
                {
                    ang += Math.Atan2(ff, qoffset);
                    qoffset = Math.Sqrt(qoffset * qoffset + ff * ff);
                }

                double x = Math.Cos(ang) * qoffset + info.PX + sx;
                double y = Math.Sin(ang) * qoffset + info.PY + sy;

                // The alignment is passed to CreatePath as a start offset along the pointer: Out
                // starts at 0, Center at half the length back, and In at the full length back.
                switch (pointer.Alignment)
                {
                    case C1GaugeAlignment.Out:
                        qoffset = 0;
                        break;
                    case C1GaugeAlignment.Center:
                        qoffset = -qlength * 0.5;
                        break;
                    case C1GaugeAlignment.In:
                        qoffset = -qlength;
                        break;
                }

                GraphicsPath gp = pointer.CustomShape.CreatePath(rect, qoffset, qlength, info.K);
                g.TranslateTransform((float)x, (float)y);
                g.RotateTransform((float)imageAngle);
                if (shadow)
                {
                    Brush sb = new SolidBrush(pointer.Shadow.ColorInt);
                    g.FillPath(sb, gp);
                    sb.Dispose();
                }
                else
                {
                    // The fill and the border are each skipped when their factory returns null, so
                    // a pointer can be outline-only or fill-only.
                    Brush pb = pointer.Filling.CreateBrush(rect);
                    if (pb != null)
                    {
                        g.FillPath(pb, gp);
                        pb.Dispose();
                    }
                    Pen pen = pointer.Border.CreatePen(info.K);
                    if (pen != null)
                    {
                        g.DrawPath(pen, gp);
                        pen.Dispose();
                    }
                    if (pointer.IsHitTestable())
                    {
                        Matrix mx = new Matrix();
                        mx.Translate((float)x, (float)y);
                        mx.Rotate((float)imageAngle);
                        Region reg = new Region(gp);
                        reg.Transform(mx);
                        mx.Dispose();
                        spot = new HitTestSpot(pointer);
                        spot.AppendRegion(reg);
                        reg.Dispose();
                    }
                }
                g.ResetTransform();
                gp.Dispose();
            }

            if (spot != null)
            {
                // The spot is clipped to the current clip before ResetClipping, so only the
                // visible part of the pointer responds to hit testing.
                spot.UpdateClipping(g.Clip);
                GaugeContainer.HotSpotList.Add(spot);
            }

            GaugeContainer.ResetClipping(g);
        }

        /// <summary>
        /// Draws the cap centred on the pointer origin, either as an image or as a filled circle
        /// with extra circles and a border, and registers its hit area.
        /// </summary>
        internal void DrawPointerCap(Graphics g, bool shadow)
        {
            C1GaugeCap cap = Cap;
            RadialGaugePaintInfo info = (RadialGaugePaintInfo)PaintInfo;

            double width, height;
            C1GaugeCustomImage custImage = cap.CustomImage;
            CommonImage commonImage = GetCommonImage(custImage.CommonImageName);
            if (commonImage != null)
            {
                custImage = commonImage.CustomImage;
            }
            bool paintImage = custImage.GetImageSize(info.K, out width, out height);
            if (paintImage)
            {
                if ((width == 0) || (height == 0))
                {
                    return;
                }
            }

            GaugeContainer.UpdateClipping(g, this, null, cap.Clippings);
            
            HitTestSpot spot = null;
            // Cap.Radius is logical, so the diameter is Radius times K times 2. Example: 0.1 at K
            // 1.5 gives 0.3 pixels; 10 gives 30.
            double diameter = cap.Radius*info.K*2;
            if (paintImage)
            {
                // convert image size from logical units into pixels
                RectangleD rect = new RectangleD();
                rect.Width = diameter;
                rect.Height = diameter;
                if (custImage.KeepSize || custImage.KeepAspectRatio)
                {
                    if (custImage.KeepSize)
                    {
                        rect.Width = width;
                        rect.Height = height;
                    }
                    else
                    {
                        // KeepAspectRatio fits the image inside the diameter square. Example: a 40
                        // by 20 image with diameter 30 becomes 30 by 15.
                        if (height < width)
                        {
                            rect.Height = height*diameter/width;
                        }
                        else
                        {
                            rect.Width = width*diameter/height;
                        }
                    }
                }

                if ((rect.Width > 0) && (rect.Height > 0))
                {
                    rect.X = info.PX - rect.Width*0.5;
                    rect.Y = info.PY - rect.Height*0.5;

                    if (shadow)
                    {
                        // The image shadow is offset through a temporary transform that is reset
                        // right after, while the shape shadow below shifts the rectangle instead.
                        g.TranslateTransform((float) cap.Shadow.OffsetXInt,
                            (float) cap.Shadow.OffsetYInt);
                        GaugeUtil.DrawImageShadow(g, custImage, rect, cap.Shadow.OpacityInt);
                        g.ResetTransform();
                    }
                    else
                    {
                        g.DrawImage(custImage.InnerImage, rect.ToRectangleF());
                        if (cap.IsHitTestable())
                        {
                            spot = new HitTestSpot(cap);
                            spot.AppendEllipse(rect);
                        }
                    }
                }
            }
            else
            {
                RectangleD rect = new RectangleD(info.PX - diameter*0.5, info.PY - diameter*0.5,
                    diameter, diameter);

                if (shadow)
                {
                    rect.X += cap.Shadow.OffsetXInt;
                    rect.Y += cap.Shadow.OffsetYInt;
                    SolidBrush sb = new SolidBrush(cap.Shadow.ColorInt);
                    g.FillEllipse(sb, rect.ToRectangleF());
                    sb.Dispose();
                }
                else
                {
                    Brush fb = cap.Filling.CreateBrush(rect);
                    if (fb != null)
                    {
                        g.FillEllipse(fb, rect.ToRectangleF());
                        fb.Dispose();
                    }
                    // The extra circles are drawn after the fill and before the border, so the
                    // border ends up on top.
                    int count = cap.MoreCircles.Count;
                    for (int i = 0; i < count; i++)
                    {
                        C1GaugeCapCircle cc = cap.MoreCircles[i];
                        cc.DrawCircle(g, info);
                    }
                    Pen pen = cap.Border.CreatePen(info.K);
                    if (pen != null)
                    {
                        g.DrawEllipse(pen, rect.ToRectangleF());
                        pen.Dispose();
                    }

                    if (cap.IsHitTestable())
                    {
                        spot = new HitTestSpot(cap);
                        spot.AppendEllipse(rect);
                    }
                }
            }

            if (spot != null)
            {
                // As with the pointer, the spot takes the current clip before clipping is reset.
                spot.UpdateClipping(g.Clip);
                GaugeContainer.HotSpotList.Add(spot);
            }

            GaugeContainer.ResetClipping(g);
        }

#endregion
    }
}
