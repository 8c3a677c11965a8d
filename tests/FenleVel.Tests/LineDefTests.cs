using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>217's LineDef as a key (its equality and hash) and its Borders' rounded corners.</summary>
    public class LineDefTests
    {
        [Fact]
        public void EqualDashedBordersOfTwoObjectsAreOneKeyOfAHashSet()
        {
            var doc = new C1PrintDocument();
            var first = new RenderText(doc) { Text = "first" };
            var second = new RenderText(doc) { Text = "second" };
            first.Style.Borders = new LineDef(new Unit("1pt"), Color.Blue, new[] { 2f, 1f });
            second.Style.Borders = new LineDef(new Unit("1pt"), Color.Blue, new[] { 2f, 1f });
            doc.Body.Children.Add(first);
            doc.Body.Children.Add(second);

            var borders = new HashSet<LineDef>();
            foreach (RenderObject ro in doc.Body.Children)
                borders.Add(ro.Style.Borders);

            Assert.Equal(first.Style.Borders, second.Style.Borders);
            Assert.Single(borders);
        }

        [Fact]
        public void BordersAreRoundWhenACornerRadiusIsSet()
        {
            var borders = new Borders();
            Assert.False(borders.IsRound);

            borders.RadiusX = new Unit("2mm");
            Assert.True(borders.IsRound);
        }
    }
}
