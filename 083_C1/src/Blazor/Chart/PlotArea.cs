namespace C1.Blazor.Chart
{
    using Microsoft.AspNetCore.Components;
    using System;

    /// <summary>
    /// PlotArea is used to specify information about plot area such as actual rows/columns, width and height.
    /// </summary>
    public class PlotArea : ComponentBase, IPlotArea
    {
        #region ** object model

        /// <summary>
        /// Gets or sets the number of the column that this area plot. 
        /// </summary>
        [Parameter]
        public int Column
        {
            get
            {
                return _column;
            }

            set
            {
                if (_column != value)
                {
                    _column = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of the row that this area plot. 
        /// </summary>
        [Parameter]
        public int Row
        {
            get
            {
                return _row;
            }

            set
            {
                if (_row != value)
                {
                    _row = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of this area plot.
        /// </summary>
        [Parameter]
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                if (_name != value)
                {
                    _name = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the area plot for first row of plots.
        /// </summary>
        /// <remarks>
        /// The correct string format is '20px' for fixed length and '*' for area plots of dynamically changed sizes.
        /// </remarks>
        [Parameter]
        public string Width
        {
            get
            {
                return _w;
            }
            set
            {
                if (_w != value)
                {
                    _w = value;
                    // The parsed length is kept alongside the raw string so layout reads a
                    // GridLength without reparsing; an invalid string throws right here, while the
                    // parameter is being set.
                    _wgl = ParseGridUnit(_w);
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the area plot for first column of plots. 
        /// </summary>
        /// <remarks>
        /// The correct string format is '20px' for fixed length and '*' for area plots of dynamically changed sizes.
        /// </remarks>
        [Parameter]
        public string Height
        {
            get
            {
                return _h;
            }
            set
            {
                if (_h != value)
                {
                    _h = value;
                    // Parsed together with the raw value, so the text and the GridLength cannot
                    // drift apart.
                    _hgl = ParseGridUnit(_h);
                }
            }
        }
        #endregion

        #region ** private
        private object parent;
        [CascadingParameter]
        private object Parent
        {
            get { return parent; }
            set
            {
                if (parent != value)
                {
                    parent = value;

                    // Registration happens only when the cascaded parent is a FlexChart; under any
                    // other parent the area is never added to a PlotAreas list.
                    if (parent is FlexChart flexChart)
                    {
                        // Each change of the cascaded parent to a different FlexChart adds this
                        // area again, and nothing here removes it from the previous chart.
                        flexChart.PlotAreas.Add(this);
                    }
                }
            }
        }

        /// <summary>
        /// Auto until Width is set, and also whenever Width is null or empty.
        /// </summary>
        private GridLength _wgl = GridLength.Auto;
        private GridLength _hgl = GridLength.Auto;
        int _column;
        int _row;
        private string _name;
        private string _w;
        private string _h;
        #endregion

        #region ** IPlotArea
        GridLength IPlotArea.Width => _wgl;

        GridLength IPlotArea.Height => _hgl;

        _Rect IPlotArea.Rect { get; set; }
        #endregion

        #region ** helper methods
        /// <summary>
        /// Accepts "Auto" in any letter case, "&lt;number&gt;px" for a fixed length and
        /// "&lt;number&gt;*" for a weighted share, e.g. "20px" gives GridLength(20) and "2*" gives
        /// GridLength(2, Star). Anything else throws ArgumentException.
        /// </summary>
        private GridLength ParseGridUnit(string s)
        {
            if (string.IsNullOrEmpty(s))
                return GridLength.Auto;

            s = s.Trim();

            if (string.Compare(s, "Auto", true) == 0)
                return GridLength.Auto;

            // The "px" suffix is matched case-sensitively, so "20PX" is rejected.
            if (s.EndsWith("px"))
            {
                s = s.Remove(s.Length - 2, 2);
                // double.TryParse uses the current culture here, so the accepted decimal separator
                // follows the thread culture.
                if (double.TryParse(s, out double val))
                    return new GridLength(val);
            }
            else if (s.EndsWith("*"))
            {
                // A bare "*" leaves an empty string, which is taken to mean 1*.
                s = s.Remove(s.Length - 1, 1);
                if (s.Length == 0)
                    return new GridLength(1, GridUnitType.Star);
                if (double.TryParse(s, out double val))
                    return new GridLength(val, GridUnitType.Star);
            }

            throw new ArgumentException("Can't parse grid length. The valid values: 'auto', '100px' or '2*'");
        }
        #endregion
    }
}
