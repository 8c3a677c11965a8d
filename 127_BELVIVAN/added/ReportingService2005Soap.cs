namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    // The ReportService2005 service contract and the members of the enums its generated client names without showing them
    // (the generated contract types are not in the tree). The operations, messages and completed-event arguments, and the
    // data contracts, the build writes from the client (SoapClientContracts in the csproj); the report parameter contracts,
    // whose members ServerConnection and ReportSession read, are in Soap/ReportParameter.cs.
    
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", ConfigurationName = "ReportingServiceWPF.ReportingService2005Soap")]
    public partial interface ReportingService2005Soap {
    }
    
    public interface ReportingService2005SoapChannel : ReportingService2005Soap, System.ServiceModel.IClientChannel {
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
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum BooleanOperatorEnum {
        And,
        Or,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum ExecutionSettingEnum {
        Live,
        Snapshot,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum ExtensionTypeEnum {
        Delivery,
        Render,
        Data,
        All,
    }
}
