/*
 * Builds and draws a point-and-figure chart from the first chart series. AdjustLimits must run
 * before PlotSeries. It reloads the options, computes the box size, groups prices into X and O
 * columns stored in _pfdata, returns the data rectangle and sets year labels on the x axis.
 * PlotSeries then draws a box grid and the columns from that cached state, registering one hit
 * rectangle per box. When the square-grid option is on, AdjustLayout resizes the axes so a
 * column's width matches a box's height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
	internal class PointAndFigurePlotter : BasePlotter
	{
		private double _boxSize = 1.0;
		private DataFields _fields;
		private double _reversal = 3.0;
		private PointAndFigureScaling _scaling;
		private int _period = 20;
		private double _actualBoxSize;
		private bool _squareGrid;
		
        // data
        private List<PFItem> _pfdata = new List<PFItem>();
        /// <summary>
        /// Keyed by column index, since column i is centred on x = i. It is handed to the x axis as
        /// its custom labels.
        /// </summary>
        private Dictionary<double, string> _xlbls = new Dictionary<double, string>();
        
		public PointAndFigurePlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        {
		}

		/// <summary>
		/// Resets the option-backed fields; Init reads them from the options again on the next
		/// AdjustLimits.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			_boxSize = 1.0;
			_fields = DataFields.Close;
			_reversal = 3.0;
			_scaling = PointAndFigureScaling.Traditional;
		}

        private void Unload()
        {

        }

		private void Init()
		{
			_boxSize = GetOption("BoxSize", 1.0);
            _reversal = GetOption("ReversalAmount", 3.0);
            _period = GetOption("PointAndFigurePeriod", 14);
            _fields = GetOption("DataFields", DataFields.Close);
            // Any field choice other than Close or HighLow falls back to Close.
            if (_fields != DataFields.Close && _fields != DataFields.HighLow)
			{
				_fields = DataFields.Close;
			}
			_scaling = GetOption("PointAndFigureScaling", PointAndFigureScaling.Traditional);
            _squareGrid = GetOption("PointAndFigureSquareGrid", false);
            _xlbls.Clear();
        }

		public override _Rect AdjustLimits(_Rect rect)
		{	
			Init();
			if (HitTester != null)
			{
				HitTester.Clear();
			}
			rect = new _Rect();
			if (Chart.Series.Count > 0)
			{
				var series = Chart.Series[0];
				var reversal = _reversal;
				var highs = series.GetValues(0);
				var lows = series.GetValues(2);
				var opens = series.GetValues(3);
				var cls = series.GetValues(4);
				var xs = series.GetValues(1);
				if (highs != null && highs.Length != 0)
				{
					// The box size comes from the real highs and lows, even when the columns are
					// later built from closes.
					var boxsize = _actualBoxSize = CalcBoxSize(highs, lows);
					// In Close mode, one array serves as both highs and lows: the closes, or the
					// opens when closes are missing. If both are missing, the real highs and lows
					// are kept.
					if (_fields == DataFields.Close)
					{
						if (cls != null)
						{
							highs = cls;
						}
						else if (opens != null)
						{
							highs = opens;
						}
						lows = highs;
					}
					_pfdata = CalcPFHiLo2(highs, lows, xs, boxsize, reversal);
					if (_pfdata != null && _pfdata.Count > 0)
					{
						double max = _pfdata.Max((PFItem item) => item.Max);
						double min = _pfdata.Min((PFItem item) => item.Min);
						// The rectangle spans columns -0.5 to Count-0.5, and prices from half a
						// box below the lowest box. For example, min 10, max 15 and box 1 give y
						// from 9.5 with height 6.
						rect = new _Rect(-0.5, min - 0.5 * boxsize, _pfdata.Count, max - min + boxsize);

						for (int i = 1; i < _pfdata.Count; i++)
						{
							var t1 = _pfdata[i - 1];
							var t2 = _pfdata[i];
							// A label marks the first column whose date falls in a new year. It
							// shows the year modulo 100, without a leading zero.
							if (t2.Date.HasValue && t1.Date.HasValue && t2.Date.Value.Year != t1.Date.Value.Year)
							{
								_xlbls.Add(i, (t2.Date.Value.Year % 100).ToString());                    
							}
						}
					}
				}
			}
            if (_xlbls.Count == 0)
            {	
				// added default label to avoid empty axis labels.
				_xlbls.Add(0.0d, "");
            }
            Chart.AxisX.CustomLabels = _xlbls;
            return rect;
		}

		public override void PlotSeries(IRenderEngine engine, ISeries series)
		{			
			// draw grid	
			if(_pfdata != null && _pfdata.Count > 0)
			{
				var boxSize = this._actualBoxSize;
				RenderGrid(engine, boxSize);
                RenderData(engine, _pfdata, boxSize);
            }
		}

        public override void AdjustLayout()
        {
            if (_squareGrid)
            {
                // check two axes
                var ratio = Math.Abs((_chart.AxisX.Convert(1.0) - _chart.AxisX.Convert(0.0)) / (_chart.AxisY.Convert(this._actualBoxSize) - _chart.AxisY.Convert(0.0)));
                if (ratio > 1.0)
                {
                    var r = _chart.AxisX.Rect;
                    // Columns are wider than boxes are tall here, so narrowing the x axis by the
                    // ratio makes the two equal.
                    r.Width = r.Width / ratio;
                    _chart.AxisX.Layout(r, _chart.GetPlotRect());
                }
                else if (ratio < 1.0)
                {
                    // When boxes are taller than columns are wide, both axes are laid out again
                    // from rects derived from the y axis height times the ratio.
                    var r = _chart.GetPlotRect();
                    var nr1 = _chart.AxisY.Rect;                    
                    nr1.Height = nr1.Width;
                    nr1.Width = _chart.AxisY.Rect.Height * ratio;
                    var nr2 = _chart.AxisX.Rect;
                    nr2.Top -= _chart.AxisY.Rect.Height - nr1.Width;
                    _chart.AxisX.Layout(nr2, r);
                    _chart.AxisY.Layout(nr1, r);
                }
            }
        }

		private double CalcBoxSize(double[] highs, double[] lows)
		{
            double max = highs.Max();
            double min = lows.Min();
            var boxSize = _boxSize;
			var dist = max - min;
			// Traditional scaling picks a fixed box from the range (highest high minus lowest
			// low): a range of 12 gives 0.5, and a range of 150 gives 2. Dynamic scaling uses the
			// last average true range value over _period, computed with closes or, failing those,
			// opens. The BoxSize option survives only for other scaling values or when the ATR
			// result is empty.
			switch (_scaling)
			{
				case PointAndFigureScaling.Traditional:
					if (dist < 0.25)
					{
						boxSize = 0.0625;
					}
					else if ((dist >= 0.25) && (dist < 1))
					{
						boxSize = 0.125;
					}
					else if ((dist >= 1) && (dist < 5))
					{
						boxSize = 0.25;
					}
					else if ((dist >= 5) && (dist < 20))
					{
						boxSize = 0.5;
					}
					else if ((dist >= 20) && (dist < 100))
					{
						boxSize = 1;
					}
					else if ((dist >= 100) && (dist < 200))
					{
						boxSize = 2;
					}
					else if ((dist >= 200) && (dist < 500))
					{
						boxSize = 4;
					}
					else if ((dist >= 500) && (dist < 1000))
					{
						boxSize = 5;
					}
					else if ((dist >= 1000) && (dist < 25000))
					{
						boxSize = 50;
					}
					else if (dist >= 25000)
					{
						boxSize = 500;
					};
					break;

				case PointAndFigureScaling.Dynamic:
                    var firstSerie = Chart.Series[0];
                    var vals2 = firstSerie.GetValues(4);
                    if (vals2 == null) vals2 = firstSerie.GetValues(3);
                    var atr = MathUtils.AvgTrueRng(highs, lows, vals2, _period);
                    if (atr.Length > 0)
					{
						boxSize = atr[atr.Length - 1];
					}
					break;
			}
			return boxSize;
		}

		private List<PFItem> CalcPFHiLo2(double[] highs, double[] lows, double[] xs, double boxSize, double reversal)
		{
			var list = new List<PFItem>();
			// Each bar either extends the last column, starts a reversal column, or changes
			// nothing. Extension is tested first, so a bar that could do both extends.
			for (int n = highs.Length, i = 0; i < n; i++)
			{
				var high = highs[i];
				var low = lows[i];
				DateTime? v = null;
				if (xs != null)
				{
                    v = DataUtils.FromOADate(xs[i]);
				}
				if (list.Count == 0)
				{
					// The first column is marked falling and spans the first bar's own low and
					// high.
					list.Add(new PFItem
					{
						Min = RoundDown(low, boxSize),
						Max = RoundDown(high, boxSize),
						Rise = false,
                        Date = v
                    });
				}
				else
				{
					var item = list[list.Count - 1];
					if (item.Rise)
					{
						var max1 = item.Max + boxSize;
						var max2 = item.Max - reversal * boxSize;
						// A rising column grows when the high reaches at least one box above its
						// top. It reverses when the low falls reversal boxes below the top, and
						// the new O column starts one box below that top.
						if (RoundUp(high, boxSize) >= max1)
						{
							item.Max = RoundUp(high, boxSize);
						}
						else if (low <= max2)
						{
							list.Add(new PFItem
							{
								Min = RoundDown(low, boxSize),
								Max = item.Max - boxSize,
								Rise = false,
                                Date = v
                            });
						}
					}
					else
					{
						var min1 = item.Min - boxSize;
						var min2 = item.Min + reversal * boxSize;
						// This mirrors the rising case. For example, with Min 10, box 1 and
						// reversal 3, a low of 8.6 gives RoundDown 9, so Min becomes 9. A
						// following high of 12.2 with a low of 9.5 reaches 9+3 and starts an X
						// column from 10 to 12.
						if (RoundDown(low, boxSize) <= min1)
						{
							item.Min = RoundDown(low, boxSize);
						}
						else if (high >= min2)
						{
							list.Add(new PFItem
							{
								Min = item.Min + boxSize,
								Max = RoundUp(high, boxSize),
								Rise = true,
                                Date = v
                            });
						}
					}
				}
			}
			// A first column whose low and high fell in the same box has no height and is dropped.
			if (list.Count > 0)
			{
				var p = list[0];
				if (p.Min == p.Max)
				{
					list.RemoveAt(0);
				}
			}
			return list;
		}

		private double RoundUp(double val, double boxSize)
		{
			// Gives the multiple of boxSize at or just below val: RoundUp(10.3, 1) is 10, and
			// RoundUp(10, 1) is 10.
			return Math.Ceiling((val / boxSize) - 0.999999) * boxSize;
		}

		private double RoundDown(double val, double boxSize)
		{
			// Gives the multiple at or above val: RoundDown(10.3, 1) is 11, and RoundDown(10, 1)
			// is 10.
			return Math.Floor((val / boxSize) + 0.999999) * boxSize;
		}

		private _Point DataToPoint(_Point pt)
		{	
			pt.X = Chart.AxisX.Convert(pt.X);
			pt.Y = Chart.AxisY.Convert(pt.Y);
			return pt;
		}

		private void RenderGrid(IRenderEngine engine, double boxSize)
		{
			if(_pfdata.Count == 0) return;
            double max = _pfdata.Max((PFItem item) => item.Max);
			double min = _pfdata.Min((PFItem item) => item.Min);
			var chart = Chart;
			var xmin = chart.AxisX.GetMin();
			var xmax = chart.AxisX.GetMax();
			var style = Chart.AxisY.MajorGrid ? Chart.AxisY.GetStyle("MajorGrid") : null;
			if (style != null)
			{
				// Horizontal lines lie on box boundaries, half a box away from the box prices.
				for (var y = min - 0.5 * boxSize; y <= max + boxSize; y += boxSize)
				{
					var pt = new _Point(xmin, y);
					pt = DataToPoint(pt);
					var pt2 = new _Point(xmax, y);
					pt2 = DataToPoint(pt2);
					style.SetStroke(engine);
					engine.DrawLine(pt.X, pt.Y, pt2.X, pt2.Y);
				}
			}
			style = Chart.AxisX.MajorGrid ? Chart.AxisX.GetStyle("MajorGrid") : null;
			if (style != null)
			{
				// Vertical lines fall on whole x values, starting at the axis minimum.
				for (double x = xmin; x <= xmax; x += 1.0)
				{
					var pt = new _Point(x, Chart.AxisY.GetMin());
					pt = DataToPoint(pt);
					var pt2 = new _Point(x, Chart.AxisY.GetMax());
					pt2 = DataToPoint(pt2);
					style.SetStroke(engine);
					engine.DrawLine(pt.X, pt.Y, pt2.X, pt2.Y);
				}
			}
		}

		private void RenderData(IRenderEngine engine, List<PFItem> data, double boxSize)
		{
            var serieIndex = 0;
            var series = Chart.Series[serieIndex];
			var style = GetStyle(series);
            var stroke = style.Stroke != null ? style.Stroke : ((IPalette)Chart).GetColor(serieIndex);
            var altstyle = series.GetStyle("AltStyle");
            var stroke2 = altstyle != null && altstyle.Stroke != null ? altstyle.Stroke : stroke;

            for (var i = 0; i < data.Count; i++)
			{
				var item = data[i];
				// Counts the box steps from the column's bottom to its top, rounded to two
				// decimals. The loop draws count+1 marks because both ends hold a box: Min 10, Max
				// 12 and box 1 give three marks.
				var count = Math.Round((data[i].Max - data[i].Min) / boxSize, 2);
				if (count != 0.0)
				{
                    var pt1 = new _Point(i - 0.5, item.Min);
					pt1 = DataToPoint(pt1);
					var pt2 = new _Point(i + 0.5, item.Max);
					pt2 = DataToPoint(pt2);
                    engine.SetFill(null);
					// Pixel distance per box; its sign follows the y axis direction, so the
					// offsets below work either way.
					var step = (pt2.Y - pt1.Y) / count;
					for (int j = 0; j < count + 1; j++)
					{
                        engine.SetStrokeThickness(style.StrokeThickness);
                        if (item.Rise)
						{
							// X
							engine.SetStroke(stroke);
							engine.DrawLine(pt1.X, pt1.Y + ((j - 0.5) * step), pt2.X, pt1.Y + ((j + 0.5) * step));
							engine.DrawLine(pt2.X, pt1.Y + ((j - 0.5) * step), pt1.X, pt1.Y + ((j + 0.5) * step));
						}
						else
						{
                            engine.SetStroke(stroke2);
                            var height = 0.5 * Math.Abs(step);
                            // O marks use the AltStyle stroke and are drawn at least one pixel
                            // tall.
                            engine.DrawEllipse(0.5 * (pt1.X + pt2.X), pt1.Y + (j * step), 0.5 * Math.Abs(pt1.X - pt2.X), height < 1.0 ? 1.0 : height);
						}

						if (HitTester != null)
						{
							var val = item.Min + j * boxSize;
                            var dp = new DataPoint(serieIndex, i, item.Date.HasValue ? DataUtils.ToOADate(item.Date.Value) : double.NaN, val);

                            // Adds one hit rectangle per box, flipped to a positive height when
                            // step is negative. Its DataPoint carries the box price and the column
                            // date as an OLE date, or NaN when there were no x values.
                            var rect = new _Rect(Math.Min(pt1.X, pt2.X), pt1.Y + j * step - 0.5 * step, Math.Abs(pt2.X - pt1.X), step);
							if (rect.Height < 0)
							{
								rect.Top += step;
								rect.Height = -rect.Height;
							}
							var area = new RectArea(rect);
							area.Tag = dp;
							HitTester.Add(area, serieIndex);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// One point-and-figure column. Min and Max are the bottom and top box prices, Rise is true for
	/// X columns and false for O columns, and Date is the date of the bar that started the column.
	/// </summary>
	internal class PFItem 
	{
		public double Min { get; set; }
		public double Max { get; set; }
		public bool Rise { get; set; }
        public DateTime? Date { get; set; }
    }
}
