/*
 * Fills the base class's attribute-table hook with type names, passing twelve to NoBrowsable and
 * four to Main.
 */
namespace BELVIVAN.Olap.Design
{    
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            NoBrowsable("C1OlapHeaderOptions");
            NoBrowsable("PrintPageTemplate");
            Main("C1OlapChart");
            NoBrowsable("C1OlapContentOptions");
            NoBrowsable("C1ConditionalFieldStyleEditor");
            NoBrowsable("C1FieldStyleEditor");
            NoBrowsable("C1FormatEditor");
            NoBrowsable("C1OlapFieldEditor");
            NoBrowsable("C1OlapFilterEditor");
            // This is the only Main call that passes a second argument, false; the other three
            // pass only the name.
            Main("C1OlapGrid", false);
            NoBrowsable("C1OlapMarginOptions");
            Main("C1OlapPage");
            Main("C1OlapPanel");
            NoBrowsable("C1OlapReportOptions");
            NoBrowsable("CustomFilterEditor");
            NoBrowsable("DraggableItem");
        }
    }
}
