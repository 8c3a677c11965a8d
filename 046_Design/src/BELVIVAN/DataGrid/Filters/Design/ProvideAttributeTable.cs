/*
 * Sets design-time metadata for the DataGrid filter types by overriding AttributeTableHook from
 * ProvideAttributeTableBase. The types are named by string, so the compiler does not check them,
 * and renaming a type leaves its entry here stale.
 */
using BELVIVAN.DataGrid;
using Microsoft.Windows.Design.Metadata;

namespace BELVIVAN.DataGrid.Filters.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // These six names go through BasicBlendOnly, and what that applies comes from the base
            // class.
            BasicBlendOnly("DataGridContentFilter");
            BasicBlendOnly("DataGridFilterList");
            BasicBlendOnly("DataGridComboBoxTextFilter");
            BasicBlendOnly("DataGridMultiLineDateTimeFilter");
            BasicBlendOnly("DataGridMultiLineNumericFilter");
            BasicBlendOnly("DataGridMultiLineTextFilter");
            
            // These nine names, including panels and row header presenters, go through
            // NoBrowsable.
            NoBrowsable("DataGridFilterItem");
            NoBrowsable("DataGridMultiLineCombinationsItem");
            NoBrowsable("DataGridMultiLineDateTimeItem");
            NoBrowsable("DataGridMultiLineFilter");
            NoBrowsable("DataGridMultiLineItem");
            NoBrowsable("DataGridMultiLineNumericItem");
            NoBrowsable("DataGridMultiLineTextItem");
            NoBrowsable("DataGridFilterRowHeaderPresenter");
            NoBrowsable("DataGridFilterListPanel");
        }
    }
}
