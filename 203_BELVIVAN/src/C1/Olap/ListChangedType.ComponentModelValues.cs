namespace C1.Olap
{
	/// <summary type="enum">
	/// Indicates how a list changed.
	/// </summary>
	public enum ListChangedType
	{
		/// <summary>
		/// The list changed drastically (e.g. data was reloaded from database)
		/// and any previous references to list items should be discarded.
		/// </summary>
		Reset,

		/// <summary>
		/// An item was added to the list.
		/// </summary>
		ItemAdded,

		/// <summary>
		/// An item was removed from the list.
		/// </summary>
		ItemDeleted,

		/// <summary>
		/// An item was moved to a different position.
		/// </summary>
		ItemMoved,

		/// <summary>
		/// An item changed position (but still same list).
		/// </summary>
		ItemChanged,

		/// <summary>
		/// A property has been added.
		/// </summary>
		PropertyDescriptorAdded,

		/// <summary>
		/// A property has been removed.
		/// </summary>
		PropertyDescriptorDeleted,

		/// <summary>
		/// A property has changed.
		/// </summary>
		PropertyDescriptorChanged
	}
}
