// The sizer's requests between design client and server (protocol classes no part holds): the client's grid
// editor asks for its captions and the bands, and has the designer insert, remove, size and select bands, fill
// the grid from the child controls, clear it and lay it out again. Instance is the sizer or its smart-tag list.
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    /// <summary>A row or column as the grid editor shows it.</summary>
    internal sealed class Band
    {
        public bool IsFixedSize { get; set; }
        public bool IsSplitter { get; set; }
        public int Size { get; set; }
    }

    /// <summary>A request about a sizer, with no more to it.</summary>
    internal abstract class SizerRequest : Request
    {
        protected SizerRequest(object instance) => Instance = instance;

        public object Instance { get; }
    }

    /// <summary>A request about a sizer with one value.</summary>
    internal abstract class SizerRequest<T> : SizerRequest
    {
        protected SizerRequest(object instance, T param) : base(instance) => Param = param;

        public T Param { get; }
    }

    internal sealed class GridEditorRequest : Request
    {
    }

    /// <summary>The grid editor window's captions, tool tips and confirmation text.</summary>
    internal sealed class GridEditorFormViewModel
    {
        public GridEditorFormViewModel(string insert, string delete, string even, string clear, string auto, string add,
            string toolTipInsert, string toolTipDelete, string toolTipEven, string toolTipClear, string toolTipAuto, string toolTipAdd,
            string ok, string row, string rows, string column, string columns, string caption, string confirmClearGrid)
        {
            Insert = insert; Delete = delete; Even = even; Clear = clear; Auto = auto; Add = add;
            ToolTipInsert = toolTipInsert; ToolTipDelete = toolTipDelete; ToolTipEven = toolTipEven;
            ToolTipClear = toolTipClear; ToolTipAuto = toolTipAuto; ToolTipAdd = toolTipAdd;
            OK = ok; Row = row; Rows = rows; Column = column; Columns = columns; Caption = caption; ConfirmClearGrid = confirmClearGrid;
        }

        public string Insert { get; }
        public string Delete { get; }
        public string Even { get; }
        public string Clear { get; }
        public string Auto { get; }
        public string Add { get; }
        public string ToolTipInsert { get; }
        public string ToolTipDelete { get; }
        public string ToolTipEven { get; }
        public string ToolTipClear { get; }
        public string ToolTipAuto { get; }
        public string ToolTipAdd { get; }
        public string OK { get; }
        public string Row { get; }
        public string Rows { get; }
        public string Column { get; }
        public string Columns { get; }
        public string Caption { get; }
        public string ConfirmClearGrid { get; }
    }

    internal sealed class GridEditorResponse : Response
    {
        public GridEditorResponse(GridEditorFormViewModel viewModel) => ViewModel = viewModel;

        public GridEditorFormViewModel ViewModel { get; }
    }

    internal sealed class GetRowsRequest : SizerRequest
    {
        public GetRowsRequest(object instance) : base(instance) { }
    }

    internal sealed class GetRowsResponse : Response
    {
        public GetRowsResponse(Band[] bands) => Bands = bands;

        public Band[] Bands { get; }
    }

    internal sealed class GetColsRequest : SizerRequest
    {
        public GetColsRequest(object instance) : base(instance) { }
    }

    internal sealed class GetColsResponse : Response
    {
        public GetColsResponse(Band[] bands) => Bands = bands;

        public Band[] Bands { get; }
    }

    internal sealed class InsertRowRequest : SizerRequest<int>
    {
        public InsertRowRequest(object instance, int index) : base(instance, index) { }
    }

    internal sealed class InsertRowResponse : Response
    {
        public static readonly InsertRowResponse Empty = new InsertRowResponse();
    }

    internal sealed class InsertColRequest : SizerRequest<int>
    {
        public InsertColRequest(object instance, int index) : base(instance, index) { }
    }

    internal sealed class InsertColResponse : Response
    {
        public static readonly InsertColResponse Empty = new InsertColResponse();
    }

    internal sealed class RemoveRowRequest : SizerRequest<int>
    {
        public RemoveRowRequest(object instance, int index) : base(instance, index) { }
    }

    internal sealed class RemoveRowResponse : Response
    {
        public static readonly RemoveRowResponse Empty = new RemoveRowResponse();
    }

    internal sealed class RemoveColRequest : SizerRequest<int>
    {
        public RemoveColRequest(object instance, int index) : base(instance, index) { }
    }

    internal sealed class RemoveColResponse : Response
    {
        public static readonly RemoveColResponse Empty = new RemoveColResponse();
    }

    internal sealed class SetRowSizesRequest : SizerRequest<int[]>
    {
        public SetRowSizesRequest(object instance, int[] sizes) : base(instance, sizes) { }
    }

    internal sealed class SetRowSizesResponse : Response
    {
        public static readonly SetRowSizesResponse Empty = new SetRowSizesResponse();
    }

    internal sealed class SetColSizesRequest : SizerRequest<int[]>
    {
        public SetColSizesRequest(object instance, int[] sizes) : base(instance, sizes) { }
    }

    internal sealed class SetColSizesResponse : Response
    {
        public static readonly SetColSizesResponse Empty = new SetColSizesResponse();
    }

    internal sealed class SetSelectedObjectsRequest : SizerRequest
    {
        public SetSelectedObjectsRequest(object instance, bool isRows, int[] selectedIndexes) : base(instance)
        {
            IsRows = isRows;
            SelectedIndexes = selectedIndexes;
        }

        public bool IsRows { get; }
        public int[] SelectedIndexes { get; }
    }

    internal sealed class SetSelectedObjectsResponse : Response
    {
        public static readonly SetSelectedObjectsResponse Empty = new SetSelectedObjectsResponse();
    }

    internal sealed class UpdateSelectedBandsRequest : SizerRequest
    {
        public UpdateSelectedBandsRequest(object instance, string propertyName, object value) : base(instance)
        {
            PropertyName = propertyName;
            Value = value;
        }

        /// <summary>IsFixedSize, IsSplitter or Size.</summary>
        public string PropertyName { get; }
        public object Value { get; }
    }

    internal sealed class UpdateSelectedBandsResponse : Response
    {
        public static readonly UpdateSelectedBandsResponse Empty = new UpdateSelectedBandsResponse();
    }

    internal sealed class UpdateGridRequest : SizerRequest
    {
        public UpdateGridRequest(object instance) : base(instance) { }
    }

    internal sealed class UpdateGridResponse : Response
    {
        public static readonly UpdateGridResponse Empty = new UpdateGridResponse();
    }

    internal sealed class AutoGenerateRequest : SizerRequest
    {
        public AutoGenerateRequest(object instance) : base(instance) { }
    }

    internal sealed class AutoGenerateResponse : Response
    {
        public static readonly AutoGenerateResponse Empty = new AutoGenerateResponse();
    }

    internal sealed class ClearRequest : SizerRequest
    {
        public ClearRequest(object instance) : base(instance) { }
    }

    internal sealed class ClearResponse : Response
    {
        public static readonly ClearResponse Empty = new ClearResponse();
    }
}
