/*
 * Exposes the sparkline's style settings as typed properties over the BaseStyle property store,
 * keyed by property name under the root name C1Sparkline. Each property has ShouldSerialize and
 * Reset methods in the component model naming pattern; they report a non-default value through
 * IsDefaultProperty and reset to Color.Empty or zero. The internal constructor leaves every value
 * empty or zero, and SparklineThemeProvider.CreateEmptyTheme then assigns the visible colors and
 * sizes.
 */
using C1.Win.Sparkline.Localization;
using C1.Win.Themes;
using System.Drawing;

namespace C1.Win.Sparkline
{
    public class SparklineTheme : BaseStyle
    {
        /// <summary>
        /// Assigns every key, so each getter finds a stored value of the type it casts to: Color
        /// for the colors, double for LineWeight and int for BarDistance.
        /// </summary>
        internal SparklineTheme(SparklineThemeProvider sparklineThemeProvider)
            : base(sparklineThemeProvider)
        {
            this.Root = "C1Sparkline";

            this.AxisColor = Color.Empty;
            this.FirstMarkerColor = Color.Empty;
            this.HighMarkerColor = Color.Empty;
            this.LastMarkerColor = Color.Empty;
            this.LineWeight = 0;
            this.LowMarkerColor = Color.Empty;
            this.MarkersColor = Color.Empty;
            this.NegativeColor = Color.Empty;
            this.SeriesColor = Color.Empty;
            this.BarDistance = 0;
        }

        [C1Category("Appearance")]
        [C1Description("Styles.AxisColor", "Gets or sets the color of the axis.")]
        public Color AxisColor
        {
            get
            {
                // The getters unbox the stored object, so a value of another type under the same
                // key would throw InvalidCastException.
                return (Color)this.GetProperty("AxisColor");
            }
            set
            {
                this.SetProperty(value, "AxisColor");
            }
        }

        /// <summary>
        /// Lets serialization skip AxisColor while it still holds its default.
        /// </summary>
        protected internal bool ShouldSerializeAxisColor()
        {
            return !this.IsDefaultProperty("AxisColor");
        }

        protected internal void ResetAxisColor()
        {
            // Resets to Color.Empty, the constructor's value, not to the black that
            // SparklineThemeProvider assigns.
            this.ResetProperty("AxisColor", Color.Empty);
        }

        [C1Category("Appearance")]
        [C1Description("Styles.FirstMarkerColor", "Gets or sets the color of the first data point.")]
        public Color FirstMarkerColor
        {
            get
            {
                return (Color)this.GetProperty("FirstMarkerColor");
            }
            set
            {
                this.SetProperty(value, "FirstMarkerColor");
            }
        }

        protected internal bool ShouldSerializeFirstMarkerColor()
        {
            return !this.IsDefaultProperty("FirstMarkerColor");
        }

        protected internal void ResetFirstMarkerColor()
        {
            // Resets to Color.Empty, not to the brown the theme provider assigns.
            this.ResetProperty("FirstMarkerColor", Color.Empty);
        }

        [C1Category("Appearance")]
        [C1Description("Styles.HighMarkerColor", "Gets or sets the color of the highest data point.")]
        public Color HighMarkerColor
        {
            get
            {
                return (Color)this.GetProperty("HighMarkerColor");
            }
            set
            {
                this.SetProperty(value, "HighMarkerColor");
            }
        }

        protected internal bool ShouldSerializeHighMarkerColor()
        {
            return !this.IsDefaultProperty("HighMarkerColor");
        }

        protected internal void ResetHighMarkerColor()
        {
            // Resets to Color.Empty, not to the red the theme provider assigns.
            this.ResetProperty("HighMarkerColor", Color.Empty);
        }

        [C1Category("Appearance")]
        [C1Description("Styles.LastMarkerColor", "Gets or sets the color of the last data point.")]
        public Color LastMarkerColor
        {
            get
            {
                return (Color)this.GetProperty("LastMarkerColor");
            }
            set
            {
                this.SetProperty(value, "LastMarkerColor");
            }
        }

        protected internal bool ShouldSerializeLastMarkerColor()
        {
            return !this.IsDefaultProperty("LastMarkerColor");
        }

        protected internal void ResetLastMarkerColor()
        {
            // Resets to Color.Empty, not to the green the theme provider assigns.
            this.ResetProperty("LastMarkerColor", Color.Empty);
        }

