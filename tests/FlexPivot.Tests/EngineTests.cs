using System.Data;
using System.Linq;
using C1.PivotEngine;
using Xunit;

namespace FlexPivot.Tests
{
    public class EngineTests
    {
        static C1PivotEngine SalesView(DataTable table)
        {
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = table.DefaultView;
                engine.RowFields.Add("Region");
                engine.ColumnFields.Add("Product");
                engine.ValueFields.Add("Amount");
                engine.EndUpdate();
            });
            return engine;
        }

        static double Cell(C1PivotEngine engine, string region, string product)
        {
            var table = engine.PivotTable;
            foreach (DataRow row in table.Rows)
            {
                if (RowRegion(engine, row) != region) continue;
                foreach (DataColumn column in table.Columns)
                {
                    var key = engine.GetPivotKey(column);
                    if (key != null && key.Values.Length == 1 && Equals(key.Values[0], product))
                        return row[column] is double d ? d : 0;
                }
            }
            throw new Xunit.Sdk.XunitException("no cell " + region + "/" + product);
        }

        static string RowRegion(C1PivotEngine engine, DataRow row)
        {
            var key = engine.GetPivotKey(row);
            return key != null && key.Values.Length == 1 ? key.Values[0] as string : null;
        }

        [Fact]
        public void RegionByProductSumsMatchHandSums()
        {
            var engine = SalesView(Sales.Table());
            var regions = engine.PivotTable.Rows.Cast<DataRow>().Select(r => RowRegion(engine, r)).Where(r => r != null);
            Assert.Equal(new[] { "North", "South", "West" }, regions);
            foreach (var region in new[] { "North", "South", "West" })
                foreach (var product in new[] { "Apples", "Pears", "Plums" })
                    Assert.Equal(Sales.Sum(region, product), Cell(engine, region, product), 6);
        }

        [Fact]
        public void FilterLeavingOutARegionDropsItsRowAndChangesTheTotals()
        {
            var engine = SalesView(Sales.Table());
            var region = engine.Fields["Region"];
            Sales.UpdateAndWait(engine, () => region.Filter.ShowValues = new object[] { "North", "West" });

            var regions = engine.PivotTable.Rows.Cast<DataRow>().Select(r => RowRegion(engine, r)).Where(r => r != null);
            Assert.Equal(new[] { "North", "West" }, regions);
            // The grand-total row (no region key) now sums North and West only.
            Assert.Equal(Sales.Sum(null, "Pears", "South"), Cell(engine, null, "Pears"), 6);
            Assert.NotEqual(Sales.Sum(null, "Pears"), Cell(engine, null, "Pears"));
        }

        [Fact]
        public void TotalsBeforeDataPutsTheGrandTotalRowFirst()
        {
            var engine = SalesView(Sales.Table());
            Assert.Null(RowRegion(engine, engine.PivotTable.Rows[engine.PivotTable.Rows.Count - 1]));
            Sales.UpdateAndWait(engine, () => engine.TotalsBeforeData = true);

            var regions = engine.PivotTable.Rows.Cast<DataRow>().Select(r => RowRegion(engine, r)).ToArray();
            Assert.Equal(new[] { null, "North", "South", "West" }, regions);
        }

        [Fact]
        public void PercentFormattedRowFieldWithAnEmptyValueSortsItsKeys()
        {
            var table = new DataTable();
            table.Columns.Add("Rate", typeof(double));
            table.Columns.Add("Amount", typeof(double));
            table.Rows.Add(0.5, 10.0);
            table.Rows.Add(System.DBNull.Value, 20.0);
            table.Rows.Add(0.25, 30.0);
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = table.DefaultView;
                engine.RowFields.Add("Rate");
                engine.Fields["Rate"].Format = "p0";
                engine.ValueFields.Add("Amount");
                engine.EndUpdate();
            });
            var rates = engine.PivotTable.Rows.Cast<DataRow>().Select(r => engine.GetPivotKey(r))
                .Where(k => k != null && k.Values.Length == 1).Select(k => k.Values[0]).ToArray();
            Assert.Equal(new object[] { System.DBNull.Value, 0.25, 0.5 }, rates);
        }

        [Fact]
        public void HighStyleOfPercentOfDifferenceTakesTheColumnRangeAsMaxThenMin()
        {
            var engine = SalesView(Sales.Table());
            var style = engine.Fields["Amount"].StyleHigh;
            Sales.UpdateAndWait(engine, () =>
            {
                style.ConditionType = ConditionType.PercentOfDifference;
                style.Value = 0.7;
                style.BackColor = System.Drawing.Color.Gold;
            });
            // The grid passes (value, column max, column min): 85 is at 75% of 10..110.
            Assert.True(style.AppliesTo(85, 110, 10));
            Assert.False(style.AppliesTo(50, 110, 10));
        }
    }
}
