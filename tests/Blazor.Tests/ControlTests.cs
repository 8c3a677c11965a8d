using System;
using System.Linq;
using Bunit;
using C1.Blazor.Accordion;
using C1.Blazor.Calendar;
using C1.Blazor.DataPager;
using C1.DataCollection;
using Xunit;

namespace Blazor.Tests
{
    // No licence is installed on this machine: the controls' own licence check refuses them before
    // they render, on every attempt.
    public class ControlTests
    {
        [Fact]
        public void ExpanderIsRefusedWithoutLicence()
        {
            using var ctx = new BunitContext();
            for (int i = 0; i < 2; i++)
            {
                var e = Assert.Throws<UnauthorizedAccessException>(() => ctx.Render<C1Expander>(p => p
                    .Add(c => c.Header, "Details")
                    .Add(c => c.IsExpanded, true)));
                Assert.Equal("The VelteNor license key is invalid or missing.", e.Message);
            }
        }

        [Fact]
        public void DataPagerIsRefusedWithoutLicence()
        {
            using var ctx = new BunitContext();
            var source = new C1PagedDataCollection<object>(Enumerable.Range(1, 30).Cast<object>()) { PageSize = 10 };
            var e = Assert.Throws<UnauthorizedAccessException>(() => ctx.Render<C1DataPager>(p => p.Add(c => c.Source, source)));
            Assert.Contains("license key is invalid or missing", e.Message);
        }

        [Fact]
        public void CalendarIsRefusedWithoutLicence()
        {
            using var ctx = new BunitContext();
            var e = Assert.Throws<UnauthorizedAccessException>(() => ctx.Render<C1Calendar>());
            Assert.Contains("license key is invalid or missing", e.Message);
        }
    }
}
