// Stand-in for the Visual Studio designer host API (Microsoft.Windows.Design):
// toolbox attributes and the editing context with its services.
using System;
using System.Collections.Generic;

namespace Microsoft.Windows.Design
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ToolboxBrowsableAttribute : Attribute
    {
        public static readonly ToolboxBrowsableAttribute Yes = new ToolboxBrowsableAttribute(true);
        public static readonly ToolboxBrowsableAttribute No = new ToolboxBrowsableAttribute(false);
        public ToolboxBrowsableAttribute(bool browsable) { Browsable = browsable; }
        public bool Browsable { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ToolboxCategoryAttribute : Attribute
    {
        public ToolboxCategoryAttribute(string categoryPath, bool alwaysShows)
        {
            CategoryPath = categoryPath;
            AlwaysShows = alwaysShows;
        }
        public string CategoryPath { get; }
        public bool AlwaysShows { get; }
    }

    /// <summary>Services published by the host and by the extensions it loads.</summary>
    public sealed class ServiceManager
    {
        readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        public void Publish<TService>(TService service) where TService : class => _services[typeof(TService)] = service;
        public object GetService(Type serviceType) => _services.TryGetValue(serviceType, out var s) ? s : null;
        public TService GetService<TService>() where TService : class => (TService)GetService(typeof(TService));
    }

    /// <summary>The designer's editing context and its services.</summary>
    public class EditingContext : IDisposable
    {
        public ServiceManager Services { get; } = new ServiceManager();
        public ContextItemManager Items { get; } = new ContextItemManager();
        public void Dispose() { }
    }
}
