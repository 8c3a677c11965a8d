using SmartAssembly.Attributes;

#if !SL
#endif

#pragma warning disable 1591

namespace C1.LiveLinq.DataStructures
{
	/// <summary>
	/// Provides ability to control notification during collection changes.
	/// </summary>
	internal interface IWithEvents
	{
		/// <summary>
		/// Defines whether change events should be raised during this node's lifetime.
		/// </summary>
		bool DefaultRaiseEvents { get; set; }
	}

	internal enum NodeColor
	{
		Red, Black
	}
}
