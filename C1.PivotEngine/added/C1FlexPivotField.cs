namespace C1.FlexPivot
{
    /// <summary>
    /// The pivot field under its earlier name (beside <see cref="C1FlexPivotEngine"/>): a copy of a field of the engine,
    /// as <see cref="C1.PivotEngine.PivotField(C1.PivotEngine.PivotField)"/> makes it.
    /// </summary>
    public class C1FlexPivotField : C1.PivotEngine.PivotField
    {
        /// <summary>
        /// Creates a copy of <paramref name="field"/> and adds it to the engine's fields.
        /// </summary>
        public C1FlexPivotField(C1.PivotEngine.PivotField field)
            : base(field)
        {
        }
    }
}
