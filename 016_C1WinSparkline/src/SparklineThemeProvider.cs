/*
 * Supplies the sparkline's default theme. When the base provider asks for an empty theme, it
 * builds a SparklineTheme and fills in concrete defaults over the constructor's empty values, such
 * as a black axis, a line weight of 1 and a bar distance of 4.
 */
using C1.Win.Themes;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Sparkline
{
    internal class SparklineThemeProvider : BaseThemeProvider
    {
        public SparklineThemeProvider(Control control) 
            : base(control) { }
        
        protected override BaseStyle CreateEmptyTheme()
        {
            return new SparklineTheme(this)
            {
                AxisColor = Color.Black,
                FirstMarkerColor = Color.Brown,
                HighMarkerColor = Color.Red,
                LastMarkerColor = Color.Green,
                LineWeight = 1,
                LowMarkerColor = Color.Blue,
                MarkersColor = Color.Brown,
                NegativeColor = Color.Red,
                SeriesColor = Color.FromArgb(36, 64, 98),
                BarDistance = 4
            };
        }
    }
}
