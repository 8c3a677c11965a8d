using System.Dynamic;
using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
  /// <summary>
  /// Represents an bollinger bands technical analysis indicator.
  /// </summary>
  /// <remarks>
  /// Visit following <see href="https://www.investopedia.com/terms/b/bollingerbands.asp">online resources</see> to learn the details about bollinger bands.
  /// </remarks>
  public class BollingerBands : IndicatorBase, IBollingerBands, IOverlayIndicator, IFinancialSeries
  {
    /// <summary>
    /// Gets or sets the standard deviation multiplier.
    /// </summary>
    [C1Description("BollingerBands.Multiplier", "Gets or sets the standard deviation multiplier.")]
    public int Multiplier
    {
      get
      {
        return ((BollingerBandsCalculator)_calc).Multiplier;
      }
      set
      {
        ((BollingerBandsCalculator)_calc).Multiplier = value;
      }
    }

    internal override BaseIndicatorCalculator CreateCalculator()
    {
      return new BollingerBandsCalculator();
    }
    FinancialChartType? IFinancialSeries.ChartType
    {
      // The bands always draw as lines.
      get { return FinancialChartType.Line; }
    }
    public double[] LowerYVals
    {
      get
      {
        // Each band getter returns null when _calc is not a BollingerBandsCalculator.
        BollingerBandsCalculator bbc = _calc as BollingerBandsCalculator;
        if (bbc != null)
        {
          return bbc.LowerYVals;
        }
        return null;
      }
    }
    public double[] XVals
    {
      get
      {
        BollingerBandsCalculator bbc = _calc as BollingerBandsCalculator;
        if (bbc != null)
        {
          return bbc.XVals;
        }
        return null;
      }
    }
    public double[] UpperYVals
    {
      get
      {
        BollingerBandsCalculator bbc = _calc as BollingerBandsCalculator;
        if (bbc != null)
        {
          return bbc.UpperYVals;
        }
        return null;
      }
    }
    public double[] MiddleYVals
    {
      get
      {
        BollingerBandsCalculator bbc = _calc as BollingerBandsCalculator;
        if (bbc != null)
        {
          return bbc.MiddleYVals;
        }
        return null;
      }
    }

    int IOverlayIndicator.OriginalLength
    {
      get
      {
        return (_calc as BollingerBandsCalculator).OriginalLength;
      }
    }

    protected override object GetItem(int index)
    {
      object original = GetOriginalItem(index);
      double[] uppers = ((IBollingerBands)this).UpperYVals;
      double[] middles = ((IBollingerBands)this).MiddleYVals;
      double[] lowers = ((IBollingerBands)this).LowerYVals;
      int n = _calc.OriginalLength;
      // The shortest of the three band arrays sets the alignment length.
      int len = (int)MathUtils.Min(uppers.Length, lowers.Length, middles.Length);
      dynamic result = new System.Dynamic.ExpandoObject();
      var dictionary = result as System.Collections.Generic.IDictionary<string, object>;
      // The source item's public properties are copied first, then Upper, Middle and Lower are
      // added.
      foreach (var prop in original.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
      {
        object val = DataUtils.GetValue(original, prop.Name);
        dictionary.Add(prop.Name, val);
      }
      // The band arrays are aligned to the end of the source series. For example, with n = 20 and
      // len = 15, item 19 reads band index 14 and item 5 reads index 0. Earlier items get no band
      // values.
      int i = index + len - n;
      if (i >= 0)
      {
        result.Upper = uppers[i];
        result.Middle = middles[i];
        result.Lower = lowers[i];
      }
      return result;
    }
  }
}
