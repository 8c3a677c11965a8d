/*
 * Builds the designer metadata for the grid library inside AttributeTableHook. It puts the grid's
 * Columns property in the Common category and hides the five behavior types from the toolbox. It
 * also attaches both action providers and a documentation link to the grid type. All targets are
 * given as full type-name strings, so renamed types must be updated here.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

namespace BELVIVAN.Grid.DesignTools
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Builder.AddCustomAttributes("BELVIVAN.Grid.FlexGrid", "Columns", CategoryAttributeEx.Common);

            // These are the same five types listed by FlexGridBehaviorsActionProvider, so they
            // stay reachable through that panel after being hidden from the toolbox.
            Builder.AddCustomAttributes("BELVIVAN.Grid.CheckListBehavior", new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes("BELVIVAN.Grid.EmptyGridBehavior", new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes("BELVIVAN.Grid.FlexGridDetailProvider", new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes("BELVIVAN.Grid.FullTextFilterBehavior", new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes("BELVIVAN.Grid.SkeletonLoadingBehavior", new ToolboxBrowsableAttribute(false));

            // Each provider is attached through its own FeatureAttribute on the grid type.
            Builder.AddCustomAttributes("BELVIVAN.Grid.FlexGrid", new FeatureAttribute(typeof(FlexGridBehaviorsActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.Grid.FlexGrid", new FeatureAttribute(typeof(FlexGridSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.Grid.FlexGrid", new DocumentationAttribute("https://docs.vendor.example/wpf/online-flexgrid/overview.html"));
        }
    }
}
