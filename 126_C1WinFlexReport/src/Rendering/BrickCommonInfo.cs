/*
 * Grid of the pieces one brick was split into, shared by those pieces; rows are only appended, and
 * cells may hold null.
 */
using System.Collections.Generic;

namespace C1.Win.FlexReport.Rendering
{
    class BrickCommonInfo
    {
        public class MatrixRow : List<BrickBase>
        {
        }

        List<MatrixRow> _matrix = new List<MatrixRow>();

        public List<MatrixRow> Rows
        {
            get { return this._matrix; }
        }

        public MatrixRow AddRow()
        {
            MatrixRow row = new MatrixRow();
            this._matrix.Add(row);
            return row;
        }
    }
}
