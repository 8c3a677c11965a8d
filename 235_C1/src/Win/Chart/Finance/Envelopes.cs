using System;
using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
  /// <summary>
  /// Represents an envelopes technical analysis indicator.
  /// </summary>
  /// <remarks>
  /// Visit following <see href="https://www.investopedia.com/terms/e/envelope-indicator.asp">online resources</see> about envelopes indicator.
  /// </remarks>
  public class Envelopes : IndicatorBase, IEnvelopes, IOverlayIndicator, IFinancialSeries
  {
    /// <summary>
    /// Gets or sets the moving average type for the envelopes.
    /// </summary>
    [C1Description("Envelopes.Type", "Gets or sets the moving average type for the envelopes.")]
    public MovingAverageType Type
    {
      get
      {
        // The cast assumes _calc was created by CreateCalculator as an EnvelopesCalculator.
        return ((EnvelopesCalculator)_calc).Type;
      }
      set
      {
        ((EnvelopesCalculator)_calc).Type = value;
      }
    }

    /// <summary>
    /// Gets or sets the size of the moving average.
    /// </summary>
    [C1Description("Envelopes.Size", "Gets or sets the size of the moving average.")]
    public double Size
    {
      get
      {
        return ((EnvelopesCalculator)_calc).Size;
      }
      set
      {
        ((EnvelopesCalculator)_calc).Size = value;
      }
    }
    FinancialChartType? IFinancialSeries.ChartType
    {
      // The envelopes always draw as lines.
      get { return FinancialChartType.Line; }
    }

    public double[] UpperYVals
    {
      get
      {
        return (_calc as EnvelopesCalculator).UpperYVals;
      }
    }

    public double[] LowerYVals
    {
      get
      {
        return (_calc as EnvelopesCalculator).LowerYVals;
      }
    }

    int IOverlayIndicator.OriginalLength
    {
      get
      {
        return (_calc as EnvelopesCalculator).OriginalLength;
      }
    }

    internal override BaseIndicatorCalculator CreateCalculator()
    {
      return new EnvelopesCalculator();
    }

    protected override object GetItem(int index)
    {
      object original = GetOriginalItem(index);
      double[] uppers = ((IEnvelopes)this).UpperYVals;
      double[] lowers = ((IEnvelopes)this).LowerYVals;
      int n = _calc.OriginalLength;
      // The shorter of the upper and lower arrays sets the alignment length.
      int len = Math.Min(uppers.Length, lowers.Length);
      dynamic result = new System.Dynamic.ExpandoObject();
      var dictionary = result as System.Collections.Generic.IDictionary<string, object>;
      // The source item's public properties are copied first, then Upper and Lower are added.
      foreach (var prop in original.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
      {
        object val = C1.Chart.DataUtils.GetValue(original, prop.Name);
        dictionary.Add(prop.Name, val);
      }
      // The envelope arrays are aligned to the end of the source series. For example, with n = 30
      // and len = 21, item 29 reads index 20 and item 9 reads index 0. Earlier items get no band
      // values.
      int i = index + len - n;
      if (i >= 0)
      {
        result.Upper = uppers[i];
        result.Lower = lowers[i];
      }
      return result;
    }
  }
}
