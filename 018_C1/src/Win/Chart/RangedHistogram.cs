using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;

using C1.Win.Chart.Localization;
using C1.Chart;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a Histogram render on <see cref="FlexChart"/>.
    /// </summary>
    public class RangedHistogram : Series, IRangedHistogramSeries, IDistributionSeries
    {
        private BaseHistogramCalculator _calc;

        /// <summary>
        /// Create an instance of <see cref="RangedHistogram"/> class.
        /// </summary>
        public RangedHistogram()
        {
            // Uses the base calculator, which supports binning modes and overflow and underflow
            // bins.
            _calc = new BaseHistogramCalculator();
            _calc.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
        }

        /// <summary>
        /// Gets the values along a dimension of the <see cref="RangedHistogram"/>.
        /// </summary>
        /// <param name="dim">The zero-based dimension of <see cref="RangedHistogram"/>. Use 0 for y and 1 for x.</param>
        /// <returns></returns>
        public override double[] GetValues(int dim)
        {
            var xs = base.GetValues(1);
            // Unlike Histogram, the Y values are passed too, so the bins can use Y as well as X.
            var ys = base.GetValues(0);
            Calculate(xs, ys);
            if (dim == 0)
            {
                return _calc.YVals;
            }
            if (dim == 1)
            {
                return _calc.XVals;
            }
            return null;
        }

        private void Calculate(double[] xs, double[] ys)
        {
            // With an X binding, the raw X field of every item is gathered as text so that
            // categories can be binned by label.
            if (!string.IsNullOrEmpty(this.ActualBindingX))
            {
                List<string> vals = null;
                if (this.ActualItemsSource != null && !string.IsNullOrEmpty(this.ActualBindingX))
                {
                    vals = new List<string>();
                    var ds = this.ActualItemsSource as System.Collections.IEnumerable;
                    // A data source such as a DataSet is not enumerable by itself, so its list is
                    // obtained through IListSource.
                    if (ds == null && this.ActualItemsSource is IListSource)
                    {
                        ds = ((IListSource)this.ActualItemsSource).GetList();
                    }
                    if (ds != null)
                    {
                        foreach (var v in ds)
                        {
                            object ov = null;
                            var dr = v as System.Data.DataRowView;
                            if (dr != null)
                            {
                                // A DataRowView lookup of a missing column throws; such items
                                // count as empty labels and are not skipped.
                                try
                                {
                                    ov = dr[this.ActualBindingX];
                                }
                                catch
                                {
                                    ov = null;
                                }
                            }
                            else
                            {
                                // Plain objects are read by reflection on a public property with
                                // the binding name; if none is found, the label is empty.
                                var pi = v.GetType().GetProperty(this.ActualBindingX);
                                if (pi != null)
                                {
                                    ov = pi.GetValue(v, null);
                                }
                            }
                            // Int, float and decimal values become double so they give the same
                            // text as double values. Other types, such as long, keep their own
                            // ToString output.
                            if (ov is int || ov is float || ov is decimal)
                            {
                                ov = Convert.ToDouble(ov);
                            }
                            // One label is added for every item, so vals stays aligned index by
                            // index with the data items.
                            vals.Add(ov == null ? "" : ov.ToString());
                        }
                    }
                }
                _calc.Calculate(xs, ys, this.GetChartType(), vals);
            }
            else
                _calc.Calculate(xs, ys, this.GetChartType());
        }

        /// <summary>
        /// Called when reset datasource, to clear the calculated data cache.
        /// </summary>
        protected override void OnDataSourceChanged()
        {
            _calc.ClearCache();
            base.OnDataSourceChanged();
        }

        /// <summary>
        /// Gets the chart type of <see cref="RangedHistogram"/>.
        /// </summary>
        protected override ChartType? GetChartType()
        {
            return C1.Chart.ChartType.RangedHistogram;
        }

        /// <summary>
        /// Returns the x labels of the Ranged Histogram
        /// </summary>
        /// <returns></returns>
        public string[] GetXLabels()
        {
            // Binning runs again here so the labels match the current data even when GetValues has
            // not been called.
            Calculate(base.GetValues(1), base.GetValues(0));
            return _calc.XLabels();
        }

        /// <summary>
        /// Gets or sets the _mode of histogram bin.
        /// The mode can be set with a <see cref="HistogramBinning"/> enumeration value. 
        /// </summary>
        [C1Description("RangedHistogram.BinMode", "Gets or sets the _mode of histogram bin.")]
        public HistogramBinning BinMode
        {
            get { return _calc.BinningMode; }
            // These setters go to the calculator, whose PropertyChanged event invalidates the
            // series.
            set { _calc.BinningMode = value; }
        }
        /// <summary>
        /// Gets or sets a positive decimal number for the range of a bin.
        /// </summary>
        [C1Description("RangedHistogram.BinWidth", "Gets or sets a positive decimal number for the range of a bin.")]
        public double BinWidth
        {
            get { return _calc.BinWidth; }
            set { _calc.BinWidth = value; }
        }

        /// <summary>
        /// Gets or sets a value to create a bin for all values above it.
        /// </summary>
        [C1Description("RangedHistogram.OverflowBin", "Gets or sets a value to create a bin for all values above it.")]
        public double OverflowBin
        {
            get { return _calc.OverflowBin; }
            set { _calc.OverflowBin = value; }
        }

        /// <summary>
        /// Gets or sets a value to create a bin for all values below or equal to it.
        /// </summary>
        [C1Description("RangedHistogram.UnderflowBin", "Gets or sets a value to create a bin for all values below or equal to it.")]
        public double UnderflowBin
        {
            get { return _calc.UnderflowBin; }
            set { _calc.UnderflowBin = value; }
        }

        /// <summary>
        /// Gets or sets the number of bins for the histogram, including the overflow and underflow bins.
        /// </summary>
        [C1Description("RangedHistogram.NumberOfBins", "Gets or sets the number of bins for the histogram, including the overflow and underflow bins.")]
        public int NumberOfBins
        {
            get { return _calc.NumberOfBins; }
            set { _calc.NumberOfBins = value; }
        }

        /// <summary>
        /// Gets or sets whether the histogram shows the overflow bin.
        /// </summary>
        [C1Description("RangedHistogram.ShowOverflowBin", "Gets or sets whether the histogram shows the overflow bin.")]
        public bool ShowOverflowBin
        {
            get { return _calc.ShowOverflowBin; }
            set { _calc.ShowOverflowBin = value; }
        }

        /// <summary>
        /// Gets or sets whether the histogram shows the underflow bin.
        /// </summary>
        [C1Description("RangedHistogram.ShowUnderflowBin", "Gets or sets whether the histogram shows the underflow bin.")]
        public bool ShowUnderflowBin
        {
            get { return _calc.ShowUnderflowBin; }
            set { _calc.ShowUnderflowBin = value; }
        }

        /// <summary>
        /// Gets or sets whether the ranged histogram sort descending.
        /// </summary>
        [C1Description("RangedHistogram.SortDescending", "Gets or sets whether the ranged histogram sort descending.")]
        public bool SortDescending
        {
            get { return _calc.SortDescending; }
            set { _calc.SortDescending = value; }
        }
    }
}
