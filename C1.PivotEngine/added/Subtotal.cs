namespace C1.PivotEngine
{
	/// <summary>
	/// Represents the aggregated values that can be shown in total rows/columns of the pivot table.
	/// </summary>
	/// <remarks>This enumeration is usesd to determine how to aggregate values in any group totals shown in the pivot table.</remarks>
	public enum Subtotal
	{
		/// <summary>
		/// Show the sum of all values for each total group. The sum function requires a numeric argument.
		/// </summary>
		Sum = 0,
		/// <summary>
		/// Show the total count of values for each total group. It is similar to the Count function is in spreadsheet applications.
		/// </summary>
		Count = 1,
		/// <summary>
		/// Show the average value for each total group.
		/// </summary>
		Average = 2,
		/// <summary>
		/// Show the largest value in each total group.
		/// </summary>
		Max = 3,
		/// <summary>
		/// Show the smallest value in each total group.
		/// </summary>
		Min = 4,
		/// <summary>
		/// Show the first value in each total group.
		/// </summary>
		First = 5,
		/// <summary>
		/// Show the last value in each total group.
		/// </summary>
		Last = 6,
		/// <summary>
		/// Show the statistical variance value for each total group.
		/// </summary>
		Var = 7,
		/// <summary>
		/// Show the statistical standard deviation for each total group.
		/// </summary>
		Std = 8,
		/// <summary>
		/// Show the statistical population variance value for each total group.
		/// </summary>
		VarP = 9,
		/// <summary>
		/// Show the statistical population standard deviation for each total group.
		/// </summary>
		StdP = 10,
        /// <summary>
        /// Same as <see cref="Max"/>: the largest value.
        /// </summary>
        MaxValue = Max,
        /// <summary>
        /// Same as <see cref="Min"/>: the smallest value.
        /// </summary>
        MinValue = Min
	}
}
