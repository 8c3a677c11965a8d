using Bunit;
using BlazorHost;
using BlazorHost.Components.Pages;
using Xunit;

namespace Blazor.Tests
{
    public class MenuTests
    {
        // The host's two-level menu: C1Menu (C1MenuList) refuses its licence in its constructor, and the page shows why.
        [Fact]
        public void MenuPageShowsLicenceMessage()
        {
            using var ctx = new BunitContext();
            ctx.Services.AddLicenceRefusalActivator();
            var cut = ctx.Render<MenuPage>();
            Assert.Equal("The VelteNor license key is invalid or missing.", cut.Find("p.licence-error").TextContent);
            Assert.Empty(cut.FindAll(".c1-menu-item"));
        }
    }
}
