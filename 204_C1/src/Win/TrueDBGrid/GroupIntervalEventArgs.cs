#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	using System;

	/// <summary>
	/// Provides additional information about the GroupTextInterval event.
	/// </summary>
	public class GroupIntervalEventArgs : EventArgs
	{
		private int _row;
		private C1DisplayColumn _col;
		private object _val;

		internal GroupIntervalEventArgs(int row, C1DisplayColumn col, object o)
		{
			_col = col;
			_row = row;
			_val = o;
		}

		/// <summary>
		/// Value that will be grouped. You can round up your values here.
		/// </summary>
		public object Value 
		{ 
			get { return _val; } 
			set { _val = value; } 
		}

		/// <summary>
		/// The column being grouped.
		/// </summary>
		public C1DisplayColumn Col { get { return _col; } }
        /// <summary>
        /// The row being grouped.
        /// </summary>
        public int Row { get { return _row; } }

	}
}
