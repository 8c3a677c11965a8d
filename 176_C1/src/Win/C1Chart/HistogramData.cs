/*
 * Bins raw values into histogram intervals, given either explicit bounds (manual) or a start, an
 * increment and a count (auto). Values below or above the covered range are tallied separately,
 * and counts can be scaled to a reference width. The getters build the counts on first request and
 * cache them in _intervalCounts; in auto mode that same build also creates the bounds and the
 * outside counts. The static CreateHistogramData overloads run one build and return counts, bounds
 * and outside counts together. DrawNormal is independent of the data and draws a bell curve into a
 * rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Chart
{
	internal class HistogramData
	{
		/// <summary>
		/// _none is the enum's zero value, which only the private constructor leaves in place; with
		/// it, the getters return the stored fields without building anything.
		/// </summary>
		private enum IntervalType
		{
			_none,
			_auto,
			_manual
		}

		private readonly double[] _rawData;
		private double[] _intervalBounds = null;
		private double _start;
		private double _inc;
		private int _intervalCount;
		/// <summary>
		/// Per-interval counts; null means not built yet, or that building found no data.
		/// </summary>
		private double[] _intervalCounts = null;
		/// <summary>
		/// Two entries: index 0 counts values below the first bound, and index 1 counts values at
		/// or above the last bound.
		/// </summary>
		private double[] _outsideCounts = null;
		/// <summary>
		/// Sentinels: MaxValue and MinValue mean the minimum and maximum have not been computed
		/// yet.
		/// </summary>
		private double _minCount = double.MaxValue;
		private double _maxCount = double.MinValue;
		private IntervalType _itype;
		/// <summary>
		/// Reference width for normalization; a value of zero or less keeps raw counts.
		/// </summary>
		private double _normalizationIntervalWidth = 1;

		private HistogramData() { }

		internal HistogramData(double[] rawData, double[] intervalBounds, double normalizationIntervalWidth)
		{
			_rawData = rawData;
			prepBounds(intervalBounds);
			_normalizationIntervalWidth = normalizationIntervalWidth;
			_itype = IntervalType._manual;
		}
		/// <summary>
		/// Auto mode stores only the start, increment and count; the bounds are generated when the
		/// counts are first built.
		/// </summary>
		internal HistogramData(double[] rawData, double start, double inc, int n, double normalizationIntervalWidth)
		{
			_rawData = rawData;
			_start = start;
			_inc = inc;
			_intervalCount = n;
			_itype = IntervalType._auto;
			_normalizationIntervalWidth = normalizationIntervalWidth;
		}

		public static double[][] CreateHistogramData(double[] RawData, double[] IntervalBounds, double NormalizationIntervalWidth)
		{
			HistogramData hd = new HistogramData(RawData, IntervalBounds, NormalizationIntervalWidth);
			// Result layout: index 0 holds the counts, index 1 the bounds and index 2 the outside
			// counts, all from one build shared through the instance's cached fields.
			double[][] hdo = new double[3][];
			hdo[0] = hd.GetIntervalCounts();
			hdo[1] = hd.GetIntervalBounds();
			hdo[2] = hd.GetOutsideCounts();
			return hdo;
		}

		public static double[][] CreateHistogramData(double[] RawData, double Start, double Inc, int N, double NormalizationIntervalWidth)
		{
			HistogramData hd = new HistogramData(RawData, Start, Inc, N, NormalizationIntervalWidth);
			double[][] hdo = new double[3][];
			hdo[0] = hd.GetIntervalCounts();
			hdo[1] = hd.GetIntervalBounds();
			hdo[2] = hd.GetOutsideCounts();
			return hdo;
		}

		internal void Reset()
		{
			// Forces the next request to rebuild the counts and the min/max to be rescanned;
			// bounds and outside counts stay until a rebuild replaces them.
			_intervalCounts = null;
			_minCount = double.MaxValue;
			_maxCount = double.MinValue;
		}

		private void prepBounds(double[] rawBounds)
		{
			if (rawBounds == null)
			{
				_intervalBounds = null;
				return;
			}
			// Works on a sorted copy so the caller's array keeps its order, then drops duplicates
			// in place, with k marking the last kept value. For example, {3, 1, 3, 2} sorts to {1,
			// 2, 3, 3}, keeps 1, 2, 3 with k = 2, and is trimmed to {1, 2, 3}.
			double[] cleared = (double[])rawBounds.Clone();
			Array.Sort(cleared);
			int j, k;
			for (j = 1, k = 0; j < cleared.Length; j++)
			{
				if (cleared[j] > cleared[k])
				{
					if (++k != j)
					{
						cleared[k] = cleared[j];
					}
				}
			}
			if (k != cleared.Length - 1)
			{
				_intervalBounds = new double[k + 1];
				Array.Copy(cleared, 0, _intervalBounds, 0, k + 1);
			}
			else
			{
				_intervalBounds = cleared;
			}
		}

		internal double[] GetIntervalBounds()
		{
			// In auto mode the bounds exist only after buildUniformIntervals runs, so asking for
			// them triggers the build.
			if (_itype == IntervalType._auto)
			{
				if (_intervalCounts == null)
				{
					_intervalCounts = buildUniformIntervals();
				}
			}
			return _intervalBounds;
		}

		internal double[] GetIntervalCounts()
		{
			if (_itype == IntervalType._auto)
			{
				if (_intervalCounts == null)
				{
					_intervalCounts = buildUniformIntervals();
				}
			}
			else if (_itype == IntervalType._manual)
			{
				if (_intervalCounts == null)
				{
					_intervalCounts = buildManualIntervals();
				}
			}
			return _intervalCounts;
		}

		internal double GetMinBound()
		{
			// With no bounds, the opposite sentinels come back: MaxValue for the minimum and
			// MinValue for the maximum.
			double[] ib = GetIntervalBounds();
			if (ib != null)
				return ib[0];
			else
				return double.MaxValue;
		}

		internal double GetMaxBound()
		{
			double[] ib = GetIntervalBounds();
			if (ib != null)
				return ib[ib.Length - 1];
			else
				return double.MinValue;
		}

		internal double GetMinCount()
		{
			// Computed once and cached. If the counts are null the sentinel stays, so the scan is
			// retried on later calls.
			if (_minCount == double.MaxValue)
			{
				double[] ic = GetIntervalCounts();
				if (ic != null)
				{
					foreach (double d in ic)
					{
						if (d < _minCount)
							_minCount = d;
					}
				}
			}
			return _minCount;
		}

		internal double GetMaxCount()
		{
			if (_maxCount == double.MinValue)
			{
				double[] ic = GetIntervalCounts();
				if (ic != null)
				{
					foreach (double d in ic)
					{
						if (d > _maxCount)
							_maxCount = d;
					}
				}
			}
			return _maxCount;
		}

		internal double[] GetOutsideCounts()
		{
			if (_itype == IntervalType._auto)
			{
				if (_intervalCounts == null)
				{
					_intervalCounts = buildUniformIntervals();
				}
			}
			else if (_itype == IntervalType._manual)
			{
				if (_intervalCounts == null)
				{
					_intervalCounts = buildManualIntervals();
				}
			}
			return _outsideCounts;
		}

		private double[] buildManualIntervals()
		{
			if (_intervalBounds == null || _rawData == null || _rawData.Length < 1)
				return null;
			// n sorted bounds give n - 1 intervals; a single bound gives none, and every value
			// then lands in the outside counts.
			_intervalCount = _intervalBounds.Length - 1;
			double[] ic = new double[_intervalCount];
			_outsideCounts = new double[2];
			int i;
			int len = _rawData.Length;
			for (i = 0; i < _intervalCount; i++)
				ic[i] = 0;
			double val;
			for (int c = 0; c < len; c++)
			{
				val = _rawData[c];
				// Intervals are half-open: a value equal to the last bound counts as outside
				// above, and one equal to an inner bound goes to the interval starting there.
				if (val < _intervalBounds[0])
					_outsideCounts[0]++;
				else if (val >= _intervalBounds[_intervalCount])
					_outsideCounts[1]++;
				else
				{
					// Binary search keeping bounds[a] <= val < bounds[b]. For example, with bounds
					// {0, 10, 20, 30} and val 25, a and b narrow from 0 and 3 to 2 and 3, so
					// interval 2 gets the count.
					int a = 0;
					int b = _intervalCount;
					i = _intervalCount / 2;
					while ((b - a) > 1)
					{
						if (val < _intervalBounds[i])
							b = i;
						else
							a = i;
						i = (a + b) / 2;
					}
					if (val >= _intervalBounds[a])
						i = a;
					else
						i = b;
					ic[i]++;
				}
			}
			// Scales each count by nw divided by its width, so intervals of different widths
			// compare as counts per nw units. For example, 6 values in an interval of width 2 with
			// nw 1 become 3.
			if (_normalizationIntervalWidth > 0)
			{
				double nw = _normalizationIntervalWidth;
				double thisw;
				for (i = 0; i < _intervalCount; i++)
				{
					thisw = _intervalBounds[i + 1] - _intervalBounds[i];
					if (nw != thisw)
					{
						ic[i] = ic[i] * nw / thisw;
					}
				}
			}
			return ic;
		}

		private double[] buildUniformIntervals()
		{
			// Nothing is built for a negative count or empty data, and the bounds and outside
			// counts stay as they were.
			if (_intervalCount < 0 || _rawData == null || _rawData.Length < 1)
			{
				return null;
			}
			double[] ic = new double[_intervalCount];
			double w = _inc;
			// A negative increment runs downward from start: start is moved to the low end and the
			// width made positive. For example, start 10, inc -2 and n 3 give bounds {4, 6, 8,
			// 10}.
			if (w < 0)
			{
				_start = _start + _intervalCount * w;
				w = -w;
			}
			_outsideCounts = new double[2];
			_intervalBounds = new double[_intervalCount + 1];
			_intervalBounds[0] = _start;
			int i;
			for (i = 1; i <= _intervalCount; i++)
			{
				ic[i - 1] = 0;
				// Bounds are accumulated by repeated addition, so they can differ by rounding from
				// start + i * w.
				_intervalBounds[i] = _intervalBounds[i - 1] + w;
			}
			int len = _rawData.Length;
			for (int c = 0; c < len; c++)
			{
				// The quotient picks a candidate interval, and the comparisons below check it
				// against the stored bounds, moving the value by one interval when rounding puts
				// it on the wrong side of a bound. For example, with start 0 and inc 0.1, the
				// value 0.3 gives a quotient just under 3 while the summed bound lies just above
				// 0.3, so the value stays in interval 2.
				double a = (_rawData[c] - _start) / w;
				if (a < 0)
				{
					if (_rawData[c] >= _intervalBounds[0])
						ic[0]++;
					else
					{
						_outsideCounts[0]++;
					}
				}
				else
				{
					if (a >= _intervalCount)
					{
						if (_rawData[c] < _intervalBounds[_intervalCount])
							ic[_intervalCount - 1]++;
						else
						{
							_outsideCounts[1]++;
						}
					}
					else
					{
						i = (int)a;
						if (_rawData[c] < _intervalBounds[i])
						{
							if (i == 0)
								_outsideCounts[0]++;
							else
								ic[i - 1]++;
						}
						else
						{
							if (_rawData[c] >= _intervalBounds[i + 1])
							{
								if (i == _intervalCount || _rawData[c] >= _intervalBounds[_intervalCount])
								{
									_outsideCounts[1]++;
								}
								else
								{
									ic[i + 1]++;
								}
							}
							else
							{
								ic[i]++;
							}
						}
					}
				}
			}
			if (_normalizationIntervalWidth > 0)
			{
				// Same normalization as buildManualIntervals, using the actual width between the
				// stored bounds.
				double nw = _normalizationIntervalWidth;
				double thisw;
				for (i = 0; i < _intervalCount; i++)
				{
					thisw = _intervalBounds[i + 1] - _intervalBounds[i];
					if (nw != thisw)
					{
						ic[i] = ic[i] * nw / thisw;
					}
				}
			}
			return ic;
		}

		/// <summary>
		/// Draws a bell curve inside r: bit 0 of orient makes the baseline run vertically, and bit
		/// 1 flips the curve to the opposite side. Nothing is drawn when both pen and brush are
		/// null.
		/// </summary>
		public static void DrawNormal(Pen pen, Brush brush, Graphics g, Rectangle r, bool antialias, int orient)
		{
			if (pen == null && brush == null)
				return;
			bool isVertical = ((orient & 1) != 0);
			bool flip = ((orient & 2) != 0);
			Point[] points = null;
			int length = 0;
			int bottom = 0;
			int uc = 0;
			int vc = 0;
			// y = norm * exp(-x^2 / 2) peaks at norm when x is 0; since 2.5 / sqrt(2π) is about
			// 0.997, the peak nearly spans the rectangle's cross dimension.
			double norm = 2.5 / Math.Sqrt(2 * Math.PI);
			if (isVertical)
			{
				norm *= r.Width;
				length = r.Height;
				vc = flip ? r.Right : r.Left;
				uc = r.Top;
				bottom = uc + length;
				points = new Point[length];
				// Both end points sit on the baseline, so the filled polygon closes along the
				// base.
				points[0] = new Point(vc, uc);
				points[length - 1] = new Point(vc, --bottom);
			}
			else
			{
				norm *= r.Height;
				length = r.Width;
				vc = flip ? r.Top : r.Bottom;
				uc = r.Left;
				bottom = uc + length;
				points = new Point[length];
				points[0] = new Point(uc, vc);
				points[length - 1] = new Point(--bottom, vc);
			}

			// x sweeps from -4 to 4 over the rectangle's length.
			double scale = 8.0 / length;
			double x = -4.0;
			double y;
			int vt = 0;
			// Points are filled from both ends toward the middle with the same y, relying on the
			// curve's symmetry; the loop stops when the two ends meet.
			for (int i = 1, j = length - 2; bottom > uc; i++, j--)
			{
				x += scale;
				y = norm * Math.Exp(-0.5 * x * x);
				if (flip)
					y = -y;
				if (isVertical)
				{
					vt = vc + (int)y;
					points[i] = new Point(vt, ++uc);
					points[j] = new Point(vt, --bottom);
				}
				else
				{
					// Screen y grows downward, so subtracting y raises the curve above a bottom
					// baseline; flip negates y and moves the baseline to the top.
					vt = vc - (int)y;
					points[i] = new Point(++uc, vt);
					points[j] = new Point(--bottom, vt);
				}
			}

			// Smoothing switches to anti-alias only for this drawing, and the previous mode is
			// restored afterward.
			SmoothingMode old = g.SmoothingMode;
			if (antialias && !old.Equals(SmoothingMode.AntiAlias))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
			}
			if (brush != null)
				g.FillPolygon(brush, points);
			// DrawLines does not close the shape, so the pen outlines the curve without stroking
			// the baseline.
			if (pen != null)
				g.DrawLines(pen, points);
			if (!g.SmoothingMode.Equals(old))
			{
				g.SmoothingMode = old;
			}

		}

	}
}
