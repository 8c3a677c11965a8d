/*
 * Sets design-time metadata for the chart types, which are named by string through helper calls.
 * It hides several types and members from the property browser and lists the action types that can
 * be added to Actions. It also makes AxisLine serialize as content. It then attaches
 * C1ChartInitializer to C1Chart. When a chart is placed on the design surface, that initializer
 * fills Data with two sample series and adds a legend if the chart has no children.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

#region Microsoft.VisualStudio.DesignTools

using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

#endregion

namespace BELVIVAN.Chart.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			// The four action type names become the choices the designer offers when an item is
			// added to the chart's Actions collection.
			AddCustomAttributes("C1Chart", "Actions",
               new NewItemTypesAttribute(new string[] { "BELVIVAN.C1Chart.Rotate3DAction", 
				   "BELVIVAN.C1Chart.TranslateAction", "BELVIVAN.C1Chart.ScaleAction", "BELVIVAN.C1Chart.ZoomAction" }));
			
			AddCustomAttributes("C1Chart", new DescriptionAttribute("Represents VelteNor WPF C1Chart control."));

			NoBrowsable("PlotElement");
			NoBrowsable("Legend");
			NoBrowsable("AxisScrollBar");
			NoBrowsable("ChartPanel");
			NoBrowsable("ChartPanelObject");
			NoBrowsable("DataSeries");			

			// Each of these calls pairs a type name with a member name and sets
			// BrowsableAttribute(false), so the property grid does not show that member.
			AddCustomAttributes("C1Chart", "CustomPalette", new BrowsableAttribute(false));
			AddCustomAttributes("Axis", "DataPointProperty", new BrowsableAttribute(false));
			AddCustomAttributes("ChartView", "AttachedToCameraProperty", new BrowsableAttribute(false));
			AddCustomAttributes("ChartView", "PlotAreas", new BrowsableAttribute(false));
			AddCustomAttributes("ChartView", "PlotAreaColumnDefinitions", new BrowsableAttribute(false));
			AddCustomAttributes("ChartView", "PlotAreaRowDefinitions", new BrowsableAttribute(false));
			AddCustomAttributes("PlotElement", "LabelAlignmentProperty", new BrowsableAttribute(false));
			AddCustomAttributes("PlotElement", "LabelLineProperty", new BrowsableAttribute(false));
			AddCustomAttributes("PlotElement", "LabelOffsetProperty", new BrowsableAttribute(false));
			AddCustomAttributes("ChartData", "ItemNamesProperty", new BrowsableAttribute(false));
			AddCustomAttributes("Axis", "RadarPointIndices", new BrowsableAttribute(false));

			AddCustomAttributes("C1Chart", "View", new BrowsableAttribute(true));
			// Content visibility makes the designer write out AxisLine's own property values
			// rather than treat it as one replaceable value.
			AddCustomAttributes("Axis", "AxisLine", new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content));

            Main("C1Chart");
			// The FeatureAttribute binds the initializer below to C1Chart, so its defaults are
			// applied to newly created chart items.
			AddCustomAttributes("C1Chart", new FeatureAttribute(typeof(C1ChartInitializer)));
		    
            Main("C1ChartLegend");
        }

        public class C1ChartInitializer: DefaultInitializer
        {
            /// <summary>
            /// Cached assembly, filled on first use of C1ControlAssembly and reused afterwards.
            /// </summary>
            Assembly _c1ControlAssembly;

            /// <summary>
            /// Matches on the short type name only, not the namespace. The first match wins, and
            /// the result is null when no type has that name.
            /// </summary>
            internal Type GetC1ControlType(string typeName)
            {
                return C1ControlAssembly.DefinedTypes.FirstOrDefault(t => t.Name == typeName);
            }

            internal Assembly C1ControlAssembly
            {
                get
                {
                    if (_c1ControlAssembly == null)
                    {
                        // Resolved once from the assembly that contains this initializer.
                        _c1ControlAssembly = GetC1ControlAssembly(this.GetType().Assembly);
                    }
                    return _c1ControlAssembly;
                }
            }

            public override void InitializeDefaults(ModelItem item, EditingContext context)
            {
                // Any exception, such as a type name that cannot be found, ends initialization
                // silently, keeping whatever was already set.
                try 
                {
                    ModelProperty propData = item.Properties["Data"];

                    // The designer model identifies types by full name, so the short-name lookup
                    // is turned into a TypeIdentifier here.
                    var dataType = new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.TypeIdentifier(this.GetC1ControlType("ChartData").FullName);
                    ModelItem data = ModelFactory.CreateItem(context, dataType);

                    var chartSeriesType = new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.TypeIdentifier(this.GetC1ControlType("DataSeries").FullName);
                    ModelItem series1 = ModelFactory.CreateItem(context, chartSeriesType);
                    series1.Properties["RenderMode"].SetValue("Default");
                    series1.Properties["Label"].SetValue("Series 1");
                    series1.Properties["Values"].Collection.Add(20);
                    series1.Properties["Values"].Collection.Add(22);
                    series1.Properties["Values"].Collection.Add(19);
                    series1.Properties["Values"].Collection.Add(24);
                    series1.Properties["Values"].Collection.Add(25);

                    data.Properties["Children"].Collection.Add(series1);

                    // The variable is reused for the second series. The first series is already in
                    // Children, so it stays there.
                    series1 = ModelFactory.CreateItem(context, chartSeriesType);
                    series1.Properties["RenderMode"].SetValue("Default");
                    series1.Properties["Label"].SetValue("Series 2");
                    series1.Properties["Values"].Collection.Add(8);
                    series1.Properties["Values"].Collection.Add(12);
                    series1.Properties["Values"].Collection.Add(10);
                    series1.Properties["Values"].Collection.Add(12);
                    series1.Properties["Values"].Collection.Add(15);

                    data.Properties["Children"].Collection.Add(series1);

                    // Gives five space-separated point names, one for each of the five values in
                    // each series.
                    data.Properties["ItemNames"].SetValue("P1 P2 P3 P4 P5");
                    propData.SetValue(data);


                    ModelProperty children = item.Properties["Children"];
                    // A legend is added only when the chart has no children yet, so existing
                    // content is left unchanged.
                    if (children.Collection.Count == 0)
                    {
                        var legend = new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.TypeIdentifier(this.GetC1ControlType("C1ChartLegend").FullName);
                        ModelItem itemLegend = ModelFactory.CreateItem(context, legend);
                        children.Collection.Add(itemLegend);
                    }
                }
                catch
                {
                }
            }
        }
    }
}
