namespace C1.PivotEngine
{
    /// <summary>
    /// Key order of the WinForms edition: total keys (shorter keys) sort before their detail keys when
    /// the engine's <see cref="C1PivotEngine.TotalsBeforeData"/> is set.
    /// </summary>
    public partial class PivotKey
    {
        private bool TotalsFirst
        {
            get
            {
                var engine = _fields != null ? _fields.Engine : null;
                return engine != null && engine.TotalsBeforeData;
            }
        }
    }

    public partial class PivotFieldList
    {
        /// <summary>
        /// Gets the engine that owns this list.
        /// </summary>
        internal C1PivotEngine Engine
        {
            get { return _olap; }
        }
    }
}
