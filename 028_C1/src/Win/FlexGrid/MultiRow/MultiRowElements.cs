using System.Collections.Generic;
using System.Linq;
using System;
#if !GRID
using C1.Win.FlexGrid.Util;
#else
using C1.Win.C1FlexGrid.Util;
#endif

namespace C1.Win.FlexGrid.MultiRow
{
    public class MultiRowFieldInfo : IMultiRowFieldInfo
    {
        public MultiRowFieldInfo(string name, string caption, int firstRow, int firstCol, int lastRow, int lastCol)
        {
            Name = name;
            Caption = caption;
            FirstRow = firstRow;
            FirstCol = firstCol;
            LastRow = lastRow;
            LastCol = lastCol;
        }

        public string Name { get; }
        public string Caption { get; }
        public int FirstRow { get; }
        public int FirstCol { get; }
        public int LastRow { get; }
        public int LastCol { get; }
    }

    #region MultiRowHelper

#if GRID || C1REPORT
    internal
#else
    /// <exclude/>
#endif
        partial class MultiRowHelper : IMultiRowHelper, IFlexGridMultiRow
    {
        const string c_multiRowDefaultName = "MultiRowColumn{0}";

        private bool _initialized;
        private int _update;
        private GridModel _model;
        private bool _isMultiCol;
        private Dictionary<int, Column> _multiRowColumns;
        private Dictionary<string, IMultiRowFieldInfo> _fieldsPos;
        private IList<IList<IMultiRowFieldInfo>> _fieldMatrix;
        private IMultiRowFieldInfo[] _headersPos;
        private IList<IList<IMultiRowFieldInfo>> _headerMatrix;

        public MultiRowHelper(GridModel model)
        {
            _model = model;
            ResetFields();
        }
        private void PostInit()
        {
            _multiRowColumns = new Dictionary<int, Column>();
            _fieldsPos = new Dictionary<string, IMultiRowFieldInfo>();
            _fieldMatrix = new List<IList<IMultiRowFieldInfo>>();
            _headerMatrix = new List<IList<IMultiRowFieldInfo>>();
            _initialized = true;
        }
        private void ResetFields()
        {
            this.RecordRowSpan = 1;
            _isMultiCol = false;
        }

        private void Update()
        {
            if (_update != 0 || !_initialized || RefreshingData)
                return;

            bool oldEnabled = MultiRowEnabled;

            UpdateHeaderMatrix();
            UpdateFieldMatrix();
            UpdateFixedRows();

            bool refreshOuter = oldEnabled != MultiRowEnabled;

            if (!RefreshData(refreshOuter))
                UpdateMultiRowColumns();
        }

        private bool RefreshData(bool force)
        {
            if (!force)
            {
                if (!_model.IsDataBound() || !MultiRowEnabled)
                    return false;
            }

            var owner = _model.View;
            RefreshingData = true;
            _model.RefreshData(owner, true);
            RefreshingData = false;
            var groupDescriptions = owner.GroupDescriptions;
            if (groupDescriptions != null && groupDescriptions.Count > 0)
            {
                owner.UpdateGroups();
            }

            return true;
        }

        private void UpdateFieldMatrix()
        {
            if (_fieldsPos.Count == 0)
            {
                ResetFields();
                return;
            }

            _fieldMatrix.Clear();
            int length = 0;
            foreach (var item in _fieldsPos)
            {
                var field = item.Value;
                _isMultiCol |= field.FirstCol != field.LastCol;

                length = AddField(_fieldMatrix, item.Value);
            }

            RecordRowSpan = _fieldMatrix.Count();

            foreach (var matrix in _fieldMatrix)
            {
                FillWithNull(matrix, length);
            }
        }

        private void UpdateHeaderMatrix()
        {
            if (_update != 0)
                return;

            _headerMatrix.Clear();
            HeaderRowCount = 0;

            if (_headersPos == null || _headersPos.Count() == 0)
                return;

            int length = 0;
            foreach (var item in _headersPos)
            {
                length = AddField(_headerMatrix, item);
            }

            HeaderRowCount = _headerMatrix.Count();

            foreach (var matrix in _headerMatrix)
            {
                FillWithNull(matrix, length);
            }
        }

