// The map's messages between design client and server (protocol classes no part holds): the designer asks
// the client to pick a vector file (shapefile or KML); the client sends the chosen file back as a request,
// answered with the load's outcome.
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Notifications.Map
{
    internal static class LoadVectorFileNotification
    {
        internal sealed class Data
        {
            public Data(string filter) => Filter = filter;

            /// <summary>The file dialog's filter.</summary>
            public string Filter { get; }
        }
    }
}

namespace C1.Win.Design.Protocol.Endpoints.Map
{
    internal sealed class LoadVectorFileRequest : Request
    {
        public LoadVectorFileRequest(IComponent component, string fileName)
        {
            Component = component;
            FileName = fileName;
        }

        public IComponent Component { get; }
        public string FileName { get; }
    }

    internal sealed class LoadVectorFileResponse : Response
    {
        public LoadVectorFileResponse(string message, string caption, bool succeeded)
        {
            Message = message;
            Caption = caption;
            Succeeded = succeeded;
        }

        /// <summary>Empty on success, else the error's text, shown under <see cref="Caption"/>.</summary>
        public string Message { get; }
        public string Caption { get; }
        public bool Succeeded { get; }
    }
}
