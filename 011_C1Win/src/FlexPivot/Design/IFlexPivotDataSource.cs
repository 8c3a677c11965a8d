namespace C1.Win.FlexPivot.Design
{
    /// <summary>
    /// Defines methods needed for design-time support of a C1FlexPivot.
    /// </summary>
    public interface IFlexPivotDataSource
    {
        /// <summary>
        /// Gets the <see cref="C1.Win.FlexPivot.C1FlexPivotPanel"/> to which the C1FlexPivot is bound.
        /// </summary>
        C1FlexPivotPanel DataSource { get; }
    }
}
