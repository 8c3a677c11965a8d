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
    public class ProjectAssignmentExtendedAttribute : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string fieldIDField;
        
        private string valueField;
        
        private string valueGUIDField;
        
        private ProjectAssignmentExtendedAttributeDurationFormat durationFormatField;
        
        private bool durationFormatFieldSpecified;
        
        public string FieldID {
            get {
                return this.fieldIDField;
            }
            set {
                this.fieldIDField = value;
                this.RaisePropertyChanged("FieldID");
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ValueGUID {
            get {
                return this.valueGUIDField;
            }
            set {
                this.valueGUIDField = value;
                this.RaisePropertyChanged("ValueGUID");
            }
        }
        
        public ProjectAssignmentExtendedAttributeDurationFormat DurationFormat {
            get {
                return this.durationFormatField;
            }
            set {
                this.durationFormatField = value;
                this.RaisePropertyChanged("DurationFormat");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DurationFormatSpecified {
            get {
                return this.durationFormatFieldSpecified;
            }
            set {
                this.durationFormatFieldSpecified = value;
                this.RaisePropertyChanged("DurationFormatSpecified");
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
