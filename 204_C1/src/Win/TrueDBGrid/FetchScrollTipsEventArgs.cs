#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the FetchScrollTips event.
	/// </summary>
	public class FetchScrollTipsEventArgs: System.EventArgs
	{
		private int _splitIndex;
		private int _colIndex;
		private int _row;
		private string _scrollTip = string.Empty;
		ScrollBarEnum _scrollBar;
		private Style _tipStyle;
		private C1DisplayColumn _dc;

		internal FetchScrollTipsEventArgs( int split, int col, int row, ScrollBarEnum sb, 
			Style style, C1DisplayColumn dc )
		{
			_splitIndex = split;
			_colIndex = col;
			_row = row;
			_scrollBar = sb;
			_tipStyle = style;
			_dc = dc;
		}
		
		/// <summary>
		/// Index of the split for which the tip is required.
		/// </summary>
		public int SplitIndex
		{
			get
			{
				return _splitIndex;
			}
		}

		/// <summary>
		/// Index of the column for which the tip is required.
		/// </summary>
		public int ColIndex
		{
			get
			{
				return _colIndex;
			}
		}
		/// <summary>
		/// Index of the row for which to display the ScrollTip.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}
		/// <summary>
		/// Indicates the requested Scrollbar. Set the ScrollTip to return a custom value.
		/// </summary>
		public ScrollBarEnum ScrollBar
		{
			get
			{
				return _scrollBar;
			}
		}
		/// <summary>
		/// Set ScrollTip to return the required value.
		/// </summary>
		public string ScrollTip
		{
			get
			{
				return _scrollTip;
			}
			set
			{
				_scrollTip = value;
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
