namespace C1.PivotEngine
{
    /// <summary>
    /// How a field's values are grouped into ranges (<see cref="RangeInfo"/>, in RangeGrouping.cs).
    /// </summary>
    public enum RangeType
    {
        /// <summary>No grouping: each value stands for itself.</summary>
        Discrete,
        /// <summary>Same as Discrete: no grouping.</summary>
        Normal = Discrete,
        /// <summary>Numbers in ranges of <see cref="RangeInfo.NumericStep"/>.</summary>
        Numeric,
        /// <summary>Dates by month and year.</summary>
        MonthYear,
        /// <summary>Dates by quarter.</summary>
        Quarter,
        /// <summary>Dates by week.</summary>
        Week,
        /// <summary>Dates by fiscal year.</summary>
        FiscalYear,
        /// <summary>Dates by fiscal month.</summary>
        FiscalMonth,
        /// <summary>Dates by fiscal quarter.</summary>
        FiscalQuarter,
        /// <summary>Dates by fiscal week.</summary>
        FiscalWeek,
        /// <summary>Strings by their first letter.</summary>
        FirstLetter,
        /// <summary>Strings by their first letter in either case (shown as "A*").</summary>
        FirstLetterWithWildcard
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
}
