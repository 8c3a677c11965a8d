using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using C1.DataCollection;
using C1.DataEngine;
using GrapeCity.Enterprise.Data.DataSource.Csv;
using Xunit;

namespace DataEngine.Tests
{
    /// <summary>
    /// C1DataEngineCollection over a query of a table imported from CSV.
    /// </summary>
    public class CollectionTests : IDisposable
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), "de-coll-" + Guid.NewGuid().ToString("N"));
        readonly Workspace _workspace = new Workspace();
        readonly C1DataEngineCollection _collection;

        public CollectionTests()
        {
            Directory.CreateDirectory(_folder);
            var csv = Path.Combine(_folder, "orders.csv");
            File.WriteAllText(csv, "Country,Price,Qty\nFrance,2.5,3\nGermany,10,1\nGermany,2.5,5\nFrance,7.25,\nItaly,10,4\n");
            _workspace.Init(_folder);
            using (var connection = new GcCsvConnection("Uri=" + csv))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "select * from DefaultTable";
                new DbConnector(_workspace, connection, command).GetData("Orders");
            }
            var query = QueryFactory.CreateQueryFromRuntimeQuery(_workspace, new RuntimeQuery
            {
                name = "Base",
                tables = new[] { "Orders" },
                columns = new[] { new RuntimeColumn("Orders.Country", null, null), new RuntimeColumn("Orders.Price", null, null), new RuntimeColumn("Orders.Qty", null, null) },
            });
            _collection = new C1DataEngineCollection(_workspace, query);
        }

        public void Dispose()
        {
            _collection.Dispose();
            _workspace.Dispose();
            Directory.Delete(_folder, true);
        }

        object[] Column(string name) => Enumerable.Range(0, _collection.Count).Select(i => _collection[i].GetType().GetProperty(name).GetValue(_collection[i])).ToArray();

        [Fact]
        public void Items_wrap_the_query_rows_with_nullable_properties()
        {
            Assert.Equal(5, _collection.Count);
            Assert.Same(_collection[3], _collection[3]);
            Assert.Equal(typeof(long?), _collection.GetItemType().GetProperty("Qty").PropertyType);
            Assert.Equal(new object[] { 3L, 1L, 5L, null, 4L }, Column("Qty"));
        }

        [Fact]
        public async Task Filter_runs_a_query_and_keeps_the_sort()
        {
            await _collection.SortAsync(new[] { new SortDescription("Qty", SortDirection.Descending) });
            var filter = new FilterBinaryExpression(FilterCombination.And,
                new FilterOperationExpression("Price", FilterOperation.LessThan, 8.0),
                new FilterBinaryExpression(FilterCombination.And,
                    new FilterOperationExpression("Country", FilterOperation.StartsWith, "G"),
                    new FilterOperationExpression("Qty", FilterOperation.IsOneOf, new object[] { 5L, 1L })));
            Assert.True(_collection.CanFilter(filter));
            await _collection.FilterAsync(filter);
            Assert.Equal(new object[] { 5L }, Column("Qty"));
            Assert.Equal("Qty", _collection.SortDescriptions.Single().SortPath);
            await _collection.FilterAsync(null);
            Assert.Equal(new object[] { 5L, 4L, 3L, 1L, null }, Column("Qty"));
        }

        [Fact]
        public async Task Or_on_one_column_selects_either_side()
        {
            var filter = FilterExpression.Combine(FilterCombination.Or,
                new FilterOperationExpression("Price", FilterOperation.GreaterThan, 8.0),
                new FilterOperationExpression("Price", FilterOperation.LessThan, 3.0));
            await _collection.FilterAsync(filter);
            Assert.Equal(new object[] { 2.5, 10.0, 2.5, 10.0 }, Column("Price"));
        }

        [Fact]
        public async Task Unsupported_filters_and_sorts_are_refused()
        {
            var acrossColumns = FilterExpression.Combine(FilterCombination.Or,
                new FilterOperationExpression("Price", FilterOperation.GreaterThan, 8.0),
                new FilterOperationExpression("Qty", FilterOperation.LessThan, 3L));
            Assert.False(_collection.CanFilter(acrossColumns));
            await Assert.ThrowsAsync<NotSupportedException>(() => _collection.FilterAsync(acrossColumns));
            // An And holding an Or (here beside an And) is refused, not read as one And.
            var orInAnd = new FilterBinaryExpression(FilterCombination.And,
                FilterExpression.Combine(FilterCombination.Or,
                    new FilterOperationExpression("Price", FilterOperation.GreaterThan, 8.0),
                    new FilterOperationExpression("Price", FilterOperation.LessThan, 3.0)),
                new FilterBinaryExpression(FilterCombination.And,
                    new FilterOperationExpression("Country", FilterOperation.StartsWith, "G"),
                    new FilterOperationExpression("Qty", FilterOperation.LessThan, 3L)));
            Assert.False(_collection.CanFilter(orInAnd));
            Assert.False(_collection.CanSort(null));
            Assert.False(_collection.CanSort(new SortDescription("Price", SortDirection.Ascending), new SortDescription("Qty", SortDirection.Ascending)));
        }

        [Fact]
        public async Task Dispose_deletes_the_filter_results()
        {
            await _collection.FilterAsync(new FilterOperationExpression("Country", FilterOperation.Equal, "Italy"));
            Assert.Equal(3, _workspace.Meta.GetFiles("query1", ClearFileType.All).Count());
            _collection.Dispose();
            Assert.Empty(_workspace.Meta.GetFiles("query1", ClearFileType.All));
            Assert.Equal(3, _workspace.Meta.GetFiles("Base", ClearFileType.All).Count());
        }
    }
}
