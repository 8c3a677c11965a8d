using System;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
  class Regression
  {
    #region Enumerations(FitTypeEnum)
    public enum FitTypeEnum { Polynom=0, Exponent=1, Logarithmic=2, Power=3, Fourier=4, CustomLinear=5};
    #endregion

    #region Members
    private double[] _xdata;
    private double[] _ydata;
    private double[] _coeffs;
    private FitTypeEnum _fit;
    private bool _solved;

    private bool _useyintercept;
    private double _yintercept;
    #endregion Members
		
    #region internal methods
    internal void SetDirty()
    {
      _solved = false;
    }
    #endregion methods

    #region properties
    #region public Interface

    // regression order
    int _order=2;
    public Regression()
    {
    }
    public Regression(double[] xData, double[] yData, FitTypeEnum ft)
      :this(xData, yData, ft, 2)
    {
    }
    public Regression(double[] xData, double[] yData, FitTypeEnum ft, int order)
    {
      _fit = ft;
      _order = order;
      Solve(xData, yData, null);
    }

    public FitTypeEnum FitType
    {
      get { return _fit; }
      set
      {
        if (_fit != value)
        {
          _fit = value;
          _solved = false;
        }
      }
    }
    
    public int Order
    {
      get { return _order; }
      set
      {
        if (_order != value)
        {
          _order = value;
          _solved = false;
        }
      }
    }

    public double[] Coefficients
    {
      get { return _solved ? _coeffs : null; }
    }

    public bool Solved
    {
      get { return _solved; }
    }

    public bool UseYIntercept
    {
      get { return _useyintercept; }
      set 
      { 
        if (_useyintercept != value)
        {
          _useyintercept = value;
          _solved = false;
        }
      }
    }
    public double YIntercept 
    {
      get { return _yintercept; }
      set 
      { 
        if (_yintercept != value)
        {
          _yintercept = value;
          _solved = false;
        }
      }
    }
    #endregion public Interface

    public bool Solve(double[] xData, double[] yData, RegressionStatistics rs)
    {
      _solved = false;
      
      int n = xData.Length;
      if (yData.Length != n)
        throw new ArgumentException(C1Localizer.GetString("x and y arrays must have the same length"));

      try
      {
        _xdata = xData;
        _ydata = yData;
        if (_coeffs==null || _coeffs.Length != _order)
          _coeffs = new double[_order];

        if (_fit==FitTypeEnum.Polynom && _useyintercept)
        {
          if (_yintercept!=0)
          {
            //recalculate data to have a zero yintercept
            _ydata = (double[])yData.Clone();
            for(int i=0; i<_ydata.Length; i++)
              _ydata[i] -= _yintercept;
          }
          _coeffs[0] = _yintercept;
        }
        if (rs != null)
        {
          double[] coeffs = new double[n];
          double[] levs = new double[n];
          int order = 2;
          if(_fit == FitTypeEnum.Fourier || _fit == FitTypeEnum.Polynom)
            order = _order;
          double sterr = 0, ssresid = 0;
          LeastSquaresMethod.SolveLeastSquares(n, _xdata, _ydata, _order, _coeffs, (LeastSquaresMethod.FitType)_fit, coeffs, levs, ref sterr, ref ssresid, _useyintercept, false);
          rs._coeffs = _coeffs;
          rs._sterr = sterr;
          rs._ssresid = ssresid;
          
          //regression stats
          if (_fit == FitTypeEnum.Polynom && _useyintercept)
          {
            //Excel uses R2 = 1 - ssresid/sstot (sstot - total sum of squares)
            double sstot = 0.0;
						rs._ssreg = 0.0;
            for (int i = 0; i < n; i++)
            {
              sstot += _ydata[i]*_ydata[i];
              rs._ssreg += coeffs[i]*_ydata[i];
            }
            rs._r2 = 1 - rs._ssresid/sstot;
            rs._df = n-order+1;
						rs._fstat = (rs._ssreg*rs._df) / (rs._ssresid) / (n - rs._df);//http://support.microsoft.com/kb/828533/en-us
          }
          else
          {
            rs._ssreg = Statistics.Variance(coeffs)*(n-1);
						rs._df = n - order;
						rs._fstat = (rs._ssreg * rs._df) / (rs._ssresid) / (n - rs._df - 1);//http://support.microsoft.com/kb/828533/en-us
            rs._r2 = Statistics.RSQ(_ydata, coeffs);
          }
        }
        else
        {
          LeastSquaresMethod.SolveLeastSquares(n, _xdata, _ydata, _order, _coeffs, (LeastSquaresMethod.FitType)_fit, _useyintercept);
        }
        _solved = true;
      }
      catch
      {
        _solved = false;
      }
      return _solved;
    }
    #endregion properties

    public double GetY(double x)
    {
      if (_coeffs != null)
        return LeastSquaresMethod.Aproximate((LeastSquaresMethod.FitType)_fit, _coeffs, x);
      else
        throw new Exception(C1Localizer.GetString("Regression coefficients are not calculated"));
    }
  }

	/// <summary>
	/// RegressionStatistics class: some statistics returned as overall result of Regression.Solve
	/// </summary>
#if !(WPF) && !(CLR45)
  [TypeConverter(typeof(ExpandableObjectConverter))]
#endif
  public class RegressionStatistics
	{
    #region Members
    /// <summary>
    /// Coefficients of regression equation.
    /// </summary>
    internal double[] _coeffs;
		/// <summary>
		/// Sum of squares due to regression.
		/// </summary>
		internal double _ssreg;
		/// <summary>
		/// Sum of squares due to error.
		/// </summary>
		internal double _ssresid;
		/// <summary>
		/// Standard error for the y estimate
		/// </summary>
		internal double _sterr;
    /// <summary>
    /// Coefficient of determination (R-squared)
    /// </summary>
    internal double _r2;
    /// <summary>
    /// Degrees of freedom
    /// </summary>
    internal int _df;
    /// <summary>
    /// Observed F-statistic
    /// </summary>
    internal double _fstat;
    #endregion Members

		#region Properties
    /// <summary>
    /// Gets the sum of squares due to regression.
    /// </summary>
    [C1Description("Gets the sum of squares due to regression.")]
    public double Ssr
    {
      get
      {
        return _ssreg;
      }
    }
		/// <summary>
		/// Gets the sum of squares due to error.
		/// </summary>
    [C1Description("Gets the sum of squares due to error.")]
    public double Sse
		{
			get 
			{ 
				return _ssresid;
			}
		}
		/// <summary>
		/// Gets the standard error for the y estimate.
		/// </summary>
    [C1Description("Gets the standard error for the y estimate.")]
    public double Sey
		{
			get
			{ 
				return _sterr;
			}
		}
    /// <summary>
    /// Gets the coefficients of regression equation.
    /// </summary>
    [C1Description("Gets the coefficients of regression equation.")]
    public double[] Coeffs
    {
      get { return _coeffs; }
    }
    /// <summary>
    /// Gets the degrees of freedom.
    /// </summary>
    [C1Description("Gets the degrees of freedom.")]
    public int DF
    {
      get { return _df; }
    }
    /// <summary>
    /// Gets the coefficient of determination(R-squared).
    /// </summary>
    [C1Description("Gets the coefficient of determination(R-squared).")]
    public double Rsq
    {
      get { return _r2; }
    }
    /// <summary>
    /// Gets the F-observed(F-statistic) value.
    /// </summary>
    [C1Description("Gets the F-observed(F-statistic) value.")]
    public double F
    {
      get { return _fstat; }
    }    
		#endregion Properties
  }
}
