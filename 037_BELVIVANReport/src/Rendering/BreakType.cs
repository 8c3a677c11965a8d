namespace BELVIVAN.Report.Rendering
{
	internal enum BreakType
	{
		/// <summary>
		/// None is value 0, meaning no break.
		/// </summary>
		None,
		Column,
		Page,
	}
}
