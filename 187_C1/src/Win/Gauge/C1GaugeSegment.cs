/*
 * Draws part of a circle: an arc from a start angle to an end angle, closed either by a straight
 * chord or by a second circular arc, with optional rounded corners. Each of the five layout
 * properties calls Redraw when it changes. Each is also stored as an XML attribute, with the same
 * default in DefaultValue, LoadAttributes and SaveAttributes. DrawShape and GetRegion both scale
 * the radii by spi.K and add 270 to the start angle. Both pass the result to CreateSegmentPath,
 * which builds the outline around the origin; the caller then moves it to the shape's center.
 */
#region Imports
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml;
using C1.Win.Gauge.Localization;
#endregion

namespace C1.Win.Gauge
{
	public class C1GaugeSegment : C1GaugeFilledShape
	{
		#region Fields (5) 

		/// <summary>
		/// Zero closes the arc with a straight chord. A nonzero value whose magnitude reaches half
		/// the chord length closes it with an arc of that radius instead, and the sign picks which
		/// way that arc bows.
		/// </summary>
		private double _innerRadius;
		private double _cornerRadius;
		private double _outerRadius = 100;
		/// <summary>
		/// The defaults give a 240 degree arc from -120 to +120 that passes over the top, where 0
		/// is the topmost point.
		/// </summary>
		private double _startAngle = -120;
		private double _sweepAngle = 240;

		#endregion Fields 

		#region Constructors (1) 

		public C1GaugeSegment()
		{
			// Empty
		}


		#endregion Constructors 

		#region Local properties (5) 

		[C1Category("Layout")]
		[C1Description("C1GaugeSegment.OuterRadius", "Specifies the logical radius of the circular segment.")]
		[DefaultValue(100.0)]
		public double OuterRadius
		{
			get { return _outerRadius; }
			set
			{
				// Negative values are ignored and the old radius is kept. Zero is accepted and
				// makes DrawShape draw nothing and GetRegion return null.
				if (_outerRadius != value && value >= 0) //<= zero is handled by drawShape()
				{
					_outerRadius = value;
					Redraw();
				}
			}
		}

		[C1Category("Layout")]
		[C1Description("C1GaugeSegment.InnerRadius", "Specifies the radius of the 'chord' line.")]
		[DefaultValue(0.0)]
		public double InnerRadius
		{
			get { return _innerRadius; }
			set
			{
				// Any value except NaN is accepted, negative ones included, because the sign of
				// the inner radius chooses which way the closing arc bows.
				if (_innerRadius != value && !Double.IsNaN(value))
				{
					_innerRadius = value;
					Redraw();
				}
			}
		}

		[C1Category("Layout")]
		[C1Description("C1GaugeSegment.CornerRadius", "Specifies the radius for the segment corners.")]
		[DefaultValue(0.0)]
		public double CornerRadius
		{
			get { return _cornerRadius; }
			set
			{
				// Negative values are ignored. CreateSegmentPath treats anything below 1e-11 as
				// square corners and clamps values that are too large to fit.
				if (_cornerRadius != value && value >= 0)
				{
					_cornerRadius = value;
					Redraw();
				}
			}
		}

		[C1Category("Layout")]
		[C1Description("C1GaugeSegment.StartAngle", "Start angle for the C1GaugeSegment. 0 is the topmost point of the circumference.")]
		[DefaultValue(-120.0)]
		public double StartAngle
		{
			get { return _startAngle; }
			set
			{
				if (_startAngle != value && !Double.IsNaN(value))
				{
					_startAngle = value;
					Redraw();
				}
			}
		}

		[C1Category("Layout")]
		[C1Description("C1GaugeSegment.SweepAngle", "Sweep angle for the C1GaugeSegment.")]
		[DefaultValue(240.0)]
		public double SweepAngle
		{
			get { return _sweepAngle; }
			set
			{
				// The sweep must lie strictly between -360 and 360, so a full circle cannot be
				// set. A negative sweep runs counterclockwise, and CreateSegmentPath converts it
				// into the equivalent positive sweep.
				if (_sweepAngle != value && value > -360 && value < 360)
				{
					_sweepAngle = value;
					Redraw();
				}
			}
		}

		#endregion Local properties 

		#region Abstract overriden stuff (6)

		internal override string GetXmlNodeName()
		{
			return "segment";
		}

