// Stand-in for the Visual Studio designer host API (Microsoft.Windows.Design.Features):
// feature providers and the connectors that the host creates for them.
using System;

namespace Microsoft.Windows.Design.Features
{
    /// <summary>Attaches a feature provider (initializer, adapter, menu or action provider) to a type.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class FeatureAttribute : Attribute
    {
        public FeatureAttribute(Type featureProviderType)
        {
            FeatureProviderType = featureProviderType ?? throw new ArgumentNullException(nameof(featureProviderType));
        }
        public Type FeatureProviderType { get; }
        // Several features may go on one type, so each provider type is its own id.
        public override object TypeId => FeatureProviderType;
    }

    public abstract class FeatureProvider
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class FeatureConnectorAttribute : Attribute
    {
        public FeatureConnectorAttribute(Type featureConnectorType) { FeatureConnectorType = featureConnectorType; }
        public Type FeatureConnectorType { get; }
    }

    public class FeatureManager
    {
        public FeatureManager(EditingContext context) { Context = context; }
        public EditingContext Context { get; }
    }

    public abstract class FeatureConnector<TFeatureProviderType> : IDisposable where TFeatureProviderType : FeatureProvider
    {
        protected FeatureConnector(FeatureManager manager)
        {
            Manager = manager ?? throw new ArgumentNullException(nameof(manager));
        }
        protected FeatureManager Manager { get; }
        protected EditingContext Context => Manager.Context;
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }
    }
}
