using System;

#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the Grouping events.
	/// </summary>
	public class GroupColEventArgs : EventArgs
	{
		private int _colIndex;
		private C1DataColumn _datacolumn;
		internal GroupColEventArgs(int colindex, C1DataColumn dc )
		{
			_colIndex = colindex;
			_datacolumn = dc;
		}
		/// <summary>
		/// Index of the group to change.
		/// </summary>
		public int ColIndex{get{return _colIndex;}}

		/// <summary>
		/// The data column of the group to change.
		/// </summary>
		public C1DataColumn DataColumn{get{return _datacolumn;}}
	}
}
