/*
 * Supplies default content when a chart control is created in the designer. The cartesian
 * initializer replaces the Series collection with three sample series of five points each. The pie
 * initializer builds a collection of four slices and binds the chart to it. The sunburst
 * initializer reuses the pie defaults and only renames the item. All three end up 300 by 300 with
 * a default name.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.Windows.Media;
using System.Windows;

namespace BELVIVAN.Chart.DesignTools
{
    internal class FlexChartInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            TypeIdentifier seriesType = new TypeIdentifier("BELVIVAN.Chart.Series");

            //Series 1
            item.Properties["Series"].Collection.Clear();

            ModelItem newSeries = ModelFactory.CreateItem(context, seriesType);
            newSeries.Properties["SeriesName"].SetValue("Series 1");
            // "X" and "Y" name the X and Y properties of each Point in ItemsSource, so the point
            // (3, 10) in Series 1 gives x 3 and y 10.
            newSeries.Properties["BindingX"].SetValue("X");
            newSeries.Properties["Binding"].SetValue("Y");
            newSeries.Properties["ItemsSource"].SetValue(new PointCollection()
            {
                new Point(1, 8),
                new Point(2, 12),
                new Point(3, 10),
                new Point(4, 12),
                new Point(5, 15)
            });

            // Added only after all of its properties are set; reassigning newSeries for the next
            // series leaves this item in the collection.
            item.Properties["Series"].Collection.Add(newSeries);

            //Series 2
            newSeries = ModelFactory.CreateItem(context, seriesType);
            newSeries.Properties["SeriesName"].SetValue("Series 2");
            newSeries.Properties["BindingX"].SetValue("X");
            newSeries.Properties["Binding"].SetValue("Y");
            newSeries.Properties["ItemsSource"].SetValue(new PointCollection()
            {
                new Point(1, 10),
                new Point(2, 16),
                new Point(3, 17),
                new Point(4, 15),
                new Point(5, 23)
            });

            item.Properties["Series"].Collection.Add(newSeries);

            //Series 3
            newSeries = ModelFactory.CreateItem(context, seriesType);
            newSeries.Properties["SeriesName"].SetValue("Series 3");
            newSeries.Properties["BindingX"].SetValue("X");
            newSeries.Properties["Binding"].SetValue("Y");
            newSeries.Properties["ItemsSource"].SetValue(new PointCollection()
            {
                new Point(1, 16),
                new Point(2, 19),
                new Point(3, 15),
                new Point(4, 22),
                new Point(5, 18)
            });

            item.Properties["Series"].Collection.Add(newSeries);
            
            //Set Size
            item.Properties["Width"].SetValue(300d);
            // Width above and Height here use the d suffix, so the values are doubles and match
            // the double type of WPF Width and Height.
            item.Properties["Height"].SetValue(300d);
            item.Name = "flexChart";

            // The base initializer runs last, after the series, size and name above are already in
            // place.
            base.InitializeDefaults(item, context);
        }
    }

    internal class FlexPieInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            // Slices go into a separate collection model item; ItemsSource receives that
            // collection only after all four slices have been added to its Items.
            ModelItem slices = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Chart.FlexPieSliceCollection"));
            TypeIdentifier seriesType = new TypeIdentifier("BELVIVAN.Chart.FlexPieSlice");

            ModelItem newSeries = ModelFactory.CreateItem(context, seriesType);
            newSeries.Properties["Name"].SetValue("Slice1");
            newSeries.Properties["Value"].SetValue("1");
            slices.Properties["Items"].Collection.Add(newSeries);

            newSeries = ModelFactory.CreateItem(context, seriesType);
            newSeries.Properties["Name"].SetValue("Slice2");
            newSeries.Properties["Value"].SetValue("2");
            slices.Properties["Items"].Collection.Add(newSeries);

            newSeries = ModelFactory.CreateItem(context, seriesType);
            newSeries.Properties["Name"].SetValue("Slice3");
            newSeries.Properties["Value"].SetValue("3");
            slices.Properties["Items"].Collection.Add(newSeries);

            newSeries = ModelFactory.CreateItem(context, seriesType);
            newSeries.Properties["Name"].SetValue("Slice4");
            newSeries.Properties["Value"].SetValue("4");
            slices.Properties["Items"].Collection.Add(newSeries);

            item.Properties["ItemsSource"].SetValue(slices);
            // These strings name the slice properties Name and Value, so Slice3 is labelled
            // "Slice3" and takes its size from the value set as "3".
            item.Properties["BindingName"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");

            item.Properties["Width"].SetValue(300d);
            item.Properties["Height"].SetValue(300d);
            item.Name = "flexPie";
            // Calls the base overload that takes only the item, while FlexChartInitializer passes
            // the context as well.
            base.InitializeDefaults(item);
        }
    }

    /// <summary>
    /// Inherits every pie default: the four slices, the Name and Value bindings and the 300 by 300
    /// size.
    /// </summary>
    internal class SunburstInitializer : FlexPieInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            base.InitializeDefaults(item, context);
            // Set after the base call because the pie defaults assign "flexPie"; if it were set
            // before, that name would overwrite it.
            item.Name = "sunburst";
        }
    }
}
