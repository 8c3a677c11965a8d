namespace C1.PivotEngine
{
    /// <summary>
    /// How a field's values are grouped into ranges.
    /// </summary>
    public enum RangeType
    {
        /// <summary>No grouping: each value stands for itself.</summary>
        Discrete
    }

    /// <summary>
    /// The range grouping of a field's values (<see cref="PivotField.Range"/>).
    /// </summary>
    public interface IRangeInfo
    {
        /// <summary>Gets whether the field's values are grouped.</summary>
        bool IsActive { get; }

        /// <summary>Gets how the values are grouped.</summary>
        RangeType RangeType { get; }

        /// <summary>Gets the text of the range a value falls in.</summary>
        string GetRange(object value);
    }

    public partial class PivotField
    {
        private DiscreteRange _range;

        /// <summary>
        /// Gets the range grouping of this field's values. The engine groups by each distinct value, so
        /// the grouping is always discrete (not active).
        /// </summary>
        public IRangeInfo Range
        {
            get { return _range ?? (_range = new DiscreteRange()); }
        }

        private sealed class DiscreteRange : IRangeInfo
        {
            public bool IsActive { get { return false; } }

            public RangeType RangeType { get { return RangeType.Discrete; } }

            public string GetRange(object value) { return value == null ? null : value.ToString(); }
        }
    }
}
