/*
 * Draws a design-time preview of chart fields from generated sample data rather than report data.
 * The abstract base keeps a dirty flag that the field's PropertyChanged event sets. DrawContent
 * rebuilds through BuildChart and InternalBuildChart only when that flag is set, then draws
 * m_Chart moved to the content rectangle, or draws m_ErrorMessage as text when the build reported
 * a problem. FlexChartFieldDesigner fills the chart: it builds category labels from nested
 * category groups, expands series over nested series groups, fills Y columns with random values
 * seeded from Field.GetHashCode(), and copies each field series' settings onto the chart series
 * made from it.
 */
using C1.Win.Command;
using C1.Win.Document;
using C1.Win.Document.FlexChart;
using C1.Win.Document.Util;
using C1.Win.FlexReport.FlexChart;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace C1.Win.FlexReport.FlexDesigner
{
    using Chart = C1.Win.Document.FlexChart.Chart;
    using Series = C1.Win.Document.FlexChart.Series;

    internal abstract class FlexChartFieldBaseDesigner : FieldBaseDesigner
    {
        /// <summary>
        /// The error text uses a fixed format, independent of the field's own font.
        /// </summary>
        private static readonly C1TextFormat c_ErrorTextFormat = new C1TextFormat
        {
            FontName = "Segoe UI", 
            FontSize = 12f, 
            FontWeight = C1FontWeight.Normal, 
            FontStretch = C1FontStretch.Normal, 
            ForeColor = SystemColors.WindowText
        };
        
        /// <summary>
        /// The flag starts true so the first draw builds the chart; property changes set it again
        /// and a completed build clears it.
        /// </summary>
        private bool _dirty;
        protected string m_ErrorMessage;
        
        /// <summary>
        /// A derived constructor creates this chart; DrawContent draws nothing while it is null.
        /// </summary>
        protected ChartBase m_Chart;

        public FlexChartFieldBaseDesigner(C1FlexReportDesigner owner, FlexChartFieldBase field) : base(owner, field)
        {
            _dirty = true;
            field.PropertyChanged += OnFieldPropertyChanged;
        }

        protected void OnFieldPropertyChanged(object sender, EventArgs e)
        {
            _dirty = true;
        }

        protected void BuildChart()
        {
            // The message is cleared before each build so an earlier error does not remain once
            // the field becomes valid.
            m_ErrorMessage = null;
            InternalBuildChart();
        }

        protected abstract void InternalBuildChart();

        protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            // When the bounds are empty no build happens, so the dirty flag stays set until the
            // field can be drawn.
            if (m_Chart == null || vdp.ContentBoundsPx.IsEmpty)
            {
                return;
            }

            if (_dirty)
            {
                BuildChart();
                _dirty = false;
            }

            using (graphics.SetClip(vdp.ContentBoundsPx))
            {
                if (string.IsNullOrEmpty(m_ErrorMessage))
                {
                    // The current transform is saved. A translation to the content's top-left is
                    // then multiplied by it, so the chart draws in its own coordinates from (0,0).
                    // The saved transform is restored afterwards.
                    var graphicsTransform = graphics.Transform;
                    var drawingTransform = C1.Win.Interop.Matrix.Identity;

                    drawingTransform.OffsetX += vdp.ContentBoundsPx.X;
                    drawingTransform.OffsetY += vdp.ContentBoundsPx.Y;
                    drawingTransform = drawingTransform.Multiply(graphicsTransform);

                    graphics.Transform = drawingTransform;

                    m_Chart.Draw(graphics, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height);
                    
                    graphics.Transform = graphicsTransform;
                }
                else
                {
                    var tl = graphics.TextLayout;
                    // Error text is laid out top-left, horizontal and wrapped, with line spacing
                    // 100 and no rotation.
                    BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height,
                        AlignHorzEnum.Left, AlignVertEnum.Top,
                        WritingMode.Horizontal, Field.ActualRightToLeft, true, 100, 0);
                    tl.AddText(m_ErrorMessage, c_ErrorTextFormat);

                    using (graphics.SetClip(vdp.ContentBoundsPx))
                    {
                        tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
                    }
                }
            }
        }

        public virtual void Dispose()
        {
            m_Chart = null;
        }

        public FlexChartFieldBase Field => (FlexChartFieldBase) base.Field;
    }

    internal class FlexChartFieldDesigner : FlexChartFieldBaseDesigner
    {
        /// <summary>
        /// Labels are picked by position. Recursion indexes stay below
        /// c_TopLevelCategoryDataPointCount (4), so only the first entries are read; c_SeriesLabels
        /// is used the same way.
        /// </summary>
        private static readonly string[] c_CategoryLabels = new[]
                                                                {
                                                                    "A", "B", "C", "D", "E", "F", "G"
                                                                };

        private static readonly string[] c_SeriesLabels = new[]
                                                              {
                                                                  "Z", "Y", "X", "W", "V", "U", "T"
                                                              };


        private const int c_TopLevelCategoryDataPointCount = 4;
        private const int c_NestedCategoryDataPointCount = 2;
        private const int c_SeriesGroupsSeriesCount = 2;
        private const double c_MinYValue = 0;
        private const double c_MaxYValue = 10;
        private const double c_SeveralYValuesDelta = 1;

        /// <summary>
        /// This single default name gives a series one Y column when it has no Y expressions.
        /// </summary>
        private static readonly string[] s_DefYExpressions = new[]
                                                                 {
                                                                     "SomeField"
                                                                 };

        public FlexChartFieldDesigner(C1FlexReportDesigner owner, FlexChartField field)
            : base(owner, field)
        {
            m_Chart = new C1.Win.Document.FlexChart.Chart();
        }

        private string GetSeriesCaption(C1.Win.FlexReport.FlexChart.Series fcs, int seriesIndex)
        {
            // A literal label is preferred and an expression label is ignored. The fallback is
            // Name, then the localized series word plus a 1-based index, so an unnamed third
            // series gets that word plus "3".
            var caption = fcs.Label.IsExpression ? null : fcs.Label.Value;
            if (string.IsNullOrEmpty(caption))
                caption = string.IsNullOrEmpty(fcs.Name) ? Strings.FlexChartField.Series + (seriesIndex + 1) : fcs.Name;
            return caption;
        }

        private void AddCategoryGroupLabels(int groupIndex, int[] indexes, List<object> dataLabels)
        {
            // The top level branches 4 ways and each nested level branches 2 ways, so n groups
            // give 4 * 2^(n-1) labels. With one group, indexes is empty and the result is
            // "A".."D". With two groups the result is "A - A", "A - B", "B - A" and so on to "D -
            // B", which is 8 labels.
            int subItemCount = groupIndex == 0 ? c_TopLevelCategoryDataPointCount : c_NestedCategoryDataPointCount;
            if (groupIndex == indexes.Length)
            {
                string label = String.Empty;
                for (int i = 0; i < indexes.Length; i++)
                {
                    label += c_CategoryLabels[indexes[i]] + " - ";
                }

                for (int i = 0; i < subItemCount; i++)
                {
                    dataLabels.Add(label + c_CategoryLabels[i]);
                }
                return;
            }

            // This and deeper positions are reset so each branch starts again at the first label.
            for (int i = groupIndex; i < indexes.Length; i++)
            {
                indexes[i] = 0;
            }

            for (int i = 0; i < subItemCount; i++)
            {
                AddCategoryGroupLabels(groupIndex + 1, indexes, dataLabels);
                indexes[groupIndex] += 1;
            }
        }

        private void BuildSeriesYData(FieldSeriesData fsd, Series ds, Random random, int recCount)
        {
            // Every caller has already added two columns. Each extra Y expression adds one more,
            // so three expressions give four columns. Column 1 is left for X values.
            var colNames = fsd.FieldSeries.YExpressions == null || fsd.FieldSeries.YExpressions.Length == 0
                               ? s_DefYExpressions
                               : fsd.FieldSeries.YExpressions;

            ds.Columns[0].Values = new double[recCount];
            for (int i = 1; i < colNames.Length; i++)
            {
                ds.Columns.Add(new SeriesColumn
                {
                    Values = new double[recCount]
                });
            }

            for (int i = 0; i < recCount; i++)
            {
                // The first column gets values in [0, 10). Columns from index 2 get values within
                // ±0.5 of it: for a first value of 3.7 and a random 0.8, the result is 3.7 + 0.8 -
                // 0.5 = 4.0.
                double col0Y = c_MinYValue + random.NextDouble() * c_MaxYValue;
                ds.Columns[0].Values[i] = col0Y;
                
                for (int j = 2; j < ds.Columns.Count; j++)
                {
                    ds.Columns[j].Values[i] = col0Y + random.NextDouble() * c_SeveralYValuesDelta - c_SeveralYValuesDelta / 2;
                }
            }
        }

        private void AddSeries(FieldSeriesData fsd, string seriesCaption, Random random, int recCount)
        {
            var ds = new Series();
            ds.Columns.Add(new SeriesColumn());
            ds.Columns.Add(new SeriesColumn());
            ds.Text = seriesCaption;

            BuildSeriesYData(fsd, ds, random, recCount);

            // Field-series settings are copied after the data is filled, then the chart series is
            // recorded under its field series.
            fsd.FieldSeries.CopyTo(ds);

            fsd.ChartSerieses.Add(ds);
        }

        private void AddSeriesGroupsSeries(int seriesGroupIndex, int[] indexes, FieldSeriesData fsd, string seriesCaption, Random random, int recCount)
        {
            // The branching is 2 when category groups exist and 4 otherwise, at every level. Two
            // series groups with category groups give 4 series, with "Z - Z", "Z - Y", "Y - Z" and
            // "Y - Y" appended to the caption.
            int subItemCount = Field.CategoryGroups.Count > 0 ? c_SeriesGroupsSeriesCount : c_TopLevelCategoryDataPointCount;
            if (seriesGroupIndex == indexes.Length)
            {
                string label = String.Empty;
                for (int i = 0; i < indexes.Length; i++)
                {
                    label += c_SeriesLabels[indexes[i]] + " - ";
                }

                for (int i = 0; i < subItemCount; i++)
                {
                    AddSeries(fsd, seriesCaption + label + c_SeriesLabels[i], random, recCount);
                }
                return;
            }

            for (int i = seriesGroupIndex; i < indexes.Length; i++)
            {
                indexes[i] = 0;
            }

            for (int i = 0; i < subItemCount; i++)
            {
                AddSeriesGroupsSeries(seriesGroupIndex + 1, indexes, fsd, seriesCaption, random, recCount);
                indexes[seriesGroupIndex] += 1;
            }
        }

        protected virtual string BuildChartSeries()
        {
            if (Field.Series.Count <= 0)
            {
                // Returning a message instead of null makes InternalBuildChart stop, and
                // DrawContent then shows the text.
                return string.Format(Strings.FlexChartField.NoSeriesSpecified, Field.GetType().Name);
            }

            if (Field.CategoryGroups.Count > 0 || Field.SeriesGroups.Count > 0)
            {
                // With groups present, at least one series must have neither DataSourceName nor
                // XExpression, since only those series are expanded over the groups.
                bool series_with_use_groups = false;
                foreach (var series in Field.Series)
                {
                    if (string.IsNullOrEmpty(series.DataSourceName) && string.IsNullOrEmpty(series.XExpression))
                    {
                        series_with_use_groups = true;
                        break;
                    }
                }

                if (!series_with_use_groups)
                {
                    return string.Format(Strings.FlexChartField.NoSeriesUseGroups, Field.CategoryGroups.Count, Field.SeriesGroups.Count, Field.GetType().Name);
                }
            }

            // Seeding from the field's hash code gives the same sample values on every rebuild
            // while that hash stays the same.
            var rnd = new Random(Field.GetHashCode());
            var cht = (Chart) m_Chart;

            var dataLabels = new List<object>();
            var fieldSeries = new List<FieldSeriesData>();

            if (Field.CategoryGroups.Count > 0 || Field.SeriesGroups.Count > 0)
            {
                if (Field.CategoryGroups.Count > 0)
                {
                    var indexes = new int[Field.CategoryGroups.Count - 1];
                    AddCategoryGroupLabels(0, indexes, dataLabels);
                }
                else
                {
                    // Series groups without category groups give one null label, so each grouped
                    // series gets one data point.
                    dataLabels.Add(null);
                }

                for (int indexSeries = 0; indexSeries < Field.Series.Count; ++indexSeries)
                {
                    var srs = Field.Series[indexSeries];
                    if (string.IsNullOrEmpty(srs.DataSourceName) && string.IsNullOrEmpty(srs.XExpression))
                    {
                        var fsd = new FieldSeriesData{FieldSeries = srs};
                        fieldSeries.Add(fsd);

                        if (Field.SeriesGroups.Count <= 0)
                        {
                            AddSeries(fsd, GetSeriesCaption(srs, indexSeries), rnd, dataLabels.Count);
                        }
                        else
                        {
                            var indexes = new int[Field.SeriesGroups.Count - 1];
                            AddSeriesGroupsSeries(0, indexes, fsd, GetSeriesCaption(srs, indexSeries), rnd, dataLabels.Count);
                        }
                    }
                }
            }
            else if (!string.IsNullOrEmpty(Field.XLabelExpression))
            {
                for (int i = 0; i < c_TopLevelCategoryDataPointCount; i++)
                {
                    dataLabels.Add(c_CategoryLabels[i]);
                }
            }

            for (int indexSeries = 0; indexSeries < Field.Series.Count; ++indexSeries)
            {
                var srs = Field.Series[indexSeries];
                // This pass takes series that have their own data source or X expression, plus
                // every series when there are no category groups.
                if (!string.IsNullOrEmpty(srs.DataSourceName) || !string.IsNullOrEmpty(srs.XExpression) || Field.CategoryGroups.Count <= 0)
                {
                    var fsd = new FieldSeriesData { FieldSeries = srs };
                    fieldSeries.Add(fsd);

                    var ds = new Series();
                    ds.Columns.Add(new SeriesColumn());
                    ds.Columns.Add(new SeriesColumn());

                    // The row count follows the labels and falls back to 4 when there are none.
                    int rowCount = dataLabels.Count <= 0 ? c_TopLevelCategoryDataPointCount : dataLabels.Count;
                    if (!string.IsNullOrEmpty(srs.XExpression))
                    {
                        // X values are the row positions 0..rowCount-1 and are marked as data
                        // rather than category items.
                        double[] xValues = new double[rowCount];
                        for (int i = 0; i < xValues.Length; i++)
                        {
                            xValues[i] = i;
                        }
                        ds.Columns[1].Values = xValues;
                        ds.Columns[1].DataType = C1.Chart.DataType.Data;
                    }

                    BuildSeriesYData(fsd, ds, rnd, rowCount);

                    ds.Text = GetSeriesCaption(srs, indexSeries);
                    
                    srs.CopyTo(ds);
                    fsd.ChartSerieses.Add(ds);
                }
            }

            // Chart series are added in Field.Series order. Find takes the first entry recorded
            // for each field series.
            foreach(var fcs in Field.Series)
            {
                var fsd = fieldSeries.Find(item => item.FieldSeries == fcs);
                if (fsd != null)
                {
                    foreach (var ds in fsd.ChartSerieses)
                    {
                        cht.Series.Add(ds);
                    }
                }
            }

            if (dataLabels.Count > 0)
            {
                cht.XItems = dataLabels;
            }
            return null;
        }

        protected override void InternalBuildChart()
        {
            var chart = (Chart)m_Chart;
            // Old series are cleared before each build; on error, visual properties are skipped.
            chart.Series.Clear();

            m_ErrorMessage = BuildChartSeries();
            if (!string.IsNullOrEmpty(m_ErrorMessage))
            {
                return;
            }

            Field.BuildChartVisualProps(chart);
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public new FlexChartField Field => (FlexChartField) base.Field;

        /// <summary>
        /// Links one field series to the chart series built from it; series-group expansion can
        /// produce several.
        /// </summary>
        class FieldSeriesData
        {
            public C1.Win.FlexReport.FlexChart.Series FieldSeries;
            public List<Series> ChartSerieses = new List<Series>();
        }
    }
}
