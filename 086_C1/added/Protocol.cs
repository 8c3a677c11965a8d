// The grid's messages between design client and server (protocol classes no part holds): the designer asks
// the client to pick a layout file to load or save; the client sends the chosen file and the dialog's result
// back as a request.
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Notifications.TrueDBGrid
{
    internal static class LoadLayoutNotification
    {
        internal sealed class Data
        {
            public Data(string filter, string title)
            {
                Filter = filter;
                Title = title;
            }

            /// <summary>The file dialog's filter.</summary>
            public string Filter { get; }
            /// <summary>The file dialog's title.</summary>
            public string Title { get; }
        }
    }

    internal static class SaveLayoutNotification
    {
        internal sealed class Data
        {
            public Data(string filter, string title)
            {
                Filter = filter;
                Title = title;
            }

            public string Filter { get; }
            public string Title { get; }
        }
    }
}

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    internal sealed class LoadLayoutRequest : Request
    {
        public LoadLayoutRequest(IComponent component, string fileName, DialogResult dialogResult)
        {
            Component = component;
            FileName = fileName;
            DialogResult = dialogResult;
        }

        public IComponent Component { get; }
        public string FileName { get; }
        /// <summary>How the client's file dialog closed; only OK loads the file.</summary>
        public DialogResult DialogResult { get; }
    }

    internal sealed class LoadLayoutResponse : Response
    {
        public static readonly LoadLayoutResponse Empty = new LoadLayoutResponse();
    }

    internal sealed class SaveLayoutRequest : Request
    {
        public SaveLayoutRequest(IComponent component, string fileName, DialogResult dialogResult)
        {
            Component = component;
            FileName = fileName;
            DialogResult = dialogResult;
        }

        public IComponent Component { get; }
        public string FileName { get; }
        /// <summary>How the client's file dialog closed; only OK saves the file.</summary>
        public DialogResult DialogResult { get; }
    }

    internal sealed class SaveLayoutResponse : Response
    {
        public static readonly SaveLayoutResponse Empty = new SaveLayoutResponse();
    }
}
