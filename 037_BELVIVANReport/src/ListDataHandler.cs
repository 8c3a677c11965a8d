/*
 * Exposes an IList of objects as report data by reflecting over the public properties of its first
 * element. The constructor builds one field per readable, non-indexed property, and each field
 * reads its property from the element at the handler's Position. GetProperties also drives
 * BuildDataTable and the data-link schema code, so all three derive the same columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using BELVIVAN.Document;
using System.Data;

namespace BELVIVAN.Report
{
    internal class ListDataHandler : ListBasedDataHandler
    {
        private System.Collections.IList _list;
        private System.Reflection.PropertyInfo[] _properties;

        public ListDataHandler(DataSource dataSource, IList list)
            : base(dataSource)
        {
            _list = list;
            _properties = GetProperties(list);
            // An empty list, a null first element or no readable properties gives an empty field
            // collection rather than an error.
            if (_properties == null || _properties.Length == 0)
            {
                m_Fields = new DataFieldCollection(new DataField[0]);
                return;
            }

            List<BELVIVAN.Report.DataField> fields = new List<BELVIVAN.Report.DataField>();
            for (int i = 0; i < _properties.Length; i++)
            {
                // The field's index is its position in _properties.
                fields.Add(new DataField(this, i));
            }
            m_Fields = new DataFieldCollection(fields);
        }

        internal static PropertyInfo[] GetProperties(IList list)
        {
            // Only the first element is inspected; every other element is later read through these
            // same PropertyInfo objects.
            if (list.Count <= 0 || Utils.IsNull(list[0]))
                return null;

            PropertyInfo[] allProperties = list[0].GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            if (allProperties == null || allProperties.Length == 0)
                return null;

            List<PropertyInfo> properties = new List<PropertyInfo>();
            foreach (PropertyInfo property in allProperties)
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                    properties.Add(property);

            if (properties.Count > 0)
                return properties.ToArray();

            return null;
        }

        public static DataTable BuildDataTable(IList list)
        {
            PropertyInfo[] properties = GetProperties(list);
            if (properties == null || properties.Length == 0)
                return null;

            DataTable tbl = new DataTable();
            // BeginLoadData suspends notifications, index maintenance and constraints until
            // EndLoadData.
            tbl.BeginLoadData();

            int n = properties.Length;
            for (int i = 0; i < n; ++i)
            {
                PropertyInfo property = properties[i];
                // DataColumn does not accept Nullable<T>, so the column gets the underlying type,
                // e.g. int? becomes an int column.
                if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    tbl.Columns.Add(property.Name, property.PropertyType.GetGenericArguments()[0]);
                else tbl.Columns.Add(property.Name, property.PropertyType);
            }

            // One array is refilled for every item, with values in the same order as the columns.
            object[] values = new object[n];
            foreach (object item in list)
            {
                // Null items are skipped, so the table can have fewer rows than list.Count.
                if (item != null)
                {
                    for (int i = 0; i < n; ++i)
                        values[i] = properties[i].GetValue(item, null);
                    tbl.Rows.Add(values);
                }
            }
            tbl.EndLoadData();
            return tbl;
        }

        public System.Collections.IList List
        {
            get { return _list; }
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        private class DataField : ListBasedDataHandler.DataField
        {
            public PropertyInfo PropertyInfo;
            public DataField(ListDataHandler dataHandler, int index)
                : base(dataHandler)
            {
                PropertyInfo = dataHandler._properties[index];
            }

            public ListDataHandler DataHandler { get { return (ListDataHandler)base.DataHandler; } }
            public override string Name { get { return PropertyInfo.Name; } }
            public override Type Type { get { return PropertyInfo.PropertyType; } }
            public override object Value
            {
                get
                {
                    // A Position before the first or after the last element yields null, as does a
                    // null element.
                    if (DataHandler.Position < 0 || DataHandler.Position >= DataHandler.Count)
                        return null;

                    object item = DataHandler._list[DataHandler.Position];
                    if (item == null)
                        return null;

                    return PropertyInfo.GetValue(item, null);
                }
            }
        }
    }
}
