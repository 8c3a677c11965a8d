using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using BELVIVAN.LiveLinq;
using C1.LiveLinq;
using C1.LiveLinq.AdoNet;
using C1.LiveLinq.Collections;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Xml;

namespace LiveLinqExample
{
    public class Order : INotifyPropertyChanged
    {
        private decimal _amount;

        public int Id { get; set; }
        public int CustomerId { get; set; }

        public decimal Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs("Amount"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString()
        {
            return "#" + Id + " (" + Amount + ")";
        }
    }

    internal static class Program
    {
        private static void Main()
        {
            // An indexed query: orders of one customer, found through the index on CustomerId.
            var orders = new IndexedCollection<Order>();
            for (int i = 0; i < 1000; i++)
                orders.Add(new Order { Id = i, CustomerId = i % 37, Amount = i % 100 });
            orders.Indexes.Add(o => o.CustomerId);
            var ofCustomer5 = orders.Where(o => o.CustomerId == 5).ToList();
            Console.WriteLine("Indexed query: {0} orders of customer 5, first {1}", ofCustomer5.Count, ofCustomer5.First());

            // A live view over an observable collection.
            var live = new ObservableCollection<Order>();
            for (int i = 0; i < 10; i++)
                live.Add(new Order { Id = i, Amount = i * 10 });
            View<Order> big = live.AsLive().Where(o => o.Amount >= 50);
            Console.WriteLine("Live view (Amount >= 50): {0}", string.Join(", ", big));
            live.Add(new Order { Id = 10, Amount = 500 });
            live[0].Amount = 1000;
            live.RemoveAt(9);
            Console.WriteLine("After add, change, remove: {0}", string.Join(", ", big));

            // A live view over an XML document.
            var doc = XDocument.Parse("<orders><order id='1'/><order id='2'/></orders>");
            var elements = doc.AsLive().Descendants("order");
            doc.Root.Add(new XElement("order", new XAttribute("id", 3)));
            Console.WriteLine("XML live view: {0} orders ({1})", elements.Count, string.Join(", ", elements.Select(e => (string)e.Attribute("id"))));

            // A live view over a DataTable.
            var table = new DataTable("Orders");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Amount", typeof(decimal));
            table.Rows.Add(1, 10m);
            table.Rows.Add(2, 60m);
            var rows = table.AsLive().Where(r => r.Field<decimal>("Amount") > 50m);
            table.Rows.Add(3, 70m);
            Console.WriteLine("DataTable live view (Amount > 50): rows {0}", string.Join(", ", rows.Select(r => r.Field<int>("Id"))));
        }
    }
}
