// The SDK's GetRequiredService extension as the grid's designer calls it (on the component's site); the
// designer-SDK stand-in holds it in namespaces this designer does not import.
using System;

namespace C1.Win.TrueDBGrid.Design.Server
{
    internal static class ServiceProviderExtensions
    {
        /// <summary>The service of the type; throws when the provider has none.</summary>
        public static T GetRequiredService<T>(this IServiceProvider provider) where T : class
            => Microsoft.DotNet.DesignTools.Designers.ServiceProviderExtensions.GetRequiredService<T>(provider);
    }
}
