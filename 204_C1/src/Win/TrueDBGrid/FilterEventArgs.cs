#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the FilterChanged event.
	/// </summary>
	public class FilterEventArgs: System.EventArgs
	{
		private string _condition = string.Empty;

		internal FilterEventArgs(string cond)
		{
			_condition = cond;
		}
		/// <summary>
		/// The condition that has been set.
		/// </summary>
		public string Condition {get{return _condition;}}
	}
}
