/*
 * Supplies design-time metadata for a rich text box control by overriding a hook of
 * ProvideAttributeTableBase. The hook first names one main type and three part types, then
 * attaches attributes to properties identified by type name and property name strings. Most calls
 * mark properties as not serialized by designers, and one property is also hidden from browsing.
 */
using System;
using System.ComponentModel;

namespace BELVIVAN.RichTextBox.Design
{
  // https://azure.microsoft.com/en-us/documentation/articles/cloud-services-most-common-deployment-errors/#designtime-errors
  // https://blogs.msdn.microsoft.com/crminthefield/2013/11/21/creating-custom-interactions-for-third-party-controls-for-the-design-surface-in-visual-studio-2013/
  // https://msdn.microsoft.com/en-us/library/ff655015.aspx
  // http://microsoftdesigntools.codeplex.com/wikipage?title=Interaction%20and%20the%20SDK&referringTitle=Documentation

  public class ProvideAttributeTable : ProvideAttributeTableBase
  {
    protected override void AttributeTableHook()
    {
      // Types and properties are named by strings, so the compiler cannot catch a misspelled or
      // renamed name.
      Main("C1RichTextBox");
      Part("C1PagesPanel");
      Part("C1RichTextPresenter");
      Part("ScrollPresenter");
      
      // Hidden keeps designer serializers from persisting the property's value; seven type and
      // property pairs receive it.
      AddCustomAttributes("C1Document", "FragmentRange",
        new System.Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });

      AddCustomAttributes("C1TextRange", "Fragment",
        new System.Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });

      AddCustomAttributes("C1TextRange", "Html",
        new System.Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });

      AddCustomAttributes("C1RichTextBox", "Selection",
        new System.Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });

      AddCustomAttributes("C1RichTextBox", "HtmlFilter",
        new System.Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });

      AddCustomAttributes("C1RichTextBox", "Painters",
       new System.Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });

      AddCustomAttributes("C1TextElement", "Style",
        new System.Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden) });

      // Painters gets a second call, with BrowsableAttribute(false) keeping it out of the property
      // grid.
      AddCustomAttributes("C1RichTextBox", "Painters",
        new System.Attribute[] { new BrowsableAttribute(false) });

    }
  }
}
