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
    public class ViewTests
    {
        private static List<Product> Items(int count) =>
            Enumerable.Range(1, count).Select(i => new Product { Id = i, Name = i % 2 == 0 ? "even" : "odd", Price = i % 3 }).ToList();

        private static C1SelectManyDataCollection<object, object> Flatten(IDataCollection<object> groups) =>
            new C1SelectManyDataCollection<object, object>(groups, (index, item) => (IDataCollectionGroup<object, object>)item);

        [Fact]
        public async Task SelectManyFlattensTheGroupsMadeWhenGroupChanges()
        {
            var collection = new C1DataCollection<object>(Items(6)) { RunSynchronously = true };
            IDataCollection<object> items = collection;
            EventHandler groupChanged = (s, e) => items = Flatten(collection);
            collection.AttachGroupChanged(groupChanged);
            await collection.GroupAsync("Name");
            collection.DetachGroupChanged(groupChanged);

            var flat = Assert.IsType<C1SelectManyDataCollection<object, object>>(items);
            Assert.Equal(new long[] { 1, 3, 5, 2, 4, 6 }, flat.Cast<Product>().Select(p => p.Id));
            Assert.Equal(new long[] { 5, 2 }, flat.GetLoadedItems().Where(li => li.Index is 2 or 3).Select(li => ((Product)li.Item).Id));

            var resets = 0;
            flat.CollectionChanged += (s, e) => resets += e.Action == NotifyCollectionChangedAction.Reset ? 1 : 0;
            await collection.GroupAsync("Price");
            Assert.Same(flat, items);
            Assert.Equal(1, resets);
            Assert.Equal(new long[] { 1, 4, 2, 5, 3, 6 }, flat.Cast<Product>().Select(p => p.Id));
        }

        [Fact]
        public async Task SequenceRaisesChangesOfItsListsAtTheirPlace()
        {
            var rows = new ObservableCollection<string> { "a", "b" };
            var dataRows = rows.AsDataCollection();
            var sequence = new C1SequenceDataCollection<string>(null);
            sequence.Collections.Add(dataRows);
            sequence.Collections.Insert(0, new[] { "header" });
            Assert.Equal(new[] { "header", "a", "b" }, sequence);

            NotifyCollectionChangedEventArgs raised = null;
            sequence.CollectionChanged += (s, e) => raised = e;
            await dataRows.InsertAsync(1, "c");
            Assert.Equal(new[] { "a", "c", "b" }, rows);
            Assert.Equal(NotifyCollectionChangedAction.Add, raised.Action);
            Assert.Equal(2, raised.NewStartingIndex);

            sequence.Collections.Move(0, 1);
            Assert.Equal(NotifyCollectionChangedAction.Reset, raised.Action);
            Assert.Equal(new[] { "a", "c", "b", "header" }, sequence);
        }

        [Fact]
        public async Task SelectShowsSelectedItemsAndEditsTheSource()
        {
            var source = Items(3);
            var select = new C1SelectDataCollection<Product, string>(new C1DataCollection<Product>(source), (index, p) => index + ":" + p.Name);
            Assert.Equal(new[] { "0:odd", "1:even", "2:odd" }, select);

            NotifyCollectionChangedEventArgs raised = null;
            select.CollectionChanged += (s, e) => raised = e;
            await select.InsertAsync(0, new Product { Id = 9, Name = "new" });
            Assert.Equal(9, source[0].Id);
            Assert.Equal(new object[] { "0:new" }, raised.NewItems.Cast<object>());
            Assert.Equal(4, select.Count);
        }

        [Fact]
        public void FilterPartsAreReplacedAndRemovedByScope()
        {
            var filter = ((FilterExpression)null).ReplaceExpressionInScope("Name", new FilterOperationExpression("Name", FilterOperation.Equal, "odd"));
            filter = filter.ReplaceExpressionInScope("Price", new FilterOperationExpression("Price", FilterOperation.GreaterThan, 0.0));
            filter = filter.ReplaceExpressionInScope("Name", FilterExpression.Combine(FilterCombination.Or,
                new FilterOperationExpression("Name", FilterOperation.Equal, "even"), new FilterOperationExpression("Name", FilterOperation.Equal, "none")));
            Assert.Equal(new long[] { 2, 4 }, Items(6).Where(filter.Matches).Select(p => p.Id));

            filter = filter.RemoveExpressionInScope("Price");
            Assert.Equal(new long[] { 2, 4, 6 }, Items(6).Where(filter.Matches).Select(p => p.Id));
            Assert.Null(filter.RemoveExpressionInScope("Name"));
        }

        private class Names : C1DataCollectionList<string>
        {
            public Names() : base(null)
            {
            }
        }

        [Fact]
        public void ListEditsItsCollectionAndRaisesItsChanges()
        {
            var list = new Names();
            var raised = new List<NotifyCollectionChangedAction>();
            list.CollectionChanged += (s, e) => raised.Add(e.Action);
            list.Add("b");
            list.Insert(0, "a");
            list[1] = "c";
            Assert.True(list.Remove("a"));
            Assert.Equal(new[] { "c" }, list);
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Remove }, raised);
        }

        [Fact]
        public void NewItemIsMadeOfTheSourceItemType()
        {
            var source = Items(2);
            IDataCollection<object> collection = new C1DataCollection<object>(new C1DataCollection<object>(source));
            Assert.Equal(typeof(Product), collection.GetItemType());
            Assert.IsType<Product>(collection.CreateNewItem());
            Assert.Same(source, collection.GetSource());
        }
    }
}
