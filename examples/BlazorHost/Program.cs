using BlazorHost;
using BlazorHost.Components;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

// Start: dotnet run --project examples/BlazorHost -- --urls http://127.0.0.1:5080
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
// A control that refuses its licence in its constructor shows the refusal in its LicensedArea.
builder.Services.AddLicenceRefusalActivator();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
