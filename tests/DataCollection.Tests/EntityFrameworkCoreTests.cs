using System.Linq;
using System.Threading.Tasks;
using C1.DataCollection;
using C1.DataCollection.EntityFrameworkCore;
using Xunit;

namespace DataCollection.Tests
{
    public class EntityFrameworkCoreTests
    {
        [Fact]
        public async Task VirtualCollectionPagesSortsAndFilters()
        {
            using var context = new ShopContext(Db.Create());
            var collection = new C1EntityFrameworkCoreVirtualDataCollection<Product>(context, maxParallelRequests: 1) { PageSize = 40 };
            await collection.ConnectAsync();
            Assert.Equal(500, collection.Count);
            await collection.LoadAsync(455, 460);
            Assert.Equal(456, collection[455].Id);

            await collection.FilterAsync(new FilterTextExpression("Name", FilterOperation.StartsWith, "item 1", false, false));
            await collection.SortAsync(new[] { new SortDescription("Price", SortDirection.Descending) });
            Assert.Equal(100, collection.Count);
            await collection.LoadAsync(0, 99);
            Assert.Equal(Enumerable.Range(100, 100).Reverse().Select(i => (long)i), collection.Select(p => p.Id));
        }

        [Fact]
        public async Task NullFilterOnNumberColumnMatchesNoEmptyCells()
        {
            using var context = new ShopContext(Db.Create(20));
            var collection = new C1EntityFrameworkCoreVirtualDataCollection<Product>(context, maxParallelRequests: 1) { PageSize = 40 };
            await collection.ConnectAsync();
            await collection.FilterAsync(new FilterOperationExpression("Price", FilterOperation.NotEqual, null));
            Assert.Equal(20, collection.Count);
            await collection.FilterAsync(new FilterOperationExpression("Price", FilterOperation.Equal, null));
            Assert.Equal(0, collection.Count);
        }

        [Fact]
        public async Task CursorCollectionPagesToTheEnd()
        {
            using var context = new ShopContext(Db.Create(120));
            var collection = new C1EntityFrameworkCoreCursorDataCollection<Product>(context) { PageCount = 50 };
            await collection.SortAsync(new[] { new SortDescription("Id", SortDirection.Descending) });
            Assert.Equal(50, collection.Count);
            while (collection.HasMoreItems)
                await collection.LoadMoreItemsAsync();
            Assert.Equal(Enumerable.Range(1, 120).Reverse().Select(i => (long)i), collection.Select(p => p.Id));
        }

        [Fact]
        public async Task CursorCollectionEditsAddsAndRemovesRows()
        {
            var file = Db.Create(10);
            using var context = new ShopContext(file);
            var collection = new C1EntityFrameworkCoreCursorDataCollection<Product>(context);
            await collection.ConnectAsync();

            var edited = collection[2];
            edited.Name = "Renamed";
            Assert.Equal(2, await collection.ReplaceAsync(2, edited));
            Assert.Equal(10, await collection.InsertAsync(collection.Count, new Product { Name = "New", Price = 2 }));
            await collection.RemoveAsync(0);

            Assert.Equal(10, collection.Count);
            Assert.Equal("New", collection[9].Name);
            Assert.Equal(1, Db.Scalar(file, "SELECT COUNT(*) FROM Products WHERE Id = 3 AND Name = 'Renamed'"));
            Assert.Equal(1, Db.Scalar(file, "SELECT COUNT(*) FROM Products WHERE Id = 11 AND Name = 'New'"));
            Assert.Equal(0, Db.Scalar(file, "SELECT COUNT(*) FROM Products WHERE Id = 1"));
        }
    }
}
