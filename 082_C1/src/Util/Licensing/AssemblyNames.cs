/*
 * Holds constant assembly title and description strings, hidden from property browsers and from
 * IntelliSense.
 */
namespace C1.Util.Licensing
{
	[System.ComponentModel.Browsable(false)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal static class AssemblyNames 
	{
		public const string Title = "C1.Win.FinancialChart.Toolbar";
		public const string Desc = "Toolbar control of FinancialChart for .NET";
	}
}
