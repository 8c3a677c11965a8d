using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Sparkline;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// A class rendering sparklines such as line, columns, win/loss in a cell.
    /// </summary>
    public class Sparkline : IDisposable
    {
        //=======================================================================================
        #region Fields

        private Boolean _disposed;
        /// <summary>
        /// Every public property of this class reads and writes this engine, which also draws the
        /// chart.
        /// </summary>
        private SparklineEngine _sparklineEngine;
        private Column _column;

        #endregion

        //=======================================================================================
        #region Constructors and Destructor

        /// <summary>
        /// Constructs a Sparkline.
        /// </summary>
        /// <param name="column">Object Column in a grid</param>
        /// <param name="rightToLeft">Right to Left property of a grid</param>
        internal Sparkline(Column column, RightToLeft rightToLeft)
        {
            _column = column;
            _sparklineEngine = new SparklineEngine(column.Grid);
            _sparklineEngine.InvalidateOnDataSet = false;
            _sparklineEngine.RightToLeft = rightToLeft;
            // Repaints reach the grid only through this handler, which invalidates the owning
            // column.
            _sparklineEngine.Invalidated += _sparklineEngine_Invalidated;

            // Styles wraps the engine's own style object, so edits made through it act on the
            // engine directly.
            Styles = new SparklineStyles(_sparklineEngine.Styles);
        }

        /// <summary>
        /// Destructs instanace of class Sparkline
        /// </summary>
        ~Sparkline()
        {
            // The finalizer passes false, so the engine is neither unsubscribed nor disposed on
            // this path.
            Dispose(false);
        }
        #endregion

        //=======================================================================================
        #region Public Methods

        /// <summary>
        /// Gets or sets the data source of this sparkline.
        /// </summary>
        [C1Description("C1Sparkline.Data", "Gets the corresponding Data.")]
        [C1Category("Data")]
        public Object Data
        {
            get
            {
                return _sparklineEngine.Data;
            }
            set
            {
                _sparklineEngine.Data = value;
            }
        }

        /// <summary>
        /// A boolean value indicating whether the horizontal axis is displayed.
        /// </summary>
        [C1Description("C1Sparkline.DisplayXAxis", "Gets or sets a value that indicates whether the horizontal axis is displayed.")]
        [C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(false)]
        public bool DisplayXAxis
        {
            get
            {
                return _sparklineEngine.DisplayXAxis;
            }
            set
            {
                _sparklineEngine.DisplayXAxis = value;
            }
        }

        /// <summary>
        /// A boolean value that indicates whether the first data point is formatted differently.
        /// </summary>
        [C1Description("C1Sparkline.ShowFirst", "Gets or sets a value that indicates whether the first data point is formatted differently.")]
        [C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowFirst
        {
            get
            {
                return _sparklineEngine.ShowFirst;
            }
            set
            {
                _sparklineEngine.ShowFirst = value;
            }
        }

        /// <summary>
        /// A boolean value that specifies whether the data points with the highest value are formatted differently.
        /// </summary>
        [C1Description("C1Sparkline.ShowHigh", "Gets or sets a value that specifies whether the data points with the highest value are formatted differently.")]
        [C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowHigh
        {
            get
            {
                return _sparklineEngine.ShowHigh;
            }
            set
            {
                _sparklineEngine.ShowHigh = value;
            }
        }

        /// <summary>
        /// A boolean value that indicates whether the last data point is formatted differently.
        /// </summary>
        [C1Description("C1Sparkline.ShowLast", "Gets or sets a value that indicates whether the last data point is formatted differently.")]
        [C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowLast
        {
            get
            {
                return _sparklineEngine.ShowLast;
            }
            set
            {
                _sparklineEngine.ShowLast = value;
            }
        }

        /// <summary>
        /// A boolean value that specifies whether the data points with the lowest value are formatted differently.
        /// </summary>
        [C1Description("C1Sparkline.ShowLow", "Gets or sets a value that specifies whether the data points with the lowest value are formatted differently.")]
        [C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowLow
        {
            get
            {
                return _sparklineEngine.ShowLow;
            }
            set
            {
                _sparklineEngine.ShowLow = value;
            }
        }

        /// <summary>
        /// A boolean value that specifies whether data markers are displayed.
        /// </summary>
        [C1Description("C1Sparkline.ShowMarkers", "Gets or sets a value that specifies whether data markers are displayed.")]
        [C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowMarkers
        {
            get
            {
                return _sparklineEngine.ShowMarkers;
            }
            set
            {
                _sparklineEngine.ShowMarkers = value;
            }
        }

        /// <summary>
        /// A boolean value that specifies whether the negative data points are formatted differently.
        /// </summary>
        [C1Description("C1Sparkline.ShowNegative", "Gets or sets a value that specifies whether the negative data points are formatted differently.")]
        [C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowNegative
        {
            get
            {
                return _sparklineEngine.ShowNegative;
            }
            set
            {
                _sparklineEngine.ShowNegative = value;
            }
        }

        /// <summary>
        /// Type of the sparkline.
        /// </summary>
        [C1Description("C1Sparkline.SparklineType", "Gets or sets the type of the sparkline.")]
        [C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(SparklineType.Line)]
        public SparklineType SparklineType
        {
            get
            {
                // The getter converts by numeric value, while the setter below maps by name.
                return (SparklineType)(Enum.ToObject(typeof(SparklineType), ((int)_sparklineEngine.SparklineType)));
            }
            set
            {
                // Values other than Line, Column and WinLoss are ignored, and the current type
                // stays unchanged.
                switch (value)
                {
                    case SparklineType.Line:
                        _sparklineEngine.SparklineType = C1.Win.Sparkline.SparklineType.Line;
                        break;
                    case SparklineType.Column:
                        _sparklineEngine.SparklineType = C1.Win.Sparkline.SparklineType.Column;
                        break;
                    case SparklineType.WinLoss:
                        _sparklineEngine.SparklineType = C1.Win.Sparkline.SparklineType.WinLoss;
                        break;
                }
            }
        }

        /// <summary>
        /// A class containing properties related to sparklines.
        /// </summary>
        [C1Description("C1Sparkline.Styles", "Gets or sets the styles of the sparkline.")]
        [C1Category("Appearance")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SparklineStyles Styles { get; private set; }

        /// <summary>
        ///  Indicates whether the Styles property should be persisted.
        /// </summary>
        protected internal bool ShouldSerializeStyles()
        {
            // ShouldSerializeStyles and ResetStyles follow the designer naming convention for
            // Styles; both defer to the engine.
            return _sparklineEngine.ShouldSerializeStyles();
        }

        /// <summary>
        /// Resets the Styles property to it's default value.
        /// </summary>
        protected internal void ResetStyles()
        {
            _sparklineEngine.ResetStyles();
        }
        #endregion

        //=======================================================================================
        #region Protected Methods

        /// <summary>
        /// Releases all resources used by this Sparkline.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Sparkline and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected virtual void Dispose(Boolean disposing)
        {
            // Only the first call does any work. The handler is removed before the engine is
            // disposed, so the engine's event no longer references this object.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_sparklineEngine != null)
                    {
                        _sparklineEngine.Invalidated -= _sparklineEngine_Invalidated;
                        _sparklineEngine.Dispose();
                    }
                }
                _disposed = true;
            }
        }
        #endregion

        //=======================================================================================
        #region Internal Methods

        internal RightToLeft RightToLeft
        {
            get
            {
                return _sparklineEngine.RightToLeft;
            }
            set
            {
                _sparklineEngine.RightToLeft = value;
            }
        }

        internal void Render(System.Drawing.Graphics graphics, System.Drawing.Rectangle rectangle)
        {
            _sparklineEngine.Render(graphics, rectangle);
        }

        internal void ThemeChanged(object newTheme)
        {
            _sparklineEngine.ApplyTheme(newTheme);
        }

        /// <summary>
        /// Repaints the column only while it shows sparklines; otherwise the event is ignored.
        /// </summary>
        void _sparklineEngine_Invalidated(object sender, EventArgs e)
        {
            if (_column.ShowSparkline)
            {
                _column.Invalidate();
            }
        }
        #endregion
    }
    /// <summary>
    /// A class containing properties related to sparklines.
    /// </summary>
    /// <remarks>
    /// Sparklines are small graphs which rely solely on size and word-sized graphics to convey their message.
    /// </remarks>
    public class SparklineStyles
    {
        //=======================================================================================
        #region Fields
        private C1.Win.Sparkline.SparklineTheme _sparklineStyles;
        #endregion

        //=======================================================================================
        #region Constructors

        internal SparklineStyles(C1.Win.Sparkline.SparklineTheme sparklineStyles)
        {
            // Every property below reads and writes this object.
            _sparklineStyles = sparklineStyles;   
        }
        #endregion

        //=======================================================================================
        #region Public Methods

        /// <summary>
        /// Color of the axis.
        /// </summary>
        [C1Description("Styles.AxisColor", "Gets or sets the color of the axis.")]
        [C1Category("Appearance")]
        public Color AxisColor
        {
            get
            {
                return _sparklineStyles.AxisColor;
            }
            set
            {
                _sparklineStyles.AxisColor = value;
            }
        }

        /// <summary>
        /// Indicates whether the AxisColor should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeAxisColor()
        {
            // Each ShouldSerializeX/ResetX pair follows the designer convention for property X and
            // defers to the wrapped style object.
            return _sparklineStyles.ShouldSerializeAxisColor();
        }

        /// <summary>
        /// Resets the AxisColor to it's default value.
        /// </summary>
        protected void ResetAxisColor()
        {
            _sparklineStyles.ResetAxisColor();
        }

        /// <summary>
        /// Color of the first data point.
        /// </summary>
        [C1Description("Styles.FirstMarkerColor", "Gets or sets the color of the first data point.")]
        [C1Category("Appearance")]
        public Color FirstMarkerColor
        {
            get
            {
                return _sparklineStyles.FirstMarkerColor;
            }
            set
            {
                _sparklineStyles.FirstMarkerColor = value;
            }
        }

        /// <summary>
        /// Indicates whether the FirstMarkerColor should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeFirstMarkerColor()
        {
            return _sparklineStyles.ShouldSerializeFirstMarkerColor();
        }

        /// <summary>
        /// Resets the FirstMarkerColor to it's default value.
        /// </summary>
        protected void ResetFirstMarkerColor()
        {
            _sparklineStyles.ResetFirstMarkerColor();
        }

        /// <summary>
        /// Color of the highest data point.
        /// </summary>
        [C1Description("Styles.HighMarkerColor", "Gets or sets the color of the highest data point.")]
        [C1Category("Appearance")]
        public Color HighMarkerColor
        {
            get
            {
                return _sparklineStyles.HighMarkerColor;
            }
            set
            {
                _sparklineStyles.HighMarkerColor = value;
            }
        }

        /// <summary>
        /// Indicates whether the HighMarkerColor should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeHighMarkerColor()
        {
            return _sparklineStyles.ShouldSerializeHighMarkerColor();
        }

        /// <summary>
        /// Resets the HighMarkerColor to it's default value.
        /// </summary>
        protected void ResetHighMarkerColor()
        {
            _sparklineStyles.ResetHighMarkerColor();
        }

        /// <summary>
        /// Color of the last data point.
        /// </summary>
        [C1Description("Styles.LastMarkerColor", "Gets or sets the color of the last data point.")]
        [C1Category("Appearance")]
        public Color LastMarkerColor
        {
            get
            {
                return _sparklineStyles.LastMarkerColor;
            }
            set
            {
                _sparklineStyles.LastMarkerColor = value;
            }
        }

        /// <summary>
        /// Indicates whether the LastMarkerColor should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeLastMarkerColor()
        {
            return _sparklineStyles.ShouldSerializeLastMarkerColor();
        }

        /// <summary>
        /// Resets the LastMarkerColor to it's default value.
        /// </summary>
        protected void ResetLastMarkerColor()
        {
            _sparklineStyles.ResetLastMarkerColor();
        }

        /// <summary>
        /// Line weight of line-based sparkline types.
        /// </summary>
        [C1Description("Styles.LineWeight", "Gets or sets a value that specifies the line weight.")]
        [C1Category("Appearance")]
        public double LineWeight
        {
            get
            {
                return _sparklineStyles.LineWeight;
            }
            set
            {
                _sparklineStyles.LineWeight = value;
            }
        }

        /// <summary>
        /// Indicates whether the LineWeight should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeLineWeight()
        {
            return _sparklineStyles.ShouldSerializeLineWeight();
        }

        /// <summary>
        /// Resets the LineWeight to it's default value.
        /// </summary>
        protected void ResetLineWeight()
        {
            _sparklineStyles.ResetLineWeight();
        }

        /// <summary>
        /// Color of the lowest data point.
        /// </summary>
        [C1Description("Styles.LowMarkerColor", "Gets or sets the color of the lowest data point.")]
        [C1Category("Appearance")]
        public Color LowMarkerColor
        {
            get
            {
                return _sparklineStyles.LowMarkerColor;
            }
            set
            {
                _sparklineStyles.LowMarkerColor = value;
            }
        }

        /// <summary>
        /// Indicates whether the LowMarkerColor should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeLowMarkerColor()
        {
            return _sparklineStyles.ShouldSerializeLowMarkerColor();
        }

        /// <summary>
        /// Resets the LowMarkerColor to it's default value.
        /// </summary>
        protected void ResetLowMarkerColor()
        {
            _sparklineStyles.ResetLowMarkerColor();
        }

        /// <summary>
        /// Color of the markers.
        /// </summary>
        [C1Description("Styles.MarkersColor", "Gets or sets a value that specifies the color of the data markers.")]
        [C1Category("Appearance")]
        public Color MarkersColor
        {
            get
            {
                return _sparklineStyles.MarkersColor;
            }
            set
            {
                _sparklineStyles.MarkersColor = value;
            }
        }

        /// <summary>
        /// Indicates whether the MarkersColor should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeMarkersColor()
        {
            return _sparklineStyles.ShouldSerializeMarkersColor();
        }

        /// <summary>
        /// Resets the MarkersColor to it's default value.
        /// </summary>
        protected void ResetMarkersColor()
        {
            _sparklineStyles.ResetMarkersColor();
        }

        /// <summary>
        /// Color of the negative data points.
        /// </summary>
        [C1Description("Styles.NegativeColor", "Gets or sets a value that specifies the color of the negative data points.")]
        [C1Category("Appearance")]
        public Color NegativeColor
        {
            get
            {
                return _sparklineStyles.NegativeColor;
            }
            set
            {
                _sparklineStyles.NegativeColor = value;
            }
        }

        /// <summary>
        /// Indicates whether the NegativeColor should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeNegativeColor()
        {
            return _sparklineStyles.ShouldSerializeNegativeColor();
        }

        /// <summary>
        /// Resets the NegativeColor to it's default value.
        /// </summary>
        protected void ResetNegativeColor()
        {
            _sparklineStyles.ResetNegativeColor();
        }

        /// <summary>
        /// Color of the series.
        /// </summary>
        [C1Description("Styles.SeriesColor", "Gets or sets a value that specifies the color sparkline.")]
        [C1Category("Appearance")]
        public Color SeriesColor
        {
            get
            {
                return _sparklineStyles.SeriesColor;
            }
            set
            {
                _sparklineStyles.SeriesColor = value;
            }
        }

        /// <summary>
        /// Indicates whether the SeriesColor should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeSeriesColor()
        {
            return _sparklineStyles.ShouldSerializeSeriesColor();
        }

        /// <summary>
        /// Resets the SeriesColor to it's default value.
        /// </summary>
        protected void ResetSeriesColor()
        {
            _sparklineStyles.ResetSeriesColor();
        }
        
        /// <summary>
        /// Distance between bars of bar sparkline in pixels.
        /// </summary>
        [C1Description("Styles.BarDistance", "Specifies the distance between two bars of a bar sparkline.")]
        [C1Category("Appearance")]
        public int BarDistance
        {
            get
            {
                return _sparklineStyles.BarDistance;
            }
            set
            {
                _sparklineStyles.BarDistance = value;
            }
        }

        /// <summary>
        /// Indicates whether the BarDistance should be persisted.
        /// </summary>
        protected System.Boolean ShouldSerializeBarDistance()
        {
            return _sparklineStyles.ShouldSerializeBarDistance();
        }

        /// <summary>
        /// Resets the BarDistance to it's default value.
        /// </summary>
        protected void ResetBarDistance()
        {
            _sparklineStyles.ResetBarDistance();
        }
        #endregion
    }
}
