using System;

#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the BeforeColUpdate event.
	/// </summary>
	public class BeforeColUpdateEventArgs : EventArgs
	{
		private int _colIndex;
		private object _oldValue;
		private bool _cancel;
		private C1DisplayColumn _dc;

		internal BeforeColUpdateEventArgs(int colindex, object old, C1DisplayColumn dc)
		{
			_colIndex = colindex;
			_oldValue = old;
			_dc = dc;
		}


		/// <summary>
		/// Set to true if this edit is to be rejected.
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
		/// Gets or sets the old value of the column.
		/// </summary>
		public object OldValue
		{
			get
			{
				return _oldValue;
			}
			set
			{
				_oldValue = value;
			}
		}


		/// <summary>
		/// Index of the column being edited.
		/// </summary>
		public int ColIndex { get { return _colIndex; } }

		/// <summary>
		/// The column being edited.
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
