// The legacy chart field's 2D renderer (Chart2DRenderer, which 126's ChartRenderer creates beside 090's
// Chart3DRenderer), in no part: written from its callers after Chart3DRenderer. The field's 2D settings (titles,
// legend, area, axes, the two chart groups) are copied onto the 2D chart control (176's C1Chart), the groups' data
// (the report's records grouped by the base's category and series groups at run time, the base's sample data at
// design time) becomes the control's series, and the control draws itself to an image or metafile.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using C1.Win.FlexReport.Util;
using WinChart = C1.Win.C1Chart;

namespace C1.Win.FlexReport.Chart
{
    internal class Chart2DRenderer : ChartRenderer
    {
        private readonly WinChart.C1Chart _chart;

        public Chart2DRenderer(ChartField field, RenderTypeEnum renderType)
            : base(field, renderType)
        {
            _chart = new WinChart.C1Chart();
        }

        #region Render chart

        protected override Image GetChartImage(double width, double height)
        {
            // Filling the chart moves the data handler's current row: it is put back afterwards.
            var rowBookmark = BaseDataHandler == null ? -1 : BaseDataHandler.GetBookmark();
            try
            {
                _chart.Size = GetWinSize(width, height);
                ApplyChart2DProperties(Field, _chart);

                if (Field.ImageType == ChartImageType.Metafile)
                {
                    // Where no metafile can be made (no GDI+ metafile support) the chart is drawn to a PNG.
                    Image metafile = null;
                    try
                    {
                        metafile = _chart.GetMetafile(_chart.Size);
                    }
                    catch (Exception ex) when (ex is NotSupportedException || ex is NotImplementedException || ex is ExternalException || ex is ArgumentException)
                    {
                    }
                    return metafile ?? _chart.GetImage(ImageFormat.Png);
                }
                return _chart.GetImage(GetImageFormat(Field.ImageType));
            }
            finally
            {
                if (BaseDataHandler != null)
                    BaseDataHandler.SetBookmark(rowBookmark);
            }
        }

        protected override object BuildWinChart()
        {
            _chart.Size = GetWinSize(Field.Width, Field.Height);
            ApplyChart2DProperties(Field, _chart);
            return _chart;
        }

        #endregion

        #region Settings

        private void ApplyChart2DProperties(ChartField field, WinChart.C1Chart chart)
        {
            // No redraw while the settings are copied.
            chart.Repaint = false;
            chart.BackColor = GetWinColor(GetFieldBackColor());

            ApplyTitle(field.Header, chart.Header);
            ApplyTitle(field.Footer, chart.Footer);
            ApplyLegend(field.Legend, chart.Legend);
            ApplyArea(field.ChartArea2D, chart.ChartArea);

            var groups = field.ChartGroups2D;
            ApplyGroup(groups.Group0, chart.ChartGroups[0]);
            ApplyGroup(groups.Group1, chart.ChartGroups[1]);
            chart.Repaint = true;
        }

        private static void ApplyTitle(ChartTitle src, WinChart.Title des)
        {
            des.Visible = src.Visible;
            des.Text = src.Text;
            if (src.Style.ShouldSerializeForeColor())
                des.Style.ForeColor = GetWinColor(src.Style.ForeColor);
            if (src.Style.ShouldSerializeFont())
                des.Style.Font = GetWinFont(src.Style.Font);
        }

        private static void ApplyLegend(ChartLegend src, WinChart.Legend des)
        {
            des.Visible = src.Visible;
            des.Text = src.Text;
            des.Reversed = src.Legend2DReversed;
            des.Compass = (WinChart.CompassEnum)(int)src.Compass;
        }

        private static void ApplyArea(Chart2DArea src, WinChart.Area des)
        {
            des.Inverted = src.Inverted;
            ApplyAxis(src.AxisX, des.AxisX);
            ApplyAxis(src.AxisY, des.AxisY);
            ApplyAxis(src.AxisY2, des.AxisY2);
        }

