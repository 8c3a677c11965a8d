using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using C1.DataFilter;
using C1.Win.DataFilter;
using Xunit;

public class DataFilterTests
{
    public class Product
    {
        public string Name { get; set; }
        public string Color { get; set; }
        public double Price { get; set; }
        public bool InStock { get; set; }
        public DateTime Added { get; set; }
    }

    static List<Product> Products() => new List<Product>
    {
        new Product { Name = "Bolt", Color = "Red", Price = 2, InStock = false, Added = new DateTime(2020, 1, 5) },
        new Product { Name = "Nut", Color = "Blue", Price = 1, InStock = false, Added = new DateTime(2021, 3, 1) },
        new Product { Name = "Gear", Color = "Red", Price = 40, InStock = false, Added = new DateTime(2022, 7, 9) },
        new Product { Name = "Shaft", Color = "Green", Price = 75, InStock = true, Added = new DateTime(2023, 2, 2) },
    };

    // Without a message loop the filter's awaits must not wait for the WinForms context.
    static C1DataFilter Filter(object source)
    {
        System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
        C1DataFilter create() => new C1DataFilter { DataSource = source };
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    [Fact]
    public void GeneratesOneFilterPerField()
    {
        var df = Filter(Products());
        var kinds = df.Filters.ToDictionary(f => f.PropertyName, f => f.GetType());
        Assert.Equal(typeof(ChecklistFilter), kinds["Color"]);
        Assert.Equal(typeof(RangeFilter), kinds["Price"]);
        Assert.Equal(typeof(BoolFilter), kinds["InStock"]);
        Assert.Equal(typeof(DateRangeFilter), kinds["Added"]);
        // A checklist lists each distinct value once.
        var color = (ChecklistFilter)df.Filters.First(f => f.PropertyName == "Color");
        Assert.Equal(new[] { "Red", "Blue", "Green" }, color.Items.Select(i => i.Value));
    }

    // A generated bool filter always takes part (IgnoreDefault): it starts at false, so the view
    // starts with the items not in stock.
    [Fact]
    public void ChecklistSelectionFiltersTheView()
    {
        var df = Filter(Products());
        var color = (ChecklistFilter)df.Filters.First(f => f.PropertyName == "Color");
        color.Items.First(i => "Red".Equals(i.Value)).Selected = true;
        df.ApplyFilterAsync().Wait();
        Assert.Equal(new[] { "Bolt", "Gear" }, df.View.Cast<Product>().Select(p => p.Name));

        // Clearing the selection removes the filter again.
        color.UnselectAll();
        df.ApplyFilterAsync().Wait();
        Assert.Equal(new[] { "Bolt", "Nut", "Gear" }, df.View.Cast<Product>().Select(p => p.Name));
    }

    [Fact]
    public void RangeConditionAndOtherFiltersCombine()
    {
        var df = Filter(Products());
        var price = (RangeFilter)df.Filters.First(f => f.PropertyName == "Price");
        price.LowerValue = 2;
        price.UpperValue = 50;
        df.ApplyFilterAsync().Wait();
        Assert.Equal(new[] { "Bolt", "Gear" }, df.View.Cast<Product>().Select(p => p.Name));

        var inStock = (BoolFilter)df.Filters.First(f => f.PropertyName == "InStock");
        inStock.Value = true;
        df.ApplyFilterAsync().Wait();
        Assert.Empty(df.View);
    }

    [Fact]
    public void DataTableColumnsGetFiltersAndRowsAreFiltered()
    {
        var table = new DataTable();
        table.Columns.Add("City", typeof(string));
        table.Columns.Add("People", typeof(int));
        table.Rows.Add("Oslo", 700);
        table.Rows.Add("Bergen", 285);
        table.Rows.Add("Oslo", 5);
        var df = Filter(table);
        Assert.Equal(new[] { "City", "People" }, df.Filters.Select(f => f.PropertyName));

        var city = (ChecklistFilter)df.Filters[0];
        Assert.Equal(new[] { "Oslo", "Bergen" }, city.Items.Select(i => i.Value));
        city.Items[1].Selected = true;
        df.ApplyFilterAsync().Wait();
        Assert.Equal(285, Assert.Single(df.View).GetType().GetProperty("People").GetValue(Assert.Single(df.View)));

        var people = (RangeFilter)df.Filters[1];
        city.UnselectAll();
        people.Maximum = 1000;
        people.LowerValue = 100;
        df.ApplyFilterAsync().Wait();
        Assert.Equal(2, df.View.Count);
    }

    // A null element after a value in a source read through ValueMemberPath gives an empty entry.
    [Fact]
    public void ChecklistSourceWithANullElementListsItsValues()
    {
        var color = new ChecklistFilter("Color") { ValueMemberPath = "Color" };
        color.ItemsSource = new[] { Products()[0], null };
        Assert.Equal(new object[] { "Red", null }, color.Items.Select(i => i.Value));
    }

    // A designer may set DataMember before DataSource: the member then names the set's table.
    [Fact]
    public void DataMemberSetBeforeADataSetSourcePicksItsTable()
    {
        var set = new DataSet();
        set.Tables.Add("Cities").Columns.Add("City", typeof(string));
        set.Tables[0].Rows.Add("Oslo");
        var df = Filter(null);
        df.DataMember = "Cities";
        df.DataSource = set;
        Assert.Equal(new[] { "City" }, df.Filters.Select(f => f.PropertyName));
    }

    [Fact]
    public void SavedExpressionsLoadIntoAnotherFilter()
    {
        var file = System.IO.Path.GetTempFileName();
        var df = Filter(Products());
        ((ChecklistFilter)df.Filters.First(f => f.PropertyName == "Color")).Items[1].Selected = true;
        var price = (RangeFilter)df.Filters.First(f => f.PropertyName == "Price");
        price.LowerValue = 1;
        price.UpperValue = 30;
        df.SaveFilterExpression(file);

        var other = Filter(Products());
        other.LoadFilterExpression(file);
        other.ApplyFilterAsync().Wait();
        Assert.Equal(new[] { "Nut" }, other.View.Cast<Product>().Select(p => p.Name));
        Assert.Equal(30, ((RangeFilter)other.Filters.First(f => f.PropertyName == "Price")).UpperValue);
    }
}
