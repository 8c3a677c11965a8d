/*
 * Registers design-time metadata for the pivot control library, naming each target type by its
 * full string name, when the base class calls AttributeTableHook. Thirteen helper types are hidden
 * from the toolbox. FlexPivotPage is linked to three suggested-action providers and a
 * documentation attribute. FlexPivotChart is linked to the chart provider and the same
 * documentation attribute. Because types are named by string, these names must track the runtime
 * assembly's namespaces and type names exactly.
 */
using BELVIVAN.Core.DesignTools;
using System;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

namespace BELVIVAN.Pivot.DesignTools
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Each call adds attributes to one named type. A type can be targeted by several calls,
        /// and FlexPivotPage is targeted by six separate calls in this method.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Hiding FlexPivotPage from the toolbox is independent of the feature and
            // documentation attributes it receives further down, which are attached by separate
            // calls.
            Builder.AddCustomAttributes("BELVIVAN.Pivot.FlexPivotPage", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.PivotHeaderOptions", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.PrintPageTemplate", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.PivotContentOptions", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.ConditionalFieldStyleEditor", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.FieldStyleEditor", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.C1FormatEditor", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.PivotFieldEditor", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.PivotFilterEditor", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.PivotMarginOptions", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.PivotReportOptions", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.CustomFilterEditor", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.DraggableItem", new Attribute[] {
                new ToolboxBrowsableAttribute(false)
            });
            // Together with the two FeatureAttribute calls below, this ties the Chart, Binding and
            // General providers to the page. The page's panel can therefore offer the Chart,
            // Binding and Common sections.
            Builder.AddCustomAttributes("BELVIVAN.Pivot.FlexPivotPage", new Attribute[] {
                new FeatureAttribute(typeof(FlexPivotChartSuggestedActionProvider))
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.FlexPivotPage", new Attribute[] {
                new DocumentationAttribute("https://docs.example/wpf/flexpivot/overview.html")
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.FlexPivotPage", new Attribute[] {
                new FeatureAttribute(typeof(FlexPivotBindingSuggestedActionProvider))
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.FlexPivotPage", new Attribute[] {
                new FeatureAttribute(typeof(FlexPivotGeneralSuggestedActionProvider))
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.FlexPivotPage", new Attribute[] {
                new DocumentationAttribute("https://docs.example/wpf/flexpivot/overview.html")
            });

            // FlexPivotChart is linked only to the chart provider, so its panel offers the Chart
            // section but not the Binding or Common sections.
            Builder.AddCustomAttributes("BELVIVAN.Pivot.FlexPivotChart", new Attribute[] {
                new FeatureAttribute(typeof(FlexPivotChartSuggestedActionProvider))
            });
            Builder.AddCustomAttributes("BELVIVAN.Pivot.FlexPivotChart", new Attribute[] {
                new DocumentationAttribute("https://docs.example/wpf/flexpivot/overview.html")
            });
        }
    }
}
