// Stand-in for the design server's selection and notification services of the out-of-process WinForms
// designer SDK (Microsoft.DotNet.DesignTools.Services), which NuGet does not serve: only the members the
// design-server parts call. A notification is a one-way message from a designer to the client (Visual
// Studio) about a component; with no client here, NotificationService keeps what was sent, in order.
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.Protocol;

namespace Microsoft.DotNet.DesignTools.Services
{
    public interface IComponentSelectionService : ISelectionService
    {
    }

    public interface INotificationService
    {
        void SendObjectNotification(string name, object component, object data);
    }

    public sealed class NotificationService : INotificationService
    {
        public List<ObjectNotification> Sent { get; } = new List<ObjectNotification>();

        public void SendObjectNotification(string name, object component, object data)
            => Sent.Add(new ObjectNotification(name, component, data));
    }
}

namespace Microsoft.DotNet.DesignTools.Protocol
{
    /// <summary>A named message about a component, sent from the design server to the client.</summary>
    public sealed class ObjectNotification
    {
        public ObjectNotification(string name, object component, object data)
        {
            Name = name;
            Component = component;
            Data = data;
        }

        public string Name { get; }
        public object Component { get; }
        public object Data { get; }
    }
}
