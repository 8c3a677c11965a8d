// Stand-in for the client side (Visual Studio process) of the out-of-process WinForms designer SDK
// (Microsoft.DotNet.DesignTools.Client.*), which NuGet does not serve: the members the banded view's design
// client (part 227) calls. The client holds proxies of the server's objects and extends them with aspects
// (exported by the design assemblies); its session's client sends requests to the server's handlers. Client
// and server run in one process here: a request's proxies reach the handler as the objects they stand for,
// and the objects a response carries come back as proxies (plain values as they are). A client editor that
// is no collection editor opens from the host as a modal UITypeEditor, with the proxy of the edited
// component as its context's instance. A proxy shows the server object's properties to the client's property grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Composition;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Microsoft.DotNet.DesignTools.Client
{
    public partial class DesignerSession
    {
        internal DesignerSession(Services.DesignerHost host) => Client = new DesignToolsClient(host);

        /// <summary>The client that talks to the design server.</summary>
        public DesignToolsClient Client { get; }
    }

    /// <summary>The client of a design session: sends requests and keeps one proxy per server object.</summary>
    public sealed class DesignToolsClient
    {
        private readonly Services.DesignerHost _host;
        private readonly Dictionary<object, ObjectProxy> _proxies = new Dictionary<object, ObjectProxy>(new IdentityComparer());
        private Dictionary<Type, string> _endpoints;

        internal DesignToolsClient(Services.DesignerHost host) => _host = host;

        /// <summary>
        /// Sends the request to the handler exported for its type and returns the response as <typeparamref name="T"/>
        /// (null when the response is of another type).
        /// </summary>
        public T SendRequest<T>(Request request) where T : class
        {
            if (!Endpoints.TryGetValue(request.GetType(), out var endpoint))
                throw new InvalidOperationException("No handler for " + request.GetType().FullName);
            Convert(request, ObjectProxy.Unwrap);
            var response = _host.SendRequest<Response>(endpoint, request);
            Convert(response, ToClient);
            return response as T;
        }

        /// <summary>The proxy of a server object; plain values (strings, numbers, enums) stay as they are.</summary>
        internal object ToClient(object value)
        {
            if (value == null || value is string || value is ObjectProxy || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (!_proxies.TryGetValue(value, out var proxy))
                _proxies[value] = proxy = value is IComponent component && component.Site != null
                    ? new ComponentProxy(this, component) : new ObjectProxy(this, value);
            return proxy;
        }

        internal IEnumerable<ProxyAspectFactory> AspectFactories => _host.GetExports<ProxyAspectFactory>();

        /// <summary>The endpoint names of the exported handlers, by the request type each handles.</summary>
        private Dictionary<Type, string> Endpoints
        {
            get
            {
                if (_endpoints != null) return _endpoints;
                _endpoints = new Dictionary<Type, string>();
                foreach (var type in _host.DesignAssemblies.SelectMany(a => a.GetTypes()))
                {
                    var export = type.GetCustomAttribute<ExportRequestHandlerAttribute>();
                    for (var t = type.BaseType; export != null && t != null; t = t.BaseType)
                        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(RequestHandler<,>))
                            _endpoints[t.GetGenericArguments()[0]] = export.ContractName;
                }
                return _endpoints;
            }
        }

        /// <summary>Converts the object-typed values of a message (single or in lists) on their way across.</summary>
        private static void Convert(object message, Func<object, object> convert)
        {
            for (var type = message.GetType(); type != null && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(message);
                    if (field.FieldType == typeof(object))
                        field.SetValue(message, convert(value));
                    else if ((field.FieldType == typeof(object[]) || field.FieldType == typeof(IEnumerable<object>)) && value is IEnumerable items)
                        field.SetValue(message, items.Cast<object>().Select(convert).ToArray());
                }
        }

        private sealed class IdentityComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}

namespace Microsoft.DotNet.DesignTools.Client.Extensions
{
    public static class ServiceProviderExtensions
    {
        public static T GetRequiredService<T>(this IServiceProvider provider) where T : class
            => provider?.GetService(typeof(T)) as T ?? throw new InvalidOperationException("No service " + typeof(T).FullName);
    }
}

namespace Microsoft.DotNet.DesignTools.Client.Proxies
{
    /// <summary>The client's handle of a server object, extended by aspects.</summary>
    public abstract class Proxy
    {
        private readonly Dictionary<Type, ProxyAspect> _aspects = new Dictionary<Type, ProxyAspect>();

        internal Proxy(DesignToolsClient client) => Client = client;

        internal DesignToolsClient Client { get; }

        /// <summary>The aspect of the type an exported factory makes for this proxy; null if none does.</summary>
        public T GetAspect<T>() where T : ProxyAspect
        {
            if (!_aspects.TryGetValue(typeof(T), out var aspect))
            {
                aspect = typeof(T) == typeof(Aspects.ImageAspect) && this is ObjectProxy image && image.Target is Image
                    ? new Aspects.ImageAspect(image)
                    : Client.AspectFactories.Where(f => f.AspectType == typeof(T)).Select(f => f.TryCreate(this)).FirstOrDefault(a => a != null);
                _aspects[typeof(T)] = aspect;
            }
            return (T)aspect;
        }
    }

    public partial class ObjectProxy : Proxy
    {
        internal ObjectProxy(DesignToolsClient client, object target) : base(client) => Target = target;

        internal object Target { get; }

        /// <summary>The value of the server object's property (a proxy for an object); null if it has none of the name.</summary>
        public object GetPropertyValue(string name)
        {
            var property = TypeDescriptor.GetProperties(Target)[name];
            return property == null ? null : Client.ToClient(property.GetValue(Target));
        }

        /// <summary>A copy of the server object's value, as a serializable object travels to the client.</summary>
        public object GetValue()
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, Target);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }

        /// <summary>The object a proxy stands for; any other value as it is.</summary>
        internal static object Unwrap(object value) => value is ObjectProxy proxy ? proxy.Target : value;
    }

    /// <summary>
    /// A proxy shows the server object's properties, as the property grid of the client shows them; their values are
    /// read from and written to the server object.
    /// </summary>
    public partial class ObjectProxy : ICustomTypeDescriptor
    {
        AttributeCollection ICustomTypeDescriptor.GetAttributes() => TypeDescriptor.GetAttributes(Target);
        string ICustomTypeDescriptor.GetClassName() => TypeDescriptor.GetClassName(Target);
        string ICustomTypeDescriptor.GetComponentName() => TypeDescriptor.GetComponentName(Target);
        TypeConverter ICustomTypeDescriptor.GetConverter() => TypeDescriptor.GetConverter(Target);
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => null;
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => null;
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => null;
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => EventDescriptorCollection.Empty;
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => EventDescriptorCollection.Empty;
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() => ((ICustomTypeDescriptor)this).GetProperties(null);

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
            => new PropertyDescriptorCollection(TypeDescriptor.GetProperties(Target, attributes).Cast<PropertyDescriptor>()
                .Select(property => (PropertyDescriptor)new ServerPropertyDescriptor(property)).ToArray());

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => this;

        /// <summary>A property of the server object, read and written through its proxy.</summary>
        private sealed class ServerPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor _property;

            public ServerPropertyDescriptor(PropertyDescriptor property) : base(property) => _property = property;

            public override Type ComponentType => typeof(ObjectProxy);
            public override Type PropertyType => _property.PropertyType;
            public override bool IsReadOnly => _property.IsReadOnly;
            public override bool CanResetValue(object component) => _property.CanResetValue(Unwrap(component));
            public override object GetValue(object component) => _property.GetValue(Unwrap(component));
            public override void ResetValue(object component) => _property.ResetValue(Unwrap(component));
            public override void SetValue(object component, object value) => _property.SetValue(Unwrap(component), Unwrap(value));
            public override bool ShouldSerializeValue(object component) => _property.ShouldSerializeValue(Unwrap(component));
        }
    }

    /// <summary>The proxy of a component of the design surface.</summary>
    public class ComponentProxy : ObjectProxy
    {
        internal ComponentProxy(DesignToolsClient client, IComponent component) : base(client, component)
        {
        }

        /// <summary>The component's name on the design surface.</summary>
        public string Name => ((IComponent)Target).Site?.Name;
    }

    /// <summary>Extends a proxy with the requests of one kind of server object.</summary>
    public abstract class ProxyAspect
    {
        internal ProxyAspect(Proxy proxy) => Client = proxy.Client;

        /// <summary>The client that sends the aspect's requests.</summary>
        protected DesignToolsClient Client { get; }
    }

    public abstract class ProxyAspect<TProxy> : ProxyAspect where TProxy : Proxy
    {
        protected ProxyAspect(TProxy proxy) : base(proxy) => Proxy = proxy;

        public TProxy Proxy { get; }

        /// <summary>Makes the aspect for the proxies it supports; exported with <see cref="ExportProxyAspectFactoryAttribute"/>.</summary>
        public abstract class Factory<TAspect> : ProxyAspectFactory where TAspect : ProxyAspect<TProxy>
        {
            protected abstract TAspect CreateProxyAspect(TProxy proxy);

            protected abstract bool SupportsProxy(TProxy proxy);

            internal override Type AspectType => typeof(TAspect);

            internal override ProxyAspect TryCreate(Proxy proxy) => proxy is TProxy p && SupportsProxy(p) ? CreateProxyAspect(p) : null;
        }
    }

    public abstract class ProxyAspectFactory
    {
        internal abstract Type AspectType { get; }

        internal abstract ProxyAspect TryCreate(Proxy proxy);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportProxyAspectFactoryAttribute : ExportAttribute
    {
        public ExportProxyAspectFactoryAttribute() : base(typeof(ProxyAspectFactory))
        {
        }
    }

    public static class ProxyExtensions
    {
        /// <summary>The value as the object proxy it is; null for anything else.</summary>
        public static ObjectProxy ToObjectProxy(this object value) => value as ObjectProxy;
    }
}

