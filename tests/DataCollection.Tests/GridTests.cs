using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using C1.DataCollection;
using Xunit;

namespace DataCollection.Tests
{
    /// <summary>
    /// The data-collection requests of the grids (WinUI and Blazor FlexGrid): a column sorting in its scope, the row
    /// cache the row collections are built on, the full-text search filter, and deleting a block of rows.
    /// </summary>
    public class GridTests
    {
        public class Order
        {
            public int Id { get; set; }
            public string Customer { get; set; }
            public string Product { get; set; }
            public double Amount { get; set; }
        }

        private static List<Order> Orders() => new List<Order>
        {
            new Order { Id = 1, Customer = "Ann", Product = "Tea", Amount = 30 },
            new Order { Id = 2, Customer = "Bob", Product = "Coffee", Amount = 10 },
            new Order { Id = 3, Customer = "Ann", Product = "Coffee", Amount = 20 },
            new Order { Id = 4, Customer = "Bob", Product = "Tea", Amount = 40 },
            new Order { Id = 5, Customer = "Joanna", Product = "Cocoa", Amount = 50 },
        };

        [Fact]
        public async Task ColumnSortsInItsScopeAndKeepsTheOtherColumnsSort()
        {
            var orders = new C1DataCollection<object>(Orders()) { RunSynchronously = true };
            await orders.SortAsync(new SortDescription("Customer", SortDirection.Ascending));
            var amountColumn = new C1ScopedDataCollection<object>(orders, "Amount");

            Assert.True(orders.CanSort("Amount"));
            Assert.Empty(amountColumn.GetSortDescriptions());
            Assert.False(amountColumn.CanSort(new SortDescription("Customer", SortDirection.Ascending)));

            await amountColumn.SortAsync(new SortDescription("Amount", SortDirection.Descending));

            Assert.Equal(new[] { "Customer", "Amount" }, orders.GetSortDescriptions().Select(sd => sd.SortPath));
            Assert.Equal(SortDirection.Descending, amountColumn.GetSortDescriptions().Single().Direction);
            Assert.Equal(new[] { 1, 3, 4, 2, 5 }, orders.Cast<Order>().Select(o => o.Id));
            // A column of a grid without data asks too.
            Assert.False(new C1ScopedDataCollection<object>(null, "Amount").CanSort("Amount"));
        }

        [Fact]
        public async Task CacheTellsRowsTheirPlaceBeforeAndAfterAChange()
        {
            var cache = new C1CacheDataCollection<string>(new ObservableCollection<string> { "a", "b", "c" }.AsDataCollection());
            var log = new List<string>();
            cache.ItemLoaded += (s, e) => log.Add($"load {e.Item}@{e.Index}");
            cache.ItemUnloaded += (s, e) => log.Add($"unload {e.Item}@{e.Index}");
            cache.CollectionChanging += (s, e) => log.Add("changing " + string.Join(",", cache.GetCachedItems(startIndex: 1).Select(li => $"{li.Item}@{li.Index}")));
            cache.CollectionChanged += (s, e) => log.Add("changed " + e.Action);

            Assert.Equal("c", cache[2]);
            Assert.Equal("a", cache[0]);
            Assert.Same(cache[2], cache[2]);
            await cache.InsertAsync(1, "x");
            await cache.RemoveAsync(0);

            Assert.Equal(new[]
            {
                "load c@2", "load a@0",
                "changing c@2", "load x@1", "changed Add",
                "changing x@1,c@3", "unload a@0", "changed Remove",
            }, log);
            Assert.Equal(new[] { "x@0", "c@2" }, cache.GetCachedItems().Select(li => $"{li.Item}@{li.Index}"));
        }

        [Fact]
        public void ResetOfACachedPartOfASequenceIsRaisedAtItsPlace()
        {
            var source = new ObservableCollection<string> { "a", "b" };
            var cache = new C1CacheDataCollection<string>(new C1SelectDataCollection<string, string>(source, (index, item) => item.ToUpper()))
            {
                NotifySourceResetAsReplace = true,
            };
            var rows = new C1SequenceDataCollection<string>(new IReadOnlyList<string>[] { new[] { "new row" }, cache });
            var changes = new List<NotifyCollectionChangedEventArgs>();
            rows.CollectionChanged += (s, e) => changes.Add(e);
            Assert.Equal("A", rows[1]);

            source.Clear();
            source.Add("c");

            Assert.Equal(new[] { "new row", "C" }, rows);
            Assert.Equal(NotifyCollectionChangedAction.Replace, changes[0].Action);
            Assert.Equal(1, changes[0].NewStartingIndex);
            Assert.Equal(new[] { "A", null }, changes[0].OldItems.Cast<string>());
            // The list's wrapper raises its Add as a reset, which comes as a replace too.
            Assert.Equal(NotifyCollectionChangedAction.Replace, changes[1].Action);
            Assert.Equal(new[] { "C" }, changes[1].NewItems.Cast<string>());
            Assert.Equal(1, changes[1].NewStartingIndex);
        }

        [Fact]
        public async Task SearchTextFiltersOrdersOnTheSearchedColumnsAndIsReadBack()
        {
            var orders = new C1DataCollection<object>(Orders()) { RunSynchronously = true };
            var fields = new[] { "Customer", "Product" };

            await orders.FilterAsync(FilterExpression.FromString("ann  tea", fields, true, false, false));
            Assert.Equal(new[] { 1 }, orders.Cast<Order>().Select(o => o.Id));
            Assert.Equal("ann tea", FilterExpression.QueryFromExpression(orders.GetFilterExpression(), fields));

            await orders.FilterAsync(FilterExpression.FromString("ann", fields, true, false, true));
            Assert.Equal(new[] { 1, 3 }, orders.Cast<Order>().Select(o => o.Id));

            await orders.FilterAsync(new FilterOperationExpression("Amount", FilterOperation.GreaterThan, 25.0));
            Assert.Equal("", FilterExpression.QueryFromExpression(orders.GetFilterExpression(), fields));
            Assert.Null(FilterExpression.FromString("  ", fields, true, false, false));
        }

        [Fact]
        public async Task DeletingABlockOfRowsRemovesEachOfItsItems()
        {
            var source = new ObservableCollection<Order>(Orders());
            var orders = source.AsDataCollection();

            Assert.False(orders.CanRemoveRange(3, 3));
            Assert.True(orders.CanRemoveRange(1, 3));
            await orders.RemoveRangeAsync(1, 3);

            Assert.Equal(new[] { 1, 5 }, source.Select(o => o.Id));
        }
    }
}
