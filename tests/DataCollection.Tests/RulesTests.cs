using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using C1.DataCollection;
using C1.DataCollection.AdoNet;
using C1.DataCollection.EntityFrameworkCore;
using C1.DataCollection.Serialization;
using Xunit;

namespace DataCollection.Tests
{
    public class RulesTests
    {
        private static FilterExpression OneOfOrNot() => new FilterNaryExpression(FilterCombination.Or, new FilterExpression[]
        {
            new FilterOperationExpression("Id", FilterOperation.IsOneOf, new object[] { 3, "7", 12L }),
            new FilterNotExpression(new FilterOperationExpression("Price", FilterOperation.LessThan, 735)),
        });

        [Fact]
        public async Task SqlFiltersConvertValuesAndEscapeText()
        {
            var file = Db.Create();
            using (var context = new ShopContext(file))
            {
                var ef = new C1EntityFrameworkCoreVirtualDataCollection<Product>(context);
                await ef.FilterAsync(OneOfOrNot());
                Assert.Equal(3 + 11, ef.Count); // ids 3, 7, 12 and prices >= 735 (ids 490..500)

                await ef.FilterAsync(new FilterTextExpression("Name", FilterOperation.Contains, "ITEM 00", true, false));
                Assert.Equal(0, ef.Count);
                await ef.FilterAsync(new FilterTextExpression("Name", FilterOperation.Contains, "item 00", false, false));
                Assert.Equal(9, ef.Count);
            }

            Db.Scalar(file, "UPDATE Products SET Name = 'O''Brien' WHERE Id = 5");
            using var connection = Db.Open(file);
            var ado = new C1AdoNetVirtualDataCollection<Product>(connection, "Products", maxParallelRequests: 1);
            await ado.FilterAsync(OneOfOrNot());
            Assert.Equal(14, ado.Count);
            await ado.FilterAsync(new FilterOperationExpression("Name", FilterOperation.EqualText, "O'Brien"));
            Assert.Equal(1, ado.Count);
        }

        [Fact]
        public void FiltersSurviveJsonAndEvaluateInMemory()
        {
            var options = new JsonSerializerOptions { Converters = { new FilterExpressionJsonConverter() } };
            var filter = FilterExpression.Combine(FilterCombination.And, OneOfOrNot(),
                new FilterTextExpression("Name", FilterOperation.Contains, "item", false, true));
            var copy = JsonSerializer.Deserialize<FilterExpression>(JsonSerializer.Serialize(filter, options), options);

            var items = Enumerable.Range(1, 500).Select(i => new Product { Id = i, Name = i == 7 ? "Items" : $"Item {i}", Price = i * 1.5 }).ToList();
            var expected = new long[] { 3, 12 }.Concat(Enumerable.Range(490, 11).Select(i => (long)i));
            Assert.Equal(expected, items.Where(filter.Matches).Select(p => p.Id));
            Assert.Equal(expected, items.Where(copy.Matches).Select(p => p.Id));
        }

        [Fact]
        public async Task InMemorySortIsStableWithNullsFirst()
        {
            var items = new[]
            {
                new Product { Id = 1, Name = "b", Price = 2 }, new Product { Id = 2, Name = null, Price = 1 },
                new Product { Id = 3, Name = "a", Price = 2 }, new Product { Id = 4, Name = "b", Price = 1 },
            };
            var collection = new C1DataCollection<Product>(items) { RunSynchronously = true };
            await collection.SortAsync(new SortDescription("Price", SortDirection.Descending), new SortDescription("Name", SortDirection.Ascending));
            Assert.Equal(new long[] { 3, 1, 2, 4 }, collection.Select(p => p.Id));
        }

        [Fact]
        public async Task PagingStopsAtTheEnd()
        {
            using var context = new ShopContext(Db.Create(100));
            var cursor = new C1EntityFrameworkCoreCursorDataCollection<Product>(context) { PageCount = 50 };
            await cursor.ConnectAsync();
            await cursor.LoadMoreItemsAsync();
            Assert.True(cursor.HasMoreItems); // a full last page can not tell that it is the last
            await cursor.LoadMoreItemsAsync();
            Assert.False(cursor.HasMoreItems);
            Assert.Equal(100, cursor.Count);

            var file = Db.Create(95);
            using var connection = Db.Open(file);
            var collection = new C1AdoNetVirtualDataCollection<Product>(connection, "Products", maxParallelRequests: 1) { PageSize = 20 };
            await collection.LoadAsync(90, 10_000);
            Assert.Equal(95, collection.Count);
            Assert.Equal(95, collection[94].Id);
            Db.Scalar(file, "DELETE FROM Products WHERE Id > 50");
            await collection.RefreshAsync();
            Assert.Equal(50, collection.Count);
        }
    }
}
