// Stand-in for the request endpoints of the out-of-process WinForms designer SDK
// (Microsoft.DotNet.DesignTools.Protocol.Endpoints), which NuGet does not serve: the client sends a named
// request about a component and the handler the design assembly exports under that name answers it
// (DesignerHost.SendRequest, client and server in one process). Also the host's property filtering: the
// properties of a sited component pass through its designer's PreFilterProperties, as the property grid
// shows them.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Composition;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Microsoft.DotNet.DesignTools.Protocol.Endpoints
{
    public abstract class Request
    {
    }

    public abstract class Response
    {
    }

    public abstract class RequestHandler
    {
        internal IDesignerHost Host;

        internal abstract Response Handle(Request request);

        /// <summary>The designer of a component of the design surface.</summary>
        protected IDesigner GetDesigner(object component) => component is IComponent c ? Host?.GetDesigner(c) : null;
    }

    public abstract class RequestHandler<TRequest, TResponse> : RequestHandler where TRequest : Request where TResponse : Response
    {
        public abstract TResponse HandleRequest(TRequest request);

        internal sealed override Response Handle(Request request) => HandleRequest((TRequest)request);
    }

    /// <summary>Exports a handler under the endpoint name the client sends (the contract name).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportRequestHandlerAttribute : ExportAttribute
    {
        public ExportRequestHandlerAttribute(string endpointName) : base(endpointName, typeof(RequestHandler))
        {
        }
    }
}

namespace Microsoft.DotNet.DesignTools.Designers
{
    public partial class ComponentDesigner
    {
        /// <summary>Adds or removes the properties the host shows for the component.</summary>
        protected internal virtual void PreFilterProperties(IDictionary properties) { }
    }
}

namespace Microsoft.DotNet.DesignTools.Services
{
    public sealed partial class DesignerHost : ITypeDescriptorFilterService
    {
        /// <summary>Sends a request to the handler exported under the endpoint name and returns its response.</summary>
        public TResponse SendRequest<TResponse>(string endpointName, Request request) where TResponse : Response
        {
            var handler = _composition.GetExport<RequestHandler>(endpointName);
            handler.Host = this;
            return (TResponse)handler.Handle(request);
        }

        public bool FilterAttributes(IComponent component, IDictionary attributes) => true;

        public bool FilterEvents(IComponent component, IDictionary events) => true;

        public bool FilterProperties(IComponent component, IDictionary properties)
        {
            (GetDesigner(component) as ComponentDesigner)?.PreFilterProperties(properties);
            return true;
        }
    }
}
