/*
 * Extends the base parameter with an allowed-values definition that it owns, and ties parameter
 * edits to the report. A rename or property change notifies the owning ReportParameterCollection,
 * which passes it on to the report unless an update is in progress. The parameter also reports
 * which other parameters its allowed values name, which GetDependentParameters collects. After
 * rendering, it clears the results cached by its static allowed values. Serialization adds one
 * AllowedValuesDefinition entry on top of the base props table.
 */
using System;
using System.Collections.Generic;
using BELVIVAN.Document;
using BELVIVAN.Report.ScriptEngine;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents report parameter.
    /// </summary>
    public class ReportParameter : Parameter, IC1Serializable
    {
        /// <summary>
        /// This static table is shared by all instances and derives from the base parameter table,
        /// so base properties are handled there and only the allowed-values entry is registered
        /// here.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : Parameter.PropsTable<ReportParameter>
        {
            private const string c_AllowedValuesDefinition = "AllowedValuesDefinition";


            public PropsTable()
            {
                // The write delegate has no check of its own, and the read delegate fills the
                // existing definition in place.
                RegisterProp(c_AllowedValuesDefinition,
                    (w, o) => w.WriteObject(c_AllowedValuesDefinition, (object)o.AllowedValuesDefinition, false, false, false),
                    (r, o) => r.ReadObject(o.AllowedValuesDefinition));
            }
        }

        private AllowedValuesDefinition _allowedValuesDefinition;
        private string _displayText;

        /// <summary>
        /// Initializes new instance of ReportParameter class.
        /// </summary>
        public ReportParameter()
            : base()
        {
            // The definition is created once with this parameter as owner and is not reassigned
            // anywhere in this class.
            _allowedValuesDefinition = new AllowedValuesDefinition(this);
        }

        #region Serialization support
        /// <summary>
        /// These methods follow the ShouldSerialize&lt;Property&gt;/Reset&lt;Property&gt; naming
        /// pattern that component-model designers find by reflection. Both defer to the
        /// definition's own ShouldSerialize and Reset.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeAllowedValuesDefinition()
        {
            return _allowedValuesDefinition.ShouldSerialize();
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private void ResetAllowedValuesDefinition()
        {
            _allowedValuesDefinition.Reset();
        }
        #endregion


        #region Public overrides
        /// <summary>
        /// See <see cref="Parameter.GetPropsTable"/>.
        /// </summary>
        protected override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// See <see cref="Parameter.SetName"/>.
        /// </summary>
        protected override void SetName(string value)
        {
            // The base sets the name first, so the collection and report already see the new name
            // when notified.
            base.SetName(value);
            OnPropertyChanged();
        }

        /// <summary>
        /// See <see cref="Parameter.OnPropertyChanged"/>.
        /// </summary>
        protected override void OnPropertyChanged()
        {
            // Only a parameter held in a ReportParameterCollection notifies anything; a standalone
            // parameter changes silently.
            ReportParameterCollection c = Owner as ReportParameterCollection;
            if (c != null)
            {
                c.OnCollectionChanged();
            }
        }
        #endregion


        internal void BeforeRender()
        {
        }

        /// <summary>
        /// Deinit on each static label and value drops the results and compiled expressions cached
        /// during the render, so the next render evaluates them again.
        /// </summary>
        internal void AfterRender()
        {
            // cleanup allowed values
            foreach(var av in _allowedValuesDefinition.Values)
            {
                av.Label.Deinit();
                av.Value.Deinit();
            }
        }

        /// <summary>
        /// True when this parameter's allowed values mention rp by name, either in the binding or
        /// in the value or label of any static item. Each check goes through the script value's
        /// expression test, so a constant never counts.
        /// </summary>
        internal bool IsParameterReferenced(ReportParameter rp)
        {
            if (_allowedValuesDefinition.Binding.IsParameterReferenced(rp))
                return true;
            foreach (var av in _allowedValuesDefinition.Values)
            {
                if (av.Value.IsParameterReferenced(rp)
                    || av.Label.IsParameterReferenced(rp))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Collects the other report parameters that this parameter's allowed values refer to. The
        /// parameter itself is skipped even if its own expressions name it.
        /// </summary>
        internal List<ReportParameter> GetDependentParameters()
        {
            FlexReport report = ParentReport;
            var list = new List<ReportParameter>();
            foreach (ReportParameter rp in report.Parameters)
            {
                if (rp == this)
                    continue;
                if (IsParameterReferenced(rp))
                    list.Add(rp);
            }
            return list;
        }

        #region Methods
        /// <summary>
        /// Creates a new instance of the same type.
        /// </summary>
        public override object CreateSame()
        {
            return new ReportParameter();
        }

        /// <summary>
        /// Assigns properties of another instance to this one.
        /// </summary>
        /// <param name="source">Source instance</param>
        public override void AssignFrom(object source)
        {
            // The base copies the common properties. The allowed values are copied only when
            // source is a ReportParameter, so a plain Parameter source leaves them as they were.
            base.AssignFrom(source);
            ReportParameter srcp = source as ReportParameter;
            if (srcp != null)
            {
                _allowedValuesDefinition.AssignFrom(srcp._allowedValuesDefinition);
            }
        }
        #endregion


        #region Object model
        /// <summary>
        /// Gets report which owns this parameter.
        /// </summary>
        public FlexReport ParentReport
        {
            // Null when the parameter is not attached to a FlexReport document.
            get { return this.DocumentSource as FlexReport; }
        }
        /// <summary>
        /// Gets definition of allowed values, if any.
        /// </summary>
        public AllowedValuesDefinition AllowedValuesDefinition
        {
            get { return _allowedValuesDefinition; }
        }
        /// <summary>
        /// Gets definition of parameter display text.
        /// </summary>
        public string DisplayText
        {
            get { return _displayText; }
            // Settable only inside the library, and it has no entry in this class's props table.
            internal set { _displayText = value; }
        }
        #endregion // Object model


        #region IC1Serializable
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion // IC1Serializable
    }
}
