/*
 * Builds a circular sector, with optional rounded corners and an optional cut-out or enclosed
 * inner circle, as a GDI+ path, then fills it, strokes it and registers it for hit testing. Seven
 * layout values are checked in their setters, and each setter calls Redraw when its value changes.
 * The same values are saved to XML, read back from it and copied between instances. DrawShape and
 * GetRegion scale the radii to device units and shift the start angle so that zero points up. Both
 * then call CreateSectorPath, which builds the outline around the origin, and the result is moved
 * to the alignment center afterwards. CreateSectorPath first tries an inner circle moved along the
 * bisector; when that does not fit, it builds a concentric inner circle instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
    /// <summary>
    /// The C1GaugeSector shape represents a circular sector on the C1RadialGauge control.
    /// </summary>
    public class C1GaugeSector : C1GaugeFilledShape
    {
        /// <summary>
        /// Logical radius of the outer arc. After scaling, DrawShape and GetRegion produce nothing
        /// unless it is strictly greater than the scaled center radius.
        /// </summary>
        private double _outerRadius = 100.0;
        /// <summary>
        /// Half-width of the sector's center. Each straight side is moved outward by this amount,
        /// parallel to its ray, so a zero sweep still gives a bar twice this wide.
        /// </summary>
        private double _centerRadius = 10.0;
        /// <summary>
        /// Requested corner rounding. CreateSectorPath shrinks it to the largest radius the
        /// geometry can hold, so too large a value gives the roundest corner that fits.
        /// </summary>
        private double _cornerRadius = 0.0;
        /// <summary>
        /// Distance along the sector's bisector by which the inner circle's center is moved. It is
        /// used only when the sweep is under 180 degrees and the moved circle passes the fit tests.
        /// </summary>
        private double _innerOffset = 0.0;
        /// <summary>
        /// The magnitude is the inner circle's radius. A negative value, such as this default,
        /// makes CreateSectorPath use the form whose outline encloses the inner disc.
        /// </summary>
        private double _innerRadius = -20.0;
        /// <summary>
        /// In degrees. DrawShape adds 270 so that 0 lands on the top of the circle in GDI+ angle
        /// terms.
        /// </summary>
        private double _startAngle = 0.0;
        /// <summary>
        /// In degrees. The setter keeps it strictly between -360 and 360, and a negative value
        /// extends backward from StartAngle.
        /// </summary>
        private double _sweepAngle = 45.0;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeSector"/> class.
        /// </summary>
        public C1GaugeSector()
        {
        }

        /// <summary>
        /// Node name used for this shape type when its attributes are read from and written to XML.
        /// </summary>
        internal override string GetXmlNodeName() { return "sector"; }
        /// <summary>
        /// Reads the base attributes first, then each layout value with the same default as the
        /// field initializers. The values go through the property setters, so a negative radius, a
        /// NaN or an out-of-range sweep in the XML is ignored and the current value stays.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            this.OuterRadius = XmlUtil.Read(node, "outerRadius", 100.0);
            this.CenterRadius = XmlUtil.Read(node, "centerRadius", 10.0);
            this.InnerOffset = XmlUtil.Read(node, "innerOffset", 0.0);
            this.InnerRadius = XmlUtil.Read(node, "innerRadius", -20.0);
            this.CornerRadius = XmlUtil.Read(node, "cornerRadius", 0.0);
            this.StartAngle = XmlUtil.Read(node, "startAngle", 0.0);
            this.SweepAngle = XmlUtil.Read(node, "sweepAngle", 45.0);
        }
        /// <summary>
        /// Writes the base attributes, then the seven layout values, each with the same default
        /// that LoadAttributes and the initializers use, so reading and writing stay symmetric.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            XmlUtil.Write(writer, "outerRadius", this.OuterRadius, 100.0);
            XmlUtil.Write(writer, "centerRadius", this.CenterRadius, 10.0);
            XmlUtil.Write(writer, "innerOffset", this.InnerOffset, 0.0);
            XmlUtil.Write(writer, "innerRadius", this.InnerRadius, -20.0);
            XmlUtil.Write(writer, "cornerRadius", this.CornerRadius, 0.0);
            XmlUtil.Write(writer, "startAngle", this.StartAngle, 0.0);
            XmlUtil.Write(writer, "sweepAngle", this.SweepAngle, 45.0);
        }
        /// <summary>
        /// Returns a new sector that holds the default layout values.
        /// </summary>
        internal override C1GaugeBaseShape CreateInstance() { return new C1GaugeSector(); }
        /// <summary>
        /// Copies the base settings, then the seven fields. shape must be a C1GaugeSector, because
        /// the direct cast throws InvalidCastException otherwise. The fields are written directly,
        /// so no setter validation runs and no Redraw is triggered per value.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeBaseShape shape)
        {
            base.CopySettingsFrom(shape);
            C1GaugeSector s = (C1GaugeSector)shape;
            _outerRadius = s._outerRadius;
            _centerRadius = s._centerRadius;
            _innerOffset = s._innerOffset;
            _innerRadius = s._innerRadius;
            _cornerRadius = s._cornerRadius;
            _startAngle = s._startAngle;
            _sweepAngle = s._sweepAngle;
        }

        /// <summary>
        /// Gets or sets the logical outer radius of the sector.
        /// </summary>
        [DefaultValue(100.0)]
        [C1Category("Layout")]
        [C1Description("C1GaugeSector.OuterRadius", "Specifies the logical outer radius of the sector.")]
        public double OuterRadius
        {
            get { return _outerRadius; }
            set
            {
                // Negative values are ignored and NaN is ignored too, since every comparison with
                // NaN is false; the old radius stays. Redraw runs only on a real change.
                if (_outerRadius != value && value >= 0.0)
                {
                    _outerRadius = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical radius of the sector center.
        /// </summary>
        [DefaultValue(10.0)]
        [C1Category("Layout")]
        [C1Description("C1GaugeSector.CenterRadius", "Specifies the logical radius of the sector center.")]
        public double CenterRadius
        {
            get { return _centerRadius; }
            set
            {
                // Same acceptance rule as OuterRadius: negatives and NaN are ignored.
                if (_centerRadius != value && value >= 0.0)
                {
                    _centerRadius = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical offset of the inner circle (if the SweepAngle is less than 180 degrees).
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("C1GaugeSector.InnerOffset", "Specifies the logical offset of the inner circle (if the SweepAngle is less than 180 degrees).")]
        public double InnerOffset
        {
            get { return _innerOffset; }
            set
            {
                // Every value except NaN is accepted, infinities included. A negative offset
                // places the inner circle's center on the far side of the origin, opposite the
                // bisector.
                if (_innerOffset != value && !double.IsNaN(value))
                {
                    _innerOffset = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical inner radius of the sector.
        /// </summary>
        [DefaultValue(-20.0)]
        [C1Category("Layout")]
        [C1Description("C1GaugeSector.InnerRadius", "Specifies the logical inner radius of the sector.")]
        public double InnerRadius
        {
            get { return _innerRadius; }
            set
            {
                // The sign is kept on purpose, because CreateSectorPath reads a negative value as
                // the enclosed-disc form. Only NaN is rejected.
                if (_innerRadius != value && !double.IsNaN(value))
                {
                    _innerRadius = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the radius for the sector corners.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("C1GaugeSector.CornerRadius", "Specifies the radius for the sector corners.")]
        public double CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                // Negative values and NaN are ignored, and zero gives sharp corners.
                if (_cornerRadius != value && value >= 0.0)
                {
                    _cornerRadius = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the start angle of the <see cref="C1GaugeSector"/>. 0 is the topmost point of the circumference.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("C1GaugeSector.StartAngle", "Start angle for the C1GaugeSector. 0 is the topmost point of the circumference.")]
        public double StartAngle
        {
            get { return _startAngle; }
            set
            {
                // There is no range check. Values outside 0 to 360 pass through and wrap in the
                // trigonometric and GDI+ arc calls.
                if (_startAngle != value && !double.IsNaN(value))
                {
                    _startAngle = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the sweep angle of the <see cref="C1GaugeSector"/>.
        /// </summary>
        [DefaultValue(45.0)]
        [C1Category("Layout")]
        [C1Description("C1GaugeSector.SweepAngle", "Sweep angle for the C1GaugeSector.")]
        public double SweepAngle
        {
            get { return _sweepAngle; }
            set
            {
                // The open interval keeps a full turn out, and NaN fails both comparisons, so it
                // is ignored. Example: -90 is accepted, while 360 and -360 are not.
                if (_sweepAngle != value && value > -360.0 && value < 360.0)
                {
                    _sweepAngle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Sets clipping, builds the outline in device units, translates the Graphics to the center
        /// to paint, and records a hit-test spot. It then undoes the transform and clipping in
        /// reverse order. The hit-test step relies on the transform already being reset and on the
        /// clip still being active, so this order must be kept.
        /// </summary>
        internal override void DrawShape(Graphics g, BasePaintInfo spi)
        {
            // calculate sector options
            double outerR = this.OuterRadius * spi.K;
            // spi.K converts logical units to pixels. Every length is scaled by it, but the angles
            // are not. Example: with K = 2, OuterRadius 100 becomes 200.
            double centerR = this.CenterRadius * spi.K;
            // When the outer radius is not larger than the center half-width, there is no room for
            // a sector, and asin(centerR / outerR) would be undefined. Returning here happens
            // before clipping is set, so nothing needs undoing.
            if (outerR <= centerR)
                return;
            double innerOffset = this.InnerOffset * spi.K;
            double innerR = this.InnerRadius * spi.K;
            double cornerR = this.CornerRadius * spi.K;
            // GDI+ measures 0 degrees along +X and turns clockwise on screen, so adding 270 makes
            // 0 point straight up. Example: StartAngle 90 becomes 360, which is the right-hand
            // side.
            double startAngle = this.StartAngle + 270.0;
            double sweepAngle = this.SweepAngle;
            // set clipping
            UpdateClipping(g);
            // make path
            System.Drawing.Drawing2D.GraphicsPath path = CreateSectorPath(startAngle, sweepAngle, innerOffset, innerR, outerR, centerR, cornerR);
            // move origin to alignment center
            float x = GetCenterX(spi);
            float y = GetCenterY(spi);
            // The path is built around (0,0), so translating the Graphics places it at the shape's
            // center.
            g.TranslateTransform(x, y);
            // fill
            RectangleD fillingRect = new RectangleD(-outerR, -outerR, outerR + outerR, outerR + outerR);
            Brush filling = this.Filling.CreateBrush(fillingRect);
            // A null brush means no filling. The brush is disposed as soon as the fill is done.
            if (filling != null)
            {
                g.FillPath(filling, path);
                filling.Dispose();
            }
            // draw border
            Pen border = this.Border.CreatePen(spi.K);
            // The pen is created with the same scale factor. A null pen skips the border.
            if (border != null)
            {
                g.DrawPath(border, path);
                border.Dispose();
            }
            // reset origin
            g.ResetTransform();
            // support C1GaugeHitTestInfo
            if (IsHitTestable())
            {
                // The Graphics transform has already been reset, so the region is moved to the
                // center explicitly with a matrix that carries the same offset used for painting.
                System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();
                m.Translate(x, y);
                System.Drawing.Region r = new Region(path);
                r.Transform(m);
                m.Dispose();
                HitTestSpot s = new HitTestSpot(this);
                // r is disposed on the next line, so the spot may use it only during this call.
                s.AppendRegion(r);
                r.Dispose();
                // The clip is read before ResetClipping runs, which limits the hit area to where
                // the shape was actually painted.
                s.UpdateClipping(g.Clip);
                this.AddSpot(s);
            }
            // free path
            path.Dispose();
            // reset clipping
            ResetClipping(g);
        }
        /// <summary>
        /// Returns the outline as a Region scaled by spi.K × scaleFactor and translated to the
        /// center, or null when the outer radius does not exceed the center radius; the caller owns
        /// the Region. The translation uses the unscaled center, so scaleFactor resizes the shape
        /// about its own center. Unlike DrawShape, this method sets no clipping or transform.
        /// </summary>
        internal override Region GetRegion(BasePaintInfo spi, double scaleFactor)
        {
            double f = spi.K * scaleFactor;
            double outerR = this.OuterRadius * f;
            double centerR = this.CenterRadius * f;
            if (outerR <= centerR)
                return null;
            double innerOffset = this.InnerOffset * f;
            double innerR = this.InnerRadius * f;
            double cornerR = this.CornerRadius * f;
            // The same 270-degree shift as DrawShape, so painting and regions line up.
            double startAngle = this.StartAngle + 270.0;
            double sweepAngle = this.SweepAngle;
            // make path
            System.Drawing.Drawing2D.GraphicsPath path = CreateSectorPath(startAngle, sweepAngle, innerOffset, innerR, outerR, centerR, cornerR);
            Region r = new Region(path);
            r.Translate(GetCenterX(spi), GetCenterY(spi));
            path.Dispose();
            return r;
        }

        /// <summary>
        /// Creates path for the sector.
        /// </summary>
        /// <param name="startAngle">Sector starting angle.</param>
        /// <param name="sweepAngle">Sweep angle.</param>
        /// <param name="innerOffset">Inner offset.</param>
        /// <param name="innerR">Inner radius.</param>
        /// <param name="outerR">Outer radius.</param>
        /// <param name="centerR">Center radius.</param>
        /// <param name="cornerR">Corner radius.</param>
        /// <returns>Outline of the sector as a graphics path.</returns>
        private System.Drawing.Drawing2D.GraphicsPath CreateSectorPath(double startAngle, double sweepAngle, double innerOffset, double innerR, double outerR, double centerR, double cornerR)
        {
            // Angles arrive in GDI+ degrees and lengths in pixels, and the path is built around
            // the origin. GraphicsPath joins each added line or arc to the previous end point, so
            // the segments are added in outline order: first side, outer end, second side, inner
            // end.
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

            // some helpful constants
            const double _PI_2 = 1.5707963267948966;
            // Degree and radian factors used with π/2. The literal 1.0E-11 below is the tolerance
            // that treats tiny angles and radii as zero.
            const double DegToRad = 0.017453292519943295;
            const double RadToDeg = 57.29577951308232;

            // make shure sweepAngle is positive
            if (sweepAngle < 0.0)
            {
                // A negative sweep is turned into the same span measured forward. Example: start
                // 300 and sweep -45 become start 255 and sweep 45, which cover the same 255 to 300
                // degrees.
                startAngle += sweepAngle;
                sweepAngle = System.Math.Abs(sweepAngle);
            }
            // convert angles to rad
            startAngle = startAngle * DegToRad;
            sweepAngle = sweepAngle * DegToRad;
            // From here on, the angles are in radians until they are converted back for AddArc.
            double endAngle = startAngle + sweepAngle;
            // outer arc
            float or_x = (float)(-outerR);
            // or_x and or_w describe the bounding square of the outer circle, which every outer
            // arc uses.
            float or_w = (float)(outerR + outerR);

            double sa, r, aux;                              // temporary variables
            double ocx1, ocy1, ocx2, ocy2;                  // corner centers and attraction points
            double lx1, ly1, lx2, ly2;                      // end points of the inner lines
            double icx1, icy1, icx2, icy2;                  // end points of the outer lines
            float ia_w, cr_w, fr;
            // other solutions
            double asin_cent = System.Math.Asin(centerR / outerR);
            bool isOffsetNegative = false;
            // A negative inner radius is a flag, not a length. Its magnitude becomes the radius,
            // and isOffsetNegative selects the form that encloses the inner disc.
            if (innerR < 0.0)
            {
                innerR = System.Math.Abs(innerR);
                isOffsetNegative = true;
            }

            // The moved-circle form is tried only for a nonzero offset and a sweep below 180
            // degrees. If a fit test fails, control leaves this block and the concentric form
            // below is built instead. That form ignores the offset, but any corner clamp already
            // made here stays in effect.
            if (innerOffset != 0.0 && sweepAngle < System.Math.PI)
            {
                // find circle with inner radius and offset
                double hsa = sweepAngle * 0.5;
                // ica is the bisector angle, and the inner circle's center (icx, icy) lies
                // innerOffset along it.
                double ica = startAngle + hsa;
                sa = System.Math.Cos(ica);
                r = System.Math.Sin(ica);
                double icx = sa * innerOffset;
                double icy = r * innerOffset;
                // ocx1/ocy1 is the point where the bisector meets the outer circle. ocx2/ocy2 is
                // the inner circle's point on the bisector: on the outer side normally, or on the
                // side toward the origin when the flag is set.
                ocx1 = sa * outerR;
                ocy1 = r * outerR;
                if (isOffsetNegative)
                {
                    sa = -sa;
                    r = -r;
                }
                ocx2 = sa * innerR + icx;
                ocy2 = r * innerR + icy;
                // find corner radius
                sa = System.Math.Sqrt((ocx2 - ocx1) * (ocx2 - ocx1) + (ocy2 - ocy1) * (ocy2 - ocy1)) * 0.5;
                if (cornerR >= sa)
                    cornerR = sa - 1.0E-11;
                // inner arc
                float ir_x = (float)(icx - innerR);
                float ir_y = (float)(icy - innerR);
                ia_w = (float)(innerR + innerR);
                // make the path
                bool isAsinCorrect = true;
                // Case 1 is a zero sweep, so the shape is a bar of half-width centerR lying along
                // the bisector.
                if (sweepAngle < 1.0E-11)
                {
                    // Case 1. Additional check whether the sector can be drawn completely.
                    if (innerR < centerR)
                    { // Inner radius is too small to satisfy the centerR condition.
                        // The bar edges lie centerR from the axis, so an inner circle narrower
                        // than that can never meet them.
                        isAsinCorrect = false;
                    }
                    else
                    {
                        // solve a triangle: abscissas of the circumference center (sweepAngle = 0.0)
                        sa = System.Math.Sqrt(innerR * innerR - centerR * centerR);
                        if (!isOffsetNegative)
                        {
                            sa = innerOffset + sa;
                        }
                        else
                        {
                            sa = innerOffset - sa;
                        }
                        // With hsa near zero, the right side equals sqrt(outerR² − centerR²),
                        // which is where a bar edge meets the outer circle. If the inner crossing
                        // lies beyond that point, no straight edge is left to draw. Example:
                        // outerR 100 gives 99.50, and 67.32 fits.
                        if (sa > System.Math.Cos(hsa + asin_cent) * outerR)
                        { // Inner radius is too large for the given outer radius.
                            isAsinCorrect = false;
                        }
                    }
                    if (isAsinCorrect)
                    {
                        // A corner wider than the bar's half-width would overlap the opposite
                        // edge, so the radius is kept just below centerR and is never negative.
                        if (cornerR >= centerR)
                            cornerR = centerR - 1.0E-11;
                        if (cornerR < 0.0)
                            cornerR = 0.0;
                        // corner arcs
                        cr_w = (float)(cornerR + cornerR);
                        // center
                        r = outerR - cornerR;
                        // start center and end points
                        if (cornerR < 1.0E-11)
                        {
                            // Without corners, icx1/icx2 are the points where the bar edges meet
                            // the outer circle, and the arc between them spans 2 × asin_cent.
                            icx1 = System.Math.Cos(ica - asin_cent) * r;
                            icy1 = System.Math.Sin(ica - asin_cent) * r;
                            icx2 = System.Math.Cos(ica + asin_cent) * r;
                            icy2 = System.Math.Sin(ica + asin_cent) * r;
                            if (asin_cent > 1.0E-11)
                            {
                                path.AddArc(or_x, or_x, or_w, or_w, (float)((ica - asin_cent) * RadToDeg), (float)((asin_cent + asin_cent) * RadToDeg));
                            }
                            else
                            {
                                // With centerR at zero the two edges coincide, so the second edge
                                // starts where the first one ends.
                                icx2 = icx1;
                                icy2 = icy1;
                            }
                        }
                        else
                        {
                            // Corner circles touch the outer circle from inside, so their centers
                            // lie at radius r = outerR − cornerR. Each center also lies centerR −
                            // cornerR off the axis so that it touches a bar edge, and sa is its
                            // angle from the bisector. Example: r 95, centerR 10 and cornerR 5
                            // give asin(5/95) ≈ 3.02 degrees.
                            sa = System.Math.Asin((centerR - cornerR) / r);
                            ocx1 = System.Math.Cos(ica - sa) * r;
                            ocy1 = System.Math.Sin(ica - sa) * r;
                            ocx2 = System.Math.Cos(ica + sa) * r;
                            ocy2 = System.Math.Sin(ica + sa) * r;
                            // The tangent points on the bar edges lie cornerR from each corner
                            // center, perpendicular to the bar.
                            icx1 = System.Math.Cos(ica - _PI_2) * cornerR + ocx1;
                            icy1 = System.Math.Sin(ica - _PI_2) * cornerR + ocy1;
                            icx2 = System.Math.Cos(ica + _PI_2) * cornerR + ocx2;
                            icy2 = System.Math.Sin(ica + _PI_2) * cornerR + ocy2;
                            // Each outer corner arc turns from a bar edge to the outer circle,
                            // through 90 degrees minus sa.
                            fr = (float)((_PI_2 - sa) * RadToDeg); // sweep angle
                            // make the top corner
                            path.AddArc((float)(ocx1 - cornerR), (float)(ocy1 - cornerR), cr_w, cr_w, (float)((ica - _PI_2) * RadToDeg), fr);
                            // make the arc
                            if (sa > 1.0E-11)
                            {
                                path.AddArc(or_x, or_x, or_w, or_w, (float)((ica - sa) * RadToDeg), (float)((sa + sa) * RadToDeg));
                            }
                            // make the bottom corner
                            path.AddArc((float)(ocx2 - cornerR), (float)(ocy2 - cornerR), cr_w, cr_w, (float)((ica + sa) * RadToDeg), fr);
                        }
                        // In the plain form the corners touch the inner circle from outside, so
                        // their centers sit innerR + cornerR from the inner center. The inner arc
                        // uses a negative sweep, running back toward the first edge.
                        if (!isOffsetNegative)
                        {
                            // center
                            r = innerR + cornerR;
                            // angle
                            sa = System.Math.Asin((centerR - cornerR) / r);
                            // end and start attraction points
                            ocx1 = System.Math.Cos(ica - sa) * r + icx; // it is the bottom end point
                            ocy1 = System.Math.Sin(ica - sa) * r + icy;
                            ocx2 = System.Math.Cos(ica + sa) * r + icx; // it is the top end point
                            ocy2 = System.Math.Sin(ica + sa) * r + icy;
                            // Without corners, the edge runs straight to the inner circle, and the
                            // arc joins the two edges.
                            if (cornerR < 1.0E-11)
                            {
                                // close last line
                                path.AddLine((float)icx2, (float)icy2, (float)ocx2, (float)ocy2);
                                // make the arc
                                if (sa > 1.0E-11)
                                {
                                    path.AddArc(ir_x, ir_y, ia_w, ia_w, (float)((ica + sa) * RadToDeg), -(float)((sa + sa) * RadToDeg));
                                }
                                else
                                {
                                    // A zero-length arc leaves both inner points the same, so the
                                    // closing line starts from the single point reached.
                                    ocx1 = ocx2;
                                    ocy1 = ocy2;
                                }
                                // close last line
                                path.AddLine((float)ocx1, (float)ocy1, (float)icx1, (float)icy1);
                            }
                            else
                            {
                                // bottom corner
                                lx1 = System.Math.Cos(ica - _PI_2) * cornerR + ocx1;
                                // lx/ly are the tangent points on the bar edges, cornerR from each
                                // corner center and perpendicular to the bar.
                                ly1 = System.Math.Sin(ica - _PI_2) * cornerR + ocy1;
                                // top corner
                                lx2 = System.Math.Cos(ica + _PI_2) * cornerR + ocx2;
                                ly2 = System.Math.Sin(ica + _PI_2) * cornerR + ocy2;
                                // Here the corners turn through 90 degrees plus sa, compared with
                                // 90 minus sa at the outer end. The second corner's start angle
                                // adds π because it begins on the opposite side of its circle.
                                fr = (float)((_PI_2 + sa) * RadToDeg);
                                // close last line
                                path.AddLine((float)icx2, (float)icy2, (float)lx2, (float)ly2);
                                // make the top corner
                                path.AddArc((float)(ocx2 - cornerR), (float)(ocy2 - cornerR), cr_w, cr_w, (float)((ica + _PI_2) * RadToDeg), fr);
                                // make the arc
                                if (sa > 1.0E-11)
                                {
                                    path.AddArc(ir_x, ir_y, ia_w, ia_w, (float)((ica + sa) * RadToDeg), -(float)((sa + sa) * RadToDeg));
                                }
                                // make the bottom corner
                                path.AddArc((float)(ocx1 - cornerR), (float)(ocy1 - cornerR), cr_w, cr_w, (float)((ica - sa + System.Math.PI) * RadToDeg), fr);
                                // close last line
                                path.AddLine((float)lx1, (float)ly1, (float)icx1, (float)icy1);
                            }
                        }
                        else
                        {
                            // center
                            r = innerR - cornerR;
                            // angle
                            sa = System.Math.Asin((centerR - cornerR) / r);
                            // With the flag set, the corners lie inside the inner circle at innerR
                            // − cornerR, and the bisector is reversed by π. The inner arc then
                            // runs round the side of the inner circle facing the origin, with a
                            // positive sweep.
                            ica += System.Math.PI;
                            // end and start attraction points
                            ocx1 = System.Math.Cos(ica + sa) * r + icx; // it is the bottom end point
                            ocy1 = System.Math.Sin(ica + sa) * r + icy;
                            ocx2 = System.Math.Cos(ica - sa) * r + icx; // it is the top end point
                            ocy2 = System.Math.Sin(ica - sa) * r + icy;
                            // The same joining rules as the plain form, with the angles mirrored.
                            if (cornerR < 1.0E-11)
                            {
                                // close last line
                                path.AddLine((float)icx2, (float)icy2, (float)ocx2, (float)ocy2);
                                // make the arc
                                if (sa > 1.0E-11)
                                {
                                    path.AddArc(ir_x, ir_y, ia_w, ia_w, (float)((ica - sa) * RadToDeg), (float)((sa + sa) * RadToDeg));
                                }
                                else
                                {
                                    ocx1 = ocx2;
                                    ocy1 = ocy2;
                                }
                                // close last line
                                path.AddLine((float)ocx1, (float)ocy1, (float)icx1, (float)icy1);
                            }
                            else
                            {
                                // bottom corner
                                lx1 = System.Math.Cos(ica + _PI_2) * cornerR + ocx1;
                                ly1 = System.Math.Sin(ica + _PI_2) * cornerR + ocy1;
                                // top corner
                                lx2 = System.Math.Cos(ica - _PI_2) * cornerR + ocx2;
                                ly2 = System.Math.Sin(ica - _PI_2) * cornerR + ocy2;
                                // Here the corners turn through 90 degrees minus sa, because they
                                // sit inside the inner circle.
                                fr = (float)((_PI_2 - sa) * RadToDeg);
                                // close last line
                                path.AddLine((float)icx2, (float)icy2, (float)lx2, (float)ly2);
                                // make the top corner
                                path.AddArc((float)(ocx2 - cornerR), (float)(ocy2 - cornerR), cr_w, cr_w, (float)((ica - _PI_2) * RadToDeg), fr);
                                // make the arc
                                if (sa > 1.0E-11)
                                {
                                    path.AddArc(ir_x, ir_y, ia_w, ia_w, (float)((ica - sa) * RadToDeg), (float)((sa + sa) * RadToDeg));
                                }
                                // make the bottom corner
                                path.AddArc((float)(ocx1 - cornerR), (float)(ocy1 - cornerR), cr_w, cr_w, (float)((ica + sa) * RadToDeg), fr);
                                // close last line
                                path.AddLine((float)lx1, (float)ly1, (float)icx1, (float)icy1);
                            }
                        }
                        // Case 1 succeeded, so the concentric form below is skipped.
                        return path;
                    }
                }
                else
                {
                    // Case 2. Additional checks whether the sector can be drawn completely.
                    double sinH = System.Math.Sin(hsa);
                    // Case 2 covers sweeps between 0 and 180 degrees. The widened sides meet at an
                    // apex on the bisector, behind the origin. This line gives the largest corner
                    // that fits against the outer circle: a circle on the bisector at outerR − c
                    // touches a side when (outerR − c)·sinH + centerR = c. Example: outerR 100,
                    // centerR 10 and sweep 45 give (38.27 + 10) / 1.3827 ≈ 34.9.
                    sa = (outerR * sinH + centerR) / (1.0 + sinH);
                    if (sa <= cornerR)
                    {
                        cornerR = sa - 1.0E-11;
                    }
                    // dx is the apex position along the bisector. It is negative because the apex
                    // lies behind the origin. Example: centerR 10 and sweep 45 give −26.1.
                    double dx = -centerR / sinH;
                    // (innerOffset − dx)·sinH is the distance from the inner center to the sides.
                    // A smaller inner radius means the inner circle never reaches them.
                    if (innerR < (innerOffset - dx) * sinH)
                    {
                        isAsinCorrect = false;
                    }
                    else
                    {
                        // solve a triangle: outer radius, abscissas of the new circumference center and the inner offset.
                        double h2 = outerR * outerR + innerOffset * innerOffset - outerR * innerOffset * System.Math.Cos(hsa + asin_cent) * 2.0;
                        // From here on, innerOffset is measured from the apex rather than from the
                        // origin.
                        innerOffset -= dx;
                        if (!isOffsetNegative)
                        {
                            if (innerOffset < -innerR || innerR * innerR > h2)
                            {
                                isAsinCorrect = false;
                            }
                        }
                        else
                        {
                            // With the flag set, the apex must lie outside the inner circle. When
                            // the outer side ends also lie outside it, a second law-of-cosines
                            // distance, measured from the apex and divided by cos(hsa), must reach
                            // at least the inner center.
                            if (innerOffset < innerR)
                            {
                                isAsinCorrect = false;
                            }
                            else
                            if (innerR * innerR < h2)
                            {
                                h2 = System.Math.Sqrt(outerR * outerR + dx * dx - outerR * dx * System.Math.Cos(hsa + asin_cent) * 2.0);
                                if (h2 / System.Math.Cos(hsa) < innerOffset)
                                {
                                    isAsinCorrect = false;
                                }
                            }
                        }
                    }
                    // All fit tests passed. If any had failed, the concentric form below would be
                    // built instead.
                    if (isAsinCorrect)
                    {
                        // This gives the largest corner that fits in the wedge next to the inner
                        // circle. A circle at distance D from the apex touches the sides when
                        // D·sinH = c, with D = innerOffset ± innerR + c. Example: sinH 0.3827 and
                        // innerOffset + innerR = 80 give 0.3827 × 80 / 0.6173 ≈ 49.6.
                        dx = sinH / (1.0 - sinH);
                        if (!isOffsetNegative)
                            dx *= (innerOffset + innerR);
                        else
                            dx *= (innerOffset - innerR);
                        if (dx <= cornerR)
                        {
                            cornerR = dx - 1.0E-11;
                        }
                        // The clamps above can go below zero when a limit is tiny, so the radius
                        // is floored at 0.
                        if (cornerR < 0.0)
                            cornerR = 0.0;
                        cr_w = (float)(cornerR + cornerR);
                        // Without corners, the outer arc runs between the side ends, hsa +
                        // asin_cent on each side of the bisector.
                        if (cornerR < 1.0E-11)
                        {
                            r = outerR - cornerR;
                            sa = hsa + asin_cent;
                            icx1 = System.Math.Cos(ica - sa) * r;
                            icy1 = System.Math.Sin(ica - sa) * r;
                            icx2 = System.Math.Cos(ica + sa) * r;
                            icy2 = System.Math.Sin(ica + sa) * r;
                            if (sa > 1.0E-11)
                            {
                                path.AddArc(or_x, or_x, or_w, or_w, (float)((ica - sa) * RadToDeg), (float)((sa + sa) * RadToDeg));
                            }
                            else
                            {
                                icx2 = icx1;
                                icy2 = icy1;
                            }
                        }
                        else
                        {
                            // The outer end is computed exactly as in the concentric form: side
                            // feet, tangent lengths, corner centers, then corner, arc and corner.
                            sa = startAngle - _PI_2;
                            ocx1 = System.Math.Cos(sa) * centerR;
                            ocy1 = System.Math.Sin(sa) * centerR;
                            sa = endAngle + _PI_2;
                            ocx2 = System.Math.Cos(sa) * centerR;
                            ocy2 = System.Math.Sin(sa) * centerR;
                            r = System.Math.Sqrt(outerR * outerR + (centerR - outerR) * cornerR * 2.0 - centerR * centerR);
                            icx1 = System.Math.Cos(startAngle) * r + ocx1;
                            icy1 = System.Math.Sin(startAngle) * r + ocy1;
                            icx2 = System.Math.Cos(endAngle) * r + ocx2;
                            icy2 = System.Math.Sin(endAngle) * r + ocy2;
                            // actualize angles
                            sa = System.Math.Asin(((cornerR - centerR) / (outerR - cornerR)));
                            startAngle += sa;
                            sweepAngle -= sa + sa;
                            endAngle -= sa;
                            // outer arc
                            r = outerR - cornerR;
                            ocx1 = System.Math.Cos(startAngle) * r;
                            ocy1 = System.Math.Sin(startAngle) * r;
                            ocx2 = System.Math.Cos(endAngle) * r;
                            ocy2 = System.Math.Sin(endAngle) * r;
                            startAngle = startAngle * RadToDeg;
                            sweepAngle = sweepAngle * RadToDeg;
                            endAngle = endAngle * RadToDeg;
                            sa = (_PI_2 + sa) * RadToDeg;
                            // make the first corner
                            path.AddArc((float)(ocx1 - cornerR), (float)(ocy1 - cornerR), cr_w, cr_w, (float)(startAngle - sa), (float)sa);
                            // make the arc
                            if (sweepAngle > 1.0E-11)
                            {
                                path.AddArc(or_x, or_x, or_w, or_w, (float)startAngle, (float)sweepAngle);
                            }
                            // make the next corner
                            path.AddArc((float)(ocx2 - cornerR), (float)(ocy2 - cornerR), cr_w, cr_w, (float)endAngle, (float)sa);
                        }
                        if (!isOffsetNegative)
                        {
                            // The corner centers lie on a line cornerR inside each side, and that
                            // line crosses the bisector cornerR / sinH from the apex. sa is the
                            // signed distance from the inner center to that crossing.
                            sa = (cornerR / sinH) - innerOffset;
                            // The law of sines in the triangle formed by that crossing, the inner
                            // center and a corner center gives the angle at the corner center. hsa
                            // minus that angle is aux, the angle at the inner center between the
                            // bisector and a corner center.
                            aux = System.Math.Sin(System.Math.PI - hsa) * sa / (innerR + cornerR);
                            aux = hsa - System.Math.Asin(aux);
                            // inner arc
                            r = innerR + cornerR;
                            ocx1 = System.Math.Cos(ica - aux) * r + icx;
                            ocy1 = System.Math.Sin(ica - aux) * r + icy;
                            ocx2 = System.Math.Cos(ica + aux) * r + icx;
                            ocy2 = System.Math.Sin(ica + aux) * r + icy;
                            // Without corners, the outline runs straight in to the inner circle,
                            // arcs back across the bisector, then goes out along the first side.
                            if (cornerR < 1.0E-11)
                            {
                                // close last line
                                path.AddLine((float)icx2, (float)icy2, (float)ocx2, (float)ocy2);
                                // make the arc
                                if (aux > 1.0E-11)
                                {
                                    path.AddArc(ir_x, ir_y, ia_w, ia_w, (float)((ica + aux) * RadToDeg), -(float)((aux + aux) * RadToDeg));
                                }
                                else
                                {
                                    ocx1 = ocx2;
                                    ocy1 = ocy2;
                                }
                                // close last line
                                path.AddLine((float)ocx1, (float)ocy1, (float)icx1, (float)icy1);
                            }
                            else
                            {
                                // hsa + π/2 is each side's normal measured from the bisector. It
                                // locates the tangent points lx/ly cornerR from each corner
                                // center. The corners then turn through 90 degrees plus aux minus
                                // hsa.
                                sa = hsa + _PI_2;
                                // center
                                lx1 = System.Math.Cos(ica - sa) * cornerR + ocx1;
                                ly1 = System.Math.Sin(ica - sa) * cornerR + ocy1;
                                lx2 = System.Math.Cos(ica + sa) * cornerR + ocx2;
                                ly2 = System.Math.Sin(ica + sa) * cornerR + ocy2;
                                // angle
                                fr = (float)((_PI_2 + aux - hsa) * RadToDeg);
                                // close last line
                                path.AddLine((float)icx2, (float)icy2, (float)lx2, (float)ly2);
                                // make the top corner
                                path.AddArc((float)(ocx2 - cornerR), (float)(ocy2 - cornerR), cr_w, cr_w, (float)((ica + sa) * RadToDeg), fr);
                                // make the arc
                                if (aux > 1.0E-11)
                                {
                                    path.AddArc(ir_x, ir_y, ia_w, ia_w, (float)((ica + aux) * RadToDeg), -(float)((aux + aux) * RadToDeg));
                                }
                                // make the bottom corner
                                path.AddArc((float)(ocx1 - cornerR), (float)(ocy1 - cornerR), cr_w, cr_w, (float)((ica - aux + System.Math.PI) * RadToDeg), fr);
                                // close last line
                                path.AddLine((float)lx1, (float)ly1, (float)icx1, (float)icy1);
                            }
                        }
                        else
                        {
                            // With the flag set, the same triangle is used, but the corners lie
                            // inside the inner circle and the bisector is reversed by π.
                            sa = innerOffset - (cornerR / sinH);
                            aux = sa * sinH / (innerR - cornerR);
                            aux = System.Math.Asin(aux) - hsa;
                            ica += System.Math.PI;
                            // inner arc
                            r = innerR - cornerR;
                            ocx1 = System.Math.Cos(ica + aux) * r + icx;
                            ocy1 = System.Math.Sin(ica + aux) * r + icy;
                            ocx2 = System.Math.Cos(ica - aux) * r + icx;
                            ocy2 = System.Math.Sin(ica - aux) * r + icy;
                            if (cornerR < 1.0E-11)
                            {
                                // close last line
                                path.AddLine((float)icx2, (float)icy2, (float)ocx2, (float)ocy2);
                                // make the arc
                                if (aux > 1.0E-11)
                                {
                                    path.AddArc(ir_x, ir_y, ia_w, ia_w, (float)((ica - aux) * RadToDeg), (float)((aux + aux) * RadToDeg));
                                }
                                else
                                {
                                    ocx1 = ocx2;
                                    ocy1 = ocy2;
                                }
                                // close last line
                                path.AddLine((float)ocx1, (float)ocy1, (float)icx1, (float)icy1);
                            }
                            else
                            {
                                // In this form the tangent normals use π/2 − hsa, and the corners
                                // turn through 90 degrees minus aux minus hsa.
                                sa = _PI_2 - hsa;
                                // center
                                lx1 = System.Math.Cos(ica + sa) * cornerR + ocx1;
                                ly1 = System.Math.Sin(ica + sa) * cornerR + ocy1;
                                lx2 = System.Math.Cos(ica - sa) * cornerR + ocx2;
                                ly2 = System.Math.Sin(ica - sa) * cornerR + ocy2;
                                // angle
                                fr = (float)((_PI_2 - aux - hsa) * RadToDeg);
                                // close last line
                                path.AddLine((float)icx2, (float)icy2, (float)lx2, (float)ly2);
                                // make the bottom corner
                                path.AddArc((float)(ocx2 - cornerR), (float)(ocy2 - cornerR), cr_w, cr_w, (float)((ica - sa) * RadToDeg), fr);
                                // make the arc
                                if (aux > 1.0E-11)
                                {
                                    path.AddArc(ir_x, ir_y, ia_w, ia_w, (float)((ica - aux) * RadToDeg), (float)((aux + aux) * RadToDeg));
                                }
                                // make the top corner
                                path.AddArc((float)(ocx1 - cornerR), (float)(ocy1 - cornerR), cr_w, cr_w, (float)((ica + aux) * RadToDeg), fr);
                                // close last line
                                path.AddLine((float)lx1, (float)ly1, (float)icx1, (float)icy1);
                            }
                        }
                        // Case 2 succeeded, so the concentric form is skipped.
                        return path;
                    }
                }
            }

            // normalize radii to prepare for the first case
            if (innerR < centerR)
                innerR = centerR;
            // For the concentric form, innerR is pulled into the range from centerR to outerR so
            // the square roots below stay real. Example: innerR 5 with centerR 10 becomes 10.
            if (innerR > outerR)
                innerR = outerR;

            // Check different cases
            if (innerR == outerR)
            { // sector is actually an arc
                // When the inner and outer radii are equal, there is no area between them. The
                // flag gives the full outer circle, since the disc is enclosed; otherwise the
                // result is a zero-width outline along the outer arc.
                if (isOffsetNegative)
                { // draw an ellipse
                    path.AddEllipse(or_x, or_x, or_w, or_w);
                }
                else
                { // draw a strip
                    // The arc is widened by asin_cent on each side, as for a normal sector. It is
                    // traced forward and then back, so the path returns to its start.
                    startAngle = (startAngle - asin_cent) * RadToDeg;
                    sweepAngle = (sweepAngle + asin_cent + asin_cent) * RadToDeg;
                    if (sweepAngle > 1.0E-11)
                    {
                        path.AddArc(or_x, or_x, or_w, or_w, (float)startAngle, (float)sweepAngle);
                        path.AddArc(or_x, or_x, or_w, or_w, (float)(startAngle + sweepAngle), -(float)sweepAngle);
                    }
                }
                // done
                return path;
            }
            // Case general and special
            bool innerLineVisible = innerR > 0.0;
            // For a sector wider than 180 degrees with the flag set, the two widened sides cross
            // centerR / sin(half the remaining angle) from the origin. A smaller inner circle
            // would lie behind that crossing, so the inner arc is dropped and the sides end at the
            // crossing. Example: sweep 270 and centerR 10 give 10 / sin 45° ≈ 14.14.
            if (isOffsetNegative && sweepAngle > System.Math.PI && centerR > 0.0)
            {
                sa = (2.0 * System.Math.PI - sweepAngle) * 0.5;
                sa = centerR / System.Math.Sin(sa);
                if (innerR < sa)
                {
                    innerLineVisible = false;
                    innerR = sa;
                }
            }
            if (cornerR > 0.0)
            {
                // check center r
                sa = centerR * centerR;
                // The first corner cap is half the length of a straight side between the inner and
                // outer circles, so two corners fit on it. Example: outerR 100, innerR 20 and
                // centerR 10 give (99.50 − 17.32) / 2 ≈ 41.1.
                sa = (System.Math.Sqrt(outerR * outerR - sa) - System.Math.Sqrt(innerR * innerR - sa)) * 0.5;
                if (sa <= cornerR)
                    cornerR = sa - 1.0E-11;

                if (sweepAngle < System.Math.PI)
                {
                    // Below 180 degrees, corners can also meet across the wedge, at the outer end
                    // and, in the plain form, at the inner end. r holds the sine of the
                    // half-sweep.
                    r = System.Math.Sin(sweepAngle * 0.5);
                    // check outer r
                    sa = (outerR * r + centerR) / (1.0 + r);
                    if (sa <= cornerR)
                        cornerR = sa - 1.0E-11;

                    // This checks a corner that touches both sides and the inner circle from
                    // outside: (innerR + c)·r + centerR = c, solved for c.
                    if (innerLineVisible && !isOffsetNegative)
                    {
                        // check double inner line
                        sa = (innerR * r + centerR) / (1.0 - r);
                        if (sa <= cornerR)
                            cornerR = sa - 1.0E-11;
                    }
                }
                // The clamps above can go below zero, so the radius is floored at 0.
                if (cornerR < 0.0)
                    cornerR = 0.0;
            }

            // first corner
            sa = startAngle - _PI_2;
            // ocx1/ocy1 is the foot of the first side: centerR from the origin, perpendicular to
            // the start ray, on its outer side. ocx2/ocy2 is the mirror point for the end ray.
            ocx1 = System.Math.Cos(sa) * centerR;
            ocy1 = System.Math.Sin(sa) * centerR;

            // last corner
            sa = endAngle + _PI_2;
            ocx2 = System.Math.Cos(sa) * centerR;
            ocy2 = System.Math.Sin(sa) * centerR;

            // crossing points of lines
            if (innerLineVisible && !isOffsetNegative)
            {
                // This is the distance along a side from its foot to its inner end. With corners,
                // that end is the tangent point of a corner touching the inner circle from
                // outside, found from t² + (centerR − cornerR)² = (innerR + cornerR)².
                r = System.Math.Sqrt(innerR * innerR + (centerR + innerR) * cornerR * 2.0 - centerR * centerR);
            }
            else
            {
                // Otherwise the side simply meets the inner circle. Example: innerR 20 and centerR
                // 10 give 17.32.
                r = System.Math.Sqrt(innerR * innerR - centerR * centerR);
            }
            // start point of a frst line
            lx1 = System.Math.Cos(startAngle) * r + ocx1;
            ly1 = System.Math.Sin(startAngle) * r + ocy1;
            // end point of a second line
            lx2 = System.Math.Cos(endAngle) * r + ocx2;
            ly2 = System.Math.Sin(endAngle) * r + ocy2;
            // end point of a first line
            r = System.Math.Sqrt(outerR * outerR + (centerR - outerR) * cornerR * 2.0 - centerR * centerR);
            icx1 = System.Math.Cos(startAngle) * r + ocx1;
            icy1 = System.Math.Sin(startAngle) * r + ocy1;
            // start point of a second line
            icx2 = System.Math.Cos(endAngle) * r + ocx2;
            icy2 = System.Math.Sin(endAngle) * r + ocy2;

            // inner arc
            float ir_xy = (float)(-innerR);
            // Bounding square of the concentric inner circle, and the corner diameter used for
            // corner arcs.
            ia_w = (float)(innerR + innerR);
            cr_w = (float)(cornerR + cornerR);

            // The radian start and sweep are saved because the outer-end steps overwrite them with
            // degrees.
            double innerStart = startAngle;
            double innerSweep = sweepAngle;

            // common path
            path.AddLine((float)lx1, (float)ly1, (float)icx1, (float)icy1);
            // The first side is added from its inner end outward. Without a usable corner, the
            // outer arc spans the sweep plus asin_cent on each side, matching where the sides meet
            // the circle.
            if (cornerR < 1.0E-11)
            {
                startAngle = (startAngle - asin_cent) * RadToDeg;
                sweepAngle = (sweepAngle + asin_cent + asin_cent) * RadToDeg;
                if (sweepAngle > 1.0E-11)
                { // make the arc
                    path.AddArc(or_x, or_x, or_w, or_w, (float)startAngle, (float)sweepAngle);
                }
                else
                {
                    // A zero-length arc means both sides coincide, so the second side reuses the
                    // first side's points.
                    icx2 = icx1;
                    icy2 = icy1;
                    lx2 = lx1;
                    ly2 = ly1;
                }
            }
            else
            {
                // check relations of center, corner radius, and outer radius
                sa = System.Math.Asin((cornerR - centerR) / (outerR - cornerR));
                startAngle += sa;
                sweepAngle -= sa + sa;
                endAngle -= sa;

                // outer arc
                r = outerR - cornerR;
                ocx1 = System.Math.Cos(startAngle) * r;
                ocy1 = System.Math.Sin(startAngle) * r;
                ocx2 = System.Math.Cos(endAngle) * r;
                ocy2 = System.Math.Sin(endAngle) * r;
                startAngle = startAngle * RadToDeg;
                sweepAngle = sweepAngle * RadToDeg;
                endAngle = endAngle * RadToDeg;
                // Each outer corner turns through 90 degrees plus sa. The path goes first corner,
                // then the arc from the first tangent point, then the last corner, and the second
                // side runs back inward after that.
                sa = (_PI_2 + sa) * RadToDeg;

                // make the first corner
                path.AddArc((float)(ocx1 - cornerR), (float)(ocy1 - cornerR), cr_w, cr_w, (float)(startAngle - sa), (float)sa);

                // make the arc
                if (sweepAngle > 1.0E-11)
                {
                    path.AddArc(or_x, or_x, or_w, or_w, (float)startAngle, (float)sweepAngle);
                }

                // make the last corner
                path.AddArc((float)(ocx2 - cornerR), (float)(ocy2 - cornerR), cr_w, cr_w, (float)endAngle, (float)sa);
            }
            // make second line
            path.AddLine((float)icx2, (float)icy2, (float)lx2, (float)ly2);

            // corner radius on inner arc
            if (innerLineVisible)
            {
                // With the flag set or without corners, the inner end is a plain arc between the
                // side ends, asin(centerR / innerR) beyond each ray.
                if (isOffsetNegative || cornerR < 1.0E-11)
                {
                    // simple arc
                    sa = System.Math.Asin(centerR / innerR);
                    startAngle = (innerStart - sa) * RadToDeg;
                    sweepAngle = (innerSweep + sa + sa) * RadToDeg;
                    // The arc starts at the second side and runs backward. With the flag set, it
                    // instead runs forward 360 minus the span, round the far side, so the inner
                    // disc is enclosed. Example: sweep 45, innerR 20 and centerR 10 give a span of
                    // 105 degrees, so the flag form draws 255.
                    startAngle += sweepAngle;
                    // check negative offset
                    if (isOffsetNegative)
                        sweepAngle = 360.0 - sweepAngle;
                    else
                        sweepAngle = -sweepAngle;
                    // check sweep angle
                    if (System.Math.Abs(sweepAngle) > 1.0E-11)
                    {
                        path.AddArc(ir_xy, ir_xy, ia_w, ia_w, (float)startAngle, (float)sweepAngle);
                    }
                }
                else
                {
                    // actualize angles
                    startAngle = innerStart;
                    sweepAngle = innerSweep;
                    endAngle = startAngle + sweepAngle;
                    // check relations of center, corner radius, and inner radius
                    sa = System.Math.Asin((cornerR - centerR) / (innerR + cornerR));
                    startAngle += sa;
                    sweepAngle -= sa + sa;
                    endAngle -= sa;

                    // inner arc
                    r = innerR + cornerR;
                    ocx1 = System.Math.Cos(startAngle) * r;
                    ocy1 = System.Math.Sin(startAngle) * r;
                    ocx2 = System.Math.Cos(endAngle) * r;
                    ocy2 = System.Math.Sin(endAngle) * r;
                    startAngle = startAngle * RadToDeg;
                    sweepAngle = sweepAngle * RadToDeg;
                    endAngle = endAngle * RadToDeg;
                    // Inner corners turn through 90 degrees minus sa.
                    sa = (_PI_2 - sa) * RadToDeg;

                    // make the first corner
                    path.AddArc((float)(ocx2 - cornerR), (float)(ocy2 - cornerR), cr_w, cr_w, (float)(endAngle + 180.0 - sa), (float)sa);

                    // make the arc
                    if (sweepAngle > 1.0E-11)
                    {
                        // The inner end is traced in reverse: the end-side corner, then the arc
                        // backward, then the start-side corner, which finishes at the first side's
                        // inner end where the outline began.
                        path.AddArc(ir_xy, ir_xy, ia_w, ia_w, (float)endAngle, -(float)(sweepAngle));
                    }

                    // make the last corner
                    path.AddArc((float)(ocx1 - cornerR), (float)(ocy1 - cornerR), cr_w, cr_w, (float)(startAngle + 180.0), (float)sa);
                }
            }

            // The outline ends at its starting point. The figure is not closed explicitly, and
            // FillPath fills open figures as if they were closed.
            return path;
        }
    }
}
