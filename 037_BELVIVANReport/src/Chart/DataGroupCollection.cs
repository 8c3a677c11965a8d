/*
 * Named collection type that DataGroup.Owner casts its owner to.
 */
#region NS
namespace BELVIVAN.Report.Chart
{
    public class DataGroupCollection : BELVIVAN.Document.NamedCollection<DataGroup>
	{
    }
	#endregion NS
}
