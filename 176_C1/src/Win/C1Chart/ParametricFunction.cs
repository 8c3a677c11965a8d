namespace C1.Win.C1Chart
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using C1.Util.Localization;

	/// <summary>
	/// Class to represent and draw a parametric function.
	/// </summary>
	public class ParametricFunction : FunctionBase, ICloneable
	{
		object ICloneable.Clone()
		{
			// Builds the copy with the same proxy setting and copies state field by field; the
			// line style is cloned rather than shared so that edits to the copy's style notify the
			// copy, not this function.
			ParametricFunction newpf = new ParametricFunction(_byProxy);
			newpf._automax = _automax;
			newpf._automin = _automin;
			newpf._max = _max;
			newpf._min = _min;
			newpf._codeTextX = _codeTextX;
			// The compiled X and Y objects are produced afresh from the code text rather than
			// copied, so the copy does not share compiled objects with this function.
			newpf._compCalcX = CreateFunction(_codeTextX, "t", "X: ");
			newpf._codeTextY = _codeTextY;
			newpf._compCalcY = CreateFunction(_codeTextY, "t", "Y: ");
			newpf.m_codeLang = m_codeLang;
			newpf.m_codeType = m_codeType;
			newpf.m_legendEntry = m_legendEntry;
			if (m_lstyle != null)
			{
				newpf.m_lstyle = (ChartLineStyle)((ICloneable)m_lstyle).Clone();
				newpf.m_lstyle.setNotifyChanges(newpf);
				// Marks the cloned style as limited, as it is for a line style owned by a
				// function.
				newpf.m_lstyle.m_limitedProps = true;
			}
			
			newpf.m_method = m_method;
			newpf.m_npoints = m_npoints;
			newpf.m_overData = m_overData;
			newpf.m_text = m_text;
			newpf.m_visible = m_visible;
			newpf._byProxy = this._byProxy;

			// Recompile runs last so that the copied language and code type apply; the
			// compilations above ran before those fields were set.
			newpf.Recompile();
			return newpf;
		}
		#region fields

		private string _codeTextX = "";
		private string _codeTextY = "";
		internal Object _compCalcX;
		internal ISimpleFunction _userCalcX;
		#endregion

		/// <summary>
		/// Creates a parametric function with default parameters:
		/// Min t = 0, Max t = 1.
		/// </summary>
		public ParametricFunction()
		{
			_min = 0;
			_max = 1;
		}

		/// <summary>
		/// Creates a parametric function with default parameters:
		/// Min t = 0, Max t = 1.
		/// </summary>
		/// <param name="Disposable">True if the function needs a reference to a pre-allocated chart, false otherwise.</param>
		public ParametricFunction(bool Disposable):base(Disposable)
		{
			_min = 0;
			_max = 1;
		}

		/// <summary>
		/// Gets a value indicating whether the code is supplied
		/// and can be executed properly.
		/// </summary>
		public override bool CodeValid
		{
			get
			{
				// Only code text is checked here; custom function objects and the calculate events
				// are handled separately in GetPoints.
				return _compCalcX != null && _compCalcY != null;
			}
		}

		#region public properties

		/// <summary>
		/// Gets or sets the function code for the x value calculation.
		/// </summary>
		[Browsable(false), C1Description("Gets or sets the function code for the x value calculation.")]
		public string CodeTextX
		{
			get
			{
				return _codeTextX;
			}
			set
			{
				// Assigning the same text does nothing, which avoids a recompile and a repaint.
				if (value != _codeTextX)
				{
					_codeTextX = value;
					// The text is compiled at once, so a failed compile leaves the compiled object
					// null and CodeValid false until the text changes again.
					_compCalcX = CreateFunction(_codeTextX, "t", "X: ");
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the function code for the y value calculation.
		/// </summary>
		[Browsable(false), C1Description("Gets or sets the function code for the y value calculation.")]
		public string CodeTextY
		{
			get
			{
				return _codeTextY;
			}
			set
			{
				if (value != _codeTextY)
				{
					_codeTextY = value;
					_compCalcY = CreateFunction(_codeTextY, "t", "Y: ");
					NotifyChanges();
				}
			}				
		}

		/// <summary>
		/// Gets or sets the multi-line presentation of the function code for the X value calculation.
		/// </summary>
		[C1Category("Code"), 
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		TypeConverter(typeof(System.ComponentModel.TypeConverter)),
		C1Description("Gets or sets the multi-line presentation of the function code for the x value calculation.")]
		public string[] CodeLinesX
		{
			get
			{
				return TextToLines(CodeTextX);				
			}
			set
			{
				CodeTextX = LinesToText(value);
			}
		}

		/// <summary>
		/// Gets or sets the multi-line presentation of the function code for the y value calculation.
		/// </summary>
		[C1Category("Code"), 
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		TypeConverter(typeof(System.ComponentModel.TypeConverter)),
		C1Description("Gets or sets the multi-line presentation of the function code for the y value calculation.")]
		public string[] CodeLinesY
		{
			get
			{
				return TextToLines(CodeTextY);				
			}
			set
			{
				CodeTextY = LinesToText(value);
			}
		}
		
		/// <summary>
		/// Gets or sets a custom function object for the x value calculation.
		/// </summary>
		/// <remarks>
		/// The object should be set to an instance of the class implementing 
		/// the ISimpleFunction interface containing the Calculate method which
		/// returns the x values calculated with the function.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false), C1Description("Gets or sets a custom function object for the x value calculation.")]
		public ISimpleFunction CustomFunctionX
		{
			get
			{
				return _userCalcX;
			}
			set
			{
				_userCalcX = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the maximum parameter value when plotting the function.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category("Plot"), C1Description("Gets or sets the maximum parameter value when plotting the function.")]
		public double MaxT
		{
			get
			{
				return Max;
			}
			set
			{
				Max = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum parameter value when plotting the function.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category("Plot"), C1Description("Gets or sets the minimum parameter value when plotting the function.")]
		public double MinT
		{
			get
			{
				return Min;
			}
			set
			{
				Min = value;
			}
		}

		#endregion
		/// <summary>
		/// Gets or sets the maximum parameter value when plotting the function.
		/// </summary>
		[DefaultValue(1.0)]
		public override double Max
		{
			get
			{
				return base.Max;
			}
			set
			{
				base.Max = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum parameter value when plotting the function.
		/// </summary>
		[DefaultValue(0.0)]
		public override double Min
		{
			get
			{
				return base.Min;
			}
			set
			{
				base.Min = value;
			}
		}

		/// <summary>
		/// Gets or sets a custom function object for the y value calculation.
		/// </summary>
		/// <remarks>
		/// The object should be set to an instance of the class implementing 
		/// the ISimpleFunction interface containing the Calculate method which
		/// returns the y values calculated with the function.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false), C1Description("Gets or sets the custom function object for the y value calculation.")]
		public ISimpleFunction CustomFunctionY
		{
			get
			{
				return _userCalcY;
			}
			set
			{
				_userCalcY = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Calculates the x value of the function.
		/// </summary>
		/// <param name="t">A parameter of the function.</param>
		/// <returns>The X value of the function corresponding to the given parameter.</returns>
		public double GetX(double t)
		{
			return CalcFunction(t, _userCalcX, _compCalcX, CalculateX);
		}

		/// <summary>
		/// Calculates the x values of the function from the specified array.
		/// </summary>
		/// <remarks>
		/// The input array must contain double values.
		/// </remarks>
		/// <param name="t">The array of parameter values of the function.</param>
		/// <returns>An array of the x values calculated with the function.</returns>
		public double[] GetXValues(double[] t)
		{
			return CalcFunction(t, _userCalcX, _compCalcX, CalculateX);
		}

		/// <summary>
		/// Calculates the y value of the function.
		/// </summary>
		/// <param name="t">A parameter of the function.</param>
		/// <returns>The Y value of the function corresponding to the given parameter.</returns>
		public double GetY(double t)
		{
			return CalcFunction(t, _userCalcY, _compCalcY, CalculateY);
		}

		/// <summary>
		/// Calculates the y values of the function from the specified array.
		/// </summary>
		/// <remarks>
		/// The input array must contain double values.
		/// </remarks>
		/// <param name="t">The array of parameter values of the function.</param>
		/// <returns>An array of the y values calculated with the function.</returns>
		public double[] GetYValues(double[] t)
		{
			return CalcFunction(t, _userCalcY, _compCalcY, CalculateY);
		}

		private static int PixPerPoint = 2;
		private static int MinNumPoints = 50;

		/// <summary>
		/// The event occurring when the function is calculated.
		/// </summary>
		public event CalculateFunctionEventHandler CalculateX;

		/// <summary>
		/// The event occurring when the function is calculated.
		/// </summary>
		public event CalculateFunctionEventHandler CalculateY;

		/// <summary>
		/// Gets the array of points for drawing
		/// </summary>
		/// <param name="screen">If true, the points are converted to screen coordinates;
		/// if false, the points are in drawing coordinates.</param>
		/// <returns>The array of PointF objects for drawing.</returns>
		protected override PointF[] GetPoints(bool screen)
		{
			// Code text that fails to compile hides the curve, even if custom objects or events
			// are present.
			if(!CodeValid)
				if(CodeTextX.Length > 0 || CodeTextY.Length > 0)
					return null;

			// With no usable compiled code, both axes need either a custom object or a handler;
			// otherwise there is nothing to plot.
			if (!CodeValid)
			{
				if (_userCalcY == null && CalculateY == null)
					return null;
				if (_userCalcX == null && CalculateX == null)
					return null;
			}
			
			// The sample count comes from the plot width at two pixels per point, with at least
			// fifty points.
			int npoints = GetNPoints(PixPerPoint,MinNumPoints);
			//calculate real values
			double h = (_max - _min) / (npoints - 1);
			// An empty or reversed range gives a step of zero or less, so nothing is drawn. For
			// example, Min 0 and Max 1 with 51 points give a step of 0.02.
			if (h <= 0)
				return null;
			PointF[] a = new PointF[npoints];
			double[] par = new double[npoints];
			par[0] = _min;
			// Parameter values are accumulated by repeated addition, so the last one can differ
			// slightly from Max through rounding.
			for (int j = 1; j < npoints; j++)
				par[j] = par[j-1] + h;
			double[] x = GetXValues(par);
			double[] y = GetYValues(par);
			for (int j = 0; j < npoints; j++)
			{
				double t = par[j];
				double xx = x[j];
				double yy = y[j];

				int singularity = 0;
				if (j != 0)
				{
					// The X series is checked first; the Y series is checked only when X shows no
					// jump between these samples.
					singularity = HasSingularity(par[j - 1], x[j - 1], t, xx, true);
					if (singularity == 0)
						singularity = HasSingularity(par[j - 1], y[j - 1], t, yy, false);						
				}

				// A result of -1 puts the break on the previous point, so its coordinates are set
				// to NaN, which splits the line there.
				if (singularity == -1)
				{
					a[j - 1].X = float.NaN;
					a[j - 1].Y = float.NaN;
				}
				// A hole or a jump onto this point makes it NaN, so no segment is drawn across the
				// break.
				if (IsHole(xx) || IsHole(yy) || singularity == 1)
				{
					a[j].X = float.NaN;
					a[j].Y = float.NaN;				
				}
				else
				{
					if (screen)
					{
						a[j] = ConvertPoint(xx, yy);
					}
					else
					{
						a[j] = new PointF((float)xx, (float)yy);
					}
				}
			}
			return a;
		}

		/// <summary>
		/// Mirrors GetPoints but keeps double precision and never converts to screen coordinates,
		/// whatever the screen flag is.
		/// </summary>
		internal override PointD[] GetPointsD(bool screen)
		{
			if (!CodeValid)
				if (CodeTextX.Length > 0 || CodeTextY.Length > 0)
					return null;

			if (!CodeValid)
			{
				if (_userCalcY == null && CalculateY == null)
					return null;
				if (_userCalcX == null && CalculateX == null)
					return null;
			}

			int npoints = GetNPoints(PixPerPoint, MinNumPoints);
			//calculate real values
			double h = (_max - _min) / (npoints - 1);
			if (h <= 0)
				return null;
			PointD[] a = new PointD[npoints];
			double[] par = new double[npoints];
			par[0] = _min;
			for (int j = 1; j < npoints; j++)
				par[j] = par[j - 1] + h;
			double[] x = GetXValues(par);
			double[] y = GetYValues(par);
			for (int j = 0; j < npoints; j++)
			{
				double t = par[j];
				double xx = x[j];
				double yy = y[j];

				int singularity = 0;
				if (j != 0)
				{
					singularity = HasSingularity(par[j - 1], x[j - 1], t, xx, true);
					if (singularity == 0)
						singularity = HasSingularity(par[j - 1], y[j - 1], t, yy, false);
				}

				if (singularity == -1)
				{
					a[j - 1].X = double.NaN;
					a[j - 1].Y = double.NaN;
				}
				if (IsHole(xx) || IsHole(yy) || singularity == 1)
				{
					a[j].X = double.NaN;
					a[j].Y = double.NaN;
				}
				else
				{
					a[j].X = xx;
					a[j].Y = yy;
				}
			}
			return a;
		}

		// checks between two neighbour points
		private int HasSingularity(double x1, double y1, double x2, double y2, bool isXItem)
		{
			// A hole on the earlier point means there is nothing to connect, so no break is
			// reported.
			if (IsHole(x1) || IsHole(y1))
				return 0;
			if (y1 > 0 && y2 < 0 || y1 < 0 && y2 > 0)
			{
				double ysep = Math.Abs(y2 - y1);
				double left = x1;
				double right = x2;
				int iter = 0;
				for (; ; )
				{
					double xm = (right + left) * 0.5;
					double ym = isXItem ? GetX(xm) : GetY(xm);
					// When the midpoint value is a hole or six halvings have not settled the
					// question, this is treated as a singularity, and the break goes on the side
					// whose value is nearer to the midpoint value.
					if (IsHole(ym) || iter > 5)
					{
						if (ym - y1 < y2 - ym)
							return -1;
						else
							return 1;
					}
					double dist = 0;
					// The interval is narrowed toward the side that still spans the sign change.
					if (Math.Sign(ym) == Math.Sign(y1))
					{
						dist = Math.Abs(y2 - ym);
						left = xm;
					}
					if (Math.Sign(ym) == Math.Sign(y2))
					{
						dist = Math.Abs(ym - y1);
						right = xm;
					}

					// A remaining gap smaller than the first one means the values are closing in
					// on zero, so this is a continuous crossing rather than a pole.
					if (dist < ysep)
						break;
					iter++;
				}
			}
			return 0;
		}

		/// <summary>
		/// Compiles the function code.
		/// </summary>
		protected internal override void Recompile()
		{
			// Both axes are recompiled together so that they use the current language and code
			// type.
			_compCalcX = CreateFunction(_codeTextX, "t", "X: ");
			_compCalcY = CreateFunction(_codeTextY, "t", "Y: ");
		}
	}
}
