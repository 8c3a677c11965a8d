/*
 * Registers design-time metadata for the data filter controls by overriding the base provider's
 * attribute-table hook, which passes type and member names as strings to helpers on the base
 * class.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows;
using System;

namespace BELVIVAN.DataFilter.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main("C1DataFilter");
            Main("C1FilterEditor");

            // The four attributes together keep the Filters property out of designer visibility,
            // code serialization, the property grid and editor completion lists.
            AddCustomAttributes("C1DataFilter", "Filters", new Attribute[] {
                new DesignTimeVisibleAttribute(false), 
                DesignerSerializationVisibilityAttribute.Hidden, 
                BrowsableAttribute.No,
                new EditorBrowsableAttribute(EditorBrowsableState.Never)});


            NoBrowsable("BoolFilterPresenter", false);
            NoBrowsable("CheckListFilterPresenter", false);
            NoBrowsable("CustomFilterPresenter", false);
            NoBrowsable("RangeFilterPresenter", false);
            NoBrowsable("DateRangeFilterPresenter", false);
            NoBrowsable("NumericRangeFilterPresenter", false);
        }

    }
}
