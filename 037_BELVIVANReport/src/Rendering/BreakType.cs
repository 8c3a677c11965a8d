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
		// The names the break requests (ReportBrickBase.cs) write.
		ColumnBreak = Column,
		PageBreak = Page,
	}
}
