using System;

namespace MsProjectXml
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public class ProjectResourceBaseline : global::System.ComponentModel.INotifyPropertyChanged
    {
        
        private string numberField;
        
        private string workField;
        
        private float costField;
        
        private bool costFieldSpecified;
        
        private float bCWSField;
        
        private bool bCWSFieldSpecified;
        
        private float bCWPField;
        
        private bool bCWPFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
                this.RaisePropertyChanged("Number");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string Work
        {
            get
            {
                return this.workField;
            }
            set
            {
                this.workField = value;
                this.RaisePropertyChanged("Work");
            }
        }
        
        public float Cost
        {
            get
            {
                return this.costField;
            }
            set
            {
                this.costField = value;
                this.RaisePropertyChanged("Cost");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostSpecified
        {
            get
            {
                return this.costFieldSpecified;
            }
            set
            {
                this.costFieldSpecified = value;
                this.RaisePropertyChanged("CostSpecified");
            }
        }
        
        public float BCWS
        {
            get
            {
                return this.bCWSField;
            }
            set
            {
                this.bCWSField = value;
                this.RaisePropertyChanged("BCWS");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWSSpecified
        {
            get
            {
                return this.bCWSFieldSpecified;
            }
            set
            {
                this.bCWSFieldSpecified = value;
                this.RaisePropertyChanged("BCWSSpecified");
            }
        }
        
        public float BCWP
        {
            get
            {
                return this.bCWPField;
            }
            set
            {
                this.bCWPField = value;
                this.RaisePropertyChanged("BCWP");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWPSpecified
        {
            get
            {
                return this.bCWPFieldSpecified;
            }
            set
            {
                this.bCWPFieldSpecified = value;
                this.RaisePropertyChanged("BCWPSpecified");
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public class ProjectResourceOutlineCode : global::System.ComponentModel.INotifyPropertyChanged
    {
        
        private string fieldIDField;
        
        private string valueIDField;
        
        private string valueGUIDField;
        
        public string FieldID
        {
            get
            {
                return this.fieldIDField;
            }
            set
            {
                this.fieldIDField = value;
                this.RaisePropertyChanged("FieldID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ValueID
        {
            get
            {
                return this.valueIDField;
            }
            set
            {
                this.valueIDField = value;
                this.RaisePropertyChanged("ValueID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ValueGUID
        {
            get
            {
                return this.valueGUIDField;
            }
            set
            {
                this.valueGUIDField = value;
                this.RaisePropertyChanged("ValueGUID");
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public class ProjectResourceAvailabilityPeriod : global::System.ComponentModel.INotifyPropertyChanged
    {
        
        private System.DateTime availableFromField;
        
        private bool availableFromFieldSpecified;
        
        private System.DateTime availableToField;
        
        private bool availableToFieldSpecified;
        
        private float availableUnitsField;
        
        private bool availableUnitsFieldSpecified;
        
        public System.DateTime AvailableFrom
        {
            get
            {
                return this.availableFromField;
            }
            set
            {
                this.availableFromField = value;
                this.RaisePropertyChanged("AvailableFrom");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AvailableFromSpecified
        {
            get
            {
                return this.availableFromFieldSpecified;
            }
            set
            {
                this.availableFromFieldSpecified = value;
                this.RaisePropertyChanged("AvailableFromSpecified");
            }
        }
        
        public System.DateTime AvailableTo
        {
            get
            {
                return this.availableToField;
            }
            set
            {
                this.availableToField = value;
                this.RaisePropertyChanged("AvailableTo");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AvailableToSpecified
        {
            get
            {
                return this.availableToFieldSpecified;
            }
            set
            {
                this.availableToFieldSpecified = value;
                this.RaisePropertyChanged("AvailableToSpecified");
            }
        }
        
        public float AvailableUnits
        {
            get
            {
                return this.availableUnitsField;
            }
            set
            {
                this.availableUnitsField = value;
                this.RaisePropertyChanged("AvailableUnits");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AvailableUnitsSpecified
        {
            get
            {
                return this.availableUnitsFieldSpecified;
            }
            set
            {
                this.availableUnitsFieldSpecified = value;
                this.RaisePropertyChanged("AvailableUnitsSpecified");
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public class ProjectResourceRate : global::System.ComponentModel.INotifyPropertyChanged
    {
        
        private System.DateTime ratesFromField;
        
        private System.DateTime ratesToField;
        
        private ProjectResourceRateRateTable rateTableField;
        
        private bool rateTableFieldSpecified;
        
        private decimal standardRateField;
        
        private bool standardRateFieldSpecified;
        
        private ProjectResourceRateStandardRateFormat standardRateFormatField;
        
        private bool standardRateFormatFieldSpecified;
        
        private decimal overtimeRateField;
        
        private bool overtimeRateFieldSpecified;
        
        private ProjectResourceRateOvertimeRateFormat overtimeRateFormatField;
        
        private bool overtimeRateFormatFieldSpecified;
        
        private decimal costPerUseField;
        
        private bool costPerUseFieldSpecified;
        
        public System.DateTime RatesFrom
        {
            get
            {
                return this.ratesFromField;
            }
            set
            {
                this.ratesFromField = value;
                this.RaisePropertyChanged("RatesFrom");
            }
        }
        
        public System.DateTime RatesTo
        {
            get
            {
                return this.ratesToField;
            }
            set
            {
                this.ratesToField = value;
                this.RaisePropertyChanged("RatesTo");
            }
        }
        
        public ProjectResourceRateRateTable RateTable
        {
            get
            {
                return this.rateTableField;
            }
            set
            {
                this.rateTableField = value;
                this.RaisePropertyChanged("RateTable");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RateTableSpecified
        {
            get
            {
                return this.rateTableFieldSpecified;
            }
            set
            {
                this.rateTableFieldSpecified = value;
                this.RaisePropertyChanged("RateTableSpecified");
            }
        }
        
        public decimal StandardRate
        {
            get
            {
                return this.standardRateField;
            }
            set
            {
                this.standardRateField = value;
                this.RaisePropertyChanged("StandardRate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardRateSpecified
        {
            get
            {
                return this.standardRateFieldSpecified;
            }
            set
            {
                this.standardRateFieldSpecified = value;
                this.RaisePropertyChanged("StandardRateSpecified");
            }
        }
        
        public ProjectResourceRateStandardRateFormat StandardRateFormat
        {
            get
            {
                return this.standardRateFormatField;
            }
            set
            {
                this.standardRateFormatField = value;
                this.RaisePropertyChanged("StandardRateFormat");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardRateFormatSpecified
        {
            get
            {
                return this.standardRateFormatFieldSpecified;
            }
            set
            {
                this.standardRateFormatFieldSpecified = value;
                this.RaisePropertyChanged("StandardRateFormatSpecified");
            }
        }
        
        public decimal OvertimeRate
        {
            get
            {
                return this.overtimeRateField;
            }
            set
            {
                this.overtimeRateField = value;
                this.RaisePropertyChanged("OvertimeRate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OvertimeRateSpecified
        {
            get
            {
                return this.overtimeRateFieldSpecified;
            }
            set
            {
                this.overtimeRateFieldSpecified = value;
                this.RaisePropertyChanged("OvertimeRateSpecified");
            }
        }
        
        public ProjectResourceRateOvertimeRateFormat OvertimeRateFormat
        {
            get
            {
                return this.overtimeRateFormatField;
            }
            set
            {
                this.overtimeRateFormatField = value;
                this.RaisePropertyChanged("OvertimeRateFormat");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OvertimeRateFormatSpecified
        {
            get
            {
                return this.overtimeRateFormatFieldSpecified;
            }
            set
            {
                this.overtimeRateFormatFieldSpecified = value;
                this.RaisePropertyChanged("OvertimeRateFormatSpecified");
            }
        }
        
        public decimal CostPerUse
        {
            get
            {
                return this.costPerUseField;
            }
            set
            {
                this.costPerUseField = value;
                this.RaisePropertyChanged("CostPerUse");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostPerUseSpecified
        {
            get
            {
                return this.costPerUseFieldSpecified;
            }
            set
            {
                this.costPerUseFieldSpecified = value;
                this.RaisePropertyChanged("CostPerUseSpecified");
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
