using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using BELVIVAN.LiveLinq;
using C1.LiveLinq;
using C1.LiveLinq.AdoNet;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Xml;
using Xunit;

public class LiveViewTests
{
    public class Order : INotifyPropertyChanged
    {
        private int _customerId;
        private decimal _amount;

        public int Id { get; set; }

        public static int CustomerIdReads;

        public int CustomerId
        {
            get { CustomerIdReads++; return _customerId; }
            set { _customerId = value; OnPropertyChanged(); }
        }

        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }

    [Fact]
    public void IndexedWhereReturnsTheRowsOfLinqToObjects()
    {
        var orders = new IndexedCollection<Order>();
        for (int i = 0; i < 1000; i++)
            orders.Add(new Order { Id = i, CustomerId = i % 37, Amount = i % 100 });
        orders.Indexes.Add(o => o.CustomerId);

        Order.CustomerIdReads = 0;
        var indexed = orders.Where(o => o.CustomerId == 5).Select(o => o.Id).OrderBy(id => id).ToList();
        // The index answers the query: no order's CustomerId is read again.
        Assert.Equal(0, Order.CustomerIdReads);
        var expected = orders.AsEnumerable().Where(o => o.CustomerId == 5).Select(o => o.Id).OrderBy(id => id).ToList();

        Assert.Equal(expected, indexed);
        Assert.Equal(27, indexed.Count);
    }

    [Fact]
    public void LivePageAndOrderedSyncFollowInserts()
    {
        var source = new ObservableCollection<int>(Enumerable.Range(0, 10));
        var page = C1.CollectionExtensions.LivePage<int>(source, 3, 1);
        var copy = new List<int>();
        C1.CollectionExtensions.SyncOneWay<int>(source, copy, null, false);

        source.Insert(0, 100);
        Assert.Equal(new[] { 2, 3, 4 }, page);
        source.Insert(4, 200);
        Assert.Equal(new[] { 2, 200, 3 }, page);
        source[0] = 7;
        Assert.Equal(source, copy);
    }

    [Fact]
    public void IndexedGroupByResultMayHoldALambda()
    {
        var orders = new IndexedCollection<Order>();
        for (int i = 0; i < 10; i++)
            orders.Add(new Order { Id = i, CustomerId = i % 3, Amount = i });

        var big = orders.GroupBy(o => o.CustomerId, o => o.Amount, (c, amounts) => new { c, n = amounts.Count(a => a > 4) });

        Assert.Equal(new[] { 2, 1, 2 }, big.AsEnumerable().OrderBy(g => g.c).Select(g => g.n));
    }

    [Fact]
    public void UntypedIndexJoinConvertsKeys()
    {
        var orders = new IndexedCollection<Order>();
        for (int i = 0; i < 5; i++)
            orders.Add(new Order { Id = i, CustomerId = i });
        var byId = (Index<Order>)orders.Indexes.Add(o => o.Id);
        var byCustomer = (Index<Order>)orders.Indexes.Add(o => (int?)o.CustomerId);

        // Long keys meet an int index; int keys still meet an int? index.
        Assert.Equal(new[] { 1, 3 }, byId.Join(new long[] { 1, 3 }, k => (object)k, (o, k) => o.Id, JoinOperator.Equal).OrderBy(id => id));
        Assert.Equal(new[] { 1, 3 }, byCustomer.Join(new[] { 1, 3 }, k => (object)k, (o, k) => o.Id, JoinOperator.Equal).OrderBy(id => id));
    }

    [Fact]
    public void IndexJoinsByRange()
    {
        var orders = new IndexedCollection<Order>();
        for (int i = 0; i < 5; i++)
            orders.Add(new Order { Id = i });
        var byId = (Index<Order, int>)orders.Indexes.Add(o => o.Id);

        Assert.Equal(new[] { 0, 1 }, byId.Join(new[] { 2 }, k => k, (o, k) => o.Id, JoinOperator.Less).OrderBy(id => id));
    }

    [Fact]
    public void LiveViewFollowsAddChangeAndRemove()
    {
        var orders = new ObservableCollection<Order>();
        for (int i = 0; i < 10; i++)
            orders.Add(new Order { Id = i, CustomerId = i % 3, Amount = i * 10 });
        View<Order> big = orders.AsLive().Where(o => o.Amount >= 50);
        Assert.Equal(5, big.Count);

        var added = new Order { Id = 10, Amount = 500 };
        orders.Add(added);
        Assert.Equal(6, big.Count);
        Assert.Contains(added, big);

        orders[0].Amount = 1000;
        Assert.Equal(7, big.Count);
        Assert.Contains(orders[0], big);

        orders.Remove(added);
        Assert.Equal(6, big.Count);
        Assert.DoesNotContain(added, big);
    }

    [Fact]
    public void LiveSumKeepsFollowingAfterANullIsRemoved()
    {
        var orders = new ObservableCollection<Order>();
        for (int i = 0; i < 3; i++)
            orders.Add(new Order { Id = i, Amount = i });
        // The order without an amount gives a null item.
        var sum = orders.AsLive().Select(o => o.Amount == 0 ? (decimal?)null : o.Amount).LiveSum();
        Assert.Equal(3m, sum.Value);

        orders.RemoveAt(0);
        orders.Add(new Order { Id = 3, Amount = 4 });
        Assert.Equal(7m, sum.Value);
    }

