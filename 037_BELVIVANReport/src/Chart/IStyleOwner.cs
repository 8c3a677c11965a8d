namespace BELVIVAN.Report.Chart
{
	/// <summary>
	/// Container that has a FlexChartFieldBase collection inside.
	/// </summary>
	internal interface IStyleOwner
	{
		/// <summary>
		/// The single field this owner exposes.
		/// </summary>
		FlexChartFieldBase Field { get; }
	}
}
