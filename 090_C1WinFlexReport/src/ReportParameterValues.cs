using System.Drawing.Design;
using SmartAssembly.Attributes;
using C1.Win.Document;
using C1.Win.Document.DocGen;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.ScriptEngine.Runtime;


namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a collection of <see cref="ReportParameterValue"/> sets.
    /// </summary>
    public class ReportParameterValues : ReportNamedCollection<ReportParameterValue>
    {
        #region Implementation
        /// <summary>
        /// Drops compiled expressions and cached results after a render.
        /// </summary>
        internal void AfterRender()
        {
            foreach (ReportParameterValue pval in this)
            {
                pval.Value.Deinit();
            }
        }

        /// <summary>
        /// Forces expressions to recalculate on the next read while keeping their compiled form,
        /// unless it depends on two-pass identifiers.
        /// </summary>
        internal void ResetState()
        {
            foreach (var pval in this)
            {
                pval.Value.ResetValue();
            }
        }
        #endregion

        /// <summary>
        /// Gets the owner report.
        /// </summary>
        public IReportParameterValuesOwner Owner
        {
            get { return (IReportParameterValuesOwner)base.Owner; }
            internal set { base.Owner = value; }
        }
        /// <summary>
        /// Report that contains this parameter value.
        /// </summary>
        public override C1FlexReport Report
        {
            // Returns null if the collection has no owner yet.
            get { return Owner == null ? null : Owner.Report; }
        }
    }
}
