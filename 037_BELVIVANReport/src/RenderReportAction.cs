using System.Collections.Generic;
using System.Linq;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents action that renders report provided in the ReportTemplate property with the specified parameters.
    /// </summary>
    public class RenderReportAction : C1DocumentAction
    {
        /// <summary>
        /// Same pattern as the script action: the table is created first, then the type is
        /// registered under its own tag and the number 101, which must not clash with other action
        /// types.
        /// </summary>
        private static readonly PropsTable s_PropsTable;
        static RenderReportAction()
        {
            s_PropsTable = new PropsTable();
            RegisterType(typeof(RenderReportAction), "FRRRA", 101);
        }

        internal RenderReportAction()
        {
        }

        /// <summary>
        /// Initializes new instance of the RenderReportAction class.
        /// </summary>
        /// <param name="reportTemplate">The report template to render.</param>
        /// <param name="parameterValues">The parameter values.</param>
        public RenderReportAction(byte[] reportTemplate, Dictionary<string, object> parameterValues)
        {
            _reportTemplate = reportTemplate;
            _parameterValues = parameterValues;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Determines whether objects have the same value.
        /// </summary>
        /// <param name="obj">Object to compare with this instance.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var other = obj as RenderReportAction;
            if (other == null)
            {
                return false;
            }
            // Null and empty templates are treated alike: both count as length 0 and the byte
            // comparison is skipped. For example, null and new byte[0] compare equal.
            var len1 = _reportTemplate == null ? 0 : _reportTemplate.Length;
            var len2 = other._reportTemplate == null ? 0 : other._reportTemplate.Length;
            if (len1 != len2)
            {
                return false;
            }
            if (_reportTemplate != null && other._reportTemplate != null)
            {
                if (!_reportTemplate.SequenceEqual(other._reportTemplate))
                {
                    return false;
                }
            }
            // Parameters follow the same rule, so a null dictionary equals an empty one. Equal
            // counts together with every key being found in the other dictionary with an equal
            // value means both hold the same set of keys.
            len1 = _parameterValues == null ? 0 : _parameterValues.Count;
            len2 = other._parameterValues == null ? 0 : other._parameterValues.Count;
            if (len1 != len2)
            {
                return false;
            }
            if (_parameterValues != null && other._parameterValues != null)
            {
                foreach (var kvp in _parameterValues)
                {
                    object otherValue;
                    if (!other._parameterValues.TryGetValue(kvp.Key, out otherValue))
                    {
                        return false;
                    }
                    if (!Utils.AreObjectsEqual(kvp.Value, otherValue))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the template bytes and the parameter count, so equal actions built from
            // different instances hash alike; null and empty give the same result.
            int hash = 0;
            if (_reportTemplate != null)
            {
                unchecked
                {
                    foreach (var b in _reportTemplate)
                    {
                        hash = hash * 31 + b;
                    }
                }
            }
            if (_parameterValues != null)
            {
                hash ^= _parameterValues.Count;
            }
            return hash;
        }

        #region Public Interface 

        /// <summary>
        /// Gets the report template provided to the action.
        /// </summary>
        /// <value>
        /// The report template.
        /// </value>
        public byte[] ReportTemplate
        {
            get { return _reportTemplate; }
        }
        /// <summary>
        /// Gets the parameter values provided to the action.
        /// </summary>
        /// <value>
        /// The parameter values.
        /// </value>
        public Dictionary<string, object> ParameterValues
        {
            get { return _parameterValues; }
        }
        #endregion
       
        #region Serialization

        private const string c_ReportTemplate = "RT";
        private const string c_ParameterValues = "PV";

        private byte[] _reportTemplate;
        private Dictionary<string, object> _parameterValues;

        class PropsTable : PropsTable<RenderReportAction>
        {
            public PropsTable()
            {
                // An empty template is not written, so it reads back as null; Equals treats the
                // two alike.
                RegisterProp(c_ReportTemplate, (w, o) => { w.WriteBytesIfNotEmpty(c_ReportTemplate, o._reportTemplate); }, (r, o) => o._reportTemplate = r.ReadBytes());
                // ReadDictionary is given the existing dictionary and the target type, and the
                // result is cast to Dictionary<string, object>.
                RegisterProp(c_ParameterValues, (w, o) => { w.WriteDictionary(c_ParameterValues, o._parameterValues); }, (r, o) => o._parameterValues = ((Dictionary<string, object>)r.ReadDictionary(o._parameterValues, typeof(Dictionary<string, object>))));
            }
        }

        #endregion
    }
}
