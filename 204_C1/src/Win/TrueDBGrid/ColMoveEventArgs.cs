#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the %%%ColMove%%% event.
	/// </summary>
	public class ColMoveEventArgs : System.EventArgs
	{
		private int _position;
		private int _colIndex;
		private bool _cancel;
		private C1DisplayColumn _dc;
		internal ColMoveEventArgs(int col, int pos, C1DisplayColumn dc)
		{
			_colIndex = col;
			_position = pos;
			_dc = dc;
		}
		/// <summary>
		/// The position the column will be moved to.
		/// </summary>
		public int Position
		{
			get{return _position;}
		}
		/// <summary>
		/// Index of the column being moved.
		/// </summary>
		public int ColIndex	
		{ 
			get{return _colIndex;}
		}
		/// <summary>
		/// Set to true to cancel the move operation.
		/// </summary>
		public bool Cancel
		{
			get{return _cancel;}
			set{_cancel = value;}
		}

		/// <summary>
		/// The column being moved.
		/// </summary>
		public C1DisplayColumn Column 
		{
			get 
			{
				return _dc;
			}
		}
	}

	/// <summary>
	/// Provides information about the %%%ColMove%%% event.
	/// </summary>
	public class GroupColMoveEventArgs : ColMoveEventArgs
	{
		private C1DataColumn _datacol;
		internal GroupColMoveEventArgs(int col, int pos, C1DisplayColumn dispcol, C1DataColumn datacol)
			: base (col,pos,dispcol)
		{
			_datacol = datacol;
		}
		/// <summary>
		/// The data column of the group being moved.
		/// </summary>
		public C1DataColumn DataColumn
		{
			get{return _datacol;}
		}
	}
}
