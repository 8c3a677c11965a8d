/*
 * Enumerates the condition kinds a rule can use: empty or non-empty checks, text matches, numeric
 * comparisons, range tests and formulas.
 */
namespace C1.Win.RulesManager
{
    internal enum ExpressionType
    {
        None,
        NoData,
        HasData,
        TextContains,
        TextNotContains,
        TextStartsWith,
        TextEndsWith,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        Equal,
        NotEqual,
        InRange,
        NotInRange,
        Formula
    }
}
