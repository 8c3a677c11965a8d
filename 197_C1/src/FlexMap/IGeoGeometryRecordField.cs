/*
 * Describes one record field by its name and GeoGeometryRecordFieldType.
 */
using System;

namespace C1.FlexMap
{
    public interface IGeoGeometryRecordField
    {
        string Name { get; }
        GeoGeometryRecordFieldType Type { get; }
    }
}
