/*
 * Reports over an IList of objects by reflection. The public readable properties of the first
 * item's runtime type become fields, and each field reads its property from the item at the
 * handler's current position. BuildDataTable uses the same property set to copy the list into a
 * new DataTable. Navigation and Position come from ListBasedDataHandler.
 */
using System;
using System.Collections.Generic;
using C1.Win.FlexReport;
using System.Collections;
using System.Reflection;
using System.Data;

namespace C1.Win.FlexReport
{
    // list data handler. Uses .NET reflection to get values from list's items.
    class ListDataHandler : ListBasedDataHandler
    {
        IList _list;
        /// <summary>
        /// Properties found on the first item; null when the list is empty, the first item is null
        /// or the type has no usable properties.
        /// </summary>
        PropertyInfo[] _properties;

        #region DataField implementation
        private class DataField : ListBasedDataHandler.DataField
        {
            public PropertyInfo PropertyInfo;

            public DataField(ListDataHandler dataHandler, int index)
                :
                base(dataHandler)
            {
                PropertyInfo = dataHandler._properties[index];
            }

            public new ListDataHandler DataHandler
            {
                get
                {
                    return (ListDataHandler)base.DataHandler;
                }
            }

            // Name of the field
            public override string Name
            {
                get
                {
                    return PropertyInfo.Name;
                }
            }

            // Type of the field
            public override Type Type
            {
                get
                {
                    return PropertyInfo.PropertyType;
                }
            }

            // Value of the field
            public override object Value
            {
                get
                {
                    // Positions outside the list return null.
                    if (DataHandler.Position < 0 ||
                        DataHandler.Position >= DataHandler.Count)
                        return null;

                    object row = DataHandler._list[DataHandler.Position];
                    // A null item yields null for every field instead of a reflection call on
                    // null.
                    if (row == null)
                        return null;

                    // Reads through the PropertyInfo taken from the first item's type, so later
                    // items are read with that type's members.
                    return PropertyInfo.GetValue(row, null);
                }
            }
        }
        #endregion

        #region Constructor section
        /////////////////////////////////////////////////////////////////////////
        //
        //  Constructor section
        //
        public ListDataHandler(DataSource dataSource, IList list)
            :
            base(dataSource)
        {
            _list = list;
            _properties = GetProperties(list);

            // With no usable properties the handler gets an empty field collection and no
            // per-property fields.
            if (_properties == null || _properties.Length == 0)
            {
                m_Fields = new DataFieldCollection( new DataField[0]);
                return;
            }

            // create fields
            List<FlexReport.DataField> dataFields = new List<FlexReport.DataField>();
            for (int i = 0; i < _properties.Length; i++)
            {
                dataFields.Add(new DataField(this, i));
            }
            m_Fields = new DataFieldCollection(dataFields);
        }

        internal static PropertyInfo[] GetProperties(IList list)
        {
            // Only the first item is inspected; an empty list or a null first item gives null.
            if (list.Count <= 0 || C1.Win.Document.Utils.IsNull(list[0]))
            {
                return null;
            }

            // Only public instance properties are taken, so static and nonpublic properties never
            // become fields.
            PropertyInfo[] info = list[0].GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            if (info == null || info.Length == 0)
            {
                return null;
            }

            List<PropertyInfo> propInfo = new List<PropertyInfo>();
            foreach (PropertyInfo pi in info)
            {
                // Write-only properties and indexers are skipped because they cannot supply values.
                if (pi.CanRead && pi.GetIndexParameters().Length == 0)
                {
                    propInfo.Add(pi);
                }
            }
            // Returns null rather than an empty array when nothing is readable; both callers check
            // for null and for zero length.
            if (propInfo.Count > 0)
            {
                return propInfo.ToArray();
            }
            return null;
        }

        public static DataTable BuildDataTable(IList list)
        {
            PropertyInfo[] info = GetProperties(list);
            // No usable properties means no table is built.
            if ((info == null) || (info.Length == 0))
            {
                return null;
            }

            DataTable dataTable = new DataTable();
            dataTable.BeginLoadData();
            int propertyCount = info.Length;

            for (int i = 0; i < propertyCount; i++)
            {
                PropertyInfo pi = info[i];
                // DataColumn does not accept Nullable<T> as its data type, so the column uses the
                // underlying type T.
                if (pi.PropertyType.IsGenericType && (pi.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>)))
                {
                    dataTable.Columns.Add(pi.Name, pi.PropertyType.GetGenericArguments()[0]);
                }
                else
                {
                    dataTable.Columns.Add(pi.Name, pi.PropertyType);
                }
            }

            // One buffer of property values, refilled for each item before it is added as a row.
            object[] objArray = new object[propertyCount];

            foreach (object obj in list)
            {
                // Null items are skipped, so the table can have fewer rows than the list has
                // items.
                if (obj != null)
                {
                    for (int i = 0; i < propertyCount; i++)
                    {
                        objArray[i] = info[i].GetValue(obj, null);
                    }
                    dataTable.Rows.Add(objArray);
                }
            }

            dataTable.EndLoadData();
            return dataTable;
        }
        #endregion

        #region Public interface
        /////////////////////////////////////////////////////////////////////////
        //
        //  Public interface
        //

        public IList List
        {
            get
            {
                return _list;
            }
        }

        public override int Count
        {
            get
            {
                // Read live from the list, so Count follows items added or removed after
                // construction.
                return _list.Count;
            }
        }
        #endregion
    }
}