		internal override void LoadAttributes(System.Xml.XmlNode node)
		{
			base.LoadAttributes(node);
			// Values go through the property setters, so out-of-range values in the XML (for
			// example a negative outerRadius) are dropped and the current value stays. Each
			// accepted change calls Redraw.
			OuterRadius = C1.Framework.XmlUtil.Read(node, "outerRadius", 100.0);
			InnerRadius = C1.Framework.XmlUtil.Read(node, "innerRadius", 0.0);
			CornerRadius = C1.Framework.XmlUtil.Read(node, "cornerRadius", 0.0);
			StartAngle = C1.Framework.XmlUtil.Read(node, "startAngle", -120.0);
			SweepAngle = C1.Framework.XmlUtil.Read(node, "sweepAngle", 240.0);
		}

		internal override void SaveAttributes(System.Xml.XmlWriter writer)
		{
			base.SaveAttributes(writer);
			// The default passed here matches the one LoadAttributes reads with, so change the two
			// together.
			C1.Framework.XmlUtil.Write(writer, "outerRadius", OuterRadius, 100.0);
			C1.Framework.XmlUtil.Write(writer, "innerRadius", InnerRadius, 0.0);
			C1.Framework.XmlUtil.Write(writer, "cornerRadius", CornerRadius, 0.0);
			C1.Framework.XmlUtil.Write(writer, "startAngle", StartAngle, -120.0);
			C1.Framework.XmlUtil.Write(writer, "sweepAngle", SweepAngle, 240.0);
		}

		internal override C1GaugeBaseShape CreateInstance()
		{
			return new C1GaugeSegment();
		}

		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom(shape);
			// The cast throws InvalidCastException unless shape is a C1GaugeSegment. The fields
			// are copied directly, which skips the setters' validation and Redraw.
			C1GaugeSegment gp = (C1GaugeSegment)shape;
			_outerRadius = gp._outerRadius;
			_innerRadius = gp._innerRadius;
			_cornerRadius = gp._cornerRadius;
			_startAngle = gp._startAngle;
			_sweepAngle = gp._sweepAngle;
		}

		internal override void DrawShape(Graphics g, BasePaintInfo spi)
		{
			// spi.K converts logical radii into device units. A radius of 1e-11 or less returns
			// before any clipping, drawing or hit-test spot.
			double outerR = OuterRadius * spi.K;
			if (outerR <= 1e-11) return;
			double innerR = InnerRadius * spi.K;
			double cornerR = CornerRadius * spi.K;
			// Adding 270 turns the top-based property angle into GDI+ degrees, which start at the
			// positive x axis and grow clockwise on screen. For example, the default -120 becomes
			// 150, and with a 240 degree sweep the arc ends at 390, which is 30 degrees.
			double startAngle = StartAngle + 270.0;
			double sweepAngle = SweepAngle;

			// This is paired with ResetClipping at the end of the method, so any new early return
			// must reset the clipping first.
			UpdateClipping(g);
			GraphicsPath path = CreateSegmentPath(startAngle, sweepAngle, outerR, innerR, cornerR);
			float c_x = GetCenterX(spi);
			float c_y = GetCenterY(spi);
			// The path is built around the origin, so translating to the center places it. The
			// ResetTransform call below clears the whole transform, not only this translation.
			g.TranslateTransform(c_x, c_y);

			// The brush is created for the square around the full circle rather than the segment's
			// own bounds.
			RectangleD r = new RectangleD(-outerR, -outerR, outerR + outerR, outerR + outerR);

			// Fill
			Brush fillingBrush = this.Filling.CreateBrush(r);
			if (fillingBrush != null)
			{
				g.FillPath(fillingBrush, path);
				fillingBrush.Dispose();
			}
			// Draw border
			Pen borderPen = Border.CreatePen(spi.K);
			if (borderPen != null)
			{
				g.DrawPath(borderPen, path);
				borderPen.Dispose();
			}
			g.ResetTransform();

			// Add spot for hit testing
			if (IsHitTestable())
			{
				// The transform has been reset by this point, so the region is built from the
				// untranslated path and moved to the center with its own matrix.
				Matrix m = new Matrix();
				m.Translate(c_x, c_y);
				Region reg = new Region(path);
				reg.Transform(m);
				m.Dispose();
				
				HitTestSpot spot = new HitTestSpot(this);
				spot.AppendRegion(reg);
				reg.Dispose();

				// This reads g.Clip while the shape's clipping is still applied, before
				// ResetClipping runs.
				spot.UpdateClipping(g.Clip);
				AddSpot(spot);
			}

			path.Dispose();

			ResetClipping(g);
		}

