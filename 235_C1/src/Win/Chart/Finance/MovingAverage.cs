using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
  /// <summary>
  /// Represents a moving average series in a <see cref="FinancialChart"/>.
  /// </summary>
  /// <remarks>
  /// Moving average smooths the original series values by recalculating each value to be the average 
  /// of the unchanged value and values around it. The averaging method and window are controlled using corresponding properties.
  /// </remarks>
  public class MovingAverage : FinancialSeries
  {
    C1.Chart.MovingAverageCalculator _calc;

    /// <summary>
    /// Initializes a new instance of a <see cref="MovingAverage"/> class.
    /// </summary>
    public MovingAverage()
      : base()
    {
      _calc = new C1.Chart.MovingAverageCalculator();
      // Any change to Type or Period on the calculator redraws the series.
      _calc.PropertyChanged += (s, e) => 
      {
        Invalidate();
      };
    }

    /// <summary>
    /// Gets the series type.
    /// </summary>
    [C1Description("MovingAverage.ChartType", "Gets the series type.")]
    public override FinancialChartType? ChartType
    {
      get { return FinancialChartType.Line; }
      // Setting the type is ignored, so this series always draws as a line.
      set { /* do nothing */ }
    }

    /// <summary>
    /// Gets or sets the moving average type.
    /// </summary>
    [C1Description("MovingAverage.Type", "Gets or sets the moving average type.")]
    public C1.Chart.MovingAverageType Type
    {
      get
      {
        return _calc.Type;
      }
      set
      {
        _calc.Type = value;
      }
    }

    /// <summary>
    /// Gets or sets the period of the moving average series. 
    /// It should be set to integer value greater than 1.
    /// </summary>
    [C1Description("MovingAverage.Period", "Gets or sets the period of the moving average series. It should be set to integer value greater than 1.")]
    public int Period
    {
      get
      {
        return _calc.Period;
      }
      set
      {
        _calc.Period = value;
      }
    }

    public override double[] GetValues(int dim)
    {
      // The average is recomputed from the base Y and X values on every call, and its results
      // replace the raw values for this series.
      _calc.Calculate(base.GetValues((int)ExtOhlcDim.X), base.GetValues((int)ExtOhlcDim.Y));
      // Dimension 0 is the averaged Y values, 1 is their X values, and any other dimension returns
      // null.
      if (dim == 0)
      {
        return _calc.YVals;
      }
      else if (dim == 1)
      {
        return _calc.XVals;
      }

      return null;
    }

    protected override void OnDataSourceChanged()
    {
      // The cached results are cleared before the base class handles the new source, so stale
      // averages are not reused.
      _calc.ClearCache();
      base.OnDataSourceChanged();
    }
  }
}
