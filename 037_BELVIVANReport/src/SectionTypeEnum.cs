namespace BELVIVAN.Report {
	public enum SectionTypeEnum
	{
		/// <summary>
		/// Undefined is -1, so default(SectionTypeEnum) is Detail, not Undefined.
		/// </summary>
		Undefined = -1,
		Detail = 0,
		Header,
		Footer,
		PageHeader,
		PageFooter,
		/// <summary>
		/// Group headers and footers alternate. GroupHeaderN = 5 + 2*(N-1) and its footer is one
		/// more; for example GroupHeader3 = 9 and GroupFooter3 = 10.
		/// </summary>
		GroupHeader1,
		GroupFooter1,
		GroupHeader2,
		GroupFooter2,
		GroupHeader3,
		GroupFooter3,
		GroupHeader4,
		GroupFooter4,
		// The first group section: section types from here on are group headers and footers (FlexReport.ImportAndProperties.cs).
		Group = GroupHeader1,
		// The name the aggregates write (field.Section == FieldSections.Details, ScriptEngine2.cs).
		Details = Detail,
	}

}
