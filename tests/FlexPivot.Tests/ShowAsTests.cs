using System.Data;
using C1.PivotEngine;
using Xunit;

namespace FlexPivot.Tests
{
    /// <summary>The value field's ShowAs (part 014's field editor sets it), computed by the engine.</summary>
    public class ShowAsTests
    {
        static double Cell(C1PivotEngine engine, string region, string product)
        {
            foreach (DataRow row in engine.PivotTable.Rows)
            {
                var rowKey = engine.GetPivotKey(row);
                if (rowKey == null || (region == null ? rowKey.Values.Length != 0 : rowKey.Values.Length != 1 || !Equals(rowKey.Values[0], region)))
                    continue;
                foreach (DataColumn column in engine.PivotTable.Columns)
                {
                    var key = engine.GetPivotKey(column);
                    if (key != null && key.Values.Length == 1 && Equals(key.Values[0], product))
                        return (double)row[column];
                }
            }
            throw new Xunit.Sdk.XunitException("no cell " + region + "/" + product);
        }

        [Fact]
        public void PercentOfColumnTotalDividesByTheProductsTotal()
        {
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = Sales.Table().DefaultView;
                engine.RowFields.Add("Region");
                engine.ColumnFields.Add("Product");
                engine.ValueFields.Add("Amount");
                engine.EndUpdate();
            });
            Sales.UpdateAndWait(engine, () => engine.ValueFields["Amount"].ShowAs = ShowAs.PctCol);

            foreach (var region in new[] { "North", "South", "West" })
                foreach (var product in new[] { "Apples", "Pears", "Plums" })
                    Assert.Equal(Sales.Sum(region, product) / Sales.Sum(null, product), Cell(engine, region, product), 9);
            // the grand-total row is the whole column
            Assert.Equal(1.0, Cell(engine, null, "Pears"), 9);
        }

        [Fact]
        public void DifferenceFromPreviousRowLeavesTheFirstRowOfEachGroupEmpty()
        {
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = Sales.Table().DefaultView;
                engine.RowFields.Add("Region");
                engine.ColumnFields.Add("Product");
                engine.ValueFields.Add("Amount");
                engine.ValueFields["Amount"].ShowAs = ShowAs.DiffRow;
                engine.EndUpdate();
            });

            var table = engine.PivotTable;
            DataColumn apples = null;
            foreach (DataColumn column in table.Columns)
            {
                var key = engine.GetPivotKey(column);
                if (key != null && key.Values.Length == 1 && Equals(key.Values[0], "Apples")) apples = column;
            }
            // North comes first: no previous region; South and West less the region before
            Assert.Equal(System.DBNull.Value, table.Rows[0][apples]);
            Assert.Equal(Sales.Sum("South", "Apples") - Sales.Sum("North", "Apples"), (double)table.Rows[1][apples], 9);
            Assert.Equal(Sales.Sum("West", "Apples") - Sales.Sum("South", "Apples"), (double)table.Rows[2][apples], 9);
        }

        [Fact]
        public void ViewDefinitionKeepsShowAsRangeAndTopN()
        {
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = Sales.Table().DefaultView;
                engine.RowFields.Add("Date");
                engine.ColumnFields.Add("Region");
                engine.ValueFields.Add("Amount");
                engine.ValueFields["Amount"].ShowAs = ShowAs.RunTot;
                engine.Fields["Date"].Range.RangeType = RangeType.Quarter;
                engine.Fields["Region"].Filter.TopN = 2;
                engine.EndUpdate();
            });

            var copy = new C1PivotEngine();
            Sales.UpdateAndWait(copy, () =>
            {
                copy.BeginUpdate();
                copy.DataSource = Sales.Table().DefaultView;
                copy.ViewDefinition = engine.ViewDefinition;
                copy.EndUpdate();
            });
            Assert.Equal(ShowAs.RunTot, copy.ValueFields["Amount"].ShowAs);
            Assert.Equal(RangeType.Quarter, copy.Fields["Date"].Range.RangeType);
            Assert.Equal(2, copy.Fields["Region"].Filter.TopN);
        }
    }
}
