/*
 * Registers the design-time metadata for the chart types. It attaches C1Chart3DInitializer as a
 * feature of the chart control and puts Array2DConverter on GridDataSeries.ZData so the grid can
 * be edited as text. It also marks the three axis properties for content serialization.
 */
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

namespace BELVIVAN.Chart3D.Design
{
    public partial class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main("C1Chart3D");
            NoBrowsable("Chart3DView");
            Main("C1Chart3DLegend");

            // add the Initializer attribute to the C1Chart3D control...
            AddCustomAttributes(
                "C1Chart3D",
                new FeatureAttribute(typeof(C1Chart3DInitializer)));

            // add a custom TypeConverter on the GridDataSeries.ZData property
            AddCustomAttributes(
                "GridDataSeries",
                "ZData",
                new TypeConverterAttribute(typeof(Array2DConverter)));

            // Content visibility makes the designer serialize the axis object's own properties
            // rather than the property itself, so axis settings made at design time are kept.
            AddCustomAttributes(
                "C1Chart3D",
                "AxisX",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content));

            AddCustomAttributes(
                "C1Chart3D",
                "AxisY",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content));

            AddCustomAttributes(
                "C1Chart3D",
                "AxisZ",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content));
        }
    }
}

internal enum HostType
{
    Expression,
    VisualStudio
}
