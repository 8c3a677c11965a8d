/*
 * Overrides the base class's attribute-table hook to pass one part name,
 * DataGridGroupWithSummaryRowPresenter, to Part.
 */
namespace BELVIVAN.DataGrid.Summaries.Design
{
	using System.Windows;
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
            Part("DataGridGroupWithSummaryRowPresenter");
        }
	}
}
