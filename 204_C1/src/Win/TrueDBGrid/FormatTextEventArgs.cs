#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the FormatColText event.
	/// </summary>
	public class FormatTextEventArgs: System.EventArgs
	{
		private int _colIndex;
		private int _row;
		private string _value;
		private C1DataColumn _dc;

		internal FormatTextEventArgs(int col, int row, string val, C1DataColumn dc)
		{
			_colIndex = col;
			_row = row;
			_value = val;
			_dc = dc;
		}

		/// <summary>
		/// Index of the column being formatted.
		/// </summary>
		public int ColIndex{get{return _colIndex;}}

		/// <summary>
		/// Index of the row being formatted.
		/// </summary>
		public int Row{get{return _row;}}

		/// <summary>
		/// The text to be displayed
		/// </summary>
		public string Value
		{
			get 
			{
				return _value;
			}
			set 
			{
				_value = value;
			}
		}
 
		/// <summary>
		/// The C1DataColumn whose value is being formatted.
		/// </summary>
		public C1DataColumn Column {get{return _dc;}}

   }
}
