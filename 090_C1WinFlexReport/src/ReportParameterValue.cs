using System;
using System.Reflection;
using SmartAssembly.Attributes;
using System.ComponentModel;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.ScriptEngine;


namespace C1.Win.FlexReport
{
    /// <summary>
    /// Defines the report parameter value.
    /// </summary>
    public class ReportParameterValue : C1.Win.Document.NamedObject, IC1Serializable, IScriptContextProvider
    {
        #region Properties implementation

        private ScriptObjectValue _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportParameterValue"/> class.
        /// </summary>
        public ReportParameterValue()
        {
            // The value reports its changes back to this object through
            // IScriptContextProvider.OnChanged, which then marks the report definition as changed.
            _value = new ScriptObjectValue { Owner = this };
        }

        #endregion
        #region Object model

        /// <summary>
        /// Determines whether the "Value" property should be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeValue()
        {
            return _value.ShouldSerialize(null);
        }

        /// <summary>
        /// Resets the parameter value.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetValue()
        {
            _value.Clear();
        }

        /// <summary>
        /// Notifies the owner report that its definition has been changed.
        /// </summary>
        private void OnPropertyChanged()
        {
            C1FlexReport rpt = ParentReport;
            if (rpt != null)
            {
                rpt.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Sets the name of a named object.
        /// </summary>
        /// <param name="value">The name of a named object.</param>
        protected override void SetName(string value)
        {
            base.SetName(value);
            OnPropertyChanged();
        }
        /// <summary>
        /// Provides creation of object which has the same type as this object.
        /// </summary>
        /// <returns>Object which has the same type as this object.</returns>
        public override object CreateSame()
        {
            return new ReportParameterValue();
        }

        /// <summary>
        /// Copies the specified object.
        /// </summary>
        public override void AssignFrom(object source)
        {
            ReportParameterValue rpv = source as ReportParameterValue;
            if (rpv != null)
            {
                Name = rpv.Name;
                _value.AssignFrom(rpv._value);
            }

        }
                
        /// <summary>
        /// Report containing this parameter value.
        /// </summary>
        [Browsable(false)]
        public C1FlexReport ParentReport
        {
            get
            {
                // The chain is value, then collection, then collection owner, then report; a value
                // not yet added to a collection yields null.
                if (Owner != null && Owner.Owner != null)
                {
                    return Owner.Owner.Report;
                }

                return null;
            }
        }

        /// <summary>
        /// Report parameter values collection, owning this instance of <see cref="ReportParameterValue"/>.
        /// </summary>
        [Browsable(false)]
        public new ReportParameterValues Owner
        {
            get
            {
                return (ReportParameterValues)(object)base.Owner;
            }
        }

        /// <summary>
        /// Returns value assotiated with report parameter.
        /// </summary>
        public ScriptObjectValue Value
        {
            get { return _value; }
            set
            {
                // SetProp copies the given value's state into the existing instance, so the
                // reference in _value never changes, and it notifies only on a real change. A null
                // value throws.
                if (_value.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region IScriptContextProvider members
        /// <summary>
        /// Null when detached from a report, so expressions cannot be evaluated until the value
        /// belongs to one.
        /// </summary>
        ReportScriptContextBase IScriptContextProvider.ScriptContext => ParentReport?.ScriptContext;

        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }
        #endregion

        #region IC1Serializable Members

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            const string c_Name = "Name";
            const string c_Value = "Value";

            writer.WriteIfNotNullOrEmpty(c_Name, Name);
            if (_value.ShouldSerialize(null))
            {
                writer.WriteObject(c_Value, _value);
            }
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            const string c_Name = "Name";
            const string c_Value = "Value";

            // Property names other than Name and Value are skipped.
            while (reader.ReadProp())
            {
                switch (reader.PropName)
                {
                    case c_Name:
                        Name = reader.ReadString();
                        break;
                    case c_Value:
                        reader.ReadObject(_value);
                        break;
                }
            }
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        #endregion
    }
}
