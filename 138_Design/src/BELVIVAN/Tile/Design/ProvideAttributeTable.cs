/*
 * Registers design-time metadata for the tile controls by type name: C1TileBase stays out of the
 * toolbox, the initializer and the Click default event are attached, and properties get
 * Properties-panel categories, converters and browsability.
 */
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using System.Windows;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.Tile.Design
{
    /// <summary>
    /// Provides information about available namespaces, assemblies, and metadata.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Provides namespace, assembly, and metadata information.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // C1TileBase is marked ToolboxBrowsable.No so it is not offered as a toolbox item; its
            // feature, event and property metadata are still registered below.
            AddCustomAttributes("C1TileBase", ToolboxBrowsableAttribute.No);

            Main("C1Tile");
            Main("C1SlideTile");

            // feature attribute for defaults
            AddCustomAttributes("C1TileBase", new FeatureAttribute(typeof(C1TileInitializer)));
            // default event
            AddCustomAttributes("C1TileBase", new DefaultEventAttribute("Click"));

            // browsable
            var nonBrowsable = new BrowsableAttribute(false);
            // category
            var commonCat = new CategoryAttribute("Common Properties");
            // editor browsable
            var notEditable = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);

            // C1TileBase's Properties
            AddCustomAttributes("C1TileBase", "IsFrozen", commonCat);
            // Header appears twice because each call adds one attribute: the first adds the
            // category, the second adds a converter.
            AddCustomAttributes("C1TileBase", "Header", commonCat);
            // StringConverter lets the Header value be entered as plain text in the property grid.
            AddCustomAttributes("C1TileBase", "Header", new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes("C1TileBase", "HorizontalHeaderAlignment", CategoryAttribute.Layout);
            AddCustomAttributes("C1TileBase", "VerticalHeaderAlignment", CategoryAttribute.Layout);
            // Header font family and size get their own category, while the other three header
            // font properties are hidden with nonBrowsable.
            AddCustomAttributes("C1TileBase", "HeaderFontFamily", new CategoryAttribute("Text (Header)"));
            AddCustomAttributes("C1TileBase", "HeaderFontSize", new CategoryAttribute("Text (Header)"));
            AddCustomAttributes("C1TileBase", "HeaderFontStretch", nonBrowsable);
            AddCustomAttributes("C1TileBase", "HeaderFontStyle", nonBrowsable);
            AddCustomAttributes("C1TileBase", "HeaderFontWeight", nonBrowsable);

            // C1Tile's Properties
            AddCustomAttributes("C1Tile", "BackContent", commonCat);
            // BackContent uses the same string converter as Header.
            AddCustomAttributes("C1Tile", "BackContent", new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes("C1Tile", "BackContentTemplate", commonCat);
            AddCustomAttributes("C1Tile", "ContentSource", commonCat);

            // C1SlideTile's Properties
            AddCustomAttributes("C1SlideTile", "SlideDirection", commonCat);
        }
    }
}
