using System.Data;
using System.Linq;
using C1.PivotEngine;
using Xunit;

namespace FlexPivot.Tests
{
    /// <summary>The filter's Top N condition (part 014's Top N filter editor sets it).</summary>
    public class TopNFilterTests
    {
        static string[] Regions(C1PivotEngine engine)
        {
            return engine.PivotTable.Rows.Cast<DataRow>().Select(r => engine.GetPivotKey(r))
                .Where(k => k != null && k.Values.Length == 1).Select(k => (string)k.Values[0]).ToArray();
        }

        static C1PivotEngine RegionView()
        {
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = Sales.Table().DefaultView;
                engine.RowFields.Add("Region");
                engine.ValueFields.Add("Amount");
                engine.EndUpdate();
            });
            return engine;
        }

        [Fact]
        public void TopTwoKeepsTheTwoRegionsWithTheLargestSums()
        {
            var engine = RegionView();
            // South 349, North 305.5, West 252.5
            Sales.UpdateAndWait(engine, () => engine.Fields["Region"].Filter.TopN = 2);
            Assert.Equal(new[] { "North", "South" }, Regions(engine));

            Sales.UpdateAndWait(engine, () => engine.Fields["Region"].Filter.TopNBottom = true);
            Assert.Equal(new[] { "North", "West" }, Regions(engine));
        }

        [Fact]
        public void TopNWithoutValueFieldsRanksByTheCountOfRows()
        {
            var table = Sales.Table();
            table.Rows.Add("West", "Pears", new System.DateTime(2024, 3, 30), 5.0);
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = table.DefaultView;
                engine.RowFields.Add("Region");
                engine.Fields["Region"].Filter.TopN = 1;
                engine.EndUpdate();
            });
            // West has five rows, North and South four.
            var filter = engine.Fields["Region"].Filter;
            Assert.Equal(new[] { "West" }, new[] { "North", "South", "West" }.Where(r => filter.Apply(r)));
        }

        [Fact]
        public void TopNRanksOnlyTheItemsThatPassTheOtherFilters()
        {
            var engine = RegionView();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.FilterFields.Add("Product");
                // Pears alone: West 140, South 50, North 80
                engine.Fields["Product"].Filter.ShowValues = new object[] { "Pears" };
                engine.Fields["Region"].Filter.TopN = 1;
                engine.EndUpdate();
            });
            Assert.Equal(new[] { "West" }, Regions(engine));
        }
    }
}