        private int AddField(IList<IList<IMultiRowFieldInfo>> matrix, IMultiRowFieldInfo field)
        {
            if (field == null)
            {
                return 0;
            }

            var f = field;
            while (matrix.Count <= f.LastRow)
            {
                matrix.Add(new List<IMultiRowFieldInfo>());
            }

            int length = f.LastCol + 1;

            for (int row = f.FirstRow; row <= f.LastRow; row++)
            {
                var existFields = matrix[row];
                FillWithNull(existFields, f.FirstCol);

                for (int col = f.FirstCol; col < length; col++)
                {
                    if (existFields.Count > col)
                    {
                        existFields[col] = field;
                    }
                    else
                    {
                        existFields.Add(field);
                    }
                }
            }

            return length;
        }

        private void FillWithNull(IList<IMultiRowFieldInfo> list, int length)
        {
            while (list.Count < length)
            {
                list.Add(null);
            }
        }

        private void ClearMultiRowCols()
        {
            foreach (var item in _multiRowColumns)
            {
                var col = item.Value;
                if (_model._cols.Contains(col))
                {
                    _model._cols.Remove(col);
                }
            }
            _multiRowColumns.Clear();
        }

        private int GetFirstRowInRecord(int row, int dataIndex)
        {
            var rows = _model._rows;

            int firstRow = row;
            for (int r = row - 1; r >= 0; r--)
            {
                if (rows[r]._dataIndex != dataIndex)
                {
                    break;
                }
                firstRow = r;
            }
            return firstRow;
        }

        private CellRange GetFieldCellRange(IList<IList<IMultiRowFieldInfo>> matrix, int row, int col, int rowIndex, bool allowMerge)
        {
            IMultiRowFieldInfo field = GetFieldInfo(matrix, rowIndex, col);

            if (field != null)
            {
                var r1 = row + field.FirstRow - rowIndex;
                var r2 = r1 + field.LastRow - field.FirstRow;

                if (allowMerge)
                {
                    if (matrix == _headerMatrix)
                    {
                        if (r2 == HeaderRowCount - 1)
                        {
                            var dataField = GetFieldInfo(_fieldMatrix, 0, col);
                            if (dataField != null && IsTheSame(field, dataField))
                            {
                                r2 += (dataField.LastRow - dataField.FirstRow + 1);
                            }
                        }
                    }
                    else
                    {
                        if (rowIndex == 0)
                        {
                            var headerField = GetFieldInfo(_headerMatrix, HeaderRowCount - 1, col);
                            if (headerField != null && IsTheSame(field, headerField))
                            {
                                r1 = headerField.FirstRow;
                            }
                        }
                    }
                }

                return new CellRange(_model, r1, field.FirstCol, r2, field.LastCol);
            }

            if (row < _model._rows.Fixed)
            {
                return new CellRange(_model, 0, col, _model._rows.Fixed - 1, col);
            }

            return new CellRange(_model, row, col, row, col);
        }

        private bool IsTheSame(IMultiRowFieldInfo field1, IMultiRowFieldInfo field2)
        {
            return field1.Name == field2.Name
                && field1.Caption == field2.Caption
                && field1.LastCol == field2.LastCol
                && field1.FirstCol == field2.FirstCol;
        }

        private IMultiRowFieldInfo GetFieldInfo(IList<IList<IMultiRowFieldInfo>> matrix, int rowIndex, int col)
        {
            if (rowIndex >= 0 && matrix.Count > rowIndex)
            {
                var fieldsRow = matrix[rowIndex];
                if (fieldsRow.Count > col)
                {
                    var field = fieldsRow[col];
                    if (field != null)
                        return field;
                }
            }
            return null;
        }

        private void UpdateColumnCaption()
        {
            if (_update != 0)
                return;

            if (_fieldsPos.Count > 0)
            {
                foreach (var item in _fieldsPos)
                {
                    var field = item.Value;
                    for (int r = field.FirstRow + HeaderRowCount, end = Math.Min(_model._rows.Count - 1, field.LastRow + HeaderRowCount);
                            r <= end; r++)
                    {
                        var row = _model._rows[r];
                        for (int c = field.FirstCol; c <= field.LastCol && c < _model._cols.Count; c++)
                        {
                            row[c] = field.Caption;
                        }
                    }
                }
            }
            
            foreach (var field in _headersPos ?? Enumerable.Empty<IMultiRowFieldInfo>())
            {
                int end = Math.Min(_model._rows.Count - 1, field.LastRow);
                for (int r = field.FirstRow; r <= end; r++)
                {
                    var row = _model._rows[r];
                    for (int c = field.FirstCol; c <= field.LastCol && c < _model._cols.Count; c++)
                    {
                        row[c] = field.Caption;
                    }
                }
            }
        }

