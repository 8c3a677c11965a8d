/*
 * A named entry holding one script value, constant or expression, inside a ReportParameterValues
 * collection. The entry acts as the script value's owner: it supplies the report's script context
 * for evaluation and receives the value's change callbacks. Any change to the name or value,
 * including one reported by the script value itself, raises the report's definition-changed
 * notification when a report is reachable through the owner chain. Serialization writes the name
 * when it is not null or empty, and the value only when it has something to save.
 */
using BELVIVAN.Report.ScriptEngine;
using System.ComponentModel;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents variable value. 
    /// </summary>
    public class ReportParameterValue : NamedObject, IC1Serializable, IScriptContextProvider
    {
        private const string c_Name = "Name";
        private const string c_Value = "Value";

        /// <summary>
        /// Created in the constructor and kept for life. The Value setter copies state into it
        /// rather than replacing it, so its owner link survives.
        /// </summary>
        private ScriptObjectValue _value;

#region object model
        /// <summary>
        /// Gets owner report.
        /// </summary>
        [Browsable(false)]
        public FlexReport ParentReport
        {
            get
            {
                // Walks from this entry to its collection, then to the collection's owner and its
                // report, giving null at any missing step.
                return Owner != null && Owner.Owner != null ? Owner.Owner.Report : null;
            }
        }

        /// <summary>
        /// Gets owner collection of the variable value.
        /// </summary>
        [Browsable(false)]
        public ReportParameterValues Owner
        {
            get { return (ReportParameterValues)base.Owner; }
        }

        /// <summary>
        /// Gets or sets value of the variable value.
        /// </summary>
        public ScriptObjectValue Value
        {
            get
            {
                return _value;
            }
            set
            {
                // SetProp returns false when the incoming object Equals the current one and
                // otherwise copies its state in. Only a copy raises a notification, and a null
                // value throws ArgumentException.
                if (_value.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }
#endregion

        /// <summary>
        /// Initializes new instance of the ReportParameterValue class.
        /// </summary>
        public ReportParameterValue() : base()
        {
            // Setting Owner to this gives the script value its script context and routes its
            // OnChanged calls back here.
            _value = new ScriptObjectValue() { Owner = this };
        }

        #region Serialize support
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeValue()
        {
            // The default passed is null, so a constant null or an empty expression is not saved.
            return _value.ShouldSerialize(null);
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private void ResetValue()
        {
            // Clear turns the value back into a non-expression default.
            _value.Clear();
        }
        #endregion

        /// <summary>
        /// Without a parent report the change is not reported anywhere.
        /// </summary>
        private void OnPropertyChanged()
        {
            FlexReport rpt = ParentReport;
            if (rpt != null)
            {
                rpt.OnReportDefinitionChanged();
            }
        }

        #region public overrides
        /// <summary>
        /// See <see cref="NamedObject.SetName"/>.
        /// </summary>
        protected override void SetName(string value)
        {
            base.SetName(value);
            OnPropertyChanged();
        }
        #endregion

        #region method
        /// <summary>
        /// Creates a new instance of the same type.
        /// </summary>
        public override object CreateSame()
        {
            return new ReportParameterValue();
        }

        /// <summary>
        /// Assigns properties of another instance to this one.
        /// </summary>
        /// <param name="source">Source instance</param>
        public override void AssignFrom(object source)
        {
            // A source of any other type is ignored. The value is copied through AssignFrom, which
            // raises no change callback.
            ReportParameterValue parameterValue = source as ReportParameterValue;
            if (parameterValue != null)
            {
                Name = parameterValue.Name;
                _value.AssignFrom(parameterValue._value);
            }
        }
        #endregion

        #region IC1Serialize
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            writer.WriteIfNotNullOrEmpty(c_Name, Name);
            if (_value.ShouldSerialize(null))
            {
                writer.WriteObject(c_Value, _value);
            }
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            // Reads properties until none remain; names other than Name and Value fall through the
            // switch untouched.
            while (reader.ReadProp())
            {
                switch(reader.PropName)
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
        #endregion // IC1Serializable

        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get
            {
                // Null when no parent report is reachable.
                return ParentReport?.ScriptContext;
            }
        }

        /// <summary>
        /// This is the change callback from the owned script value, and it raises the same
        /// notification as a direct edit.
        /// </summary>
        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }
    }
}
