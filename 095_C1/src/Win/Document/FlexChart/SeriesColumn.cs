using System.ComponentModel;
using C1.Chart;

namespace C1.Win.Document.FlexChart
{
	/// <summary>
	/// Defines column for not numeric data.
	/// </summary>
	/// <remarks>
	/// Objects of that type used in UnboundSeries class.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SeriesColumn
	{
		#region Fields

		private C1.Chart.DataType _dataType;
		/// <summary>
		/// This is null until assigned. Series.GetValues passes it through as is, so an unset
		/// column reaches the engine as null.
		/// </summary>
		private double[] _values = null;

		#endregion

		#region Public

		/// <summary>
		/// Gets or sets data type.
		/// </summary>
		public C1.Chart.DataType DataType
		{
			get { return _dataType; }
			set { _dataType = value; }
		}
		/// <summary>
		/// Gets or sets values of the column.
		/// </summary>
		public double[] Values
		{
			get { return _values; }
			set { _values = value; }
		}

		#endregion
	}
}
