#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the %%%BandCollapsed%%% and %%%BandExpanded%%% events.
	/// </summary>
	public class BandEventArgs : System.EventArgs
    {
	    private int _band;
	    private bool _cancel;
	    internal BandEventArgs(int band)
	    {
		    _band = band;
	    }

	    /// <summary>
	    /// Index of the grid band
	    /// </summary>
	    public int Band => _band;

	    /// <summary>
	    /// Set to true to cancel the operation
	    /// </summary>
	    public bool Cancel
	    {
		    get { return _cancel; }
		    set { _cancel = value; }
	    }
    }
}
