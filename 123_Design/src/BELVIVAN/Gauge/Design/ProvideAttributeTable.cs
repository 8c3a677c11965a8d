/*
 * Builds design-time metadata for the gauge controls. It overrides the base class's hook and
 * passes type and property names, as strings, with System.ComponentModel attributes to the
 * inherited AddCustomAttributes, NoBrowsable and Main helpers. Shared C1Gauge and C1GaugeDecorator
 * properties come first, then label, mark and range properties, then each concrete gauge.
 * Properties get a Category for grouping in the property panel, and some also get EditorBrowsable
 * Advanced. The HostType check near the end adds Browsable.No only in Visual Studio to properties
 * already marked Advanced, so that block must stay after them.
 */
using BELVIVAN.Gauge.Design;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.ComponentModel;

namespace BELVIVAN.Gauge.Design
{
    /// <summary>
    /// Derives from ProvideAttributeTableBase and supplies only the hook override, with no fields
    /// or state of its own.
    /// </summary>
    public class ProvideAttributeTable:ProvideAttributeTableBase
    {
        /// <summary>
        /// Each call gives a type name and usually a property name as strings. A renamed control or
        /// property therefore still compiles and has to be updated here by hand.
        /// </summary>
        protected override void AttributeTableHook()
        {
            //hide common type here.
            NoBrowsable("C1Ellipse", null);
            NoBrowsable("C1KnobPointer", null);
            NoBrowsable("C1KnobPointerCap", null);
            NoBrowsable("C1LinearGaugePointer", null);
            NoBrowsable("C1RadialGaugePointer", null);
            NoBrowsable("C1RadialGaugePointerCap", null);
            //Gauge
            AddCustomAttributes("C1Gauge", "Cover", BrowsableAttribute.No);
            AddCustomAttributes("C1Gauge", "Face", BrowsableAttribute.No);
            AddCustomAttributes("C1Gauge", "Percentage", BrowsableAttribute.No);

            //View
            AddCustomAttributes("C1Gauge", "AutoDetectMarkTemplates", new CategoryAttribute("View"));
            AddCustomAttributes("C1Gauge", "CoverVisibility", new CategoryAttribute("View"));
            // NewItemTypesAttribute names the item types offered when adding to the Decorators
            // collection. These are full names, unlike the short first arguments, and each of the
            // three types gets its own categories further down.
            AddCustomAttributes("C1Gauge", "Decorators", new CategoryAttribute("View"), new NewItemTypesAttribute(new string[] { "BELVIVAN.Gauge.C1GaugeLabel", "BELVIVAN.Gauge.C1GaugeMark", "BELVIVAN.Gauge.C1GaugeRange" }));
            AddCustomAttributes("C1Gauge", "DecoratorsVisibility", new CategoryAttribute("View"));
            AddCustomAttributes("C1Gauge", "FaceVisibility", new CategoryAttribute("View"));
            AddCustomAttributes("C1Gauge", "IsLogarithmic", new CategoryAttribute("View"));
            AddCustomAttributes("C1Gauge", "LogarithmicBase", new CategoryAttribute("View"));
            AddCustomAttributes("C1Gauge", "PointerLength", new CategoryAttribute("View"));
            AddCustomAttributes("C1Gauge", "PointerOffset", new CategoryAttribute("View"));
            AddCustomAttributes("C1Gauge", "PointerStrokeThickness", new CategoryAttribute("View"));
            AddCustomAttributes("C1Gauge", "PointerVisibility", new CategoryAttribute("View"));
            AddCustomAttributes("C1Gauge", "PointerWidth", new CategoryAttribute("View"));

            //advanced
            AddCustomAttributes("C1Gauge", "CoverTemplate", new CategoryAttribute("View"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes("C1Gauge", "DefaultBigMarkTemplate", new CategoryAttribute("View"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes("C1Gauge", "DefaultMiddleMarkTemplate", new CategoryAttribute("View"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes("C1Gauge", "DefaultSmallMarkTemplate", new CategoryAttribute("View"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes("C1Gauge", "FaceTemplate", new CategoryAttribute("View"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes("C1Gauge", "PointerStyle", new CategoryAttribute("View"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            // DefaultTextStyle goes in the Text category, although its neighbours in this group
            // use View.
            AddCustomAttributes("C1Gauge", "DefaultTextStyle", new CategoryAttribute("Text"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            //Data
            AddCustomAttributes("C1Gauge", "Maximum", new CategoryAttribute("Data"));
            AddCustomAttributes("C1Gauge", "Minimum", new CategoryAttribute("Data"));
            AddCustomAttributes("C1Gauge", "Value", new CategoryAttribute("Data"));
            //Brushes
            AddCustomAttributes("C1Gauge", "PointerFill", new CategoryAttribute("Brushes"));
            AddCustomAttributes("C1Gauge", "PointerStroke", new CategoryAttribute("Brushes"));

            //GaugeDecorator
            //Layout
            AddCustomAttributes("C1GaugeDecorator", "From", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeDecorator", "Location", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeDecorator", "To", new CategoryAttribute("Layout"));
            //Appearance
            AddCustomAttributes("C1GaugeDecorator", "Opacity", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1GaugeDecorator", "Visibility", new CategoryAttribute("Appearance"));
            //Brushes
            AddCustomAttributes("C1GaugeDecorator", "OpacityMask", new CategoryAttribute("Brushes"));

            //GaugeLabel
            //Layout
            AddCustomAttributes("C1GaugeLabel", "Alignment", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeLabel", "AlignmentOffset", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeLabel", "Interval", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeLabel", "IsRotated", new CategoryAttribute("Layout"));
            //Text
            AddCustomAttributes("C1GaugeLabel", "FontFamily", new CategoryAttribute("Text"));
            AddCustomAttributes("C1GaugeLabel", "FontSize", new CategoryAttribute("Text"));
            AddCustomAttributes("C1GaugeLabel", "Format", new CategoryAttribute("Text"));
            //advanced
            AddCustomAttributes("C1GaugeLabel", "FontStretch", new CategoryAttribute("Text"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes("C1GaugeLabel", "FontStyle", new CategoryAttribute("Text"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes("C1GaugeLabel", "FontWeight", new CategoryAttribute("Text"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes("C1GaugeLabel", "TextStyle", new CategoryAttribute("Text"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            //Brushes
            AddCustomAttributes("C1GaugeLabel", "Foreground", new CategoryAttribute("Brushes"));

            //GaugeMark
            //Layout
            AddCustomAttributes("C1GaugeMark", "Alignment", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeMark", "AlignmentOffset", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeMark", "Interval", new CategoryAttribute("Layout"));
            //advanced
            AddCustomAttributes("C1GaugeMark", "Template", new CategoryAttribute("Layout"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));

            //GaugeRange
            //Layout
            AddCustomAttributes("C1GaugeRange", "EndLocation", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeRange", "EndWidth", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeRange", "StartLocation", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeRange", "StartWidth", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeRange", "StrokeThickness", new CategoryAttribute("Layout"));
            AddCustomAttributes("C1GaugeRange", "Width", new CategoryAttribute("Layout"));
            //Brushes
            AddCustomAttributes("C1GaugeRange", "Fill", new CategoryAttribute("Brushes"));
            AddCustomAttributes("C1GaugeRange", "Stroke", new CategoryAttribute("Brushes"));
            //Data
            AddCustomAttributes("C1GaugeRange", "ValueBinding", new CategoryAttribute("Data"));

            //RadialGauge
            Main("C1RadialGauge", null);
            // This two-argument overload attaches the DescriptionAttribute to the type itself
            // rather than to one of its properties.
            AddCustomAttributes("C1RadialGauge", new DescriptionAttribute("Shows a value in a circular axis."));
            //View
            AddCustomAttributes("C1RadialGauge", "OffAngle", new CategoryAttribute("View"));
            AddCustomAttributes("C1RadialGauge", "PointerCapSize", new CategoryAttribute("View"));
            AddCustomAttributes("C1RadialGauge", "PointerCapStrokeThickness", new CategoryAttribute("View"));
            AddCustomAttributes("C1RadialGauge", "PointerOrigin", new CategoryAttribute("View"));
            AddCustomAttributes("C1RadialGauge", "Radius", new CategoryAttribute("View"));
            AddCustomAttributes("C1RadialGauge", "StartAngle", new CategoryAttribute("View"));
            AddCustomAttributes("C1RadialGauge", "SweepAngle", new CategoryAttribute("View"));

            //advanced
            AddCustomAttributes("C1RadialGauge", "PointerCapStyle", new CategoryAttribute("View"), new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            //Brushes
            AddCustomAttributes("C1RadialGauge", "PointerCapFill", new CategoryAttribute("Brushes"));
            AddCustomAttributes("C1RadialGauge", "PointerCapStroke", new CategoryAttribute("Brushes"));

            //LinearGauge
            Main("C1LinearGauge", null);
            AddCustomAttributes("C1LinearGauge", new DescriptionAttribute("Shows a value in a horizontal or vertical axis."));
            //View
            AddCustomAttributes("C1LinearGauge", "OffLocation", new CategoryAttribute("View"));
            AddCustomAttributes("C1LinearGauge", "XAxisLength", new CategoryAttribute("View"));
            AddCustomAttributes("C1LinearGauge", "XAxisLocation", new CategoryAttribute("View"));
            AddCustomAttributes("C1LinearGauge", "YAxisLocation", new CategoryAttribute("View"));
            //Layout
            AddCustomAttributes("C1LinearGauge", "Orientation", new CategoryAttribute("Layout"));

            //Knob
            Main("C1Knob", null);
            AddCustomAttributes("C1Knob", new DescriptionAttribute("Represents a variation of C1RadialGauge that allows to interactively change a value."));
            //Behavior
            AddCustomAttributes("C1Knob", "InteractionMode", new CategoryAttribute("Behavior"));

            //RegionKnob
            Main("C1RegionKnob", null);

            //rulerGauge
            Main("C1RulerGauge", null);

            //Volumegauge
            Main("C1VolumeGauge", null);

            //hide advanced for VS.
            if (HostType == global::HostType.VisualStudio)
            {
                AddCustomAttributes("C1Gauge", "CoverTemplate", BrowsableAttribute.No);
                AddCustomAttributes("C1Gauge", "DefaultBigMarkTemplate", BrowsableAttribute.No);
                AddCustomAttributes("C1Gauge", "DefaultMiddleMarkTemplate", BrowsableAttribute.No);
                AddCustomAttributes("C1Gauge", "DefaultSmallMarkTemplate", BrowsableAttribute.No);
                AddCustomAttributes("C1Gauge", "DefaultTextStyle", BrowsableAttribute.No);
                AddCustomAttributes("C1Gauge", "FaceTemplate", BrowsableAttribute.No);
                AddCustomAttributes("C1Gauge", "PointerStyle", BrowsableAttribute.No);
                AddCustomAttributes("C1GaugeLabel", "TextStyle", BrowsableAttribute.No);
                AddCustomAttributes("C1GaugeMark", "Template", BrowsableAttribute.No);
                AddCustomAttributes("C1RadialGauge", "PointerCapStyle", BrowsableAttribute.No);
            }

            //Speedometer
            Main("C1SpeedometerGauge", null);
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapFill", BrowsableAttribute.No);
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapSize", BrowsableAttribute.No);
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapStroke", BrowsableAttribute.No);
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapStrokeThickness", BrowsableAttribute.No);
            AddCustomAttributes("C1SpeedometerGauge", "PointerCapStyle", BrowsableAttribute.No);
        }
    }
}
