using System.Collections.Generic;
using System.Linq;
using Bunit;
using BlazorHost;
using BlazorHost.Components.Pages;
using C1.Blazor.DataFilter;
using Xunit;

namespace Blazor.Tests
{
    public class DataFilterTests
    {
        public class Product
        {
            public string Name { get; set; }
            public string Category { get; set; }
            public double Price { get; set; }
        }

        // The host's category checklist: CheckListFilterPresenter refuses its licence in its constructor, and the page shows why.
        [Fact]
        public void DataFilterPageShowsLicenceMessage()
        {
            using var ctx = new BunitContext();
            ctx.Services.AddLicenceRefusalActivator();
            var cut = ctx.Render<DataFilterPage>();
            Assert.Equal("The VelteNor license key is invalid or missing.", cut.Find("p.licence-error").TextContent);
        }

        // The model (145's, read under 200's names) generates a filter per property and applies a checklist choice to the view.
        [Fact]
        public void ModelAppliesGeneratedChecklistFilter()
        {
            var products = new List<Product>
            {
                new Product { Name = "Chai", Category = "Beverages", Price = 18 },
                new Product { Name = "Chang", Category = "Beverages", Price = 19 },
                new Product { Name = "Tofu", Category = "Produce", Price = 23.25 },
            };
            using var model = new DataFilterModel { AutoGenerateFilters = true, ItemSources = products };
            Assert.IsType<RangeFilter>(model.Filters.Single(f => f.PropertyName == "Price"));
            var category = (ChecklistFilter)model.Filters.Single(f => f.PropertyName == "Category");
            foreach (var item in category.Items)
            {
                item.Selected = (string)item.Value == "Beverages";
            }
            model.ApplyFilter();
            Assert.Equal(new[] { "Chai", "Chang" }, model.View.Cast<Product>().Select(p => p.Name));
        }

        // A row of the bound table is deleted (not yet accepted): the checklist rebuilds its items without that row.
        [Fact]
        public void ChecklistOverATableDropsADeletedRow()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("City", typeof(string));
            table.Rows.Add("Oslo");
            table.Rows.Add("Bergen");
            table.AcceptChanges();
            var city = new ChecklistFilter("City") { ValueMemberPath = "City", ItemsSource = table.DefaultView };
            table.Rows[0].Delete();
            Assert.Equal(new object[] { "Bergen" }, city.Items.Select(i => i.Value));
        }

        // A saved range that lies below the current lower value is restored as given.
        [Fact]
        public void RangeExpressionBelowTheCurrentLowerIsRestoredAsGiven()
        {
            var saved = new RangeFilter("Price") { LowerValue = 30, UpperValue = 40 }.Expression;
            var price = new RangeFilter("Price") { LowerValue = 60, UpperValue = 80 };
            price.Expression = saved;
            Assert.Equal(30, price.LowerValue);
            Assert.Equal(40, price.UpperValue);
        }

        // A Count summary without its own property name counts by the filter's property.
        [Fact]
        public void CountSummaryDefaultsToTheFilterProperty()
        {
            var products = new List<Product>
            {
                new Product { Name = "Chai", Category = "Beverages", Price = 18 },
                new Product { Name = "Chang", Category = "Beverages", Price = 19 },
                new Product { Name = "Tofu", Category = "Produce", Price = 23.25 },
            };
            using var model = new DataFilterModel { AutoGenerateFilters = true, ItemSources = products };
            var category = (ChecklistFilter)model.Filters.Single(f => f.PropertyName == "Category");
            category.FilterSummary.AggregateType = AggregateType.Count;
            Assert.True(category.HasSummary);
            Assert.Equal(new object[] { 2, 1 }, category.Items.Select(i => i.SummaryValue));
        }
    }
}
