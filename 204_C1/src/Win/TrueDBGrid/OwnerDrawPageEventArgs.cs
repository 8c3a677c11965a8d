#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the OwnerDrawPrint event.
	/// </summary>
	public class OwnerDrawPageEventArgs : System.EventArgs
	{
		private C1OwnerDrawPrint _ownerDrawPrint;
		internal OwnerDrawPageEventArgs(C1OwnerDrawPrint odp)
		{
			_ownerDrawPrint = odp;
		}
		/// <summary>
		/// Object that provides content positioning information for printing with the OwnerDrawPrint event.
		/// </summary>
		public C1OwnerDrawPrint OwnerDrawPrint
		{
			get{return _ownerDrawPrint;}
		}
	}
}
