using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Bunit;
using BlazorHost;
using BlazorHost.Components.Pages;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

// The licence state is per process (its first check fills a shared list): the tests that meet it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlazorChart.Tests
{
    // The host's chart page (/chart): a column chart of five values with a line series. No licence is
    // installed here, so FlexChart refuses its licence when it initializes and the page shows the refusal.
    public class ChartPageTests
    {
        [Fact]
        public void ChartPageShowsLicenceMessage()
        {
            using var ctx = new BunitContext();
            ctx.JSInterop.Mode = JSRuntimeMode.Loose;
            ctx.Services.AddLicenceRefusalActivator();
            var cut = ctx.Render<ChartPage>();
            Assert.Equal("The VelteNor license key is invalid or missing.", cut.Find("p.licence-error").TextContent);
            Assert.Empty(cut.FindAll("svg"));
        }

        // The host page loads the chart's script, which defines every C1.Blazor.Chart.Utils function the
        // chart calls through JS interop or from its SVG markup.
        [Fact]
        public async Task HostServesEveryChartScriptFunction()
        {
            using var factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b => b.UseEnvironment("Development"));
            using var client = factory.CreateClient();
            var page = await client.GetStringAsync("/");
            Assert.Contains("_content/C1.Blazor.Chart/c1.blazor.chart.js", page);
            var response = await client.GetAsync("_content/C1.Blazor.Chart/c1.blazor.chart.js");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var script = await response.Content.ReadAsStringAsync();
            Assert.Matches(@"C1\.Blazor\.Chart\.Utils\s*=\s*\{", script);
            var functions = new[] { "init", "getEleSize", "measureString", "initHost", "dispose", "mouseOver", "mouseMove",
                "mouseOut", "initMarkers", "initSliders", "saveImage" };
            foreach (var name in functions)
                Assert.True(Regex.IsMatch(script, @"\b" + name + @"\s*:\s*function\b"), "no script function " + name);
        }
    }
}
