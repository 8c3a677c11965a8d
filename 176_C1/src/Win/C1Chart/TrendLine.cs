/*
 * Computes, draws and labels a trend curve for one series of a chart, taken from the series list
 * of the owning trend-line collection by index. Drawing asks GetPoints for screen points and then
 * strokes them, clipping them by hand when the curve's value range is large. GetPoints drops hole
 * pairs from the series data and then either hands the data to a custom implementation, builds a
 * moving average or horizontal level, or fits and samples a regression. The regression object and
 * the constant-level cache are shared state. Property setters mark the fit dirty and raise
 * NotifyChanges, which clears the cached level and moving-average arrays. Legend text is built by
 * replacing keywords in a format string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	///<summary>
	///Represents a Trend line in a ChartDataSeries.
	///</summary>
    public sealed class TrendLine : ILegendEntry, iNotifyChanges, ICloneable
	{
        /// <summary>
        /// NumTerms starts at 2; IsLine and GetFormula treat a two-term polynomial as the straight
        /// line a0 + a1*x.
        /// </summary>
        private const int DEFAULT_ORDER = 2;        // for polynomial regressions
        private const int DEFAULT_PERIOD = 2;       // for moving average
        private const string KW_DSLABEL = "#DSLABEL";
        private const string KW_TRENDTYPE = "#TRENDTYPE";
        private const string KW_SHORTTRENDTYPE = "#SHORTTRENDTYPE";
        private const string KW_NTERMS = "#NTERMS";
        private const string KW_PERIOD = "#PERIOD";
        /// <summary>
        /// GetLegendItem checks these keywords in this order, so each one found gets the next
        /// format-argument index in this order.
        /// </summary>
        private static string[] _kwords = new string[5]{"#DSLABEL", "#TRENDTYPE", "#SHORTTRENDTYPE", "#NTERMS", "#PERIOD"};
        /// <summary>
        /// Followed by a term index; GetLegendItem only looks for indices 0 to NumTerms-1.
        /// </summary>
        private static string _kword_coeff = "#COEFF";	// #COEFF0, #COEFF1,..
        private static string _kword_formula = "#FORMULA";
        /// <summary>
        /// Expands through GetLegendItem to the short trend name followed by the series label in
        /// brackets, for example "Poly.(Series1)".
        /// </summary>
        private const string DEFAULT_TEXT = "{" + KW_SHORTTRENDTYPE + "}.({" + KW_DSLABEL + "})";
        private const bool DEFAULT_LEGENDENTRY = true;
        private const int DEFAULT_NUMPOINTS = 200;
        private const bool DEFAULT_OVERDATA = true;
        /// <summary>
        /// Indexed by the integer value of TrendLineTypeEnum in GetKeyValue, so these nine entries
        /// must stay in the same order as that enum.
        /// </summary>
        private static string[] _shorttrend = new string[] { "Poly", "Expo", "Ln", "Pow", "Fourier", "MovAvg", "Avg", "Min", "Max" };
        private const bool DEFAULT_VISIBLE = true;

        private double _back;
        private double _forward;
        private string _text = DEFAULT_TEXT;
        private bool _legendEntry = DEFAULT_LEGENDENTRY;
        private TrendLineTypeEnum _trendType;
        private int _order = DEFAULT_ORDER;
        private int _period = DEFAULT_PERIOD;
        private int _npoints = DEFAULT_NUMPOINTS;
        private DataArrayEnum _dataArray;
        private int _si;
        private bool _overData = DEFAULT_OVERDATA;
        private bool _visible = DEFAULT_VISIBLE;
        /// <summary>
        /// Holds the fitted coefficients between calls; it is refitted only after SetDirty or when
        /// a caller forces it.
        /// </summary>
        private Regression _regression = new Regression();
        private ChartLineStyle _lstyle = new ChartLineStyle();
        ICustomTrendLine _custTL = null;
        RegressionStatistics _rs = null;
        RegressionOptions _ropts = null;
        TrendLinesCollection _tlcoll = null;
        PlotLinesMethodEnum _method = PlotLinesMethodEnum.Lines;
        /// <summary>
        /// Reused sampling buffer for curves with more than two points, so the array that GetPoints
        /// returns is overwritten by the next call.
        /// </summary>
        System.Drawing.PointF[] _pts = null;
        /// <summary>
        /// Copies settings and regression options but not the owning collection, the custom
        /// implementation, the fit or the statistics, so the copy refits on first use. The copied
        /// line style is pointed at the copy so that its edits notify the copy rather than the
        /// source.
        /// </summary>
        object ICloneable.Clone()
        {
            TrendLine dest = new TrendLine();
            dest._back			= _back;
            dest._dataArray		= _dataArray;
            dest._forward		= _forward;
            dest._legendEntry	= _legendEntry;
            if(_lstyle != null)
            {
                dest._lstyle = (ChartLineStyle)((ICloneable)_lstyle).Clone();
                dest._lstyle.setNotifyChanges(dest);
                dest._lstyle.m_limitedProps = true;
            }
            dest._method		= _method;
            dest._npoints		= _npoints;
            dest._order			= _order;
            dest._overData		= _overData;
            dest._period		= _period;
            dest._si			= _si;
            dest._text			= _text;
            dest._trendType		= _trendType;
            dest._visible		= _visible;

            // The copy's constructor has already created its own options object bound to the copy,
            // so only the three option values are carried across.
            if (_ropts != null)
            {
                if(dest._ropts == null)
                    dest._ropts = new RegressionOptions(dest);
                dest._ropts.NumTerms = _ropts.NumTerms;
                dest._ropts.UseYIntercept = _ropts.UseYIntercept;
                dest._ropts.YIntercept = _ropts.YIntercept;
            }
            return dest;
        }
        /// <summary>
        /// Gets or sets the object that implements ICustomTrendLine interface.
        /// </summary>
        [Browsable(false)]
        [C1Description("Gets or sets the object that implements ICustomTrendLine interface.")]
        public ICustomTrendLine CustomTrendLine
        {
            get{return _custTL;}
            set
            {
                if(_custTL != value)
                {
                    _custTL = value;
                    NotifyChanges();
                }
            }
        }
        internal TrendLinesCollection TLs
        {
            get{return _tlcoll;}
            set{_tlcoll = value;}
        }

        /// <summary>
        /// Resolves the series on every access; it is null when the line is not in a collection or
        /// SeriesIndex is out of range.
        /// </summary>
        ChartDataSeries _ds
        {
            get
            {
                if(_tlcoll != null && _si >= 0 && _si < _tlcoll.ChartData.SeriesList.Count)
                    return 	_tlcoll.ChartData[_si];
                return null;
            }
        }
        /// <summary>
        /// Picks the Y array chosen by DataArray; any value other than Y, Y1, Y2 or Y3, or a
        /// missing series, gives null.
        /// </summary>
        ChartDataArray CDA
        {
            get
            {
                ChartDataSeries ds = _ds;
                if(ds != null)
                {
                    switch(_dataArray)
                    {
                        case DataArrayEnum.Y:
                            return ds.Y;
                        case DataArrayEnum.Y1:
                            return ds.Y1;
                        case DataArrayEnum.Y2:
                            return ds.Y2;
                        case DataArrayEnum.Y3:
                            return ds.Y3;
                    }
                }
                return null;
            }
        }
        ChartAxis AxisX
        {
            get
            {
                ChartDataSeries ds = _ds;
                if(ds != null)
                    return ds._group._chart._chartarea.AxisX;
                return null;
            }
        }
        /// <summary>
        /// Series in a group whose DrawingOrder is 0 use the primary Y axis; all other groups use
        /// AxisY2.
        /// </summary>
        ChartAxis AxisY
        {
            get
            {
                ChartDataSeries ds = _ds;
                if(ds != null)
                {
                    if(ds._group.DrawingOrder == 0)
                        return ds._group._chart._chartarea.AxisY;
                    else
                        return ds._group._chart._chartarea.AxisY2;
                }
                return null;
            }
        }

        /// <summary>
        /// Creates a new TrendLine object.
        /// </summary>
        public TrendLine()
        {
            // The options object and line style both report back to this instance, so their edits
            // reach NotifyChanges. m_limitedProps is set on every style this class attaches.
            _ropts = new RegressionOptions(this);
            _lstyle.setNotifyChanges(this);
            _lstyle.m_limitedProps = true;
        }
        /// <summary>
        /// Assign the default line style according to parent series
        /// </summary>
        internal void InitStyle()
        {
            if(_ds == null)
                return;
            if(!_lstyle.Color.IsEmpty)
                return;

            // The series line colour is used when the series draws a line, otherwise its symbol
            // colour. That colour is darkened by 10 percent so the trend stands apart from the
            // data, and black is used when neither gives a visible colour.
            Color col = Color.Empty;
            if(_ds.LineStyle.Pattern != LinePatternEnum.None)
                col = _ds.LineStyle.Color;
            else if(_ds.SymbolStyle.Shape != SymbolShapeEnum.None)
                col = _ds.SymbolStyle.Color;

            if(!col.IsEmpty && col != Color.Transparent)
            {
                _lstyle.Color = ControlPaint.Dark(col, 0.1f);
            }
            else
                _lstyle.Color = Color.Black;
        }
        /// <summary>
        /// True when two points describe the whole curve: a two-term polynomial, or a horizontal
        /// average, minimum or maximum. GetPoints then samples two points instead of PlotNumPoints.
        /// </summary>
        bool IsLine()
        {
            if(_custTL != null)
                return false;
            return _trendType == TrendLineTypeEnum.Polynom && _order == 2 ||
                _trendType == TrendLineTypeEnum.Average || _trendType == TrendLineTypeEnum.Maximum ||
                _trendType == TrendLineTypeEnum.Minimum;
        }
        /// <summary>
        /// Every built-in type except the moving average and the three horizontal levels is fitted
        /// through Regression; a custom implementation is never treated as one.
        /// </summary>
        bool IsRegression()
        {
            if(_custTL != null)
                return false;
            return _trendType != TrendLineTypeEnum.MovingAverage && _trendType != TrendLineTypeEnum.Average &&
                    _trendType != TrendLineTypeEnum.Maximum && _trendType != TrendLineTypeEnum.Minimum;
        }
        /// <summary>
        /// Extends the data maximum by ForecastForward but never past the X axis maximum, for
        /// example data max 10, forward 5, axis max 12 gives 12.
        /// </summary>
        double GetMaxX(ChartGroup cg)
        {
            return Math.Min(_ds.cacheMaxX+_forward, cg._chart.ChartArea.AxisX.Max);
        }
        /// <summary>
        /// Mirrors GetMaxX: the data minimum less ForecastBackward, but no lower than the X axis
        /// minimum.
        /// </summary>
        double GetMinX(ChartGroup cg)
        {
            return Math.Max(_ds.cacheMinX-_back, cg._chart.ChartArea.AxisX.Min);
        }
        /// <summary>
        /// Uses the float conversion of an xy plot cache when the group has one; otherwise the
        /// group's integer conversion is used, so those points land on whole pixels.
        /// </summary>
        void ConvertPoint(ChartGroup cg, ref PointF pt, double x, double y)
        {
            if(cg._plotCache is xyCache)
            {
                xyCache cache = (xyCache)cg._plotCache;
                pt = cache.GetPointFFromDataCoord(x, y);
            }
            else
            {
                int ptx=0, pty=0;
                cg.DataCoordToCoord(x, y, ref ptx, ref pty);
                pt.X = ptx;
                pt.Y = pty;
            }
        }
        /// <summary>
        /// Pairs values by index up to the shorter array and keeps a pair only when neither value
        /// is a hole. A new array is made only when the count changed, so both results always have
        /// the same length.
        /// </summary>
        void RemoveHoles(ref double[] x, ref double[] y)
        {
            int minLen = Math.Min(x.Length, y.Length);
            ChartDataSeries ds = (ChartDataSeries)_ds;
            System.Collections.ArrayList lx = new ArrayList(minLen);
            System.Collections.ArrayList ly = new ArrayList(minLen);
            for(int i=0; i<minLen; i++)
            {
                if(!ds.IsHole(x[i]) && !ds.IsHole(y[i]))
                {
                    lx.Add(x[i]);
                    ly.Add(y[i]);
                }
            }
            	if(lx.Count != x.Length)
                {
                    x = new double[lx.Count];
                    lx.CopyTo(x);
                }
                if(ly.Count != y.Length)
                {
                    y = new double[ly.Count];
                    ly.CopyTo(y);
                }
            }
        /// <summary>
        /// Needs more points than the period; otherwise there is nothing to draw and null is
        /// returned.
        /// </summary>
        PointF[] GetPointsMovingAverage(ChartGroup cg, double[] x0, double[] y0)
        {
            if(x0.Length <= _period)
                return null;
            // Sorts the x values and reorders the y values with them, so each window covers
            // neighbouring x values.
            Array.Sort(x0, y0);
            // Each point sits at the x of the last value in its window and takes the mean of the
            // period y values ending there. For example, with period 3 and y values 1, 2, 3, 4
            // there are 2 points, with y 2 and 3.
            PointF[] pts = new PointF[x0.Length-_period+1];
            for(int i=0; i<pts.Length; i++)
            {
                double xi = x0[i+_period-1];
                

                double y = y0[i+_period-1];
                for(int j=1; j<_period; j++)
                    y += y0[i+_period-j-1];
                y /= _period;
                ConvertPoint(cg, ref pts[i], xi, y);
            }
            return pts;
        }
        /// <summary>
        /// The custom implementation computes its own x and y arrays from the hole-free data. At
        /// least two points with matching lengths are required, otherwise null is returned.
        /// </summary>
        internal PointF[] GetPointsCustom(double[] x0, double[] y0, ref bool ownClipping)
        {
            _custTL.Calculate(this, x0, y0);
            double[] xx = _custTL.GetXValues();
            double[] yy = _custTL.GetYValues();
            if(xx == null || yy == null || xx.Length < 2 || xx.Length != yy.Length)
                return null;
            PointF[] pts = new PointF[xx.Length];
            // The range starts from the axis limits and widens to include every computed point;
            // ClipEngine then decides from that range whether Draw must clip by hand.
            double minx = AxisX.Min, maxx = AxisX.Max;
            double miny = AxisY.Min, maxy = AxisY.Max;
            for(int i=0; i<pts.Length; i++)
            {
                if(xx[i] > maxx) maxx = xx[i];
                if(xx[i] < minx) minx = xx[i];
                if(yy[i] > maxy) maxy = yy[i];
                if(yy[i] < miny) miny = yy[i];
                ConvertPoint(_ds._group, ref pts[i], xx[i], yy[i]);
            }
            ownClipping = ClipEngine.IsLargeRange(minx, miny, maxx, maxy, AxisX, AxisY);
            return pts;
        }
        /// <summary>
        /// Called by Draw. It returns null when the series or the chosen Y array has no data, when
        /// no hole-free pair remains for an average, or when the fit fails.
        /// </summary>
        internal PointF[] GetPoints(ChartGroup cg, ref bool ownClipping)
        {
            double[] x0 = (double[])_ds.X.CopyDataOut(typeof(double));
            double[] y0 = (double[])CDA.CopyDataOut(typeof(double));
            if(x0 == null || y0 == null || x0.Length==0 || y0.Length==0)
                return null;
            // Holes are removed before any branch, so custom, moving-average, level and regression
            // curves all see the same paired data.
            RemoveHoles(ref x0, ref y0);

            if(_custTL != null)
            {
                PointF[] pts1 = GetPointsCustom(x0, y0, ref ownClipping);
                return pts1;
            }

            switch(_trendType)
            {
                case TrendLineTypeEnum.MovingAverage:   //  not a regression
                    return GetPointsMovingAverage(cg, x0, y0);      // not a regression, Fit not used
                case TrendLineTypeEnum.Average:
                case TrendLineTypeEnum.Minimum:
                case TrendLineTypeEnum.Maximum:
                {
                    // Minimum and maximum come from the series' own MinY and MaxY, while the
                    // average is computed from the hole-free values of the chosen data array.
                    double y = (_trendType == TrendLineTypeEnum.Minimum) ? _ds.MinY : 
                        (_trendType == TrendLineTypeEnum.Maximum) ? _ds.MaxY : 0;
                    if(_trendType == TrendLineTypeEnum.Average)
                    {
                        int count = 0;
                        y = 0;
                        for(int i=0; i<x0.Length; i++)
                            if(!_ds.IsHole(x0[i]) && !_ds.IsHole(y0[i]))
                            {
                                y += y0[i];
                                count++;
                            }
                           if(count>0)
                            y /= count;
                           else
                               return null;
                    }
                    // A level line is a single horizontal segment across the same x range that
                    // GetMinX and GetMaxX give the other curves.
                    PointF[] pts = new PointF[2];
                    ConvertPoint(cg, ref pts[0], GetMinX(cg), y);
                    ConvertPoint(cg, ref pts[1], GetMaxX(cg), y);
                    return pts;
                }
                default:
                {
                    try
                    {
                        // The cast requires Regression.FitTypeEnum to share its values with
                        // TrendLineTypeEnum for the regression types.
                        _regression.FitType = (Regression.FitTypeEnum)_trendType;
                        _regression.Order = _order;
                        // The fit is kept across draws and redone only after SetDirty or a forced
                        // ResolveRegression; statistics are filled only when _rs already exists.
                        if(!_regression.Solved)
                        {
                            if(!_regression.Solve(x0, y0, _rs))
                                return null;
                        }
                        int npoints = IsLine() ? 2 : _npoints;	// only 2 points need for line

                        PointF[] pts;
                        if(npoints == 2)
                            pts = new PointF[npoints];
                        else
                        {
                            if(_pts == null || _pts.Length != npoints)
                                _pts = new PointF[npoints];
                            pts = _pts;
                        }

                        double maxx = GetMaxX(cg);
                        double minx = GetMinX(cg);
                        // The samples are spaced evenly, with the first at minx and the last at
                        // maxx, for example minx 0, maxx 10 and 200 points gives a step of about
                        // 0.0503.
                        double interval = (maxx-minx)/(npoints-1);

                        // A logarithmic or power curve has no value at x <= 0, so sampling then
                        // starts at maxx/npoints with that same step. For example, maxx 10 and 200
                        // points gives 0.05, 0.10, ... up to 10.
                        if(_trendType == TrendLineTypeEnum.Logarithmic || _trendType == TrendLineTypeEnum.Power)
                            if(minx <= 0)
                                interval = minx = maxx / npoints;
                        double xi = minx;

                        // The Y range starts at the primary Y axis limits and widens with each
                        // sampled y, and it feeds the clipping decision below.
                        double minY = cg._chart._chartarea.AxisY.Min;
                        double maxY = cg._chart._chartarea.AxisY.Max;
                        for(int p=0; p<npoints; p++)
                        {
                            if(p!=0)
                                xi += interval;
                            double yi = _regression.GetY(xi);
                            if(yi > maxY)
                                maxY = yi;
                            if(yi < minY)
                                minY = yi;
                            ConvertPoint(cg, ref pts[p], xi, yi);
                        }

						ownClipping = ClipEngine.IsLargeRange(minx, minY, maxx, maxY, cg._chart._chartarea.AxisX, cg._chart._chartarea.AxisY);
                        return pts;
                    }
                    catch(System.OverflowException) {break;}
                    catch(System.NullReferenceException) {break;}
                }
            }
            return null;
        }
        /// <summary>
        /// Draws each segment on its own and skips any segment with a NaN endpoint, so one bad
        /// sample breaks the curve only locally.
        /// </summary>
        void DrawSolidLines(System.Drawing.Graphics g, System.Drawing.Pen pen, System.Drawing.PointF[] pts)
        {
            for(int i=0; i<pts.Length-1; i++)
            {
                if(!float.IsNaN(pts[i].X) && !float.IsNaN(pts[i].Y) && !float.IsNaN(pts[i+1].X) && !float.IsNaN(pts[i+1].Y))
                    g.DrawLine(pen, pts[i], pts[i+1]);
            }
        }
		/// <summary>
		/// Draws nothing without a group, a resolved series, computed points or a visible line
		/// pattern. The pattern value is cast straight to a GDI+ dash style.
		/// </summary>
		internal void Draw(Graphics g, ChartGroup cg)
		{
            if(cg == null || _ds == null)
                return;
            bool ownClipping = false;
			PointF[] pts = GetPoints(cg, ref ownClipping);
			if(pts != null && _lstyle.Pattern!=LinePatternEnum.None)
			{
				Pen  p = new Pen(_lstyle.Color, (float)_lstyle.Thickness);
				p.DashStyle = (System.Drawing.Drawing2D.DashStyle)_lstyle.Pattern;
				p.LineJoin = LineJoin.Round;

				if(ownClipping)
				{
					// We need to do clipping manually
					System.Array ptss = ClipEngine.ClipPoints(cg._chart.ChartArea._area.PlotArea._rect, pts);
					// ClipPoints returns separate runs of points inside the plot rectangle, and
					// each run is drawn as its own line or curve.
					if(ptss != null)
					{
						for(int i=0; i<ptss.Length; i++)
						{
							PointF[] each=(PointF[])ptss.GetValue(i);
							if(_method == PlotLinesMethodEnum.Splines)
								g.DrawCurve(p, each);
                            else if(p.Width == 1 && p.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
                                DrawSolidLines(g, p, each);
                            else
    							g.DrawLines(p, each);
                        }
					}
				}
				else
				{
					// No need for manual clipping
					if(_method == PlotLinesMethodEnum.Splines)
						g.DrawCurve(p, pts);
                    else if(p.Width == 1 && p.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
                        DrawSolidLines(g, p, pts);
                    else
    					g.DrawLines(p, pts);
            	}
				// The pen is created on every draw and released here.
				p.Dispose();
			}
		}
        

        /// <internalonly/>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    [Browsable(false)]
		public void NotifyChanges()
		{
			if(TLs != null)
				TLs.NotifyChanges();
            clearCache();
		}

        /// <summary>
        /// Resolves one keyword to a format argument. A #COEFF key with a number returns that
        /// coefficient, or an empty string when the index is out of range, the number does not
        /// parse or no coefficients exist.
        /// </summary>
        object GetKeyValue(string key)
        {
            if(key.StartsWith(_kword_coeff))
            {
                string snum = key.Substring(_kword_coeff.Length);
                if(snum.Length > 0)
                {
                    try
                    {
                        int ii = int.Parse(snum);
                        double[] coeff = GetCoefficients();
                        if(coeff != null && ii < coeff.Length)
                            return coeff[ii];
                        else
                            return string.Empty;
                    }
                    catch(System.FormatException)
                    {
                        return string.Empty;
                    }
                }
            }
            switch(key)
            {
                case KW_DSLABEL:
                    return _ds.Label;
                case KW_TRENDTYPE:
                    return _trendType.ToString();
                case KW_SHORTTRENDTYPE:
                    // Depends on the enum value being a valid index into the nine short names.
                    return _shorttrend[(int)_trendType];
                case KW_NTERMS:
                    return _order.ToString();
                case KW_PERIOD:
                    return _period.ToString();
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds the legend text. A custom implementation supplies its own text, and without a
        /// resolved series the raw text is returned unchanged.
        /// </summary>
        internal string GetLegendItem()
        {
            if(_custTL != null)
                return _custTL.Text;
            if(_text == null || _text.Length == 0)
                return string.Empty;
            if(_ds == null)
                return _text;	// No parent data series found
            string s = _text;
            // The first pass counts distinct keywords present, so the argument array has one slot
            // per replacement made in the second pass.
            int found = 0;
            foreach(string ds in _kwords)
                if(s.IndexOf(ds)!=-1)
                    found++;
            for(int i=0;i<_order;i++)
                if(s.IndexOf(_kword_coeff + i.ToString())!=-1)
                    found++;
            // #FORMULA counts only when a closing brace follows it, since the text between them is
            // used as the number format.
            int formatpos = s.IndexOf(_kword_formula);
            int formatend = -1;
            if(formatpos != -1)
            {
                formatend = s.IndexOf("}", formatpos);
                if(formatend != -1)
                    found++;
            }
            if(found > 0)
            {
                object[] args = (object[])Array.CreateInstance(typeof(object), found);

                // Each keyword is replaced by its argument index, turning
                // "{#SHORTTRENDTYPE}.({#DSLABEL})" into "{1}.({0})", because #DSLABEL is checked
                // first.
                found = 0;
                foreach(string ds in _kwords)
                {
                    if(s.IndexOf(ds)!=-1)
                    {
                        args[found] = GetKeyValue(ds);
                        s = s.Replace(ds, found.ToString());
                        found++;
                    }
                }
                for(int i=0;i<_order;i++)
                {
                    string var_name = _kword_coeff + i.ToString();
                    if(s.IndexOf(var_name)!=-1)
                    {
                        args[found] = GetKeyValue(var_name);
                        s = s.Replace(var_name, found.ToString());
                        found++;
                    }
                }
                try
                {
                    formatpos = s.IndexOf(_kword_formula);
                    if(formatpos != -1)
                    {
                        formatend = s.IndexOf("}", formatpos);
                        if(formatend != -1)
                        {
                            // Text such as "{#FORMULA:0.00}" gives the format ":0.00", and the
                            // whole "#FORMULA:0.00" is replaced by the next index.
                            string fmt = s.Substring(formatpos+_kword_formula.Length, formatend-formatpos-_kword_formula.Length);
                            args[found] = GetFormula(fmt);
                            s = s.Replace(_kword_formula + fmt, found.ToString());
                            found++;
                        }
                    }
                    s = string.Format(s, args);
                }
                catch(System.FormatException)
                {
                    return _text;
                }
                catch(System.NullReferenceException)
                {
                    return _text;
                }
            }
            return s;
        }

        /// <summary>
        /// Turns an already formatted coefficient into a joining term, for example "2.5" becomes "
        /// + 2.5" and "-2.5" becomes " - 2.5".
        /// </summary>
        string AddSign(string s)
        {
            if(!s.StartsWith("-"))
                s = " + " + s;
            else
                s = " - " + s.Substring(1);
            return s;
        }
        /// <summary>
        /// Writes the fitted equation with each coefficient formatted by "{0" + fmt + "}". Types
        /// without a case return only their enum name.
        /// </summary>
        string GetFormula(string fmt)
        {
            double[] coeff = GetCoefficients();
            StringBuilder sb = new StringBuilder();
            string fmts = "{0" + fmt + "}";
            switch(_trendType)
            {
                // Gives a0 + a1*x followed by ai*x^i for each further term; at least two
                // coefficients are read.
                case TrendLineTypeEnum.Polynom:
                    sb.AppendFormat(fmts, coeff[0]);
                    sb.Append(AddSign(string.Format(fmts, coeff[1])));
                    sb.Append("*x");
                    for(int i=2; i<coeff.Length; i++)
                    {
                        sb.Append(AddSign(string.Format(fmts, coeff[i])));
                        sb.Append("*x^");
                        sb.Append(i);
                    }
                    break;
                case TrendLineTypeEnum.Logarithmic:
                    sb.AppendFormat(fmts, coeff[0]);
                    sb.Append(" * ln(");
                    sb.AppendFormat(fmts, coeff[1]);
                    sb.Append("*x)");
                    break;
                case TrendLineTypeEnum.Exponent:
                    sb.AppendFormat(fmts, coeff[0]);
                    sb.Append(" * exp(");
                    sb.AppendFormat(fmts, coeff[1]);
                    sb.Append("*x)");
                    break;
                case TrendLineTypeEnum.Power:
                    sb.AppendFormat(fmts, coeff[0]);
                    sb.Append(" * x^");
                    sb.AppendFormat(fmts, coeff[1]);
                    break;
                // The first three terms are the constant, cos(x) and sin(x). From the fourth
                // onward, pairs alternate cos(k*x) and sin(k*x) with k = (i+1)/2, so i=3 gives
                // cos(2*x), i=4 sin(2*x) and i=5 cos(3*x).
                case TrendLineTypeEnum.Fourier:
                    sb.AppendFormat(fmts, coeff[0]);
                    sb.Append(AddSign(string.Format(fmts, coeff[1])));
                    sb.Append("cos(x)");
                    if(coeff.Length > 2)
                    {
                        sb.Append(AddSign(string.Format(fmts, coeff[2])));
                        sb.Append("sin(x)");
                    }
                    for(int i=3; i<coeff.Length; i++)
                    {
                        sb.Append(AddSign(string.Format(fmts, coeff[i])));
                        int ii=(i+1)/2;
                        if((i % 2) == 1)
                            sb.AppendFormat("cos({0}*x)", ii);
                        else
                            sb.AppendFormat("sin({0}*x)", ii);
                    }
                    break;
                default:
                    return _trendType.ToString() ;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only invalidates the fit; cached level and moving-average values are cleared separately
        /// by NotifyChanges.
        /// </summary>
        internal void SetDirty()
        {
            _regression.SetDirty();
        }

        /// <summary>
        /// Gets or sets type of trendline
        /// </summary>
        [DefaultValue(TrendLineTypeEnum.Polynom)]
        [C1Description("Gets or sets type of trendline")]
        public TrendLineTypeEnum TrendLineType
        {
            get{return _trendType;}
            set
            {
                if(_trendType != value)
                {
                    _trendType = value;
                    SetDirty();
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of terms in regression equation. Only for polynomial and Fourier trends.
        /// </summary>
        [DefaultValue(DEFAULT_ORDER)]
        [Browsable(false)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Description("Gets or sets the number of terms in regression equation. Only for polynomial and Fourier trends.")]
        public int NumTerms
        {
            get{return _order;}
            set
            {
                _order = value;
                SetDirty();
                NotifyChanges();
            }
        }
        /// <summary>
        /// Gets or sets period for Moving Average trendline.
        /// </summary>
        [DefaultValue(DEFAULT_PERIOD)]
        [C1Description("Gets or sets period for Moving Average trendline.")]
        public int Period
        {
            get{return _period;}
            set
            {
                if(_period != value && value > 0)
                {
                    _period = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the line style.
        /// </summary>
        [C1Category("Plot")]
        [C1Description("Gets or sets the line style.")]
		public ChartLineStyle LineStyle
		{
			get{return _lstyle;}
            // A new style is hooked up to report its changes here, in the same way as the one made
            // in the constructor.
            set
            {
                if(_lstyle != value)
                {
                    _lstyle = value;
                    if(_lstyle != null)
                    {
                        _lstyle.setNotifyChanges(this);
                        _lstyle.m_limitedProps = true;
                    }
                    NotifyChanges();
                }
            }
		}
        /// <summary>
        /// Gets or sets how long the trendline extends comparing series data minimum.
        /// </summary>
        [C1Category("Plot")]
        [DefaultValue(0.0)]
        [C1Description("Gets or sets how long the trendline extends comparing series data minimum.")]
        public double ForecastBackward
        {
            get{return _back;}
            set
            {
                if(_back != value)
                {
                    _back = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Gets or sets how long the trendline extends comparing series data maximum.
        /// </summary>
        [C1Category("Plot")]
        [DefaultValue(0.0)]
        [C1Description("Gets or sets how long the trendline extends comparing series data maximum.")]
        public double ForecastForward
        {
            get{return _forward;}
            set
            {
                if(_forward != value)
                {
                    _forward = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Gets or sets whether the trendline is plotted over or behind data.
        /// </summary>
        [C1Category("Plot")]
        [DefaultValue(DEFAULT_OVERDATA)]
        [C1Description("Gets or sets whether the trendline is plotted over or behind data.")]
        public bool PlotOverData
        {
            get{return _overData;}
            set
            {
                if(value != _overData)
                {
                    _overData = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the trendline appears in the legend.
        /// </summary>
        [C1Description("Gets or sets whether the trendline appears in the legend.")]
        [DefaultValue(DEFAULT_LEGENDENTRY)]
        public bool LegendEntry
        {
            get{return _legendEntry;}
            set
            {
                if(_legendEntry != value)
                {
                    _legendEntry = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Gets or sets the text that will be shown in legend.
        /// </summary>
        [DefaultValue("")]
        [C1Description("Gets or sets the text that will be shown in legend.")]
        public string Text
        {
            get{
                if(_custTL != null)
                    return _custTL.Text;
                return _text;
            }
            set
            {
                if(_text != value)
                {
                    _text = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Gets or sets the array of y values that is used for trendline.
        /// </summary>
        [DefaultValue(DataArrayEnum.Y)]
        [C1Description("Gets or sets the array of y values that is used for trendline.")]
        public DataArrayEnum DataArray
        {
            get{return _dataArray;}
            set
            {
                if(_dataArray != value)
                {
                    _dataArray = value;
                    SetDirty();
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Gets or sets the number of points of trendline plotting.
        /// </summary>
        [C1Category("Plot")]
        [DefaultValue(DEFAULT_NUMPOINTS)]
        [C1Description("Gets or sets the number of points of trendline plotting.")]
        public int PlotNumPoints
        {
            get{return _npoints;}
            set
            {
                if(_npoints != value && value > 1 && value <= 10000)
                {
                    _npoints = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the method of trendline plotting.
        /// </summary>
        [C1Category("Plot")]
        [DefaultValue(PlotLinesMethodEnum.Lines)]
        [C1Description("Gets or sets the method of trendline plotting.")]
        public PlotLinesMethodEnum PlotLinesMethod
        {
            get{return _method;}
            set
            {
                if(value != _method)
                {
                    _method = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Gets or sets whether the trendline is visible.
        /// </summary>
        [C1Category("Plot")]
        [C1Description("Gets or sets whether the trendline is visible.")]
        [DefaultValue(DEFAULT_VISIBLE)]
        public bool Visible
        {
            get{return _visible;}
            set
            {
                if(value != _visible)
                {
                    _visible = value;
                    NotifyChanges();
                }
            }
        }
        /// <internalonly/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	    public string Label
        {
            get {return GetLegendItem();}
            set {}
        }
        /// <summary>
        /// Gets or sets the data series index that is used for trendline plotting.
        /// </summary>
        [DefaultValue(0)]
        [TypeConverter(typeof(SeriesIndexConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets the data series index that is used for trendline plotting.")]
        public int SeriesIndex
        {
            get
            {
                return _si;
            }
            set
            {
                if(_si != value)
                {
                    _si = value;
                    SetDirty();
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Assumes the line belongs to a collection; TLs must be set before this is read.
        /// </summary>
        internal int SeriesIndexCount
        {
            get
            {
                return TLs.ChartData.SeriesList.Count;
            }
        }
        /// <summary>
        /// Gets the data series label that is used for trendline plotting.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the data series label that is used for trendline plotting.")]
        public string SeriesLabel
        {
            get
            {
                if(_ds != null)
                    return _ds.Label;
                return "none";
            }
        }
        /// <summary>
        /// Gets the statistics information about regression.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the statistics information about regression.")]
        public RegressionStatistics RegressionStatistics
        {
            get
            { 
                if(IsRegression())
                {
                    if(_rs == null || !_regression.Solved)
                    {
                        bool ok = false;
                        if(_rs == null)
                        {
                            _rs = new RegressionStatistics();
                            ok = ResolveRegression(true);
                        }
                        else
                            ok = ResolveRegression();
                        if(!ok)
                            return null;
                    }
                    return _rs;
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the options for regression calculation.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the options for regression calculation.")]
        public RegressionOptions RegressionOptions
        {
            get{return _ropts;}
        }
        /// <summary>
        /// Gets or set whether the trend line uses YIntercept property. Only for polynomial trend line.
        /// </summary>
        [C1Description("Gets or set whether the trend line uses YIntercept property. Only for polynomial trend line.")]
        [Browsable(false)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public bool UseYIntercept
        {
            get{return _regression.UseYIntercept;}
            set
            {
                _regression.UseYIntercept = value;
                if(IsRegression() && !_regression.Solved)
                    NotifyChanges();
            }
        }
        /// <summary>
        /// Gets or set the value at which trend line intercepts x=0 line. Only for polynomial trend line.
        /// </summary>
        [C1Description("Gets or set the value at which trend line intercepts x=0 line. Only for polynomial trend line.")]
        [Browsable(false)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(0.0)]
        public double YIntercept
        {
            get{return _regression.YIntercept;}
            set
            {
                _regression.YIntercept = value;
                if(IsRegression() && !_regression.Solved)
                    NotifyChanges();
            }
        }
        /// <summary>
        /// Gets the array of coeffficients of trendline equation.
        /// </summary>
        [Browsable(false)]
        [C1Description("Gets the array of coeffficients of trendline equation.")]
        public double[] GetCoefficients()
        {
            if(IsRegression())
            {
                if(!_regression.Solved)
                    ResolveRegression();
                return _regression.Coefficients;
            }
            return null;
        }
        /// <summary>
        /// Returns the value y in the trendline equation
        /// </summary>
        /// <param name="x">The input of the trendline equation.</param>
        public double GetY(double x)
        {
            if(_custTL != null)
                return _custTL.GetY(x);
            if(IsRegression())
            {
                if(!_regression.Solved)
                    ResolveRegression();
                return _regression.GetY(x);
            }
            double y = 0;
            switch(TrendLineType)
            {
                case TrendLineTypeEnum.Maximum:
                    y = getMaxY();
                    break;
                case TrendLineTypeEnum.Minimum:
                    y = getMinY();
                    break;
                case TrendLineTypeEnum.Average:
                    y = getAveY();
                    break;
                case TrendLineTypeEnum.MovingAverage:
                    y = getMovingAveY(x);
                    break;
            }
            return y;
        }
        /// <summary>
        /// One cached level shared by maximum, minimum and average; NaN means not cached. Changing
        /// the trend type goes through NotifyChanges, which resets it.
        /// </summary>
        double yconstant = double.NaN;
        double[] xaMovingAve, yaMovingAve;
        /// <summary>
        /// Restores the unset state of both caches so the next GetY recomputes them from the data.
        /// </summary>
        void clearCache()
        {
            if(!double.IsNaN(yconstant))
                yconstant = double.NaN;
            if(xaMovingAve != null)
                xaMovingAve = null;
            if(yaMovingAve != null)
                yaMovingAve = null;
        }
        /// <summary>
        /// Gives paired, hole-free x values and values of the chosen data array, in the same way
        /// that GetPoints prepares them.
        /// </summary>
        void getDataPoints(out double[] xa, out double[] ya)
        {
            xa = _ds.X.CopyDataOut(typeof(double)) as double[];
            ya = CDA.CopyDataOut(typeof(double)) as double[];
            RemoveHoles(ref xa, ref ya);
        }
        double getMaxY()
        {
            if(!double.IsNaN(yconstant))
                return yconstant;
            // For the main Y array the series' cached maximum is used. Other arrays are scanned,
            // and an empty array leaves double.MinValue.
            double y = 0;
            if(_dataArray == DataArrayEnum.Y)
                y = _ds.cacheMaxY;
            else
            {
                double[] xa, ya;
                getDataPoints(out xa, out ya);
                y = double.MinValue;
                foreach(double yi in ya)
                    y = Math.Max(y, yi);
            }
            yconstant = y;
            return y;
        }
        double getMinY()
        {
            if(!double.IsNaN(yconstant))
                return yconstant;
            // Mirrors getMaxY; an empty array other than Y leaves double.MaxValue.
            double y = 0;
            if(_dataArray == DataArrayEnum.Y)
                y = _ds.cacheMinY;
            else
            {
                double[] xa, ya;
                getDataPoints(out xa, out ya);
                y = double.MaxValue;
                foreach(double yi in ya)
                    y = Math.Min(y, yi);
            }
            yconstant = y;
            return y;
        }
        double getAveY()
        {
            if(!double.IsNaN(yconstant))
                return yconstant;
            double[] xa, ya;
            getDataPoints(out xa, out ya);
            double y = 0;
            foreach(double yi in ya)
                y += yi;
            // With no points left this divides zero by zero and gives NaN, which also leaves the
            // cache unset.
            y /= ya.Length;
            yconstant = y;
            return y;
        }
        /// <summary>
        /// Uses the stored moving-average arrays when both are set; otherwise builds them from
        /// sorted data in the same way as GetPointsMovingAverage, given at least Period points.
        /// </summary>
        double getMovingAveY(double x)
        {
            double y = 0;
            double[] x0 = xaMovingAve;
            double[] y0 = yaMovingAve;
            if(x0 == null || y0 == null)
            {
                double[] xa, ya;
                getDataPoints(out xa, out ya);

            
                if(xa.Length >= _period)
                {
                    Array.Sort(xa, ya);
                    int length = xa.Length-_period+1;
                    x0 = new double[length];
                    y0 = new double[length];
                    for(int i=0; i<length; i++)
                    {
                        double xi = xa[i+_period-1];
                        double yi = ya[i+_period-1];
                        for(int j=1; j<_period; j++)
                            yi += ya[i+_period-j-1];
                        yi /= _period;
                        x0[i] = xi;
                        y0[i] = yi;
                    }
                }
            }
            if(x0 == null || y0 == null)
                return y;
            // Returns 0 when there are no averaged points or x lies before the first or after the
            // last one.
            if(x < x0[0])
                return y;
            for(int i = 1; i<x0.Length; i++)
            {
                if(x>= x0[i-1] && x<= x0[i])
                {
                    if(x0[i-1]==x0[i])
                    {
                        y = y0[i];
                        break;
                    }
                    // Interpolates linearly inside the bracketing pair, for example points (1, 10)
                    // and (2, 20) give 15 at x = 1.5. A pair with the same x takes the later y.
                    y = y0[i-1] + (x-x0[i-1])*(y0[i]-y0[i-1])/(x0[i]-x0[i-1]);
                    break;
                }
            }
            return y;
        }
        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        public override string ToString()
        {
            if(_text != null && _text.Length > 0)
                return GetLegendItem();
            return base.ToString ();
        }


// Some things for regression
        internal bool ResolveRegression()
        {
            return ResolveRegression(false);
        }
        /// <summary>
        /// Refits only when the fit is stale or force is true, filling _rs when it exists. It
        /// reports false when there is no data or the fit did not succeed.
        /// </summary>
        internal bool ResolveRegression(bool force)
        {
			double[] x0 = (double[])_ds.X.CopyDataOut(typeof(double));
			double[] y0 = (double[])CDA.CopyDataOut(typeof(double));

            if(x0 == null || y0 == null || x0.Length==0 || y0.Length==0)
                return false;
            RemoveHoles(ref x0, ref y0);
            _regression.FitType = (Regression.FitTypeEnum)_trendType;
            _regression.Order = _order;
            if(!_regression.Solved || force)
                _regression.Solve(x0, y0, _rs);
            return _regression.Solved;
        }
	}
}
