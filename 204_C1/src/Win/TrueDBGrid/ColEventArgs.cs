using System;

#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the ColResize event.
	/// </summary>
	public class ColResizeEventArgs: EventArgs
	{
		private int _colIndex;
		private bool _cancel; 
		private C1DisplayColumn _dc;
		internal ColResizeEventArgs(int colindex, C1DisplayColumn dc)
		{
			_colIndex = colindex;
			_dc = dc;
		}

		/// <summary>
		/// Index of the column being resized.
		/// </summary>
		public int ColIndex
		{
			get{return _colIndex;}
		}

		/// <summary>
		/// Set to true to cancel user resizing.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set 
			{
				_cancel = value;
			}			
		}

		/// <summary>
		/// The column being resized.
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
	/// Provides information about the following events:
	/// GroupHeaderClick, ColHeaderClick, ColEdit, OnAddNew, OnDelete.
	/// </summary>
	public class ColEventArgs: EventArgs
	{
		private int _colIndex;	
		private C1DisplayColumn _dc;
		internal ColEventArgs(int colindex, C1DisplayColumn dc)
		{
			_colIndex = colindex;
			_dc = dc;
		}
		/// <summary>
		/// Index of the column clicked.
		/// </summary>
		public int ColIndex{get{return _colIndex;}}

		/// <summary>
		/// The column on which an event occured.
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
