/*
 * Registers design-time settings by type name through base-class helpers: Main for two types with
 * differing flags, NoBrowsable for eight more, then one attribute on a member.
 */
using System;
using System.ComponentModel;

namespace BELVIVAN.FlexSheet.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			this.Main("C1FlexSheet", false);
			this.Main("C1FormulaBar", true);
			this.NoBrowsable("NewSheet", null);
			this.NoBrowsable("GridSplitter", null);
			this.NoBrowsable("PageTemplate", null);
			this.NoBrowsable("Sheet", null);
			this.NoBrowsable("SortDialog", null);
			this.NoBrowsable("ExcelFilterEditor", null);
			this.NoBrowsable("SheetContextMenu", null);
			this.NoBrowsable("ExcelContextMenu", null);
			// BrowsableAttribute(false) keeps the Sheets member of C1FlexSheet out of property
			// browsers that honor it.
			this.AddCustomAttributes("C1FlexSheet", "Sheets", new Attribute[]
			{
				new BrowsableAttribute(false)
			});
		}
	}
}
