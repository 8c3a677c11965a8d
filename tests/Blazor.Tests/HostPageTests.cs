using Bunit;
using BlazorHost;
using BlazorHost.Components.Pages;
using Xunit;

namespace Blazor.Tests
{
    // The host's pages of licensed controls: with no licence installed, each shows the control's refusal
    // instead of failing the page.
    public class HostPageTests
    {
        // C1Accordion refuses its licence in its constructor (C1ItemsControl's), before any ErrorBoundary can see it.
        [Fact]
        public void PageOfControlRefusingInConstructorShowsLicenceMessage()
        {
            using var ctx = new BunitContext();
            ctx.Services.AddLicenceRefusalActivator();
            var cut = ctx.Render<C1AccordionPage>();
            Assert.Equal("The VelteNor license key is invalid or missing.", cut.Find("p.licence-error").TextContent);
        }
    }
}
