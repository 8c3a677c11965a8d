using System;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Stores the text and value of a modified cell.
    /// </summary>
    internal class ModifiedCellData
    {
        /// <summary>
        /// Text and value are kept separately because a cell's displayed text can differ from its
        /// stored value.
        /// </summary>
        internal string text;
        internal string value;
        internal C1DataColumn dc;
        internal ModifiedCellData(C1DataColumn data, string txt, string val)
        {
            dc = data;
            text = txt;
            value = val;
        }
    }

	/// <summary>
	///  Stores information about C1GridColumn operation triggered event.
	/// </summary>
	internal class DataColumnEventArgs : EventArgs
	{
        /// <summary>
        /// Stored but not exposed by any member of this class.
        /// </summary>
        private C1DataColumn column;

        internal DataColumnEventArgs(C1DataColumn dc)
        {
            column = dc;
        }
    }
}
