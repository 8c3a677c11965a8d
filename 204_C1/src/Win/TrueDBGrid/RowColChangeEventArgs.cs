#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the RowColChange event.
	/// </summary>
	public class RowColChangeEventArgs : System.EventArgs
	{
		private int _lastRow;
		private int _lastCol;
		internal RowColChangeEventArgs(int row, int col)
		{
			_lastRow = row;
			_lastCol = col;
		}
		/// <summary>
		/// The previous current row before the RowColChange event occurred.
		/// </summary>
		public int LastRow
		{
			get{return _lastRow;}
		}
		/// <summary>
		/// The previous current column before the RowColChange event occurred.
		/// </summary>
		public int LastCol
		{
			get{return _lastCol;}
		}
	}
}
