/*
 * Declares removal of an index definition from a collection, with success reported as a bool.
 */
namespace C1.LiveLinq.Indexing
{
	internal interface IDefinitionCollection<T>
	{
		bool Remove(IndexDefinition<T> definition);
	}
}
