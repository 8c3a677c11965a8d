using System.Linq;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>217's own RenderArea laid out by the engine.</summary>
    public class RenderAreaTests
    {
        [Fact]
        public void VerticalHeaderRepeatsOnEveryPageTheAreaSpans()
        {
            var doc = new C1PrintDocument();
            var area = new RenderArea(doc);
            area.HeaderVert = new RenderText(doc) { Text = "Area header" };
            for (int i = 1; i <= 100; i++)
                area.Children.Add(new RenderText(doc) { Text = "Line " + i });
            doc.Body.Children.Add(area);

            Assert.True(doc.Pages.Count > 1);
            Assert.All(doc.Pages, p => Assert.Equal("Area header", p.GetText().First()));
            var lines = doc.Pages.SelectMany(p => p.GetText().Where(t => t.StartsWith("Line "))).Select(t => int.Parse(t.Substring(5)));
            Assert.Equal(Enumerable.Range(1, 100), lines);
            Assert.Equal(doc.Pages.Count, doc.Pages.Sum(p => p.GetText().Count(t => t == "Area header")));
        }
    }
}
