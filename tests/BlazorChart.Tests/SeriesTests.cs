using System.Collections.Generic;
using C1.Blazor.Chart;
using Xunit;

namespace BlazorChart.Tests
{
    // The chart's series collection and the series list it hands to the chart engine.
    public class SeriesTests
    {
        // A change handler, such as the chart's redraw, sees the series as they are after the change.
        [Fact]
        public void ListReadInCollectionChangedIsCurrent()
        {
            var series = new SeriesCollection { new Series() };
            Assert.Single(series.List);
            var counts = new List<int>();
            series.CollectionChanged += (s, e) => counts.Add(series.List.Count);
            series.Add(new Series());
            series.RemoveAt(0);
            Assert.Equal(new[] { 2, 1 }, counts);
        }
    }
}
