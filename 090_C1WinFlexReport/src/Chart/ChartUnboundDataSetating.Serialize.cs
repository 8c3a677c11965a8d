/*
 * Extends the base data-series property table with five numeric arrays. Each array is written as
 * one comma-delimited string and read back by parsing that string, and a single static table
 * serves every series.
 */
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	partial class ChartUnboundDataSeries
	{
		#region PropsTable
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : ChartDataSeries.PropsTable<ChartUnboundDataSeries>
		{
			private const char Delim = ',';
			/// <summary>
			/// The round-trip "r" format writes each double so that parsing the text gives back the
			/// same value, for example 0.1 rather than a rounded form.
			/// </summary>
			private const string Fmt = "r"; // preserve precision

			public PropsTable()
			{
				RegisterProp(
					c_X,
					(w, o) =>
					{
						// A null or empty array writes nothing, so on load its reader never runs
						// and the field keeps its prior value.
						if (o.ShouldSerializeX())
						{
							w.WriteString(c_X, ChartUtils.DoubleArrayToString(o._x, Delim, Fmt));
						}
					},
					(r, o) =>
					{
						// Replaces the array as a whole with the values parsed from the stored
						// text.
						o._x = ChartUtils.StringToDoubleArray(r.ReadString(), Delim);
					});
				RegisterProp(
					c_Y,
					(w, o) =>
					{
						if (o.ShouldSerializeY())
						{
							w.WriteString(c_Y, ChartUtils.DoubleArrayToString(o._y, Delim, Fmt));
						}
					},
					(r, o) =>
					{
						o._y = ChartUtils.StringToDoubleArray(r.ReadString(), Delim);
					});
				RegisterProp(
					c_Y1,
					(w, o) =>
					{
						if (o.ShouldSerializeY1())
						{
							w.WriteString(c_Y1, ChartUtils.DoubleArrayToString(o._y1, Delim, Fmt));
						}
					},
					(r, o) =>
					{
						o._y1 = ChartUtils.StringToDoubleArray(r.ReadString(), Delim);
					});
				RegisterProp(
					c_Y2,
					(w, o) =>
					{
						if (o.ShouldSerializeY2())
						{
							w.WriteString(c_Y2, ChartUtils.DoubleArrayToString(o._y2, Delim, Fmt));
						}
					},
					(r, o) =>
					{
						o._y2 = ChartUtils.StringToDoubleArray(r.ReadString(), Delim);
					});
				RegisterProp(
					c_Y3,
					(w, o) =>
					{
						if (o.ShouldSerializeY3())
						{
							w.WriteString(c_Y3, ChartUtils.DoubleArrayToString(o._y3, Delim, Fmt));
						}
					},
					(r, o) =>
					{
						o._y3 = ChartUtils.StringToDoubleArray(r.ReadString(), Delim);
					});
			}
        }
		#endregion
    }
}
