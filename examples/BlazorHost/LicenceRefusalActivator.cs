using System;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace BlazorHost
{
    /// <summary>
    /// Creates components as Blazor's default activator does. A control whose constructor refuses its licence
    /// (<see cref="UnauthorizedAccessException"/>) is not created; in its place stands a component that throws
    /// that same refusal when it is given its parameters. The renderer hands that exception to the nearest
    /// ErrorBoundary (<c>LicensedArea</c>), which shows its message; a refusal thrown from the constructor itself
    /// would reach no ErrorBoundary and fail the whole page.
    /// </summary>
    public sealed class LicenceRefusalActivator : IComponentActivator
    {
        private readonly IServiceProvider services;

        public LicenceRefusalActivator(IServiceProvider services) => this.services = services;

        public IComponent CreateInstance(Type componentType)
        {
            if (!typeof(IComponent).IsAssignableFrom(componentType))
            {
                throw new ArgumentException($"The type {componentType.FullName} does not implement {nameof(IComponent)}.", nameof(componentType));
            }
            try
            {
                return (IComponent)ActivatorUtilities.CreateInstance(services, componentType);
            }
            catch (UnauthorizedAccessException refusal)
            {
                return new RefusedComponent(refusal);
            }
            catch (TargetInvocationException e) when (e.InnerException is UnauthorizedAccessException refusal)
            {
                return new RefusedComponent(refusal);
            }
        }

        /// <summary>Stands for a control that refused its licence; throws the refusal when it is rendered.</summary>
        private sealed class RefusedComponent : IComponent
        {
            private readonly UnauthorizedAccessException refusal;

            public RefusedComponent(UnauthorizedAccessException refusal) => this.refusal = refusal;

            public void Attach(RenderHandle renderHandle)
            {
            }

            public Task SetParametersAsync(ParameterView parameters) => Task.FromException(refusal);
        }
    }

    public static class LicenceRefusalServiceCollectionExtensions
    {
        /// <summary>Uses <see cref="LicenceRefusalActivator"/> to create the components of each circuit.</summary>
        public static IServiceCollection AddLicenceRefusalActivator(this IServiceCollection services) =>
            services.AddScoped<IComponentActivator, LicenceRefusalActivator>();
    }
}
