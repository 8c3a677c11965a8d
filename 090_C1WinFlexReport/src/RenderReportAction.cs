/*
 * A document action that holds a report template as raw bytes and a name-to-value parameter
 * dictionary, and can write both to the document's serialized form and read them back. The nested
 * PropsTable registers one writer/reader pair per field under a short key, and its single static
 * instance is given to the serializer through GetPropsTable. Equality compares template bytes and
 * parameter entries by content, treating null and empty alike. The hash uses only the counts and
 * lengths that Equals requires to match, so equal actions always hash equally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using System.Windows.Forms;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// An action to render part of the current document as a new report.
    /// </summary>
    public class RenderReportAction : C1DocumentAction
    {
        private class PropsTable : C1DocumentAction.PropsTable<RenderReportAction>
        {

            /// <summary>
            /// Keys under which each property is registered and passed to the writer; each writer
            /// delegate reuses the same constant as its registration.
            /// </summary>
            private const string c_ReportTemplate = "RT";
            private const string c_ParameterValues = "PV";

            public PropsTable()
            {
                RegisterProp(
                  c_ReportTemplate,
                  delegate(C1WriterBase w, RenderReportAction o)
                  {
                    w.WriteBytesIfNotEmpty(RenderReportAction.PropsTable.c_ReportTemplate, o._reportTemplate);
                  },
                  delegate(C1ReaderBase r, RenderReportAction o)
                  {
                    o._reportTemplate = r.ReadBytes();
                  }
                );
                RegisterProp(
                  c_ParameterValues,
                  delegate(C1WriterBase w, RenderReportAction o)
                  {
                    w.WriteDictionary(RenderReportAction.PropsTable.c_ParameterValues, o._parameterValues);
                  },
                  delegate(C1ReaderBase r, RenderReportAction o)
                  {
                    // The reader receives the current dictionary and the target type, and its
                    // result is cast back to Dictionary<string, object>.
                    o._parameterValues = (Dictionary<string, object>)r.ReadDictionary(o._parameterValues, typeof(Dictionary<string, object>));
                  }
                );
            }
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        static RenderReportAction()
        {
            // Runs once, before the type is first used, and registers it with a short identifier
            // and a number for the document action serialization layer.
            C1DocumentAction.RegisterType(typeof(RenderReportAction), "FRRRA", 101);
        }

        /// <summary>
        /// Leaves both fields null, so the registered reader delegates are what populate the
        /// instance.
        /// </summary>
        internal RenderReportAction()
        {
        }

        /// <summary>
        /// Creates new instance of the <see cref="RenderReportAction"/> class.
        /// </summary>
        /// <param name="reportTemplate">Template of the report that should be rendered to this document.</param>
        /// <param name="parameterValues">Values of the report template parameters.</param>
        public RenderReportAction(byte[] reportTemplate, Dictionary<string, object> parameterValues)
        {
            // The array and dictionary are stored by reference, so later changes made by the
            // caller show through ReportTemplate and ParameterValues and affect Equals.
            _reportTemplate = reportTemplate;
            _parameterValues = parameterValues;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="RenderReportAction"/>.
        /// </summary>
        /// <param name="obj">The object compared to the current <see cref="RenderReportAction"/>.</param>
        public override bool Equals(object obj)
        {
            RenderReportAction reportTemplateAction = obj as RenderReportAction;
            if (reportTemplateAction == null)
            {
                return false;
            }

            // Null counts as length 0, so a null template and an empty array compare equal: both
            // give 0, and the byte comparison below is skipped.
            int rt1Len = _reportTemplate == null ? 0 : _reportTemplate.Length;
            int rt2Len = reportTemplateAction._reportTemplate == null ? 0 : reportTemplateAction._reportTemplate.Length;
            if (rt1Len != rt2Len)
            {
                return false;
            }
            if (_reportTemplate != null && reportTemplateAction._reportTemplate != null)
            {
                if (!_reportTemplate.SequenceEqual(reportTemplateAction._reportTemplate))
                {
                    return false;
                }
            }

            int pv1Count = _parameterValues == null ? 0 : _parameterValues.Count;
            int pv2Count = reportTemplateAction._parameterValues == null ? 0 : reportTemplateAction._parameterValues.Count;

            if (pv1Count != pv2Count)
            {
                return false;
            }
            if (_parameterValues != null && reportTemplateAction._parameterValues != null)
            {
                // Because the counts already match, finding every key of this dictionary in the
                // other with an equal value is enough to prove that both hold the same key set.
                foreach (KeyValuePair<string, object> p1 in _parameterValues)
                {
                    object p2;
                    if (!reportTemplateAction._parameterValues.TryGetValue(p1.Key, out p2))
                    {
                        return false;
                    }
                    else
                    {
                        if (!Utils.AreObjectsEqual(p1.Value, p2))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Combines only the parameter count and the template length; for example, 3 parameters
            // and a 10-byte template give 3 ^ 10 = 9. A null field adds nothing, matching how
            // Equals treats null as empty.
            int hash = 0;
            if (_parameterValues != null)
            {
                hash ^= _parameterValues.Count;
            }
            if (_reportTemplate != null)
            {
                hash ^= _reportTemplate.Length;
            }
            return hash;
        }

        /// <summary>
        /// Gets report template to prerender report with.
        /// </summary>
        public byte[] ReportTemplate
        {
            get
            {
                // Returns the stored array itself, not a copy, so callers can modify the action's
                // template through it.
                return _reportTemplate;
            }
        }

        /// <summary>
        /// Gets dictionary with key value pairs where key is the name of the parameter and
        /// value is the value to set to that parameter.
        /// </summary>
        public Dictionary<string, object> ParameterValues
        {
            get
            {
                return _parameterValues;
            }
        }

        private byte[] _reportTemplate;
        private Dictionary<string, object> _parameterValues;
    }
}