        private static void ApplyAxis(Chart2DAxis src, WinChart.Axis des)
        {
            des.Visible = src.Visible;
            des.Text = src.Title;
            des.Reversed = src.Reversed;
            des.IsLogarithmic = src.IsLogarithmic;
            if (src.IsLogarithmic)
                des.LogarithmicBase = src.LogarithmicBase;
            des.AnnoMethod = src.AnnoMethod;
            des.AnnotationRotation = src.AnnoRotation;
            des.TickMajor = src.TickMajor;
            des.TickMinor = src.TickMinor;
            des.GridMajor.Visible = src.GridMajor.Visible;
            des.GridMinor.Visible = src.GridMinor.Visible;
            // Fixed limits and units only where the axis is not to find them from the data.
            des.AutoMajor = src.AutoMajor;
            if (!src.AutoMajor)
                des.UnitMajor = src.UnitMajor;
            des.AutoMinor = src.AutoMinor;
            if (!src.AutoMinor)
                des.UnitMinor = src.UnitMinor;
            des.AutoMax = src.AutoMax;
            if (!src.AutoMax)
                des.Max = src.Max;
            des.AutoMin = src.AutoMin;
            if (!src.AutoMin)
                des.Min = src.Min;
        }

        private void ApplyGroup(Chart2DGroup src, WinChart.ChartGroup des)
        {
            des.Visible = src.Visible;
            // The wizard's scatter chart is an XY plot whose series draw no lines (SetSeries).
            des.ChartType = src.ChartType == Chart2DType.Scatter ? WinChart.Chart2DTypeEnum.XYPlot : (WinChart.Chart2DTypeEnum)(int)src.ChartType;
            des.Stacked = src.Stacked;
            des.Is100Percent = src.Is100Percent;
            des.Use3D = src.Use3D;
            des.ChartData.Hole = src.ChartData.Hole;
            if (src.Visible)
                FillData(src);
        }

        #endregion

        #region Data

        private void FillData(Chart2DGroup group)
        {
            Chart2DData data = group.ChartData;
            CategoryMatrix matrix;
            switch (RenderType)
            {
                case RenderTypeEnum.RunTime:
                    CheckChartData(data);
                    // Without data or series there is nothing to chart: the chart is drawn empty.
                    if (BaseDataHandler == null || data.SeriesValues.Count == 0)
                        return;
                    // Expressions of a field with its own data source are evaluated against it.
                    bool pushDataScope = !string.IsNullOrEmpty(Field.DataSource);
                    if (pushDataScope)
                        ScriptContext.PushDataScope(new DataHandlerDataScope(BaseDataHandler, BaseDataSource, Field.DataSource));
                    try
                    {
                        GroupNodeListDataHandler dataHandler = GetDataHandler(data);
                        if (dataHandler == null)
                        {
                            DoOnError(new Exception(string.Format(Strings.ChartFieldGroupingFailed, group.Name, Field.Name)));
                            return;
                        }
                        matrix = GetDataInternal(dataHandler, data);
                    }
                    finally
                    {
                        if (pushDataScope)
                            ScriptContext.PopDataScope();
                    }
                    break;
                case RenderTypeEnum.DesignTime:
                    matrix = GetDesignTimeData(data);
                    break;
                default:
                    // The chart editor fills the series itself.
                    return;
            }
            SetSeries(group, matrix);
        }

