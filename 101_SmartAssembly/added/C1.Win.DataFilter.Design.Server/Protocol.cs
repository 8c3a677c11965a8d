// The data filter's messages between design client and server (protocol classes no part holds): the designer
// asks the client to confirm generating or removing the filters; on confirmation the client sends the
// request of the same name, which the server answers with an empty response.
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Notifications.DataFilter
{
    internal static class GenerateFiltersNotification
    {
        internal sealed class Data
        {
            public Data(string message, string caption, bool hasDataSource)
            {
                Message = message;
                Caption = caption;
                HasDataSource = hasDataSource;
            }

            /// <summary>The question to confirm, or, without a data source, the text saying so.</summary>
            public string Message { get; }
            public string Caption { get; }
            /// <summary>False when there is nothing to generate from: the client only shows the message.</summary>
            public bool HasDataSource { get; }
        }
    }

    internal static class RemoveFiltersNotification
    {
        internal sealed class Data
        {
            public Data(string message, string caption)
            {
                Message = message;
                Caption = caption;
            }

            public string Message { get; }
            public string Caption { get; }
        }
    }
}

namespace C1.Win.Design.Protocol.Endpoints.DataFilter
{
    internal sealed class GenerateFiltersRequest : Request
    {
        public GenerateFiltersRequest(object component) => Component = component;

        public object Component { get; }
    }

    internal sealed class GenerateFiltersResponse : Response
    {
        public static readonly GenerateFiltersResponse Empty = new GenerateFiltersResponse();
    }

    internal sealed class RemoveFiltersRequest : Request
    {
        public RemoveFiltersRequest(object component) => Component = component;

        public object Component { get; }
    }

    internal sealed class RemoveFiltersResponse : Response
    {
        public static readonly RemoveFiltersResponse Empty = new RemoveFiltersResponse();
    }
}
