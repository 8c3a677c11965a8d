/*
 * Holds a two-dimensional grid of Z values for an unbound 3D chart dataset, stored as a double
 * array indexed [column, row]. Public properties resize, replace or edit that array and raise
 * change notifications under the property names. Cells added by a resize or padded in when reading
 * take the Hole value, which comes from the grandparent object when there is one. For storage, a
 * nested props table writes the grid as one string of columns joined by "; " and parses it back
 * through SetData.
 */
using C1.Win.Document.Serialization;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents the dataset of the custom Chart3D.
    /// </summary>
    public class Chart3DDataSetGrid : ChartObject
    {
        /// <summary>
        /// These names serve both as change-notification names and, for GridData, as the
        /// serialization key.
        /// </summary>
        private const string c_RowCount = nameof(RowCount);
        private const string c_ColumnCount = nameof(ColumnCount);
        private const string c_GridData = nameof(GridData);
        private const int c_DefRowCount = 0, c_DefColumnCount = 0;

        /// <summary>
        /// One table is shared by every instance; GetPropsTable hands it to the serializer.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// First dimension is the column and second is the row, so ColumnCount is GetLength(0) and
        /// RowCount is GetLength(1).
        /// </summary>
        private double[,] _data;

        /// <summary>
        /// Initializes a new instance of <see cref="Chart3DDataSetGrid"/> class.
        /// </summary>
        public Chart3DDataSetGrid(Chart3DUnboundData parent)
        {
            Parent = parent;
        }

        internal Chart3DUnboundData Parent { get; set; }

        /// <summary>
        /// Filler for cells that have no value; without both a parent and a grandparent it falls
        /// back to double.MaxValue.
        /// </summary>
        internal double Hole
        {
            get
            {
                if (Parent == null || Parent.Parent == null)
                    return double.MaxValue;
                return Parent.Parent.Hole;
            }
        }
        /// <summary>
        /// Gets or sets grid dataset.
        /// </summary>
        [C1Description("Chart3DDataSetGrid.GridData", "Two dimensional array of Z-values.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(System.ComponentModel.TypeConverter))]
        public double[,] GridData
        {
            // Returns the live array rather than a copy, so edits made through it change the grid
            // without raising a notification.
            get
            {
                return _data;
            }
            set
            {
                // This is a reference comparison, so assigning the same array instance again does
                // nothing, even after its contents have changed.
                if (_data == value)
                    return;
                SetGridData(value);
                OnPropertyChanged(c_GridData);
            }
        }

        /// <summary>
        /// Follows the designer ShouldSerialize convention: the grid counts as worth saving only if
        /// both dimensions are non-zero, so a 0x3 array is treated like null.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeGridData()
        {
            return _data != null && _data.GetLength(0) > 0 && _data.GetLength(1) > 0;
        }

        /// <summary>
        /// Gets or sets the number of rows in grid dataset.
        /// </summary>
       [DefaultValue(c_DefRowCount)]
        [C1Description("Chart3DDataSetGrid.RowCount", "The number of rows in grid dataset.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public int RowCount
        {
            get
            {
                return _data == null ? 0 : _data.GetLength(1);
            }
            set
            {
                // A non-negative value equal to the current count returns early; every other value
                // goes through ResizeGridData, which changes nothing for a negative count.
                if (value >= 0)
                {
                    if (RowCount == value)
                        return;
                }
                // Arguments are (rows, columns), matching ResizeGridData's (countX, countY).
                ResizeGridData(value, ColumnCount);
                OnPropertyChanged(c_RowCount);
            }
        }

        /// <summary>
        /// Gets or sets the number of columns in grid dataset.
        /// </summary>
        [DefaultValue(c_DefColumnCount)]
        [C1Description("Chart3DDataSetGrid.ColumnCount", "The number of columns in grid dataset.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public int ColumnCount
        {
            get
            {
                return _data == null ? 0 : _data.GetLength(0);
            }
            set
            {
                if (value >= 0)
                {
                    if (ColumnCount == value)
                        return;
                }
                ResizeGridData(RowCount, value);
                OnPropertyChanged(c_ColumnCount);
            }
        }

        /// <summary>
        /// Adds the grid check to the base test, so an object with cells is never reported as
        /// default.
        /// </summary>
        internal override bool IsDefault   
        {
            get
            {
                return base.IsDefault && !ShouldSerializeGridData();
            }
        }
        /// <summary>
        /// Gets or sets the value at the specified column and row of the grid dataset.
        /// </summary>
        /// <param name="column">The column index.</param>
        /// <param name="row">The row index.</param>
        public double this[int column, int row]
        {
            get
            {
                // Throws if no grid has been created yet or if an index is outside the current
                // bounds.
                return _data[column, row];
            }
            set
            {
                _data[column, row] = value;
                OnPropertyChanged(c_GridData);
            }
        }
        /// <summary>
        /// Walks up three levels (unbound data, its parent, then that object's parent) and returns
        /// null when the chain breaks or the top object is not a Chart3DGroup.
        /// </summary>
        public Chart3DGroup GetChartGroup()
        {
            if (Parent == null || Parent.Parent == null)
                return null;
            return Parent.Parent.Parent as Chart3DGroup;
        }

        public void SetValue(int column, int row, double value)
        {
            // Unlike the indexer setter, this writes the cell without raising a change
            // notification.
            _data[column, row] = value;
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            // If the source is not a grid, only the base properties are copied. If the source grid
            // is null, this object keeps its own grid.
            Chart3DDataSetGrid dg = source as Chart3DDataSetGrid;
            if (dg == null)
                return;
            if (dg._data != null)
                SetGridData(dg._data);
        }
        internal bool HasUnboundData()
        {
            return _data != null && RowCount > 0 && ColumnCount > 0;
        }
        private void ResizeGridData(int countX, int countY)
        {
            // Example: starting from null, RowCount = 3 creates new double[0, 3], so RowCount
            // already reads 3. Setting ColumnCount = 2 then builds double[2, 3] in which every
            // cell is Hole, because there were no old columns to copy.
            if (countX >= 0 && countY >= 0)
            {
                int oldColumns = ColumnCount;
                int oldRows = RowCount;
                if (oldRows == countX && oldColumns == countY)
                    return;
                double[,] data = new double[countY, countX];
                for (int y = 0; y < countY; y++)
                {
                    for (int x = 0; x < countX; x++)
                    {
                        // Only the overlap of the old and new bounds is copied; shrinking drops
                        // the cells outside it.
                        if (y < oldColumns && x < oldRows && _data != null)
                        {
                            data[y, x] = _data[y, x];
                        }
                        else
                        {
                            data[y, x] = Hole;
                        }
                    }
                }
                _data = data;
            }
        }
        private void SetGridData(double[,] data)
        {
            if (data == null)
            {
                _data = null;
                return;
            }
            int countX = data.GetLength(0);
            int countY = data.GetLength(1);
            // The element-by-element copy means the caller's array is never shared with this
            // object.
            double[,] dataClone = new double[countX, countY];
            for (int i = 0; i < countX; i++)
            {
                for (int j = 0; j < countY; j++)
                {
                    dataClone[i, j] = data[i, j];
                }
            }
            _data = dataClone;
        }
        /// <summary>
        /// Each column becomes one segment of its row values separated by spaces, and segments are
        /// joined with "; ". For example, 2 columns of 3 rows give two segments: column 0 first,
        /// then column 1.
        /// </summary>
        private string StringFromData()
        {
            if (_data == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            int rowCount = RowCount;
            int columnCount = ColumnCount;
            for (int c = 0; c < columnCount; c++)
            {
                if (c > 0)
                    sb.Append("; ");

                double[] arr = new double[rowCount];
                for (int i = 0; i < rowCount; i++)
                {
                    arr[i] = _data[c, i];
                }
                sb.Append(ChartUtils.DoubleArrayToString(arr, ' ', "r"));
            }
            return sb.ToString();
        }
        private void SetData(string str)
        {
            // This assigns the field directly, so reading does not raise a change notification.
            if (string.IsNullOrWhiteSpace(str))
            {
                _data = null;
                return;
            }
            var arr = str.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                 .Select(s => ChartUtils.StringToDoubleArray(s, ' ')).ToList();
            int countI = arr.Count;
            // The widest segment sets the row count. For example, "1 2 3; 4" gives a 2x3 grid in
            // which _data[1,1] and _data[1,2] are Hole.
            int countJ = arr.Max((v) => v.Length);
            _data = new double[countI, countJ];
            for (int i = 0; i < countI; i++)
            {
                double[] colData = arr[i];
                for (int j = 0; j < countJ; j++)
                {
                    if (j < colData.Length)
                        _data[i, j] = colData[j];
                    else
                        _data[i, j] = Hole;
                }
            }
        }
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        /// <summary>
        /// Provides serialization properties for <see cref="Chart3DDataSetGrid"/> class.
        /// </summary>
        private class PropsTable : C1PropsTable<Chart3DDataSetGrid>
        {
            /// <summary>
            /// GridData is the only registered property; RowCount and ColumnCount are restored from
            /// the array's dimensions.
            /// </summary>
            public PropsTable()
            {
                RegisterProp(c_GridData, (w, o) =>
                {
                    if (o.ShouldSerializeGridData())
                        w.WriteString(c_GridData, o.StringFromData());
                }, (r, o) =>
                {
                    o.SetData(r.ReadString());
                });
            }
        }
    }
}
