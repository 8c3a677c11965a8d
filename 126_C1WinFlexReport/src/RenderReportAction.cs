using System;
using C1.Win.C1Document;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// An action that renders a report.
    /// </summary>
    /// <remarks>
    /// <para>It can be used as an action on the Document Map bookmark (see <see cref="C1DocumentFieldMapItem.Action"/>),
    /// as a custom document action (see <see cref="FenleVel.CustomDocumentActions"/>)
    /// or on the <see cref="FenleVel.LinkClicking"/> event of <see cref="FenleVel"/>.</para>
    /// </remarks>
    public class RenderReportAction : C1DocumentAction
    {
        private static readonly PropsTable s_PropsTable;

        private byte[] _reportTemplate;
        private Dictionary<string, object> _parameterValues;

        static RenderReportAction()
        {
            s_PropsTable = new PropsTable();
            // The tag "FRRRA" and the id 101 identify this action type in serialized documents.
            // Both must stay unique among registered action types and stable across saves.
            RegisterType(typeof(RenderReportAction), "FRRRA", 101); // "FlexReport Render Report Action"
        }

        internal RenderReportAction()
        {
            // For deserialization.
        }

        /// <summary>
        /// Creates a new instance of <see cref="RenderReportAction"/>.
        /// </summary>
        /// <param name="reportTemplate">A report template.</param>
        /// <param name="parameterValues">Parameter values.</param>
        public RenderReportAction(byte[] reportTemplate, Dictionary<string, object> parameterValues)
        {
            _reportTemplate = reportTemplate;
            // Both the array and the dictionary are stored by reference, so the caller's later
            // changes to them are visible through this action.
            _parameterValues = parameterValues;
        }

        internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">Object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; false otherwise.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "Actually overriden, not an operator.")]
        public override bool Equals(object obj)
        {
            RenderReportAction other = (obj as RenderReportAction);
            if (other == null)
                return false;
            // A null template and an empty template both count as length 0, so they compare as
            // equal here.
            int selfCount = (_reportTemplate == null) ? 0 : _reportTemplate.Length;
            int otherCount = (other._reportTemplate == null) ? 0 : other._reportTemplate.Length;
            if (selfCount != otherCount)
                return false;
            // The byte sequences are compared only when both arrays are present. When both lengths
            // are 0, any combination of null and empty passes.
            if (_reportTemplate != null && other._reportTemplate != null && !_reportTemplate.SequenceEqual(other._reportTemplate))
                return false;

            // As with the template, a null dictionary and an empty dictionary both count as 0
            // entries.
            selfCount = _parameterValues == null ? 0 : _parameterValues.Count;
            otherCount = other._parameterValues == null ? 0 : other._parameterValues.Count;
            if (selfCount != otherCount)
                return false;
            if (_parameterValues != null && other._parameterValues != null)
            {
                foreach (KeyValuePair<string, object> entry in _parameterValues)
                {
                    object objectValue;
                    // With equal counts, checking that every key in this dictionary exists in the
                    // other, with an equal value, is enough to prove the two key sets match.
                    if (!other._parameterValues.TryGetValue(entry.Key, out objectValue))
                        return false;
                    if (!Utils.AreObjectsEqual(entry.Value, objectValue))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Uses the parameter count and the template length, which Equals also compares, so
            // equal instances built from different array or dictionary instances hash alike.
            int hash = 0;
            if (_parameterValues != null)
                hash ^= _parameterValues.Count;
            if (_reportTemplate != null)
                hash ^= _reportTemplate.Length;
            return hash;
        }

        /// <summary>
        /// A report template.
        /// </summary>
        public byte[] ReportTemplate
        {
            get { return _reportTemplate; }
        }

        /// <summary>
        /// Parameter values.
        /// </summary>
        /// <remarks>Keys are parameter names, values are parameter values.</remarks>
        public Dictionary<string, object> ParameterValues
        {
            get { return _parameterValues; }
        }

        private class PropsTable : C1DocumentAction.PropsTable<RenderReportAction>
        {
            private const string c_ReportTemplate = "RT";
            private const string c_ParameterValues = "PV";

            public PropsTable()
            {
                RegisterProp(c_ReportTemplate,
                    delegate(C1.Win.C1Document.Serialization.C1WriterBase w, RenderReportAction o)
                    {
                        // An empty or null template is not written, so after reading it comes back
                        // as null.
                        w.WriteBytesIfNotEmpty(c_ReportTemplate, o._reportTemplate);
                    },
                    delegate(C1.Win.C1Document.Serialization.C1ReaderBase r, RenderReportAction o)
                    {
                        o._reportTemplate = r.ReadBytes();
                    });
                RegisterProp(c_ParameterValues,
                    delegate(C1.Win.C1Document.Serialization.C1WriterBase w, RenderReportAction o)
                    {
                        w.WriteDictionary(c_ParameterValues, o._parameterValues, false,
                            C1.Win.C1Document.Serialization.C1TypeNameEncodingMode.Never, false,
                            C1.Win.C1Document.Serialization.C1TypeNameEncodingMode.IfNeeded, false);
                    },
                    delegate(C1.Win.C1Document.Serialization.C1ReaderBase r, RenderReportAction o)
                    {
                        // The current dictionary is passed in, so ReadDictionary receives any
                        // existing instance along with the target type. Its result replaces the
                        // field.
                        o._parameterValues = (Dictionary<string, object>)r.ReadDictionary(o._parameterValues, typeof(Dictionary<string, object>), null);
                    });
            }
        }
    }
}
