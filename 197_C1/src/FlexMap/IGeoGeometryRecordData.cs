/*
 * Gives a geometry record's values by field name, plus its field list.
 */
namespace C1.FlexMap
{
    public interface IGeoGeometryRecordData
    {
        object this[string name] { get; }
        System.Collections.Generic.IList<IGeoGeometryRecordField> Fields { get; }
    }
}
