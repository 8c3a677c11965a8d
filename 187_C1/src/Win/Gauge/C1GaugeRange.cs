/*
 * Draws a filled band on a radial or linear gauge between two values, with separate start and end
 * widths, and stores its settings as XML attributes and child elements. Render sets up clipping
 * and passes control to a linear or a radial routine. That routine builds the band outline as a
 * GraphicsPath and fills it, either with a brush or, for solid fillings with value colors, with
 * per-pixel color bands. It then draws the border and records a hit-test region. The radial
 * per-pixel path shares scratch fields between DrawCircularGradient, FillAngData and the eight
 * octant routines, so those fields hold meaningful data only during one DrawCircularGradient call.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Win.Gauge.Localization;
using C1.Framework;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Represents a decorator for C1RadialGauge or 
	/// C1LinearGauge which is filled area within a radial/linear gauge.
	/// </summary>
	public class C1GaugeRange : C1GaugeMultivalueDecorator, IGaugeBrushOwner, IGaugeElementOwner
	{
		/// <summary>
		/// The border, filling and gradient objects are created once in the constructor with this
		/// range as owner. Their property setters copy settings into these objects instead of
		/// replacing them, so the fields are never null after construction.
		/// </summary>
		C1GaugeBorder _border;
		C1GaugeFilling _filling;
		C1GaugeGradient _gradient;
		C1GaugeRangeAntiAliasing _antiAliasing;
		/// <summary>
		/// Falloff mode returned by GetInnerValueColors during a non-shadow render. Both gradient
		/// routines read it to decide whether to blend between neighbouring color stops or use flat
		/// colors.
		/// </summary>
		C1GaugeValueColorFalloff _innerFalloff;

		/// <summary>
		/// Only the linear renderer reads this flag; the radial renderer ignores it.
		/// </summary>
		bool _adjustAngle;
		/// <summary>
		/// Start width in logical units; the renderers multiply it by the gauge's scale factor.
		/// </summary>
		double _width = 12.0;
		/// <summary>
		/// NaN means the end width equals Width; both renderers substitute Width when they find NaN
		/// here.
		/// </summary>
		double _width2 = double.NaN;

		// radial gauges
		private ColorData[] _colorData;
		/// <summary>
		/// _colorData, _angData and the fields down to _cp are scratch state written by
		/// DrawCircularGradient and read by FillAngData and the DrawOctant routines.
		/// DrawCircularGradient sets _colorData and _angData back to null when it finishes.
		/// </summary>
		private AngData[] _angData;
		/// <summary>
		/// True when the range's end angle is smaller than its start angle. FillAngData then scans
		/// sectors from the last to the first, so its color-stop cursor still only moves forward.
		/// </summary>
		private bool _inv;

		/// <summary>
		/// Angle in radians from which the inner and outer radii are interpolated.
		/// </summary>
		private float _r1ang;
		/// <summary>
		/// Inner radius at _r1ang, in the pixels of the drawing surface.
		/// </summary>
		private float _inR1;
		/// <summary>
		/// Change of the inner radius per radian away from _r1ang; _outR1 and _outKR play the same
		/// roles for the outer edge.
		/// </summary>
		private float _inKR;
		private float _outR1;
		private float _outKR;
		/// <summary>
		/// Gauge center in the coordinates of the surface being drawn. When anti-aliasing is on,
		/// that surface is the offscreen bitmap, not the gauge.
		/// </summary>
		private PointF _cp;

		/// <summary>
		/// Angle at the middle of each of the SectorsIn45 equal tangent slices of the first 45
		/// degrees. The table is shared by all instances and built once.
		/// </summary>
		private static float[] _atans;
		/// <summary>
		/// Octant boundaries 0, pi/4, ..., 2pi. There are nine entries so that the index octrest +
		/// 1 is still valid when octrest is 7.
		/// </summary>
		private static float[] _octants;

		/// <summary>
		/// Each 45-degree octant is split into this many sectors according to the tangent or
		/// cotangent of a pixel's angle.
		/// </summary>
		private const int SectorsIn45 = 450;
		/// <summary>
		/// Smallest distance from the center allowed for the pixel coordinate that the octant
		/// routines divide by.
		/// </summary>
		private const float FloatPrecision = 0.0001f;

		private const float PiD2 = (float)(0.5 * System.Math.PI);
		private const float PiD4 = (float)(0.25 * System.Math.PI);
		private const float PiM3D2 = (float)(1.5 * System.Math.PI);
		private const float PiM2 = (float)(2.0 * System.Math.PI);

		/// <summary>
		/// Per-sector entry for the octant being drawn: squared inner and outer radii, and the int
		/// pixel color for pixels that fall in that sector.
		/// </summary>
		struct AngData
		{
			internal float inR;
			internal float outR;
			internal int color;

			/// <summary>
			/// A squared distance is never negative, so radii of -1 make the sector reject every
			/// pixel and leave it transparent.
			/// </summary>
			internal void Clear()
			{
				inR = outR = -1.0f;
				color = 0;
			}
		}

		/// <summary>
		/// Builds the two static lookup tables used by the radial per-pixel gradient.
		/// </summary>
		static C1GaugeRange()
		{
			_atans = new float[SectorsIn45];

			for (int fi = 0; fi < SectorsIn45; fi++)
			{
				// Example: slot 0 holds atan(0.5 / 450), the angle at the middle of the slice
				// whose tangent runs from 0 to 1/450. Slot 449 holds an angle just under pi/4.
				_atans[fi] = (float)System.Math.Atan((fi + 0.5) / SectorsIn45);
			}

			_octants = new float[9];
			
			_octants[0] = 0.0f;
			_octants[1] = PiD4;
			_octants[2] = PiD2;
			_octants[3] = 0.75f * (float)System.Math.PI;
			_octants[4] = (float)System.Math.PI;
			_octants[5] = PiD4 * 5.0f;
			_octants[6] = PiM3D2;
			_octants[7] = PiD4 * 7.0f;
			_octants[8] = PiM2;
		}

		/// <summary>
		/// Initializes a new instance of the C1GaugeRange class.
		/// </summary>
		public C1GaugeRange() : base()
		{
			_border = new C1GaugeBorder(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
		}

		/// <summary>
		/// Element name under which this decorator is written and read.
		/// </summary>
		internal override string GetXmlNodeName()
		{
			return "range";
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			// Missing attributes fall back to the same defaults the properties declare. The widths
			// go through the property setters, so a negative value in the XML leaves the current
			// width unchanged.
			Width = XmlUtil.Read(node, "width", 12.0);
			Width2 = XmlUtil.Read(node, "width2", double.NaN);
			AdjustAngle = XmlUtil.Read(node, "adjustAngle", false);

			{
				// The attribute holds an enum member name. An empty or missing attribute means
				// None, and a name that is not a member makes Enum.Parse throw ArgumentException.
				string a = XmlUtil.Read(node, "antiAliasing", string.Empty);
				if (a.Length > 0)
				{
					AntiAliasing = (C1GaugeRangeAntiAliasing)System.Enum.Parse(
						typeof(C1GaugeRangeAntiAliasing), a);
				}
				else
				{
					AntiAliasing = C1GaugeRangeAntiAliasing.None;
				}
			}
		}

		internal override void LoadElements(XmlNode node)
		{
			// Border, filling and gradient are stored as child elements named border, filling and
			// gradient, the same names that SaveElements writes.
			base.LoadElements(node);

			//border
			Border.Load(XmlUtil.GetSubNode(node, "border"));

			//filling
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));

			//gradient
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			// Passes the same defaults that LoadAttributes uses, so values written here read back
			// unchanged.
			XmlUtil.Write(writer, "width", Width, 12.0);
			XmlUtil.Write(writer, "width2", Width2, double.NaN);
			
			XmlUtil.Write(writer, "adjustAngle", AdjustAngle, false);

			// Left out when None, which is what LoadAttributes assumes when the attribute is
			// missing.
			if (AntiAliasing != C1GaugeRangeAntiAliasing.None)
			{
				writer.WriteAttributeString("antiAliasing", AntiAliasing.ToString());
			}
		}

		internal override void SaveElements(XmlWriter writer)
		{			
			base.SaveElements(writer);

			//border
			if (ShouldSerializeBorder())
			{
				Border.Save(writer, "border");
			}

			//filling
			if (ShouldSerializeFilling())
			{
				Filling.Save(writer, "filling");
			}

			//gradient
			if (ShouldSerializeGradient())
			{
				Gradient.Save(writer, "gradient");
			}
		}

		/// <summary>
		/// The view variants read and write the same attributes and child elements, under the same
		/// names and defaults, as the non-view load and save methods above.
		/// </summary>
		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);

			Width = XmlUtil.Read(node, "width", 12.0);
			Width2 = XmlUtil.Read(node, "width2", double.NaN);
			AdjustAngle = XmlUtil.Read(node, "adjustAngle", false);

			{
				string a = XmlUtil.Read(node, "antiAliasing", string.Empty);
				if (a.Length > 0)
				{
					AntiAliasing = (C1GaugeRangeAntiAliasing)System.Enum.Parse(
						typeof(C1GaugeRangeAntiAliasing), a);
				}
				else
				{
					AntiAliasing = C1GaugeRangeAntiAliasing.None;
				}
			}
		}

		internal override void LoadViewElements(XmlNode node)
		{
			base.LoadViewElements(node);

			//border
			Border.Load(XmlUtil.GetSubNode(node, "border"));

			//filling
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));

			//gradient
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
		}

		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);

			XmlUtil.Write(writer, "width", Width, 12.0);
			XmlUtil.Write(writer, "width2", Width2, double.NaN);
			
			XmlUtil.Write(writer, "adjustAngle", AdjustAngle, false);

			if (AntiAliasing != C1GaugeRangeAntiAliasing.None)
			{
				writer.WriteAttributeString("antiAliasing", AntiAliasing.ToString());
			}
		}

		internal override void SaveViewElements(XmlWriter writer)
		{
			base.SaveViewElements(writer);

			//border
			if (ShouldSerializeBorder())
			{
				Border.Save(writer, "border");
			}

			//filling
			if (ShouldSerializeFilling())
			{
				Filling.Save(writer, "filling");
			}

			//gradient
			if (ShouldSerializeGradient())
			{
				Gradient.Save(writer, "gradient");
			}
		}

		/// <summary>
		/// Returns a range with default settings; copying settings into it is left to
		/// CopySettingsFrom.
		/// </summary>
		internal override C1GaugeDecorator CreateInstance()
		{
			return new C1GaugeRange();
		}

		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			base.CopySettingsFrom(d);

			// The cast throws InvalidCastException if d is not a C1GaugeRange.
			C1GaugeRange m = (C1GaugeRange)d;

			// Fields are assigned directly, bypassing the setters. This raises no Redraw and skips
			// the setters' checks on negative widths.
			_width = m._width;
			_width2 = m._width2;
			_adjustAngle = m._adjustAngle;
			_antiAliasing = m._antiAliasing;

			// Border, filling and gradient copy their settings into this range's own objects, so
			// the two ranges do not share them.
			_border.CopySettingsFrom(m._border);
			_filling.CopySettingsFrom(m._filling);
			_gradient.CopySettingsFrom(m._gradient);
		}

		internal override bool IsPropertyBrowsable(string name)
		{
			// The radial renderer never reads AdjustAngle, so the property is hidden from the
			// browser when the owner is a radial gauge.
			if (name == "AdjustAngle" && Owner is C1RadialGauge)
			{
				return false;
			}

			return base.IsPropertyBrowsable(name);
		}

		#region ** IGaugeBrushOwner
		/// <summary>
		/// Lets code that works through IGaugeBrushOwner reach the owned filling and gradient.
		/// </summary>
		C1GaugeFilling IGaugeBrushOwner.Filling
		{
			get { return this.Filling; }
		}

		C1GaugeGradient IGaugeBrushOwner.Gradient
		{
			get { return this.Gradient; }
		}
		#endregion

		#region ** options

		/// <summary>
		/// Indicates whether the angle of a linear range should
		/// depend on the location difference.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRange.AdjustAngle", "Indicates whether the angle of a linear range should depend on the location difference."),
		DefaultValue(false),
		]
		public bool AdjustAngle
		{
			get
			{
				return _adjustAngle;
			}
			set
			{
				if (_adjustAngle != value)
				{
					_adjustAngle = value;

					// The band can only tilt when Location2 is set and differs from Location.
					// Otherwise the flag changes nothing visible, and the redraw is skipped.
					if (!double.IsNaN(this.Location2)
						&& this.Location != this.Location2)
					{
						Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Specifies the anti-aliasing method for the range filling
		/// (drawing a border is more preferable method)
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeRange.AntiAliasing", "Specifies the anti-aliasing method for the range filling (drawing a border is more preferable method)."),
		DefaultValue(C1GaugeRangeAntiAliasing.None),
		]
		public C1GaugeRangeAntiAliasing AntiAliasing
		{
			get
			{
				return _antiAliasing;
			}
			set
			{
				if (_antiAliasing != value)
				{
					_antiAliasing = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// The width of the range.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRange.Width", "Specifies the range's logical width."),
		DefaultValue(12.0),
		]
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				// Negative values are ignored silently and keep the old width; an unchanged value
				// causes no redraw.
				if (_width != value && 0.0 <= value)
				{
					_width = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the end width of the C1GaugeRange
		/// (Width is the start width).
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRange.Width2", "Specifies the end width of the C1GaugeRange (Width is the start width)."),
		DefaultValue(double.NaN),
		]
		public double Width2
		{
			get
			{
				return _width2;
			}
			set
			{
				// NaN is accepted and means "same as Width"; negative values are ignored. Because
				// NaN never equals NaN, setting NaN while the width is already NaN still passes
				// the check and triggers a redraw.
				if (_width2 != value 
					&& (double.IsNaN(value) || 0.0 <= value))
				{
					_width2 = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// The properties of the border of this C1GaugeRange.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeRange.Border", "The properties of the border of this C1GaugeRange."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(BorderExpandableConverter)),
		]
		public C1GaugeBorder Border
		{
			get
			{
				return _border;
			}
			set
			{
				// A null value is ignored. Otherwise the settings are copied into the existing
				// border, so the object passed in stays separate from this range.
				if (value != null)
				{
					_border.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="P:C1.Win.Gauge.C1GaugeRange.Border"/>
		/// should be persisted.
		/// </summary>
		/// <returns>true if <see cref="P:C1.Win.Gauge.C1GaugeRange.Border"/>
		/// should be persisted; false otherwise.</returns>
		protected bool ShouldSerializeBorder()
		{
			return GaugeUtil.ShouldSerializeObject(_border);
		}

		/// <summary>
		/// Resets persisted brush and pen of this object.
		/// </summary>
		protected void ResetBorder()
		{
			// Clearing the common border name is the reset action used by the designer's Reset for
			// Border.
			_border.CommonBorderName = string.Empty;
		}

		/// <summary>
		/// Adjusts the interior filling of this C1GaugeRange.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeRange.Filling", "Adjusts the interior filling of this C1GaugeRange."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(FillingExpandableConverter)),
		]
		public C1GaugeFilling Filling
		{
			get
			{
				return _filling;
			}
			set
			{
				// A null value is ignored, as for Border; the settings are copied into the owned
				// filling.
				if (value != null)
				{
					_filling.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="P:C1.Win.Gauge.C1GaugeRange.Filling"/>
		/// should be persisted.
		/// </summary>
		/// <returns>true if <see cref="P:C1.Win.Gauge.C1GaugeRange.Filling"/>
		/// should be persisted; false otherwise.</returns>
		protected bool ShouldSerializeFilling()
		{
			return GaugeUtil.ShouldSerializeObject(_filling);
		}

		/// <summary>
		/// Resets persisted brush and pen of this object.
		/// </summary>
		protected void ResetFilling()
		{
			_filling.CommonFillingName = string.Empty;
		}

		/// <summary>
		/// Encapsulates properties of a color gradient.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeRange.Gradient", "Encapsulates properties of a color gradient."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(GradientExpandableConverter)),
		]
		public C1GaugeGradient Gradient
		{
			get
			{
				return _gradient;
			}
			set
			{
				// A null value is ignored, as for Border; the settings are copied into the owned
				// gradient.
				if (value != null)
				{
					_gradient.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="P:C1.Win.Gauge.C1GaugeRange.Gradient"/>
		/// should be persisted.
		/// </summary>
		/// <returns>true if <see cref="P:C1.Win.Gauge.C1GaugeRange.Gradient"/>
		/// should be persisted; false otherwise.</returns>
		protected bool ShouldSerializeGradient()
		{
			return GaugeUtil.ShouldSerializeObject(_gradient);
		}

		/// <summary>
		/// Resets persisted brush and pen of this object.
		/// </summary>
		protected void ResetGradient()
		{
			_gradient.CommonGradientName = string.Empty;
		}
		#endregion

		#region ** overrides

		internal override double DefaultLocation
		{
			get
			{
				// Default location for a new range, in logical units.
				return 45.0;
			}
		}

		internal override void Render(Graphics g, bool shadow)
		{
			GaugeContainer gc = Owner.GaugeContainer;

			// Clipping is set before either renderer runs and is reset at the end. This keeps the
			// clip of this decorator from affecting later drawing.
			gc.UpdateClipping(g, Owner, null, this.Clippings);

			HitTestSpot spot = null;

			// An owner that is neither a radial nor a linear gauge draws nothing and produces no
			// hit-test spot.
			if (Owner is C1RadialGauge)
			{
				RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo,
					shadow, ref spot);
			}
			else if (Owner is C1LinearGauge)
			{
				RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo,
					shadow, ref spot);
			}

			// A spot exists only after a non-shadow pass of a hit-testable range. It takes the
			// clip that is active while drawing before it joins the container's hot-spot list.
			if (spot != null)
			{
				spot.UpdateClipping(g.Clip);
				gc.HotSpotList.Add(spot);
			}

			gc.ResetClipping(g);
		}

		/// <summary>
		/// Draws the band as a quadrilateral in a local frame whose origin is the band's start on
		/// the axis. Translation and, with AdjustAngle, rotation move it into gauge coordinates.
		/// The local frame is also what DrawLinearGradient scans in.
		/// </summary>
		private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi,
			bool shadow, ref HitTestSpot spot)
		{
			double transValueFrom, transValueTo, fromValue, toValue;
			
			// Nothing is drawn when PrepareFromTo fails, or when either value pair is equal,
			// because the visible part then has no length.
			if (!PrepareFromTo(out transValueFrom, out transValueTo, out fromValue, out toValue)
				|| transValueFrom == transValueTo
				|| fromValue == toValue)
			{
				return;
			}

			double startLocation, endLocation;
			double startWidth, endWidth;

			// Start and end positions across the axis, for the two ends of the range's full value
			// span.
			GetLocations(out startLocation, out endLocation, lgi.K);
			startWidth = this.Width;
			endWidth = this.Width2;

			if (double.IsNaN(endWidth))
			{
				endWidth = startWidth;
			}

			// Kabs converts logical widths to pixels, as K is used for the locations by
			// GetLocations.
			startWidth *= lgi.Kabs;
			endWidth *= lgi.Kabs;

			// Locations and widths are interpolated to the visible ends. Example: start 10, end 30
			// and an end fraction of 0.5 from ValueToAlpha give an endLocation of 20; the begin
			// fraction then moves the start the same way.
			double endAlpha = Owner.ValueToAlpha(transValueTo, fromValue, toValue);
			double deltaLocation = endLocation - startLocation;
			double deltaWidth = endWidth - startWidth;

			endLocation = deltaLocation * endAlpha + startLocation;
			endWidth = deltaWidth * endAlpha + startWidth;

			double beginAlpha = Owner.ValueToAlpha(transValueFrom, fromValue, toValue);

			startLocation += deltaLocation * beginAlpha;
			startWidth += deltaWidth * beginAlpha;

			// The one-argument form maps the values onto the gauge's whole axis. Example:
			// AxisStart 20, AxisLength 200, begin 0.25 and end 0.75 give axisStart 70 and
			// axisLength 100.
			beginAlpha = Owner.ValueToAlpha(transValueFrom);
			endAlpha = Owner.ValueToAlpha(transValueTo);

			double axisStart = lgi.AxisStart;
			double axisLength = lgi.AxisLength;

			axisStart += axisLength * beginAlpha;
			axisLength *= endAlpha - beginAlpha;

			// The polygon is built relative to the start location. transPosition keeps that
			// location and later becomes the translation across the axis.
			double transPosition = startLocation;
			startLocation -= transPosition;
			endLocation -= transPosition;

			double angle = 0.0;
			double posK = 1.0;

			if (this.AdjustAngle)
			{
				// Example: axisLength 100 and endLocation 100 give posK about 1.414 and an angle
				// of 45 degrees. The band is then drawn straight and about 141.4 pixels long, then
				// rotated so its far end lands at the same place.
				if (axisLength != 0.0 && startLocation != endLocation)
				{
					posK = System.Math.Abs(System.Math.Sqrt(
						axisLength * axisLength + endLocation * endLocation) / axisLength);
					angle = System.Math.Atan2(endLocation, axisLength) * 180 / System.Math.PI;

					// The sign of the angle is flipped for vertical gauges, and 180 degrees is
					// added when the X axis is inverted, so the rotation follows the gauge's
					// orientation.
					if (lgi.IsVertical)
					{
						angle = -angle;
					}

					if (lgi.XAxisInverted)
					{
						angle = 180 + angle;
					}

					// The slope is now carried by the rotation, so both ends share one location
					// and the polygon's near edge is straight.
					endLocation = startLocation;
					axisLength *= posK;
				}
			}
		
			// Center makes the band straddle its location. The In or Out setting that shifts it by
			// a full width depends on whether the Y axis is inverted; the remaining alignment
			// leaves the band extending from the location in the positive direction.
			if (this.Alignment == C1GaugeAlignment.Center)
			{
				startLocation -= startWidth * 0.5;
				endLocation -= endWidth * 0.5;
			}
			else if (
				(lgi.YAxisInverted && this.Alignment == C1GaugeAlignment.Out)
				|| (!lgi.YAxisInverted && this.Alignment == C1GaugeAlignment.In))
			{
				startLocation -= startWidth;
				endLocation -= endWidth;
			}

			double aloffs = this.AlignmentOffset;

			// The offset changes sign with the Y axis direction, just as the In and Out choice
			// above does.
			if (lgi.YAxisInverted)
			{
				aloffs = -aloffs;
			}

			transPosition += lgi.Base + aloffs;

			// Corners in order: start near edge, end near edge, end far edge, start far edge. In
			// vertical gauges X runs across the axis and Y along it; horizontal gauges swap the
			// two.
			PointF[] p = new PointF[4];
			double x, y;

			if (lgi.IsVertical)
			{
				p[0].X = (float)startLocation;
				p[0].Y = 0;
				p[1].X = (float)endLocation;
				p[1].Y = (float)axisLength;
				p[2].X = (float)(endLocation + endWidth);
				p[2].Y = p[1].Y;
				p[3].X = (float)(startLocation + startWidth);
				p[3].Y = p[0].Y;

				x = transPosition;
				y = axisStart;
			}
			else
			{
				p[0].X = 0;
				p[0].Y = (float)startLocation;
				p[1].X = (float)axisLength;
				p[1].Y = (float)endLocation;
				p[2].X = p[1].X;
				p[2].Y = (float)(endLocation + endWidth);
				p[3].X = p[0].X;
				p[3].Y = (float)(startLocation + startWidth);

				x = axisStart;
				y = transPosition;
			}

			// The shadow pass only moves the translation, so the shadow has exactly the band's
			// shape.
			if (shadow)
			{
				x += Shadow.OffsetXInt;
				y += Shadow.OffsetYInt;
			}

			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(p);

			// The translation is applied before the rotation, so the band rotates about its own
			// start point.
			g.TranslateTransform((float)x, (float)y);
 			g.RotateTransform((float)angle);

			if (shadow)
			{
				SolidBrush sb = new SolidBrush(Shadow.ColorInt);
				g.FillPath(sb, path);
				sb.Dispose();
			}
			else
			{
				List<C1GaugeValueColor> vcs = null;

				// Per-pixel value colors are used only for SolidColor fillings; every other brush
				// type fills through Filling.CreateBrush.
				if (Filling.BrushType == C1GaugeBrushType.SolidColor)
				{
					ValueColorCollection vcc;
					_innerFalloff = GetInnerValueColors(out vcc);					 
					vcs = vcc.GetItemList(this);
				}

				// Axis-aligned box of the polygon in local coordinates. It serves as the
				// gradient's drawing area or as the brush bounds.
				float fx1 = p[0].X, fy1 = p[0].Y;
				float fx2 = fx1, fy2 = fy1;

				for (int fi = 1; fi < p.Length; fi++)
				{
					float fx = p[fi].X;
					float fy = p[fi].Y;

					if (fx1 > fx)
					{
						fx1 = fx;
					}

					if (fy1 > fy)
					{
						fy1 = fy;
					}

					if (fx2 < fx)
					{
						fx2 = fx;
					}

					if (fy2 < fy)
					{
						fy2 = fy;
					}
				}

				if (vcs != null && vcs.Count > 0)
				{
					DrawLinearGradient(g, lgi, vcs,
						axisStart, posK, axisLength,
						startLocation, endLocation, startWidth, endWidth,
						new RectangleF(fx1, fy1, fx2 - fx1, fy2 - fy1));
				}
				else
				{
					RectangleD bounds = new RectangleD(fx1, fy1, fx2 - fx1, fy2 - fy1);
					Brush fillingBrush = this.Filling.CreateBrush(bounds);

					if (fillingBrush != null)
					{
						g.FillPath(fillingBrush, path);
						fillingBrush.Dispose();
					}
				}

				Pen pen = this.Border.CreatePen(lgi.Kabs);

				if (pen != null)
				{
					g.DrawPath(pen, path);
					pen.Dispose();
				}

				// The region is built from the untransformed path, so the matrix repeats the same
				// translation and rotation to place it in gauge coordinates.
				if (this.IsHitTestable())
				{
					Matrix m = new Matrix();
					m.Translate((float)x, (float)y);
					m.Rotate((float)angle);
					Region region = new Region(path);
					region.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(region);
					region.Dispose();
				}
			}

			// ResetTransform clears the whole transform of g, not only the translation and
			// rotation added above.
			g.ResetTransform();
			path.Dispose();
		}

		/// <summary>
		/// Fills the linear band pixel by pixel, coloring each row or column across the axis by the
		/// color stop its position along the axis has reached. The names follow the radial routine:
		/// "angle" and "sweep" values here are positions and lengths along the axis in the local
		/// frame, where the band starts at 0. transPosition receives the band's pixel start on the
		/// axis and sweepLength its length.
		/// </summary>
		private void DrawLinearGradient(Graphics g,
			LinearGaugePaintInfo lgi, List<C1GaugeValueColor> vcs,
			double transPosition, double posK, double sweepLength,
			double startLocation, double endLocation, 
			double startWidth, double endWidth, RectangleF bounds)
		{
			// Grows the box by one pixel on each side so the scan and the bitmap cover the edge
			// pixels.
			bounds.Inflate(1.0f, 1.0f);

			double startAngle = 0.0;
			// sweepAngle becomes the gauge's axis start relative to the band start, scaled by
			// posK. Example: AxisStart 20, band start 70 and posK 1 give -50; a stop at fraction
			// 0.5 of an AxisLength of 200 then lies at 0.5 * 200 - 50 = 50.
			double sweepAngle = (lgi.AxisStart - transPosition) * posK;
			double axisLength = lgi.AxisLength * posK;
			// Lengths and widths move half a pixel outward in their own direction, so truncating
			// to int does not drop the last pixel. A value of 0 stays 0 because Sign(0) is 0.
			sweepLength += System.Math.Sign(sweepLength) * 0.5;
			axisLength += System.Math.Sign(axisLength) * 0.5;
			startWidth  += System.Math.Sign(startWidth) * 0.5;
			endWidth += System.Math.Sign(endWidth) * 0.5;

			Bitmap bmp = null;
			Graphics g2 = g;

			if (_antiAliasing != C1GaugeRangeAntiAliasing.None)
			{
				// Anti-aliasing draws at 2 or 4 times the size into an offscreen bitmap and scales
				// the result back down into bounds.
				float k = (_antiAliasing == C1GaugeRangeAntiAliasing.LowQuality)? 2.0f : 4.0f;

				// Shifts the coordinates so that the top-left of bounds becomes the bitmap origin.
				// The along-axis values use Y in vertical gauges and X in horizontal ones.
				if (lgi.IsVertical)
				{
					startAngle -= bounds.Y;
					sweepAngle -= bounds.Y;
					startLocation -= bounds.X;
					endLocation -= bounds.X;
				}
				else
				{
					startAngle -= bounds.X;
					sweepAngle -= bounds.X;
					startLocation -= bounds.Y;
					endLocation -= bounds.Y;
				}

				startAngle *= k;
				sweepLength *= k;
				sweepAngle *= k;
				axisLength *= k;

				startWidth *= k;
				startLocation *= k;
				endWidth *= k;
				endLocation *= k;

				// The bitmap size is the scaled bounds rounded to whole pixels, and its resolution
				// is matched to the target surface.
				bmp = new Bitmap(
					(int)((bounds.Width * k) + 0.5f),
					(int)((bounds.Height * k) + 0.5f), PixelFormat.Format32bppPArgb);
				bmp.SetResolution(g.DpiX, g.DpiY);
				g2 = Graphics.FromImage(bmp);
			}

			// Stop positions in local along-axis pixels. The scan loops walk them in list order,
			// advancing the cursor each time the scan position reaches the next stop.
			ColorData[] cds = new ColorData[vcs.Count];

			for (int fi = 0; fi < vcs.Count; fi++)
			{
				C1GaugeValueColor vc = vcs[fi];
				float kav = (float)(Owner.ValueToAlphaUnrestricted(vc.InnerValue)
					 * axisLength + sweepAngle);
				cds[fi] = new ColorData(vc.ColorIntBack, kav);
			}

			// From here on the widths hold far-edge coordinates instead of widths.
			startWidth += startLocation;
			endWidth += endLocation;

			float beginAng = (float)startAngle;
			float endAng = (float)(startAngle + sweepLength);
			// Adding 0.5 makes the later int truncation round to the nearest pixel.
			float b1 = (float)(startLocation + 0.5);
			float w1 = (float)(startWidth + 0.5);
			float kt = 0.0f;
			float kw = 0.0f;

			// kt and kw are the slopes of the near and far edges per pixel along the axis. With a
			// zero length they stay 0 and the division is skipped.
			if (sweepLength != 0f)
			{
				kt = (float)((endLocation - startLocation) / sweepLength);
				kw = (float)((endWidth - startWidth) / sweepLength);
			}

			int cindex = 0;
			int clen = cds.Length;
			// c1 is the current stop and c2 the next one. Starting both at the first stop gives
			// positions before the first stop that stop's color.
			ColorData c1 = cds[0];
			ColorData c2 = c1;
			C1GaugeValueColorFalloff innerFalloff = _innerFalloff;

			// Holds the reciprocal of the gap between c1 and c2, or 0 when the two coincide, in
			// which case the plain c1 color is used.
			float oldWidthRatio = 0f;

			if (lgi.IsVertical)
			{
				// With a positive length the scan runs in increasing axis order. The branch below
				// handles a negative length by scanning backwards.
				if (sweepLength > 0.0)
				{
					// Pixel box: across the axis from the nearest to the farthest edge, along the
					// axis from the band's start to its end.
					int minX = (int)(System.Math.Min(startLocation, endLocation) - 0.5);
					int maxX = (int)(System.Math.Max(endWidth, startWidth) + 1.0);
					int minY = (int)(startAngle - 0.5);
					int maxY = (int)(startAngle + sweepLength + 0.5);

					int w = maxX - minX;
					int h = maxY - minY;

					if (w > 0 && h > 0)
					{
						// One int per pixel, in rows of w. Pixels that are never written stay 0.
						int[] ints = new int[w * h];
						int i = 0;

						b1 -= minX;
						w1 -= minX;

						for (int y = 0; y < h; y++)
						{
							float ay = minY + y;

							// Rows outside the band's extent along the axis stay empty.
							if (ay >= beginAng && ay <= endAng)
							{
								// Steps the cursor past every stop the row has reached, then
								// caches the reciprocal gap for blending.
								if (cindex < clen && ay >= c2.value)
								{
									do
									{
										c1 = c2;
										++cindex;

										if (cindex >= clen)
										{
											break;
										}

										c2 = cds[cindex];
									}
									while (ay >= c2.value);

									oldWidthRatio = c2.value - c1.value;

									if (oldWidthRatio != 0.0f)
									{
										oldWidthRatio = 1.0f / oldWidthRatio;
									}
								}

								int c;

								// Blend example: c1 at 10, c2 at 30 and the row at 15 give a
								// fraction of (15 - 10) * (1 / 20) = 0.25 toward c2.
								if (innerFalloff == C1GaugeValueColorFalloff.None
									|| oldWidthRatio == 0.0f)
								{
									c = c1.Color;
								}
								else
								{
									c = c1.Blend(
										(ay - c1.value) * oldWidthRatio, c2, innerFalloff);
								}

								ay -= (float)beginAng;

								// Buffer indices of the near and far edges in this row; i is the
								// index of the row's first pixel.
								int v1 = (int)(ay * kt + b1) + i;
								int v2 = (int)(ay * kw + w1) + i;

								for (; v1 < v2; v1++)
								{
									ints[v1] = c;
								}
							}

							i += w;
						}
						
						// Copies the buffer onto the drawing surface with its top-left at (minX,
						// minY).
						GaugeUtil.DrawPixels(g2, ints, minX, minY, w, h);
					}
				}
				else
				{
					// A negative length means the end lies before the start along the axis, so the
					// box runs from the end to the start.
					int minX = (int)(System.Math.Min(startLocation, endLocation) - 0.5);
					int maxX = (int)(System.Math.Max(endWidth, startWidth) + 1.0);
					int minY = (int)(startAngle + sweepLength - 0.5);
					int maxY = (int)(startAngle + 0.5);

					int w = maxX - minX;
					int h = maxY - minY;

					if (w > 0 && h > 0)
					{
						int[] ints = new int[w * h];
						int i = h * w;

						b1 -= minX;
						w1 -= minX;

						// Rows are scanned from the last upward so the position decreases. The
						// cursor then still moves forward, with the comparisons reversed to <=.
						for (int y = h - 1; y >= 0; y--)
						{
							float ay = minY + y;
							i -= w;
				
							if (ay >= endAng && ay <= beginAng)
							{
								if (cindex < clen && ay <= c2.value)
								{
									do
									{
										c1 = c2;
										++cindex;

										if (cindex >= clen)
										{
											break;
										}

										c2 = cds[cindex];
									}
									while (ay <= c2.value);

									oldWidthRatio = c2.value - c1.value;

									if (oldWidthRatio != 0.0f)
									{
										oldWidthRatio = 1.0f / oldWidthRatio;
									}
								}

								int c;

								if (innerFalloff == C1GaugeValueColorFalloff.None
									|| oldWidthRatio == 0.0f)
								{
									c = c1.Color;
								}
								else
								{
									c = c1.Blend(
										(ay - c1.value) * oldWidthRatio, c2, innerFalloff);
								}

								ay -= (float)beginAng;

								int v1 = (int)(ay * kt + b1) + i;
								int v2 = (int)(ay * kw + w1) + i;

								for (; v1 < v2; v1++)
								{
									ints[v1] = c;
								}
							}
						}

						GaugeUtil.DrawPixels(g2, ints, minX, minY, w, h);
					}
				}
			}
			else
			{
				// In horizontal gauges the axis runs along X, so the scan goes by columns and each
				// span is a vertical run of pixels.
				if (sweepLength > 0.0)
				{
					int minX = (int)(startAngle - 0.5);
					int maxX = (int)(startAngle + sweepLength + 0.5);
					int minY = (int)(System.Math.Min(startLocation, endLocation) - 0.5);
					int maxY = (int)(System.Math.Max(endWidth, startWidth) + 1.0);

					int w = maxX - minX;
					int h = maxY - minY;

					if (w > 0 && h > 0)
					{
						int[] ints = new int[w * h];

						b1 -= minY;
						w1 -= minY;

						for (int x = 0; x < w; x++)
						{
							float ax = minX + x;

							if (ax >= beginAng && ax <= endAng)
							{
								if (cindex < clen && ax >= c2.value)
								{
									do
									{
										c1 = c2;
										++cindex;

										if (cindex >= clen)
										{
											break;
										}

										c2 = cds[cindex];
									}
									while (ax >= c2.value);

									oldWidthRatio = c2.value - c1.value;

									if (oldWidthRatio != 0.0f)
									{
										oldWidthRatio = 1.0f / oldWidthRatio;
									}
								}

								int c;

								if (innerFalloff == C1GaugeValueColorFalloff.None
									|| oldWidthRatio == 0.0f)
								{
									c = c1.Color;
								}
								else
								{
									c = c1.Blend(
										(ax - c1.value) * oldWidthRatio, c2, innerFalloff);
								}

								ax -= (float)beginAng;

								int a = (int)(ax * kt + b1);
								int b = (int)(ax * kw + w1);

								// Index of the span's first pixel in column x. Adding w moves one
								// row down.
								int v = a * w + x;

								for (; a < b; a++)
								{
									ints[v] = c; v += w;
								}
							}
						}

						GaugeUtil.DrawPixels(g2, ints, minX, minY, w, h);
					}
				}
				else
				{
					// Negative length: columns are scanned from right to left so the cursor keeps
					// moving forward.
					int minX = (int)(startAngle + sweepLength - 0.5);
					int maxX = (int)(startAngle + 0.5);
					int minY = (int)(System.Math.Min(startLocation, endLocation) - 0.5);
					int maxY = (int)(System.Math.Max(endWidth, startWidth) + 1.0);

					int w = maxX - minX;
					int h = maxY - minY;

					if (w > 0 && h > 0)
					{
						int[] ints = new int[w * h];

						b1 -= minY;
						w1 -= minY;

						for (int x = w - 1; x >= 0; x--)
						{
							float ax = minX + x;

							if (ax >= endAng && ax <= beginAng)
							{
								if (cindex < clen && ax <= c2.value)
								{
									do
									{
										c1 = c2;
										++cindex;

										if (cindex >= clen)
										{
											break;
										}

										c2 = cds[cindex];
									}
									while (ax <= c2.value);

									oldWidthRatio = c2.value - c1.value;

									if (oldWidthRatio != 0.0f)
									{
										oldWidthRatio = 1.0f / oldWidthRatio;
									}
								}

								int c;

								if (innerFalloff == C1GaugeValueColorFalloff.None
									|| oldWidthRatio == 0.0f)
								{
									c = c1.Color;
								}
								else
								{
									c = c1.Blend(
										(ax - c1.value) * oldWidthRatio, c2, innerFalloff);
								}

								ax -= (float)beginAng;

								int a = (int)(ax * kt + b1);
								int b = (int)(ax * kw + w1);

								int v = a * w + x;

								for (; a < b; a++)
								{
									ints[v] = c; v += w;
								}
							}
						}

						GaugeUtil.DrawPixels(g2, ints, minX, minY, w, h);
					}
				}
			}

			// The bitmap's Graphics is disposed before the image is drawn. The interpolation mode
			// is saved and restored so the caller's setting is unchanged.
			if (bmp != null)
			{
				g2.Dispose();
				RectangleF src = new RectangleF(0, 0, bmp.Width, bmp.Height);
				InterpolationMode im = g.InterpolationMode;
				g.InterpolationMode = (_antiAliasing == C1GaugeRangeAntiAliasing.LowQuality)?
					InterpolationMode.Bilinear : InterpolationMode.HighQualityBilinear;
				g.DrawImage(bmp, bounds, src, GraphicsUnit.Pixel);
				g.InterpolationMode = im;
				bmp.Dispose();
			}

			_colorData = null;
		}

		// RADIAL GAUGE

		private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, 
			bool shadow, ref HitTestSpot spot)
		{
			// Builds an annular band around the gauge center from an inner edge curve and an outer
			// edge curve. Both radii change linearly with the angle between the two ends.
			double transValueFrom, transValueTo, fromValue, toValue;

			if (!PrepareFromTo(out transValueFrom, out transValueTo, out fromValue, out toValue)
				|| transValueFrom == transValueTo
				|| fromValue == toValue)
			{
				return;
			}
			
			double startLocation, endLocation;
			double startWidth, endWidth;

			GetLocations(out startLocation, out endLocation, rgi.K);
			startWidth = this.Width;
			endWidth = this.Width2;

			if (double.IsNaN(endWidth))
			{
				endWidth = startWidth;
			}

			// Radial widths scale by K, where the linear renderer uses Kabs.
			startWidth *= rgi.K;
			endWidth *= rgi.K;

			// The same interpolation as in the linear renderer: the visible ends' locations and
			// widths come from the fractions given by ValueToAlpha.
			double endAlpha = Owner.ValueToAlpha(transValueTo, fromValue, toValue);
			double deltaLocation = endLocation - startLocation;
			double deltaWidth = endWidth - startWidth;

			endLocation = deltaLocation * endAlpha + startLocation;
			endWidth = deltaWidth * endAlpha + startWidth;

			double beginAlpha = Owner.ValueToAlpha(transValueFrom, fromValue, toValue);

			startLocation += deltaLocation * beginAlpha;
			startWidth += deltaWidth * beginAlpha;

			// In makes the band extend from its location toward the center, Center makes it
			// straddle the location, and any other alignment makes it extend outward.
			if (this.Alignment == C1GaugeAlignment.In)
			{
				startLocation -= startWidth;
				endLocation -= endWidth;
			}
			else if (this.Alignment == C1GaugeAlignment.Center)
			{
				startLocation -= startWidth * 0.5;
				endLocation -= endWidth * 0.5;
			}

			startLocation += this.AlignmentOffset;
			endLocation += this.AlignmentOffset;

			// A band that would cross the center is cut at radius 0. Example: location -5 with
			// width 12 becomes location 0 with width 7; location -15 with width 12 becomes width
			// 0.
			if (startLocation < 0)
			{
				startWidth += startLocation;
				startLocation = 0;

				if (startWidth < 0)
				{
					startWidth = 0;
				}
			}

			if (endLocation < 0)
			{
				endWidth += endLocation;
				endLocation = 0;

				if (endWidth < 0)
				{
					endWidth = 0;
				}
			}

			// Example: StartAngle 135, SweepAngle 270, begin 0.2 and end 0.6 give startAngle 189
			// and sweepAngle 108 degrees.
			beginAlpha = Owner.ValueToAlpha(transValueFrom);
			endAlpha = Owner.ValueToAlpha(transValueTo);

			double startAngle = rgi.StartAngle;
			double sweepAngle = rgi.SweepAngle;

			startAngle += sweepAngle * beginAlpha;
			sweepAngle *= endAlpha - beginAlpha;

			// rp1 is the inner edge. rp2 is the outer edge, placed one pixel beyond the width and
			// reversed so the path runs out along one edge and back along the other.
			PointF[] rp1, rp2 = null;
			bool needReverse1 = startWidth > 0;
			bool needReverse2 = endWidth > 0;

			rp1 = GeneratePoints(rgi, startAngle, sweepAngle, startLocation, endLocation);

			// When both widths are 0, no outer edge is generated and the path is only the inner
			// curve.
			if (needReverse1 || needReverse2)
			{
				rp2 = GeneratePoints(rgi, startAngle, sweepAngle,
					startLocation + startWidth + 1, endLocation + endWidth + 1);

				System.Array.Reverse(rp2);
			}

			GraphicsPath path = new GraphicsPath();

			path.AddCurve(rp1);
			
			// Closing lines are added only at ends with a nonzero width, so an end of zero width
			// tapers to a point.
			if (needReverse2)
			{
				path.AddLine(rp1[rp1.Length - 1], rp2[0]);
			}
				
			if (rp2 != null)
			{
				path.AddCurve(rp2);	
			}

			if (needReverse1)
			{
				path.AddLine(rp2[rp2.Length - 1], rp1[0]);
			}

			if (shadow)
			{
				SolidBrush sb = new SolidBrush(Shadow.ColorInt);
				// The shadow uses a temporary translation, which ResetTransform then clears.
				g.TranslateTransform((float)Shadow.OffsetXInt, (float)Shadow.OffsetYInt);
				g.FillPath(sb, path);
				g.ResetTransform();
				sb.Dispose();
			}
			else
			{
				List<C1GaugeValueColor> vcs = null;

				if (Filling.BrushType == C1GaugeBrushType.SolidColor)
				{
					ValueColorCollection vcc;
					_innerFalloff = GetInnerValueColors(out vcc);					 
					vcs = vcc.GetItemList(this);
				}

				if (vcs != null && vcs.Count > 0)
				{
					DrawCircularGradient(g, rgi, vcs, startAngle, sweepAngle,
						startLocation, endLocation, startWidth, endWidth,
						path.GetBounds());
				}
				else
				{					
					// Brush bounds are a square around the gauge center with a side of twice the
					// largest outer radius, so the brush is laid out over the whole circle.
					// Example: center (100, 100) and radius 60 give (40, 40, 120, 120).
					RectangleD bounds = new RectangleD();
					double maxLen = System.Math.Max(endLocation + endWidth, startLocation + startWidth);
					bounds.X = rgi.PX - maxLen;
					bounds.Y = rgi.PY - maxLen;
					bounds.Width = maxLen + maxLen;
					bounds.Height = bounds.Width;
					Brush fillingBrush = this.Filling.CreateBrush(bounds);

					if (fillingBrush != null)
					{
						g.FillPath(fillingBrush, path);
						fillingBrush.Dispose();
					}
				}

				Pen pen = this.Border.CreatePen(rgi.K);

				if (pen != null)
				{
					g.DrawPath(pen, path);
					pen.Dispose();
				}

				if (this.IsHitTestable())
				{
					// The path is already in gauge coordinates, so the region needs no transform.
					Region region = new Region(path);
					spot = new HitTestSpot(this);
					spot.AppendRegion(region);
					region.Dispose();
				}
			}

			path.Dispose();
		}

		/// <summary>
		/// Returns divide + 1 points along one band edge, from startLocation at the start angle to
		/// endLocation at the end angle. Angles are in degrees.
		/// </summary>
		private static PointF[] GeneratePoints(RadialGaugePaintInfo rgi,
			double startAngle, double sweepAngle, double startLocation, double endLocation)
		{
			List<PointF> points = new List<PointF>();
			// Integer division gives 3 segments per whole 15 degrees. Example: 100 degrees gives
			// 100 / 15 = 6, times 3 = 18 segments.
			int divide = (int)sweepAngle / 15 * 3;	// (auto)

			if (divide < 0)
			{
				divide = -divide;
			}

			// At least 9 segments, so even a short or zero sweep yields a curve with 10 points.
			if (divide < 9)
			{
				divide = 9;
			}

			double dx, dy;

			// (start)
			dx = System.Math.Cos(startAngle * GaugeUtil.RADIAN) * startLocation + rgi.PX;
			dy = System.Math.Sin(startAngle * GaugeUtil.RADIAN) * startLocation + rgi.PY;
			points.Add(new PointF((float)dx, (float)dy));

			// steps
			for (int i = 0; i < divide; i++)
			{
				// Using i + 1 makes the last point land exactly on the end angle and end radius.
				double alpha = (i + 1) / (double)divide;
				double segloc = (endLocation - startLocation) * alpha + startLocation;
				double tmpAngle = (sweepAngle * alpha + startAngle) * GaugeUtil.RADIAN;
				dx = System.Math.Cos(tmpAngle) * segloc + rgi.PX;
				dy = System.Math.Sin(tmpAngle) * segloc + rgi.PY;
				points.Add(new PointF((float)dx, (float)dy));
			}

			return points.ToArray();
		}

		/// <summary>
		/// Fills the radial band pixel by pixel. The band's angular extent is split at multiples of
		/// 45 degrees, and each piece is drawn by the octant routine for its octant. FillAngData
		/// first builds a per-sector table of radii and colors, which the routine then tests every
		/// pixel in a bounding box against.
		/// </summary>
		private void DrawCircularGradient(Graphics g, RadialGaugePaintInfo rgi,
			List<C1GaugeValueColor> vcs, double startAngle, double sweepAngle,
			double startLocation, double endLocation,
			double startWidth, double endWidth, RectangleF bounds)
		{
			bounds.Inflate(1.0f, 1.0f);

			// convert values
			double alpha = (rgi.StartAngle) * GaugeUtil.RADIAN;
			double k = rgi.SweepAngle * GaugeUtil.RADIAN;
			startWidth += System.Math.Sign(startWidth) * 0.5;
			endWidth += System.Math.Sign(endWidth) * 0.5;

			// smooth it up
			Bitmap bmp = null;
			Graphics g2 = g;

			// Without anti-aliasing, drawing goes straight to g in gauge coordinates.
			if (_antiAliasing == C1GaugeRangeAntiAliasing.None)
			{
				_cp = new PointF((float)rgi.PX, (float)rgi.PY);
			}
			else
			{
				// Radii are scaled while angles stay unchanged, since scaling about the center
				// keeps every angle. The center is moved into bitmap coordinates.
				float ri = (_antiAliasing == C1GaugeRangeAntiAliasing.LowQuality)? 2.0f : 4.0f;
				startWidth *= ri;
				startLocation *= ri;
				endWidth *= ri;
				endLocation *= ri;
				_cp = new PointF(((float)rgi.PX - bounds.X) * ri,
					((float)rgi.PY - bounds.Y) * ri);
				bmp = new Bitmap(
					(int)((bounds.Width * ri) + 0.5f),
					(int)((bounds.Height * ri) + 0.5f), PixelFormat.Format32bppPArgb);

				bmp.SetResolution(g.DpiX, g.DpiY);
				g2 = Graphics.FromImage(bmp);
			}

			_colorData = new ColorData[vcs.Count];

			for (int fi = 0; fi < vcs.Count; fi++)
			{
				C1GaugeValueColor vc = vcs[fi];
				// Each stop's angle is its value's fraction of the gauge sweep, added to the
				// gauge's start angle, in radians.
				float kav = (float)(Owner.ValueToAlphaUnrestricted(vc.InnerValue) * k + alpha);
				_colorData[fi] = new ColorData(vc.ColorIntBack, kav);
			}

			_angData = new AngData[SectorsIn45];
			
			// From here on the widths hold outer radii instead of widths.
			startWidth += startLocation;
			endWidth += endLocation;

			float iAngle = (float)(startAngle * GaugeUtil.RADIAN);
			float oAngle = (float)((startAngle + sweepAngle) * GaugeUtil.RADIAN);

			// Example: start radius 50, end radius 80 and a sweep of 1.5 radians give _inR1 50 and
			// _inKR 20, so the inner radius at 0.75 radians past the start is 65.
			_r1ang = iAngle;
			_inR1 = (float)startLocation;
			_outR1 = (float)startWidth;
			_inKR = 0.0f;
			_outKR = oAngle - iAngle;

			// A zero sweep leaves both slopes at 0, giving constant radii without dividing by
			// zero.
			if (_outKR != 0)
			{
				_inKR = ((float)(endLocation - startLocation) / _outKR);
				_outKR = ((float)(endWidth - startWidth) / _outKR);
			}

			// The angles are ordered so that iAngle <= oAngle; _inv records whether they had to be
			// swapped.
			if (iAngle < oAngle)
			{
				_inv = false;
			}
			else
			{
				_inv = true;

				// oAngle < iAngle
				float tmpAngle = iAngle;
				iAngle = oAngle;
				oAngle = tmpAngle;
			}
			
			// Floor of angle / (pi/4). The int cast truncates toward zero, so negative angles are
			// corrected by one. Example: -0.1 gives 0, then -1.
			int oct = (int)(iAngle / PiD4);
			int oct2 = (int)(oAngle / PiD4);

			if (iAngle - PiD4 * oct < 0)
			{
				--oct;
			}

			if (oAngle - PiD4 * oct2 < 0)
			{
				--oct2;
			}

			// Splits the octant into full turns and an index 0..7. Example: oct -1 gives offset
			// -2pi and octrest 7, the octant from -pi/4 to 0.
			int o8 = oct / 8;
			float offset = PiM2 * o8;
			int octrest = oct % 8;

			if (octrest < 0)
			{
				offset -= PiM2;
				octrest += 8;
			}

			// Visits every octant the band touches, clipping its angle limits to the band before
			// drawing it.
			for (int fi = oct; fi <= oct2; fi++)
			{
				float offset1 = _octants[octrest] + offset;
				float offset2 = _octants[octrest + 1] + offset;

				if (offset1 < iAngle)
				{
					offset1 = iAngle;
				}

				if (offset2 > oAngle)
				{
					offset2 = oAngle;
				}

				switch (octrest)
				{
					case 0:
						DrawOctant1(g2, offset, offset1, offset2);
						break;

					case 1:
						DrawOctant2(g2, offset, offset1, offset2);
						break;

					case 2:
						DrawOctant3(g2, offset, offset1, offset2);
						break;

					case 3:
						DrawOctant4(g2, offset, offset1, offset2);
						break;

					case 4:
						DrawOctant5(g2, offset, offset1, offset2);
						break;

					case 5:
						DrawOctant6(g2, offset, offset1, offset2);
						break;

					case 6:
						DrawOctant7(g2, offset, offset1, offset2);
						break;

					default:
						DrawOctant8(g2, offset, offset1, offset2);
						break;
				}

				++octrest;

				// Moving past octant 7 starts the next full turn.
				if (octrest == 8)
				{
					offset += PiM2;
					octrest = 0;
				}
			}

			if (bmp != null)
			{
				g2.Dispose();

				RectangleF src = new RectangleF(0, 0, bmp.Width, bmp.Height);
				InterpolationMode im = g.InterpolationMode;
				g.InterpolationMode = (_antiAliasing == C1GaugeRangeAntiAliasing.LowQuality)?
					InterpolationMode.Bilinear : InterpolationMode.HighQualityBilinear;
				g.DrawImage(bmp, bounds, src, GraphicsUnit.Pixel);
				g.InterpolationMode = im;
				bmp.Dispose();
			}

			_colorData = null;
			_angData = null;
		}

		/// <summary>
		/// Octant from 0 to 45 degrees: pixels right of the center and below it, with dy &lt;= dx.
		/// A pixel's sector is floor(450 * dy / dx), the tangent slice it lies in.
		/// </summary>
		private void DrawOctant1(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;

			if (!FillAngData(true, offset, ang1, ang2, out minR, out maxR))
			{
				return;
			}

			// Box corners come from the smaller or larger radius at the octant's angle limits; the
			// 0.5 and 1.0 terms widen the box to whole pixels.
			int minX = (int)(System.Math.Cos(ang2) * minR + _cp.X - 0.5);
			int minY = (int)(System.Math.Sin(ang1) * minR + _cp.Y - 0.5);
			int maxX = (int)(System.Math.Cos(ang1) * maxR + _cp.X + 1.0);
			int maxY = (int)(System.Math.Sin(ang2) * maxR + _cp.Y + 1.0);

			while (minX - _cp.X < FloatPrecision) ++minX;
			while (minY - _cp.Y < 0) ++minY;

			// Nudged so the divisor dx is at least FloatPrecision and rows start at or below the
			// center line. maxX and maxY then become the box's width and height in pixels.
			maxX -= minX - 1;
			maxY -= minY - 1;

			if (maxX > 0 && maxY > 0)
			{
				int len = maxX * maxY;
				AngData[] arr = _angData;
				int[] ibm = new int[len];

				float offx = minX - _cp.X;
				float offy = minY - _cp.Y;

				int i = 0;
				int index = 0;

				while (i < len)
				{
					index += maxX;
					// dy is pre-scaled by 450, so dy / dx gives the sector index directly.
					float dy = offy * SectorsIn45;
					float dx = offx;
					float dxy = offy * offy;

					while (i < index)
					{
						int fi = (int)(dy / dx);

						// An index of 450 or more means the tangent is at least 1: the pixel lies
						// past 45 degrees and is left to the neighbouring octant.
						if (fi < SectorsIn45)
						{
							AngData ad = arr[fi];
							float tmpR = dx * dx + dxy;

							// Squared distances are compared with the squared radii, which avoids
							// a square root per pixel.
							if (tmpR <= ad.outR && tmpR >= ad.inR)
							{
								ibm[i] = ad.color;
							}
						}

						++i; ++dx;
					}

					++offy;
				}

				GaugeUtil.DrawPixels(g, ibm, minX, minY, maxX, maxY);
			}
		}

		/// <summary>
		/// Octant from 45 to 90 degrees: pixels below the center with dx &lt;= dy. The sector comes
		/// from the cotangent dx / dy, counted back from 450 because FillAngData measures this
		/// octant down from 90 degrees.
		/// </summary>
		private void DrawOctant2(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;

			if (!FillAngData(false, offset + PiD2, ang1, ang2, out minR, out maxR))
			{
				return;
			}

			int minX = (int)(System.Math.Cos(ang2) * minR + _cp.X - 0.5);
			int minY = (int)(System.Math.Sin(ang1) * minR + _cp.Y - 0.5);
			int maxX = (int)(System.Math.Cos(ang1) * maxR + _cp.X + 1.0);
			int maxY = (int)(System.Math.Sin(ang2) * maxR + _cp.Y + 1.0);

			while (minX - _cp.X < 0) ++minX;
			while (minY - _cp.Y < FloatPrecision) ++minY;

			maxX -= minX - 1;
			maxY -= minY - 1;

			if (maxX > 0 && maxY > 0)
			{
				int len = maxX * maxY;
				AngData[] arr = _angData;
				int[] ibm = new int[len];

				float offx = minX - _cp.X;
				float offy = minY - _cp.Y;

				int i = 0;
				int index = 0;

				while (i < len)
				{	
					index += maxX;
					float dresult = SectorsIn45 / offy;
					float dx = offx;
					float dxy = offy * offy;

					while (i < index)
					{
						if (dx <= offy)
						{
							// Example: dx / dy = 0.3/450 gives (int)449.7 = 449, the sector
							// nearest 90 degrees. A pixel exactly on the vertical axis gives 450
							// and is skipped here.
							int fi = (int)(SectorsIn45 - dx * dresult);

							if (fi < SectorsIn45)
							{
								AngData ad = arr[fi];
								float tmpR = dx * dx + dxy;

								if (tmpR <= ad.outR && tmpR >= ad.inR)
								{
									ibm[i] = ad.color;
								}
							}
						}

						++i; ++dx;
					}

					++offy;
				}

				GaugeUtil.DrawPixels(g, ibm, minX, minY, maxX, maxY);
			}
		}

		/// <summary>
		/// Octant from 90 to 135 degrees: pixels left of the center and below it. dx = center x -
		/// x, so each row runs left to right with dx decreasing, and the sector is floor(450 * dx /
		/// dy).
		/// </summary>
		private void DrawOctant3(Graphics g,  float offset, float ang1, float ang2)
		{
			float minR, maxR;

			if (!FillAngData(true, offset + PiD2, ang1, ang2, out minR, out maxR))
			{
				return;
			}

			int minX = (int)(System.Math.Cos(ang2) * maxR + _cp.X - 0.5);
			int minY = (int)(System.Math.Sin(ang2) * minR + _cp.Y - 0.5);
			int maxX = (int)(System.Math.Cos(ang1) * minR + _cp.X + 1.0);
			int maxY = (int)(System.Math.Sin(ang1) * maxR + _cp.Y + 1.0);

			while (_cp.X - maxX < 0) --maxX;
			while (minY - _cp.Y < FloatPrecision) ++minY;

			maxX -= minX - 1;
			maxY -= minY - 1;

			if (maxX > 0 && maxY > 0)
			{
				int len = maxX * maxY;
				AngData[] arr = _angData;
				int[] ibm = new int[len];

				float offx = _cp.X - minX;
				float offy = minY - _cp.Y;

				int i = 0;
				int index = 0;

				while (i < len)
				{
					index += maxX;
					float dresult = SectorsIn45 / offy;
					float dx = offx;
					float dxy = offy * offy;

					while (i < index)
					{
						int fi = (int)(dx * dresult);

						if (fi < SectorsIn45)
						{
							AngData ad = arr[fi];
							float tmpR = dx * dx + dxy;

							if (tmpR <= ad.outR && tmpR >= ad.inR)
							{
								ibm[i] = ad.color;
							}
						}

						++i; --dx;
					}

					++offy;
				}

				GaugeUtil.DrawPixels(g, ibm, minX, minY, maxX, maxY);
			}
		}

		/// <summary>
		/// Octant from 135 to 180 degrees: pixels left of the center with dy &lt;= dx. The sector
		/// is counted back from 450 using dy / dx.
		/// </summary>
		private void DrawOctant4(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;

			if (!FillAngData(false, offset + (float)System.Math.PI, ang1, ang2, out minR, out maxR))
			{
				return;
			}

			int minX = (int)(System.Math.Cos(ang2) * maxR + _cp.X - 0.5);
			int minY = (int)(System.Math.Sin(ang2) * minR + _cp.Y - 0.5);
			int maxX = (int)(System.Math.Cos(ang1) * minR + _cp.X + 1.0);
			int maxY = (int)(System.Math.Sin(ang1) * maxR + _cp.Y + 1.0);

			while (_cp.X - maxX < FloatPrecision) --maxX;
			while (minY - _cp.Y < 0) ++minY;

			maxX -= minX - 1;
			maxY -= minY - 1;

			if (maxX > 0 && maxY > 0)
			{
				int len = maxX * maxY;
				AngData[] arr = _angData;
				int[] ibm = new int[len];

				float offx = _cp.X - minX;
				float offy = minY - _cp.Y;

				int i = 0;
				int index = 0;

				while (i < len)
				{
					index += maxX;
					float dy = offy * SectorsIn45;
					float dx = offx;
					float dxy = offy * offy;

					while (i < index)
					{
						if (offy <= dx)
						{
							int fi = (int)(SectorsIn45 - dy / dx);

							if (fi < SectorsIn45)
							{
								AngData ad = arr[fi];
								float tmpR = dx * dx + dxy;

								if (tmpR <= ad.outR && tmpR >= ad.inR)
								{
									ibm[i] = ad.color;
								}
							}
						}

						++i; --dx;
					}

					++offy;
				}

				GaugeUtil.DrawPixels(g, ibm, minX, minY, maxX, maxY);
			}
		}

		/// <summary>
		/// Octant from 180 to 225 degrees: pixels left of the center and above it. Distances are
		/// measured toward the center, so offy decreases as the rows go down the box.
		/// </summary>
		private void DrawOctant5(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;

			if (!FillAngData(true, offset + (float)System.Math.PI, ang1, ang2, out minR, out maxR))
			{
				return;
			}

			int minX = (int)(System.Math.Cos(ang1) * maxR + _cp.X - 0.5);
			int minY = (int)(System.Math.Sin(ang2) * maxR + _cp.Y - 0.5);
			int maxX = (int)(System.Math.Cos(ang2) * minR + _cp.X + 1.0);
			int maxY = (int)(System.Math.Sin(ang1) * minR + _cp.Y + 1.0);

			while (_cp.X - maxX < FloatPrecision) --maxX;
			while (_cp.Y - maxY < 0) --maxY;

			maxX -= minX - 1;
			maxY -= minY - 1;

			if (maxX > 0 && maxY > 0)
			{
				int len = maxX * maxY;
				AngData[] arr = _angData;
				int[] ibm = new int[len];

				float offx = _cp.X - minX;
				float offy = _cp.Y - minY;

				int i = 0;
				int index = 0;

				while (i < len)
				{
					index += maxX;
					float dy = offy * SectorsIn45;
					float dx = offx;
					float dxy = offy * offy;

					while (i < index)
					{
						int fi = (int)(dy / dx);

						if (fi < SectorsIn45)
						{
							AngData ad = arr[fi];
							float tmpR = dx * dx + dxy;

							if (tmpR <= ad.outR && tmpR >= ad.inR)
							{
								ibm[i] = ad.color;
							}
						}

						++i; --dx;
					}

					--offy;
				}

				GaugeUtil.DrawPixels(g, ibm, minX, minY, maxX, maxY);
			}
		}

		/// <summary>
		/// Octant from 225 to 270 degrees: pixels above the center with dx &lt;= dy. The sector is
		/// counted back from 450 using dx / dy.
		/// </summary>
		private void DrawOctant6(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;

			if (!FillAngData(false, offset + PiM3D2, ang1, ang2, out minR, out maxR))
			{
				return;
			}

			int minX = (int)(System.Math.Cos(ang1) * maxR + _cp.X - 0.5);
			int minY = (int)(System.Math.Sin(ang2) * maxR + _cp.Y - 0.5);
			int maxX = (int)(System.Math.Cos(ang2) * minR + _cp.X + 1.0);
			int maxY = (int)(System.Math.Sin(ang1) * minR + _cp.Y + 1.0);

			while (_cp.X - maxX < 0) --maxX;
			while (_cp.Y - maxY < FloatPrecision) --maxY;

			maxX -= minX - 1;
			maxY -= minY - 1;

			if (maxX > 0 && maxY > 0)
			{
				int len = maxX * maxY;
				AngData[] arr = _angData;
				int[] ibm = new int[len];

				float offx = _cp.X - minX;
				float offy = _cp.Y - minY;

				int i = 0;
				int index = 0;

				while (i < len)
				{
					index += maxX;
					float dresult = SectorsIn45 / offy;
					float dx = offx;
					float dxy = offy * offy;

					while (i < index)
					{
						if (dx <= offy)
						{
							int fi = (int)(SectorsIn45 - dx * dresult);

							if (fi < SectorsIn45)
							{
								AngData ad = arr[fi];
								float tmpR = dx * dx + dxy;

								if (tmpR <= ad.outR && tmpR >= ad.inR)
								{
									ibm[i] = ad.color;
								}
							}
						}

						++i; --dx;
					}

					--offy;
				}

				GaugeUtil.DrawPixels(g, ibm, minX, minY, maxX, maxY);
			}
		}

		/// <summary>
		/// Octant from 270 to 315 degrees: pixels right of the center and above it. The sector is
		/// floor(450 * dx / dy), with dx growing to the right.
		/// </summary>
		private void DrawOctant7(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;

			if (!FillAngData(true, offset + PiM3D2, ang1, ang2, out minR, out maxR))
			{
				return;
			}

			int minX = (int)(System.Math.Cos(ang1) * minR + _cp.X - 0.5);
			int minY = (int)(System.Math.Sin(ang1) * maxR + _cp.Y - 0.5);
			int maxX = (int)(System.Math.Cos(ang2) * maxR + _cp.X + 1.0);
			int maxY = (int)(System.Math.Sin(ang2) * minR + _cp.Y + 1.0);

			while (minX - _cp.X < 0) ++minX;
			while (_cp.Y - maxY < FloatPrecision) --maxY;

			maxX -= minX - 1;
			maxY -= minY - 1;

			if (maxX > 0 && maxY > 0)
			{
				int len = maxX * maxY;
				AngData[] arr = _angData;
				int[] ibm = new int[len];

				float offx = minX - _cp.X;
				float offy = _cp.Y - minY;

				int i = 0;
				int index = 0;

				while (i < len)
				{
					index += maxX;
					float dresult = SectorsIn45 / offy;
					float dx = offx;
					float dxy = offy * offy;

					while (i < index)
					{
						int fi = (int)(dx * dresult);

						if (fi < SectorsIn45)
						{
							AngData ad = arr[fi];
							float tmpR = dx * dx + dxy;

							if (tmpR <= ad.outR && tmpR >= ad.inR)
							{
								ibm[i] = ad.color;
							}
						}

						++i; ++dx;
					}

					--offy;
				}

				GaugeUtil.DrawPixels(g, ibm, minX, minY, maxX, maxY);
			}
		}

		/// <summary>
		/// Octant from 315 to 360 degrees: pixels right of the center with dy &lt;= dx. The sector
		/// is counted back from 450 using dy / dx.
		/// </summary>
		private void DrawOctant8(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;

			if (!FillAngData(false, offset + PiM2, ang1, ang2, out minR, out maxR))
			{
				return;
			}

			int minX = (int)(System.Math.Cos(ang1) * minR + _cp.X - 0.5);
			int minY = (int)(System.Math.Sin(ang1) * maxR + _cp.Y - 0.5);
			int maxX = (int)(System.Math.Cos(ang2) * maxR + _cp.X + 1.0);
			int maxY = (int)(System.Math.Sin(ang2) * minR + _cp.Y + 1.0);

			while (minX - _cp.X < FloatPrecision) ++minX;
			while (_cp.Y - maxY < 0) --maxY;

			maxX -= minX - 1;
			maxY -= minY - 1;

			if (maxX > 0 && maxY > 0)
			{
				int len = maxX * maxY;
				AngData[] arr = _angData;
				int[] ibm = new int[len];

				float offx = minX - _cp.X;
				float offy = _cp.Y - minY;

				int i = 0;
				int index = 0;

				while (i < len)
				{
					index += maxX;
					float dy = offy * SectorsIn45;
					float dx = offx;
					float dxy = offy * offy;

					while (i < index)
					{
						if (offy <= dx)
						{
							int fi = (int)(SectorsIn45 - dy / dx);

							if (fi < SectorsIn45)
							{
								AngData ad = arr[fi];
								float tmpR = dx * dx + dxy;

								if (tmpR <= ad.outR && tmpR >= ad.inR)
								{
									ibm[i] = ad.color;
								}
							}
						}

						++i; ++dx;
					}


					--offy;
				}

				GaugeUtil.DrawPixels(g, ibm, minX, minY, maxX, maxY);
			}
		}

		/// <summary>
		/// Fills _angData for one octant and reports whether any sector lies inside [ang1, ang2].
		/// offset is the octant's lower boundary when oddOctant is true and its upper boundary
		/// otherwise; either way the sector angle grows with s. minR and maxR bound the band's
		/// radius within the octant, for the caller's pixel box.
		/// </summary>
		private bool FillAngData(bool oddOctant, float offset, float ang1, float ang2,
			out float minR, out float maxR)
		{
			float mr1 = 0.0f;
			float mr2 = 0.0f;
			float mx1 = 0.0f;
			float mx2 = 0.0f;
			int i = 0;
			int len = _colorData.Length;

			ColorData c1 = _colorData[0];
			ColorData c2 = c1;
			AngData ad;
			ad = default(AngData);

			float oldWidthRatio = 0.0f;
			bool inv = _inv;
			bool draw = false;
			// With _inv the scan runs from the last sector down, matching the descending order of
			// the stops in that case.
			int s = !inv? 0 : (SectorsIn45 - 1);
			int var = !inv? 1 : -1;
			C1GaugeValueColorFalloff innerFalloff = _innerFalloff;

			while (s >= 0 && s < SectorsIn45)
			{
				// Example for an odd octant from 0: s = 0 gives atan(0.5 / 450). For the other
				// form, s = 449 gives offset - atan(0.5 / 450), just below the upper boundary.
				float ang = oddOctant? (offset + _atans[s]) : (offset - _atans[SectorsIn45 - 1 - s]);

				// Sectors outside the band's angles are cleared so their pixels stay transparent.
				if (ang < ang1 || ang > ang2)
				{
					ad.Clear();
				}
				else
				{
					// Steps the color cursor past the stops this angle has reached, in the scan
					// direction, then caches the reciprocal gap.
					if (i < len)
					{
						if (!inv)
						{
							if (ang >= c2.value)
							{
								do
								{
									c1 = c2;
									++i;

									if (i >= len)
									{
										break;
									}

									c2 = _colorData[i];
								}
								while (ang >= c2.value);

								oldWidthRatio = c2.value - c1.value;

								if (oldWidthRatio != 0.0f)
								{
									oldWidthRatio = 1.0f / oldWidthRatio;
								}
							}
						}
						else
						{
							if (ang <= c2.value)
							{
								do
								{
									c1 = c2;
									++i;

									if (i >= len)
									{
										break;
									}

									c2 = _colorData[i];
								}
								while (ang <= c2.value);

								oldWidthRatio = c2.value - c1.value;

								if (oldWidthRatio != 0.0f)
								{
									oldWidthRatio = 1.0f / oldWidthRatio;
								}
							}
						}
					}

					// Blends only when a falloff is set and the two stops differ in angle;
					// otherwise the flat c1 color is used.
					if (innerFalloff == C1GaugeValueColorFalloff.None
						|| oldWidthRatio == 0.0f)
					{
						ad.color = c1.Color;
					}
					else
					{
						ad.color = c1.Blend(
							(ang - c1.value) * oldWidthRatio, c2, innerFalloff);
					}

					// Radii grow linearly with the angle from _r1ang and are stored squared for
					// the per-pixel test.
					ang -= _r1ang;

					float tr1 = _inKR * ang + _inR1;
					float tr2 = _outKR * ang + _outR1;

					ad.inR = tr1 * tr1;
					ad.outR = tr2 * tr2;

					// Records the radii at the first and at the last sector inside the range.
					if (!draw)
					{
						draw = true;
						mx1 = tr1;
						mr1 = tr2;
					}

					mx2 = tr1;
					mr2 = tr2;
				}

				_angData[s] = ad;
				s += var;
			}
			
			// Both radii vary linearly with the angle, so their extremes over the octant lie at
			// the first or the last sector inside the range.
			minR = mx2 < mx1 ? mx2 : mx1;
			maxR = mr1 > mr2 ? mr1 : mr2;
			return draw;
		}

		#endregion
	}
}
