/*
 * Attaches design-time metadata to the PropertyGrid types by full type name, so no reference to
 * the runtime assembly is needed here. Every entry goes through the Builder that the class
 * inherits from ProvideAttributeTableBase, inside the AttributeTableHook override. The editor
 * types are hidden from the toolbox. C1PropertyGrid gets a description, and its properties are
 * hidden, sorted into Layout, Behavior or Data categories, or marked as advanced. Each call is
 * independent, so the order only matters as a reading aid.
 */
using System.Reflection;
using System.ComponentModel;

using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.PropertyGrid.DesignTools
{
    /// <summary>
    /// A provider that registers the XAML attribute table for the PropertyGrid designer.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Provides the custom attribute table for the PropertyGrid design-time experience.
        /// </summary>
        protected override void AttributeTableHook()
        {           
            // Each editor type is named as a string, and the compiler does not check it, so
            // renaming or moving one of these types means changing its string here as well.
            // ToolboxBrowsableAttribute(false) keeps the type out of the toolbox while it stays
            // usable in XAML, since these editors are parts of the grid rather than controls to
            // drop on a page on their own.
            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.AdvancedEditor",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.CollectionEditor",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.CollectionEditorControl",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.BoolEditor",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.BrushEditor",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.ColorEditor",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.EnumEditor",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.ImageSourceEditor",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.NumericEditor",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.StringEditor",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.UriEditor",
                new ToolboxBrowsableAttribute(false));

            // This two-argument form attaches the attribute to the type itself, while the later
            // calls pass a member name as the second argument and so target a single property of
            // C1PropertyGrid.
            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                new DescriptionAttribute("The C1PropertyGrid Provides a user interface for browsing the properties " +
                "of an object."));

            // BrowsableAttribute.No hides AvailableEditors, CategoryContainers, MethodBoxes and
            // PropertyBoxes from the designer's property window. They stay public in code, so
            // hiding them here does not change what callers can reach.
            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "AvailableEditors",
                BrowsableAttribute.No);

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "CategoryContainers",
                BrowsableAttribute.No);

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "MethodBoxes",
                BrowsableAttribute.No);

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "PropertyBoxes",
                BrowsableAttribute.No);

            // Properties that share a CategoryAttribute string are grouped under that heading in
            // the designer. The text must match across entries exactly, since "Layout" and
            // "layout" would form two separate groups.
            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "EditorWidth",
                new CategoryAttribute("Layout"));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "LabelWidth",
                new CategoryAttribute("Layout"));

            // The extra EditorBrowsableAttribute(EditorBrowsableState.Advanced) marks these four
            // Layout properties as advanced, so they sit apart from the everyday ones such as
            // EditorWidth and LabelWidth while still sharing the Layout category.
            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "CategoryContainerStyle",
                new CategoryAttribute("Layout"), 
                new EditorBrowsableAttribute(EditorBrowsableState.Advanced));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "LayoutTransform",
                new CategoryAttribute("Layout"),
                new EditorBrowsableAttribute(EditorBrowsableState.Advanced));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "MethodsPanel",
                new CategoryAttribute("Layout"),
                new EditorBrowsableAttribute(EditorBrowsableState.Advanced));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "PropertiesPanel",
                new CategoryAttribute("Layout"),
                new EditorBrowsableAttribute(EditorBrowsableState.Advanced));

            // AutoGenerateMethods, AutoGenerateProperties and PropertySort are grouped under
            // Behavior.
            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "AutoGenerateMethods",
                new CategoryAttribute("Behavior"));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "AutoGenerateProperties",
                new CategoryAttribute("Behavior"));            

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "PropertySort",
                new CategoryAttribute("Behavior"));

            // The Data group collects DefaultCategoryName, MethodAttributes, PropertyAttributes
            // and SelectedObject, the members that set which object is shown and how its members
            // are described.
            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "DefaultCategoryName",
                new CategoryAttribute("Data"));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "MethodAttributes",
                new CategoryAttribute("Data"));

            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "PropertyAttributes",
                new CategoryAttribute("Data"));

            // SelectedObject receives only a category, with no Browsable or EditorBrowsable entry,
            // so it stays visible in the designer like the other Data entries.
            Builder.AddCustomAttributes(
                "BELVIVAN.PropertyGrid.C1PropertyGrid",
                "SelectedObject",
                new CategoryAttribute("Data"));
        }
    }
}
