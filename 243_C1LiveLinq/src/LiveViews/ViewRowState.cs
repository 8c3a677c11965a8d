using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews
{
	/// <summary>
	/// Describes the state of the <see cref="ViewRow"/> object.
	/// </summary>
	public enum ViewRowState
	{
		Unmodified,
		Modified,
		New,
		Detached
	}
}
