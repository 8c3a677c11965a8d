// The report's colour palettes (ColorGenerator's built-in palettes, the colour generation editor's swatches), in no
// part: the chart control's Office theme palettes (176, ColorPalette.GetOfficeColors), whose themes have the values of
// ChartColorGeneration's palettes (Standard = 0 ... Verve = 21). Each palette lists dark 1, light 1, dark 2, light 2
// and six accents; series take the accents in turn.
using System.Drawing;

namespace C1.Win.FlexReport.Chart
{
    internal class ColorPalette
    {
        private const int c_FirstAccent = 4;
        private const int c_AccentCount = 6;
        private readonly Color[] _colors;

        private ColorPalette(Color[] colors)
        {
            _colors = colors;
        }

        /// <summary>The colours of a built-in palette (null for the two custom modes, which have none).</summary>
        public static Color[] GetColors(ChartColorGeneration colorGeneration)
        {
            if (colorGeneration < ChartColorGeneration.Standard)
                return null;
            return C1.Win.C1Chart.ColorPalette.GetOfficeColors((global::Office2007ColorPalette.Editor.Office2007Themes)(int)colorGeneration);
        }

        /// <summary>The palette of a built-in colour generation (null for the two custom modes).</summary>
        public static ColorPalette GetPalette(ChartColorGeneration colorGeneration)
        {
            Color[] colors = GetColors(colorGeneration);
            return colors == null ? null : new ColorPalette(colors);
        }

        /// <summary>Starts the accents over: a series' accent is taken by its index, so no position is kept.</summary>
        public void Reset()
        {
        }

        /// <summary>The accent of the series at the index: the six accents in turn.</summary>
        public Color GetNextAccent(int index)
        {
            return _colors[c_FirstAccent + index % c_AccentCount];
        }
    }
}
