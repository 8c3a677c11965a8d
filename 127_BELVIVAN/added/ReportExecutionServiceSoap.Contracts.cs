// The rest of the ReportExecutionServiceSoap service contract and the message, header and data contracts its generated client
// (src/ImportServices/...Client*.cs) names, read from the client: each operation's request and response messages with
// the members the client sets and reads, the completed-event arguments with the results in the order the client
// passes them, and the data contracts the client names (without members: the client reads none).
namespace BELVIVAN.ImportServices.ReportExecutionWPF {
    public partial interface ReportExecutionServiceSoap {

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FindString", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        FindStringResponse FindString(FindStringRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FindString", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginFindString(FindStringRequest request, System.AsyncCallback callback, object asyncState);

        FindStringResponse EndFindString(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetDocumentMap", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetDocumentMapResponse GetDocumentMap(GetDocumentMapRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetExecutionInfo", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetExecutionInfoResponse GetExecutionInfo(GetExecutionInfoRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetExecutionInfo2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetExecutionInfo2Response GetExecutionInfo2(GetExecutionInfo2Request request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetExecutionInfo2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetExecutionInfo2(GetExecutionInfo2Request request, System.AsyncCallback callback, object asyncState);

        GetExecutionInfo2Response EndGetExecutionInfo2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetRenderResource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetRenderResourceResponse GetRenderResource(GetRenderResourceRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetRenderResource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetRenderResource(GetRenderResourceRequest request, System.AsyncCallback callback, object asyncState);

        GetRenderResourceResponse EndGetRenderResource(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListRenderingExtensions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListRenderingExtensionsResponse ListRenderingExtensions(ListRenderingExtensionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListRenderingExtensions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListRenderingExtensions(ListRenderingExtensionsRequest request, System.AsyncCallback callback, object asyncState);

        ListRenderingExtensionsResponse EndListRenderingExtensions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSecureMethods", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListSecureMethodsResponse ListSecureMethods(ListSecureMethodsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSecureMethods", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState);

        ListSecureMethodsResponse EndListSecureMethods(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadDrillthroughTarget", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LoadDrillthroughTargetResponse LoadDrillthroughTarget(LoadDrillthroughTargetRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadDrillthroughTarget2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LoadDrillthroughTarget2Response LoadDrillthroughTarget2(LoadDrillthroughTarget2Request request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadDrillthroughTarget2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLoadDrillthroughTarget2(LoadDrillthroughTarget2Request request, System.AsyncCallback callback, object asyncState);

        LoadDrillthroughTarget2Response EndLoadDrillthroughTarget2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReport", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LoadReportResponse LoadReport(LoadReportRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReport2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LoadReport2Response LoadReport2(LoadReport2Request request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReport2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLoadReport2(LoadReport2Request request, System.AsyncCallback callback, object asyncState);

        LoadReport2Response EndLoadReport2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReportDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LoadReportDefinitionResponse LoadReportDefinition(LoadReportDefinitionRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReportDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLoadReportDefinition(LoadReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);

        LoadReportDefinitionResponse EndLoadReportDefinition(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReportDefinition2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LoadReportDefinition2Response LoadReportDefinition2(LoadReportDefinition2Request request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReportDefinition2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLoadReportDefinition2(LoadReportDefinition2Request request, System.AsyncCallback callback, object asyncState);

        LoadReportDefinition2Response EndLoadReportDefinition2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Logoff", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LogoffResponse Logoff(LogoffRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Logoff", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState);

        LogoffResponse EndLogoff(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LogonUser", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LogonUserResponse LogonUser(LogonUserRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LogonUser", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState);

        LogonUserResponse EndLogonUser(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/NavigateBookmark", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        NavigateBookmarkResponse NavigateBookmark(NavigateBookmarkRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/NavigateDocumentMap", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        NavigateDocumentMapResponse NavigateDocumentMap(NavigateDocumentMapRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Render", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        RenderResponse Render(RenderRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Render2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        Render2Response Render2(Render2Request request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Render2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginRender2(Render2Request request, System.AsyncCallback callback, object asyncState);

        Render2Response EndRender2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/RenderStream", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        RenderStreamResponse RenderStream(RenderStreamRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/RenderStream", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginRenderStream(RenderStreamRequest request, System.AsyncCallback callback, object asyncState);

        RenderStreamResponse EndRenderStream(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ResetExecution", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ResetExecutionResponse ResetExecution(ResetExecutionRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ResetExecution", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginResetExecution(ResetExecutionRequest request, System.AsyncCallback callback, object asyncState);

        ResetExecutionResponse EndResetExecution(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ResetExecution2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ResetExecution2Response ResetExecution2(ResetExecution2Request request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ResetExecution2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginResetExecution2(ResetExecution2Request request, System.AsyncCallback callback, object asyncState);

        ResetExecution2Response EndResetExecution2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionCredentials", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetExecutionCredentialsResponse SetExecutionCredentials(SetExecutionCredentialsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionCredentials", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetExecutionCredentials(SetExecutionCredentialsRequest request, System.AsyncCallback callback, object asyncState);

        SetExecutionCredentialsResponse EndSetExecutionCredentials(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionCredentials2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetExecutionCredentials2Response SetExecutionCredentials2(SetExecutionCredentials2Request request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionCredentials2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetExecutionCredentials2(SetExecutionCredentials2Request request, System.AsyncCallback callback, object asyncState);

        SetExecutionCredentials2Response EndSetExecutionCredentials2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionParameters", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetExecutionParametersResponse SetExecutionParameters(SetExecutionParametersRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionParameters2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetExecutionParameters2Response SetExecutionParameters2(SetExecutionParameters2Request request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionParameters2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetExecutionParameters2(SetExecutionParameters2Request request, System.AsyncCallback callback, object asyncState);

        SetExecutionParameters2Response EndSetExecutionParameters2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Sort", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SortResponse Sort(SortRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Sort2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        Sort2Response Sort2(Sort2Request request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Sort2", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSort2(Sort2Request request, System.AsyncCallback callback, object asyncState);

        Sort2Response EndSort2(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ToggleItem", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ToggleItemResponse ToggleItem(ToggleItemRequest request);
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "FindString", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class FindStringRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public int StartPage;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public int EndPage;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string FindValue;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "FindStringResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class FindStringResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public int PageNumber;
    }

    public partial class GetDocumentMapRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    public partial class GetDocumentMapResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    public partial class GetExecutionInfoResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetExecutionInfo2", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetExecutionInfo2Request {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetExecutionInfo2Response", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetExecutionInfo2Response {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo2 executionInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetRenderResource", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetRenderResourceRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Format;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string DeviceInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetRenderResourceResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetRenderResourceResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Result;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string MimeType;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListRenderingExtensions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListRenderingExtensionsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListRenderingExtensionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListRenderingExtensionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Extension[] Extensions;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSecureMethods", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSecureMethodsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSecureMethodsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSecureMethodsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public string[] ListSecureMethodsResult;
    }

    public partial class LoadDrillthroughTargetRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    public partial class LoadDrillthroughTargetResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadDrillthroughTarget2", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadDrillthroughTarget2Request {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DrillthroughID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadDrillthroughTarget2Response", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadDrillthroughTarget2Response {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo2 ExecutionInfo;
    }

    public partial class LoadReportRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string HistoryID;
    }

    public partial class LoadReportResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadReport2", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadReport2Request {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string HistoryID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadReport2Response", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadReport2Response {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo2 executionInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadReportDefinition", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadReportDefinitionRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadReportDefinitionResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadReportDefinitionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo executionInfo;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Warning[] warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadReportDefinition2", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadReportDefinition2Request {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadReportDefinition2Response", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadReportDefinition2Response {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo2 executionInfo;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Warning[] warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "Logoff", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LogoffRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LogoffResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LogoffResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LogonUser", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LogonUserRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string userName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string password;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string authority;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LogonUserResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LogonUserResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    public partial class NavigateBookmarkRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    public partial class NavigateBookmarkResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    public partial class NavigateDocumentMapRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    public partial class NavigateDocumentMapResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    public partial class RenderRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    public partial class RenderResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Extension;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string MimeType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public string Encoding;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Warning[] Warnings;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public string[] StreamIds;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "Render2", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class Render2Request {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Format;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string DeviceInfo;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public PageCountMode PaginationMode;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "Render2Response", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class Render2Response {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Result;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Extension;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string MimeType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public string Encoding;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Warning[] Warnings;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public string[] StreamIds;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "RenderStream", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class RenderStreamRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Format;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string StreamID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string DeviceInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "RenderStreamResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class RenderStreamResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Result;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Encoding;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string MimeType;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ResetExecution", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ResetExecutionRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ResetExecutionResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ResetExecutionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo executionInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ResetExecution2", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ResetExecution2Request {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ResetExecution2Response", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ResetExecution2Response {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo2 executionInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionCredentials", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionCredentialsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public DataSourceCredentials[] Credentials;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionCredentialsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionCredentialsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo executionInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionCredentials2", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionCredentials2Request {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public DataSourceCredentials[] Credentials;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionCredentials2Response", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionCredentials2Response {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo2 executionInfo;
    }

    public partial class SetExecutionParametersRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    public partial class SetExecutionParametersResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionParameters2", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionParameters2Request {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ParameterValue[] Parameters;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ParameterLanguage;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionParameters2Response", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionParameters2Response {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo2 executionInfo;
    }

    public partial class SortRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    public partial class SortResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public int NumPages;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "Sort2", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class Sort2Request {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string SortItem;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public SortDirectionEnum Direction;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public bool Clear;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public PageCountMode PaginationMode;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "Sort2Response", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class Sort2Response {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public int PageNumber;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ReportItem;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public ExecutionInfo2 ExecutionInfo;
    }

    public partial class ToggleItemRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }

    public partial class ToggleItemResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    public partial class FindStringCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public FindStringCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int PageNumber {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetDocumentMapCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetDocumentMapCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public DocumentMapNode Result1 {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DocumentMapNode)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetExecutionInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetExecutionInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetExecutionInfo2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetExecutionInfo2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo2 ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo2)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetRenderResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetRenderResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result1 {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string MimeType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class ListRenderingExtensionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListRenderingExtensionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Extension[] Extensions {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Extension[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListSecureMethodsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListSecureMethodsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] ListSecureMethodsResult {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class LoadDrillthroughTargetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LoadDrillthroughTargetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader ServerInfoHeader {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }

        public ExecutionInfo ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[1]));
            }
        }

        public ExecutionHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionHeader)(this.results[2]));
            }
        }
    }

    public partial class LoadDrillthroughTarget2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LoadDrillthroughTarget2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader ServerInfoHeader {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }

        public ExecutionInfo2 ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo2)(this.results[1]));
            }
        }

        public ExecutionHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionHeader)(this.results[2]));
            }
        }
    }

    public partial class LoadReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LoadReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader ServerInfoHeader {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }

        public ExecutionInfo ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[1]));
            }
        }

