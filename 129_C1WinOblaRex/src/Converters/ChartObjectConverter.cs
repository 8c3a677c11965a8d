/*
 * Converts a Crystal report chart object into a FlexReport ChartField. ImportReportObject first
 * decides whether the source chart is one of the two 3D types and stores that in _is3D, which
 * later steps read to choose between the 2D and 3D groups and chart areas. The import then runs in
 * a fixed order: data definition (category group, series groups and value series with their
 * expressions), then titles, axis text and legend font, then style, type, axes, legend placement
 * and miscellaneous properties. The style helpers loop over the series the data step created, so
 * they only reach series that already exist. Small static functions map source enums to FlexReport
 * values.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using C1.Win.Interop;
using CrDataDefinition = CrystalDecisions.ReportAppServer.DataDefModel;
using CrReportDefinition = CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    /// <summary>
    /// Each instance converts one source chart object, handed to the base constructor with the
    /// import context. _is3D only has a meaningful value after ImportReportObject has run.
    /// </summary>
    internal class ChartObjectConverter : ReportObjectConverter
    {
        /// <summary>
        /// True when the source chart type is 3D riser or 3D surface. It is set in
        /// ImportReportObject and read by the definition, header, axis and type steps to pick 3D or
        /// 2D chart objects; it stays false until then.
        /// </summary>
        private bool _is3D;

        internal ChartObjectConverter(ImportContext context, CrReportDefinition.ISCRReportObject crObject)
            : base(context, crObject)
		{
        }

        /// <summary>
        /// ImportReportObject casts its flexField argument back to ChartField, so it expects a
        /// field created here.
        /// </summary>
        public override FieldBase CreateField()
        {
            return new ChartField();
        }

        /// <summary>
        /// The base import runs first. The chart style is then read through the internal interface
        /// to decide 2D versus 3D before any chart-specific step, because ImportChartField and
        /// everything it calls depend on _is3D already being set.
        /// </summary>
        public override void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
        {
            base.ImportReportObject(flexSubSection, flexField);

            CrReportDefinition.ChartObject crChartObject = CrObject as CrReportDefinition.ChartObject;
            ChartField chartField = flexField as ChartField;

            CrReportDefinition.ISCRChartStyleInternal crChartStyle =
                crChartObject.ChartStyle as CrReportDefinition.ISCRChartStyleInternal;

            _is3D = Is3DChartType(crChartStyle.Type);
            if (_is3D)
            {
                // Only the 3D types switch the visualization; 2D charts keep the field's existing
                // visualization type.
                chartField.VisualizationType = ChartVisualizationType.ThreeDChartArea;
            }

            this.ImportChartField(crChartObject, chartField);
        }

        /// <summary>
        /// Order matters here. The definition step creates the value series, and later style steps
        /// iterate SeriesValues to set markers, lines and data labels. If style ran first, those
        /// loops would find no series to change.
        /// </summary>
        private void ImportChartField(CrReportDefinition.ChartObject crChartObject, ChartField chartField)
        {
            this.ImportChartDefinition(crChartObject, chartField);
            this.ImportChartHeaderFooter(crChartObject, chartField);
            this.ImportChartStyle(crChartObject, chartField);
        }

        /// <summary>
        /// Builds the chart data. The first condition field becomes the category group, each
        /// further condition field becomes a series group, and the data fields are split into value
        /// series of valueLength values each. Only Group0 of the active dimensionality receives the
        /// data.
        /// </summary>
        private void ImportChartDefinition(CrReportDefinition.ChartObject crChartObject, ChartField chartField)
        {
            CrReportDefinition.ISCRChartStyleInternal crChartStyle =
                crChartObject.ChartStyle as CrReportDefinition.ISCRChartStyleInternal;

            ChartData chartData;
            if (!_is3D)
            {
                // 2D charts fill the 2D group; the 3D group's data stays empty in this case, and
                // the reverse holds below.
                chartData = chartField.ChartGroups2D.Group0.ChartData;
            }
            else
            {
                chartData = chartField.ChartGroups3D.Group0.ChartData;
            }

            CrReportDefinition.ChartDefinition crChartDef = crChartObject.ChartDefinition;
            int numCategory = crChartDef.ConditionFields.Count;
            // valueLength is how many consecutive data fields form one series. For example, a
            // bubble chart (length 3) with 6 data fields gives numValue 2: series 0 uses
            // DataFields 0 to 2 and series 1 uses 3 to 5. Integer division drops any leftover
            // fields.
            int valueLength = this.GetValueLength(crChartStyle);
            int numValue = crChartDef.DataFields.Count / valueLength;
            // Example: one condition field and three value series give true. Each series is then
            // labelled with the summary description of its first value instead of a group label.
            bool isCategoryParsingError = numCategory == 1 && numValue > 1; // as not a simple format, need specially parse later
            
            // NOTE: The ChartDefinition.ForEachRecord doesn't return the correct value
            // We have to obtain the IsForEachRecord value from Print Engine. We
            // only do this when the numCategory == 0
            if (numCategory == 0 && Context.PrintJob > 0)
            {
                // Any exception from the print engine lookup is caught and ignored, so a failure
                // leaves IsForEachRecord at its previous value.
                try
                {
                    PrintEngine.GraphDataInfo gdi = new PrintEngine.GraphDataInfo();
                    // The marshalled size is written into the struct before the struct is passed
                    // by reference to the print engine call.
                    gdi.StructSize = (short)Marshal.SizeOf(gdi);
                    // The section code and element index locate this chart within the print job. A
                    // false return leaves IsForEachRecord unchanged.
                    if (PrintEngine.GetGraphDataInfo(
                        Context.PrintJob,
                        (short)(crChartObject).SectionCode,
                        Utils.GetElementIndex(Context, crChartObject),
                        ref gdi))
                    {
                        // Any nonzero ForEachRecord value counts as true.
                        chartData.IsForEachRecord = (gdi.ForEachRecord != 0);
                    }
                }
                catch { }
            }

            // With zero condition fields no category group is added at all. With one or more, only
            // ConditionFields[0] becomes the category.
            if (numCategory > 0)
            {
                ChartDataGroup categoryGroup = chartData.CategoryGroups.AddNewGroup();
                CrDataDefinition.ISCRField Category0 = crChartDef.ConditionFields[0];
                // The group expression is the field's formula form translated by the context,
                // while the group name keeps the source field name.
                categoryGroup.GroupExpression = Context.GetExpression(Category0.FormulaForm);

                categoryGroup.Name = Category0.Name;
            }

            // Starting at 1 skips the category field. For example, three condition fields give one
            // category group and two series groups.
            for (int i = 1; i < numCategory; i++)
            {
                CrDataDefinition.ISCRField category = crChartDef.ConditionFields[i];
                ChartDataGroup seriesGroup = chartData.SeriesGroups.AddNewGroup();
                seriesGroup.GroupExpression = Context.GetExpression(category.FormulaForm);
                seriesGroup.Name = category.Name;
            }

            for (int i = 0; i < numValue; i++)
            {
                ChartDataSeries series = chartData.SeriesValues.AddNewSeries();

                // skipGroup is true for pie and doughnut charts, and when several condition fields
                // feed a single value series. For example, numCategory 2 with numValue 1 gives
                // true.
                bool skipGroup = crChartStyle.Type == CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypePie ||
                    crChartStyle.Type == CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeDoughnut ||
                    (numCategory > 1 && numValue == 1);


                if (skipGroup)
                {
                    //#UIA-308214
                    //by set it empty, all group label will be hide,
                    // the ChartDataPoint of format will show it
                    series.Label = " ";
                }

                // Every value series gets GroupLineIfAvailable, whatever the chart type.
                series.Display = ChartSeriesDisplay.GroupLineIfAvailable;
                for (int j = 0; j < valueLength; j++)
                {
                    // The index i * valueLength + j walks the flat DataFields list in consecutive
                    // blocks. For example, with valueLength 2, series 1 reads indices 2 and 3.
                    CrDataDefinition.ISCRField value = crChartDef.DataFields[i * valueLength + j];
                    string summaryDesc;
                    // IsForEachRecord, possibly just read from the print engine, decides whether
                    // summary fields become aggregates or plain field expressions. summaryDesc
                    // comes back empty for non-summary fields and for per-record charts.
                    series.DataValues.AddNewValue().ValueExpression = 
                        GetValueExpression(value, chartData.IsForEachRecord, out summaryDesc);

                    // Only the first value (j == 0) of each series may set the label, and only
                    // when its description is non-empty, so plain fields never overwrite the
                    // label.
                    if (skipGroup == false && isCategoryParsingError && j == 0 && string.IsNullOrEmpty(summaryDesc) == false)
                    {
                        series.Label = summaryDesc;
                    }
                }
            }
        }


        /// <summary>
        /// Turns one data field into an expression string. Non-summary fields and per-record charts
        /// return the field's translated formula directly. Otherwise GetAggregate supplies the
        /// aggregate name, argument count and base description, and the expression and its readable
        /// description are built side by side.
        /// </summary>
        private string GetValueExpression(CrDataDefinition.ISCRField crDataField, bool isForEachRecord, out string summaryDescription)
        {
            // Starting empty means both early returns below hand back an empty description, which
            // ImportChartDefinition treats as "no label".
            summaryDescription = "";

            CrDataDefinition.ISCRSummaryField sumField = crDataField as CrDataDefinition.ISCRSummaryField;
            if (sumField == null)
            {
                return this.Context.GetExpression(crDataField.FormulaForm);
            }
            
            if (isForEachRecord)
            {
                // When the chart plots each record, the summary is bypassed and the underlying
                // summarized field is charted as it is.
                return this.Context.GetExpression(sumField.SummarizedField.FormulaForm);
            }

            // this one can't process by serveral function because we need 
            // share common context value like percentage calculation etc
            StringBuilder sumExpBuilder = new StringBuilder();

            int numArg;
            CrDataDefinition.CrSummaryOperationEnum sumOp = sumField.Operation;
            string aggregation = GetAggregate(sumOp, out numArg, out summaryDescription);
            string dbFieldName = this.Context.GetExpression(sumField.SummarizedField.FormulaForm);
            // fieldName is used only in descriptions; the expressions keep dbFieldName with its
            // brackets. For example, "[Quantity]" becomes "Quantity" here.
            string fieldName = dbFieldName;
            if (fieldName.StartsWith("[") && fieldName.EndsWith("]"))
            {
                fieldName = fieldName.Substring(1, fieldName.Length - 2);
            }

            if (numArg == 1)
            {
                sumExpBuilder.AppendFormat("{0}({1})", aggregation, dbFieldName);
                // Example: a Sum over [Quantity] with no second group, on an object named Chart1,
                // yields Sum([Quantity])/Sum([Quantity], "Chart1")*100 and the description
                // "Percentage of Sum of Quantity".
                if (sumField.IsPercentageSummary)
                {
                    summaryDescription = "Percentage of " + summaryDescription;
                    sumExpBuilder.Append("/");
                    string secondGroupName;
                    if (sumField.SecondGroup == null)
                    {
                        // Intentionally use report object name, not database field name
                        secondGroupName = CrObject.Name; 
                    }
                    else
                    {
                        // With a second group, the denominator aggregate is scoped by the name of
                        // that group's condition field.
                        secondGroupName = sumField.SecondGroup.ConditionField.Name;
                    }
                    sumExpBuilder.AppendFormat("{0}({1}, \"{2}\")",
                        aggregation, dbFieldName, secondGroupName);
                    sumExpBuilder.Append("*100");
                }
                // Applies to both plain and percentage summaries. For example, Avg over [Price]
                // gives "Avg of Price".
                summaryDescription = summaryDescription + " of " + fieldName;
            }
            else if (numArg == 2)
            {
                // we format the description here
                if (sumOp == CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationNthLargest ||
                    sumOp == CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationNthSmallest ||
                    sumOp == CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationNthMostFrequent ||
                    sumOp == CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationPercentile)
                {
                    // parameter will be the second agument.
                    // like if field is 
                    // Nth Largest({Orders.Quantity}, 10)
                    // The generated aggregate is
                    // NthLargest([Quantity], 10) 
                    int parameter = sumField.OperationParameter;
                    // Example: Percentile with OperationParameter 90 over [Quantity] gives the
                    // description "Pth percentile (P = 90) of Quantity" and the expression
                    // Percentile([Quantity], 90).
                    summaryDescription = summaryDescription + 
                        string.Format(" ({0} = {1}) of {2}", 
                           sumOp == CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationPercentile
                           ? "P" : "N", parameter, fieldName);

                    sumExpBuilder.AppendFormat("{0}({1}, {2})", aggregation, dbFieldName, parameter);
                }
                else if (sumOp == CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationCor ||
                    sumOp == CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationCov ||
                    sumOp == CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationWeightedAvg)
                {
                    // There is no way to get the second field, ignore it
                    Context.Filter.Messages.Add(ImportMessageType.Warning,
                        string.Format("Cannot get the second field for {0}'s {1} summary value.",
                        CrObject.Name, aggregation));

                    // The summarized field fills both slots, so the description reads, for
                    // example, "Cor of Quantity with Quantity" and the expression is
                    // Correlation([Quantity], [Quantity]). A warning naming the object is added to
                    // the filter messages first.
                    summaryDescription = summaryDescription + 
                        string.Format(" of {0} with {1}", fieldName, fieldName);
                    sumExpBuilder.AppendFormat("{0}({1}, {2})", aggregation, dbFieldName, dbFieldName);
                }
            }

            // Every operation that GetAggregate marks as taking two arguments is handled by one of
            // the two branches above.
            return sumExpBuilder.ToString();
        }

        /// <summary>
        /// Fills the header, footer, axis titles and legend font from the chart's text options. The
        /// title goes through ImportChartTitleText. The subtitle either becomes the header text
        /// itself (when there is no title) or is appended after a line break. Both strings are then
        /// also written into the header's RTF with their own fonts.
        /// </summary>
        private void ImportChartHeaderFooter(CrReportDefinition.ChartObject crChartObject, ChartField chartField)
        {
            CrReportDefinition.ChartTextOptions crChartTextOption = crChartObject.ChartStyle.TextOptions;

            // Main Title
            ImportChartTitleText(chartField, chartField.Header, 
                crChartTextOption.Title, 
                crChartTextOption.TitleFont,
                ChartAlignHorz.Center);

            // Subtitle
            if (string.IsNullOrEmpty(crChartTextOption.Subtitle) == false)
            {
                // Without a main title, the subtitle takes over the header text, font and
                // centering. With a title, only the subtitle's text is appended, and the header
                // style stays the title's.
                if (string.IsNullOrEmpty(crChartTextOption.Title))
                {
                    ImportChartTitleText(chartField, chartField.Header,
                        crChartTextOption.Subtitle,
                        crChartTextOption.SubtitleFont,
                        ChartAlignHorz.Center);
                }
                else
                {
                    // Sync with CrystalReport
                    chartField.Header.Text += "\r\n" + crChartTextOption.Subtitle;
                }
            }

            // Supplementary Header Text
            AppendChartTitleRtf(chartField.Header, crChartTextOption.Title,
                crChartTextOption.TitleFont, HorizontalAlignment.Center);
            // Each non-empty string is appended on its own line in the RTF, so a title plus a
            // subtitle gives two lines with separate fonts and colors. Empty strings are skipped
            // inside AppendChartTitleRtf.
            AppendChartTitleRtf(chartField.Header, crChartTextOption.Subtitle,
                crChartTextOption.SubtitleFont, HorizontalAlignment.Center);

            // Footer
            ImportChartTitleText(chartField, chartField.Footer,
                crChartTextOption.Footnote, 
                crChartTextOption.FootnoteFont,
                ChartAlignHorz.Right);

            // Axis titles go to the 2D or 3D chart area depending on _is3D, which was set in
            // ImportReportObject.
            if (_is3D)
            {
                this.ImportChartAxisTitle3D(crChartObject, chartField);
            }
            else
            {
                this.ImportChartAxisTitle2D(crChartObject, chartField);
            }

            ChartStyle style = chartField.Legend.Style;
            // The font is cloned, converted and assigned back rather than edited in place. The
            // same clone-convert-assign pattern is used for the axis and title fonts.
            FontHolder holder = style.Font.Clone();
            Utils.ConvertFont(crChartTextOption.LegendFont.Font, holder);
            style.Font = holder;

            // Source colors arrive as unsigned integers and are converted through Utils.
            style.ForeColor = Utils.ConvertColorFromUint(crChartTextOption.LegendFont.Color);
        }

        /// <summary>
        /// Group, data and series text map to the X, Y and Y2 axes respectively, each with its own
        /// label font and color.
        /// </summary>
        private void ImportChartAxisTitle2D(CrReportDefinition.ChartObject crChartObject, ChartField chartField)
        {
            CrReportDefinition.ChartTextOptions crChartTextOption = crChartObject.ChartStyle.TextOptions;

            Chart2DAxis axisX = chartField.ChartArea2D.AxisX;
            // The title is assigned even when empty, so an empty group title clears any existing X
            // axis title.
            axisX.Title = crChartTextOption.GroupTitle;
            FontHolder holder = axisX.Font.Clone();
            Utils.ConvertFont(crChartTextOption.GroupLabelFont.Font, holder);
            axisX.Font = holder;
            axisX.ForeColor = Utils.ConvertColorFromUint(crChartTextOption.GroupLabelFont.Color);

            Chart2DAxis axisY = chartField.ChartArea2D.AxisY;
            axisY.Title = crChartTextOption.DataTitle;
            holder = axisY.Font.Clone();
            Utils.ConvertFont(crChartTextOption.DataLabelFont.Font, holder);
            axisY.Font = holder;
            axisY.ForeColor = Utils.ConvertColorFromUint(crChartTextOption.DataLabelFont.Color);

            Chart2DAxis axisY2 = chartField.ChartArea2D.AxisY2;
            axisY2.Title = crChartTextOption.SeriesTitle;
            holder = axisY2.Font.Clone();
            Utils.ConvertFont(crChartTextOption.SeriesLabelFont.Font, holder);
            axisY2.Font = holder;
            axisY2.ForeColor = Utils.ConvertColorFromUint(crChartTextOption.SeriesLabelFont.Color);
        }

        /// <summary>
        /// In 3D the series title goes to Y and the data title to Z, unlike 2D, where data is Y and
        /// series is Y2. No fonts or colors are set here.
        /// </summary>
        private void ImportChartAxisTitle3D(CrReportDefinition.ChartObject crChartObject, ChartField chartField)
        {
            CrReportDefinition.ChartTextOptions crChartTextOption = crChartObject.ChartStyle.TextOptions;
            chartField.ChartArea3D.AxisX.Title = crChartTextOption.GroupTitle;
            chartField.ChartArea3D.AxisY.Title = crChartTextOption.SeriesTitle;
            chartField.ChartArea3D.AxisZ.Title = crChartTextOption.DataTitle;
        }

        /// <summary>
        /// Returns without any styling when ChartStyle does not expose the internal style
        /// interface. The call order matters: ImportChartType sets the chart type and stacking that
        /// SetChartDataLabel, called from ImportChartMiscProperties, reads back.
        /// </summary>
        private void ImportChartStyle(CrReportDefinition.ChartObject crChartObject, ChartField chartField)
        {
            CrReportDefinition.ISCRChartStyleInternal crChartStyle =
                crChartObject.ChartStyle as CrReportDefinition.ISCRChartStyleInternal;

            if (crChartStyle == null)
            {
                return;
            }

            this.ImportChartType(crChartStyle, chartField);
            this.ImportChartAxes(crChartObject, chartField);
            this.ImportChartLegend(crChartStyle, chartField);
            this.ImportChartMiscProperties(crChartStyle, chartField);
        }

        /// <summary>
        /// Dispatches on _is3D, so only the axes of the active chart area are configured.
        /// </summary>
        private void ImportChartAxes(CrReportDefinition.ChartObject crChartObject, ChartField chartField)
        {
            if (_is3D)
            {
                this.ImportChart3DAxes(crChartObject, chartField);
            }
            else
            {
                this.ImportChart2DAxes(crChartObject, chartField);
            }
        }

        /// <summary>
        /// The X axis gets only grid lines and overlap suppression. Y and Y2 also get range, scale
        /// and number format through ImportChart2DAxis.
        /// </summary>
        private void ImportChart2DAxes(CrReportDefinition.ChartObject crChartObject, ChartField chartField)
        {
            CrReportDefinition.ISCRChartStyleInternal crChartStyle =
                crChartObject.ChartStyle as CrReportDefinition.ISCRChartStyleInternal;
            if (crChartStyle == null)
            {
                return;
            }

            // X axis (category)
            Chart2DAxis axisX = chartField.ChartArea2D.AxisX;
            this.ImportChart2DAxisGridLine(axisX, crChartStyle.GroupAxisXGridLine);
            // Prevents overlapping X annotations, matching what ImportChart2DAxis does for Y and
            // Y2.
            axisX.NoAnnoOverlap = true;
            // Radar charts always show the major X grid, even when the source grid setting is
            // none.
            if (crChartStyle.Type == CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeRadar)
            {
                //#UIA-48294
                axisX.GridMajor.Visible = true;
            }

            // Y axis (value)
            Chart2DAxis axisY = chartField.ChartArea2D.AxisY;
            this.ImportChart2DAxisGridLine(axisY, crChartStyle.AxisYGridLine);
            this.ImportChart2DAxis(axisY,
                crChartStyle.YAutoRange,
                crChartStyle.YAutoScale,
                crChartStyle.YMaxValue,
                crChartStyle.YMinValue,
                crChartStyle.YNumberFormat);
            //#UIA-20279
            if (crChartStyle.Type == CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeGantt)
            {
                // Gantt values are shown as dates on the value axis, replacing the custom format
                // that ImportChart2DAxis has just set.
                axisY.AnnoFormat = ChartFormat.Date;
            }
            else if (crChartStyle.Type == CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeRadar)
            {
                // Radar values start at zero, overriding whatever minimum ImportChart2DAxis
                // applied.
                axisY.Min = 0;
            }

            // Y2 axis
            Chart2DAxis axisY2 = chartField.ChartArea2D.AxisY2;
            this.ImportChart2DAxisGridLine(axisY2, crChartStyle.AxisY2GridLine);
            this.ImportChart2DAxis(axisY2,
                crChartStyle.Y2AutoRange,
                crChartStyle.Y2AutoScale,
                crChartStyle.Y2MaxValue,
                crChartStyle.Y2MinValue,
                crChartStyle.Y2NumberFormat);
        }

        /// <summary>
        /// 3D has a series axis (Y) with its own grid setting, and the data range sits on Z, which
        /// takes the source Y settings. There is no auto-scale or Y2 handling in 3D.
        /// </summary>
        private void ImportChart3DAxes(CrReportDefinition.ChartObject crChartObject, ChartField chartField)
        {
            CrReportDefinition.ISCRChartStyleInternal crChartStyle =
                crChartObject.ChartStyle as CrReportDefinition.ISCRChartStyleInternal;
            if (crChartStyle == null)
            {
                return;
            }

            // X axis (category)
            Chart3DAxis axisX = chartField.ChartArea3D.AxisX;
            this.ImportChart3DAxisGridLine(axisX, crChartStyle.GroupAxisXGridLine);

            // Y axis (series)
            Chart3DAxis axisY = chartField.ChartArea3D.AxisY;
            this.ImportChart3DAxisGridLine(axisY, crChartStyle.SeriesAxisGridLine);

            // Z axis (data)
            Chart3DAxis axisZ = chartField.ChartArea3D.AxisZ;
            this.ImportChart3DAxisGridLine(axisZ, crChartStyle.AxisYGridLine);
            this.ImportChart3DAxis(axisZ,
                crChartStyle.YAutoRange,
                crChartStyle.YMaxValue,
                crChartStyle.YMinValue,
                crChartStyle.YNumberFormat);
        }
        
        /// <summary>
        /// Examples: auto range with min 0 gives AutoMax true and AutoMin false with Min 0. Auto
        /// range with min 5 sets both auto flags. No auto range clears both flags and keeps the
        /// source Max and Min.
        /// </summary>
        private void ImportChart2DAxis(Chart2DAxis axis,
            bool crAutoRange, bool crAutoScale,
            double crMaxValue, double crMinValue,
            CrReportDefinition.CrNumberFormatEnum crNumberFormat)
        {
            axis.NoAnnoOverlap = true;
            axis.Max = crMaxValue;
            axis.Min = crMinValue;
            axis.AutoMax = crAutoRange;
            //#UIA-4454 crAutoRange == false mean crMinValue != 0d, so min don't need set again.
            axis.AutoMin = crAutoRange && crMinValue != 0d;

            // When auto scale is off, the axis starts at zero whatever the min or auto range said.
            // For example, min 5 with auto scale off ends with Min 0 and AutoMin false.
            if (crAutoScale == false)
            {
                axis.AutoMin = false;
                axis.Min = 0;
            }

            // GetChartNumberFormatString returns a non-empty string for every input, so this
            // branch always switches the axis to the custom format.
            string format = GetChartNumberFormatString(crNumberFormat);
            if (string.IsNullOrEmpty(format) == false)
            {
                axis.AnnoFormat = ChartFormat.Custom;
                axis.AnnoFormatString = format;
            }
        }

        /// <summary>
        /// Grid types not listed here, such as none, leave both grids as they were; this method
        /// never hides a grid.
        /// </summary>
        private void ImportChart2DAxisGridLine(Chart2DAxis axis, CrReportDefinition.CrGridTypeEnum crGridType)
        {
            switch (crGridType)
            {
                case CrReportDefinition.CrGridTypeEnum.CrGridTypeMajor:
                    axis.GridMajor.Visible = true;
                    break;

                case CrReportDefinition.CrGridTypeEnum.CrGridTypeMinor:
                    axis.GridMinor.Visible = true;
                    break;

                case CrReportDefinition.CrGridTypeEnum.CrGridTypeMajorMinor:
                    axis.GridMajor.Visible = true;
                    axis.GridMinor.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Unlike the 2D version, both auto flags follow crAutoRange directly, with no zero-minimum
        /// or auto-scale adjustment.
        /// </summary>
        private void ImportChart3DAxis(Chart3DAxis axis,
            bool crAutoRange, double crMaxValue, double crMinValue,
            CrReportDefinition.CrNumberFormatEnum crNumberFormat)
        {
            axis.Max = crMaxValue;
            axis.Min = crMinValue;
            axis.AutoMax = crAutoRange;
            axis.AutoMin = crAutoRange;
            string format = GetChartNumberFormatString(crNumberFormat);
            if (string.IsNullOrEmpty(format) == false)
            {
                axis.AnnoFormat = ChartFormat.Custom;
                axis.AnnoFormatString = format;
            }
        }

        /// <summary>
        /// Only major grids carry over in 3D. A minor-only setting shows nothing, and major plus
        /// minor shows just the major grid, on all three planes.
        /// </summary>
        private void ImportChart3DAxisGridLine(Chart3DAxis axis, CrReportDefinition.CrGridTypeEnum crGridType)
        {
            switch (crGridType)
            {
                case CrReportDefinition.CrGridTypeEnum.CrGridTypeMajor:
                case CrReportDefinition.CrGridTypeEnum.CrGridTypeMajorMinor:
                    axis.MajorGrid.IsOnXYPlane = true;
                    axis.MajorGrid.IsOnXZPlane = true;
                    axis.MajorGrid.IsOnYZPlane = true;
                    break;
            }
        }

        /// <summary>
        /// Legend visibility and side come from the style. The pie legend layout is written to the
        /// 2D group regardless of _is3D.
        /// </summary>
        private void ImportChartLegend(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            ChartLegend legend = chartField.Legend;
            legend.Visible = crChartStyle.ShowLegend;
            legend.Compass = GetChartLegendCompass(crChartStyle.LegendPosition);

            chartField.ChartGroups2D.Group0.Pie.LegendLayout = GetChartPieLegendLayout(crChartStyle.LegendLayout);
        }

        private void ImportChartMiscProperties(
            CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            // Grayscale is on only for the gray chart color setting.
            chartField.UseGrayscale = GetChartUseGrayscale(crChartStyle.ChartColor);

            // NOTE: ColorGeneration is a sb thing, we use the newest version
            chartField.ColorGeneration = Context.MajorVersion > 10 ?
                ChartColorGeneration.UseColorSetAll : ChartColorGeneration.UseColorSet;

            // 2D properties
            Chart2DGroup ChartGroup2D = chartField.ChartGroups2D.Group0;
            // Group color mode is set on both the 2D and 3D groups, so it holds whichever
            // dimensionality is active.
            ChartGroup2D.ChartData.ColorMode = ChartColorMode.Group;

            // Pie size maps to the "other" slice offset: small 20, medium-small 40, medium-large
            // 80, large 100, anything else 0.
            ChartGroup2D.Pie.OtherOffset = GetChartPieOtherOffset(crChartStyle.PieSize);

            ChartGroup2D.Bar.ClusterWidth = GetChartBarClusterWidth(crChartStyle.BarSize);
            // Overlap of 100% is merging (a column/a bar)
            bool oneBlockStack = crChartStyle.Type == CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeGBarNumber;
            // The numeric-axis chart type merges each cluster into one block with overlap 100.
            // Other types map bar size; for example, very small gives width 50 and overlap -60.
            ChartGroup2D.Bar.ClusterOverlap = oneBlockStack ? 100 
                : GetChartBarClusterOverlap(crChartStyle.BarSize);

            // 3D properties
            Chart3DGroup chartGroup3D = chartField.ChartGroups3D.Group0;
            chartGroup3D.ChartData.ColorMode = ChartColorMode.Group;

            // The viewing angle maps to a preset whose rotation, scale and perspective are copied
            // into the 3D view. This runs after ImportChartType, so these rotations replace the
            // RotationZ of 315 set in ImportChart3DType.
            ViewAngleState state = GetViewAngleState(crChartStyle.ViewingAngle);
            Chart3DView view = chartField.ChartArea3D.View;
            view.RotationX = state.RotateX;
            view.RotationY = state.RotateY;
            view.RotationZ = state.RotateZ;
            view.XScale = state.ScaleX;
            view.YScale = state.ScaleX;
            view.Perspective = state.Perspective;

            // Data labels are built last so that they see the ChartType and Is100Percent already
            // settled by ImportChartType.
            SetChartDataLabel(crChartStyle, chartField);
        }

        /// <summary>
        /// Dispatches on _is3D; only the active group's chart type is changed.
        /// </summary>
        private void ImportChartType(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            if (_is3D)
            {
                ImportChart3DType(crChartStyle, chartField);
            }
            else
            {
                ImportChart2DType(crChartStyle, chartField);
            }
        }

        /// <summary>
        /// Every 2D type starts with a category X axis; bubble, XY scatter and the numeric type
        /// switch it to numeric in their own handlers. Stock and numeric set ChartType inside their
        /// helpers, and the empty default keeps the field's existing chart type.
        /// </summary>
        private void ImportChart2DType(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart2DGroup chartGroup2D = chartField.ChartGroups2D.Group0;

            chartGroup2D.AxisXType = ChartAxisType.Category;

            switch (crChartStyle.Type)
            {
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeBar:
                    chartGroup2D.ChartType = Chart2DType.Bar;
                    this.ImportChartBarSubtype(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeLine:
                    chartGroup2D.ChartType = Chart2DType.Line;
                    this.ImportChartLineSubtype(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeArea:
                    chartGroup2D.ChartType = Chart2DType.Area;
                    this.ImportChartAreaSubtype(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypePie:
                    chartGroup2D.ChartType = Chart2DType.Pie;
                    this.ImportChartPieSubtype(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeDoughnut:
                    chartGroup2D.ChartType = Chart2DType.Pie;
                    this.ImportChartDoughnutSubtype(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeXYScatter:
                    // XY scatter is drawn as a line chart whose lines are cleared in the subtype
                    // step, which leaves only the markers.
                    chartGroup2D.ChartType = Chart2DType.Line;
                    this.ImportChartXYScatterSubtype(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeRadar:
                    chartGroup2D.ChartType = Chart2DType.Radar;
                    this.ImportChartRadarSubtype(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeBubble:
                    chartGroup2D.ChartType = Chart2DType.Bubble;
                    this.ImportChartBubbleSubtype(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeStock:
                    // Stock picks HiLo or HiLoOpenClose inside this helper.
                    this.ImportChartStockedSubtype(crChartStyle, chartField);
                    break;
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeGBarNumber:
                    this.ImportChartNumericSubtype(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeGantt:
                    chartGroup2D.ChartType = Chart2DType.Gantt;
                    chartGroup2D.Gantt.AxisLabelsSource = ChartAxisLabelsSource.Values;
                    // Gantt bars run horizontally, so the plot area is inverted the same way as
                    // for a horizontal bar chart.
                    SetChartAreaInverted(chartField);
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeHistogram:
                    chartGroup2D.ChartType = Chart2DType.Histogram;
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeFunnel:
                    // Funnel is mapped to a pie chart with no subtype handling.
                    chartGroup2D.ChartType = Chart2DType.Pie;
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeGauge:
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeUnknown:
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeUserDefined:
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeOther:
                    // Gauge, unknown, user-defined and other types fall back to a plain bar chart.
                    chartGroup2D.ChartType = Chart2DType.Bar;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Applies the shared 3D defaults (rotation, shaded elevation colors, contour by X) before
        /// choosing riser or contour. Any other type leaves ChartType unchanged.
        /// </summary>
        private void ImportChart3DType(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart3DGroup chartGroup3D = chartField.ChartGroups3D.Group0;

            chartField.ChartArea3D.View.RotationZ = 315;

            Chart3DElevation elevation = chartField.ChartGroups3D.Group0.Elevation;
            // The bottom and top shading colors are fixed RGB values and are not taken from the
            // source style.
            elevation.ShadedBottomColor = C1Colors.FromRgb(173, 216, 230);
            elevation.ShadedTopColor = C1Colors.FromRgb(255, 228, 225);
            chartField.ChartGroups3D.Group0.Contour.ContourMethod = Chart3DContourMethod.ByX;

            switch (crChartStyle.Type)
            {
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleType3DRiser:
                    chartGroup3D.ChartType = Chart3DType.Riser;
                    break;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleType3DSurface:
                    chartGroup3D.ChartType = Chart3DType.Contour;
                    this.ImportChart3DSurfaceSubType(crChartStyle, chartField);
                    break;

                default:
                    break;
            }
        }

        private void ImportChart3DSurfaceSubType(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart3DGroup chartGroup3D = chartField.ChartGroups3D.Group0;
            // Only a Subtype of 62 turns on topographic coloring with zones by Z. Other surface
            // subtypes keep the defaults set in ImportChart3DType.
            if (62 == crChartStyle.Subtype)
            {
                chartField.ChartGroups3D.ContourStyles.ColorSet = ChartColorSet.TopographicalMap;
                chartGroup3D.Contour.IsZoned = true;
                chartGroup3D.Contour.ZoneMethod = Chart3DZoneMethod.ByZ;
            }
        }

        /// <summary>
        /// Handles the GBarNumber chart type. Every variant uses a numeric X axis, with the subtype
        /// choosing line, area or bar and date-time or number annotations. Unrecognized subtypes
        /// become a bar with number annotations.
        /// </summary>
        private void ImportChartNumericSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart2DAxis axisX = chartField.ChartArea2D.AxisX;
            Chart2DGroup chartGroup2D = chartField.ChartGroups2D.Group0;

            chartGroup2D.AxisXType = ChartAxisType.Numeric;

            switch ((CrNumericChartStyleSubtypeEnumInternal)crChartStyle.Subtype)
            {
                case CrNumericChartStyleSubtypeEnumInternal.CrNumericChartStyleSubtypeLineDate:
                    chartGroup2D.ChartType = Chart2DType.Line;
                    SetChartMarker(crChartStyle, chartField);
                    // Line variants get markers from the style plus solid lines, so both points
                    // and connections show.
                    SetChartLine(chartField);
                    axisX.AnnoFormat = ChartFormat.DateTime;
                    break;
                case CrNumericChartStyleSubtypeEnumInternal.CrNumericChartStyleSubtypeLineNumber:
                    chartGroup2D.ChartType = Chart2DType.Line;
                    SetChartMarker(crChartStyle, chartField);
                    SetChartLine(chartField);
                    axisX.AnnoFormat = ChartFormat.Number;
                    break;
                case CrNumericChartStyleSubtypeEnumInternal.CrNumericChartStyleSubtypeAreaDate:
                    chartGroup2D.ChartType = Chart2DType.Area;
                    axisX.AnnoFormat = ChartFormat.DateTime;
                    break;
                case CrNumericChartStyleSubtypeEnumInternal.CrNumericChartStyleSubtypeAreaNumber:
                    chartGroup2D.ChartType = Chart2DType.Area;
                    axisX.AnnoFormat = ChartFormat.Number;
                    break;
                case CrNumericChartStyleSubtypeEnumInternal.CrNumericChartStyleSubtypeBarDate:
                    chartGroup2D.ChartType = Chart2DType.Bar;
                    axisX.AnnoFormat = ChartFormat.DateTime;
                    break;

                default:
                    chartGroup2D.ChartType = Chart2DType.Bar;
                    axisX.AnnoFormat = ChartFormat.Number;
                    break;
            }
        }

        private void ImportChartStockedSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart2DGroup chartGroup2D = chartField.ChartGroups2D.Group0;
            // The series loop runs here, and because data is imported before styling, it covers
            // every value series.
            SetChartStockedLineSymbol(chartField);

            // open-high-low-close subtype value is 101
            if (101 == crChartStyle.Subtype)
            {
                chartGroup2D.ChartType = Chart2DType.HiLoOpenClose;
            }
            else
            {
                chartGroup2D.ChartType = Chart2DType.HiLo;
            }
        }

        private void ImportChartBubbleSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            // Bubble points sit at numeric X positions; markers are sized through
            // SetBubbleChartMarker and lines are cleared so only bubbles show.
            chartField.ChartGroups2D.Group0.AxisXType = ChartAxisType.Numeric;
            SetBubbleChartMarker(crChartStyle, chartField);
            ClearChartLine(chartField);
        }

        private void ImportChartRadarSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart2DGroup chartGroup2D = chartField.ChartGroups2D.Group0;

            // Only a Subtype of 81 makes a filled, stacked radar; every other subtype stays
            // unfilled and unstacked.
            if (crChartStyle.Subtype == 81)
            {
                chartGroup2D.Stacked = true;
                chartGroup2D.Radar.Filled = true;
            }
        }

        /// <summary>
        /// Markers are set and lines cleared, so points appear without connecting lines. The two
        /// line subtypes also get data labels here, and ImportChartMiscProperties builds the labels
        /// again later from the same style.
        /// </summary>
        private void ImportChartXYScatterSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            chartField.ChartGroups2D.Group0.AxisXType = ChartAxisType.Numeric;
            SetChartMarker(crChartStyle, chartField);
            ClearChartLine(chartField);

            CrReportDefinition.CrXYScatterChartStyleSubtypeEnum subtype = 
                (CrReportDefinition.CrXYScatterChartStyleSubtypeEnum)crChartStyle.Subtype;

            if (subtype == CrReportDefinition.CrXYScatterChartStyleSubtypeEnum.CrXYScatterLine ||
                subtype == CrReportDefinition.CrXYScatterChartStyleSubtypeEnum.CrXYScatterLineWithMarker)
            {
                SetChartDataLabel(crChartStyle, chartField);
            }
        }
        
        private void ImportChartDoughnutSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            // InnerRadius 70 hollows every doughnut subtype; only the two wired subtypes also get
            // the tilted 3D view.
            chartField.ChartGroups2D.Group0.Pie.InnerRadius = 70;

            CrReportDefinition.CrDoughnutChartStyleSubtypeEnum subtype =
                (CrReportDefinition.CrDoughnutChartStyleSubtypeEnum)crChartStyle.Subtype;
            
            if (subtype == CrReportDefinition.CrDoughnutChartStyleSubtypeEnum.CrDoughnutChartStyleWiredStandard ||
                subtype == CrReportDefinition.CrDoughnutChartStyleSubtypeEnum.CrDoughnutChartStyleWiredGlow)
            {
                SetChartView3D(chartField);
            }
        }

        /// <summary>
        /// Only the three 3D pie subtypes get SetChartView3D; flat subtypes keep the existing view.
        /// </summary>
        private void ImportChartPieSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            CrReportDefinition.CrPieChartStyleSubtypeEnum subtype =
                (CrReportDefinition.CrPieChartStyleSubtypeEnum)crChartStyle.Subtype;

            if (subtype == CrReportDefinition.CrPieChartStyleSubtypeEnum.CrPieChartStyle3D     ||
                subtype == CrReportDefinition.CrPieChartStyleSubtypeEnum.CrPieChartStyle3DDepth ||
                subtype == CrReportDefinition.CrPieChartStyleSubtypeEnum.CrPieChartStyle3DClass)
            {
                SetChartView3D(chartField);
            }
        }

        /// <summary>
        /// The 100Stacked subtype only stacks, while 100Percent stacks and also sets Is100Percent.
        /// The 3D variants add the shallow view from SetChartFakeView3D.
        /// </summary>
        private void ImportChartAreaSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart2DGroup chartGroup2D = chartField.ChartGroups2D.Group0;

            switch ((CrReportDefinition.CrAreaChartStyleSubtypeEnum)crChartStyle.Subtype)
            {
                case CrReportDefinition.CrAreaChartStyleSubtypeEnum.CrAreaChartStyle100Stacked:
                    chartGroup2D.Stacked = true;
                    break;

                case CrReportDefinition.CrAreaChartStyleSubtypeEnum.CrAreaChartStyle100Percent:
                    chartGroup2D.Stacked = true;
                    chartGroup2D.Is100Percent = true;
                    break;

                case CrReportDefinition.CrAreaChartStyleSubtypeEnum.CrAreaChartStyle3D:
                    SetChartFakeView3D(chartField);
                    break;

                case CrReportDefinition.CrAreaChartStyleSubtypeEnum.CrAreaChartStyle3DStacked:
                    chartGroup2D.Stacked = true;
                    SetChartFakeView3D(chartField);
                    break;

                case CrReportDefinition.CrAreaChartStyleSubtypeEnum.CrAreaChartStyle3D100Percent:
                    chartGroup2D.Stacked = true;
                    chartGroup2D.Is100Percent = true;
                    SetChartFakeView3D(chartField);
                    break;

                default:
                    break;
            }
        }

        private void ImportChartBarSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart2DGroup chartGroup2D = chartField.ChartGroups2D.Group0;

            // Horizontal bars invert the plot area so that categories run down the side.
            if (!crChartStyle.IsVerticalBar)
            {
                SetChartAreaInverted(chartField);
            }

            // The subtype handling here is the same as for area charts: stacking, the 100% flag
            // and the shallow 3D view.
            switch ((CrReportDefinition.CrBarChartStyleSubtypeEnum)crChartStyle.Subtype)
            {
                case CrReportDefinition.CrBarChartStyleSubtypeEnum.CrBarChartStyle100Stacked:
                    chartGroup2D.Stacked = true;
                    break;

                case CrReportDefinition.CrBarChartStyleSubtypeEnum.CrBarChartStyle100Percent:
                    chartGroup2D.Stacked = true;
                    chartGroup2D.Is100Percent = true;
                    break;

                case CrReportDefinition.CrBarChartStyleSubtypeEnum.CrBarChartStyle3D:
                    SetChartFakeView3D(chartField);
                    break;

                case CrReportDefinition.CrBarChartStyleSubtypeEnum.CrBarChartStyle3DStacked:
                    chartGroup2D.Stacked = true;
                    SetChartFakeView3D(chartField);
                    break;

                case CrReportDefinition.CrBarChartStyleSubtypeEnum.CrBarChartStyle3D100Percent:
                    chartGroup2D.Stacked = true;
                    chartGroup2D.Is100Percent = true;
                    SetChartFakeView3D(chartField);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Lines-only subtypes and unmapped subtypes hide markers, while the marker subtypes set
        /// their shape and size from the style. CrLineChartStyleLinesOnly also sets Stacked.
        /// </summary>
        private void ImportChartLineSubtype(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart2DGroup chartGroup2D = chartField.ChartGroups2D.Group0;

            switch ((CrReportDefinition.CrLineChartStyleSubtypeEnum)crChartStyle.Subtype)
            {
                case CrReportDefinition.CrLineChartStyleSubtypeEnum.CrLineChartStyleLinesOnly:
                    chartGroup2D.Stacked = true;
                    ClearChartMarker(chartField);
                    break;

                case CrReportDefinition.CrLineChartStyleSubtypeEnum.CrLineChartStyleLinesOnly100Percent:
                    chartGroup2D.Stacked = true;
                    chartGroup2D.Is100Percent = true;
                    ClearChartMarker(chartField);
                    break;

                case CrReportDefinition.CrLineChartStyleSubtypeEnum.CrLineChartStyleLinesWithMarker:
                    SetChartMarker(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrLineChartStyleSubtypeEnum.CrLineChartStyleStackedLinesWithMarker:
                    chartGroup2D.Stacked = true;
                    SetChartMarker(crChartStyle, chartField);
                    break;

                case CrReportDefinition.CrLineChartStyleSubtypeEnum.CrLineChartStyle100PercentStackedLinesWithMarker:
                    chartGroup2D.Stacked = true;
                    chartGroup2D.Is100Percent = true;
                    SetChartMarker(crChartStyle, chartField);
                    break;

                default:
                    ClearChartMarker(chartField);
                    break;
            }
        }

        /// <summary>
        /// Swaps the axes for horizontal layouts. X annotations rotate 90 degrees and Y annotations
        /// lie flat.
        /// </summary>
        private static void SetChartAreaInverted(ChartField chartField)
        {
            Chart2DArea area = chartField.ChartArea2D;
            area.Inverted = true;
            area.AxisX.Rotation = ChartRotation.Rotated90;
            area.AxisY.Rotation = ChartRotation.Flat;
        }

        /// <summary>
        /// Every series that exists gets a solid line of thickness 75 and a symbol of size 75.
        /// </summary>
        private static void SetChartStockedLineSymbol(ChartField chartField)
        {
            foreach (ChartDataSeries series in chartField.ChartGroups2D.Group0.ChartData.SeriesValues)
            {
                series.LineStyle.Pattern = ChartLinePattern.Solid;
                series.LineStyle.Thickness = 75;
                series.SymbolStyle.Size = 75f;
            }
        }

        /// <summary>
        /// Builds one label template shared by all 2D series. Examples with a two-decimal format:
        /// show label and value on a bar gives "{#TEXT} {#YVAL:0.00}", and on a line gives "{#TEXT}
        /// ({#XVAL}, {#YVAL:0.00})". Value only on a 100% stacked bar with a percent format gives
        /// "{%YVAL:0%}".
        /// </summary>
        private static void SetChartDataLabel(CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            // When no data points are requested, the existing labels are left untouched.
            if (crChartStyle.ChartDataPoint == CrReportDefinition.CrChartDataPointEnum.CrChartDataPointNone)
            {
                return;
            }

            // The defaults show only the value; any data-point setting other than the two label
            // cases below keeps them.
            bool showLabel = false;
            bool showValue = true;

            switch ((CrChartDataPointEnumInternal)crChartStyle.ChartDataPoint)
            {
                case CrChartDataPointEnumInternal.CrChartDataPointInternalShowLabel:
                    showLabel = true;
                    showValue = false;
                    break;

                case CrChartDataPointEnumInternal.CrChartDataPointInternalShowLabelValue:
                    showLabel = true;
                    break;

                default:
                    break;
            }

            Chart2DGroup chartGroup2D = chartField.ChartGroups2D.Group0;
            // 100% stacked charts label with the percentage placeholder %YVAL instead of #YVAL.
            bool is100StackedStyle = chartGroup2D.Is100Percent;

            StringBuilder dataLabelBuilder = new StringBuilder();

            if (showLabel)
            {
                dataLabelBuilder.Append("{#TEXT} ");
            }

            if (showValue)
            {
                string format = GetChartNumberFormatString(crChartStyle.DataValueNumberFormat);

                if (chartGroup2D.ChartType == Chart2DType.Line)
                {
                    // Doubled braces in the format string become literal braces. Only the Y value
                    // gets the number format; X is shown unformatted.
                    dataLabelBuilder.Append(string.Format("({{#XVAL}}, {{#YVAL:{0}}})", format));
                }
                else if (chartGroup2D.ChartType == Chart2DType.Bubble)
                {
                    // Bubble labels include the size value Y1VAL, which is the only part that gets
                    // the number format.
                    dataLabelBuilder.Append(string.Format("({{#XVAL}}, {{#YVAL}}, {{#Y1VAL:{0}}})", format));
                }
                else 
                {
                    string valuePlaceHolder = is100StackedStyle ? "%YVAL" : "#YVAL";
                    dataLabelBuilder.Append(string.Format("{{{0}:{1}}}", valuePlaceHolder, format));
                }
            }

            // Only the 2D group's series get labels; the 3D group is not touched here.
            foreach (ChartDataSeries series in chartGroup2D.ChartData.SeriesValues)
            {
                series.DataLabel.Visible = true;
                series.DataLabel.Text = dataLabelBuilder.ToString();
            }
        }

        private static void ClearChartLine(ChartField chartField)
        {
            // Clearing the pattern leaves markers as the only visible part of each series.
            foreach (ChartDataSeries series in chartField.ChartGroups2D.Group0.ChartData.SeriesValues)
            {
                series.LineStyle.Pattern = ChartLinePattern.None;
            }
        }

        private static void SetChartLine(ChartField chartField)
        {
            foreach (ChartDataSeries series in chartField.ChartGroups2D.Group0.ChartData.SeriesValues)
            {
                series.LineStyle.Pattern = ChartLinePattern.Solid;
            }
        }

        private static void ClearChartMarker(ChartField chartField)
        {
            foreach (ChartDataSeries series in chartField.ChartGroups2D.Group0.ChartData.SeriesValues)
            {
                series.SymbolStyle.Shape = ChartSymbolShape.None;
            }
        }

        private static void SetChartMarker(
            CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            // Shape and size come from the style's marker settings, with unlisted values falling
            // back to a circle and size 180.
            foreach (ChartDataSeries series in chartField.ChartGroups2D.Group0.ChartData.SeriesValues)
            {
                series.SymbolStyle.Shape = GetChartSymbolShape(crChartStyle.MarkerShape);
                series.SymbolStyle.Size = GetChartSymboSize(crChartStyle.MarkerSize);
            }
        }

        /// <summary>
        /// Example: medium markers (120) on a chart 3000 wide and 2000 tall give MaximumSize 120 *
        /// 100 / 2000 = 6 and MinimumSize 1.5. The smaller dimension sets the ratio.
        /// </summary>
        private static void SetBubbleChartMarker(
            CrReportDefinition.ISCRChartStyleInternal crChartStyle, ChartField chartField)
        {
            Chart2DGroup chartGroup2D = chartField.ChartGroups2D.Group0;

            // RAS SDK CrMarkerSizeEnum can have values 0, 1, 2, 3, 4
            chartGroup2D.Bubble.MaximumSize = (float)(GetChartSymboSize(crChartStyle.MarkerSize) * 100f
                / Math.Min(chartField.Width, chartField.Height));
            // The minimum bubble is always a quarter of the maximum.
            chartGroup2D.Bubble.MinimumSize = chartGroup2D.Bubble.MaximumSize / 4;

            foreach (ChartDataSeries series in chartGroup2D.ChartData.SeriesValues)
            {
                series.SymbolStyle.Shape = GetChartSymbolShape(crChartStyle.MarkerShape);
            }
        }

        /// <summary>
        /// Shallow depth for the 3D bar and area subtypes: depth 20, elevation 10, rotation 10.
        /// Use3D turns the view on for the 2D group.
        /// </summary>
        private static void SetChartFakeView3D(ChartField chartField)
        {
            Chart2DView3D view3D = chartField.ChartArea2D.PlotArea.View3D;
            view3D.Depth = 20;
            view3D.Elevation = 10;
            view3D.Rotation = 10;
            chartField.ChartGroups2D.Group0.Use3D = true;
        }

        /// <summary>
        /// Steeper view for 3D pies and wired doughnuts: depth 10, elevation 40, rotation 45.
        /// </summary>
        private static void SetChartView3D(ChartField chartField)
        {
            Chart2DView3D view3D = chartField.ChartArea2D.PlotArea.View3D;
            view3D.Depth = 10;
            view3D.Elevation = 40;
            view3D.Rotation = 45;
            chartField.ChartGroups2D.Group0.Use3D = true;
        }

        /// <summary>
        /// Default and Bottom map to South; any position not listed maps to East.
        /// </summary>
        private static ChartCompass GetChartLegendCompass(CrReportDefinition.CrLegendPositionEnum crLegendPosition)
        {
            switch (crLegendPosition)
            {
                case CrReportDefinition.CrLegendPositionEnum.CrLegendPositionTop:
                    return ChartCompass.North;
                
                case CrReportDefinition.CrLegendPositionEnum.CrLegendPositionRight:
                    return ChartCompass.East;
                
                case CrReportDefinition.CrLegendPositionEnum.CrLegendPositionLeft:
                    return ChartCompass.West;

                case CrReportDefinition.CrLegendPositionEnum.CrLegendPositionDefault:
                case CrReportDefinition.CrLegendPositionEnum.CrLegendPositionBottom:
                    return ChartCompass.South;

                default:
                    return ChartCompass.East;
            }
        }

        /// <summary>
        /// Horizontal, vertical and left-text map directly; anything else clips horizontally.
        /// </summary>
        private static ChartPieLegendLayout GetChartPieLegendLayout(CrReportDefinition.CrLegendLayoutEnum crLegendlayout)
        {
            switch (crLegendlayout)
            {
                case CrReportDefinition.CrLegendLayoutEnum.CrLegendLayoutHorizontal:
                    return ChartPieLegendLayout.Horizontal;

                case CrReportDefinition.CrLegendLayoutEnum.CrLegendLayoutVertical:
                    return ChartPieLegendLayout.Vertical;

                case CrReportDefinition.CrLegendLayoutEnum.CrLegendLayoutLeftText:
                    return ChartPieLegendLayout.TextHorizontal;

                default:
                    return ChartPieLegendLayout.ClipHorizontal;
            }
        }

        /// <summary>
        /// Every branch returns a non-empty string, with plain "0" for unlisted formats, so the
        /// callers' empty checks never skip setting a custom format.
        /// </summary>
        private static string GetChartNumberFormatString(CrReportDefinition.CrNumberFormatEnum crNumberFormat)
        {
            switch ((CrNumberFormatEnumInternal)crNumberFormat)
            {
                case CrNumberFormatEnumInternal.CrNumberFormatCurrencyNoDecimal:
                    return "$0";

                case CrNumberFormatEnumInternal.CrNumberFormatCurrencyTwoDecimal:
                    return "$0.00";

                case CrNumberFormatEnumInternal.CrNumberFormatNoDecimal:
                    return "0";

                case CrNumberFormatEnumInternal.CrNumberFormatOneDecimal:
                    return "0.0";

                case CrNumberFormatEnumInternal.CrNumberFormatTwoDecimal:
                    return "0.00";

                case CrNumberFormatEnumInternal.CrNumberFormatPercentNoDecimal:
                    return "0%";

                case CrNumberFormatEnumInternal.CrNumberFormatPercentOneDecimal:
                    return "0.0%";

                case CrNumberFormatEnumInternal.CrNumberFormatPercentTwoDecimal:
                    return "0.00%";

                case CrNumberFormatEnumInternal.CrNumberFormatThousandsNoDecimal:
                    return "0,K";

                case CrNumberFormatEnumInternal.CrNumberFormatMillionsNoDecimal:
                    return "0,,M";

                case CrNumberFormatEnumInternal.CrNumberFormatCurrencyThousands:
                    return "$0,K";

                case CrNumberFormatEnumInternal.CrNumberFormatCurrencyMillions:
                    return "$0,,M";

                default:
                    return "0";
            }
        }

        /// <summary>
        /// Does nothing for empty text, so an absent title or footnote leaves that header or footer
        /// unchanged. Centered and right-aligned titles get the full chart width so that the
        /// alignment has room to act; General and Left alignments keep their current size.
        /// </summary>
        private static void ImportChartTitleText(ChartField chartField, 
            ChartTitle title, string text,
            CrReportDefinition.FontColor crFontColor,
            ChartAlignHorz alignment)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            title.Text = text;
            FontHolder holder = title.Style.Font.Clone();
            Utils.ConvertFont(crFontColor.Font, holder);
            title.Style.Font = holder;

            title.Style.ForeColor = Utils.ConvertColorFromUint(crFontColor.Color);
            title.Style.HorizontalAlignment = alignment;

            // Consider the width of title if alignment is not general or left
            if (alignment != ChartAlignHorz.General && alignment != ChartAlignHorz.Left)
            {
				// NOTE: need set to -1
                title.Size = new C1.Win.Interop.Size(chartField.Width, -1d);
            }
        }

        /// <summary>
        /// Round-trips the title's RTF through a RichTextBox. It loads the RTF, adds a line break
        /// if there is already text, puts the caret at the end, sets alignment, color and font for
        /// the selection, appends the text so it takes that formatting, and writes the RTF back.
        /// </summary>
        private static void AppendChartTitleRtf(ChartTitle title,
            string text, 
            CrReportDefinition.FontColor crFontColor,
            HorizontalAlignment alignment)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Unlike the FontHolder path used for the header text, the RTF needs a regular font
            // built from the source font.
            Font font = Utils.ConvertFontFromRASFont(crFontColor.Font);
            Color color = Utils.ConvertColorFromUint(crFontColor.Color);

            // Transparent would make the text invisible, so it becomes black. Any other partly
            // transparent color is made fully opaque with the same RGB; for example, alpha 128
            // becomes 255.
            if (color == C1Colors.Transparent)
            {
                color = C1Colors.Black;
            }
            else if (color.A != 255)
            {
                color = C1Colors.FromArgb(255, color.R, color.G, color.B);
            }

            RichTextBox richText = new RichTextBox();
            // Loading the title's current RTF keeps earlier appended lines, so the title and
            // subtitle calls accumulate in order.
            richText.Rtf = title.Rtf;

            if (richText.TextLength > 0)
            {
                // supplemental title is placed in the next line
                richText.AppendText("\r\n");
            }

            // With the caret at the end and no selection length, the selection formatting set next
            // applies to the text appended after it.
            richText.SelectionStart = richText.TextLength;
            richText.SelectionAlignment = alignment;
            richText.SelectionColor = color;
            richText.SelectionFont = font;
            richText.AppendText(text);
            title.Rtf = richText.Rtf;
        }

        /// <summary>
        /// Small through extra-extra-large step by 60, from 60 to 300; unlisted sizes get the large
        /// value 180.
        /// </summary>
        private static int GetChartSymboSize(CrReportDefinition.CrMarkerSizeEnum crMarkerSize)
        {
            switch (crMarkerSize)
            {
                case CrReportDefinition.CrMarkerSizeEnum.CrMarkerSizeSmall:
                    return 60;

                case CrReportDefinition.CrMarkerSizeEnum.CrMarkerSizeMedium:
                    return 120;

                case CrReportDefinition.CrMarkerSizeEnum.CrMarkerSizeLarge:
                    return 180;

                case CrReportDefinition.CrMarkerSizeEnum.CrMarkerSizeExtraLarge:
                    return 240;

                case CrReportDefinition.CrMarkerSizeEnum.CrMarkerSizeExtraExtraLarge:
                    return 300;

                default:
                    return 180;
            }
        }

        /// <summary>
        /// Unlisted shapes fall back to a circle.
        /// </summary>
        private static ChartSymbolShape GetChartSymbolShape(CrReportDefinition.CrMarkerShapeEnum crMarkerShape)
        {
            switch (crMarkerShape)
            {
                case CrReportDefinition.CrMarkerShapeEnum.CrMarkerShapeSquare:
                    return ChartSymbolShape.Square;

                case CrReportDefinition.CrMarkerShapeEnum.CrMarkerShapeTriangle:
                    return ChartSymbolShape.Triangle;

                case CrReportDefinition.CrMarkerShapeEnum.CrMarkerShapeCircle:
                    return ChartSymbolShape.Circle;

                case CrReportDefinition.CrMarkerShapeEnum.CrMarkerShapeDiamond:
                    return ChartSymbolShape.Diamond;

                default:
                    return ChartSymbolShape.Circle;
            }
        }

        /// <summary>
        /// Returns the aggregate function name used in the expression, plus a separate description.
        /// The two differ for some operations: standard deviation gives function StDev but
        /// description StdDev, and distinct count gives CountDistinct versus DistinctCount.
        /// Unmapped operations return an empty name with one argument.
        /// </summary>
        private static string GetAggregate(CrDataDefinition.CrSummaryOperationEnum crSummaryOperation,
            out int argsCount, out string description)
        {
            // Most of aggregation function only have one argument
            argsCount = 1;
            description = "";
            switch (crSummaryOperation)
            {
                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationSum:
                    description = "Sum";
                    return "Sum";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationArithmeticMean:
                    description = "Avg";
                    return "Avg";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationVariance:
                    description = "Var";
                    return "Var";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationStandardDeviation:
                    description = "StdDev";
                    return "StDev";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationMax:
                    description = "Max";
                    return "Max";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationMin:
                    description = "Min";
                    return "Min";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationCount:
                    description = "Count";
                    return "Count";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationPopulationVariance:
                    description = "PopVar";
                    return "VarP";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationPopulationStandardDeviation:
                    description = "PopStdDev";
                    return "StDevP";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationMedian:
                    description = "Median";
                    return "Median";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationDistinctCount:
                    description = "DistinctCount";
                    return "CountDistinct";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationMode:
                    description = "Mode";
                    return "Mode";

                // there second fields
                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationCor:
                    description = "Cor";
                    argsCount = 2;
                    return "Correlation";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationCov:
                    description = "Cov";
                    argsCount = 2;
                    return "Covariance";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationWeightedAvg:
                    description = "Weighted avg";
                    argsCount = 2;
                    return "WeightedAvg";

                // and parameters
                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationPercentile:
                    description = "Pth percentile";
                    argsCount = 2;
                    return "Percentile";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationNthLargest:
                    description = "Nth largest";
                    argsCount = 2;
                    return "NthLargest";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationNthSmallest:
                    description = "Nth smallest";
                    argsCount = 2;
                    return "NthSmallest";

                case CrDataDefinition.CrSummaryOperationEnum.CrSummaryOperationNthMostFrequent:
                    description = "Nth most freq";
                    argsCount = 2;
                    return "NthMostFrequent";

                default:
                    return "";
            }
        }

        private static int GetChartPieOtherOffset(CrReportDefinition.CrPieSizeEnum crPieSize)
        {
            switch (crPieSize)
            {      
                case CrReportDefinition.CrPieSizeEnum.CrPieSizeSmall:
                    return 20;

                case CrReportDefinition.CrPieSizeEnum.CrPieSizeMediumSmall:
                    return 40;

                case CrReportDefinition.CrPieSizeEnum.CrPieSizeMediumLarge:
                    return 80;

                case CrReportDefinition.CrPieSizeEnum.CrPieSizeLarge:
                    return 100;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Width grows with bar size: 40, 50, default 70, 85, 95.
        /// </summary>
        private static int GetChartBarClusterWidth(CrReportDefinition.CrBarSizeEnum crBarSize)
        {
            switch (crBarSize)
            {
                case CrReportDefinition.CrBarSizeEnum.CrBarSizeVeryVerySmall:
                    return 40;

                case CrReportDefinition.CrBarSizeEnum.CrBarSizeVerySmall:
                    return 50;
                
                case CrReportDefinition.CrBarSizeEnum.CrBarSizeLarge:
                    return 85;
                
                case CrReportDefinition.CrBarSizeEnum.CrBarSizeVeryLarge:
                    return 95;

                default:
                    return 70;
            }
        }

        /// <summary>
        /// Overlap rises with bar size: -100, -60, default -40, -20, 0. GBarNumber charts bypass
        /// this and use 100.
        /// </summary>
        private static int GetChartBarClusterOverlap(CrReportDefinition.CrBarSizeEnum crBarSize)
        {
            switch (crBarSize)
            {
                case CrReportDefinition.CrBarSizeEnum.CrBarSizeVeryVerySmall:
                    return -100;

                case CrReportDefinition.CrBarSizeEnum.CrBarSizeVerySmall:
                    return -60;

                case CrReportDefinition.CrBarSizeEnum.CrBarSizeLarge:
                    return -20;

                case CrReportDefinition.CrBarSizeEnum.CrBarSizeVeryLarge:
                    return 0;

                default:
                    return -40;
            }
        }

        private static bool GetChartUseGrayscale(CrReportDefinition.CrChartColorEnum crChartColor)
        {
            // Every other color setting leaves grayscale off.
            return crChartColor == CrReportDefinition.CrChartColorEnum.CrChartColorGray;
        }

        /// <summary>
        /// Only the riser and surface types count as 3D. The 3D pie, bar and area subtypes stay 2D
        /// and get a 2D perspective view instead.
        /// </summary>
        private bool Is3DChartType(CrReportDefinition.CrChartStyleTypeEnum crChartStyleType)
        {
            switch (crChartStyleType)
            {
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleType3DRiser:
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleType3DSurface:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The value length defines how many data values consists one ISCRField
        /// from ChartObject.ChartDefinition.DataFields
        /// NOTE: each data value will make a ChartDataSeries
        /// </summary>
        /// <param name="crChartStyle"></param>
        /// <returns></returns>
        private int GetValueLength(CrReportDefinition.ISCRChartStyleInternal crChartStyle)
        {
            switch (crChartStyle.Type)
            {
                // Example: a stock chart with Subtype 101 uses 4 fields per series, so 8 data
                // fields yield 2 series in ImportChartDefinition. Any other stock subtype uses 2
                // fields, giving 4 series from the same fields.
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeXYScatter:
                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeGantt:
                    return 2;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeBubble:
                    return 3;

                case CrReportDefinition.CrChartStyleTypeEnum.CrChartStyleTypeStock:
                    // Sock only have subtype HLOC and OHLC
                    // OpenHighLowCloseStockSubtype
                    return crChartStyle.Subtype == 101 ? 4 : 2;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// Unlisted angles fall back to the standard preset. Several preset names differ from the
        /// source names; for example, emphasize-by-group maps to GroupEye and view-from-bottom maps
        /// to BirdsEye.
        /// </summary>
        private ViewAngleState GetViewAngleState(CrReportDefinition.CrViewingAngleEnum crViewAngle)
        {
            switch (crViewAngle)
            {
                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleStandard:
                    return ViewAngleState.Standard;

                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleTall:
                    return ViewAngleState.Tall;

                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleViewFromTop:
                    return ViewAngleState.Top;

                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleDistorted:
                    return ViewAngleState.Distorted;

                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleShort:
                    return ViewAngleState.Short;
                
                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleEmphasizeByGroup:
                    return ViewAngleState.GroupEye;
                
                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleEmphasizeBySeries:
                    return ViewAngleState.GroupEmphasis;
                
                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleFewSeries:
                    return ViewAngleState.FewSeries;
                
                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleFewGroups:
                    return ViewAngleState.FewGroups;
                
                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleDistortedStandard:
                    return ViewAngleState.DistortedStd;

                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleWideGroups:
                    return ViewAngleState.ThickGroups;

                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleLowGroups:
                    return ViewAngleState.Shorter;
                
                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleWideSeries:
                    return ViewAngleState.ThickSeries;
                
                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleWideStandard:
                    return ViewAngleState.ThickStd;

                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleViewFromBottom:
                    return ViewAngleState.BirdsEye;

                case CrReportDefinition.CrViewingAngleEnum.CrViewingAngleMax:
                    return ViewAngleState.Max;

                default:
                    return ViewAngleState.Standard;
            }
        }
    }
}
