/*
 * Declares a paired BeginUpdate and EndUpdate for an indexed data table.
 */
namespace C1.LiveLinq.AdoNet
{
	internal interface IIndexedDataTable
	{
		void BeginUpdate();
		void EndUpdate();
	}
}
