/*
 * Sets design-time attributes for the expression editor types by overriding the base table's hook.
 * Both editor classes go through Main, the rich text box is marked not browsable, and two
 * collection properties are hidden.
 */
using BELVIVAN.ExpressionEditor.Design;

namespace BELVIVAN.ExpressionEditor.Design {
    
    public class ProvideAttributeTable : ProvideAttributeTableBase {
        protected override void AttributeTableHook() {
            Main("C1ExpressionEditor");
            Main("C1ExpressionEditorPanel");
            
            NoBrowsable("C1ExpressionRichTextBox");

            // BrowsableAttribute(false) keeps the panel's Categories property out of property
            // grids. The same is done for ExpressionItemCategory.Items below.
            AddCustomAttributes(
                "C1ExpressionEditorPanel",
                "Categories",
                new System.Attribute[] { new System.ComponentModel.BrowsableAttribute(false) });


            AddCustomAttributes(
                "ExpressionItemCategory",
                "Items",
                new System.Attribute[] { new System.ComponentModel.BrowsableAttribute(false) });
        }
    }
}
