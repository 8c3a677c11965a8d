using System;
using System.Collections.Generic;
using System.Reflection;
using C1.Win.Document;
using C1.Win.Document.DocGen;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.ScriptEngine;


namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents the parameter of the report and 
    /// provides subsequent access to its properties that are not available directly through the parameter object's members.
    /// </summary>
    public class ReportParameter : Parameter, IC1Serializable
    {
        #region Properties

        private AllowedValuesDefinition _allowedValuesDefinition;
        private string _displayText;

        /// <summary>
        /// Gets or sets the report prompting text.
        /// </summary>
        /// <value>The text.</value>
        public string DisplayText
        {
            get
            {
                return _displayText;
            }
            internal set
            {
                _displayText = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportParameter"/> class.
        /// </summary>
        public ReportParameter()
        {
            // Every parameter owns exactly one definition, created here and never replaced, so
            // serialization reads into it in place.
            _allowedValuesDefinition = new AllowedValuesDefinition(this);
        }

        #endregion

        #region Serialization & PropsTable

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeAllowedValuesDefinition()
        {
            return _allowedValuesDefinition.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetAllowedValuesDefinition()
        {
            _allowedValuesDefinition.Reset();
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Gets the serialization props table.
        /// </summary>
        protected override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : Parameter.PropsTable<ReportParameter>
        {
            private const string c_AllowedValuesDefinition = "AllowedValuesDefinition";

            public PropsTable()
            {
                RegisterProp(
                    c_AllowedValuesDefinition,
                    (w, o) =>
                    {
                        // Always written, even when empty; ShouldSerializeAllowedValuesDefinition
                        // only affects designer serialization.
                        w.WriteObject(c_AllowedValuesDefinition, (object)o.AllowedValuesDefinition, false, false, false);
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o.AllowedValuesDefinition);
                    });
            }
        }

        #endregion

        #region Object Model

        #region Obsolete?
        #region NamedObject overrides
        /// <summary>
        /// Sets the name of a parameter.
        /// </summary>
        protected override void SetName(string value)
        {
            base.SetName(value);
            OnPropertyChanged();
        }
        #endregion
        #endregion
        #region Parameter overrides
        /// <summary>
        /// Occurs after the properties of the parameter or related properties have been changed.
        /// </summary>
        protected override void OnPropertyChanged()
        {
            // A parameter outside a ReportParameterCollection raises no change notification.
            if ((Owner as ReportParameterCollection) is ReportParameterCollection coll)
                coll.OnCollectionChanged();
        }
        #endregion
        #region Parameter overriden properties
        /// <summary>
        /// Gets the owner report of this parameter.
        /// </summary>
        public C1FlexReport ParentReport
        {
            get { return DocumentSource as C1FlexReport; }
        }
        #endregion
        #region Internal methods
        internal void BeforeRender()
        {
        }
        /// <summary>
        /// Drops cached results and compiled expressions of the static list after a render, so the
        /// next render recalculates them.
        /// </summary>
        internal void AfterRender()
        {
            foreach (var val in _allowedValuesDefinition.Values)
            {
                val.Label.Deinit();
                val.Value.Deinit();
            }
        }
        /// <summary>
        /// True when this parameter's allowed values mention rp by name in any binding, value or
        /// label expression, meaning this parameter's list depends on rp's value.
        /// </summary>
        internal bool IsParameterReferenced(ReportParameter rp)
        {
            if (_allowedValuesDefinition.Binding.IsParameterReferenced(rp))
            {
                return true;
            }

            foreach (var val in _allowedValuesDefinition.Values)
            {
                if (val.Value.IsParameterReferenced(rp)
                    || val.Label.IsParameterReferenced(rp))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Requires a parent report; ParentReport is null for a parameter not attached to a
        /// C1FlexReport, and the loop would then throw. Self references are excluded.
        /// </summary>
        internal List<ReportParameter> GetDependentParameters()
        {
            C1FlexReport rpt = ParentReport;
            List<ReportParameter> ret = new List<ReportParameter>();
            foreach (ReportParameter rp in rpt.Parameters)
            {
                if (rp != this && IsParameterReferenced(rp))
                {
                    ret.Add(rp);
                }
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Creates an object of the same type as the current object, which is a copy of the current object.
        /// </summary>
        /// <returns>An object identical to the current object.</returns>
        public override object CreateSame()
        {
            // Returns a fresh, empty parameter; AssignFrom fills in the copy.
            return new ReportParameter();
        }

        /// <summary>
        /// Assigns properties from another object to this object.
        /// </summary>
        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);

            // Allowed values are copied only from another ReportParameter; a plain Parameter
            // source copies the base properties only.
            ReportParameter rp = source as ReportParameter;
            if (rp != null)
            {
                _allowedValuesDefinition.AssignFrom(rp._allowedValuesDefinition);
            }
        }

        /// <summary>
        /// Gets the definition of the report parameter.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ReportParameter.AllowedValuesDefinition", "Specifies the list of available values of the report parameter .")]
        public AllowedValuesDefinition AllowedValuesDefinition
        {
            get
            {
                return _allowedValuesDefinition;
            }
        }
        #endregion
        #region IC1Serializable Members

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

        #endregion
    }
}
