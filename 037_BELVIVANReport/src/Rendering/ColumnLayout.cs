namespace BELVIVAN.Report.Rendering
{
	internal enum ColumnLayout
	{
		/// <summary>
		/// None is value 0, meaning no column layout.
		/// </summary>
		None,
		Down,
		Across
	}
}
