using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;
using C1.DataCollection;
using C1.DataCollection.AdoNet;
using Xunit;

namespace DataCollection.Tests
{
    public class AdoNetTests
    {
        public class Note : AdoNetDataCollectionRecord
        {
            public string Text { get; set; }
        }

        public class Visit
        {
            public long Id { get; set; }
            public DateTime Day { get; set; }
        }
        private class PageLog : C1AdoNetVirtualDataCollection
        {
            public PageLog(System.Data.Common.DbConnection connection) : base(connection, "Products", maxParallelRequests: 1) { }

            public List<int> Pages { get; } = new List<int>();

            protected override Task<Tuple<int, IReadOnlyList<object>>> GetPageAsync(int pageIndex, int startingIndex, int count,
                IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null, CancellationToken cancellationToken = default)
            {
                lock (Pages)
                    Pages.Add(pageIndex);
                return base.GetPageAsync(pageIndex, startingIndex, count, sortDescriptions, filterExpression, cancellationToken);
            }
        }

        [Fact]
        public async Task VirtualCollectionLoadsPagesAsTheyAreRead()
        {
            var file = Db.Create();
            using var connection = Db.Open(file);
            var collection = new PageLog(connection) { PageSize = 50 };
            await collection.ConnectAsync();
            Assert.Equal(500, collection.Count);
            Assert.Equal(new[] { 0 }, collection.Pages);
            Assert.Equal("Item 001", collection[0].GetPropertyValue<string>("Name"));
            Assert.Equal(Enumerable.Range(0, 50), collection.GetLoadedItems().Select(li => li.Index));

            var loaded = new TaskCompletionSource<bool>();
            collection.CollectionChanged += (s, e) => loaded.TrySetResult(e.Action == NotifyCollectionChangedAction.Replace && e.NewStartingIndex == 300);
            Assert.Null(collection[320]);
            Assert.True(await loaded.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            Assert.Equal(321L, collection[320].GetPropertyValue<long>("Id"));

            await collection.LoadAsync(120, 160);
            Assert.Equal(new[] { 0, 2, 3, 6 }, collection.Pages.OrderBy(p => p));
            Assert.Equal(161L, collection[160].GetPropertyValue<long>("Id"));
        }

        [Fact]
        public async Task CursorCollectionReadsForwardToTheEnd()
        {
            var file = Db.Create(120);
            using var connection = Db.Open(file);
            var collection = new C1AdoNetCursorDataCollection<Product>(connection, "Products", pageSize: 50);
            await collection.ConnectAsync();
            Assert.Equal(50, collection.Count);

            while (collection.HasMoreItems)
                await collection.LoadMoreItemsAsync();

            Assert.Equal(120, collection.Count);
            Assert.Equal(Enumerable.Range(1, 120).Select(i => (long)i), collection.Select(p => p.Id));
        }

        [Fact]
        public async Task VirtualCollectionSortsAndFilters()
        {
            var file = Db.Create();
            using var connection = Db.Open(file);
            var collection = new C1AdoNetVirtualDataCollection<Product>(connection, "Products", maxParallelRequests: 1);
            await collection.FilterAsync(FilterExpression.Combine(FilterCombination.And,
                new FilterOperationExpression("Price", FilterOperation.GreaterThan, 300.0),
                new FilterOperationExpression("Name", FilterOperation.EndsWith, "5")));
            await collection.SortAsync(new[] { new SortDescription("Id", SortDirection.Descending) });

            // Ids 201..500 ending in 5: 205, 215, ..., 495.
            Assert.Equal(30, collection.Count);
            await collection.LoadAsync(0, collection.Count - 1);
            Assert.Equal(495, collection[0].Id);
            Assert.Equal(205, collection[29].Id);
        }

        [Fact]
        public async Task CursorCollectionEditsAddsAndRemovesRows()
        {
            var file = Db.Create(10);
            using var connection = Db.Open(file);
            var collection = new C1AdoNetCursorDataCollection<Product>(connection, "Products");
            await collection.ConnectAsync();

            var edited = collection[2];
            edited.Name = "Renamed";
            await collection.ReplaceAsync(2, edited);
            await collection.InsertAsync(collection.Count, new Product { Id = 11, Name = "New", Price = 2 });
            await collection.RemoveAsync(0);

            Assert.Equal(10, collection.Count);
            Assert.Equal("Renamed", collection[1].Name);
            Assert.Equal(11, collection[9].Id);
            Assert.Equal(1, Db.Scalar(file, "SELECT COUNT(*) FROM Products WHERE Id = 3 AND Name = 'Renamed'"));
            Assert.Equal(1, Db.Scalar(file, "SELECT COUNT(*) FROM Products WHERE Id = 11 AND Name = 'New'"));
            Assert.Equal(0, Db.Scalar(file, "SELECT COUNT(*) FROM Products WHERE Id = 1"));
        }

        [Fact]
        public void CancelAfterARepeatedBeginEditRestoresTheValueBeforeTheFirst()
        {
            // A bound grid begins the edit again for each cell of the row.
            var note = new Note { Text = "first" };
            note.BeginEdit();
            note.Text = "second";
            note.BeginEdit();
            note.Text = "third";
            note.CancelEdit();
            Assert.Equal("first", note.Text);
        }

        [Fact]
        public async Task EditedDateIsWrittenInIsoFormUnderAGermanCulture()
        {
            var file = Db.Create(0);
            using (var setup = Db.Open(file))
            {
                setup.Open();
                using var create = setup.CreateCommand();
                create.CommandText = "CREATE TABLE Visits (Id INTEGER PRIMARY KEY, Day TEXT NOT NULL); INSERT INTO Visits VALUES (1, '2020-01-01T00:00:00')";
                create.ExecuteNonQuery();
            }
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using var connection = Db.Open(file);
                var collection = new C1AdoNetCursorDataCollection<Visit>(connection, "Visits");
                await collection.ConnectAsync();
                var edited = collection[0];
                edited.Day = new DateTime(2020, 2, 13, 10, 30, 0);
                await collection.ReplaceAsync(0, edited);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }

            Assert.Equal(1, Db.Scalar(file, "SELECT COUNT(*) FROM Visits WHERE Day = '2020-02-13T10:30:00'"));
        }
    }
}
