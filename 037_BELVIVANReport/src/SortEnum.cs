namespace BELVIVAN.Report
{
	public enum SortEnum
	{
		/// <summary>
		/// NoSort takes value 0, which moves Ascending and Descending up by one compared with
		/// SortDirection.
		/// </summary>
		NoSort,
		Ascending,
		Descending,
		// The name other files of this edition write for NoSort.
		None = NoSort,
	}
}
