using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Chart;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Specifies a ranged histogram series for <see cref="FlexChartBase"/> control.
    /// </summary>
    public class RangedHistogram : Series, IRangedHistogramSeries, IDistributionSeries
    {
        private BaseHistogramCalculator _calc;

        /// <summary>
        /// Initializes a new instance of the <see cref="RangedHistogram" /> class.
        /// </summary>
        public RangedHistogram()
        {
            this._calc = new BaseHistogramCalculator();
            // Changing any binning property on the calculator invalidates the series.
            this._calc.PropertyChanged += (s, e) => { this.Invalidate(); };
        }

        /// <summary>
        /// Gets the array with the values bound to the specified axis.
        /// </summary>
        /// <param name="dim">Axis dimension (0=X, 1=Y).</param>
        /// <returns>Returns the bound values for specified axis and chart.</returns>
        public override double[] GetValues(int dim)
        {
            // The base values are read with the dimensions swapped: dimension 1 feeds the
            // calculator's x input and dimension 0 its y input.
            var xs = base.GetValues(1);
            var ys = base.GetValues(0);
            this.Calculate(xs, ys);
            // The output is swapped back the same way: dimension 0 returns the calculator's Y
            // values and dimension 1 its X values. Any other dimension gives null.
            if (dim == 0)
            {
                return this._calc.YVals;
            }
            else if (dim == 1)
            {
                return this._calc.XVals;
            }
            return null;
        }

        /// <summary>
        /// When a BindingX is set, the raw x value of each item is collected as a string label, in
        /// the order the source enumerates.
        /// </summary>
        private void Calculate(double[] xs, double[] ys)
        {
            if (!string.IsNullOrEmpty(this.ActualBindingX))
            {
                List<string> rawLabels = null;
                if (this.ActualItemsSource != null && !string.IsNullOrEmpty(this.ActualBindingX))
                {
                    rawLabels = new List<string>();
                    var data = this.ActualItemsSource as System.Collections.IEnumerable;
                    // A source that is not enumerable but is an IListSource is read through its
                    // list.
                    if (data == null && this.ActualItemsSource is IListSource) // DataTable, DataSet
                    {
                        data = ((IListSource)this.ActualItemsSource).GetList();
                    }
                    if (data != null)
                    {
                        foreach (var obj in data)
                        {
                            object b = null;
                            var dr = obj as System.Data.DataRowView;
                            if (dr != null)
                            {
                                // A missing column or a failed read gives an empty label instead
                                // of an exception.
                                try
                                {
                                    b = dr[this.ActualBindingX];
                                }
                                catch
                                {
                                    b = null;
                                }
                            }
                            else
                            {
                                // A missing property or a null value also gives an empty label, so
                                // the label count still matches the item count.
                                var prop = obj.GetType().GetProperty(this.ActualBindingX);
                                if (prop != null)
                                {
                                    b = prop.GetValue(obj, null);
                                }
                            }
                            // int, float and decimal become double before ToString, so the label
                            // uses double's text form. Other numeric types keep their own form.
                            if (b is int || b is float || b is decimal)
                                b = Convert.ToDouble(b);
                            rawLabels.Add(b == null ? "" : b.ToString());
                        }
                    }
                }
                this._calc.Calculate(xs, ys, this.GetChartType(), rawLabels);
            }
            else
                this._calc.Calculate(xs, ys, this.GetChartType(), null);
        }

        /// <summary>
        /// This method is called whenever ItemsSource has been changed.
        /// </summary>
        protected override void OnDataSourceChanged()
        {
            // The calculator cache is cleared before the base notification, so anything reacting
            // to the change recalculates from the new data.
            this._calc.ClearCache();
            base.OnDataSourceChanged();
        }

        /// <summary>
        /// Gets the series type.
        /// </summary>
        /// <returns>Returns the series type.</returns>
        protected override ChartType? GetChartType()
        {
            return C1.Chart.ChartType.RangedHistogram;
        }

        string[] IRangedHistogramSeries.GetXLabels()
        {
            // Recalculates before reading the labels, so they always match the current data and
            // settings.
            this.Calculate(base.GetValues(1), base.GetValues(0));
            return this._calc.XLabels();
        }

        /// <summary>
        /// Gets or sets the binning mode for histogram. 
        /// </summary>
        /// <value>
        /// Determines the binning mode for histogram. 
        /// </value>
        [Parameter]
        public HistogramBinning BinMode
        {
            get
            {
                return this._calc.BinningMode;
            }
            set
            {
                this._calc.BinningMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the bins for the histogram. 
        /// </summary>
        /// <value>
        /// Determines the bin width for the histogram if the <see cref="BinMode" /> is <b>ByWidth</b>.
        /// </value>
        [Parameter]
        public double BinWidth
        {
            get
            {
                return this._calc.BinWidth;
            }
            set
            {
                this._calc.BinWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the overflow bin. 
        /// </summary>
        /// <value>
        /// Determines the anchor value for overflow bin.
        /// </value>
        [Parameter]
        public double OverflowBin
        {
            get
            {
                return this._calc.OverflowBin;
            }
            set
            {
                this._calc.OverflowBin = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the underflow bin. 
        /// </summary>
        /// <value>
        /// Determines the anchor value for underflow bin.
        /// </value>
        [Parameter]
        public double UnderflowBin
        {
            get
            {
                return this._calc.UnderflowBin;
            }
            set
            {
                this._calc.UnderflowBin = value;
            }
        }
        /// <summary>
        /// Gets or sets the number of bins for the histogram. 
        /// </summary>
        /// <value>
        /// Determines the number of bins for the histogram. This number is final unless overflow/underflow bin are enabled.
        /// </value>
        [Parameter]
        public int NumberOfBins
        {
            get
            {
                return this._calc.NumberOfBins;
            }
            set
            {
                this._calc.NumberOfBins = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the overflow bin should be shown 
        /// </summary>
        /// <value>
        /// Determines whether to show the overflow bin. 
        /// </value>
        [Parameter]
        public bool ShowOverflowBin
        {
            get
            {
                return this._calc.ShowOverflowBin;
            }
            set
            {
                this._calc.ShowOverflowBin = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the underflow bin should be shown 
        /// </summary>
        /// <value>
        /// Determines whether to show the underflow bin. 
        /// </value>
        [Parameter]
        public bool ShowUnderflowBin
        {
            get
            {
                return this._calc.ShowUnderflowBin;
            }
            set
            {
                this._calc.ShowUnderflowBin = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the bins should be sorted in a descending order.
        /// </summary>
        /// <value>
        /// Determines whether the bins should be sorted in a descending order.  
        /// </value>
        [Parameter]
        public bool SortDescending
        {
            get
            {
                return this._calc.SortDescending;
            }
            set
            {
                this._calc.SortDescending = value;
            }
        }
    }

}