        [C1Category("Appearance")]
        [C1Description("Styles.LineWeight", "Gets or sets a value that specifies the line weight.")]
        public double LineWeight
        {
            get
            {
                // Stored as a double; LineSparklineRender converts it to the float pen width.
                return (double)this.GetProperty("LineWeight");
            }
            set
            {
                this.SetProperty(value, "LineWeight");
            }
        }

        protected internal bool ShouldSerializeLineWeight()
        {
            return !this.IsDefaultProperty("LineWeight");
        }

        protected internal void ResetLineWeight()
        {
            // Written as 0.0 so a double is stored; a boxed int 0 would make the double cast in
            // the getter throw.
            this.ResetProperty("LineWeight", 0.0);
        }

        [C1Category("Appearance")]
        [C1Description("Styles.LowMarkerColor", "Gets or sets the color of the lowest data point.")]
        public Color LowMarkerColor
        {
            get
            {
                return (Color)this.GetProperty("LowMarkerColor");
            }
            set
            {
                this.SetProperty(value, "LowMarkerColor");
            }
        }

        protected internal bool ShouldSerializeLowMarkerColor()
        {
            return !this.IsDefaultProperty("LowMarkerColor");
        }

        protected internal void ResetLowMarkerColor()
        {
            // Resets to Color.Empty, not to the blue the theme provider assigns.
            this.ResetProperty("LowMarkerColor", Color.Empty);
        }

        [C1Category("Appearance")]
        [C1Description("Styles.MarkersColor", "Gets or sets a value that specifies the color of the data markers.")]
        public Color MarkersColor
        {
            get
            {
                return (Color)this.GetProperty("MarkersColor");
            }
            set
            {
                this.SetProperty(value, "MarkersColor");
            }
        }

        protected internal bool ShouldSerializeMarkersColor()
        {
            return !this.IsDefaultProperty("MarkersColor");
        }

        protected internal void ResetMarkersColor()
        {
            // Resets to Color.Empty, not to the brown the theme provider assigns.
            this.ResetProperty("MarkersColor", Color.Empty);
        }

        [C1Category("Appearance")]
        [C1Description("Styles.NegativeColor", "Gets or sets a value that specifies the color of the negative data points.")]
        public Color NegativeColor
        {
            get
            {
                return (Color)this.GetProperty("NegativeColor");
            }
            set
            {
                this.SetProperty(value, "NegativeColor");
            }
        }

        protected internal bool ShouldSerializeNegativeColor()
        {
            return !this.IsDefaultProperty("NegativeColor");
        }

        protected internal void ResetNegativeColor()
        {
            // Resets to Color.Empty, not to the red the theme provider assigns.
            this.ResetProperty("NegativeColor", Color.Empty);
        }

        [C1Category("Appearance")]
        [C1Description("Styles.SeriesColor", "Gets or sets a value that specifies the color sparkline.")]
        public Color SeriesColor
        {
            get
            {
                return (Color)this.GetProperty("SeriesColor");
            }
            set
            {
                this.SetProperty(value, "SeriesColor");
            }
        }

        protected internal bool ShouldSerializeSeriesColor()
        {
            return !this.IsDefaultProperty("SeriesColor");
        }

        protected internal void ResetSeriesColor()
        {
            // Resets to Color.Empty, not to FromArgb(36, 64, 98) from the theme provider.
            this.ResetProperty("SeriesColor", Color.Empty);
        }



        [C1Category("Appearance")]
        [C1Description("Styles.BarDistance", "Specifies the distance between two bars of a bar sparkline.")]
        public int BarDistance
        {
            get
            {
                // Stored as an int. The win/loss renderer adds it between bars and halves it with
                // integer division, so a distance of 5 gives a 2-pixel lead-in.
                return (int)this.GetProperty("BarDistance");
            }
            set
            {
                this.SetProperty(value, "BarDistance");
            }
        }

        protected internal bool ShouldSerializeBarDistance()
        {
            return !this.IsDefaultProperty("BarDistance");
        }

        protected internal void ResetBarDistance()
        {
            // Resets to an int 0, matching the getter's int cast, not to the 4 the theme provider
            // assigns.
            this.ResetProperty("BarDistance", 0);
        }
    }
}
