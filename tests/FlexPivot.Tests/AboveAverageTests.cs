using System.Drawing;
using C1.PivotEngine;
using Xunit;

namespace FlexPivot.Tests
{
    /// <summary>The conditional styles' above-average condition (part 014's grid passes the column's average).</summary>
    public class AboveAverageTests
    {
        [Fact]
        public void HighStyleTakesValuesAboveTheAverageAndLowStyleValuesBelow()
        {
            var engine = new C1PivotEngine();
            PivotField amount = null;
            // Each style change updates the engine; the updates end before the asserts, not beside them.
            Sales.UpdateAndWait(engine, () =>
            {
                engine.DataSource = Sales.Table().DefaultView;
                amount = engine.Fields["Amount"];
                amount.StyleHigh.ConditionType = ConditionType.AboveAverage;
                amount.StyleHigh.BackColor = Color.Green;
                amount.StyleLow.ConditionType = ConditionType.AboveAverage;
                amount.StyleLow.BackColor = Color.Red;
            });

            // value, the column's largest value, the column's average
            Assert.True(amount.StyleHigh.AppliesTo(120, 200, 75));
            Assert.False(amount.StyleHigh.AppliesTo(60, 200, 75));
            Assert.True(amount.StyleLow.AppliesTo(60, 200, 75));
            Assert.False(amount.StyleLow.AppliesTo(75, 200, 75));
        }
    }
}
