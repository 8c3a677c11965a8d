using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Blazor.Tests
{
    // The host page loads the controls' scripts, and the served scripts define every function the controls
    // call through JS interop.
    public class ScriptTests
    {
        // The identifiers the C# code of the controls passes to InvokeAsync/InvokeVoidAsync, and the
        // script functions their rendered markup calls (onclick attributes).
        static readonly string[] Invoked =
        {
            "C1View.focus", "C1ScrollViewer.init", "C1ScrollViewer.setScroll", "C1ScrollViewer.getViewport",
            "C1HtmlButton.init", "C1ToggleButton.init", "C1ToggleButton.onClick", "C1CheckBox.init",
            "C1CheckBox.setValue", "C1CheckBox.onClick", "C1Icon.getPathBoundingBox",
            "C1Calendar.init", "C1Calendar.presentRequested", "C1TreeView.init",
            "C1Popup.init", "C1Popup.dispose", "C1Menu.initMenuItemView", "C1Menu.dispose",
            "C1.Grid.initInstanceGridBase", "C1.Grid.initInstanceGridColumnHeaderCell", "C1.Grid.invokeMethod",
        };

        [Fact]
        public async Task HostServesEveryScriptFunctionTheControlsInvoke()
        {
            using var factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b => b.UseEnvironment("Development"));
            using var client = factory.CreateClient();
            var page = await client.GetStringAsync("/");
            var sources = Regex.Matches(page, "<script src=\"(_content/[^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
            Assert.NotEmpty(sources);

            var scripts = "";
            foreach (var src in sources)
            {
                var response = await client.GetAsync(src);
                Assert.True(response.StatusCode == HttpStatusCode.OK, src + ": " + response.StatusCode);
                scripts += await response.Content.ReadAsStringAsync();
            }

            foreach (var identifier in Invoked)
            {
                // "C1.Grid.invokeMethod": the object "C1.Grid" (or "Grid" set on C1) is assigned, and holds "invokeMethod:".
                var dot = identifier.LastIndexOf('.');
                var owner = identifier.Substring(0, dot);
                var member = identifier.Substring(dot + 1);
                var ownerName = owner.Substring(owner.LastIndexOf('.') + 1);
                Assert.True(Regex.IsMatch(scripts, @"\b" + Regex.Escape(ownerName) + @"\s*=\s*\{"), identifier + ": no script defines " + owner);
                Assert.True(Regex.IsMatch(scripts, @"\b" + Regex.Escape(member) + @"\s*:\s*function\b"), identifier + ": no script defines " + member);
            }
        }
    }
}
