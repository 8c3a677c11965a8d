// The tile control's messages between design client and server (protocol classes no part holds): the
// requests of the client's collection editor window (captions, item copies, the edit session's cancel state
// and clean-up), the symbol picker's image, the XML load/save requests (under the GanttView protocol names the
// designer uses) and the notifications that make the client revoke or restore its standard commands and show
// its file dialogs.
using System.ComponentModel;
using System.Drawing;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Notifications.Tile
{
    internal static class RevokeCommandsNotification
    {
        internal sealed class Data
        {
            public static readonly Data Empty = new Data();
        }
    }

    /// <summary>Asks the client to show its open-file dialog; the chosen file comes back as a LoadXml request.</summary>
    internal static class LoadXmlNotification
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

    /// <summary>Asks the client to show its save-file dialog; the chosen file comes back as a SaveXml request.</summary>
    internal static class SaveXmlNotification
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

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    /// <summary>A request about the client's open collection editor session.</summary>
    internal abstract class ViewModelRequest : Request
    {
        protected ViewModelRequest(object viewModel) => ViewModel = viewModel;

        public object ViewModel { get; }
    }

    internal sealed class BaseCollectionEditorViewModelRequest : Request
    {
    }

    /// <summary>Captions and images of the client's collection editor window.</summary>
    internal sealed class BaseCollectionEditorViewModel
    {
        public string AlphabeticMenuItemText { get; set; }
        public string CategorizedMenuItemText { get; set; }
        public string CollectionEditor { get; set; }
        public string DescriptionMenuItemText { get; set; }
        public string DuplicateItem { get; set; }
        public string MoveItemDown { get; set; }
        public string MoveItemUp { get; set; }
        public string ResetValueMenuItemText { get; set; }
        public Image DuplicateButtonImage { get; set; }
    }

    internal sealed class BaseCollectionEditorViewModelResponse : Response
    {
        public BaseCollectionEditorViewModelResponse(BaseCollectionEditorViewModel viewModel) => ViewModel = viewModel;

        public BaseCollectionEditorViewModel ViewModel { get; }
    }

    internal sealed class CloneItemRequest : Request
    {
        public CloneItemRequest(object item) => Item = item;

        public object Item { get; }
    }

    internal sealed class CloneItemResponse : Response
    {
        public CloneItemResponse()
        {
        }

        public CloneItemResponse(object item) => Item = item;

        /// <summary>The copy; null when the item cannot be copied.</summary>
        public object Item { get; }
    }

    internal sealed class DestroyPrevItemsRequest : ViewModelRequest
    {
        public DestroyPrevItemsRequest(object viewModel, object value) : base(viewModel) => Value = value;

        /// <summary>The edited collection.</summary>
        public object Value { get; }
    }

    internal sealed class DestroyPrevItemsResponse : Response
    {
        public static readonly DestroyPrevItemsResponse Empty = new DestroyPrevItemsResponse();
    }

    internal sealed class GetIsCanceledStateRequest : ViewModelRequest
    {
        public GetIsCanceledStateRequest(object viewModel) : base(viewModel)
        {
        }
    }

    internal sealed class GetIsCanceledStateResponse : Response
    {
        public GetIsCanceledStateResponse(bool isCanceled) => IsCanceled = isCanceled;

        public bool IsCanceled { get; }
    }

    internal sealed class SetInCollectionEditorRequest : ViewModelRequest
    {
        public SetInCollectionEditorRequest(object viewModel, object collection) : base(viewModel) => Collection = collection;

        public object Collection { get; }
    }

    internal sealed class SetInCollectionEditorResponse : Response
    {
        public static readonly SetInCollectionEditorResponse Empty = new SetInCollectionEditorResponse();
    }

    internal sealed class GetSymbolImageRequest : Request
    {
        public GetSymbolImageRequest(int symbol, Color color)
        {
            Symbol = symbol;
            Color = color;
        }

        public int Symbol { get; }
        public Color Color { get; }
    }

    internal sealed class GetSymbolImageResponse : Response
    {
        public GetSymbolImageResponse(Image image) => Image = image;

        public Image Image { get; }
    }
}

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    internal sealed class LoadXmlRequest : Request
    {
        public LoadXmlRequest(IComponent component, string fileName)
        {
            Component = component;
            FileName = fileName;
        }

        public IComponent Component { get; }
        public string FileName { get; }
    }

    internal sealed class LoadXmlResponse : Response
    {
        public static readonly LoadXmlResponse Empty = new LoadXmlResponse();
    }

    internal sealed class SaveXmlRequest : Request
    {
        public SaveXmlRequest(IComponent component, string fileName)
        {
            Component = component;
            FileName = fileName;
        }

        public IComponent Component { get; }
        public string FileName { get; }
    }

    internal sealed class SaveXmlResponse : Response
    {
        public static readonly SaveXmlResponse Empty = new SaveXmlResponse();
    }
}

namespace C1.Win.Tile.Theming
{
    // Namespace the collection editors import; none of its classes is used there.
}
