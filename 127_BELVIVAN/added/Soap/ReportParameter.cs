namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    // The report parameter data contracts both services name (ReportService2005's GetReportParameters, ReportExecution2005's
    // ExecutionInfo and SetExecutionParameters), each in its own namespace: written once here, and compiled again under
    // BELVIVAN.ImportServices.ReportExecutionWPF from a copy (EnumCopy in the csproj).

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