		/// <summary>
		/// Uses the same geometry as DrawShape, with the radii also multiplied by scaleFactor.
		/// Returns null for a vanishing radius; otherwise returns a new Region in device
		/// coordinates, which the caller owns.
		/// </summary>
		internal override Region GetRegion(BasePaintInfo spi, double scaleFactor)
		{
			double r = spi.K * scaleFactor;
			double outerR = OuterRadius * r;
			if (outerR <= 1e-11) return null;
			double innerR = InnerRadius * r;
			double cornerR = CornerRadius * r;
			double startAngle = StartAngle + 270.0;
			double sweepAngle = SweepAngle;

			GraphicsPath gp = CreateSegmentPath(startAngle, sweepAngle, outerR, innerR, cornerR);
			Region ret = new Region(gp);
			ret.Translate(GetCenterX(spi), GetCenterY(spi));
			gp.Dispose();
			return ret;
		}

		/// <summary>
		/// Takes angles in GDI+ degrees and radii already scaled, and returns an outline centered
		/// on the origin. With innerR 0 and square corners, a zero sweep gives an empty path.
		/// </summary>
		private GraphicsPath CreateSegmentPath(double startAngle, double sweepAngle, double outerR, double innerR, double cornerR)
		{
			GraphicsPath retVal = new GraphicsPath();

			// Handle sweep.
			if (sweepAngle < 0)
			{
				// Replaces a negative sweep with the same arc run clockwise from its other end.
				// For example, start 270 with sweep -90 becomes start 180 with sweep 90.
				startAngle += sweepAngle;
				sweepAngle = Math.Abs(sweepAngle);
			}

			// Convert degrees into radians
			startAngle *= 0.017453292519943295;
			sweepAngle *= 0.017453292519943295;

			// Local variables
			double endAngle = startAngle + sweepAngle;
			double startOuterX = Math.Cos(startAngle) * outerR;
			double startOuterY = Math.Sin(startAngle) * outerR;
			double endOuterX = Math.Cos(endAngle) * outerR;
			double endOuterY = Math.Sin(endAngle) * outerR;
			double innerRadiusSquare, radiusDistance = 0;
			bool reverseOuter = false, reverseInner = false;
			if (innerR != 0)
			{
				// Possible inner arc detected
				innerRadiusSquare = innerR * innerR;
				// Here radiusDistance holds (half the chord)^2. An inner circle can pass through
				// both ends of the chord only when innerR^2 reaches this value. For example,
				// outerR 100, start 150 and sweep 240 give ends (-86.6, 50) and (86.6, 50), so the
				// value is 7500. An innerR of 100 (10000) qualifies; an innerR of 80 (6400) does
				// not, and a chord is drawn instead.
				radiusDistance = ((endOuterX - startOuterX)*(endOuterX - startOuterX) + 
					(endOuterY - startOuterY)*(endOuterY - startOuterY))*0.25;
			    if (innerRadiusSquare >= radiusDistance)
				{
					reverseOuter = true;
					// radiusDistance now becomes the distance from the chord's midpoint to the
					// inner circle's center; in the example, sqrt(10000 - 7500) = 50.
					radiusDistance = Math.Sqrt(innerRadiusSquare - radiusDistance);
					// A negative radius is used by its magnitude with reverseInner set, which
					// moves the center to the other side of the chord's midpoint.
					if (innerR < 0)
					{
						innerR = Math.Abs(innerR);
						reverseInner = true;
					}
				}
			}

			// Create segment
			double innerStartAngle, subSweepAngle, innerEndAngle, innerEndX, innerEndY;
			// The chord branch below also reads this value as the original half sweep.
			double halfSweep = sweepAngle*0.5;
			float outerArcSize = (float)(-outerR);
			float outerDiameter = (float)(outerR + outerR);
			float innerArcSize, innerDiameter, cornerDiameter;
			if (reverseOuter)
			{
				// Inverted inner arcs are available. Check if corner adjustment is needed.
				subSweepAngle = startAngle + halfSweep;
				innerStartAngle = (startOuterX + endOuterX) * 0.5;
				innerEndAngle = (startOuterY + endOuterY) * 0.5;
				if (!reverseInner)
				{
					// A positive radius puts the center on the far side of the midpoint from the
					// arc's middle, so the closing arc bows toward the middle of the outer arc. In
					// the example the center is (0, 50) + 50·(0, 1) = (0, 100), and the inner arc
					// passes through the origin.
					innerEndX = Math.Cos(subSweepAngle + Math.PI) * radiusDistance + innerStartAngle;
					innerEndY = Math.Sin(subSweepAngle + Math.PI) * radiusDistance + innerEndAngle;
				}
				else
				{
					// A negative radius moves the center toward the arc's middle, so the closing
					// arc bows away from it.
					innerEndX = Math.Cos(subSweepAngle) * radiusDistance + innerStartAngle;
					innerEndY = Math.Sin(subSweepAngle) * radiusDistance + innerEndAngle;
				}
				// innerRadiusSquare is reused as the distance from the origin to the inner center
				// (100 in the example). A concentric inner circle turns rounding off, because the
				// law-of-cosines terms below divide by this distance.
				innerRadiusSquare = Math.Sqrt(innerEndX*innerEndX + innerEndY*innerEndY);
				if (innerRadiusSquare < 1e-11) cornerR = 0;
				// These form the inner circle's bounding box for AddArc: innerArcSize is its left
				// edge, and innerEndAngle is reused as its top edge.
				innerArcSize = (float)(innerEndX - innerR);
				innerEndAngle = (float)(innerEndY - innerR);
				innerDiameter = (float)(innerR + innerR);
				if (cornerR < 1e-11)
				{
					// Create path without rounded corners
					innerStartAngle = Math.Acos(radiusDistance/innerR);
					if (!reverseInner)
						innerStartAngle = -innerStartAngle;
					else
						subSweepAngle += Math.PI;
					startAngle *= 57.29577951308232;
					sweepAngle *= 57.29577951308232;
					subSweepAngle *= 57.29577951308232;
					innerStartAngle *= 57.29577951308232;
					// The outer arc is added first, then the inner arc runs from the outer arc's
					// end back to its start. In the example the inner arc starts at 270 + 60 = 330
					// degrees with sweep -120, going from (86.6, 50) to (-86.6, 50). GraphicsPath
					// joins consecutive arcs with straight lines.
					retVal.AddArc(outerArcSize, outerArcSize, outerDiameter, outerDiameter, (float)startAngle, (float)sweepAngle);
					retVal.AddArc(innerArcSize, (float)innerEndAngle, innerDiameter, innerDiameter, (float)(subSweepAngle - innerStartAngle), (float)(innerStartAngle + innerStartAngle));
				}
				else
				{
					// Create rounded path
					radiusDistance = innerRadiusSquare;
					if (!reverseInner)
					{
						// The case depends on reverseInner, on innerR compared with outerR, and on
						// whether the sweep is more or less than half a turn.
						if (innerR >= outerR || sweepAngle > Math.PI)
						{
							// 2. special
							innerRadiusSquare = (radiusDistance + outerR - innerR)*0.5;
							if (cornerR >= innerRadiusSquare)
							{
								halfSweep = innerStartAngle = innerStartAngle = 0;
								cornerR = innerRadiusSquare;
							}
							else
							{
								// The law of cosines, applied in the triangle formed by the
								// origin, the inner center and a corner center, gives two half
								// angles. halfSweep is the half angle of outer arc kept around
								// subSweepAngle; innerStartAngle is the half angle of inner arc
								// kept around its own middle.
								innerRadiusSquare = (outerR - cornerR)*(outerR - cornerR) - (innerR + cornerR)*(innerR + cornerR);
								halfSweep = Math.PI - Math.Acos((radiusDistance*radiusDistance + innerRadiusSquare)/((radiusDistance + radiusDistance)*(outerR - cornerR)));
								innerStartAngle = Math.Acos((radiusDistance*radiusDistance - innerRadiusSquare)/((radiusDistance + radiusDistance)*(innerR + cornerR)));
							}
							// The corner centers lie at radius outerR - cornerR, at subSweepAngle
							// ± halfSweep. startOuterX through endOuterY are reused to hold them.
							innerRadiusSquare = outerR - cornerR;
							startOuterX = Math.Cos(subSweepAngle - halfSweep)*innerRadiusSquare;
							startOuterY = Math.Sin(subSweepAngle - halfSweep)*innerRadiusSquare;
							endOuterX = Math.Cos(subSweepAngle + halfSweep)*innerRadiusSquare;
							endOuterY = Math.Sin(subSweepAngle + halfSweep)*innerRadiusSquare;

							cornerDiameter = (float)(cornerR + cornerR);
							subSweepAngle *= 57.29577951308232;
							innerStartAngle *= 57.29577951308232;
							halfSweep *= 57.29577951308232;

							// radiusDistance is reused as the sweep of each corner arc, in
							// degrees.
							radiusDistance = innerStartAngle - halfSweep + 180;
							// The path runs: outer arc, end corner, inner arc, start corner. Outer
							// or inner arcs of zero length are skipped.
							if (halfSweep > 1e-11)
								retVal.AddArc(outerArcSize, outerArcSize, outerDiameter, outerDiameter, (float)(subSweepAngle - halfSweep), (float)(halfSweep + halfSweep));
							retVal.AddArc((float)(endOuterX - cornerR), (float)(endOuterY - cornerR), cornerDiameter, cornerDiameter, (float)(subSweepAngle + halfSweep), (float)(radiusDistance));
							if (innerStartAngle > 1e-11)							
								retVal.AddArc(innerArcSize, (float)innerEndAngle, innerDiameter, innerDiameter, (float)(subSweepAngle + innerStartAngle), (float)(-(innerStartAngle + innerStartAngle)));
							retVal.AddArc((float)(startOuterX - cornerR), (float)(startOuterY - cornerR), cornerDiameter, cornerDiameter, (float)(subSweepAngle - innerStartAngle + 180), (float)(radiusDistance));
						}
						else
						{
							// 4. special
							innerRadiusSquare = (radiusDistance + innerR - outerR)*0.5;
							if (cornerR >= innerRadiusSquare)
							{
								halfSweep = innerStartAngle = innerStartAngle = 0;
								cornerR = innerRadiusSquare;
							}
							else
							{
								innerRadiusSquare = (outerR + cornerR)*(outerR + cornerR) - (innerR - cornerR)*(innerR - cornerR);
								halfSweep = Math.Acos((radiusDistance*radiusDistance + innerRadiusSquare)/((radiusDistance + radiusDistance)*(outerR + cornerR)));
								innerStartAngle = Math.PI - Math.Acos((radiusDistance*radiusDistance - innerRadiusSquare)/((radiusDistance + radiusDistance)*(innerR - cornerR)));
							}
							innerRadiusSquare = outerR + cornerR;
							startOuterX = Math.Cos(subSweepAngle - halfSweep)*innerRadiusSquare;
							startOuterY = Math.Sin(subSweepAngle - halfSweep)*innerRadiusSquare;
							endOuterX = Math.Cos(subSweepAngle + halfSweep)*innerRadiusSquare;
							endOuterY = Math.Sin(subSweepAngle + halfSweep)*innerRadiusSquare;

							cornerDiameter = (float)(cornerR + cornerR);
							subSweepAngle *= 57.29577951308232;
							innerStartAngle *= 57.29577951308232;
							halfSweep *= 57.29577951308232;

							radiusDistance = innerStartAngle - halfSweep - 180;
							if (halfSweep > 1e-11)
								retVal.AddArc(outerArcSize, outerArcSize, outerDiameter, outerDiameter, (float)(subSweepAngle - halfSweep), (float)(halfSweep + halfSweep));
							retVal.AddArc((float)(endOuterX - cornerR), (float)(endOuterY - cornerR), cornerDiameter, cornerDiameter, (float)(subSweepAngle + halfSweep + 180), (float)(radiusDistance));
							if (innerStartAngle > 1e-11)
								retVal.AddArc(innerArcSize, (float)innerEndAngle, innerDiameter, innerDiameter, (float)(subSweepAngle + innerStartAngle), (float)(-(innerStartAngle + innerStartAngle)));
							retVal.AddArc((float)(startOuterX - cornerR), (float)(startOuterY - cornerR), cornerDiameter, cornerDiameter, (float)(subSweepAngle - innerStartAngle), (float)(radiusDistance));
						}
					}
					else
					{
						if (innerR >= outerR || sweepAngle < Math.PI)
						{
							// 1. special
							innerRadiusSquare = (outerR + innerR - radiusDistance)*0.5;
							if (cornerR >= innerRadiusSquare)
							{
								halfSweep = innerStartAngle = innerStartAngle = 0f;
								cornerR = innerRadiusSquare;
							}
							else
							{
								innerRadiusSquare = (outerR - cornerR)*(outerR - cornerR) - (innerR - cornerR)*(innerR - cornerR);
								halfSweep = Math.Acos((radiusDistance*radiusDistance + innerRadiusSquare)/((radiusDistance + radiusDistance)*(outerR - cornerR)));
								innerStartAngle = Math.Acos((radiusDistance*radiusDistance - innerRadiusSquare)/((radiusDistance + radiusDistance)*(innerR - cornerR)));
							}
							innerRadiusSquare = outerR - cornerR;
							startOuterX = Math.Cos(subSweepAngle - halfSweep)*innerRadiusSquare;
							startOuterY = Math.Sin(subSweepAngle - halfSweep)*innerRadiusSquare;
							endOuterX = Math.Cos(subSweepAngle + halfSweep)*innerRadiusSquare;
							endOuterY = Math.Sin(subSweepAngle + halfSweep)*innerRadiusSquare;

							cornerDiameter = (float)(cornerR + cornerR);
							subSweepAngle *= 57.29577951308232;
							innerStartAngle *= 57.29577951308232;
							halfSweep *= 57.29577951308232;
							
							radiusDistance = 180 - innerStartAngle - halfSweep;
							if (halfSweep > 1e-11)
								retVal.AddArc(outerArcSize, outerArcSize, outerDiameter, outerDiameter, (float)(subSweepAngle - halfSweep), (float)(halfSweep + halfSweep));
							retVal.AddArc((float)(endOuterX - cornerR), (float)(endOuterY - cornerR), cornerDiameter, cornerDiameter, (float)(subSweepAngle + halfSweep), (float)(radiusDistance));
							if (innerStartAngle > 1e-11)
								retVal.AddArc(innerArcSize, (float)innerEndAngle, innerDiameter, innerDiameter, (float)(subSweepAngle - innerStartAngle + 180), (float)(innerStartAngle + innerStartAngle));
							retVal.AddArc((float)(startOuterX - cornerR), (float)(startOuterY - cornerR), cornerDiameter, cornerDiameter, (float)(subSweepAngle + innerStartAngle + 180), (float)(radiusDistance));
						}
						else
						{
							// 3. special
							innerRadiusSquare = (outerR + cornerR)*(outerR + cornerR) - (innerR + cornerR)*(innerR + cornerR);
							halfSweep = Math.PI - Math.Acos((radiusDistance*radiusDistance + innerRadiusSquare)/((radiusDistance + radiusDistance)*(outerR + cornerR)));
							innerStartAngle = Math.PI - Math.Acos((radiusDistance*radiusDistance - innerRadiusSquare)/((radiusDistance + radiusDistance)*(innerR + cornerR)));

							innerRadiusSquare = outerR + cornerR;
							startOuterX = Math.Cos(subSweepAngle - halfSweep)*innerRadiusSquare;
							startOuterY = Math.Sin(subSweepAngle - halfSweep)*innerRadiusSquare;
							endOuterX = Math.Cos(subSweepAngle + halfSweep)*innerRadiusSquare;
							endOuterY = Math.Sin(subSweepAngle + halfSweep)*innerRadiusSquare;

							cornerDiameter = (float)(cornerR + cornerR);
							subSweepAngle *= 57.29577951308232;
							innerStartAngle *= 57.29577951308232;
							halfSweep *= 57.29577951308232;

							radiusDistance = 180 - innerStartAngle - halfSweep;
							if (halfSweep > 1e-11)
								retVal.AddArc(outerArcSize, outerArcSize, outerDiameter, outerDiameter, (float)(subSweepAngle - halfSweep), (float)(halfSweep + halfSweep));
							retVal.AddArc((float)(endOuterX - cornerR), (float)(endOuterY - cornerR), cornerDiameter, cornerDiameter, (float)(subSweepAngle + halfSweep - 180), (float)(radiusDistance));
							if (innerStartAngle > 1e-11)
								retVal.AddArc(innerArcSize, (float)innerEndAngle, innerDiameter, innerDiameter, (float)(subSweepAngle - innerStartAngle + 180), (float)(innerStartAngle + innerStartAngle));
							retVal.AddArc((float)(startOuterX - cornerR), (float)(startOuterY - cornerR), cornerDiameter, cornerDiameter, (float)(subSweepAngle + innerStartAngle), (float)(radiusDistance));
						}
					}
				}
			}
			else
			{
				// No inner arc: the outer arc is closed by a straight line
				if (cornerR < 1e-11)
				{
					// Zero rounding
					if (sweepAngle > 1e-11)
					{
						// The arc is closed back to its start by a straight chord.
						startAngle *= 57.29577951308232;
						sweepAngle *= 57.29577951308232;
						retVal.AddArc(outerArcSize, outerArcSize, outerDiameter, outerDiameter, (float)startAngle, (float)sweepAngle);
						retVal.AddLine((float)endOuterX, (float)endOuterY, (float)startOuterX, (float)startOuterY);
					}
				}
				else
				{
					// innerStartAngle is reused as the angle between the chord and the radius to
					// either end of the chord. radiusDistance is half the sagitta (the height from
					// the chord to the arc), which is the largest corner radius that fits.
					// Example: outerR 100 and sweep 240 give halfSweep 120 degrees and a sagitta
					// of 100·(1 - cos 120°) = 150, so the limit is 75.
					innerStartAngle = Math.PI*0.5 - halfSweep;
					radiusDistance = (1 - Math.Cos(halfSweep))*outerR*0.5;
					if (cornerR >= radiusDistance)
					{
						// Clamping sets halfSweep to half the sweep, so the outer arc shrinks to
						// zero and is skipped at the check below.
						halfSweep = sweepAngle*0.5;
						cornerR = radiusDistance;
					}
					else
					{
						// Otherwise halfSweep becomes the angle trimmed from each end of the outer
						// arc, so that a circle of radius cornerR touches both the outer circle
						// and the chord.
						halfSweep = Math.Asin((Math.Sin(innerStartAngle)*outerR + cornerR)/(outerR - cornerR)) - innerStartAngle;
					}

					// Draw rounded segment
					startAngle += halfSweep;
					sweepAngle -= halfSweep + halfSweep;
					endAngle -= halfSweep;
					// The corner centers sit at radius outerR - cornerR, at the trimmed start and
					// end angles.
					radiusDistance = outerR - cornerR;
					double cornerStartX = Math.Cos(startAngle)*radiusDistance;
					double cornerStartY = Math.Sin(startAngle)*radiusDistance;
					double cornerEndX = Math.Cos(endAngle)*radiusDistance;
					double cornerEndY = Math.Sin(endAngle)*radiusDistance;

					// Final coordinates
					radiusDistance = Math.PI*0.5 + innerStartAngle + halfSweep;
					startOuterX = Math.Cos(startAngle - radiusDistance)*cornerR + cornerStartX;
					startOuterY = Math.Sin(startAngle - radiusDistance)*cornerR + cornerStartY;
					endOuterX = Math.Cos(endAngle + radiusDistance)*cornerR + cornerEndX;
					endOuterY = Math.Sin(endAngle + radiusDistance)*cornerR + cornerEndY;

					// To degrees
					startAngle *= 57.29577951308232;
					sweepAngle *= 57.29577951308232;
					endAngle *= 57.29577951308232;
					radiusDistance *= 57.29577951308232;

					// Create path
					innerArcSize = (float)(cornerR + cornerR);
					// The path order is: start corner from the chord up to the outer circle, the
					// trimmed outer arc, the end corner down to the chord, then the chord line
					// back.
					retVal.AddArc((float)(cornerStartX - cornerR), (float)(cornerStartY - cornerR), innerArcSize, innerArcSize, (float)(startAngle - radiusDistance), (float)radiusDistance);
					if (sweepAngle > 1e-11)
						retVal.AddArc(outerArcSize, outerArcSize, outerDiameter, outerDiameter, (float)startAngle, (float)sweepAngle);
					retVal.AddArc((float)(cornerEndX - cornerR), (float)(cornerEndY - cornerR), innerArcSize, innerArcSize, (float)(endAngle), (float)radiusDistance);
					retVal.AddLine((float)endOuterX, (float)endOuterY, (float)startOuterX, (float)startOuterY);
				}
			}

			return retVal;
		}

		#endregion Abstract overriden stuff 
	}
}
