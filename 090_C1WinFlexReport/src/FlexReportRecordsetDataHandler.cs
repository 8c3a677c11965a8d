/*
 * Adapts an IC1FlexReportRecordset to the report's data handler, forwarding each navigation,
 * bookmark and count call to the recordset unchanged. Field names and types are read once at
 * construction. Each field keeps its column index and fetches its value from the recordset's
 * current record on demand.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.FlexReport
{
    // data handler for all data sources which provide recordsets
    class FlexReportRecordsetDataHandler : DataSourceBasedDataHandler
    {
        IC1FlexReportRecordset _recordset;
        /// <summary>
        /// Read once in the constructor; the field count is the length of this array.
        /// </summary>
        string[] _fieldNames;
        /// <summary>
        /// Read once in the constructor and indexed with the same numbers as _fieldNames.
        /// </summary>
        Type[] _fieldTypes;

        #region DataField implementation
        private class DataField : FlexReport.DataField
        {
            public FlexReportRecordsetDataHandler DataHandler;
            public int Index;

            public DataField(FlexReportRecordsetDataHandler dataHandler, int index)
            {
                DataHandler = dataHandler;
                Index = index;
            }

            // Name of the field
            public override string Name
            {
                get
                {
                    return DataHandler._fieldNames[Index];
                }
            }

            // Type of the field
            public override Type Type
            {
                get
                {
                    return DataHandler._fieldTypes[Index];
                }
            }

            public override bool Calculated
            {
                get
                {
                    // Recordset fields are never marked as calculated.
                    return false;
                }
            }

            // Value of the field
            public override object Value
            {
                get
                {
                    // At the end of the recordset the value is null instead of a recordset read.
                    if (DataHandler.EOF())
                        return null;

                    // Reads from the recordset's current record at this field's index, so the
                    // value changes as the handler moves.
                    return DataHandler.Recordset.GetFieldValue(Index);
                }
            }
        }
        #endregion

        #region Constructor section
        public FlexReportRecordsetDataHandler(DataSource dataSource, IC1FlexReportRecordset recordset)
            :
            base(dataSource)
        {
            _recordset = recordset;

            _fieldNames = _recordset.GetFieldNames();
            _fieldTypes = _recordset.GetFieldTypes();

            // create fields
            List<FlexReport.DataField> dataFields = new List<FlexReport.DataField>();
            // One field per name; _fieldTypes is indexed in step with _fieldNames.
            for (int i = 0; i < _fieldNames.Length; i++)
            {
                dataFields.Add(new DataField(this, i));
            }
            m_Fields = new DataFieldCollection(dataFields);
        }
        #endregion

        #region DataHandler implementation
        /////////////////////////////////////////////////////////////////////////
        //
        //  DataHandler implementation
        //

        public override bool BOF()
        {
            return _recordset.BOF();
        }
        public override bool EOF()
        {
            return _recordset.EOF();
        }

        public override void MoveFirst()
        {
            _recordset.MoveFirst();
        }
        public override void MoveLast()
        {
            _recordset.MoveLast();
        }
        public override void MovePrevious()
        {
            _recordset.MovePrevious();
        }
        public override void MoveNext()
        {
            _recordset.MoveNext();
        }

        /// <summary>
        /// Bookmarks are whatever the recordset issues, passed through without translation.
        /// </summary>
        public override int GetBookmark()
        {
            return _recordset.GetBookmark();
        }
        public override void SetBookmark(int bookmark)
        {
            _recordset.SetBookmark(bookmark);
        }

        /////////////////////////////////////////////////////////////////////////
        //
        //  Public interface
        //

        public IC1FlexReportRecordset Recordset
        {
            get
            {
                return _recordset;
            }
        }

        public override int Count
        {
            get { return _recordset.Count; }
        }
        #endregion
    }
}
