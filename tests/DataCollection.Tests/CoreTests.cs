using System.Linq;
using System.Threading.Tasks;
using C1.DataCollection;
using Xunit;

namespace DataCollection.Tests
{
    public class CoreTests
    {
        private static Product[] Items(int count) =>
            Enumerable.Range(1, count).Select(i => new Product { Id = i, Name = i % 2 == 0 ? "even" : "odd", Price = i % 3 }).ToArray();

        [Fact]
        public async Task InMemoryCollectionGroupsByLevels()
        {
            var collection = new C1DataCollection<object>(Items(12)) { RunSynchronously = true };
            Assert.True(collection.CanGroup("Name"));
            await collection.GroupAsync("Name", "Price");

            var groups = collection.Cast<IDataCollectionGroup<object, object>>().ToList();
            Assert.Equal(new object[] { "odd", "even" }, groups.Select(g => g.Group));
            var odd = groups[0].Cast<IDataCollectionGroup<object, object>>().ToList();
            Assert.Equal(new object[] { 1.0, 0.0, 2.0 }, odd.Select(g => g.Group));
            Assert.Equal(new long[] { 1, 7 }, odd[0].Cast<Product>().Select(p => p.Id));
            Assert.Equal(1, odd[0].Level);
            Assert.False(collection.CanRemove(0));

            await collection.GroupAsync(System.Array.Empty<string>());
            Assert.Equal(12, collection.Count);
        }

        [Fact]
        public async Task PagedCollectionMovesBetweenPagesAndEditsItsSource()
        {
            var source = Items(25).ToList();
            var paged = new C1PagedDataCollection<Product>(new C1DataCollection<Product>(source) { RunSynchronously = true }) { RunSynchronously = true };
            Assert.Equal(3, paged.GetPagesCount());

            await paged.MoveToPageAsync(2);
            Assert.Equal(new long[] { 21, 22, 23, 24, 25 }, paged.Select(p => p.Id));

            await paged.FilterAsync(new FilterOperationExpression("Name", FilterOperation.EqualText, "ODD"));
            Assert.Equal(2, paged.GetPagesCount());
            Assert.Equal(1, paged.GetCurrentPage());
            Assert.Equal(new long[] { 21, 23, 25 }, paged.Select(p => p.Id));

            await paged.RemoveAsync(1);
            Assert.DoesNotContain(source, p => p.Id == 23);
            Assert.Equal(new long[] { 21, 25 }, paged.Select(p => p.Id));
        }
    }
}
