using System;
using System.Linq;
using C1.C1Report;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using C1.C1Report.Util;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace C1.C1Report.CustomFields
{
	public partial class Chart : Field
	{
		#region Methods 

		/// <summary>
		/// Builds the pie: each table row becomes a series (one slice per ring) and each column
		/// after the first becomes a data point, so extra columns give rings.
		/// </summary>
		void CreatePies(DataTable dt)
		{
			/// sum up the values when percentages are shown
			float absValue = 0f;
			// Percentages are only computed for a single value column; with more columns absValue
			// stays zero and labels show the name only.
			if (dt.Columns.Count == 2 && ShowPercentages)
			{
				foreach (DataRow row in dt.Rows)
				{
					var val = row[1];
					if (val != DBNull.Value && val != null)
					{
						absValue += (float)Convert.ChangeType(val, typeof(float));
					}
				}
			}

			var chart = _chart.ChartGroups.Group0.ChartData;
			_chart.ChartGroups.Group0.Pie.Start = PieStartAngle;

			_chart.ChartGroups.Group0.Pie.Clockwise = PieClockwise;
			_chart.ChartGroups.Group0.Pie.InnerRadius = PieInnerRadius;

			// One buffer is reused for every row; each slot is overwritten before CopyDataIn, so
			// no values leak between rows.
			var points = new PointF[dt.Columns.Count - 1];

			for (int i = 0; i < dt.Rows.Count; i++)
			{
				var series = chart.SeriesList.AddNewSeries();

				/// set line style color based on palette and index
				series.LineStyle.Color = _palette[i % _palette.Length];

				/// set Series.Offest - the distance from Chart center at which the pie slice is drawn
				series.Offset = SeriesOffset;

				// If the values sum to zero or less, this falls back to plain names, which also
				// avoids dividing by zero.
				if (absValue > 0f)
				{
					var val = dt.Rows[i][1];
					if (val != DBNull.Value && val != null)
					{
						// Example: values 30 and 90 give a sum of 120, so the first slice's label
						// reads "name (25 %)" with the default "p0" format.
						float percentage = (float)Convert.ChangeType(val, typeof(float)) / absValue;

						/// set Series.Label based on format string
						series.Label = string.Format(
							"{0} ({1})",
							dt.Rows[i][0],
							percentage.ToString(_formatY != null && _formatY.Length > 0 ? _formatY : "p0"));
					}
				}
				else
				{
					series.Label = (dt.Rows[i][0] != DBNull.Value && dt.Rows[i][0] != null) ? dt.Rows[i][0].ToString() : string.Empty;
				}


				/// fill points with data
				for (int pointIndex = 0; pointIndex < points.Length; pointIndex++)
				{
					var yVal = dt.Rows[i][pointIndex + 1];
					// Null or DBNull cells become the chart's Hole value instead of zero.
					points[pointIndex].Y = ((yVal != null && yVal != DBNull.Value && yVal != null) ? (float)Convert.ChangeType(yVal, typeof(float)) : (float)chart.Hole);
				}

				/// copy points into output data collection
				series.PointData.CopyDataIn(points);
			}

			/// configure the chart legend
			switch (_showLegend)
			{
				case ShowLegendEnum.Automatic:
					// Automatic hides the legend when radial labels already name the slices.
					_chart.Legend.Visible = !RadialLabels;
					break;

				case ShowLegendEnum.Always:
					_chart.Legend.Visible = true;
					break;

				case ShowLegendEnum.Never:
					_chart.Legend.Visible = false;
					break;
			}

			/// light formatting for radial labels, in case the box is checked
			if (RadialLabels)
			{
				var label = _chart.ChartLabels.DefaultLabelStyle;
				label.Font = Font;
				label.ForeColor = C1.FenleVel.Utils.FromWpfColor(ForeColor);
				label.BackColor = System.Drawing.Color.White;
				label.Opaque = true;
				label.Border.BorderStyle = DynLoader.GetC1ChartEnumValue("BorderStyleEnum.Solid");

				/// add a label for each data point
				for (int group = 0; group < dt.Columns.Count - 1; group++)
				{
					for (int series = 0; series < dt.Rows.Count; series++)
					{
						/// add new label
						var cLabel = _chart.ChartLabels.LabelsCollection.AddNewLabel();

						cLabel.Text = chart.SeriesList[series].Label;

						if (LabelCompass != LabelCompassEnum.None)
						{
							cLabel.Visible = true;
							cLabel.Connected = LabelConnected;
							cLabel.Offset = LabelOffset;

							cLabel.Compass = DynLoader.GetC1ChartEnumValue(string.Format("LabelCompassEnum.{0}", LabelCompass));
						}
						else
						{
							cLabel.Visible = false;
						}

						/// point and series indexes are used in mapping between the label and the chart
						cLabel.AttachMethod = DynLoader.GetC1ChartEnumValue("AttachMethodEnum.DataIndex");
						var cAttachMethodObj = cLabel.AttachMethodData;
						cAttachMethodObj.GroupIndex = 0;
						// Rings are the chart's point indexes and rows its series, matching how
						// the points were filled above.
						cAttachMethodObj.PointIndex = group;
						cAttachMethodObj.SeriesIndex = series;
					}
				}
			}
		}

		#endregion
	}
}
