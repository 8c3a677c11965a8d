namespace BELVIVAN.Chart.DesignTools
{
    using Microsoft.VisualStudio.DesignTools.Extensibility;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

    /// <summary>
    /// Design-time initializer for a newly dropped tree map. It gives the control five sample
    /// groups, bindings and a fixed size. Unlike the radar initializer, it does not set a name or
    /// any series.
    /// </summary>
    class TreeMapInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            // Reuses the pie slice type as sample data. "BindingName" below labels each tile from
            // "Name", and "Binding" sizes it from "Value".
            TypeIdentifier modelType = new TypeIdentifier("BELVIVAN.Chart.FlexPieSlice");
            ModelItem flexpie = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Chart.FlexPieSliceCollection"));
            ModelItem pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Group1");
            // Tile area follows the value, so 20 gets four times the space of 5.
            pieItem.Properties["Value"].SetValue("20");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Group2");
            pieItem.Properties["Value"].SetValue("15");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Group3");
            pieItem.Properties["Value"].SetValue("10");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Group4");
            pieItem.Properties["Value"].SetValue("10");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            pieItem = ModelFactory.CreateItem(context, modelType);
            pieItem.Properties["Name"].SetValue("Group5");
            pieItem.Properties["Value"].SetValue("5");
            flexpie.Properties["Items"].Collection.Add(pieItem);

            // The two binding paths must match the slice property names set above. Otherwise the
            // map draws no tiles.
            item.Properties["ItemsSource"].SetValue(flexpie);
            item.Properties["BindingName"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");

            //
            // The default size of many C1 controls is not sufficient for a default look, so
            // we want to set a good-looking default size for controls on the design surface.
            //
            item.Properties["Width"].SetValue(300.0);
            // Width and height are doubles in device-independent units, giving a 300 by 300
            // square.
            item.Properties["Height"].SetValue(300.0);

            //
            // Once the defaults are initialized, we run the base class initialization routine
            // that will allow you to initialize from existing Default attributes on your control's
            // public properties.
            //
            base.InitializeDefaults(item, context);
        }
    }
}
