namespace BELVIVAN.Report.Rendering
{
	internal enum ColumnLayout
	{
		/// <summary>
		/// None is value 0, meaning no column layout.
		/// </summary>
		None,
		Down,
		Across,
		// The names Section.cs writes for a section in columns: down the columns under the report's default order
		// (ColumnLayoutEnum.None, that is Down), across under Across and Labels (090's Section lays Labels down).
		HeaderAndFooterOnly = Down,
		AllSections = Across,
	}
}
