using System;

#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides additional information about the GroupText event.
	/// </summary>
	public class GroupTextEventArgs : EventArgs
	{
		private RowTypeEnum _itemType;
		private string _groupText;
		private string _text;
		private int _start;
		private int _end;
		private C1DisplayColumn _col;

		internal GroupTextEventArgs(C1DisplayColumn col, RowTypeEnum itemType, string groupText, string text, int groupingStart, int groupingEnd)
		{
			_col = col;
			_itemType = itemType;
			_groupText = groupText;
			_text = text;
			_start = groupingStart;
			_end = groupingEnd;
		}

		/// <summary>
		/// Custom text for the grouped row.
		/// </summary>
		[Localization.C1Description("GroupTextEventArgs.Text", "Custom text for the grouped row.")]
		public string Text { get { return _text; } set { _text = value; } }

		/// <summary>
		/// Value that the data is being grouped on.
		/// </summary>
		[Localization.C1Description("GroupTextEventArgs.GroupText", "Value that the data is being grouped on.")]
		public string GroupText { get { return _groupText; } }

		/// <summary>
		/// Column that is being grouped.
		/// </summary>
		[Localization.C1Description("GroupTextEventArgs.Col", "Column that is being grouped.")]
		public C1DisplayColumn Col { get { return _col; } }

		/// <summary>
		/// Type of row being grouped.
		/// </summary>
		[Localization.C1Description("GroupTextEventArgs.RowType", "Type of row being grouped.")]
		public RowTypeEnum RowType { get { return _itemType; } }
		
		/// <summary>
		/// First row index that is being grouped.
		/// </summary>
		[Localization.C1Description("GroupTextEventArgs.StartRowIndex", "First row index that is being grouped.")]
		public int StartRowIndex { get { return _start; } }
		
		/// <summary>
		/// Last row index that is being grouped.
		/// </summary>
		[Localization.C1Description("GroupTextEventArgs.EndRowIndex", "Last row index that is being grouped.")]
		public int EndRowIndex { get { return _end; } }
	}

}
