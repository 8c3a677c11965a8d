/*
 * Exposes the columns of a DataView's table as report fields. Each field reads the view row at the
 * handler's current position, and the record count is the view's row count. Navigation and
 * Position come from ListBasedDataHandler.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace C1.Win.FlexReport
{
    // DataView data handler
    class DataViewDataHandler : ListBasedDataHandler
    {
        DataView _dataView;

        #region DataField implementation
        private class DataField : ListBasedDataHandler.DataField
        {
            public DataColumn DataColumn;

            public DataField(DataViewDataHandler dataHandler, int index)
                :
                base(dataHandler)
            {
                // Columns come from the underlying table by index, so the view's row filter does
                // not change the set of fields.
                DataColumn = dataHandler.DataView.Table.Columns[index];
            }

            /// <summary>
            /// Hides the base property to give the typed handler, which is needed to reach
            /// DataView.
            /// </summary>
            public new DataViewDataHandler DataHandler
            {
                get
                {
                    return (DataViewDataHandler)base.DataHandler;
                }
            }

            // Name of the field
            public override string Name
            {
                get
                {
                    return DataColumn.ColumnName;
                }
            }

            // Type of the field
            public override Type Type
            {
                get
                {
                    return DataColumn.DataType;
                }
            }

            // Value of the field
            public override object Value
            {
                get
                {
                    // Positions before the first row, or at or past Count, return null instead of
                    // indexing the view.
                    if (DataHandler.Position < 0 ||
                        DataHandler.Position >= DataHandler.Count)
                        return null;

                    DataRowView row = DataHandler.DataView[DataHandler.Position];
                    // Reads by ordinal from the view row at the current position.
                    return row[DataColumn.Ordinal];
                }
            }
        }
        #endregion

        #region Constructor section
        /////////////////////////////////////////////////////////////////////////
        //
        //  Constructor section
        //
        public DataViewDataHandler(DataSource dataSource, DataView dataView)
            :
            base(dataSource)
        {
            _dataView = dataView;

            // create fields
            List<FlexReport.DataField> dataFields = new List<FlexReport.DataField>();
            // One field per table column, in column order.
            for (int i = 0; i < _dataView.Table.Columns.Count; i++)
            {
                dataFields.Add(new DataField(this, i));
            }

            m_Fields = new DataFieldCollection(dataFields);
        }
        #endregion

        #region Public interface
        /////////////////////////////////////////////////////////////////////////
        //
        //  Public interface
        //

        public DataView DataView
        {
            get
            {
                return _dataView;
            }
        }

        public override int Count
        {
            get
            {
                // Read live from the view, so Count tracks the rows the view currently shows.
                return _dataView.Count;
            }
        }
        #endregion
    }
}
