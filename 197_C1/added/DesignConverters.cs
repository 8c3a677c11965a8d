// Property-grid type converters the map's classes name (namespace C1.Win.Map.Design); no part holds them.
// Each shows its object's properties in the grid; AutoDoubleConverter shows an unset (NaN) limit as "Auto".
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.Map.Design
{
    internal class MapUnitConverter : ExpandableObjectConverter { }
    internal class ProjectionConverter : ExpandableObjectConverter { }
    internal class LODConverter : ExpandableObjectConverter { }
    internal class CoordinateSystemConverter : ExpandableObjectConverter { }
    internal class PointConverter : ExpandableObjectConverter { }
    internal class PointFConverter : ExpandableObjectConverter { }
    internal class CustomShapeConverter : ExpandableObjectConverter { }
    internal class TileSourceConverter : ExpandableObjectConverter { }
    internal class GeometryDataConverter : ExpandableObjectConverter { }

    internal class AutoDoubleConverter : DoubleConverter
    {
        private const string Auto = "Auto";

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var s = value as string;
            if (s != null && (s.Trim().Length == 0 || string.Equals(s.Trim(), Auto, StringComparison.OrdinalIgnoreCase)))
                return double.NaN;
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double && double.IsNaN((double)value))
                return Auto;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
