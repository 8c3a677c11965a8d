namespace BELVIVAN.Chart.DesignTools
{
    using Microsoft.VisualStudio.DesignTools.Extensibility;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

    /// <summary>
    /// Design-time initializer that gives a newly dropped radar chart six sample points, X and Y
    /// bindings, one series, a fixed size and a name, so it renders something on the design surface
    /// at once.
    /// </summary>
    class FlexRadarInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            // The sample points reuse the pie slice type and its collection. This only works
            // because the bindings below name its "Name" and "Value" properties.
            TypeIdentifier modelType = new TypeIdentifier("BELVIVAN.Chart.FlexPieSlice");
            ModelItem flexpie = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Chart.FlexPieSliceCollection"));
            ModelItem pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Item0");
            // Values are set as strings, so the chart has to convert them when it plots. Keep the
            // six points distinct so the radar shows a visible shape.
            pieItem.Properties["Value"].SetValue("0");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Item1");
            pieItem.Properties["Value"].SetValue("10");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Item2");
            pieItem.Properties["Value"].SetValue("20");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Item3");
            pieItem.Properties["Value"].SetValue("15");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Item4");
            pieItem.Properties["Value"].SetValue("10");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Item5");
            pieItem.Properties["Value"].SetValue("5");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            // "BindingX" and "Binding" must match the property names set on each slice above.
            // Renaming either side leaves the chart with no data.
            item.Properties["ItemsSource"].SetValue(flexpie);
            item.Properties["BindingX"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");

            ModelItem series = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Chart.Series"));
            series.Properties["SeriesName"].SetValue("Radar 1");
            // The collection is cleared before adding, so the control always ends up with exactly
            // one series, whatever it held by default.
            item.Properties["Series"].Collection.Clear();
            item.Properties["Series"].Collection.Add(series);

            //
            // The default size of many C1 controls is not sufficient for a default look, so
            // we want to set a good-looking default size for controls on the design surface.
            //
            item.Properties["Width"].SetValue(300.0);
            // Size is set in device-independent units as doubles. Passing an int here could fail
            // the property's type check.
            item.Properties["Height"].SetValue(300.0);

            //
            // We set a good-looking initial name for the instance.
            //
            item.Name = "flexRadar";

            //
            // Once the defaults are initialized, we run the base class initialization routine
            // that will allow you to initialize from existing Default attributes on your control's
            // public properties.
            //
            base.InitializeDefaults(item, context);
        }
    }
}
