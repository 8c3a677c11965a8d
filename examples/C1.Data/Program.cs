using System;
using System.IO;
using System.Linq;
using C1.Data;
using C1.Data.Entities;

namespace C1DataExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var file = Path.Combine(Path.GetTempPath(), "c1data-example.db");
            ShopContext.CreateDatabase(file,
                Tuple.Create("Pencil", 1.5), Tuple.Create("Notebook", 4.0), Tuple.Create("Lamp", 25.0), Tuple.Create("Chair", 60.0));

            using (var context = new ShopContext(file))
            using (var cache = new EntityClientCache(context))
            using (var scope = cache.CreateScope())
            {
                // A view of the products costing more than 3, loaded through the cache.
                var view = scope.GetItems<Product>().AsFiltered(p => p.Price > 3);
                view.Load();
                Console.WriteLine("Products over 3: " + string.Join(", ", view.Select(p => p.Name + " " + p.Price)));

                // Lower the lamp's price under the filter: the view drops it at once.
                var lamp = view.Single(p => p.Name == "Lamp");
                lamp.Price = 2.5;
                Console.WriteLine("After the lamp costs 2.5: " + string.Join(", ", view.Select(p => p.Name)));

                cache.SaveChanges();
            }

            Console.WriteLine("Lamp's price in the database: " + ShopContext.ReadPrice(file, "Lamp"));
            return 0;
        }
    }
}