namespace Microsoft.DotNet.DesignTools.Client.Proxies.Aspects
{
    /// <summary>The aspect of a server image: its copy on the client.</summary>
    public sealed class ImageAspect : ProxyAspect<ObjectProxy>
    {
        public ImageAspect(ObjectProxy proxy) : base(proxy)
        {
        }

        public Image AsImage() => Proxy.GetValue() as Image;
    }
}

namespace Microsoft.DotNet.DesignTools.Services
{
    public sealed partial class DesignerHost
    {
        private readonly Assembly[] _designAssemblies;
        private DesignerSession _session;

        internal IEnumerable<Assembly> DesignAssemblies => _designAssemblies;

        internal IEnumerable<T> GetExports<T>() => _composition.GetExports<T>();

        /// <summary>The client's session with this host.</summary>
        public DesignerSession Session => _session ?? (_session = new DesignerSession(this));

        /// <summary>
        /// Opens the client's modal editor of the property: its context's instance is the component's proxy, and its
        /// services are the host's with the session; the window is shown by the host's IWindowsFormsEditorService.
        /// </summary>
        private bool EditInClient(Type editorType, object instance, PropertyDescriptor property)
        {
            var editor = (UITypeEditor)Activator.CreateInstance(editorType, true);
            var context = new ClientEditorContext(this, Session.Client.ToClient(instance), property);
            editor.EditValue(context, context, Session.Client.ToClient(property.GetValue(instance)));
            return true;
        }

        private sealed class ClientEditorContext : ITypeDescriptorContext
        {
            private readonly DesignerHost _host;

            public ClientEditorContext(DesignerHost host, object instance, PropertyDescriptor property)
            {
                _host = host;
                Instance = instance;
                PropertyDescriptor = property;
            }

            public IContainer Container => _host.Container;
            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public bool OnComponentChanging() { _host.OnComponentChanging(Instance, PropertyDescriptor); return true; }
            public void OnComponentChanged() => _host.OnComponentChanged(Instance, PropertyDescriptor, null, null);
            public object GetService(Type serviceType) => serviceType == typeof(DesignerSession) ? _host.Session : _host.GetService(serviceType);
        }
    }
}
