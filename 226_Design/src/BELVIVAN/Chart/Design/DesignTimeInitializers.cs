/*
 * Design-time initializers that fill a newly placed chart control with sample data in the
 * designer's model. Each initializer finds the chart library's types by simple name through the
 * shared BaseInitializer. It creates model items for series or slices with ModelFactory in the
 * given EditingContext and sets their properties by string name. It then attaches them to the
 * item, gives the item a 300 by 300 size and a fixed name, and finally calls the base initializer.
 * Types are looked up by reflection at run time, so a missing type name yields null and fails
 * where its FullName is read.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.Windows.Controls;
using System.Linq;

namespace BELVIVAN.Chart.Design
{
    /// <summary>
    /// Shares a lazy lookup of the chart control assembly, and of types within it by simple name,
    /// among all the initializers.
    /// </summary>
    internal class BaseInitializer : DefaultInitializer
    {
        /// <summary>
        /// Cache for the resolved assembly; stays null until a lookup returns a non-null assembly.
        /// </summary>
        Assembly _c1ControlAssembly;
        internal Type GetC1ControlType(string typeName)
        {
            // Compares only the simple Name, not the namespace, so the first defined type named,
            // for example, "Series" wins; returns null when no type matches.
            return C1ControlAssembly.DefinedTypes.FirstOrDefault(t => t.Name == typeName);
        }

        internal Assembly C1ControlAssembly
        {
            get
            {
                // Resolution starts from the assembly containing the concrete initializer type; a
                // null result is not cached, so the lookup repeats on the next access.
                if (_c1ControlAssembly == null)
                {
                    _c1ControlAssembly = ProvideAttributeTableBase.GetC1ControlAssembly(GetType().Assembly);
                }

                return _c1ControlAssembly;
            }
        }
    }

    internal class FlexChartInitializer : BaseInitializer
    {
        /// <summary>
        /// Replaces any existing series with three sample series, each plotting five points with X
        /// from 1 to 5; for example, Series 1 gives Y values 8, 12, 10, 12, 15.
        /// </summary>
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            var type = GetC1ControlType("C1FlexChart");
            var typeId = new TypeIdentifier(GetC1ControlType("Series").FullName);

            // Clearing first keeps a repeated initialization from appending to series already on
            // the item.
            item.Properties["Series"].Collection.Clear();

            var series1 = ModelFactory.CreateItem(context, typeId);
            series1.Properties["SeriesName"].SetValue("Series 1");
            // Each series reads the X and Y members of the Point values in its PointCollection for
            // its horizontal and vertical data.
            series1.Properties["BindingX"].SetValue("X");
            series1.Properties["Binding"].SetValue("Y");
            series1.Properties["ItemsSource"].SetValue(new PointCollection
            {
                new Point(1, 8),
                new Point(2, 12),
                new Point(3, 10),
                new Point(4, 12),
                new Point(5, 15)
            });
            item.Properties["Series"].Collection.Add(series1);

            var series2 = ModelFactory.CreateItem(context, typeId);
            series2.Properties["SeriesName"].SetValue("Series 2");
            series2.Properties["BindingX"].SetValue("X");
            series2.Properties["Binding"].SetValue("Y");
            series2.Properties["ItemsSource"].SetValue(new PointCollection
            {
                new Point(1, 10),
                new Point(2, 16),
                new Point(3, 17),
                new Point(4, 15),
                new Point(5, 23)
            });
            item.Properties["Series"].Collection.Add(series2);

            var series3 = ModelFactory.CreateItem(context, typeId);
            series3.Properties["SeriesName"].SetValue("Series 3");
            series3.Properties["BindingX"].SetValue("X");
            series3.Properties["Binding"].SetValue("Y");
            series3.Properties["ItemsSource"].SetValue(new PointCollection
            {
                new Point(1, 16),
                new Point(2, 19),
                new Point(3, 15),
                new Point(4, 22),
                new Point(5, 18)
            });
            item.Properties["Series"].Collection.Add(series3);

            item.Properties["Width"].SetValue(300d);
            item.Properties["Height"].SetValue(300d);

            item.Name = "flexChart";
            base.InitializeDefaults(item, context);
        }
    }
    internal class PieChartInitializer : BaseInitializer
    {
        /// <summary>
        /// Builds a slice collection holding Slice1 to Slice4, with the values "1" to "4" set as
        /// strings. The pie's names and values are bound to each slice's Name and Value properties.
        /// </summary>
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            var pieSliceCollectionType = GetC1ControlType("FlexPieSliceCollection");
            var pieSliceId = new TypeIdentifier(GetC1ControlType("FlexPieSlice").FullName);

            var collection1 = ModelFactory.CreateItem(context, new TypeIdentifier(pieSliceCollectionType.FullName));
            var pieSlice1 = ModelFactory.CreateItem(context, pieSliceId);
            pieSlice1.Properties["Name"].SetValue("Slice1");
            pieSlice1.Properties["Value"].SetValue("1");
            collection1.Properties["Items"].Collection.Add(pieSlice1);
            // The variable is reused, but each CreateItem call yields a new slice, so the four
            // added items are distinct.
            pieSlice1 = ModelFactory.CreateItem(context, pieSliceId);
            pieSlice1.Properties["Name"].SetValue("Slice2");
            pieSlice1.Properties["Value"].SetValue("2");
            collection1.Properties["Items"].Collection.Add(pieSlice1);
            pieSlice1 = ModelFactory.CreateItem(context, pieSliceId);
            pieSlice1.Properties["Name"].SetValue("Slice3");
            pieSlice1.Properties["Value"].SetValue("3");
            collection1.Properties["Items"].Collection.Add(pieSlice1);
            pieSlice1 = ModelFactory.CreateItem(context, pieSliceId);
            pieSlice1.Properties["Name"].SetValue("Slice4");
            pieSlice1.Properties["Value"].SetValue("4");
            collection1.Properties["Items"].Collection.Add(pieSlice1);
            // The whole collection becomes the data source only after all four slices are in it.
            item.Properties["ItemsSource"].SetValue(collection1);

            item.Properties["BindingName"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");

            item.Properties["Width"].SetValue(300d);
            item.Properties["Height"].SetValue(300d);

            item.Name = "flexPie";
            base.InitializeDefaults(item, context);
        }
    }

    internal class SunburstInitializer : PieChartInitializer
    {
        /// <summary>
        /// Overrides only the one-argument overload, calling the base one-argument version and then
        /// naming the item "sunburst"; the two-argument overload is inherited from
        /// PieChartInitializer unchanged.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            item.Name = "sunburst";
        }
    }
    internal class FlexRadarInitializer : BaseInitializer
    {
        /// <summary>
        /// Gives the radar chart six category items, Item0 to Item5, with the values 0, 10, 20, 15,
        /// 10 and 5 set as strings. Name is bound for X and Value for Y, and a single series named
        /// "Radar 1" replaces any existing series.
        /// </summary>
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            var pieSliceId = new TypeIdentifier(GetC1ControlType("FlexPieSlice").FullName);
            var collection = ModelFactory.CreateItem(context, new TypeIdentifier(GetC1ControlType("FlexPieSliceCollection").FullName));
            var pieSlice = ModelFactory.CreateItem(context, pieSliceId);

            pieSlice.Properties["Name"].SetValue("Item0");
            pieSlice.Properties["Value"].SetValue("0");
            collection.Properties["Items"].Collection.Add(pieSlice);

            pieSlice = ModelFactory.CreateItem(context, pieSliceId);
            pieSlice.Properties["Name"].SetValue("Item1");
            pieSlice.Properties["Value"].SetValue("10");
            collection.Properties["Items"].Collection.Add(pieSlice);

            pieSlice = ModelFactory.CreateItem(context, pieSliceId);
            pieSlice.Properties["Name"].SetValue("Item2");
            pieSlice.Properties["Value"].SetValue("20");
            collection.Properties["Items"].Collection.Add(pieSlice);

            pieSlice = ModelFactory.CreateItem(context, pieSliceId);
            pieSlice.Properties["Name"].SetValue("Item3");
            pieSlice.Properties["Value"].SetValue("15");
            collection.Properties["Items"].Collection.Add(pieSlice);

            pieSlice = ModelFactory.CreateItem(context, pieSliceId);
            pieSlice.Properties["Name"].SetValue("Item4");
            pieSlice.Properties["Value"].SetValue("10");
            collection.Properties["Items"].Collection.Add(pieSlice);

            pieSlice = ModelFactory.CreateItem(context, pieSliceId);
            pieSlice.Properties["Name"].SetValue("Item5");
            pieSlice.Properties["Value"].SetValue("5");
            collection.Properties["Items"].Collection.Add(pieSlice);

            item.Properties["ItemsSource"].SetValue(collection);
            item.Properties["BindingX"].SetValue("Name");

            item.Properties["Binding"].SetValue("Value");

            var typeId = new TypeIdentifier(GetC1ControlType("Series").FullName);
            var series = ModelFactory.CreateItem(context, typeId);
            series.Properties["SeriesName"].SetValue("Radar 1");
            // Clearing before the add leaves exactly one series on the item.
            item.Properties["Series"].Collection.Clear();
            item.Properties["Series"].Collection.Add(series);
            item.Properties["Width"].SetValue(300d);
            item.Properties["Height"].SetValue(300d);

            item.Name = "flexRadar";

            base.InitializeDefaults(item, context);
        }
    }
}
