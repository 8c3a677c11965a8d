using System.Collections.Generic;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents geovector format geometry shape and additional data.
    /// </summary>
    public class GeoGeometryRecord
    {
        /// <summary>
        /// Creates an instance of <see cref="GeoGeometryRecord"/> with specified geometry shape and data records.
        /// </summary>
        /// <param name="geometry">The geovector geometry shape.</param>
        /// <param name="data">The data records to be assigned to this instance.</param>
        public GeoGeometryRecord(GeoGeometry geometry, IGeoGeometryRecordData data)
        {
            Geometry = geometry;
            Data = data;
        }

        /// <summary>
        /// Returns the geovector geometry shape of this instance.
        /// </summary>
        public GeoGeometry Geometry { get; set; }

        /// <summary>
        /// Returns the additional data records of this instance.
        /// </summary>
        public IGeoGeometryRecordData Data { get; set; }
    }

    class GeoGeometryRecordField : IGeoGeometryRecordField
    {
        public GeoGeometryRecordField(string name, GeoGeometryRecordFieldType type)
        {
            Name = name;
            Type = type;
        }
        public string Name { get; private set; }
        public GeoGeometryRecordFieldType Type { get; private set; }

    }

    /// <summary>
    /// Attribute values for one shape, keyed by field name ignoring case.
    /// </summary>
    class GeoGeometryRecordData : IGeoGeometryRecordData
    {
        readonly IDictionary<string, object> _attrs;
        IList<IGeoGeometryRecordField> _fields;

        public GeoGeometryRecordData()
        {
            _attrs = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
            _fields = new List<IGeoGeometryRecordField>();
        }

        public IList<IGeoGeometryRecordField> Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }

        public object this[string name]
        {
            // A missing name returns null instead of throwing, the same as a stored null.
            get { return _attrs.ContainsKey(name) ? _attrs[name] : null; }
            // Setting an existing name replaces its value; adding a value does not add to Fields,
            // so the two can differ.
            internal set { _attrs[name] = value; }
        }
    }
}
