// The editor ribbon's requests between design client and server (protocol classes no part holds): the
// client's tool-options dialog tells the server when the edit starts and when it ends (or is cancelled).
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Editor
{
    internal sealed class StartEditingOptionsRequest : Request
    {
        public StartEditingOptionsRequest(object instance) => Instance = instance;

        public object Instance { get; }
    }

    internal sealed class StartEditingOptionsResponse : Response
    {
        public static readonly StartEditingOptionsResponse Empty = new StartEditingOptionsResponse();
    }

    internal sealed class EndEditingOptionsRequest : Request
    {
        public EndEditingOptionsRequest(object instance, bool cancel)
        {
            Instance = instance;
            Cancel = cancel;
        }

        public object Instance { get; }
        public bool Cancel { get; }
    }

    internal sealed class EndEditingOptionsResponse : Response
    {
        public static readonly EndEditingOptionsResponse Empty = new EndEditingOptionsResponse();
    }
}
