using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using C1.DataCollection;
using C1.DataCollection.Serialization;
using C1.DataCollection.SignalR.Client;
using C1.DataCollection.SignalR.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace DataCollection.Tests
{
    public class ProductStore
    {
        public ObservableCollection<Product> Items { get; } = new ObservableCollection<Product>(
            Enumerable.Range(1, 300).Select(i => new Product { Id = i, Name = $"Item {i:000}", Price = i * 1.5 }));
    }

    public class ProductsHub : C1DataCollectionHub<Product>
    {
        public ProductsHub(IHubContext<ProductsHub> context, ProductStore store) : base(context.Clients, store.Items)
        {
        }
    }

    public class SignalRTests
    {
        /// <summary>
        /// Starts a server on a free loopback port serving <see cref="ProductsHub"/> at /products.
        /// </summary>
        internal static async Task<(WebApplication App, Uri Url, ProductStore Store)> StartServerAsync()
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            var store = new ProductStore();
            builder.Services.AddSingleton(store);
            builder.Services.AddSignalR().AddJsonProtocol(o => o.PayloadSerializerOptions = new JsonSerializerOptions
            {
                Converters = { new FilterExpressionJsonConverter(), new SortDescriptionJsonConverter(), new NotifyCollectionChangedEventArgsJsonConverter() }
            });
            var app = builder.Build();
            app.MapHub<ProductsHub>("/products");
            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return (app, new Uri(address + "/products"), store);
        }

        [Fact]
        public async Task ClientReadsSortsFiltersAndEditsServedCollection()
        {
            var (app, url, store) = await StartServerAsync();
            await using var _ = app;
            await using var client = new C1ProxyDataCollection<Product>(url);
            await using var other = new C1ProxyDataCollection<Product>(url);
            await client.ConnectAsync();
            await other.ConnectAsync();
            Assert.Equal(300, client.Count);

            await client.LoadAsync(250, 259);
            Assert.Equal("Item 251", client[250].Name);

            await client.FilterAsync(new FilterOperationExpression("Price", FilterOperation.LessThanOrEqual, 150));
            await client.SortAsync(new[] { new SortDescription("Name", SortDirection.Descending) });
            Assert.Equal(100, client.Count);
            await client.LoadAsync(0, 1);
            Assert.Equal(100, client[0].Id);

            var reset = new TaskCompletionSource<bool>();
            other.CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Reset) reset.TrySetResult(true); };

            var edited = client[0];
            edited.Name = "Renamed";
            Assert.Equal(0, await client.ReplaceAsync(0, edited));
            // Sorted by name descending, "A new one" goes last.
            Assert.Equal(100, await client.InsertAsync(0, new Product { Id = 1000, Name = "A new one", Price = 1 }));
            await client.RemoveAsync(1);

            Assert.Equal(100, client.Count);
            Assert.Equal("A new one", client[99].Name);
            Assert.Equal("Renamed", store.Items.Single(p => p.Id == 100).Name);
            Assert.Contains(store.Items, p => p.Id == 1000);
            Assert.DoesNotContain(store.Items, p => p.Id == 99);
            Assert.True(await reset.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        // A client that connects again handles each change notice once, not once per connection made: one
        // replacement on the server refreshes its list once.
        [Fact]
        public async Task ReconnectedClientAppliesEachChangeOnce()
        {
            var (app, url, store) = await StartServerAsync();
            await using var _ = app;
            await using var client = new C1ProxyDataCollection<Product>(url);
            await client.ConnectAsync();
            await client.DisconnectAsync();
            await client.ConnectAsync();
            int resets = 0;
            var replaced = new TaskCompletionSource<bool>();
            client.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset) resets++;
                else if (e.Action == NotifyCollectionChangedAction.Replace) replaced.TrySetResult(true);
            };

            store.Items[3] = new Product { Id = 1000, Name = "Renamed", Price = 1 };
            Assert.True(await replaced.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            await Task.Delay(500);
            Assert.Equal(1, resets);
        }
    }
}
