/*
 * Lays out and draws one chart axis: it measures the band the axis needs, maps data values to
 * pixel coordinates, and paints ticks, labels, grid lines, grouped-label bands, expand/collapse
 * buttons and the title. The expected order is UpdateActualLimits (data range, label lists and the
 * previous limits used for animation), then GetHeight (fills _annoSize, _heights and _szTitle),
 * then Layout (stores the rectangles and rebuilds the value-to-pixel function), and only then
 * Render or RenderPolar, which call Convert for every position. Tick values come from custom
 * labels, category labels, grouped labels or generated linear, time or log sequences. During a
 * render, _rects collects every drawn label box for overlap tests, and _hitRects records one
 * button rectangle (or null) per group level for HitTest.
 */
using BELVIVAN.Core;
using SmartAssembly.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.Chart
{
	[DoNotObfuscateType]
	internal class AxisRenderer
	{
		/// <summary>
		/// Source of every setting read here (limits, tick marks, styles, labels, grouping), so
		/// measuring and drawing both depend on its current state.
		/// </summary>
		private IAxis _axis;
		/// <summary>
		/// Largest label box from the last measuring pass, after any rotation; Render offsets
		/// staggered labels by it and GetAnnoNumber divides the axis length by it.
		/// </summary>
		private _Size _annoSize;
		/// <summary>
		/// Measured title size, set only when the title is non-empty; DrawTitleAndLine uses its
		/// Height to place vertical titles half a line in from the outer edge.
		/// </summary>
		private _Size _szTitle;
		_Rect _plotrect;
		/// <summary>
		/// Axis band in pixels as stored by Layout; UpdateConvert, ConvertBack and every draw
		/// routine read it.
		/// </summary>
		private _Rect _axrect;
		/// <summary>
		/// Added twice to the width of a vertical axis band in the measuring methods.
		/// </summary>
		private const double _TICK_OVERLAP = 1;
		/// <summary>
		/// Gap between a tick's end and a vertical-axis label, and the extra radius at which polar
		/// X labels sit outside the circle.
		/// </summary>
		private const double _TICK_LABEL_DISTANCE = 4;

		/// <summary>
		/// Cap on the total number of minor positions CreateMinors builds across both its loops.
		/// </summary>
		const double MAX_MINOR = 1000;
		const int GROUPED_LABEL_MARGIN = 2;

		/// <summary>
		/// Category label texts, parallel to _values; when _values is empty, label i is placed at
		/// data value i.
		/// </summary>
		private List<string> _lbls = new List<string>();
		private List<double> _values = new List<double>();
		private bool isTime;
		private bool isNumeric;
		private double _actualMin;
		private double _actualMax;
		private List<_Rect> _rects = new List<_Rect>();
		/// <summary>
		/// One entry per group level drawn, either the button rectangle or null, so a HitTest index
		/// matches the level order.
		/// </summary>
		private List<_Rect?> _hitRects = new List<_Rect?>();
		/// <summary>
		/// Label angle resolved while measuring: the axis angle, or 0 / -45 when the angle is
		/// automatic; Render and RenderPolar clamp it to ±90.
		/// </summary>
		private double _actualAngle;
		/// <summary>
		/// Limits before the last UpdateActualLimits; NaN until the first update, which turns off
		/// interpolation in ActualMin and ActualMax.
		/// </summary>
		private double _oldMin = double.NaN;
		private double _oldMax = double.NaN;
		private string _defFmtTime;
		/// <summary>
		/// Set by AddMinMaxLabels so CreateMinors can skip the extra min/max entries inserted at
		/// the front of the value list.
		/// </summary>
		private bool addedMinLabel;
		private bool addedMaxLabel;
		/// <summary>
		/// Labels set from outside through CustomLabels; when null, labels built from the axis
		/// items source are cached in _labels.
		/// </summary>
		private Dictionary<double, string> _customLabels;
		private Dictionary<double, string> _labels;
		/// <summary>
		/// Binding and source last used to build _labels; a change in either reference rebuilds the
		/// cache.
		/// </summary>
		private string _binding;
		private IEnumerable _itemsSource;
		/// <summary>
		/// Width to which labels are trimmed or wrapped; 0 turns trimming and wrapping off in
		/// RenderLabel.
		/// </summary>
		private double _wlbl;
		/// <summary>
		/// One label sequence per group level, the first being the innermost level that sits next
		/// to the axis line.
		/// </summary>
		private List<IEnumerable<DoubleRange>> _axisGroupedLabels;
		/// <summary>
		/// Pixel thickness of each band level computed by GetHeight; index 0 is the ordinary tick
		/// labels and hidden levels hold 0.
		/// </summary>
		private int[] _heights;
		/// <summary>
		/// Data range handed to the group provider, built in GetHeight from the series bound to
		/// this axis; null when no numeric or date range was found.
		/// </summary>
		internal IRange _range;

		/// <summary>
		/// Until Layout runs, val0 and k are 0, so Convert maps every value to 0.
		/// </summary>
		public AxisRenderer(IAxis axis)
		{
			_axis = axis;

			_convertFunc = ConvertRegular;
		}

		/// <summary>
		/// Only numeric and date axes interpolate between old and new limits; category axes jump
		/// straight to the new ones.
		/// </summary>
		private bool CanAnimate
		{
			get { return isNumeric || isTime; }
		}

		/// <summary>
		/// While an animated chart is animating, the limit moves linearly from the old value to the
		/// new one by chart.T; for example old 0, new 10 and T 0.25 give 2.5.
		/// </summary>
		public double ActualMin
		{
			get
			{
				IAnimatedChart chart = _axis.Chart as IAnimatedChart;
				if (chart != null &&
						chart.IsAnimating &&
						CanAnimate &&
						chart.AnimateAxes &&
						!double.IsNaN(_oldMin))
				{
					return _oldMin + chart.T * (_actualMin - _oldMin);
				}
				return _actualMin;
			}
		}
		/// <summary>
		/// Same interpolation as ActualMin, applied to the upper limit.
		/// </summary>
		public double ActualMax
		{
			get
			{
				IAnimatedChart chart = _axis.Chart as IAnimatedChart;
				if (chart != null &&
						chart.IsAnimating &&
						CanAnimate &&
						chart.AnimateAxes &&
						!double.IsNaN(_oldMax))
				{
					return _oldMax + chart.T * (_actualMax - _oldMax);
				}
				return _actualMax;
			}
		}

		public _Rect AxisRect { get { return _axrect; } }
		public _Size AnnoSize
		{
			get { return _annoSize; }
			set { _annoSize = value; }
		}
		public _Size TitleSize { get { return _szTitle; } }

		internal List<IEnumerable<DoubleRange>> AxisGroupedLabels
		{
			get 
			{ 
				return _axisGroupedLabels; 
			}
			set 
			{
				if (_axisGroupedLabels != value)
				{
					_axisGroupedLabels = value;
				}
			}
		}

		/// <summary>
		/// Treated as Bar by DrawGroups and by the Position.Auto cases of the group renderers,
		/// which then lay groups out as on a vertical axis.
		/// </summary>
		internal ChartType? ChartType
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the band thickness across the axis: tick labels plus one row per group level
		/// (from grouped labels or from the group provider), plus the title height. The per-level
		/// thicknesses are kept in _heights, which DrawGroups and DrawNumericRange use as row
		/// offsets.
		/// </summary>
		public double GetHeight(IRenderEngine engine, double maxw)
		{
			IAxis axis = _axis;
			double h = 2;
			var groupVisibilityLevel = axis.GroupVisibilityLevel;
			var _axisGroupStyle = axis.GetGroupStyle();
			var gThinkness = _axisGroupStyle == null ? 0 : _axisGroupStyle.StrokeThickness;

			if (AxisGroupedLabels != null && AxisGroupedLabels.Any())
			{
				Queue<int> heights = new Queue<int>();
				int groupIndex = 0;
				foreach (var group in AxisGroupedLabels)
				{
					groupIndex++;
					// GroupVisibilityLevel n > 0 hides levels numbered below n, and -n hides
					// levels above n; hidden levels reserve 0 pixels. For example, n = 3 hides
					// levels 1 and 2.
					if (groupVisibilityLevel > 0 && groupIndex < groupVisibilityLevel || 
						groupVisibilityLevel < 0 && groupIndex > -groupVisibilityLevel)
					{
						heights.Enqueue(0);
						continue;
					}

					// Only the first level is measured with its label angle. The first queued
					// entry adds half the group stroke and later ones a full stroke, so with a
					// stroke of 2 a 20-pixel level becomes 21 and the next 18-pixel level becomes
					// 20.
					var height = (int)Math.Round(GetAnnoSize(engine, axis, maxw, 
						group.Select(p => p.Name).ToList(), group != AxisGroupedLabels.FirstOrDefault()) + (heights.Any() ? gThinkness : gThinkness / 2));
					heights.Enqueue(height);
				}

				_heights = heights.ToArray();
				// The remaining half stroke closes the outermost level.
				h = heights.Sum() + (int)Math.Round(gThinkness / 2);
			}
			else if (axis.GroupProvider != null)
			{
				// Padding added to every provider-driven level.
				var extra = 5;
				var singleAnnoSize = GetSigleAnnoSize(engine, axis, maxw);
				_range = null;
				Queue<_Point> ranges = new Queue<_Point>();
				// Collects the min and max of the values each series shows on this axis, counting
				// series bound to it explicitly and, for the chart's default axis, series with no
				// axis of their own.
				foreach (var s in _axis.Chart.Series)
				{
					var seriesAxis = _axis.AxisType == AxisType.X ? s.AxisX : s.AxisY;
					var chartAxis = _axis.AxisType == AxisType.X ? _axis.Chart.AxisX : _axis.Chart.AxisY;

					var achartType = s.ChartType == null ? s.Chart.ChartType : s.ChartType;
					var isRotated = s.Chart.IsRotated();
					if (seriesAxis == _axis || seriesAxis == null && _axis == chartAxis)
					{
						double[] values;
						// Picks value set 1 for the Y axis of bar or rotated charts and for the X
						// axis of other charts, and set 0 otherwise.
						if ((achartType == Chart.ChartType.Bar || isRotated) && _axis.AxisType == AxisType.Y ||
							achartType != Chart.ChartType.Bar && !isRotated && _axis.AxisType == AxisType.X)
						{
							values = s.GetValues(1);
						}
						else
						{
							values = s.GetValues(0);
						}

						if (values != null && values.Any())
						{
							ranges.Enqueue(new _Point(values.Min(), values.Max()));
						}
					}
				}
				if (ranges != null && ranges.Any())
				{
					// A range is built only for numeric or date data; for other data _range stays
					// null, the level loop below does not run, and only _heights[0] gets a size.
					if (isNumeric)
						_range = new DoubleRange(null, System.Convert.ToDouble(ranges.Select(p => p.X).Min()), System.Convert.ToDouble(ranges.Select(p => p.Y).Max()));
					else if (isTime)
						_range = new TimeRange(null, DataUtils.FromOADate(ranges.Select(p => p.X).Min()), DataUtils.FromOADate(ranges.Select(p => p.Y).Max()));
				}
				var levels = axis.GroupProvider.GetLevels(_range);
				// One slot for the ordinary labels plus one per provider level.
				_heights = new int[1 + levels];
				_heights[0] = (int)Math.Round(singleAnnoSize + extra + gThinkness / 2);
				for (int lindex = 1; lindex < _heights.Length && _range != null; lindex++)
				{
					var ranges2 = axis.GroupProvider.GetRanges(_range, lindex);
					if (groupVisibilityLevel > 0 && lindex < groupVisibilityLevel || 
						groupVisibilityLevel < 0 && lindex > -groupVisibilityLevel)
					{
						_heights[lindex] = 0;
					}
					else
					{
						var groupLabels = ranges2 == null ? null : ranges2.Select(p => p.Name).ToList();
						int height = (int)Math.Round(GetAnnoSize(engine, axis, maxw, groupLabels, true) + extra + gThinkness);
						// A level whose provider returns no ranges reserves no space.
						if (groupLabels == null)
						{
							height = 0;
						}
						_heights[lindex] = height;
					}
				}

				h = _heights.Sum() + (int)Math.Round(gThinkness / 2);
			}
			else
			{
				h = GetSigleAnnoSize(engine, axis, maxw);
			}

			// The title sits outside the labels, so its height is simply added.
			if (!string.IsNullOrEmpty(_axis.Title))
			{
				string text = _axis.Title;
				_Style cs = ((IStyleProvider)_axis).GetStyle("Title");
				engine.SetFont(cs.Font);

				_szTitle = engine.MeasureString(text);
				h += _szTitle.Height;
			}
			return h;
		}

		#region GetAnnoSize

		/// <summary>
		/// Measures the tick labels, stores the largest box in _annoSize, resolves _actualAngle,
		/// and returns the band thickness including staggered rows and tick length. Category labels
		/// are measured one by one; otherwise only the two end labels of the range are formatted
		/// and measured as an estimate.
		/// </summary>
		private double GetSigleAnnoSize(IRenderEngine engine, IAxis ax, double maxw)
		{
			double min = ax.GetMin();
			double max = ax.GetMax();
			double delta = max - min;
			// Math.Round accepts only 0 to 15 digits, so any other precision falls back to 0.
			int nicePrecision = (int)NicePrecision(delta);
			if (nicePrecision < 0 || nicePrecision > 15)
			{
				nicePrecision = 0;
			}
			// The end labels are estimated for values 10% beyond each limit. For 0..100,
			// NicePrecision returns -1, clamped to 0, so "-10" and "110" are measured.
			double avgStep = 0.1 * delta;
			List<string> lbls = _lbls;
			double angle = ax.LabelAngle;
			_actualAngle = double.IsNaN(angle) ? 0.0 : angle;

			if (_axis.Labels)
			{
				_Style ts = ((IStyleProvider)_axis).GetStyle(null);
				engine.SetFont(ts.Font);

				if (lbls != null && lbls.Count > 0)
				{
					// Wrap width is the pixel width of one data unit times the number of staggered
					// rows: with 30 pixels per unit and 2 rows, labels wrap at 60. Before Layout,
					// Convert returns 0 and the width is 0.
					if (_axis.OverlappingLabels == OverlappingLabels.WordWrap)
					{
						_wlbl = _axis.StaggeredLines * (Convert(min + 1) - Convert(min));
					}
					_annoSize = new _Size();
					for (int i = 0; i < lbls.Count; i++)
					{
						if (lbls[i] != null)
						{
							var text = lbls[i];
							if (_axis.OverlappingLabels == OverlappingLabels.WordWrap)
							{
								text = RenderUtils.Wrap(engine, text, _wlbl, 0);
							}
							_Size ss = engine.MeasureString(text);
							if (ss.Width > _annoSize.Width)
							{
								_annoSize.Width = ss.Width;
							}
							if (ss.Height > _annoSize.Height)
							{
								_annoSize.Height = ss.Height;
							}
						}
					}
					// Automatic angle applies only to X axes: labels turn to -45 degrees when
					// IsOverlapped finds neighbours too close at this width.
					if (double.IsNaN(angle) && ax.AxisType == AxisType.X)
					{
						// auto angle
						if (IsOverlapped(engine, maxw))
						{
							angle = _actualAngle = -45.0;
						}
						else
						{
							_actualAngle = 0.0;
						}
					}
				}
				else
				{
					string s1 = "";
					string s2 = "";
					// Natural-log axes round the limits in log space before formatting.
					if (_axis.LogBase == Math.E)
					{
						double a = Math.Exp(Math.Round(Math.Log(min), nicePrecision));
						double m = Math.Exp(Math.Round(Math.Log(max), nicePrecision));
						s1 = FormatValue(a);
						s2 = FormatValue(m);
					}
					else if (!double.IsNaN(min) && !double.IsNaN(max) && !double.IsNaN(avgStep))
					{
						s1 = FormatValue(Math.Round(min - avgStep, nicePrecision));
						s2 = FormatValue(Math.Round(max + avgStep, nicePrecision));
					}

					_Size ss = engine.MeasureString(s1);
					_annoSize = ss;
					ss = engine.MeasureString(s2);
					if (ss.Width > _annoSize.Width)
					{
						_annoSize.Width = ss.Width;
					}
					if (ss.Height > _annoSize.Height)
					{
						_annoSize.Height = ss.Height;
					}
				}

				// Replaces the box by the bounding box of the rotated text: a 40 by 10 label at
				// -45 degrees needs about 35.4 by 35.4 pixels.
				if (!double.IsNaN(angle) && angle != 0 && !(ax.Chart is IRadarChart))
				{
					// calculate size required for the rotater labels
					if (angle > 90)
					{
						angle = 90;
					}
					else if (angle < -90)
					{
						angle = -90;
					}
					double angleInRad = angle * Math.PI / 180;
					double h = _annoSize.Width;
					double v = _annoSize.Height;
					_annoSize.Width = h * Math.Abs(Math.Cos(angleInRad)) + v * Math.Abs(Math.Sin(angleInRad));
					_annoSize.Height = h * Math.Abs(Math.Sin(angleInRad)) + v * Math.Abs(Math.Cos(angleInRad));
				}
			}
			else
			{
				_annoSize = new _Size();
			}

			// A 2-pixel base plus the label extent across the axis for each staggered row;
			// vertical axes also add the 4-pixel gap and twice the tick overlap.
			double h1 = 2;
			if (_axis.AxisType == AxisType.X)
			{
				h1 += _annoSize.Height * _axis.StaggeredLines;
			}
			else
			{
				h1 += _annoSize.Width * _axis.StaggeredLines + 4 + 2 * _TICK_OVERLAP;
			}

			// Labels are pushed out only by the part of a tick outside the line:
			// 0.5*(1+factor)*length gives the full length for Outside, half for Cross and 0 for
			// Inside. The larger of the major and minor values is used.
			double tickLabelDistance = 0.0;
			double tickLength = _axis.TickLength;
			double htfactor = 1.0;
			TickMark tm = _axis.MajorTickMarks;
			if (tm == TickMark.Outside)
			{
				htfactor = 1.0;
			}
			else if (tm == TickMark.Inside)
			{
				htfactor = -1.0;
			}
			else if (tm == TickMark.Cross)
			{
				htfactor = 0.0;
			}
			if (tm != TickMark.None)
			{
				tickLabelDistance = 0.5 * (1 + htfactor) * tickLength;
			}

			tm = _axis.MinorTickMarks;
			if (tm == TickMark.Outside)
			{
				htfactor = 1.0;
			}
			else if (tm == TickMark.Inside)
			{
				htfactor = -1.0;
			}
			else if (tm == TickMark.Cross)
			{
				htfactor = 0.0;
			}
			if (tm != TickMark.None)
			{
				tickLabelDistance = Math.Max(tickLabelDistance, 0.5 * (1 + htfactor) * tickLength);
			}

			h1 += tickLabelDistance;
			return h1;
		}

		/// <summary>
		/// Measures one given label list, as used for a group level. Unlike GetSigleAnnoSize it
		/// does not wrap text, rotates only when igoreAngle is false (without clamping the angle),
		/// ignores staggered rows, and counts the tick distance twice.
		/// </summary>
		private double GetAnnoSize(IRenderEngine engine, IAxis ax, double maxw, List<string> lbls, bool igoreAngle = true)
		{
			double min = ax.GetMin();
			double max = ax.GetMax();
			double delta = max - min;
			int nicePrecision = (int)NicePrecision(delta);
			if (nicePrecision < 0 || nicePrecision > 15)
			{
				nicePrecision = 0;
			}
			double avgStep = 0.1 * delta;
			double angle = ax.LabelAngle;
			_actualAngle = double.IsNaN(angle) ? 0.0 : angle;

			if (_axis.Labels)
			{
				_Style ts = ((IStyleProvider)_axis).GetStyle(null);
				engine.SetFont(ts.Font);

				if (lbls != null && lbls.Count > 0)
				{
					_annoSize = new _Size();
					for (int i = 0; i < lbls.Count; i++)
					{
						if (lbls[i] != null)
						{
							_Size ss = engine.MeasureString(lbls[i]);
							if (ss.Width > _annoSize.Width)
							{
								_annoSize.Width = ss.Width;
							}
							if (ss.Height > _annoSize.Height)
							{
								_annoSize.Height = ss.Height;
							}
						}
					}
					if (double.IsNaN(angle) && ax.AxisType == AxisType.X)
					{
						// auto angle
						if (IsOverlapped(engine, maxw))
						{
							angle = _actualAngle = -45.0;
						}
						else
						{
							_actualAngle = 0.0;
						}
					}
				}
				else
				{
					string s1 = "";
					string s2 = "";
					if (_axis.LogBase == Math.E)
					{
						double a = Math.Exp(Math.Round(Math.Log(min), nicePrecision));
						double m = Math.Exp(Math.Round(Math.Log(max), nicePrecision));
						s1 = FormatValue(a);
						s2 = FormatValue(m);
					}
					else if (!double.IsNaN(min) && !double.IsNaN(max) && !double.IsNaN(avgStep))
					{
						s1 = FormatValue(Math.Round(min - avgStep, nicePrecision));
						s2 = FormatValue(Math.Round(max + avgStep, nicePrecision));
					}

					_Size ss = engine.MeasureString(s1);
					_annoSize = ss;
					ss = engine.MeasureString(s2);
					if (ss.Width > _annoSize.Width)
					{
						_annoSize.Width = ss.Width;
					}
					if (ss.Height > _annoSize.Height)
					{
						_annoSize.Height = ss.Height;
					}
				}

				// Rotation is applied only to the first group level; the other levels are measured
				// upright.
				if (!igoreAngle && !double.IsNaN(angle) && angle != 0 && !(ax.Chart is IRadarChart))
				{
					// calculate size required for the rotater labels
					double angleInRad = angle * Math.PI / 180;
					double h = _annoSize.Width;
					double v = _annoSize.Height;
					_annoSize.Width = h * Math.Abs(Math.Cos(angleInRad)) + v * Math.Abs(Math.Sin(angleInRad));
					_annoSize.Height = h * Math.Abs(Math.Sin(angleInRad)) + v * Math.Abs(Math.Cos(angleInRad));
				}
			}
			else
			{
				_annoSize = new _Size();
			}

			double distance = 2;
			if (_axis.AxisType == AxisType.X)
			{
				distance += _annoSize.Height;
			}
			else
			{
				distance += _annoSize.Width + 4 + 2 * _TICK_OVERLAP;
			}

			double tickLabelDistance = 0.0;
			double tickLength = _axis.TickLength;
			double htfactor = 1.0;
			TickMark tm = _axis.MajorTickMarks;
			if (tm == TickMark.Outside)
			{
				htfactor = 1.0;
			}
			else if (tm == TickMark.Inside)
			{
				htfactor = -1.0;
			}
			else if (tm == TickMark.Cross)
			{
				htfactor = 0.0;
			}
			if (tm != TickMark.None)
			{
				tickLabelDistance = 0.5 * (1 + htfactor) * tickLength;
			}

			tm = _axis.MinorTickMarks;
			if (tm == TickMark.Outside)
			{
				htfactor = 1.0;
			}
			else if (tm == TickMark.Inside)
			{
				htfactor = -1.0;
			}
			else if (tm == TickMark.Cross)
			{
				htfactor = 0.0;
			}
			if (tm != TickMark.None)
			{
				tickLabelDistance = Math.Max(tickLabelDistance, 0.5 * (1 + htfactor) * tickLength);
			}

			// The tick distance is counted twice, so there is room on both sides of a group row.
			distance += tickLabelDistance * 2;
			return distance;
		}

		#endregion

		/// <summary>
		/// Stores the rectangles and rebuilds the conversion, so it must run after
		/// UpdateActualLimits and before any Convert, Render or RenderPolar. For Y axes the
		/// rectangle is stored with its width and height swapped.
		/// </summary>
		public void Layout(_Rect axisRect, _Rect plotRect)
		{
			bool isVert = IsVertical();
			bool isNear = IsNear();

			_plotrect = plotRect;
			if (isVert)
			{
				_axrect = new _Rect(axisRect.Left, axisRect.Top, axisRect.Height, axisRect.Width);
			}
			else
			{
				_axrect = axisRect;
			}

			UpdateConvert();
		}

		private bool IsVertical()
		{
			return _axis.AxisType == AxisType.Y;
		}
		private bool IsNear()
		{
			// Every position other than Top and Right, including Auto, counts as near.
			return !(_axis.Position == Position.Top || _axis.Position == Position.Right);
		}

		/// <summary>
		/// Builds the tick value and label lists, draws major grid lines, ticks and labels for each
		/// value inside the limits, then minor marks, group rows, and finally the axis line and
		/// title. _rects is cleared first, so overlap tests only compare labels from this pass.
		/// </summary>
		public void Render(IRenderEngine engine)
		{
			#region ToDispose
			var customRendering = _axis as ICustomRendering;
			#endregion

			// A hidden axis or empty rectangle draws nothing and raises neither rendering
			// callback.
			if (_axis.Position == Position.None || _axis.Rect == _Rect.Empty)
			{
				return;
			}
			#region ToDispose
			if (customRendering != null)
			{
				// A false result from the custom handler cancels the whole render, and OnRendered
				// is not raised.
				if (customRendering.OnRendering(engine) == false)
				{
					return;
				}
			}
			#endregion

			double rotangle = _actualAngle;
			if (rotangle > 90)
			{
				rotangle = 90;
			}
			else if (rotangle < -90)
			{
				rotangle = -90;
			}
			bool isVert = IsVertical();
			bool isNear = IsNear();

			double min = _axis.GetMin();
			double max = _axis.GetMax();
			double delta = max - min;
			_Style ts = ((IStyleProvider)_axis).GetStyle(null);

			if (!double.IsNaN(delta))
			{
				// If no major unit can be found, a tenth of a rounded range is used: delta 37
				// rounds to 50, giving a step of 5.
				double step = CalcMajorUnit();
				if (step == 0)
				{
					step = NiceTickNumber(delta) * 0.1;
				}
				// Number of ticks that fit: delta 37 with step 5 gives floor(7.4)+1 = 8.
				int nrTicks = (int)(Math.Floor(delta / step) + 1);
				List<double> values = new List<double>();
				List<string> labels = new List<string>();
				_rects.Clear();
				double startVal;
				// On the category axis of a histogram, ticks start exactly at min, so with the bin
				// width as step they fall on min plus whole bins.
				if (_axis.AxisType == AxisType.X ^ _axis.Chart.IsRotated() &&
					_axis.Chart.Series.Any(s => RenderUtils.IsHistogram(s.ChartType)))
					startVal = min;
				else
				{
					// Otherwise the first tick is the first multiple of the step at or above min:
					// min 3 with step 5 starts at 5.
					startVal = Math.Floor(min / step) * step;
					if (startVal < min)
					{
						startVal += step;
					}
				}
				bool labelMismatch = false;
				// Label sources are tried in this order: custom labels, category labels, the
				// innermost grouped level, then generated time, linear or log labels.
				if (CustomLabels != null && CustomLabels.Count > 0)
				{
					for (int i = 0; i < CustomLabels.Count; i++)
					{
						values.Add(CustomLabels.ElementAt(i).Key);
						labels.Add(CustomLabels.ElementAt(i).Value);
					}
				}
				else if (_lbls != null && _lbls.Count > 0)
				{
					labels = _lbls;
					if (_values.Count == 0)
					{
						// Category labels with no values sit at indices 0, 1, 2...; this flag
						// later enables the trim/wrap width and thinning by MajorUnit.
						labelMismatch = true;
						for (int i = 0; i < labels.Count; i++)
						{
							values.Add(i);
						}
					}
					else
					{
						values = _values;
					}
				}
				else if (AxisGroupedLabels != null && AxisGroupedLabels.Any())
				{
					labels = AxisGroupedLabels.FirstOrDefault().Select(p => p.Name).ToList();
					if (_values.Count == 0)
					{
						labelMismatch = true;
						for (int i = 0; i < labels.Count; i++)
						{
							values.Add(i);
						}
					}
					else
					{
						values = _values;
					}
				}
				else if (isTime)
				{
					CreateTimeLabels(startVal, nrTicks, values, labels);
				}
				else if (double.IsNaN(_axis.LogBase))
				{
					CreateLabels(startVal, nrTicks, step, values, labels);
				}
				else
				{
					// Log labels use the target limits, not the animated ones.
					CreateLogLabels(_actualMin, _actualMax, _axis.MajorUnit, values, labels, true);
				}

				// The count estimated above matters only to the generators; drawing uses the
				// shorter of the two lists.
				nrTicks = Math.Min(values.Count, labels.Count);
				double tickLength = _axis.TickLength;
				double htfactor = 1.0;
				TickMark tm = _axis.MajorTickMarks;
				if (tm == TickMark.Outside)
				{
					htfactor = 1.0;
				}
				else if (tm == TickMark.Inside)
				{
					htfactor = -1.0;
				}
				else if (tm == TickMark.Cross)
				{
					htfactor = 0.0;
				}
				// Tick span relative to the axis line: Outside runs from 0 to +length, Inside from
				// -length to 0, Cross from -length/2 to +length/2.
				double lmargin = 0.5 * (htfactor - 1) * tickLength;
				double uMargin = 0.5 * (1 + htfactor) * tickLength;
				int labelAlign = GetLabelAlign(isVert);

				#region MajorGrid
				_Style majGrStyle = ((IStyleProvider)_axis).GetStyle("MajorGrid");
				// Lets the chart adjust the major grid style before it is applied.
				var gChart = _axis.Chart as IStyleConverter;
				if (gChart != null)
				{
					gChart.Convert(_axis, majGrStyle, "MajorGrid");
				}
				_Style axStyle = ts;
				engine.SetFill(ts.Stroke);
				engine.SetFont(ts.Font);
				// At least one row, so the modulo below never divides by zero.
				var staggeredLines = _axis.StaggeredLines > 0 ? _axis.StaggeredLines : 1;
				if (labelMismatch && (_axis.OverlappingLabels == OverlappingLabels.Trim || _axis.OverlappingLabels == OverlappingLabels.WordWrap))
				{
					// Each category label may use the pixel width of one index step times the
					// number of staggered rows.
					_wlbl = staggeredLines * (Convert(min + 1) - Convert(min));
				}
				else
				{
					_wlbl = 0;
				}

				// With grouped labels and a visibility level above 1, per-tick labels are turned
				// off and only group rows carry text.
				var useGrouping = AxisGroupedLabels != null && AxisGroupedLabels.Count > 0 && _axis.GroupVisibilityLevel > 1;
				for (int i = 0; i < nrTicks; i++)
				{
					int mod = i % staggeredLines;
					double val = values[i];
					string text = labels[i];
					bool bAnno = _axis.Labels && text != null;
					bAnno = useGrouping ? false : bAnno;
					// Thins category labels: with MajorUnit 3 only indices 0, 3, 6... keep their
					// text.
					if (bAnno && labelMismatch && _axis.MajorUnit > 0.0 && (i % _axis.MajorUnit) != 0.0)
					{
						bAnno = false;
					}
					// Values outside the current limits get no grid line, tick or label.
					if (val >= min && val <= max)
					{
						bool doMajorGrid = _axis.MajorGrid;
						if (isVert)
						{
							double a = Convert(val);
							// A value that maps to an invalid coordinate, such as a non-positive
							// value on a log axis, gets no grid line or label.
							if (!DataUtils.IsValid(a))
							{
								doMajorGrid = bAnno = false;
							}
							if (doMajorGrid)
							{
								engine.SetStroke(majGrStyle.Stroke);
								engine.SetStrokeThickness(majGrStyle.StrokeThickness);
								engine.SetStrokePattern(majGrStyle.StrokePattern);
								engine.DrawLine(_plotrect.Left, a, _plotrect.Right, a);
							}
							engine.SetStrokePattern(null);
							engine.SetStroke(axStyle.Stroke);
							engine.SetStrokeThickness(axStyle.StrokeThickness);
							if (isNear)
							{
								#region TickMarks
								if (tm != TickMark.None)
								{
									engine.DrawLine(_axrect.Right - lmargin, a, _axrect.Right - uMargin, a);
								}
								#endregion

								#region Label
								if (bAnno)
								{
									engine.SetFill(ts.Stroke);
									// Staggered labels move outward by one label width per row:
									// with 2 rows, odd ticks sit one AnnoSize.Width further from
									// the line.
									_Point p = new _Point(_axrect.Right - uMargin - _TICK_LABEL_DISTANCE - mod * (AnnoSize.Width), a);
									// Rotated labels are anchored by code 0, 1 or 2 on each side
									// (the scheme GetLabelAlign uses), with ±90 degrees handled
									// apart from other angles.
									if (rotangle > 0)
									{
										if (rotangle == 90)
										{
											RenderUtils.RenderRotatedText(engine, text, p, 1, 2, p, rotangle, null, null);
										}
										else
										{
											RenderUtils.RenderRotatedText(engine, text, p, 2, 1, p, rotangle, null, null);
										}
									}
									else if (rotangle < 0)
									{
										if (rotangle == -90)
										{
											RenderUtils.RenderRotatedText(engine, text, p, 1, 0, p, rotangle, null, null);
										}
										else
										{
											RenderUtils.RenderRotatedText(engine, text, p, 2, 1, p, rotangle, null, null);
										}
									}
									else
									{
										RenderLabel(engine, val, text, p, 2, labelAlign);
									}
								}
								#endregion
							}
							else
							{
								#region TickMarks
								if (tm != TickMark.None)
								{
									engine.DrawLine(_axrect.Left + lmargin, a, _axrect.Left + uMargin, a);
								}
								#endregion

								#region Label
								if (bAnno)
								{
									engine.SetFill(ts.Stroke);
									_Point p = new _Point(_axrect.Left + uMargin + _TICK_LABEL_DISTANCE + mod * (AnnoSize.Width), a);
									if (rotangle > 0)
									{
										if (rotangle == 90)
										{
											RenderUtils.RenderRotatedText(engine, text, p, 1, 0, p, rotangle, null, null);
										}
										else
										{
											RenderUtils.RenderRotatedText(engine, text, p, 0, 1, p, rotangle, null, null);
										}
									}
									else if (rotangle < 0)
									{
										if (rotangle == -90)
										{
											RenderUtils.RenderRotatedText(engine, text, p, 1, 2, p, rotangle, null, null);
										}
										else
										{
											RenderUtils.RenderRotatedText(engine, text, p, 0, 1, p, rotangle, null, null);
										}
									}
									else
									{
										RenderLabel(engine, val, text, p, 0, labelAlign);
									}
								}
								#endregion
							}
						}
						else
						{
							double a = Convert(val);
							if (!DataUtils.IsValid(a))
							{
								doMajorGrid = bAnno = false;
							}
							if (doMajorGrid)
							{
								engine.SetStroke(majGrStyle.Stroke);
								engine.SetStrokeThickness(majGrStyle.StrokeThickness);
								engine.SetStrokePattern(majGrStyle.StrokePattern);
								engine.DrawLine(a, _plotrect.Top, a, _plotrect.Bottom);
							}
							engine.SetStrokePattern(null);
							engine.SetStroke(axStyle.Stroke);
							engine.SetStrokeThickness(axStyle.StrokeThickness);
							if (isNear)
							{
								// On the near side of a horizontal axis, a major tick is drawn
								// only when its label was actually drawn, so ticks follow the
								// labels that survive overlap checks.
								bool hasTick = false;
								if (bAnno)
								{
									engine.SetFill(ts.Stroke);
									double dy = _axrect.Top + uMargin + mod * (AnnoSize.Height);
									_Point p = new _Point(a, dy);

									if (rotangle != 0)
									{
										hasTick = DrawRotatedLabel(engine, text, p, rotangle, isNear);
									}
									else
									{
										hasTick = RenderLabel(engine, val, text, p, labelAlign, 0);
									}
								}

								#region TickMarks
								if ((AxisGroupedLabels == null || !AxisGroupedLabels.Any()) && tm != TickMark.None && hasTick)
								{
									a = Convert(val);
									engine.DrawLine(a, _axrect.Top + lmargin, a, _axrect.Top + uMargin);
								}
								#endregion
							}
							else
							{
								#region Label
								if (bAnno)
								{
									engine.SetFill(ts.Stroke);
									double dy = _axrect.Bottom - uMargin - mod * (AnnoSize.Height);
									_Point p = new _Point(a, dy);

									if (rotangle != 0)
									{
										DrawRotatedLabel(engine, text, p, rotangle, isNear);
									}
									else
									{
										RenderLabel(engine, val, text, p, labelAlign, 2);
									}
								}
								#endregion

								#region TickMarks

								// On the far side, ticks do not depend on whether the label was
								// drawn; neither side draws them when grouped labels exist.
								if (AxisGroupedLabels == null || !AxisGroupedLabels.Any())
								{
									if (tm != TickMark.None)
									{
										a = Convert(val);
										engine.DrawLine(a, _axrect.Bottom - lmargin, a, _axrect.Bottom - uMargin);
									}
								}
								#endregion
							}
						}
					}
				}
				#endregion

				#region MinorGrid
				// Minor marks are placed from the major values, so they must be generated after
				// the value list is complete.
				DrawMinorGridAndTicks(engine, values, isVert, isNear);
				#endregion
				// Group rows are drawn after the tick labels, offset outward by the heights
				// GetHeight stored.
				if (AxisGroupedLabels != null && AxisGroupedLabels.Any())
					DrawGroups(engine);
				else if (_axis.GroupProvider != null)
					DrawNumericRange(engine);
			}
			// The axis line and title are drawn even when the range is NaN.
			DrawTitleAndLine(engine, ts, isVert, isNear);

			#region ToDispose
			if (customRendering != null)
			{
				customRendering.OnRendered(engine);
			}
			#endregion
		}


		/// <summary>
		/// Linear axes place minor marks from the major values; log axes generate them with
		/// CreateLogLabels, but only for a positive MinorUnit, and skip major values and values at
		/// or below the minimum.
		/// </summary>
		private void DrawMinorGridAndTicks(IRenderEngine engine, List<double> vals, bool isVert, bool isNear)
		{
			if (_axis.MinorGrid ||
					_axis.MinorTickMarks != TickMark.None)
			{
				if (double.IsNaN(_axis.LogBase))
				{
					CreateMinors(engine, vals, isVert, isNear, false);
				}
				else
				{
					if (_axis.MinorUnit > 0)
					{
						List<double> minors = new List<double>();
						CreateLogLabels(_actualMin, _actualMax, _axis.MinorUnit, minors, null, false);
						List<double> toRender = new List<double>();
						for (int i = 0; i < minors.Count; i++)
						{
							double m = minors[i];
							if (vals.IndexOf(m) == -1 && (m > _actualMin))
							{
								toRender.Add(m);
							}
						}
						RenderMinors(engine, toRender, isVert, isNear);
					}
				}
			}
		}

		/// <summary>
		/// Draws the axis line on the side facing the plot and the title on the outer side:
		/// vertical titles are turned 90 degrees on the near side and -90 on the far side, centred
		/// along the axis.
		/// </summary>
		private void DrawTitleAndLine(IRenderEngine engine, _Style style, bool isVert, bool isNear)
		{
			engine.SetStroke(style.Stroke);
			engine.SetStrokeThickness(style.StrokeThickness);
			engine.SetStrokePattern(style.StrokePattern);
			if (isVert)
			{
				if (isNear)
				{
					if (_axis.AxisLine)
						engine.DrawLine(_axrect.Right, _axrect.Top, _axrect.Right, _axrect.Bottom);

					if (!string.IsNullOrEmpty(_axis.Title))
					{
						_Point pp = new _Point(_axrect.Left + _szTitle.Height * 0.5, _axrect.Top + 0.5 * _axrect.Height);
						_Style cs = ((IStyleProvider)_axis).GetStyle("Title");
						engine.SetFill(cs.Stroke);
						engine.SetFont(cs.Font);
						RenderUtils.RenderRotatedText(engine, _axis.Title, pp, 1, 1, pp, 90, null, null);
					}
				}
				else
				{
					if (_axis.AxisLine)
						engine.DrawLine(_axrect.Left, _axrect.Top, _axrect.Left, _axrect.Bottom);
					if (!string.IsNullOrEmpty(_axis.Title))
					{
						_Point pp = new _Point(_axrect.Right - _szTitle.Height * 0.5, _axrect.Top + 0.5 * _axrect.Height);
						_Style cs = ((IStyleProvider)_axis).GetStyle("Title");
						engine.SetFill(cs.Stroke);
						engine.SetFont(cs.Font);
						RenderUtils.RenderRotatedText(engine, _axis.Title, pp, 1, 1, pp, -90, null, null);
					}
				}
			}
			else
			{
				if (isNear)
				{
					if (_axis.AxisLine)
						engine.DrawLine(_axrect.Left, _axrect.Top, _axrect.Right, _axrect.Top);
					if (!string.IsNullOrEmpty(_axis.Title))
					{
						_Style cs = ((IStyleProvider)_axis).GetStyle("Title");
						engine.SetFill(cs.Stroke);
						engine.SetFont(cs.Font);


						RenderUtils.RenderText(engine, _axis.Title, new _Point(_axrect.Left + 0.5 * _axrect.Width, _axrect.Bottom), 1, 2);
					}
				}
				else
				{
					if (_axis.AxisLine)
						engine.DrawLine(_axrect.Left, _axrect.Bottom, _axrect.Right, _axrect.Bottom);
					if (!string.IsNullOrEmpty(_axis.Title))
					{
						_Style cs = ((IStyleProvider)_axis).GetStyle("Title");
						engine.SetFill(cs.Stroke);
						engine.SetFont(cs.Font);

						RenderUtils.RenderText(engine, _axis.Title, new _Point(_axrect.Left + 0.5 * _axrect.Width, _axrect.Top), 1, 0);
					}
				}
			}
		}
		/// <summary>
		/// Draws one row per grouped-label level outward from the axis, with a button (or null
		/// entry) per level and separators chosen by GroupSeparator. When separators cross the
		/// axis, the innermost level is drawn here from offset 0; otherwise it is left to the tick
		/// labels and the rows start after _heights[0].
		/// </summary>
		private void DrawGroups(IRenderEngine engine)
		{
			var ax = _axis;
			object fillBrush = null;
			_hitRects.Clear();
			if (ax != null)
			{
				var gStyle = ax.GetGroupStyle();
				var tStyle = ((IStyleProvider)_axis).GetStyle(null);
				if (gStyle != null)
				{
					gStyle = gStyle.Combine(tStyle);
					engine.SetFill(gStyle.Stroke);
					engine.SetStroke(gStyle.Stroke);
					engine.SetFont(gStyle.Font);
					engine.SetStrokeThickness(gStyle.StrokeThickness);
					engine.SetStrokePattern(gStyle.StrokePattern);
					fillBrush = gStyle.Stroke;
				}
			}
			if (AxisGroupedLabels == null || !AxisGroupedLabels.Any())
			{
				return;
			}
			var isRotated = ax.Chart.IsRotated() || this.ChartType == Chart.ChartType.Bar;
			// Separators cross the axis for Grid, and for Vertical on upright charts or Horizontal
			// on rotated ones.
			var isSeparated = isRotated ? ax.GroupSeparator == AxisGroupSeparator.Grid || ax.GroupSeparator == AxisGroupSeparator.Horizontal :
						ax.GroupSeparator == AxisGroupSeparator.Grid || ax.GroupSeparator == AxisGroupSeparator.Vertical;
			var LabelSource = isSeparated ? 0 : 1;
			var groupLabels = AxisGroupedLabels.Skip(LabelSource);
			var thickness = isSeparated ? 0 : _heights[0];
			var labelLavel = isSeparated ? 0 : 1;
			var groupVisibilityLevel = ax.GroupVisibilityLevel;
			int groupIndex = 0;
			foreach (var rangeLevel in groupLabels)
			{
				var height = _heights[labelLavel];
				groupIndex++;
				// With level n > 0, buttons appear on levels from n up (but not level 1), and
				// level n gets "+"; for example, n = 3 with 4 levels gives none, none, "+", "-".
				// With -n, levels 1 to n (below the last) get buttons and level n gets "+".
				bool? expandButton = null;
				if (groupVisibilityLevel > 0)
				{
					if (groupIndex > 1 && groupIndex >= groupVisibilityLevel)
					{
						expandButton = groupIndex == groupVisibilityLevel;
					}
				}
				else if (groupVisibilityLevel < 0)
				{
					if (groupIndex < groupLabels.Count() && groupIndex <= -groupVisibilityLevel)
					{
						expandButton = groupIndex == -groupVisibilityLevel;
					}
				}

				// A null entry keeps _hitRects aligned with the level index.
				if (!expandButton.HasValue)
				{
					_hitRects.Add(null);
				}
				else
				{
					DrawGroupButton(engine, ax, thickness, height, expandButton.Value, fillBrush);
				}

				// Hidden levels advance the height index but not the offset, since their height in
				// _heights is 0.
				if (groupVisibilityLevel > 0 && groupIndex < groupVisibilityLevel ||
						groupVisibilityLevel < 0 && -groupIndex < groupVisibilityLevel)
				{
					labelLavel++;
					continue;
				}
				foreach (var range in rangeLevel)
				{
					// Unless separators run along the axis, range bounds are widened by half a
					// unit so lines fall between categories: range 0..2 becomes -0.5..2.5.
					var isAligned = isRotated ? ax.GroupSeparator == AxisGroupSeparator.Vertical : ax.GroupSeparator == AxisGroupSeparator.Horizontal;
					var rangeS = isAligned ? range.Min : range.Min - 0.5;
					var rangeE = isAligned ? range.Max : range.Max + 0.5;
					// The start line is drawn only if it is inside the visible range, and the end
					// line only for the last range of a level and only if it is inside.
					var isDrawStart = rangeS >= ActualMin;
					var isDrawEnd = (range == rangeLevel.LastOrDefault()) && rangeE <= ActualMax;
					switch (ax.GroupSeparator)
					{
						case AxisGroupSeparator.None:
							RendererNone(engine, ax, thickness, height, rangeS, rangeE, range, ax.Labels);
							break;
						case AxisGroupSeparator.Vertical:
							if (isRotated)
								RenderHorizontal(engine, ax, thickness, height, rangeS, rangeE, range, ax.Labels);
							else
								RenderLine(engine, ax, thickness, height, rangeS, rangeE, range, isDrawStart, isDrawEnd, ax.Labels && labelLavel != 0);
							break;
						case AxisGroupSeparator.Horizontal:
							if (isRotated)
								RenderLine(engine, ax, thickness, height, rangeS, rangeE, range, isDrawStart, isDrawEnd, ax.Labels && labelLavel != 0);
							else
								RenderHorizontal(engine, ax, thickness, height, rangeS, rangeE, range, ax.Labels);
							break;
						case AxisGroupSeparator.Grid:
							RenderGrid(engine, ax, thickness, height, rangeS, rangeE, range, isDrawStart, isDrawEnd, ax.Labels && labelLavel != 0);
							break;
						default:
							break;
					}
				}
				// The next level starts where this one ends.
				thickness = thickness + _heights[labelLavel];
				labelLavel++;
			}
		}

		/// <summary>
		/// Draws a "+" or "-" button in a square 0.9 times the larger glyph extent, centred across
		/// the level's row just before the axis start (left of X axes, above Y axes), and records
		/// the square in _hitRects. For a bottom X axis with top 300, offset 20, row 24 and size
		/// 10, the top is 300+20+7 = 327.
		/// </summary>
		private void DrawGroupButton(IRenderEngine engine, IAxis ax, int biz, int height, bool expandButton, object fillBrush)
		{
			var minusButtonContent = expandButton ? "+" : "-";
			_Size size = engine.MeasureString(minusButtonContent);
			size.Height = size.Width = 0.9 * Math.Max(size.Height, size.Width);
			_Rect rect = new _Rect();
			if (ax.AxisType == AxisType.X)
			{
				var top = ax.Position == Position.Top ? _axrect.Bottom - biz - (height + size.Height) / 2 :
					(_axrect.Top + biz + (height - size.Height) / 2);
				rect = new _Rect(ax.Rect.Left - size.Width - 4, top, size.Width, size.Height);
			}
			else
			{
				// Vertical axes are measured from the right unless Position is Right, which places
				// the button from the left edge, matching how the group rows are drawn.
				var left = ax.Position != Position.Right ? _axrect.Right - biz - (height + size.Width) / 2 :
						(_axrect.Left + biz + (height - size.Width) / 2);
				rect = new _Rect(left, ax.Rect.Top - size.Height - 3, size.Width, size.Height);
			}
			// The strokes of the sign are inset 3 pixels from the square's edges.
			int spaceGap = 3;
			if (expandButton)
			{
				engine.DrawLine(rect.Left + rect.Width / 2, rect.Top + spaceGap, rect.Left + rect.Width / 2, rect.Bottom - spaceGap);
			}
			engine.DrawLine(rect.Left + spaceGap, rect.Top + rect.Height / 2, rect.Right - spaceGap, rect.Top + rect.Height / 2);

			// The circle uses the group colour at 10% opacity, and the full colour is restored
			// afterwards for later text.
			engine.SetFill(engine.SetOpacity(fillBrush, 0.1));
			engine.DrawEllipse(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2, rect.Width / 2, rect.Height / 2);
			engine.SetFill(fillBrush);
			_hitRects.Add(rect);
		}

		/// <summary>
		/// Draws the group provider's levels as rows outward from _heights[0]. Each range is
		/// clipped to the animated limits, and its label is kept only when the range's screen span
		/// is at least the label's width (X) or height (Y).
		/// </summary>
		private void DrawNumericRange(IRenderEngine engine)
		{
			var ax = _axis;
			var thickness = _heights[0];
			object fillBrush = null;
			var levels = ax.GroupProvider.GetLevels(_range);
			_hitRects.Clear();
			if (ax != null)
			{
				var gStyle = ax.GetGroupStyle();
				var tStyle = ((IStyleProvider)_axis).GetStyle(null);
				if (gStyle != null)
				{
					gStyle = gStyle.Combine(tStyle);
					engine.SetFill(gStyle.Stroke);
					engine.SetStroke(gStyle.Stroke);
					engine.SetFont(gStyle.Font);
					engine.SetStrokeThickness(gStyle.StrokeThickness);
					engine.SetStrokePattern(gStyle.StrokePattern);
					fillBrush = gStyle.Stroke;
				}
			}


			var groupVisibilityLevel = ax.GroupVisibilityLevel;
			for (int level = 1; level < _heights.Length && _range != null; level++)
			{
				int height = _heights[level];
				var rl = ax.GroupProvider.GetRanges(_range, level);
				// A level with no ranges gets a null button entry and does not advance the row
				// offset.
				if (rl == null || rl != null && !rl.Any())
				{
					_hitRects.Add(null);
					continue;
				}
				bool? expandButton = null;
				if (groupVisibilityLevel > 0)
				{
					if (level > 1 && level >= groupVisibilityLevel)
					{
						expandButton = level == groupVisibilityLevel;
					}
				}
				else if (groupVisibilityLevel < 0)
				{
					if (level < levels && level <= -groupVisibilityLevel)
					{
						expandButton = level == -groupVisibilityLevel;
					}
				}

				if (!expandButton.HasValue)
				{
					_hitRects.Add(null);
				}
				else
				{
					DrawGroupButton(engine, ax, thickness, height, expandButton.Value, fillBrush);
				}

				// Hidden levels skip drawing without advancing the offset; GetHeight gave them 0
				// height.
				if (groupVisibilityLevel > 0 && level < groupVisibilityLevel ||
						groupVisibilityLevel < 0 && -level < groupVisibilityLevel)
					continue;

				foreach (var item in rl)
				{
					double rangeS = 0, rangeE = 0;

					rangeS = item.Min;
					rangeE = item.Max;
					DoubleRange range = new DoubleRange(item.Name, rangeS, rangeE);

					double newS = Math.Max(ActualMin, range.Min);
					double newE = Math.Min(ActualMax, range.Max);
					var isDrawStart = true;
					var isDrawEnd = item.Equals(rl.LastOrDefault());
					var rS = Convert(newS);
					var rE = Convert(newE);
					var nameSize = engine.MeasureString(range.Name);
					switch (ax.GroupSeparator)
					{
						case AxisGroupSeparator.None:
							RendererNone(engine, ax, thickness, height, newS, newE, range, ax.Labels);
							break;
						case AxisGroupSeparator.Vertical:
							if (ax.AxisType == AxisType.Y)
								RenderGroupLine(engine, ax, thickness, height, newS, newE, range, isDrawStart, isDrawEnd, ax.Labels);
							else
								RenderLine(engine, ax, thickness, height, newS, newE, range, isDrawStart, isDrawEnd, ax.Labels && Math.Abs(rE - rS) >= nameSize.Width);
							break;
						case AxisGroupSeparator.Horizontal:
							if (ax.AxisType == AxisType.Y)
								RenderLine(engine, ax, thickness, height, newS, newE, range, isDrawStart, isDrawEnd, ax.Labels && Math.Abs(rE - rS) >= nameSize.Height);
							else
								RenderGroupLine(engine, ax, thickness, height, newS, newE, range, isDrawStart, isDrawEnd, ax.Labels);
							break;
						case AxisGroupSeparator.Grid:
							// Grid separators also draw a line along the row's inner edge over the
							// clipped span; Auto resolves to Left for Y axes or Bar charts, and to
							// Bottom otherwise.
							switch (ax.Position)
							{
								case Position.Left:
									engine.DrawLine(_axrect.Right - thickness, rS, _axrect.Right - thickness, rE);
									break;
								case Position.Auto:
									if (ax.AxisType == AxisType.Y)
										goto case Position.Left;
									if (this.ChartType == Chart.ChartType.Bar)
										goto case Position.Left;
									else
										goto case Position.Bottom;
								case Position.Right:
									engine.DrawLine(_axrect.Left + thickness, rS, _axrect.Left + thickness, rE);
									break;
								case Position.Top:
									engine.DrawLine(rS, _axrect.Bottom - thickness, rE, _axrect.Bottom - thickness);
									break;
								case Position.Bottom:
									engine.DrawLine(rS, _axrect.Top + thickness, rE, _axrect.Top + thickness);
									break;
								case Position.None:
								default:
									break;
							}
							if (ax.AxisType == AxisType.Y)
								RenderGrid(engine, ax, thickness, height, newS, newE, range, isDrawStart, isDrawEnd, ax.Labels && Math.Abs(rE - rS) >= nameSize.Height);
							else
								RenderGrid(engine, ax, thickness, height, newS, newE, range, isDrawStart, isDrawEnd, ax.Labels && Math.Abs(rE - rS) >= nameSize.Width);
							break;
						default:
							break;
					}
				}
				thickness = thickness + height;
			}
		}

		/// <summary>
		/// Draws only the group label, with no lines. Like the other group renderers, it clips the
		/// range to the animated limits and anchors the label at the start, middle or end of the
		/// clipped span according to GroupTitleAlignment. For a centred X label spanning pixels
		/// 100..200 with width 40, the label starts at 150-20 = 130.
		/// </summary>
		private void RendererNone(IRenderEngine engine, IAxis ax, int biz, int height, double rangeS, double rangeE,
					DoubleRange label, bool isDrawLabel = true)
		{
			var _rangeS = Convert(rangeS);
			var _rangeE = Convert(rangeE);
			var rS = Convert(Math.Max(ActualMin, rangeS));
			var rE = Convert(Math.Min(ActualMax, rangeE));
			var size = engine.MeasureString(label.Name);
			var isOutLeft = false;
			// When the range runs past the visible edge that the title is aligned to, the label is
			// moved by half its extent so it is not cut at that edge.
			if (rangeS < ActualMin && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom) ||
					rangeE > ActualMax && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top))
			{
				isOutLeft = true;
			}
			var offset = ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
				ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom ?
				isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0 : -(isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0);
			var cMin = rS + offset;
			var cMax = rE + offset;
			var style = ax.GetGroupStyle();
			double[] coordinates = new double[] { cMin, (cMin + cMax) / 2, cMax };
			double[] yoffset = ax.AxisType == AxisType.X ? new double[] { style.StrokeThickness / 2, -size.Width / 2, -style.StrokeThickness / 2 - size.Width } :
					new double[] { -style.StrokeThickness / 2 - size.Height, -size.Height / 2, style.StrokeThickness / 2 };
			int alignIndex = 1;
			if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right)
			{
				alignIndex = 2;
			}
			if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top)
			{
				alignIndex = 2;
			}
			var resultValue = coordinates[alignIndex] + yoffset[alignIndex];
			switch (ax.Position)
			{
				case Position.Left:
					if (!isDrawLabel)
						break;
					// Across the axis, the label is centred in its row: the row's outer edge plus
					// half the spare room.
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Right - biz - height + (height - size.Width) / 2, resultValue), 0, 0);
					break;

				case Position.Auto:
					if (ax.AxisType == AxisType.Y)
						goto case Position.Left;
					if (this.ChartType == Chart.ChartType.Bar)
						goto case Position.Left;
					else
						goto case Position.Bottom;
				case Position.Right:
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Left + biz + (height - size.Width) / 2, resultValue), 0, 0);
					break;
				case Position.Top:
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Bottom - biz - height + (height - size.Height) / 2), 0, 0);
					break;
				case Position.Bottom:
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Top + biz + (height - size.Height) / 2), 0, 0);
					break;
				case Position.None:
				default:
					break;
			}
		}

		/// <summary>
		/// Like RendererNone, plus boundary lines across the row at the unclipped range ends;
		/// end-aligned labels keep an extra 2 pixels from those lines.
		/// </summary>
		private void RenderLine(IRenderEngine engine, IAxis ax, int biz, int height, double rangeS, double rangeE, DoubleRange label,
				bool isDrawStart = true, bool isDrawEnd = true, bool isDrawLabel = true)
		{
			var _rangeS = Convert(rangeS);
			var _rangeE = Convert(rangeE);

			var rS = Convert(Math.Max(ActualMin, rangeS));
			var rE = Convert(Math.Min(ActualMax, rangeE));
			var size = engine.MeasureString(label.Name);
			var isOutLeft = false;
			if (rangeS < ActualMin && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom) ||
					rangeE > ActualMax && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top))
			{
				isOutLeft = true;
			}
			var offset = ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
				ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom ?
				isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0 : -(isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0);
			var cMin = rS + offset;
			var cMax = rE + offset;
			var style = ax.GetGroupStyle();
			double[] coordinates = new double[] { cMin, (cMin + cMax) / 2, cMax };
			double[] yoffset = ax.AxisType == AxisType.X ? new double[] { style.StrokeThickness / 2 + 2, -size.Width / 2, -style.StrokeThickness / 2 - size.Width - 2 } :
					new double[] { -style.StrokeThickness / 2 - size.Height - 2, -size.Height / 2, style.StrokeThickness / 2 + 2 };
			int alignIndex = 1;
			if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right)
			{
				alignIndex = 2;
			}
			if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top)
			{
				alignIndex = 2;
			}
			var resultValue = coordinates[alignIndex] + yoffset[alignIndex];
			switch (ax.Position)
			{
				case Position.Left:
					if (isDrawStart)
						engine.DrawLine(_axrect.Right - biz, _rangeS, _axrect.Right - biz - height, _rangeS);
					if (isDrawEnd)
						engine.DrawLine(_axrect.Right - biz, _rangeE, _axrect.Right - biz - height, _rangeE);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Right - biz - height + (height - size.Width) / 2, resultValue), 0, 0);
					break;

				case Position.Auto:
					if (ax.AxisType == AxisType.Y)
						goto case Position.Left;
					if (this.ChartType == Chart.ChartType.Bar)
						goto case Position.Left;
					else
						goto case Position.Bottom;
				case Position.Right:
					if (isDrawStart)
						engine.DrawLine(_axrect.Left + biz, _rangeS, _axrect.Left + biz + height, _rangeS);
					if (isDrawEnd)
						engine.DrawLine(_axrect.Left + biz, _rangeE, _axrect.Left + biz + height, _rangeE);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Left + biz + (height - size.Width) / 2, resultValue), 0, 0);
					break;
				case Position.Top:
					if (isDrawStart)
						engine.DrawLine(_rangeS, _axrect.Bottom - biz, _rangeS, _axrect.Bottom - biz - height);
					if (isDrawEnd)
						engine.DrawLine(_rangeE, _axrect.Bottom - biz, _rangeE, _axrect.Bottom - biz - height);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Bottom - biz - height + (height - size.Height) / 2), 0, 0);
					break;
				case Position.Bottom:
					if (isDrawStart)
						engine.DrawLine(_rangeS, _axrect.Top + biz, _rangeS, _axrect.Top + biz + height);
					if (isDrawEnd)
						engine.DrawLine(_rangeE, _axrect.Top + biz, _rangeE, _axrect.Top + biz + height);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Top + biz + (height - size.Height) / 2), 0, 0);
					break;
				case Position.None:
				default:
					break;
			}
		}

		/// <summary>
		/// Like RendererNone, plus one line along the axis at the row's inner edge, spanning the
		/// unclipped range.
		/// </summary>
		private void RenderHorizontal(IRenderEngine engine, IAxis ax, int biz, int height, double rangeS, double rangeE,
					DoubleRange label, bool isDrawLabel = true)
		{
			var _rangeS = Convert(rangeS);
			var _rangeE = Convert(rangeE);

			var rS = Convert(Math.Max(ActualMin, rangeS));
			var rE = Convert(Math.Min(ActualMax, rangeE));
			var size = engine.MeasureString(label.Name);
			var isOutLeft = false;
			if (rangeS < ActualMin && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom) ||
					rangeE > ActualMax && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top))
			{
				isOutLeft = true;
			}
			var offset = ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
				ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom ?
				isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0 : -(isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0);
			var cMin = rS + offset;
			var cMax = rE + offset;
			var style = ax.GetGroupStyle();
			double[] coordinates = new double[] { cMin, (cMin + cMax) / 2, cMax };
			double[] yoffset = ax.AxisType == AxisType.X ? new double[] { style.StrokeThickness / 2, -size.Width / 2, -style.StrokeThickness / 2 - size.Width } :
					new double[] { -style.StrokeThickness / 2 - size.Height, -size.Height / 2, style.StrokeThickness / 2 };
			int alignIndex = 1;
			if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right)
			{
				alignIndex = 2;
			}
			if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top)
			{
				alignIndex = 2;
			}
			var resultValue = coordinates[alignIndex] + yoffset[alignIndex];
			switch (ax.Position)
			{
				case Position.Left:
					engine.DrawLine(_axrect.Right - biz, _rangeS, _axrect.Right - biz, _rangeE);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Right - biz - height + (height - size.Width) / 2, resultValue), 0, 0);
					break;

				case Position.Auto:
					if (ax.AxisType == AxisType.Y)
						goto case Position.Left;
					if (this.ChartType == Chart.ChartType.Bar)
						goto case Position.Left;
					else
						goto case Position.Bottom;
				case Position.Right:
					engine.DrawLine(_axrect.Left + biz, _rangeS, _axrect.Left + biz, _rangeE);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Left + biz + (height - size.Width) / 2, resultValue), 0, 0);
					break;
				case Position.Top:
					engine.DrawLine(_rangeS, _axrect.Bottom - biz, _rangeE, _axrect.Bottom - biz);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Bottom - biz - height + (height - size.Height) / 2), 0, 0);
					break;
				case Position.Bottom:
					engine.DrawLine(_rangeS, _axrect.Top + biz, _rangeE, _axrect.Top + biz);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Top + biz + (height - size.Height) / 2), 0, 0);
					break;
				case Position.None:
				default:
					break;
			}
		}

		/// <summary>
		/// Draws boundary lines across the row, a line along the row's outer edge over the clipped
		/// span (extended half a stroke each way so the corners meet), and the label.
		/// </summary>
		private void RenderGrid(IRenderEngine engine, IAxis ax, int biz, int height, double rangeS, double rangeE, DoubleRange label
					, bool isDrawStart = true, bool isDrawEnd = true, bool isDrawLabel = true)
		{
			var _rangeS = Convert(rangeS);
			var _rangeE = Convert(rangeE);

			var rS = Convert(Math.Max(ActualMin, rangeS));
			var rE = Convert(Math.Min(ActualMax, rangeE));
			var size = engine.MeasureString(label.Name);
			var isOutLeft = false;
			if (rangeS < ActualMin && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom) ||
					rangeE > ActualMax && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top))
			{
				isOutLeft = true;
			}
			var offset = ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
				ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom ?
				isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0 : -(isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0);
			var cMin = rS + offset;
			var cMax = rE + offset;
			var style = ax.GetGroupStyle();
			double[] coordinates = new double[] { cMin, (cMin + cMax) / 2, cMax };
			double[] yoffset = ax.AxisType == AxisType.X ? new double[] { style.StrokeThickness / 2 + 2, -size.Width / 2, -style.StrokeThickness / 2 - size.Width - 2 } :
					new double[] { -style.StrokeThickness / 2 - size.Height - 2, -size.Height / 2, style.StrokeThickness / 2 + 2 };
			int alignIndex = 1;
			if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right)
			{
				alignIndex = 2;
			}
			if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top)
			{
				alignIndex = 2;
			}
			var resultValue = coordinates[alignIndex] + yoffset[alignIndex];
			switch (ax.Position)
			{
				case Position.Left:
					engine.DrawLine(_axrect.Right - biz - height, rS - style.StrokeThickness / 2, _axrect.Right - biz - height, rE + style.StrokeThickness / 2);
					if (isDrawStart)
						engine.DrawLine(_axrect.Right - biz, _rangeS, _axrect.Right - biz - height, _rangeS);
					if (isDrawEnd)
						engine.DrawLine(_axrect.Right - biz, _rangeE, _axrect.Right - biz - height, _rangeE);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Right - biz - height + (height - size.Width) / 2, resultValue), 0, 0);
					break;

				case Position.Auto:
					if (ax.AxisType == AxisType.Y)
						goto case Position.Left;
					if (this.ChartType == Chart.ChartType.Bar)
						goto case Position.Left;
					else
						goto case Position.Bottom;
				case Position.Right:
					engine.DrawLine(_axrect.Left + biz + height, rS - style.StrokeThickness / 2, _axrect.Left + biz + height, rE + style.StrokeThickness / 2);
					if (isDrawStart)
						engine.DrawLine(_axrect.Left + biz, _rangeS, _axrect.Left + biz + height, _rangeS);
					if (isDrawEnd)
						engine.DrawLine(_axrect.Left + biz, _rangeE, _axrect.Left + biz + height, _rangeE);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Left + biz + (height - size.Width) / 2, resultValue), 0, 0);
					break;
				case Position.Top:
					engine.DrawLine(rS - style.StrokeThickness / 2, _axrect.Bottom - biz - height, rE + style.StrokeThickness / 2, _axrect.Bottom - biz - height);
					if (isDrawStart)
						engine.DrawLine(_rangeS, _axrect.Bottom - biz, _rangeS, _axrect.Bottom - biz - height);
					if (isDrawEnd)
						engine.DrawLine(_rangeE, _axrect.Bottom - biz, _rangeE, _axrect.Bottom - biz - height);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Bottom - biz - height + (height - size.Height) / 2), 0, 0);
					break;
				case Position.Bottom:
					engine.DrawLine(rS - style.StrokeThickness / 2, _axrect.Top + biz + height, rE + style.StrokeThickness / 2, _axrect.Top + biz + height);
					if (isDrawStart)
						engine.DrawLine(_rangeS, _axrect.Top + biz, _rangeS, _axrect.Top + biz + height);
					if (isDrawEnd)
						engine.DrawLine(_rangeE, _axrect.Top + biz, _rangeE, _axrect.Top + biz + height);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Top + biz + (height - size.Height) / 2), 0, 0);
					break;
				case Position.None:
				default:
					break;
			}
		}

		/// <summary>
		/// Draws a line along the row's inner edge over the range, with short ticks of the axis
		/// tick length at the boundaries instead of full-height lines.
		/// </summary>
		private void RenderGroupLine(IRenderEngine engine, IAxis ax, int biz, int height, double rangeS, double rangeE,
					DoubleRange label, bool isDrawStart = true, bool isDrawEnd = true, bool isDrawLabel = true)
		{
			var _rangeS = Convert(rangeS);
			var _rangeE = Convert(rangeE);

			var rS = Convert(Math.Max(ActualMin, rangeS));
			var rE = Convert(Math.Min(ActualMax, rangeE));
			var size = engine.MeasureString(label.Name);
			var isOutLeft = false;
			if (rangeS < ActualMin && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom) ||
					rangeE > ActualMax && (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
					ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top))
			{
				isOutLeft = true;
			}
			var offset = ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right ||
				ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom ?
				isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0 : -(isOutLeft ? (ax.AxisType == AxisType.X ? size.Width : size.Height) / 2 : 0);
			var cMin = rS + offset;
			var cMax = rE + offset;
			var style = ax.GetGroupStyle();
			double[] coordinates = new double[] { cMin, (cMin + cMax) / 2, cMax };
			double[] yoffset = ax.AxisType == AxisType.X ? new double[] { style.StrokeThickness / 2 + 2, -size.Width / 2, -style.StrokeThickness / 2 - size.Width - 2 } :
					new double[] { -style.StrokeThickness / 2 - size.Height - 2, -size.Height / 2, style.StrokeThickness / 2 + 2 };
			int alignIndex = 1;
			if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Left)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.X && ax.GroupTitleAlignment == AxisLabelAlignment.Right)
			{
				alignIndex = 2;
			}
			if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Bottom)
			{
				alignIndex = 0;
			}
			else if (ax.AxisType == AxisType.Y && ax.GroupTitleAlignment == AxisLabelAlignment.Top)
			{
				alignIndex = 2;
			}
			var resultValue = coordinates[alignIndex] + yoffset[alignIndex];
			double tickLength = _axis.TickLength;
			switch (ax.Position)
			{
				case Position.Left:
					engine.DrawLine(_axrect.Right - biz, _rangeS, _axrect.Right - biz, _rangeE);
					if (isDrawStart)
						engine.DrawLine(_axrect.Right - biz, _rangeS, _axrect.Right - biz - tickLength, _rangeS);
					if (isDrawEnd)
						engine.DrawLine(_axrect.Right - biz, _rangeE, _axrect.Right - biz - tickLength, _rangeE);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Right - biz - height + (height - size.Width) / 2, resultValue), 0, 0);
					break;

				case Position.Auto:
					if (ax.AxisType == AxisType.Y)
						goto case Position.Left;
					if (this.ChartType == Chart.ChartType.Bar)
						goto case Position.Left;
					else
						goto case Position.Bottom;
				case Position.Right:
					engine.DrawLine(_axrect.Left + biz, _rangeS, _axrect.Left + biz, _rangeE);
					if (isDrawStart)
						engine.DrawLine(_axrect.Left + biz, _rangeS, _axrect.Left + biz + tickLength, _rangeS);
					if (isDrawEnd)
						engine.DrawLine(_axrect.Left + biz, _rangeE, _axrect.Left + biz + tickLength, _rangeE);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(_axrect.Left + biz + (height - size.Width) / 2, resultValue), 0, 0);
					break;
				case Position.Top:
					engine.DrawLine(_rangeS, _axrect.Bottom - biz, _rangeE, _axrect.Bottom - biz);
					if (isDrawStart)
						engine.DrawLine(_rangeS, _axrect.Bottom - biz, _rangeS, _axrect.Bottom - biz - tickLength);
					if (isDrawEnd)
						engine.DrawLine(_rangeE, _axrect.Bottom - biz, _rangeE, _axrect.Bottom - biz - tickLength);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Bottom - biz - height + (height - size.Height) / 2), 0, 0);
					break;
				case Position.Bottom:
					engine.DrawLine(_rangeS, _axrect.Top + biz, _rangeE, _axrect.Top + biz);
					if (isDrawStart)
						engine.DrawLine(_rangeS, _axrect.Top + biz, _rangeS, _axrect.Top + biz + tickLength);
					if (isDrawEnd)
						engine.DrawLine(_rangeE, _axrect.Top + biz, _rangeE, _axrect.Top + biz + tickLength);
					if (!isDrawLabel)
						break;
					RenderLabel(engine, resultValue, label.Name, new _Point(resultValue, _axrect.Top + biz + (height - size.Height) / 2), 0, 0);
					break;
				case Position.None:
				default:
					break;
			}
		}

		#region For Polar

		/// <summary>
		/// Radar or polar version of Render. The value axis draws rings (circles when polar,
		/// polygons through the category angles otherwise), with ticks and labels along the
		/// start-angle ray. The category axis draws spokes from the centre and labels just outside
		/// the radius. It does not handle custom or grouped labels and does not raise rendering
		/// callbacks.
		/// </summary>
		public void RenderPolar(IRenderEngine engine, IRadarChart radarChart)
		{
			if (_axis.Position == Position.None)
			{
				return;
			}

			double rotangle = _actualAngle;
			if (rotangle > 90)
			{
				rotangle = 90;
			}
			else if (rotangle < -90)
			{
				rotangle = -90;
			}
			bool isVert = IsVertical();
			bool isNear = IsNear();

			double min = _axis.GetMin();
			double max = _axis.GetMax();
			double delta = max - min;
			_Style ts = ((IStyleProvider)_axis).GetStyle(null);

			double radius = radarChart.Radius;
			_Point center = radarChart.Center;
			bool isPolar = radarChart.IsPolar;

			if (!double.IsNaN(delta))
			{
				double step = CalcMajorUnit();
				if (step == 0)
				{
					step = NiceTickNumber(delta) * 0.1;
				}
				int nrTicks = (int)(Math.Floor(delta / step) + 1);
				List<double> values = new List<double>();
				List<string> labels = new List<string>();
				_rects.Clear();
				double startVal = Math.Floor(min / step) * step;
				if (startVal < min)
				{
					startVal += step;
				}
				bool labelMismatch = false;
				if (_lbls != null && _lbls.Count > 0)
				{
					labels = _lbls;
					if (_values.Count == 0)
					{
						labelMismatch = true;
						for (int i = 0; i < labels.Count; i++)
						{
							values.Add(i);
						}
					}
					else
					{
						values = _values;
					}
				}
				else if (isTime)
				{
					CreateTimeLabels(startVal, nrTicks, values, labels);
				}
				else if (double.IsNaN(_axis.LogBase))
				{
					CreateLabels(startVal, nrTicks, step, values, labels);
				}
				else
				{
					CreateLogLabels(_actualMin, _actualMax, _axis.MajorUnit, values, labels, true);
				}

				nrTicks = Math.Min(values.Count, labels.Count);
				double tickLength = _axis.TickLength;
				double htfactor = 1.0;
				TickMark tm = _axis.MajorTickMarks;
				if (tm == TickMark.Outside)
				{
					htfactor = 1.0;
				}
				else if (tm == TickMark.Inside)
				{
					htfactor = -1.0;
				}
				else if (tm == TickMark.Cross)
				{
					htfactor = 0.0;
				}
				double lmargin = 0.5 * (htfactor - 1) * tickLength;
				double uMargin = 0.5 * (1 + htfactor) * tickLength;
				int labelAlign = GetLabelAlign(isVert);

				#region MajorGrid
				_Style majGrStyle = ((IStyleProvider)_axis).GetStyle("MajorGrid");
				_Style axStyle = ts;
				engine.SetFill(ts.Stroke);
				engine.SetFont(ts.Font);
				for (int i = 0; i < nrTicks; i++)
				{
					double val = values[i];
					string text = labels[i];
					bool bAnno = _axis.Labels && text != null;
					if (bAnno && labelMismatch && _axis.MajorUnit > 0.0 && (i % _axis.MajorUnit) != 0.0)
					{
						bAnno = false;
					}
					if (val >= min && val <= max)
					{
						bool doMajorGrid = _axis.MajorGrid;
						if (isVert)
						{
							double r = Convert(val);
							// Convert returns a vertical pixel, so the ring radius is its distance
							// above the centre: centre Y 200 and pixel 120 give radius 80.
							double y = radarChart.Center.Y - r;
							if (doMajorGrid)
							{
								engine.SetStroke(majGrStyle.Stroke);
								engine.SetStrokeThickness(majGrStyle.StrokeThickness);
								engine.SetStrokePattern(majGrStyle.StrokePattern);
								engine.SetFill(null);
								if (isPolar)
								{
									if (y > 0)
									{
										engine.DrawEllipse(radarChart.Center.X, radarChart.Center.Y, y, y);
									}
								}
								else
								{
									var ltAxisX = radarChart.AxisX.GetValues();
									if (ltAxisX != null && ltAxisX.Count > 1)
									{
										for (int k = 0; k < ltAxisX.Count; k++)
										{
											// Each polygon edge joins the angle of the previous
											// category value to the current one, and the first
											// edge wraps from the last value.
											double a = GetAngle(radarChart, ltAxisX[k == 0 ? ltAxisX.Count - 1 : k - 1]);
											double b = GetAngle(radarChart, ltAxisX[k]);
											engine.DrawLine(y * Math.Cos(a) + center.X, y * Math.Sin(a) + center.Y, y * Math.Cos(b) + center.X, y * Math.Sin(b) + center.Y);
										}
									}
								}
							}
							engine.SetStrokePattern(null);
							engine.SetStroke(axStyle.Stroke);
							engine.SetStrokeThickness(axStyle.StrokeThickness);

							// The start angle is in degrees; subtracting 90 degrees makes 0 point
							// straight up in screen coordinates.
							double angle = radarChart.StartAngle * Math.PI / 180 - Math.PI / 2;
							double xx = y * Math.Cos(angle) + center.X;
							double yy = y * Math.Sin(angle) + center.Y;

							if (isNear)
							{
								#region TickMarks
								if (tm != TickMark.None)
								{
									engine.DrawLine(xx - lmargin * Math.Sin(angle), yy + lmargin * Math.Cos(angle), xx - uMargin * Math.Sin(angle), yy + uMargin * Math.Cos(angle));
								}
								#endregion

								#region Label
								if (bAnno)
								{
									engine.SetFill(ts.Stroke);
									_Point p = new _Point(xx - uMargin - _TICK_LABEL_DISTANCE, r);
									if (rotangle > 0)
									{
										if (rotangle == 90)
										{
											// Labels turned by exactly ±90 degrees are nudged 4
											// pixels to the right.
											p.X += 4;
											RenderUtils.RenderRotatedText(engine, text, p, 1, 2, p, rotangle, null, null);
										}
										else
										{
											RenderUtils.RenderRotatedText(engine, text, p, 2, 1, p, rotangle, null, null);
										}
									}
									else if (rotangle < 0)
									{
										if (rotangle == -90)
										{
											p.X += 4;
											RenderUtils.RenderRotatedText(engine, text, p, 1, 0, p, rotangle, null, null);
										}
										else
										{
											RenderUtils.RenderRotatedText(engine, text, p, 2, 1, p, rotangle, null, null);
										}
									}
									else
									{
										RenderLabel(engine, val, text, p, 2, labelAlign);
									}
								}
								#endregion
							}
							else
							{
								#region TickMarks
								if (tm != TickMark.None)
								{
									engine.DrawLine(_axrect.Left + lmargin, r, _axrect.Left + uMargin, r);
								}
								#endregion

								#region Label
								if (bAnno)
								{
									engine.SetFill(ts.Stroke);
									_Point p = new _Point(_axrect.Left + uMargin + _TICK_LABEL_DISTANCE, r);
									if (rotangle > 0)
									{
										if (rotangle == 90)
										{
											RenderUtils.RenderRotatedText(engine, text, p, 1, 0, p, rotangle, null, null);
										}
										else
										{
											RenderUtils.RenderRotatedText(engine, text, p, 0, 1, p, rotangle, null, null);
										}
									}
									else if (rotangle < 0)
									{
										if (rotangle == -90)
										{
											RenderUtils.RenderRotatedText(engine, text, p, 1, 2, p, rotangle, null, null);
										}
										else
										{
											RenderUtils.RenderRotatedText(engine, text, p, 0, 1, p, rotangle, null, null);
										}
									}
									else
									{
										RenderLabel(engine, val, text, p, 0, labelAlign);
									}
								}
								#endregion
							}
						}
						else
						{
							double angle = GetAngle(radarChart, val);
							// Category labels sit at the tick-label distance outside the circle,
							// along each spoke.
							double valueR = radius + _TICK_LABEL_DISTANCE;
							double cos = Math.Cos(angle);
							double sin = Math.Sin(angle);
							double x = valueR * cos + center.X;
							double y = valueR * sin + center.Y;
							double dd = Convert(val);
							// Values that map to NaN or infinity keep their spoke but lose their
							// label.
							if (double.IsNaN(dd) || double.IsInfinity(dd))
							{
								bAnno = false;
							}
							if (doMajorGrid)
							{
								double rr = radius * cos + center.X;
								double yy = radius * sin + center.Y;
								engine.SetStroke(majGrStyle.Stroke);
								engine.SetStrokeThickness(majGrStyle.StrokeThickness);
								engine.SetStrokePattern(majGrStyle.StrokePattern);
								engine.DrawLine(center.X, center.Y, rr, yy);
							}
							engine.SetStrokePattern(null);
							engine.SetStroke(axStyle.Stroke);
							engine.SetStrokeThickness(axStyle.StrokeThickness);

							if (tm != TickMark.None)
							{
								double r1 = radius + lmargin;
								double r2 = radius + uMargin;
								double xx1 = r1 * cos + center.X;
								double yy1 = r1 * sin + center.Y;
								double xx2 = r2 * cos + center.X;
								double yy2 = r2 * sin + center.Y;
								engine.DrawLine(xx1, yy1, xx2, yy2);
							}
							if (bAnno)
							{
								engine.SetFill(ts.Stroke);
								_Point p = new _Point(x, y);
								_Point align = GetPolarLabelAlign(angle * 180 / Math.PI);
								RenderLabel(engine, val, text, p, (int)align.X, (int)align.Y);
							}
						}
					}
				}
				#endregion
			}

			if (_axis.AxisLine)
			{
				engine.SetStroke(ts.Stroke);
				engine.SetStrokeThickness(ts.StrokeThickness);
				engine.SetStrokePattern(ts.StrokePattern);
				engine.SetFill(null);
				if (isVert)
				{
					double endAngle = radarChart.StartAngle * Math.PI / 180 - Math.PI / 2;
					double xx = radius * Math.Cos(endAngle) + center.X;
					double y = radius * Math.Sin(endAngle) + center.Y;
					engine.DrawLine(center.X, center.Y, xx, y);
				}
				else if (isPolar)
				{
					engine.DrawEllipse(center.X, center.Y, radius, radius);
				}
				else
				{
					var ltAxisX = radarChart.AxisX.GetValues();
					if (ltAxisX != null && ltAxisX.Count > 1)
					{
						for (int k = 0; k < ltAxisX.Count; k++)
						{
							double a = GetAngle(radarChart, ltAxisX[k == 0 ? ltAxisX.Count - 1 : k - 1]);
							double b = GetAngle(radarChart, ltAxisX[k]);
							// Categories whose angle is NaN are skipped, so the outline has a gap
							// there.
							if (double.IsNaN(a) || double.IsNaN(b))
								continue;
							engine.DrawLine(radius * Math.Cos(a) + center.X, radius * Math.Sin(a) + center.Y, radius * Math.Cos(b) + center.X, radius * Math.Sin(b) + center.Y);
						}
					}
				}
			}
		}

		private double GetAngle(IRadarChart radarChart, double val)
		{
			return radarChart.ConvertAngle(val);
		}
		/// <summary>
		/// Gives the horizontal and vertical anchor codes for a polar label at an angle in degrees,
		/// after shifting the angle into -180..180 once. Vertical is 2 at -90, 0 at 90 and 1
		/// otherwise; horizontal is 0 for the right half, 2 for the left half and 1 at exactly ±90.
		/// For example, 30 degrees gives (0, 1).
		/// </summary>
		private _Point GetPolarLabelAlign(double angle)
		{
			if (angle < -180)
			{
				angle += 360;
			}
			else if (angle > 180)
			{
				angle -= 360;
			}
			_Point p = new _Point();
			if (angle == -90)
			{
				p.Y = 2;
			}
			else if (angle == 90)
			{
				p.Y = 0;
			}
			else
			{
				p.Y = 1;
			}

			if (Math.Abs(angle) < 90)
			{
				p.X = -1;
			}
			else if (Math.Abs(angle) > 90)
			{
				p.X = 1;
			}
			p.X++;

			return p;
		}
		/// <summary>
		/// Approximates the label's footprint as a box with the text's width and height swapped, at
		/// the anchor. It draws under Show, or under Auto only when the box is free; other modes
		/// draw nothing here. Angles other than ±90 move the anchor away from the line by half the
		/// text height times |sin|, and the result tells Render whether to draw the tick.
		/// </summary>
		private bool DrawRotatedLabel(IRenderEngine engine, string s, _Point lpt, double angle, bool isNear)
		{
			_Size ss = engine.MeasureString(s);
			_Rect r = new _Rect(lpt.X, lpt.Y, ss.Height + 2, ss.Width);
			bool add = (_axis.OverlappingLabels == OverlappingLabels.Show ||
					_axis.OverlappingLabels == OverlappingLabels.Auto && TestIntersection(r));
			if (add)
			{
				_rects.Add(r);
				if (angle != 90 && angle != -90)
				{
					if (isNear)
					{
						lpt.Y += 0.5 * ss.Height * Math.Abs(Math.Sin(angle * Math.PI / 180));
					}
					else
					{
						lpt.Y -= 0.5 * ss.Height * Math.Abs(Math.Sin(angle * Math.PI / 180));
					}
				}
				int pt = isNear ? 2 : 0;
				if (angle > 0)
				{
					RenderUtils.RenderRotatedText(engine, s, lpt, pt, 1, lpt, angle, null, null);
					return add;
				}
				if (angle < 0)
				{
					RenderUtils.RenderRotatedText(engine, s, lpt, 2 - pt, 1, lpt, angle, null, null);
					return add;
				}
			}
			return add;
		}

		#endregion

		#region Labels & values

		/// <summary>
		/// Turns LabelAlignment into 0 (Top or Left), 1 (Center or any mismatch with the axis
		/// direction) or 2 (Bottom or Right).
		/// </summary>
		private int GetLabelAlign(bool isVert)
		{
			int labelAlign = 1;
			AxisLabelAlignment align = _axis.LabelAlignment;
			if (align != AxisLabelAlignment.Center)
			{
				if (isVert)
				{
					if (align == AxisLabelAlignment.Top)
					{
						labelAlign = 0;
					}
					else if (align == AxisLabelAlignment.Bottom)
					{
						labelAlign = 2;
					}
				}
				else
				{
					if (align == AxisLabelAlignment.Left)
					{
						labelAlign = 0;
					}
					else if (align == AxisLabelAlignment.Right)
					{
						labelAlign = 2;
					}
				}
			}
			return labelAlign;
		}

		private string SuperDigits(double value)
		{
			return SuperDigits(value.ToString());
		}
		/// <summary>
		/// Turns every digit into its superscript form and '.' into a middle dot, leaving other
		/// characters as they are: "-2.5" becomes "-²·⁵". value.ToString follows the current
		/// culture, so a comma separator is left unchanged.
		/// </summary>
		private string SuperDigits(string str)
		{
			StringBuilder sb = new StringBuilder(str);
			char[] superscripts = new char[] { '⁰', '¹', '²', '³', '⁴', '⁵', '⁶', '⁷', '⁸', '⁹' };
			for (int i = 0; i < sb.Length; i++)
			{
				sb[i] = char.IsDigit(sb[i]) ? superscripts[sb[i] - '0'] : (sb[i] == '.' ? '·' : sb[i]);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Writes log-axis values as powers. Bases that are fractional or at most 2, or an unset
		/// MajorUnit, give "base exponent" with the exponent rounded. Other bases factor the base
		/// out repeatedly: base 10 and 3000 give " 3 * 10 ³".
		/// </summary>
		private string expFormat(double value)
		{
			var logBase = _axis.LogBase;
			var b = value % logBase;
			if (double.IsNaN(logBase) || logBase < 1) { return ""; }
			// non-integer
			if (_axis.LogBase != Math.Truncate(_axis.LogBase) || _axis.LogBase <= 2 || double.IsNaN(_axis.MajorUnit))
			{
				return string.Format("{0} {1}", _axis.LogBase, SuperDigits(Math.Round(Math.Log(value, _axis.LogBase))));
			}

			// integer logBase
			int exp = 0;
			while (value % logBase == 0)
			{
				value /= logBase;
				exp++;
			}

			return string.Format(" {0} * {1} {2}", value, logBase, SuperDigits(exp));
		}
		/// <summary>
		/// Formats a tick value: dates through the axis format or the default time format,
		/// natural-log values as "e" plus a superscript exponent, "exp" through expFormat, and X, x
		/// and D formats on the rounded integer, so 2.6 with "D3" gives "003". Any exception from
		/// formatting, such as a bad format string, falls back to plain ToString.
		/// </summary>
		internal string FormatValue(double value)
		{
			string text;
			try
			{
				if (isTime)
				{
					string format = string.IsNullOrEmpty(_axis.Format) ? _defFmtTime : _axis.Format;
					DateTime dt = DataUtils.FromOADate(value);
					text = dt.ToString(format);
				}
				else
				{
					string format = _axis.Format;
					if (string.IsNullOrEmpty(format) || _axis.LogBase == Math.E)
					{
						if (_axis.LogBase == Math.E)
						{
							text = value > 0 ? "e " + SuperDigits(Math.Round(Math.Log(value))) : "";
						}
						else
						{
							text = value.ToString();
						}
					}
					else if (_axis.LogBase > 1 && format == "exp")
					{
						text = value > 0 ? expFormat(value) : "";
					}
					else
					{
						string format1 = format.Trim();
						if (format1.StartsWith("X") || format1.StartsWith("x") || format1.StartsWith("D"))
						{
							int n = (int)Math.Round(value);
							text = n.ToString(format);
						}
						else
						{
							text = value.ToString(format);
						}
					}
				}
			}
			catch (Exception)
			{
				text = value.ToString();
			}
			return text;
		}
		#endregion

		#region Convert

		/// <summary>
		/// Convert computes val0 + k*value (or k*ln(value) on log axes), with both set by
		/// UpdateConvert.
		/// </summary>
		private double val0, k;
		Func<double, double> _convertFunc;
		private Func<double, double, double, double> _customConvert;
		private Func<double, double, double, double> _customConvertBack;

		/// <summary>
		/// Solves val0 and k so that the limits land on the rectangle's edges. For an upright X
		/// axis with left 50, width 400 and range 0..100: k = 4, val0 = 50, and 25 maps to 150. A Y
		/// axis with top 20, height 300 and range 0..100 gets k = -3 and val0 = 320, so 100 maps to
		/// 20. Equal limits map everything to 0.
		/// </summary>
		private void UpdateConvert()
		{
			if (_customConvert != null)
			{
				_convertFunc = CustomConvertWrapper;
				return;
			}
			double min = _axis.GetMin();
			double max = _axis.GetMax();
			if (min == max)
			{
				val0 = 0;
				k = 0;
				_convertFunc = ConvertRegular;
				return;
			}

			double l = _axrect.Left;
			double w = _axrect.Width;
			double t = _axrect.Top;
			double h = _axrect.Height;
			AxisType type = _axis.AxisType;
			double lb = _axis.LogBase;
			// A NaN or non-positive base means a linear axis.
			if (double.IsNaN(lb) || lb <= 0)
			{
				if (_axis.Reversed)
				{
					if (type == AxisType.Y)
					{
						k = h / (max - min);
						val0 = t - min * h / (max - min);
					}
					else
					{
						k = -w / (max - min);
						val0 = l + w + min * w / (max - min);
					}
				}
				else
				{
					if (type == AxisType.Y)
					{
						k = -h / (max - min);
						val0 = t + h + min * h / (max - min);
					}
					else
					{
						k = w / (max - min);
						val0 = l - min * w / (max - min);
					}
				}
				_convertFunc = ConvertRegular;
			}
			else
			{
				// Log scale uses natural logs, since the base cancels out: X axis 0..300 with
				// range 1..1000 gives k = 300/ln 1000 ≈ 43.4, so 10 maps to 100.
				double log = Math.Log(max / min);
				if (_axis.Reversed)
				{
					if (type == AxisType.Y)
					{
						k = h / log;
						val0 = t - k * Math.Log(min);
					}
					else
					{
						k = -w / log;
						val0 = l + w - k * Math.Log(min);
					}
				}
				else
				{
					if (type == AxisType.Y)
					{
						k = -h / log;
						val0 = t + h - k * Math.Log(min);
					}
					else
					{
						k = w / log;
						val0 = l - k * Math.Log(min);
					}
				}
				_convertFunc = ConvertLog;
			}
		}
		private double ConvertRegular(double val)
		{
			return val0 + (k) * val;
		}
		private double ConvertLog(double val)
		{
			// Non-positive values have no logarithm; NaN lets the callers' validity checks drop
			// them.
			if (val <= 0)
			{
				return double.NaN;
			}
			return val0 + (k) * Math.Log(val);
		}
		public double Convert(double val)
		{
			return _convertFunc(val);
		}
		/// <summary>
		/// Maps a pixel back to a data value using the target limits, not the animated ones. An
		/// upright X axis with left 50, width 400 and range 0..100 maps 150 back to 25. Log axes
		/// turn the pixel into a fraction k along the axis and interpolate the exponents, so k =
		/// 1/3 on 1..1000 gives 10.
		/// </summary>
		public double ConvertBack(double val)
		{
			if (_actualMax == _actualMin)
			{
				return 0;
			}
			double l = _axrect.Left;
			double w = _axrect.Width;
			double t = _axrect.Top;
			double h = _axrect.Height;
			double delta = _actualMax - _actualMin;
			double lb = _axis.LogBase;
			AxisType type = _axis.AxisType;

			#region To Dispose
			if (_customConvertBack != null)
			{
				// The custom inverse receives the pixel span of the axis, with the pixel mirrored
				// inside the span when the axis is reversed.
				double min = type == AxisType.X ? _axrect.Left : _axrect.Top;
				double max = min + (type == AxisType.X ? _axrect.Width : _axrect.Height);
				if (_axis.Reversed)
				{
					val = (max - (val - min));
				}
				return _customConvertBack(val, min, max);
			}
			#endregion

			if (double.IsNaN(lb))
			{
				if (_axis.Reversed)
				{
					if (type == AxisType.Y)
					{
						return _actualMin + (val - t) * delta / h;
					}
					else
					{
						return _actualMin + (l + w - val) * delta / w;
					}
				}
				else
				{
					if (type == AxisType.Y)
					{
						return _actualMax - (val - t) * delta / h;
					}
					else
					{
						return _actualMin + (val - l) * delta / w;
					}
				}

			}
			else
			{
				double k = 0;
				if (_axis.Reversed)
				{
					if (type == AxisType.Y)
					{
						k = (val - t) / h;
					}
					else
					{
						k = 1 - (val - l) / w;
					}
				}
				else
				{
					if (type == AxisType.Y)
					{
						k = 1 - (val - t) / h;
					}
					else
					{
						k = (val - l) / w;
					}
				}
				return Math.Pow(lb, (Math.Log(_actualMin) + (Math.Log(_actualMax) - Math.Log(_actualMin)) * k) / Math.Log(lb));
			}
		}
		#endregion

		#region Limits
		/// <summary>
		/// Sets the limits used from now on and remembers the previous ones for animation. Explicit
		/// axis Min and Max win over the data range, and polar category axes default to 0..360.
		/// Equal limits are widened by half a unit (5..5 becomes 4.5..5.5). Log axes move a
		/// non-positive minimum to 1 and keep the maximum above it. Axis custom labels replace the
		/// labels and values passed in.
		/// </summary>
		public void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels = null, List<double> values = null)
		{
			double oldMin = _axis.GetMin();
			double oldMax = _axis.GetMax();
			_oldMin = oldMin;
			_oldMax = oldMax;
			isTime = dataType == DataType.Date;
			isNumeric = dataType == DataType.Number;

			double min_ = _axis.Min;
			double max_ = _axis.Max;
			if (IsPolar())
			{
				_actualMin = DataUtils.IsValid(min_) ? min_ : 0;
				_actualMax = DataUtils.IsValid(max_) ? max_ : 360;
			}
			else
			{
				_actualMin = DataUtils.IsValid(min_) ? min_ : dataMin;
				_actualMax = DataUtils.IsValid(max_) ? max_ : dataMax;
			}
			if (_actualMin == _actualMax)
			{
				_actualMin -= 0.5;
				_actualMax += 0.5;
			}

			double lb = _axis.LogBase;
			if (lb > 0)
			{
				double log = Math.Log(lb);

				if (_actualMin <= 0)
				{
					_actualMin = 1;
				}
				if (_actualMax < _actualMin)
				{
					_actualMax = _actualMin + 1;
				}
			}
			if (isTime)
			{
				// Picks a default date format for the current span; FormatValue uses it when the
				// axis has no format.
				_defFmtTime = TimeUtils.GetTimeDefaultFormat(_actualMax, _actualMin);
			}

			Dictionary<double, string> customLabels = _axis.CustomLabels;
			if (customLabels != null)
			{
				_lbls.Clear();
				_values.Clear();
				foreach (var kvp in customLabels)
				{
					_lbls.Add(kvp.Value);
					_values.Add(kvp.Key);
				}
			}
			else
			{
				_lbls.Clear();
				if (labels != null)
				{
					_lbls.AddRange(labels);
				}
				_values.Clear();
				if (values != null)
				{
					_values.AddRange(values);
				}
			}
		}

		internal IEnumerable<DoubleRange> DateTimeLabels { get; set; }

		/// <summary>
		/// When LabelMax or LabelMin is set and the limit is not already present, inserts that
		/// limit and its formatted text at the front of both lists. The minimum is inserted last,
		/// so it ends up first, and the flags record the insertions for CreateMinors.
		/// </summary>
		private void AddMinMaxLabels(List<double> vals, List<string> lbls)
		{
			if (lbls == null)
			{
				return;
			}
			addedMinLabel = addedMaxLabel = false;
			int added = vals.Count - 1;
			if (_axis.LabelMax)
			{
				if (vals.Count == 0 || _actualMax != vals[added])
				{
					vals.Insert(0, _actualMax);
					lbls.Insert(0, FormatValue(_actualMax));
					addedMaxLabel = true;
				}
			}
			if (_axis.LabelMin)
			{
				if (vals.Count == 0 || _actualMin != vals[0])
				{
					vals.Insert(0, _actualMin);
					lbls.Insert(0, FormatValue(_actualMin));
					addedMinLabel = true;
				}
			}
		}
		/// <summary>
		/// Values are rounded to 14 digits so float drift does not reach the labels: 0.1*3 becomes
		/// 0.3, not 0.30000000000000004.
		/// </summary>
		private void CreateLabels(double start, int len, double delta, List<double> vals, List<string> lbls)
		{
			for (int i = 0; i < len; i++)
			{
				double d = Math.Round(start + delta * i, 14);
				string s = FormatValue(d);
				vals.Add(d);
				lbls.Add(s);
			}
			AddMinMaxLabels(vals, lbls);
		}

		/// <summary>
		/// Returns the start of the calendar unit that contains dt, moved by delta units, with the
		/// time of day dropped; unit receives the unit's number. Quarters and weeks count from 1
		/// January: 20 May is quarter (5+2)/3 = 2, which starts on 1 April, and day 10 is week
		/// (10+6)/7 = 2, which starts on 8 January.
		/// </summary>
		private DateTime GetTimeUnit(TimeUnits mtu, DateTime dt, int delta, ref int unit)
		{
			DateTime dt1 = new DateTime(dt.Year, dt.Month, dt.Day);
			unit = 0;
			switch (mtu)
			{
				case TimeUnits.Day:
					dt1 = dt1.AddDays(delta);
					unit = dt.Day;
					break;
				case TimeUnits.Month:
					dt1 = dt1.AddDays(1 - dt1.Day).AddMonths(delta);
					unit = dt.Month;
					break;
				case TimeUnits.Quarter:
					unit = (dt1.Month + 2) / 3;
					dt1 = dt1.AddDays(1 - dt1.DayOfYear).AddMonths((unit - 1 + delta) * 3);
					break;
				case TimeUnits.Week:
					unit = (dt1.DayOfYear + 6) / 7;
					dt1 = dt1.AddDays(1 - dt1.DayOfYear).AddDays((unit - 1 + delta) * 7);
					break;
				case TimeUnits.Year:
					dt1 = dt1.AddDays(1 - dt1.DayOfYear).AddYears(delta);
					unit = dt.Year;
					break;
			}
			return dt1;
		}
		/// <summary>
		/// The end is moved to 23:59:59 so a boundary on the last day is included, and the first
		/// boundary is the unit start at or after the start date.
		/// </summary>
		private void CreateTimeValues(TimeUnits mtu, DateTime startDate, DateTime endDate, double majorUnit, List<DateTime> dates)
		{
			int unit = 0;
			startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day);
			endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);
			DateTime dt = GetTimeUnit(mtu, startDate, 0, ref unit);
			if (dt < startDate)
			{
				dt = GetTimeUnit(mtu, dt, 1, ref unit);
			}
			while (dt <= endDate)
			{
				dates.Add(dt);
				// Fractional major units are rounded to whole calendar units, at least one.
				dt = GetTimeUnit(mtu, dt, Math.Max(1, (int)Math.Round(majorUnit)), ref unit);
			}
		}
		/// <summary>
		/// Builds date ticks in one of three ways: calendar units when TimeUnit and MajorUnit are
		/// set, whole years or months for automatic steps of 365 or 30 days and more, or fixed tick
		/// steps otherwise. Automatic steps aim at no more labels than fit, capped at 12.
		/// </summary>
		private void CreateTimeLabels(double start, int len, List<double> vals, List<string> lbls)
		{
			double min = _actualMin;
			double max = _actualMax;
			DateTime startDate = DataUtils.FromOADate(_actualMin);
			DateTime endDate = DataUtils.FromOADate(_actualMax);
			string fmt = _axis.Format;
			double noOfLabels = GetAnnoNumber(_axis.AxisType == AxisType.Y, true);
			if (noOfLabels > 12)
			{
				noOfLabels = 12;
			}
			TimeSpan avgTs = TimeSpan.FromDays((_actualMax - _actualMin) / noOfLabels);
			if (!double.IsNaN(_axis.MajorUnit) && _axis.MajorUnit > 0 && _axis.TimeUnit != TimeUnits.None)
			{
				List<DateTime> dates = new List<DateTime>();
				List<string> labels = new List<string>();
				CreateTimeValues(_axis.TimeUnit, startDate, endDate, _axis.MajorUnit, dates);
				foreach (var dt in dates)
				{
					double d = DataUtils.ToOADate(dt);
					vals.Add(d);
					lbls.Add(FormatValue(d));
				}
				AddMinMaxLabels(vals, lbls);
				return;
			}
			// Without a major unit, the average gap is rounded to a nice span; otherwise MajorUnit
			// is taken as a number of days.
			TimeSpan delta = double.IsNaN(_axis.MajorUnit) || _axis.MajorUnit <= 0 ? TimeUtils.NiceTimeSpan(avgTs, fmt) : TimeSpan.FromDays(_axis.MajorUnit);
			if (string.IsNullOrEmpty(fmt))
			{
				fmt = _defFmtTime;
			}
			long delta_ticks = delta.Ticks;
			var x = TimeUtils.RoundTime(min, delta.TotalDays, false);
			if (!double.IsNaN(x))
			{
				min = x;
			}
			var y = TimeUtils.RoundTime(max, delta.TotalDays, true);
			if (!double.IsNaN(y))
			{
				max = y;
			}
			DateTime dt1 = DataUtils.FromOADate(min);
			DateTime dt2 = DataUtils.FromOADate(max);
			// Yearly ticks start at the first 1 January on or after the start, stepping by whole
			// years: a 730-day span steps by 2.
			if (delta.TotalDays >= 365 & (double.IsNaN(_axis.MajorUnit) || _axis.MajorUnit <= 0))
			{
				dt1 = new DateTime(startDate.Year, 1, 1);
				if (dt1 < startDate)
				{
					dt1 = dt1.AddYears(1);
				}
				int years = (int)(delta.TotalDays / 365);
				for (DateTime d = dt1; d <= endDate; d = d.AddYears(years))
				{
					double x1 = DataUtils.ToOADate(d);
					vals.Add(x1);
					lbls.Add(FormatValue(x1));
				}
			}
			else if (delta.TotalDays >= 30 & (double.IsNaN(_axis.MajorUnit) || _axis.MajorUnit <= 0))
			{
				dt1 = new DateTime(startDate.Year, startDate.Month, 1);
				if (dt1 < startDate)
				{
					dt1 = dt1.AddMonths(1);
				}
				// Monthly ticks step by whole 30-day multiples: a 90-day span steps by 3 months.
				int months = (int)(delta.TotalDays / 30);
				for (DateTime d = dt1; d <= endDate; d = d.AddMonths(months))
				{
					double x1 = DataUtils.ToOADate(d);
					vals.Add(x1);
					lbls.Add(FormatValue(x1));
				}
			}
			else
			{
				long delta1 = delta_ticks;
				DateTime dt = dt1;
				// Jumps forward in whole steps to just before the start date, so the loop does not
				// walk through many values that would be discarded.
				long ticks = (startDate - dt).Ticks;
				if (ticks > delta1)
				{
					dt = dt.AddTicks((long)(Math.Floor((double)(ticks / delta1)) * delta1));
				}
				for (; dt <= endDate; dt = dt.AddTicks(delta1))
				{
					if (dt >= startDate)
					{
						double d = DataUtils.ToOADate(dt);
						vals.Add(d);
						lbls.Add(FormatValue(d));
					}
				}
			}
			AddMinMaxLabels(vals, lbls);
		}
		/// <summary>
		/// Generates log-axis positions: for each power of the base between floor(log min) and
		/// ceil(log max), it adds power*(1 + factor*step) while factor*step stays below base-1,
		/// keeping values inside min..max. On labels, step is the base, so base 10 yields 1, 10,
		/// 100...; for minors, a unit above 1 is inverted, so a MinorUnit of 2 on base 10 yields 1,
		/// 1.5, 2 ... 9.5 per decade.
		/// </summary>
		private void CreateLogLabels(double min, double max, double unit, List<double> vals, List<string> lbls, bool isLabels)
		{
			double logBase = _axis.LogBase;
			double logVal = Math.Log(logBase);
			double smin = Math.Floor(Math.Log(min) / logVal);
			double smax = Math.Ceiling(Math.Log(max) / logVal);
			double step = logBase;
			bool autoMajorUnit = true;
			if (unit > 0)
			{
				autoMajorUnit = false;
				step = unit;
			}
			// Estimated number of labels; if more than GetAnnoNumber allows, stepFactor skips
			// factors so the count fits.
			double stepsBetweenMinMax = (smax - smin + 1) * logBase / step;
			if (step > logBase)
				step = logBase;
			if (Math.Truncate(logBase) != logBase)
			{
				autoMajorUnit = false;
				step = logBase;
			}
			int stepFactor = 1;
			if (isLabels)
			{
				double avgNumber = GetAnnoNumber(IsVertical(), false);
				if (stepsBetweenMinMax > avgNumber)
				{
					stepFactor = (int)Math.Floor((stepsBetweenMinMax / avgNumber) + 1);
				}
			}
			else
			{
				if (autoMajorUnit)
				{
					step = 1;
				}
				else
					if (Math.Truncate(logBase) == logBase)
				{
					if (unit > 1)
						step = 1 / unit;
					else step = unit;
				}
			}
			bool isFirst = true;
			for (double order = smin; order <= smax; order++)
			{
				double min1 = Math.Pow(logBase, order);
				int factor = 0;
				while (factor * step < logBase - 1)
				{
					double val = min1 * (1 + factor * step);
					if (val >= min && val <= max)
					{
						if (isFirst)
						{
							isFirst = false;
							vals.Insert(0, val);
							if (lbls != null)
							{
								lbls.Insert(0, FormatValue(val));
							}
						}
						else
						{
							vals.Add(val);
							if (lbls != null)
							{
								lbls.Add(FormatValue(val));
							}
						}
					}
					factor += stepFactor;
				}
			}
			AddMinMaxLabels(vals, lbls);
		}
		/// <summary>
		/// Places minor marks between the major values. The spacing is MajorUnit, or the gap
		/// between the first two generated values after any inserted min/max entries; the minor
		/// unit defaults to half of it. With majors 0, 10, 20, minors fall at 5, 15, 25... inside
		/// the limits, skipping values already in the major list.
		/// </summary>
		private void CreateMinors(IRenderEngine engine, List<double> vals, bool isVert, bool isNear, bool isCategory)
		{
			int added = (addedMinLabel ? 1 : 0) + (addedMaxLabel ? 1 : 0);
			if (vals != null && vals.Count > added)
			{
				double majUnit = _axis.MajorUnit;
				double deltaUnits = 0;
				if (double.IsNaN(majUnit) || majUnit <= 0)
				{
					if (vals.Count > added)
					{
						if (added + 1 < vals.Count)
						{
							deltaUnits = vals[added + 1] - vals[added];
						}
					}

				}
				else
				{
					deltaUnits = majUnit;
				}
				double minUnit = double.IsNaN(_axis.MinorUnit) || _axis.MinorUnit <= 0 ? deltaUnits * 0.5 : _axis.MinorUnit;
				if (minUnit == 0)
				{
					return;
				}
				List<double> minors = new List<double>();
				// Calendar time axes with no minor unit put minors at the midpoints between
				// majors, plus one half-gap before the first and after the last when inside the
				// limits. An integer MinorUnit smaller than MajorUnit generates calendar positions
				// instead.
				if (isTime && _axis.MajorUnit > 0 && _axis.TimeUnit != Chart.TimeUnits.None)
				{
					if (_axis.MinorUnit <= 0 || double.IsNaN(_axis.MinorUnit))
					{
						if (vals.Count < added + 2)
						{
							return;
						}
						double delta = (vals[added + 1] - vals[added]) / 2;

						if (vals[added] - delta > _actualMin)
						{
							minors.Add(vals[added] - delta);
						}
						added++;
						for (; added < vals.Count; added++)
						{
							delta = (vals[added] + vals[added - 1]) / 2;
							minors.Add(delta);

						}
						// The last midpoint is mirrored across the last major value to give the
						// minor after it.
						delta = vals[added - 1] - delta + vals[added - 1];
						if (delta < _actualMax)
						{
							minors.Add(delta);
						}
					}
					else if (_axis.MinorUnit < _axis.MajorUnit && (int)_axis.MinorUnit == _axis.MinorUnit)
					{
						DateTime dt1 = DataUtils.FromOADate(_actualMin);
						DateTime dt2 = DataUtils.FromOADate(_actualMax);
						List<DateTime> dates = new List<DateTime>();
						CreateTimeValues(_axis.TimeUnit, dt1, dt2, _axis.MinorUnit, dates);
						foreach (var dt in dates)
						{
							double v = DataUtils.ToOADate(dt);
							if (!vals.Contains(v))
							{
								minors.Add(v);
							}
						}
					}
					RenderMinors(engine, minors, isVert, isNear);
					return;
				}
				double start = double.NaN;
				if (vals.Count > added)
				{
					start = vals[added];
				}
				else if (double.IsNaN(majUnit))
				{
					start = Math.Floor(_actualMin / minUnit) * minUnit;
				}
				else
				{
					start = Math.Floor(_actualMin / majUnit) * majUnit;
				}
				// Walks down from the first major value and then up, with IndexOf using exact
				// equality to skip majors; both loops share the MAX_MINOR cap.
				for (double d = start; d > _actualMin && minors.Count < MAX_MINOR; d -= minUnit)
				{
					if (vals.IndexOf(d) == -1)
					{
						minors.Add(d);
					}
				}
				for (double d = start + minUnit; d < _actualMax && minors.Count < MAX_MINOR; d += minUnit)
				{
					if (vals.IndexOf(d) == -1)
					{
						minors.Add(d);
					}
					else if (isCategory && !double.IsNaN(majUnit) && d % majUnit != 0)
					{
						minors.Add(d);
					}
				}
				RenderMinors(engine, minors, isVert, isNear);
			}
		}
		/// <summary>
		/// Draws minor ticks with the axis style and minor grid lines across the plot with the
		/// minor grid style; when MinorTickMarks is None, grid lines are still drawn.
		/// </summary>
		private void RenderMinors(IRenderEngine engine, List<double> ticks, bool isVert, bool isNear)
		{
			double tickLength = _axis.TickLength;
			double htfactor = 1.0;
			TickMark tm = _axis.MinorTickMarks;

			bool drawTicks = true;
			if (tm == TickMark.Outside)
			{
				htfactor = 1.0;
			}
			else if (tm == TickMark.Inside)
			{
				htfactor = -1.0;
			}
			else if (tm == TickMark.Cross)
			{
				htfactor = 0.0;
			}
			else
			{
				drawTicks = false;
			}
			double lmargin = 0.5 * (htfactor - 1) * tickLength;
			double uMargin = 0.5 * (1 + htfactor) * tickLength;
			int nrTicks = ticks != null ? ticks.Count : 0;
			bool drawMinorGrid = _axis.MinorGrid;
			_Rect pr = _plotrect;

			#region Styles
			_Style axStyle = ((IStyleProvider)_axis).GetStyle(null);
			_Style mingrStyle = ((IStyleProvider)_axis).GetStyle("MinorGrid");
			#endregion

			for (int i = 0; i < nrTicks; i++)
			{
				if (isVert)
				{
					double r = Convert(ticks[i]);
					if (drawTicks)
					{
						engine.SetStrokePattern(null);
						engine.SetStroke(axStyle.Stroke);
						engine.SetStrokeThickness(axStyle.StrokeThickness);
						if (isNear)
						{
							engine.DrawLine(_axrect.Right - lmargin, r, _axrect.Right - uMargin, r);
						}
						else
						{
							engine.DrawLine(_axrect.Left + lmargin, r, _axrect.Left + uMargin, r);
						}
					}

					if (drawMinorGrid)
					{
						engine.SetStroke(mingrStyle.Stroke);
						engine.SetStrokeThickness(mingrStyle.StrokeThickness);
						engine.SetStrokePattern(mingrStyle.StrokePattern);
						engine.DrawLine(pr.Left, r, pr.Right, r);
					}
				}
				else
				{
					double xx = Convert(ticks[i]);
					if (drawTicks)
					{
						engine.SetStrokePattern(null);
						engine.SetStroke(axStyle.Stroke);
						engine.SetStrokeThickness(axStyle.StrokeThickness);
						if (isNear)
						{
							engine.DrawLine(xx, _axrect.Top + lmargin, xx, _axrect.Top + uMargin);
						}
						else
						{
							engine.DrawLine(xx, _axrect.Bottom - lmargin, xx, _axrect.Bottom - uMargin);
						}
					}
					if (drawMinorGrid)
					{
						engine.SetStroke(mingrStyle.Stroke);
						engine.SetStrokeThickness(mingrStyle.StrokeThickness);
						engine.SetStrokePattern(mingrStyle.StrokePattern);
						engine.DrawLine(xx, pr.Top, xx, pr.Bottom);
					}
				}
			}
		}
		#endregion

		#region Text Overlap
		/// <summary>
		/// Draws one label, trimming or wrapping it to _wlbl when that mode is on and the width is
		/// positive, and under Auto letting TestIntersection refuse overlapping text. A drawn
		/// label's box is widened by 2 pixels on each side and added to _rects, so later labels
		/// keep a gap; the result says whether anything was drawn.
		/// </summary>
		private bool RenderLabel(IRenderEngine engine, double val, string text, _Point pos, int ha, int va)
		{
			bool render = false;
			if (!string.IsNullOrEmpty(text))
			{
				_Rect lbr;
				if (_axis.OverlappingLabels == OverlappingLabels.Trim && _wlbl > 0)
				{
					text = RenderUtils.Compact(engine, text, _wlbl, EllipsisFormat.End);
					lbr = RenderUtils.RenderText(engine, text, pos, ha, va, null, null);
				}
				else if (_axis.OverlappingLabels == OverlappingLabels.WordWrap && _wlbl > 0)
				{
					text = RenderUtils.Wrap(engine, text, _wlbl, 0);
					lbr = RenderUtils.RenderText(engine, text, pos, ha, va, null, null);
				}
				else
				{
					lbr = _axis.OverlappingLabels == OverlappingLabels.Auto ? RenderUtils.RenderText(engine, text, pos, ha, va, null, null, TestIntersection) :
						RenderUtils.RenderText(engine, text, pos, ha, va, null, null);
				}

				if (lbr.Width > 0)
				{
					lbr.Left -= 2;
					lbr.Width += 4;
					_rects.Add(lbr);
					render = true;
				}
			}
			return render;
		}
		/// <summary>
		/// True when the rectangle touches none of the labels drawn so far in this pass.
		/// </summary>
		private bool TestIntersection(_Rect rect)
		{
			for (int i = _rects.Count, k = 0; k < i; k++)
			{
				if (_rects[k].Intersect(rect))
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Estimates where category labels fall along a width w and reports overlap when two
		/// in-range labels in a row are closer than the current label's width plus 12. With w 600,
		/// range 0..9 and labels 60 wide, the spacing of 66.7 is below 72, so it returns true.
		/// </summary>
		private bool IsOverlapped(IRenderEngine engine, double w)
		{
			List<string> lbls = _lbls;
			if (lbls != null && lbls.Count > 0)
			{
				int n = lbls.Count;
				List<double> labelValues = _values != null && _values.Count == n ? _values : null;
				double usedWImp = 0;
				for (int i = 0; i < n; i++)
				{
					double xVal = labelValues != null ? labelValues[i] : i;
					if (xVal >= _actualMin && xVal <= _actualMax)
					{
						var degree = (xVal - _actualMin) / (_actualMax - _actualMin);
						double impulsePos = w * degree;
						_Size ss = engine.MeasureString(lbls[i]);
						if (i > 0 && Math.Abs(impulsePos - usedWImp) < (ss.Width + 12))
						{
							return true;
						}
						usedWImp = impulsePos;
					}
				}
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Uses MajorUnit if positive, else the histogram bin width on its category axis, else a
		/// nice step for the range. For 0..100 with room for 10 labels, avgStep is 10 and
		/// NicePrecision gives -1, so NiceNumber(20, 1) gives 20, which is kept because it is not
		/// below 10.
		/// </summary>
		private double CalcMajorUnit()
		{
			double step = _axis.MajorUnit;
			if (double.IsNaN(step) || step <= 0)
			{
				IHistogramSeries his = _axis.AxisType == AxisType.X ^ _axis.Chart.IsRotated() ? HistogramSeries() : null;
				if (his != null)
				{
					step = his.BinWidth;
				}
				else
				{
					double dmin = ActualMax - ActualMin;
					double nicePrecision = NicePrecision(dmin);
					double avgStep = dmin / GetAnnoNumber(_axis.AxisType == AxisType.Y, true);
					step = NiceNumber(2 * avgStep, -nicePrecision, true);
					if (step < avgStep)
					{
						step = NiceNumber(avgStep, -nicePrecision + 1, false);
					}
					if (step < avgStep)
					{
						step = NiceTickNumber(avgStep);
					}
				}
			}
			return step;
		}

		/// <summary>
		/// Returns the first histogram series on the chart, or null when none exists or it does not
		/// implement IHistogramSeries.
		/// </summary>
		private IHistogramSeries HistogramSeries()
		{
			var series = _axis.Chart.Series.FirstOrDefault(s => RenderUtils.IsHistogram(s.ChartType));
			if (series != null)
			{
				return series as IHistogramSeries;
			}
			return null;
		}
		/// <summary>
		/// Rounds |x| up to 1, 2 or 5 times a power of ten: 37 becomes 50 and 0.013 becomes 0.02; 0
		/// stays 0.
		/// </summary>
		private double NiceTickNumber(double x)
		{
			if (x == 0.0)
			{
				return x;
			}
			if (x < 0)
			{
				x = -x;
			}
			double pwr = Math.Floor(Math.Log10(x));
			double d = x / Math.Pow(10, pwr);
			double nx = 10;
			if (d <= 1.0)
			{
				nx = 1.0;
			}
			else if (d <= 2.0)
			{
				nx = 2.0;
			}
			else if (d <= 5.0)
			{
				nx = 5.0;
			}
			return nx * Math.Pow(10, pwr);
		}
		/// <summary>
		/// How many labels of the last measured size fit along the axis, at least 1 and at most 10
		/// when limited; before anything is measured it returns 10. A height of 300 with 14-pixel
		/// labels gives 21, limited to 10.
		/// </summary>
		private double GetAnnoNumber(bool isVert, bool limit = true)
		{
			double aw = isVert ? _annoSize.Height : _annoSize.Width;
			double spaceForLabels = isVert ? _axrect.Height : _axrect.Width;
			if (aw > 0 && spaceForLabels > 0)
			{
				double n = Math.Floor(spaceForLabels / aw);
				if (n <= 0)
				{
					n = 1;
				}
				if (!limit)
				{
					return n;
				}
				return Math.Min(n, 10);
			}
			return 10;
		}
		/// <summary>
		/// Derives a decimal exponent from the range's magnitude, used as rounding digits or as a
		/// step exponent. For 100 it gives -1, for 5000 it gives 3, and for 0.05 it gives 3;
		/// non-positive or NaN ranges give 0.
		/// </summary>
		private double NicePrecision(double range)
		{
			if (range <= 0 || double.IsNaN(range))
			{
				return 0;
			}
			double x = Math.Log10(range);
			double pwr;
			if (x >= 0)
			{
				pwr = Math.Floor(x);
			}
			else
			{
				pwr = Math.Ceiling(x);
			}
			if (range / Math.Pow(10, pwr) < 3)
			{
				pwr = -pwr + 1;
				if (range / Math.Pow(10, pwr) < 3)
				{
					pwr++;
				}
			}
			return pwr;
		}
		/// <summary>
		/// Scales x by 10^exp and snaps it to 1, 2, 4, 5 or 10 at thresholds 1.5, 3, 4.5 and 7 when
		/// rounding, or rounds it up to 1, 2, 5 or 10 otherwise.
		/// </summary>
		private double NiceNumber(double x, double exp, bool round)
		{
			if (x == 0)
			{
				return x;
			}
			if (x < 0)
			{
				x = -x;
			}
			double d = x / Math.Pow(10, exp);
			double nx = 10;
			if (round)
			{
				if (d < 1.5)
				{
					nx = 1;
				}
				else if (d < 3)
				{
					nx = 2;
				}
				else if (d < 4.5)
				{
					nx = 4;
				}
				else if (d < 7)
				{
					nx = 5;
				}
			}
			else
			{
				if (d <= 1.0)
				{
					nx = 1.0;
				}
				else if (d <= 2.0)
				{
					nx = 2.0;
				}
				else if (d <= 5.0)
				{
					nx = 5.0;
				}
			}
			return nx * Math.Pow(10, exp);
		}
		private bool IsPolar()
		{
			return _axis.AxisType == AxisType.X && _axis.Chart is IRadarChart && ((IRadarChart)(_axis.Chart)).IsPolar;
		}
		/// <summary>
		/// Convert picks this up at the next Layout through UpdateConvert, while ConvertBack uses
		/// it at once.
		/// </summary>
		internal void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
		{
			_customConvert = convert;
			_customConvertBack = convertBack;
		}
		/// <summary>
		/// Category labels without values report their indices as values.
		/// </summary>
		internal List<double> GetValues()
		{
			if (_values.Count == 0 && _lbls.Count > 0)
			{
				List<double> values = new List<double>();
				for (int i = 0; i < _lbls.Count; i++)
				{
					values.Add(i);
				}
				return values;
			}
			return _values;
		}

		/// <summary>
		/// Gives the custom converter the axis's pixel edges (Left and Right for X, Top and Height
		/// for Y) and, on reversed axes, mirrors the result inside the rectangle.
		/// </summary>
		private double CustomConvertWrapper(double val)
		{
			if (_axis.AxisType == AxisType.X)
			{
				if (_axis.Reversed)
				{
					return _axrect.Right - (_customConvert(val, _axrect.Left, _axrect.Right) - _axrect.Left);
				}
				else
				{
					return _customConvert(val, _axrect.Left, _axrect.Right);
				}
			}
			else
			{
				if (_axis.Reversed)
				{
					return _axrect.Bottom - (_customConvert(val, _axrect.Top, _axrect.Height) - _axrect.Top);
				}
				else
				{
					return _customConvert(val, _axrect.Top, _axrect.Height);
				}
			}
		}

		/// <summary>
		/// Builds labels from an items source. A two-part binding "key,label" takes numeric or date
		/// keys (dates as OLE dates) with string labels, keeping the first label for a repeated
		/// key. A string list, or no binding, numbers items 0, 1, 2 with ToString. The cache is
		/// rebuilt only when the source or binding reference changes, and an empty result returns
		/// null.
		/// </summary>
		private Dictionary<double, string> GetCustomLabels(IEnumerable itemsSource, string binding)
		{
			if (_itemsSource != itemsSource || _binding != binding)
			{
				_binding = binding;
				_itemsSource = itemsSource;
				_labels = null;
				var source = itemsSource;
				if (source != null)
				{
					var bind = binding;
					bool isStringList = source is IList<string>;
					if (!string.IsNullOrEmpty(bind) && !isStringList)
					{
						var bindings = bind.Split(',');
						if (bindings.Length >= 2)
						{
							if (_labels == null)
							{
								_labels = new Dictionary<double, string>();
							}
							var bindingX = bindings[0];
							var bindingLabel = bindings[1];
							foreach (var o in source)
							{
								object ovalx = DataUtils.GetValue(o, bindingX);
								if (ovalx is DateTime)
								{
									ovalx = DataUtils.ToOADate((DateTime)ovalx);
								}
								if (ovalx is double || ovalx is float || ovalx is int || ovalx is long || ovalx is short)
								{
									var ovaly = DataUtils.GetValue(o, bindingLabel) as string;
									if (ovaly != null)
									{
										double x = System.Convert.ToDouble(ovalx);
										if (!_labels.ContainsKey(x))
										{
											_labels.Add(x, ovaly);
										}
									}
								}
							}
						}
					}
					else
					{
						if (_labels == null)
						{
							_labels = new Dictionary<double, string>();
						}
						var x = 0;
						foreach (var o in source)
						{
							_labels.Add(x++, o.ToString());
						}
					}
				}
			}
			if (_labels != null && _labels.Count > 0)
			{
				return _labels;
			}
			return null;
		}

		/// <summary>
		/// Labels set here take precedence over ones built from the axis items source.
		/// </summary>
		public Dictionary<double, string> CustomLabels
		{
			get
			{
				if (_customLabels != null)
				{
					return _customLabels;
				}
				return GetCustomLabels(_axis.ItemsSource, _axis.Binding);
			}
			set
			{
				_customLabels = value;
			}
		}

		/// <summary>
		/// Returns the group level index whose button contains the point, or -1 when no button
		/// does.
		/// </summary>
		internal int HitTest(double x, double y)
		{
			if (_hitRects != null || _hitRects.Count > 0)
			{
				for (int i = 0; i < _hitRects.Count; i++)
				{
					if (_hitRects[i].HasValue)
					{
						if (_hitRects[i].Value.Contains(x, y))
							return i;
					}
				}
			}
			return -1;
		}
	}
}
