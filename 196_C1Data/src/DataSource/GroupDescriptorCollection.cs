using System.Windows;

namespace C1.Data.DataSource
{
	/// <summary>
	/// Represents a collection of <see cref="GroupDescriptor"/> objects that are applied to a collection of objects before grouping them.
	/// </summary>
    public class GroupDescriptorCollection : DependencyObjectCollection<GroupDescriptor>
    {
    }
}
