/*
 * Wraps a StochasticCalculator, made by CreateCalculator, and exposes its %K and %D arrays, its
 * three periods and a separate style for each of the two lines. Styles named "DLine" and "KLine"
 * are kept in this class's own ChartStyle objects, and any other name goes to the base class. The
 * legend shows two entries, named from the comma-separated parts of Name. GetItem combines a
 * source item with the K and D values that line up with it.
 */
using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
  /// <summary>
  /// Represents Stochastic Oscillator technical analysis indicator.
  /// </summary>
  /// <remarks>
  /// Please refer to <see href="https://www.investopedia.com/terms/s/stochasticoscillator.asp">online resources</see> about Stochastic indicator.
  /// </remarks>
  public class Stochastic : IndicatorBase, IStochastic, IOverlayIndicator, ISeries
  {
    // styles
    private ChartStyle _klineStyle;
    private ChartStyle _dlineStyle;

    /// <summary>
    /// Initializes a new instance of <see cref="Stochastic"/>.
    /// </summary>
    public Stochastic()
    {
      // Both styles are created once here and have no setters. Callers change them in place, and
      // SetStyle copies incoming styles into these same objects.
      _klineStyle = new ChartStyle();
      _dlineStyle = new ChartStyle();
    }

    /// <summary>
    /// Gets or sets the period for the %K calculation.
    /// </summary>
    [C1Description("Stochastic.KPeriod", "Gets or sets the period for the %K calculation.")]
    public int KPeriod
    {
      get
      {
        // The period properties pass through to the calculator. The cast assumes _calc is a
        // StochasticCalculator.
        return ((StochasticCalculator)_calc).KPeriod;
      }
      set
      {
        ((StochasticCalculator)_calc).KPeriod = value;
      }
    }

    /// <summary>
    /// Gets or sets the period for the %D simple moving average.
    /// </summary>
    [C1Description("Stochastic.DPeriod", "Gets or sets the period for the %D simple moving average.")]
    public int DPeriod
    {
      get
      {
        return ((StochasticCalculator)_calc).DPeriod;
      }
      set
      {
        ((StochasticCalculator)_calc).DPeriod = value;
      }
    }

    /// <summary>
    /// Gets or sets the smoothing period for full %K.
    /// </summary>
    [C1Description("Stochastic.SmoothingPeriod", "Gets or sets the smoothing period for full %K.")]
    public int SmoothingPeriod
    {
      get
      {
        return ((StochasticCalculator)_calc).SmoothingPeriod;
      }
      set
      {
        ((StochasticCalculator)_calc).SmoothingPeriod = value;
      }
    }

    /// <summary>
    /// Gets or sets the style of k line.
    /// </summary>
    [C1Description("Stochastic.KLineStyle", "Gets or sets the style of k line.")]
    public ChartStyle KLineStyle
    {
      get { return _klineStyle; }
    }

    /// <summary>
    /// Gets or sets the style of D line.
    /// </summary>
    [C1Description("Stochastic.DLineStyle", "Gets or sets the style of D line.")]
    public ChartStyle DLineStyle
    {
      get { return _dlineStyle; }
    }

    int IOverlayIndicator.OriginalLength
    {
      get
      {
        return _calc.OriginalLength;
      }
    }

    public double[] KValues
    {
      get
      {
        return (_calc as StochasticCalculator).KValues;
      }
    }

    public double[] KXValues
    {
      get
      {
        return (_calc as StochasticCalculator).KXValues;
      }
    }

    public double[] DValues
    {
      get
      {
        return (_calc as StochasticCalculator).DValues;
      }
    }

    public double[] DXValues
    {
      get
      {
        return (_calc as StochasticCalculator).DXValues;
      }
    }

    int ISeries.GetLegendItemLength()
    {
      // There is one legend entry per line, D and K.
      return 2;
    }

    string ISeries.GetLegendItemName(int index)
    {
      // Name is split on commas, so "Fast,Slow" gives "Fast" for index 0 and "Slow" for index 1.
      // An empty Name, or fewer parts than the index needs, gives null.
      if (!string.IsNullOrEmpty(Name))
      {
        string[] names = Name.Split(',');
        if (names != null && names.Length > index)
        {
          return names[index];
        }
      }
      return null;
    }

    _Style ISeries.GetLegendItemStyle(int index)
    {
      // Index 0 takes the D line style, so the first name in Name labels the D line. Every other
      // index takes the K line style.
      if (index == 0)
      {
        return GetStyle("DLine");
      }
      return GetStyle("KLine");
    }

    internal override BaseIndicatorCalculator CreateCalculator()
    {
      return new StochasticCalculator();
    }

    protected override _Style GetStyle(string name = null)
    {
      if (name == "DLine")
      {
        return _dlineStyle.ToStyle();
      }
      else if (name == "KLine")
      {
        return _klineStyle.ToStyle();
      }
      // Names other than the two line names fall through to the base style.
      return base.GetStyle(name);
    }

    protected override void SetStyle(_Style style, string name)
    {
      if (name == "DLine")
      {
        _dlineStyle.FromStyle(style);
      }
      else if (name == "KLine")
      {
        _klineStyle.FromStyle(style);
      }
      else
      {
        base.SetStyle(style, name);
      }
    }

    protected override object GetItem(int index)
    {
      object original = GetOriginalItem(index);
      double[] kvalues = ((IStochastic)this).KValues;
      double[] dvalues = ((IStochastic)this).DValues;
      int klen = kvalues.Length;
      int dlen = dvalues.Length;
      int n = _calc.OriginalLength;
      dynamic result = new System.Dynamic.ExpandoObject();
      var dictionary = result as System.Collections.Generic.IDictionary<string, object>;
      // Each public instance property of the source item is copied into the expando object, so the
      // result keeps the source fields and gains K and D.
      foreach (var prop in original.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
      {
        object val = DataUtils.GetValue(original, prop.Name);
        dictionary.Add(prop.Name, val);
      }
      // K and D are each aligned to the end of the series, using their own lengths. With n = 30
      // and klen = 25, item 29 reads K index 24 and items 0 to 4 get no K. With dlen = 23, D first
      // appears at item 7.
      int i = klen + index - n;
      if (i >= 0)
      {
        result.K = kvalues[i];
      }
      i = dlen + index - n;
      if (i >= 0)
      {
        result.D = dvalues[i];
      }
      return result;
    }
  }
}
