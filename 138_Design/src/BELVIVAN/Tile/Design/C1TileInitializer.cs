/*
 * Gives a newly created tile item its designer defaults: it sets the PointerDownAnimation property
 * to true, then calls the base initializer for the remaining defaults.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows;

namespace BELVIVAN.Tile.Design
{
    internal class C1TileInitializer
        : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            // The property is named by a type-name string and a property name, so no Type object
            // for the owning type is needed here.
            item.Properties[new PropertyIdentifier(new TypeIdentifier("BELVIVAN.Tile.C1TileService"), "PointerDownAnimation")].SetValue(true);
            base.InitializeDefaults(item, context);
        }
    }
}
