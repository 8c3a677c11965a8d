using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <exclude/>
	/// <summary>
	/// Defines a rectangle shape that supports the filling, shadow, gradient and transform.
	/// </summary>
	public class C1GaugeRectangle : C1GaugeFilledShape
	{
		private double _width = -1;
		private double _height = -1;
		private double _slantAngle;
		private double _slantAngle2 = double.NaN;
		private double _cornerRadius;
		private double _rotateAngle;
		private double _leftTop = double.NaN;
		private double _leftBottom = double.NaN;
		private double _rightTop = double.NaN;
		private double _rightBottom = double.NaN;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeRectangle"/> class.
		/// </summary>
		public C1GaugeRectangle()
		{
		}

		internal override string GetXmlNodeName()
		{
			return "rectangle";
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			// The defaults here must match the SaveAttributes defaults and the property defaults.
			// Attributes equal to their default are not written, so they are only restored
			// correctly through these defaults.
			Width = XmlUtil.Read(node, "width", -1d);
			Height = XmlUtil.Read(node, "height", -1d);
			SlantAngle = XmlUtil.Read(node, "slantAngle", 0d);
			SlantAngle2 = XmlUtil.Read(node, "slantAngle2", double.NaN);
			CornerRadius = XmlUtil.Read(node, "cornerRadius", 0d);
			RotateAngle = XmlUtil.Read(node, "rotateAngle", 0d);
			LeftTop = XmlUtil.Read(node, "leftTop", double.NaN);
			LeftBottom = XmlUtil.Read(node, "leftBottom", double.NaN);
			RightTop = XmlUtil.Read(node, "rightTop", double.NaN);
			RightBottom = XmlUtil.Read(node, "rightBottom", double.NaN);
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			XmlUtil.Write(writer, "width", Width, -1d);
			XmlUtil.Write(writer, "height", Height, -1d);
			XmlUtil.Write(writer, "slantAngle", SlantAngle, 0d);
			XmlUtil.Write(writer, "slantAngle2", SlantAngle2, double.NaN);
			XmlUtil.Write(writer, "cornerRadius", CornerRadius, 0d);
			XmlUtil.Write(writer, "rotateAngle", RotateAngle, 0d);
			XmlUtil.Write(writer, "leftTop", LeftTop, double.NaN);
			XmlUtil.Write(writer, "leftBottom", LeftBottom, double.NaN);
			XmlUtil.Write(writer, "rightTop", RightTop, double.NaN);
			XmlUtil.Write(writer, "rightBottom", RightBottom, double.NaN);
		}

		internal override C1GaugeBaseShape CreateInstance()
		{
			return new C1GaugeRectangle();
		}

		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom(shape);

			// The cast assumes the source is a C1GaugeRectangle. Fields are copied directly, so no
			// Redraw is raised.
			var rct = (C1GaugeRectangle)shape;

			_width = rct._width;
			_height = rct._height;
			_slantAngle = rct._slantAngle;
			_slantAngle2 = rct._slantAngle2;
			_cornerRadius = rct._cornerRadius;
			_rotateAngle = rct._rotateAngle;
			_leftTop = rct._leftTop;
			_leftBottom = rct._leftBottom;
			_rightTop = rct._rightTop;
			_rightBottom = rct._rightBottom;
		}

		/// <summary>
		/// Gets or sets the width of the rectangle. Accepts positive or negative values.
		/// </summary>
		/// <value>
		/// The logical (positive) or fraction-based (negative) width of the rectangle.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.Width", "Specifies the logical (positive) or fraction-based (negative) width of the rectangle.")]
		[DefaultValue(-1d)]
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				// NaN is ignored, so the -1 default and its meaning as a whole fraction stay in
				// force. A value of 0 is accepted, and the shape is then skipped when it is drawn.
				if (_width != value && !double.IsNaN(value))
				{
					_width = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the height of the rectangle. Accepts positive or negative values.
		/// </summary>
		/// <value>
		/// The logical (positive) or fraction-based (negative) height of the rectangle.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.Height", "Specifies the logical (positive) or fraction-based (negative) height of the rectangle.")]
		[DefaultValue(-1d)]
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				if (_height != value && !double.IsNaN(value))
				{
					_height = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the slant angle of the left side (or both sides).
		/// </summary>
		/// <value>
		/// The angle value in degrees. Default value is 0.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.SlantAngle", "Specifies the slant angle of the left side (or both sides).")]
		[DefaultValue(0d)]
		public double SlantAngle
		{
			get
			{
				return _slantAngle;
			}
			set
			{
				// Only values strictly between -90 and 90 are accepted, because tan grows without
				// limit at ±90. Values outside that range are ignored without any error.
				if (_slantAngle != value && value > -90 && value < 90)
				{
					_slantAngle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the slant angle of the right side.
		/// </summary>
		/// <value>
		/// The angle value in degrees. NaN means the same as <see cref="SlantAngle"/>. Default value is NaN.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.SlantAngle2", "Specifies the slant angle of the right side.")]
		[DefaultValue(double.NaN)]
		public double SlantAngle2
		{
			get
			{
				return _slantAngle2;
			}
			set
			{
				if (_slantAngle2 != value)
				{
					// NaN is allowed here as "inherit SlantAngle". Other values must be within
					// (-90, 90).
					if (double.IsNaN(value) || (value > -90 && value < 90))
					{
						_slantAngle2 = value;
						Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the default radius for the corners of the rectangle.
		/// </summary>
		/// <value>
		/// The radius value in logical units. Accepts only positive values. Default value is 0.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.CornerRadius", "Specifies the default radius for the rectangle corners.")]
		[DefaultValue(0d)]
		public double CornerRadius
		{
			get
			{
				return _cornerRadius;
			}
			set
			{
				// Negative values are ignored. This property has no NaN fallback.
				if (_cornerRadius != value && value >= 0d)
				{
					_cornerRadius = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the angle of rotation around the center.
		/// </summary>
		/// <value>
		/// The rotation angle in degrees. Default value is 0.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.RotateAngle", "Specifies the rotation angle (pivot point is at the center of the rectangle).")]
		[DefaultValue(0d)]
		public double RotateAngle
		{
			get
			{
				return _rotateAngle;
			}
			set
			{
				if (_rotateAngle != value && !double.IsNaN(value))
				{
					_rotateAngle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius for the top left corner.
		/// </summary>
		/// <value>
		/// The radius value in logical units. NaN means the same as <see cref="CornerRadius"/>. Default value is NaN.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.LeftTop", "Specifies the radius for the left top corner.")]
		[DefaultValue(double.NaN)]
		public double LeftTop
		{
			get
			{
				return _leftTop;
			}
			set
			{
				if (_leftTop != value)
				{
					// NaN resets this corner to CornerRadius. Negative values are ignored.
					if (double.IsNaN(value) || value >= 0d)
					{
						_leftTop = value;
						Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius for the bottom left corner.
		/// </summary>
		/// <value>
		/// The radius value in logical units. NaN means the same as <see cref="CornerRadius"/>. Default value is NaN.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.LeftBottom", "Specifies the radius for the left bottom corner.")]
		[DefaultValue(double.NaN)]
		public double LeftBottom
		{
			get
			{
				return _leftBottom;
			}
			set
			{
				if (_leftBottom != value)
				{
					if (double.IsNaN(value) || value >= 0d)
					{
						_leftBottom = value;
						Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius for the top right corner.
		/// </summary>
		/// <value>
		/// The radius value in logical units. NaN means the same as <see cref="CornerRadius"/>. Default value is NaN.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.RightTop", "Specifies the radius for the right top corner.")]
		[DefaultValue(double.NaN)]
		public double RightTop
		{
			get
			{
				return _rightTop;
			}
			set
			{
				if (_rightTop != value)
				{
					if (double.IsNaN(value) || value >= 0d)
					{
						_rightTop = value;
						Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius for the bottom right corner.
		/// </summary>
		/// <value>
		/// The radius value in logical units. NaN means the same as <see cref="CornerRadius"/>. Default value is NaN.
		/// </value>
		[C1Category("Layout")]
		[C1Description("C1GaugeRectangle.RightBottom", "Specifies the radius for the right bottom corner.")]
		[DefaultValue(double.NaN)]
		public double RightBottom
		{
			get
			{
				return _rightBottom;
			}
			set
			{
				if (_rightBottom != value)
				{
					if (double.IsNaN(value) || value >= 0d)
					{
						_rightBottom = value;
						Redraw();
					}
				}
			}
		}

		internal override void DrawShape(Graphics g, BasePaintInfo spi)
		{
			var w = Width;
			var h = Height;

			// Negative sizes are fractions of the gauge size from spi, and positive sizes are
			// logical units scaled by spi.K. For example, Width = -0.5 with spi.Width = 200 gives
			// 100. A zero size draws nothing.
			w *= (w < 0) ? -spi.Width : spi.K;
			h *= (h < 0) ? -spi.Height : spi.K;
			if (w == 0 || h == 0)
			{
				return;
			}

			UpdateClipping(g);

			var path = CreateRectPath(w, h, spi.K);
			var centerX = GetCenterX(spi);
			var centerY = GetCenterY(spi);
			var angle = (float)GaugeUtil.Mod360(RotateAngle);

			// The path is built around the origin, so translate first and then rotate to spin it
			// about its own center.
			g.TranslateTransform(centerX, centerY);
			g.RotateTransform(angle);

			// Filling
			var fillRect = new RectangleD(-w * 0.5, -h * 0.5, w, h);
			var brush = Filling.CreateBrush(fillRect);
			if (brush != null)
			{
				g.FillPath(brush, path);
				brush.Dispose();
			}

			// Border
			var pen = Border.CreatePen(spi.K);
			if (pen != null)
			{
				g.DrawPath(pen, path);
				pen.Dispose();
			}

			// Reset transform
			g.ResetTransform();

			if (IsHitTestable())
			{
				var m = new Matrix();
				m.Translate(centerX, centerY);
				m.Rotate(angle);
				var rgn = new Region(path);
				rgn.Transform(m);
				m.Dispose();
				var spot = new HitTestSpot(this);
				spot.AppendRegion(rgn);
				rgn.Dispose();

				// The hit spot is clipped to the same clip as the drawing, so hidden parts cannot
				// be clicked.
				spot.UpdateClipping(g.Clip);
				AddSpot(spot);
			}

			path.Dispose();

			// Restore clipping
			ResetClipping(g);
		}

		/// <summary>
		/// This repeats DrawShape's sizing, with an extra scaleFactor applied to both the size and
		/// the radius scale. It returns null for a zero size, and the caller owns the Region it
		/// gets back.
		/// </summary>
		internal override Region GetRegion(BasePaintInfo spi, double scaleFactor)
		{
			var w = Width;
			var h = Height;

			w *= (w < 0) ? -spi.Width : spi.K;
			h *= (h < 0) ? -spi.Height : spi.K;
			w *= scaleFactor;
			h *= scaleFactor;
			if (w == 0 || h == 0)
			{
				return null;
			}

			var path = CreateRectPath(w, h, spi.K * scaleFactor);
			var m = new Matrix();

			m.Translate(GetCenterX(spi), GetCenterY(spi));
			m.Rotate((float)GaugeUtil.Mod360(RotateAngle));

			var rgn = new Region(path);
			rgn.Transform(m);

			path.Dispose();
			m.Dispose();

			return rgn;
		}

		private GraphicsPath CreateRectPath(double w, double h, double k)
		{
			var a = SlantAngle;
			var b = SlantAngle2;
			if (double.IsNaN(b))
			{
				b = a;
			}

			var d1 = LeftTop;
			if (double.IsNaN(d1))
			{
				d1 = CornerRadius;
			}
			d1 *= k;

			var d2 = RightTop;
			if (double.IsNaN(d2))
			{
				d2 = CornerRadius;
			}
			d2 *= k;

			var d3 = LeftBottom;
			if (double.IsNaN(d3))
			{
				d3 = CornerRadius;
			}
			d3 *= k;

			var d4 = RightBottom;
			if (double.IsNaN(d4))
			{
				d4 = CornerRadius;
			}
			d4 *= k;

			var hw = w * 0.5;
			var hh = h * 0.5;
			var path = new GraphicsPath();

			// Unslanted path. Every radius is first clamped to half of the smaller dimension, so
			// opposite arcs can meet but never cross.
			if (a == 0 && b == 0)
			{
				// no slant
				var baseRadius = Math.Min(hw, hh);
				d1 = Math.Min(d1, baseRadius);
				d2 = Math.Min(d2, baseRadius);
				d3 = Math.Min(d3, baseRadius);
				d4 = Math.Min(d4, baseRadius);

				// Top: L -> R
				var x1 = d1 - hw;
				var y1 = -hh;
				var x2 = hw - d2;
				var y2 = -hh;
				path.AddLine((float)x1, (float)y1, (float)x2, (float)y2);

				// RT Arc
				if (d2 > 0)
				{
					path.AddArc((float)(hw - d2 - d2), (float)(-hh), (float)(d2 + d2), (float)(d2 + d2), 270, 90);
					// After an arc, the running end point is moved to the arc's end so that the
					// next line starts where the arc stopped.
					x2 = hw;
					y2 += d2;
				}

				// Right: T -> B
				x1 = hw;
				y1 = hh - d4;
				path.AddLine((float)x2, (float)y2, (float)x1, (float)y1);

				// RB Arc
				if (d4 > 0)
				{
					path.AddArc((float)(hw - d4 - d4), (float)(hh - d4 - d4), (float)(d4 + d4), (float)(d4 + d4), 0, 90);
					x1 -= d4;
					y1 = hh;
				}

				// Bottom: R -> L
				x2 = d3 - hw;
				y2 = hh;
				path.AddLine((float)x1, (float)y1, (float)x2, (float)y2);

				// LB Arc
				if (d3 > 0)
				{
					path.AddArc((float)(-hw), (float)(hh - d3 - d3), (float)(d3 + d3), (float)(d3 + d3), 90, 90);
					x2 = -hw;
					y2 -= d3;
				}

				// Left: B -> T
				x1 = -hw;
				y1 = d1 - hh;
				path.AddLine((float)x2, (float)y2, (float)x1, (float)y1);

				// LT Arc
				if (d1 > 0)
				{
					path.AddArc((float)(-hw), (float)(-hh), (float)(d1 + d1), (float)(d1 + d1), 180, 90);
				}
			}
			else
			{
				// Start from the left bottom point
				var x1 = -hw;	// LB point
				var y1 = hh;	// bottom side
				var x2 = x1;	// LT point
				var y2 = -hh;	// top side
				var x3 = hw;	// RT point
				// Slanted path: starts at the bottom-left corner, y grows downward, and the four
				// corners are LB (x1,y1), LT (x2,y2), RT (x3,y2), RB (x4,y1). Positive angles are
				// turned into radians before calling Tan.
				var x4 = hw;	// RB point
				a *= 0.017453292519943295;
				b *= 0.017453292519943295;

				// Left side extents and corner angles
				double angleLB, angleLT;
				// A positive left slant moves the top-left corner to the right by tan(a)*h, and a
				// negative one moves the bottom-left corner to the right instead. For example, a =
				// 45° and h = 100 gives a shift of 100. The corner is clamped to the opposite
				// right corner so the top or bottom side never gets a negative length.
				if (a > 0)
				{
					x2 += Math.Tan(a) * h;
					if (x2 > x3)
					{
						x2 = x3;
					}
					// Interior angles in radians. The two angles on the same side always add up to
					// π, because the top and bottom sides are parallel.
					angleLB = 1.5707963267948966 - Math.Atan((x2 - x1) / h);
					angleLT = 3.141592653589793 - angleLB;
				}
				else
				{
					x1 -= Math.Tan(a) * h;
					if (x1 > x4)
					{
						x1 = x4;
					}
					angleLT = 1.5707963267948966 - Math.Atan((x1 - x2) / h);
					angleLB = 3.141592653589793 - angleLT;
				}

				// Right side extents and corner angles
				double angleRT, angleRB;
				// The right side mirrors the left side. A positive angle pulls the bottom-right
				// corner inward, and a negative one pushes the top-right corner outward. This
				// clamping keeps x4 >= x1 and x3 >= x2.
				if (b > 0)
				{
					x4 -= Math.Tan(b) * h;
					if (x4 < x1)
					{
						x4 = x1;
					}
					angleRB = 1.5707963267948966 + Math.Atan((x3 - x4) / h);
					angleRT = 3.141592653589793 - angleRB;
				}
				else
				{
					x3 += Math.Tan(b) * h;
					if (x3 < x2)
					{
						x3 = x2;
					}
					angleRT = 1.5707963267948966 + Math.Atan((x4 - x3) / h);
					angleRB = 3.141592653589793 - angleRT;
				}

				// Half lengths of the sides
				var dy = (y1 - y2) * (y1 - y2);
				var leftHalf = Math.Sqrt((x2 - x1) * (x2 - x1) + dy) * 0.5;
				var topHalf = (x3 - x2) * 0.5;
				var rightHalf = Math.Sqrt((x4 - x3) * (x4 - x3) + dy) * 0.5;
				var bottomHalf = (x4 - x1) * 0.5;

				// Limit the radii and calculate the arc offsets
				var tanLB = Math.Tan(angleLB * 0.5);
				var limit = tanLB * Math.Min(leftHalf, bottomHalf);
				if (d3 > limit)
				{
					d3 = limit;
				}
				var offsetLB = d3 / tanLB;

				var tanLT = Math.Tan(angleLT * 0.5);
				limit = tanLT * Math.Min(leftHalf, topHalf);
				if (d1 > limit)
				{
					d1 = limit;
				}
				var offsetLT = d1 / tanLT;

				var tanRT = Math.Tan(angleRT * 0.5);
				limit = tanRT * Math.Min(rightHalf, topHalf);
				if (d2 > limit)
				{
					d2 = limit;
				}
				var offsetRT = d2 / tanRT;

				var tanRB = Math.Tan(angleRB * 0.5);
				limit = tanRB * Math.Min(rightHalf, bottomHalf);
				if (d4 > limit)
				{
					d4 = limit;
				}
				var offsetRB = d4 / tanRB;

				var X1 = x1;
				var Y1 = y1;
				var X2 = x2;
				var Y2 = y2;
				var X3 = x3;
				var Y3 = y2;
				var X4 = x4;
				var Y4 = y1;

				// Moves each slanted side's endpoint back along that side by the tangent offset.
				// After that, the corner angle is reused to hold the arc sweep in degrees (180°
				// minus the interior angle). It is only recomputed when the radius is greater than
				// 0.
				if (d3 > 0)
				{
					X1 += Math.Cos(angleLB) * offsetLB;
					Y1 -= Math.Sin(angleLB) * offsetLB;
					angleLB = (3.141592653589793 - angleLB) * 57.29577951308232;
				}

				if (d1 > 0)
				{
					X2 += Math.Cos(angleLT) * offsetLT;
					Y2 += Math.Sin(angleLT) * offsetLT;
					angleLT = (3.141592653589793 - angleLT) * 57.29577951308232;
				}

				if (d2 > 0)
				{
					X3 -= Math.Cos(angleRT) * offsetRT;
					Y3 += Math.Sin(angleRT) * offsetRT;
					angleRT = (3.141592653589793 - angleRT) * 57.29577951308232;
				}

				if (d4 > 0)
				{
					X4 -= Math.Cos(angleRB) * offsetRB;
					Y4 -= Math.Sin(angleRB) * offsetRB;
					angleRB = (3.141592653589793 - angleRB) * 57.29577951308232;
				}

				double d;

				// Segments are added clockwise: left side, LT arc, top, RT arc, right side, RB
				// arc, bottom, LB arc. GraphicsPath joins each figure to the previous end point,
				// so changing this order would put stray connecting lines into the outline.
				path.AddLine((float)X1, (float)Y1, (float)X2, (float)Y2);
				if (d1 > 0)
				{
					d = d1 + d1;
					path.AddArc((float)(x2 + offsetLT - d1), (float)y2, (float)d, (float)d, (float)(270 - angleLT), (float)angleLT);
				}
				path.AddLine((float)(x2 + offsetLT), (float)y2, (float)(x3 - offsetRT), (float)y2);
				if (d2 > 0)
				{
					d = d2 + d2;
					path.AddArc((float)(x3 - offsetRT - d2), (float)y2, (float)d, (float)d, 270f, (float)angleRT);
				}
				path.AddLine((float)X3, (float)Y3, (float)X4, (float)Y4);
				if (d4 > 0)
				{
					d = d4 + d4;
					path.AddArc((float)(x4 - offsetRB - d4), (float)(y1 - d), (float)d, (float)d, (float)(90 - angleRB), (float)angleRB);
				}
				path.AddLine((float)(x4 - offsetRB), (float)y1, (float)(x1 + offsetLB), (float)y1);
				if (d3 > 0)
				{
					d = d3 + d3;
					path.AddArc((float)(x1 + offsetLB - d3), (float)(y1 - d), (float)d, (float)d, 90f, (float)angleLB);
				}
			}

			return path;
		}
	}
}