    [Fact]
    public void XmlLiveViewSeesAnAddedElement()
    {
        var doc = XDocument.Parse("<orders><order id='1'/><order id='2'/></orders>");
        var view = doc.AsLive().Descendants("order");
        Assert.Equal(2, view.Count);

        doc.Root.Add(new XElement("order", new XAttribute("id", 3)));

        Assert.Equal(3, view.Count);
        Assert.Equal(new[] { "1", "2", "3" }, view.Select(e => (string)e.Attribute("id")).ToArray());
    }

    [Fact]
    public void DataTableLiveViewFollowsAnAddedRow()
    {
        var table = new DataTable("Orders");
        table.Columns.Add("Id", typeof(int));
        table.Columns.Add("Amount", typeof(decimal));
        table.Rows.Add(1, 10m);
        table.Rows.Add(2, 60m);
        var view = table.AsLive().Where(r => r.Field<decimal>("Amount") > 50m);
        Assert.Equal(1, view.Count);

        table.Rows.Add(3, 70m);

        Assert.Equal(2, view.Count);
        Assert.Equal(new[] { 2, 3 }, view.Select(r => r.Field<int>("Id")).OrderBy(i => i).ToArray());
    }

    public class OrderInfo
    {
        public virtual int Id { get; set; }
        public virtual decimal Amount { get; set; }
    }

    [Fact]
    public void LiveViewItemOfANewClassDescribesItsProperties()
    {
        var orders = new ObservableCollection<Order> { new Order { Id = 1, Amount = 5 } };
        var item = orders.AsLive().Select(o => new OrderInfo { Id = o.Id, Amount = o.Amount }).First();

        var properties = TypeDescriptor.GetProperties(item);

        Assert.Equal(1, properties["Id"].GetValue(item));
        Assert.Equal(5m, properties["Amount"].GetValue(item));
    }

    [Fact]
    public void XmlLiveViewDropsAnElementRenamedOutOfItsFilter()
    {
        var doc = XDocument.Parse("<orders><order id='1'/><order id='2'/></orders>");
        var view = doc.AsLive().Elements("orders").Elements("order");
        Assert.Equal(2, view.Count);

        doc.Root.Elements().First().Name = "cancelled";

        Assert.Equal(new[] { "2" }, view.Select(e => (string)e.Attribute("id")).ToArray());
    }

    [Fact]
    public void IndexedUnionOfContainsListsReadsBothLists()
    {
        var orders = new IndexedCollection<Order>();
        for (int i = 0; i < 100; i++)
            orders.Add(new Order { Id = i, CustomerId = i % 10 });
        orders.Indexes.Add(o => o.CustomerId);

        var repeated = new[] { 1, 1, 1 };
        var some = new[] { 1, 2 };
        var either = orders.Where(o => repeated.Contains(o.CustomerId) || some.Contains(o.CustomerId)).Select(o => o.Id).OrderBy(id => id).ToList();
        Assert.Equal(orders.AsEnumerable().Where(o => o.CustomerId == 1 || o.CustomerId == 2).Select(o => o.Id).OrderBy(id => id), either);
    }

    [Fact]
    public void IndexedQueriesKeepTheIndexesTheyFind()
    {
        var orders = new IndexedCollection<Order>();
        for (int i = 0; i < 100; i++)
            orders.Add(new Order { Id = i, CustomerId = i % 10, Amount = i % 7 });
        orders.Indexes.Add(o => o.CustomerId);
        orders.Indexes.Add(o => o.Amount);

        var expected = orders.AsEnumerable().Where(o => o.CustomerId == 3 && o.Amount == 3m).Select(o => o.Id).ToList();
        Assert.Equal(expected, orders.Where(o => o.CustomerId == 3 && o.Amount == 3m).Select(o => o.Id).ToList());
        Assert.Equal(expected, orders.Where(o => o.CustomerId.Indexed(IndexingHintAction.Mandatory) == 3
            && o.Amount.Indexed(IndexingHintAction.Mandatory) == 3m).Select(o => o.Id).ToList());
        // The queries leave the indexes they found in place.
        Assert.Equal(2, orders.Indexes.Count);
    }

    [Fact]
    public void CompiledQueryCallsKeepTheirOwnParameters()
    {
        var orders = new IndexedCollection<Order>();
        for (int i = 0; i < 10; i++)
            orders.Add(new Order { Id = i, CustomerId = i % 3 });
        var byCustomer = CompiledQuery.Compile((int customer) => orders.Where(o => o.CustomerId == customer));

        // The first query is run to its end, so the pool holds it free for the next calls.
        Assert.Equal(4, byCustomer(0).Count());
        var first = byCustomer(1);
        var second = byCustomer(2);

        Assert.Equal(new[] { 1, 4, 7 }, first.Select(o => o.Id).ToArray());
        Assert.Equal(new[] { 2, 5, 8 }, second.Select(o => o.Id).ToArray());
    }
}
