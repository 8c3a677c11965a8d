namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    // The ReportService2005 service contract and the message/data contracts ServerConnection and ReportSession call
    // (the generated contract types are not in the tree; the operations and members the connection and session call are
    // here, the rest the generated client names in ReportingService2005Soap.Contracts.cs).

    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", ConfigurationName = "ReportingServiceWPF.ReportingService2005Soap")]
    public partial interface ReportingService2005Soap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListChildren", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListChildren(ListChildrenRequest request, System.AsyncCallback callback, object asyncState);
        
        ListChildrenResponse EndListChildren(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetItemType", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetItemType(GetItemTypeRequest request, System.AsyncCallback callback, object asyncState);
        
        GetItemTypeResponse EndGetItemType(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportParameters", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetReportParameters(GetReportParametersRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReportParametersResponse EndGetReportParameters(System.IAsyncResult result);
    }
    
    public interface ReportingService2005SoapChannel : ReportingService2005Soap, System.ServiceModel.IClientChannel {
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class CatalogItem {
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum ItemTypeEnum {
        
        Unknown,
        
        Folder,
        
        Report,
        
        Resource,
        
        LinkedReport,
        
        DataSource,
        
        Model,
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListChildren", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListChildrenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool Recursive;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListChildrenResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListChildrenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public CatalogItem[] CatalogItems;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetItemType", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetItemTypeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetItemTypeResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetItemTypeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ItemTypeEnum Type;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportParameters", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportParametersRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool ForRendering;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public ParameterValue[] Values;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportParametersResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportParametersResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ReportParameter[] Parameters;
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
