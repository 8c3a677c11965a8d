// Stand-in for the Visual Studio designer host API (Microsoft.VisualStudio.DesignTools.Extensibility):
// toolbox attributes, documentation links and the editing context with its services.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.DesignTools.Extensibility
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

    /// <summary>Help link the designer shows for a control.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DocumentationAttribute : Attribute
    {
        public DocumentationAttribute(string url) { Url = url; }
        public string Url { get; }
    }

    /// <summary>Services published by the host and by the extensions it loads.</summary>
    public sealed class ServiceManager
    {
        readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        public void Publish<TService>(TService service) where TService : class => _services[typeof(TService)] = service;
        public object GetService(Type serviceType) => _services.TryGetValue(serviceType, out var s) ? s : null;
        public TService GetService<TService>() where TService : class => (TService)GetService(typeof(TService));
    }

    /// <summary>The designer's editing context: its services and the open editing scope.</summary>
    public class EditingContext : IDisposable
    {
        public ServiceManager Services { get; } = new ServiceManager();
        public ContextItemManager Items { get; } = new ContextItemManager();
        // Undo steps of the open editing scope; null when no scope is open.
        internal List<Action> UndoLog;
        public void Dispose() { }
    }
}
