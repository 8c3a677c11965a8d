#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the UnboundColumnFetch event.
	/// </summary>
	public class UnboundColumnFetchEventArgs : System.EventArgs 
	{
		private int _row;
		private int _col;
		private C1DataColumn _dc;
		private string _value = string.Empty;

		internal UnboundColumnFetchEventArgs(int row, int col, C1DataColumn dc)
		{
			_row = row;
			_col = col;
			_dc = dc;
		}

		internal UnboundColumnFetchEventArgs(int row, int col, C1DataColumn dc, string val)
		{
			_row = row;
			_col = col;
			_dc = dc;
			_value = val;
		}

		/// <summary>
		/// Index of row being rendered.
		/// </summary>
		public int Row {get{return _row;}}
			
		/// <summary>
		/// Index of column being rendered.
		/// </summary>
		public int Col {get{return _col;}}

		/// <summary>
		/// The column being rendered.
		/// </summary>
		public C1DataColumn Column 
		{
			get {return _dc;}
		}
 
		/// <summary>
		/// The value to draw for an unbound row/col
		/// </summary>
		public string Value
		{
			get{ return _value; }
			set{ _value = value; }
		}


   }
}
