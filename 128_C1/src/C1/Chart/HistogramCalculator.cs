/*
 * Builds histogram data from x/y arrays and caches the result until a setting changes. Calculate
 * fills in missing x values and drops NaN points, then takes one of two paths. The classic path
 * counts x values into equal-width numeric bins keyed by each bin's start. The category path
 * either sums y values per name or sorts y values into labelled ranges with optional underflow and
 * overflow bins. Each path leaves its output in _xvals/_yvals (plus _xLabels for categories) and
 * skips work while that cache is filled. Setters empty the cache through ClearCache, and
 * HistogramCalculator pads the classic output with a zero-height point at each end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace C1.Chart
{
  internal class BaseHistogramCalculator: INotifyPropertyChanged
  {

    /// <summary>
    /// _xvals and _yvals hold the cached result; when either is null, the next Calculate rebuilds
    /// it.
    /// </summary>
    double[] _xvals = null;
    double[] _yvals = null;
    string[] _xLabels = null;
    bool _showOverflowBin = false;
    bool _showUnderflowBin = false;
    HistogramBinning _mode = HistogramBinning.Auto;
    /// <summary>
    /// NaN in these fields means "not set". The category path fills the overflow and underflow
    /// thresholds from the data and keeps them, so later runs reuse them until a setter replaces
    /// them.
    /// </summary>
    double _overflowBin = double.NaN;
    double _underflowBin = double.NaN;
    double _binWidth = double.NaN;
    int _numberOfBins;
    /// <summary>
    /// Range labels show values rounded to whole numbers, so two narrow ranges can get the same
    /// text; the later one is then skipped by the ContainsKey check.
    /// </summary>
    const string NumberFormat = "0";
    bool _sortDescending;
    bool _cumulativeMode;
    protected double[] _cumulaiveVals = null;
    /// <summary>
    /// The names list used by the last category run, compared by reference to decide whether the
    /// cache still fits.
    /// </summary>
    List<string> _cachedNames;

    public BaseHistogramCalculator()
    {
    }
    
    /// <summary>
    /// Each setter below acts only on a changed value: it clears the cached result and raises
    /// PropertyChanged.
    /// </summary>
    public bool SortDescending 
    {
      get
      {
        return _sortDescending;
      }
      set 
      {
        if(_sortDescending!= value)
        {
          _sortDescending = value;
          ClearCache();
          OnPropertyChanged("SortDescending");
        }
      }
    }

    public double[] CumulativeValues
    {
      get
      {
        return _cumulaiveVals;
      }
    }
    
    public bool CumulativeMode
    {
      get
      {
        return _cumulativeMode;
      }
      set
      {
        if (_cumulativeMode != value)
        {
          _cumulativeMode = value;
          ClearCache();
          OnPropertyChanged("CalculationMode");
        }
      }
    }

    public HistogramBinning BinningMode 
    { 
      get 
      { 
        return _mode;
      } 
      set
      {
        if (_mode!= value)
        {
          _mode = value;
          ClearCache();
          OnPropertyChanged("BinningMode");
        }
      }
    }

    /// <summary>
    /// Non-positive values are ignored, and so is NaN, because NaN &gt; 0 is false; this setter
    /// cannot put the width back to "unset".
    /// </summary>
    public double BinWidth
    {
      get
      {
        return _binWidth;
      }
      set
      {
        if (_binWidth != value)
        {
          if (value > 0)
          {
            _binWidth = value;
            ClearCache();
            OnPropertyChanged("BinWidth");
          }
        }
      }
    }

    public double OverflowBin
    {
      get
      {
        return _overflowBin;
      }
      set
      {
        if (_overflowBin != value)
        {
          _overflowBin = value;
          ClearCache();
          OnPropertyChanged("OverflowBin");
        }
      }
    }

    public double UnderflowBin
    {
      get
      {
        return _underflowBin;
      }
      set
      {
        if (_underflowBin != value)
        {
          _underflowBin = value;
          ClearCache();
          OnPropertyChanged("UnderflowBin");
        }
      }
    }

    public int NumberOfBins
    {
      get
      {
        return _numberOfBins;
      }
      set
      {
        if (_numberOfBins != value)
        {
          if (value > 0)
          {
            _numberOfBins = value;
            ClearCache();
            OnPropertyChanged("NumberOfBins");
          }
        }
      }
    }
    
    public bool ShowOverflowBin
    {
      get
      {
        return _showOverflowBin;
      }
      set
      {
        if (_showOverflowBin!= value)
        {
          _showOverflowBin = value;
          ClearCache();
          OnPropertyChanged("ShowOverflowBin");
        }
      }
    }
    
    public bool ShowUnderflowBin
    {
      get
      {
        return _showUnderflowBin;
      }
      set
      {
        if (_showUnderflowBin!= value)
        {
          _showUnderflowBin = value;
          ClearCache();
          OnPropertyChanged("ShowUnderflowBin");
        }
      }
    }

    public double[] XVals
    {
      get
      {
        return _xvals;
      }
    }

    /// <summary>
    /// Only the category path writes these labels, and ClearCache leaves them, so they can outlive
    /// the result they were made for.
    /// </summary>
    public string[] XLabels()
    {
      return _xLabels;
    }
    
    public double[] YVals
    {
      get
      {
        return _yvals;
      }
    }

    /// <summary>
    /// Resets only the computed arrays; labels, cached names and auto-filled thresholds stay.
    /// </summary>
    public void ClearCache()
    {
      _xvals = null;
      _yvals = null;
      _cumulaiveVals = null;
    }

    /// <summary>
    /// Sample standard deviation (divides by n - 1).
    /// </summary>
    double STDEV(double[] values)
    {
      double avg = values.Average();

      return (double)Math.Sqrt(values.Sum(v => (v - avg) * (v - avg)) / (values.Length - 1));
    }

    /// <summary>
    /// Mean minus three standard deviations; with mean 10 and deviation 2 this gives 4, and the
    /// overflow version gives 16.
    /// </summary>
    double AutoUnderflowValue(double[] values)
    {
      return values.Average() - STDEV(values) * 3;
    }

    double AutoOverflowValue(double[] values)
    {
      return values.Average() + STDEV(values) * 3;
    }

    /// <summary>
    /// Scott's rule, 3.5σ / n^(1/3); with σ = 2 and 8 values the width is 3.5 * 2 / 2 = 3.5.
    /// </summary>
    double AutoBinWidth(double[] values)
    {
      return 3.5 * STDEV(values) / Math.Pow(values.Length, 1.0f / 3.0f);
    }

    /// <summary> 
    /// Calculate (x, y) values for histogram, according to set property values </summary>
    public void Calculate(double[] xvals, double[] yvals, ChartType? type, List<string> names = null)
    {
      // Without x values, each y is placed at its index 0, 1, 2, ...
      if(xvals == null && yvals != null)
      {
        int len = yvals.Length;
        xvals = new double[len];
        for (int i = 0; i < len; i++)
          xvals[i] = (double)i;
      }

      
      if (xvals!= null && yvals!= null)
      {
        // A point whose x or y is NaN is removed from both arrays, and from names, so they keep
        // pairing by index.
        double[] xs = xvals, ys = yvals;
        int total = Math.Max(xs.Length, ys.Length);
        // An index past the end of the shorter array counts as kept for the longer one. With xs of
        // length 3, ys of length 2 and ys[1] NaN, keep is [0, 2]: xvals becomes xs[0], xs[2] and
        // yvals becomes ys[0].
        int[] keep = Enumerable.Range(0, total).Where(i => (i >= xs.Length || !double.IsNaN(xs[i])) && (i >= ys.Length || !double.IsNaN(ys[i]))).ToArray();
        xvals = keep.Where(i => i < xs.Length).Select(i => xs[i]).ToArray();
        yvals = keep.Where(i => i < ys.Length).Select(i => ys[i]).ToArray();
        if (names != null && keep.Length < total)
        {
          List<string> ns = names;
          names = keep.Where(i => i < ns.Count).Select(i => ns[i]).ToList();
        }

        // The classic path runs when no chart type is given or RenderUtils.IsHistogram accepts it;
        // any other type uses the category path.
        if(!type.HasValue ||RenderUtils.IsHistogram(type))
        {
          CalculateClassicHistogram(xvals, yvals);
          // Totals are accumulated only once per cache, and only when bins were built.
          if (_cumulativeMode &&_cumulaiveVals == null && YVals != null && YVals.Length > 0)
          {
            // Running total of the bin heights; YVals [0, 2, 3, 0] gives [0, 2, 5, 5].
            _cumulaiveVals = new double[YVals.Length];
            _cumulaiveVals[0] = YVals[0];

            for (int i = 1; i < YVals.Length; i++)
              _cumulaiveVals[i] = YVals[i] + _cumulaiveVals[i-1];
          }
        }
        else 
        {
          CalculateExcelHistogram(xvals, yvals, names);
        }
      }
    }

    /// <summary>
    /// Counts how many x values fall into each bin; y values only limit how many points are read.
    /// </summary>
    internal void CalculateClassicHistogram(double[] xvals, double[] yvals)
    {
      if (_xvals != null && _yvals != null)
        return;

      int len = Math.Min(xvals.Length, yvals.Length);
      if (len == 0)
        return;

      double xmin = xvals.Min();
      if (double.IsNaN(_binWidth) || _binWidth <= 0)
        _binWidth = AutoBinWidth(xvals);

      Dictionary<double, double> distributionValues = new Dictionary<double, double>();
      // Bin edges are aligned to multiples of the width: xmin 3 and width 2 give a start of 2, so
      // bins begin at 2, 4, 6, ...
      double minStartPoint = Math.Floor(xmin / _binWidth) * _binWidth;
      
      for (int i = 0; i < len; i++)
      {
        // Rounding to 14 digits keeps a value that sits on an edge from sliding into the lower bin
        // by floating-point error; 0.3 / 0.1 gives 2.9999999999999996, which rounds to 3. With
        // start 2 and width 2, x = 5.9 gives floor(1.95) = 1, so its key is 4.
        double key = Math.Round(minStartPoint + Math.Floor(Math.Round((xvals[i] - minStartPoint) / _binWidth, 14)) * _binWidth, 14);
        if (!distributionValues.ContainsKey(key))
          distributionValues.Add(key, 0);

        distributionValues[key]++;
      }

      // Ascending keys give x values in increasing order, which the padding in HistogramCalculator
      // relies on.
      var sorted = distributionValues.OrderBy(p => p.Key);

      ProcessDistributionValues(ref _xvals, ref _yvals, sorted);
    }

    protected virtual void ProcessDistributionValues(ref double[] xValues, ref double[] yValues, IOrderedEnumerable<KeyValuePair<double, double>> distributionValues)
    {
      int len = distributionValues.Count();
      xValues = new double[len];
      yValues = new double[len];

      for (int i = 0; i < len; i++)
      {
        var item = distributionValues.ElementAt(i);
        xValues[i] = item.Key;
        yValues[i] = item.Value;
      }
    }

    /// <summary>
    /// Category path. With names, it sums y per name. Without names, it bins the y values into
    /// labelled ranges, and x becomes each entry's position.
    /// </summary>
    void CalculateExcelHistogram(double[] xvals, double[] yvals, List<string> names = null)
    {
      // Reference comparison: the name list filtered in Calculate is a new instance, so the check
      // fails and the bins are rebuilt.
      if (_xvals != null && _yvals != null && names == _cachedNames)
        return;

      _cachedNames = names;

      Dictionary<string, double> distributionValues = new Dictionary<string, double>();

      if (names != null)
      {
        // Groups keep the order in which names first appear; names must have at least as many
        // entries as yvals, or ElementAt throws.
        if (names.Count > 0)
        {
          var list = new List<KeyValuePair<string, double>>();
          for(int i = 0; i < yvals.Length; i++)
            list.Add(new KeyValuePair<string, double>(names.ElementAt(i), yvals[i]));

          var query = list.GroupBy(p => p.Key).Select(g => new { Sum = g.Sum(p => p.Value), Key = g.Key });
          foreach (var row in query)
            distributionValues.Add(row.Key, row.Sum);
        }
      }
      else
      {
        List<double> upperOutliers = new List<double>();
        List<double> lowerOutliers = new List<double>();
        // data ends up holding only the values left after outliers are removed.
        double[] data = yvals;

        if (yvals.Length == 0)
          return;

        double lowerBound = yvals.Min();
        double upperBound = yvals.Max();
        int bins = 0;

        // Thresholds are computed from all y values. Values above the overflow threshold leave
        // data, the range ends at the threshold, and bins counts the extra outlier bin.
        if (_showOverflowBin)
        {
          if (double.IsNaN(_overflowBin))
            _overflowBin = AutoOverflowValue(yvals);

          upperOutliers = data.Where(v => v > _overflowBin).ToList();
          data = data.Where(v => v <= _overflowBin).ToArray();

          if (upperOutliers.Count > 0)
          {
            upperBound = _overflowBin;
            bins++;
          }
        }

        if (_showUnderflowBin)
        {
          if (double.IsNaN(_underflowBin))
            _underflowBin = AutoUnderflowValue(yvals);

          // The underflow test uses <= and runs on data already stripped of upper outliers.
          lowerOutliers = data.Where(v => v <=  _underflowBin).ToList();
          data = data.Where(v => v > _underflowBin).ToArray();

          if (lowerOutliers.Count > 0)
          {
            lowerBound = _underflowBin;
            bins++;
          }
        }

        if (_mode == HistogramBinning.Auto)
        {
          _binWidth = AutoBinWidth(yvals);
          _numberOfBins = (int)Math.Ceiling((upperBound - lowerBound) / _binWidth) + bins;
        }
        else if (_mode == HistogramBinning.NumberOfBins)
        {
          // Outlier bins come out of the requested count: with 5 bins and both outlier bins
          // present, the range is split into 3. A count no larger than the outlier bins leaves the
          // width NaN, so no ranges are built.
          double binsCount = _numberOfBins - bins;
          _binWidth = binsCount > 0 ? (upperBound - lowerBound) / binsCount : double.NaN;
        }
        else if (_mode == HistogramBinning.BinWidth)
        {
          if (double.IsNaN(_binWidth) || _binWidth <= 0)
            _binWidth = AutoBinWidth(yvals);

          _numberOfBins = (int)Math.Ceiling((upperBound - lowerBound) / _binWidth) + bins;
        }

        // Added first, so the underflow bin leads the output order.
        if (_showUnderflowBin && lowerOutliers.Count > 0)
          distributionValues.Add(string.Format("≤ {0}", lowerBound.ToString(NumberFormat)), lowerOutliers.Count);
        if (!double.IsNaN( _binWidth))
        {
          // Example with values 1..10 in BinWidth mode with width 3: "[1-4]" counts 4 values,
          // "(4-7]" counts 3, "(7-10]" counts 3, and the loop stops at 10.
          for (double i = lowerBound; i < upperBound; i += _binWidth)
          {
            double rangeMax = i + _binWidth;
            // The last range is trimmed to the overflow threshold only when an overflow bin
            // exists; otherwise it may extend past the largest value.
            if (rangeMax > upperBound)
            {
              if (_showOverflowBin && upperOutliers.Count > 0)
                rangeMax = upperBound;
            }
            // Only the very first entry is closed on both ends, so the smallest value is counted;
            // later ranges exclude their lower edge.
            if (distributionValues.Count() == 0)
            {
              distributionValues.Add(string.Format("[{0}-{1}]", i.ToString(NumberFormat), rangeMax.ToString(NumberFormat)), data.Count(d => d <= rangeMax && d >= i));
              continue;
            }
            string key = string.Format("({0}-{1}]", i.ToString(NumberFormat), rangeMax.ToString(NumberFormat));
            if (!distributionValues.ContainsKey(key))
            {
              distributionValues.Add(key, data.Count(d => d <= rangeMax && d > i));
            }
          }
        }
        // The overflow bin is added only while fewer than _numberOfBins entries exist.
        if (_showOverflowBin && upperOutliers.Count > 0 && distributionValues.Count < _numberOfBins)
            distributionValues.Add(string.Format("> {0}", upperBound.ToString(NumberFormat)), upperOutliers.Count);
      }

      if (distributionValues.Count > 0)
      {
        // Without descending sort, entries keep the order in which they were added.
        var list = _sortDescending ? distributionValues.OrderByDescending(p => p.Value).ToList() : distributionValues.ToList();

          _yvals = list.Select(p => p.Value).ToArray();
        _xvals = new double[_yvals.Length];
        for (int i = 0; i < _xvals.Length; i++)
          _xvals[i] = i;

        _xLabels = list.Select(p => p.Key).ToArray();
      }
    }
    #region INotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;
    internal void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    #endregion
  }
  
  /// <summary>
  /// Adds an empty bin before the first classic bin and after the last, so the outline drops to
  /// zero at both ends.
  /// </summary>
  internal class HistogramCalculator: BaseHistogramCalculator
  {
    protected override void ProcessDistributionValues(ref double[] xValues, ref double[] yValues, IOrderedEnumerable<KeyValuePair<double, double>> distributionValues)
    {
      int len = distributionValues.Count();
      int totalLen = len + 2;
      xValues = new double[totalLen];
      yValues = new double[totalLen];

      for (int i = 0; i < len; i++)
      {
        var item = distributionValues.ElementAt(i);
        xValues[i + 1] = item.Key;
        yValues[i + 1] = item.Value;
      }

      // Bins at 2, 4, 6 with width 2 become x [0, 2, 4, 6, 8] with y 0 at both ends.
      xValues[0] = xValues[1] - BinWidth;
      yValues[0] = 0;

      xValues[totalLen-1] = xValues[totalLen-2] + BinWidth;
      yValues[totalLen - 1] = 0;
    }
  }
}
