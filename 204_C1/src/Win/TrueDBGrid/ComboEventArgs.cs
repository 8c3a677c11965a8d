#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the ComboSelect event.
	/// </summary>
	public class ComboEventArgs : ColEventArgs
	{
		private int _selectedIndex;
		internal ComboEventArgs(int colindex, int selectedIndex, C1DisplayColumn dc)
			: base(colindex,dc)
		{
			_selectedIndex = selectedIndex;
		}

		/// <summary>
		/// The index of the item selected in the ValueItems collection.
		/// </summary>
		public int SelectedIndex{get{return _selectedIndex;}}
	}
}
