/*
 * Declares design-time metadata for the C1Maps control: which layer types its Layers property
 * offers to add, its suggested-action provider and a documentation attribute. Types are named by
 * full string, and the additions go through the inherited Builder.
 */
using System;
using System.Windows;
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.Maps.DesignTools
{
#region ProvideAttributeTable
  public class ProvideAttributeTable : ProvideAttributeTableBase
  {

    #region AttributeTableHook for Code版本

    protected override void AttributeTableHook()
    {
        // Each call attaches one NewItemTypesAttribute naming a single layer type to the Layers
        // property, one call per layer type.
        Builder.AddCustomAttributes("BELVIVAN.Maps.C1Maps", "Layers", new Attribute[] { new NewItemTypesAttribute("BELVIVAN.Maps.MapItemsLayer") });
        Builder.AddCustomAttributes("BELVIVAN.Maps.C1Maps", "Layers", new Attribute[] { new NewItemTypesAttribute("BELVIVAN.Maps.MapTilesLayer") });
        Builder.AddCustomAttributes("BELVIVAN.Maps.C1Maps", "Layers", new Attribute[] { new NewItemTypesAttribute("BELVIVAN.Maps.MapVirtualLayer") });
        Builder.AddCustomAttributes("BELVIVAN.Maps.C1Maps", "Layers", new Attribute[] { new NewItemTypesAttribute("BELVIVAN.Maps.VectorLayer") });
        Builder.AddCustomAttributes("BELVIVAN.Maps.C1Maps", "Layers", new Attribute[] { new NewItemTypesAttribute("BELVIVAN.Maps.MapToolsLayer") });

        // FeatureAttribute ties the control to MapsSuggestedActionProvider, whose Initialize
        // builds the general property group and the link group.
        Builder.AddCustomAttributes("BELVIVAN.Maps.C1Maps", new Attribute[] { new FeatureAttribute(typeof(MapsSuggestedActionProvider)) });
        Builder.AddCustomAttributes("BELVIVAN.Maps.C1Maps", new Attribute[] { new DocumentationAttribute("https://docs.example/maps/overview.html") });
    }
    #endregion
  }
  #endregion
}
