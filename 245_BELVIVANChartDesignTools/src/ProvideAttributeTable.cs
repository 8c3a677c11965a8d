/*
 * Builds the designer attribute table for the chart controls, addressing each type by its full
 * name as a string. AttributeTableHook attaches a default initializer to five chart types and
 * hides six rendering and interaction types from the toolbox. It then calls AddFeatureAttributes,
 * which gives each of those same five chart types a binding action provider, a common action
 * provider and a documentation attribute. Because types are named by string, a misspelled or
 * renamed type name is not caught by the compiler here.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Chart.DesignTools
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // FeatureAttribute ties the type name to FlexChartInitializer, which replaces the
            // series with the three samples.
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexChart",
                                        new FeatureAttribute(typeof(FlexChartInitializer))
                                        );
            // The pie gets FlexPieInitializer, which supplies the four default slices and their
            // bindings.
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexPie",
                                        new FeatureAttribute(typeof(FlexPieInitializer))
                                        );
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexRadar",
                                        new FeatureAttribute(typeof(FlexRadarInitializer))
                                        );
            // The sunburst gets SunburstInitializer, which reuses the pie defaults and then
            // renames the item to "sunburst".
            Builder.AddCustomAttributes("BELVIVAN.Chart.C1Sunburst",
                                        new FeatureAttribute(typeof(SunburstInitializer))
                                        );
            Builder.AddCustomAttributes("BELVIVAN.Chart.C1TreeMap",
                                        new FeatureAttribute(typeof(TreeMapInitializer))
                                        );
            // ToolboxBrowsableAttribute(false) keeps these six rendering and interaction types out
            // of the toolbox.
            Builder.AddCustomAttributes("BELVIVAN.Chart.RenderCanvas", new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes("BELVIVAN.Chart.RenderCanvasBase", new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes("BELVIVAN.Chart.PieCanvas", new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes("BELVIVAN.Chart.Interaction.C1AxisScrollbar", new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes("BELVIVAN.Chart.Interaction.C1RangeSelector", new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes("BELVIVAN.Chart.Interaction.C1LineMarker", new ToolboxBrowsableAttribute(false));

            // Runs after the initializers and toolbox entries and adds more attributes under the
            // same five type-name strings used above.
            AddFeatureAttributes();
        }

        /// <summary>
        /// Each chart type gets three entries in the same order: binding provider, common provider,
        /// documentation attribute. A new chart type should follow this pattern and reuse the exact
        /// name string passed in AttributeTableHook.
        /// </summary>
        private void AddFeatureAttributes()
        {
            //FlexChart
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexChart",
                                        new FeatureAttribute(typeof(FlexChartBindingSuggestedActionProvider))
                                        );
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexChart",
                                        new FeatureAttribute(typeof(FlexChartCommonSuggestedActionProvider))
                                        );
            // DocumentationAttribute carries the address of the help page for the type as a plain
            // string.
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexChart",
                                        new DocumentationAttribute("https://docs.example/charts/overview.html")
                                        );

            //FlexPie
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexPie",
                                        new FeatureAttribute(typeof(FlexPieBindingSuggestedActionProvider))
                                        );
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexPie",
                                        new FeatureAttribute(typeof(FlexPieCommonSuggestedActionProvider))
                                        );
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexPie",
                                        new DocumentationAttribute("https://docs.example/charts/FlexChart.html")
                                        );

            //FlexRadar
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexRadar",
                                        new FeatureAttribute(typeof(FlexRadarBindingSuggestedActionProvider))
                                        );
            // FlexRadarCommonSuggestedActionProvider is the "Common" panel with the sources,
            // appearance and link groups.
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexRadar",
                                        new FeatureAttribute(typeof(FlexRadarCommonSuggestedActionProvider))
                                        );
            Builder.AddCustomAttributes("BELVIVAN.Chart.FlexRadar",
                                        new DocumentationAttribute("https://docs.example/charts/FlexRadar.html")
                                        );

            //Sunburst
            Builder.AddCustomAttributes("BELVIVAN.Chart.C1Sunburst",
                                        new FeatureAttribute(typeof(SunburstBindingSuggestedActionProvider))
                                        );
            Builder.AddCustomAttributes("BELVIVAN.Chart.C1Sunburst",
                                        new FeatureAttribute(typeof(SunburstCommonSuggestedActionProvider))
                                        );
            Builder.AddCustomAttributes("BELVIVAN.Chart.C1Sunburst",
                                        new DocumentationAttribute("https://docs.example/charts/SunburstChart.html")
                                        );
            //TreeMap
            Builder.AddCustomAttributes("BELVIVAN.Chart.C1TreeMap",
                                        new FeatureAttribute(typeof(TreeMapBindingSuggestedActionProvider))
                                        );
            // The tree map gets both providers and the documentation entry, matching the other
            // four chart types.
            Builder.AddCustomAttributes("BELVIVAN.Chart.C1TreeMap",
                                        new FeatureAttribute(typeof(TreeMapCommonSuggestedActionProvider))
                                        );
            Builder.AddCustomAttributes("BELVIVAN.Chart.C1TreeMap",
                                        new DocumentationAttribute("https://docs.example/charts/TreeMapOverview.html")
                                        );
        }
    }
}
