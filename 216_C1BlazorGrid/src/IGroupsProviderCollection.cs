/*
 * Lets a collection read and change where its group rows appear.
 */
namespace C1.Blazor.Grid
{
    internal interface IGroupsProviderCollection
    {
        GridGroupRowPosition GroupRowPosition { get; set; }
    }
}
