using System.Windows;

namespace C1.Data.DataSource
{
	/// <summary>
	/// Represents a collection of <see cref="SortDescriptor"/> objects that are applied to a collection of objects before displaying them.
	/// </summary>
    public class SortDescriptorCollection : DependencyObjectCollection<SortDescriptor>
    {
    }
}
