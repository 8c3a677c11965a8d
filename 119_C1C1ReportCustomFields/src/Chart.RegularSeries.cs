using C1.C1Report.Behaviors;
using C1.C1Report.CustomFields.Resources;
using C1.C1Report.Designer;
using C1.C1Report.Designer.Design;
using BELVIVAN.C1Chart;
using System;
#if WPF
using System.Windows;
using System.Windows.Controls;
#endif
using System.Data;
using System.Drawing;

namespace C1.C1Report.CustomFields
{
    public partial class Chart : Field
    {
        #region Tweaks
        private void AddRegularSeries(DataTable dt, int columnIndex)
        {
            dynamic chartData = _chart.ChartGroups.Group0.ChartData;
            dynamic series = chartData.SeriesList.AddNewSeries();
            if (ChartType == ChartTypeEnum.Histogram)
            {
                ApplyChartHistogramOptions(this, series);
            }

            if (LabelCompass != LabelCompassEnum.None)
            {
                series.DataLabel.Visible = true;
                series.DataLabel.Offset = LabelOffset;
                series.DataLabel.Connected = LabelConnected;
                series.DataLabel.Text = "{#YVAL}";
                series.DataLabel.Compass = DynLoader.GetC1ChartEnumValue(string.Format( "LabelCompassEnum.{0}", LabelCompass));
            }
            string seriesName = dt.Columns[columnIndex].Caption;
            if (seriesName.StartsWith("[") && seriesName.EndsWith("]")) seriesName = seriesName.Substring(1, seriesName.Length-2);
            series.Label =  seriesName;

            double[] x = new double[dt.Rows.Count], y = new double[dt.Rows.Count];

            bool isXNumeric = IsNumericType(dt.Columns[0].DataType);

            for (int i = 0; i < x.Length; i++)
            {
                // regular series have dataseries starting with column #1
                x[i] = isXNumeric ? this.GetDouble(dt.Rows[i][0], chartData) : i;
                y[i] = this.GetDouble(dt.Rows[i][columnIndex], chartData);
            }

            series.X.CopyDataIn(x);
            series.Y.CopyDataIn(y);

            var c = _palette[(columnIndex-1) % _palette.Length] ;
            series.SymbolStyle.Color = c;
            series.LineStyle.Color = c;

            if (ChartType == ChartTypeEnum.Scatter)
            {
                series.LineStyle.Pattern = DynLoader.GetC1ChartEnumValue("LinePatternEnum.None");
            }

            series.Offset = SeriesOffset;
            return;
        }
        #endregion
    }
}
