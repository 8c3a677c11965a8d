using C1.FlexMap;
using System;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a map slices collection.
	/// </summary>
	public class MapSlicesCollection : MapCollectionBase<MapSlice>
	{
		/// <summary>
		/// Slices are immutable and need constructor arguments, so the collection never creates one
		/// itself.
		/// </summary>
		internal override MapSlice CreateNew()
		{
			throw new NotSupportedException();
        }
    }
}