        private void UpdateFixedRows()
        {
            if (!_model.IsDataBound())
            {
                int start = _model._rows.Fixed;
                int end = RecordRowSpan + HeaderRowCount;

                int delta = end - start;
                if (delta > 0)
                {
                    _model._rows.InsertRange(start, delta);
                }
                else if (delta < 0)
                {
                    _model._rows.RemoveRange(end, -1 * delta);
                }
            }
            _model._rows.Fixed = RecordRowSpan + HeaderRowCount;
        }

        private int GetRowIndex(int row)
        {
            var rows = _model._rows;
            if (row >= rows.Fixed)
            {
                return row - GetFirstRowInRecord(row, rows[row]._dataIndex);
            }
            else
            {
                return row - HeaderRowCount;
            }
        }
    }

    #endregion

    #region IMultiRowHelper

    partial class MultiRowHelper : IMultiRowHelper
    {
        public int RecordRowSpan { get; private set; }
        public int HeaderRowCount { get; private set; }

        public bool RefreshingData { get; private set; }

        public bool Enabled
        {
            get { return RecordRowSpan > 1 || HeaderRowCount > 0; }
        }

        public bool MultiRowEnabled
        {
            get
            {
                return RecordRowSpan > 1 || _isMultiCol;
            }
        }

        public bool IsMergingAllowed(int row, int col)
        {
            if (!Enabled)
                return false;
            if (col == 0 && row < _model._rows.Fixed)
                return true;
            if (row < _model._rows.Fixed)
                return true;
            return _multiRowColumns.ContainsKey(col);
        }

        public bool IsInRange(int row, int col)
        {
            if (!Enabled || col < _model._cols.Fixed || row >= HeaderRowCount + RecordRowSpan)
                return false;

            if (row < HeaderRowCount || (this.RecordRowSpan <= 1 && _headerMatrix.Count > 0))
            {
                var headerRow = _headerMatrix[0];
                return headerRow.Count > col && headerRow[col] != null;
            }
            return _multiRowColumns.ContainsKey(col);
        }

