using System;
using System.Collections;

namespace C1.Olap
{
	/// <summary>
	/// Provides notifications when a list changes.
	/// </summary>
	public interface IBindingList : IList
	{
		/// <summary>
		/// Fired when the list changes.
		/// </summary>
		event EventHandler<ListChangedEventArgs> ListChanged;
	}
}