        public ExecutionHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionHeader)(this.results[2]));
            }
        }
    }

    public partial class LoadReport2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LoadReport2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader ServerInfoHeader {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }

        public ExecutionInfo2 ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo2)(this.results[1]));
            }
        }

        public ExecutionHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionHeader)(this.results[2]));
            }
        }
    }

    public partial class LoadReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LoadReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader ServerInfoHeader {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }

        public ExecutionInfo ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[1]));
            }
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[2]));
            }
        }

        public ExecutionHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionHeader)(this.results[3]));
            }
        }
    }

    public partial class LoadReportDefinition2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LoadReportDefinition2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader ServerInfoHeader {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }

        public ExecutionInfo2 ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo2)(this.results[1]));
            }
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[2]));
            }
        }

        public ExecutionHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionHeader)(this.results[3]));
            }
        }
    }

    public partial class LogoffCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LogoffCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class LogonUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LogonUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class NavigateBookmarkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public NavigateBookmarkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int PageNumber {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }

        public string UniqueName {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class NavigateDocumentMapCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public NavigateDocumentMapCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int PageNumber {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class RenderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public RenderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result1 {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string Extension {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public string MimeType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }

        public string Encoding {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[4]));
            }
        }

        public string[] StreamIds {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[5]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[6]));
            }
        }
    }

    public partial class Render2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public Render2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result1 {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string Extension {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public string MimeType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }

        public string Encoding {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[4]));
            }
        }

        public string[] StreamIds {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[5]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[6]));
            }
        }
    }

    public partial class RenderStreamCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public RenderStreamCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result1 {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string Encoding {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public string MimeType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[3]));
            }
        }
    }

    public partial class ResetExecutionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ResetExecutionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ResetExecution2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ResetExecution2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo2 ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo2)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class SetExecutionCredentialsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetExecutionCredentialsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class SetExecutionCredentials2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetExecutionCredentials2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo2 ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo2)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class SetExecutionParametersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetExecutionParametersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class SetExecutionParameters2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetExecutionParameters2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionInfo2 ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo2)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class SortCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SortCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int PageNumber {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }

        public string ReportItem {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public int NumPages {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[2]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[3]));
            }
        }
    }

    public partial class Sort2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public Sort2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int PageNumber {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }

        public string ReportItem {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public ExecutionInfo2 ExecutionInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionInfo2)(this.results[2]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[3]));
            }
        }
    }

    public partial class ToggleItemCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ToggleItemCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Found {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class DataSourceCredentials {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ExecutionInfo2 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Extension {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum PageCountMode {
        Estimate,
        Actual,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ServerInfoHeader {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Warning {
    }
}
