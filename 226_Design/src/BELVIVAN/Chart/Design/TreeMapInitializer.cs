/*
 * Fills a newly placed tree map with sample data so it shows something at design time. It builds a
 * FlexPieSliceCollection model item holding five FlexPieSlice items named Group1 to Group5 and
 * assigns it as ItemsSource. It then points the name and value bindings at those slices, attaches
 * a DataLabel, fixes the size and hands off to the base initializer.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using System.Linq;

namespace BELVIVAN.Chart.Design
{
	/// <summary>
	/// Defines the design time behavior and attributes of a control object.
	/// </summary>
	/// <remarks>
	/// This class is used by the Visual Studio designer, but is not intended to be accessed directly from your code.
	/// </remarks>
	class TreeMapInitializer : BaseInitializer
	{
		// Called when the TreeMapInitilaizer is placed on the designer surface.
		public override void InitializeDefaults(Microsoft.VisualStudio.DesignTools.Extensibility.Model.ModelItem item, Microsoft.VisualStudio.DesignTools.Extensibility.EditingContext context)
		{
            // Type identifiers are built from the full names that GetC1ControlType returns for
            // each control name, and this slice identifier is reused for all five items.
            TypeIdentifier pieSliceType = new TypeIdentifier((GetC1ControlType("FlexPieSlice").FullName));

            ModelItem pieSlices = ModelFactory.CreateItem(context, new TypeIdentifier(GetC1ControlType("FlexPieSliceCollection").FullName));
            ModelItem pieslice0 = ModelFactory.CreateItem(context, pieSliceType);
            pieslice0.Properties["Name"].SetValue("Group1");
            // Values are set as strings. The five slices get 20, 15, 10, 10 and 5, so the first
            // group is the largest.
            pieslice0.Properties["Value"].SetValue("20");
            pieSlices.Properties["Items"].Collection.Add(pieslice0);

            ModelItem pieslice1 = ModelFactory.CreateItem(context, pieSliceType);
            pieslice1.Properties["Name"].SetValue("Group2");
            pieslice1.Properties["Value"].SetValue("15");
            pieSlices.Properties["Items"].Collection.Add(pieslice1);

            ModelItem pieslice2 = ModelFactory.CreateItem(context, pieSliceType);
            pieslice2.Properties["Name"].SetValue("Group3");
            pieslice2.Properties["Value"].SetValue("10");
            pieSlices.Properties["Items"].Collection.Add(pieslice2);

            ModelItem pieslice3 = ModelFactory.CreateItem(context, pieSliceType);
            pieslice3.Properties["Name"].SetValue("Group4");
            pieslice3.Properties["Value"].SetValue("10");
            pieSlices.Properties["Items"].Collection.Add(pieslice3);

            ModelItem pieslice4 = ModelFactory.CreateItem(context, pieSliceType);
            pieslice4.Properties["Name"].SetValue("Group5");
            pieslice4.Properties["Value"].SetValue("5");
            pieSlices.Properties["Items"].Collection.Add(pieslice4);
            // ItemsSource is assigned only after all five slices have been added to the
            // collection's Items.
            item.Properties["ItemsSource"].SetValue(pieSlices);

            // BindingName and Binding name the Name and Value properties that were just set on
            // each slice, so labels come from Name and sizes from Value.
            item.Properties["BindingName"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");
            ModelItem dataLabel = ModelFactory.CreateItem(context, new TypeIdentifier(GetC1ControlType("DataLabel").FullName));
            // The label content "{name}" is the literal placeholder text stored on the DataLabel.
            dataLabel.Properties["Content"].SetValue("{name}");
            item.Properties["DataLabel"].SetValue(dataLabel);

            // Width and Height are given as doubles, 100 by 100.
            item.Properties["Width"].SetValue(100d);
            item.Properties["Height"].SetValue(100d);

			// The base initializer runs last, after all these defaults are set.
			base.InitializeDefaults(item, context);
		}
	}
}
