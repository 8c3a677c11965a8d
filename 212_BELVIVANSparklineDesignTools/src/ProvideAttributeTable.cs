/*
 * Puts the sparkline control and a fixed list of its properties into the Appearance category of a
 * designer's property grid. When AttributeTableHook runs, it registers each entry through Builder.
 * Each call passes the control's full type name as a string, optionally a property name, and the
 * attributes to attach. Every registration attaches the same Appearance category attribute, so the
 * grid shows all the listed properties together in one group.
 */
using BELVIVAN.Core.DesignTools;
using System;

namespace BELVIVAN.Sparkline.DesignTools
{
    /// <summary>
    /// Use the design-time attribute API to change the grouping of properties for C1Sparkline.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Called when to specify attributes for properties.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // CategoryAttribute.Appearance comes from System.ComponentModel. Holding it in one
            // local means changing the category here moves every entry below at once.
            var appearanceAttr = System.ComponentModel.CategoryAttribute.Appearance;
            // This overload has no member name, so the category is attached to the control type
            // itself rather than to a property.
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", new Attribute[] { appearanceAttr });

            // Type and property names are plain strings, so the compiler does not check them
            // against the control. Renaming a property on the control means updating the matching
            // string here.
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "ShowFirst", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "ShowHigh", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "ShowLast", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "ShowLow", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "ShowMarkers", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "ShowNegative", new Attribute[] { appearanceAttr });

            // Each property needs its own call, and this method gives the category only to the
            // properties it names.
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "DisplayEmptyCellsAs", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "DisplayHidden", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "DisplayXAxis", new Attribute[] { appearanceAttr });

            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "NegativeColor", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "LowMarkerColor", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "HighMarkerColor", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "SeriesColor", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "MarkersColor", new Attribute[] { appearanceAttr });

            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "MaxAxisType", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "MinAxisType", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "LineWeight", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "ManualMin", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "ManualMax", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "FirstMarkerColor", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "LastMarkerColor", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "AxisColor", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "SparklineType", new Attribute[] { appearanceAttr });

            // Data and DateAxisData hold the plotted values rather than visual settings, yet they
            // also get the Appearance category, so they appear in that same group.
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "Data", new Attribute[] { appearanceAttr });
            Builder.AddCustomAttributes("BELVIVAN.Sparkline.C1Sparkline", "DateAxisData", new Attribute[] { appearanceAttr });
        }
    }
}
