/*
 * Finds an item's index by name and reads items by index.
 */
namespace BELVIVAN.Report
{
	internal interface INamedList
	{
		int IndexByName(string name);
		object this[int index] { get; }
	}
}
