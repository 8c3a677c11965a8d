using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using C1.C1Report;
using Xunit;

public class ReportTests
{
    internal static DataTable Sales()
    {
        var table = new DataTable("Sales");
        table.Columns.Add("Region", typeof(string));
        table.Columns.Add("Product", typeof(string));
        table.Columns.Add("Amount", typeof(decimal));
        string[] regions = { "North", "South", "East" };
        for (int i = 0; i < 90; i++)
            table.Rows.Add(regions[i % 3], "P" + i, 10m + i);
        return table;
    }

    internal static C1Report Load(DataTable table)
    {
        var report = new C1Report();
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.xml"), "Sales by Region");
        report.DataSource.Recordset = table;
        return report;
    }

    static IEnumerable<PageItem> Items(C1Report report, string field)
    {
        return report.Pages.SelectMany(p => p.Items).Where(i => i.Field != null && i.Field.Name == field);
    }

    [Fact]
    public void GroupedReportRendersPagesWithTotalsOfTheData()
    {
        DataTable table = Sales();
        C1Report report = Load(table);
        report.Render();

        Assert.True(report.PageCount > 1);
        // one header and one total per region, in ascending order, each the sum of that region's rows
        Assert.Equal(new[] { "Region: East", "Region: North", "Region: South" }, Items(report, "RegionName").Select(i => i.Text));
        var totals = Items(report, "RegionTotal").Select(i => Convert.ToDecimal(i.Value)).ToArray();
        Assert.Equal(new[] { "East", "North", "South" }.Select(r => (decimal)table.Compute("Sum(Amount)", "Region = '" + r + "'")), totals);
        Assert.Equal((decimal)table.Compute("Sum(Amount)", null), Convert.ToDecimal(Items(report, "GrandTotal").Single().Value));
        // the page footer knows the page count
        Assert.Equal("Page 1 of " + report.PageCount, Items(report, "PageNumber").First().Text);
    }
}

public class GroupSortTests
{
    [Fact]
    public void DescendingGroupPrintsGroupsInReverseOrder()
    {
        C1Report report = ReportTests.Load(ReportTests.Sales());
        report.Groups[0].Sort = SortEnum.Descending;
        report.Render();
        var names = report.Pages.SelectMany(p => p.Items).Where(i => i.Field != null && i.Field.Name == "RegionName").Select(i => i.Text);
        Assert.Equal(new[] { "Region: South", "Region: North", "Region: East" }, names);
    }
}
