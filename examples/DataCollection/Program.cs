using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using C1.Core;
using C1.DataCollection;
using C1.DataCollection.AdoNet;
using C1.DataCollection.EntityFrameworkCore;
using C1.DataCollection.Serialization;
using C1.DataCollection.SignalR.Client;
using C1.DataCollection.SignalR.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

public class Product
{
    public long Id { get; set; }
    public string Name { get; set; }
    public double Price { get; set; }
}

public class ShopContext(string file) : DbContext
{
    public DbSet<Product> Products { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder options) => options.UseSqlite("Data Source=" + file);
}

public class ProductsHub(IHubContext<ProductsHub> context, ObservableCollection<Product> products)
    : C1DataCollectionHub<Product>(context.Clients, products);

public static class Program
{
    public static async Task Main()
    {
        var file = Path.Combine(Path.GetTempPath(), "datacollection-example.db");
        File.Delete(file);
        using (var context = new ShopContext(file))
        {
            context.Database.EnsureCreated();
            context.Products.AddRange(Enumerable.Range(1, 600).Select(i => new Product { Name = $"Product {i:000}", Price = (i * 37) % 1000 / 10.0 }));
            context.SaveChanges();
        }
        Console.WriteLine($"Database {file}: 600 products");

        // ADO.NET: the untyped virtual collection makes its item type from the table and loads pages as they are read.
        using (var connection = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
        {
            var ado = new C1AdoNetVirtualDataCollection(connection, "Products", maxParallelRequests: 1) { PageSize = 50 };
            ado.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Replace)
                    Console.WriteLine($"  ADO.NET page loaded: items {e.NewStartingIndex}..{e.NewStartingIndex + e.NewItems.Count - 1}");
            };
            await ado.ConnectAsync();
            Console.WriteLine($"ADO.NET virtual collection: {ado.Count} rows");
            await ado.LoadAsync(300, 310);
            Console.WriteLine($"  row 300: {ado[300].GetPropertyValue<string>("Name")}");
            await ado.FilterAsync(new FilterOperationExpression("Price", FilterOperation.GreaterThanOrEqual, 95.0));
            await ado.SortAsync(new[] { new SortDescription("Price", SortDirection.Descending) });
            await ado.LoadAsync(0, 2);
            Console.WriteLine($"  Price >= 95, by price descending: {ado.Count} rows, first: " +
                string.Join(", ", Enumerable.Range(0, 3).Select(i => $"{ado[i].GetPropertyValue<string>("Name")} ({ado[i].GetPropertyValue<double>("Price")})")));
        }

        // Entity Framework Core: the same over a DbContext, plus the cursor collection, which reads forward.
        using (var context = new ShopContext(file))
        {
            var ef = new C1EntityFrameworkCoreVirtualDataCollection<Product>(context, maxParallelRequests: 1);
            await ef.FilterAsync(new FilterTextExpression("Name", FilterOperation.EndsWith, "7"));
            await ef.SortAsync(new[] { new SortDescription("Price", SortDirection.Ascending) });
            await ef.LoadAsync(0, 2);
            Console.WriteLine($"EF Core virtual collection, names ending in 7 by price: {ef.Count} rows, first: " +
                string.Join(", ", ef.Take(3).Select(p => $"{p.Name} ({p.Price})")));

            var cursor = new C1EntityFrameworkCoreCursorDataCollection<Product>(context) { PageCount = 200 };
            await cursor.ConnectAsync();
            while (cursor.HasMoreItems)
            {
                Console.WriteLine($"  EF Core cursor: {cursor.Count} rows read");
                await cursor.LoadMoreItemsAsync();
            }
            var last = cursor[cursor.Count - 1];
            last.Price = 0.5;
            await cursor.ReplaceAsync(cursor.Count - 1, last);
            await cursor.InsertAsync(cursor.Count, new Product { Name = "Product 601", Price = 12 });
            await cursor.RemoveAsync(0);
            Console.WriteLine($"  EF Core cursor after edit, add and remove: {cursor.Count} rows, last: {cursor[cursor.Count - 1].Name}");
        }

        // SignalR: a server on a free loopback port serves a collection that a client reads, sorts and edits.
        var options = new JsonSerializerOptions
        {
            Converters = { new FilterExpressionJsonConverter(), new SortDescriptionJsonConverter(), new NotifyCollectionChangedEventArgsJsonConverter() }
        };
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        var products = new ObservableCollection<Product>(Enumerable.Range(1, 300).Select(i => new Product { Id = i, Name = $"Served {i:000}", Price = i % 50 }));
        builder.Services.AddSingleton(products);
        builder.Services.AddSignalR().AddJsonProtocol(o => o.PayloadSerializerOptions = options);
        await using var app = builder.Build();
        app.MapHub<ProductsHub>("/products");
        await app.StartAsync();
        var url = new Uri(app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First() + "/products");
        Console.WriteLine($"SignalR server at {url}");

        await using var client = new C1ProxyDataCollection<Product>(url);
        await client.ConnectAsync();
        await client.SortAsync(new[] { new SortDescription("Price", SortDirection.Descending), new SortDescription("Name", SortDirection.Ascending) });
        await client.LoadAsync(0, 2);
        Console.WriteLine($"  client: {client.Count} items, by price descending: " + string.Join(", ", Enumerable.Range(0, 3).Select(i => $"{client[i].Name} ({client[i].Price})")));
        var item = client[0];
        item.Name = "Edited on the client";
        await client.ReplaceAsync(0, item);
        await client.InsertAsync(0, new Product { Id = 301, Name = "Added on the client", Price = 100 });
        await client.RemoveAsync(client.Count - 1);
        Console.WriteLine($"  server after edit, add and remove: {products.Count} items; item {item.Id} is \"{products.Single(p => p.Id == item.Id).Name}\", item 301 is \"{products.Single(p => p.Id == 301).Name}\"");
        await client.DisconnectAsync();
        await app.StopAsync();
    }
}
