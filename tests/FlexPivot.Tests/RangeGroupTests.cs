using System;
using System.Data;
using System.Linq;
using C1.PivotEngine;
using Xunit;

namespace FlexPivot.Tests
{
    /// <summary>A row field's range grouping (part 014's format editor sets it).</summary>
    public class RangeGroupTests
    {
        static C1PivotEngine View(DataTable table, string rowField, Action<PivotField> group)
        {
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = table.DefaultView;
                engine.RowFields.Add(rowField);
                engine.ValueFields.Add("Amount");
                group(engine.Fields[rowField]);
                engine.EndUpdate();
            });
            return engine;
        }

        static Tuple<string, double>[] Rows(C1PivotEngine engine)
        {
            return engine.PivotTable.Rows.Cast<DataRow>()
                .Select(r => new { Key = engine.GetPivotKey(r), Row = r })
                .Where(x => x.Key != null && x.Key.Values.Length == 1)
                .Select(x => Tuple.Create(x.Key.GetFormattedValue(0), (double)x.Row[engine.PivotTable.Columns.Count - 1]))
                .ToArray();
        }

        [Fact]
        public void NumericRangesOfFiftySumTheirAmountsInNumericOrder()
        {
            var table = Sales.Table();
            table.Columns.Add("Band", typeof(double), "Amount");
            var engine = View(table, "Band", f => { f.Range.RangeType = RangeType.Numeric; f.Range.NumericStep = 50; });

            Assert.Equal(new[]
            {
                Tuple.Create("0 - 50", 45.5 + 35 + 15 + 12.5 + 30),
                Tuple.Create("50 - 100", 80.0 + 60 + 99 + 70),
                Tuple.Create("100 - 150", 120.0 + 140),
                Tuple.Create("200 - 250", 200.0),
            }, Rows(engine));
        }

        [Fact]
        public void FiscalQuartersFromFebruaryPutJanuaryInTheLastQuarterOfTheYearBefore()
        {
            var engine = View(Sales.Table(), "Date", f => { f.Range.FiscalYearFirstMonth = 2; f.Range.RangeType = RangeType.FiscalQuarter; });

            // January 2024 is month 12 of the fiscal year begun in February 2023; February and March open 2024's
            var rows = Rows(engine);
            Assert.Equal(2, rows.Length);
            Assert.Equal(Sales.Rows.Where(r => ((DateTime)r[2]).Month == 1).Sum(r => (double)r[3]), rows[0].Item2, 9);
            Assert.Equal(Sales.Rows.Where(r => ((DateTime)r[2]).Month > 1).Sum(r => (double)r[3]), rows[1].Item2, 9);
            Assert.Equal(RangeInfo.GetQuarterRange(new DateTime(2024, 1, 5), -1), rows[0].Item1);
            Assert.Equal("Q4 2023", rows[0].Item1);
        }
    }
}
