/*
 * Registers designer metadata for the rich text box. It names the main control and three part
 * types, then marks several properties of the document, text range, element and control types as
 * hidden from designer serialization. It hides Painters from the property list, and attaches a
 * suggested-action provider and a documentation link to the control.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using System.ComponentModel;

namespace BELVIVAN.RichTextBox.Design
{
    /// <summary>
    /// The provide attribute table for the rich text box.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main("C1RichTextBox");

            Part("C1PagesPanel");
            Part("C1RichTextPresenter");
            Part("ScrollPresenter");

            // hide properties from designer serialization
            // EN-795 Add DesignerSerializationVisibilityAttribute attributes for several properties
            AddCustomAttributes("C1Document", "FragmentRange", new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("C1TextRange", "Fragment", new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("C1TextRange", "Html", new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("C1RichTextBox", "Selection", new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("C1RichTextBox", "HtmlFilter", new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            // Painters is hidden in two ways: here it is kept out of serialized markup, and the
            // BrowsableAttribute below also keeps it out of the property list.
            AddCustomAttributes("C1RichTextBox", "Painters", new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("C1TextElement", "Style", new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));

            // EN-797 hide the "Painters" property from the property list.
            AddCustomAttributes("C1RichTextBox", "Painters", new BrowsableAttribute(false));

            // These two registrations use the fully qualified type name through Builder, unlike
            // the short names passed to AddCustomAttributes above.
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.C1RichTextBox", new FeatureAttribute(typeof(RichTextBoxSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.C1RichTextBox", new DocumentationAttribute("https://docs.example/wpf/online-richtextbox/overview.html"));

        }
    }
}
