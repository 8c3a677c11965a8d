using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using C1.DataFilter;
using C1.Win.DataFilter;
using Xunit;

// ApplyFilter blocks until the filter is applied; on a UI thread (with the Windows Forms context) it
// must still return.
public class ApplyFilterTests
{
    public class Part
    {
        public string Color { get; set; }
    }

    // Binds a filter to the source on a UI thread, selects "Red" and calls ApplyFilter; the colours left in the view.
    static string[] ApplyOnUiThread(object source, Func<object, string> color)
    {
        string[] view = null;
        Exception error = null;
        var thread = new Thread(() =>
        {
            try
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                C1DataFilter df;
                try { df = new C1DataFilter { DataSource = source }; }
                catch (LicenseException) { df = new C1DataFilter { DataSource = source }; }
                df.AutoApply = false;
                var filter = (ChecklistFilter)df.Filters.First(f => f.PropertyName == "Color");
                filter.Items.First(i => "Red".Equals(i.Value)).Selected = true;
                df.ApplyFilter();
                view = df.View.Select(color).ToArray();
            }
            catch (Exception e) { error = e; }
        });
        thread.IsBackground = true;
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(10000), "ApplyFilter did not return");
        Assert.Null(error);
        return view;
    }

    [Fact]
    public void ApplyFilterOnTheUiThreadFiltersAList()
    {
        var parts = new List<Part> { new Part { Color = "Red" }, new Part { Color = "Blue" }, new Part { Color = "Red" } };
        Assert.Equal(new[] { "Red", "Red" }, ApplyOnUiThread(parts, p => ((Part)p).Color));
    }

    [Fact]
    public void ApplyFilterOnTheUiThreadFiltersATable()
    {
        var table = new DataTable();
        table.Columns.Add("Color", typeof(string));
        table.Rows.Add("Blue");
        table.Rows.Add("Red");
        Assert.Equal(new[] { "Red" }, ApplyOnUiThread(table, r => (string)r.GetType().GetProperty("Color").GetValue(r)));
    }
}
