using System;
using System.Collections.Generic;
using C1.Chart;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
    /// <summary>
    /// Contains the properties and methods needed to define a box-and-whisker series.
    /// </summary>
    public class BoxWhisker : Series, IBoxWhisker
    {
        double _gapWidth = 0.1;
        double _groupWidth = 0.8;
        bool _showMeanMarks = true;
        bool _showMeanLine;
        bool _showOutliers = true;
        bool _showInnerPoints;
        QuartileCalculation _quartileCalculation = QuartileCalculation.ExclusiveMedian;
        BoxWhiskerHelper _helper;
        object _helperSource;
        string _helperBindingX;
        string _helperBinding;

        /// <summary>
        /// Gets or sets a value that determines whether to show the mean line for the Box-whisker series.
        /// </summary>
        [C1Description("BoxWhisker.ShowMeanLine", "Gets or sets a value that determines whether to show the mean line for the Box-whisker series.")]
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
        /// Gets or sets a value that specifies the quartile calculation for the Box-whisker series.
        /// </summary>
        [C1Description("BoxWhisker.QuartileCalculation", "Gets or sets a value that specifies the quartile calculation for the Box-whisker series.")]
        public QuartileCalculation QuartileCalculation
        {
            get { return _quartileCalculation; }
            set
            {
                if (value != _quartileCalculation)
                {
                    _quartileCalculation = value;
                    // Dropping the helper makes the next access rebuild it, so the statistics are
                    // recomputed with the new quartile method. Changes to the display-only
                    // properties keep the cached helper.
                    _helper = null;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show the outliers for the Box-whisker series.
        /// </summary>
        [C1Description("BoxWhisker.ShowOutliers", "Gets or sets a value that determines whether to show the outliers for the Box-whisker series.")]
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
        /// Gets or sets a value that determines the gap width as a percentage for the Box-Whisker series.
        /// </summary>
        [C1Description("BoxWhisker.GapWidth", "Gets or sets a value that determines the gap width as a percentage for the Box-Whisker series.")]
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
        /// Gets or sets a value that determines the group width as a percentage for the Box-Whisker series.
        /// </summary>
        [C1Description("BoxWhisker.GroupWidth", "Gets or sets a value that determines the group width as a percentage for the Box-Whisker series.")]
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
        /// Gets or sets a value that determines whether to show the mean marker for the Box-whisker series.
        /// </summary>
        [C1Description("BoxWhisker.ShowMeanMarks", "Gets or sets a value that determines whether to show the mean marker for the Box-whisker series.")]
        public bool ShowMeanMarks
        {
            get { return _showMeanMarks; }
            set
            {
                if (_showMeanMarks != value)
                {
                    _showMeanMarks = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show the inner points for the Box-whisker series.
        /// </summary>
        [C1Description("BoxWhisker.ShowInnerPoints", "Gets or sets a value that determines whether to show the inner points for the Box-whisker series.")]
        public bool ShowInnerPoints
        {
            get { return _showInnerPoints; }
            set
            {
                if (_showInnerPoints != value)
                {
                    _showInnerPoints = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The helper is created lazily from a single snapshot of GetData. It is rebuilt when the
        /// items source or bindings change, or when _helper is cleared.
        /// </summary>
        private BoxWhiskerHelper Helper
        {
            get
            {
                var source = ActualItemsSource;
                var xbinding = ActualBindingX;
                var ybinding = ActualBinding;
                if (_helper == null || !ReferenceEquals(source, _helperSource) || xbinding != _helperBindingX || ybinding != _helperBinding)
                {
                    _helperSource = source;
                    _helperBindingX = xbinding;
                    _helperBinding = ybinding;
                    _helper = new BoxWhiskerHelper(this, GetData());
                }
                return _helper;
            }
        }

        /// <summary>
        /// Returns null when there is no source or no X binding. Returns an empty list when the
        /// source cannot be enumerated. Each item becomes one pair, and items with a missing value
        /// are kept with NaN.
        /// </summary>
        internal List<Tuple<object, double>> GetData()
        {
            List<Tuple<object, double>> ret = null;
            var source = (ActualItemsSource);
            var xbinding = ActualBindingX;
            var ybinding = ActualBinding;
            if (source != null && !string.IsNullOrEmpty(xbinding))
            {
                var v = source as System.Collections.IEnumerable;
                ret = new List<Tuple<object, double>>();
                // Sources such as DataTable are not IEnumerable themselves but implement
                // IListSource, so the rows are enumerated through GetList.
                if (v == null && source is System.ComponentModel.IListSource)
                    v = ((System.ComponentModel.IListSource)source).GetList();

                if (v != null)
                {
                    foreach (object item in v)
                    {
                        double y;
                        object x = null;
                        var drv = item as System.Data.DataRowView;
                        if (drv != null)
                        {
                            // An unknown column name throws from the DataRowView indexer. That
                            // exception is swallowed so a bad binding yields a null category or a
                            // NaN value for the row instead of failing the whole series.
                            try
                            {
                                x = drv[xbinding];
                            }
                            catch { x = null; }

                            object z = null;
                            try
                            {
                                z = drv[ybinding];
                            }
                            catch { z = null; }

                            if (z != null)
                                y = DataUtils.ToDouble(z);
                            else y = double.NaN;
                        }
                        else
                        {
                            // Other items are read by public property name through reflection. A
                            // missing property leaves the category null or the value NaN rather
                            // than throwing.
                            var px = item.GetType().GetProperty(xbinding);
                            if (px != null)
                            {
                                x = px.GetValue(item, null);
                            }

                            var py = item.GetType().GetProperty(ybinding);
                            if (py != null)
                            {
                                var zval = py.GetValue(item, null);
                                if (zval != null)
                                    y = DataUtils.ToDouble(zval);
                                else y = double.NaN;
                            }
                            else y = double.NaN;
                        }

                        // Every item is added, including ones with a null category or NaN value,
                        // so item indexes stay aligned with the source order.
                        ret.Add(new Tuple<object, double>(x, y));
                    }
                }
            }
            return ret;
        }

        #region IBoxWhisker
        List<object> IBoxWhisker.UpdateXItems(List<object> items)
        {
            return Helper.UpdateXItems(items);
        }

        int IBoxWhisker.GetXItemCount()
        {
            return Helper.GetXItemCount();
        }

        List<BoxData> IBoxWhisker.GetBoxData()
        {
            return Helper.GetBoxData();
        }

        #endregion


        public override double[] GetValues(int dim)
        {
            // Dimension 0 returns the values computed by the helper. The other dimensions fall
            // through to the base series.
            if (dim == 0)
                return Helper.GetValues();
            return base.GetValues(dim);
        }

        #region ISeries

        object ISeries.GetItem(int i)
        {
            return Helper.GetItem(i);
        }

        #endregion


    }
}
