/*
 * Design-time drawing of chart fields. The abstract base keeps a chart object and an error
 * message, and it marks itself dirty whenever the field raises PropertyChanged. It rebuilds the
 * chart lazily on the next DrawContent, then draws either the chart or the error text.
 * FlexChartFieldDesigner fills the chart with random sample data instead of report data, making
 * category labels and grouped series by recursion over counter arrays. BuildChartSeries returns an
 * error string, or null on success, and InternalBuildChart applies the field's visual properties
 * only when it succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Collections.Generic;
using C1.Win.FlexReport;
using C1.Win.FlexChart;
using C1.Win.Interop;

namespace C1.Win.FlexReport.FlexDesigner
{
	internal abstract class FlexChartFieldBaseDesigner : FieldBaseDesigner
	{
		/// <summary>
		/// Set during the rebuild; when non-empty, DrawContent draws this text instead of the
		/// chart.
		/// </summary>
		protected string m_ErrorMessage;
		/// <summary>
		/// Must be created by the derived constructor. DrawContent draws nothing while it is null,
		/// and Dispose sets it back to null.
		/// </summary>
		protected C1.Win.C1Document.FlexChart.ChartBase m_Chart;

		protected abstract void InternalBuildChart();

		/// <summary>
		/// Starts true so the first draw builds the chart; it is set again on every field property
		/// change and cleared after each rebuild.
		/// </summary>
		bool _dirty;

		public FlexChartFieldBaseDesigner(C1FlexReportDesigner owner, FlexChartFieldBase field)
			: base(owner, field)
		{
			_dirty = true;
			field.PropertyChanged += OnFieldPropertyChanged;
		}
	
		protected void OnFieldPropertyChanged(object sender, EventArgs e)
		{
			_dirty = true;
		}

		/// <summary>
		/// Clears the previous error before the derived build, so a build that stores no message
		/// leaves the chart drawable.
		/// </summary>
		protected void BuildChart()
		{
			m_ErrorMessage = null;
			InternalBuildChart();
		}

		protected override void DrawContent(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			if (m_Chart == null || vdp.ContentBoundsPx.IsEmpty)
				return;	// nothing to layout

			// as error info depends on flex chart font, draw error info when rebuilding chart
			if(_dirty)
			{
				BuildChart();
				_dirty = false;
			}

			using (graphics.SetClip(vdp.ContentBoundsPx))
			{
				if (string.IsNullOrEmpty(m_ErrorMessage))
				{
					// A translation to the content box's top-left corner is combined with the
					// existing transform, so the chart draws from its own origin. The original
					// transform is restored afterwards.
					var op = graphics.Transform;
					var mat = Matrix.Identity;
					mat.OffsetX += vdp.ContentBoundsPx.X;
					mat.OffsetY += vdp.ContentBoundsPx.Y;
					mat = mat.Multiply(op);
					graphics.Transform = mat;
					m_Chart.Draw(graphics, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height);
					graphics.Transform = op;
				}
				else
				{
					var tl = graphics.TextLayout;
					// Error text is aligned left and top, wraps, uses line spacing 100 with no
					// rotation, and takes a fixed format that does not follow the field's styling.
					BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height, C1.Win.C1Document.AlignHorzEnum.Left, C1.Win.C1Document.AlignVertEnum.Top, C1.Win.C1Document.WritingMode.LeftRightTopBottom, Field.ActualRightToLeft, true, 100, 0);
					tl.AddText(m_ErrorMessage, c_ErrorTextFormat);
					using (graphics.SetClip(vdp.ContentBoundsPx))
						tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
				}
			}
		}

		#region IDisposable Members

		public virtual void Dispose()
		{
			m_Chart = null;
		}

		#endregion

		public new FlexChartFieldBase Field
		{
			get { return (FlexChartFieldBase)base.Field; }
		}

		static readonly C1.Win.C1Document.Util.C1TextFormat c_ErrorTextFormat = new C1.Win.C1Document.Util.C1TextFormat()
		{
			FontName = "Segue UI", FontSize = 12,
			FontWeight = C1.Win.C1Document.C1FontWeight.Normal,
			FontStretch = C1.Win.C1Document.C1FontStretch.Normal,
			ForeColor = SystemColors.WindowText,	//hardcoded
		};

	}


	internal class FlexChartFieldDesigner : FlexChartFieldBaseDesigner
	{
		/// <summary>
		/// Sample sizes: the top category level gets 4 points and each nested level gets 2.
		/// </summary>
		const int c_TopLevelCategoryDataPointCount = 4;
		const int c_NestedCategoryDataPointCount = 2;
		const int c_SeriesGroupsSeriesCount = 2;
		/// <summary>
		/// Main Y values fall in [0, 10). Extra Y columns vary by up to half the delta on either
		/// side of the main value.
		/// </summary>
		const double c_MinYValue = 0d;
		const double c_MaxYValue = 10d;
		const double c_SeveralYValuesDelta = 1d;

		/// <summary>
		/// Counters index these arrays directly, so only seven labels are available per level.
		/// </summary>
		static readonly string[] c_CategoryLabels = new string[]
		{
			"A", "B", "C", "D", "E", "F", "G" 
		};

		static readonly string[] c_SeriesLabels = new string[]
		{
			"Z", "Y", "X", "W", "V", "U", "T"
		};

		static readonly string[] s_DefYExpressions = new string[] { "SomeField" };

		/// <summary>
		/// Pairs a report series with the chart series generated for it; series groups can expand
		/// one report series into many.
		/// </summary>
		class FieldSeriesData
		{
			public C1.Win.FlexReport.FlexChart.Series FieldSeries;
			public List<C1.Win.C1Document.FlexChart.Series> ChartSerieses = new List<C1.Win.C1Document.FlexChart.Series>();
		};

		public FlexChartFieldDesigner(C1FlexReportDesigner owner, FlexChartField field)
			: base(owner, field)
		{
			m_Chart = new C1.Win.C1Document.FlexChart.Chart();
		}

		/// <summary>
		/// A literal label wins. An expression label or an empty label falls back to Name, then to
		/// the localized series caption plus the one-based index, so index 0 gives a caption ending
		/// in "1".
		/// </summary>
		string GetSeriesCaption(C1.Win.FlexReport.FlexChart.Series fcs, int seriesIndex)
		{
			var seriesCaption = fcs.Label.IsExpression ? null : fcs.Label.Value;
			if (string.IsNullOrEmpty(seriesCaption))
				seriesCaption = string.IsNullOrEmpty(fcs.Name) ? Strings.FlexChartField.Series + (seriesIndex + 1).ToString() : fcs.Name;
			return seriesCaption;
		}

		/// <summary>
		/// Recurses one level per category group. indexes holds one counter per non-leaf level, and
		/// its length marks the leaf. With two category groups indexes has length 1: level 0 loops
		/// four times and each leaf adds two labels, giving eight labels "A - A", "A - B", "B - A"
		/// up to "D - B". With one group the leaf is level 0 and adds "A" to "D".
		/// </summary>
		void AddCategoryGroupLabels(int groupIndex, int[] indexes, List<object> dataLabels)
		{
			int dataPointCount = groupIndex == 0 ? c_TopLevelCategoryDataPointCount : c_NestedCategoryDataPointCount;
			if (groupIndex == indexes.Length)
			{
				string label = string.Empty;
				for (int i = 0; i < indexes.Length; i++)
				{
					label += c_CategoryLabels[indexes[i]] + " - ";
				}

				for (int i = 0; i < dataPointCount; i++)
				{
					dataLabels.Add(label + c_CategoryLabels[i]);
				}
			}
			else
			{
				// This and lower-level counters are reset before this level's loop, so each branch
				// counts from "A" again.
				for (int i = groupIndex; i < indexes.Length; i++)
				{
					indexes[i] = 0;
				}
				for (int i = 0; i < dataPointCount; i++)
				{
					AddCategoryGroupLabels(groupIndex + 1, indexes, dataLabels);
					indexes[groupIndex]++;
				}
			}
		}

		/// <summary>
		/// Falls back to one default expression when none are given. Column 0 holds the main Y
		/// values and column 1 is left for X, so each extra expression gets a column from index 2,
		/// filled with the main value plus a jitter in [-0.5, 0.5).
		/// </summary>
		void BuildSeriesYData(FieldSeriesData fsd, C1.Win.C1Document.FlexChart.Series ds, Random random, int recCount)
		{
			var yExprs = fsd.FieldSeries.YExpressions == null || fsd.FieldSeries.YExpressions.Length == 0
				? s_DefYExpressions
				: fsd.FieldSeries.YExpressions;
			ds.Columns[0].Values = new double[recCount];
			for (int j = 1; j < yExprs.Length; j++)
			{
				ds.Columns.Add(new C1.Win.C1Document.FlexChart.SeriesColumn() { Values = new double[recCount] });
			}

			for (int i = 0; i < recCount; i++)
			{
				double y = c_MinYValue + random.NextDouble() * c_MaxYValue;
				ds.Columns[0].Values[i] = y;
				for(int j = 2; j < ds.Columns.Count; j++)
				{
					ds.Columns[j].Values[i] = y + random.NextDouble() * c_SeveralYValuesDelta - c_SeveralYValuesDelta / 2;
				}
			}
		}

		/// <summary>
		/// Builds one chart series with a Y and an X column and sample Y data, then copies the
		/// report series' settings onto it through CopyTo and records it in fsd.
		/// </summary>
		void AddSeries(FieldSeriesData fsd, string seriesCaption, Random random, int recCount)
		{
			var ds = new C1.Win.C1Document.FlexChart.Series() { 
				Columns = { 
					new C1.Win.C1Document.FlexChart.SeriesColumn(),
					new C1.Win.C1Document.FlexChart.SeriesColumn(),
				},
			};
			ds.Text = seriesCaption;
			BuildSeriesYData(fsd, ds, random, recCount);
			fsd.FieldSeries.CopyTo(ds);
			fsd.ChartSerieses.Add(ds);
		}

		/// <summary>
		/// Uses the same counter recursion as AddCategoryGroupLabels, adding series labels to the
		/// caption. Each level makes 2 series when category groups exist and 4 otherwise, so two
		/// series groups without category groups give 4 × 4 = 16 series.
		/// </summary>
		void AddSeriesGroupsSeries(int seriesGroupIndex, int[] indexes, FieldSeriesData fsd, string seriesCaption, Random random, int recCount)
		{
			int seriesCount = this.Field.CategoryGroups.Count > 0 ? 2 : 4;
			if (seriesGroupIndex == indexes.Length)
			{
				string label = string.Empty;
				for (int i = 0; i < indexes.Length; i++)
				{
					label += c_SeriesLabels[indexes[i]] + " - ";
				}

				for (int i = 0; i < seriesCount; i++)
				{
					AddSeries(fsd, seriesCaption + label + c_SeriesLabels[i], random, recCount);
				}
			}
			else
			{
				for (int i = seriesGroupIndex; i < indexes.Length; i++)
				{
					indexes[i] = 0;
				}
				for (int i = 0; i < seriesCount; i++)
				{
					AddSeriesGroupsSeries(seriesGroupIndex + 1, indexes, fsd, seriesCaption, random, recCount);
					indexes[seriesGroupIndex]++;
				}
			}
		}

		/// <summary>
		/// Returns an error message, or null on success. When groups are defined, at least one
		/// series must lack both DataSourceName and XExpression, because only those series are
		/// expanded over the groups.
		/// </summary>
		protected virtual string BuildChartSeries()
		{
			if (this.Field.Series.Count <= 0)
				return string.Format(Strings.FlexChartField.NoSeriesSpecified, this.Field.GetType().Name);

			if (this.Field.CategoryGroups.Count > 0 || this.Field.SeriesGroups.Count > 0)
			{
				// Check if series without data source are specified.
				var hasSeriesWithoutDataSrc = false;
				foreach (var i in this.Field.Series)
				{
					if (string.IsNullOrEmpty(i.DataSourceName) && string.IsNullOrEmpty(i.XExpression))
					{
						hasSeriesWithoutDataSrc = true;
						break;
					}
				}
				if (!hasSeriesWithoutDataSrc)
					return string.Format(Strings.FlexChartField.NoSeriesUseGroups, this.Field.CategoryGroups.Count, this.Field.SeriesGroups.Count, this.Field.GetType().Name);
			}

			// Seeding from the field's hash code repeats the same sample values on every rebuild
			// while that hash code stays the same.
			var rnd = new Random(this.Field.GetHashCode());
			var c1chart = (C1.Win.C1Document.FlexChart.Chart)m_Chart;
			var xItems = new List<object>();
			var fsDatas = new List<FieldSeriesData>();
			if (this.Field.CategoryGroups.Count > 0 || this.Field.SeriesGroups.Count > 0)
			{
				if (this.Field.CategoryGroups.Count > 0)
				{
					var indexes = new int[this.Field.CategoryGroups.Count - 1];
					AddCategoryGroupLabels(0, indexes, xItems);
				}
				else
				{
					// Series groups without category groups still get one X item, so each
					// generated series holds one point.
					xItems.Add(null);
				}

				for (int i = 0; i < this.Field.Series.Count; i++)
				{
					var fs = this.Field.Series[i];
					if (string.IsNullOrEmpty(fs.DataSourceName) && string.IsNullOrEmpty(fs.XExpression))
					{
						var fsd = new FieldSeriesData() { FieldSeries = fs };
						fsDatas.Add(fsd);

						if (this.Field.SeriesGroups.Count <= 0)
						{
							AddSeries(fsd, GetSeriesCaption(fs, i), rnd, xItems.Count);
						}
						else
						{
							var indexes = new int[this.Field.SeriesGroups.Count - 1];
							AddSeriesGroupsSeries(0, indexes, fsd, GetSeriesCaption(fs, i), rnd, xItems.Count);
						}
					}
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(this.Field.XLabelExpression))
				{
					for (int i = 0; i < c_TopLevelCategoryDataPointCount; i++)
					{
						xItems.Add(c_CategoryLabels[i]);
					}
				}
			}

			// Series with a data source or an XExpression are built here, and when there are no
			// category groups every series is built here.
			for (int i = 0; i < this.Field.Series.Count; i++)
			{
				var fs = this.Field.Series[i];
				if ((!string.IsNullOrEmpty(fs.DataSourceName) || !string.IsNullOrEmpty(fs.XExpression)) || this.Field.CategoryGroups.Count <= 0)
				{
					var fsd = new FieldSeriesData() { FieldSeries = fs };
					fsDatas.Add(fsd);
					var ds = new C1.Win.C1Document.FlexChart.Series() { 
						Columns = { 
							new C1.Win.C1Document.FlexChart.SeriesColumn(),
							new C1.Win.C1Document.FlexChart.SeriesColumn(),
						},
					};
					// With no X items, four records are generated.
					int recCount = xItems.Count <= 0 ? c_TopLevelCategoryDataPointCount : xItems.Count;
					if (!string.IsNullOrEmpty(fs.XExpression))
					{
						// Series with an X expression get numeric X values 0, 1, 2 and so on.
						double[] vX = new double[recCount];
						for (int j = 0; j < vX.Length; j++)
						{
							vX[j] = j;
						}
						ds.Columns[1].Values = vX;
						ds.Columns[1].DataType = C1.Chart.DataType.Numeric;
					}
					BuildSeriesYData(fsd, ds, rnd, recCount);
					ds.Text = GetSeriesCaption(fs, i);
					fs.CopyTo(ds);
					fsd.ChartSerieses.Add(ds);
				}
			}

			// Adds chart series in the field's series order; Find returns the first
			// FieldSeriesData recorded for each report series.
			foreach (var fcs in this.Field.Series)
			{
				var fsd = fsDatas.Find(item => item.FieldSeries == fcs);
				if (fsd != null)
				{
					foreach (var cs in fsd.ChartSerieses)
					{
						c1chart.Series.Add(cs);
					}
				}
			}
			
			// XItems is assigned only when labels exist; otherwise it is left as it is.
			if (xItems.Count > 0)
				c1chart.XItems = xItems;
			return null;
		}

		/// <summary>
		/// Series are cleared on every rebuild so sample series do not pile up. Visual properties
		/// are applied only when no error was returned.
		/// </summary>
		protected override void InternalBuildChart()
		{
			var c1chart = (C1.Win.C1Document.FlexChart.Chart)m_Chart;
			c1chart.Series.Clear();
			m_ErrorMessage = BuildChartSeries();
			if (!string.IsNullOrEmpty(m_ErrorMessage))
				return;	// no series to be drawn.
			Field.BuildChartVisualProps(c1chart);
		}

		#region IDisposable Members

		public override void Dispose()
		{
			base.Dispose();
		}

		#endregion

		public new FlexChartField Field
		{
			get { return (FlexChartField)base.Field; }
		}
	}
}
