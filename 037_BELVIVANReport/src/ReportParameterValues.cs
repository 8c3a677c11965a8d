namespace BELVIVAN.Report
{
    /// <summary>
    /// Represent collection of variable values. 
    /// </summary>
    public class ReportParameterValues : ReportNamedCollection<ReportParameterValue>
    {
        /// <summary>
        /// Drops cached values and compiled expressions of every entry after rendering.
        /// </summary>
        internal void AfterRender()
        {
            using (var en = GetEnumerator())
            {
                while (en.MoveNext())
                {
                    en.Current.Value.Deinit();
                }
            }
        }

        /// <summary>
        /// Only expression values are cleared; literals are left as they are.
        /// </summary>
        internal void ResetState()
        {
            using (var en = GetEnumerator())
            {
                while (en.MoveNext())
                {
                    en.Current.Value.ResetValue();
                }
            }
        }

        #region object model
        /// <summary>
        /// Gets owner for the collection.
        /// </summary>
        public IReportParameterValuesOwner Owner
        {
            get { return (IReportParameterValuesOwner)base.Owner; }
            internal set { base.Owner = value; }
        }

        /// <summary>
        /// Gets report object which contains this collection.
        /// </summary>
        public override FlexReport Report { get { return Owner == null ? null : Owner.Report; } }
        #endregion
    }
}