        public void UpdateMultiRowColumns()
        {
            if (!Enabled)
                return;

            if (MultiRowEnabled)
            {
                ClearMultiRowCols();
                foreach (var kv in _fieldsPos)
                {
                    var field = kv.Value;
                    for (int col = field.FirstCol; col <= field.LastCol; col++)
                    {
                        if (!_multiRowColumns.ContainsKey(col))
                        {
                            Column c = _model._cols.Insert(col);
                            c.Name = string.Format(c_multiRowDefaultName, col);
                            _multiRowColumns.Add(col, c);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in _fieldsPos)
                {
                    var col = _model._cols[item.Key];
                    if (col != null)
                    {
                        var newIndex = item.Value.FirstCol;
                        if (newIndex < _model._cols.Count && col.Index != newIndex)
                            col.Move(newIndex);
                    }
                }
            }

            UpdateColumnCaption();
        }

        public string GetFieldNameByPos(int row, int col)
        {
            var columns = _model._cols;
            if (col < _model._cols.Fixed)
                return null;

            if (Enabled)
            {
                if (row < HeaderRowCount)
                {
                    if (MultiRowEnabled)
                        return null;

                    var r = GetFieldCellRange(row, col);
                    if (r.r2 < HeaderRowCount)
                        return null;

                    row = r.r2;
                }

                if (MultiRowEnabled)
                {
                    var field = GetFieldInfo(_fieldMatrix, GetRowIndex(row), col) as MultiRowFieldInfo;
                    if (field != null)
                    {
                        return field.Name;
                    }
                }
            }

            return columns[col].Name;
        }

        public int GetDataColumnIndex(int row, int col)
        {
            if (!MultiRowEnabled)
                return col;

            string name = GetFieldNameByPos(row, col);
            if (name != null)
            {
                col = _model._cols[name].Index;
            }
            return col;
        }

        public string GetFieldCaption(string name)
        {
            var col = _model._cols[name];
            if (col == null)
                return null;

            if (this.HeaderRowCount > 0 && HeaderRowCount < _model._rows.Fixed)
            {
                var cellText = _model.GetData(HeaderRowCount, col.Index) as string;

                if (cellText != null)
                    return cellText;
            }

            return col.Caption;
        }

        public CellRange GetFieldCellRange(int row, int col)
        {
            if (Enabled)
            {
                var rowIndex = -1;
                int index = row;
                int rowsCount;
                var allowMerge = false;
                IList<IList<IMultiRowFieldInfo>> matrix;

                if (row < HeaderRowCount)
                {
                    matrix = _headerMatrix;
                    rowIndex = row;
                    index = 0;
                    rowsCount = HeaderRowCount;
                    if (RecordRowSpan <= 1)
                    {
                        allowMerge = true;
                        rowsCount++;
                    }
                }
                else
                {
                    matrix = _fieldMatrix;
                    rowsCount = RecordRowSpan;
                    if (row < _model._rows.Fixed)
                    {
                        rowIndex = row - HeaderRowCount;
                        index = row - rowIndex;
                        allowMerge = RecordRowSpan <= 1;
                    }
                    else
                    {
                        var dataIndex = _model._rows[row]._dataIndex;
                        if (dataIndex >= 0)
                        {
                            index = GetFirstRowInRecord(row, dataIndex);
                            rowIndex = row - index;
                        }
                    }
                }

                if (rowIndex >= 0)
                {
                    if (col == 0 || (matrix.Count > 0 && col >= matrix[0].Count))
                        return new CellRange(_model, allowMerge ? 0 : index, col, index + rowsCount - 1, col);

                    return GetFieldCellRange(matrix, row, col, rowIndex, allowMerge);
                }
            }
            
            return new CellRange(_model, row, col, row, col);
        }

        /// <summary>Determines number of row relatively to the data index.</summary>
        public int GetFieldRowIndex(int row, int supposedDataIndex)
        {
            if (!MultiRowEnabled)
            {
                return supposedDataIndex;
            }

            int start = row;
            for (int r = row; r >= 0; r--)
            {
                if (_model._rows[r]._dataIndex != supposedDataIndex)
                {
                    break;
                }
                start = r;
            }

            return row - start;
        }

        /// <summary>Locks updating of the helper.</summary>
        public void BeginUpdate()
        {
            _update++;
        }

        /// <summary>Unlocks updating of the helper.</summary>
        public void EndUpdate()
        {
            if (--_update == 0)
            {
                this.Update();
            }
            else if (_update < 0)
            {
                _update = 0;
            }
        }
    }

    #endregion

    #region IFlexGridMultiRow

    partial class MultiRowHelper : IFlexGridMultiRow
    {
        public IEnumerable<IMultiRowFieldInfo> Headers
        {
            get { return _headersPos; }
            set
            {
                if (_headersPos != value)
                {
                    if (!_initialized)
                        PostInit();

                    _headersPos = value?.ToArray();
                    Update();
                }
            }
        }

        public IEnumerable<IMultiRowFieldInfo> DataFields
        {
            get
            {
                return _fieldsPos == null || _fieldsPos.Count() == 0 ? null : _fieldsPos.Values.ToArray();
            }
            set
            {
                if (!_initialized)
                    PostInit();

                _fieldsPos.Clear();
                if (value != null && value.Count() != 0)
                {
                    foreach (var @field in value)
                    {
                        if (!string.IsNullOrEmpty(@field.Name))
                            _fieldsPos.Add(@field.Name, @field);
                    }
                }

                ClearMultiRowCols();
                ResetFields();
                Update();
            }
        }
    }

    #endregion

    #region ** DataIndexIncrementer

    partial class MultiRowHelper
    {
        internal class DataIndexIncrementer
        {
            private MultiRowHelper _owner;
            private int _rowIndex;
            private bool _multiRowEnabled;

            public DataIndexIncrementer(MultiRowHelper owner, int startRow, int startIndex)
            {
                _owner = owner;
                _multiRowEnabled = _owner._model.IsDataBound() && _owner.Enabled;
                if (_multiRowEnabled)
                {
                    if (startIndex < 0)
                    {
                        _rowIndex = -1;
                        startIndex = 0;
                    }
                    else
                    {
                        _rowIndex = _owner.GetFieldRowIndex(startRow, startIndex);
                    }

                }
                DataIndex = startIndex;
            }

            public int DataIndex { get; private set; }

            public void NextRow()
            {
                if (_multiRowEnabled)
                {
                    _rowIndex++;
                    if (_rowIndex >= _owner.RecordRowSpan)
                    {
                        DataIndex++;
                        _rowIndex = 0;
                    }
                }
                else
                {
                    DataIndex++;
                }
            }
        }
    }

    #endregion
}
