using System.Runtime.CompilerServices;
using System.Windows;

namespace C1.Data.DataSource
{
    /// <summary>
	/// Represents a collection of <see cref="FilterDescriptor"/> objects that control how data are filtered.
	/// </summary>
	public class FilterDescriptorCollection : DependencyObjectCollection<FilterDescriptor>
    {
    }
}
