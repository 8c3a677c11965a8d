namespace BELVIVAN.ImportServices.ReportExecutionWPF {
    // The ReportExecution2005 service contract and the message/data contracts ReportSession calls
    // (the generated contract types are not in the tree; the operations and members the session calls are here, the rest the
    // generated client names in ReportExecutionServiceSoap.Contracts.cs).

    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", ConfigurationName = "ReportExecutionWPF.ReportExecutionServiceSoap")]
    public partial interface ReportExecutionServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReport", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLoadReport(LoadReportRequest request, System.AsyncCallback callback, object asyncState);
        
        LoadReportResponse EndLoadReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadDrillthroughTarget", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLoadDrillthroughTarget(LoadDrillthroughTargetRequest request, System.AsyncCallback callback, object asyncState);
        
        LoadDrillthroughTargetResponse EndLoadDrillthroughTarget(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetExecutionInfo", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetExecutionInfo(GetExecutionInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        GetExecutionInfoResponse EndGetExecutionInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionParameters", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetExecutionParameters(SetExecutionParametersRequest request, System.AsyncCallback callback, object asyncState);
        
        SetExecutionParametersResponse EndSetExecutionParameters(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Render", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginRender(RenderRequest request, System.AsyncCallback callback, object asyncState);
        
        RenderResponse EndRender(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetDocumentMap", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetDocumentMap(GetDocumentMapRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDocumentMapResponse EndGetDocumentMap(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ToggleItem", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginToggleItem(ToggleItemRequest request, System.AsyncCallback callback, object asyncState);
        
        ToggleItemResponse EndToggleItem(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Sort", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSort(SortRequest request, System.AsyncCallback callback, object asyncState);
        
        SortResponse EndSort(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/NavigateBookmark", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginNavigateBookmark(NavigateBookmarkRequest request, System.AsyncCallback callback, object asyncState);
        
        NavigateBookmarkResponse EndNavigateBookmark(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/NavigateDocumentMap", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginNavigateDocumentMap(NavigateDocumentMapRequest request, System.AsyncCallback callback, object asyncState);
        
        NavigateDocumentMapResponse EndNavigateDocumentMap(System.IAsyncResult result);
    }
    
    public interface ReportExecutionServiceSoapChannel : ReportExecutionServiceSoap, System.ServiceModel.IClientChannel {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadReport", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadReportRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadReportResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadReportResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo executionInfo;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadDrillthroughTarget", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadDrillthroughTargetRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DrillthroughID;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoadDrillthroughTargetResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LoadDrillthroughTargetResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo ExecutionInfo;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetExecutionInfo", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetExecutionInfoRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public TrustedUserHeader TrustedUserHeader;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetExecutionInfoResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetExecutionInfoResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo executionInfo;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionParameters", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionParametersRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ParameterValue[] Parameters;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ParameterLanguage;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionParametersResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionParametersResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionInfo executionInfo;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "Render", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class RenderRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Format;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string DeviceInfo;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "RenderResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class RenderResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] Result;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDocumentMap", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetDocumentMapRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDocumentMapResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetDocumentMapResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public DocumentMapNode result;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "ToggleItem", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ToggleItemRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string ToggleID;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "ToggleItemResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ToggleItemResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public bool Found;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "Sort", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SortRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string SortItem;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public SortDirectionEnum Direction;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public bool Clear;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SortResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SortResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public int PageNumber;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ReportItem;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "NavigateBookmark", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class NavigateBookmarkRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string BookmarkID;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "NavigateBookmarkResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class NavigateBookmarkResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public int PageNumber;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string UniqueName;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "NavigateDocumentMap", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class NavigateDocumentMapRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ExecutionHeader ExecutionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DocMapID;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "NavigateDocumentMapResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class NavigateDocumentMapResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public int PageNumber;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ExecutionHeader {
        public string ExecutionID;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class TrustedUserHeader {
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ExecutionInfo {
        public int NumPages;
        public ReportParameter[] Parameters;
        public string ExecutionID;
        public string ReportPath;
        public PageSettings ReportPageSettings;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class PageSettings {
        public ReportPaperSize PaperSize;
        public ReportMargins Margins;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ReportPaperSize {
        public double Height;
        public double Width;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ReportMargins {
        public double Top;
        public double Bottom;
        public double Left;
        public double Right;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class DocumentMapNode {
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum SortDirectionEnum {
        None,
        Ascending,
        Descending,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ReportParameter {
        public string Name;
        public ParameterTypeEnum Type;
        [System.Xml.Serialization.XmlIgnoreAttribute()] public bool TypeSpecified;
        public bool Nullable;
        [System.Xml.Serialization.XmlIgnoreAttribute()] public bool NullableSpecified;
        public bool AllowBlank;
        [System.Xml.Serialization.XmlIgnoreAttribute()] public bool AllowBlankSpecified;
        public bool MultiValue;
        [System.Xml.Serialization.XmlIgnoreAttribute()] public bool MultiValueSpecified;
        public bool QueryParameter;
        [System.Xml.Serialization.XmlIgnoreAttribute()] public bool QueryParameterSpecified;
        public string Prompt;
        public bool PromptUser;
        [System.Xml.Serialization.XmlIgnoreAttribute()] public bool PromptUserSpecified;
        [System.Xml.Serialization.XmlArrayItemAttribute("Dependency")] public string[] Dependencies;
        public bool ValidValuesQueryBased;
        [System.Xml.Serialization.XmlIgnoreAttribute()] public bool ValidValuesQueryBasedSpecified;
        public ValidValue[] ValidValues;
        public bool DefaultValuesQueryBased;
        [System.Xml.Serialization.XmlIgnoreAttribute()] public bool DefaultValuesQueryBasedSpecified;
        [System.Xml.Serialization.XmlArrayItemAttribute("Value")] public string[] DefaultValues;
        public ParameterStateEnum State;
        [System.Xml.Serialization.XmlIgnoreAttribute()] public bool StateSpecified;
        public string ErrorMessage;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ParameterValue {
        public string Name;
        public string Value;
        public string Label;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ValidValue {
        public string Label;
        public string Value;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum ParameterTypeEnum {
        Boolean,
        DateTime,
        Integer,
        Float,
        String,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum ParameterStateEnum {
        HasValidValue,
        MissingValidValue,
        HasOutstandingDependencies,
        DynamicValuesUnavailable,
    }
}
