/*
 * Places and draws the data labels of a pie or donut chart, one per segment read from the pie
 * renderer's areas. RenderLabels finds an anchor on a radius chosen by the label position and
 * fills in the label text from keywords. It lets the chart veto or edit the text through
 * OnLabelRendering, applies the Hide or Trim overlap policy, then draws the text and an optional
 * connecting line. In Auto position the labels are instead collected, sorted by sweep, arranged by
 * a force helper and pruned of collisions, then drawn after the loop. AnalyseLabels is a separate
 * measuring pass that returns a height budget for labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELVIVAN;
using BELVIVAN.Chart;

namespace C1.Chart
{
	internal class PieLabelRenderer
	{
		private IPieChart _chart;
		private PieRenderer _renderer;

		public PieLabelRenderer(IPieChart chart, PieRenderer renderer)
		{
			this._chart = chart;
			this._renderer = renderer;
		}

		public void RenderLabels(IRenderEngine2 engine)
		{
			var areas = _renderer.Areas;

			int cnt = areas.Count;

			IPieDataLabel lbl = _chart.DataLabel;
			PieLabelPosition pos = lbl.Position;

			int delta = 2;

			bool connectingLine = lbl.ConnectingLine;
			int offs = lbl.Offset;
			// The offset only moves the text anchor away from the point where the line starts, so
			// a zero offset with a connecting line would give a zero-length line; 8 is used
			// instead.
			if (connectingLine && offs == 0)
				offs = 8;

			_Style style = lbl.GetStyle(null);
			engine.SetFill(style.Stroke);
			engine.SetStrokeThickness(style.StrokeThickness);
			engine.SetStroke(style.Stroke);
			engine.SetFont(style.Font);

			// The border style is fetched only when borders are on; otherwise null is passed to
			// the text renderers.
			_Style border = lbl.Border ? lbl.GetStyle("Border") : null;

			var lbls = new List<Lbl>();

			for (int i = 0; i < cnt; i++)
			{
				var seg = (PieSegment)areas[i];

				// Tag carries the data point index; segments without an int tag or with no radius
				// get no label.
				if (seg == null || !(seg.Tag is int) || seg.Radius <= 0)
					continue;

				double r = seg.Radius;
				double angle = seg.Angle;
				double a1 = 0;

				int v = 1, h = 1;

				// Moves the radius to the middle of the ring, (outer + inner) / 2: outer 100 and
				// inner 40 give 70, and a plain pie segment of 100 gives 50.
				if (pos == PieLabelPosition.Center)
				{
					var d = seg as DonutSegment;
					r *= 0.5 * (1.0 + (d == null ? 0 : d.InnerRadius) / seg.Radius);
				}
				else if (pos == PieLabelPosition.Radial)
				{
					var d = seg as DonutSegment;
					r *= 0.5 * (1.0 + (d == null ? 0 : d.InnerRadius) / seg.Radius);
					angle = MathUtils.ClampAngle(angle);
					a1 = -angle;
					// Text in the left half is turned by 180 degrees so it is not drawn upside
					// down; angle 135 gives a1 = -135 + 180 = 45.
					if (angle <= -90 && angle >= -180 || angle >= 90 && angle <= 180.0)
					{
						a1 += 180;
					}
				}
				else if (pos == PieLabelPosition.Circular)
				{
					var d = seg as DonutSegment;
					r *= 0.5 * (1.0 + (d == null ? 0 : d.InnerRadius) / seg.Radius);
					angle = MathUtils.ClampAngle(angle);
					a1 = angle;
				}

				// The segment angle is in degrees; Cos and Sin below need radians.
				angle *= Math.PI / 180;

				// r stays on the segment and is used for the hit point and the line start, while
				// r2 is the text anchor: Outside with r 100 and offset 8 anchors at 108.
				double r2 = r;
				if (pos == PieLabelPosition.Outside)
					r2 += offs;
				else if (pos == PieLabelPosition.Inside)
					r2 -= offs;
				var pt = new _Point(seg.Center.X + r2 * Math.Cos(angle), seg.Center.Y + r2 * Math.Sin(angle));

				if (lbl.Border && pos != PieLabelPosition.Center)
				{
					if (v == 0) pt.X += delta;
					else if (v == 2) pt.X -= delta;

					if (h == 0) pt.Y += delta;
					else if (h == 2) pt.Y -= delta;
				}

				// The hit info is only used to supply the point index and values for keyword
				// replacement; a negative PointIndex means the label is not drawn.
				var hi = new HitTestInfo(_chart, new _Point(seg.Center.X + r * Math.Cos(angle), seg.Center.Y + r * Math.Sin(angle)), ChartElement.SeriesSymbol);
				hi.SetData(null, (int)seg.Tag);

				if (hi.PointIndex >= 0)
				{
					var keywords = new Keywords(hi);
					string s = keywords.Replace(lbl.Content);

					if (!string.IsNullOrEmpty(s))
					{
						var pt1 = pt;

						// pt1 keeps the unshifted anchor, which the connecting line and the Auto
						// rectangle use; pt is shifted again after trimming because the text width
						// may change.
						pt = AdjustPosition(engine, pt1, angle, s, pos);

						var d = seg as DonutSegment;
						// OnLabelRendering may change the text through ref and returning false
						// skips this label; both callbacks receive the segment angle in degrees.
						if (_chart.OnLabelRendering(engine, ref s, seg.Center.X, seg.Center.Y, i,
							seg.Radius, (d == null ? 0 : d.InnerRadius), seg.Angle, seg.Sweep))
						{

							// Only Radial, Circular, Inside and Center have a per-segment overlap
							// policy; when Hide empties the text, OnLabelRendered is not raised.
							if (lbl.Overlapping != PieLabelOverlapping.Visible)
							{
								if (pos == PieLabelPosition.Radial)
								{
									s = HandleOverlappingRadial(engine, s, lbl.Overlapping, seg);
								}
								else if (pos == PieLabelPosition.Circular)
								{
									s = HandleOverlappingCircular(engine, s, lbl.Overlapping, seg);
								}
								else if (pos == PieLabelPosition.Inside || pos == PieLabelPosition.Center)
								{
									s = HandleOverlapping(engine, s, lbl.Overlapping, pt, seg, h);
								}

								if (string.IsNullOrEmpty(s)) continue;

								pt = AdjustPosition(engine, pt1, angle, s, pos);
							}
							if (pos == PieLabelPosition.Auto)
							{
								var sz = engine.MeasureString(s);

								// Auto labels store a rectangle centred on the unshifted anchor
								// and the point on the segment radius; drawing waits until all are
								// arranged.
								lbls.Add(new Lbl { Point1 = pt1, Point0 = new _Point(seg.Center.X + r * Math.Cos(angle), seg.Center.Y + r * Math.Sin(angle)), Rect = new _Rect(pt1.X - 0.5 * sz.Width, pt1.Y - 0.5 * sz.Height, sz.Width, sz.Height), Text = s, Data = seg });
								continue;
							}

							if (connectingLine)
							{
								var pt0 = new _Point(seg.Center.X + r * Math.Cos(angle), seg.Center.Y + r * Math.Sin(angle));
								engine.DrawLine(pt1.X, pt1.Y, pt0.X, pt0.Y);
							}

							if (pos == PieLabelPosition.Circular)
							{
								RenderUtils.RenderCircularText(engine, s, pt, seg.Center, a1, r, style, border);
							}
							else
							{
								RenderUtils.RenderRotatedText(engine, s, pt, v, h, pt, a1, style, border);
							}

							_chart.OnLabelRendered(engine, s, seg.Center.X, seg.Center.Y, i,
							seg.Radius, (d == null ? 0 : d.InnerRadius), seg.Angle, seg.Sweep);
						}
					}
				}
			}

			// -- Auto --
			//
			if (pos == PieLabelPosition.Auto)
			{
				// Larger slices come first, and a label is only hidden when it collides with an
				// earlier one, so the widest slices keep their labels.
				lbls = lbls.OrderByDescending(i => Math.Abs(((PieSegment)i.Data).Sweep)).ToList();
				ArrangeLabelsAuto(engine, lbls);
				HideOverlappedLabels(engine, lbls, _renderer.ChartRect, LabelOverlappingOptions.OverlapDataPoints);

				var c = _renderer.Center;

				for (int i = 0; i < lbls.Count; i++)
				{
					var lbl1 = lbls[i];

					if (lbl1.Rect == null) continue;

					var rr = lbl1.Rect.Value;
					var ptt = lbl1.Rect.Value.Center;

					if (connectingLine)
					{
                        // Steps from the label centre back toward the pie by half the width and
                        // height, so the line ends on the label's edge: a label straight right of
                        // the centre gets its line at the midpoint of its left side.
                        double a1 = -Math.Atan2(ptt.Y - c.Y, ptt.X - c.X);
                        double sz = 0.5;
						var pt0 = new _Point(ptt.X - sz * rr.Width * Math.Cos(a1), ptt.Y + sz * rr.Height * Math.Sin(a1));
						engine.DrawLine(lbl1.Point0.X, lbl1.Point0.Y, pt0.X, pt0.Y);
					}

					RenderUtils.RenderRotatedText(engine, lbl1.Text, ptt, 1, 1, lbl1.Point1, 0, style, border);
				}
			}
		}

		/// <summary>
		/// Delegates layout to PieForceHelper, which is built with the pie radius and limited to
		/// the plot rectangle and to maxLabels labels.
		/// </summary>
		void ArrangeLabelsAuto(IRenderEngine engine, List<Lbl> lbls, int maxLabels = 100)
		{
			var arng = new PieForceHelper(_renderer.Radius);

			arng.Arrange(engine, lbls, _renderer.PlotRect, maxLabels);
		}

		/// <summary>
		/// Pushes the anchor along angle a by half the text size plus 2 for Outside, or pulls it
		/// inward by 0.6 of the size plus 2 for Inside; other positions are unchanged. For Outside,
		/// a 40 by 12 label at angle 0 moves 22 in X.
		/// </summary>
		_Point AdjustPosition(IRenderEngine engine, _Point pt, double a, string content, PieLabelPosition pos)
		{
			var sz = engine.MeasureString(content);

			double dx = 0, dy = 0;

			if (pos == PieLabelPosition.Outside)
			{
				dx = 0.5 * sz.Width + 2;
				dy = 0.5 * sz.Height + 2;
			}
			else if (pos == PieLabelPosition.Inside)
			{
				dx = -(0.6 * sz.Width + 2);
				dy = -(0.6 * sz.Height + 2);
			}

			pt.X += dx * Math.Cos(a);
			pt.Y += dy * Math.Sin(a);

			return pt;
		}

		/// <summary>
		/// Radial text runs along the radius, so the room is the ring thickness: outer radius minus
		/// inner radius, or the outer radius for a pie.
		/// </summary>
		string HandleOverlappingRadial(IRenderEngine2 engine, string content, PieLabelOverlapping over, PieSegment seg)
		{
			var sz = engine.MeasureString(content);

			double r = seg.Radius;
			var d = seg as DonutSegment;
			if (d != null)
				r -= d.InnerRadius;

			if (over == PieLabelOverlapping.Hide)
			{
				if (sz.Width > r)
					content = null;
			}
			else if (over == PieLabelOverlapping.Trim)
			{
				content = RenderUtils.Compact(engine, content, r, C1.Chart.EllipsisFormat.End);
			}

			return content;
		}

		string HandleOverlappingCircular(IRenderEngine2 engine, string content, PieLabelOverlapping over, PieSegment seg)
		{
			var sz = engine.MeasureString(content);

			double r2 = 0.5 * seg.Radius;
			var d = seg as DonutSegment;
			if (d != null)
				r2 = 0.5 * (seg.Radius + d.InnerRadius);

			// Room for curved text is r2 multiplied by Sweep in radians: with radius 100 and sweep
			// 30 this gives 50 × 0.524, about 26.2.
			var dr = r2 * seg.Sweep * (Math.PI / 180);

			if (over == PieLabelOverlapping.Hide)
			{
				if (sz.Width > dr)
					content = null;
			}
			else if (over == PieLabelOverlapping.Trim)
			{
				content = RenderUtils.Compact(engine, content, dr, C1.Chart.EllipsisFormat.End);
			}

			return content;
		}

		string HandleOverlapping(IRenderEngine2 engine, string content, PieLabelOverlapping over, _Point pt, PieSegment seg, int va)
		{
			_Size sz = engine.MeasureString(content);

			List<double> coords = new List<double>();

			// With va of 1 no shift is made; the horizontal line through pt.Y is where the
			// available width is measured.
			pt.Y += (1 - va) * 0.5 * sz.Height;

			double a1 = (seg.Angle - seg.Sweep) * (Math.PI / 180);
			double a2 = (seg.Angle + seg.Sweep) * (Math.PI / 180);

			double x0 = seg.Center.X, y0 = seg.Center.Y;
			double x, y;

			x = seg.Center.X + seg.Radius * Math.Cos(a1);
			y = seg.Center.Y + seg.Radius * Math.Sin(a1);
			// Crossing of the segment's straight edge with that horizontal line; NaN or very large
			// values, from edges that are nearly horizontal, are dropped.
			double xx1 = (x - x0) / (y - y0) * (pt.Y - y0) + x0;
			if (!double.IsNaN(xx1) && Math.Abs(xx1) < 100000)
				coords.Add(xx1);

			x = seg.Center.X + seg.Radius * Math.Cos(a2);
			y = seg.Center.Y + seg.Radius * Math.Sin(a2);
			xx1 = (x - x0) / (y - y0) * (pt.Y - y0) + x0;
			if (!double.IsNaN(xx1) && Math.Abs(xx1) < 10000)
				coords.Add(xx1);

			// Crossings with the outer circle; for centre (0,0), radius 100 and pt.Y 30 they are
			// at about ±95.4.
			double dy = seg.Center.Y - pt.Y;
			double t = seg.Radius * seg.Radius - dy * dy;
			if (t > 0)
			{
				double x1 = seg.Center.X - Math.Sqrt(t);
				double x2 = seg.Center.X + Math.Sqrt(t);
				coords.Add(x1);
				coords.Add(x2);
			}

			var d = seg as DonutSegment;
			if (d != null)
			{
				double t1 = (d.InnerRadius * d.InnerRadius - dy * dy);
				if (t1 > 0)
				{
					double x11 = seg.Center.X - Math.Sqrt(t1);
					double x12 = seg.Center.X + Math.Sqrt(t1);
					coords.Add(x11);
					coords.Add(x12);
				}
			}

			coords.Sort();

			// The nearest crossings left and right of pt.X bound the free span; with no crossing
			// on a side the span ends at pt.X itself.
			double xx0 = pt.X, xx2 = pt.X;
			for (int i = 0; i < coords.Count; i++)
			{
				if (coords[i] < pt.X)
					xx0 = coords[i];
				else if (coords[i] > pt.X)
				{
					xx2 = coords[i];
					break;
				}
			}

			if (over == PieLabelOverlapping.Hide)
			{
				if (sz.Width > xx2 - xx0)
					content = null;
				if (!string.IsNullOrEmpty(content) && !InsideSegment(engine, seg, pt, content))
					content = null;
			}
			else if (over == PieLabelOverlapping.Trim)
			{
				// Tries widths shrinking by 10 until the compacted text fits inside the segment;
				// if none fits, the last compacted text is kept, and a span of zero or less leaves
				// the text unchanged.
				for (double xx = xx2 - xx0; xx > 0; xx -= 10)
				{
					content = RenderUtils.Compact(engine, content, xx, C1.Chart.EllipsisFormat.End);
					if (InsideSegment(engine, seg, pt, content)) break;
				}
			}

			return content;
		}

		/// <summary>
		/// Tests the four corners of the text box centred at pt; any corner whose seg.Distance
		/// exceeds maxd (10 by default) fails.
		/// </summary>
		bool InsideSegment(IRenderEngine engine, PieSegment seg, _Point pt, string s, double maxd = 10)
		{
			var sz = engine.MeasureString(s);
			double hw = 0.5 * sz.Width;
			double hh = 0.5 * sz.Height;

			var pts = new _Point[] { new _Point(pt.X - hw, pt.Y - hh), new _Point(pt.X - hw, pt.Y + hh),
				new _Point(pt.X + hw, pt.Y - hh), new _Point(pt.X + hw, pt.Y + hh) };

			for (int i = 0; i < pts.Length; i++)
			{
				if (seg.Distance(pts[i]) > maxd)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the label font on the engine, expands the label text for every value that is
		/// neither zero nor NaN, and returns five times the tallest height, so 14 gives 70; no
		/// values give 0.
		/// </summary>
		public double AnalyseLabels(IRenderEngine2 engine, _Rect rect)
		{
			var values = _chart.GetValues();

			if (values == null) return 0;

			IPieDataLabel lbl = _chart.DataLabel;
			_Style style = lbl.GetStyle(null);
			engine.SetFont(style.Font);
			double maxh = 0;

			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] != 0 && !double.IsNaN(values[i]))
				{
					var hi = new HitTestInfo(_chart, new _Point(), ChartElement.SeriesSymbol);
					hi.SetData(null, i);

					var keywords = new Keywords(hi);
					string s = keywords.Replace(lbl.Content);
					if (!string.IsNullOrEmpty(s))
					{
						var sz = engine.MeasureString(s);
						maxh = Math.Max(maxh, sz.Height);
					}
				}
			}

			return maxh * 5;
		}

		void HideOverlappedLabels(IRenderEngine engine, List<Lbl> lbls, _Rect bnds, LabelOverlappingOptions options)
		{
			// -- check overlap with layout boundaries --
			//
			int cnt = lbls.Count;
			// Bit 1 clear enables the check against other labels' data points, and bit 2 clear
			// enables the bounds check.
			bool checkCenters = ((int)options & 1) <= 0;
			bool checkBnds = ((int)options & 2) <= 0;

			int nHidden = 0;

			for (int i = 0; i < cnt; i++)
			{
				var lbl = lbls[i];

				if (lbl.Rect != null)
				{
					var rc = lbls[i].Rect.Value;

					if (checkBnds)
					{
						var rc1 = _Rect.Intersect(rc, bnds);
						// More than 2 pixels clipped horizontally: with Trim and over 30 pixels
						// still visible, the label shrinks to the visible part; otherwise it is
						// hidden.
						if (rc.Width - rc1.Width > 2)
						{
							if (rc1.Width > 30 && _chart.DataLabel.Overlapping == PieLabelOverlapping.Trim)
							{
								lbl.Rect = rc1;
								lbl.Text = RenderUtils.Compact(engine, lbl.Text, rc1.Width, C1.Chart.EllipsisFormat.End);
							}
							else
							{
								lbls[i].Rect = null;
								nHidden++;
								continue;
							}
						}
						else if (rc.Height - rc1.Height > 2)
						{
							lbls[i].Rect = null;
							nHidden++;
							continue;
						}
					}

					// Each label is compared only with earlier labels that are still visible, and
					// is hidden if it covers their point on the pie or overlaps them by more than
					// 4 by 4 pixels.
					for (int j = 0; j < i; j++)
					{
						if (lbls[j].Rect != null)
						{
							var rc2 = lbls[j].Rect.Value;

							if (checkCenters && rc.Contains(lbls[j].Point0.X, lbls[j].Point0.Y))
							{
								lbls[i].Rect = null;
								nHidden++;
							}
							else
							{
								var rc1 = _Rect.Intersect(rc, rc2);
								if (rc1 != _Rect.Empty && rc1.Width > 4 && rc1.Height > 4)
								{
									lbls[i].Rect = null;
									nHidden++;
								}
							}
						}
					}
				}
			}

			var mp = _chart as IMetricProvider;
			if (mp != null)
			{
				// Reports the hidden count divided by the number of labels to charts that
				// implement IMetricProvider.
				mp.SetMetric("NHiddenLabels", (double)nHidden / cnt);
			}
		}
	}
}
