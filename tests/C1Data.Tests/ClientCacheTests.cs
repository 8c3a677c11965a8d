using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using C1.Data;
using C1.Data.DataSource;
using C1.Data.Entities;
using C1DataExample;
using Xunit;

namespace C1Data.Tests
{
    public class ClientCacheTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "c1data-tests-" + Guid.NewGuid().ToString("N") + ".db");

        public ClientCacheTests()
        {
            ShopContext.CreateDatabase(_file,
                Tuple.Create("Pencil", 1.5), Tuple.Create("Notebook", 4.0), Tuple.Create("Lamp", 25.0), Tuple.Create("Chair", 60.0));
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void FilteredViewLoadsChangesAndSavesToTheDatabase()
        {
            using (var context = new ShopContext(_file))
            using (var cache = new EntityClientCache(context))
            using (var scope = cache.CreateScope())
            {
                var view = scope.GetItems<Product>().AsFiltered(p => p.Price > 3);
                view.Load();
                Assert.Equal(new[] { "Chair", "Lamp", "Notebook" }, view.Select(p => p.Name).OrderBy(n => n));

                view.Single(p => p.Name == "Lamp").Price = 2.5;
                Assert.Equal(new[] { "Chair", "Notebook" }, view.Select(p => p.Name).OrderBy(n => n));

                cache.SaveChanges();
            }
            Assert.Equal(2.5, ShopContext.ReadPrice(_file, "Lamp"));
        }

        [Fact]
        public void EditOfARowTheContextHeldBeforeTheCacheUpdatesTheView()
        {
            using (var context = new ShopContext(_file))
            {
                var lamp = context.Products.Single(p => p.Name == "Lamp");
                using (var cache = new EntityClientCache(context))
                using (var scope = cache.CreateScope())
                {
                    var view = scope.GetItems<Product>().AsFiltered(p => p.Price > 3);
                    view.Load();
                    Assert.Contains(lamp, view);

                    lamp.Price = 2.5;
                    Assert.Equal(new[] { "Chair", "Notebook" }, view.Select(p => p.Name).OrderBy(n => n));
                }
            }
        }

        [Fact]
        public void FilterOfAViewIsSentToTheServer()
        {
            using (var context = new ShopContext(_file))
            using (var cache = new EntityClientCache(context))
            using (var scope = cache.CreateScope())
            {
                var all = scope.GetItems<Product>();
                all.AutoLoad = false;
                all.AsFiltered(p => p.Price < 5).Load();

                // Only the rows the filter selects came into the cache.
                Assert.Equal(new[] { "Notebook", "Pencil" }, all.Select(p => p.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void SecondLoadIsServedFromTheCacheAndRefreshAsksTheServer()
        {
            using (var context = new ShopContext(_file))
            using (var cache = new EntityClientCache(context))
            using (var scope = cache.CreateScope())
            {
                var view = scope.GetItems<Product>().AsFiltered(p => p.Price > 3);
                view.Load();
                ShopContext.CreateDatabase(_file, Tuple.Create("Desk", 90.0));

                view.Load();
                Assert.Equal(3, view.Count);

                view.Refresh();
                Assert.Equal(new[] { "Desk" }, view.Select(p => p.Name));
            }
        }

        [Fact]
        public void PagingViewLoadsOnePageAtATime()
        {
            using (var context = new ShopContext(_file))
            using (var cache = new EntityClientCache(context))
            using (var scope = cache.CreateScope())
            {
                var pages = scope.GetItems<Product>().Paging(p => p.Name, 3);
                pages.Load();
                Assert.Equal(new[] { "Chair", "Lamp", "Notebook" }, pages.Select(p => p.Name));
                Assert.Equal(2, pages.PageCount);

                pages.PageIndex = 1;
                Assert.Equal(new[] { "Pencil" }, pages.Select(p => p.Name));
            }
        }

        [Fact]
        public void DeletedRowComesBackOnItsPageWhenTheDeleteIsUndone()
        {
            // Runs on a thread with no synchronization context, so the cache takes the context's
            // changes at once; a restore that never ends fails the test instead of hanging it.
            var run = Task.Run(() =>
            {
                using (var context = new ShopContext(_file))
                using (var cache = new EntityClientCache(context))
                using (var scope = cache.CreateScope())
                {
                    var first = scope.GetItems<Product>().Paging(p => p.Name, 2);
                    first.Load();
                    var second = scope.GetItems<Product>().Paging(p => p.Name, 2);
                    second.PageIndex = 1;
                    second.Load();
                    Assert.Equal(new[] { "Notebook", "Pencil" }, second.Select(p => p.Name));

                    var pencil = second.Single(p => p.Name == "Pencil");
                    context.Products.Remove(pencil);
                    Assert.Equal(new[] { "Notebook" }, second.Select(p => p.Name));

                    context.Entry(pencil).State = System.Data.Entity.EntityState.Unchanged;
                    Assert.Equal(new[] { "Notebook", "Pencil" }, second.Select(p => p.Name));
                }
            });
            Assert.True(run.Wait(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void FailedSaveIsReportedAndKeepsTheChange()
        {
            using (var context = new ShopContext(_file))
            using (var cache = new EntityClientCache(context))
            using (var scope = cache.CreateScope())
            {
                var view = scope.GetItems<Product>();
                view.Load();
                view.Single(p => p.Name == "Chair").Name = null;

                SavedChangesEventArgs saved = null;
                cache.SavedChanges += (s, e) => saved = e;
                Assert.ThrowsAny<Exception>(() => cache.SaveChanges());

                Assert.NotNull(saved.Error);
                Assert.True(context.ChangeTracker.HasChanges());
            }
        }

        [Fact]
        public void FilterDescriptorNarrowsTheRowsOfAViewSource()
        {
            using (var context = new ShopContext(_file))
            using (var cache = new EntityClientCache(context))
            {
                var dataSource = new DataSource(cache);
                var viewSource = new EntityViewSource { EntitySetName = "Products", DataSourceOwner = dataSource };
                viewSource.FilterDescriptors.Add(new FilterDescriptor("Price", FilterOperator.IsGreaterThanOrEqualTo, "25"));
                viewSource.Load();

                Assert.Equal(new[] { "Chair", "Lamp" }, viewSource.DataView.Cast<Product>().Select(p => p.Name).OrderBy(n => n));
            }
        }

        /// <summary>The owner of a view source: a data source over the given cache.</summary>
        private sealed class DataSource : IC1DataSource
        {
            private readonly C1EntityDataSourceScope _scope;

            public DataSource(EntityClientCache cache)
            {
                _scope = new C1EntityDataSourceScope(this) { ClientCache = cache };
            }

            public C1DataSourceScope DataSourceScope => _scope;
            public int BeginInitDepth => 0;
            public System.Collections.IEnumerable ViewSources => Enumerable.Empty<object>();
            public System.Collections.IEnumerable ViewSourceCollection => ViewSources;
            public Type ContextType => null;
            public ClientScope ClientScope => _scope.ClientScope;
            public void InitFromPropertyBag() { }
            public bool SingleElementDesignData => false;
        }
    }
}
