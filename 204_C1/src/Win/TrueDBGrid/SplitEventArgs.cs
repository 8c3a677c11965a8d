#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the SplitChange event.
	/// </summary>
	public class SplitEventArgs : System.EventArgs
	{
		private int _splitIndex;
		internal SplitEventArgs(int split)
		{
			_splitIndex = split;
		}
		/// <summary>
		/// Index of the split which generated the event.
		/// </summary>
		public int SplitIndex
		{
			get{return _splitIndex;}
		}
	}
}
