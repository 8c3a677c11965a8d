/*
 * Copies the report field's histogram settings onto the first chart group of the wrapped chart
 * object. ApplyHistogramOptions sets the normalization options first, then the normal-curve
 * display flags, its line style and its fill style, writing each value onto the chart property of
 * the same name. Enum-typed style values cross over as text and are resolved through DynLoader.
 */
using C1.C1Report;
using C1.FenleVel;
using System.Drawing;
using CFUtility;
using System.Windows;

namespace C1.C1Report.CustomFields
{
    /// <summary>
    /// Specialized field that contains a chart.
    /// </summary> 
    public partial class Chart : Field
    {
		// Perform actual customization of the C1Chart2D object.
		private void ApplyHistogramOptions()
        {
            _chart.ChartGroups.Group0.Histogram.Normalized = _histogram.Normalized;
            _chart.ChartGroups.Group0.Histogram.NormalizationInterval = _histogram.NormalizationInterval;
            {
                var normalDisplay = _histogram.NormalDisplay;
                _chart.ChartGroups.Group0.Histogram.NormalDisplay.ForegroundDisplay = normalDisplay.ForegroundDisplay;
                _chart.ChartGroups.Group0.Histogram.NormalDisplay.UseAntiAlias = normalDisplay.UseAntiAlias;
                _chart.ChartGroups.Group0.Histogram.NormalDisplay.Visible = normalDisplay.Visible;
                {
                    var lineStyle = normalDisplay.LineStyle;
                    // The chart enum value is found by a text name made of the enum type name, a
                    // dot and the string form of the field's value, so the field's member names
                    // must match the chart enum's member names.
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.LineStyle.Pattern = DynLoader
                        .GetC1ChartEnumValue(string.Format("LinePatternEnum.{0}", lineStyle.Pattern));
                    // An empty line color is replaced with black; any other color is copied
                    // unchanged.
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.LineStyle.Color = lineStyle.Color.IsEmpty ? Color.Black : lineStyle.Color;
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.LineStyle.Thickness = lineStyle.Thickness;
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.LineStyle.MiterLimit = lineStyle.MiterLimit;
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.LineStyle.LineJoin = lineStyle.LineJoin;
                }
                {
                    var fillStyle = normalDisplay.FillStyle;
                    // Fill type, gradient style and hatch style use the same name-based enum
                    // lookup as the line pattern.
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.FillStyle.FillType = DynLoader
                        .GetC1ChartEnumValue(string.Format("FillTypeEnum.{0}", fillStyle.FillType));
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.FillStyle.GradientStyle = DynLoader
                        .GetC1ChartEnumValue(string.Format("GradientStyleEnum.{0}", fillStyle.GradientStyle));
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.FillStyle.HatchStyle = DynLoader
                        .GetC1ChartEnumValue(string.Format("HatchStyleEnum.{0}", fillStyle.HatchStyle));
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.FillStyle.Alpha = fillStyle.Alpha;
                    // Only Color1 gets a fallback (white when empty); Color2 and OutlineColor are
                    // copied even when empty.
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.FillStyle.Color1 = fillStyle.Color1.IsEmpty ? Color.White : fillStyle.Color1;
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.FillStyle.Color2 = fillStyle.Color2;
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.FillStyle.OutlineColor = fillStyle.OutlineColor;
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.FillStyle.OutlineThickness = fillStyle.OutlineThickness;
                    // The chart receives a cloned image, so it does not share the field's image
                    // instance; a null image stays null.
                    _chart.ChartGroups.Group0.Histogram.NormalDisplay.FillStyle.Image = fillStyle.Image != null ? fillStyle.Image.Clone() as System.Drawing.Image : null;
                }
            }
        }
    }
}
