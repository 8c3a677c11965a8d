/*
 * Supplies design-time metadata through IProvideAttributeTable, marking each listed ribbon theme
 * type with ToolboxBrowsableAttribute.No so the designer keeps it out of the toolbox. The getter
 * builds a new table on every read.
 */
using BELVIVAN.Theming.Ribbon;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;

namespace BELVIVAN.VisualStudio.Design
{
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        #region Public Properties

        public AttributeTable AttributeTable
        {
            get
            {
                // A fresh builder per read means registrations never carry over between calls.
                AttributeTableBuilder attrTable = new AttributeTableBuilder();

				#region Theming

				// Attributes are added per type, so any theme meant to stay off the toolbox needs
				// its own line here.
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonBase), ToolboxBrowsableAttribute.No);
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonCosmopolitan), ToolboxBrowsableAttribute.No);
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonCosmopolitanDark), ToolboxBrowsableAttribute.No);
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonOffice2013DarkGray), ToolboxBrowsableAttribute.No);
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonOffice2013LightGray), ToolboxBrowsableAttribute.No);
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonOffice2013White), ToolboxBrowsableAttribute.No);
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonOffice2016Black), ToolboxBrowsableAttribute.No);
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonOffice2016Colorful), ToolboxBrowsableAttribute.No);
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonOffice2016DarkGray), ToolboxBrowsableAttribute.No);
				attrTable.AddCustomAttributes(typeof(C1ThemeRibbonOffice2016White), ToolboxBrowsableAttribute.No);

				#endregion

				// CreateTable turns the collected registrations into the AttributeTable that the
				// designer consumes.
				return attrTable.CreateTable();
            }
        }

        #endregion //Public Properties
    }
}
