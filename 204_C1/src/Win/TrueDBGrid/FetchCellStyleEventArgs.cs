#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the FetchCellStyle event.
	/// </summary>
	public class FetchCellStyleEventArgs: System.EventArgs
	{
		private CellStyleFlag _condition;
		private int _split;
		private int _row;
		private int _col;
		private Style _cellStyle;
		private C1DisplayColumn _dc;

		internal FetchCellStyleEventArgs(CellStyleFlag cond, int split, int row, int col, Style style, C1DisplayColumn dc)
		{
			_condition = cond;
			_split = split;
			_row = row;
			_col = col;
			_cellStyle = style;
			_dc = dc;
		}
		/// <summary>
		/// Indicates the type of style being applied.
		/// </summary>
		public CellStyleFlag Condition{get{return _condition;}}
		/// <summary>
		/// The split of the cell.
		/// </summary>
		public int Split{get{return _split;}}
		/// <summary>
		/// The row of the cell.
		/// </summary>
		public int Row{get{return _row;}}
		/// <summary>
		/// The column of the cell.
		/// </summary>
		public int Col{get{return _col;}}

		/// <summary>
		/// The style object to be applied to the cell.
		/// </summary>
		public Style CellStyle
		{
			get
			{
				return _cellStyle;
			}
		}

		/// <summary>
		/// The column of the cell.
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
	/// Provides information about the FetchGroupCellStyle event.
	/// </summary>
	public class FetchGroupCellStyleEventArgs: FetchCellStyleEventArgs
	{
		private string _groupText;
		private int _start;
		private int _end;

		internal FetchGroupCellStyleEventArgs(CellStyleFlag cond, int split, int row, int col, Style style, C1DisplayColumn dc, string groupText, int groupingStart, int groupingEnd)
			: base(cond, split, row, col, style, dc)
		{
			_groupText = groupText;
			_start = groupingStart;
			_end = groupingEnd;
		}

		/// <summary>
		/// Value that the data is being grouped on.
		/// </summary>
		[Localization.C1Description("FetchGroupCellStyleEventArgs.GroupText", "Value that the data is being grouped on.")]
		public string GroupText { get { return _groupText; } }

		/// <summary>
		/// First row index that is being grouped.
		/// </summary>
		[Localization.C1Description("FetchGroupCellStyleEventArgs.StartRowIndex", "First row index that is being grouped.")]
		public int StartRowIndex { get { return _start; } }

		/// <summary>
		/// Last row index that is being grouped.
		/// </summary>
		[Localization.C1Description("FetchGroupCellStyleEventArgs.EndRowIndex", "Last row index that is being grouped.")]
		public int EndRowIndex { get { return _end; } }
	}

   	/// <summary>
	/// Provides information about the FetchRowStyle event.
	/// </summary>
	public class FetchRowStyleEventArgs: System.EventArgs
	{
		private int _split;
		private int _row;
		private Style _cellStyle;
		internal FetchRowStyleEventArgs(int split, int row, Style style)
		{
			_split = split;
			_row = row;
			_cellStyle = style;
		}
		/// <summary>
		/// Index of the grid split.
		/// </summary>
		public int Split{get{return _split;}}

		/// <summary>
		/// Index of the row.
		/// </summary>
		public int Row{get{return _row;}}
		/// <summary>
		/// Style to apply to the row.
		/// </summary>
		public Style CellStyle
		{
			get
			{
				return _cellStyle;
			}
		}
	}

	public class FetchFilterStyleEventArgs: System.EventArgs
	{
		internal FetchFilterStyleEventArgs(int split, C1DisplayColumn dc, Style style)
		{
			Column = dc;
			Split = split;
			CellStyle = style;
		}

		/// <summary>
		/// The column being styled
		/// </summary>
		public C1DisplayColumn Column { get; }

		/// <summary>
		/// The column split the filter is in
		/// </summary>
		public int Split { get; }

		/// <summary>
		/// The style to apply to the filter
		/// </summary>
		public Style CellStyle { get; }
	}
}
