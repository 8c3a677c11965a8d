using System;
using System.Collections.ObjectModel;
using System.Linq;
using Bunit;
using C1.Blazor.Accordion;
using C1.Blazor.ListView;
using C1.DataCollection;
using Xunit;

namespace Blazor.Tests
{
    public class AccordionListViewTests
    {
        [Fact]
        public void AccordionIsRefusedWithoutLicence()
        {
            using var ctx = new BunitContext();
            var e = Assert.Throws<UnauthorizedAccessException>(() => ctx.Render<C1Accordion>());
            Assert.Contains("license key is invalid or missing", e.Message);
        }

        // Items register themselves, in the order they initialize, with the collection the accordion
        // cascades (built over a list of AccordionItem, as C1Accordion builds it).
        [Fact]
        public void AccordionItemsRegisterWithCascadedCollection()
        {
            using var ctx = new BunitContext();
            var items = new AccordionItemsCollection(new ObservableCollection<AccordionItem>().AsDataCollection<object>());
            var cut = ctx.Render<Microsoft.AspNetCore.Components.CascadingValue<AccordionItemsCollection>>(p => p
                .Add(c => c.Value, items)
                .AddChildContent<AccordionItem>(i => i.Add(c => c.Header, "A"))
                .AddChildContent<AccordionItem>(i => i.Add(c => c.Header, "B")));
            Assert.Equal(new object[] { "A", "B" }, items.Cast<AccordionItem>().Select(i => i.Header));
        }

        [Fact]
        public void ListViewIsRefusedWithoutLicence()
        {
            using var ctx = new BunitContext();
            var e = Assert.Throws<UnauthorizedAccessException>(() => ctx.Render<C1ListView<object>>(p => p.Add(c => c.ItemsSource, new[] { "a" })));
            Assert.Contains("license key is invalid or missing", e.Message);
        }

        // The selection follows its item when the collection inserts or removes items before it.
        [Fact]
        public async System.Threading.Tasks.Task ListViewSelectionFollowsCollectionEdits()
        {
            var source = new C1DataCollection<object>(new ObservableCollection<object> { "a", "b", "c" });
            System.Collections.Generic.IEnumerable<int> selection = null;
            var listView = new C1ListView<object> { ItemsSource = source };
            listView.SelectionChanged = Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Collections.Generic.IEnumerable<int>>(this, s => selection = s);
            listView.Select(1);
            Assert.Equal(new[] { 1 }, selection.ToArray());
            await source.InsertAsync(0, "x");
            Assert.Equal(new[] { 2 }, selection.ToArray());
            await source.RemoveAsync(0);
            Assert.Equal(new[] { 1 }, selection.ToArray());
        }
    }
}
