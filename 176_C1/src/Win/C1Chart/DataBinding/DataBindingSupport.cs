/*
 * Binds chart series to fields of a data source. The shorter DataBind overloads all forward to the
 * five-argument one. That one picks the first or second chart group, clears its series unless told
 * to keep them, and sets the chart's DataSource. It then adds series whose X and Y value arrays
 * are tied to the named fields. DataBindingParameters holds no state.
 */
using System.Drawing;

namespace C1.Win.C1Chart.DataBinding
{
    internal class DataBinding
    {
        #region ** data binding

        private C1Chart _chart;

        public DataBinding(C1Chart chart)
        {
            _chart = chart;
        }

		#region ** data bind
		/// <summary>
		/// Simplest "data bind". Adds a series with the specified field bindings
		/// (no strings, no colors)
		/// </summary>
		public void DataBind(object dataSource, string xfield, string yField)
		{
			DataBind(dataSource, xfield, new string[] { yField }, DataBindingFlags.Default, null);
		}

		/// <summary>
		/// With no X field, every series gets auto-enumerated X values instead of an X binding.
		/// </summary>
		public void DataBind(object dataSource, string[] yFields)
		{
			DataBind(dataSource, null, yFields, DataBindingFlags.Default, null);
		}

		public void DataBind(object dataSource, string xField, string[] yFields)
		{
			DataBind(dataSource, xField, yFields, DataBindingFlags.Default, null);
		}

		public void DataBind(object dataSource, string xField, string[] yFields, 
								DataBindingFlags flags, Color[] fillColors)
		{
			C1Chart chart = _chart;
			
			ChartGroup cg = chart.ChartGroups[0];
			ChartDataSeriesCollection sc = cg.ChartData.SeriesList;
			// With SecondChartGroup set, both the group and its series list switch to
			// ChartGroups[1], so the clearing and adding below act on that group only.
			if ((flags & DataBindingFlags.SecondChartGroup) > 0)
			{
				cg = chart.ChartGroups[1];
				sc = cg.ChartData.SeriesList;
			}

			// Without KeepData the chosen group's existing series are removed first; with it, the
			// new series are appended after them.
			if ((flags & DataBindingFlags.KeepData) == 0)
			{
				cg.ChartData.SeriesList.Clear();
			}
			chart.DataSource = dataSource;
			// A null or empty X field means X values are generated by AutoEnumerate rather than
			// read from the source.
			bool noX = xField == null || xField.Length == 0;

			int cntY = 0;
			if (yFields != null)
				cntY = yFields.Length;

			// single series?
			if ((flags & DataBindingFlags.YInSingleSeries) > 0)
			{
				// single series
				ChartDataSeries ds = sc.AddNewSeries();
				if (noX)
				{
					ds.AutoEnumerate = true;
				}
				else
				{
					ds.X.DataField		= xField;
				}

				// In single-series mode the Y fields fill Y, Y1, Y2 and Y3 in order, and any
				// beyond the fourth are ignored: five fields fill Y through Y3 and drop the fifth.
				if (cntY >= 1)
					ds.Y.DataField	= yFields[0];
				if (cntY >= 2)
					ds.Y1.DataField	= yFields[1];
				if (cntY >= 3)
					ds.Y2.DataField	= yFields[2];
				if (cntY >= 4)
					ds.Y3.DataField	= yFields[3];
			}
			else
			{
				// many 'one y' series
				for (int i=0; i< cntY; i++)
				{
					ChartDataSeries ds = sc.AddNewSeries();
					ds.Label			= yFields[i];
					if (noX)
					{
						ds.AutoEnumerate = true;
					}
					else
					{
						ds.X.DataField		= xField;
					}
					ds.Y.DataField	= yFields[i];

					// Colors pair with Y fields by index, so a null or shorter array leaves the
					// remaining series with their default fill.
					if (fillColors != null && i < fillColors.Length)
					{
						ds.FillStyle.Color1 = fillColors[i];
					}

				}
			}
		}

		#endregion
		#endregion
	}

	internal class DataBindingParameters
	{
		public DataBindingParameters()
		{
		}
	}
}
