/*
 * When a chart control is created in the designer, fills it with a sample surface series and gives
 * it a default size of 200 by 150. The sample Z data is a string that uses the same comma-per-row,
 * space-per-value layout that Array2DConverter reads.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.Chart3D.Design
{
    internal class C1Chart3DInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            // init a 3D surface plot with sample data
            var surface = ModelFactory.CreateItem(item.Context, new TypeIdentifier("BELVIVAN.C1Chart3D.GridDataSeries"));
            // There are eight comma-separated rows, each with eight space-separated values.
            surface.Properties["ZDataString"].SetValue("0 6 10 12 12 10 6 0,-6 0 4 6 6 4 0 -6,-10 -4 0 2 2 0 -4 -10,-12 -6 -2 0 0 -2 -6 -12,-12 -6 -2 0 0 -2 -6 -12,-10 -4 0 2 2 0 -4 -10,-6 0 4 6 6 4 0 -6,0 6 10 12 12 10 6 0");
            item.Properties["Children"].Collection.Add(surface);

            // set some reasonable defaults
            item.Properties["Width"].SetValue(200d);
            item.Properties["Height"].SetValue(150d);
        }
    }
}
