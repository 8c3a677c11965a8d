/*
 * A linear gauge that places values on a straight axis, with the axis and the band across it set
 * as fractions of the gauge area. Its layout settings are saved to and loaded from XML attributes,
 * and each setter asks for a redraw. CreatePaintInfo supplies a LinearGaugePaintInfo, which turns
 * those fractions into pixel coordinates. The pixel properties, GetAlphaAt and DrawPointer all
 * read from that paint info. GetAlphaAt maps a point to a fraction along the axis, and DrawPointer
 * uses the same layout to position, rotate, paint and register each pointer for hit testing.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Defines an item that represents a linear gauge and all its behavior.
	/// </summary>
	[
	DesignTimeVisible(false),
	ToolboxItem(false),
	Designer("C1.Win.Design.C1ComponentDesigner")
	]
	public class C1LinearGauge : C1GaugeBase
	{
#pragma warning disable 1591 // we do not want to document the private fields
		/// <summary>
		/// These initial values match the defaults passed to the XmlUtil Read and Write calls and
		/// the DefaultValue attributes, so keep all three in step when changing one.
		/// </summary>
		private C1GaugeOrientation _orientation;
		private double _axisLength = 0.90;
		private double _axisStart = 0.05;
		private double _baseOrigin = 0.09;
		private double _baseFactor = 0.82;
		/// <summary>
		/// NaN means there is no off position. In that state DrawPointer skips pointers whose value
		/// is NaN, and GetAlphaAt never returns NaN.
		/// </summary>
		private double _offPosition = double.NaN;
#pragma warning restore 1591

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LinearGauge"/> object.
		/// </summary>
		public C1LinearGauge()
		{
		}

		#endregion ** ctor

		#region ** persistence
		internal override string GetXmlNodeName()
		{
			return "linearGauge";
		}

		/// <summary>
		/// Every attribute is read with a default, so an attribute missing from the node resets
		/// that setting instead of keeping the current one. Enum.Parse throws if the orientation
		/// text is not a member name.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			string val = Framework.XmlUtil.Read(node, "orientation", string.Empty);
			if (val.Length > 0)
			{
				this.Orientation = (C1GaugeOrientation)System.Enum.Parse(typeof(C1GaugeOrientation), val);
			}
			else
			{
				this.Orientation = C1GaugeOrientation.Horizontal;
			}
			// Values are assigned through the properties, so each real change requests a redraw. A
			// NaN read for the axis or base settings leaves the current value, because those
			// setters ignore NaN.
			this.AxisStart = Framework.XmlUtil.Read(node, "axisStart", 0.05);
			this.AxisLength = Framework.XmlUtil.Read(node, "axisLength", 0.90);
			this.OffPosition = Framework.XmlUtil.Read(node, "offPosition", double.NaN);
			this.BaseOrigin = Framework.XmlUtil.Read(node, "baseOrigin", 0.09);
			this.BaseFactor = Framework.XmlUtil.Read(node, "baseFactor", 0.82);
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			// Orientation is written only when it is not Horizontal, which matches the Horizontal
			// fallback used when loading.
			if (this.Orientation != C1GaugeOrientation.Horizontal)
			{
				writer.WriteAttributeString("orientation", this.Orientation.ToString());
			}
			Framework.XmlUtil.Write(writer, "axisStart", this.AxisStart, 0.05);
			Framework.XmlUtil.Write(writer, "axisLength", this.AxisLength, 0.9);
			Framework.XmlUtil.Write(writer, "offPosition", this.OffPosition, double.NaN);
			Framework.XmlUtil.Write(writer, "baseOrigin", this.BaseOrigin, 0.09);
			Framework.XmlUtil.Write(writer, "baseFactor", this.BaseFactor, 0.82);
		}

		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);

			// This mirrors LoadAttributes for the view node, including the reset to Horizontal and
			// to the defaults when attributes are absent.
			string val = Framework.XmlUtil.Read(node, "orientation", string.Empty);
			if (val.Length > 0)
			{
				this.Orientation = (C1GaugeOrientation)System.Enum.Parse(typeof(C1GaugeOrientation), val);
			}
			else
			{
				this.Orientation = C1GaugeOrientation.Horizontal;
			}
			this.AxisStart = Framework.XmlUtil.Read(node, "axisStart", 0.05);
			this.AxisLength = Framework.XmlUtil.Read(node, "axisLength", 0.90);
			this.OffPosition = Framework.XmlUtil.Read(node, "offPosition", double.NaN);
			this.BaseOrigin = Framework.XmlUtil.Read(node, "baseOrigin", 0.09);
			this.BaseFactor = Framework.XmlUtil.Read(node, "baseFactor", 0.82);
		}

		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);

			if (this.Orientation != C1GaugeOrientation.Horizontal)
			{
				writer.WriteAttributeString("orientation", this.Orientation.ToString());
			}
			Framework.XmlUtil.Write(writer, "axisStart", this.AxisStart, 0.05);
			Framework.XmlUtil.Write(writer, "axisLength", this.AxisLength, 0.9);
			Framework.XmlUtil.Write(writer, "offPosition", this.OffPosition, double.NaN);
			Framework.XmlUtil.Write(writer, "baseOrigin", this.BaseOrigin, 0.09);
			Framework.XmlUtil.Write(writer, "baseFactor", this.BaseFactor, 0.82);
		}
		#endregion end of ** persistence region.

		#region ** C1GaugeBase overrides

		/// <summary>
		/// When the gauge is sited with a designer host, the copy is created through the host so
		/// that it joins the design surface. Otherwise a plain instance is returned.
		/// </summary>
		internal override C1GaugeBase CreateInstance()
		{
			// try to create a new instance of this object using the current designer host (if available)
			if (this.Site != null)
			{
				IDesignerHost host = (IDesignerHost) this.Site.GetService(typeof(IDesignerHost));
				if (host != null)
				{
					return (C1LinearGauge) host.CreateComponent(typeof(C1LinearGauge));
				}
			}

			// if that fails, create a new instance manually
			return new C1LinearGauge();
		}

		internal override void CopySettingsFrom(C1GaugeBase gauge)
		{
			base.CopySettingsFrom(gauge);

			// The cast throws if the source is not a C1LinearGauge. Fields are copied directly,
			// which skips the setters, their NaN filtering and their redraw requests.
			C1LinearGauge src = (C1LinearGauge)gauge;
			this._orientation = src._orientation;
			this._axisStart = src._axisStart;
			this._axisLength = src._axisLength;
			this._offPosition = src._offPosition;
			this._baseOrigin = src._baseOrigin;
			this._baseFactor = src._baseFactor;
		}
		#endregion end of ** C1GaugeBase overrides region.

		#region ** public API

		/// <summary>
		/// Gets the start position of the axis in terms of pixel coordinates.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int AxisStartCoordinate
		{
			get
			{
                // This reads the paint info last computed for the gauge and rounds it to the
                // nearest pixel. For example, 37.5 becomes 38 under Math.Round's default rounding
                // to even.
                return (int)Math.Round(((LinearGaugePaintInfo)this.PaintInfo).AxisStart);
			}
		}

		/// <summary>
		/// Gets the length of the axis in terms of pixels.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int AxisLengthInPixels
		{
			get
			{
                return (int)Math.Round(((LinearGaugePaintInfo)this.PaintInfo).AxisLength);
			}
		}

		/// <summary>
		/// Gets the base origin in terms of pixel coordinates.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int BaseOriginCoordinate
		{
			get
			{
                return (int)Math.Round(((LinearGaugePaintInfo)this.PaintInfo).Base);
			}
		}

		/// <summary>
		/// Gets the base offset in terms of pixels.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int BaseFactorInPixels
		{
			get
			{
                // K is scaled by 100 before rounding, so a K of 1.234 gives 123.
                return (int)Math.Round(((LinearGaugePaintInfo)this.PaintInfo).K * 100);
			}
		}
		#endregion end of ** public API region.

		#region ** properties
		/// <summary>
		/// Gets or sets the orientation of the gauge.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1LinearGauge.Orientation", "Orientation of a C1LinearGauge."),
		DefaultValue(C1GaugeOrientation.Horizontal)
		]
		public C1GaugeOrientation Orientation
		{
			get
			{
				return this._orientation;
			}
			set
			{
				// The redraw is requested only when the value actually changes.
				if (this._orientation != value)
				{
					this._orientation = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the fraction-based position where the longitudinal axis starts.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1LinearGauge.AxisStart", "Specifies the fraction-based position where the longitudinal axis starts."),
		DefaultValue(0.05)
		]
		public double AxisStart
		{
			get
			{
				return this._axisStart;
			}
			set
			{
				// A NaN value is silently ignored and the old start is kept.
				if (this._axisStart != value && double.IsNaN(value) == false)
				{
					this._axisStart = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the fraction-based length of the longitudinal axis.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1LinearGauge.AxisLength", "Specifies the fraction-based length of the longitudinal axis. Negative value inverts the direction of the axis."),
		DefaultValue(0.9)
		]
		public double AxisLength
		{
			get
			{
				return this._axisLength;
			}
			set
			{
				// A negative length is accepted; its description says a negative value reverses
				// the direction of the axis.
				if (this._axisLength != value && double.IsNaN(value) == false)
				{
					this._axisLength = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the fraction-based position used when the Value is set to double.NaN.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1LinearGauge.OffPosition", "Specifies the fraction-based position used when the Value is set to Double.NaN."),
		DefaultValue(double.NaN)
		]
		public double OffPosition
		{
			get
			{
				return this._offPosition;
			}
			set
			{
				// NaN is allowed here because it means "no off position". Since NaN never equals
				// itself, assigning NaN while the value is already NaN still requests a redraw.
				if (this._offPosition != value)
				{
					this._offPosition = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the fraction-based location where the transversal axis begins.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1LinearGauge.BaseOrigin", "Specifies the fraction-based location where the transversal axis starts."),
		DefaultValue(0.09)
		]
		public double BaseOrigin
		{
			get
			{
				return this._baseOrigin;
			}
			set
			{
				// As with AxisStart, a NaN value is ignored.
				if (this._baseOrigin != value && double.IsNaN(value) == false)
				{
					this._baseOrigin = value;
					Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the fraction-based length of the transversal axis.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1LinearGauge.BaseFactor", "Specifies the fraction-based length of the transversal axis. Negative value inverts the direction of the axis."),
		DefaultValue(0.82)
		]
		public double BaseFactor
		{
			get
			{
				return this._baseFactor;
			}
			set
			{
				// A negative factor is accepted; its description says a negative value reverses
				// the transversal direction.
				if (this._baseFactor != value && double.IsNaN(value) == false)
				{
					this._baseFactor = value;
					Redraw(true);
				}
			}
		}
		#endregion properties

		#region ** internal stuff

        internal override GaugePaintInfo CreatePaintInfo()
        {
            return new LinearGaugePaintInfo(this);
        }

        /// <summary>
        /// Works in fractions and returns true when the off position lies at or past the far end of
        /// the axis. DrawPointer uses this to choose the end-of-axis length and offset. For
        /// example, with start 0.05, length 0.9 and off 0.97, the check is 0.97 &gt;= 0.95, which
        /// is true.
        /// </summary>
        internal override bool OffBeyond()
        {
            bool offBeyond = false;
            if (!double.IsNaN(_offPosition))
            {
                double axisStart = _axisStart;
                double axisLength = _axisLength;
                // When reversed, the axis is flipped so that the far end becomes the start. Start
                // 0.05 and length 0.9 become start 0.95 and length -0.9, so the far end is now
                // 0.05 and an off position of 0.97 is no longer beyond it.
                if (IsReversed)
                {
                    axisStart += axisLength;
                    axisLength = -axisLength;
                }

                if (axisLength >= 0)
                    offBeyond = _offPosition >= axisStart + axisLength;
                else
                    offBeyond = _offPosition <= axisStart + axisLength;
            }
            return offBeyond;
        }

        /// <summary>
        /// This overload forwards with a previous alpha of 0 and no back end.
        /// </summary>
        internal override double GetAlphaAt(int x, int y)
        {
            return GetAlphaAt(x, y, 0, false);
        }

        /// <summary>
        /// Uses pixel coordinates from the paint info. The point's y is used for vertical gauges
        /// and x otherwise. Positions before or after the axis are clamped to 0 or 1 and marked as
        /// outside.
        /// </summary>
        internal override double GetAlphaAt(int x, int y, double prevAlpha, bool hasBackEnd)
        {
            LinearGaugePaintInfo info = (LinearGaugePaintInfo)this.PaintInfo;
            double alpha = 0.0;
            double pos = (info.IsVertical) ? y : x;
            bool isOut = false;

            // With a zero-length axis every point counts as outside and alpha stays 0, which also
            // avoids dividing by zero.
            if (info.AxisLength == 0)
            {
                isOut = true;
            }
            else
            {
                // For example, with AxisStart 20 and AxisLength 200, x = 120 gives 0.5. x = 250
                // gives 1.15, which is clamped to 1 and marked as outside.
                alpha = (pos - info.AxisStart) / info.AxisLength;
                if (alpha < 0.0)
                {
                    isOut = true;
                    alpha = 0.0;
                }
                else if (alpha > 1.0)
                {
                    isOut = true;
                    alpha = 1.0;
                }
            }

            // An outside point snaps to the off state (NaN) only when it lies on the same side as
            // the off position and is nearer to it than to the axis end. With the axis from 20 to
            // 220, an off position of 240 and pos 235, the distances are 15 and 5, so the result
            // is NaN.
            if (isOut && !double.IsNaN(info.OffPosition))
            {
                double axisStart = info.AxisStart;
                double axisEnd = axisStart + info.AxisLength;
                // A negative axis length makes the start greater than the end, so the two are
                // swapped and the side tests below work either way.
                if (axisStart > axisEnd)
                {
                    double temp = axisStart;
                    axisStart = axisEnd;
                    axisEnd = temp;
                }

                if (pos < axisStart && info.OffPosition < axisStart)
                {
                    if (Math.Abs(axisStart - pos) > Math.Abs(pos - info.OffPosition))
                        alpha = double.NaN;
                }
                else if (pos > axisEnd && info.OffPosition > axisEnd)
                {
                    if (Math.Abs(pos - axisEnd) > Math.Abs(info.OffPosition - pos))
                        alpha = double.NaN;
                }
            }

            return alpha;
        }

        /// <summary>
        /// Draws one pointer, or its shadow when shadow is true. Each early return happens before
        /// clipping is set, so there is nothing to undo on those paths.
        /// </summary>
        internal override void DrawPointer(Graphics g, C1GaugePointer pointer, bool shadow)
        {
            LinearGaugePaintInfo info = (LinearGaugePaintInfo)this.PaintInfo;
            double length = pointer.Length;
            double length2 = pointer.Length2;
            // A NaN second length or offset means the value stays the same along the whole axis.
            if (double.IsNaN(length2))
                length2 = length;
            double offset = pointer.Offset;
            double offset2 = pointer.Offset2;
            if (double.IsNaN(offset2))
                offset2 = offset;

            double orthOffset, pointerWidth, pointerHeight;

            if (!double.IsNaN(pointer.TempValue))
            {
                // The pointer's position along the axis is found by mapping its value to a
                // fraction and scaling that fraction onto the pixel axis. Length and offset are
                // interpolated linearly between their first and second values. For example, Length
                // 10, Length2 30 and alpha 0.25 give 15.
                double alpha = ValueToAlpha(pointer.TempValue);
                orthOffset = info.AxisLength * alpha + info.AxisStart;
                length = (length2 - length) * alpha + length;
                offset = (offset2 - offset) * alpha + offset;
            }
            else
            {
                // A NaN value draws the pointer at the off position. If there is no off position,
                // nothing is drawn.
                orthOffset = info.OffPosition;

                if (double.IsNaN(orthOffset))
                    return;

                // An off position beyond the far end takes the end-of-axis length and offset.
                if (OffBeyond())
                {
                    length = length2;
                    offset = offset2;
                }
            }

            C1GaugeCustomImage customImage = pointer.CustomImage;
            // A common image registered under the pointer's image name replaces the pointer's own
            // custom image.
            CommonImage commonImage = this.GetCommonImage(customImage.CommonImageName);
            if (commonImage != null)
                customImage = commonImage.CustomImage;

            // The image size is scaled by Kabs. An image with a zero width or height is not drawn.
            bool isImage = customImage.GetImageSize(info.Kabs, out pointerWidth, out pointerHeight);
            if (isImage && (pointerWidth == 0.0 || pointerHeight == 0.0))
                return;

            // The pointer's clippings are applied here and are undone by ResetClipping at the end
            // of this method.
            this.GaugeContainer.UpdateClipping(g, this, null, pointer.Clippings);

            // The shape angle is turned by 90 or 270 degrees for vertical gauges, or by 180 or 0
            // degrees for horizontal ones, depending on YAxisInverted. For example, a vertical
            // gauge that is not inverted, with shape angle 0, gives 90.
            double theta = pointer.ShapeAngle;
            if (info.IsVertical)
                theta += (info.YAxisInverted) ? 270.0 : 90.0;
            else
                theta += (info.YAxisInverted) ? 0.0 : 180.0;
            theta = GaugeUtil.Mod360(theta);

            // This offset is applied along the axis direction and is scaled by the unsigned
            // factor. Its sign flips when the X axis is inverted.
            double orthOff = pointer.OrthogonalOffset * info.Kabs;
            if (info.XAxisInverted)
                orthOff = -orthOff;
            orthOffset += orthOff;

            // The offset across the axis uses the signed K, so a negative factor mirrors it about
            // Base. The length uses Kabs, so it stays positive.
            offset = offset * info.K + info.Base;

            length *= info.Kabs;

            double shadowOdst = 0.0;
            double shadowOdsu = 0.0;
            if (shadow)
            {
                // Shadow offsets are added to the anchor, so the shadow is drawn displaced by
                // them.
                shadowOdst = pointer.Shadow.OffsetXInt;
                shadowOdsu = pointer.Shadow.OffsetYInt;
            }

            // On a vertical gauge the along-axis coordinate is y and the across-axis coordinate is
            // x. On a horizontal gauge it is the other way round.
            if (info.IsVertical)
            {
                shadowOdsu += orthOffset;
                shadowOdst += offset;
            }
            else
            {
                shadowOdst += orthOffset;
                shadowOdsu += offset;
            }

            HitTestSpot hotSpot = null;
            RectangleD rect = new RectangleD();
            // From here on, drawing happens in the pointer's local frame: the origin is at the
            // anchor, rotated by theta, with the pointer's length running along local Y.
            g.TranslateTransform((float)shadowOdst, (float)shadowOdsu);
            g.RotateTransform((float)theta);
            if (isImage)
            {
                // There are three sizing modes. KeepSize uses the image's own size.
                // KeepAspectRatio derives the width from the length. Otherwise the width comes
                // from pointer.Width scaled by Kabs.
                if (customImage.KeepSize)
                {
                    length = pointerHeight;
                    rect.Width = pointerWidth;
                }
                else if (customImage.KeepAspectRatio)
                {
                    rect.Width = length * pointerWidth / pointerHeight;
                }
                else
                {
                    rect.Width = pointer.Width * info.Kabs;
                }
                rect.Height = length;

                // A rectangle with a non-positive width or height is not drawn and gets no hit
                // region.
                if (rect.Width > 0 && rect.Height > 0)
                {
                    rect.X = -rect.Width * 0.5;

                    // Alignment places the image relative to the anchor along local Y: ending at
                    // the anchor, centred on it, or starting at it.
                    switch (pointer.Alignment)
                    {
                        case C1GaugeAlignment.Out:
                            rect.Y = -length;
                            break;
                        case C1GaugeAlignment.Center:
                            rect.Y = -length * 0.5;
                            break;
                        case C1GaugeAlignment.In:
                            rect.Y = 0;
                            break;
                    }

                    if (shadow)
                        GaugeUtil.DrawImageShadow(g, customImage, rect, pointer.Shadow.OpacityInt);
                    else
                    {
                        g.DrawImage(customImage.InnerImage, rect.ToRectangleF());
                        if (pointer.IsHitTestable())
                        {
                            // The region is built in local coordinates. The same translate and
                            // rotate that were applied to g are repeated so the region lines up
                            // with what was drawn.
                            Matrix m = new Matrix();
                            m.Translate((float)shadowOdst, (float)shadowOdsu);
                            m.Rotate((float)theta);
                            Region rg = new Region(rect.ToRectangleF());
                            rg.Transform(m);
                            m.Dispose();

                            hotSpot = new HitTestSpot(pointer);
                            hotSpot.AppendRegion(rg);
                            rg.Dispose();
                        }
                    }
                }
            }
            else
            {
                // For shapes, alignment becomes the start offset passed to CreatePath: 0 for Out,
                // half the length back for Center, and the full length back for In.
                switch (pointer.Alignment)
                {
                    case C1GaugeAlignment.Out:
                        offset = 0.0;
                        break;
                    case C1GaugeAlignment.Center:
                        offset = -length * 0.5;
                        break;
                    case C1GaugeAlignment.In:
                        offset = -length;
                        break;
                }

                GraphicsPath path = pointer.CustomShape.CreatePath(rect, offset, length, info.Kabs);
                Brush pointerBrush;
                if (shadow)
                {
                    // The shadow is a solid fill in the shadow colour, with no border and no hit
                    // region.
                    pointerBrush = new SolidBrush(pointer.Shadow.ColorInt);
                    g.FillPath(pointerBrush, path);
                    pointerBrush.Dispose();
                }
                else
                {
                    pointerBrush = pointer.Filling.CreateBrush(rect);
                    if (pointerBrush != null)
                    {
                        g.FillPath(pointerBrush, path);
                        pointerBrush.Dispose();
                    }

                    // The border pen is scaled by Kabs and is drawn only when CreatePen returns a
                    // pen.
                    Pen boundaryPen = pointer.Border.CreatePen(info.Kabs);
                    if (boundaryPen != null)
                    {
                        g.DrawPath(boundaryPen, path);
                        boundaryPen.Dispose();
                    }

                    if (pointer.IsHitTestable())
                    {
                        Matrix m = new Matrix();
                        m.Translate((float)shadowOdst, (float)shadowOdsu);
                        m.Rotate((float)theta);
                        Region rg = new Region(path);
                        rg.Transform(m);
                        m.Dispose();

                        hotSpot = new HitTestSpot(pointer);
                        hotSpot.AppendRegion(rg);
                        rg.Dispose();
                    }
                }
                path.Dispose();
            }
            // The transform is reset before g.Clip is read, so the hot spot receives the clip in
            // untransformed coordinates.
            g.ResetTransform();
            if (hotSpot != null)
            {
                hotSpot.UpdateClipping(g.Clip);
                this.GaugeContainer.HotSpotList.Add(hotSpot);
            }
            // This restores the clipping set by UpdateClipping above.
            this.GaugeContainer.ResetClipping(g);
        }
        #endregion
    }
}
