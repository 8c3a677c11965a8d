using System;
using System.Data;
using System.Linq;
using C1.Blazor.Chart;
using Xunit;

namespace BlazorChart.Tests
{
    // Series values bound by property name (ReflectedDoubles) from object lists and data tables.
    public class BindingTests
    {
        private class Item
        {
            public double D { get; set; }
            public DateTime T { get; set; }
            public string S { get; set; }
        }

        // Its own type: the getters are cached per property for all instances.
        private class BigItem
        {
            public int I { get; set; }
            public string S { get; set; }
        }

        [Fact]
        public void ValuesOfEachPropertyTypeConvertToDoubles()
        {
            var items = new[] { new Item { D = 0.5, T = new DateTime(1900, 1, 1), S = "2" }, new Item { D = 1.5, S = "x" } };
            Assert.Equal(new[] { 0.5, 1.5 }, new ReflectedDoubles(2, "D").GetDoubleValues(items, 2));
            Assert.Equal(new[] { 2.0, new DateTime().ToOADate() }, new ReflectedDoubles(2, "T").GetDoubleValues(items, 2));
            Assert.Equal(new[] { 2.0, double.NaN }, new ReflectedDoubles(2, "S").GetDoubleValues(items, 2));
            Assert.Null(new ReflectedDoubles(2, "Missing").GetDoubleValues(items, 2));
        }

        [Fact]
        public void LargeSourcesReadThroughCompiledGetters()
        {
            var items = Enumerable.Range(0, 2000).Select(i => new BigItem { I = i, S = i == 1 ? "x" : (2 * i).ToString() }).ToArray();
            Assert.Equal(new[] { 0.0, 1.0, 2.0 }, new ReflectedDoubles(2000, "I").GetDoubleValues(items, 2000).Take(3));
            Assert.Equal(new[] { 0.0, double.NaN, 4.0 }, new ReflectedDoubles(2000, "S").GetDoubleValues(items, 2000).Take(3));
        }

        [Fact]
        public void DataTableColumnIsReadByName()
        {
            var table = new DataTable();
            table.Columns.Add("Sales", typeof(int));
            table.Rows.Add(5);
            table.Rows.Add(DBNull.Value);
            var rd = new ReflectedDoubles(2, "Sales");
            var values = rd.GetDoubleValues(table, 2);
            Assert.Equal(5.0, values[0]);
            Assert.True(double.IsNaN(values[1]));
            Assert.Equal(typeof(int), rd.GetValueType());
            Assert.Null(new ReflectedDoubles(2, "Other").GetDoubleValues(table, 2));
        }

        [Fact]
        public void NullItemsAndFilteredViewRowsKeepTheirPositions()
        {
            var items = new[] { null, new Item { D = 0.5 }, null, new Item { D = 1.5 } };
            Assert.Equal(new[] { double.NaN, 0.5, double.NaN, 1.5 }, new ReflectedDoubles(4, "D").GetDoubleValues(items, 4));

            var table = new DataTable();
            table.Columns.Add("Sales", typeof(double));
            table.Rows.Add(5.0);
            table.Rows.Add(50.0);
            table.Rows.Add(7.0);
            var view = new DataView(table) { RowFilter = "Sales < 10", Sort = "Sales DESC" };
            Assert.Equal(new[] { 7.0, 5.0 }, new ReflectedDoubles(2, "Sales").GetDoubleValues(view, 2));
        }

        // Two charts binding at once: each one's value type is the type of its own values, whatever the other read.
        [Fact]
        public void EachInstanceReportsItsOwnValueType()
        {
            var items = new[] { new Item { T = new DateTime(2000, 1, 1) } };
            var table = new DataTable();
            table.Columns.Add("Sales", typeof(int));
            table.Rows.Add(5);
            var dates = new ReflectedDoubles(1, "T");
            var sales = new ReflectedDoubles(1, "Sales");
            dates.GetDoubleValues(items, 1);
            sales.GetDoubleValues(table, 1);
            Assert.Equal(typeof(DateTime), dates.GetValueType());
            Assert.Equal(typeof(int), sales.GetValueType());
            // A later read of the same property reports that property's type again.
            dates = new ReflectedDoubles(1, "T");
            dates.GetDoubleValues(items, 1);
            Assert.Equal(typeof(DateTime), dates.GetValueType());
        }
    }
}
