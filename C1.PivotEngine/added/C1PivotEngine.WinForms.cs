using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using C1.DataEngine;

namespace C1.PivotEngine
{
    /// <summary>
    /// The engine members the WinForms FlexPivot controls call that the WPF edition's engine (203) lacks:
    /// totals placement, disposal, the update-completed event, detail tables, and the connection to a
    /// data engine (C1.DataEngine) workspace table.
    /// </summary>
    public partial class C1PivotEngine : IDisposable
    {
        private bool _totalsBeforeData;
        private Workspace _workspace;
        private string _dataEngineTable;
        private int _dataEngineViewLimit = 100000;

        /// <summary>
        /// Gets or sets whether total rows and columns come before the data rows and columns they total.
        /// </summary>
        public bool TotalsBeforeData
        {
            get { return _totalsBeforeData; }
            set
            {
                if (value != _totalsBeforeData)
                {
                    _totalsBeforeData = value;
                    Update();
                }
            }
        }

        private EventHandler<RunWorkerCompletedEventArgs> _updateCompleted;

        /// <summary>
        /// Occurs when an update of the output table has completed (with the background pass's result;
        /// an update with nothing to summarize completes at once, with an empty result).
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs> UpdateCompleted
        {
            add
            {
                if (_updateCompleted == null)
                    Updated += RaiseUpdateCompleted;
                _updateCompleted += value;
            }
            remove
            {
                _updateCompleted -= value;
                if (_updateCompleted == null)
                    Updated -= RaiseUpdateCompleted;
            }
        }

        private void RaiseUpdateCompleted(object sender, EventArgs e)
        {
            var handler = _updateCompleted;
            if (handler != null)
                handler(this, e as RunWorkerCompletedEventArgs ?? new RunWorkerCompletedEventArgs(null, null, false));
        }

        /// <summary>
        /// Gets the sorted distinct values of a field found by the last update, at most
        /// <paramref name="maxCount"/> of them. The values are in memory, so <paramref name="timeout"/>
        /// (milliseconds, for engines that query a server) is not waited on; <paramref name="error"/> gets
        /// the exception that stopped the listing, if any.
        /// </summary>
        public List<object> GetUniqueValues(PivotField field, out Exception error, int maxCount, int timeout)
        {
            error = null;
            try
            {
                var values = field.GetUniqueValues();
                if (values.Count > maxCount)
                    values.RemoveRange(maxCount, values.Count - maxCount);
                return values;
            }
            catch (Exception ex)
            {
                error = ex;
                return new List<object>();
            }
        }

        /// <summary>
        /// Cancels any update in progress and releases the background worker.
        /// </summary>
        public void Dispose()
        {
            if (_backgroundWorker.IsBusy)
                CancelUpdate();
            _backgroundWorker.Dispose();
        }

        /// <summary>
        /// Creates an empty table with one column per field (of the active fields only when
        /// <paramref name="activeOnly"/> is set), to hold detail items as rows (see <see cref="GetDataRow"/>).
        /// </summary>
        public DataTable GetDataTable(bool activeOnly)
        {
            var table = new DataTable();
            foreach (var field in _fields)
            {
                if (activeOnly && !field.IsActive)
                    continue;
                if (table.Columns.Contains(field.Name))
                    continue;
                var type = Nullable.GetUnderlyingType(field.Type) ?? field.Type ?? typeof(object);
                var column = table.Columns.Add(field.Name, type);
                column.Caption = field.Caption;
            }
            return table;
        }

        /// <summary>
        /// Creates a row of <paramref name="table"/> (made by <see cref="GetDataTable"/>) holding the
        /// values of a detail item; the caller adds it to the table.
        /// </summary>
        public DataRow GetDataRow(DataTable table, object item)
        {
            var row = table.NewRow();
            foreach (var field in _fields)
            {
                if (!table.Columns.Contains(field.Name))
                    continue;
                var value = field.GetValue(item);
                row[field.Name] = value ?? DBNull.Value;
            }
            return row;
        }

        /// <summary>
        /// Occurs when the engine creates its data engine workspace (on first use of <see cref="Workspace"/>).
        /// </summary>
        public event EventHandler DataEngineWorkspaceCreated;

        /// <summary>
        /// Occurs when another data engine workspace is set.
        /// </summary>
        public event EventHandler<WorkspaceEventArgs> DataEngineWorkspaceChanged;

        /// <summary>
        /// Gets or sets the data engine workspace whose tables and queries the engine can summarize
        /// (see <see cref="ConnectDataEngine"/>); a new one is created on first use.
        /// </summary>
        public Workspace Workspace
        {
            get
            {
                if (_workspace == null)
                {
                    _workspace = new Workspace();
                    DataEngineWorkspaceCreated?.Invoke(this, EventArgs.Empty);
                }
                return _workspace;
            }
            set
            {
                if (value != _workspace)
                {
                    var old = _workspace;
                    _workspace = value;
                    DataEngineWorkspaceChanged?.Invoke(this, new WorkspaceEventArgs(old, value));
                }
            }
        }

        /// <summary>
        /// Gets whether the engine summarizes a table or query of the data engine workspace.
        /// </summary>
        public bool IsDataEngineConnected
        {
            get { return _dataEngineTable != null; }
        }

        /// <summary>
        /// Gets or sets the largest number of rows of a connected data engine table that are shown as raw data.
        /// </summary>
        public int DataEngineViewLimit
        {
            get { return _dataEngineViewLimit; }
            set { _dataEngineViewLimit = value; }
        }

        /// <summary>
        /// Summarizes a table or query of <see cref="Workspace"/>; a null or empty name disconnects.
        /// </summary>
        public void ConnectDataEngine(string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                if (_dataEngineTable != null)
                {
                    _dataEngineTable = null;
                    DataSource = null;
                }
                return;
            }
            var ws = Workspace;
            IDataList data = ws.TableExists(tableName) ? ws.GetTableData(tableName, 0) : ws.GetQueryData(tableName, 0);
            _dataEngineTable = tableName;
            DataSource = new DataListSource(data);
        }

        /// <summary>
        /// A data engine table or query result read as the engine's data source: its items in order,
        /// with the list's column descriptors.
        /// </summary>
        private sealed class DataListSource : IEnumerable, ITypedList
        {
            private readonly IDataList _list;

            public DataListSource(IDataList list)
            {
                _list = list;
            }

            public IEnumerator GetEnumerator()
            {
                for (int i = 0; i < _list.Count; i++)
                    yield return _list.GetItem(i);
            }

            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                return _list.GetItemProperties(listAccessors);
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return _list.GetListName(listAccessors);
            }
        }
    }
}
