/*
 * Supplies design-time metadata for the map controls. The override fills in a hook of
 * ProvideAttributeTableBase and hands each control's short type name to one of the base class's
 * helpers. It also registers the layer types that a designer may create inside the Layers
 * collection of C1Maps.
 */
using System;

using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;


namespace BELVIVAN.Maps.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Helpers take short names without a namespace; fully qualified names appear only in
            // the NewItemTypesAttribute arguments below.
            Part("C1MapItemsLayer");
            Part("C1MapVirtualLayer");
            Part("C1VectorLayer");
            Part("C1MapCanvas");

            Main("C1Maps");
            BasicBlendOnly("C1MapTilesLayer");
            Main("C1MultiScaleImage");
            BasicBlendOnly("C1VectorItem");
            Part("C1VectorPanel");
            NoBrowsable("C1VectorPlacemark");
            NoBrowsable("C1VectorPolygon");
            NoBrowsable("C1VectorPolyline");

            // Each call attaches one NewItemTypesAttribute to Layers, so the designer offers five
            // layer types as addable items.
            AddCustomAttributes("C1Maps", "Layers", new Attribute[] {
                new NewItemTypesAttribute("BELVIVAN.Maps.C1MapItemsLayer") });
            AddCustomAttributes("C1Maps", "Layers", new Attribute[] {
                new NewItemTypesAttribute("BELVIVAN.Maps.C1MapTilesLayer") });
            AddCustomAttributes("C1Maps", "Layers", new Attribute[] {
                new NewItemTypesAttribute("BELVIVAN.Maps.C1MapVirtualLayer") });
            AddCustomAttributes("C1Maps", "Layers", new Attribute[] {
                new NewItemTypesAttribute("BELVIVAN.Maps.C1VectorLayer") });
            AddCustomAttributes("C1Maps", "Layers", new Attribute[] {
                new NewItemTypesAttribute("BELVIVAN.Maps.C1MapToolsLayer") });
            BasicBlendOnly("C1MapToolsLayer");
        }
    }
}
