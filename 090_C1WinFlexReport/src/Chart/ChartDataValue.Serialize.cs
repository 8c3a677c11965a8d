/*
 * One static table, shared by every ChartDataValue, maps each property name to a writer and a
 * reader: the name and value expression are written only when non-null and non-empty, and read
 * straight back into the fields.
 */
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	partial class ChartDataValue
	{
		#region PropTable
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<ChartDataValue>
		{
			public PropsTable()
			{
				RegisterProp(
					c_Name,
					(w, o) =>
					{
						w.WriteIfNotNullOrEmpty(c_Name, o._name);
					},
					(r, o) =>
					{
						o._name = r.ReadString();
					});

				RegisterProp(
					c_ValueExpression,
					(w, o) =>
					{
						w.WriteIfNotNullOrEmpty(c_ValueExpression, o._valueExpression);
					},
					(r, o) =>
					{
						o._valueExpression = r.ReadString();
					});
			}
        }
		#endregion
	}
}
