/*
 * Registers design-time metadata for the menu controls through the inherited Builder, naming each
 * type by its full type-name string. It sets how properties are edited or shown, which item types
 * collection editors may create, and which properties are hidden from serialization. It also
 * attaches the suggested-action pages and documentation entries to C1Menu and C1RadialMenu.
 */
using System.ComponentModel;
using BELVIVAN.Menu;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Menu.DesignTools
{
  /// <summary>
  /// Provide attribute table for C1Menu.
  /// </summary>
  public class ProvideAttributeTable : ProvideAttributeTableBase
  {
    #region ** overrides

    /// <summary>
    /// ProvideAttributeTableBase supplies Builder. Each property registration here names a type and
    /// one of its properties; the feature and documentation entries name only a type.
    /// </summary>
    protected override void AttributeTableHook()
    {
      //BELVIVAN.Menu.C1MenuItem
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1MenuItem", "Header", new TypeConverterAttribute(typeof(StringConverter)));
      // NewItemTypesAttribute limits which types the Items collection editor offers to create. A
      // C1MenuItem may nest further C1MenuItem entries or C1Separator entries, and C1Menu gets the
      // same list.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1MenuItem", "Items", new NewItemTypesAttribute(new[] { "BELVIVAN.Menu.C1MenuItem", "BELVIVAN.Menu.C1Separator" }));

      //BELVIVAN.Menu.C1Menu
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1Menu", "Items", new NewItemTypesAttribute(new[] { "BELVIVAN.Menu.C1MenuItem", "BELVIVAN.Menu.C1Separator" }));

      // BELVIVAN.Menu.C1RadialMenuItem
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenuItem", "Header", new TypeConverterAttribute(typeof(StringConverter)));
      // StringConverter makes the property grid edit Header and ToolTip as plain text.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenuItem", "ToolTip", new TypeConverterAttribute(typeof(StringConverter)));
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenuItem", "Items", new NewItemTypesAttribute(new[] { "BELVIVAN.Menu.C1RadialMenuItem", "BELVIVAN.Menu.C1RadialColorItem" }));
      // DesignerSerializationVisibilityAttribute.Hidden marks CheckArc, OuterArc and ExpandArc as
      // not to be serialized.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenuItem", "CheckArc", DesignerSerializationVisibilityAttribute.Hidden);
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenuItem", "OuterArc", DesignerSerializationVisibilityAttribute.Hidden);
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenuItem", "ExpandArc", DesignerSerializationVisibilityAttribute.Hidden);

      // BELVIVAN.Menu.C1RadialColorItem
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialColorItem", "Header", new DesignTimeVisibleAttribute(false));
      // DesignTimeVisibleAttribute(false) hides Header and Icon on color items, while Brush, Color
      // and ToolTip below are edited as strings.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialColorItem", "Icon", new DesignTimeVisibleAttribute(false));
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialColorItem", "Brush", new TypeConverterAttribute(typeof(StringConverter)));
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialColorItem", "Color", new TypeConverterAttribute(typeof(StringConverter)));
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialColorItem", "ToolTip", new TypeConverterAttribute(typeof(StringConverter)));
      // Color items may hold Brush or Color entries, named by their full System.Windows.Media type
      // names.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialColorItem", "Items", new NewItemTypesAttribute(new[] { "System.Windows.Media.Brush", "System.Windows.Media.Color" }));

      // BELVIVAN.Menu.C1RadialNumericItem
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialNumericItem", "Header", new DesignTimeVisibleAttribute(false));
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialNumericItem", "Icon", new DesignTimeVisibleAttribute(false));
      // EditorBrowsableState.Advanced marks PointerStyle and MarkStyle as advanced properties.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialNumericItem", "PointerStyle", new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialNumericItem", "MarkStyle", new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialNumericItem", "ToolTip", new TypeConverterAttribute(typeof(StringConverter)));
      // Numeric items may only hold entries of type double.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialNumericItem", "Items", new NewItemTypesAttribute("double"));

      // BELVIVAN.Menu.C1RadialMenu
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenu", "Items", new NewItemTypesAttribute("BELVIVAN.Menu.C1RadialMenuItem"));

      //BELVIVAN.Menu.C1Menu
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1Menu", new FeatureAttribute(typeof(MenuBindingSuggestedActionProvider)));
      // Each FeatureAttribute adds one suggested-action page. C1Menu receives the Binding and
      // Common pages defined alongside this table.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1Menu", new FeatureAttribute(typeof(MenuCommonSuggestedActionProvider)));
      // DocumentationAttribute ties the control type to its help page.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1Menu", new DocumentationAttribute(@"https://docs.example/menu/overview.html"));

      //BELVIVAN.Menu.C1RadialMenu
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenu", new FeatureAttribute(typeof(RadialMenuBindingSuggestedActionProvider)));
      // C1RadialMenu gets its own pair of pages, and its Common page uses the radial add and wrap
      // commands.
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenu", new FeatureAttribute(typeof(RadialMenuCommonSuggestedActionProvider)));
      Builder.AddCustomAttributes("BELVIVAN.Menu.C1RadialMenu", new DocumentationAttribute(@"https://docs.example/menu/radial-menu.html"));
    }

    #endregion
  }
}
