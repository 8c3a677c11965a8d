/*
 * Declares contracts through which a control reports and sets its visible row range, a view takes
 * filter and sort strings and refreshes, and an object yields its data source and view.
 */
using System.ComponentModel;

namespace C1.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1ComplexBoundControl
    {
        int GetFirstVisibleRow();
        int GetVisibleRowCount();
        /// <summary>
        /// Takes both a first row and a count, so a caller can restore a range it read earlier
        /// through the two getters above.
        /// </summary>
        void ScrollToRow(int firstVisibleRow, int rowCount);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1DataView
    {
        void SetRowFilter(string value);
        void SetSort(string value);
        void Refresh();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1EditableObject
    {
        void RequestModification();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1GetDataSource
    {
        IC1DataSource GetDataSource();
        IC1DataView GetDataView();
    }
}
