/*
 * Registers design-time metadata for the C1Sparkline type: the override first passes the type name
 * to Main, then places a fixed list of its properties under the Appearance category through
 * repeated AddCustomAttributes calls.
 */
using System.ComponentModel;

namespace BELVIVAN.Sparkline.Design
{
    /// <summary>A mapping between one type/property and the metadata attribute that should be applied to it at design time.</summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>A mapping between one type/property and the metadata attribute that should be applied to it at design time.</summary>
        protected override void AttributeTableHook()
        {
            // Main runs before any property entry is added, so whatever it sets up for C1Sparkline
            // exists when the entries below are registered.
            Main("C1Sparkline");

            // One category instance is shared by all twenty-five entries below, so changing it
            // here moves every listed property together.
            CategoryAttribute category = CategoryAttribute.Appearance;

			// Type and property are named by strings that must match the C1Sparkline members
			// exactly; the compiler does not check them.
			AddCustomAttributes("C1Sparkline", "ShowFirst", category);
			AddCustomAttributes("C1Sparkline", "ShowHigh", category);
			AddCustomAttributes("C1Sparkline", "ShowLast", category);
			AddCustomAttributes("C1Sparkline", "ShowLow", category);
			AddCustomAttributes("C1Sparkline", "ShowMarkers", category);
			AddCustomAttributes("C1Sparkline", "ShowNegative", category);
			AddCustomAttributes("C1Sparkline", "DisplayEmptyCellsAs", category);
			AddCustomAttributes("C1Sparkline", "DisplayHidden", category);
			AddCustomAttributes("C1Sparkline", "DisplayXAxis", category);
			AddCustomAttributes("C1Sparkline", "NegativeColor", category);
			AddCustomAttributes("C1Sparkline", "LowMarkerColor", category);
			AddCustomAttributes("C1Sparkline", "HighMarkerColor", category);
			AddCustomAttributes("C1Sparkline", "SeriesColor", category);
			AddCustomAttributes("C1Sparkline", "MarkersColor", category);
			AddCustomAttributes("C1Sparkline", "MaxAxisType", category);
			AddCustomAttributes("C1Sparkline", "MinAxisType", category);
			AddCustomAttributes("C1Sparkline", "LineWeight", category);
			AddCustomAttributes("C1Sparkline", "ManualMin", category);
			AddCustomAttributes("C1Sparkline", "ManualMax", category);
			AddCustomAttributes("C1Sparkline", "FirstMarkerColor", category);
			AddCustomAttributes("C1Sparkline", "LastMarkerColor", category);
			AddCustomAttributes("C1Sparkline", "AxisColor", category);
			AddCustomAttributes("C1Sparkline", "SparklineType", category);
			// The data inputs are placed under Appearance too.
			AddCustomAttributes("C1Sparkline", "Data", category);
			AddCustomAttributes("C1Sparkline", "DateAxisData", category);
        }
    }
}
