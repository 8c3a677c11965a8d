using C1.Chart;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Box-and-whisker series: quartiles, means and outliers come from a helper that is built
    /// lazily from the bound data.
    /// </summary>
    public class BoxWhisker : Series, IBoxWhisker, ISeries, IStyleProvider
    {
        #region Fields
        private bool _showMeanLine = false;
        private double _gapWidth = 0.1;
        private double _groupWidth = 0.8;

        private bool _showMeanMarks = true;

        private bool _showOutliers = true;
        private bool _showInnerPoints = false;

        /// <summary>
        /// Changing this drops the cached helper; the other display flags only trigger a redraw.
        /// </summary>
        private QuartileCalculation _quartileCalculation = QuartileCalculation.ExclusiveMedian;

        private BoxWhiskerHelper _helper;
        private List<Tuple<object, double>> _helperData;

        #endregion
        #region Parameters

        /// <summary>
        /// Gets or sets whether displays a mean line on the box whisker region.
        /// </summary>
        [Parameter]
        public bool ShowMeanLine
        {
            get { return _showMeanLine; }
            set
            {
                if (value != _showMeanLine)
                {
                    _showMeanLine = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the algorithm used to calculate quartiles.
        /// </summary>
        [Parameter]
        public QuartileCalculation QuartileCalculation
        {
            get { return _quartileCalculation; }
            set
            {
                if (value != _quartileCalculation)
                {
                    _quartileCalculation = value;
                    // The helper holds statistics computed with the old algorithm, so it is
                    // dropped here and rebuilt from the data on next use.
                    _helper = null; // the helper should be recreated.
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets whether displays outlier values.
        /// </summary>
        [Parameter]
        public bool ShowOutliers
        {
            get { return _showOutliers; }
            set
            {
                if (value != _showOutliers)
                {
                    _showOutliers = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the gap width between box whisker groups.
        /// </summary>
        [Parameter]
        public double GapWidth
        {
            get { return _gapWidth; }
            set
            {
                if (value != _gapWidth)
                {
                    _gapWidth = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the width of a single box between box whiskers to x-axis units.
        /// </summary>
        [Parameter]
        public double GroupWidth
        {
            get { return _groupWidth; }
            set
            {
                if (_groupWidth != value)
                {
                    _groupWidth = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show the mean marks of the box whisker region.
        /// </summary>
        [Parameter]
        public bool ShowMeanMarks
        {
            get { return _showMeanMarks; }
            set
            {
                if(_showMeanMarks != value)
                {
                    _showMeanMarks = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show the inner points of the box whisker.
        /// </summary>
        [Parameter]
        public bool ShowInnerPoints
        {
            get { return _showInnerPoints; }
            set
            {
                if(_showInnerPoints != value)
                {
                    _showInnerPoints = value;
                    Invalidate();
                }
            }
        }
        #endregion
        #region ctor
        /// <summary>
        /// Instantiates a <see cref="BoxWhisker"/> type series.
        /// </summary>
        public BoxWhisker()
        { }
        #region Chart Calculation
        /// <summary>
        /// The helper is cached and rebuilt when a new QuartileCalculation is set or when the data
        /// read by GetData differs from the data it was built from.
        /// </summary>
        private BoxWhiskerHelper Helper
        {
            get
            {
                var data = GetData();
                if (_helper == null || !SameData(data, _helperData))
                {
                    _helper = new BoxWhiskerHelper(this, data);
                    _helperData = data;
                }
                return _helper;
            }
        }

        private static bool SameData(List<Tuple<object, double>> a, List<Tuple<object, double>> b)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; i++)
            {
                if (!a[i].Equals(b[i]))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Gets the x values and the numeric values of the data items.
        /// </summary>
        /// <returns>List of Tuple of x value and numeric value</returns>
        internal List<Tuple<object, double>> GetData()
        {
            // Returns null, not an empty list, when there is no source or no X binding. It is
            // empty when the source can be neither enumerated nor listed.
            List<Tuple<object, double>> data = null;
            var datasource = ActualItemsSource;
            var xname = ActualBindingX;
            var vname = ActualBinding;

            if (datasource != null && !string.IsNullOrEmpty(xname))
            {
                var ie = datasource as IEnumerable;
                data = new List<Tuple<object, double>>();
                // A source that is not enumerable but is an IListSource, such as a DataTable, is
                // read through the list it supplies.
                if (ie == null && datasource is IListSource)
                    ie = ((IListSource)datasource).GetList();

                if (ie != null)
                {
                    foreach (var itm in ie)
                    {
                        object x = null;
                        double y;
                        var drv = itm as DataRowView;
                        if (drv != null)
                        {
                            // A missing column or one that cannot be read gives a null X or a NaN
                            // value rather than throwing, so one bad item does not stop the rest.
                            try { x = drv[xname]; } catch { x = null; }
                            object yv = null;
                            try { yv = drv[vname]; } catch { yv = null; }
                            if (yv != null)
                            {
                                y = DataUtils.ToDouble(yv);
                            }
                            else
                            {
                                y = Double.NaN;
                            }
                        }
                        else
                        {
                            // Properties are looked up by name on each item's own runtime type, so
                            // a list with mixed item types works. An item whose property is
                            // missing gets a null X.
                            PropertyInfo pix = itm.GetType().GetProperty(xname);
                            if (pix != null)
                            {
                                x = pix.GetValue(itm, null);
                            }
                            PropertyInfo piv = itm.GetType().GetProperty(vname);
                            if (piv != null)
                            {
                                var yv = piv.GetValue(itm, null);
                                if (yv != null)
                                {
                                    y = DataUtils.ToDouble(yv);
                                }
                                else
                                {
                                    y = Double.NaN;
                                }
                            }
                            else
                            {
                                y = Double.NaN;
                            }
                        }

                        // Every item is added, including those with a null X or a NaN value, so
                        // the list positions match the source order.
                        data.Add(new Tuple<object, double>(x, y));
                    }
                }
            }
            return data;
        }

        List<Object> IBoxWhisker.UpdateXItems(List<object> items) => Helper.UpdateXItems(items);

        int IBoxWhisker.GetXItemCount() => Helper.GetXItemCount();

        List<BoxData> IBoxWhisker.GetBoxData() => Helper.GetBoxData();
        #endregion

        #endregion
        #region override members

        /// <summary>
        /// Only dimension 0, the values, comes from the helper's computed list; every other
        /// dimension goes to the base series.
        /// </summary>
        public override double[] GetValues(int dim) => dim == 0 ? Helper.GetValues() : base.GetValues(dim);
        #endregion

        object ISeries.GetItem(int i) => Helper.GetItem(i);
    }
}
