/*
 * Copies the field's stored radar and polar settings onto the first chart group of the wrapped
 * chart, using dynamic binding so chart members are resolved at run time.
 */
using C1.CustomFields.Utility.Contracts;
using C1.Util.Licensing;
using C1.CustomFields.Utility;
using System.Windows;
using System.Security;
using System.Windows.Controls;
using C1.C1Report.CustomFields;
using System.Xml.Serialization;
using System.ComponentModel.Design;

namespace C1.C1Report.CustomFields
{
    /// <summary>
    /// Represents a native C1Chart documents renderable into report field.
    /// </summary>
    public partial class Chart : Field
    {
        private void ApplyRadarOptions()
        {
            // Only Group0 receives the settings; member names here are checked when the line runs,
            // not at compile time.
            dynamic ch = ((dynamic)_chart).ChartGroups.Group0;
            dynamic radar = ch.Radar;
            radar.Degrees = _radar.Degrees;
            radar.Start = _radar.Start;
            radar.FlatGridLines = _radar.FlatGridLines;
            radar.Filled = _radar.Filled;
        }

        private void ApplyPolarOptions()
        {
            dynamic ch = ((dynamic)_chart).ChartGroups.Group0;
            dynamic polar = ch.Polar;
            // Polar takes Degrees, Start and PiRatioAnnotations, but not the radar-only
            // FlatGridLines and Filled.
            polar.Degrees = _polar.Degrees;
            polar.Start = _polar.Start;
            polar.PiRatioAnnotations = _polar.PiRatioAnnotations;
        }
    }
}
