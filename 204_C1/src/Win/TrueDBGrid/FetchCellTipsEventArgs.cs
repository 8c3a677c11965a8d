#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the FetchCellTips event.
	/// </summary>
	public class FetchCellTipsEventArgs: System.EventArgs
	{
		private int _splitIndex;
		private int _colIndex;
		private int _row;
		private string _cellTip;
		private bool _fullyDisplayed;
		private Style _tipStyle;
		private C1DisplayColumn _dc;

		internal FetchCellTipsEventArgs(int split, int col, int row, string tip, bool full, Style style, C1DisplayColumn dc)
		{
			_splitIndex = split;
			_colIndex = col;
			_row = row;
			_cellTip = tip;
			_fullyDisplayed = full;
			_tipStyle = style;
			_dc = dc;
		}
		/// <summary>
		/// Index of the split for which the tip is required.
		/// </summary>
		public int SplitIndex{get{return _splitIndex;}}
		/// <summary>
		/// Index of the column for which the tip is required.
		/// </summary>
		public int ColIndex{get{return _colIndex;}}
		/// <summary>
		/// Index of the row for which the tip is required.
		/// </summary>
		public int Row{get{return _row;}}

		/// <summary>
		/// Text to appear in the cell tip.
		/// </summary>
		public string CellTip
		{
			get
			{
				return _cellTip;
			}
			set
			{
				_cellTip = value;
			}
		}
	  
		/// <summary>
		/// Indicates whether the cell is fully displayed.
		/// </summary>
		public bool FullyDisplayed
		{
			get
			{
				return _fullyDisplayed;
			}
		}

		/// <summary>
		/// The style to use to display the tip.
		/// </summary>
		public Style TipStyle
		{
			get
			{
				return _tipStyle;
			}
		}
		/// <summary>
		/// The column for which the cell tips is shown.
		/// </summary>
		public C1DisplayColumn Column 
		{
			get 
			{
				return _dc;
			}
		}
	
	}
}
