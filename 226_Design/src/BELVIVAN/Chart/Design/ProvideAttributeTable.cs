/*
 * Supplies the designer's attribute table for the chart controls. Its hook registers five
 * controls. Each one is attached to a FeatureAttribute naming an initializer class, which fills in
 * that control's defaults when it is placed on the design surface. Several canvas and helper type
 * names are passed to NoBrowsable.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
namespace BELVIVAN.Chart.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Each control follows the same steps: Main with its name, then AddCustomAttributes on
            // that same name with a FeatureAttribute for the matching initializer.
            Main("C1FlexChart");
            AddCustomAttributes("C1FlexChart",
                new FeatureAttribute(typeof(FlexChartInitializer)));
            NoBrowsable("RenderCanvas");


            Main("C1FlexPie");
            AddCustomAttributes("C1FlexPie",
                new FeatureAttribute(typeof(PieChartInitializer)));

            NoBrowsable("PieCanvas");
            NoBrowsable("C1AxisScrollbar");
            NoBrowsable("C1RangeSelector");
            NoBrowsable("C1LineMarker");


            Main("C1Sunburst");
            AddCustomAttributes("C1Sunburst",
                new FeatureAttribute(typeof(SunburstInitializer)));

            Main("C1FlexRadar");
            AddCustomAttributes("C1FlexRadar",
                new FeatureAttribute(typeof(FlexRadarInitializer)));


            Main("C1TreeMap");
            AddCustomAttributes("C1TreeMap",
                new FeatureAttribute(typeof(TreeMapInitializer)));

            NoBrowsable("RenderCanvasBase");

        }
    }
}
