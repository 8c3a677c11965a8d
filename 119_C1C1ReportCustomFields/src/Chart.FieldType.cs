/*
 * Builds a chart image from a data table by configuring a dynamically loaded chart control held in
 * _chart. GetChartData supplies the rows and BuildPalette the colors. Group, area and 3D settings
 * come next, then a chart type is chosen. Pies, or one series per value column, are then added,
 * and finally both axes get their ranges and label formats. The control is reused from one build
 * to the next, so its series and labels are cleared at the start of each build.
 */
namespace C1.C1Report.CustomFields
{
    using System;
    using System.Data;
    using System.Drawing;

    partial class Chart
    {
        /// <summary>
        /// Returns null when no data or no rows are found, so callers must handle a missing image;
        /// designTime is only passed on to GetChartData.
        /// </summary>
        private Image BuildChart(bool designTime)
        {
            DataTable chartData = GetChartData(designTime);
            // This return happens before anything on _chart is touched, so the control still holds
            // whatever the previous build left in it.
            if (chartData == null || chartData.Rows.Count == 0)
                return null;

            // The palette is built from the same table before any series is created below.
            BuildPalette(chartData);

            dynamic chartData0 = _chart.ChartGroups.Group0.ChartData;
            // Without these two clears, every build would append series and labels to those of the
            // previous build.
            chartData0.SeriesList.Clear();
            _chart.ChartLabels.LabelsCollection.Clear();

            dynamic group0 = _chart.ChartGroups.Group0;
            dynamic chartArea = _chart.ChartArea;

            group0.ShowOutline = ShowOutline;
            group0.OutlineColor = OutlineColor;

            _chart.Size = GetFieldSizePixels();

            // Set common properties
            _chart.BackColor = GetChartBackColor();
            _chart.ForeColor = C1.FenleVel.Utils.FromWpfColor(ForeColor);
            _chart.Font = Font;

            group0.Use3D = Use3D;
            if (Use3D)
            {
                dynamic view3D = _chart.ChartArea.PlotArea.View3D;
                // The enum member is looked up by name, so the text of View3dShading must match a
                // ShadingEnum member; a value X becomes the lookup string "ShadingEnum.X".
                view3D.Shading = DynLoader.GetC1ChartEnumValue(string.Format("ShadingEnum.{0}", View3dShading));
                view3D.Depth = View3dDepth;
                view3D.Elevation = View3dElevation;
                view3D.Rotation = View3dRotation;
            }

            chartArea.PlotArea.Boxed = Boxed;

            // Pies keep the legend hidden; every other type sets it below from _showLegend.
            _chart.Legend.Visible = false;

            // Column and Bar share the Bar type, and Bar also sets Inverted and reverses the X
            // axis. Scatter and Line share XYPlot. Pie sets neither Inverted nor Reversed, so
            // those keep the values from an earlier build.
            switch (_chartType)
            {
                case ChartTypeEnum.Area:
                    group0.ChartType = DynLoader.GetC1ChartEnumValue("Chart2DTypeEnum.Area");
                    chartArea.Inverted = false;
                    chartArea.AxisX.Reversed = false;

                    break;
                case ChartTypeEnum.Column:
                    group0.ChartType = DynLoader.GetC1ChartEnumValue("Chart2DTypeEnum.Bar");
                    chartArea.Inverted = false;
                    chartArea.AxisX.Reversed = false;
                    break;
                case ChartTypeEnum.Bar:
                    group0.ChartType = DynLoader.GetC1ChartEnumValue("Chart2DTypeEnum.Bar");
                    chartArea.Inverted = true;
                    chartArea.AxisX.Reversed = true;
                    break;
                case ChartTypeEnum.Scatter:
                case ChartTypeEnum.Line:
                    group0.ChartType = DynLoader.GetC1ChartEnumValue("Chart2DTypeEnum.XYPlot");
                    chartArea.Inverted = false;
                    chartArea.AxisX.Reversed = false;
                    break;
                case ChartTypeEnum.Step:
                    group0.ChartType = DynLoader.GetC1ChartEnumValue("Chart2DTypeEnum.Step");
                    chartArea.Inverted = false;
                    chartArea.AxisX.Reversed = false;
                    break;
                case ChartTypeEnum.Radar:
                    group0.ChartType = DynLoader.GetC1ChartEnumValue("Chart2DTypeEnum.Radar");
                    chartArea.Inverted = false;
                    chartArea.AxisX.Reversed = false;

                    // Radar, Polar and Histogram apply their own options only after the group's
                    // chart type is set.
                    this.ApplyRadarOptions();

                    break;
                case ChartTypeEnum.Polar:
                    group0.ChartType = DynLoader.GetC1ChartEnumValue("Chart2DTypeEnum.Polar");
                    chartArea.Inverted = false;
                    chartArea.AxisX.Reversed = false;

                    ApplyPolarOptions();

                    break;
                case ChartTypeEnum.Histogram:
                    group0.ChartType = DynLoader.GetC1ChartEnumValue("Chart2DTypeEnum.Histogram");
                    chartArea.Inverted = false;
                    chartArea.AxisX.Reversed = false;

                    ApplyHistogramOptions();

                    break;
                case ChartTypeEnum.Pie:
                    group0.ChartType = DynLoader.GetC1ChartEnumValue("Chart2DTypeEnum.Pie");
                    break;
            }

            // Configure auto arrange of labels
            if (this.LabelCompass == LabelCompassEnum.Auto)
            {
                _chart.ChartLabels.AutoArrangement.Method = DynLoader.GetC1ChartEnumValue(string.Format("AutoLabelArrangementMethodEnum.{0}", this.LabelAutoArrangeMethod));
                // The options enum type is only reachable through the dynamic control, so the int
                // flags are converted to the runtime type of the current Options value.
                _chart.ChartLabels.AutoArrangement.Options = Enum.ToObject(_chart.ChartLabels.AutoArrangement.Options.GetType(), (int)this.LabelAutoArrangeOptions);
                _chart.ChartLabels.AutoArrangement.Offset = this.LabelOffset;
            }

            // This branch tests the ChartType property, while the switch above tests the
            // _chartType field.
            if (ChartType == ChartTypeEnum.Pie)
            {
                CreatePies(chartData);
            }
            else
            {
                switch (_showLegend)
                {
                    case ShowLegendEnum.Automatic:
                        // Column 0 holds the X values, so with 3 columns there are 2 series and
                        // Automatic shows a legend; with 2 columns (one series) the legend stays
                        // hidden.
                        _chart.Legend.Visible = chartData.Columns.Count > 2;
                        break;
                    case ShowLegendEnum.Always:
                        _chart.Legend.Visible = true;
                        break;
                    case ShowLegendEnum.Never:
                        _chart.Legend.Visible = false;
                        break;
                }

                // The loop starts at 1 because column 0 is X; a table with a single column adds no
                // series.
                for (int i = 1; i < chartData.Columns.Count; i++)
                {
                    AddRegularSeries(chartData, i);
                }
                var axisY = _chart.ChartArea.AxisY;
                axisY.TickMinor = DynLoader.GetC1ChartEnumValue("TickMarksEnum.None");
                axisY.GridMajor.Visible = GridLines;
                axisY.GridMajor.Thickness = 0;
                // -1 means no limit is set and the axis scales automatically, so -1 itself can
                // never be used as an explicit limit.
                if (YMax != -1)
                {
                    axisY.Max = YMax;
                }
                else
                {
                    axisY.AutoMax = true;
                }
                if (YMin != -1)
                {
                    axisY.Min = YMin;
                }
                else
                {
                    axisY.AutoMin = true;
                }

                // The Y labels use _formatY with column 1, the first series; the X labels below
                // use _formatX with column 0.
                ApplyLabelFormat(axisY, _formatY, chartData, 1);

                var axisX = _chart.ChartArea.AxisX;
                axisX.TickMinor = DynLoader.GetC1ChartEnumValue("TickMarksEnum.None");
                if (XMin != -1)
                {
                    axisX.Min = XMin;
                }
                else
                {
                    axisX.AutoMin = true;
                }
                if (XMax != -1)
                {
                    axisX.Max = XMax;
                }
                else
                {
                    axisX.AutoMax = true;
                }

                ApplyLabelFormat(axisX, _formatX, chartData, 0);
            }

            // The chart is drawn at the field's pixel size: as a metafile of the parent report's
            // EMF type for Auto, else as a bitmap converted to the image type (Mono's libgdiplus
            // records no metafile and saves none in another format).
            return _imageType == ImageTypeEnum.Auto ? (Image)_chart.GetMetafile(_chart.Size, base.ParentReport.EmfType)
                : ConvertImageFormat((Image)_chart.GetImage(System.Drawing.Imaging.ImageFormat.Png, _chart.Size));
        }
    }
}
