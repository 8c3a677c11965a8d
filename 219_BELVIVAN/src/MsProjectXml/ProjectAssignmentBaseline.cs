namespace MsProjectXml
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project")]
    public class ProjectAssignmentBaseline : object, System.ComponentModel.INotifyPropertyChanged {
        
        private TimephasedDataType[] timephasedDataField;
        
        private string numberField;
        
        private string startField;
        
        private string finishField;
        
        private string workField;
        
        private string costField;
        
        private float bCWSField;
        
        private bool bCWSFieldSpecified;
        
        private float bCWPField;
        
        private bool bCWPFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("TimephasedData")]
        public TimephasedDataType[] TimephasedData {
            get {
                return this.timephasedDataField;
            }
            set {
                this.timephasedDataField = value;
                this.RaisePropertyChanged("TimephasedData");
            }
        }
        
        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
                this.RaisePropertyChanged("Number");
            }
        }
        
        public string Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
                this.RaisePropertyChanged("Start");
            }
        }
        
        public string Finish {
            get {
                return this.finishField;
            }
            set {
                this.finishField = value;
                this.RaisePropertyChanged("Finish");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string Work {
            get {
                return this.workField;
            }
            set {
                this.workField = value;
                this.RaisePropertyChanged("Work");
            }
        }
        
        public string Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
                this.RaisePropertyChanged("Cost");
            }
        }
        
        public float BCWS {
            get {
                return this.bCWSField;
            }
            set {
                this.bCWSField = value;
                this.RaisePropertyChanged("BCWS");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWSSpecified {
            get {
                return this.bCWSFieldSpecified;
            }
            set {
                this.bCWSFieldSpecified = value;
                this.RaisePropertyChanged("BCWSSpecified");
            }
        }
        
        public float BCWP {
            get {
                return this.bCWPField;
            }
            set {
                this.bCWPField = value;
                this.RaisePropertyChanged("BCWP");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWPSpecified {
            get {
                return this.bCWPFieldSpecified;
            }
            set {
                this.bCWPFieldSpecified = value;
                this.RaisePropertyChanged("BCWPSpecified");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
