using System;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Base class for YFunction and ParametricFunction.
	/// </summary>
	public abstract class FunctionBase : IDisposable, iNotifyChanges, ILegendEntry
	{
		#region fields

		// engine
		private static FunctionEngine _fengine = null;
		private FunctionEngineDomainProxy _fengineProxy;

        // error list
		private ArrayList _errs = null;
		// pen for plotting
		private Pen _pen = null;
		// parent collection
		private FunctionsCollection _fcoll = null;

		// automatically calculated range bounds
		internal double _min = 0.0, _max = 0.0;
		// auto recompute bounds of range?
		internal bool _automax = true, _automin = true;

		// code compilation properties
		internal bool _codeValidY = false;
		internal object _compCalcY = null;
		internal ISimpleFunction _userCalcY = null;

		// compile through the domain proxy?
		protected bool _byProxy = true;

        #endregion fields

        #region ctor
        internal FunctionBase()				// for global app functions
		{
			m_lstyle.Color = SystemColors.ControlText;
			m_lstyle.setNotifyChanges(this);
			m_lstyle.m_limitedProps = true;
		}
		internal FunctionBase(bool disposable)
		{
			// This must be set before anything else, since later initialization may depend on
			// which engine is used.
			_byProxy = disposable;			// done *first* so initializations go to right obj 
			m_lstyle.Color = SystemColors.ControlText;
			m_lstyle.setNotifyChanges(this);
			m_lstyle.m_limitedProps = true;
		}
        #endregion ctor

        #region base function interface

		/// <summary>Gets number of points to be drawn. One point can be translated on the screen into about 3 pixels.</summary>
		internal int GetNPoints(int pixPerPoint, int minNumPoints)
		{
			return m_npoints;
		}
		///// <summary>Gets or sets host Functions container.</summary>
		internal FunctionsCollection Fs
		{
			get { return _fcoll; }
			set { _fcoll = value; }
		}
		///// <summary>Gets host Chart.</summary>
		internal C1Chart _chart
		{
			get { return _fcoll != null ? _fcoll.ChartData._chart : null; }
		}
		///// <summary>Determines whether a value should be interpreted as a 'hole' (bad) value.</summary>
		internal bool IsHole(double val)
		{
			return (_fcoll != null && _fcoll.ChartData != null && _fcoll.ChartData.IsHole(val));
		}
		///// <summary>Converts a point from (data-coords) into pixel coordinates, for drawing.</summary>
		protected PointF ConvertPoint(double x, double y)
		{
			PointF pt = PointF.Empty;
			// The xyCache path keeps fractional pixel positions. Other plot groups round to whole
			// pixels.
			if (_fcoll.ChartData._group._plotCache is xyCache)
			{	// rounding in cache.GetPointFromdataCoord
				xyCache cache = (xyCache)_fcoll.ChartData._group._plotCache;
				pt = cache.GetPointFFromDataCoord(x, y);
				// On a logarithmic axis a non-positive value has no position, so it becomes NaN
				// and Draw treats it as a break.
				if (cache.m_axisX.IsLogarithmic && x <= 0) pt.X = float.NaN;
				if (cache.m_axisY.IsLogarithmic && y <= 0) pt.Y = float.NaN;
			}
			else
			{	// rounding in PlotGroup.DataCoordToCoord
				int intX = 0, intY = 0;
				_fcoll.ChartData._group.DataCoordToCoord(x, y, ref intX, ref intY);
				pt.X = intX; pt.Y = intY;
			}
			return pt;
		}
        #endregion base function interface

        #region compilation
        /// <summary>Shorthand for compiling a calculation code using a FunctionCodeLanguageEnum and a FunctionCodeTypeEnum.</summary>
        internal object EngineCompile(FunctionCodeLanguageEnum cl, FunctionCodeTypeEnum codeType, 
			string text, string parName, ArrayList errs, string prefix, bool isDesign)
        {
			// The proxy path is used only for disposable instances and when web chart behaviours
			// are off. The static engine is shared by every function in the process.
			if (_byProxy && !C1.Win.C1ChartBase.baseChart.HasWebChartBehaviors())
			{
				return _fengineProxy.Compile(cl, codeType, text, parName, errs, prefix, isDesign);
			}
			else
			{
				// The engine is created on the first compile that needs it.
				if (_fengine == null) _fengine = new FunctionEngine();
				return _fengine.Compile(cl, codeType, text, parName, errs, prefix, isDesign);
			}
		}

		/// <summary>Gets list of errors encountered during compilation.</summary>
		protected ArrayList ErrorList
		{
			get
			{
				if (_errs == null) _errs = new ArrayList();
				return _errs;
			}
		}
        #endregion compilation
        #region pub prop

		/// <summary>
		/// Gets or sets the maximum of the range on which the function is plotted. 
		/// Used in M-language as "max".
		/// Not available in Designer grid.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double Max
		{
			get { return _max; }
			set
			{
				if (value != _max)
				{
					_max = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Gets or sets the minimum of the range on which the function is plotted. 
		/// Used in M-language as "min".
		/// Not available in Designer grid.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double Min
		{
			get { return _min; }
			set
			{
				if (value != _min)
				{
					_min = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>Gets the validity of function compilation operation.</summary>
		[// begin editor interaction
		 C1Category("Code"),
		 C1Description("Gets whether the function compiles correctly.")
		 // end editor interaction
		]
		public virtual bool CodeValid
		{
			get { return (_compCalcY != null); }
		}
		/// <summary>Gets syntax errors that prevent code compilation, if any.</summary>
		[// begin editor interaction
		 C1Category("Code"),
		 C1Description("Gets the string descriptions of any compiler errors.")
		 // end editor interaction
		]
		public string[] CodeErrors
		{
			get
			{
				if (_errs != null && _errs.Count > 0)
				{
					string[] s = new string[_errs.Count];
					_errs.CopyTo(s);
					return s;
				}
				return null;
			}
		}

		protected FunctionCodeTypeEnum m_codeType = FunctionCodeTypeEnum.Expr;
        [
        C1Category("Code"),
        DefaultValue(FunctionCodeTypeEnum.Expr),
        RefreshProperties(RefreshProperties.All),
        C1Description("Gets or sets whether the code will be compiled as formula, a method or as full compile unit.")
        ]
		public FunctionCodeTypeEnum CodeType
		{
			get { return m_codeType; }
			set
			{
				if (value != m_codeType)
				{
					m_codeType = value;
					Recompile();
					NotifyChanges();
				}
			}
		}

		protected FunctionCodeLanguageEnum m_codeLang = FunctionCodeLanguageEnum.CSharp;
        [
        C1Category("Code"),
        DefaultValue(FunctionCodeLanguageEnum.CSharp),
        RefreshProperties(RefreshProperties.All),
        C1Description("Gets or sets the programming language used for compiling (C# or VB).")
        ]
		public FunctionCodeLanguageEnum CodeLanguage
		{
			get { return m_codeLang; }
			set
			{
				if (value != m_codeLang)
				{
					m_codeLang = value;
					Recompile();
					NotifyChanges();
				}
			}
		}

		protected ChartLineStyle m_lstyle = new ChartLineStyle();
        [
        C1Category("Plot"),
        C1Description("Gets or sets the line style used for plotting the function.")
        ]
		public ChartLineStyle LineStyle
		{
			get { return m_lstyle; }
			set
			{
				if (m_lstyle != value)
				{
					m_lstyle = value;
					if (m_lstyle != null)
					{
						m_lstyle.setNotifyChanges(this);
						m_lstyle.m_limitedProps = true;
					}
					NotifyChanges();
				}
			}
		}

		protected PlotLinesMethodEnum m_method = PlotLinesMethodEnum.Lines;
		[
		C1Category("Plot"),
		DefaultValue(PlotLinesMethodEnum.Lines),
		C1Description("Gets or sets the method used for plotting the function.")
		]
		public PlotLinesMethodEnum PlotLinesMethod
		{
			get { return m_method; }
			set
			{
				if (value != m_method)
				{
					m_method = value;
					NotifyChanges();
				}
			}
		}

		protected int m_npoints = 200;
		[
		C1Category("Plot"),
		DefaultValue(200),
		C1Description("Gets or sets the number of points used when plotting the function.")
		]
		public int PlotNumPoints
		{
			get { return m_npoints; }
			set
			{
				if (m_npoints != value)
				{
					// Values outside 2..10000 are ignored without an error. At least two points
					// are needed for a nonzero step.
					if (value >= 2 && value <= 10000)
					{
						m_npoints = value;
						NotifyChanges();
					}
				}
			}
		}

		protected bool m_visible = true;
        [
        C1Category("Plot"),
        DefaultValue(true),
        C1Description("Gets or sets whether the function plot is visible.")
        ]
		public bool Visible
		{
			get { return m_visible; }
			set
			{
				if (m_visible != value)
				{
					m_visible = value;
					NotifyChanges();
				}
			}
		}

		protected bool m_legendEntry = true;
        [
        C1Description("Gets or sets whether the function will be shown in legend."),
        DefaultValue(true)
        ]
		public bool LegendEntry
		{
			get { return m_legendEntry; }
			set
			{
				if (m_legendEntry != value)
				{
					m_legendEntry = value;
					NotifyChanges();
				}
			}
		}

        protected string m_text = "";
        [
        C1Description("Gets or sets the label of the function.")
        ]
		public string Label
		{
			get { return m_text; }
			set
			{
				if (m_text != value)
				{
					m_text = value;
					NotifyChanges();
				}
			}
		}

		protected bool m_overData = true;
		[
		DefaultValue(true),
		C1Category("Plot"),
		C1Description("Gets or sets whether the function is plotted over or behind data series plots.")
		]
		public bool PlotOverData
		{
			get { return m_overData; }
			set
			{
				if (value != m_overData)
				{
					m_overData = value;
					NotifyChanges();
				}
			}
		}
        #endregion pub prop
        #region misc

        /// <summary>Releases all resources.</summary>
        public void Dispose()
		{
			if (_pen != null)
			{
				_pen.Dispose();
				_pen = null;
			}
			if (_fengineProxy != null)
			{
				FunctionEngineDomainProxy prx = _fengineProxy;
				// The field is cleared before disposal so a re-entrant Dispose does not dispose
				// the proxy twice.
				_fengineProxy = null; // prevent reentry
				prx.Dispose();
			}
		}
		/// <summary>Used to notify chart object when a logical change has been made.</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
        {
            if (_chart != null)
            {
				_chart.Dirty = true;
				_chart.Invalidate();
			}
		}
		/// <summary>Gets string description showing either Function's Label or Function's type.</summary>
		public override string ToString()
		{
			if (m_text != null && m_text.Length > 0)
				return m_text;
			else
				return base.ToString();
		}
		#endregion misc
        #region internal draw

		private bool IsValidPoint(PointF ptf)
		{
			if (float.IsNaN(ptf.X) ||
				float.IsNaN(ptf.Y) ||
				float.IsInfinity(ptf.X) ||
				float.IsInfinity(ptf.Y))
				return false;
			return true;
		}

		private bool IsLargeRange(PointF ptf, Point pt, float xrange, float yrange)
		{
			if (Math.Abs(ptf.X - pt.X) > xrange || Math.Abs(ptf.Y - pt.Y) > yrange)
				return true;
			return false;
		}

		private void DrawSolidLines(Graphics g, PointF[] pts)
		{
			for (int i = 0; i < pts.Length - 1; i++)
			{
				g.DrawLine(_pen, pts[i], pts[i + 1]);
			}
		}

		private void DrawPoints(Graphics g, PointF[] pts, Rectangle r, bool useOwnClipping)
		{
			if (useOwnClipping)
			{
				Array pp = ClipEngine.ClipPoints(r, pts);
				if (pp != null)
				{
					for (int i = 0; i < pp.Length; i++)
					{
						PointF[] p = (PointF[])pp.GetValue(i);
						if (m_method == PlotLinesMethodEnum.Lines)
						{
							// Thin solid pens draw segment by segment. Other pens use DrawLines so
							// dash patterns and joins continue along the polyline.
							if (_pen.Width == 1 && _pen.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
								DrawSolidLines(g, p);
							else
								g.DrawLines(_pen, p);
						}
						else
							g.DrawCurve(_pen, p);
					}
				}
			}
			else
			{
				if (m_method == PlotLinesMethodEnum.Lines)
					if (_pen.Width == 1 && _pen.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
						DrawSolidLines(g,pts);
					else
						g.DrawLines(_pen, pts);
				else
					g.DrawCurve(_pen, pts);
			}
		}

		/// <summary>Draws the <see cref="FunctionBase"/> object.</summary>
		internal void Draw(Graphics g)
		{
			if (_fcoll == null) return; // generate no errors

			PointF[] pts = GetPoints(true);			// yes, screen coords
			if (pts != null && LineStyle.Pattern != LinePatternEnum.None)
			{
				// pen
				if (_pen == null)
				{
					// The pen is created once and updated on each draw. Only the dash style comes
					// from the line style's pattern.
					_pen = new Pen(LineStyle.Color, (float)LineStyle.Thickness);
					_pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)LineStyle.Pattern;
					_pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
				}
				else
				{
					_pen.Color = LineStyle.Color;
					_pen.Width = (float)LineStyle.Thickness;
				}
				_pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)LineStyle.Pattern;
				
				//draw function
				ArrayList tpt = new ArrayList(pts.Length);
				Rectangle r = _fcoll.ChartData._chart._chartarea.PlotArea._rect;
				// A point more than 100 plot widths or heights from the centre of the plot area
				// switches that segment to ClipEngine clipping. Such coordinates are too far out
				// to pass straight to GDI+.
				float xrange = (float)100 /*pixels*/ * (r.Width);
				float yrange = (float)100 /*pixels*/ * (r.Height);
				Point ptmid = new Point((int)(r.X + (double)r.Width / 2), (int)(r.Y + (double)r.Height / 2));
				bool useOwnClipping = false;
				// Valid points are gathered into runs. Each invalid point flushes the run so far
				// (if it has at least two points) and starts a new one, so lines never join across
				// a break.
				for (int i = 0; i < pts.Length; i++)
				{
					if (IsValidPoint(pts[i]))
					{
						if (!useOwnClipping)
							useOwnClipping = IsLargeRange(pts[i], ptmid, xrange, yrange);
						tpt.Add(pts[i]);
					}
					else
					{
						if (tpt.Count > 1)
						{
							PointF[] p = new PointF[tpt.Count];
							tpt.CopyTo(p);
							DrawPoints(g,p, r,useOwnClipping);
						}
						tpt.Clear();
						// The clipping decision is made per run, so one far-off run does not force
						// clipping on the others.
						useOwnClipping = false;
					}
				}
				// If every point was valid, the original array is drawn as is. Otherwise only the
				// last run is drawn. A run of one point is never drawn.
				if (tpt.Count > 1 && tpt.Count != pts.Length)
				{
					PointF[] p = new PointF[tpt.Count];
					tpt.CopyTo(p);
					pts = p;
				}
				if (tpt.Count > 1)
				{
					DrawPoints(g, pts, r,useOwnClipping);
				}
			}
		}
		#endregion internal draw

		#region support methods
		/// <summary>Compiles function: This method is typically used in the Recompile method.</summary>
		protected object CreateFunction(string code, string parName, string prefix)
		{
			object func = null;
			//remove errors with prefix which will be recreate
			if (prefix.Length > 0)
			{
				string[] errs = new String[ErrorList.Count];
				ErrorList.CopyTo(errs);
				ErrorList.Clear();
				for (int i = 0; i < errs.Length; i++)
					if (!errs[i].StartsWith(prefix))
						ErrorList.Add(errs[i]);
			}
			else
				ErrorList.Clear();

			// Empty code leaves the compiled object null, which makes CodeValid false.
			if (code != null && code.Length > 0)
			{
				bool isDesign = (_chart != null && (_chart.IsDesign || _chart.m_wiz2formDesign));
				func = EngineCompile(m_codeLang, m_codeType, code, parName, ErrorList, prefix, isDesign);
			}
			return func;
		}

		/// <summary>Converts a string array to a multi-line string.</summary>
		protected string LinesToText(string[] ss)
		{
			if (ss == null || ss.Length == 0)
				return "";
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < ss.Length; i++)
			{
				sb.Append(ss[i]);
				if (i != ss.Length - 1)
					sb.Append("\n");
			}
			return sb.ToString();
		}
		
		/// <summary>Converts a multi-line string to a string array.</summary>
		protected string[] TextToLines(string txt)
		{
			if (txt == null || txt.Length == 0)
				return null;
			ArrayList al = new ArrayList();
			int start = 0;
			while (true)
			{	
				// Splitting is on "\n" only, so a "\r" before it stays in the line. A trailing
				// newline adds no empty last line.
				int pos = txt.IndexOf("\n", start);
				if (pos == -1)
					break;
				al.Add(txt.Substring(start, pos - start));
				start = pos + "\n".Length;
				if (start >= txt.Length)
					break;
			}
			if (start < txt.Length)
				al.Add(txt.Substring(start,txt.Length - start));

			string[] l = new string[al.Count];
			al.CopyTo(l);
			return l;
		}

		/// <summary>Calculate function</summary>
		protected double CalcFunction(double x, ISimpleFunction user, object compiled, CalculateFunctionEventHandler evh)
		{
			double result = 0;

			// A custom function takes priority over compiled code. The event handler runs last and
			// can replace the value from either.
			if (user != null)	// user-provided delegate
				result = user.Calculate(x);
			else if (compiled != null)
			{	// compiled function
				// The proxy is tried first. A compiled object with neither engine available yields
				// 0.
				if (_fengineProxy != null)
					result = _fengineProxy.Calculate(compiled, x);
				else if (_fengine != null)
					result = _fengine.Calculate(compiled, x);
				else
					result = 0;
			}
			if (evh != null)
			{	// notify evh
				CalculateFunctionEventArgs e = new CalculateFunctionEventArgs(x, result);
				evh(this, e);
				result = e.Result;
			}
			return result;
		}
		/// <summary>CalcFunction method override to process an array of values</summary>
		protected double[] CalcFunction(double[] x, ISimpleFunction user, object compiled, CalculateFunctionEventHandler evh)
		{
			if (x == null || x.Length == 0)
				return null;

			double[] result = new double[x.Length];
			if (user != null)	// user-provided delegate
			{
				for (int i = 0; i < x.Length; i++)
					result[i] = user.Calculate(x[i]);
			}
			else if (compiled != null)
			{	// compiled function
				// Without a custom function or compiled code, the result array stays all zeros
				// before the handler runs.
				if (_fengineProxy != null)
					result = _fengineProxy.Calculate(compiled, x);
				else if (_fengine != null)
					result = _fengine.Calculate(compiled, x);
			}

			if (evh != null)
			{	// notify evh
				for (int i = 0; i < x.Length; i++)
				{
					CalculateFunctionEventArgs e = new CalculateFunctionEventArgs(x[i], result[i]);
					evh(this, e);
					result[i] = e.Result;
				}
			}
			return result;
		}
		/// <summary>Recompile method. To be overriden.</summary>
		protected internal virtual void Recompile() { }
		#endregion support methods
		#region internal offset methods
		/// <summary>Gets extremums for auto-range calculation.</summary>
		internal void GetExtremums(ref double minx, ref double miny, ref double maxx, ref double maxy)
		{
			// Points are taken in data units. NaN marks breaks and is skipped. For a YFunction, x
			// extremes come only from fixed bounds, because automatic bounds follow the axis being
			// ranged.
			PointD[] pts = GetPointsD(false);
			bool isYFunction = (this is YFunction);
			if (pts != null)
			{
				for (int i = 0; i < pts.Length; i++)
				{
					if (!double.IsNaN(pts[i].X) && !double.IsNaN(pts[i].Y))
					{
						if (!isYFunction)
						{
							// The IsNaN test lets the first real value replace a NaN starting
							// extreme.
							if (pts[i].X < minx || double.IsNaN(minx))
								minx = pts[i].X;
						}
						if (pts[i].Y < miny)
							miny = pts[i].Y;
						if (!isYFunction)
						{
							if (pts[i].X > maxx || double.IsNaN(maxx))
								maxx = pts[i].X;
						}
						if (pts[i].Y > maxy)
							maxy = pts[i].Y;
					}
				}
				if (isYFunction)
				{
					if (!_automin)
					{
						if (_min < minx || double.IsNaN(minx))
							minx = _min;
					}
					if (!_automax)
					{
						if (_max > maxx || double.IsNaN(maxx))
							maxx = _max;
					}
				}
			}
		}
		/// <summary>Gets extremums for auto-range calculation.</summary>
		internal void GetExtremumsPos(ref double minx, ref double miny, ref double maxx, ref double maxy)
		{
			// This is the same as GetExtremums but takes only positive values, for logarithmic
			// axes.
			PointD[] pts = GetPointsD(false);
			bool isYFunction = (this is YFunction);
			if (pts != null)
			{
				for (int i = 0; i < pts.Length; i++)
				{
					if (!double.IsNaN(pts[i].X) && !double.IsNaN(pts[i].Y))
					{
						if (!isYFunction)
						{
							if (pts[i].X < minx || double.IsNaN(minx))
								if(pts[i].X > 0)
									minx = pts[i].X;
						}
						if (pts[i].Y < miny && pts[i].Y > 0)
							miny = pts[i].Y;
						if (!isYFunction)
						{
							if (pts[i].X > maxx || double.IsNaN(maxx))
								if(pts[i].X > 0)
									maxx = pts[i].X;
						}
						if (pts[i].Y > maxy && pts[i].Y > 0)
							maxy = pts[i].Y;
					}
				}
				if (isYFunction)
				{
					if (!_automin)
					{
						if (_min < minx || double.IsNaN(minx))
							if(_min > 0)
								minx = _min;
					}
					if (!_automax)
					{
						if (_max > maxx || double.IsNaN(maxx))
							if(_max > 0)
								maxx = _max;
					}
				}
			}
		}
		#endregion internal offset methods
		#region abstract members
		/// <summary>To be overridden. Gets points to draw.</summary>
		protected abstract PointF[] GetPoints(bool screen);
		/// <summary>To be overridden. Gets points to draw.</summary>
		internal abstract PointD[] GetPointsD(bool screen);
		#endregion abstract members
	}

	/// <summary>
	/// Inherits from Function to plot on the y-axis of a chart.   A y-plot function has domain x, for example y=f(x). 
	/// </summary>
	public class YFunction : FunctionBase, ICloneable
	{		
		#region ctor and ICloneable
		/// <summary>Initializes a new empty instance of the YFunction class.</summary>
		public YFunction()
			: base()
		{ }
		/// <summary>Initializes a new instance of YFunction class.</summary>
		public YFunction(bool Disposable)
			: base(Disposable)
		{ }
		//+internal use for copying YFunction objects inside the collection
		object ICloneable.Clone()
		{
			YFunction val = new YFunction(_byProxy);
			val._automax = _automax;
			val._automin = _automin;
			val._max = _max;
			val._min = _min;
			val._codeText = _codeText;
			// The clone compiles its own copy, because compiled objects belong to the engine they
			// were compiled in. It then recompiles after the language and code type are copied.
			val._compCalcY = CreateFunction(_codeText, "x", "");
			val.m_codeLang = m_codeLang;
			val.m_codeType = m_codeType;
			val.m_legendEntry = m_legendEntry;
			if (m_lstyle != null)
			{
				val.m_lstyle = (ChartLineStyle)((ICloneable)m_lstyle).Clone();
				val.m_lstyle.setNotifyChanges(val);
				val.m_lstyle.m_limitedProps = true;
			}
			val.m_method = m_method;
			val.m_npoints = m_npoints;
			val.m_overData = m_overData;
			val.m_text = m_text;
			val.m_visible = m_visible;
			val._byProxy = _byProxy;
			val.Recompile();
			return val;
		}
		#endregion ctor and ICloneable

		#region properties
		private static int PixPerPoint = 3;
		private static int MinNumPoints = 20;

		//public properties
        /// <summary>
        /// Gets or sets whether the maximum X is calculated automatically.
        /// </summary>
        [
            // begin editor interaction
		    C1Category("Plot"),
		    DefaultValue(true),
		    RefreshProperties(RefreshProperties.All),
		    C1Description("Gets or sets whether the maximum X value is calculated automatically.")
            // end editor interaction
        ]
		public bool AutoMax
		{
			get { return _automax; }
			set
			{
				if (value != _automax)
				{
					// When automatic mode is turned off, the current effective maximum (the axis
					// maximum) is stored so the plot does not jump.
					if (!value)
						_max = Max;
					_automax = value;
					NotifyChanges();
				}
			}
		}

        /// <summary>
        /// Gets or sets whether the minimum X is calculated automatically.
        /// </summary>
        [
            // begin editor interaction
		    C1Category("Plot"),
		    DefaultValue(true),
		    RefreshProperties(RefreshProperties.All),
		    C1Description("Gets or sets whether the minimum X value is calculated automatically.")
            // end editor interaction
        ]
		public bool AutoMin
		{
			get { return _automin; }
			set
			{
				if (value != _automin)
				{
					if (!value)
						_min = Min;
					_automin = value;
					NotifyChanges();
				}
			}
		}

		private string _codeText = "";
        /// <summary>Gets or sets the function code.</summary>
        [
            // begin editor interaction
            Browsable(false),
		    C1Description("Gets or sets the function code.")
            // end editor interaction
        ]
		public string CodeText
		{
			get { return _codeText; }
			set
			{
				if (value != _codeText)
				{
					_codeText = value;
					_compCalcY = CreateFunction(_codeText, "x", "");
					NotifyChanges();
				}
			}
		}
        /// <summary>Gets or sets the function code through lines.</summary>
        [
            // begin editor interaction
		    C1Category("Code"),
		    RefreshProperties(RefreshProperties.All),
		    TypeConverter(typeof(TypeConverter)),
		    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		    EditorBrowsable(EditorBrowsableState.Never),
		    C1Description("Gets or sets the multi-line presentation of the function code.")
            // end editor interaction
        ]
		public string[] CodeLines
		{
			get { return  TextToLines(CodeText); }
			set { CodeText = LinesToText(value); }
		}

		/// <summary>End-user can assign a custom function object to override C1Chart internal function calculations.</summary>
		[
		 Browsable(false),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		 C1Description("Gets or sets a user-defined custom function object.")
		]
		public ISimpleFunction CustomFunction
		{
			get { return _userCalcY; }
			set
			{
				_userCalcY = value;
				NotifyChanges();
			}
		}
        /// <summary>
        /// Gets or sets the maximum of the range on which the function is plotted. 
        /// </summary>
        [
        // begin editor interaction
		    RefreshProperties(RefreshProperties.All),
		    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		    C1Category("Plot"),
		    C1Description("Gets or sets the maximum X value of the plotted function.")
        // end editor interaction
        ]
		public double MaxX
		{
			get { return Max; }
			set { Max = value; }
		}
        /// <summary>
        /// Gets or sets the minimum of the range on which the function is plotted. 
        /// </summary>
        [
        // begin editor interaction
        RefreshProperties(RefreshProperties.All),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Category("Plot"),
        C1Description("Gets or sets the minimum X value of the plotted function.")
        // end editor interaction
        ]
		public double MinX
		{
			get { return Min; }
			set { Min = value; }
		}
		/// <summary>
		/// Gets or sets the maximum of the range on which the function is plotted. 
		/// Used in M-language as "max".
		/// Not available in Designer grid.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override double Max 
		{
			get
			{
				// While automatic, the bound follows the chart's X axis. The stored _max is used
				// only when fixed or when there is no chart.
				if (_automax && _chart != null)
					return _chart._chartarea.AxisX.Max;
				else
					return base.Max;
			}
			set
			{
				if (value != _max || _automax)
				{
					double len = 0;
					// If the new maximum falls below the minimum, the current width is kept by
					// moving the minimum as well. For example, with range 0..10 and Max = -5, the
					// range becomes -15..-5 and both bounds are fixed.
					if (value < Min)
						len = Max - Min;
					_max = value;
					_automax = false;
					if (len > 0)
					{
						_min = _max - len;
						_automin = false;
					}
					NotifyChanges();
				}
			}
		}
        /// <summary>
        /// Determines whether the Max property should be serialized.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMax() { return !_automax; }

		/// <summary>
		/// Gets or sets the minimum of the range on which the function is plotted. 
		/// Used in M-language as "min".
		/// Not available in Designer grid.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override double Min 
		{
			get
			{
				if (_automin && _chart != null)
                    return _chart._chartarea.AxisX.Min;
				else
					return base.Min;
			}
			set
			{
				if (value != _min || _automin)
				{
					double len = 0;
					// This mirrors the Max setter. For example, with range 0..10 and Min = 20, the
					// range becomes 20..30.
					if (value > Max)
						len = Max - Min;
					_min = value;
					_automin = false;
					if (len > 0)
					{
						_max = _min + len;
						_automax = false;
					}
					NotifyChanges();
				}
			}
		}
		
		/// <summary>
		/// Determines whether the Min property should be serialized.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMin() { return !_automin; }
		#endregion properties
		#region methods
		/// <summary>Gets sy value by argument value passed.</summary>
		public double GetY(double x)
		{
			return CalcFunction(x, _userCalcY, _compCalcY, CalculateY);
		}
		/// <summary>Gets array of sy values by array of argument values given.</summary>
		public double[] GetYValues(double[] x)
		{
			return CalcFunction(x, _userCalcY, _compCalcY, CalculateY);
		}
		#endregion methods

		#region YFunction events
		/// <summary>Using this event you can perform custom calculations for function Y-values.</summary>
		public event CalculateFunctionEventHandler CalculateY;

		#endregion YFunction events
		#region overridden methods for support
		/// <summary>Gets points to draw.</summary>
		protected override PointF[] GetPoints(bool screen)
		{
			// Code that was entered but failed to compile hides the plot, even if a custom
			// function or event handler exists.
			if (!CodeValid && CodeText.Length > 0)
				return null;
			if (!CodeValid && _userCalcY == null && CalculateY == null)
				return null;

			double max = _automax ? _chart.ChartArea.AxisX.Max : _max;
			double min = _automin ? _chart.ChartArea.AxisX.Min : _min;
			// An inverted fixed range is not kept. Each fixed bound is switched back to automatic,
			// which changes _automin/_automax as a side effect of computing points.
			if (min > max)
			{
				if (!_automax)
				{
					_automax = true;
					max = _chart.ChartArea.AxisX.Max;
				}
				if (!_automin)
				{
					_automin = true;
					min = _chart.ChartArea.AxisX.Min;
				}
			}
			int np = GetNPoints(PixPerPoint, MinNumPoints);
			// For example, min 0, max 10 and 200 points give a step of 10/199 ≈ 0.0503. A zero or
			// negative step means an empty range and no points.
			double step = (max - min) / (np - 1);
			if (step <= 0)
				return null;
			PointF[] pts = new PointF[np];						// coords in screen
			double[] argArray = new double[np];					// x-quantities
			argArray[0] = min;
			double[] valArray;

			// Each x is built by adding to the previous one, so rounding error builds up and the
			// last x may differ slightly from max.
			for (int i = 1; i < np; i++)
				argArray[i] = argArray[i - 1] + step;			// arg-coords

			// All values are computed in one batch call so a compiled function crosses the engine
			// (or proxy) boundary once rather than once per point.
			valArray = GetYValues(argArray);					// val-coords

			for (int i = 0; i < np; i++)
			{
				double argval = argArray[i];
				double val = valArray[i];
				int singularity = 0;
				if (i != 0)
				{
					// A -1 result blanks the previous point, which was already written. This is
					// why the points are filled in one forward pass with one step of look-back.
					singularity = HasSingularity(argArray[i-1],valArray[i-1],argval,val);
					if (singularity == -1)
					{
						pts[i-1].X = float.NaN;
						pts[i-1].Y = float.NaN;
					}
				}
				

				// NaN in the output ends the current line segment; Draw and GetExtremums both skip
				// NaN points.
				if ((IsHole(argval) || IsHole(val)) || singularity == 1)
				{
					// doesn't starts a new line segment
					pts[i].X = float.NaN;
					pts[i].Y = float.NaN;
				}
				else
				{
					if (screen)
						pts[i] = ConvertPoint(argval, val);			// pixel coords
					else
					{
						pts[i].X = (float)argval;
						pts[i].Y = (float)val;
					}
				}
			}
			return pts;
		}
		internal override PointD[] GetPointsD(bool screen)
		{
			if (!CodeValid && CodeText.Length > 0)
				return null;
			if (!CodeValid && _userCalcY == null && CalculateY == null)
				return null;

			double max = _automax ? _chart.ChartArea.AxisX.Max : _max;
			double min = _automin ? _chart.ChartArea.AxisX.Min : _min;
			if (min > max)
			{
				if (!_automax)
				{
					_automax = true;
					max = _chart.ChartArea.AxisX.Max;
				}
				if (!_automin)
				{
					_automin = true;
					min = _chart.ChartArea.AxisX.Min;
				}
			}
			int np = GetNPoints(PixPerPoint, MinNumPoints);
			double step = (max - min) / (np - 1);
			if (step <= 0)
				return null;
			PointD[] pts = new PointD[np];						// coords in screen
			double[] argArray = new double[np];					// x-quantities
			argArray[0] = min;
			double[] valArray;

			for (int i = 1; i < np; i++)
				argArray[i] = argArray[i - 1] + step;			// arg-coords

			valArray = GetYValues(argArray);					// val-coords

			for (int i = 0; i < np; i++)
			{
				double argval = argArray[i];
				double val = valArray[i];
				int singularity = 0;
				if (i != 0)
				{
					singularity = HasSingularity(argArray[i-1],valArray[i-1],argval,val);
					if (singularity == -1)
					{
						pts[i-1].X = double.NaN;
						pts[i-1].Y = double.NaN;
					}
				}
				

				if ((IsHole(argval) || IsHole(val)) || singularity == 1)
				{
					// doesn't starts a new line segment
					pts[i].X = double.NaN;
					pts[i].Y = double.NaN;
				}
				else
				{
					pts[i].X = (double)argval;
					pts[i].Y = (double)val;					
				}
			}
			return pts;
		}

		/// <summary>Recompile method. To be overriden.</summary>
		protected internal override void Recompile()
		{
			_compCalcY = CreateFunction(_codeText, "x", "");
		}
		#endregion overridden methods for support

		#region YFunction internal methods
		/// <summary>Checks formula function for y-values difference of given x.
		/// Returns: 0 if no singularity was found; -1 the first point of the second line section; 1 the second point of the second line section.
		/// </summary>
		private int HasSingularity(double x1, double y1, double x2, double y2)
		{
			// With no valid previous point there is no segment to split.
			if (IsHole(x1) || IsHole(y1))
				return 0;
			
			// Only a sign change between neighbouring samples can mark a singularity. Samples with
			// the same sign are always joined, however steep the line between them.
			if ((y1 > 0 && y2 < 0) || (y1 < 0 && y2 > 0))
			{
				double absval = Math.Abs(y2-y1);
				double xval1 = x1;
				double xval2 = x2;
				int num = 0;
				// Bisects the interval between the two samples, at most about seven times, to tell
				// a pole, where the values keep growing apart, from a sign change that stays
				// continuous.
				while (true)
				{
					double xvalmid = 0.5 * (xval2 + xval1);
					double yval = GetY(xvalmid);
					// The midpoint value is a hole, or the limit has been reached. The side with
					// the larger jump from the midpoint value gets the break: -1 blanks the first
					// point, 1 blanks the second.
					if (IsHole(yval) || num > 5)
					{
						if (yval - y1 < y2 - yval)
							return -1;
						else
							return 1;
					}

					double newabsval = 0;
					// A midpoint value of exactly zero has a sign matching neither end. newabsval
					// then stays 0, which is less than absval, so the loop ends with no break.
					if (Math.Sign(yval) == Math.Sign(y1))
					{
						newabsval = Math.Abs(y2 - yval);
						xval1 = xvalmid;
					}
					if (Math.Sign(yval) == Math.Sign(y2))
					{
						newabsval = Math.Abs(yval - y1);
						xval2 = xvalmid;
					}
					// The gap has shrunk, so the function is taken to cross zero continuously
					// between the samples, and the method returns 0 (no break).
					if (newabsval < absval)
						break;

					num++;
				}
			}
			return 0;
		}
		#endregion YFunction internal methods
	}
}
