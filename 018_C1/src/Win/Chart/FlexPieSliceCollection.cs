using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents a collection of pie slices.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class FlexPieSliceCollection : ObservableCollection<FlexPieSlice>
	{
	}
}
