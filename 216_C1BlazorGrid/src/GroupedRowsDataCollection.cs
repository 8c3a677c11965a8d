/*
 * Caches the rows of one grouping level built by a GroupedRowsInnerDataCollection, and passes
 * group-row position and details-factory settings straight through to that inner source.
 */
using C1.DataCollection;
using System;

namespace C1.Blazor.Grid
{
    internal class GroupedRowsDataCollection : C1CacheDataCollection<GridRow>, IDetailsProviderCollection, IGroupsProviderCollection
    {
        public GroupedRowsDataCollection(int level, GridGroupRow parentRow, GridGroupRowPosition groupRowPosition, IDataCollection<object> groups, Func<GridRow, GridRow> createDetails) : base(
            new GroupedRowsInnerDataCollection(level, parentRow, groupRowPosition, groups, createDetails))
        {
            // Turns on NotifySourceResetAsReplace for this cache.
            NotifySourceResetAsReplace = true;
        }

        GridGroupRowPosition IGroupsProviderCollection.GroupRowPosition
        {
            // The cast relies on Source being the inner collection passed to the base constructor.
            get => (Source as IGroupsProviderCollection).GroupRowPosition; 
            set => (Source as IGroupsProviderCollection).GroupRowPosition = value;
        }

        void IDetailsProviderCollection.SetCreateDetails(Func<GridRow, GridRow> createDetails)
        {
            (Source as IDetailsProviderCollection).SetCreateDetails(createDetails);
        }
    }
}
