using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C1.Chart;
using System.ComponentModel;
using System.Data;
using System.Collections;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents a specialized <see cref="Series"/> that contains data to be charted into a Ranged Histogram, along with its visual presentation.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <see cref="RangedHistogram"/> differ from the cluster <see cref="Histogram"/> chart type by adding bins that
    /// represent the upper and lower ranges of outlying data points.
    /// </para>
    /// <para>
    /// The <see cref="RangedHistogram"/> class is identical to the <see cref="Histogram"/> class APIs. 
    /// </para>
    /// </remarks>
    public class RangedHistogram : Series, ISeries, IRangedHistogramSeries
    {
        BaseHistogramCalculator _calc;
        /// <summary>
        /// Initializes a new instance of the <see cref="RangedHistogram"/> class.
        /// </summary>
        public RangedHistogram()
        {
            _calc = new BaseHistogramCalculator();
            _calc.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
        }

        ///<inheritdoc/>
        public override double[] GetValues(int dim)
        {
            // Dimension 1 holds X values and dimension 0 holds Y values. Binning runs on every
            // call, so each query recomputes the histogram.
            var xs = base.GetValues(1);
            var ys = base.GetValues(0);

            Calculate(xs, ys);

            if (dim == 0)
                return _calc.YVals;

            if (dim == 1)
                return _calc.XVals;

            return null;
        }

        private void Calculate(double[] xs, double[] ys)
        {
            // With a BindingX, each item's X value is also collected as a string to pass as group
            // data.
            if (!string.IsNullOrEmpty(this.ActualBindingX))
            {
                List<string> group = null;
                // get group values
                if (this.ActualItemsSource != null && !string.IsNullOrEmpty(this.ActualBindingX))
                {
                    group = new List<string>();
                    IEnumerable items = this.ActualItemsSource as IEnumerable;
                    // A DataTable or DataSet is not IEnumerable itself, so its IListSource list is
                    // enumerated.
                    if (items == null && this.ActualItemsSource is IListSource)
                    {
                        items = ((IListSource)this.ActualItemsSource).GetList();
                    }
                    if (items != null)
                    {
                        foreach (var item in items)
                        {
                            object v = null;
                            var drv = item as DataRowView;
                            if (drv != null)
                            { // source is a DataTable
                                try
                                {
                                    // The indexer throws when the row lacks that column; such
                                    // items are treated as null.
                                    v = drv[ActualBindingX];  // getting the value may raise exception if missing
                                }
                                catch
                                {
                                    v = null;
                                }
                            }
                            else
                            {
                                // not a DataRowView
                                var prop = item.GetType().GetProperty(ActualBindingX);
                                if (prop != null)
                                    v = prop.GetValue(item, null);
                            }
                            // adjust to valid values for Histogram
                            if (v is int || v is float || v is decimal)
                                v = Convert.ToDouble(v);
                            // Null becomes an empty string so the group list stays aligned by
                            // index with the items.
                            group.Add(v == null ? "" : v.ToString());
                        }
                    }
                }
                _calc.Calculate(xs, ys, ChartType.RangedHistogram, group);
            }
            else
                _calc.Calculate(xs, ys, ChartType.RangedHistogram, null);
        }

        protected override void OnItemsSourceChanged()
        {
            // The cached binning is cleared before the base class handles the new source, so stale
            // bins are never reused.
            _calc.ClearCache();

            base.OnItemsSourceChanged();
        }

        #region ISeries
        ChartType? ISeries.ChartType
        {
            // The series type is fixed. Assignments through ISeries are ignored.
            get { return C1.Chart.ChartType.RangedHistogram; }
            set { }
        }
        #endregion

        string[] IRangedHistogramSeries.GetXLabels()
        {
            var values = base.GetValues(1); //xs
            var values2 = base.GetValues(0); //ys
            // Recalculated so the labels match the current data and bin settings.
            Calculate(values, values2);
            return _calc.XLabels();
        }

        /// <summary>
        /// Gets or sets how the width of one bin is calculated. 
        /// </summary>
        public HistogramBinning BinMode
        {
            get
            {
                return _calc.BinningMode;
            }
            set
            {
                // Bin settings are stored in the calculator, whose PropertyChanged event
                // invalidates this series.
                _calc.BinningMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of one bin. 
        /// </summary>
        public double BinWidth
        {
            get
            {
                return _calc.BinWidth;
            }
            set
            {
                _calc.BinWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the overflow bin threshold value. 
        /// </summary>
        public double OverflowBin
        {
            get
            {
                return _calc.OverflowBin;
            }
            set
            {
                _calc.OverflowBin = value;
            }
        }

        /// <summary>
        /// Gets or sets the underflow bin threshold value. 
        /// </summary>
        public double UnderflowBin
        {
            get
            {
                return _calc.UnderflowBin;
            }
            set
            {
                _calc.UnderflowBin = value;
            }
        }

        /// <summary>
        /// Gets or sets how many bins to use if <see cref="BinWidth"/> is 0. 
        /// </summary>
        public int NumberOfBins
        {
            get
            {
                return _calc.NumberOfBins;
            }
            set
            {
                _calc.NumberOfBins = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to show the overflow bin. 
        /// </summary>
        public bool ShowOverflowBin
        {
            get
            {
                return _calc.ShowOverflowBin;
            }
            set
            {
                _calc.ShowOverflowBin = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to show the underflow bin. 
        /// </summary>
        public bool ShowUnderflowBin
        {
            get
            {
                return _calc.ShowUnderflowBin;
            }
            set
            {
                _calc.ShowUnderflowBin = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to sort the bins in desceding order. 
        /// </summary>
        public bool SortDescending
        {
            get
            {
                return _calc.SortDescending;
            }
            set
            {
                _calc.SortDescending = value;
            }
        }
    }
}
