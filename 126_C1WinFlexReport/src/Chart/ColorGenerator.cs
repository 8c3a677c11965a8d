/*
 * Hands out series colors for a chart in one of three ways: a gradient that fades from a base data
 * color toward white, a list parsed from a semicolon-separated palette string, or a built-in
 * palette chosen by the generation mode. The constructor builds the color set once. Reset rebuilds
 * the gradient for a known series count and rewinds the built-in palette. GetNextColor then maps a
 * series index to a color, wrapping around the list.
 */
using System.Globalization;

namespace C1.Win.FlexReport.Chart
{
    internal class ColorGenerator
    {
        private readonly ChartColorGeneration _colorGeneration;
        private readonly System.Drawing.Color _dataColor;
        private readonly string _palette;
        private readonly CultureInfo _culture;
        private System.Drawing.Color[] _colors;
        private ColorPalette _colorPalette;

        public ColorGenerator(ChartColorGeneration colorGeneration, CultureInfo culture, System.Drawing.Color dataColor, string palette)
        {
            _colorGeneration = colorGeneration;
            _culture = culture;
            _dataColor = dataColor;
            _palette = palette;
            InitPalette();
        }

        private void InitPalette()
        {
            switch (_colorGeneration)
            {
                case ChartColorGeneration.CustomByDataColor:
                    // Builds a single color until Reset supplies the real count, so until then
                    // every index gets the data color itself.
                    BuildColorsByDataColor(1);
                    break;
                case ChartColorGeneration.CustomByPalette:
                    BuildColorsByPalette();
                    break;
                default:
                    _colorPalette = ColorPalette.GetPalette(_colorGeneration);
                    _colorPalette.Reset();
                    break;
            }
        }

        public void Reset(int count)
        {
            if (_colorGeneration == ChartColorGeneration.CustomByDataColor)
                BuildColorsByDataColor(count);
            if (_colorPalette != null)
                _colorPalette.Reset();
        }

        private void BuildColorsByDataColor(int count)
        {
            _colors = new System.Drawing.Color[count];
            for (var i = 0; i < count; i++)
            {
                // p runs from 0 up to just below 1, so the first color is the data color and later
                // ones blend toward white. For example, with count 4 and a red value of 100, the
                // reds are 100, 138, 177 and 216.
                var p = (float)i / count;
                var r = (byte)(255 * p + (1 - p) * _dataColor.R);
                var g = (byte)(255 * p + (1 - p) * _dataColor.G);
                var b = (byte)(255 * p + (1 - p) * _dataColor.B);
                _colors[i] = C1.Win.Interop.C1Colors.FromRgb(r, g, b);
            }
        }

        private void BuildColorsByPalette()
        {
            // With no palette string, the data color alone serves every series.
            if (string.IsNullOrEmpty(_palette))
            {
                _colors = new[] { _dataColor };
                return;
            }

            var colorKeys = _palette.Split(';');
            _colors = new System.Drawing.Color[colorKeys.Length];
            for (var i = 0; i < _colors.Length; i++)
            {
                System.Drawing.Color color;
                // An entry that fails to parse becomes transparent instead of being dropped, so
                // the other entries keep their positions.
                if (!Utils.TryColorFromString(colorKeys[i], _culture, out color))
                    color = C1.Win.Interop.C1Colors.Transparent;
                _colors[i] = color;
            }
        }

        public System.Drawing.Color GetNextColor(int index)
        {
            if (_colorGeneration == ChartColorGeneration.CustomByDataColor ||
                _colorGeneration == ChartColorGeneration.CustomByPalette)
                return _colors[index % _colors.Length];
            return _colorPalette.GetNextAccent(index);
        }
    }
}