        /// <summary>
        /// One chart series per series key. A point's X is its category's value where the chart type takes a numeric
        /// axis and every category value is a number; else the category's index, and the X axis is labelled with the
        /// categories' captions. A point's values are its Y values (Y, then Y1..Y3 for types with more: high/low,
        /// open/close, bubble size).
        /// </summary>
        private void SetSeries(Chart2DGroup group, CategoryMatrix matrix)
        {
            Chart2DData data = group.ChartData;
            double hole = data.Hole;
            bool pie = group.ChartType == Chart2DType.Pie;
            List<GroupsKey> categories;
            OrderedDictionary<SeriesKey, List<KeyValuePair<int, object[]>>> seriesList = pie
                ? GetCategoryPieSeriesList(matrix, out categories)
                : GetSeriesList(matrix, out categories);

            double[] categoryX = new double[categories.Count];
            bool numericX = !pie && CanNumericAxis(group.ChartType) && group.AxisXType != ChartAxisType.Category;
            for (int i = 0; i < categories.Count && numericX; i++)
            {
                GroupsKey key = categories[i];
                numericX = key.Count == 1 && key[0].Value != null && !(key[0].Value is string);
                if (numericX)
                {
                    categoryX[i] = GetDouble(key[0].Value, double.NaN);
                    numericX = !double.IsNaN(categoryX[i]);
                }
            }
            if (!numericX)
                for (int i = 0; i < categories.Count; i++)
                    categoryX[i] = i;

            WinChart.ChartGroup winGroup = _chart.ChartGroups[group == Field.ChartGroups2D.Group1 ? 1 : 0];
            var winSeriesList = winGroup.ChartData.SeriesList;
            ColorGenerator.Reset(seriesList.Count);
            int seriesIndex = -1;
            foreach (SeriesKey seriesKey in seriesList.Keys)
            {
                seriesIndex++;
                List<KeyValuePair<int, object[]>> points = seriesList[seriesIndex];
                WinChart.ChartDataSeries series = winSeriesList.AddNewSeries();
                series.Label = seriesKey.Caption;
                Color color = GetWinColor(ColorGenerator.GetNextColor(seriesIndex));
                ChartDataSeries template = seriesKey.SeriesTemplate;
                series.LineStyle.Color = template != null && template.LineStyle.ShouldSerializeColor() ? GetWinColor(template.LineStyle.Color) : color;
                series.SymbolStyle.Color = template != null && template.SymbolStyle.ShouldSerializeColor() ? GetWinColor(template.SymbolStyle.Color) : color;
                if (group.ChartType == Chart2DType.Scatter)
                    series.LineStyle.Pattern = WinChart.LinePatternEnum.None;

                int valueCount = points.Count == 0 ? 0 : Math.Min(4, points[0].Value.Length);
                double[] x = new double[points.Count];
                double[][] y = new double[Math.Max(1, valueCount)][];
                for (int v = 0; v < y.Length; v++)
                    y[v] = new double[points.Count];
                for (int p = 0; p < points.Count; p++)
                {
                    // A pie's points are its slices, one per value; other series have one point per category.
                    x[p] = pie ? p : categoryX[points[p].Key];
                    object[] values = points[p].Value;
                    for (int v = 0; v < y.Length; v++)
                        y[v][p] = v < values.Length ? GetDouble(values[v], hole) : hole;
                }
                series.X.CopyDataIn(x);
                series.Y.CopyDataIn(y[0]);
                if (y.Length > 1)
                    series.Y1.CopyDataIn(y[1]);
                if (y.Length > 2)
                    series.Y2.CopyDataIn(y[2]);
                if (y.Length > 3)
                    series.Y3.CopyDataIn(y[3]);
            }

            // Categories that are not numbers label the X axis (a pie's slices are named in its legend).
            if (!numericX && !pie && group == Field.ChartGroups2D.Group0)
            {
                WinChart.Axis axisX = _chart.ChartArea.AxisX;
                axisX.AnnoMethod = WinChart.AnnotationMethodEnum.ValueLabels;
                axisX.ValueLabels.Clear();
                for (int i = 0; i < categories.Count; i++)
                {
                    WinChart.ValueLabel label = axisX.ValueLabels.AddNewLabel();
                    label.NumericValue = i;
                    label.Text = categories[i].Caption;
                }
            }
        }

        #endregion
    }
}
