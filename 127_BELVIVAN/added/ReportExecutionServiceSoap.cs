namespace BELVIVAN.ImportServices.ReportExecutionWPF {
    // The ReportExecution2005 service contract and the data contracts whose members ReportSession reads, with the members of
    // the enums the generated client names without showing them (the generated contract types are not in the tree). The
    // operations, messages and completed-event arguments, and the other data contracts, the build writes from the client
    // (SoapClientContracts in the csproj); the report parameter contracts are in Soap/ReportParameter.cs.
    
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", ConfigurationName = "ReportExecutionWPF.ReportExecutionServiceSoap")]
    public partial interface ReportExecutionServiceSoap {
    }
    
    public interface ReportExecutionServiceSoapChannel : ReportExecutionServiceSoap, System.ServiceModel.IClientChannel {
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ExecutionHeader {
        public string ExecutionID;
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
    public enum SortDirectionEnum {
        None,
        Ascending,
        Descending,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum PageCountMode {
        Estimate,
        Actual,
    }
}
